/*
 * Runs the app end to end through TestApp's text screen against the seeded test server. The tests
 * cover which page a start lands on, the order of the sign-in checks, the sign-up and
 * forget-password messages, logout and account deletion, and the sign-up OTP flow. Each test
 * starts its own TestApp and disposes it with await using, so it gets a fresh server and data
 * folder. Steps wait on pages, alerts and toasts through TestApp's polling helpers, not fixed
 * delays.
 */
using LordaNo;
using LordaNo.Pages;
using Microsoft.Maui.Storage;
using Mopups.Services;
using Xunit;

namespace MobileApp.Tests;

public class StartAndSignInTests
{
    [Fact]
    public async Task StartLandsOnSignInWithoutSavedLoginAndOnDashboardWithOne()
    {
        // Without a saved login the first page must be sign-in; with one written before the host
        // starts, it must be the dashboard.
        await using (var app = await TestApp.Start())
            await app.Page<SignInView>();

        await using (var app = await TestApp.Start(savedLogin: "ravi"))
        {
            await app.Page<DashBoardView>();
            // Waits until the seeded employee's full name appears on the rendered dashboard.
            await app.Until(() => app.Render().Contains("Ravi Kumar"), "the employee's name");
        }
    }

    [Fact]
    public async Task SignInChecksTheFormAndTheServerAndSavesTheLogin()
    {
        await using var app = await TestApp.Start();
        await app.Page<SignInView>();

        // With both fields empty the user-name message comes first, so the user name is checked
        // before the password.
        await app.Tap("[Sign In]");
        Assert.Equal("Please enter User Name.", (await app.Alert("Validate")).Message);
        await app.Type("User Name", "ravi");
        await app.Tap("[Sign In]");
        Assert.Equal("Please enter password.", (await app.Alert("Validate")).Message);

        await app.Type("Enter Your Password", "wrong");
        await app.Tap("[Sign In]");
        // A filled form with a wrong password gets the Login Failed alert with the server's
        // message.
        Assert.Equal("Invalid user name or password.", (await app.Alert("Login Failed")).Message);

        await app.Type("Enter Your Password", "ravi@123");
        await app.Tap("[Sign In]");
        await app.Page<DashBoardView>();
        // After a successful sign-in, the UserDetail preference holds the login reply, which
        // includes the employee's name.
        Assert.Contains("Ravi Kumar", Preferences.Default.Get("UserDetail", ""));
    }

    [Fact]
    public async Task SignUpAndForgetPasswordSendTheUserToTheAdmin()
    {
        await using var app = await TestApp.Start();
        await app.Page<SignInView>();

        await app.Tap("[Sign Up]");
        // Sign Up on this page only shows a toast, which is read from the console output TestApp
        // captures.
        await app.Toast("Please contact to The admin for sign up");

        await app.Type("User Name", "ravi");
        await app.Type("Enter Your Password", "ravi@123");
        // Forget Password answers with an alert pointing to the admin even when both fields are
        // filled.
        await app.Tap("Forget Password?");
        Assert.Equal("Please contact to The admin for update Mobile No", (await app.Alert("Update Mobile")).Message);
    }

    [Fact]
    public async Task LogOutAndDeleteAccountEndOnSignInWithTheLoginGone()
    {
        await using (var app = await TestApp.Start(savedLogin: "ravi"))
        {
            await app.Page<DashBoardView>();
            // The dashboard menu opens from the three-dots image, and its entries are tapped by
            // their tap-area labels.
            await app.Tap("(image File: three_dots)");
            await app.Tap("(tap area) Logout");
            await app.Page<SignInView>();
            // Get returns the empty default, so UserDetail must be removed or empty after logout.
            Assert.Equal("", Preferences.Default.Get("UserDetail", ""));
        }

        await using (var app = await TestApp.Start(savedLogin: "ravi"))
        {
            await app.Page<DashBoardView>();
            await app.Tap("(image File: three_dots)");
            await app.Tap("(tap area) Delete Account");
            // Delete Account first asks in a popup whose heading is kept on the shared App.POPUP.
            await app.Page<PopUpPage>();
            Assert.Equal("Account Delete", App.POPUP.PopupHeading);
            await app.Tap("[OK]");
            await app.Page<SignInView>();
            Assert.Equal("", Preferences.Default.Get("UserDetail", ""));
            // After OK the popup must also be gone from the Mopups stack, not just hidden behind
            // the sign-in page.
            Assert.Empty(MopupService.Instance.PopupStack);
        }
    }

    [Fact]
    public async Task SignUpValidatesThenTheTextedOtpReachesTheProfile()
    {
        await using var app = await TestApp.Start();
        await app.Page<SignInView>();
        app.GoTo("SignUpView");
        await app.Page<SignUpView>();

        await app.Tap("[Sign Up]");
        Assert.Equal("Please enter Name", (await app.Alert("Validate")).Message);
        await app.Type("Full Name*", "Kavya Rao");
        // A five-digit number together with a malformed email shows that the email is checked
        // before the mobile number.
        await app.Type("Mobile Number*", "91234");
        await app.Type("Email Id (Optional)", "kavya@mail");
        await app.Tap("[Sign Up]");
        Assert.Equal("Please enter valid email id.", (await app.Alert("Validate")).Message);
        await app.Type("Email Id (Optional)", "kavya@mail.com");
        await app.Tap("[Sign Up]");
        Assert.Equal("Please enter Valid Mobile Number.", (await app.Alert("Validate")).Message);

        // Ten digits pass the check, and the OTP the server issues is read straight from its Store
        // by phone number.
        await app.Type("Mobile Number*", "9123456789");
        await app.Tap("[Sign Up]");
        await app.Page<OTPView>();
        var otp = app.Store.Otps["9123456789"].ToString();
        // For a four-digit code this gives the next number, with 9999 wrapping to 1000, so it
        // always differs and keeps four digits: 4321 gives 3322 % 9000 + 1000 = 4322.
        var wrong = ((int.Parse(otp) - 999) % 9000 + 1000).ToString();
        for (var i = 0; i < 4; i++)
            await app.Type("Entry ():", wrong[i].ToString(), skip: i);
        await app.Tap("[Submit]");
        Assert.Equal("Invalid OTP. Please try again.", (await app.Alert("OTP")).Message);
        for (var i = 0; i < 4; i++)
            await app.Type("Entry ():", otp[i].ToString(), skip: i);
        await app.Tap("[Submit]");
        await app.Page<ProfileView>();
    }

    [Fact]
    public async Task SignUpWithARegisteredNumberGoesBackToSignIn()
    {
        await using var app = await TestApp.Start();
        await app.Page<SignInView>();
        app.GoTo("SignUpView");
        await app.Page<SignUpView>();
        await app.Type("Full Name*", "Amit Sharma");
        await app.Type("Mobile Number*", "9876543210");
        await app.Tap("[Sign Up]");
        await app.Alert("Registration");
        // A registered number leads back to sign-in by pushing a new sign-in page, so the
        // navigation stack grows past two entries.
        await app.Until(() => app.Host.Shell.CurrentPage is SignInView && app.Host.Shell.Navigation.NavigationStack.Count > 2, "sign-in page pushed again");
    }
}
