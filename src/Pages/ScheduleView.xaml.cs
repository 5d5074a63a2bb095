/*
 * Code-behind page that loads its XAML layout, then binds it to a new ScheduleViewModel.
 */
using LordaNo.ViewModels;
using System.Diagnostics.CodeAnalysis;

namespace LordaNo.Pages;

public partial class ScheduleView : ContentPage
{
    public ScheduleView()
    {
        InitializeComponent();
        BindingContext = new ScheduleViewModel();
    }
}
