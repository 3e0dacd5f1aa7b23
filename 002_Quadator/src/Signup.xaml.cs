/*
 * Runs a sign-up page that checks name, password and email on the device, sends them to the
 * server, and moves on to the next page according to the server's answer. Focus events and click
 * handlers keep exactly one of three underline views in the highlight colour, so the field in use
 * stands out. The sign-up handler calls the server off the UI thread, then goes back to the main
 * thread to show alerts and change the navigation stack. Every handler catches its own exceptions
 * and records them with Crashlytics instead of letting them reach the page.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Plugin.Connectivity;
using System.Threading;
using CrashlyticsKit;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Signup : ContentPage
	{
        public Signup()
		{
			InitializeComponent ();
			try
			{
                // The bar hiding, the indicator reset and the focus hooks sit in the try block, so
                // a failure here is recorded and the page still shows, possibly without focus
                // highlighting.
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                RActiveIndicator.IsVisible = false;
                // Starts with the name bar highlighted and the other two white, the same state
                // GetNameBar sets.
                bvname.BackgroundColor = Color.FromHex("#6f1e5b");
                bvemail.BackgroundColor = Color.FromHex("#ffffff");
                bvPassword.BackgroundColor = Color.FromHex("#ffffff");
                fullname.Focused += (sender,e) => { GetNameBar(); };
                email.Focused += (sender, e) => { GetEmailBar(); };
                Password.Focused += (sender, e) => { GetPaswordBar(); };
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Signup"));
            }

        }

        /// <summary>
        /// Each of the three bar methods sets all three colours, not just the new one, so whichever
        /// bar was highlighted before goes back to white.
        /// </summary>
        private void GetPaswordBar()
        {
            bvname.BackgroundColor = Color.FromHex("#ffffff");
            bvemail.BackgroundColor = Color.FromHex("#ffffff");
            bvPassword.BackgroundColor = Color.FromHex("#6f1e5b");
        }

        private void GetEmailBar()
        {
            bvname.BackgroundColor = Color.FromHex("#ffffff");
            bvemail.BackgroundColor = Color.FromHex("#6f1e5b");
            bvPassword.BackgroundColor = Color.FromHex("#ffffff");
        }

        private void GetNameBar()
        {
            bvname.BackgroundColor = Color.FromHex("#6f1e5b");
            bvemail.BackgroundColor = Color.FromHex("#ffffff");
            bvPassword.BackgroundColor = Color.FromHex("#ffffff");
            

        }

        /// <summary>
        /// Checks are ordered name, password, email, and the first one that fails shows its alert
        /// and stops. For example, with an empty name and an empty password, only the name alert
        /// appears.
        /// </summary>
        void signup_click(object sender, EventArgs e)
        {
            // Created outside the try block, so the main-thread callback can capture it and fill
            // in the id from the response.
            User user = new User();
            try
            {
                if (string.IsNullOrWhiteSpace(fullname.Text))
                {
                    DisplayAlert("Information", Constants.user_nullcheck, "ok");
                    return;
                }
                if (string.IsNullOrWhiteSpace(Password.Text))
                {
                    DisplayAlert("Information", Constants.password_nullcheck, "ok");
                    return;
                }
                if (string.IsNullOrWhiteSpace(email.Text))
                {
                    DisplayAlert("Information", Constants.email_nullcheck, "ok");
                    return;
                }
                // Writes the lower-cased address back into the field, so both validators and the
                // request see the same text the user now sees.
                email.Text = email.Text.ToLower();
                if (!Helperclass.IsValidemail(email.Text.Trim()))
                {
                    DisplayAlert("Information", Constants.email_validcheck, "ok");
                    return;
                }
                // A second format check after IsValidemail: it needs a local part, an @ and either
                // a bracketed dotted IPv4 or a dotted domain. An address must pass both checks, or
                // the else branch at the end shows the same validity alert.
                if (System.Text.RegularExpressions.Regex.Match(email.Text.Trim(), @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$").Success)
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            // The indicator is shown here. Every branch that ends the request,
                            // whether it succeeds, fails or finds no connection, hides it again.
                            RActiveIndicator.IsVisible = true;
                            // Runs the request on a new thread so the click handler returns at
                            // once. The lambda reads the field texts when it runs, so edits made
                            // after the tap can reach the request.
                            new Thread(async () => {
                                Signupdata response = await Helperclass.CallServer(() => App.restmanager.Signup(fullname.Text, email.Text.Trim(), Password.Text.Trim()));

                                // Alerts, the indicator and navigation change UI state, so all
                                // handling of the response is posted to the main thread.
                                Device.BeginInvokeOnMainThread(() => {
                                    // A null error counts as success, but the page only moves on
                                    // when the message matches the exact success text. Any other
                                    // message falls through to the hide at the end, and the user
                                    // stays on this page.
                                    if (response.error == null)
                                    {
                                        if (response.message == "SignupOne request completed successfully.")
                                        {
                                            user.id = response.data.userId;
                                            Constants.LoginUser = user;
                                            (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                            App.MainNavigationPage.PushAsync(new Verification("signup"));
                                            // Removes the entry just below the top of the stack so
                                            // Back cannot return to sign-up. For example, with the
                                            // stack [Home, Signup, Verification], Count − 2 is
                                            // index 1, which is Signup.
                                            App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
                                            RActiveIndicator.IsVisible = false;
                                        }
                                    }
                                    else
                                    {
                                        // The branches for an already registered email read
                                        // response.data.profileStatus and response.data.message, so they
                                        // rely on the server sending data whenever it sends these
                                        // messages.
                                        if (response.message == "Email is already registered." && response.data.profileStatus.ToLower() == "active")
                                        {
                                            // An active account is left alone: the user is only
                                            // told the email is in use.
                                            DisplayAlert("Information", Constants.Login_useridcheck, "Ok");
                                            RActiveIndicator.IsVisible = false;                                     

                                        }
                                        else if (response.message == "Email is already registered." && response.data.profileStatus.ToLower() == "progressive")
                                        {
                                            // A progressive profile gets the same path as a new
                                            // sign-up. The user id is kept and Verification opens
                                            // with the "signup" argument.
                                            user.id = response.data.userId;
                                            Constants.LoginUser = user;
                                            (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                            App.MainNavigationPage.PushAsync(new Verification("signup"));
                                            App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
                                            RActiveIndicator.IsVisible = false;

                                        }
                                        else if (response.message == "Email is already registered." && response.data.profileStatus.ToLower() == "verified")
                                        {
                                            // A verified profile skips verification and goes
                                            // straight to ProfileStartup, again in place of this
                                            // page.
                                            user.id = response.data.userId;
                                            Constants.LoginUser = user;
                                            (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                            App.MainNavigationPage.PushAsync(new ProfileStartup());
                                            App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
                                            RActiveIndicator.IsVisible = false;

                                        }
                                        else if (response.message == "Email is already registered with another password." && response.data.message.ToLower() == "EXISTING_USER_PSEUDO_ATTEMPT".ToLower())
                                        {
                                            // The password mismatch and the name mismatch show the
                                            // same partially_signup alert. The server's message
                                            // and its data.message code must both match, and the
                                            // code is compared without regard to case.
                                            DisplayAlert("Information", Constants.partially_signup, "Ok");
                                            RActiveIndicator.IsVisible = false;
                                        }
                                        else if (response.message == "Email is already registered with another Name." && response.data.message.ToLower() == "EXISTING_USER_NAME_MISMATCH".ToLower())
                                        {
                                            DisplayAlert("Information", Constants.partially_signup, "Ok");
                                            RActiveIndicator.IsVisible = false;
                                        }
                                        else if(response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                        {
                                            // Hides the indicator before the return, because the
                                            // return skips the common hide after the branches.
                                            RActiveIndicator.IsVisible = false;
                                            DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                            // Runs after the alert is queued. DisplayAlert is not
                                            // awaited, so this step does not wait for the user to
                                            // close the alert.
                                            Helperclass.Profiledelete();
                                            return;
                                        }
                                        else
                                        {
                                            // Any error the branches above don't match is shown as
                                            // a connectivity problem, and the raw error string is
                                            // recorded.
                                            DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                            Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "Signup"));
                                            RActiveIndicator.IsVisible = false;
                                        }
                                    }
                                    // Common exit for every non-returning branch, including
                                    // successful responses that did not match the success text.
                                    RActiveIndicator.IsVisible = false;
                                });
                            }).Start();

                        }
                        else
                        {
                            // With no connection, no thread is started, and the failure is
                            // recorded under a fixed text.
                            DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                            Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection error", "Signup"));
                            RActiveIndicator.IsVisible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches exceptions from the connectivity check and from starting the
                        // thread. Exceptions thrown later inside the thread's lambda are not
                        // caught here.
                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, "Signup"));
                        RActiveIndicator.IsVisible = false;
                    }

                }
                else
                {
                    // Reached when IsValidemail accepted the address but the pattern above
                    // rejected it.
                    DisplayAlert("Information", Constants.email_validcheck, "ok");
                }

            }
            catch (Exception ex)
            {
                // Outer guard for the validation steps. It records the exception but shows no
                // alert.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Signup"));
            }
        }

        void login_click(object sender, EventArgs e)
        {
            try
            {
                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                // Replaces this page with Login using the same push-then-remove pattern, so the
                // stack does not grow when the user switches between sign-up and login.
                App.MainNavigationPage.PushAsync(new Login());
                App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Signup"));
            }
        }

        /// <summary>
        /// Click handlers with the same effect as the focus-driven GetNameBar, GetEmailBar and
        /// GetPaswordBar, for taps that may not move focus.
        /// </summary>
        void firstname_clicked(object sender, EventArgs e)
        {
            bvname.BackgroundColor = Color.FromHex("#6f1e5b");
            bvemail.BackgroundColor = Color.FromHex("#ffffff");
            bvPassword.BackgroundColor = Color.FromHex("#ffffff");
        }

        void email_clicked(object sender, EventArgs e)
        {
            bvname.BackgroundColor = Color.FromHex("#ffffff");
            bvemail.BackgroundColor = Color.FromHex("#6f1e5b");
            bvPassword.BackgroundColor = Color.FromHex("#ffffff");
        }

        void password_clicked(object sender, EventArgs e)
        {
            bvname.BackgroundColor = Color.FromHex("#ffffff");
            bvemail.BackgroundColor = Color.FromHex("#ffffff");
            bvPassword.BackgroundColor = Color.FromHex("#6f1e5b");
        }

        void terms_click(object sender, EventArgs e)
        {
            try
            {
                // Opens the terms page outside the app, and the user stays on this page.
                Device.OpenUri(new System.Uri("https://www.heartlink.example/terms"));

            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Signup"));
            }
        }

        void Forgotpassword_click(object sender, EventArgs e)
        {
            try
            {
                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                // Passes "signup" to the next page, just as Verification gets it above, and
                // removes this page as the other navigation handlers do.
                App.MainNavigationPage.PushAsync(new Forgotpassword("signup"));

                App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers on this page, this one records its exceptions under
                // the "Login" tag.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Login"));
            }
        }


    }
}
