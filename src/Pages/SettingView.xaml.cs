/*
 * Content page that loads its XAML layout, then binds to a new SettingViewModel.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class SettingView : ContentPage
{
    public SettingView()
    {
        InitializeComponent();
        BindingContext = new SettingViewModel();
    }
}
