/*
 * Receives a doctor through Shell navigation and posts that doctor's userId to fetch a weekly
 * schedule. The JSON reply is stored in Avialability, and then a seven-day list starting today is
 * built, with two shift slots per day. Slots are filled from the schedule days whose dayId matches
 * the entry's weekday. The booking commands pass the chosen day, the doctor and a shift index to
 * the MyFamilyMembers page. Create_Current_Week reads Avialability, so it has to run after a
 * schedule has been assigned.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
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
    public partial class ScheduleViewModel : BaseViewModel, IQueryAttributable
    {
        [ObservableProperty]
        ObservableCollection<dayoftheweek>
            weekdays;

        [ObservableProperty]
        dayoftheweek _daySelected;

        [ObservableProperty]
        DrProfileListResponse selectedDr;

        [ObservableProperty]
        DrAvailability  avialability;

        [ObservableProperty]
        bool isVisible_Shift2;

        public ScheduleViewModel()
        {
        }

        [ObservableProperty]
         string year;

        [ObservableProperty]
         string month;


        //IQueryAttributable implementation

        
        public void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // DrAvialability is started without await, so this method returns before the schedule
            // request finishes.
            if (query.ContainsKey("DrforApointment"))
            {
                SelectedDr = (DrProfileListResponse)query["DrforApointment"];
                DrAvialability();
            }
        }

        
        public void Create_Current_Week()
        {
            // The loop maps today to an index where Mon is 0 and Sun is 6, using invariant-culture
            // abbreviations. For example, a Thursday gives 3.
            DateTime dateToday = DateTime.Now;
            string[] days = { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };

            int dayIdToday = 0;
            for (int i = 0; i < days.Length; i++)
            {
                if (dateToday.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture) == days[i])
                {
                    dayIdToday = i;
                    break;
                }
            }

            // Seven fresh entries are created, one for each day from today onward.
            Weekdays = new ObservableCollection<dayoftheweek>
            {
                new dayoftheweek(),new dayoftheweek(), new dayoftheweek(),
                new dayoftheweek(), new dayoftheweek(), new dayoftheweek(),
                new dayoftheweek()
            };

            for (int i = 0; i < 7; i++)
            {
                Console.WriteLine(dateToday.ToString("ddd"));
                Weekdays.ElementAt(i).name = dateToday.ToString("ddd");
                // Taking the value modulo 7 wraps the index into the next week. Starting on a
                // Friday (4), the entries get 4, 5, 6, 0, 1, 2, 3, so the later Monday still
                // matches schedule dayId 0.
                Weekdays.ElementAt(i).dayId = (dayIdToday % 7);
                Weekdays.ElementAt(i).date = dateToday.ToString("dd");
                Weekdays.ElementAt(i).month = dateToday.ToString("MMMM");
                Weekdays.ElementAt(i).year = dateToday.ToString("yyyy");
                dayIdToday++;


                // A drId of 0 is treated as having no schedule. Both branches still create two
                // slots per day.
                if(Avialability.drId != 0)
                {
                    Weekdays.ElementAt(i).time = new List<Time>() { new Time(), new Time() };
                    for (int j = 0; j < 2; j++)
                    {
                        Weekdays.ElementAt(i).time.ElementAt(j).shiftId = 0;
                        // The placeholders hold today's midnight as a string. Days with a matching
                        // schedule entry overwrite them by position.
                        Weekdays.ElementAt(i).time.ElementAt(j).start_time = DateTime.Today.ToString();
                        Weekdays.ElementAt(i).time.ElementAt(j).end_time = DateTime.Today.ToString();
                    }
                    
                    for (int drO = 0; drO < Avialability.doctor_weekly_schedule.day.Count; drO++)
                    {
                        if (Weekdays.ElementAt(i).dayId == Avialability.doctor_weekly_schedule.day.ElementAt(drO).dayId)
                        {
                            for (int drT = 0; drT < Avialability.doctor_weekly_schedule.day.ElementAt(drO).time.Count; drT++)
                            {
                                Weekdays.ElementAt(i).time.ElementAt(drT).shiftId = Avialability.doctor_weekly_schedule.day.ElementAt(drO).time.ElementAt(drT).shiftId;
                                Weekdays.ElementAt(i).time.ElementAt(drT).start_time = Avialability.doctor_weekly_schedule.day.ElementAt(drO).time.ElementAt(drT).start_time;
                                Weekdays.ElementAt(i).time.ElementAt(drT).end_time = Avialability.doctor_weekly_schedule.day.ElementAt(drO).time.ElementAt(drT).end_time;
                                // The stored strings are parsed to get time-of-day values for
                                // display. For example, "09:30" becomes 09:30:00. A string that
                                // cannot be parsed throws, and the catch in DrAvialability handles
                                // it.
                                Weekdays.ElementAt(i).time.ElementAt(drT).start_time_dis = DateTime.Parse(Avialability.doctor_weekly_schedule.day.ElementAt(drO).time.ElementAt(drT).start_time).TimeOfDay;
                                Weekdays.ElementAt(i).time.ElementAt(drT).end_time_dis = DateTime.Parse(Avialability.doctor_weekly_schedule.day.ElementAt(drO).time.ElementAt(drT).end_time).TimeOfDay;


                            }
                        }
                    }
                }
                else
                {
                    Weekdays.ElementAt(i).time = new List<Time>() { new Time(), new Time() };

                    for (int j = 0; j < 2; j++)
                    {
                        Weekdays.ElementAt(i).time.ElementAt(j).shiftId = 0;
                        Weekdays.ElementAt(i).time.ElementAt(j).start_time = DateTime.Today.ToString();
                        Weekdays.ElementAt(i).time.ElementAt(j).end_time = DateTime.Today.ToString();

                        // The TimeOfDay of DateTime.Today is always zero, so days without a
                        // schedule display 00:00.
                        Weekdays.ElementAt(i).time.ElementAt(j).start_time_dis = DateTime.Today.TimeOfDay;
                        Weekdays.ElementAt(i).time.ElementAt(j).end_time_dis = DateTime.Today.TimeOfDay;
                    }

                    
                }




                

                dateToday = dateToday.AddDays(1);
            }

            // Month and Year come from today's entry only, so a week that crosses into a new month
            // shows the current month.
            Month = Weekdays[0].month;
            Year = Weekdays[0].year;


        }



        /// <summary>
        /// This command books the first slot (ShiftId 0). BookNow1 does the same for the second
        /// slot (ShiftId 1).
        /// </summary>
        [RelayCommand]
        async void BookNow(dayoftheweek TimeSlots)
        {
            var navParam = new Dictionary<string, object>();
            navParam.Add("TimeSlots", TimeSlots);
            navParam.Add("SelectedDr", SelectedDr);
            navParam.Add("ShiftId", 0);

            await Shell.Current.GoToAsync($"MyFamilyMembers", true, navParam);
        }

        [RelayCommand]
        async void BookNow1(dayoftheweek TimeSlots)
        {
            var navParam = new Dictionary<string, object>();
            navParam.Add("TimeSlots", TimeSlots);
            navParam.Add("SelectedDr", SelectedDr);
            navParam.Add("ShiftId", 1);

            await Shell.Current.GoToAsync($"MyFamilyMembers", true, navParam);
        }
        /// <summary>
        /// The method sets IsLoading and yields briefly, then posts the doctor's userId. An empty
        /// reply or any exception shows the same alert, and IsLoading is cleared after both paths.
        /// </summary>
        public async Task DrAvialability()
        {
            try
            {
                IsLoading = true;
                await Task.Delay(10);
               

                    DrScheduleRequest drScheduleRequest = new DrScheduleRequest();
                    drScheduleRequest.userId = SelectedDr.userId;

                    var result = await ApiCall.PostMethod(APICommon.GetDrSchedule, drScheduleRequest);
                    if (!string.IsNullOrEmpty(result))
                    {
                        Avialability = JsonConvert.DeserializeObject<DrAvailability>(result);
                        // The value is true only when the first schedule day has more than one
                        // time entry. With an empty day list, the null-conditional yields null,
                        // and the comparison gives false.
                        IsVisible_Shift2 = Avialability.doctor_weekly_schedule.day.FirstOrDefault()?.time.Count > 1;
                        Create_Current_Week();
                    }
                    else
                    await Application.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");


               

            }
            catch (Exception) { await Application.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok"); }
            IsLoading = false;
        }
    }
}
