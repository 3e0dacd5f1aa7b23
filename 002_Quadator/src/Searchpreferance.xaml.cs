/*
 * Collects a user's search preferences (age range, a height given as feet plus inches, and a
 * yes/no fraternity preference) into the shared Constants.LoginUser, checks the whole profile, and
 * sends it to the server as either a signup or an edit. The picker handlers write each selection
 * into LoginUser as soon as it changes. The constructor fills the pickers and, in edit mode,
 * preselects the stored values. nextstep_clicked runs its checks in a fixed order, calls the
 * server away from the UI thread, then returns to the main thread to replace LoginUser, store
 * identifiers and open the Dashboard. SetAddDots and SetInitateDots update a row of indicator dots
 * for the pages of App.mainCarouselPage.
 */
using CrashlyticsKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Searchpreferance : ContentPage
    {
        /// <summary>
        /// String form of the chosen inch value, empty until EndPickerSelectedIndexChanged runs.
        /// nextstep_clicked tests this string for emptiness to decide whether an inch was picked,
        /// instead of testing heightStartInch against zero as it does for the other fields.
        /// </summary>
        string inches;
        public Searchpreferance()
        {
            InitializeComponent();

            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                RActiveIndicator.IsVisible = false;
                // Starting from empty makes the inch check in nextstep_clicked fail until an inch
                // item is selected.
                inches = "";
                heightmin.Text = "";
                heightmax.Text = "";
                // The "start" picker holds the feet list and the "end" picker holds the inch list.
                // Together they give one minimum height, not a start and an end.
                heightstratpicker.ItemsSource = Helperclass.Getheightfeet();
                heightendpicker.ItemsSource = Helperclass.Getheightinch();
                agestratpicker.ItemsSource = Helperclass.Getagelist();
                ageendpicker.ItemsSource = Helperclass.Getagelist();
                // Must come after the ItemsSource assignments, because the indices it sets refer
                // to these lists. In Xamarin.Forms, setting SelectedIndex from code raises
                // SelectedIndexChanged, so attached handlers run as if the user had picked the
                // item.
                SetInitiateEditMode();
            }
            catch (Exception ex)
            {
                // Any failure during setup is only recorded, so the page is still built and shown.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Searchpreferance"));
            }
        }
        /// <summary>
        /// Does nothing unless App.profilesetupmode is "edit". Each stored value is looked up by
        /// Value in a fresh list from Helperclass, and its position becomes the picker selection.
        /// For example, if ageStart is 25 and the item with Value 25 sits at position 7, the age
        /// start picker selects 7. FindIndex returns -1 when no item matches, which leaves the
        /// picker with no selection.
        /// </summary>
        public void SetInitiateEditMode()
        {
            try
            {

                if (App.profilesetupmode == "edit")
                {
                    int agestartindex = Helperclass.Getagelist().FindIndex(x => x.Value == Constants.LoginUser.ageStart);
                    agestratpicker.SelectedIndex = agestartindex;
                    int ageendindex = Helperclass.Getagelist().FindIndex(x => x.Value == Constants.LoginUser.ageEnd);
                    ageendpicker.SelectedIndex = ageendindex;

                    int heightmanstartindex = Helperclass.Getheightfeet().FindIndex(x => x.Value == Constants.LoginUser.heightStartFeet);
                    heightstratpicker.SelectedIndex = heightmanstartindex;
                    int heightmaxstratIndex = Helperclass.Getheightinch().FindIndex(x => x.Value == Constants.LoginUser.heightStartInch);
                    heightendpicker.SelectedIndex = heightmaxstratIndex;

                    // The comparison ignores case, so both the stored "Yes"/"No" written by
                    // getyes/getNo and lowercase values match. Any other value highlights neither
                    // button. A null value throws, and the catch below records the exception.
                    switch (Constants.LoginUser.preferredFraternity.ToLower())
                    {
                        case "yes":
                            getyes();
                            break;
                        case "no":
                            getNo();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Searchpreferance"));
            }
        }
        /// <summary>
        /// Validates the profile and submits it. Each failed check shows one alert and returns, so
        /// only the first problem found is reported. DisplayAlert is not awaited, so the method
        /// returns while the alert is still open.
        /// </summary>
        void nextstep_clicked(object sender, EventArgs e)
        {
            try
            {
                if (Constants.LoginUser.gender == null || Constants.LoginUser.gender == "")
                {
                    DisplayAlert("Information", Constants.gender_nullcheck, "ok");
                    return;
                }
                else if (Constants.LoginUser.interestedIn == null || Constants.LoginUser.interestedIn == "")
                {
                    DisplayAlert("Information", Constants.interestedIn_nullcheck, "ok");
                    return;
                }

                if (!App.didSelectDob)
                {
                    DisplayAlert("Information", Constants.dob_nullcheck, "ok");
                    return;
                }
                // The age from the date of birth must fall between 18 and 70 inclusive. An age of
                // 17 or 71 is rejected, while 18 and 70 pass.
                int agenow = Helperclass.CalculateAge(Constants.LoginUser.dob);
                if (agenow < 18 || agenow > 70)
                {
                    DisplayAlert("Information", Constants.agesearch, "Ok");
                    return;
                }
                // Users flagged as above 25 have both fraternity fields cleared so they are sent
                // empty. Everyone else must fill in both, matching sorostack being shown only for
                // them in SetAddDots.
                if (App.isAgeAbove25)
                {
                    Constants.LoginUser.fraternitySorority = "";
                    Constants.LoginUser.preferredFraternity = "";
                }
                else
                {
                    if (Constants.LoginUser.preferredFraternity == null || Constants.LoginUser.preferredFraternity == "")
                    {
                        DisplayAlert("Information", Constants.preferredFraternity_nullcheck, "ok");
                        return;
                    }
                    else if (Constants.LoginUser.fraternitySorority == null || Constants.LoginUser.fraternitySorority == "")
                    {
                        DisplayAlert("Information", Constants.fraternitySorority_nullcheck, "ok");
                        return;
                    }
                }

                // Zero counts as "not set" for the user's own height in feet, both ends of the age
                // range and the minimum height in feet.
                if (Constants.LoginUser.heightFeet == 0)
                {
                    DisplayAlert("Information", Constants.height_nullcheck, "ok");
                    return;
                }
                else if (Constants.LoginUser.ageStart == 0)
                {
                    DisplayAlert("Information", Constants.ageStart_nullcheck, "ok");
                    return;
                }
                else if (Constants.LoginUser.ageEnd == 0)
                {
                    DisplayAlert("Information", Constants.ageEnd_nullcheck, "ok");
                    return;
                }
                else if (Constants.LoginUser.heightStartFeet == 0)
                {
                    DisplayAlert("Information", Constants.heightStart_nullcheck, "ok");
                    return;
                }
                else if (inches == "")
                {
                    DisplayAlert("Information", Constants.heightEnd_nullcheck, "ok");
                    return;
                }
                else if (Constants.LoginUser.ageStart > Constants.LoginUser.ageEnd)
                {
                    DisplayAlert("Information", Constants.agevalid, "ok");
                    return;
                }
                // The selected ethnicities are joined with commas into one string. An array of two
                // entries "A" and "B" becomes "A,B". A null or empty array stops submission.
                if(Constants.ethnicity != null && Constants.ethnicity.Length != 0)
                {
                    Constants.LoginUser.ethnicity = string.Join(",", Constants.ethnicity);
                }else
                {
                    DisplayAlert("Information", Constants.ethnicity_nullcheck, "OK");
                    return;
                }
                if(string.IsNullOrEmpty(Constants.LoginUser.aboutMe))
                {
                    DisplayAlert("Information", Constants.aboutMe_nullcheck, "OK");
                    return;
                }

                try
                {
                    // This flag is cleared before the connectivity check, so it is cleared even
                    // when the device is offline and nothing is sent.
                    Constants.isEditProfileOpen = false;

                    if (CrossConnectivity.Current.IsConnected)
                    {
                        RActiveIndicator.IsVisible = true;

                        // The server round trip runs on a separate thread so the page stays
                        // responsive. All later UI changes are sent back through
                        // Device.BeginInvokeOnMainThread.
                        Thread t = new Thread(async () =>
                        {

                            // The profile is sent with the images held in
                            // Constants.ChangedProfileImages.
                            Constants.LoginUser.profileImages = Constants.ChangedProfileImages;

                            // Waits 5000 ms before calling the server unless
                            // Constants.LocationWaitflag is already set.
                            if (!Constants.LocationWaitflag)
                                await Task.Delay(5000);

                            Signupdetaildata response;


                            // Edit mode sends the profile through Edituser; any other mode sends
                            // it through Signupdetail as a new signup.
                            if (App.profilesetupmode == "edit")
                            {
                                response = await Helperclass.CallServer(() => App.restmanager.Edituser(Constants.LoginUser, true));
                            }
                            else
                            {
                                response = await Helperclass.CallServer(() => App.restmanager.Signupdetail(Constants.LoginUser));
                            }
                            // A null result becomes an error of "No response". It then falls into
                            // the final else branch below, which shows the connectivity alert and
                            // records the error.
                            response = response ?? new Signupdetaildata { error = "No response" };


                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // A null error means the call succeeded and response.data holds
                                // the user returned by the server.
                                if (response.error == null)
                                {
                                    //update the user info
                                    List<Match> matches = new List<Match>();
                                    List<ProfileImage> profileImages = new List<ProfileImage>();

                                    // The old user object's match and image lists are replaced
                                    // with empty lists before LoginUser is pointed at the server's
                                    // copy.
                                    Constants.LoginUser.matches = matches;
                                    Constants.LoginUser.profileImages = profileImages;

                                    Constants.LoginUser = response.data;

                                    // Only a signup stores the new user id, the token and the
                                    // device token. An edit keeps what is already stored.
                                    if (App.profilesetupmode != "edit")
                                    {
                                        Helperclass.SaveInSharedPref(Constants.UseridKey, Constants.LoginUser.id.ToString());

                                        if(Constants.UseTokens)
                                        {
                                            // The token is saved only if it is not empty, not
                                            // whitespace and longer than 15 characters. Otherwise
                                            // nothing is stored and a "Null token" record goes to
                                            // Crashlytics.
                                            if(!string.IsNullOrEmpty(Constants.LoginUser.token) && !string.IsNullOrWhiteSpace(Constants.LoginUser.token) && Constants.LoginUser.token.Length > 15)
                                            {
                                                Helperclass.SaveInSharedPref(Constants.TokenKey, Constants.LoginUser.token);
                                            }else
                                            {
                                                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Null token", "searchprefearance-nextstep"));
                                            }
                                        }

                                        // The device token is saved and registered only when it
                                        // differs from Constants.lastDeviceToken and the returned
                                        // user has a positive id. Each other case is just logged.
                                        if (Constants.lastDeviceToken !=  Constants.DeviceToken)
                                        {
                                             Helperclass.LogData("APP:searchprefearance- "+Constants.DeviceToken, "Info");
                                            if (Constants.LoginUser != null && Constants.LoginUser.id > 0 )
                                            {
                                                Helperclass.SaveInSharedPref(Constants.MyDeviceIdKey, Constants.DeviceToken);
                                                Helperclass.Registerdevicetoken("Shared");
                                            }
                                            else
                                            {
                                                 Helperclass.LogData("APP:searchprefearance- token recived userid is null", "Info");
                                            }
                                        }
                                        else
                                        {
                                            Helperclass.LogData("APP:searchprefearance- same device token", "Info");
                                        }

                                    }


                                    // The mode is reset so later passes through this page act as
                                    // signup unless edit mode is set again.
                                    App.profilesetupmode = "";
                                    App.MainNavigationPage.PushAsync(new Dashboard(true));
                                    // Index Count - 2 addresses the stack entry one below the top.
                                    // Removing it takes the page that led here out of the back
                                    // history behind the new Dashboard.
                                    App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
                                    RActiveIndicator.IsVisible = false;
                                }
                                else
                                {
                                    // Known server error codes map to their own alerts. "Invalid
                                    // request format OR UserId does not exist!" only hides the
                                    // spinner without an alert. TOKEN_PASSED_ID_NOT_FOUND shows an
                                    // alert, then calls Helperclass.Profiledelete.
                                    if (response.error == "VERIFICATION_PENDING")
                                    {
                                        DisplayAlert("Information", Constants.signup_verificationcheck, "Ok");
                                        RActiveIndicator.IsVisible = false;
                                    }
                                    else if (response.error == "ALREADY_ACTIVE")
                                    {
                                        DisplayAlert("Information", Constants.signup_active, "Ok");
                                        RActiveIndicator.IsVisible = false;
                                    }
                                    else if (response.error == "LIMIT_FILE_SIZE")
                                    {
                                        DisplayAlert("Information", Constants.Image_Limit_Size, "Ok");
                                        RActiveIndicator.IsVisible = false;
                                    }
                                    else if (response.error == "Invalid request format OR UserId does not exist!")
                                    {
                                        RActiveIndicator.IsVisible = false;
                                    }
                                    else if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                    {
                                        RActiveIndicator.IsVisible = false;
                                        DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                        Helperclass.Profiledelete();
                                    }
                                    else
                                    {
                                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "Searchpreferance"));
                                        RActiveIndicator.IsVisible = false;
                                    }

                                }
                                // The spinner is hidden at the end whichever branch ran.
                                RActiveIndicator.IsVisible = false;
                            });

                        });
                        t.Start();
                    }
                    else
                    {
                        // With no connection nothing is sent: the user is alerted, the event is
                        // recorded and the spinner is hidden.
                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection Issue", "Searchpreferance"));
                        RActiveIndicator.IsVisible = false;
                        return;
                    }

                }
                catch (Exception ex)
                {
                    // Catches failures raised while preparing or starting the background thread.
                    // The same alert is shown as for a lost connection.
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, "Searchpreferance"));
                    RActiveIndicator.IsVisible = false;
                }


            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, "Searchpreferance"));
            }

        }
        /// <summary>
        /// The third dot's visibility follows App.isInitatedSectionAdded.
        /// </summary>
        public void SetInitateDots()
        {
            try
            {
                ind3.IsVisible = App.isInitatedSectionAdded;
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Searchpreferance"));
            }

        }
        /// <summary>
        /// childposition is the zero-based index of the current carousel page. All nine dots are
        /// hidden first, then one dot is shown per carousel child. Children beyond the ninth get no
        /// dot. For example, with 4 children and childposition 2, ind1 to ind4 are visible and ind3
        /// is styled as current.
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


                for (int i = 0; i <= App.mainCarouselPage.Children.Count - 1; i++)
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
                // The fraternity section is shown only when the user is not flagged as above 25.
                // This matches the checks in nextstep_clicked.
                if(!App.isAgeAbove25)
                {
                    sorostack.IsVisible = true;
                }else
                {
                    sorostack.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Searchpreferance"));
            }


        }
        /// <summary>
        /// Compares the dot's zero-based position with the current page. The current page's dot
        /// uses the "current" image at 10 by 3. Every other dot uses "graydot" at 5 by 5.
        /// </summary>
        void SetDotImages(int childPosition, int currentposition, Image imgdot)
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
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Searchpreferance"));
            }
        }

        void Yes_Button_clicked(object sender, EventArgs e)
        {
            getyes();
        }
        void No_button_clicked(object sender, EventArgs e)
        {
            getNo();
        }
        /// <summary>
        /// Highlights the yes button, dims the No button and records "Yes" as the preference. Both
        /// the button handler and edit mode call this.
        /// </summary>
        void getyes()
        {
            yes.BackgroundColor = Color.FromHex("#6f1e5b");
            yes.TextColor = Color.FromHex("#ffffff");
            yes.BorderColor = Color.Transparent;
            No.BackgroundColor = Color.Transparent;
            No.BorderColor = Color.FromHex("#dbdbdb");
            No.TextColor = Color.FromHex("#979797");
            Constants.LoginUser.preferredFraternity = "Yes";
        }
        /// <summary>
        /// Mirror of getyes: highlights No, dims yes and records "No".
        /// </summary>
        void getNo()
        {
            No.BackgroundColor = Color.FromHex("#6f1e5b");
            No.TextColor = Color.FromHex("#ffffff");
            No.BorderColor = Color.Transparent;
            yes.BackgroundColor = Color.Transparent;
            yes.BorderColor = Color.FromHex("#dbdbdb");
            yes.TextColor = Color.FromHex("#979797");
            Constants.LoginUser.preferredFraternity = "No";
        }
        /// <summary>
        /// Handles the feet picker. A SelectedIndex of -1 means no selection and is ignored. Items
        /// are cast to Age and their Value becomes heightStartFeet, while heightEndFeet is always
        /// set to 7.
        /// </summary>
        void StartPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var origin = (Picker)sender;
                int selectedIndex = origin.SelectedIndex;
                if (selectedIndex != -1)
                {
                    var searchdata = (Age)origin.ItemsSource[selectedIndex];
                    heightmin.Text = searchdata.Name;
                    Constants.LoginUser.heightStartFeet = searchdata.Value;
                    Constants.LoginUser.heightEndFeet = 7;
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Searchpreferance"));
            }
        }
        /// <summary>
        /// Handles the inch picker. Its Value is stored both as heightStartInch and as the inches
        /// string; for example, a Value of 4 makes inches "4". heightEndInch is always set to 11.
        /// </summary>
        void EndPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var origin = (Picker)sender;
                int selectedIndex = origin.SelectedIndex;
                if (selectedIndex != -1)
                {
                    var searchdata = (Age)origin.ItemsSource[selectedIndex];
                    heightmax.Text = searchdata.Name;
                    inches = searchdata.Value.ToString();
                    Constants.LoginUser.heightStartInch = searchdata.Value;
                    Constants.LoginUser.heightEndInch = 11;
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Searchpreferance"));
            }
        }
        /// <summary>
        /// Age range start: shows the item's Name in agemin and stores its Value in ageStart, which
        /// nextstep_clicked requires to be non-zero.
        /// </summary>
        void StartagePickerSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var origin = (Picker)sender;
                int selectedIndex = origin.SelectedIndex;
                if (selectedIndex != -1)
                {
                    var searchdata = (Age)origin.ItemsSource[selectedIndex];
                    agemin.Text = searchdata.Name;
                    Constants.LoginUser.ageStart = searchdata.Value;
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Searchpreferance"));
            }
        }
        /// <summary>
        /// Age range end: the Name is shown with a leading hyphen so it reads after agemin, and the
        /// Value becomes ageEnd. nextstep_clicked checks this value against ageStart.
        /// </summary>
        void EndagePickerSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var origin = (Picker)sender;
                int selectedIndex = origin.SelectedIndex;
                if (selectedIndex != -1)
                {
                    var searchdata = (Age)origin.ItemsSource[selectedIndex];
                    agemax.Text = "-" + searchdata.Name;
                    Constants.LoginUser.ageEnd = searchdata.Value;
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Searchpreferance"));
            }
        }
    }
}
