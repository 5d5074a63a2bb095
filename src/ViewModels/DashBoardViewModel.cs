using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Helpers;
using LordaNo.Models;
using LordaNo.Services;
using Microsoft.Maui.Devices.Sensors;
using System.Timers;
using Application = Microsoft.Maui.Controls.Application;
using Timer = System.Timers.Timer;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace LordaNo.ViewModels
{
    public partial class DashBoardViewModel : BaseViewModel, IQueryAttributable
    {
        public DashBoardViewModel()
        {

            NotificationCount = 10;
            CheckIn = "Check In";
            PunchList = true;

            // Reset check-in state on a new day
            if (Prefs.GetPrefs<DateTime>("CheckedDate", DateTime.Today.AddDays(-1)) != DateTime.Today)
            {
                Prefs.SetPrefs<DateTime>("CheckedDate", DateTime.Today);
                Prefs.SetPrefs<string>("Checked", "InTime");
                CheckIn = "Check In"; // Update CheckIn text for new day
            }

            Timer timer = new Timer(1000); 
            timer.Elapsed += TimerElapsed;
            timer.AutoReset = true;
            timer.Start();
            CurrentTime = $"{DateTime.Now.ToString("hh:mm tt")} {CheckIn}";
            CurrentDate = DateTime.Today.ToString("M");
        }

        [ObservableProperty]
        LoginResponse userDeatail;

        [ObservableProperty]
        bool approveSection;

        [ObservableProperty]
        ImageSource profilePic;

        [ObservableProperty]
        ResponseDashboard dashboardData;

        [ObservableProperty]
        ResponseAttendance attendance;

        [ObservableProperty]
        bool punchList;

        [ObservableProperty]
        bool sideMenu;

        [ObservableProperty]
        int notificationCount;

        [ObservableProperty]
        string _currentTime;

        [ObservableProperty]
        string _currentDate;

        [ObservableProperty]
        string address;

        Microsoft.Maui.Devices.Sensors.Location location;

        [ObservableProperty]
        string checkIn;
        
        // Office location boundary points (polygon coordinates)
        private readonly List<(double lat, double lon)> officePolygon = new List<(double, double)>
        {
            (28.514790862722673, 77.41900182961396), // Point 1
            (28.514644020823727, 77.41932051158216), // Point 2
            (28.514883065671004, 77.41954786396191), // Point 3
            (28.515040151989894, 77.41918448879086)  // Point 4
        };

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query.ContainsKey("UserDetail"))
            {
                UserDeatail = ((LoginResponse)query["UserDetail"]);
                // Ensure roleType is properly checked (trim any whitespace)
                ApproveSection = !string.IsNullOrEmpty(UserDeatail.roleType) && UserDeatail.roleType.Trim() == "M";
                
                // Load profile image from base64 if available
                try
                {
                    if (!string.IsNullOrEmpty(UserDeatail.profileImage))
                    {
                        ProfilePic = ImageSource.FromStream(() => 
                        {
                            var imageBytes = Convert.FromBase64String(UserDeatail.profileImage);
                            return new MemoryStream(imageBytes);
                        });
                    }
                    else
                    {
                        ProfilePic = null;
                    }
                }
                catch (Exception)
                {
                    ProfilePic = null;
                }
                
                GetDashboard();
                GetMyAttendance();
            }
        }

        [RelayCommand]
        async void Appearing()
        {
            try
            {
                // Ensure UserDeatail is initialized
                if (UserDeatail == null)
                {
                    string existingUserDetail = Prefs.GetPrefs("UserDetail", "");
                    if (!string.IsNullOrEmpty(existingUserDetail))
                    {
                        try
                        {
                            UserDeatail = LordaNo.Helpers.Helper.GetLoginResponse();
                            
                            // Load profile image from base64 if available
                            if (UserDeatail != null && !string.IsNullOrEmpty(UserDeatail.profileImage))
                            {
                                ProfilePic = ImageSource.FromStream(() => 
                                {
                                    var imageBytes = Convert.FromBase64String(UserDeatail.profileImage);
                                    return new MemoryStream(imageBytes);
                                });
                            }
                        }
                        catch (Exception)
                        {
                            // If loading fails, UserDeatail will remain null
                        }
                    }
                }

                if (UserDeatail != null)
                {
                    // Ensure roleType is properly checked (trim any whitespace and handle null)
                    ApproveSection = !string.IsNullOrEmpty(UserDeatail.roleType) && UserDeatail.roleType.Trim() == "M";
                }
                else
                {
                    // Default to false if UserDeatail is not available
                    ApproveSection = false;
                }
                
                // Only call API methods if UserDeatail is available
                if (UserDeatail != null)
                {
                    await GetDashboardAsync();
                    GetMyAttendance();
                }

                // Get current location and address immediately when screen appears
                await GetLocationAndAddressAsync();
            }
            catch (Exception)
            {
                // Silently handle errors
            }
        }

        private void TimerElapsed(object source, ElapsedEventArgs e)
        {
            // Update the current time to show on the UI
            CurrentTime = $"{DateTime.Now.ToString("hh:mm tt")} {CheckIn}";

            CurrentDate = DateTime.Today.ToString("M");
        }

        public async Task<Location> GetCurrentLocationAsync()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(30)
                    });
                }

                if (location != null)
                {
                    Console.WriteLine($"Latitude: {location.Latitude}, Longitude: {location.Longitude}");
                    return location;
                }
            }
            catch (FeatureNotSupportedException)
            {
                // Feature not supported on device
            }
            catch (FeatureNotEnabledException)
            {
                // Feature not enabled on device
            }
            catch (PermissionException)
            {
                // Permission not granted
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Determine if the given latitude and longitude are inside the office polygon using ray casting algorithm
        /// </summary>
        /// <param name="latitude">Latitude to check</param>
        /// <param name="longitude">Longitude to check</param>
        /// <returns>True if location is inside office boundary, false otherwise</returns>
        private bool IsLocationInsideOffice(double latitude, double longitude)
        {
            try
            {
                if (officePolygon == null || officePolygon.Count < 3)
                {
                    // If polygon is empty or invalid, return false (cannot verify location)
                    return false;
                }

                // Ray casting algorithm to check if point is inside polygon
                int intersectCount = 0;
                int polygonCount = officePolygon.Count;

                for (int i = 0; i < polygonCount; i++)
                {
                    int j = (i + 1) % polygonCount;
                    
                    double x1 = officePolygon[i].lat;
                    double y1 = officePolygon[i].lon;
                    double x2 = officePolygon[j].lat;
                    double y2 = officePolygon[j].lon;

                    // Check if ray from point crosses the edge
                    if (x1 != x2 && (x1 > latitude) != (x2 > latitude))
                    {
                        double intersectLon = (y2 - y1) * (latitude - x1) / (x2 - x1) + y1;
                        if (longitude < intersectLon)
                        {
                            intersectCount++;
                        }
                    }
                }

                // If intersect count is odd, point is inside; if even, point is outside
                return (intersectCount % 2 == 1);
            }
            catch (Exception)
            {
                return false; // Default to false if error occurs
            }
        }

        /// <summary>
        /// Get current location and populate the Address property with proper formatted address
        /// </summary>
        public async Task GetLocationAndAddressAsync()
        {
            try
            {
                // Request location permission first
                var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    if (status != PermissionStatus.Granted)
                    {
                        location = null;
                        Address = "Location permission not granted";
                        return;
                    }
                }

                int locationState = 0; // 0 = success, 1 = location services disabled, 2 = permission denied
                try
                {
                    // Try a recent last known location first (faster)
                    var lastKnownLocation = await Geolocation.GetLastKnownLocationAsync();
                    if (lastKnownLocation != null && DateTimeOffset.UtcNow - lastKnownLocation.Timestamp < TimeSpan.FromMinutes(1))
                    {
                        location = lastKnownLocation;
                    }
                    else
                    {
                        // If no recent last known location, get current location
                        var request = new GeolocationRequest
                        {
                            DesiredAccuracy = GeolocationAccuracy.High,
                            Timeout = TimeSpan.FromSeconds(30)
                        };
                        location = await Geolocation.GetLocationAsync(request);
                    }
                }
                catch (FeatureNotEnabledException)
                {
                    locationState = 1; // Location services are disabled
                }
                catch (PermissionException)
                {
                    locationState = 2; // Permission denied
                }
                catch (Exception)
                {
                    location = null;
                    Address = "Unable to get location";
                    return;
                }

                // Handle location services disabled state
                if (locationState == 1)
                {
                    await Helpers.Helper.ShowPopupAsync("Location Services", "Please enable location services to use this feature.", "OK");
                    // Try to open location settings
                    try
                    {
#if ANDROID
                        var intent = new Android.Content.Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
                        if (activity != null)
                        {
                            activity.StartActivity(intent);
                        }
#endif
                    }
                    catch { }
                    
                    location = null;
                    Address = "Location services disabled";
                    return;
                }
                else if (locationState == 2)
                {
                    await Helpers.Helper.ShowPopupAsync("Location Permission", "Please grant location permission to use this feature.", "OK");
                    location = null;
                    Address = "Location permission denied";
                    return;
                }

                if (location != null)
                {
                    try
                    {
                        // Use reverse geocoding to get address from latitude/longitude
                        var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);

                        var placemark = placemarks?.FirstOrDefault();

                        if (placemark != null)
                        {
                            // Format a proper human-readable address with location name, street, postal code
                            var addressParts = new List<string>();
                    
                            // Add location name (FeatureName or Landmark)
                            if (!string.IsNullOrEmpty(placemark.FeatureName))
                                addressParts.Add(placemark.FeatureName);
                    
                            // Add street/area (Thoroughfare)
                            if (!string.IsNullOrEmpty(placemark.Thoroughfare))
                                addressParts.Add(placemark.Thoroughfare);
                    
                            // Add city (Locality or SubLocality)
                            if (!string.IsNullOrEmpty(placemark.SubLocality))
                                addressParts.Add(placemark.SubLocality);
                            
                            if (!string.IsNullOrEmpty(placemark.Locality))
                                addressParts.Add(placemark.Locality);
                    
                            // Add state (AdminArea)
                            if (!string.IsNullOrEmpty(placemark.AdminArea))
                                addressParts.Add(placemark.AdminArea);
                    
                            // Add postal code
                            if (!string.IsNullOrEmpty(placemark.PostalCode))
                                addressParts.Add(placemark.PostalCode);
                    
                            // Join all parts with commas to create a complete, readable address
                            Address = addressParts.Count > 0
                                ? string.Join(", ", addressParts)
                                : "Address not available";

                            return; // Successfully got address
                        }
                        else
                        {
                            // If no placemark found, still show coordinates
                            Address = $"Lat: {location.Latitude}, Long: {location.Longitude}";
                            return;
                        }
                    }
                    catch (Exception geocodeEx)
                    {
                        // Even if geocoding fails, show coordinates as fallback
                        Address = $"Lat: {location.Latitude}, Long: {location.Longitude}";
                        return;
                    }
                }
                else
                {
                    Address = "Location not available";
                    return;
                }
            }
            catch (Exception ex)
            {
                location = null;
                Address = "Error getting location";
            }
        }

        // Internal method that does the actual work
        private async Task GetDashboardAsync()
        {
            try
            {
                if (UserDeatail == null || UserDeatail.employeeId == null)
                    return;

                var request = new RequestDashboard { employeeId = (int)UserDeatail.employeeId };

                string content = await ApiCall.PostMethod(APICommon.GetMyDashboard, request);

                // Check if content is null or empty
                if (!string.IsNullOrEmpty(content))
                {
                    try
                    {
                        var settings = new Newtonsoft.Json.JsonSerializerSettings
                        {
                            NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                            MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                            DateFormatHandling = Newtonsoft.Json.DateFormatHandling.IsoDateFormat,
                            DateParseHandling = Newtonsoft.Json.DateParseHandling.DateTime,
                            Error = (sender, args) =>
                            {
                                args.ErrorContext.Handled = true; // Mark as handled to continue deserialization
                            }
                        };
                        
                        // Try to deserialize as wrapper structure first
                        var responseWrapper = Newtonsoft.Json.JsonConvert.DeserializeObject<DashboardApiResponse>(content, settings);
                        
                        // If wrapper deserialization succeeded and data is not null, use it
                        if (responseWrapper != null && responseWrapper.data != null)
                        {
                            DashboardData = responseWrapper.data;
                        }
                        else
                        {
                            // Otherwise, try to deserialize directly as ResponseDashboard
                            DashboardData = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseDashboard>(content, settings);
                        }

                        if (DashboardData == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Error", "Failed to load dashboard data.", "Ok");
                        }
                    }
                    catch (Newtonsoft.Json.JsonException jsonEx)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", "Failed to parse dashboard data. Please try again.", "Ok");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "No response from server. Please try again.", "Ok");
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", "An error occurred while loading dashboard: " + ex.Message, "Ok");
            }
        }

        private async void GetDashboard()
        {
            await GetDashboardAsync();
        }

        [RelayCommand]
        void Menu()
        {
            SideMenu = ! SideMenu;
        }

        [RelayCommand]
        async void LogOut()
        {
            // Clear user session
            Prefs.RemovePrefs("UserDetail");
            
            // Navigate to login page
            await Shell.Current.GoToAsync("SignInView", true);
        }

        [RelayCommand]
        void Setting()
        {
            Helper.ShowToast("No Setting Right Now ");
        }

        [RelayCommand]
        async void Delete_Account()
        {
            // Clear user session
            Prefs.RemovePrefs("UserDetail");

            // Show confirmation message
            await Helper.ShowPopupAsync("Account Delete", "Accout Deletion Process is Initiated, It will take around 15 Day.", "OK");

            
            
            // Navigate to login page
            await Shell.Current.GoToAsync("SignInView", true);
        }

        [RelayCommand]
        async void CheckInCheckOut()
        {
            try
            {
                IsLoading = true;
                // Get location and address first
                await GetLocationAndAddressAsync();

                // Check if location is available
                if (location == null)
                {
                    await Application.Current.MainPage.DisplayAlert(
                        "Location Error", 
                        "Unable to get your location. Please ensure location services are enabled and try again.", 
                        "Ok");
                    IsLoading = false;
                    return;
                }

                // Check if user is within office polygon boundary
                if (!IsLocationInsideOffice(location.Latitude, location.Longitude))
                {
                    await Application.Current.MainPage.DisplayAlert(
                        "Location Out of Range", 
                        "You cannot mark attendance because you are not in the office premises. Please ensure you are within the office location and try again.", 
                        "Ok");
                    IsLoading = false;
                    return;
                }

                // Get attendance type from Prefs (default to "InTime" if not set)
                string attendanceType = Prefs.GetPrefs<string>("Checked", "");
                if (string.IsNullOrEmpty(attendanceType))
                    attendanceType = "InTime";

                // Use employeeId from loaded user details
                var request = new MarkAttendance
                {
                    employeeId = UserDeatail.employeeId,
                    attendanceType = attendanceType,
                    gpsLocation = Address ?? "Location not available",
                    longitude = location.Longitude.ToString(),
                    latitude = location.Latitude.ToString()
                };

                string content = await ApiCall.PostMethod(APICommon.MarkAttendance, request);

                if (!string.IsNullOrEmpty(content))
                {
                    try
                    {
                        var attendanceResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<MarkAttendanceResponse>(content);

                        if (attendanceResponse != null && attendanceResponse.statusCode == 200)
                        {
                            // Success
                            Helper.ShowToast($"Attendance Marked: {attendanceResponse.displayMessage ?? "Success"}");
                            
                            // Update button text based on attendance type
                            if (attendanceType == "InTime")
                            {
                                Prefs.SetPrefs("Checked", "OutTime");
                                CheckIn = "Check Out";
                            }
                            else
                            {
                                Prefs.SetPrefs("Checked", "InTime");
                                CheckIn = "Check In";
                                // Record the date of the check-out (for daily reset)
                                Prefs.SetPrefs("CheckedDate", DateTime.Today);
                            }
                            
                            // Refresh attendance
                            GetMyAttendance();
                        }
                        else
                        {
                            // Failure
                            Helper.ShowToast($"Attendance Error: {attendanceResponse?.displayMessage ?? "Failed to mark attendance"}");
                        }
                    }
                    catch (Newtonsoft.Json.JsonException jsonEx)
                    {
                        await Application.Current.MainPage.DisplayAlert(
                            "Error", 
                            "Invalid response from server. Please try again.", 
                            "Ok");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(
                        "Error", 
                        "No response from server. Please check your internet connection and try again.", 
                        "Ok");
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert(
                    "Error", 
                    "An error occurred while marking attendance: " + ex.Message, 
                    "Ok");
            }
            finally
            {
                IsLoading = false;
            }
        }

        [RelayCommand]
        async void ClockedHourSwitch()
        {
            PunchList = !PunchList;
        }

        [RelayCommand]
        async void ApplyLeaveBtn()
        {
            try
            {
                if (DashboardData == null || DashboardData.employeeLeaveSummary == null || DashboardData.employeeLeaveSummary.Count == 0)
                {
                    IsLoading = true;
                    // Dashboard is not loaded, try to reload it first
                    try
                    {
                        await GetDashboardAsync();
                    }
                    finally
                    {
                        IsLoading = false;
                    }
                    
                    // Check again after reload attempt
                    if (DashboardData == null || DashboardData.employeeLeaveSummary == null || DashboardData.employeeLeaveSummary.Count == 0)
                    {
                        await Application.Current.MainPage.DisplayAlert(
                            "Error", 
                            "Unable to load leave data. Please try again.", 
                            "Ok");
                        return;
                    }
                }

                var leaveSummaryList = DashboardData.employeeLeaveSummary;

                Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                keyValuePairs.Add("LeaveSummaryList", leaveSummaryList);

                await Shell.Current.GoToAsync("LeaveStatus", true, keyValuePairs);
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert(
                    "Error", 
                    "An error occurred while opening leave status: " + ex.Message, 
                    "Ok");
            }
        }

        [RelayCommand]
        async void ApproveLeaveBtn()
        {
            await Shell.Current.GoToAsync("ApproveLeave", true);
        }

        private async void GetMyAttendance()
        {
            try
            {
                var request = new RequestDashboard { employeeId = UserDeatail.employeeId.Value };

                string content = await ApiCall.PostMethod(APICommon.GetMyAttendance, request);

                if (!string.IsNullOrEmpty(content))
                {
                    try
                    {
                        var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings
                        {
                            NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                            DateFormatHandling = Newtonsoft.Json.DateFormatHandling.IsoDateFormat
                        };

                        Attendance = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseAttendance>(content, jsonSettings);
                        if (Attendance != null)
                        {
                            // Ensure sInTime and sOutTime have default values if they're null
                            if (string.IsNullOrEmpty(Attendance.sOutTime))
                            {
                                Attendance.sOutTime = "Not Yet";
                            }
                            if (string.IsNullOrEmpty(Attendance.sInTime))
                            {
                                Attendance.sInTime = "Not Yet";
                            }

                            // Check attendance status based on sOutTime and sInTime values
                            // If sOutTime is "Not Yet" and sInTime is "Not Yet" (or empty), user hasn't checked in yet
                            if (Attendance.sOutTime == "Not Yet" && (string.IsNullOrEmpty(Attendance.sInTime) || Attendance.sInTime == "Not Yet"))
                            {
                                Prefs.SetPrefs("Checked", "InTime");
                                CheckIn = "Check In";
                            }
                            // If sOutTime is "Not Yet" but sInTime has a value (not empty and not "Not Yet"), user has checked in but not checked out
                            else if (Attendance.sOutTime == "Not Yet" && !string.IsNullOrEmpty(Attendance.sInTime) && Attendance.sInTime != "Not Yet")
                            {
                                Prefs.SetPrefs("Checked", "OutTime");
                                CheckIn = "Check Out";
                            }
                            else
                            {
                                // Reset to InTime for next day or if sOutTime has a value
                                Prefs.SetPrefs("Checked", "InTime");
                                CheckIn = "Check In";
                            }
                        }
                    }
                    catch (Newtonsoft.Json.JsonException jsonEx)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", "Failed to parse attendance data.", "Ok");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "No response from server. Please try again later.", "Ok");
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", "An error occurred while loading attendance: " + ex.Message, "Ok");
            }
        }

        [RelayCommand]
        public async Task ProfileIconAsync()
        {
        }

        [RelayCommand]
        public void Notification()
        {
        }
    }
}
