/*
 * Loads the page's XAML layout and binds it to a new ProfileViewModel created for each page.
 */
using System.Runtime;
using Microsoft.Maui.Controls;
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class ProfileView : ContentPage
{
    public ProfileView()
    {
        InitializeComponent();
        // Each page creates its own view model, so no binding state is shared between page
        // instances.
        BindingContext = new ProfileViewModel();
    }

    private void dob_TextChanged(object sender, TextChangedEventArgs e)
    {
    }
}
