/*
 * Wraps the dashboard result. DashboardApiResponse carries one ResponseDashboard plus a message
 * and a status code, and ResponseDashboard joins a LeaveHistory summary with per-type
 * EmployeeLeaveSummary rows and overall leave totals.
 */
using System.Collections.Generic;

namespace LordaNo.Models
{
    public class DashboardApiResponse
    {
        public ResponseDashboard data { get; set; }
        public string message { get; set; }
        public string displayMessage { get; set; }
        public int? statusCode { get; set; }
    }

    public class ResponseDashboard
    {
        public LeaveHistory leaveHistory { get; set; }
        public List<EmployeeLeaveSummary> employeeLeaveSummary { get; set; }
        public string source { get; set; }
        public string currentDate { get; set; }
        public double? totalLeaveBalance { get; set; }
        public double? totalAvailed { get; set; }
    }
}
