/*
 * Sign-up page code-behind that loads its XAML, then binds a new view model for each page
 * instance.
 */
using LordaNo.ViewModels;
using Microsoft.Maui.Controls;

namespace LordaNo.Pages;

public partial class SignUpView : ContentPage
{
	public SignUpView()
	{
		InitializeComponent();
		BindingContext = new SignUpViewModel();   
	}
}
