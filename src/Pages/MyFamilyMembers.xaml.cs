/*
 * Loads the page's XAML, then binds it to a fresh MyFamilyViewModel.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class MyFamilyMembers : ContentPage
{
    public MyFamilyMembers()
    {
        InitializeComponent();
        BindingContext = new MyFamilyViewModel();
    }
}
