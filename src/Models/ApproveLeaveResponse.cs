/*
 * Defines the leave-approval shapes. ApproveLeaveApiResponse wraps a list of
 * ResponseApproveLeaveList entries with a message and a status code. Each entry describes one
 * leave request with its employee, leave type, dates, count and status. LeaveAction carries an
 * action type, remarks and a string of leave ids for one or more entries. The types only hold
 * data; the only logic is two computed date strings.
 */
using System;
using System.Collections.Generic;

namespace LordaNo.Models
{
    public class ApproveLeaveApiResponse
    {
        public List<ResponseApproveLeaveList> data { get; set; }
        public string message { get; set; }
        public string displayMessage { get; set; }
        public int? statusCode { get; set; }
    }

    public class ResponseApproveLeaveList
    {
        public int? leaveDetailsId { get; set; }
        public int? employeeId { get; set; }
        public string employeeName { get; set; }
        public string employeeCode { get; set; }
        public string location { get; set; }
        public int? leaveTypeId { get; set; }
        public string leaveType { get; set; }
        public string leaveTypeCode { get; set; }
        public int? unitId { get; set; }
        public DateTime? startDate { get; set; }
        public DateTime? endDate { get; set; }
        public double? noOfLeave { get; set; }
        public string remarks { get; set; }
        public string reason { get; set; }
        public string ticketId { get; set; }
        public int? leaveStatus { get; set; }
        public string displayMessage { get; set; }
        public string employeeAppliedList { get; set; }
        /// <summary>
        /// Formats with the "d" standard pattern, which is the current culture's short date, so the
        /// text has no time part and its day and month order depends on culture. It is null when
        /// startDate is null, and endDateOnly below works the same way.
        /// </summary>
        public string startDateOnly => startDate?.ToString("d");
        public string endDateOnly => endDate?.ToString("d");
    }

    public class LeaveAction
    {
        public string TicketId { get; set; }
        public string ActionType { get; set; }
        public string LeaveIds { get; set; }
        public string ActionRemarks { get; set; }
        public string Profile { get; set; }
        public int? EmployeeId { get; set; }
        public string ApprovedBy { get; set; }
        public int? EmailProvider { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Starts as a single space rather than null, so reading it before any assignment gives a
        /// non-null string.
        /// </summary>
        public string DisplayMessage { get; set; } = " ";
    }
}
