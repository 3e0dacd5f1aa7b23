/*
 * Presents incoming likes one profile at a time and lets the user accept the shown match. The
 * constructor keeps the list, shows its head through ProfileCard.Show and loads the first
 * profile's images into _matchedUsers, starting on the one flagged as profile image. Swipes cycle
 * through those images with wrap-around, updating both selected-image properties. Accept asks for
 * confirmation, then calls AcceptMatch off the UI thread, stores the returned pass counts and goes
 * back. IsCurrentMatch compares this page's match with a given UserMatchlist.
 */
using CrashlyticsKit;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using System;
using System.Linq;
using System.Threading;
namespace Quadator
{
    public partial class PendingQueue : ContentPage
    {
        /// <summary>
        /// Plain property read by SwipeGesture to find the current index; kept equal to
        /// SelectedMatchprimeImage after each swipe.
        /// </summary>
        ProfileImage SelectedMatch_primeImage  /* To keep track of which match is currently selected.*/
        {
            get; set;

        }
        ProfileImage _selectedMatchprimeImage;
        /// <summary>
        /// Raises PropertyChanged with this property's name, so bound views show the new image.
        /// </summary>
        public ProfileImage SelectedMatchprimeImage
        {
            get { return _selectedMatchprimeImage; }
            set
            {
                _selectedMatchprimeImage = value;
                OnPropertyChanged();
            }
        }
        ObservableCollection<ProfileImage> _matchedUsers
        {
            get;
            set;

        }

        MyLikes _myMatchlist;
        public List<MyLikes> mylikes { get; set; }
        List<MyLikes> _matchprofiles;
        MyLikes _currentmatch;
        /// <summary>
        /// Value returned by ProfileCard.Show for the shown profile.
        /// </summary>
        int profileImageCount;

