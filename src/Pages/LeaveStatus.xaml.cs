/*
 * Loads the page's XAML, then binds it to a fresh LeaveStatusViewModel.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class LeaveStatus : ContentPage
{
    public LeaveStatus()
    {
        InitializeComponent();
        BindingContext = new LeaveStatusViewModel();
    }
}
