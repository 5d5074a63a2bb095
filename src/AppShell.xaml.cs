/*
 * Shell that maps route names to page types so that view models can navigate by string, for
 * example GoToAsync("SignInView") or GoToAsync("DashBoardView"). The constructor registers every
 * route, so each name is known before any navigation runs.
 */
using LordaNo.Pages;
using LordaNo.ViewModels;

namespace LordaNo
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();         
            // Route names must match the strings passed to Shell.Current.GoToAsync exactly, so
            // renaming a route here without updating its callers breaks navigation to that page.
            Routing.RegisterRoute("SignInView", typeof(SignInView));
            Routing.RegisterRoute("SignUpView", typeof(SignUpView));
            Routing.RegisterRoute("OTPView", typeof(OTPView));
            Routing.RegisterRoute("DashBoardView", typeof(DashBoardView));
            Routing.RegisterRoute("DrDashboard", typeof(DrDashboard));
            Routing.RegisterRoute("ProfileView", typeof(ProfileView));
            Routing.RegisterRoute("PatientListView", typeof(PatientListView));
            Routing.RegisterRoute("ScheduleView", typeof(ScheduleView));
            Routing.RegisterRoute("MyFamilyMembers", typeof(MyFamilyMembers));
            Routing.RegisterRoute("SettingView", typeof(SettingView));
            
            Routing.RegisterRoute("MyAppointmentsView", typeof(MyAppointmentsView));
            Routing.RegisterRoute("MyDoctorsView", typeof(MyDoctorsView));
            
            Routing.RegisterRoute("SettingView", typeof(SettingView));
            Routing.RegisterRoute("ChangePasswordView", typeof(ChangePasswordView));
            Routing.RegisterRoute("MyScheduleView", typeof(MyScheduleView));

            
            // SignInView and DashBoardView are registered again here with the same names and page
            // types as above.
            Routing.RegisterRoute("SignInView", typeof(SignInView));
            Routing.RegisterRoute("DashBoardView", typeof(DashBoardView));
            Routing.RegisterRoute("AppointmentList", typeof(AppointmentList));
            Routing.RegisterRoute("LeaveStatus", typeof(LeaveStatus));
            Routing.RegisterRoute("ApplyLeave", typeof(ApplyLeave));
            Routing.RegisterRoute("ApproveLeave", typeof(ApproveLeave));
            
        }
    }
}
