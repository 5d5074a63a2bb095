/*
 * Carries the OTP steps: a mobile number to request a code, that number with the entered code, and
 * a reply with a numeric code and a message.
 */
namespace LordaNo.Models
{
    public class OtpRequest
    {
        public string mobileNo { get; set; }

    }

    public class SubmitOtpRequest
    {
        public string mobileNo { get; set; }
        public int? otp { get; set; }
    }

    public class OtpResponse
    {
        public int? Response { get; set; }
        public string Message { get; set; }

    }
}
