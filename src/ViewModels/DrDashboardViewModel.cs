/*
 * Backs a doctor dashboard screen. The constructor fills DrDashboarditems with three tiles. The
 * DrDashBoardPage command reads the tapped tile's Id and navigates through Shell, sometimes with a
 * "DoctorAction" query value. ProfileIconAsync first refreshes DoctorList through GetDrList, then
 * opens MyDoctorsView if doctors came back and ProfileView otherwise. GetDrList sets IsLoading
 * while it posts the request, then replaces DoctorList and DoctorSelected from the JSON reply.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Helpers;
using LordaNo.Models;
using LordaNo.Services;
using LordaNo.Pages;
using Mopups.Services;
using Newtonsoft.Json;

namespace LordaNo.ViewModels;
public partial class DrDashboardViewModel : BaseViewModel
{
    [ObservableProperty]
    PatientListResponse patientSelected;
    [ObservableProperty]
    ObservableCollection<DrProfileListResponse> doctorList;
    [ObservableProperty]
    DrProfileListResponse doctorSelected;
    [ObservableProperty]
    ObservableCollection<SpecialistsList> specialists;

    [ObservableProperty] ObservableCollection<DrDashboarditem> drDashboarditems;
    [ObservableProperty]
    SpecialistsList specialistsSelected;
    [ObservableProperty]
    int notificationCount;
    public DrDashboardViewModel()
    {

        // The Id values are what DrDashBoardPage switches on, so each tile's Id must match a case
        // there; a tile with any other Id does nothing when tapped.
        DrDashboarditems = new()
        {

            new() {PageName="Setting",Image="setting",Id=1},
            new() {PageName="My Appointments",Image="appointments",Id=2},
              new() {PageName="My Doctors",Image="doctor",Id=3},

           
        };
    }
    [RelayCommand]
    async Task DrDashBoardPage(DrDashboarditem DashboardtItemClicked)
    {
        // Ids 2 and 3 open the same MyDoctorsView and differ only in the "DoctorAction" value
        // passed as a Shell query parameter.
        switch (DashboardtItemClicked.Id)
        {
            case 1:
            Helper.ShowToast("DashboardtItem "+ DashboardtItemClicked.PageName);
           
                 await Shell.Current.GoToAsync(nameof(SettingView), true);

                break;
                // Sends "View Appointments" so the doctors page knows which action the list is
                // for.
                case 2:
               Helper.ShowToast("DashboardtItem "+ DashboardtItemClicked.PageName);
                   var DocParam = new Dictionary<string, object>
                     {
                       {"DoctorAction", "View Appointments" }
                     };
                    await Shell.Current.GoToAsync(nameof(MyDoctorsView), DocParam);
                break;
                   
                   // Same page as case 2, but with "View Schedule" as the action.
                   case 3:
                       
                     Helper.ShowToast("DashboardtItem "+ DashboardtItemClicked.PageName);
                    
                   var DoctorParam = new Dictionary<string, object>
                     {
                       {"DoctorAction", "View Schedule" }
                     };
                    await Shell.Current.GoToAsync(nameof(MyDoctorsView), DoctorParam);
                break;

        }
    }
    [RelayCommand]
    public async Task ProfileIconAsync() 
    {
        // The check below runs on whatever DoctorList holds after the call. On an empty response
        // or an exception, GetDrList leaves any earlier list in place, so a list loaded before
        // still sends the user to MyDoctorsView.
        await GetDrList();
        if (DoctorList != null && DoctorList.Count != 0)
        {
            var queryParams = new Dictionary<string, object>
                     {
                       {"DoctorAction", "View" }
                     };
            await Shell.Current.GoToAsync(nameof(MyDoctorsView),true,queryParams);
        }
        else
        {
            await Shell.Current.GoToAsync(nameof(ProfileView),true);
        }
    }

    /// <summary>
    /// Posts the stored UserId and the shared clinic id, then deserializes the reply as a list of
    /// doctor profiles. Any failure only shows an alert.
    /// </summary>
    public async Task GetDrList()
    {
         
            #region TryCatch

         
                try
                {
                IsLoading = true;
                await Task.Delay(10);
                DrProfileListRequest drProfileListRequest = new DrProfileListRequest
                {
                    userId = Prefs.GetPrefs("UserId", 0),
                    clinicId = APICommon.clinicId
                };

                var response = await ApiCall.PostMethod(APICommon.GetDrProfile, drProfileListRequest);
               
                // A null or empty body is treated as an error and leaves DoctorList and
                // DoctorSelected unchanged.
                if (!string.IsNullOrEmpty(response))
                {
                    var model = JsonConvert.DeserializeObject<List<DrProfileListResponse>>(response);

                    DoctorList = new ObservableCollection<DrProfileListResponse>(model);
                    // Preselects the first doctor, or sets null when the reply is an empty array.
                    DoctorSelected = DoctorList.FirstOrDefault();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
                }
            }
                #endregion
                catch (Exception ex)
                {
                await Application.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
            }
           

        
        finally
        {
            // Runs after success, an empty response and a caught exception alike, so the loading
            // flag is always cleared.
            IsLoading = false;
        }
    }

}
