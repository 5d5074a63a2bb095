using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Models;
using LordaNo.Services;
using LordaNo.ViewModels;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using LordaNo.Helpers;
using LordaNo.Pages;
using System.Text;
using Microsoft.Maui.Devices;
#if ANDROID
using Android.Provider;
#endif
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace LordaNo
{
    public partial class SignInViewModel : BaseViewModel
    {
        [ObservableProperty]
        private string mobileNo;
        [ObservableProperty]
        private string password;
        [ObservableProperty]
        private bool isEnabled;
        [RelayCommand]
        async Task SelectDateAsync(bool state)
        {
            try
            {
                IsEnabled = state;

            }
            catch (Exception ex)
            {
               await Shell.Current.DisplayAlert("Checkout", "selection failed please try again", "OK");

            }
        }

        private string GetDeviceId()
        {
            try
            {
#if ANDROID
                var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
                if (activity != null)
                {
                    var androidId = Settings.Secure.GetString(activity.ContentResolver, Settings.Secure.AndroidId);
                    if (!string.IsNullOrEmpty(androidId))
                    {
                        return androidId;
                    }
                }
#endif

                // Fallback to device info
                return $"{DeviceInfo.Platform}-{DeviceInfo.Model}-{DeviceInfo.Manufacturer}";
            }
            catch (Exception)
            {
                return $"{DeviceInfo.Platform}-{DeviceInfo.Model}-{DeviceInfo.Manufacturer}";
            }
        }

        [RelayCommand]
        async void SignIn(object obj)
        {
            try
            {
                if (Validate())
                {
                    var deviceId = GetDeviceId();
                    var postData = new LoginRequest
                    {
                        userName = MobileNo,
                        password = Password,
                        deviceId = deviceId
                    };

                    var res = await ApiCall.PostMethod(APICommon.GetLogin, postData);

                    if (!string.IsNullOrEmpty(res))
                    {
                        try
                        {
                            var settings = new JsonSerializerSettings
                            {
                                NullValueHandling = NullValueHandling.Ignore,
                                MissingMemberHandling = MissingMemberHandling.Ignore,
                                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                                DateParseHandling = DateParseHandling.DateTime,
                                Error = (sender, args) => { args.ErrorContext.Handled = true; }
                            };
                            
                            var apiResponse = JsonConvert.DeserializeObject<LoginApiResponse>(res, settings);
                            
                            // Check if response has no data and an error status (>= 400)
                            if (apiResponse != null && apiResponse.data == null && apiResponse.statusCode.HasValue && apiResponse.statusCode.Value >= 400)
                            {
                                var errorMsg = !string.IsNullOrEmpty(apiResponse.displayMessage) 
                                    ? apiResponse.displayMessage 
                                    : (!string.IsNullOrEmpty(apiResponse.message) ? apiResponse.message : "Login failed. Please check your credentials and try again.");
                                await Application.Current.MainPage.DisplayAlert("Login Failed", errorMsg, "Ok");
                                return;
                            }
                            
                            LoginResponse loginUserData = null;

                            // Check if response is wrapped in LoginApiResponse structure
                            if (apiResponse != null && apiResponse.data != null)
                            {
                                loginUserData = apiResponse.data;
                            }
                            else
                            {
                                // Try direct deserialization as LoginResponse
                                loginUserData = JsonConvert.DeserializeObject<LoginResponse>(res, settings);
                            }

                            // Validate that we have valid login data with employeeId
                            if (loginUserData != null && loginUserData.employeeId.HasValue && loginUserData.employeeId.Value > 0)
                            {
                                Prefs.SetPrefs("UserDetail", res);
                                var param = new Dictionary<string, object>();
                                param.Add("UserDetail", loginUserData);
                                await Shell.Current.GoToAsync($"{nameof(DashBoardView)}", true, param);
                            }
                            else
                            {
                                // No valid employee data found
                                await Application.Current.MainPage.DisplayAlert("Login Failed", "Invalid credentials. Please check your username and password.", "Ok");
                            }
                        }
                        catch (JsonException jsonEx)
                        {
                            // Try direct deserialization as fallback only if response looks valid
                            if (res.Contains("\"employeeId\"") || res.Contains("\"data\""))
                            {
                                try
                                {
                                    var settings = new JsonSerializerSettings
                                    {
                                        NullValueHandling = NullValueHandling.Ignore,
                                        MissingMemberHandling = MissingMemberHandling.Ignore,
                                        DateFormatHandling = DateFormatHandling.IsoDateFormat,
                                        DateParseHandling = DateParseHandling.None,
                                        Error = (sender, args) => { args.ErrorContext.Handled = true; }
                                    };
                                    
                                    var apiResponse = JsonConvert.DeserializeObject<LoginApiResponse>(res, settings);
                                    
                                    // Check if response has no data and an error status (>= 400)
                                    if (apiResponse != null && apiResponse.data == null && apiResponse.statusCode.HasValue && apiResponse.statusCode.Value >= 400)
                                    {
                                        var errorMsg = !string.IsNullOrEmpty(apiResponse.displayMessage) 
                                            ? apiResponse.displayMessage 
                                            : (!string.IsNullOrEmpty(apiResponse.message) ? apiResponse.message : "Login failed. Please check your credentials and try again.");
                                        await Application.Current.MainPage.DisplayAlert("Login Failed", errorMsg, "Ok");
                                        return;
                                    }
                                    
                                    LoginResponse loginUserData = null;
                                    if (apiResponse != null && apiResponse.data != null)
                                    {
                                        loginUserData = apiResponse.data;
                                    }
                                    else
                                    {
                                        loginUserData = JsonConvert.DeserializeObject<LoginResponse>(res, settings);
                                    }
                                    
                                    if (loginUserData != null && loginUserData.employeeId.HasValue && loginUserData.employeeId.Value > 0)
                                    {
                                        Prefs.SetPrefs("UserDetail", res);
                                        var param = new Dictionary<string, object>();
                                        param.Add("UserDetail", loginUserData);
                                        await Shell.Current.GoToAsync($"{nameof(DashBoardView)}", true, param);
                                        return;
                                    }
                                }
                                catch (Exception)
                                {
                                    // Fall through to show error
                                }
                            }
                            
                            await Application.Current.MainPage.DisplayAlert("Login Error", "Error parsing server response. Please try again.", "Ok");
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Login Error", "No response from server. Please check your internet connection and try again.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Login Error", "An error occurred: " + ex.Message, "Ok");
            }
        }
        [RelayCommand]
        async void ForgetPassword()
        {
            try
            {
                if (Validate())
                {
                    ForgetPasswordRequest obj = new ForgetPasswordRequest();
                    obj.mobileNo =  MobileNo;
                    
                            await Shell.Current.DisplayAlert("Update Mobile", "Please contact to The admin for update Mobile No", "Ok");
                    
                }
            }
            catch (Exception ex)
            {
            }
        }
        [RelayCommand]
        async void SignUp()
        {
            Helper.ShowToast("Please contact to The admin for sign up");
        }

        private bool Validate()
        {
            bool validate = true;
            if (string.IsNullOrEmpty(MobileNo))
            {
                validate = false;
                Application.Current.MainPage.DisplayAlert("Validate", "Please enter User Name.", "Ok");
            }
            else if (string.IsNullOrEmpty(Password))
            {
                validate = false;
                Application.Current.MainPage.DisplayAlert("Validate", "Please enter password.", "Ok");
            }

            return validate;
        }
       
    }
}
