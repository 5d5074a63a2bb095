// Part of the stand-in for the Android host: what the app reads from the phone. Preferences are kept in a
// JSON file in the folder that the setting MOBILEAPP_DATA_DIR names; connectivity and device info are
// this machine's; named font sizes are the platform's. The location is the one that the setting
// MOBILEAPP_LOCATION gives as `latitude,longitude` (unset: none). The phone's user grants every permission
// that the app asks for: Lib.Harmony patches the platform's permission check to answer Granted.
using System.Globalization;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.Json;
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Host;

public sealed class FilePreferences : IPreferences
{
    readonly string file;
    readonly Dictionary<string, JsonElement> values;

    public FilePreferences(string folder)
    {
        Directory.CreateDirectory(folder);
        file = Path.Combine(folder, "preferences.json");
        values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new();
    }

    static string Key(string key, string sharedName) => string.IsNullOrEmpty(sharedName) ? key : $"{sharedName}/{key}";

    void Save() => File.WriteAllText(file, JsonSerializer.Serialize(values));

    public bool ContainsKey(string key, string sharedName = null)
    {
        lock (values) return values.ContainsKey(Key(key, sharedName));
    }

    public void Remove(string key, string sharedName = null)
    {
        lock (values) { values.Remove(Key(key, sharedName)); Save(); }
    }

    public void Clear(string sharedName = null)
    {
        lock (values)
        {
            foreach (var key in values.Keys.Where(k => string.IsNullOrEmpty(sharedName) ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList())
                values.Remove(key);
            Save();
        }
    }

    public void Set<T>(string key, T value, string sharedName = null)
    {
        // Stores any value that JSON can serialize, whereas MAUI's Preferences accepts only a
        // fixed set of simple types and throws on others.
        lock (values) { values[Key(key, sharedName)] = JsonSerializer.SerializeToElement(value); Save(); }
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        lock (values) return values.TryGetValue(Key(key, sharedName), out var value) ? value.Deserialize<T>() : defaultValue;
    }
}

public sealed class MachineConnectivity : IConnectivity
{
    public IEnumerable<ConnectionProfile> ConnectionProfiles =>
        NetworkInterface.GetIsNetworkAvailable() ? new[] { ConnectionProfile.Ethernet } : Array.Empty<ConnectionProfile>();

    public NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;

    /// <summary>
    /// Never raised, whereas the platform raises it when the network changes.
    /// </summary>
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
}

public sealed class MachineDeviceInfo : IDeviceInfo
{
    public string Model => "net10.0 host";
    public string Manufacturer => Environment.OSVersion.Platform.ToString();
    public string Name => Environment.MachineName;
    public string VersionString => Environment.OSVersion.VersionString;
    public Version Version => Environment.OSVersion.Version;
    public DevicePlatform Platform => DevicePlatform.Create(Environment.OSVersion.Platform.ToString());
    /// <summary>
    /// Fixed at Desktop; on a phone the platform reports Phone or Tablet.
    /// </summary>
    public DeviceIdiom Idiom => DeviceIdiom.Desktop;
    public DeviceType DeviceType => DeviceType.Physical;
}

public sealed class SettingLocation : IGeolocation
{
    static Location Read()
    {
        var setting = Environment.GetEnvironmentVariable("MOBILEAPP_LOCATION");
        if (string.IsNullOrWhiteSpace(setting))
            return null;
        var parts = setting.Split(',');
        return new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Read());
    /// <summary>
    /// Ignores the request's settings and the cancellation token, and returns the setting's
    /// position, or null when it is unset.
    /// </summary>
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Read());
    public bool IsListeningForeground => false;
    /// <summary>
    /// Always true, as if location services were switched on, whatever the machine's state.
    /// </summary>
    public bool IsEnabled => true;
    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
    /// <summary>
    /// Throws here; the platform would start listening and raise LocationChanged.
    /// </summary>
    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => throw new NotSupportedException();
    public void StopListeningForeground() => throw new NotSupportedException();
}

static class GrantedPermissions
{
    static readonly object gate = new();
    static bool patched;

    static bool Granted(ref Task<PermissionStatus> __result)
    {
        __result = Task.FromResult(PermissionStatus.Granted);
        return false;
    }

    public static void Patch()
    {
        lock (gate)
        {
            if (patched)
                return;
            new Harmony("Host.GrantedPermissions").Patch(
                AccessTools.Method(typeof(Permissions.BasePlatformPermission), nameof(Permissions.BasePlatformPermission.CheckStatusAsync)),
                prefix: new HarmonyMethod(typeof(GrantedPermissions), nameof(Granted)));
            patched = true;
        }
    }
}

public sealed class NamedFontSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small or NamedSize.Caption => 12,
        NamedSize.Medium => 16,
        NamedSize.Large => 20,
        NamedSize.Subtitle => 18,
        NamedSize.Title => 22,
        NamedSize.Header => 24,
        _ => 14,
    };
}

public static class DeviceServices
{
    public static void Install(string dataFolder)
    {
        const BindingFlags internalStatic = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(Preferences).GetMethod("SetDefault", internalStatic).Invoke(null, new object[] { new FilePreferences(dataFolder) });
        typeof(Connectivity).GetMethod("SetCurrent", internalStatic).Invoke(null, new object[] { new MachineConnectivity() });
        typeof(DeviceInfo).GetMethod("SetCurrent", internalStatic).Invoke(null, new object[] { new MachineDeviceInfo() });
        typeof(Geolocation).GetMethod("SetDefault", internalStatic).Invoke(null, new object[] { new SettingLocation() });
        GrantedPermissions.Patch();
        DependencyService.RegisterSingleton<IFontNamedSizeService>(new NamedFontSizes());
    }
}
