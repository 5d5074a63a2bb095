/*
 * Loads the clinic's doctor profiles for the current user and sends a tapped doctor to one of
 * three pages, depending on the action text this page was opened with. Shell navigation calls
 * ApplyQueryAttributes, which stores DoctorAction unless the query has a "Reload" key, then calls
 * GetDrList. GetDrList posts the user and clinic ids, replaces DoctorList with the result and
 * preselects its first entry. MySchedule reads DoctorAction, so a non-Reload navigation must have
 * set it first; AddDoctor opens the profile page with no doctor.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Helpers;
using LordaNo.Models;
using LordaNo.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace LordaNo.ViewModels;

public partial class MyDoctorsViewModel : BaseViewModel, IQueryAttributable
{
    #region ==ObservableProperty==

    [ObservableProperty]
    ObservableCollection<DrProfileListResponse> doctorList;

    [ObservableProperty]
    DrProfileListResponse doctorSelected;
    [ObservableProperty]
    string doctorAction;


    #endregion
    public MyDoctorsViewModel()
    {


    }
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // A "Reload" query keeps the DoctorAction from an earlier navigation and only refreshes
        // the list; otherwise "DoctorAction" must be present and be a string, or the lookup or
        // cast throws.
        if (query.ContainsKey("Reload"))
        {
            await GetDrList();
        }
        else
        {
            DoctorAction = (string)query["DoctorAction"];
            await GetDrList();
        }
    }
    public async Task GetDrList()
    {
        try
        {
            IsLoading = true;
            // Yields once after IsLoading is set, before the request is built.
            await Task.Delay(10);
            DrProfileListRequest drProfileListRequest = new DrProfileListRequest()
            {
                userId = Prefs.GetPrefs("UserId", 0),
                clinicId = APICommon.clinicId,

            };
            var DoctorProfileResponse = await ApiCall.PostMethod(APICommon.GetDrProfile, drProfileListRequest);
            // A null or empty response shows the generic alert and leaves the previous DoctorList
            // and selection as they were.
            if (!string.IsNullOrEmpty(DoctorProfileResponse))
            {
                var DoctorListResult = JsonConvert.DeserializeObject<List<DrProfileListResponse>>(DoctorProfileResponse);
                // The whole collection is replaced, so one property change is raised; a JSON null
                // body makes this constructor throw, which lands in the catch.
                DoctorList = new ObservableCollection<DrProfileListResponse>(DoctorListResult);
                // An empty list leaves DoctorSelected null.
                DoctorSelected = DoctorList.FirstOrDefault();
            }
            else
            {
                await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
            }
        }
        catch (Exception ex)
        {
            // Any failure, including malformed JSON, gets the same alert, and finally clears
            // IsLoading on every path.
            await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
        }
        finally
        {
            IsLoading = false;
        }

    }

    [RelayCommand]
    private async Task MySchedule(DrProfileListResponse selecteddr)
    {

        // Substring checks pick the target: "View Schedule" passes only the doctor's userId, "View
        // Appointments" passes the whole doctor, and any other action opens the profile page with
        // that doctor.
        if (DoctorAction.Contains("View Schedule"))
        {
          var   navigationParameter1 = new Dictionary<string, object>()
            {
                 { "userid",selecteddr.userId },

            };
            await Shell.Current.GoToAsync("MyScheduleView", navigationParameter1);
        }
        else if (DoctorAction.Contains("View Appointments"))
        {
            var navigationParameter1 = new Dictionary<string, object>()
            {
                 { "DrforApointment",selecteddr },

            };
            await Shell.Current.GoToAsync("MyAppointmentsView", navigationParameter1);
        }
        else
        {

            var navigationParameter = new Dictionary<string, object>()
            {
                 { "SelectedDoctor", selecteddr},

            };

            await Shell.Current.GoToAsync("ProfileView", true, navigationParameter);
        }


    }




    [RelayCommand]
    private async Task AddDoctor()
    {
        // Uses the same key as the profile branch of MySchedule, but with a null value.
        var navigationParameter = new Dictionary<string, object>()
        {
             { "SelectedDoctor", null},

        };
        await Shell.Current.GoToAsync("ProfileView", true, navigationParameter);

    }
}
