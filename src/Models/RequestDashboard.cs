/*
 * Asks for an employee's dashboard; both ids are plain int, so any unset id is 0.
 */
namespace LordaNo.Models
{
    public class RequestDashboard
    {
        public int employeeId { get; set; }
        public int unitId { get; set; }
    }
}
