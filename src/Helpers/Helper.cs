/*
 * Static helpers shared by the app's pages: e-mail and currency text, screen size in
 * device-independent units, Mopups popups, toasts, the saved login, and Shell navigation. The
 * popups pass their texts through static fields on App, so overlapping calls overwrite each
 * other's values. GetLoginResponse reads the JSON stored under "UserDetail" through Prefs. The
 * navigation methods queue work on the main thread and return before it finishes.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using LordaNo.Models;
using LordaNo.Pages;
using Mopups.Pages;
using Mopups.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LordaNo.Helpers
{
    public class Helper
    {
        public static string RupeeSymbol = "₹";

        public static bool EmailValidate(string email)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            var match = regex.Match(email);

            if (!match.Success) return false;

            return true;
        }

        /// <summary>
        /// "C" takes the symbol and grouping from the current culture, not from RupeeSymbol.
        /// Dropping ".00" turns a whole amount like 1500.0 into "1,500" with that symbol before
        /// "/-" is added, while a fraction such as .50 is kept.
        /// </summary>
        public static string CurrencyFormate(double amt)
        {

            string formattedAmount = amt.ToString("C").Replace(".00", "");

            return formattedAmount + "/-";
        }
        /// <summary>
        /// Same output shape as the double overload; an int has no fraction, so only zero cents can
        /// be stripped.
        /// </summary>
        public static string CurrencyFormate(int amt)
        {

            string formattedAmount = amt.ToString("C").Replace(".00", "");

            return formattedAmount + "/-";
        }
        public static string CurrencyFormate(string amt)
        {
            // Only whole-number text is formatted; text such as "12.5", empty text or null comes
            // back unchanged and without the "/-" suffix.
            if (int.TryParse(amt, out var numRate))
            {
                string formattedAmount = numRate.ToString("C").Replace(".00", "");

                return formattedAmount + "/-";
            }
            else
            {
                return amt;
            }

        }


        public static int GetDeviceWidth()
        {
            var displayInfo = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo;
            var screenWidth = displayInfo.Width;
            var density = displayInfo.Density;
            // Pixels are divided by density and truncated: 1080 px at density 2.75 gives 392.7,
            // returned as 392. GetDeviceHeight does the same for the height.
            var dpWidth = (int)(screenWidth / density);
            return dpWidth;
        }

        public static int GetDeviceHeight()
        {
            var displayInfo = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo;
            var screenHeight = displayInfo.Height;
            var density = displayInfo.Density;
            var dpHeight = (int)(screenHeight / density);
            return dpHeight;
        }
        /// <summary>
        /// Sets App's popup fields with isVisible true, pushes a new PopUpPage and returns the
        /// result of App.POPUP.WaitForAnswer. Unlike the one-button overload, it neither clears
        /// earlier popups first nor pops afterwards.
        /// </summary>
        public async static System.Threading.Tasks.Task<bool> ShowPopupAsync(string heading, string message, string yesbuttonName, string nobuttonName)
        {
            App.popupHeading = heading;
            App.popupMessage = message;
            App.yesButtonName = yesbuttonName;
            App.noButtonName = nobuttonName;
            App.isVisible = true;
            await MopupService.Instance.PushAsync(new PopUpPage(), true);
            return await App.POPUP.WaitForAnswer();

        }

        /// <summary>
        /// Sets isVisible false and leaves App.noButtonName as last written. It pops one existing
        /// popup before pushing, then pops the top page itself once the answer arrives.
        /// </summary>
        public async static Task ShowPopupAsync(string heading, string message, string yesbuttonName)
        {
            App.popupHeading = heading;
            App.popupMessage = message;
            App.yesButtonName = yesbuttonName;
            App.isVisible = false;

            if (MopupService.Instance.PopupStack.Count > 0)
            {
                await MopupService.Instance.PopAsync(true);
            }
            await MopupService.Instance.PushAsync(new PopUpPage(), true);
            await App.POPUP.WaitForAnswer();
            await MopupService.Instance.PopAsync(true);
        }

        /// <summary>
        /// Being async void, it cannot be awaited and its errors cannot be caught by callers. The
        /// token is never cancelled, so the short toast runs its full time.
        /// </summary>
        public async static void ShowToast(string text)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            ToastDuration duration = ToastDuration.Short;
            double fontSize = 14;
            await Toast.Make(text, duration, fontSize).Show(cancellationTokenSource.Token);
        }

        /// <summary>
        /// Returns null when nothing is stored, when neither parse yields an object, or on any
        /// exception.
        /// </summary>
        public static LoginResponse? GetLoginResponse()
        {
            try
            {
                string userDetails = Prefs.GetPrefs("UserDetail", "");
                if (string.IsNullOrEmpty(userDetails))
                {
                    return null;
                }

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    DateFormatHandling = DateFormatHandling.IsoDateFormat,
                    DateParseHandling = DateParseHandling.DateTime,
                    Error = (sender, args) =>
                    {
                        // Marking each error handled skips a member whose value does not fit its
                        // type instead of failing the whole parse.
                        args.ErrorContext.Handled = true;
                    }
                };
                // The wrapped shape {"data": {...}} is tried first. A flat object also parses
                // here, but with data null because unknown members are ignored, so it falls
                // through to the next attempt.
                var wrapper = JsonConvert.DeserializeObject<LoginApiResponse>(userDetails, settings);
                if (wrapper?.data != null)
                {
                    return wrapper.data;
                }


                // Any JSON object gives a non-null result even when no names match, leaving every
                // property null.
                var directResponse = JsonConvert.DeserializeObject<LoginResponse>(userDetails, settings);
                if (directResponse != null)
                {
                    return directResponse;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }


        public static void SafeGoTo(string route, bool animate = true)
        {
            // Runs later on the main thread, so the caller cannot tell when or whether navigation
            // finished; exceptions are printed, not rethrown.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await Shell.Current.GoToAsync(route, animate);
                }
                catch (Exception ex)
                {

                    Console.WriteLine($"[NavigationHelper] Failed to navigate to '{route}': {ex.Message}");
                }
            });
        }


        public static void SafeGoBack(bool animate = true)
        {
            // ".." is Shell's relative route back one page.
            SafeGoTo("..", animate);
        }


        public static void SafeGoTo(string route, IDictionary<string, object> parameters, bool animate = true)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await Shell.Current.GoToAsync(route, animate, parameters);
                }
                catch (Exception ex)
                {

                    Console.WriteLine($"[NavigationHelper] Failed to navigate to '{route}' with parameters: {ex.Message}");
                }
            });
        }


    }
}
