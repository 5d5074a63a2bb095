using CommunityToolkit.Mvvm.Messaging;
using LordaNo.Convertor;
using LordaNo.Messages;
using LordaNo.Model;
using LordaNo.Services;
using LordaNo.Services.IServices;
using LordaNo.Utilities;
using LordaNo.ViewModel;

namespace LordaNo.Pages;

public partial class DashBoardView : ContentPage
{
    public DashBoardView()
    {
        InitializeComponent();
    }
}
