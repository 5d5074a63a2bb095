/*
 * Page that binds to a new MainPageViewModel, whose constructor starts the start-up routing.
 */
namespace LordaNo
{
    public partial class MainPage : ContentPage
    {
        
        public MainPage()
        {
            InitializeComponent();
            BindingContext = new MainPageViewModel();  
        }
    }
}
