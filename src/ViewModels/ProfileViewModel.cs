/*
 * Backs a profile screen that shows either the signed-in user's own profile or a patient or doctor
 * passed in through Shell navigation. ApplyQueryAttributes picks whose profile to show, loads it
 * from the API and then fills the state, specialist and blood group lists. Each list is matched
 * against the loaded Profiledata to pick its item. Choosing a state triggers a city list load, so
 * cities always follow the current state. EditProfile switches the form between read-only and
 * editable, and PickFile lets the user choose a file.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Models;
using LordaNo.Services;
using LordaNo.Helpers;
using LordaNo.Pages;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
namespace LordaNo.ViewModels
{
    public partial class ProfileViewModel : BaseViewModel, IQueryAttributable
    {
        /// <summary>
        /// Holds the result of the last PickFile call, or null if the user cancelled or picking
        /// failed.
        /// </summary>
        FileResult file;
        /// <summary>
        /// Icon names shown on the edit button; EditProfile swaps them between the edit and save
        /// variants.
        /// </summary>
        [ObservableProperty]
        private string _editimage = "edit_black";
        [ObservableProperty]
        private string _editimageW = "edit_white";
        /// <summary>
        /// The form starts read-only; EditProfile flips this together with IsVisible.
        /// </summary>
        [ObservableProperty]
        private bool _isReadOnly = true;
        [ObservableProperty]
        private bool _isVisible = false;
        [ObservableProperty]
        private bool _isdoctor = false;

        /// <summary>
        /// Each list below is paired with a selected item that the matching Get…List method or
        /// SetGender sets once the list has loaded.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<StateList> statelist;
        [ObservableProperty]
        private StateList _stateSelected = null;

        [ObservableProperty]
        private ObservableCollection<CityList> citylist;
        [ObservableProperty]
        private CityList _citySelected = null;
        [ObservableProperty]
        private ObservableCollection<SpecialistsList> specialists;
        [ObservableProperty]
        private SpecialistsList _specialistsSelected = null;
        [ObservableProperty]
        private ObservableCollection<BloodGroupList> bloodgroup;
        [ObservableProperty]
        private BloodGroupList _bloodGroupSelected = null;
        [ObservableProperty]
        private ObservableCollection<GenderList> genders;
        [ObservableProperty]
        private GenderList _genderSelected = null;
        [ObservableProperty]
        private ObservableCollection<PatientListResponse> patients;
        [ObservableProperty]
        private PatientListResponse _patientSelected = null;
        [ObservableProperty]
        private ObservableCollection<DrProfileListResponse> doctors;
        [ObservableProperty]
        private DrProfileListResponse _doctorSelected = null;
        [ObservableProperty]
        private Userdata profiledata;
        /// <summary>
        /// Display text for the date of birth, filled by GetProfileById.
        /// </summary>
        [ObservableProperty]
        private string dOB;
        [ObservableProperty]
        DateTime dateOB = DateTime.Now;

        public ProfileViewModel()
        {
            // A stored user type of 2 means not a doctor; any other value, including the default 0
            // when nothing is stored, sets Isdoctor to true.
            var userType = Prefs.GetPrefs("usertype", 0);
            Isdoctor = userType == 2 ? false : true;
        }

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query.Count > 0)
            {
                // A non-empty query is read as carrying a patient under SelectedPatient, or
                // otherwise a doctor under SelectedDoctor.
                if (query.ContainsKey("SelectedPatient"))
                {
                    PatientSelected = (PatientListResponse)query["SelectedPatient"];
                }
                else
                {
                    DoctorSelected = (DrProfileListResponse)query["SelectedDoctor"];
                }

            }
            // With no patient or doctor passed, the own profile is shown. An empty Userdata is set
            // first, so the list methods later take their matching branch rather than the
            // first-item default.
            if(DoctorSelected == null && PatientSelected == null)
            {
                Profiledata = new Userdata();
            }
            // Awaited below before the choice lists load, so their selection matches the loaded
            // profile.
            var profileLoad = GetProfileById();


            // Genders is assigned after the profile request has started but before it is awaited,
            // because SetGender reads it once the response arrives.
            Genders = new ObservableCollection<GenderList>()
                    {
                        new GenderList(){Gender = "Male", GenderId = 1 },
                        new GenderList(){Gender = "Female", GenderId = 2 },
                        new GenderList(){Gender = "Other", GenderId = 3 },
                    };

            await profileLoad;

            // These calls are not awaited, so the three list loads run side by side. Setting
            // StateSelected inside GetStateList also starts the city load.
            GetStateList();
            GetSpecialistsList();
            GetBloodGroupList();


        }
        /// <summary>
        /// Stores the picked file in the file field; a cancelled pick leaves it null.
        /// </summary>
        [RelayCommand]
        public async void PickFile()
        {
            var pickOptions = new PickOptions()
            {
                PickerTitle = "Please select a comic file"
            };
            file = await BrowseFile(pickOptions);         
        }

        /// <summary>
        /// Toggles edit mode. Entering edit mode shows the save icons and sets IsVisible; leaving
        /// it restores the edit icons and read-only state.
        /// </summary>
        [RelayCommand]
        public async void EditProfile()
        {
            if (IsReadOnly==true)
            {
                IsReadOnly = false;
                Editimage = "save_black";
                EditimageW = "save_white";
                IsVisible= true;
            }
            else
            {
                IsReadOnly = true;
                Editimage = "edit_black";
                EditimageW = "edit_white";
                IsVisible = false;
            }
        }

        /// <summary>
        /// Returns the picked file, or null when the user cancels or the picker throws. The file's
        /// stream is opened and disposed before returning.
        /// </summary>
        public async Task<FileResult> BrowseFile(PickOptions options)
        {
            try
            {
                var result = await FilePicker.Default.PickAsync(options);
                if (result != null)
                {
                    using (var stream = await result.OpenReadAsync())
                    {
                        var image = ImageSource.FromStream(() => stream);
                    }
                }

                return result;
            }
            catch (Exception ex)
            { }

            return null;
        }

        /// <summary>
        /// Loads the profile to show and derives DOB and the gender selection from it.
        /// </summary>
        private async Task GetProfileById()
        {
            try
            {
                // Chooses the id to request. With nothing passed it uses the stored profileId;
                // with only a patient it uses the patient's id; otherwise the doctor's id wins.
                var get_data = new RequestForProfile
                {
                    profileId = DoctorSelected == null && PatientSelected == null ? Prefs.GetPrefs("profileId",0): DoctorSelected==null ? PatientSelected.profileId : DoctorSelected.profileId
                };

                string responseGet = await ApiCall.PostMethod(APICommon.GetProfileById,get_data);

                // An empty response or any exception only shows an alert, and Profiledata keeps
                // its earlier value. For example, when opened with a patient, Profiledata stays
                // null, so every list falls back to its first item.
                if (!string.IsNullOrEmpty(responseGet))
                {
                    Profiledata = JsonConvert.DeserializeObject<Userdata>(responseGet);
                    // Formats the date as a two-digit day, an abbreviated month name and a
                    // four-digit year, separated by dashes.
                    DOB = Profiledata.Dob.Date.ToString("dd-MMM-yyyy");
                    SetGender();
                }
                else
                {
                    await App.Current.MainPage.DisplayAlert("UserProfile", "Something Went Wrong", "Ok");
                    return;
                }
            }
            catch(Exception ex)
            {
                await App.Current.MainPage.DisplayAlert("UserProfile", "Something Went Wrong", "Ok");
            }
           
        }

        /// <summary>
        /// Fetches all states and selects the one whose stateId matches Profiledata.StateId. If
        /// several match, the last one wins; if none match, StateSelected keeps its previous value.
        /// </summary>
        public async Task GetStateList()
        {
            try
            {
                IsLoading = true;
                // Yields once before the request, after IsLoading has been set.
                await Task.Delay(10);
                var response = await ApiCall.GetDataHttpWebRequest(APICommon.GetState);
                if (!string.IsNullOrEmpty(response.Result))
                {
                    var deserializedValue = JsonConvert.DeserializeObject<List<StateList>>(response.Result);
                    Statelist = new ObservableCollection<StateList>(deserializedValue);
                   
                    if (Profiledata == null)
                    {
                        // Throws on an empty list, and the catch below only logs the error.
                        StateSelected = Statelist.ElementAt(0);
                    }
                    else
                    {
                        foreach (var item in Statelist)
                        {
                            if(item.stateId == Profiledata.StateId)
                            {
                                // Setting StateSelected to a different item runs
                                // OnStateSelectedChanged, which reloads the cities.
                                StateSelected = item;
                            }
                        }
                    }

                }
                else
                {
                    await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
                }

            }
            catch(Exception ex)
            {
                Console.WriteLine("Nurl GetState  "+ex.StackTrace);
            }
            // IsLoading is cleared on every path, including after a caught exception.
            IsLoading = false;
        }


        /// <summary>
        /// Loads the cities of the currently selected state and picks the one matching
        /// Profiledata.CityId. A null StateSelected or an empty list throws inside the try and ends
        /// in the alert.
        /// </summary>
        public async Task GetCityList()
        {
            try
            {
                IsLoading = true;
                await Task.Delay(10);
                // The state id is sent as the StateId query string parameter on the city endpoint.
                var response = await ApiCall.GetDataHttpWebRequest(APICommon.GetCity + "?StateId=" + StateSelected.stateId.ToString());
                if (!string.IsNullOrEmpty(response.Result))
                {
                    var deserializedValue = JsonConvert.DeserializeObject<List<CityList>>(response.Result);
                    Citylist = new ObservableCollection<CityList>(deserializedValue);

                    if (Profiledata == null)
                    {
                        CitySelected = Citylist.ElementAt(0);
                    }
                    else
                    {
                        foreach (var item in Citylist)
                        {
                            if (item.cityId == Profiledata.CityId)
                            {
                                CitySelected = item;
                            }
                        }
                    }
                }
                else
                {
                    await App.Current.MainPage.DisplayAlert("City Api", "Some went wrong.", "Ok");
                }

            }
            catch(Exception ex)
            {
                await App.Current.MainPage.DisplayAlert("City Api", "Some went wrong.", "Ok");
            }
            IsLoading = false;
        }

        /// <summary>
        /// Same pattern as GetStateList, for specialists matched on SpecialistId; errors show an
        /// alert instead of only logging.
        /// </summary>
        public async Task GetSpecialistsList()
        {
            try
            {
                IsLoading = true;
                await Task.Delay(10);
                var response = await ApiCall.GetDataHttpWebRequest(APICommon.GetSpecialist);
                if (!string.IsNullOrEmpty(response.Result))
                {
                    var deserializedValue = JsonConvert.DeserializeObject<List<SpecialistsList>>(response.Result);
                    Specialists = new ObservableCollection<SpecialistsList>(deserializedValue);
                    if (Profiledata == null)
                    {
                        SpecialistsSelected = Specialists.ElementAt(0);
                    }
                    else
                    {
                        foreach (var item in Specialists)
                        {
                            if (item.specialistId == Profiledata.SpecialistId)
                            {
                                SpecialistsSelected = item;
                            }
                        }
                    }
                }
                else
                {
                    await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
                }

            }
            catch(Exception ex)
            {
                await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
            }
            IsLoading = false;
        }

        /// <summary>
        /// Same pattern again, for blood groups matched on BloodGroupId.
        /// </summary>
        public async Task GetBloodGroupList()
        {
            try
            {
                IsLoading = true;
                await Task.Delay(10);
                var response = await ApiCall.GetDataHttpWebRequest(APICommon.GetBloodGroup);
                if (!string.IsNullOrEmpty(response.Result))
                {
                    var deserializedValue = JsonConvert.DeserializeObject<List<BloodGroupList>>(response.Result);
                    Bloodgroup = new ObservableCollection<BloodGroupList>(deserializedValue);
                    if (Profiledata == null)
                    {
                        BloodGroupSelected = Bloodgroup.ElementAt(0);
                    }
                    else
                    {
                        foreach (var item in Bloodgroup)
                        {
                            if (item.bloodGroupId == Profiledata.BloodGroupId)
                            {
                                BloodGroupSelected = item;
                            }
                        }
                    }

                }
                else
                {
                    await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
                }

            }
            catch(Exception ex)
            {
                await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
            }
            IsLoading = false;
        }
        /// <summary>
        /// Starts from the first gender, then replaces it with the last entry whose name equals
        /// Profiledata.Gender exactly. A value that matches no name, such as a different casing,
        /// keeps the first entry.
        /// </summary>
        public void SetGender()
        {
            // Genders must already be assigned here, or ElementAt throws into GetProfileById's
            // catch.
            GenderSelected = Genders.ElementAt(0);
            if (Profiledata == null)
            {
                GenderSelected = Genders.ElementAt(0);
            }
            else
            {
                foreach (var item in Genders)
                {
                    if (item.Gender == Profiledata.Gender)
                    {
                        GenderSelected = item;
                    }
                }
            }
        }

        /// <summary>
        /// Every state change reloads the city list on the main thread. The city selection is
        /// then re-matched against Profiledata.CityId.
        /// </summary>
        partial void OnStateSelectedChanged(StateList value)
        {
            // Assigning the value the property already holds does not re-enter this handler, since
            // the toolkit-generated setter skips equal values.
            Console.WriteLine($"Name has changed to {value}");
            StateSelected = value;
            // The city load is queued on the main thread rather than awaited, so this handler
            // returns before the cities arrive.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await GetCityList();
            });
        }

        /// <summary>
        /// Only logs; the reassignment below matches the current value and changes nothing.
        /// </summary>
        partial void OnCitySelectedChanged(CityList value)
        {
            Console.WriteLine($"Name has changed to {value}");
            CitySelected = value;
        }

        /// <summary>
        /// Same log-only handler for the specialist selection.
        /// </summary>
        partial void OnSpecialistsSelectedChanged(SpecialistsList value)
        {
            Console.WriteLine($"Name has changed to {value}");
            SpecialistsSelected = value;
        }

        /// <summary>
        /// Same log-only handler for the blood group selection.
        /// </summary>
        partial void OnBloodGroupSelectedChanged(BloodGroupList value)
        {
            Console.WriteLine($"Name has changed to {value}");
            BloodGroupSelected = value;
        }

        /// <summary>
        /// Same log-only handler for the gender selection, also reached when SetGender picks a
        /// value.
        /// </summary>
        partial void OnGenderSelectedChanged(GenderList value)
        {
            Console.WriteLine($"Name has changed to {value}");
            GenderSelected = value;
        }
    }
}
