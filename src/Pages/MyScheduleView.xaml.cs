/*
 * Builds the page from its XAML markup and binds it to a new MyScheduleViewModel.
 */
namespace LordaNo.Pages
{
    using LordaNo.ViewModels;

    public partial class MyScheduleView : ContentPage
    {
        public MyScheduleView()
        {
            this.InitializeComponent();
            this.BindingContext = new MyScheduleViewModel();
        }
    }
}
