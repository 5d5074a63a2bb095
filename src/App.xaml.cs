/*
 * Application root that shows an AppShell as its main page and keeps static popup state (view
 * model, heading, message, button labels, click and visibility flags).
 */
using LordaNo.ViewModels;

namespace LordaNo
{
    public partial class App : Application
    {
        public static PopUpViewModel POPUP;
        public static string popupHeading = "Heading";
        public static string popupMessage = "Message";
        public static string yesButtonName = "yes";
        public static string noButtonName = "no";
        public static bool ButtonClick = false;
        public static bool isVisible=false;
        
        public App()
        {
            InitializeComponent();
            
            MainPage = new AppShell();         
        }
    }
}
