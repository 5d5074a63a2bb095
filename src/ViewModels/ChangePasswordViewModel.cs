/*
 * Exposes bindable new and confirmation password fields and a change-password command, and
 * inherits the loading flag and back navigation from the base view model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;

namespace LordaNo.ViewModels
{
    public partial class ChangePasswordViewModel : BaseViewModel
    {
        [ObservableProperty]
        string _newPassword;

        [ObservableProperty]
        string _confirmPassword;

        /// <summary>
        /// The toolkit generates a ChangePasswordCommand from this method for pages to bind.
        /// </summary>
        [RelayCommand]
        public async Task ChangePassword()
        {
        }
    }
}
