/*
 * Lets a user set a new password for a known user id, then sends them on to the login or sign-up
 * page. The constructor stores the user id and the origin page and hides the activity indicator.
 * The click handler checks both fields and the connection, then calls the server on a new thread.
 * The reply is handled back on the main thread, which either navigates or shows an alert chosen by
 * the returned error code.
 */
using System;
using System.Threading;
using CrashlyticsKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordReset : ContentPage
    {
        /// <summary>
        /// User id sent to the server with the new password.
        /// </summary>
        int _userid;
        /// <summary>
        /// Origin of the reset flow; only the exact value "login" leads to Login, and any other
        /// value, null included, leads to Signup.
        /// </summary>
        string _forgotpasswordfrom;
        public PasswordReset(int userid, string forgotpasswordfrom)
        {
            InitializeComponent();
            // If setup throws, the exception is recorded and the page is still built, so the
            // fields may keep their defaults of 0 and null.
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // An empty title makes the back button on pages pushed above this one show no
                // text.
                NavigationPage.SetBackButtonTitle(this, "");
                RActiveIndicator.IsVisible = false;
                _userid = userid;
                _forgotpasswordfrom = forgotpasswordfrom;
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "PasswordReset"));
            }
        }

        void passwordrest_click(object sender, EventArgs e)
        {
            try
            {
                // Checks run in order and only the first failure is shown: blank new password,
                // blank confirmation, mismatch, then no connection. Values compare after trimming,
                // so "abc " matches "abc".
                if (string.IsNullOrWhiteSpace(newPassword.Text))
                {
                    DisplayAlert("Information", Constants.resetpassword_nullcheck, "ok");
                }
                else if (string.IsNullOrWhiteSpace(Confirmpassword.Text))
                {
                    DisplayAlert("Information", Constants.resetconfirpassword_nullcheck, "ok");
                }
                else if (newPassword.Text.Trim() != Confirmpassword.Text.Trim())
                {
                    DisplayAlert("Information", Constants.matchpassword_check, "ok");
                }
                else if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    RActiveIndicator.IsVisible = true;
                    // The server call runs off the UI thread. Everything that touches controls or
                    // navigation is done inside BeginInvokeOnMainThread below.
                    new Thread(async () =>
                    {
                        // Sends the confirm field trimmed, as the match check compares it and as
                        // sign-up stores a password.
                        Passwordrestdata response = await Helperclass.CallServer(() => App.restmanager.ForgotPasswordreset(_userid, Confirmpassword.Text.Trim()));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // A null error is the success path, but navigation happens only when
                            // the message matches this exact text.
                            if (response.error == null)
                            {
                                if (response.message == "Password reset successful.")
                                {
                                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                    // The "login" origin returns to Login; every other origin goes
                                    // to Signup.
                                    if (_forgotpasswordfrom == "login")
                                    {
                                        App.MainNavigationPage.PushAsync(new Login());
                                    }
                                    else
                                    {
                                        App.MainNavigationPage.PushAsync(new Signup());
                                    }
                                    // Removes the navigation stack entry just below the top, read
                                    // right after the push call, so back navigation skips it.
                                    App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
                                    RActiveIndicator.IsVisible = false;
                                }
                            }
                            else
                            {
                                // Each known error code shows its own alert, hides the indicator
                                // and returns before the shared cleanup at the end.
                                if (response.error == "PASSWORD_CANNOT_BE_SAME_AS_PREVIOUS_PASSWORD")
                                {
                                    DisplayAlert("Information", Constants.passwordreset_notmatchwithprevious, "Ok");
                                    RActiveIndicator.IsVisible = false;
                                    return;
                                }
                                else if (response.error == "TIMEOUT_TRY_AGAIN")
                                {
                                    DisplayAlert("Information", Constants.passwordreset_timeout, "Ok");
                                    RActiveIndicator.IsVisible = false;
                                    return;
                                }
                                else if (response.error == "MULTIPLE_ATTEMPTS_BEFORE_TIMEOUT")
                                {
                                    DisplayAlert("Information", Constants.passwordreset_multipleattempt, "Ok");
                                    RActiveIndicator.IsVisible = false;
                                    return;
                                }
                                else if (response.error == "INVALID_ATTEMPT")
                                {
                                    DisplayAlert("Information", Constants.passwordreset_invalid, "Ok");
                                    RActiveIndicator.IsVisible = false;
                                    return;
                                }
                                else if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    // For this code the indicator is hidden before the alert.
                                    // Helperclass.Profiledelete is called after the
                                    // deleted-profile message is shown.
                                    RActiveIndicator.IsVisible = false;
                                    DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                    return;
                                }
                                else
                                {
                                    // An unrecognised error code shows the connectivity message,
                                    // and the raw code is recorded to Crashlytics.
                                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "PasswordReset"));
                                    RActiveIndicator.IsVisible = false;
                                    return;
                                }
                            }
                            // Reached only when the error is null. A success reply with any other
                            // message ends here, leaving the user on this page with no alert.
                            RActiveIndicator.IsVisible = false;
                            return;
                        });
                    }).Start();
                }
                else
                {
                    // Offline branch. The indicator was never shown here, so hiding it changes
                    // nothing visible.
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection isssue", "PasswordReset"));
                    RActiveIndicator.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // This catch covers only the synchronous checks. Code inside the started thread
                // and the main-thread callback runs after this method returns, so its exceptions
                // are not caught here.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, "PasswordReset"));
            }
        }

    }
}
