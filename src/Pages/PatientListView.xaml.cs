/*
 * Loads the page's XAML layout, then binds it to a new PatientListViewModel.
 */
using LordaNo.Models;
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class PatientListView : ContentPage
{
	public PatientListView()
	{
		InitializeComponent();
        BindingContext = new PatientListViewModel();   
    }
}
