/*
 * Thin static wrappers over MAUI's default Preferences store; the getter returns defaultVal when
 * the key is absent, and T must be a type Preferences supports.
 */
using System.Collections.Generic;

namespace LordaNo.Helpers
{
    public class Prefs
    {
        public static void SetPrefs<T>(string key, T val)
        {
            Microsoft.Maui.Storage.Preferences.Default.Set(key, val);

        }

        public static T GetPrefs<T>(string key, T defaultVal)
        {
            return Microsoft.Maui.Storage.Preferences.Default.Get(key, defaultVal);
        }

        public static void RemovePrefs(string key)
        {
            Microsoft.Maui.Storage.Preferences.Default.Remove(key);

        }
    }
}
