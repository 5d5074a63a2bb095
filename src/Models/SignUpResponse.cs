/*
 * Sign-up reply; Message starts null despite its non-nullable type until deserialization sets it.
 */
namespace LordaNo.Models
{
    public class SignUpResponse
    {
        public int? Response { get; set; }
        public string Message { get; set; } = null!;
        public int? otp { get; set; }
    }
}
