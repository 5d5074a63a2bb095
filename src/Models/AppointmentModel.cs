/*
 * Data shapes for booking an appointment and for listing appointments, plus a display property
 * that turns a 24-hour schedule time into 12-hour text.
 */
using System;

namespace LordaNo.Models
{
    public class RequestforBookNow
    {
        public int drId { get; set; }
        public int dayId { get; set; }
        public int clinicId{ get; set;}
        public int patientId{get;set;}
        public int shiftId{get;set;}
        public string? bookingDate { get; set; }

    }

    public class ResponseforBookNow
    {
        public int response { get;set; }
        public string message { get; set;}
        public string? appointmentNo { get; set;}
        public string? appointmentTime { get; set; }
    }


    public class ResponseforApointmentList
    {

        public string? scheduleTime { get; set; }
        public string? fullName { get; set; }
        public int bookingId { get; set; }
        public string? booking_Number { get; set; }
          public int response {get; set;}

        public string scheduleTime_dis
        {
            get
            {
                 // Accepts "HH:mm" or "HH:mm:ss", so "14:05" shows as "02:05 PM" with the
                 // designator taken from the current culture. Anything else, including null, is
                 // returned as stored.
                 if (!DateTime.TryParseExact(scheduleTime, new[] { "HH:mm", "HH:mm:ss" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime time))
                     return scheduleTime;

        // Format the time as per your requirement
        string formattedTime = time.ToString("hh:mm tt");
        return formattedTime;

            }

        }
    }

}
