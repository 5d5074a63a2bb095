/*
 * Loads and shows the patients tied to the stored user and the configured clinic. Shell navigation
 * parameters either start a fresh load from the API or hand over a ready-made collection. The list
 * is fetched by a POST and its JSON is turned into the bound Patients collection. A head patient
 * is then picked as PatientSelected. Choosing a patient opens ProfileView with that patient passed
 * as the SelectedPatient parameter.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Helpers;
using LordaNo.Models;
using LordaNo.Services;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace LordaNo.ViewModels;

public partial class PatientListViewModel : BaseViewModel, IQueryAttributable
{
    [ObservableProperty]
    ObservableCollection<PatientListResponse> patients;

    [ObservableProperty]
    PatientListResponse _patientSelected;

    public PatientListViewModel()
    {
    }

    public void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // The reload is not awaited, so this method returns before the list arrives and IsLoading
        // changes.
        if (query.ContainsKey("Reload"))
        {
            GetPatientList();
        }
        else
        {
            // Without a Reload key, the query must hold a "patients" entry of exactly this
            // collection type, or the lookup or the cast throws.
            Patients = (ObservableCollection<PatientListResponse>)query["patients"];
        }
    }

    [RelayCommand]
    public async void ProfilePage(PatientListResponse patient)
    {
        var dictionaryData = new Dictionary<string, object>();
        dictionaryData.Add("SelectedPatient", patient);
        await Shell.Current.GoToAsync("ProfileView", true, dictionaryData);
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
            var responsePost = await ApiCall.PostMethod(APICommon.GetProfile, patientListRequest);

            // On an empty response Patients keeps its previous contents and only an alert is
            // shown.
            if (!string.IsNullOrEmpty(responsePost))
            {
                // A body of "null" deserializes to null, which the collection constructor rejects,
                // so it ends in the catch alert.
                List<PatientListResponse> patientListResponse = JsonConvert.DeserializeObject<List<PatientListResponse>>(responsePost);
                Patients = new ObservableCollection<PatientListResponse>(patientListResponse);

                if (Patients.Count != 0)
                {
                    // The first patient is the fallback; each later isHead match overwrites it, so
                    // with heads at indexes 1 and 3, index 3 wins.
                    PatientSelected = Patients.ElementAt(0);
                    foreach (var p in Patients)
                    {
                        if (p.isHead)
                        {
                            PatientSelected = p;
                        }
                    }
                }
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
        // Reached after success, empty response or exception, because the catch does not rethrow.
        IsLoading = false;
    }
}
