/*
 * A popup page that collects three one-to-five star scores for a matched user, sends them to the
 * server and copies the returned rating figures into the cached logged-in user. The constructor
 * fills in the prompt labels, shows the authenticity row only when the action is "yes", and greys
 * every star. Each star handler sets one score and recolours its row. Submitting checks the
 * scores, then calls Rateuser off the UI thread and returns to the main thread to close the popup
 * and reload chat messages. PubnubHelper.currentcontext is cleared while the page is showing and
 * set to "ChatView" after a successful rating.
 */
using System;
using CrashlyticsKit;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Swiping2 : PopupPage
    {
        /// <summary>
        /// Scores for the three star rows; each stays 0 until a star is tapped, and rateuser treats
        /// any value below 1 as not yet rated.
        /// </summary>
        double accuracy, quility, follow;
        int userid;
        /// <summary>
        /// Holds the constructor's action; "yes" shows and requires the authenticity row, and the
        /// value is also sent to the server unchanged.
        /// </summary>
        string answer;
        string matchusergender;

        public Swiping2(string _username, string _action, int _userid, string _matchusergender)
        {
            InitializeComponent();
            // Setup errors are logged to Crashlytics instead of thrown, so the page still opens
            // with whatever was set before the failure.
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                accuracy = 0;
                quility = 0;
                follow = 0;
                answer = _action;
                matchusergender = _matchusergender;
                userid = _userid;
                gradeauth.Text="Rate "+_username+" on his profile authenticity.";
                gradecom.Text = "Rate " + _username + "’s communication.";
                gradethrough.Text = "Rate " + _username + "’s follow-through.";

                // Exact, case-sensitive comparison; any other action hides the authenticity row,
                // and rateuser then skips the accuracy check.
                if (answer=="yes")
                {
                    authstack.IsVisible = true;
                }
                else
                {
                    authstack.IsVisible = false;
                }
                // All fifteen stars start grey to match the zero scores set above.
                pics1.Source = "start_gray";
                pics2.Source = "start_gray";
                pics3.Source = "start_gray";
                pics4.Source = "start_gray";
                pics5.Source = "start_gray";

                picc1.Source = "start_gray";
                picc2.Source = "start_gray";
                picc3.Source = "start_gray";
                picc4.Source = "start_gray";
                picc5.Source = "start_gray";

                picf1.Source = "start_gray";
                picf2.Source = "start_gray";
                picf3.Source = "start_gray";
                picf4.Source = "start_gray";
                picf5.Source = "start_gray";

            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Swiping2"));
            }
        }

        /// <summary>
        /// Each handler in a row sets the score to its star's position, colours stars 1 to n pink
        /// and the rest grey. For example, tapping star 3 after star 5 turns stars 4 and 5 grey and
        /// leaves the score at 3. No handler sets a score back to 0.
        /// </summary>
        void pics1Clicked(System.Object sender, System.EventArgs e)
        {
            accuracy = 1;
            pics1.Source = "start_pink";
            pics2.Source = "start_gray";
            pics3.Source = "start_gray";
            pics4.Source = "start_gray";
            pics5.Source = "start_gray";
        }
        void pics2Clicked(System.Object sender, System.EventArgs e)
        {
            accuracy = 2;
            pics1.Source = "start_pink";
            pics2.Source = "start_pink";
            pics3.Source = "start_gray";
            pics4.Source = "start_gray";
            pics5.Source = "start_gray";
        }
        void pics3Clicked(System.Object sender, System.EventArgs e)
        {
            accuracy = 3;
            pics1.Source = "start_pink";
            pics2.Source = "start_pink";
            pics3.Source = "start_pink";
            pics4.Source = "start_gray";
            pics5.Source = "start_gray";
        }
        void pics4Clicked(System.Object sender, System.EventArgs e)
        {
            accuracy = 4;
            pics1.Source = "start_pink";
            pics2.Source = "start_pink";
            pics3.Source = "start_pink";
            pics4.Source = "start_pink";
            pics5.Source = "start_gray";
        }
        void pics5Clicked(System.Object sender, System.EventArgs e)
        {
            accuracy = 5;
            pics1.Source = "start_pink";
            pics2.Source = "start_pink";
            pics3.Source = "start_pink";
            pics4.Source = "start_pink";
            pics5.Source = "start_pink";
        }

        /// <summary>
        /// Same pattern for the second row, storing its score in quility.
        /// </summary>
        void picc1Clicked(System.Object sender, System.EventArgs e)
        {
            quility = 1;
            picc1.Source = "start_pink";
            picc2.Source = "start_gray";
            picc3.Source = "start_gray";
            picc4.Source = "start_gray";
            picc5.Source = "start_gray";
        }
        void picc2Clicked(System.Object sender, System.EventArgs e)
        {
            quility = 2;
            picc1.Source = "start_pink";
            picc2.Source = "start_pink";
            picc3.Source = "start_gray";
            picc4.Source = "start_gray";
            picc5.Source = "start_gray";
        }
        void picc3Clicked(System.Object sender, System.EventArgs e)
        {
            quility = 3;
            picc1.Source = "start_pink";
            picc2.Source = "start_pink";
            picc3.Source = "start_pink";
            picc4.Source = "start_gray";
            picc5.Source = "start_gray";
        }
        void picc4Clicked(System.Object sender, System.EventArgs e)
        {
            quility = 4;
            picc1.Source = "start_pink";
            picc2.Source = "start_pink";
            picc3.Source = "start_pink";
            picc4.Source = "start_pink";
            picc5.Source = "start_gray";
        }
        void picc5Clicked(System.Object sender, System.EventArgs e)
        {
            quility = 5;
            picc1.Source = "start_pink";
            picc2.Source = "start_pink";
            picc3.Source = "start_pink";
            picc4.Source = "start_pink";
            picc5.Source = "start_pink";
        }

        /// <summary>
        /// Same pattern for the third row, storing its score in follow.
        /// </summary>
        void picf1Clicked(System.Object sender, System.EventArgs e)
        {
            follow = 1;
            picf1.Source = "start_pink";
            picf2.Source = "start_gray";
            picf3.Source = "start_gray";
            picf4.Source = "start_gray";
            picf5.Source = "start_gray";
        }
        void picf2Clicked(System.Object sender, System.EventArgs e)
        {
            follow = 2;
            picf1.Source = "start_pink";
            picf2.Source = "start_pink";
            picf3.Source = "start_gray";
            picf4.Source = "start_gray";
            picf5.Source = "start_gray";
        }
        void picf3Clicked(System.Object sender, System.EventArgs e)
        {
            follow = 3;
            picf1.Source = "start_pink";
            picf2.Source = "start_pink";
            picf3.Source = "start_pink";
            picf4.Source = "start_gray";
            picf5.Source = "start_gray";
        }
        void picf4Clicked(System.Object sender, System.EventArgs e)
        {
            follow = 4;
            picf1.Source = "start_pink";
            picf2.Source = "start_pink";
            picf3.Source = "start_pink";
            picf4.Source = "start_pink";
            picf5.Source = "start_gray";
        }
        void picf5Clicked(System.Object sender, System.EventArgs e)
        {
            follow = 5;
            picf1.Source = "start_pink";
            picf2.Source = "start_pink";
            picf3.Source = "start_pink";
            picf4.Source = "start_pink";
            picf5.Source = "start_pink";
        }
        /// <summary>
        /// The three info handlers only show fixed explanation text; the alert task is not awaited.
        /// </summary>
        void comminfoClicked(System.Object sender, System.EventArgs e)
        {
            DisplayAlert("Communication", "User kept things classy, and avoided lewd and/or rude messaging.", "OK");
        }
        void followinfoClicked(System.Object sender, System.EventArgs e)
        {
            DisplayAlert("Follow-through", "User didn't flake, kept commitments, and didn't \"ghost.\"", "OK");
        }
        void profileinfoClicked(System.Object sender, System.EventArgs e)
        {
            DisplayAlert("Profile Authenticity", "User represented themselves accurately in pictures, and overall profile attributes.", "OK");
        }
        void submitclicked(System.Object sender, System.EventArgs e)
        {
            rateuser();
        }
        /// <summary>
        /// Validation runs before any network work. Only a missing authenticity score shows an
        /// alert; a missing quility or follow score returns silently, so tapping submit appears to
        /// do nothing.
        /// </summary>
        void rateuser()
        {
            if (answer == "yes")
            {
                if (accuracy<1)
                {
                    DisplayAlert("", Constants.authenticity_nullcheck, "ok");
                    return;
                }

            }
            if (quility < 1)
            {
                return;
            }
            if (follow < 1)
            {
                return;
            }

            // This try catches only what is thrown on the calling thread, such as the connectivity
            // check or the thread start; failures inside the thread's lambda are not caught here.
            try
            {
                // When offline, the server is never called; the else branch alerts and logs
                // instead.
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The request runs on a new thread so the UI stays responsive; every UI change
                    // after the call is marshalled back with BeginInvokeOnMainThread.
                    new System.Threading.Thread(async () =>
                    {

                        // Sends the logged-in user's id, the rated user's id, the action, the
                        // three scores and the match's gender through Helperclass.CallServer.
                        Rateuser response = await Helperclass.CallServer(() => App.restmanager.Rateuser(Constants.LoginUser.id, userid, answer, accuracy, quility, follow, matchusergender, true));
                        // A null error is the success path, but fields are updated only when the
                        // message matches this exact string; any other message is ignored and the
                        // popup stays open.
                        if (response.error == null)
                        {
                            if (response.message == "Request completed successfully.")
                            {
                                // The four quadator aggregate values are copied into the cached
                                // login user unrounded.
                                Constants.LoginUser.quadatorPictureAccuracy = response.data.quadatorPictureAccuracy;
                                Constants.LoginUser.quadatorCommunicationQuality = response.data.quadatorCommunicationQuality;
                                Constants.LoginUser.quadatorFollowThrough = response.data.quadatorFollowThrough;
                                Constants.LoginUser.quadatorAvgUserRating = response.data.quadatorAvgUserRating;
                                // The my* ratings are copied only when both the match's gender and
                                // the logged-in user's gender are "male", compared
                                // case-insensitively. Each is rounded to one decimal place, so
                                // 4.26 becomes 4.3.
                                if (matchusergender.ToLower()=="male" && Constants.LoginUser.gender.ToLower() == "male")
                                {
                                    Constants.LoginUser.profileRating = Math.Round(response.data.myProfileRating, 1);
                                    Constants.LoginUser.communicationRating = Math.Round(response.data.myCommunicationRating, 1);
                                    Constants.LoginUser.followRating = Math.Round(response.data.myFollowRating, 1);
                                    Constants.LoginUser.rating = Math.Round(response.data.myRating, 1);
                                }
                                // currentcontext is set to "ChatView" before the popup is popped
                                // and cached messages are reloaded, so the reload runs with the
                                // chat context already in place.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    PubnubHelper.currentcontext = "ChatView";
                                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                                    PubnubHelper.LoadcachedMessages();
                                });

                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // This error code means the profile no longer exists; the handler
                                // alerts, calls Profiledelete and returns before the generic
                                // connectivity alert.
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                    return;
                                }
                                // Any other server error is shown as a connectivity problem, and
                                // the raw error string is logged.
                                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "Swiping2"));
                            });

                        }
                    }).Start();

                }
                else
                {
                    // Offline case: the failure is logged as "Connection issue", since there is no
                    // server response.
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection issue","Swiping2"));
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown before the thread starts get the same alert, and their message
                // is logged.
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e.Message, "Swiping2"));
            }
        }

        /// <summary>
        /// On leaving, the parent's transition is reset to SlideFromRight for the next navigation.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so the back button does not
        /// close this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The chat context is cleared while this page is showing; a successful rating sets it
            // back to "ChatView".
            PubnubHelper.currentcontext = "";
        }
    }
}
