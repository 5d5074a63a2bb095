/*
 * Data shapes for the login exchange: the request sent, the API envelope, and the employee record
 * inside it. Helper.GetLoginResponse parses stored JSON as LoginApiResponse first and as a bare
 * LoginResponse second, so both the wrapped and the flat forms load. Every member is nullable, so
 * fields absent from the JSON simply stay null.
 */
namespace LordaNo.Models
{
    public class LoginRequest
    {
        public string? userName { get; set; }
        public string? password { get; set; }
        public string? deviceId { get; set; }

        
    }

    /// <summary>
    /// Envelope around the record: data carries the employee, while the two message fields and
    /// statusCode describe the outcome. When the stored JSON has no data member, data stays null
    /// and the flat parse is used instead.
    /// </summary>
    public class LoginApiResponse
    {
        public LoginResponse? data { get; set; }
        public string? message { get; set; }
        public string? displayMessage { get; set; }
        public int? statusCode { get; set; }
    }

    public class LoginResponse
    {
        public int? employeeId { get; set; }
        public string? employeeCode { get; set; }
        public int? clientId { get; set; }
        public int? unitId { get; set; }
        public string? firstName { get; set; }
        public string? middleName { get; set; }
        public string? lastName { get; set; }
        public string? employeeName { get; set; }
        /// <summary>
        /// dob and doj are parsed as DateTime, while createdOn, modifiedOn, the passport dates and
        /// lastTimeStamp stay as the raw strings received.
        /// </summary>
        public DateTime? dob { get; set; }
        public string? doc { get; set; }
        public int? genderId { get; set; }
        public string? fatherName { get; set; }
        public string? contactNo { get; set; }
        public string? emergencyContactPerson { get; set; }
        public string? emergencyContactNo { get; set; }
        public string? emergencyContactRelation { get; set; }
        public string? emailId { get; set; }
        public string? age { get; set; }
        public string? spouseName { get; set; }
        public string? religionId { get; set; }
        public string? maritalStatusId { get; set; }
        public string? aadharNumber { get; set; }
        public string? pannumber { get; set; }
        public string? bloodGroupId { get; set; }
        public string? profileImage { get; set; }
        public string? profileImageExtension { get; set; }
        public int? workLocationId { get; set; }
        public DateTime? doj { get; set; }
        public int? departmentId { get; set; }
        public int? jobTitleId { get; set; }
        public int? managerId { get; set; }
        public int? hodId { get; set; }
        public string? officialEmail { get; set; }
        /// <summary>
        /// Salary figures such as ctc and basicSalary are strings. The string overload of
        /// Helper.CurrencyFormate formats them only when they hold whole numbers; otherwise they
        /// display as received.
        /// </summary>
        public string? ctc { get; set; }
        public string? epfNumber { get; set; }
        public string? identityId { get; set; }
        public string? employeeStatus { get; set; }
        public int? roleId { get; set; }
        public int? bandId { get; set; }
        public string? basicSalary { get; set; }
        public string? annualBasicSalary { get; set; }
        public string? annualCtc { get; set; }
        public string? monthlyCtc { get; set; }
        public string? otherCompensation { get; set; }
        public string? salaryInHand { get; set; }
        public string? createdOn { get; set; }
        public string? createdBy { get; set; }
        public string? modifiedOn { get; set; }
        public string? modifiedBy { get; set; }
        public int? infoFillingStatus { get; set; }
        public int? joinType { get; set; }
        public bool? isActive { get; set; }
        public string? isConfirmed { get; set; }
        public string? passportNumber { get; set; }
        public string? passportIssueDate { get; set; }
        public string? passportValidTillDate { get; set; }
        public int? passportIssueCountryId { get; set; }
        public int? passportIssueStateId { get; set; }
        public int? passportIssueCityId { get; set; }
        public string? esiNumber { get; set; }
        public string? uanNumber { get; set; }
        public int? employmentType { get; set; }
        public string? lastTimeStamp { get; set; }
        public bool? isPasswordSetByUser { get; set; }
        public int? loginType { get; set; }
        public string? roleType { get; set; }
        public string? menuStyle { get; set; }
        public string? moduleIds { get; set; }
        public int? clientPlan { get; set; }

        /// <summary>
        /// Expects a JSON array of strings, or null.
        /// </summary>
        public List<string>? obEmployeeLoginDetails { get; set; }
    }

}