        public PendingQueue(List<MyLikes> _pendingUlikes)
        {
            InitializeComponent();
            try
            {
                // The queue of likes to answer; the head is the profile on screen.
                _matchprofiles = _pendingUlikes;
                // The head of the queue is shown first, before the rest of the page is set up.
                _currentmatch = _matchprofiles.FirstOrDefault();
                getvalues();

                // The first like also supplies the images, name and mode used by this page's other
                // controls.
                _myMatchlist = _pendingUlikes[0];
                _matchedUsers = new ObservableCollection<ProfileImage>(_myMatchlist.profileImages);

                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                stackresult.HeightRequest = -1;
                Queued.Text = "Queued " + _myMatchlist.firstName + " wants to have a date with you";
                // Mode infinite shows the request detail area instead of the accept button; any
                // other mode shows the accept button.
                if (_myMatchlist.matchTimeMode == "infinite")
                {
                    Requestdetailarea.IsVisible = true;
                    acceptmatch.IsVisible = false;
                }
                else
                {
                    Requestdetailarea.IsVisible = false;
                    acceptmatch.IsVisible = true;
                }
                if (_matchedUsers.Count > 0)
                {
                    // Single needs exactly one image flagged True with that exact casing; none or
                    // several throw, which is recorded and leaves no image selected.
                    SelectedMatchprimeImage = _matchedUsers.Single(x => x.isProfileImage == "True");
                    SelectedMatch_primeImage = _matchedUsers.Single(x => x.isProfileImage == "True");
                }
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "PendingQueue"));
            }


        }

        /// <summary>
        /// Shows _currentmatch: its photos, position dots and details.
        /// </summary>
        void getvalues()
        {
            profileImageCount = ProfileCard.Show(this, _currentmatch);
        }

        private void itemselected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as MyLikes;
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "PendingQueue"));
            }
        }

        //Description : Check whether this page is for the current match
        //Return Type : Boolean true : if  page is for the current match false :otherwise
        //Parameter : UserMatchlist users

        public bool IsCurrentMatch(UserMatchlist users)
        {
            try
            {
                // Compares userId with indentifierId, and matchId parsed as an int with
                // users.matchId; a non-numeric matchId throws, and the method returns false after
                // recording it.
                if (_myMatchlist.userId == users.indentifierId && Int32.Parse(_myMatchlist.matchId) == users.matchId)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {


                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "PendingQueue"));
                return false;

            }

        }
        //Description : to display end chat popup
        //Parameter : None
        void modalresult_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // HeightRequest -1 marks the popup as closed: a tap opens it at 220 with text
                // picked from the green toggle's visibility and the match mode, and a second tap
                // closes it.
                if (stackresult.HeightRequest == -1)
                {
                    stackresult.HeightRequest = 220;
                    stackresult.IsVisible = true;
                    if (imggreentoggle.IsVisible == true)
                    {
                        if (_myMatchlist.matchTimeMode == "infinite" && _myMatchlist.isChatInitiated == "True")
                        {
                            Icon_Text1.Text = "Stop the music to continue the match";
                        }
                        else
                        {
                            Icon_Text1.Text = "Stop the clock to respond for the date";
                        }
                    }
                    else
                    {
                        Icon_Text1.Text = "Stop the music to continue the match";
                    }
                    // Both values give the same title; any other value leaves the title as it was.
                    if (Constants.placetopay == "21") Titleicon.Text = "Unlock more dates";
                    if (Constants.placetopay == "7") Titleicon.Text = "Unlock more dates";
                }
                else
                {
                    stackresult.HeightRequest = -1;
                    stackresult.IsVisible = false;

                }
            }
            catch (Exception e1)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e1, "PendingQueue"));
            }
        }


        #region SwipingImages


        void Imagegallry_Swiped(System.Object sender, Xamarin.Forms.SwipedEventArgs e)
        {
            // Left swipes move to the next image and right swipes to the previous one.
            if (e.Direction == SwipeDirection.Left)
            {
                SwipeGesture("Left");
            }
            else if (e.Direction == SwipeDirection.Right)
            {
                SwipeGesture("Right");
            }
        }
        void SwipeGestureleft_Recognized(System.Object sender, System.EventArgs e)
        {
            SwipeGesture("Left");
        }

        void SwipeGestureright_Recognized(System.Object sender, System.EventArgs e)
        {
            SwipeGesture("Right");
        }


        //Description :  Method to controll the swipe gesture for profile images (Left and Right swipe).
        //Parameter : String desiredMethod : Right : Next Image Left: Previous Image

        void SwipeGesture(String desiredMethod)
        {
            // Example with four images: from index 3 a Left goes to 4, which wraps to 0; from
            // index 0 a Right goes to -1, which wraps to 3. If the current image is not found,
            // IndexOf gives -1, so Left lands on 0 and Right on the last image. An empty
            // collection changes nothing.
            if (_matchedUsers.Count > 0)
            {
                int pos = this._matchedUsers.IndexOf(SelectedMatch_primeImage) + 1;
                int pre = this._matchedUsers.IndexOf(SelectedMatch_primeImage) - 1;
                if (desiredMethod == "Left")
                {
                    if (pos >= _matchedUsers.Count)
                    {
                        pos = 0;
                    }
                    for (int i = 0; i < _matchedUsers.Count; i++)
                    {
                        if (i == pos)
                        {
                            SelectedMatchprimeImage = _matchedUsers[i];
                        }
                    }

                }
                else
                {
                    if (pre < 0)
                    {
                        pre = _matchedUsers.Count - 1;
                    }
                    for (int i = 0; i < _matchedUsers.Count; i++)
                    {
                        if (i == pre)
                        {
                            SelectedMatchprimeImage = _matchedUsers[i];
                        }
                    }

                }
                SelectedMatch_primeImage = SelectedMatchprimeImage;
            }
        }
        #endregion

        #region AcceptingMatch
        void confirm_Clicked(object sender, System.EventArgs e)
        {
            // Only asks for confirmation; the accept request runs from onAcceptMatchClicked.
            Title2.Text = "Are you sure you want to match with " + _myMatchlist.firstName + "?";
            acceptPopup.IsVisible = true;

        }


        void onAcceptMatchClicked(object sender, System.EventArgs e)

        {
            // The confirmation and result popups close before the request, so the indicator is
            // what remains shown while it runs.
            acceptPopup.IsVisible = false;
            stackresult.HeightRequest = -1;
            stackresult.IsVisible = false;
            try
            {

                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected) /* checking internet connection*/
                {

                    activeIndicator.IsVisible = true;    // starting the activity indicator
                    // The accept request is awaited on its own thread, with the ids read there;
                    // the reply is handled on the main thread.
                    new Thread(async () =>
                    {
                        string userid = Constants.LoginUser.id.ToString(); // id of the active user
                        string matchId = _myMatchlist.matchId.ToString(); // id of the profile to whom we have to accept the match 
                        Userlikes response = await Helperclass.CallServer(() => App.restmanager.AcceptMatch(userid, matchId));   // service to accept the match
                        Device.BeginInvokeOnMainThread(() =>
                        {

                            if (response != null)
                            {
                                if (response.error == null)
                                {

                                    if (response.message == "Request completed successfully.")
                                    {
                                        int matches = 0, messages = 0, bonusdates = 0;
                                        // passCounts must parse as a positive int before its three
                                        // counts are read; otherwise matches, messages and bonus
                                        // dates are all stored as 0.
                                        if (Int32.Parse(response.data.passCounts.ToString()) > 0)
                                        {
                                            matches = Int32.Parse(response.data.passCounts.matches.ToString());
                                            messages = Int32.Parse(response.data.passCounts.messages.ToString());
                                            bonusdates = Int32.Parse(response.data.passCounts.bonusDates.ToString());
                                        }
                                        Constants.SetpassCount(
                                            matches,
                                            messages,
                                            bonusdates
                                        );
                                        // Posting again from the main thread queues back() to run
                                        // after this callback returns.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            back();
                                        });
                                        Console.WriteLine("Response Body is: {0}", response.message);

                                    }
                                    else
                                    {
                                        // Any other message is recorded and only hides the
                                        // indicator.
                                        CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.message, "PendingQueue"));

                                        activeIndicator.IsVisible = false;
                                    }




                                }
                                else
                                {
                                    if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                    {
                                        activeIndicator.IsVisible = false;
                                        DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                        Helperclass.Profiledelete();

                                    }
                                    else
                                    {
                                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                        CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "PendingQueue"));
                                        activeIndicator.IsVisible = false;
                                    }
                                }

                            }


                            else
                            {
                                // A null reply only hides the indicator.
                                activeIndicator.IsVisible = false;
                            }
                        });

                    }).Start();
                }

                else
                {
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection error", "PendingQueue"));
                    activeIndicator.IsVisible = false;

                }

            }


            catch (Exception e1)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e1, "PendingQueue"));
                activeIndicator.IsVisible = false;

            }



        }

        void onCancelAcceptionClicked(object sender, System.EventArgs e)
        {
            acceptPopup.IsVisible = false;

        }
        #endregion
    }
}
