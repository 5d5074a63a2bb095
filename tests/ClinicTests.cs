/*
 * Drive the clinic screens end to end through TestApp: each test starts through StartAt, then taps
 * and types against controls picked by their rendered text, such as "(tap area) Name" or an image
 * file name. Results are checked by page type, by view-model state read through Model, by the text
 * from Render and against the records in app.Store. Expected counts and names come from that same
 * store data, so they match what the app reads.
 */
using LordaNo;
using LordaNo.Models;
using LordaNo.Pages;
using LordaNo.ViewModels;
using Microsoft.Maui.Storage;
using Xunit;

namespace MobileApp.Tests;

public class ClinicTests
{
    /// <summary>
    /// Awaits Page&lt;SignInView&gt; before GoTo, so navigation starts from the sign-in page.
    /// Parameters, when given, travel with the route; the schedule and booking tests use them to
    /// pass a doctor object or a DoctorAction string.
    /// </summary>
    static async Task<TestApp> StartAt(string route, IDictionary<string, object> parameters = null)
    {
        var app = await TestApp.Start();
        await app.Page<SignInView>();
        app.GoTo(route, parameters);
        return app;
    }

    [Fact]
    public async Task ProfileLoadsItsListsAndTheCitiesFollowTheState()
    {
        await using var app = await StartAt("PatientListView?Reload=true");
        await app.Page<PatientListView>();
        await app.Tap("(tap area) Amit Sharma");
        await app.Page<ProfileView>();
        var model = app.Model<ProfileViewModel>();
        // All four values must be set before the assertions below read them; Profiledata and
        // Citylist use ?. because they may still be null at this point.
        await app.Until(() => model.Profiledata?.FullName == "Amit Sharma" && model.Citylist?.Count > 0 && model.Specialists != null && model.BloodGroupSelected != null, "the profile and its lists");
        Assert.Equal(app.Store.States.Count, model.Statelist.Count);
        Assert.Equal(app.Store.Specialists.Count, model.Specialists.Count);
        Assert.Equal(("Uttar Pradesh", "O+", "Male"), (model.StateSelected.stateName, model.BloodGroupSelected.bloodGroup, model.GenderSelected.Gender));
        // The expected cities are the stored ones with stateID 1, the id the test pairs with the
        // selected Uttar Pradesh, and they are compared in order.
        Assert.Equal(app.Store.Cities.Where(c => c.stateID == 1).Select(c => c.cityName), model.Citylist.Select(c => c.cityName));
        // While read-only, the screen must not show the text State Name; the same check is
        // repeated after saving.
        Assert.DoesNotContain("State Name", app.Render());

        // The edit image makes the page editable, as IsReadOnly false confirms below. Picking
        // Maharashtra must then replace the city list with the stored cities of stateID 3.
        await app.Tap("(image File: edit_black)");
        await app.Type("Picker (Select State", "Maharashtra");
        await app.Until(() => model.Citylist.Select(c => c.cityName).SequenceEqual(app.Store.Cities.Where(c => c.stateID == 3).Select(c => c.cityName)), "Maharashtra's cities");
        Assert.False(model.IsReadOnly);
        await app.Tap("(image File: save_black)");
        await app.Until(() => model.IsReadOnly && !app.Render().Contains("State Name"), "read-only again");
    }

    /// <summary>
    /// MyDoctorsView opens a different page on a doctor tap depending on how it was reached:
    /// MyAppointmentsView from My Appointments, MyScheduleView from My Doctors and ProfileView from
    /// the profile image.
    /// </summary>
    [Fact]
    public async Task DoctorDashboardTilesAndDoctorActionsReachTheirPages()
    {
        await using var app = await StartAt("DrDashboard");
        await app.Page<DrDashboard>();
        await app.Tap("(tap area) image File: setting / Setting");
        // The Setting tile shows a toast naming the item before SettingView opens.
        await app.Toast("DashboardtItem Setting");
        await app.Page<SettingView>();
        await app.Tap("(image File: back_arrow_white)");

        await app.Tap("(tap area) image File: appointments / My Appointments");
        await app.Page<MyDoctorsView>();
        await app.Tap("(tap area) Dr. Meera Iyer");
        await app.Page<MyAppointmentsView>();
        await app.Until(() => app.Model<MyAppointmentsViewModel>().Weekdays?.Count == 7, "the doctor's week");
        await app.Tap("(image File: back_arrow_white)");
        await app.Page<MyDoctorsView>();
        await app.Tap("(image File: back_arrow_white)");

        await app.Tap("(tap area) image File: doctor / My Doctors");
        await app.Page<MyDoctorsView>();
        await app.Tap("(tap area) Dr. Meera Iyer");
        await app.Page<MyScheduleView>();
        await app.Tap("(image File: back_arrow_white)");
        await app.Page<MyDoctorsView>();
        await app.Tap("(image File: back_arrow_white)");

        await app.Tap("(image File: profile)");
        await app.Page<MyDoctorsView>();
        await app.Tap("(tap area) Dr. Karan Mehta");
        await app.Page<ProfileView>();
        // A set Education marks the tapped doctor's profile as loaded, after which the name must
        // match that doctor.
        await app.Until(() => app.Model<ProfileViewModel>().Profiledata?.Education != null, "the doctor's profile");
        Assert.Equal("Dr. Karan Mehta", app.Model<ProfileViewModel>().Profiledata.FullName);
    }

