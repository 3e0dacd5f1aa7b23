/*
 * Checks a user-typed verification code with the server for two flows: password reset, when the
 * caller passes "Forgotpassword", and account confirmation otherwise. The constructor sets the
 * labels and keyboard for the flow and picks which user id to send. verification_click validates
 * the input and checks connectivity. It then calls the server on a background thread and returns
 * to the main thread to either navigate forward or show an alert chosen by the server's error
 * string. resend_click goes back to the page that requests a code. Both navigation paths push a
 * new page and then remove the second-from-top entry of the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;
using System.Threading;
using Plugin.Connectivity;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Geolocator.Abstractions;
using Plugin.Geolocator;
using System.IO;
using CrashlyticsKit;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerificationCode : ContentPage
    {
        /// <summary>
        /// Flow selector, compared against the exact string "Forgotpassword" in the constructor and
        /// in both click handlers; it is also sent to the server with the code.
        /// </summary>
        string _fromscreen;
        /// <summary>
        /// Not read by this page; only passed on to the PasswordReset, Forgotpassword or
        /// Verification constructors.
        /// </summary>
        string _forgotpasswordfrom;
        /// <summary>
        /// Id sent to the server with the code.
        /// </summary>
        int _userid;
        /// <summary>
        /// The userid argument is used only in the reset flow; in the confirmation flow it is
        /// ignored and Constants.LoginUser.id is used instead.
        /// </summary>
        public VerificationCode(string fromscreen,int userid,string forgotpasswordfrom)
        {
            InitializeComponent();
            // Any exception during setup is recorded to Crashlytics and swallowed, so the page
            // still opens, possibly with only some labels set.
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                // Stays hidden until verification_click starts a request.
                RActiveIndicator.IsVisible = false;
                _fromscreen = fromscreen;
                _forgotpasswordfrom = forgotpasswordfrom;
                if (_fromscreen == "Forgotpassword")
                {
                    logoname.Text = "Enter the code you just received on your mobile device";
                    vcode.Placeholder = "Enter the received code";
                    Submit.Text = "Submit";
                    resend.Text = "Resend code";
                    _userid = userid;
                    // Reset codes are typed on a numeric keyboard.
                    vcode.Keyboard = Keyboard.Numeric;
                }
                else
                {
                    logoname.Text = "Please enter the received code";
                    vcode.Placeholder = "Confirmation Code";
                    Submit.Text = "Confirm Account";
                    resend.Text = "Resend Confirmation Code";
                    _userid = Constants.LoginUser.id;
                    vcode.Keyboard = Keyboard.Default;
                    // Overrides the Default keyboard set just above; KeyboardFlags.None turns off
                    // capitalization, spellcheck and suggestions for the confirmation code.
                    vcode.Keyboard = Keyboard.Create(KeyboardFlags.None);
                }
                
            }
            catch (Exception ex )
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "VerificationCode"));
            }
        }
        void verification_click(object sender, EventArgs e)
        {
            // Null, empty or whitespace-only input stops here, before any connectivity check or
            // server call.
            if (string.IsNullOrWhiteSpace(vcode.Text))
            {
                DisplayAlert("Information", Constants.code_validcheck, "ok");
                return;
            }
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    RActiveIndicator.IsVisible = true;
                    // The async lambda gives up the new thread at its first await, so Start
                    // returns almost at once; every UI change after the response is marshalled
                    // through BeginInvokeOnMainThread.
                    new Thread(async () =>
                    {
                        // vcode.Text is read when the lambda runs, not when the button was tapped.
                        Verificationcodedata response = await Helperclass.CallServer(() => App.restmanager.Verificationcode(_userid, vcode.Text,_fromscreen));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // A null error alone does not mean success: navigation also needs this
                            // exact message text. Any other message only hides the indicator, with
                            // no alert and no navigation.
                            if (response.error==null)
                            {
                                if(response.message== "Authentication code verified successfully.")
                                {
                                   (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                    // The reset flow continues to PasswordReset for the same user;
                                    // confirmation continues to ProfileStartup.
                                    if (_fromscreen == "Forgotpassword")
                                    {
                                        App.MainNavigationPage.PushAsync(new PasswordReset(_userid,_forgotpasswordfrom));
                                    }
                                    else
                                    {
                                        App.MainNavigationPage.PushAsync(new ProfileStartup());
                                    }
                                    // Removes the entry just below the top of the stack, so Back
                                    // from the next page does not land on this code page.
                                    App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count-2]);
                                    RActiveIndicator.IsVisible = false;
                                }
                                // Reached in every no-error case, including a non-matching
                                // message.
                                RActiveIndicator.IsVisible = false;
                            }
                            else
                            {
                                // The two flows recognize different error strings, so the checks
                                // are split by flow first.
                                if (_fromscreen == "Forgotpassword")
                                {
                                    if(response.error== "CODE_EXPIRED")
                                    {
                                        // The four code-state errors (expired, consumed,
                                        // undefined, missing) all show the same
                                        // restcode_validcheck message.
                                        DisplayAlert("Information", Constants.restcode_validcheck, "Ok");
                                        RActiveIndicator.IsVisible = false;
                                        return;
                                    }
                                    else if (response.error == "CODE_CONSUMED")
                                    {
                                        DisplayAlert("Information", Constants.restcode_validcheck, "Ok");
                                        RActiveIndicator.IsVisible = false;
                                        return;
                                    }
                                    else if (response.error == "CODE_STATE_UNDEFINED")
                                    {
                                        DisplayAlert("Information", Constants.restcode_validcheck, "Ok");
                                        RActiveIndicator.IsVisible = false;
                                        return;
                                    }
                                    else if (response.error == "CODE_DOES_NOT_EXIST")
                                    {
                                        DisplayAlert("Information", Constants.restcode_validcheck, "Ok");
                                        RActiveIndicator.IsVisible = false;
                                        return;
                                    }
                                    else if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                    {
                                        // In both flows this error shows the profile-deleted
                                        // message and calls Helperclass.Profiledelete.
                                        RActiveIndicator.IsVisible = false;
                                        DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                        Helperclass.Profiledelete();
                                        return;
                                    }
                                    else
                                    {
                                        // An unrecognized error is shown as a connectivity
                                        // problem, and the raw error string is logged to
                                        // Crashlytics.
                                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "verificationCode"));
                                        RActiveIndicator.IsVisible = false;
                                    }
                                }
                                else
                                {
                                    // In the confirmation flow, only this exact string maps to the
                                    // invalid-code message.
                                    if (response.error == "Authentication Failed!")
                                    {
                                        DisplayAlert("Information", Constants.code_validcheck, "Ok");
                                        RActiveIndicator.IsVisible = false;
                                        return;
                                    }
                                    else if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                    {
                                        RActiveIndicator.IsVisible = false;
                                        DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                        Helperclass.Profiledelete();
                                        return;
                                    }
                                    else
                                    {
                                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "verificationCode"));
                                        RActiveIndicator.IsVisible = false;
                                    }
                                   
                                }
                            }
                        }
                        );
                    }).Start();
                }
                else
                {
                    // Offline: nothing is sent, the user is alerted and the condition is logged.
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection isssue", "verificationCode"));
                    RActiveIndicator.IsVisible = false;
                }
            }
            catch(Exception ex)
            {
                // Catches only exceptions thrown on the calling thread while setting up and
                // starting the request.
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "verificationCode"));
                RActiveIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Returns the user to the screen that requests a code, sliding from the left as backward
        /// navigation.
        /// </summary>
        void resend_click(object sender, EventArgs e)
        {
            try
            {
                (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
                if (_fromscreen == "Forgotpassword")
                {
                    // The reset flow reopens Forgotpassword; confirmation reopens Verification.
                    // Both receive _forgotpasswordfrom.
                    App.MainNavigationPage.PushAsync(new Forgotpassword(_forgotpasswordfrom));
                }
                else
                {
                    App.MainNavigationPage.PushAsync(new Verification(_forgotpasswordfrom));
                }
                // Same stack cleanup as after a successful verification, so this code page is not
                // left under the new page.
                App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);

            }
            catch(Exception ex)
            {
                // Navigation failures are logged only; the user sees no alert.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "VerificationCode"));
            }
        }
    }
}
