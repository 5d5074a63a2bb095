/*
 * Moves keyboard focus through four one-character code entries, advancing as each fills and
 * stepping back from the last when it is cleared.
 */
using LordaNo.ViewModels;

namespace LordaNo.Pages;

public partial class OTPView : ContentPage
{
    public OTPView()
    {
        InitializeComponent();
        // Each page builds its own OTPViewModel, so bound state starts fresh.
        BindingContext = new OTPViewModel();
    }

   

    private void Otp1_TextChanged(object sender, TextChangedEventArgs e)
    {
        var entry = sender as Entry;
        // Only exactly one character advances; a multi-character paste leaves focus here.
        if (entry?.Text.Length ==1)
        {
            entry?.Unfocus();
            // A missing or non-Entry Otp2 gives null, leaving no entry focused.
            entry = FindByName("Otp2") as Entry;
            entry?.Focus();
        }

    }
    private void Otp2_TextChanged(object sender, TextChangedEventArgs e)
    {
        var entry = sender as Entry;
        if (entry?.Text.Length == 1)
        {
            entry?.Unfocus();
            entry = FindByName("Otp3") as Entry;
            entry?.Focus();
        }

    }
    private void Otp3_TextChanged(object sender, TextChangedEventArgs e)
    {
        var entry = sender as Entry;
        if (entry?.Text.Length == 1)
        {
            entry?.Unfocus();
            entry = FindByName("Otp4") as Entry;
            entry?.Focus();
        }

    }
    private void Otp4_TextChanged(object sender, TextChangedEventArgs e)
    {
        var entry = sender as Entry;
        // Emptying the last box, as with backspace, returns focus to Otp3.
        if (entry?.Text.Length == 0)
        {
            entry = FindByName("Otp3") as Entry;
            entry?.Focus();
        }

    }



   
  
}
