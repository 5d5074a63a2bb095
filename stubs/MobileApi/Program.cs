// Stand-in for the mobile API server that the app calls under /api/MobileAPI/: login, attendance,
// leave, sign-up/OTP, profiles, doctor schedules and bookings, served from in-memory data loaded
// from seed.json (seed dates are day offsets from today).
using System.Globalization;
using System.Text.Json;

namespace MobileApi;

public static class MobileApiServer
{
    const int Pending = 0, Approved = 1, Rejected = 2;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Main(string[] args) => Build(args).Run();

    public static DateTime Now => new(DateTime.Now.Ticks);
    public static DateTime Today => Now.Date;
    static string F(DateTime d, string f) => d.ToString(f, Inv);
    static string Hm(TimeSpan t) => $"{(int)t.TotalHours:00}:{t.Minutes:00}";
    static object Msg(int code, string m) => new { statusCode = code, displayMessage = m };
    static object Otp(int r, string m) => new { Response = r, Message = m, otp = (int?)null };
    static object Res(int r, string m) => new { response = r, message = m };

    static DateTime? When(string s) =>
        DateTime.TryParse(s, Inv, DateTimeStyles.None, out var d) || DateTime.TryParse(s, out d) ? d : null;

    static DateTime? Day(string s) =>
        DateTime.TryParseExact(new string((s ?? "").Select(c => char.IsAsciiDigit(c) ? c : '/').ToArray()), "M/d/yyyy", Inv, DateTimeStyles.None, out var d) ? d : null;

    internal static bool Normalize(DrAvailability a)
    {
        if (a?.doctor_weekly_schedule?.day == null) return false;
        foreach (var t in a.doctor_weekly_schedule.day.SelectMany(d => d.time ??= new()))
        {
            if (When(t.start_time) is not DateTime st || When(t.end_time) is not DateTime en) return false;
            (t.start_time, t.end_time) = (F(st, "s"), F(en, "s"));
        }
        return true;
    }

    public static Store StoreOf(WebApplication app) => app.Services.GetRequiredService<Store>();

