/*
 * Sign-up form data; the property names match the server request's fields, which have no userId.
 */
namespace LordaNo.Models
{
    public class SignUpRequest
    {
        public string fullName { get; set; }
        public string email { get; set; }
        public string mobileNo { get; set; }
        public string password { get; set; }
        public int userId { get; set; }
        public int userTypeId { get; set; }
    }
}
