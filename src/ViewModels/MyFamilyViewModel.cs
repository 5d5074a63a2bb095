/*
 * Books an appointment for one of the user's profiles in a time slot chosen earlier. Navigation
 * delivers the doctor, the day's slot data and a shift index through ApplyQueryAttributes, which
 * then loads the profiles for the current user and clinic into FamilyMembers. When a profile is
 * tapped, SelectPatient combines those stored values into a booking request and posts it. On
 * success it shows the appointment number and time and navigates back one page. SelectPatient only
 * works after ApplyQueryAttributes has filled SelectedDr, TimeSlot and ShiftId.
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

public partial class MyFamilyViewModel : BaseViewModel, IQueryAttributable
{
    #region ==ObservableProperty==

    [ObservableProperty]
    ObservableCollection<PatientListResponse> familyMembers;

    [ObservableProperty]
    PatientListResponse familyMembersSelected;

    [ObservableProperty]
    dayoftheweek timeSlot;

    DrProfileListResponse SelectedDr;
    /// <summary>
    /// A zero-based position in TimeSlot.time, not a shift id; the id that is sent is read from
    /// that element.
    /// </summary>
    public int ShiftId;
    #endregion

    public MyFamilyViewModel()
    {

    }
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // All three keys are required and cast directly, so a missing key or wrong type throws
        // here, before GetPatientList runs.
        SelectedDr = (DrProfileListResponse)query["SelectedDr"];
        TimeSlot = (dayoftheweek)query["TimeSlots"];
        ShiftId = (int)query["ShiftId"];
        await GetPatientList();
    }




    public async Task GetPatientList()
    {
        try
        {
            IsLoading = true;
            await Task.Delay(10);
            PatientListRequest patientListRequest = new PatientListRequest()
            {
                userId = Prefs.GetPrefs("UserId", 0),
                clinicId = APICommon.clinicId,

            };
            var PatientProfileResponse = await ApiCall.PostMethod(APICommon.GetProfile, patientListRequest);
            // A null or empty response shows the generic alert and keeps the previous
            // FamilyMembers.
            if (!string.IsNullOrEmpty(PatientProfileResponse))
            {
                var PatientListResult = JsonConvert.DeserializeObject<List<PatientListResponse>>(PatientProfileResponse);
                FamilyMembers = new ObservableCollection<PatientListResponse>(PatientListResult);
            }
            else
            {
                await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
            }

        }
        catch (Exception ex)
        {
            await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// The parameter shadows the field of the same name; the tapped profile's profileId becomes
    /// patientId, and FamilyMembersSelected is not changed here.
    /// </summary>
    [RelayCommand]
    private async void SelectPatient(PatientListResponse familyMembersSelected)
    {
        try
        {
            IsLoading = true;
            await Task.Delay(10);
            // ElementAt throws when ShiftId is outside TimeSlot.time, and int.Parse throws on
            // non-numeric year or date text; either case ends in the catch.
            RequestforBookNow requestObj = new RequestforBookNow()
            {
                drId = SelectedDr.userId,
                dayId = TimeSlot.dayId,
                clinicId = APICommon.clinicId,
                patientId = familyMembersSelected.profileId,
                shiftId = TimeSlot.time.ElementAt(ShiftId).shiftId,
                bookingDate = new DateTime(int.Parse(TimeSlot.year), DateTime.ParseExact(TimeSlot.month, "MMMM", System.Globalization.CultureInfo.CurrentCulture).Month, int.Parse(TimeSlot.date)).ToString("MM/dd/yyyy")
            };
            var BookResult = await ApiCall.PostMethod(APICommon.BookAppointment, requestObj);
            if (!string.IsNullOrEmpty(BookResult))
            {
                var bookingResponse = JsonConvert.DeserializeObject<ResponseforBookNow>(BookResult);
                // Only response 1 counts as booked; any other value shows the server's message and
                // stays on this page.
                if (bookingResponse.response == 1)
                {
                    // The popup call is not awaited before ".." pops this page.
                    Helper.ShowPopupAsync(bookingResponse.message, $"\nAppointment No : {bookingResponse.appointmentNo}\n Appointment Time : {bookingResponse.appointmentTime}", "OK");
                    await Shell.Current.GoToAsync("..", true);
                }
                else
                {
                    await App.Current.MainPage.DisplayAlert("Appointment", bookingResponse.message, "Ok");
                }

            }
            else
            {
                await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
            }

        }
        catch (Exception ex)
        {
            // Parse errors, a bad slot index and deserialization failures all end with this same
            // alert, and finally clears IsLoading.
            await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
        }
        finally
        {
            IsLoading = false;
        }
    }
}
