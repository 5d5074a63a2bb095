/*
 * Collects one leave request and posts it to the leave API. The request holds a leave type
 * received through navigation, a date range, a day count and remarks. ApplyQueryAttributes stores
 * the chosen EmployeeLeaveSummary, and the two date-picker commands keep StartDate no later than
 * EndDate while recomputing NoOfLeave as an inclusive day count. SubmitBtn checks that count
 * against the type's opening balance and builds RequestApplyLeave from the stored login. On a 200
 * status it navigates back, so SelectedLeaveType must already be set when SubmitBtn runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Models;
using LordaNo.Services;
using Newtonsoft.Json;
using LordaNo.Helpers;
using System.Runtime.CompilerServices;

namespace LordaNo.ViewModels
{
    public partial class ApplyLeaveViewModel : BaseViewModel, IQueryAttributable
    {
        [ObservableProperty]
        private EmployeeLeaveSummary selectedLeaveType;

        [ObservableProperty] private DateTime startDate;

        [ObservableProperty] private DateTime endDate;

        [ObservableProperty]
        private int noOfLeave;

        [ObservableProperty]
        private string remarkData;
        public ApplyLeaveViewModel()
        {
            // Both dates start at today, which is why the starting day count below is 1.
            StartDate = EndDate = DateTime.Today;
            NoOfLeave = 1;
            RemarkData = "";
        }

        public void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query.ContainsKey("SelectedLeaveType"))
            {
                // The value is cast directly, so it must be an EmployeeLeaveSummary; if the key is
                // absent, SelectedLeaveType keeps its earlier value.
                SelectedLeaveType = (EmployeeLeaveSummary)query["SelectedLeaveType"];
            }
        }

        [RelayCommand]
        private async Task EndDatePicker(DateTime date)
        {
            EndDate = date;
            if (StartDate <= EndDate)
            {
                // The count includes both ends: if EndDate is two days after StartDate, Days is 2
                // and NoOfLeave is 3.
                NoOfLeave = (EndDate - StartDate).Days + 1;
            }
            else { 
                // An end before the start is replaced by the later of today and StartDate, so the
                // range never goes negative. For example, with StartDate five days ahead, the end
                // becomes StartDate and the count becomes 1.
                EndDate = DateTime.Today < StartDate ? StartDate : DateTime.Today; 
                NoOfLeave = (EndDate - StartDate).Days + 1;
            }

            Console.WriteLine($"AppointmentDate: {date}");
        }

        [RelayCommand]
        private async Task StartDatePicker(DateTime date)
        {
            StartDate = date;
            if (StartDate <= EndDate)
            {
                NoOfLeave = (EndDate - StartDate).Days + 1;
            }
            else {
                // This mirrors the end-date case: a start after the end becomes the earlier of
                // today and EndDate. With EndDate two days ahead, the start becomes today and the
                // count becomes 3.
                StartDate = DateTime.Today > EndDate ? EndDate : DateTime.Today;
                NoOfLeave = (EndDate - StartDate).Days + 1;
            }
            Console.WriteLine($"AppointmentDate: {date}");
        }

        [RelayCommand]
        private async void SubmitBtn()
        {
            var openingBalance = SelectedLeaveType.openingBalance;
            // A request equal to the balance is allowed; only a larger count is refused.
            if (openingBalance < NoOfLeave)
            {
                //Show Pop UP 
                await Helpers.Helper.ShowPopupAsync("Leave Error Low Balance", "No Of Leaves Should be less then or Equal to Leave Balance", "ok");
                // Returns before IsLoading is set, so the loading flag is left untouched on this
                // path.
                return;
            }
            else
            {
                try
                {
                    this.IsLoading = true;
                    var login = LordaNo.Helpers.Helper.GetLoginResponse();
                    var Request_ApplyForLeave = new RequestApplyLeave
                    {
                        employeeId = login.employeeId,
                        leaveType = SelectedLeaveType.leaveType,
                        leaveTypeId = SelectedLeaveType.leaveTypeId,
                        unitId = login.unitId,
                        startDate = StartDate,
                        endDate = EndDate,
                        noOfLeave = NoOfLeave,
                        remarks = RemarkData,
                    };

                    var respn = await ApiCall.PostMethod(APICommon.ApplyLeave, Request_ApplyForLeave);
                    if (!string.IsNullOrEmpty(respn))
                    {
                        // The reply is read as a MarkAttendanceResponse, and only its statusCode
                        // and displayMessage are used.
                        var responsedta = JsonConvert.DeserializeObject<MarkAttendanceResponse>(respn);
                        if (responsedta.statusCode == 200)
                        {
                            Helper.ShowToast("Apply Leave " + responsedta.displayMessage);
                            // Handed back to the previous page through the Shell query so it can
                            // tell that a leave was applied.
                            var navigationParameter = new Dictionary<string, object>
                                {
                                    { "Yes","Yes" },
                                    
                                };

                            // Navigate back to the previous page with the data
                            await Shell.Current.GoToAsync("..", true, navigationParameter);
                        }
                        else
                        {
                            Helper.ShowToast("Apply Leave Error" + responsedta.displayMessage);
                        }
                    }
                    else
                        await Application.Current.MainPage.DisplayAlert("Attendance Marked ", "Something Went Wrong", "Ok");
                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("Apply Leave", "Something Went Wrong", "Ok");
                }
            }
            // Reached after success, a non-200 status and a caught exception alike, clearing the
            // loading flag set in the try block.
            this.IsLoading = false;
        }
    }
}
