/*
 * Android launcher activity that hosts the MAUI app and starts with the splash theme.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace LordaNo;

/// <summary>
/// Rotation and the other listed changes are handled in place and do not recreate the activity.
/// </summary>
[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    

}
