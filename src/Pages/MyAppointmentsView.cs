/*
 * A ScheduleView bound to a fresh MyAppointmentsViewModel; it loads no XAML.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public class MyAppointmentsView : ScheduleView
{
    public MyAppointmentsView()
    {
        BindingContext = new MyAppointmentsViewModel();
    }
}
