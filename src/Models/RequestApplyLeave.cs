/*
 * Carries a leave application for an employee and leave type over a date range, and separately
 * pairs a shift id with its name.
 */
using System;

namespace LordaNo.Models
{
    public class RequestApplyLeave
    {
        public int? employeeId { get; set; }
        public int? leaveTypeId { get; set; }
        public string leaveType { get; set; }
        public int? unitId { get; set; }
        /// <summary>
        /// These dates are not nullable, so an unset date holds DateTime.MinValue rather than null.
        /// </summary>
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public int? noOfLeave { get; set; }
        public string remarks { get; set; }
    }
    public class ShiftList
    {
        public int ShiftId { get; set; }
        public string ShiftName { get; set; }
    }
}
