/*
 * Shows another user's profile from a Match object on a Xamarin.Forms page. The constructor hides
 * the navigation bar, stores the match and the mode string, and calls getvalues, which fills the
 * labels, the optional detail rows and up to five photo slots. OnAppearing then shows or hides the
 * distance tab and turns the block control on or off according to the mode. backClicked pops the
 * page from the app's main navigation stack with a slide-from-left transition. Exceptions in the
 * constructor, getvalues and backClicked are sent to Crashlytics and not rethrown, so a failure
 * partway leaves the page with whatever had been set before it.
 */
using System;
using CrashlyticsKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchUserProfile : ContentPage
    {
        /// <summary>
        /// Profile being shown, set once in the constructor and read only by getvalues; if it is
        /// null, getvalues throws on its first access and the exception is only recorded.
        /// </summary>
        private Match _currentmatch;
        /// <summary>
        /// Number of photo slots getvalues made visible, from 1 to 5; an empty image list still
        /// counts as 1 because the placeholder fills the first slot.
        /// </summary>
        int profileImageCount;
        /// <summary>
        /// Mode passed by the caller; OnAppearing compares it case-sensitively against
        /// "fromuserprofile" and treats any other value, null included, as the default mode.
        /// </summary>
        private string usermode;
        public MatchUserProfile(string _usermode, Match _user)
        {
            // Must run before the try block, because the named controls used below and in
            // getvalues are only created by this call.
            InitializeComponent();

            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                // The indicator starts hidden; nothing shown in this class makes it visible again.
                RActiveIndicator.IsVisible = false;
                
                _currentmatch = _user;
                usermode = _usermode;


                // Runs only after both fields are assigned, because getvalues reads _currentmatch
                // and would otherwise fail on null.
                getvalues();
                
                backarrow.Source = "backarrow.png";
                next.Source = "";
            }
            catch (Exception e)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchUserProfile"));
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reset on every appearance, including when the user returns to this page from a page
            // pushed above it, not just on first display.
            PubnubHelper.currentcontext = "";
            if (usermode == "fromuserprofile")
            {
                // In this mode the distance tab is hidden, and the block control is disabled with
                // white text.
                distancetab.IsVisible = false;
                block.IsEnabled = false;
                block.TextColor = Color.FromHex("#ffffff");
            }
            else
            {
                // Any other mode restores the visible tab and the enabled, coloured block control,
                // so each appearance sets both states explicitly.
                distancetab.IsVisible = true;
                block.IsEnabled = true;
                block.TextColor = Color.FromHex("#6f1e5b");
            }
        }

        /// <summary>
        /// Both platform branches do the same thing, and any platform other than iOS or Android
        /// does nothing. If the parent is not a TransitionNavigationPage, the as cast yields null
        /// and setting TransitionType throws, which the catch records.
        /// </summary>
        private void backClicked(object sender, EventArgs e)
        {
            try
            {
                if (App.currentPlatform == "iOS")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
                    // The returned task is not awaited, so the handler returns before the pop
                    // animation finishes.
                    App.MainNavigationPage.PopAsync(true);
                }
                if (App.currentPlatform == "Android")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
                    App.MainNavigationPage.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(
                    Helperclass.GenerateExceptionData(ex, "MatchUserProfile"));
            }
        }

        private void getvalues()
        {
            try
            {
                // ToLower is called without a null check, so a null gender throws here, skips
                // every field below and leaves the page with its XAML defaults. Only "female" in
                // any casing hides the rating; every other value shows it.
                if (_currentmatch.gender.ToLower() == "female")
                {
                    userRate.Text = "";
                    ratingStar.IsVisible = false;
                }
                else
                {
                    userRate.Text = _currentmatch.rating.ToString();
                    ratingStar.IsVisible = true;

                }

                // For example, first name Sam and age 24 give "Sam, 24".
                Username.Text = _currentmatch.firstName +", "+ _currentmatch.age;
                // Null or empty location becomes an empty label; any other value is trimmed of
                // surrounding whitespace.
                address.Text = !string.IsNullOrEmpty(_currentmatch.currentLocation)? _currentmatch.currentLocation.Trim() : "";
                // Feet 5 and inches 10 give "5' 10''", with two apostrophes marking inches.
                string heightinfo = _currentmatch.heightFeet + @"' " + _currentmatch.heightInch + @"''";
                height.Text = heightinfo;
                // A null or empty distance reads "0 mi away"; "3.2" reads "3.2 mi away".
                distance.Text = (!string.IsNullOrEmpty(_currentmatch.distanceMilesFromMe)? _currentmatch.distanceMilesFromMe : "0") + " mi away";
                about.Text = _currentmatch.aboutMe;
                Picturerating.Text = _currentmatch.profileRating.ToString();
                Communicationrating.Text = _currentmatch.communicationRating.ToString();
                Followrating.Text = _currentmatch.followRating.ToString();
                // Each optional detail below follows one rule: its row is shown only when the
                // value is neither null nor empty. A whitespace-only value still shows its row.
                // When a row is hidden, its label text is left unchanged.
                if (_currentmatch.fraternitySorority != null && _currentmatch.fraternitySorority != "")
                {
                    fraternitysorority.Text = _currentmatch.fraternitySorority;
                    Fraternitystack.IsVisible = true;
                }
                else
                {
                    Fraternitystack.IsVisible = false;
                }

                if (_currentmatch.tobacco != null && _currentmatch.tobacco != "")
                {
                    tobacco.Text = _currentmatch.tobacco;
                    tobaccostack.IsVisible = true;
                }
                else
                {
                    tobaccostack.IsVisible = false;
                }
                if (_currentmatch.alcohol != null && _currentmatch.alcohol != "")
                {
                    alcohol.Text = _currentmatch.alcohol;
                    alcoholstack.IsVisible = true;
                }
                else
                {
                    alcoholstack.IsVisible = false;
                }
                if (_currentmatch.exercise != null && _currentmatch.exercise != "")
                {
                    exercise.Text = _currentmatch.exercise;
                    exercisestack.IsVisible = true;
                }
                else
                {
                    exercisestack.IsVisible = false;
                }
                if (_currentmatch.education != null && _currentmatch.education != "")
                {
                    education.Text = _currentmatch.education;
                    educationstack.IsVisible = true;
                }
                else
                {
                    educationstack.IsVisible = false;
                }

                if (_currentmatch.haveKids != null && _currentmatch.haveKids != "")
                {
                    haveKids.Text = _currentmatch.haveKids;
                    havekidstack.IsVisible = true;
                }
                else
                {
                    havekidstack.IsVisible = false;
                }
                if (_currentmatch.wantKids != null && _currentmatch.wantKids != "")
                {
                    wantKids.Text = _currentmatch.wantKids;
                    wantkidstack.IsVisible = true;
                }
                else
                {
                    wantkidstack.IsVisible = false;
                }
                if (_currentmatch.politicalViewpoint != null && _currentmatch.politicalViewpoint != "")
                {
                    politicalViewpoint.Text = _currentmatch.politicalViewpoint;
                    polstack.IsVisible = true;
                }
                else
                {
                    polstack.IsVisible = false;
                }

                // A null image list throws here and is only recorded. With at least one image,
                // every slot is first hidden and given the placeholder, so the switch only has to
                // reveal the slots it fills.
                if (_currentmatch.profileImages.Count > 0)
                {
                    profile1.IsVisible = false;
                    first.IsVisible = false;
                    profile2.IsVisible = false;
                    second.IsVisible = false;
                    profile3.IsVisible = false;
                    third.IsVisible = false;
                    profile4.IsVisible = false;
                    fourth.IsVisible = false;
                    profile5.IsVisible = false;
                    fifth.IsVisible = false;
                    // The string is converted implicitly to an ImageSource.
                    profileimage1.Source = "dummyprofile";
                    profileimage2.Source = "dummyprofile";
                    profileimage3.Source = "dummyprofile";
                    profileimage4.Source = "dummyprofile";
                    profileimage5.Source = "dummyprofile";
                    // Each case fills slots 1 to N from images 0 to N-1 and shows both controls of
                    // each of those slots; slots above N keep the hidden placeholder from the
                    // reset above.
                    switch (_currentmatch.profileImages.Count)
                    {
                        case 1:
                            profileimage1.Source = _currentmatch.profileImages[0].imagePath;
                            first.IsVisible = true;
                            profile1.IsVisible = true;
                            profileImageCount = 1;
                            break;
                        case 2:
                            profileimage1.Source = _currentmatch.profileImages[0].imagePath;
                            first.IsVisible = true;
                            profile1.IsVisible = true;

                            profile2.IsVisible = true;
                            profileimage2.Source = _currentmatch.profileImages[1].imagePath;
                            second.IsVisible = true;
                            profileImageCount = 2;

                            break;
                        case 3:
                            profileimage1.Source = _currentmatch.profileImages[0].imagePath;
                            first.IsVisible = true;
                            profile1.IsVisible = true;

                            profile2.IsVisible = true;
                            profileimage2.Source = _currentmatch.profileImages[1].imagePath;
                            second.IsVisible = true;

                            profile3.IsVisible = true;
                            profileimage3.Source = _currentmatch.profileImages[2].imagePath;
                            third.IsVisible = true;
                            profileImageCount = 3;

                            break;
                        case 4:
                            profileimage1.Source = _currentmatch.profileImages[0].imagePath;
                            first.IsVisible = true;
                            profile1.IsVisible = true;

                            profile2.IsVisible = true;
                            profileimage2.Source = _currentmatch.profileImages[1].imagePath;
                            second.IsVisible = true;

                            profile3.IsVisible = true;
                            profileimage3.Source = _currentmatch.profileImages[2].imagePath;
                            third.IsVisible = true;

                            profile4.IsVisible = true;
                            profileimage4.Source = _currentmatch.profileImages[3].imagePath;
                            fourth.IsVisible = true;
                            profileImageCount = 4;

                            break;

                        case 5:
                            profileimage1.Source = _currentmatch.profileImages[0].imagePath;
                            first.IsVisible = true;
                            profile1.IsVisible = true;

                            profile2.IsVisible = true;
                            profileimage2.Source = _currentmatch.profileImages[1].imagePath;
                            second.IsVisible = true;

                            profile3.IsVisible = true;
                            profileimage3.Source = _currentmatch.profileImages[2].imagePath;
                            third.IsVisible = true;

                            profile4.IsVisible = true;
                            profileimage4.Source = _currentmatch.profileImages[3].imagePath;
                            fourth.IsVisible = true;

                            profile5.IsVisible = true;
                            profileimage5.Source = _currentmatch.profileImages[4].imagePath;
                            fifth.IsVisible = true;
                            profileImageCount = 5;

                            break;

                        // Reached only for counts above five, since zero goes to the else branch.
                        // For example, seven images fill slots 1 to 5 with images 0 to 4, the last
                        // two are never shown, and the count is capped at 5.
                        default:
                            profileimage1.Source = _currentmatch.profileImages[0].imagePath;
                            first.IsVisible = true;
                            profile1.IsVisible = true;

                            profile2.IsVisible = true;
                            profileimage2.Source = _currentmatch.profileImages[1].imagePath;
                            second.IsVisible = true;

                            profile3.IsVisible = true;
                            profileimage3.Source = _currentmatch.profileImages[2].imagePath;
                            third.IsVisible = true;

                            profile4.IsVisible = true;
                            profileimage4.Source = _currentmatch.profileImages[3].imagePath;
                            fourth.IsVisible = true;

                            profile5.IsVisible = true;
                            profileimage5.Source = _currentmatch.profileImages[4].imagePath;
                            fifth.IsVisible = true;
                            profileImageCount = 5;
                            break;


                    }
                }
                else
                {
                    // With no images, only the first slot is shown, holding the placeholder, and
                    // the other four are hidden explicitly.
                    profileimage1.Source = "dummyprofile";

                    first.IsVisible = true;
                    profile1.IsVisible = true;
                    profileImageCount = 1;

                    profile2.IsVisible = false;
                    second.IsVisible = false;

                    profile3.IsVisible = false;
                    third.IsVisible = false;

                    profile4.IsVisible = false;
                    fourth.IsVisible = false;

                    profile5.IsVisible = false;
                    fifth.IsVisible = false;


                }

                // Unlike the check at the top, this one handles null and trims, so " Male " counts
                // as male. The two checks differ: a gender such as "other" shows the rating number
                // near the name but hides all three rating sections.
                if ((!string.IsNullOrEmpty(_currentmatch.gender) ? _currentmatch.gender.ToLower().Trim() : "") == "male")
                {
                    RatingsStack.IsVisible = true;
                    RatingsStackSecondSection.IsVisible = true;
                    RatingsStackThirdSection.IsVisible = true;
                }
                else
                {
                    RatingsStack.IsVisible = false;
                    RatingsStackSecondSection.IsVisible = false;
                    RatingsStackThirdSection.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                // Reports the failure under the page name; controls set before the exception keep
                // their values, and the rest stay as the XAML defines them.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchUserProfile"));
            }


        }
    }
}
