/*
 * Sign-in page that loads its XAML layout and binds a new view model.
 */
using LordaNo.ViewModels;
namespace LordaNo.Pages;

public partial class SignInView : ContentPage
{
	public SignInView()
	{
		InitializeComponent();
        // Each page instance gets its own view model.
        BindingContext = new SignInViewModel();
    }
}
