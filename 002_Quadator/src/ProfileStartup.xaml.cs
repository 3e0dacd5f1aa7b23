/*
 * Steps a new user through profile setup as a carousel of pages and checks each forward swipe
 * before letting it stand. The constructor registers the carousel in App.mainCarouselPage and sets
 * Constants.isEditProfileOpen. Each page change runs OnCurrentPageChanged, which compares the type
 * of the page just left (previousPage) with the page now shown. It checks the answers those pages
 * write into Constants.LoginUser and related App/Constants flags. If a required answer is missing,
 * it shows an alert and goBack moves the carousel one page back. The hardware back button is
 * swallowed so the carousel cannot be left that way.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using static Quadator.App;
using static Quadator.Constants;
using FFImageLoading;
using FFImageLoading.Transformations;
using static Quadator.Helperclass;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using CrashlyticsKit;
using CrashlyticsKit.Abstractions;
using Xamarin.Essentials;
using static Rg.Plugins.Popup.Extensions.NavigationExtensions;
using static GeoCoordinatePortable.GeoCoordinate;
using NLog;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ProfileStartup : CarouselPage

    {

        /// <summary>
        /// Last page the step validator accepted. Null means the next page change only records the
        /// page and checks nothing, which is the state after a fresh start or a failed
        /// ProfileSetup1 check.
        /// </summary>
        public ContentPage previousPage = null;
        public bool didSelectDob = false;

        public ProfileStartup()

        {

            // Runs before the try, so a XAML load failure is not caught or recorded here.
            InitializeComponent();

            try
            {

                // goBack reaches the carousel through this static rather than through this, so it
                // must be set before any page change is handled.
                App.mainCarouselPage = this;
                Constants.isEditProfileOpen = true;

                NavigationPage.SetHasNavigationBar(this, false);

                // An empty title keeps a back button on pages pushed above this one from showing
                // text.
                NavigationPage.SetBackButtonTitle(this, "");

            }
            catch (Exception ex)

            {
                // Setup failures are recorded to Crashlytics instead of being thrown, so the page
                // still opens.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileStartup"));
            }

        }



        protected override void OnCurrentPageChanged()

        {

            Console.Write(CurrentPage);
            try
            {
                // Children are matched by type, not by reference, so each page type is expected to
                // appear once. When previousPage is null, the loop records the match without
                // breaking and runs through the remaining children.
                for (int i = 0; i < this.Children.Count; i++)
                {
                    if (this.CurrentPage.GetType() == Children[i].GetType())
                    {
                        if (previousPage == null)
                        {
                            previousPage = Children[i];

                        }
                        else
                        {

                            //Basic profile
                            if (previousPage.GetType().ToString() == "Quadator.ProfileSetup1")
                            {
                                // Leaving the basic page clears previousPage first. After a
                                // failure, goBack sets CurrentPage, which raises this handler
                                // again, and the null makes that call just record ProfileSetup1 as
                                // the new starting point. For example, swiping 0→1 with no gender
                                // shows the alert, goes back to child 0 and records it.
                                if (CurrentPage.GetType().ToString() == "Quadator.ProfileSetup2" || CurrentPage.GetType().ToString() == "Quadator.InitiateRequest")
                                {
                                    previousPage = null;
                                    // Gender is checked before interestedIn, and only the first
                                    // missing answer is reported.
                                    if (string.IsNullOrEmpty(Constants.LoginUser.gender))
                                    {
                                        DisplayAlert("Information", Constants.gender_nullcheck, "OK");
                                        // DisplayAlert is not awaited, so the carousel moves back
                                        // while the alert is still open.
                                        goBack();
                                        break;

                                    }
                                    else if (string.IsNullOrEmpty(Constants.LoginUser.interestedIn))
                                    {
                                        DisplayAlert("Information", Constants.interestedIn_nullcheck, "OK");
                                        goBack();
                                        break;
                                    }
                                    else
                                    {
                                        previousPage = CurrentPage;
                                    }
                                }

                            }

                            //height
                            if ((previousPage.GetType().ToString() == "Quadator.ProfileSetup2") || (previousPage.GetType().ToString() == "Quadator.InitiateRequest"))
                            {
                                if (CurrentPage.GetType().ToString() == "Quadator.ProfileSetup6")
                                {
                                    if (Constants.LoginUser.heightFeet == 0)
                                    {
                                        DisplayAlert("Information", Constants.height_nullcheck, "OK");
                                        goBack();
                                        break;
                                    }
                                    //DOB
                                    else if (!App.didSelectDob)
                                    {
                                        DisplayAlert("Information", Constants.dob_nullcheck, "OK");
                                        goBack();
                                        break;
                                    }
                                    else
                                    {
                                        ProfileSetup2 setup2 = previousPage as ProfileSetup2;
                                        // fraternitySorority is required only when
                                        // App.isAgeAbove25 is false. An older user may leave it
                                        // empty.
                                        if (App.isAgeAbove25 == false && string.IsNullOrEmpty(Constants.LoginUser.fraternitySorority))
                                        {
                                            DisplayAlert("Information", Constants.fraternitySorority_nullcheck, "OK");
                                            goBack();
                                            break;
                                        }
                                        else
                                        {
                                            previousPage = CurrentPage;
                                        }
                                    }
                                }

                            }


                            // Going forward from InitiateRequest requires LoginUser.mode to be
                            // chosen.
                            if (previousPage.GetType().ToString() == "Quadator.InitiateRequest" && CurrentPage.GetType().ToString() == "Quadator.ProfileSetup2")
                            {
                                if (String.IsNullOrEmpty(Constants.LoginUser.mode))
                                {
                                    DisplayAlert("Information", "Please select either Initiate or Receive", "OK");
                                    goBack();
                                    break;
                                }
                                else
                                {
                                    previousPage = CurrentPage;
                                }
                            }

                            // Moving back from InitiateRequest to ProfileSetup1 is accepted
                            // without checks.
                            if (previousPage.GetType().ToString() == "Quadator.InitiateRequest" && CurrentPage.GetType().ToString() == "Quadator.ProfileSetup1")
                            {
                                previousPage = CurrentPage;
                            }

                            //ethinicity

                            if (previousPage.GetType().ToString() == "Quadator.ProfileSetup6" && CurrentPage.GetType().ToString() == "Quadator.ProfileSetup3")
                            {
                                // Ethnicity is read from Constants, not LoginUser. It must be
                                // non-null and non-empty. The same rule applies whether
                                // ProfileSetup6 leads to ProfileSetup3 or straight to AboutUser.
                                if (Constants.ethnicity == null || Constants.ethnicity.Length == 0)
                                {
                                    DisplayAlert("Information", Constants.ethnicity_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else
                                {
                                    previousPage = CurrentPage;
                                }
                            }

                            if (previousPage.GetType().ToString() == "Quadator.ProfileSetup6" && CurrentPage.GetType().ToString() == "Quadator.AboutUser")
                            {
                                if (Constants.ethnicity == null || Constants.ethnicity.Length == 0)
                                {
                                    DisplayAlert("Information", Constants.ethnicity_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else
                                {
                                    previousPage = CurrentPage;
                                }
                            }




                            if (previousPage.GetType().ToString() == "Quadator.ProfileSetup3" && CurrentPage.GetType().ToString() == "Quadator.ProfileSetup4")
                            {
                                // Tobacco, alcohol and exercise are checked in that order. The
                                // first empty one produces the only alert, so a user missing all
                                // three sees the tobacco message first.
                                if (string.IsNullOrEmpty(Constants.LoginUser.tobacco))
                                {
                                    DisplayAlert("Information", Constants.tobacco_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else if (string.IsNullOrEmpty(Constants.LoginUser.alcohol))
                                {
                                    DisplayAlert("Information", Constants.alcohol_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else if (string.IsNullOrEmpty(Constants.LoginUser.exercise))
                                {
                                    DisplayAlert("Information", Constants.exercise_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else
                                {
                                    previousPage = CurrentPage;
                                }
                            }

                            if (previousPage.GetType().ToString() == "Quadator.ProfileSetup4" && CurrentPage.GetType().ToString() == "Quadator.ProfileSetup5")
                            {
                                // Both kids answers must be present before ProfileSetup5 is
                                // accepted, checked in this order.
                                if (string.IsNullOrEmpty(Constants.LoginUser.haveKids))
                                {
                                    DisplayAlert("Information", Constants.haveKids_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else if (string.IsNullOrEmpty(Constants.LoginUser.wantKids))
                                {
                                    DisplayAlert("Information", Constants.wantKids_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else
                                {
                                    previousPage = CurrentPage;
                                }
                            }

                            if (previousPage.GetType().ToString() == "Quadator.ProfileSetup5" && CurrentPage.GetType().ToString() == "Quadator.AboutUser")
                            {
                                // Leaving ProfileSetup5 for AboutUser requires education and
                                // politicalViewpoint.
                                if (string.IsNullOrEmpty(Constants.LoginUser.education))
                                {
                                    DisplayAlert("Information", Constants.income_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else if (string.IsNullOrEmpty(Constants.LoginUser.politicalViewpoint))
                                {
                                    DisplayAlert("Information", Constants.political_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else
                                {
                                    previousPage = CurrentPage;
                                }
                            }


                            if (previousPage.GetType().ToString() == "Quadator.AboutUser" && CurrentPage.GetType().ToString() == "Quadator.Searchpreferance")
                            {
                                // The direct cast assumes the previous page really is an
                                // AboutUser, which the type-name test above guarantees.
                                AboutUser setup5 = (AboutUser)previousPage;
                                // At least two pictures are needed. For example, imagecount 1
                                // shows Picture_nullcheck and goes back, while 2 moves on to the
                                // aboutMe check.
                                if (setup5.imagecount <= 1)
                                {

                                    DisplayAlert("Information", Constants.Picture_nullcheck, "OK");
                                    goBack();
                                    break;

                                }
                                else if (string.IsNullOrEmpty(Constants.LoginUser.aboutMe))
                                {
                                    DisplayAlert("Information", Constants.aboutMe_nullcheck, "OK");
                                    goBack();
                                    break;
                                }
                                else
                                {
                                    previousPage = CurrentPage;
                                }


                            }


                            // Any change that reaches here, including pairs with no rule such as
                            // backward swipes, becomes the new baseline, and the loop stops after
                            // the first matching child.
                            previousPage = CurrentPage;
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)

            {
                // A failure while validating is only recorded. The carousel stays on whatever page
                // it is showing.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileStartup"));
            }

        }

        /// <summary>
        /// Steps the carousel one page back from the page now shown. Setting CurrentPage raises
        /// OnCurrentPageChanged again.
        /// </summary>
        void goBack()
        {
            try
            {
                // IndexOf returns -1 if the current page is not among the children.
                int PreviousIndex = App.mainCarouselPage.Children.IndexOf(App.mainCarouselPage.CurrentPage);
                // Clamping makes index 0 (or -1) go to child 0 instead of an invalid index. For
                // example, current index 3 gives child 2, and 0 or -1 gives child 0.
                if (PreviousIndex < 1)
                    PreviousIndex = 1;
                App.mainCarouselPage.CurrentPage = App.mainCarouselPage.Children[PreviousIndex - 1];
            }
            catch (Exception ex)

            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileStartup"));
            }
        }


        /// <summary>
        /// Returning true marks the hardware back press as handled, so it never leaves the setup
        /// carousel. Pages can only be changed by swiping or through goBack.
        /// </summary>
        protected override bool OnBackButtonPressed()

        {



            return true;

        }



    }

}
