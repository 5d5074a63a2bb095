/*
 * Drives the OTP screen. The mobile number arrives through Shell query parameters, and
 * RequestForOtp asks the server to send a code to it. OTPSubmit joins the four entry fields,
 * checks the result and posts it for verification. A verified code (Response 1) moves on to
 * ProfileView, and every other outcome shows an alert.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Helpers;
using LordaNo.Models;
using LordaNo.Services;
using LordaNo.ViewModels;
using Newtonsoft.Json;

namespace LordaNo
{
    public partial class OTPViewModel:BaseViewModel,IQueryAttributable
    {
        /// <summary>
        /// OTPSubmit joins the four fields in order, starting with Otp1.
        /// </summary>
        [ObservableProperty]
        string otp1;
        [ObservableProperty]
        string otp2;
        [ObservableProperty]
        string otp3;
        [ObservableProperty]
        string otp4;
        [ObservableProperty]
        string mobileNo;
        public OTPViewModel()
        {

        }
        public void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // The navigation that opens this page must pass a "MobileNo" string, because the
            // indexer throws if the key is absent and the cast fails on a value that is not a
            // string.
            MobileNo = (string)query["MobileNo"];
        }
        [RelayCommand]
        async void Resent(object obj)
        {
            // This call is not awaited, since RequestForOtp is async void and shows its own
            // alerts.
            RequestForOtp();
        }
        public async void RequestForOtp()
        {
            var request = new OtpRequest
            {
                mobileNo = MobileNo,

            };

            string responseJson = await ApiCall.PostMethod(APICommon.GetUserOTP, request);
            if (!string.IsNullOrEmpty(responseJson))
            {
                var response = JsonConvert.DeserializeObject<OtpResponse>(responseJson);
                // A non-zero Response means the code was sent, and zero means the number was
                // rejected.
                if (response.Response != 0)
                {
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("OTP", "OTP Sent On Register Mobile Number", "OK");  
                }
                else
                {
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("OTP", "Number Invalid", "Ok");
                }
            }
            else
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Otp", "Something Went Wrong", "Ok");
            }            

        }
        [RelayCommand]
        async void OTPSubmit(object obj)
        {
            // For example, "1", "2", "3" and "4" give "1234" and an otpValue of 1234. An empty
            // field shortens the string, so the length check fails. "0123" passes the check but is
            // sent as 123.
            var otpNo = Otp1 + Otp2 + Otp3 + Otp4;
            bool isNumber = int.TryParse(otpNo, out int otpValue);
            var request = new SubmitOtpRequest
            {
                mobileNo = MobileNo,
                otp = otpValue
            };
            // The request is always built, but it is posted only when the joined text has four
            // characters and parses as an int.
            if (otpNo.Length == 4 && isNumber)
            {
                string responseJson = await ApiCall.PostMethod(APICommon.OTPVerification, request);
                if (!string.IsNullOrEmpty(responseJson))
                {
                    var response = JsonConvert.DeserializeObject<OtpResponse>(responseJson);
                    if (response.Response==1)
                    {
                        await Shell.Current.GoToAsync("ProfileView", true);
                      
                    }
                    else
                    {
                        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("OTP", response.Message, "Ok");
                    }
                }
                else
                {
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("SignUP", "Something Went Wrong", "Ok");
                }
            }
            else
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert
                    ("Invalid OTP ", "Please Enter 4 Digit Code Sent on Your Register Mobile Number.", "Ok");
            }
        }
    }
}
