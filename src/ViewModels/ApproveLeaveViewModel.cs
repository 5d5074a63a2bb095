/*
 * Lists leave requests waiting for the logged-in employee's approval and lets that employee
 * approve or reject each one. The constructor starts PendingLeaveLst without awaiting it; that
 * method posts the employee and unit ids, accepts the reply either wrapped in a data object or as
 * a bare array, and replaces the bound collection in every branch. The Approved and Rejected
 * commands both call LeaveAction with "A" or "R", which posts the decision with the shared
 * Remarkdata. On a 200 status LeaveAction clears the remarks and reloads the pending list.
 * Rejection requires a remark; approval does not.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LordaNo.Models;
using LordaNo.Services;
using Newtonsoft.Json;
using LordaNo.Helpers;

namespace LordaNo.ViewModels
{
    public partial class ApproveLeaveViewModel : BaseViewModel
    {
        [ObservableProperty]
        private ObservableCollection<ResponseApproveLeaveList> approveLeaveList;

        [ObservableProperty]
        private string remarkdata;
        public ApproveLeaveViewModel()
        {
            // Initialize with empty remarks
            Remarkdata = "";
            
            // Initialize the collection before async call
            ApproveLeaveList = new ObservableCollection<ResponseApproveLeaveList>();
            
            // The discarded task runs on its own; PendingLeaveLst catches its own exceptions, and
            // the page first shows the empty collection created above until the reply arrives.
            _ = PendingLeaveLst();
        }

        /// <summary>
        /// Approve leave - Action Type: "A" for Approve
        /// </summary>
        [RelayCommand]
        private async Task Approved(ResponseApproveLeaveList SelectedLeave)
        {
            // LeaveAction returns void and is not awaited, so this command's task finishes at once
            // while the request continues and reports progress through IsLoading.
            LeaveAction(SelectedLeave,"A");
        }

        /// <summary>
        /// Reject leave - Action Type: "R" for Reject
        /// </summary>
        [RelayCommand]
        private async Task Rejected(ResponseApproveLeaveList SelectedLeave)
        {
            // Only null or empty text blocks a rejection; a remark of spaces passes.
            if(string.IsNullOrEmpty(Remarkdata))
            {
                Helper.ShowToast("Reason For Rejection Required");
            }
            else
            {
                LeaveAction(SelectedLeave,"R");
            }
            
        }
        #region Private Method

        /// <summary>
        /// Fetch pending leave requests
        /// </summary>
        private async Task PendingLeaveLst()
        {
            try
            {
                this.IsLoading = true;
                
                // Ensure collection is initialized before updating
                if (ApproveLeaveList == null)
                {
                    // Rebuilds the collection if it has been set to null since construction.
                    ApproveLeaveList = new ObservableCollection<ResponseApproveLeaveList>();
                }

                var login = Helpers.Helper.GetLoginResponse();
                // Both ids are nullable and read with .Value below, so a missing one stops the
                // load here.
                if (login == null || login.employeeId == null || login.unitId == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "User information not available. Please login again.", "Ok");
                    this.IsLoading = false;
                    // The finally block would also clear IsLoading on this return.
                    return;
                }

                // isAdmin is always sent as 0 from this screen.
                var requestApproveLeaveList = new RequestApproveLeaveList
                {
                    employeeId = login.employeeId.Value,
                    unitId = login.unitId.Value,
                    isAdmin = 0
                };

                var respn = await ApiCall.PostMethod(APICommon.GetLeaveForApproval, requestApproveLeaveList);
                
                if (!string.IsNullOrEmpty(respn))
                {
                    try
                    {
                        // Every error raised through this handler is marked handled, so bad or
                        // mismatched values are skipped instead of thrown; absent and null members
                        // are ignored too.
                        var settings = new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                            MissingMemberHandling = MissingMemberHandling.Ignore,
                            DateFormatHandling = DateFormatHandling.IsoDateFormat,
                            DateParseHandling = DateParseHandling.DateTime,
                            Error = (sender, args) =>
                            {
                                args.ErrorContext.Handled = true;
                            }
                        };

                        var apiResponse = JsonConvert.DeserializeObject<ApproveLeaveApiResponse>(respn, settings);
                        // If the wrapped form yields no data, the same text is parsed again as a
                        // bare array.
                        List<ResponseApproveLeaveList> appLst = null;
                        
                        // Check if response is wrapped in { data: [...] } format
                        if (apiResponse != null && apiResponse.data != null)
                        {
                            appLst = apiResponse.data;
                        }
                        else
                        {
                            // Try direct array format
                            appLst = JsonConvert.DeserializeObject<List<ResponseApproveLeaveList>>(respn, settings);
                        }

                        // A null result and an empty one are treated alike: an empty collection
                        // plus a toast.
                        if (appLst != null && appLst.Count > 0)
                        {
                            // The whole collection is replaced rather than edited, so the bound
                            // property raises its change notice.
                            ApproveLeaveList = new ObservableCollection<ResponseApproveLeaveList>(appLst);
                        }
                        else
                        {
                            ApproveLeaveList = new ObservableCollection<ResponseApproveLeaveList>();
                            Helpers.Helper.ShowToast("No pending leave requests");
                        }
                    }
                    catch (JsonException jsonEx)
                    {
                        // Ensure collection is initialized before setting
                        ApproveLeaveList = new ObservableCollection<ResponseApproveLeaveList>();
                        // Any failure leaves an empty collection rather than null, so the bound
                        // list stays valid.
                        await Application.Current.MainPage.DisplayAlert("Error", "Failed to parse leave data. Please try again.", "Ok");
                    }
                }
                else
                {
                    ApproveLeaveList = new ObservableCollection<ResponseApproveLeaveList>();
                    await Application.Current.MainPage.DisplayAlert("Error", "No response from server. Please try again.", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Ensure collection is initialized before setting
                ApproveLeaveList = new ObservableCollection<ResponseApproveLeaveList>();
                await Application.Current.MainPage.DisplayAlert("Error", "An error occurred while loading leave requests: " + ex.Message, "Ok");
            }
            finally
            {
                // Runs after every path, including the early return above.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Shared by approval and rejection; all its exceptions are caught here because an async
        /// void method has no task through which a caller could observe them.
        /// </summary>
        private async void LeaveAction(ResponseApproveLeaveList SelectedLeave, string ActionType)
        {
            try
            {
                this.IsLoading = true;
                
                var login = Helpers.Helper.GetLoginResponse();
                if (login == null || login.employeeId == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "User information not available. Please login again.", "Ok");
                    this.IsLoading = false;
                    return;
                }

                // The leave's id is the only field sent as LeaveIds, so a leave without it is
                // refused before posting.
                if (SelectedLeave == null || SelectedLeave.leaveDetailsId == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Invalid leave selection.", "Ok");
                    this.IsLoading = false;
                    return;
                }

                // EmployeeId is the requester taken from the leave, while ApprovedBy is the
                // logged-in employee, for rejections as well as approvals.
                var leaveReq = new LeaveAction()
                {
                    ActionType = ActionType,
                    LeaveIds = SelectedLeave.leaveDetailsId.ToString(),
                    ActionRemarks = Remarkdata ?? "",
                    EmployeeId = SelectedLeave.employeeId,
                    ApprovedBy = login.employeeId.Value.ToString()
                };

                var respn = await ApiCall.PostMethod(APICommon.LeaveRegularize, leaveReq);
                if (!string.IsNullOrEmpty(respn))
                {
                    try
                    {
                        var settings = new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        };

                        var responsedta = JsonConvert.DeserializeObject<MarkAttendanceResponse>(respn, settings);
                        // Only status 200 counts as success; a null reply falls to the else branch
                        // and shows "Failed".
                        if (responsedta != null && responsedta.statusCode == 200)
                        {
                            // Any action code other than "A" is reported as Rejected.
                            var actionText = ActionType == "A" ? "Approved" : "Rejected";
                            Helpers.Helper.ShowToast($"Leave {actionText} successfully");
                            // Clear remarks after successful action
                            Remarkdata = "";
                            // The remarks are cleared before the reload so the next action starts
                            // empty; the awaited reload clears IsLoading in its own finally before
                            // this method's finally runs.
                            await PendingLeaveLst();
                        }
                        else
                        {
                            Helpers.Helper.ShowToast("Leave Action: " + (responsedta?.displayMessage ?? "Failed"));
                        }
                    }
                    catch (JsonException jsonEx)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", "Invalid response from server.", "Ok");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "No response from server. Please try again.", "Ok");
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", "An error occurred: " + ex.Message, "Ok");
            }
            finally
            {
                IsLoading = false;
            }
        }
        #endregion

    }
}
