/*
 * Loads the page's XAML, then binds it to a fresh ChangePasswordViewModel.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class ChangePasswordView : ContentPage
{
    public ChangePasswordView()
    {
        InitializeComponent();
        BindingContext = new ChangePasswordViewModel();
    }
}
