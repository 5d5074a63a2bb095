/*
 * Shows a yes/no popup whose texts and visibility are copied from static App fields when the view
 * model is built. A shared App.ButtonClick flag links the buttons to WaitForAnswer. Building the
 * view model clears the flag, each button sets it, records the answer and closes the popup, and
 * WaitForAnswer polls the flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Services;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;

namespace LordaNo.ViewModels;

public partial class PopUpViewModel : BaseViewModel
{
    public bool YesNo;

    [ObservableProperty]
    public string popupHeading;

    [ObservableProperty]
    public string popupMessage;

    [ObservableProperty]
    public string yesButtonName;
    [ObservableProperty]
    public string noButtonName;

    [ObservableProperty]
    public bool isVisible;

    public PopUpViewModel()
    {

        PopupHeading = App.popupHeading;
        PopupMessage = App.popupMessage;
        YesButtonName = App.yesButtonName;
        NoButtonName = App.noButtonName;
        IsVisible = App.isVisible;
        // Cleared here so a click left over from an earlier popup does not release WaitForAnswer
        // at once.
        App.ButtonClick = false;
    }

    [RelayCommand]
    public void NoButton()
    {
        YesNo = false;
        App.ButtonClick = true;
        // The close is not awaited; the flag is already set, so a waiting caller resumes either
        // way.
        Mopups.Services.MopupService.Instance.PopAsync(true);
    }
    [RelayCommand]
    public void YesButton()
    {
        YesNo = true;
        App.ButtonClick = true;
        Mopups.Services.MopupService.Instance.PopAsync(true);
    }
    public async Task<bool> WaitForAnswer()
    {
        // Checks every 25 ms and never returns if no button is pressed.
        while (!App.ButtonClick)
        {
            await Task.Delay(25);
        }

        return YesNo;
    }
}
