/*
 * Registers a new user: Validate checks the entered fields, SignUp posts them and branches on the
 * numeric Response of the reply. A Response of 1 opens the OTP page with the mobile number as a
 * parameter, 0 shows the server message, and -1 shows it and returns to sign-in. IsLoading is set
 * only once validation passes and is cleared when SignUp ends.
 */
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Models;
using LordaNo.Services;
using LordaNo.ViewModels;
using System;
using Newtonsoft.Json;
using LordaNo.Helpers;
using LordaNo.Pages;
using Microsoft.Maui.Controls;
using System.Collections.Generic;

namespace LordaNo
{
    public partial class SignUpViewModel : BaseViewModel
    {
        [ObservableProperty]
        private string name;
        [ObservableProperty]
        private string email;
        [ObservableProperty]
        private string password;
        [ObservableProperty]
        private string mobileNo;

        public SignUpViewModel()
        {
            // Starting Email as empty keeps the optional-email rule in Validate satisfied until
            // the user types something.
            Email = "";
        }
        [RelayCommand]
        async void SignUp()
        {
            try
            {
                if (Validate())
                {
                    IsLoading = true;
                    await Task.Delay(10);
                    // Email falls back to "" so a cleared field is sent as an empty string, not
                    // null; userId and userTypeId are fixed for every registration.
                    var postData = new SignUpRequest()
                    {
                        fullName = Name,
                        email = Email ?? "",
                        mobileNo = MobileNo,
                        password = Password,
                        userId = 0,
                        userTypeId = 2
                    };
                    var res = await ApiCall.PostMethod(APICommon.UserRegistration, postData);

                    // A null or empty reply skips parsing and shows the generic failure alert.
                    if (!string.IsNullOrEmpty(res))
                    {
                        var ResData = JsonConvert.DeserializeObject<SignUpResponse>(res);
                        // A Response outside 1, 0 and -1, or a null ResData, matches no branch, so
                        // nothing is shown and the method only clears IsLoading.
                        if (1 == ResData?.Response)
                        {
                            var param = new Dictionary<string, object>();
                            param.Add("MobileNo", MobileNo);
                                await Shell.Current.GoToAsync($"{nameof(OTPView)}", true, param);
                        }
                        else if (0 == ResData?.Response)
                        {
                            await Application.Current.MainPage.DisplayAlert("Registration", ResData?.Message, "Ok");
                        }
                        else if (-1 == ResData?.Response)
                        {
                            await Application.Current.MainPage.DisplayAlert("Registration", ResData?.Message, "Ok");
                            await Shell.Current.GoToAsync($"{nameof(SignInView)}", true);
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Registration", "Something went wrong.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Registration", "Something went wrong.", "Ok");
            }
            // Reached after both success and a caught exception, so the loading state never stays
            // on.
            IsLoading = false;
        }
        [RelayCommand]
        async void ForgetPassword()
        {
            
        }
        [RelayCommand]
        async void SignIn()
        {
            await Shell.Current.GoToAsync($"{nameof(SignInView)}", true);
        }

        /// <summary>
        /// Checks run in order, name, mobile, email, then mobile length, and only the first failure
        /// raises an alert, which is not awaited. For example, name "Ravi", mobile "98765" and
        /// empty email pass the first three checks but fail the length check, since 5 is not 10. A
        /// non-empty email must pass Helper.EmailValidate.
        /// </summary>
        private bool Validate()
        {
            bool validate = true;
            if (string.IsNullOrEmpty(Name))
            {
                validate = false;
                Application.Current.MainPage.DisplayAlert("Validate", "Please enter Name", "Ok");
            }
            else if (string.IsNullOrEmpty(MobileNo))
            {
                validate = false;
                Application.Current.MainPage.DisplayAlert("Validate", "Please enter Mobile Number.", "Ok");
            }
            else if (!Helper.EmailValidate(Email) && !string.IsNullOrEmpty(Email))
            {
                validate = false;
                Application.Current.MainPage.DisplayAlert("Validate", "Please enter valid email id.", "Ok");

            }
            else if (MobileNo.Length != 10)
            {
                validate = false;
                Application.Current.MainPage.DisplayAlert("Validate", "Please enter Valid Mobile Number.", "Ok");
            }

            return validate;
        }
    }
}
