/*
 * Loads the page's XAML, then binds it to a fresh MyDoctorsViewModel.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class MyDoctorsView : ContentPage
{
    public MyDoctorsView()
    {
        InitializeComponent();
        BindingContext = new MyDoctorsViewModel();
    }
}
