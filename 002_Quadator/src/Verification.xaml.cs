/*
 * Collects a phone number, checks and normalizes it, then sends it to the server for verification
 * on a background thread and routes the user according to the reply. The click handler removes
 * formatting, rejects empty or short numbers, adds the country code when there is no leading plus,
 * and requires connectivity before calling. Replies are handled on the main thread. Success or a
 * pending verification opens the code-entry page, and already-verified replies open profile setup;
 * each of these navigations also removes this page from the stack. The text-changed handler
 * enables the send button only once the field holds enough characters.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json;
using CrashlyticsKit;

namespace Quadator
{
    public partial class Verification : ContentPage
    {
        /// <summary>
        /// Normalized number built in verification_click and read again inside the main-thread
        /// callback after the server replies.
        /// </summary>
        string _phoneno;
        /// <summary>
        /// Kept from the constructor only to be passed on, unchanged, to VerificationCode.
        /// </summary>
        string _forgotpasswordfrom;
        public Verification(string forgotpasswordfrom)
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                // The activity indicator stays hidden until a request actually starts.
                RActiveIndicator.IsVisible = false;
                _forgotpasswordfrom = forgotpasswordfrom;
            }
            catch(Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Verification"));
            }
        }
        
        void verification_click(object sender, EventArgs e)
        {
            try
            {
                // The empty check runs on the raw text, before any formatting is removed.
                if (string.IsNullOrWhiteSpace(phoneno.Text))
                {
                    DisplayAlert("Information", Constants.phone_nullcheck, "ok");
                    return;
                }

                _phoneno = Helperclass.GetUnFormattedPhoneNumber(phoneno.Text);

                // The minimum length of 10 applies to the unformatted string, not to the text as
                // typed.
                if (_phoneno.Length < 10)
                {
                    DisplayAlert("Information", Constants.phone_lengthcheck, "ok");
                    return;
                }
                // A number that already begins with "+" is taken to carry its own country code;
                // any other number gets Constants.CountryCode prepended.
                if(!(_phoneno.StartsWith("+")))
                {
                    _phoneno = Constants.CountryCode + _phoneno;
                }
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    RActiveIndicator.IsVisible = true;
                    // The server call runs on a new thread so the UI is not blocked. Every UI
                    // change after the call is sent back through BeginInvokeOnMainThread.
                    new System.Threading.Thread(async () =>
                    {
                        var response = await Helperclass.CallServer(() => App.restmanager.Verificationphone(Constants.LoginUser.id,_phoneno));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                           if (response.error == null)
                            {
                                (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                App.MainNavigationPage.PushAsync(new VerificationCode("verification", Constants.LoginUser.id, _forgotpasswordfrom));
                                // After the push, the new page is last on the stack, so Count - 2
                                // is this Verification page; removing it makes Back skip over it.
                                App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
                            }
                            else
                            {
                                // Server errors are matched by exact string comparison, so any
                                // change in wording or case falls through to the generic branch.
                                if (response.error == "Invalid Phone Number.")
                                {
                                    DisplayAlert("Information", Constants.phone_validcheck, "Ok");
                                    RActiveIndicator.IsVisible = false;
                                    return;
                                }
                                else if (response.error == "PHONE_ALREADY_REGISTERED_VERIFIED")
                                {
                                    DisplayAlert("Information", Constants.phone_validcheck1, "Ok");
                                    RActiveIndicator.IsVisible = false;
                                    // Clearing the field raises Phone_TextChanged, which disables
                                    // the send button again.
                                    phoneno.Text = "";
                                    return;
                                }
                                else if (response.error == "PHONE_VERIFICATION_PENDING")
                                {
                                    (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                    // A pending verification is routed exactly like a fresh
                                    // success, so the user can still enter the code that was sent
                                    // earlier.
                                    App.MainNavigationPage.PushAsync(new VerificationCode("verification", Constants.LoginUser.id, _forgotpasswordfrom));
                                    App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
                                }
                                else if(response.error == "USER_ALREADY_VERIFIED_WITH_SAME_NUMBER" || response.error == "USER_ALREADY_VERIFIED_WITH_ANOTHER_NUMBER" ||
                                    response.error == "ALREADY_VERIFIED")
                                {
                                    (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                    App.MainNavigationPage.PushAsync(new ProfileStartup());
                                    App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
                                }

                                else
                                {
                                    if(response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                    {
                                        RActiveIndicator.IsVisible = false;                                       
                                        DisplayAlert("Information",Constants.Isprofiledelete, "Ok");
                                        // An unknown token id is handled by deleting the local
                                        // profile after the alert.
                                        Helperclass.Profiledelete();                                       
                                        return;
                                    }
                                    else
                                    {
                                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                        // Any error string that is not listed above is shown as a
                                        // connectivity problem and logged.
                                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "verification"));
                                        RActiveIndicator.IsVisible = false;
                                        return;
                                    }
                                    
                                }
                               
                            }
                            // Only the success, pending and already-verified paths reach this
                            // line; every other branch hides the indicator itself and returns.
                            RActiveIndicator.IsVisible = false;
                        });
                    }).Start();

                }
                else
                {
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    // Offline attempts never start a thread or make a server call.
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection  issue", "verification"));
                    RActiveIndicator.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // This catch covers only the synchronous checks and the thread start; code that
                // runs on the background thread or in the main-thread callback is outside this
                // try.
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "verification"));
                RActiveIndicator.IsVisible = false;
            }
        }

        void Phone_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                // Counts the displayed characters, formatting included: a 14-character text such
                // as "(555) 123-4567" keeps the button disabled, and one more character enables
                // it.
                if (phoneno.Text.Length > 14)
                {
                    send.Opacity = 1;
                    send.IsEnabled = true;
                }
                else
                {
                    send.Opacity = 0.6;
                    send.IsEnabled = false;
                }
            }
            catch(Exception ex)
            {
                // Exceptions here are only logged; the button keeps whatever state it already had.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Verification"));
            }
        }
        
    }

    
}
