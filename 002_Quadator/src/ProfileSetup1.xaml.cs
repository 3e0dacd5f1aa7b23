/*
 * Runs the first profile-setup step inside the app's main carousel, where the user picks their own
 * gender and whom they are interested in. Each pick restyles the buttons and writes the value to
 * Constants.LoginUser and to App flags. When the pair is female and interested in male, an
 * InitiateRequest page is inserted at carousel index 1. Any other pick removes that page and keeps
 * it in initiateOptionPage so it can be put back later. A location lookup runs on construction, or
 * after stored choices are replayed in edit mode, and nextstep_clicked checks both picks before
 * moving the carousel on.
 */
using System;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace Quadator
{
    public partial class ProfileSetup1 : ContentPage
    {
        private string _gender;
        private string _interested;
        /// <summary>
        /// Holds the InitiateRequest page taken out of the carousel so that inserting it again
        /// reuses the same instance; it is null until the first removal, and a new page is built in
        /// that case.
        /// </summary>
        private ContentPage initiateOptionPage;

        public ProfileSetup1()
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                _gender = "";
                _interested = "";
                // Outside edit mode the location is fetched here; in edit mode SetInitiateEditMode
                // fetches it, but only when the profile load has completed.
                if (App.profilesetupmode != "edit")
                {
                    // Not awaited, so the constructor returns before permissions or a position are
                    // known; GetlocationAsync catches and logs its own exceptions.
                    GetlocationAsync();
                }

                SetInitiateEditMode();
            }
            catch (Exception ex)
            {
                // Any failure during setup is logged with the page name and the page is still
                // created.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        /// <summary>
        /// Clears LocationWaitflag first; only the background thread below sets it back to true. If
        /// the device is offline, permission is refused, or the rationale alert returns early, the
        /// flag stays false.
        /// </summary>
        private async Task GetlocationAsync()
        {
            Constants.LocationWaitflag = false;
            try
            {
                // With no network connection the whole lookup is skipped and nothing is shown to
                // the user.
                if (CrossConnectivity.Current.IsConnected)
                {
                    try
                    {
                        var status = await CrossPermissions.Current
                            .CheckPermissionStatusAsync(Permission.Location);
                        if (status != PermissionStatus.Granted)
                        {
                            // When the platform says a rationale should be shown, the user only
                            // gets the explanation and no new request is made, so the method ends
                            // without a position.
                            if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(
                                Permission.Location))
                            {
                                await DisplayAlert("Plum",
                                    "Location Permission Denied. This app uses your location to find matches near you.",
                                    "OK");
                                return;
                            }

                            // The result is a dictionary keyed by permission; the location entry
                            // replaces status so the check below sees the user's answer.
                            var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                            status = results[Permission.Location];
                        }

                        if (status == PermissionStatus.Granted)
                        {
                            var locator = CrossGeolocator.Current;
                            // Plugin.Geolocator takes DesiredAccuracy in meters.
                            locator.DesiredAccuracy = 500;
                            Plugin.Geolocator.Abstractions.Position position = null;
                            // The async lambda runs its body only up to the first await on this
                            // thread; the rest continues after GetPositionAsync completes.
                            // GetlocationAsync does not wait for any of it, so callers learn of
                            // completion only through LocationWaitflag.
                            new System.Threading.Thread(async () =>
                            {
                                try
                                {
                                    // Waits at most 10 seconds, with no cancellation token, and
                                    // asks for heading as well.
                                    position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10), null, true);
                                }
                                catch (Exception)
                                {
                                    // A timeout or error leaves the coordinates already on
                                    // LoginUser unchanged.
                                    position = null;
                                }

                                if (position != null)
                                {
                                    Constants.LoginUser.Longitude = position.Longitude;
                                    Constants.LoginUser.Latitude = position.Latitude;
                                }

                                // Set whether or not a position was found, so anything waiting on
                                // the flag continues even without coordinates.
                                Constants.LocationWaitflag = true;
                            }).Start();
                        }
                        else if (status != PermissionStatus.Unknown)
                        {
                            await DisplayAlert("Plum",
                                "Location Permission Denied.This app uses your location to find matches near you.",
                                "OK");
                        }
                    }
                    catch (Exception ex)
                    {
                        CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                            "ProfileSetup1"));
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        /// <summary>
        /// Replays the stored gender and interest through the same methods the buttons use, so
        /// styling, flags and the carousel page end up as if the user had tapped them. Gender runs
        /// before interest; because either method can insert the InitiateRequest page, the later
        /// one inserts it once both isFemale and isInterestedinmale are true.
        /// </summary>
        public void SetInitiateEditMode()
        {
            try
            {
                if (App.profilesetupmode == "edit" && App.isProfileLoadPassComplete)
                {
                    // Compared in lower case, so "Male" and "MALE" both match; any other value
                    // leaves both gender buttons unselected. A null value throws here; the catch
                    // logs it and the rest, including the location fetch, is skipped.
                    switch (Constants.LoginUser.gender.ToLower())
                    {
                        case "male":
                            Getmaleselected();
                            break;
                        case "female":
                            Getfemaleselected();
                            break;
                    }

                    switch (Constants.LoginUser.interestedIn.ToLower())
                    {
                        case "male":
                            Getinterestmale();
                            break;
                        case "female":
                            Getinterestfemale();
                            break;
                        case "everyone":
                            Getinteresteveryone();
                            break;
                    }

                    // Not awaited, as in the constructor.
                    GetlocationAsync();
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        /// <summary>
        /// Interest is checked before gender, so with both empty only the interest message appears.
        /// The alerts are not awaited.
        /// </summary>
        private void nextstep_clicked(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Constants.LoginUser.interestedIn))
                {
                    DisplayAlert("Information", Constants.interestedIn_nullcheck, "OK");
                    return;
                }

                if (string.IsNullOrEmpty(Constants.LoginUser.gender))
                {
                    DisplayAlert("Information", Constants.gender_nullcheck, "OK");
                    return;
                }

                // Moves to the next child by index. On the last child, Children[count] throws, the
                // catch logs it, and the page stays where it is.
                var currentpage = App.mainCarouselPage.Children.IndexOf(App.mainCarouselPage.CurrentPage);
                App.mainCarouselPage.CurrentPage = App.mainCarouselPage.Children[currentpage + 1];
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        private void male_clicked(object sender, EventArgs e)
        {
            Getmaleselected();
        }

        private void female_clicked(object sender, EventArgs e)
        {
            Getfemaleselected();
        }

        private void males_onclicked(object sender, EventArgs e)
        {
            Getinterestmale();
        }

        private void females_onclicked(object sender, EventArgs e)
        {
            Getinterestfemale();
        }

        private void everyone_onclicked(object sender, EventArgs e)
        {
            Getinteresteveryone();
        }

        /// <summary>
        /// The third dot follows whether the InitiateRequest page is currently in the carousel,
        /// since that page adds one child.
        /// </summary>
        public void SetInitateDots()
        {
            ind3.IsVisible = App.isInitatedSectionAdded;
        }

        /// <summary>
        /// Hides all nine dots, then shows one per carousel child; children past the ninth get no
        /// dot. childposition is the zero-based index of the shown page. With 4 children and
        /// childposition 2, ind1 to ind4 are visible and ind3 is styled as current.
        /// </summary>
        public void SetAddDots(int childposition)
        {
            try
            {
                ind1.IsVisible = false;
                ind2.IsVisible = false;
                ind3.IsVisible = false;
                ind4.IsVisible = false;
                ind5.IsVisible = false;
                ind6.IsVisible = false;
                ind7.IsVisible = false;
                ind8.IsVisible = false;
                ind9.IsVisible = false;
                // The loop is i from 0 to Count - 1, and i + 1 picks the matching dot, so with an
                // empty carousel no dot is shown.
                for (var i = 0; i <= App.mainCarouselPage.Children.Count - 1; i++)
                {
                    switch (i + 1)
                    {
                        case 1:
                            ind1.IsVisible = true;
                            SetDotImages(childposition, i, ind1);
                            break;
                        case 2:
                            ind2.IsVisible = true;
                            SetDotImages(childposition, i, ind2);
                            break;
                        case 3:
                            ind3.IsVisible = true;
                            SetDotImages(childposition, i, ind3);
                            break;
                        case 4:
                            ind4.IsVisible = true;
                            SetDotImages(childposition, i, ind4);
                            break;
                        case 5:
                            ind5.IsVisible = true;
                            SetDotImages(childposition, i, ind5);
                            break;
                        case 6:
                            ind6.IsVisible = true;
                            SetDotImages(childposition, i, ind6);
                            break;
                        case 7:
                            ind7.IsVisible = true;
                            SetDotImages(childposition, i, ind7);
                            break;
                        case 8:
                            ind8.IsVisible = true;
                            SetDotImages(childposition, i, ind8);
                            break;
                        case 9:
                            ind9.IsVisible = true;
                            SetDotImages(childposition, i, ind9);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        /// <summary>
        /// The current page gets a 10 by 3 bar image; every other page gets a 5 by 5 gray dot.
        /// </summary>
        private void SetDotImages(int childPosition, int currentposition, Image imgdot)
        {
            try
            {
                if (childPosition == currentposition)
                {
                    imgdot.Source = "current";
                    imgdot.HeightRequest = 3;
                    imgdot.WidthRequest = 10;
                }
                else
                {
                    imgdot.Source = "graydot";
                    imgdot.HeightRequest = 5;
                    imgdot.WidthRequest = 5;
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        /// <summary>
        /// Selects male: highlights that button, dims female, writes the gender and clears
        /// App.isFemale. Because the InitiateRequest page is only kept for female users, it is
        /// removed if present.
        /// </summary>
        private void Getmaleselected()
        {
            try
            {
                _gender = "Male";
                gendermale.BackgroundColor = Color.FromHex("#6f1e5b");
                gendermale.TextColor = Color.FromHex("#ffffff");
                gendermale.BorderColor = Color.Transparent;
                genderfemale.BackgroundColor = Color.Transparent;
                genderfemale.BorderColor = Color.FromHex("#dbdbdb");
                genderfemale.TextColor = Color.FromHex("#979797");
                Constants.LoginUser.gender = "Male";
                App.isFemale = false;
                if (App.mainCarouselPage != null && App.isInitatedSectionAdded)
                {
                    // Relies on the InitiateRequest page sitting at index 1 whenever
                    // isInitatedSectionAdded is true; every insert in this class uses index 1 to
                    // keep that true.
                    initiateOptionPage = App.mainCarouselPage.Children[1];
                    App.mainCarouselPage.Children.RemoveAt(1);
                    App.isInitatedSectionAdded = false;
                    App.SetInitateDots();
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        /// <summary>
        /// Selects female and sets App.isFemale. The InitiateRequest page is inserted only when the
        /// user is also interested in male and the page is not already there, so repeated taps
        /// never add it twice.
        /// </summary>
        private void Getfemaleselected()
        {
            try
            {
                _gender = "Female";
                genderfemale.BackgroundColor = Color.FromHex("#6f1e5b");
                genderfemale.TextColor = Color.FromHex("#ffffff");
                genderfemale.BorderColor = Color.Transparent;
                gendermale.BackgroundColor = Color.Transparent;
                gendermale.BorderColor = Color.FromHex("#dbdbdb");
                gendermale.TextColor = Color.FromHex("#979797");
                Constants.LoginUser.gender = "Female";
                App.isFemale = true;
                if (App.mainCarouselPage != null && !App.isInitatedSectionAdded && App.isInterestedinmale)
                {
                    // Puts back the page removed earlier if there is one, so its state survives
                    // switching back and forth.
                    App.mainCarouselPage.Children.Insert(1,
                        initiateOptionPage == null ? new InitiateRequest() : initiateOptionPage);
                    App.isInitatedSectionAdded = true;
                    App.SetInitateDots();
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        /// <summary>
        /// Selects male as the interest and sets isInterestedinmale. This is the other half of the
        /// female-and-male condition, so it inserts the InitiateRequest page when the gender is
        /// already female.
        /// </summary>
        private void Getinterestmale()
        {
            try
            {
                _interested = "Male";
                interestedmale.BackgroundColor = Color.FromHex("#6f1e5b");
                interestedmale.TextColor = Color.FromHex("#ffffff");
                interestedmale.BorderColor = Color.Transparent;
                interestedfemale.BackgroundColor = Color.Transparent;
                interestedfemale.BorderColor = Color.FromHex("#dbdbdb");
                interestedfemale.TextColor = Color.FromHex("#979797");
                interestedeveryone.BackgroundColor = Color.Transparent;
                interestedeveryone.BorderColor = Color.FromHex("#dbdbdb");
                interestedeveryone.TextColor = Color.FromHex("#979797");
                // Set before the carousel check so that a later Getfemaleselected also sees it.
                App.isInterestedinmale = true;
                Constants.LoginUser.interestedIn = "Male";
                if (App.mainCarouselPage != null && !App.isInitatedSectionAdded && App.isFemale)
                {
                    App.mainCarouselPage.Children.Insert(1,
                        initiateOptionPage == null ? new InitiateRequest() : initiateOptionPage);
                    App.isInitatedSectionAdded = true;
                    App.SetInitateDots();
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        /// <summary>
        /// Selects female as the interest. Clearing isInterestedinmale means a later female gender
        /// pick will not insert the page, and a page already present is removed and kept.
        /// </summary>
        private void Getinterestfemale()
        {
            try
            {
                _interested = "Female";
                interestedfemale.BackgroundColor = Color.FromHex("#6f1e5b");
                interestedfemale.TextColor = Color.FromHex("#ffffff");
                interestedfemale.BorderColor = Color.Transparent;
                interestedmale.BackgroundColor = Color.Transparent;
                interestedmale.BorderColor = Color.FromHex("#dbdbdb");
                interestedmale.TextColor = Color.FromHex("#979797");
                interestedeveryone.BackgroundColor = Color.Transparent;
                interestedeveryone.BorderColor = Color.FromHex("#dbdbdb");
                interestedeveryone.TextColor = Color.FromHex("#979797");
                App.isInterestedinmale = false;
                if (App.mainCarouselPage != null && App.isInitatedSectionAdded)
                {
                    initiateOptionPage = App.mainCarouselPage.Children[1];
                    App.mainCarouselPage.Children.RemoveAt(1);
                    App.isInitatedSectionAdded = false;
                    App.SetInitateDots();
                }

                // Written after the carousel change; if that change throws, interestedIn keeps its
                // old value.
                Constants.LoginUser.interestedIn = "Female";
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }

        /// <summary>
        /// Selects everyone as the interest. For the carousel this acts like choosing female:
        /// isInterestedinmale is cleared and any InitiateRequest page is removed and kept for
        /// reuse.
        /// </summary>
        private void Getinteresteveryone()
        {
            try
            {
                _interested = "Everyone";
                interestedeveryone.BackgroundColor = Color.FromHex("#6f1e5b");
                interestedeveryone.TextColor = Color.FromHex("#ffffff");
                interestedeveryone.BorderColor = Color.Transparent;
                interestedmale.BackgroundColor = Color.Transparent;
                interestedmale.BorderColor = Color.FromHex("#dbdbdb");
                interestedmale.TextColor = Color.FromHex("#979797");
                interestedfemale.BackgroundColor = Color.Transparent;
                interestedfemale.BorderColor = Color.FromHex("#dbdbdb");
                interestedfemale.TextColor = Color.FromHex("#979797");
                App.isInterestedinmale = false;
                if (App.mainCarouselPage != null && App.isInitatedSectionAdded)
                {
                    initiateOptionPage = App.mainCarouselPage.Children[1];
                    App.mainCarouselPage.Children.RemoveAt(1);
                    App.isInitatedSectionAdded = false;
                    App.SetInitateDots();
                }

                // As with female, written after the carousel change, so a failure there leaves the
                // old interest stored.
                Constants.LoginUser.interestedIn = "Everyone";
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,
                    "ProfileSetup1"));
            }
        }
    }
}
