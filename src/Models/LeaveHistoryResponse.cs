/*
 * Holds leave figures. EmployeeLeaveSummary gives one leave type's opening balance, balance,
 * applied and availed amounts for an employee. LeaveHistory counts outcomes such as present,
 * absent and half days, leaves, weekly offs and holidays between a start date and an end date.
 */
using System;

namespace LordaNo.Models
{
    public class EmployeeLeaveSummary
    {
        public int? leaveBalanceId { get; set; }
        /// <summary>
        /// This is a string here, while the other models carry employeeId as int?.
        /// </summary>
        public string employeeId { get; set; }
        public int? leaveTypeId { get; set; }
        public string leaveTypeCode { get; set; }
        public string leaveType { get; set; }
        /// <summary>
        /// Amounts are double?, so fractional values such as 0.5 fit, and null stays distinct from
        /// zero.
        /// </summary>
        public double? openingBalance { get; set; }
        public double? leaveBalance { get; set; }
        public double? totalApplied { get; set; }
        public double? totalAvailed { get; set; }
        public string calenderYearId { get; set; }
        public string isActive { get; set; }
        public int? httpStatusCode { get; set; }
        public string httpMessage { get; set; }
        public string displayMessage { get; set; }
        public string employeeLeaveBalanceList { get; set; }
    }

    public class LeaveHistory
    {
        public DateTime? startDate { get; set; }
        public DateTime? endDate { get; set; }
        public string earlyDelayTime { get; set; }
        public string sEarlyDelayTime { get; set; }
        public string faceAttendanceStayHours { get; set; }
        /// <summary>
        /// Counts are also double?, so they can hold fractions, and each one reads null when absent
        /// rather than 0.
        /// </summary>
        public double? dutyDays { get; set; }
        public double? presentDays { get; set; }
        public double? absentDays { get; set; }
        public double? halfDays { get; set; }
        public double? leaves { get; set; }
        public double? outsideDuty { get; set; }
        public double? weeklyOff { get; set; }
        public string daySelected { get; set; }
        public double? holidays { get; set; }
        public double? approved { get; set; }
        public double? rejected { get; set; }
        public double? compOff { get; set; }
        public string displayMessage { get; set; }
    }
}
