/*
 * Holds the email typed on a forgotten-password screen. Validate rejects an empty or badly formed
 * Email, shows an alert for either case, and returns whether the value passed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using LordaNo.Helpers;

namespace LordaNo.ViewModels
{
    public partial class ForgetPasswprdViewModel : BaseViewModel
    {
        #region Propertise

        [ObservableProperty]
        string email;
        #endregion
        #region Command
        public  ForgetPasswprdViewModel() 
        {
        }

        #endregion

        #region method
        /// <summary>
        /// The checks run in order, so an empty Email shows only the "enter email" alert and never
        /// reaches Helper.EmailValidate. DisplayAlert is not awaited, so the method returns while
        /// the alert is still open.
        /// </summary>
        bool Validate()
        {
            bool result = true;
            if (String.IsNullOrEmpty(Email))
            {
                result = false;
                Application.Current.MainPage.DisplayAlert("Validate", "Please enter email id.", "Ok");
            }
            else if (!Helper.EmailValidate(Email))
            {
                result = false;
                Application.Current.MainPage.DisplayAlert("Validate", "Please enter valid email id.", "Ok");
            }
            
            return result;
        }
        #endregion


    }
}
