/*
 * Runs a password-reset request from a phone number typed on the page. The constructor stores
 * where the page was opened from, either login or anything else, and labels the back link to
 * match. The submit handler checks and normalises the number, then calls the server's
 * forgot-password endpoint on a background thread. On success it opens the code-entry page with
 * the returned user id. On a known error it shows the matching message. The text-change handler
 * enables the send button by length alone. The back handler uses the stored origin to choose which
 * page to return to.
 */
using System;
using System.Threading;
using CrashlyticsKit;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    [XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Forgotpassword : ContentPage
    {
        


        //----variables
        string _phoneno;
        /// <summary>
        /// Origin string from the constructor; it picks the back-link text and target, and is
        /// passed on to VerificationCode.
        /// </summary>
        string _forgotpasswordfrom;

        //----constructor
        public Forgotpassword(string forgotpasswordfrom)
        {

            // Must run before any named control such as RActiveIndicator or backtologin is
            // touched, because the XAML loader assigns those fields here.
            InitializeComponent();

            try
            {
                //-----to hide navigation bar
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");

                RActiveIndicator.IsVisible = false;
                //-------this forgot password opens from login or signup
                _forgotpasswordfrom = forgotpasswordfrom;
                // Only the exact value "login" gives the login wording; any other value, null
                // included, falls to the sign-up text, and login_click applies the same test.
                if (_forgotpasswordfrom == "login")
                {
                    backtologin.Text = "Back to Login";
                }
                else {
                    backtologin.Text = "Back to Sign up";
                }
            }
            catch (Exception p)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(p, "Forgotpassword"));
            }
        }

        //-------submit
        void verification_click(object sender, EventArgs e)
        {
            try
            {
                // Empty or whitespace input stops here, before the number is unformatted or
                // measured.
                if (string.IsNullOrWhiteSpace(phoneno.Text))
                {
                    DisplayAlert("Information", Constants.phone_nullcheck, "ok");
                }
                else
                {
                    //------here getting unformatted phone number to call forgot password api
                    _phoneno =Helperclass.GetUnFormattedPhoneNumber(phoneno.Text);
                    // The length test applies to the unformatted result, before any country code
                    // is added.
                    if (_phoneno.Length < 10)
                    {
                        DisplayAlert("Information", Constants.phone_lengthcheck, "ok");
                    }
                    else
                    {
                        //------here adding the country code when the phone number does not start with +
                        if (!_phoneno.StartsWith("+"))
                        {
                            // For example, an unformatted value of ten digits without a leading
                            // "+" gets Constants.CountryCode put in front before it is sent.
                            _phoneno = Constants.CountryCode + _phoneno;
                        }
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            //------here send otp will happen based on Phonenumber
                            RActiveIndicator.IsVisible = true;
                            // The server call runs on a new thread with an async lambda, so the
                            // click handler returns at once while the busy indicator stays
                            // visible.
                            Thread thread = new Thread(async () =>
                            {
                                // A null result from CallServer becomes an error of "No response",
                                // which matches none of the named cases below and reaches the
                                // final else.
                                Forgotpassworddata response = await Helperclass.CallServer(() => App.restmanager.ForgotPasword(_phoneno)) ?? new Forgotpassworddata { error = "No response" };
                                // Every UI change after the call is marshalled back to the main
                                // thread, since controls and navigation must not be touched from
                                // the worker thread.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // A null error is treated as success, and only then is
                                    // response.data.result.userId read.
                                    if (response.error == null)
                                    {
                                        ((TransitionNavigationPage)Parent).TransitionType = TransitionType.SlideFromRight;
                                        App.MainNavigationPage.PushAsync(new VerificationCode("Forgotpassword", response.data.result.userId, _forgotpasswordfrom));
                                        // Removes the entry second from the top of the navigation
                                        // stack when this line runs; if the pushed page is already
                                        // on top, that entry is this page, so it leaves the back
                                        // history.
                                        App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
                                        RActiveIndicator.IsVisible = false;
                                    }
                                    else
                                    {
                                        if (response.error == "Invalid Phone Number.")
                                        {
                                            DisplayAlert("Information", Constants.phone_validcheck, "Ok");
                                            RActiveIndicator.IsVisible = false;
                                        }
                                        else if (response.error == "PHONE_NOT_FOUND")
                                        {
                                            DisplayAlert("Information", Constants.forgotphone_validcheck, "Ok");
                                            RActiveIndicator.IsVisible = false;
                                        }
                                        else if (response.error == "PHONE_REGISTERED_WITH_MULTIPLE_USERS")
                                        {
                                            DisplayAlert("Information", Constants.forgotphone_multipleaccounts, "Ok");
                                            RActiveIndicator.IsVisible = false;
                                        }
                                        //----if the profile was deleted then log out
                                        else if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                        {
                                            RActiveIndicator.IsVisible = false;
                                            DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                            // DisplayAlert is not awaited, so Profiledelete runs
                                            // straight away rather than after the user dismisses
                                            // the message.
                                            Helperclass.Profiledelete();
                                        }
                                        else
                                        {
                                            // Any other error text, including "No response", shows
                                            // the connectivity message and records the raw error
                                            // string.
                                            DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                            Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "Forgotpassword"));
                                            RActiveIndicator.IsVisible = false;
                                        }
                                    }
                                });
                            });
                            thread.Start();
                        }
                        else
                        {
                            DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                            Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection  issue", "Forgotpassword"));
                            RActiveIndicator.IsVisible = false;
                        }
                    }
                }
            }
            catch (System.Exception d)
            {
                // This catches only exceptions raised on the calling thread before thread.Start
                // returns, because the lambda's body runs later on the worker thread.
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(d.Message, "Forgotpassword"));
                RActiveIndicator.IsVisible = false;
            }
            
        }

        //------phone number length validation
        void Phone_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The button enables at 15 or more characters of the text as typed, formatting
                // included; a null Text throws and is recorded under the tag "Verification".
                if (phoneno.Text.Length > 14)
                {
                    send.Opacity = 1;
                    send.IsEnabled = true;
                }
                else {
                    send.Opacity = 0.6;
                    send.IsEnabled = false;
                }
            }
            catch (Exception p)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(p, "Verification"));
            }
        }
        //--------back to login
        void login_click(object sender, EventArgs e)
        {
            try
            {
                ((TransitionNavigationPage)Parent).TransitionType = TransitionType.SlideFromRight;
                if (_forgotpasswordfrom == "login")
                {
                    App.MainNavigationPage.PushAsync(new Login());
                }
                else {
                    App.MainNavigationPage.PushAsync(new Signup());
                }
                // As after the push in verification_click, this drops the second-from-top entry,
                // so the forgot-password page does not stay behind the login or sign-up page.
                App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
            }
            catch (Exception p)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(p, "Forgotpassword"));
            }
        }
    }
}
