/*
 * Page that loads its XAML layout, then binds it to a new AppointmentLisViewModel instance.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class AppointmentList : ContentPage
{
	public AppointmentList()
	{
		InitializeComponent();
		this.BindingContext = new AppointmentLisViewModel();
	}
}
