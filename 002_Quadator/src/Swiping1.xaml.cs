/*
 * A popup asks whether the user went on a date with a named person, and tapping yes or no
 * highlights that button and passes "yes" or "no" to saveaction. When the dated flag is set and
 * the logged-in user's gender is male, the answer goes to the server on a background thread. On
 * success the popup updates the logged-in user's rating fields, closes and restores the chat
 * context. Otherwise it is replaced by a Swiping2 popup carrying the same answer. OnAppearing
 * clears the chat context, and only the success path sets it back to "ChatView".
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CrashlyticsKit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System.Threading;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;

namespace Quadator
{
    public partial class Swiping1 : PopupPage
    {
        /// <summary>
        /// The name, gender and id of the other person are kept so they can be forwarded unchanged
        /// to Swiping2 or to the server call.
        /// </summary>
        string _currentuser;
        string _gender;
        int _userid;
        bool _isdated;
        #region init
        public Swiping1(string _name, int userid, string gender, bool isdated)
        {
            // InitializeComponent builds the named XAML elements, so it has to run before
            // wantdate, yes or no are touched.
            InitializeComponent();
            try
            {
                _currentuser = _name;
                _userid = userid;
                _gender = gender;
                _isdated = isdated;
                // The question is built from the constructor's name argument, for example "Did you
                // go on a date with Sam?".
                wantdate.Text = "Did you go on a date with " + _name + "?";
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");


            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Swiping1)));
            }
        }
        #endregion
        #region Button Action
        void yes_clickedAsync(object sender, EventArgs e)
        {
            try
            {
                // The chosen button gets the filled colour with white text, and the other returns
                // to a grey outline; no_clickedAsync applies the mirror image.
                yes.BackgroundColor = Color.FromHex("#6f1e5b");
                yes.BorderColor = Color.Transparent;
                yes.TextColor = Color.FromHex("#ffffff");
                no.BackgroundColor = Color.Transparent;
                no.BorderColor = Color.FromHex("#666666");
                no.TextColor = Color.FromHex("#666666");
                saveaction("yes");
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Swiping1)));
            }
        }

        void no_clickedAsync(object sender, EventArgs e)
        {
            try
            {
                yes.BackgroundColor = Color.Transparent;
                yes.BorderColor = Color.FromHex("#666666");
                yes.TextColor = Color.FromHex("#666666");
                no.BackgroundColor = Color.FromHex("#6f1e5b");
                no.BorderColor = Color.Transparent;
                no.TextColor = Color.FromHex("#ffffff");
                saveaction("no");
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Swiping1)));
            }


        }
        #endregion
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
        }
        #region user defined method
        private void saveaction(string _action)
        {


            // The gender is lower-cased before the comparison, so "Male" or "MALE" also take the
            // server branch; any other combination goes straight to Swiping2.
            if (_isdated && Constants.LoginUser.gender.ToLower() == "male")
            {
                try
                {
                    // Connectivity is checked before any thread is started, so an offline tap only
                    // shows the alert and logs a "Connection error" entry.
                    if (CrossConnectivity.Current.IsConnected)
                    {


                        // The request runs off the UI thread, which is why every page or popup
                        // change inside this lambda is wrapped in Device.BeginInvokeOnMainThread.
                        Thread thread = new Thread(async () => {

                            var response = await Helperclass.CallServer(() => App.restmanager.DatingAnswer(Constants.LoginUser.id,_userid,_action,true));

                            if (response.error == null)
                            {
                                // The popup closes only when the message matches this exact text;
                                // a reply with no error and any other message leaves it open with
                                // no alert.
                                if (response.message == "Request completed successfully.")
                                {


                                    // The four rating values are copied onto the shared logged-in
                                    // user before the UI is touched, so code reading
                                    // Constants.LoginUser afterwards sees the new ratings.
                                    Constants.LoginUser.quadatorPictureAccuracy = response.data.quadatorPictureAccuracy;
                                    Constants.LoginUser.quadatorCommunicationQuality = response.data.quadatorCommunicationQuality;
                                    Constants.LoginUser.quadatorFollowThrough = response.data.quadatorFollowThrough;
                                    Constants.LoginUser.quadatorAvgUserRating = response.data.quadatorAvgUserRating;
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        // The context is set back to "ChatView" before cached
                                        // messages are loaded, undoing the empty value that
                                        // OnAppearing set.
                                        PubnubHelper.currentcontext = "ChatView";
                                        PopupNavigation.Instance.PopAsync(true);
                                        PubnubHelper.LoadcachedMessages();
                                    });
                                }
                            }
                            else
                            {
                                // Alerts touch the page, so this branch moves them onto the UI
                                // thread, as the success branch does with the popup.
                                Device.BeginInvokeOnMainThread(() => {

                                    // This error code leads to the profile-deleted message
                                    // followed by Helperclass.Profiledelete; every other error
                                    // shows the connectivity message and is logged.
                                    if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                    {
                                        DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                        Helperclass.Profiledelete();
                                    }
                                    else
                                    {
                                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, nameof(Swiping1)));

                                    }
                                });
                            }
                        });
                        thread.Start();

                    }
                    else
                    {
                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection error", nameof(Swiping1)));

                    }
                }
                catch (Exception ex)
                {
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Swiping1)));
                }
            }
            else
            {
                // The current popup is popped before Swiping2 is pushed, so only one of the two
                // popups is on the stack.
                PopupNavigation.Instance.PopAsync(true);
                App.Navigation.PushPopupAsync(new Swiping2(_currentuser,_action,_userid,_gender), true);
            }
        }
        protected override bool OnBackButtonPressed()
        {

            // Returning true swallows the hardware back button, so the popup can only be left by
            // answering.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The chat context is emptied while the popup is visible.
            PubnubHelper.currentcontext = "";
        }
        #endregion
    }
}
