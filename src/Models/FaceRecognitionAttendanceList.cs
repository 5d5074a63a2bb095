/*
 * Holds one face-recognition attendance record for an employee's duty date, with clock-in and
 * clock-out as nullable DateTime values next to s-prefixed string forms.
 */
using System;

namespace LordaNo.Models
{
    public class FaceRecognitionAttendanceList
    {
        public int? faceAttendanceId { get; set; }
        public int? employeeId { get; set; }
        public string dutyDate { get; set; }
        public DateTime? clockInTime { get; set; }
        public DateTime? clockOutTime { get; set; }
        public string sClockInTime { get; set; }
        public string sClockOutTime { get; set; }
        /// <summary>
        /// Both flags are plain bools, so they read false when never set.
        /// </summary>
        public bool isAutoClockedOut { get; set; }
        public bool isShiftOn { get; set; }
        public string stayDuration { get; set; }
        public string dbMessage { get; set; }
    }
}