    public static WebApplication Build(string[] args, string seedPath = null)
    {
        var builder = WebApplication.CreateBuilder(args);
        var s = Store.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.AddSingleton(s);
        builder.Services.ConfigureHttpJsonOptions(o => { o.SerializerOptions.PropertyNamingPolicy = null; o.SerializerOptions.IncludeFields = true; });
        var app = builder.Build();
        var api = app.MapGroup("/api/MobileAPI");
        object L(Func<object> f) { lock (s) return f(); }
        Employee emp(int? id) => s.Employees.FirstOrDefault(e => e.employeeId == id);
        LeaveType type(int id) => s.LeaveTypes.First(t => t.leaveTypeId == id);

        api.MapPost("GetLogin", (LoginRequest r) => L(() =>
        {
            var e = s.Employees.FirstOrDefault(x => string.Equals(x.userName, r.userName?.Trim(), StringComparison.OrdinalIgnoreCase) && x.password == r.password);
            return e == null
                ? new { data = (object)null, statusCode = 401, message = "Unauthorized", displayMessage = "Invalid user name or password." }
                : new { data = (object)new { e.employeeId, e.employeeCode, e.unitId, e.clientId, e.firstName, e.lastName, e.employeeName, e.contactNo, e.emailId, e.managerId, e.roleType, isActive = true }, statusCode = 200, message = "OK", displayMessage = "Welcome " + e.employeeName };
        }));

        api.MapPost("GetMyDashboard", (RequestDashboard r) => L(() =>
        {
            var today = Today;
            var m0 = today.AddDays(1 - today.Day);
            var m1 = m0.AddMonths(1).AddDays(-1);
            var days = emp(r.employeeId) == null ? new() : Enumerable.Range(0, m1.Day).Select(i => m0.AddDays(i)).ToList();
            var summary = s.Balances.Where(b => b.employeeId == r.employeeId).Select(b => new
            {
                b.leaveBalanceId, employeeId = b.employeeId.ToString(), b.leaveTypeId, leaveTypeCode = type(b.leaveTypeId).code, leaveType = type(b.leaveTypeId).name,
                b.openingBalance, b.leaveBalance, b.totalApplied, b.totalAvailed, isActive = "true"
            }).ToList();
            var mine = s.Leaves.Where(l => l.employeeId == r.employeeId && l.startDate <= m1 && l.endDate >= m0).ToList();
            var present = s.Punches.Where(p => p.employeeId == r.employeeId).Select(p => p.clockInTime.Date).Where(d => d >= m0 && d <= m1).ToHashSet();
            bool onLeave(DateTime d) => mine.Any(l => l.leaveStatus == Approved && l.startDate <= d && d <= l.endDate);
            double leaves = days.Count(onLeave), weeklyOff = days.Count(d => d <= today && d.DayOfWeek == DayOfWeek.Sunday);
            return new
            {
                leaveHistory = new
                {
                    startDate = m0, endDate = m1, presentDays = (double)present.Count, leaves, weeklyOff,
                    absentDays = (double)days.Count(d => d < today && d.DayOfWeek != DayOfWeek.Sunday && !present.Contains(d) && !onLeave(d)),
                    dutyDays = present.Count + leaves + weeklyOff,
                    approved = (double)mine.Count(l => l.leaveStatus == Approved),
                    rejected = (double)mine.Count(l => l.leaveStatus == Rejected)
                },
                employeeLeaveSummary = summary, source = "Mobile", currentDate = F(today, "dd MMM yyyy"),
                totalLeaveBalance = summary.Sum(x => x.leaveBalance), totalAvailed = summary.Sum(x => x.totalAvailed)
            };
        }));

        api.MapPost("GetMyAttendance", (RequestDashboard r) => L(() =>
        {
            var now = Now;
            string hhmm(DateTime? d) => d is DateTime v ? F(v, "hh:mm tt") : "";
            var ps = s.Punches.Where(p => p.employeeId == r.employeeId && p.clockInTime.Date == now.Date).OrderBy(p => p.clockInTime).ToList();
            var stay = Hm(ps.Aggregate(TimeSpan.Zero, (a, p) => a + ((p.clockOutTime ?? now) - p.clockInTime)));
            return new
            {
                sInTime = hhmm(ps.FirstOrDefault()?.clockInTime), inTime = ps.FirstOrDefault()?.clockInTime,
                sOutTime = hhmm(ps.LastOrDefault()?.clockOutTime), outTime = ps.LastOrDefault()?.clockOutTime,
                status = ps.Count > 0 ? "Present" : "Absent", faceAttendanceStayHours = stay, sFaceAttendanceStayHours = stay,
                faceRecognitionAttendanceList = ps.Select(p => new
                {
                    p.faceAttendanceId, p.employeeId, dutyDate = F(p.clockInTime, "yyyy-MM-dd"), p.clockInTime, p.clockOutTime,
                    sClockInTime = hhmm(p.clockInTime), sClockOutTime = hhmm(p.clockOutTime), stayDuration = Hm((p.clockOutTime ?? now) - p.clockInTime)
                }).ToList()
            };
        }));

        api.MapPost("MarkAttendance", (MarkAttendanceRequest r) => L(() =>
        {
            if (emp(r.employeeId) == null) return Msg(400, "Unknown employee.");
            var now = Now;
            var open = s.Punches.LastOrDefault(p => p.employeeId == r.employeeId && p.clockOutTime == null && p.clockInTime.Date == now.Date);
            if (r.attendanceType == "InTime")
            {
                if (open != null) return Msg(400, "Already checked in at " + F(open.clockInTime, "hh:mm tt"));
                s.Punches.Add(new Punch { faceAttendanceId = s.Punches.Select(p => p.faceAttendanceId).DefaultIfEmpty().Max() + 1, employeeId = r.employeeId.Value, clockInTime = now });
                return Msg(200, "Check in at " + F(now, "hh:mm tt"));
            }
            if (r.attendanceType != "OutTime") return Msg(400, "attendanceType must be InTime or OutTime.");
            if (open == null) return Msg(400, "You have not checked in today.");
            open.clockOutTime = now;
            return Msg(200, "Check out at " + F(now, "hh:mm tt"));
        }));

        api.MapPost("ApplyLeave", (ApplyLeaveRequest r) => L(() =>
        {
            var e = emp(r.employeeId);
            if (e == null) return Msg(400, "Unknown employee.");
            var b = s.Balances.FirstOrDefault(x => x.employeeId == e.employeeId && x.leaveTypeId == r.leaveTypeId);
            if (b == null) return Msg(400, "Unknown leave type.");
            int n = r.noOfLeave ?? 0;
            DateTime from = r.startDate.DateTime.Date, to = r.endDate.DateTime.Date;
            if (n < 1) return Msg(400, "Number of leaves must be at least 1.");
            if (to < from) return Msg(400, "End date is before start date.");
            if (n > b.leaveBalance - b.totalApplied) return Msg(400, $"Only {b.leaveBalance - b.totalApplied} day(s) of this leave are available.");
            var id = s.Leaves.Select(l => l.leaveDetailsId).DefaultIfEmpty().Max() + 1;
            s.Leaves.Add(new Leave { leaveDetailsId = id, employeeId = e.employeeId, leaveTypeId = b.leaveTypeId, unitId = r.unitId ?? e.unitId, startDate = from, endDate = to, noOfLeave = n, remarks = r.remarks, ticketId = "LV" + id, leaveStatus = Pending });
            b.totalApplied += n;
            return Msg(200, $"submitted, ticket LV{id}.");
        }));

        api.MapPost("GetLeaveForApproval", (ApprovalRequest r) => L(() =>
        {
            var data = s.Leaves.Where(l => l.leaveStatus == Pending && r.employeeId != null && emp(l.employeeId).managerId == r.employeeId).Select(l => new
            {
                l.leaveDetailsId, l.employeeId, emp(l.employeeId).employeeName, emp(l.employeeId).employeeCode, l.leaveTypeId, leaveType = type(l.leaveTypeId).name,
                leaveTypeCode = type(l.leaveTypeId).code, l.unitId, l.startDate, l.endDate, noOfLeave = (double)l.noOfLeave, l.remarks, l.ticketId, l.leaveStatus
            }).ToList();
            return new { data, statusCode = 200, message = "OK", displayMessage = $"{data.Count} pending leave request(s)." };
        }));

        api.MapPost("LeaveRegularize", (LeaveActionRequest a) => L(() =>
        {
            if (a.ActionType != "A" && a.ActionType != "R") return Msg(400, "ActionType must be A or R.");
            if (a.ActionType == "R" && string.IsNullOrWhiteSpace(a.ActionRemarks)) return Msg(400, "Remarks are required to reject a leave.");
            int.TryParse(a.ApprovedBy, out var by);
            var list = (a.LeaveIds ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(i => s.Leaves.FirstOrDefault(l => l.leaveDetailsId.ToString() == i)).Distinct().ToList();
            if (list.Count == 0 || list.Any(l => l == null || l.leaveStatus != Pending || emp(l.employeeId).managerId != by))
                return Msg(400, "No pending leave found that you may act on.");
            foreach (var l in list)
            {
                var b = s.Balances.First(x => x.employeeId == l.employeeId && x.leaveTypeId == l.leaveTypeId);
                b.totalApplied -= l.noOfLeave;
                if (a.ActionType == "A") { b.leaveBalance -= l.noOfLeave; b.totalAvailed += l.noOfLeave; }
                l.leaveStatus = a.ActionType == "A" ? Approved : Rejected;
                l.actionRemarks = a.ActionRemarks;
            }
            return Msg(200, a.ActionType == "A" ? "Leave approved." : "Leave rejected.");
        }));

        void sendOtp(string mobile)
        {
            s.Otps[mobile] = Random.Shared.Next(1000, 10000);
            Console.WriteLine($"OTP for {mobile}: {s.Otps[mobile]}");
        }

        api.MapPost("UserRegistration", (SignUpRequest r) => L(() =>
        {
            if (string.IsNullOrWhiteSpace(r.fullName)) return Otp(0, "Please enter your name.");
            if (r.mobileNo?.Length != 10 || !r.mobileNo.All(char.IsAsciiDigit)) return Otp(0, "Please enter a 10-digit mobile number.");
            if (s.Users.Any(u => u.mobileNo == r.mobileNo)) return Otp(-1, "Mobile number already registered. Please sign in.");
            var id = s.Users.Select(u => u.userId).Concat(s.Profiles.Select(p => p.userId)).DefaultIfEmpty().Max() + 1;
            s.Users.Add(new User { userId = id, mobileNo = r.mobileNo, fullName = r.fullName.Trim(), email = r.email, password = r.password, userTypeId = r.userTypeId });
            sendOtp(r.mobileNo);
            return Otp(1, "OTP sent to " + r.mobileNo);
        }));

        api.MapPost("GetUserOTP", (OtpRequest r) => L(() =>
        {
            if (!s.Users.Any(u => u.mobileNo == r.mobileNo)) return new { Response = 0, Message = "Number not registered" };
            sendOtp(r.mobileNo);
            return new { Response = 1, Message = "OTP sent to " + r.mobileNo };
        }));

        api.MapPost("OTPVerification", (SubmitOtpRequest r) => L(() =>
        {
            if (r.mobileNo == null || !s.Otps.TryGetValue(r.mobileNo, out var otp) || otp != r.otp) return new { Response = 0, Message = "Invalid OTP. Please try again." };
            s.Users.First(u => u.mobileNo == r.mobileNo).verified = true;
            return new { Response = 1, Message = "OTP verified" };
        }));

        api.MapPost("GetProfile", (ProfileRequest r) => L(() => s.Profiles.Where(p => p.userId == r.userId && p.clinicId == r.clinicId)
            .Select(p => new { p.profileId, p.fullName, p.mobile, p.profilePic, p.isHead }).ToList()));
        api.MapPost("GetProfileById", (ProfileRequest r) => L(() => s.Profiles.FirstOrDefault(p => p.profileId == r.profileId) ?? new Profile { profileId = r.profileId }));
        api.MapGet("GetState", () => L(() => s.States.ToList()));
        api.MapGet("GetCity", (int StateId) => L(() => s.Cities.Where(c => c.stateID == StateId).ToList()));
        api.MapGet("GetSpecialist", () => L(() => s.Specialists.ToList()));
        api.MapGet("GetBloodGroup", () => L(() => s.BloodGroups.ToList()));
        api.MapPost("GetDrProfile", (ProfileRequest r) => L(() => s.Profiles.Where(p => p.userTypeId == 1 && p.clinicId == r.clinicId).Select(p => new
        {
            p.profileId, p.userId, p.fullName, specialist = s.Specialists.FirstOrDefault(x => x.specialistId == p.specialistId)?.specialist, p.profilePic
        }).ToList()));

        object schedule(ProfileRequest r) => L(() => s.Availability.FirstOrDefault(a => a.drId == r.userId) ?? new DrAvailability { doctor_weekly_schedule = new() { day = new() } });
        api.MapPost("GetDrSchedule", schedule);
        api.MapPost("GetDrSettings", schedule);

        api.MapPost("SaveDrSettings", (DrAvailability a) => L(() =>
        {
            if (!Normalize(a)) return new { userId = a.drId, a.clinicId, response = 0, message = "No valid weekly schedule given." };
            var old = s.Availability.FirstOrDefault(x => x.drId == a.drId);
            a.settingId = old?.settingId ?? s.Availability.Select(x => x.settingId).DefaultIfEmpty().Max() + 1;
            s.Availability.Remove(old);
            s.Availability.Add(a);
            return new { userId = a.drId, a.clinicId, response = 1, message = "Schedule saved." };
        }));

        api.MapPost("BookAppointment", (BookingRequest r) => L(() =>
        {
            var av = s.Availability.FirstOrDefault(a => a.drId == r.drId);
            var sh = av?.doctor_weekly_schedule.day.Where(d => d.dayId == r.dayId).SelectMany(d => d.time).FirstOrDefault(t => t.shiftId == r.shiftId);
            if (sh == null) return Res(0, "The doctor has no such shift on that day.");
            if (!s.Profiles.Any(p => p.profileId == r.patientId)) return Res(0, "Patient not found.");
            if (Day(r.bookingDate) is not DateTime date) return Res(0, "Invalid booking date.");
            var start = When(sh.start_time).Value.TimeOfDay;
            var slots = av.timePerPatient > 0 ? (int)((When(sh.end_time).Value.TimeOfDay - start).TotalMinutes / av.timePerPatient) : 0;
            var n = s.Bookings.Count(b => b.drId == r.drId && b.date == date && b.shiftId == r.shiftId);
            if (n >= slots) return Res(0, "No slot available in this shift");
            var at = date + start + TimeSpan.FromMinutes(n * av.timePerPatient);
            s.Bookings.Add(new Booking { bookingId = s.Bookings.Count + 1, drId = r.drId, clinicId = r.clinicId, patientId = r.patientId, shiftId = r.shiftId, date = date, number = n + 1, at = at });
            return new { response = 1, message = "Appointment booked", appointmentNo = (n + 1).ToString(), appointmentTime = F(at, "hh:mm tt") };
        }));

        api.MapPost("GetAppointment", (BookingRequest r) => L(() => s.Bookings
            .Where(b => b.drId == r.drId && b.date == Day(r.bookingDate) && b.shiftId == r.shiftId).OrderBy(b => b.number)
            .Select(b => new { scheduleTime = F(b.at, "HH:mm"), s.Profiles.First(p => p.profileId == b.patientId).fullName, b.bookingId, booking_Number = b.number.ToString(), response = 1 }).ToList()));

        return app;
    }
}

public class Store
{
    public List<Employee> Employees = new(); public List<LeaveType> LeaveTypes = new(); public List<Balance> Balances = new();
    public List<Leave> Leaves = new(); public List<Punch> Punches = new(); public List<User> Users = new(); public List<Profile> Profiles = new();
    public List<State> States = new(); public List<City> Cities = new(); public List<Specialist> Specialists = new(); public List<BloodGroup> BloodGroups = new();
    public List<DrAvailability> Availability = new(); public List<Booking> Bookings = new();
    public Dictionary<string, int> Otps = new();