    [Fact]
    public async Task MyScheduleShowsTheStoredShiftsAndSavesTheChangedOnes()
    {
        // Starting with DoctorAction View Schedule makes the doctor tap open MyScheduleView.
        await using var app = await StartAt("MyDoctorsView", new Dictionary<string, object> { { "DoctorAction", "View Schedule" } });
        await app.Tap("(tap area) Dr. Meera Iyer");
        await app.Page<MyScheduleView>();
        await app.Until(() => app.Render().Contains("Time: 09:00") && app.Render().Contains("Time: 12:00"), "the stored morning shift");

        await app.Tap("(image File: edit_black)");
        // Only the 09:00 field changes, to 08:30. Leaving and reopening the schedule must show
        // 08:30 again, so the change has to reach the store.
        await app.Type("Time: 09:00", "08:30");
        await app.Tap("(image File: save_black)");
        await app.Toast("schedule updated successfully");
        await app.Tap("(image File: back_arrow_white)");
        await app.Tap("(tap area) Dr. Meera Iyer");
        await app.Page<MyScheduleView>();
        await app.Until(() => app.Render().Contains("Time: 08:30"), "the changed time shown again");
    }

    [Fact]
    public async Task BookingGetsTheNextNumberAndTheAppointmentListHoldsIt()
    {
        // Passed as DrforApointment, this doctor with userId 102 and profileId 12 opens the
        // booking page.
        var doctor = new DrProfileListResponse { userId = 102, profileId = 12, fullName = "Dr. Karan Mehta" };
        await using var app = await StartAt("ScheduleView", new Dictionary<string, object> { { "DrforApointment", doctor } });
        await app.Page<ScheduleView>();
        // Each round is Book Now, pick a family member, then confirm the popup. The second booking
        // expects number 2 and a time 20 minutes after the first: 10:00 AM, then 10:20 AM.
        foreach (var (patient, number, time) in new[] { ("Amit Sharma", 1, "10:00 AM"), ("Priya Sharma", 2, "10:20 AM") })
        {
            await app.Tap("(tap area) Book Now");
            await app.Page<MyFamilyMembers>();
            await app.Tap($"(tap area) {patient}");
            await app.Page<PopUpPage>();
            // The popup's heading and message are read from the static App.POPUP.
            Assert.Equal("Appointment booked", App.POPUP.PopupHeading);
            Assert.Contains($"Appointment No : {number}\n Appointment Time : {time}", App.POPUP.PopupMessage);
            await app.Tap("[OK]");
            await app.Page<ScheduleView>();
        }

        app.GoTo("MyDoctorsView", new Dictionary<string, object> { { "DoctorAction", "View Appointments" } });
        await app.Page<MyDoctorsView>();
        await app.Tap("(tap area) Dr. Karan Mehta");
        await app.Page<MyAppointmentsView>();
        await app.Tap("(tap area) Book Now");
        await app.Page<AppointmentList>();
        // TotalAppointment must equal exactly the two bookings made above, and both patients and
        // the later time must render.
        await app.Until(() => app.Model<AppointmentLisViewModel>().TotalAppointment == 2, "two appointments");
        var screen = app.Render();
        Assert.Contains("Amit Sharma", screen);
        Assert.Contains("Priya Sharma", screen);
        Assert.Contains("10:20 AM", screen);

        // A doctor with userId 103 and no profileId must still get a full seven-day week.
        app.GoTo("ScheduleView", new Dictionary<string, object> { { "DrforApointment", new DrProfileListResponse { userId = 103, fullName = "Dr. Without Schedule" } } });
        await app.Page<ScheduleView>();
        await app.Until(() => app.Model<ScheduleViewModel>().Weekdays?.Count == 7, "the week of a doctor with no schedule");
    }

    [Fact]
    public async Task SettingsStoreNotificationsOffAndOnAndOpenChangePasswordAndMySchedule()
    {
        await using var app = await StartAt("SettingView");
        await app.Page<SettingView>();
        await app.Tap("Switch: on");
        // The default passed to Get is the opposite of the expected value, so a missing key can't
        // satisfy the condition. With default true here, only a stored false passes.
        await app.Until(() => !Preferences.Default.Get("NotificationOn", true), "notifications off stored");
        await app.Tap("Switch: off");
        // With default false here, only a stored true passes.
        await app.Until(() => Preferences.Default.Get("NotificationOn", false), "notifications on stored");

        await app.Tap("(tap area) Change Password");
        await app.Page<ChangePasswordView>();
        await app.Tap("(image File: back_arrow_white)");
        await app.Tap("(tap area) My Schedule");
        await app.Page<MyScheduleView>();
        await app.Until(() => app.Model<MyScheduleViewModel>().Weekdays?.Count == 7, "the week");
    }
}
