/*
 * Groups attendance data. ResponseAttendance sums up in and out times, each as a nullable DateTime
 * with an s-prefixed string twin, and nests the single FaceRecognitionAttendanceList records.
 * MarkAttendance carries a clock action with its location, and MarkAttendanceResponse returns a
 * message and a status code.
 */
using System;
using System.Collections.Generic;

namespace LordaNo.Models
{
    public class ResponseAttendance
    {
        public string earlyDelayTime { get; set; }
        public string sEarlyDelayTime { get; set; }
        public string faceAttendanceStayHours { get; set; }
        public string sFaceAttendanceStayHours { get; set; }
        public string lastFaceLogin { get; set; }
        public DateTime? inTime { get; set; }
        public string sInTime { get; set; }
        public DateTime? outTime { get; set; }
        public string sOutTime { get; set; }
        public string status { get; set; }
        public int? epochInOutTime { get; set; }
        public string maximumTime { get; set; }
        public string minimumTime { get; set; }
        public List<FaceRecognitionAttendanceList> faceRecognitionAttendanceList { get; set; }
        public string displayMessage { get; set; }
    }

    public class MarkAttendance
    {
        public int? employeeId { get; set; }
        public string attendanceType { get; set; }
        public string gpsLocation { get; set; }
        /// <summary>
        /// Coordinates are held as strings, so no numeric range is checked here.
        /// </summary>
        public string longitude { get; set; }
        public string latitude { get; set; }
    }

    public class MarkAttendanceResponse
    {
        public string displayMessage { get; set; }
        public int? statusCode { get; set; }
    }
}
