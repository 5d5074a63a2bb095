/*
 * Loads the page's XAML layout, then binds it to its own new ApplyLeaveViewModel.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class ApplyLeave : ContentPage
{
    public ApplyLeave()
	{
        InitializeComponent();

        this.BindingContext = new ApplyLeaveViewModel();
	}
}
