/*
 * Builds the full endpoint addresses of the mobile web service as static string properties, each
 * appending a fixed action name to one shared base address. The base comes from the MOBILE_API_URL
 * environment variable when it is set, else from a built-in default, and it is looked up again on
 * every property read. The class also holds a shared offline message and a settable clinic number
 * that starts at 1.
 */
namespace LordaNo.Services
{
    public class APICommon
    {
        /// <summary>
        /// Settable, so a new text is seen by every later read of this property.
        /// </summary>
        public static string NoInternet { get; set; } = "Network unavailable, Please try again later.";
        /// <summary>
        /// Static and settable, so one value is shared across the process; it stays 1 until
        /// something assigns it.
        /// </summary>
        public static int clinicId { get; set; } = 1;
        /// <summary>
        /// Expression-bodied, so the variable is read on each access rather than cached, and a
        /// value set after start-up applies to the next address built. Action names are appended
        /// with no separator, so the base must end in a slash: a base ending in "/MobileAPI" would
        /// turn UserRegistration into ".../MobileAPIUserRegistration".
        /// </summary>
        static string host => Environment.GetEnvironmentVariable("MOBILE_API_URL") ?? "https://hrms.example/api/MobileAPI/";

        //*******************************************REGISTRATION & LOGIN APIs**************************************//

        public static string UserRegistration
        {
            get
            {
                // Plain concatenation with no encoding and no query string, so any parameters must
                // be appended to the returned address.
                return host + "UserRegistration";
            }
        }

        public static string GetUserOTP
        {
            get
            {
                // Each getter builds a new string per read, so a stored copy keeps whatever base
                // was in effect when it was read.
                return host + "GetUserOTP";
            }
        }

        public static string OTPVerification
        {
            get
            {
                return host + "OTPVerification";
            }
        }

        public static string UserProfile
        {
            get
            {
                return host + "UserProfile";
            }
        }

        public static string DrProfile
        {
            get
            {
                return host + "DrProfile";
            }
        }

        public static string GetProfile
        {
            get
            {
                return host + "GetProfile";
            }
        }

        public static string GetCity
        {
            get
            {
                return host + "GetCity";
            }
        }

        public static string GetState
        {
            get
            {
                return host + "GetState";
            }
        }

        public static string GetSpecialist
        {
            get
            {
                return host + "GetSpecialist";
            }
        }

        public static string GetBloodGroup
        {
            get
            {
                return host + "GetBloodGroup";
            }
        }

        public static string GetDrProfile
        {
            get
            {
                return host + "GetDrProfile";
            }
        }

        public static string GetProfileById
        {
            get
            {
                return host + "GetProfileById";
            }
        }

        //*******************************************MANAGE SCHEDULE APIs**************************************//

        public static string GetDrSettings
        {
            get
            {
                return host + "GetDrSettings";
            }
        }

        public static string BookAppointment
        {
            get
            {
                return host + "BookAppointment";
            }
        }

        public static string GetAppointment
        {
            get
            {
                return host + "GetAppointment";
            }
        }

        public static string SaveDrSettings
        {
            get
            {
                return host + "SaveDrSettings";
            }
        }

        //*******************************************DOCTOR APIs**************************************//

        public static string GetDrSchedule
        {
            get
            {
                return host + "GetDrSchedule";
            }
        }

        public static string GetLogin
        {
            get
            {
                // Same pattern as the others; only the action name differs.
                return host + "GetLogin";
            }
        }

        //*******************************************Attendance  APIs**************************************//

        public static string GetMyDashboard
        {
            get
            {
                return host + "GetMyDashboard";
            }
        }

        public static string GetMyAttendance
        {
            get
            {
                return host + "GetMyAttendance";
            }
        }

        public static string MarkAttendance
        {
            get
            {
                return host + "MarkAttendance";
            }
        }

        #region  Leave  APIs
        //*******************************************Leave  APIs**************************************//
        public static string ApplyLeave
        {
            get
            {
                return host + "ApplyLeave";
            }
        }

        public static string GetLeaveForApproval
        {
            get
            {
                return host + "GetLeaveForApproval";
            }
        }

        public static string LeaveRegularize
        {
            get
            {
                // Like every address here, this reflects the environment variable as it stands at
                // the moment of the read.
                return host + "LeaveRegularize";
            }
        }
        #endregion

    }
}
