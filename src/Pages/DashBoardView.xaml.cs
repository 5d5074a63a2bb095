/*
 * Loads the page's XAML markup, binds it to a new DashBoardViewModel, and stops the hardware back
 * button from leaving the page.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class DashBoardView : ContentPage
{
    public DashBoardView()
    {
        InitializeComponent();
        
        // Set the binding context to the view model
        BindingContext = new DashBoardViewModel();
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so no back navigation takes place.
        return true;
    }
}
