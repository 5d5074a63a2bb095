using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Services;
using LordaNo.Pages;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Diagnostics;


namespace LordaNo.ViewModels
{
    public partial class BaseViewModel : ObservableObject
    {
        [ObservableProperty]
        bool isLoading;
        [ObservableProperty]
        bool confirmback = true;

        [RelayCommand]
        public async Task Back(object param)
        {
            if (param is bool conformAction && conformAction)
            {
                if (await Application.Current.MainPage.DisplayAlert("Confirm", "Do you want to exit the app?", "Yes", "No"))
                {
                    try
                    {
#if ANDROID
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
#endif
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    Shell.Current.GoToAsync("..", true);
                });
            }
        }
    }
}
