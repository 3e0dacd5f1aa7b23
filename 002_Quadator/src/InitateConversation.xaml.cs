/*
 * Builds the match-success popup that shows the signed-in user's photo beside the matched
 * profile's photo. The constructor picks the headline text, whether the initiate button shows, and
 * each photo's circular border colour from three inputs: the two users' genders, the interest
 * setting and the mode ("initiate", "receive" or empty). Its two buttons close the popup and may
 * push MatchQueue onto the app's main navigation page. Failures in the constructor and in both
 * handlers are recorded to Crashlytics rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Work;
using FFImageLoading.Transformations;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using CrashlyticsKit;

namespace Quadator
{
    public partial class InitateConversation : PopupPage
    {
        int accuracy;
        /// <summary>
        /// Border colour for the matched profile's photo; it keeps this white default when no
        /// gender or mode branch below assigns one.
        /// </summary>
        string _color="#ffffff";
        /// <summary>
        /// Border colour for the signed-in user's own photo, set alongside _color in the branches
        /// below.
        /// </summary>
        string _mycolor;
        /// <summary>
        /// Name of the calling screen; keepmatch_click compares it with "dashboard" to decide what
        /// happens after the popup closes.
        /// </summary>
        string fromscreen;
        /// <summary>
        /// Pending likes handed in by the caller; it defaults to null when the optional argument is
        /// left out.
        /// </summary>
        List<MyLikes> _matchprofiles;
        /// <summary>
        /// _gender, _profileImage and matchInterestedIn describe the matched user, and _mode says
        /// which side of the match this popup is shown for. _fromscreen and _pendingUlikes are kept
        /// for keepmatch_click; matchID is not read in this constructor.
        /// </summary>
        public InitateConversation(string _gender,string _profileImage,string _firstName,string _mode,string _fromscreen,int matchID, string matchInterestedIn,List<MyLikes> _pendingUlikes = null)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
            try { 
            _matchprofiles = _pendingUlikes;

                // The text blocks run in sequence, so a later matching block overwrites top.Text.
                // This first test is case-sensitive, while the ones below lower-case both genders.
                if (Constants.LoginUser.gender==_gender)
                {
                    top.Text = string.Format(Constants.same_gender_Match_success, _firstName);
                }
                // For a female user viewing a male match, the user's own interestedIn decides the
                // text. Example: interestedIn "women" with mode "Receive" gives the receive text
                // and hides InitiateButton.
                if (Constants.LoginUser.gender.ToLower() == "female" && _gender.ToLower() == "male")
                {

                    if (Constants.LoginUser.interestedIn.ToLower() == "everyone")
                    {
                        top.Text = string.Format(Constants.same_gender_Match_success, _firstName);
                        InitiateButton.IsVisible = true;

                    }
                    else
                    {
                        if (_mode.ToLower() == "initiate")
                        {
                            top.Text = string.Format(Constants.female_male_Initiate_Match_success, _firstName);
                            InitiateButton.IsVisible = true;
                        }
                        else if (_mode.ToLower() == "receive")
                        {
                            top.Text = string.Format(Constants.female_male_Receive_Match_success, _firstName);
                            InitiateButton.IsVisible = false;
                        }
                        else
                        {
                            top.Text = string.Format(Constants.same_gender_Match_success, _firstName);
                            InitiateButton.IsVisible = true;
                        }
                    }

                }
                // The male-user/female-match case checks the match's interest (matchInterestedIn)
                // rather than the user's own. This is the mirror of the block above, with button
                // visibility reversed: visible on receive, hidden on initiate.
                if (Constants.LoginUser.gender.ToLower() == "male" && _gender.ToLower() == "female")
                {
                    if (matchInterestedIn.ToLower() == "everyone")
                    {
                        top.Text = string.Format(Constants.same_gender_Match_success, _firstName);
                        InitiateButton.IsVisible = true;

                    }
                    else
                    {
                        if (_mode.ToLower() == "initiate")
                        {
                            top.Text = string.Format(Constants.Male_female_Initite_Match_success, _firstName);
                            InitiateButton.IsVisible = false;
                        }
                        else if (_mode.ToLower() == "receive")
                        {
                            top.Text = string.Format(Constants.Male_female_Receive_Match_success, _firstName);
                            InitiateButton.IsVisible = true;
                        }
                        else
                        {
                            // When the mode is neither initiate nor receive, the headline is left
                            // blank.
                            top.Text = "";
                        }

                    }

                }

            fromscreen = _fromscreen;

            // Picks the user's own photo. It takes the first image whose isProfileImage flag reads
            // "true" in any letter case, then falls back to the first image, then to the
            // "dummyprofile" image when the list is empty.
            List<ProfileImage> images = Constants.LoginUser.profileImages;
            if (images.Count > 0)
            {
                var itm = images.Find(x => x.isProfileImage.ToLower() == "true");
                if (itm != null)
                {
                    currentuser.Source = itm.imagePath;

                }
                else
                {
                    currentuser.Source = images[0].imagePath;
                }
            }
            else {
                currentuser.Source = "dummyprofile";
            }
            // Only an exactly empty string falls back to the placeholder image.
            if (_profileImage!="")
                matchuser.Source = _profileImage;
            else
                matchuser.Source = "dummyprofile";

            // Border width is 30 on Android and 50 on other platforms, and it stays 0 when no
            // branch below runs.
            double borderSize = 0;
            if (Constants.LoginUser.gender.ToLower() == "male")
            {
                if (_gender.ToLower() == "male")
                {
                    _color = "#bbc749"; _mycolor = "#bbc749";
                    borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                }
                else
                {
                    // An empty mode or a same-gender pair gives both photos the same border
                    // colour. Initiate and receive swap the second colour between the two photos.
                    // Example: a male user in "initiate" mode with a female match gives the match
                    // #6f1e5b and himself #bbc749. A mode not listed here leaves both colours and
                    // the width unchanged.
                    switch (_mode.ToLower())
                    {
                        case "":
                            _color = "#bbc749";_mycolor = "#bbc749";
                            borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                            break;
                        case "initiate":
                            if (_gender.ToLower() == "female")
                            {
                                _color = "#6f1e5b";
                                _mycolor = "#bbc749";
                                borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                            }
                            else
                            {
                                _color = "#bbc749"; borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                            }
                            break;
                        case "receive":
                            if (_gender.ToLower() == "female")
                            {
                                _color = "#bbc749";
                                _mycolor = "#6f1e5b";
                                borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                            }
                            else
                            {
                                _color = "#bbc749"; borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                            }
                            break;
                    }
                }
            }
            if (Constants.LoginUser.gender.ToLower() == "female")
            {

                if (_gender.ToLower() == "female")
                {
                    _color = "#bbc749"; _mycolor = "#bbc749";
                    borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                }
                else
                {
                    // This is the female-user mirror of the switch above. Example: "receive" with
                    // a male match gives the match #6f1e5b and the user #bbc749.
                    switch (_mode.ToLower())
                {
                    case "":
                            _color = "#bbc749"; _mycolor = "#bbc749";
                            borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                            break;
                            case "initiate":
                            if (_gender.ToLower() == "male")
                                {
                                    _color = "#bbc749";
                                    _mycolor = "#6f1e5b";
                                    borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                                }
                                else
                                {
                                    _color = "#bbc749"; borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                                }
                            break;
                            case "receive":
                            if (_gender.ToLower() == "male")
                                {
                                    _color = "#6f1e5b";
                                    _mycolor = "#bbc749";
                                    borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                                }
                                else
                                {
                                    _color = "#bbc749"; borderSize = Device.RuntimePlatform == "Android" ? 30 : 50;
                                }
                            break;


                    }
                }
            }




            // Both images are clipped to circles, each with its own border colour and the shared
            // width.
            matchuser.Transformations = new List<ITransformation> { new FFImageLoading.Transformations.CircleTransformation() { BorderHexColor = _color, BorderSize = borderSize } };
            currentuser.Transformations = new List<ITransformation> { new FFImageLoading.Transformations.CircleTransformation() { BorderHexColor = _mycolor, BorderSize = borderSize } };
            }
            catch (Exception ex)
            {
                // Any error while setting up the popup shows the connectivity message from
                // Constants. It then logs only the exception's message text, unlike the handlers,
                // which pass the exception itself.
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, "initateConversation"));
            }
        }

        void initiate_click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The popup is closed without awaiting. Next the parent transition page is set to
                // slide from the right, and only then is MatchQueue pushed, so the push uses that
                // animation.
                PopupNavigation.Instance.PopAsync();
                ((TransitionNavigationPage)Parent).TransitionType = TransitionType.SlideFromRight;
                App.MainNavigationPage.PushAsync(new MatchQueue());
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "initateConversation"));
            }
        }

        void keepmatch_click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Opened from the dashboard, the button only closes the popup. From any other
                // screen it closes the popup and then checks _matchprofiles before possibly
                // pushing MatchQueue with a left slide.
                if (fromscreen == "dashboard")
                {
                    PopupNavigation.Instance.PopAsync();
                }
                else
                {
                    PopupNavigation.Instance.PopAsync();
                    if (_matchprofiles.Count < 0)
                    {
                        ((TransitionNavigationPage)Parent).TransitionType = TransitionType.SlideFromLeft;
                        App.MainNavigationPage.PushAsync(new MatchQueue());
                    }
                }
            }
            catch(Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "initateConversation"));
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears the shared PubnubHelper context each time this popup appears.
            PubnubHelper.currentcontext = "";
        }
        protected override bool OnBackButtonPressed()
        {
           
            // Returning true marks the back press as handled, so the hardware back button does not
            // close the popup. The user has to leave through one of the two buttons.
            return true;

        }
    }


}
