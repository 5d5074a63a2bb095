/*
 * Android application object that builds the MAUI app through MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Content.Res;
using Android.Runtime;

namespace LordaNo;

[Application]
public class MainApplication : MauiApplication
{
    /// <summary>
    /// The Android runtime calls this constructor to create the managed wrapper.
    /// </summary>
    public MainApplication(IntPtr handle, JniHandleOwnership ownership)
        : base(handle, ownership)
    {
    }

    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
