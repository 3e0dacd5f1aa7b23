/*
 * Shows the logged-in user's own profile page. The constructor copies the rating figures from the
 * supplied Match into the global Constants.LoginUser, then fills the labels, photo, optional
 * sections and hide switch from that global user. Taps lead to the rating page, to a preview built
 * from a fresh server fetch, to the profile editor (ProfileStartup plus edit mode on the carousel
 * pages), or back. When usermode is "fromchat", the back button does nothing and the menu button
 * pops the page instead. Server calls run on a new thread and hand their results to the main
 * thread, and failures are sent to Crashlytics.
 */
using System;
using CrashlyticsKit;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfile : ContentPage
    {
        /// <summary>
        /// Neither read nor written again below its declaration.
        /// </summary>
        bool ismoreclicked = false;
        /// <summary>
        /// The Match given to the constructor. Its ratings are copied into Constants.LoginUser, and
        /// it is passed on unchanged to the Rating page.
        /// </summary>
        Match _userdetail;
        /// <summary>
        /// Compared only with "fromchat", which switches the back and menu buttons to their chat
        /// behaviour. It is also forwarded to the Rating page.
        /// </summary>
        string usermode;
        /// <summary>
        /// Only stored and forwarded to the Rating page. It is null when the two-argument
        /// constructor is used.
        /// </summary>
        MyLikes currentParent;
        public UserProfile(string _usermode, Match _user, MyLikes _currentParent)
        {
            // InitializeComponent must run first, since the steps below set XAML-named controls
            // such as menu and backarrow.
            InitializeComponent();
            try
            {
                currentParent = _currentParent;
                _userdetail = _user;
                usermode = _usermode;
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                // The edit button stays disabled until OnAppearing enables it, so it cannot be
                // tapped while the page is still being built.
                menu.IsEnabled = false;
                menu.Source = "edit.png";
                backarrow.Source = "Arrow.png";
                // The page is filled only here, once per instance. Showing the same instance again
                // does not refresh it from Constants.LoginUser.
                Getloginuserdetail();
                // Resets the global guard that more() checks, so the editor can be opened again
                // from this new page.
                Constants.isEditProfileOpen = false;
            }
            catch (Exception ex)
            {
                // Any failure during setup is only recorded. The page still opens, with whatever
                // had been filled before the exception.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "UserProfile"));
            }
        }

        /// <summary>
        /// Convenience overload that passes a null currentParent. The Match is also null when
        /// omitted, and in that case Getloginuserdetail throws on its first line and leaves the
        /// labels unfilled.
        /// </summary>
        public UserProfile(string from, Match user = null) : this(from, user, null)
        {
        }


        /// <summary>
        /// Opens the rating page with the same mode, match and parent this page received.
        /// </summary>
        void RatingClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromRight;
                // PushAsync is not awaited, so the handler returns while the transition is still
                // running.
                App.MainNavigationPage.PushAsync(new Rating(usermode, _userdetail, currentParent));
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "UserProfile"));
            }
        }

        /// <summary>
        /// Previews the user's profile as others see it. It fetches the logged-in user again from
        /// the server, passing the same id for both id arguments, then opens MatchUserProfile in
        /// "fromuserprofile" mode.
        /// </summary>
        void preview_click(object sender, System.EventArgs e)
        {
            try
            {
                // The connectivity check happens before any thread starts. When offline, the user
                // sees the connectivity alert and a "Connection issue" entry is recorded.
                if (CrossConnectivity.Current.IsConnected == true)
                {
                    (new System.Threading.Thread(async () =>
                    {                        
                        // Runs on a new background thread, so the server wait does not block the
                        // UI. The alert and navigation that follow must then go back through
                        // BeginInvokeOnMainThread.
                        Userdetail response = await Helperclass.CallServer(() => App.restmanager.Getuser(Constants.LoginUser.id, Constants.LoginUser.id, true));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (response.error == null)
                            {
                                // A response with no error and no data does nothing: no page opens
                                // and no alert shows.
                                if (response.data != null)
                                {
                                    ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromRight;
                                    App.MainNavigationPage.PushAsync(new MatchUserProfile("fromuserprofile", response.data));
                                }
                            }
                            else
                            {
                                // This error code shows the deleted-profile message and then calls
                                // Helperclass.Profiledelete. Every other error shows the
                                // connectivity message and is recorded.
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    this.DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                }
                                else
                                {
                                    this.DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "UserProfile"));
                                }
                            }
                        });
                    })).Start();
                }
                else
                {
                    this.DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection issue", "UserProfile"));
                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown before the thread starts land here. Exceptions inside the
                // thread body are outside this try block.
                this.DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, "UserProfile"));
            }


        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Enables the edit button disabled in the constructor, once the page is actually
            // showing.
            menu.IsEnabled = true;
            // Runs every time the page appears, including on return from pushed pages such as the
            // editor or the preview.
            PubnubHelper.currentcontext = "";
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Pops this page with a platform-specific slide direction: from the right on iOS, from the
        /// left on Android. For any other App.currentPlatform value, nothing is popped.
        /// </summary>
        void back()
        {
            try
            {
                if (App.currentPlatform == "iOS")
                {
                    ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromRight;
                    App.MainNavigationPage.PopAsync(true);
                }
                if (App.currentPlatform == "Android")
                {
                    ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromLeft;
                    App.MainNavigationPage.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "UserProfile"));
            }
        }
        /// <summary>
        /// Opens the profile editor and primes the global App flags and carousel pages for edit
        /// mode.
        /// </summary>
        void more()
        {
            try
            {
                // The global flag stops a second tap from pushing a second editor. The constructor
                // clears it again for the next UserProfile.
                if (Constants.isEditProfileOpen)
                {
                    return;
                }
                Constants.isEditProfileOpen = true;
                ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromRight;
                App.profilesetupmode = "edit";
                App.MainNavigationPage.PushAsync(new ProfileStartup());
                // Only ages 18 to 24 count as not above 25. Age 24 gives false, while 25, and also
                // 17, give true. Pages 3 to 5 below are switched to edit mode only when this is
                // true.
                if (Constants.LoginUser.age >= 18 && Constants.LoginUser.age <= 24)
                {
                    App.isAgeAbove25 = false;
                }
                else
                {
                    App.isAgeAbove25 = true;
                }
                // ToLower makes this match any casing of "female", unlike the exact "Female" test
                // in Getloginuserdetail. A null gender throws, and the catch then ends the
                // remaining setup.
                if (Constants.LoginUser.gender.ToLower() == "female")
                {
                    App.isFemale = true;
                    App.isInitatedSectionAdded = true;
                }
                else
                {
                    App.isFemale = false;
                    App.isInitatedSectionAdded = false;
                }
                if (Constants.LoginUser.interestedIn.ToLower() == "male")
                {
                    App.isInterestedinmale = true;
                }
                else
                {
                    App.isInterestedinmale = false;
                }
                // Set after the editor is pushed, so the carousel pages are expected to exist by
                // the time the loops below run.
                App.isProfileLoadPassComplete = true;
                // Cleared so that SetInitiateEditMode below inserts the initiate page into the new
                // carousel, which sets the flag again.
                App.isInitatedSectionAdded = false;
                // Pages are matched by their full type name as a string, "Quadator.ProfileSetup1".
                // Renaming the class or namespace would silently skip it.
                foreach (ContentPage page in App.mainCarouselPage.Children)
                {
                    if (page.GetType().ToString() == "Quadator.ProfileSetup1")
                    {
                        ((ProfileSetup1)page).SetInitiateEditMode();
                        // If SetInitiateEditMode set the flag again, the carousel child at index 1
                        // is assumed to be an InitiateRequest. Any other page type there makes the
                        // cast throw into the catch.
                        if (App.isInitatedSectionAdded == true)
                        {
                            ((InitiateRequest)App.mainCarouselPage.Children[1]).SetInitiateEditMode();
                        }
                        // Only the first ProfileSetup1 is handled, and ProfileSetup2 is handled
                        // the same way.
                        break;

                    }

                }

                foreach (ContentPage page in App.mainCarouselPage.Children)
                {
                    if (page.GetType().ToString() == "Quadator.ProfileSetup2")
                    {
                        ((ProfileSetup2)page).SetInitiateEditMode();
                        break;
                    }

                }

                if (App.isAgeAbove25)
                {
                    // There is no break in this loop, so every ProfileSetup3, 4 and 5 page in the
                    // carousel is switched, in carousel order.
                    foreach (ContentPage page in App.mainCarouselPage.Children)
                    {
                        if (page.GetType().ToString() == "Quadator.ProfileSetup3")
                        {
                            ((ProfileSetup3)page).SetInitiateEditMode();
                        }

                        if (page.GetType().ToString() == "Quadator.ProfileSetup4")
                        {
                            ((ProfileSetup4)page).SetInitiateEditMode();
                        }
                        if (page.GetType().ToString() == "Quadator.ProfileSetup5")
                        {
                            ((ProfileSetup5)page).SetInitiateEditMode();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "UserProfile"));
            }


        }
        /// <summary>
        /// Does nothing in "fromchat" mode, where moreClicked pops the page instead. Otherwise it
        /// clears the global isProfileOpen flag before popping.
        /// </summary>
        void BackClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (usermode != "fromchat")
                {
                    Constants.isProfileOpen = false;
                    back();
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "UserProfile"));
            }
        }
        /// <summary>
        /// The menu button has two meanings. In "fromchat" mode it pops back to the chat, sliding
        /// from the left on both iOS and Android. In every other mode it opens the editor through
        /// more().
        /// </summary>
        void moreClicked(System.Object sender, System.EventArgs e)
        {
            if (usermode == "fromchat")
            {
                try
                {
                    if (App.currentPlatform == "iOS")
                    {
                        ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromLeft;
                        App.MainNavigationPage.PopAsync(true);
                    }
                    if (App.currentPlatform == "Android")
                    {
                        ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromLeft;
                        App.MainNavigationPage.PopAsync(true);
                    }
                }
                catch (Exception ex)
                {
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "UserProfile"));
                }
            }
            else
            {
                more();
            }
        }

        /// <summary>
        /// Copies each rating from the Match into Constants.LoginUser, rounded to one decimal: 4.26
        /// becomes 4.3. Math.Round defaults to rounding halves to even, so 4.25 becomes 4.2. It
        /// then fills the page from that global user. Any exception stops filling at that point.
        /// </summary>
        void Getloginuserdetail()
        {
            try
            {
                Constants.LoginUser.quadatorPictureAccuracy = Math.Round(_userdetail.quadatorProfileRating, 1);
                Constants.LoginUser.quadatorCommunicationQuality = Math.Round(_userdetail.quadatorCommunicationRating, 1);
                Constants.LoginUser.quadatorFollowThrough = Math.Round(_userdetail.quadatorFollowRating, 1);
                Constants.LoginUser.quadatorAvgUserRating = Math.Round(_userdetail.quadatorAverageRating, 1);
                Constants.LoginUser.profileRating = Math.Round(_userdetail.profileRating, 1);
                Constants.LoginUser.communicationRating = Math.Round(_userdetail.communicationRating, 1);
                Constants.LoginUser.followRating = Math.Round(_userdetail.followRating, 1);
                Constants.LoginUser.rating = Math.Round(_userdetail.rating, 1);
                Constants.LoginUser.currentLocation = _userdetail.currentLocation;
                // This test is exact-case "Female", while the one further down ignores case. A
                // value like "female" therefore keeps the star and picture rating visible but
                // still hides the rating section.
                if (Constants.LoginUser.gender == "Female")
                {
                    pinkstar.IsVisible = false;
                    Picturerating.IsVisible = false;
                }
                name.Text = Constants.LoginUser.firstName + " " + Constants.LoginUser.lastName;
                // Shows the value just rounded from the Match, not a fresh server value.
                Picturerating.Text = Constants.LoginUser.rating.ToString();
                Gocationvalue.Text = !string.IsNullOrEmpty(Constants.LoginUser.currentLocation) ? Constants.LoginUser.currentLocation.Trim() : "";
                Dobvalue.Text = Constants.LoginUser.dob.ToShortDateString();
                string height = Constants.LoginUser.heightFeet + "' " + Constants.LoginUser.heightInch + "''";
                Gheightvalue.Text = height;
                string ethni = Constants.LoginUser.ethnicity;
                // The order matters. Multi-word values are capitalised first. Replacing "asian"
                // afterwards also changes "White/Caucasian" into "White/CaucAsian", which the line
                // after it repairs.
                ethni = ethni.Replace("black/african descent", "Black/African descent");
                ethni = ethni.Replace("east indian", "East Indian");
                ethni = ethni.Replace("latino/hispanic", "Latino/Hispanic");
                ethni = ethni.Replace("middle eastern", "Middle Eastern");
                ethni = ethni.Replace("native american", "Native American");
                ethni = ethni.Replace("pacific islander", "Pacific Islander");
                ethni = ethni.Replace("white/caucasian", "White/Caucasian");
                ethni = ethni.Replace("prefer not to say", "Prefer not to say");
                ethni = ethni.Replace("asian", "Asian");
                ethni = ethni.Replace("CaucAsian", "Caucasian");
                // Puts each comma-separated ethnicity on its own line. For example,
                // "asian,white/caucasian" becomes "Asian,\r\nWhite/Caucasian".
                ethni = ethni.Replace(",", ",\r\n");
                ethvalue.Text = ethni;
                // The photo is chosen in order: the first image whose isProfileImage is "true" in
                // any casing, else the first image, else the "dummyprofile" resource. A null list
                // throws.
                var images = Constants.LoginUser.profileImages;
                if (images.Count > 0)
                {
                    ProfileImage profileImage = images.Find(x => x.isProfileImage.ToLower() == "true");

                    if (profileImage != null)
                    {
                        proimage.Source = profileImage.imagePath;
                    }
                    else
                    {
                        proimage.Source = images[0].imagePath;
                    }

                }
                else
                {
                    proimage.Source = "dummyprofile";


                }

                // The rating section and rating tab show only when the gender is not "female" in
                // any casing.
                if (Constants.LoginUser.gender.ToLower() == "female")
                {
                    Ratingstack.IsVisible = false;
                    ratingtab.IsVisible = false;
                }
                else
                {
                    Ratingstack.IsVisible = true;
                    ratingtab.IsVisible = true;
                }

                // Each optional field below follows the same rule: its row and view show only when
                // the value is non-null and non-empty. An empty value hides the row but leaves the
                // label's old text in place.
                if (Constants.LoginUser.exercise != null && Constants.LoginUser.exercise != "")
                {
                    Exercisevalue.Text = Constants.LoginUser.exercise;
                    Exerciseview.IsVisible = true;
                    Exercisestack.IsVisible = true;
                }
                else
                {
                    Exerciseview.IsVisible = false;
                    Exercisestack.IsVisible = false;
                }
                if (Constants.LoginUser.alcohol != null && Constants.LoginUser.alcohol != "")
                {
                    alcoholvalue.Text = Constants.LoginUser.alcohol;
                    alcoholview.IsVisible = true;
                    alcoholstack.IsVisible = true;
                }
                else
                {
                    alcoholview.IsVisible = false;
                    alcoholstack.IsVisible = false;
                }
                if (Constants.LoginUser.tobacco != null && Constants.LoginUser.tobacco != "")
                {
                    tobacoovalue.Text = Constants.LoginUser.tobacco;
                    tobacooview.IsVisible = true;
                    tobacoostack.IsVisible = true;
                }
                else
                {
                    tobacooview.IsVisible = false;
                    tobacoostack.IsVisible = false;
                }
                if (Constants.LoginUser.education != null && Constants.LoginUser.education != "")
                {
                    educationvalue.Text = Constants.LoginUser.education;
                    educationview.IsVisible = true;
                    educationstack.IsVisible = true;
                }
                else
                {
                    educationview.IsVisible = false;
                    educationstack.IsVisible = false;

                }
                if (Constants.LoginUser.haveKids != null && Constants.LoginUser.haveKids != "")
                {
                    havekidvalue.Text = Constants.LoginUser.haveKids;
                    havekidview.IsVisible = true;
                    havekidstack.IsVisible = true;
                }
                else
                {
                    havekidview.IsVisible = false;
                    havekidstack.IsVisible = false;

                }
                if (Constants.LoginUser.wantKids != null && Constants.LoginUser.wantKids != "")
                {
                    wantkidvalue.Text = Constants.LoginUser.wantKids;
                    wantkidview.IsVisible = true;
                    wantkidstack.IsVisible = true;
                }
                else
                {
                    wantkidview.IsVisible = false;
                    wantkidstack.IsVisible = false;

                }
                if (Constants.LoginUser.politicalViewpoint != null && Constants.LoginUser.politicalViewpoint != "")
                {
                    politicalvalue.Text = Constants.LoginUser.politicalViewpoint;
                    politicalview.IsVisible = true;
                    politicalstack.IsVisible = true;
                }
                else
                {
                    politicalview.IsVisible = false;
                    politicalstack.IsVisible = false;

                }
                if (Constants.LoginUser.fraternitySorority != null && Constants.LoginUser.fraternitySorority != "")
                {
                    fraternitySororityvalue.Text = Constants.LoginUser.fraternitySorority;
                    fraternityview.IsVisible = true;
                    fraternitystack.IsVisible = true;
                }
                else
                {
                    fraternityview.IsVisible = false;
                    fraternitystack.IsVisible = false;

                }

                // The handler is detached while the stored value is applied, so setting IsToggled
                // here does not fire hideprofile_click and send an update to the server. It is
                // attached again afterwards.
                profilehide.Toggled -= hideprofile_click;
                // Any value other than "true", ignoring case, leaves the switch off, null too.
                if (Constants.LoginUser.potentialMatches?.ToLower() == "true")
                {
                    profilehide.IsToggled = true;
                }

                else
                {
                    profilehide.IsToggled = false;
                }
                profilehide.Toggled += hideprofile_click;


            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "UserProfile"));
            }
        }

        /// <summary>
        /// Sends the switch's new state to the server for the logged-in user. On success, it
        /// records that state in Constants.LoginUser.potentialMatches.
        /// </summary>
        void hideprofile_click(System.Object sender, ToggledEventArgs e)
        {
            try
            {
                // When offline, no request is sent, but the switch keeps its new position.
                if (CrossConnectivity.Current.IsConnected == true)
                {
                    (new System.Threading.Thread(async () =>
                    {
                        // Reads profilehide.IsToggled when the request is built, so the value sent
                        // is the switch's current position.
                        Hideuser response = await Helperclass.CallServer(() => App.restmanager.Hideuserprofile(Constants.LoginUser.id, profilehide.IsToggled, true));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (response.error == null)
                            {
                                // bool.ToString gives "True" or "False". Getloginuserdetail
                                // compares case-insensitively with "true", so the stored value
                                // restores the switch correctly next time.
                                Constants.LoginUser.potentialMatches = profilehide.IsToggled.ToString();
                            }
                            else
                            {
                                // On any server error, potentialMatches is left unchanged and the
                                // switch is not moved back. The next time the page is built, the
                                // switch shows the last saved value.
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    this.DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                }
                                else
                                {
                                    this.DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "Userprofile"));
                                }
                            }
                        });
                    })).Start();
                }
                else
                {
                    this.DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection issue", "Userprofile"));
                }
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Userprofile"));
            }
        }

        /// <summary>
        /// Only passes the logged-in user's id to Unragisterdevicetoken. There is no try block
        /// here, unlike the other handlers on this page.
        /// </summary>
        void logout_click(System.Object sender, System.EventArgs e)
        {
            Unragisterdevicetoken(Constants.LoginUser.id);
        }
    }
}
