/*
 * Holds the leave summaries shown on a leave status page. When Shell navigation arrives,
 * ApplyQueryAttributes shows a list handed over by the caller, unless a "Yes" key is also present;
 * in that case, or when no list is passed, it loads the list from the dashboard API for the
 * logged-in employee. A failed load shows a generic alert. Picking a summary navigates to the
 * ApplyLeave route and passes the picked summary along.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Helpers;
using LordaNo.Models;
using LordaNo.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace LordaNo.ViewModels
{
    public partial class LeaveStatusViewModel : BaseViewModel, IQueryAttributable
    {
        public LeaveStatusViewModel()
        {
        }

        /// <summary>
        /// The toolkit generates a public LeaveSummaryList property that raises change
        /// notifications, so assigning a new collection refreshes the bound UI.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<EmployeeLeaveSummary> leaveSummaryList;

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query.ContainsKey("LeaveSummaryList") && !query.ContainsKey("Yes"))
            {
                try
                {
                    // The value must be a List<EmployeeLeaveSummary>; any other type throws here,
                    // and the list keeps its previous value.
                    List<EmployeeLeaveSummary> leavesummarylist = (List<EmployeeLeaveSummary>)query["LeaveSummaryList"];
                    LeaveSummaryList = new ObservableCollection<EmployeeLeaveSummary>(leavesummarylist);
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                // GetDashboard is async void, so this method returns before the fetch finishes.
                GetDashboard();
            }
        }
        private async void GetDashboard()
        {
            try
            {
                var loginResponse = Helper.GetLoginResponse();
                // If employeeId has no value, .Value throws and the catch shows the alert.
                RequestDashboard requestDashboard = new RequestDashboard
                {
                   
                    employeeId = loginResponse.employeeId.Value,
                };

                string response = await ApiCall.PostMethod(APICommon.GetMyDashboard, requestDashboard);

                if (!string.IsNullOrEmpty(response))
                {
                    var data = JsonConvert.DeserializeObject<ResponseDashboard>(response);
                    // A null body or null summary throws here and is caught below with the same
                    // alert as an empty response.
                    LeaveSummaryList = new ObservableCollection<EmployeeLeaveSummary>(data.employeeLeaveSummary);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("dashboardData", "Something Went Wrong", "Ok");
                    return;
                }

            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("dashboardData", "Something Went Wrong", "Ok");
            }
        }
        /// <summary>
        /// The toolkit generates ApplyBtnCommand, whose command parameter is the tapped summary.
        /// </summary>
        [RelayCommand]
        async Task ApplyBtn(EmployeeLeaveSummary SelectedLeaveType)
        {

            var dictionary = new Dictionary<string, object>();
            dictionary.Add("SelectedLeaveType", SelectedLeaveType);

            await Shell.Current.GoToAsync("ApplyLeave", true, dictionary);
        }

    }
}
