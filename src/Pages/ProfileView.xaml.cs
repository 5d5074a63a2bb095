using System.Runtime;
using Microsoft.Maui.Controls;
using LordaNo.Shared.ViewModels;

namespace LordaNo.Pages;

public partial class ProfileView : ContentPage
{
    public ProfileView()
    {
        InitializeComponent();
    }
}
