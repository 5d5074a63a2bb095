/*
 * A popup page whose view model is also stored in App.POPUP.
 */
using Mopups.Pages;
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class PopUpPage : PopupPage
{
	public PopUpPage()
	{
		InitializeComponent();
		// Each constructed page overwrites App.POPUP with its own new view model.
		BindingContext = App.POPUP = new PopUpViewModel();

	}
}
