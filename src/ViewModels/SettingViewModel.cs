/*
 * Keeps the notification setting in preferences, defaulting to on. When the toggle is turned on,
 * the code checks post-notification permission and requests it if needed. The setting is stored as
 * true only when permission is granted; otherwise the toggle is reverted. Turning the toggle off
 * stores false. The other commands navigate to the password and schedule pages.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Helpers;

namespace LordaNo.ViewModels;

public partial class SettingViewModel : BaseViewModel
{
    [ObservableProperty]
    bool notificationOn;
    public SettingViewModel()
    {
        NotificationOn = Prefs.GetPrefs("NotificationOn", true);
    }

    [RelayCommand]
    async Task NotoficationYesNo()
    {
        if (NotificationOn)
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.PostNotifications>();
            if (status != PermissionStatus.Granted)
            {
                // The explanation popup appears only when the platform reports that a rationale
                // should be shown, and it comes before the request.
                if (Permissions.ShouldShowRationale<Permissions.PostNotifications>())
                {
                    await Helper.ShowPopupAsync("Need permission", "Permission required to Recived the new leads Information", "Ok");
                }
                status = await Permissions.RequestAsync<Permissions.PostNotifications>();

            }

            if (status != PermissionStatus.Granted)
            {
                await Helper.ShowPopupAsync("Need permission", "Permission required to Recived the notification, not granted so you  will not able see new leads Information.", "Ok");
                // Reverting the flag does not write the preference, so the stored value stays as
                // it was.
                NotificationOn = false;

            }
            else
            {
                Prefs.SetPrefs("NotificationOn", true);
            }
            
        }
        else
        {
            Prefs.SetPrefs("NotificationOn", false);
        }

    }

    [RelayCommand]
    async Task ChangePassword()
    {


        await Shell.Current.GoToAsync($"ChangePasswordView", true);
    }

    [RelayCommand]
    async Task MySchedule()
    {
        
        var navParam = new Dictionary<string, object>();
        // The user id is read from preferences and is 0 when none has been saved.
        navParam.Add("userid", Prefs.GetPrefs<int>("UserId", 0));
        await Shell.Current.GoToAsync($"MyScheduleView", navParam);
    }
}
