/*
 * Checks the app's helpers and view models that need no screen: the download helper against the
 * test server, email validation, the leave-day count in ApplyLeaveViewModel, the weekly schedule
 * built by three view models, and how an appointment time is shown. Only the download test starts
 * a TestApp. The other tests build models directly and drive them through their commands and
 * properties.
 */
using LordaNo.Helpers;
using LordaNo.Models;
using LordaNo.Utility.PDF;
using LordaNo.ViewModels;
using System.Globalization;
using Xunit;

namespace MobileApp.Tests;

public class RuleTests
{
    [Fact]
    public async Task DownloadReturnsTheServedBytesAndNullWhereNothingAnswers()
    {
        await using var app = await TestApp.Start();
        // A plain HttpClient fetch of the same endpoint gives the reference bytes, so the helper
        // is compared with whatever the server actually returns.
        var served = await new HttpClient().GetByteArrayAsync(app.Api + "GetState");
        Assert.Equal(served, (await RestApiHelper.DownloadFileAsync(app.Api + "GetState")).ToArray());
        // Port 1 on the loopback address has no listener, so the request fails and the helper is
        // expected to return null instead of throwing.
        Assert.Null(await RestApiHelper.DownloadFileAsync("http://127.0.0.1:1/nothing"));
    }

    [Theory]
    [InlineData("kavya.rao@mail.com", true)]
    [InlineData("kavya@mail.co.in", true)]
    [InlineData("kavya@mail.info", true)]
    [InlineData("kavya@mail", false)]
    [InlineData("kavya mail.com", false)]
    public void EmailValidateAcceptsOnlyAnAddressWithADomain(string email, bool valid)
    {
        Assert.Equal(valid, Helper.EmailValidate(email));
    }

    [Fact]
    public void LeaveDaysFollowTheDatesAndADateOutOfOrderSnapsToTodayOrTheOtherDate()
    {
        var model = new ApplyLeaveViewModel();
        var today = DateTime.Today;
        // The start date begins as today, so an end of today+2 counts three days because both ends
        // are included.
        model.EndDatePickerCommand.Execute(today.AddDays(2));
        Assert.Equal(3, model.NoOfLeave);
        // A start after the end (today+5 against today+2) is moved back to today, leaving
        // today..today+2 and three days.
        model.StartDatePickerCommand.Execute(today.AddDays(5));
        Assert.Equal((today, 3), (model.StartDate, model.NoOfLeave));
        // An end before today is moved to today, which is also the start here, giving one day.
        model.EndDatePickerCommand.Execute(today.AddDays(-1));
        Assert.Equal((today, 1), (model.EndDate, model.NoOfLeave));
        model.EndDatePickerCommand.Execute(today.AddDays(3));
        model.StartDatePickerCommand.Execute(today.AddDays(2));
        // With the start at today+2, an end of today+1 lands on the start date, not on today.
        model.EndDatePickerCommand.Execute(today.AddDays(1));
        Assert.Equal((today.AddDays(2), 1), (model.EndDate, model.NoOfLeave));
        model.StartDatePickerCommand.Execute(today.AddDays(-5));
        model.EndDatePickerCommand.Execute(today.AddDays(-3));
        // A start of today-1 after an end of today-3 is expected to land on that end date, so the
        // range is one day.
        model.StartDatePickerCommand.Execute(today.AddDays(-1));
        Assert.Equal((today.AddDays(-3), 1), (model.StartDate, model.NoOfLeave));
    }

    [Fact]
    public void TheWeekStartsTodayAndCarriesTheScheduleOfEachDay()
    {
        var culture = CultureInfo.CurrentCulture;
        // The checks run under fr-FR, and finally restores the previous culture because
        // CurrentCulture carries over to the tests that follow.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            var model = new MyScheduleViewModel();
            // Turns DayOfWeek, which counts Sunday as 0, into a Monday-based id: Monday 1 gives 0
            // and Sunday 0 gives 6.
            var todayId = ((int)DateTime.Today.DayOfWeek + 6) % 7;
            var tomorrowId = (todayId + 1) % 7;
            model.Avialability = new DrAvailability
            {
                drId = 101,
                doctor_weekly_schedule = new DoctorWeeklySchedule
                {
                    day = new() { new Day { dayId = tomorrowId, time = new() { new Time { shiftId = 2, start_time = "2026-12-14T17:00:00", end_time = "2026-12-14T19:00:00" } } } }
                }
            };
            model.Create_Current_Week();

            // Seven entries start at today's id and wrap around, e.g. a Friday (4) gives
            // 4,5,6,0,1,2,3.
            Assert.Equal(Enumerable.Range(0, 7).Select(i => (todayId + i) % 7), model.Weekdays.Select(d => d.dayId));
            Assert.Equal(DateTime.Today.AddDays(1).ToString("dd"), model.Weekdays[1].date);
            // The ISO start and end strings must show up as the times of day 17:00 and 19:00.
            Assert.Equal((2, new TimeSpan(17, 0, 0), new TimeSpan(19, 0, 0)), (model.Weekdays[1].time[0].shiftId, model.Weekdays[1].time[0].start_time_dis, model.Weekdays[1].time[0].end_time_dis));
            // Each unscheduled day still has a first time entry whose start is zero, so no day has
            // an empty time list.
            Assert.All(model.Weekdays.Where((_, i) => i != 1), d => Assert.Equal(TimeSpan.Zero, d.time[0].start_time_dis));

            var booking = new ScheduleViewModel { Avialability = model.Avialability };
            var appointments = new MyAppointmentsViewModel { Avialability = model.Avialability };
            booking.Create_Current_Week();
            appointments.Create_Current_Week();
            Assert.Equal((todayId, todayId), (booking.Weekdays[0].dayId, appointments.Weekdays[0].dayId));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Theory]
    [InlineData("17:05:00", "05:05 PM")]
    [InlineData(null, null)]
    public void AnAppointmentTimeWithSecondsOrNoneStillShows(string scheduleTime, string shown)
    {
        // A time with seconds is shown in 12-hour form, and a null time stays null.
        Assert.Equal(shown, new ResponseforApointmentList { scheduleTime = scheduleTime }.scheduleTime_dis);
    }
}