    public static Store Load(string path)
    {
        var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web) { IncludeFields = true });
        var today = MobileApiServer.Today;
        foreach (var l in s.Leaves)
        {
            l.startDate = today.AddDays(l.startOffset);
            l.endDate = l.startDate.AddDays(l.noOfLeave - 1);
            l.ticketId = "LV" + l.leaveDetailsId;
        }
        foreach (var p in s.Punches)
        {
            p.clockInTime = today.AddDays(p.dayOffset) + TimeSpan.Parse(p.inAt);
            p.clockOutTime = p.outAt == null ? null : today.AddDays(p.dayOffset) + TimeSpan.Parse(p.outAt);
        }
        foreach (var b in s.Bookings.Where(b => b.atTime != null))
            (b.date, b.at) = (today.AddDays(b.dayOffset), today.AddDays(b.dayOffset) + TimeSpan.Parse(b.atTime));
        s.Availability.ForEach(a => MobileApiServer.Normalize(a));
        return s;
    }
}

public record LeaveType(int leaveTypeId, string code, string name);
public record State(int stateId, int countryId, string stateName, bool isActive);
public record City(int cityId, int stateID, string cityName, bool isActive);
public record Specialist(int specialistId, string specialist, string ImageName);
public record BloodGroup(int bloodGroupId, string bloodGroup);
public class Employee { public int employeeId, unitId, clientId; public int? managerId; public string employeeCode, userName, password, firstName, lastName, employeeName, contactNo, emailId, roleType; }
public class Balance { public int leaveBalanceId, employeeId, leaveTypeId; public double openingBalance, leaveBalance, totalApplied, totalAvailed; }
public class Leave { public int leaveDetailsId, employeeId, leaveTypeId, unitId, startOffset, noOfLeave, leaveStatus; public DateTime startDate, endDate; public string remarks, ticketId, actionRemarks; }
public class Punch { public int faceAttendanceId, employeeId, dayOffset; public string inAt, outAt; public DateTime clockInTime; public DateTime? clockOutTime; }
public class User { public int userId, userTypeId; public string mobileNo, fullName, email, password; public bool verified; }
public class Booking { public int bookingId, drId, clinicId, patientId, shiftId, number, dayOffset; public string atTime; public DateTime date, at; }

