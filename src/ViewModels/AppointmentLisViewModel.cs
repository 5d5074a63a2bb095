/*
 * Loads the appointments booked for one doctor on one day and shift. ApplyQueryAttributes reads
 * the doctor, the day slot and a shift index from the navigation query and formats the day for
 * display. It then awaits GetAppointmentList, which posts doctor, clinic, shift id and booking
 * date and fills AppointmnetList and TotalAppointment from the returned array. The query values
 * are read by indexer and cast directly, so all three keys are expected to be present with
 * matching types.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Models;
using LordaNo.Services;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace LordaNo.ViewModels
{
    public partial class AppointmentLisViewModel : BaseViewModel, IQueryAttributable
    {
        [ObservableProperty]
        private ObservableCollection<ResponseforApointmentList> appointmnetList;
        [ObservableProperty]
        private DrProfileListResponse _doctorSelected;

        /// <summary>
        /// Holds the year, month name and day as strings plus the list of shifts; ShiftId below is
        /// an index into that list, not the shift's own id.
        /// </summary>
        private dayoftheweek TimeSlot;
        private int ShiftId;
        [ObservableProperty]
        private string selectedDate;
        [ObservableProperty]
        private int totalAppointment;
        public AppointmentLisViewModel()
        {

        }

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            DoctorSelected = (DrProfileListResponse)query["SelectedDr"];
            TimeSlot = (dayoftheweek)query["TimeSlots"];
            ShiftId = (int)query["ShiftId"];
            // Set Data
            int year = int.Parse(TimeSlot.year);
            // Only the month is taken from this parse, and the full month name must match the
            // current culture's names.
            var dateTime = DateTime.ParseExact(TimeSlot.month, "MMMM", System.Globalization.CultureInfo.CurrentCulture);
            dateTime = new DateTime(year, dateTime.Month, int.Parse(TimeSlot.date));
            // Display form is short day name, comma, short month, two-digit day, comma, four-digit
            // year.
            SelectedDate = dateTime.ToString("ddd,MMM dd,yyyy");
            await GetAppointmentList();
        }

        public async Task GetAppointmentList()
        {
            try
            {
                this.IsLoading = true;
                await Task.Delay(10);
                // The booking date is rebuilt from the same strings as above but formatted
                // MM/dd/yyyy for the API, and an out-of-range shift index throws here and is
                // caught below.
                var Request_forBookNow = new RequestforBookNow
                {

                    drId = DoctorSelected.userId,
                    clinicId = APICommon.clinicId,
                    shiftId = TimeSlot.time.ElementAt(ShiftId).shiftId,
                    bookingDate = new DateTime(int.Parse(TimeSlot.year), DateTime.ParseExact(TimeSlot.month, "MMMM", System.Globalization.CultureInfo.CurrentCulture).Month, int.Parse(TimeSlot.date)).ToString("MM/dd/yyyy"),

                };
                var respn = await ApiCall.PostMethod(APICommon.GetAppointment, Request_forBookNow);
                if (!string.IsNullOrEmpty(respn))
                {
                    List<ResponseforApointmentList> appointments = JsonConvert.DeserializeObject<List<ResponseforApointmentList>>(respn);
                    // Set before the empty check, so an empty reply shows a count of 0.
                    TotalAppointment = appointments.Count;
                    // An empty reply sets the list to null rather than to an empty collection.
                    if (appointments.Count >= 1)
                        AppointmnetList = new ObservableCollection<ResponseforApointmentList>(appointments);
                    else
                        AppointmnetList = null;

                }
                else
                    await Application.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
            }
            catch (Exception ex)
            {
                // Catches parse failures of the slot strings, a bad shift index and
                // deserialization errors alike.
                await Application.Current.MainPage.DisplayAlert("state Api", "Some went wrong.", "Ok");
            }
            this.IsLoading = false;

        }
    }
}
