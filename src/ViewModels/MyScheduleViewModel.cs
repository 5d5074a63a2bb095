/*
 * Drives a doctor's weekly availability screen. On navigation it reads the user id, loads the
 * stored schedule from the API and builds a seven-day view that starts today, with two shift slots
 * per day. The loaded DrAvailability is kept in Avialability and merged into Weekdays by matching
 * dayId, so Create_Current_Week needs Avialability to be set first. The edit command toggles
 * read-only mode, and leaving edit mode posts Weekdays back as the schedule, dropping slots whose
 * start time is midnight. The selected shift decides whether the second slot is shown.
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

namespace LordaNo.ViewModels
{
    public partial class MyScheduleViewModel : BaseViewModel, IQueryAttributable
    {
        /// <summary>
        /// The seven days shown, starting with today. The view binds to each entry's time slots and
        /// edits them in place.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<dayoftheweek> _weekdays;
        [ObservableProperty]
        private dayoftheweek _daySelected;


        /// <summary>
        /// The last schedule returned by the API. Its drId tells whether saved slots exist, and its
        /// settingId and clinicId are reused when saving.
        /// </summary>
        [ObservableProperty] private DrAvailability avialability;

        /// <summary>
        /// Set only from OnShiftSelectedChanged: true for ShiftId 2, false for ShiftId 1.
        /// </summary>
        [ObservableProperty]
        bool isVisible_Shift2;

        [ObservableProperty] ObservableCollection<ShiftList> _shifts;
        [ObservableProperty] ShiftList _shiftSelected;
        /// <summary>
        /// Id of the doctor whose schedule is shown, taken from the "userid" query value.
        /// </summary>
        public int Drid;

        /// <summary>
        /// Icon names swap between the edit and save images as EditSchedule toggles IsReadOnly.
        /// </summary>
        [ObservableProperty]
        string _editimage="edit_black";
        [ObservableProperty]
        string _editimageW= "edit_white";
        [ObservableProperty]
        bool _isReadOnly = true;

        /// <summary>
        /// Shown month and year. They first hold the current date's values and are then reset from
        /// the first built weekday.
        /// </summary>
        [ObservableProperty]
        private string year;
        [ObservableProperty]
        private string month;
        

        public MyScheduleViewModel()
        {

        }


        /// <summary>
        /// Runs on navigation. The "userid" entry must hold a boxed int or the cast throws. The
        /// load is started without being awaited, so this returns before Weekdays is built.
        /// </summary>
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            Drid = (int)query["userid"];
            DateTime currentDate = DateTime.Now;
            Month = currentDate.ToString("MMMM");
            Year = currentDate.ToString("yyyy");

            // Two fixed shifts. Selecting the first one triggers OnShiftSelectedChanged, which
            // hides the second slot.
            Shifts = new ObservableCollection<ShiftList> { 
            new ShiftList(){ShiftName="Morning",ShiftId=1},
            new ShiftList(){ShiftName="Evening",ShiftId=2}
            };
            ShiftSelected= Shifts.ElementAt(0);
            DrAvialability ();
        }

        /// <summary>
        /// Builds Weekdays for today and the next six days. It fills each day's two slots from
        /// Avialability when a schedule exists, or with midnight placeholders otherwise.
        /// </summary>
        public void Create_Current_Week()
        {
            DateTime currentDate = DateTime.Now;
            string[] days = new string[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };
            
            // Today's position in a Monday-first week (Mon=0 … Sun=6). The culture-invariant "ddd"
            // keeps the match independent of the device language.
            int dayIdToday = 0;
            for (int j = 0; j < days.Length; j++)
            {
                if (currentDate.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture) == days[j]) { dayIdToday = j; break; }
            }
            Weekdays = new ObservableCollection<dayoftheweek>()
                    {
                       new dayoftheweek(),
                       new dayoftheweek(),
                       new dayoftheweek(),
                       new dayoftheweek(),
                       new dayoftheweek(),
                       new dayoftheweek(),
                       new dayoftheweek(),
                    };
            for(int i = 0; i < 7; i++)
            {
                Console.WriteLine(currentDate.ToString("ddd"));
                Weekdays.ElementAt(i).name = currentDate.ToString("ddd");
                // Day ids follow the Monday-first scheme and wrap. If today is Thursday (3), the
                // seven entries get 3, 4, 5, 6, 0, 1, 2.
                Weekdays.ElementAt(i).dayId = (dayIdToday % 7);
                // The name, date and month use the current culture, unlike the invariant lookup
                // above.
                Weekdays.ElementAt(i).date = currentDate.ToString("dd");
                Weekdays.ElementAt(i).month = currentDate.ToString("MMMM");
                Weekdays.ElementAt(i).year = currentDate.ToString("yyyy");

                dayIdToday++;
                // A drId of 0 means no saved schedule, so only placeholders are built.
                if (Avialability.drId!=0)
                {
                    Weekdays.ElementAt(i).time = new System.Collections.Generic.List<Models.Time>() {
                                new Models.Time(),
                                new Models.Time()
                            };
                    // Placeholders first, so a day with no matching schedule entry still has two
                    // slots.
                    for(int j=0;j<2;j++)
                    {
                        Weekdays.ElementAt(i).time.ElementAt(j).shiftId = 0;
                        Weekdays.ElementAt(i).time.ElementAt(j).start_time = DateTime.Today.ToString();
                        Weekdays.ElementAt(i).time.ElementAt(j).end_time = DateTime.Today.ToString();
                    }
                    for (int d = 0; d < Avialability.doctor_weekly_schedule.day.Count; d++)
                    {
                        if (Weekdays.ElementAt(i).dayId == Avialability.doctor_weekly_schedule.day.ElementAt(d).dayId)
                        {
                            // Schedule entries are copied into the slots by position. The first
                            // entry fills slot 0 and the second fills slot 1.
                            for (int t = 0; t < Avialability.doctor_weekly_schedule.day.ElementAt(d).time.Count; t++)
                                {
                                
                                Weekdays.ElementAt(i).time.ElementAt(t).shiftId = Avialability.doctor_weekly_schedule.day.ElementAt(d).time.ElementAt(t).shiftId;
                                Weekdays.ElementAt(i).time.ElementAt(t).start_time = Avialability.doctor_weekly_schedule.day.ElementAt(d).time.ElementAt(t).start_time;
                                Weekdays.ElementAt(i).time.ElementAt(t).end_time = Avialability.doctor_weekly_schedule.day.ElementAt(d).time.ElementAt(t).end_time;
                                // The string times are parsed to their time of day, which is the
                                // value the view edits and updateschedule reads back.
                                Weekdays.ElementAt(i).time.ElementAt(t).start_time_dis = DateTime.Parse(Avialability.doctor_weekly_schedule.day.ElementAt(d).time.ElementAt(t).start_time).TimeOfDay;
                                Weekdays.ElementAt(i).time.ElementAt(t).end_time_dis= DateTime.Parse(Avialability.doctor_weekly_schedule.day.ElementAt(d).time.ElementAt(t).end_time).TimeOfDay;
                            }
                        }
                    }
                }
                else
                {
                    Weekdays.ElementAt(i).time = new System.Collections.Generic.List<Models.Time>() {
                                new Models.Time(),
                                new Models.Time()
                            };
                    for (int j = 0; j < 2; j++)
                    {
                        Weekdays.ElementAt(i).time.ElementAt(j).shiftId = 0;
                        Weekdays.ElementAt(i).time.ElementAt(j).start_time = DateTime.Today.ToString();
                        Weekdays.ElementAt(i).time.ElementAt(j).end_time = DateTime.Today.ToString();
                        // Midnight (a TimeSpan of zero) marks an empty slot. updateschedule skips
                        // slots that still hold it.
                        Weekdays.ElementAt(i).time.ElementAt(j).start_time_dis = DateTime.Today.TimeOfDay;
                        Weekdays.ElementAt(i).time.ElementAt(j).end_time_dis = DateTime.Today.TimeOfDay;
                    }
                }
                currentDate = currentDate.AddDays(1);
            }
            // Weekdays[0] is today, so the header shows the month and year in which the week
            // starts.
            Month = Weekdays[0].month;
            Year = Weekdays[0].year;
            }
        
        /// <summary>
        /// Loads the schedule for Drid. It uses the settings endpoint when Drid matches the stored
        /// "UserId" and the schedule endpoint otherwise, then rebuilds the week. IsLoading is
        /// cleared after the try/catch, so it resets even when the call throws.
        /// </summary>
        public async Task DrAvialability()
        {
            try

            { 
                IsLoading = true;
                await Task.Delay(10);
                DrScheduleRequest drScheduleRequest = new DrScheduleRequest();
                drScheduleRequest.userId = Drid;
                string response = "";
                    if (Drid == Prefs.GetPrefs<int>("UserId", 0))
                    {
                         response = await ApiCall.PostMethod(APICommon.GetDrSettings, drScheduleRequest);
                    }
                    else
                    {
                         response = await ApiCall.PostMethod(APICommon.GetDrSchedule, drScheduleRequest);
                    }
                    
                if (!string.IsNullOrEmpty(response))
                {
                    Avialability = JsonConvert.DeserializeObject<DrAvailability>(response);
                    // Both branches rebuild the week. Create_Current_Week itself handles the
                    // no-schedule case through drId.
                    if (Avialability.drId == 0)
                    {
                        Create_Current_Week();
                    }
                    else
                    {
                        
                       
                            Create_Current_Week();
                    }
                    
                }
                else
                {
                    Helpers.Helper.ShowToast("i");
                }
            }
            catch (Exception ex) { Helpers.Helper.ShowToast("Some went wrong."); } IsLoading = false;
        }

        [RelayCommand]
        public async void EditSchedule()
        {
            if(IsReadOnly == true)
            {
                IsReadOnly = false;
                Editimage = "save_black";
                EditimageW = "save_white";

            }
            else
            {
                IsReadOnly = true;
                Editimage ="edit_black";
                EditimageW ="edit_white"; 

            }
            Console.WriteLine(Weekdays);
            if (IsReadOnly)
                await updateschedule();

        }

        /// <summary>
        /// Builds a DrAvailability from the current Weekdays and posts it. The setting and clinic
        /// ids come from the last loaded Avialability, and the time per patient is fixed at 15.
        /// </summary>
        public async Task updateschedule()
          {
            try
            {
                IsLoading = true;
                await Task.Delay(10);
                DrAvailability request = new DrAvailability();
                request.settingId = Avialability.settingId;
                request.drId = Drid;
                request.mobileNo = Prefs.GetPrefs<string>("MobileNo", "0");
                request.clinicId = Avialability.clinicId;
                request.timePerPatient = 15;
                
                request.doctor_weekly_schedule = new DoctorWeeklySchedule();
                request.doctor_weekly_schedule.day = new List<Day>();
                

                for (int i = 0; i < Weekdays.Count; i++)
                {
                    // A day is left out only when both slots still start at midnight. A day with
                    // one filled slot is sent with just that slot.
                    if (Weekdays.ElementAt(i).time.ElementAt(0).start_time_dis == DateTime.Today.TimeOfDay)
                    {
                        if (Weekdays.ElementAt(i).time.ElementAt(1).start_time_dis == DateTime.Today.TimeOfDay)
                            continue;
                    }
                    // Each new Day is appended, so Count - 1 always addresses the day being
                    // filled.
                    request.doctor_weekly_schedule.day.Add(new Day());
                        request.doctor_weekly_schedule.day.ElementAt(request.doctor_weekly_schedule.day.Count - 1).dayId = Weekdays.ElementAt(i).dayId;
                        request.doctor_weekly_schedule.day.ElementAt(request.doctor_weekly_schedule.day.Count - 1).time = new List<Models.Time>();

                        for (int j = 0; j < Weekdays.ElementAt(i).time.Count; j++)
                        {
                       
                        if(Weekdays.ElementAt(i).time.ElementAt(j).start_time_dis!= DateTime.Today.TimeOfDay)
                        {
                            // The Weekdays slot object itself is added, not a copy. The start_time
                            // and end_time written below therefore also change the entry shown on
                            // screen.
                            request.doctor_weekly_schedule.day.ElementAt(request.doctor_weekly_schedule.day.Count - 1).time.Add(Weekdays.ElementAt(i).time.ElementAt(j));
                            
                            // Combines the day offset i with the edited time. For example, i = 2
                            // and a 09:00 start give today + 2 days at 09:00, formatted in the
                            // current culture. Any narrow no-break space (U+202F), which some
                            // cultures place before AM/PM, is replaced with a plain space.
                            request.doctor_weekly_schedule.day.ElementAt(request.doctor_weekly_schedule.day.Count - 1).time.Last().start_time = (DateTime.Today+TimeSpan.FromDays(i) + (request.doctor_weekly_schedule.day.ElementAt(request.doctor_weekly_schedule.day.Count - 1).time.Last().start_time_dis)).ToString().Replace('\u202f', ' ');

                            request.doctor_weekly_schedule.day.ElementAt(request.doctor_weekly_schedule.day.Count - 1).time.Last().end_time = (DateTime.Today + TimeSpan.FromDays(i) + (request.doctor_weekly_schedule.day.ElementAt(request.doctor_weekly_schedule.day.Count - 1).time.Last().end_time_dis)).ToString().Replace('\u202f', ' ');

                        }

                        }
                    
                }
                Console.WriteLine("Request \n"+JsonConvert.SerializeObject(request));
                string response = await ApiCall.PostMethod(APICommon.SaveDrSettings,request);
                if (!string.IsNullOrEmpty(response))
                {
                    ResponseSaveDrSetting response1 = JsonConvert.DeserializeObject<ResponseSaveDrSetting>(response);
                    // A response value of 1 means the save succeeded. Any other value shows the
                    // failure toast.
                    if (response1.response == 1)
                        Helpers.Helper.ShowToast("schedule updated successfully");
                    else
                        Helpers.Helper.ShowToast("schedule not updated successfully");

                }
                else
                {
                    // An empty response is reported with the no-internet message.
                    Helpers.Helper.ShowToast(Services.APICommon.NoInternet);
                }
            }
            catch (Exception ex) { Helpers.Helper.ShowToast("schedule not updated successfully"); }
            IsLoading = false;
        }

        /// <summary>
        /// Runs when the selection changes. A null selection is replaced with the first shift. The
        /// assignment of the same value is ignored by the generated setter because the value is
        /// unchanged, so it does not re-enter.
        /// </summary>
        partial void OnShiftSelectedChanged(ShiftList value)
        {
            
            Console.WriteLine($"Name has changed to {value}");
            if (value == null)
            {
                ShiftSelected= Shifts.ElementAt(0);
                return;
            }
            ShiftSelected = value;
                // Shift ids other than 1 and 2 leave IsVisible_Shift2 unchanged.
                switch (value.ShiftId)
                {
                    case 1: IsVisible_Shift2 = false; break;
                    case 2: IsVisible_Shift2 = true; break;
                   

                }
            
        }
    }
}
