/*
 * Loads the page's XAML, then binds it to a fresh DrDashboardViewModel.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class DrDashboard : ContentPage
{
    public DrDashboard()
    {
        InitializeComponent();
        BindingContext = new DrDashboardViewModel();
    }
}
