/*
 * Models doctor profiles and weekly availability. DrAvailability nests a DoctorWeeklySchedule,
 * whose Day entries each hold Time slots, while dayoftheweek adds a calendar date to a day's
 * slots.
 */
using System;
using System.Collections.Generic;

namespace LordaNo.Models;

public class DrProfileListRequest
{
    public int userId { get; set; }
    public int clinicId { get; set; }
}

public class DrProfileListResponse
{
    public int profileId { get; set; }
    public int userId { get; set; }
    public string fullName { get; set; }
    public string specialist { get; set; }
    public string profilePic { get; set; }
}

public class dayoftheweek
{
    public int dayId { get; set; }
    public string name { get; set; }
    public string date { get; set; }
    public string month { get; set; }
    public string year { get; set; }
    public List<Time> time { get; set; }
    /// <summary>
    /// Joins name and date with a hyphen, so name "Mon" and date "5" give "Mon-5"; a null part
    /// counts as empty, which gives "-5" or "Mon-".
    /// </summary>
    public string name_date => name + "-" + date;
}

public class DrScheduleRequest
{
    public int userId { get; set; }
}

public class Day
{
    public int dayId { get; set; }
    public List<Time> time { get; set; }
}

public class DoctorWeeklySchedule
{
    public List<Day> day { get; set; }
}

public class DrAvailability
{
    public int settingId { get; set; }
    public int drId { get; set; }
    public int clinicId { get; set; }
    public string mobileNo { get; set; }
    public int timePerPatient { get; set; }
    public DoctorWeeklySchedule doctor_weekly_schedule { get; set; }
}

public class Time
{
    public string start_time { get; set; }
    public string end_time { get; set; }
    public int shiftId { get; set; }
    /// <summary>
    /// The TimeSpan pair is kept apart from the start_time and end_time strings, and nothing here
    /// keeps them in step.
    /// </summary>
    public TimeSpan start_time_dis { get; set; }
    public TimeSpan end_time_dis { get; set; }

}