public class Profile
{
    public int profileId, clinicId, userId, specialistId, bloodGroupId, fee, stateId, cityId, userTypeId;
    public string fullName, mobile, profilePic, address, gender, education, profileDetails, guardianName, guardianContact, experience, emailId, pinCode;
    public DateTime dob;
    public bool isActive, isHead;
}

public class DrAvailability { public int settingId, drId, clinicId, timePerPatient; public string mobileNo; public WeeklySchedule doctor_weekly_schedule; }
public class WeeklySchedule { public List<ScheduleDay> day; }
public class ScheduleDay { public int dayId; public List<Shift> time; }
public class Shift { public string start_time, end_time; public int shiftId; }

public class LoginRequest { public string userName, password; }
public class RequestDashboard { public int employeeId; }
public class MarkAttendanceRequest { public int? employeeId; public string attendanceType; }
public class ApplyLeaveRequest { public int? employeeId, leaveTypeId, unitId, noOfLeave; public string remarks; public DateTimeOffset startDate, endDate; }
public class ApprovalRequest { public int? employeeId; }
public class LeaveActionRequest { public string ActionType, LeaveIds, ActionRemarks, ApprovedBy; }
public class SignUpRequest { public string fullName, email, mobileNo, password; public int userTypeId; }
public class OtpRequest { public string mobileNo; }
public class SubmitOtpRequest { public string mobileNo; public int? otp; }
public class ProfileRequest { public int userId, clinicId, profileId; }
public class BookingRequest { public int drId, dayId, clinicId, patientId, shiftId; public string bookingDate; }
