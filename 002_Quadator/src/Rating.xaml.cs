/*
 * Shows a set of ratings next to the logged-in user's averages, and removes itself from the main
 * navigation stack when its back control is tapped. The constructor fills the labels once. In
 * "fromchat" mode the per-category ratings come from the passed Match; otherwise they come from
 * Constants.LoginUser, and the averages come from LoginUser in both modes. Exceptions during setup
 * go to Crashlytics instead of being thrown, so labels may stay partly filled.
 */
using System;
using Xamarin.Forms;
using CrashlyticsKit;

namespace Quadator
{

    public partial class Rating : ContentPage
    {
        string usermode;
        Match userrate;
        MyLikes currentParent;

        public Rating(string _usermode, Match _userrate, MyLikes _currentParent)
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                this.currentParent = _currentParent;
                this.usermode = _usermode;
                this.userrate = _userrate;
                // The comparison is exact and case-sensitive, so any other value, including null,
                // takes the LoginUser branch.
                if (_usermode == "fromchat")
                {
                    rateno.Text = _userrate.rating.ToString();
                    average.Text = "average: " + Quadator.Constants.LoginUser.quadatorAvgUserRating.ToString();
                    rate1.Text = _userrate.profileRating.ToString();
                    accuracyaverage.Text = Quadator.Constants.LoginUser.quadatorPictureAccuracy.ToString();
                    Communicationrate.Text = _userrate.communicationRating.ToString();
                    Communicationaverage.Text = Quadator.Constants.LoginUser.quadatorCommunicationQuality.ToString();
                    Followrate.Text = _userrate.followRating.ToString();
                    Followaverage.Text = Quadator.Constants.LoginUser.quadatorFollowThrough.ToString();
                }
                else
                {
                    rateno.Text = Quadator.Constants.LoginUser.rating.ToString();
                    average.Text = "average: " + Quadator.Constants.LoginUser.quadatorAvgUserRating.ToString();
                    rate1.Text = Quadator.Constants.LoginUser.profileRating.ToString();
                    accuracyaverage.Text = Quadator.Constants.LoginUser.quadatorPictureAccuracy.ToString();
                    Communicationrate.Text = Quadator.Constants.LoginUser.communicationRating.ToString();
                    Communicationaverage.Text = Quadator.Constants.LoginUser.quadatorCommunicationQuality.ToString();
                    Followrate.Text = Quadator.Constants.LoginUser.followRating.ToString();
                    Followaverage.Text = Quadator.Constants.LoginUser.quadatorFollowThrough.ToString();
                }
            }
            catch (Exception exception)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(exception, "Rating"));
            }
        }
        void BackClicked(object sender, EventArgs e)
        {
            this.back();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resets the shared PubnubHelper.currentcontext to an empty string every time this
            // page becomes visible.
            Quadator.PubnubHelper.currentcontext = "";
        }
        void back()
        {
            try
            {
                // The page's parent gets a transition type before the pop: slide from left on iOS,
                // slide from right on Android. If the parent is not a TransitionNavigationPage,
                // the cast gives null and the empty catch swallows the exception, so no pop
                // happens. On any other platform neither branch runs. PopAsync is not awaited.
                if (Quadator.App.currentPlatform == "iOS")
                {
                    Quadator.TransitionNavigationPage parent = this.Parent as Quadator.TransitionNavigationPage;
                    parent.TransitionType = Quadator.TransitionType.SlideFromLeft;
                    Quadator.App.MainNavigationPage.PopAsync(true);
                }
                if (Quadator.App.currentPlatform == "Android")
                {
                    Quadator.TransitionNavigationPage transi = this.Parent as Quadator.TransitionNavigationPage;
                    transi.TransitionType = Quadator.TransitionType.SlideFromRight;
                    Quadator.App.MainNavigationPage.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so only BackClicked leaves the
        /// page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

    }
}
