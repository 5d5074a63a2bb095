/*
 * Plain data shapes for a settings-save reply carrying ids, status code, message and an optional
 * otp, and for a forgot-password request and its reply.
 */
namespace LordaNo.Models
{
    public class ResponseSaveDrSetting
    {
        public int userId { get; set; }
        public int clinicId { get; set; }
        public int response { get; set; }
        public string? message { get; set; }
        public string ? otp { get; set; }
    }
    public class ForgetPasswordRequest
    {
        public string mobileNo { get; set; }
    }

    public class ForgetPasswordResponse
    {
        public int? Response { get; set; }
        public string Message { get; set; }
    }
}
