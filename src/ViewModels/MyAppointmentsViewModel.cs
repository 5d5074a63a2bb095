/*
 * Receives a doctor through Shell navigation, fetches that doctor's weekly schedule from the API,
 * and builds a seven-day list starting today, with two shift slots per day, for the page to bind
 * to. ApplyQueryAttributes sets SelectedDr and starts DrAvialability. That method stores the
 * deserialized schedule in Avialability, sets the second-shift flag and only then calls
 * Create_Current_Week, which reads Avialability and so must run after it is assigned. The two
 * booking commands pass the chosen day, the doctor and a shift index of 0 or 1 to the
 * AppointmentList route.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Models;
using LordaNo.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;

namespace LordaNo.ViewModels
{
    public partial class MyAppointmentsViewModel : BaseViewModel, IQueryAttributable
    {
        #region ObservableProperty        
        /// <summary>
        /// Each Create_Current_Week call replaces this collection with a fresh one of seven entries
        /// rather than editing the old entries.
        /// </summary>
        [ObservableProperty] ObservableCollection<dayoftheweek> weekdays;
        [ObservableProperty] dayoftheweek daySelected;
        [ObservableProperty] DrProfileListResponse selectedDr;
        /// <summary>
        /// Stays null until a schedule response arrives, and Create_Current_Week reads drId from it
        /// without a null check.
        /// </summary>
        [ObservableProperty] DrAvailability avialability;
        [ObservableProperty] bool isVisible_Shift2;
        [ObservableProperty] string year;
        [ObservableProperty] string month;
        #endregion

        public MyAppointmentsViewModel()
        {
        }

        public void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // Only this key is acted on; any other query keys are ignored.
            if (query.ContainsKey("DrforApointment"))
            {
                SelectedDr = (DrProfileListResponse)query["DrforApointment"];
                // The returned task is not awaited, so this method returns before the request
                // finishes; errors are handled inside DrAvialability.
                DrAvialability();
            }
        }

        public void Create_Current_Week()
        {
            DateTime currentDay = DateTime.Now;
            // These match the invariant culture's "ddd" output, so the loop maps today to Monday 0
            // through Sunday 6; a Wednesday gives dayidx 2.
            string[] weekDayNames = { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };
            int dayidx = 0;
            for (int i = 0; i < weekDayNames.Length; i++)
            {
                if (currentDay.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture) == weekDayNames[i])
                {
                    dayidx = i;
                    break;
                }
            }
            Weekdays = new ObservableCollection<dayoftheweek>
                       { new dayoftheweek(),new dayoftheweek(),new dayoftheweek(),
                         new dayoftheweek(),new dayoftheweek(),new dayoftheweek(),new dayoftheweek()};

            // dayId is dayidx modulo 7, so a week starting on Friday (4) gets the ids 4, 5, 6, 0,
            // 1, 2, 3.
            for (int i = 0; i < 7; i++)
            {
                Console.WriteLine(currentDay.ToString("ddd"));
                // Formatted with the current culture, unlike the invariant lookup above, so the
                // shown name follows the device language.
                Weekdays.ElementAt(i).name = currentDay.ToString("ddd");
                Weekdays.ElementAt(i).dayId = (dayidx % 7);
                Weekdays.ElementAt(i).date = currentDay.ToString("dd");
                Weekdays.ElementAt(i).month = currentDay.ToString("MMMM");
                Weekdays.ElementAt(i).year = currentDay.ToString("yyyy");
                dayidx++;
                if (Avialability.drId != 0)
                {
                    // Two placeholder slots with shiftId 0 and today's midnight as their times;
                    // they are kept for any day with no matching schedule entry.
                    Weekdays.ElementAt(i).time = new List<Time> { new Time(), new Time() };
                    for (int j = 0; j < 2; j++)
                    {
                        Weekdays.ElementAt(i).time.ElementAt(j).shiftId = 0;
                        Weekdays.ElementAt(i).time.ElementAt(j).start_time = DateTime.Today.ToString();
                        Weekdays.ElementAt(i).time.ElementAt(j).end_time = DateTime.Today.ToString();
                    }
                    for (int j = 0; j < Avialability.doctor_weekly_schedule.day.Count; j++)
                    {
                        // A matching schedule day copies its shifts into the slots by position, so
                        // it must hold no more than the two slots created above.
                        if (Weekdays.ElementAt(i).dayId == Avialability.doctor_weekly_schedule.day.ElementAt(j).dayId)
                        {
                            for (int k = 0; k < Avialability.doctor_weekly_schedule.day.ElementAt(j).time.Count; k++)
                            {
                                Weekdays.ElementAt(i).time.ElementAt(k).shiftId = Avialability.doctor_weekly_schedule.day.ElementAt(j).time.ElementAt(k).shiftId;
                                Weekdays.ElementAt(i).time.ElementAt(k).start_time = Avialability.doctor_weekly_schedule.day.ElementAt(j).time.ElementAt(k).start_time;
                                Weekdays.ElementAt(i).time.ElementAt(k).end_time = Avialability.doctor_weekly_schedule.day.ElementAt(j).time.ElementAt(k).end_time;
                                // The display fields keep only the time of day; a start time of
                                // 09:30 on any date becomes the TimeSpan 09:30:00.
                                Weekdays.ElementAt(i).time.ElementAt(k).start_time_dis = (DateTime.Parse(Avialability.doctor_weekly_schedule.day.ElementAt(j).time.ElementAt(k).start_time)).TimeOfDay;
                                Weekdays.ElementAt(i).time.ElementAt(k).end_time_dis = (DateTime.Parse(Avialability.doctor_weekly_schedule.day.ElementAt(j).time.ElementAt(k).end_time)).TimeOfDay;
                            }
                        }
                    }
                }
                else
                {
                    // Without a doctor id every day gets two empty slots set to midnight.
                    Weekdays.ElementAt(i).time = new List<Time> { new Time(), new Time() };
                    for (int j = 0; j < 2; j++)
                    {
                        Weekdays.ElementAt(i).time.ElementAt(j).shiftId = 0;
                        Weekdays.ElementAt(i).time.ElementAt(j).start_time = DateTime.Today.ToString();
                        Weekdays.ElementAt(i).time.ElementAt(j).end_time = DateTime.Today.ToString();
                        Weekdays.ElementAt(i).time.ElementAt(j).start_time_dis = (DateTime.Today).TimeOfDay;
                        Weekdays.ElementAt(i).time.ElementAt(j).end_time_dis = (DateTime.Today).TimeOfDay;
                    }
                }

                currentDay = currentDay.AddDays(1);
            }

            // The header month and year come from today's entry, even when the week runs into the
            // next month or year.
            Month = Weekdays[0].month;
            Year = Weekdays[0].year;
        }

        /// <summary>
        /// BookNow and BookNow1 differ only in the ShiftId they send, 0 for the first shift and 1
        /// for the second.
        /// </summary>
        [RelayCommand]
        async void BookNow(dayoftheweek TimeSlots)
        {
            Dictionary<string, Object> navParam = new Dictionary<string, Object>();
            navParam.Add("TimeSlots", TimeSlots);
            navParam.Add("SelectedDr", SelectedDr);
            navParam.Add("ShiftId", 0);
            await Shell.Current.GoToAsync("AppointmentList", true, navParam);
        }

        [RelayCommand]
        async void BookNow1(dayoftheweek TimeSlots)
        {
            Dictionary<string, Object> navParam = new Dictionary<string, Object>();
            navParam.Add("TimeSlots", TimeSlots);
            navParam.Add("SelectedDr", SelectedDr);
            navParam.Add("ShiftId", 1);
            await Shell.Current.GoToAsync("AppointmentList", true, navParam);
        }

        public async Task DrAvialability()
        {
            try
            {
                IsLoading = true;
                // This short delay yields before the request starts.
                await Task.Delay(10);
                var drScheduleRequest = new DrScheduleRequest
                {
                    userId = SelectedDr.userId
                };
                var Response = await ApiCall.PostMethod(APICommon.GetDrSchedule, drScheduleRequest);
                // A null or empty body shows the alert instead of throwing, and it leaves
                // Avialability and Weekdays as they were.
                if (!string.IsNullOrEmpty(Response))
                {
                    Avialability = JsonConvert.DeserializeObject<DrAvailability>(Response);
                    // Second-shift visibility is decided from the first schedule day alone; an
                    // empty day list hides it.
                    IsVisible_Shift2 = Avialability.doctor_weekly_schedule.day.FirstOrDefault()?.time.Count > 1;
                    Create_Current_Week();
                }
                else
                    await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
                // The catch block also clears the flag, because this line is skipped when an
                // exception is thrown.
                IsLoading = false;
            }
            catch (Exception)
            {
                // Any failure clears the loading flag and shows a message; Weekdays is unchanged.
                IsLoading = false;
                await App.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
            }
        }
    }
}
