/*
 * Test the employee side of the app, attendance on the dashboard and the leave flow, against the
 * records in app.Store. Tests start either through TestApp.Start with a saved login, some with a
 * callback that posts MarkAttendance or ApplyLeave, or through StartAt, which also sets the device
 * location. Expected balances, punch times and leave counts are computed from the store. Changes
 * are checked in the store after the screen reports them.
 */
using System.Globalization;
using LordaNo;
using LordaNo.Pages;
using LordaNo.ViewModels;
using MobileApi;
using Xunit;

namespace MobileApp.Tests;

public class DashboardAndLeaveTests
{
    /// <summary>
    /// Employee ids used to filter store records and to build the posted JSON.
    /// </summary>
    const int Ravi = 1002, Neha = 1003;

    /// <summary>
    /// Formats the date that many days from today as yyyy-MM-dd with the invariant culture, so
    /// Today(7) always gives the same form whatever the machine's culture.
    /// </summary>
    static string Today(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    /// <summary>
    /// The single balance row of leave type 1 for the employee; Single throws if there is none or
    /// more than one.
    /// </summary>
    static Balance Casual(TestApp app, int employeeId) => app.Store.Balances.Single(b => b.employeeId == employeeId && b.leaveTypeId == 1);

    [Fact]
    public async Task DashboardShowsTheServersFiguresAndTogglesMenuAndPunchList()
    {
        // The callback posts an InTime MarkAttendance for Ravi, giving him today's punch, which
        // the punch-list check looks up with Single.
        await using var app = await TestApp.Start("ravi", a => a.Post("MarkAttendance", $"{{\"employeeId\":{Ravi},\"attendanceType\":\"InTime\"}}"));
        await app.Page<DashBoardView>();
        var model = app.Model<DashBoardViewModel>();
        await app.Until(() => model.DashboardData != null && model.Attendance != null, "dashboard data");

        var balances = app.Store.Balances.Where(b => b.employeeId == Ravi).ToList();
        var screen = app.Render();
        Assert.Contains("Ravi Kumar", screen);
        // The regex requires a Status line followed by an indented number and the word Present.
        Assert.Matches(@"Status\n +\d+ +Present\n", screen);
        // The balance and availed figures are sums over all of Ravi's balance rows, each rendered
        // on its own line after two spaces.
        Assert.Contains($"  {balances.Sum(b => b.leaveBalance)}\n", screen);
        Assert.Contains($"  {balances.Sum(b => b.totalAvailed)}\n", screen);
        // Ravi gets no Approve Leave button. Logout stays hidden until the three-dots image is
        // tapped and hides again on a second tap.
        Assert.DoesNotContain("[Approve Leave]", screen);
        Assert.DoesNotContain("Logout", screen);

        await app.Tap("(image File: three_dots)");
        await app.Until(() => app.Render().Contains("Logout"), "the menu");
        await app.Tap("(image File: three_dots)");
        await app.Until(() => !app.Render().Contains("Logout"), "the menu closed");

        // Today's clock-in time, in hh:mm tt form such as 09:05 AM, must appear only after tapping
        // the clocked-hour area.
        var punchIn = app.Store.Punches.Single(p => p.employeeId == Ravi && p.clockInTime.Date == DateTime.Today).clockInTime.ToString("hh:mm tt", CultureInfo.InvariantCulture);
        Assert.DoesNotContain("CheckIn Time", screen);
        await app.Tap("Clocked hour /");
        await app.Until(() => app.Render().Contains("CheckIn Time") && app.Render().Contains(punchIn), "today's punches");
    }

    /// <summary>
    /// Sets the location as latitude,longitude text before Start, then waits for the dashboard.
    /// Callers clear the variable in finally, because environment variables are process-wide and
    /// would otherwise carry into later tests.
    /// </summary>
    static async Task<TestApp> StartAt(string location, string savedLogin)
    {
        Environment.SetEnvironmentVariable("MOBILEAPP_LOCATION", location);
        var app = await TestApp.Start(savedLogin: savedLogin);
        await app.Page<DashBoardView>();
        return app;
    }

    [Fact]
    public async Task CheckInInsideTheOfficeStoresThePunchAndCheckOutClosesIt()
    {
        try
        {
            // At a location the app treats as in range, Check In stores a punch with no
            // clockOutTime yet.
            await using var app = await StartAt("28.5148,77.4192", "ravi");
            await app.Tap("Check In]");
            await app.Toast("Attendance Marked: ");
            var punch = app.Store.Punches.Single(p => p.employeeId == Ravi && p.clockInTime.Date == DateTime.Today);
            Assert.Null(punch.clockOutTime);
            // The check-out point is 0.0001 degrees of latitude away and must still count as in
            // range. The same punch object must then gain its out time, and the button must read
            // Check In again.
            Environment.SetEnvironmentVariable("MOBILEAPP_LOCATION", "28.5149,77.4192");
            await app.Tap("Check Out]");
            await app.Until(() => punch.clockOutTime != null, "the punch's out time");
            await app.Until(() => app.Render().Contains("Check In]"), "the button reading Check In");
        }
        finally { Environment.SetEnvironmentVariable("MOBILEAPP_LOCATION", null); }
    }

    [Fact]
    public async Task CheckInOutsideTheOfficeOrWithoutALocationStoresNothing()
    {
        try
        {
            // A point outside the range gives the Location Out of Range alert. A null location
            // removes the variable and gives Location Error. In both cases the punch count must
            // stay the same; each round disposes its app before the next starts.
            foreach (var (location, title) in new[] { ("28.6139,77.2090", "Location Out of Range"), (null, "Location Error") })
            {
                await using var app = await StartAt(location, "neha");
                var punches = app.Store.Punches.Count;
                await app.Tap("Check In]");
                await app.Alert(title);
                Assert.Equal(punches, app.Store.Punches.Count);
            }
        }
        finally { Environment.SetEnvironmentVariable("MOBILEAPP_LOCATION", null); }
    }

    [Fact]
    public async Task ApplyLeaveListsTheEmployeesLeaveTypesAndBalances()
    {
        await using var app = await TestApp.Start(savedLogin: "ravi");
        await app.Page<DashBoardView>();
        await app.Tap("[Apply Leave]");
        await app.Page<LeaveStatus>();
        var screen = app.Render();
        // Each of Ravi's balance rows must show its leave type's name and its Balance figure.
        foreach (var balance in app.Store.Balances.Where(b => b.employeeId == Ravi))
        {
            Assert.Contains(app.Store.LeaveTypes.Single(t => t.leaveTypeId == balance.leaveTypeId).name, screen);
            Assert.Contains($"Balance: {balance.leaveBalance}", screen);
        }
    }

    [Fact]
    public async Task SubmittingALeaveStoresItPendingAndRefreshesTheList()
    {
        await using var app = await TestApp.Start(savedLogin: "ravi");
        await app.Page<DashBoardView>();
        await app.Tap("[Apply Leave]");
        await app.Page<LeaveStatus>();
        await app.Tap("[Apply]");
        await app.Page<ApplyLeave>();

        // The field given skip: 1 gets today plus 8 and the other gets today plus 7. NoOfLeave
        // counts both end days: 8 − 7 + 1 = 2.
        await app.Type("Date:", Today(8), skip: 1);
        await app.Type("Date:", Today(7));
        Assert.Equal(2, app.Model<ApplyLeaveViewModel>().NoOfLeave);
        await app.Type("Editor", "Wedding");
        await app.Tap("[Submit]");

        await app.Toast("Apply Leave");
        await app.Page<LeaveStatus>();
        var leave = app.Store.Leaves.Last();
        // The newest stored leave must be Ravi's, with status 0, two days, the typed remark and
        // the chosen start date.
        Assert.Equal((Ravi, 0, 2, "Wedding", DateTime.Today.AddDays(7)), (leave.employeeId, leave.leaveStatus, leave.noOfLeave, leave.remarks, leave.startDate.Date));
        // In the store, totalApplied for leave type 1 must reach 2, and the screen must show that
        // same figure.
        await app.Until(() => app.Render().Contains($"Applied: {Casual(app, Ravi).totalApplied}") && Casual(app, Ravi).totalApplied == 2, "the fresh list");
    }

    [Fact]
    public async Task MoreDaysThanTheOpeningBalanceShowsTheLowBalancePopup()
    {
        await using var app = await TestApp.Start(savedLogin: "ravi");
        await app.Page<DashBoardView>();
        await app.Tap("[Apply Leave]");
        await app.Tap("[Apply]");
        await app.Page<ApplyLeave>();
        // Only the skip: 1 field is typed, at today plus the opening balance truncated to whole
        // days: an opening balance of 12 puts it 12 days out. The test expects that span to exceed
        // the balance.
        await app.Type("Date:", Today((int)Casual(app, Ravi).openingBalance), skip: 1);
        var leaves = app.Store.Leaves.Count;
        await app.Tap("[Submit]");

        await app.Page<PopUpPage>();
        Assert.Equal("Leave Error Low Balance", App.POPUP.PopupHeading);
        await app.Tap("[ok]");
        await app.Page<ApplyLeave>();
        // Dismissing the popup returns to the form, and no leave is stored.
        Assert.Equal(leaves, app.Store.Leaves.Count);
    }

    [Fact]
    public async Task ManagerApprovesAndRejectsTheTeamsPendingLeaves()
    {
        // Manager asha starts with a one-day leave for Ravi three days out posted beside Neha's
        // pending leave. Both starting figures are read before any action.
        await using var app = await TestApp.Start("asha", a => a.Post("ApplyLeave", $"{{\"employeeId\":{Ravi},\"leaveTypeId\":1,\"unitId\":1,\"startDate\":\"{Today(3)}\",\"endDate\":\"{Today(3)}\",\"noOfLeave\":1,\"remarks\":\"Doctor\"}}"));
        var nehaCasual = Casual(app, Neha).leaveBalance;
        var raviApplied = Casual(app, Ravi).totalApplied;
        await app.Page<DashBoardView>();
        await app.Tap("[Approve Leave]");
        await app.Page<ApproveLeave>();
        await app.Until(() => app.Render().Contains("Neha Singh") && app.Render().Contains("Ravi Kumar"), "the team's pending leaves");

        // The first Approve acts on Neha's leave and lowers her type-1 balance by 2.
        await app.Tap("[Approve]");
        await app.Toast("Leave Approved successfully");
        Assert.Equal(nehaCasual - 2, Casual(app, Neha).leaveBalance);
        await app.Until(() => !app.Render().Contains("Neha Singh"), "the approved leave gone from the list");

        // Rejecting without remarks is refused and changes nothing. With remarks, Ravi's
        // totalApplied drops by 1, the day posted at the start, and the leave is stored with that
        // remark and status 2.
        await app.Tap("[Reject]");
        await app.Toast("Reason For Rejection Required");
        Assert.Equal(raviApplied, Casual(app, Ravi).totalApplied);
        await app.Type("Remarks", "Project deadline");
        await app.Tap("[Reject]");
        await app.Toast("Leave Rejected successfully");
        Assert.Equal(raviApplied - 1, Casual(app, Ravi).totalApplied);
        Assert.Equal(("Project deadline", 2), (app.Store.Leaves.Last().actionRemarks, app.Store.Leaves.Last().leaveStatus));
    }
}
