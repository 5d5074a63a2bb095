/*
 * Routes the app at start-up: one second after construction it reads the stored "UserDetail"
 * preference. It then opens SignInView, or opens DashBoardView with the stored login passed as the
 * "UserDetail" parameter when that login has an employee id. A stored login that cannot be used is
 * cleared first.
 */
using CommunityToolkit.Mvvm.Input;
using LordaNo.Helpers;
using LordaNo.ViewModels;
using static System.Net.Mime.MediaTypeNames;

namespace LordaNo
{
    public partial class MainPageViewModel:BaseViewModel
    {
        public MainPageViewModel()
        {
            // SignIn is async void, so the constructor returns at its first await and the routing
            // runs later.
            SignIn();
        }
        [RelayCommand]
        async void SignIn()
        {
            await Task.Delay(1000);

            // An empty or missing preference means there is no saved login, and the "" default
            // covers the missing case.
            if (string.IsNullOrEmpty(Prefs.GetPrefs<string>("UserDetail", "")))
            {
                // Navigation is posted to the main thread because Shell navigation changes the UI.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await Shell.Current.GoToAsync($"SignInView", true);
                });
            }
            else
            {
                try
                {
                    var user = Helper.GetLoginResponse();
                    if (user != null)
                    {
                        // A login without an employee id is treated as unusable, and the
                        // preference is wiped so that the next launch goes straight to SignInView.
                        if (user.employeeId != null )
                        {
                            Dictionary<string, object> param = new Dictionary<string, object>();
                            param.Add("UserDetail", user);
                            
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                await Shell.Current.GoToAsync($"DashBoardView", true, param);
                            });
                        }
                        else
                        {
                            Prefs.SetPrefs("UserDetail", "");
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                await Shell.Current.GoToAsync($"SignInView", true);
                                });
                        }
                    }
                    else
                    {
                        Prefs.SetPrefs("UserDetail", "");
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await Shell.Current.GoToAsync($"SignInView", true);
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while reading the stored login or queuing the navigation is
                    // handled like a missing login.
                    Prefs.SetPrefs("UserDetail", "");
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await Shell.Current.GoToAsync($"SignInView", true);
                    });
                }

            }
            
        }
        
    }
    
}
