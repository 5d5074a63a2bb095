/*
 * Asks for the leave requests to review by employee and unit, with an isAdmin flag held as int?.
 */
namespace LordaNo.Models
{
    public class RequestApproveLeaveList
    {
        public int? employeeId { get; set; }
        public int? unitId { get; set; }
        public int? isAdmin { get; set; }
    }
}
