/*
 * Returns true only when MAUI Connectivity reports full internet access; local, constrained, none
 * or unknown access all give false.
 */
using Microsoft.Maui.Networking;

namespace LordaNo.Helpers
{
    public class Utility
    {
        public static bool IsInternet()
        {
            var current = Connectivity.NetworkAccess;
            if (current == NetworkAccess.Internet)
            {
                return true;
            }
            return false;
        }
    }
}
