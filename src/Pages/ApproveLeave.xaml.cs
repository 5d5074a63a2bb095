/*
 * Loads the page's XAML, then binds it to a fresh ApproveLeaveViewModel.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class ApproveLeave : ContentPage
{
    public ApproveLeave()
    {
        InitializeComponent();
        BindingContext = new ApproveLeaveViewModel();
    }
}
