/*
 * Shows one match's chat conversation and keeps its read position in sync with the server. The
 * constructor loads the messages stored locally for the match's channel, binds a view model built
 * from them and starts a repeating timer. OnAppearing subscribes to the channel through
 * PubnubHelper, registers this page as its chat context and requests history from either the
 * beginning or the last read timetoken. History batches arrive through FetchHistoryResponseAsync
 * and live messages through ShowIncomingMessage; both add to the list, persist to the local store
 * and raise TimetoUpdateforReadTimeToken. The timer and back() send that token through
 * UpdateLastReadMessage, which on success raises LastreadmessageTime and the shared
 * UnReadMessageStats entry. An options sheet leads to rating, unmatching or reporting, and
 * isEnablingPopup keeps the channel subscribed while a popup covers the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Quadator.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Chat : ContentPage
	{
		/// <summary>
		/// The match's first name, shown in the header and passed to every Swiping1 rating popup.
		/// </summary>
		private string username;
		/// <summary>
		/// Holds the same image source as the header picture: the chosen profile image path or the
		/// "dummyprofile" fallback.
		/// </summary>
		private string userimage;
		/// <summary>
		/// Seed data for the view model; its messages come from the local store at construction
		/// time.
		/// </summary>
		private Chathistory _Chathistory;
		/// <summary>
		/// Page mode from the caller; getmessage compares it with "female-initiate".
		/// </summary>
		private string mode;
        /// <summary>
        /// The matched user whose channel, id and rating flags drive every server, history and
        /// popup call on this page.
        /// </summary>
        private MyLikes currentmatchuser;
        /// <summary>
        /// Set once a rating popup has been pushed, so Isdated, Israted and the "Rate This User"
        /// option do not offer a rating again for the rest of this page instance.
        /// </summary>
        private bool isAlreadyReated;
        private bool showRating;
        /// <summary>
        /// Set just before a popup is pushed so the next OnDisappearing keeps the channel
        /// subscribed; OnDisappearing clears it, so it covers a single disappearance.
        /// </summary>
        private bool isEnablingPopup;
        /// <summary>
        /// True when the local store held at least one message for the channel; set by
        /// LoadMessagesfromSql and read afterwards by the constructor and OnAppearing.
        /// </summary>
        private bool ChatexistKey;
        /// <summary>
        /// Bound view model that owns the Messages collection the list shows.
        /// </summary>
        private MainPageViewModel chatviewmodel;

        /// <summary>
        /// Last read timetoken the server has confirmed; it also serves as the starting point for
        /// history requests when local messages exist.
        /// </summary>
        private long LastreadmessageTime;
        /// <summary>
        /// Highest timetoken shown on the page so far. It only ever rises, and it is the value sent
        /// as the read position.
        /// </summary>
        private long TimetoUpdateforReadTimeToken;
        /// <summary>
        /// True while a read-position request is in flight, so the timer does not start a second
        /// one.
        /// </summary>
        bool timeintervalupdatelock;

        /// <summary>
        /// Fills the header, loads stored messages, binds the view model and seeds the read
        /// position before starting the timer; any exception is recorded and leaves the page partly
        /// set up.
        /// </summary>
        public Chat(MyLikes _mycontact, string _mode)
		{
			InitializeComponent();
            try
            {
                RActiveIndicator.IsVisible = false;
                currentmatchuser = _mycontact;

                // Picks the first image whose isProfileImage flag is "true" in any letter case, or
                // the first image otherwise; for example, with images [A "false", B "TRUE"] it
                // picks B.
                if (_mycontact.profileImages.Count > 0)
                {
                    var imgObj = _mycontact.profileImages.Find(x => x.isProfileImage.ToLower() == "true");
                    var source = imgObj != null ? imgObj.imagePath : _mycontact.profileImages[0].imagePath;
                    first.Source = source;
                    userimage = source;
                }
                else
                {
                    // With no images, a named fallback image source is used for both the header
                    // and userimage.
                    first.Source = "dummyprofile";
                    userimage = "dummyprofile";

                }
                name.Text = _mycontact.firstName;
                username = _mycontact.firstName;
                mode = _mode;
                // Converts matchedOn to local time and formats it as the abbreviated day name,
                // then month/day/two-digit-year, then the short time.
                DateTime time = TimeZoneInfo.ConvertTime(_mycontact.matchedOn, TimeZoneInfo.Local);
                Date.Text = "Matched on " + time.ToString("ddd") + " " + time.ToString("MM/d/yy") + " " + time.ToShortTimeString();
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                // Read and unread counts start at zero, and the message list comes from the local
                // store. This has to run before the view model is created, which takes the history
                // object.
                _Chathistory = new Chathistory();
                _Chathistory.userid = currentmatchuser.id.ToString();
                _Chathistory.read_msg = 0;
                _Chathistory.unread_msg = 0;
                // Besides returning the list, this call sets ChatexistKey, which the check below
                // and OnAppearing rely on.
                _Chathistory.messages = LoadMessagesfromSql(currentmatchuser.channel);

                chatviewmodel = new MainPageViewModel(_Chathistory, _mycontact);
                // The list's ItemsSource comes from this binding, so the CollectionChanged hookup
                // that follows depends on it being set first.
                BindingContext = chatviewmodel;
                (MessagesListView.ItemsSource as INotifyCollectionChanged).CollectionChanged += MyGroupTickets_CollectionChanged;

                #region MessageLayoutIsInvisibleStarter

                // Whatever the message count, the message area, list and match date are made
                // visible and the empty-state view is hidden.
                messagestack.IsVisible = true;
                MessagesListView.IsVisible = true;
                Date.IsVisible = true;
                Nodata.IsVisible = false;
                smslink.Text = "Chat features coming soon! In the meantime...";
                hearlink.Text = "Message " + _mycontact.firstName + " here...";
                #endregion

                #region Messages Subscription
                // Case-sensitive compare: only the exact string "true" disables the message
                // controls.
                if (_mycontact.amIBlocked == "true")
                {
                    MessageControls.IsEnabled = false;
                }
                else
                {
                    MessageControls.IsEnabled = true;
                }
                
                //if it has chat exist means marker is avilable
                //take that message time and pass it to history call so it will call its record after that time
                if (ChatexistKey)
                {
                    // Resumes from the shared per-channel read time, so history is requested after
                    // it and the timer only sends newer tokens.
                    LastreadmessageTime = UnReadMessageStats.AllChannels[currentmatchuser.channel].lastreadTime;
                }

                // Started last so its first tick compares against the values seeded above.
                InitiateTimeTokenUpdateService();
                #endregion
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
		}
        /// <summary>
        /// Runs for the page's lifetime and sends the read position whenever a newer token is
        /// waiting.
        /// </summary>
        private void InitiateTimeTokenUpdateService()
        {
            // The timer repeats every TimeIntervalForUpdatingTheTimeToken seconds while the page
            // is on the navigation stack, and after that until the last read time is sent.
            Device.StartTimer(TimeSpan.FromSeconds(Constants.TimeIntervalForUpdatingTheTimeToken), () =>
            {
                // Sends only when a newer token than the confirmed one exists and no request is
                // running. For example, with LastreadmessageTime 100, TimetoUpdateforReadTimeToken
                // 150 and the lock clear, it sends 150; ticks during that request skip.
                try
                {
                    if (TimetoUpdateforReadTimeToken > LastreadmessageTime && !timeintervalupdatelock)
                    {
                        UpdateLastReadMessage(TimetoUpdateforReadTimeToken);
                    }
                }
                catch (Exception ex)
                {
                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
                }
                // The request runs on its own thread, so on the tick that starts it
                // LastreadmessageTime has usually not moved yet. A later tick sees the confirmed
                // value and can then stop once the page is off the stack.
                return App.MainNavigationPage.Navigation.NavigationStack.Contains(this) || TimetoUpdateforReadTimeToken > LastreadmessageTime;
            });
        }

        /// <summary>
        /// Offers the rating popup once, only when chat was initiated; the last Swiping1 argument
        /// is false when both users are male and true otherwise.
        /// </summary>
        private async System.Threading.Tasks.Task Isdated()
        {
            try
            {
                // Clears the context marker that OnAppearing set to "ChatView" while the popup
                // covers the page, and flags the coming disappearance as popup-caused.
                PubnubHelper.currentcontext = "";
                isEnablingPopup = true;
                (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;

                // isChatInitiated is compared case-insensitively, so "True" and "true" both pass.
                if (!isAlreadyReated && currentmatchuser.isChatInitiated.ToLower() == "true")
                {
                    // Set before the await so a second trigger during the push cannot open another
                    // popup.
                    isAlreadyReated = true;
                    if(Constants.LoginUser.gender.ToLower() == "male" && currentmatchuser.gender.ToLower() == "male")
                    {
                        await App.Navigation.PushPopupAsync(new Swiping1(username, currentmatchuser.id, currentmatchuser.gender, false), true);
                    }                        
                    else
                        await App.Navigation.PushPopupAsync(new Swiping1(username, currentmatchuser.id, currentmatchuser.gender, true), true);
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));

            }
        }

        /// <summary>
        /// Same guard as Isdated, but always passes false as the last Swiping1 argument; the
        /// context and popup flags are set only when the popup is actually shown.
        /// </summary>
        private async System.Threading.Tasks.Task Israted()
        {
            try
            {
                if (!isAlreadyReated && currentmatchuser.isChatInitiated.ToLower() == "true")
                {
                    (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                    PubnubHelper.currentcontext = "";
                    isEnablingPopup = true;
                    isAlreadyReated = true;
                    await App.Navigation.PushPopupAsync(new Swiping1(username, currentmatchuser.id, currentmatchuser.gender, false), true);
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }

        }

        #region PAGE OVERRIDE
        /// <summary>
        /// Subscribes to the channel, makes this page the helper's chat context and clears the
        /// match and dashboard contexts, then requests history and checks whether a rating prompt
        /// is due.
        /// </summary>
        protected override void OnAppearing()
		{
			base.OnAppearing ();
            try
            {
                PubnubHelper.currentcontext = "ChatView";
                PubnubHelper.SubscribeChannelsAsync(new string[] { currentmatchuser.channel });
                PubnubHelper.chatcontext = this;
                PubnubHelper.Matchcontext = null;
                PubnubHelper.Dashboardcontext = null;

                // With nothing stored locally, history is requested with -1; otherwise it starts
                // from the confirmed read time.
                if (!ChatexistKey)
                {
                    PubnubHelper.GetRecursivehistory(currentmatchuser.channel, -1);
                }
                else
                {
                    PubnubHelper.GetRecursivehistory(currentmatchuser.channel, LastreadmessageTime);
                }

                //Last message time came from Api is different to sql last available time, so we have to get those missing messages
                if (currentmatchuser.lastmessagetimetoken > currentmatchuser.lastTimeStamp)
                {
                    // For example, if the server's last timetoken is 500 and the locally known one
                    // is 400, a second request starts at 400. SaveMessagesinsql skips ids that are
                    // already stored, so overlap does not duplicate rows.
                    PubnubHelper.GetRecursivehistory(currentmatchuser.channel, currentmatchuser.lastTimeStamp);

                }

                // Prompts when the other user has rated, my answer is "not yet" and theirs is
                // "yes"; the gender check reduces to the logged-in user being male and the match
                // being male or female.
                if (currentmatchuser.alreadyRatedByOther.ToLower() == "true" && currentmatchuser.myDatingAnswer.ToLower() == "not yet"
                && currentmatchuser.matchDatingAnswer.ToLower() == "yes")
                {
					if (Constants.LoginUser.gender.ToLower() == "male" && currentmatchuser.gender.ToLower() == "male" || (Constants.LoginUser.gender.ToLower() == "male" && currentmatchuser.gender.ToLower() == "female"))
					{
						// Fire-and-forget on a background task; Isdated catches and records its
						// own exceptions.
						Task.Factory.StartNew(async () => await Isdated());
					}                        
                }
                //Check review for only individual
                if (currentmatchuser.numberOfDaysSinceMatch > 21 && currentmatchuser.bothInitiatedChat.ToLower() == "true"
                && currentmatchuser.alreadyRatedByMe.ToLower() == "false")
                {
                    if (Constants.LoginUser.gender.ToLower() == "male" && currentmatchuser.gender.ToLower() == "male" || (Constants.LoginUser.gender.ToLower() == "female" && currentmatchuser.gender.ToLower() == "male"))
                    {
                        // Fire-and-forget like the Isdated call above.
                        Task.Factory.StartNew(async () => await Israted());
                    }                        
                }

                MessagesListView.HeightRequest = -1; // For Emoji Keyboard fix
                // Runs after the height reset so the scroll uses the new layout.
                ScrollChatListToEnd();
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
		}

		/// <summary>
		/// Leaves the channel unless a popup caused the disappearance. That flag is then cleared,
		/// so a real navigation away still unsubscribes.
		/// </summary>
		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();
            try
            {
                if (!isEnablingPopup)
                    PubnubHelper.UnSubscribeChannels(new string[] { currentmatchuser.channel });
                else
                    isEnablingPopup = false;
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
		}
		#endregion

        #region GENERATING TEST MESSAGES

        /// <summary>
        /// Publishes ten messages named "&lt;channel&gt; - i" to the match's channel, 600 ms apart,
        /// which takes about six seconds in all.
        /// </summary>
        public async Task generateMessagesAsync()
		{
            try
            {
                for (int i = 0; i < 10; i++)
                {
                    PubnubHelper.PublishMessage($"{currentmatchuser.channel} - {i}", currentmatchuser.channel, currentmatchuser.id);
                    await Task.Delay(600);
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
		}
        #endregion

        #region INCOMING MSGS HANDLER
        /// <summary>
        /// Handles a history batch: it adds and persists each message, re-sorts the list by the
        /// view model's ordering and raises the read-position token to the last shown message.
        /// </summary>
        public void FetchHistoryResponseAsync(List<PublishExtendedMessage> _history)
		{
            try
            {
                foreach (var item in _history)
                {
                    chatviewmodel.AddHistoryMessages(item);
                    // Store insert is skipped for ids already saved, so overlapping history
                    // requests do not duplicate rows.
                    SaveMessagesinsql(item, currentmatchuser.channel);
                }
                chatviewmodel.SortMessages();
                // If the batch and the list are both empty, indexing Count - 1 throws and the
                // catch records it, which also skips the scroll.
                ChatMessagesCollection lastshowing= chatviewmodel.Messages[chatviewmodel.Messages.Count - 1];


                // The token only rises: if the last shown message has timetoken 120 and the token
                // is already 150, it stays 150.
                if (lastshowing.TimeStamp > TimetoUpdateforReadTimeToken)
                {
                    TimetoUpdateforReadTimeToken = lastshowing.TimeStamp;
                }

                ScrollChatListToEnd();
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
		}

        /// <summary>
        /// Any add, remove or reset in the bound message collection scrolls to the newest message.
        /// </summary>
        void MyGroupTickets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ScrollChatListToEnd();
        }

        void MyListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection keeps tapped rows from staying highlighted.
            MessagesListView.SelectedItem = null; // de-select !
        }
    
        void MyListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            MessagesListView.SelectedItem = null; // de-select !
        }
        #endregion

        /// <summary>
        /// Sends the current read token first, so the chat list does not flag these messages as
        /// unread, then pops the page with a slide direction that depends on the platform.
        /// </summary>
        private void back()
        {
            try
            {
                // Setting Last ReadMessage Timetoken so user wont get update on their chat list
                UpdateLastReadMessage(TimetoUpdateforReadTimeToken);

                // Only "iOS" and "Android" are handled; on any other platform value the page is
                // not popped.
                if (App.currentPlatform == "iOS")
                {
                    (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
                    App.MainNavigationPage.PopAsync(true);
                }

                if (App.currentPlatform == "Android")
                {
                    (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                    App.MainNavigationPage.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
        }

        private async Task more()
        {
            try
            {
                string action = "";
                if (currentmatchuser.alreadyRatedByMe.ToLower() == "false")
                {
                    if (Constants.LoginUser.gender.ToLower() == "male" && currentmatchuser.gender.ToLower() == "male" || (Constants.LoginUser.gender.ToLower() == "female" && currentmatchuser.gender.ToLower() == "male"))
                    {
                        if (!isAlreadyReated && currentmatchuser.bothInitiatedChat.ToLower() == "true")
                        {
                            action = await DisplayActionSheet("Options", "Cancel", null, "Rate This User", "Unmatch This User", "Report This User");
                        }
                        else if (!isAlreadyReated && currentmatchuser.bothInitiatedChat.ToLower() == "false" && currentmatchuser.firstChat.ToLower() != "none" && currentmatchuser.id == int.Parse(currentmatchuser.firstChat) && Constants.LoginUser.gender.ToLower() == "female" && currentmatchuser.gender.ToLower() == "male")
                        {
                            action = await DisplayActionSheet("Options", "Cancel", null, "Rate This User", "Unmatch This User", "Report This User");
                        }
                        else
                        {
                            action = await DisplayActionSheet("Options", "Cancel", null, "Unmatch This User", "Report This User");
                        }
                    }
                    else
                    {
                        action = await DisplayActionSheet("Options", "Cancel", null, "Unmatch This User", "Report This User");
                    }
                }
                else
                {
                    action = await DisplayActionSheet("Options", "Cancel", null, "Unmatch This User", "Report This User");
                }
                (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                if (action != null)
                {
                    // Choosing "Cancel" matches no case, so nothing happens.
                    switch (action)
                    {
                        case "Rate This User":
                            PubnubHelper.currentcontext = "";
                            isEnablingPopup = true;
                            isAlreadyReated = true;
                            await App.Navigation.PushPopupAsync(new Swiping1(username, currentmatchuser.id, currentmatchuser.gender, false), true);
                            break;

                        case "Unmatch This User":
                            // Not awaited; performUnmatch starts its own thread and returns at
                            // once.
                            performUnmatch();
                            break;

                        case "Report This User":
                            PubnubHelper.currentcontext = "";
                            isEnablingPopup = true;
                            await App.Navigation.PushPopupAsync(new Swiping3(currentmatchuser.id, currentmatchuser.firstName), true);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
        }

        /// <summary>
        /// Sends an "Undecided" like result with the final flag set to the server on a worker
        /// thread, then handles the response on the main thread; success leaves the page through
        /// back().
        /// </summary>
        private void performUnmatch()
        {
            try
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    RActiveIndicator.IsVisible = true;
                    new System.Threading.Thread(async () =>
                    {
                        // Runs on a new thread so the UI stays responsive; the result is
                        // marshalled back to the main thread before any UI changes.
                        Like response = await Helperclass.CallServer(() => App.restmanager.Likeresult(Constants.LoginUser.id, "Undecided", currentmatchuser.id, true));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (response.error == null)
                            {
                                // Only the exact result "UNMATCH_SUCCESSFUL" leaves the page; any
                                // other result just hides the indicator.
                                if (response.data.result == "UNMATCH_SUCCESSFUL")
                                {
                                    back();
                                }
                            }
                            else
                            {
                                // This error runs the profile-deleted flow; any other error shows
                                // the connectivity alert and records the error.
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    RActiveIndicator.IsVisible = false;
                                    DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                }
                                else
                                {
                                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, nameof(Chat)));
                                    RActiveIndicator.IsVisible = false;
                                }
                            }
                            // Hides the indicator on every path through the response handling.
                            RActiveIndicator.IsVisible = false;
                        });
                    }).Start();
                }
                else
                {
                    // Offline: alert, record the issue and leave the page as it is.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                        CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection issue", nameof(Chat)));
                        RActiveIndicator.IsVisible = false;
                    });
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, nameof(Chat)));
                    RActiveIndicator.IsVisible = false;
                });
            }
        }

        #region ButtonClicks
        void BackClicked(object sender, EventArgs e)
        {
            back();
        }

        void moreClicked(object sender, EventArgs e)
        {
            // Not awaited; more() catches and records its own exceptions.
            more();
        }

        /// <summary>
        /// Fetches the match's full profile on a worker thread and, on success with data, pushes
        /// the profile page opened with the "fromchat" source.
        /// </summary>
        void user_click(object sender, System.EventArgs e)
        {
            try
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    RActiveIndicator.IsVisible = true;
                    new System.Threading.Thread(async () =>
                    {
                        Userdetail response = await Helperclass.CallServer(() => App.restmanager.Getuser(currentmatchuser.id, Constants.LoginUser.id, true));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (response.error == null)
                            {
                                // An error-free response without data only hides the indicator and
                                // stays on the chat.
                                if (response.data != null)
                                {
                                    (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                    App.MainNavigationPage.PushAsync(new MatchUserProfile("fromchat",response.data));
                                }
                                RActiveIndicator.IsVisible = false;
                            }
                            else
                            {
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    RActiveIndicator.IsVisible = false;
                                    DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                }
                                else
                                {
                                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, nameof(Chat)));
                                    RActiveIndicator.IsVisible = false;
                                }
                            }
                            RActiveIndicator.IsVisible = false;
                        });
                    }).Start();
                }
                else
                {
                    // Offline: alert and record without contacting the server.
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection issue", nameof(Chat)));
                    RActiveIndicator.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, nameof(Chat)));
                RActiveIndicator.IsVisible = false;
            }
        }
        #endregion

        public List<ChatMessagesCollection> getmessage(List<PublishExtendedMessage> _messages)
        {
            List<ChatMessagesCollection> chatlist = new List<ChatMessagesCollection>();
            try
            {
                if (mode != "female-initiate")
                {
                    foreach (PublishExtendedMessage _loopMessage in _messages)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
            return chatlist;
        }

        void linkClicked(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the device's SMS composer addressed to the match's phone through an sms:
                // URI.
                Device.OpenUri(new Uri(string.Format("sms:{0}", currentmatchuser.phone)));
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
        }
  
        #region Extra methods for ListViewTransition
        /// <summary>
        /// Handles a live message pushed for any subscribed channel and ignores those for other
        /// channels.
        /// </summary>
        public void ShowIncomingMessage(PublishExtendedMessage incomingMessage, string channel)
        {
            try
            {
                /*
              if we message m1,m2
              from history we got m3,m2
              we already saved m3
              but chatview control not show m3,
              we need to add in control as result below code function is apply
                 */

                if (channel == currentmatchuser.channel)
                {
                    // Looks up the message by its unique id to tell new messages from ones already
                    // saved through history.
                    HistoryMessages _savedMessages = App._SqlDbConnection.GetMessages(incomingMessage.UniqueMessageID);

                    //add the incoming pubnub message if its not from history
                    if (_savedMessages == null)
                    {
                        // New message: it is shown, the read token is raised if newer, the list
                        // scrolls and the message is stored in that order.
                        chatviewmodel.AddIncomingMessage(incomingMessage);
                        if (incomingMessage.TimeToken > TimetoUpdateforReadTimeToken)
                        {
                            TimetoUpdateforReadTimeToken = incomingMessage.TimeToken;
                        }
                        ScrollChatListToEnd();
                        SaveMessagesinsql(incomingMessage, channel);
                    }

                    //Update the incoming pubnet message if its from history & available in sql History store
                    if (_savedMessages != null)
                    {
                        //UpdateData
                        _savedMessages.TimeToken = incomingMessage.TimeToken;
                        // Known message: only its stored timetoken is refreshed; nothing is added
                        // to the view model.
                        App._SqlDbConnection.UpdateMessages(_savedMessages);
                        // Raises the read token the same way as for a new message.
                        if (incomingMessage.TimeToken > TimetoUpdateforReadTimeToken)
                        {
                            TimetoUpdateforReadTimeToken = incomingMessage.TimeToken;
                        }
                        ScrollChatListToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
        }

        /// <summary>
        /// Update last message timetoken for this user,
        /// So while refreshing in chat list, we wont get duplicate data in our next pull
        /// Because this has same the message timetoken instead of history bookmark token
        /// </summary>
        /// <param name="_lastreadtime"></param>
        private void UpdateLastReadMessage(long _lastreadtime)
        {
            // Runs the request on a worker thread; without a connection it only records the issue,
            // and the timer retries on a later tick because the token is still newer.
            try
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    new System.Threading.Thread(async () =>
                    {
                        // Held while the request runs so timer ticks skip. It is cleared after the
                        // response, in the catch and again in finally, so a failed request cannot
                        // leave it set.
                        timeintervalupdatelock = true;
                        try
                        {
                            var response = await App.restmanager.LastMessageTimeUpdate(Constants.LoginUser.id, currentmatchuser.channel, _lastreadtime, true);
                            timeintervalupdatelock = false;

                            if (response.error == null)
                            {
                                // Success is recognised only by this exact message text; any other
                                // text leaves both read times unchanged.
                                if (response.message == "Request completed successfully.")
                                {
                                    // The page's confirmed time takes the sent value. The shared
                                    // stats entry is only raised: with a stored 300 and a sent 250
                                    // it stays 300.
                                    LastreadmessageTime = _lastreadtime;
                                    if (UnReadMessageStats.AllChannels.ContainsKey(currentmatchuser.channel) && UnReadMessageStats.AllChannels[currentmatchuser.channel].lastreadTime < _lastreadtime)
                                    {
                                        UnReadMessageStats.AllChannels[currentmatchuser.channel].lastreadTime = _lastreadtime;
                                    }
                                }
                            }
                            else
                            {
                                // This error runs the profile-deleted flow on the main thread;
                                // other errors are only recorded.
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        RActiveIndicator.IsVisible = false;
                                        DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                        Helperclass.Profiledelete();
                                    });
                                }
                                else
                                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, nameof(Chat)));
                            }
                        }
                        catch (Exception ex)
                        {
                            CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, nameof(Chat)));
                            timeintervalupdatelock = false;
                        }
                        finally
                        {
                            timeintervalupdatelock = false;
                        }
                    }).Start();
                }
                else
                {
                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection issue", nameof(Chat)));
                }
            }
            catch (Exception ex)
            {
                // Shows the alert on whatever thread called this method; the timer path calls it
                // from the timer callback.
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, nameof(Chat)));
            }
        }

        /// <summary>
        /// Inserts the message only if its unique id is not stored yet, which makes repeated saves
        /// from history and live delivery idempotent.
        /// </summary>
        private void SaveMessagesinsql(PublishExtendedMessage incomingMessage, string channel)
        {
            try
            {
                if (App._SqlDbConnection.GetMessages(incomingMessage.UniqueMessageID) == null)
                {
                    HistoryMessages _item = new HistoryMessages();
                    // The row keeps the channel, text, id, sender and timetoken; the timetoken is
                    // what ShowIncomingMessage later updates for known ids.
                    _item.ChannelID = channel;
                    _item.Message = incomingMessage.Message;
                    _item.UniqueMessageID = incomingMessage.UniqueMessageID;
                    _item.SentBy = incomingMessage.SentBy;
                    _item.TimeToken = incomingMessage.TimeToken;
                    App._SqlDbConnection.AddMessages(_item);
                    //New Data
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
        }

		/// <summary>
		/// Maps stored messages for a channel to display items in the order the store returns them,
		/// and records in ChatexistKey whether any existed.
		/// </summary>
		private List<ChatMessagesCollection> LoadMessagesfromSql(string _channel)
		{
            // Called outside the try, so a store failure here propagates to the constructor's
            // catch.
            var _chatHistory = App._SqlDbConnection.GetchannelMessages(_channel);
            List<ChatMessagesCollection> chatlist = new List<ChatMessagesCollection>();
            try
            {
                if (_chatHistory.Count > 0)
                {
                    foreach (HistoryMessages _loopMessage in _chatHistory)
                    {
                        // Messages sent by the logged-in user are outgoing and carry that user's
                        // name and picture; all others are incoming from the match.
                        if (Constants.LoginUser.id == _loopMessage.SentBy)
                        {
                            chatlist.Add(new ChatMessagesCollection
                            {
                                User_Message = _loopMessage.Message,
                                Id = _loopMessage.UniqueMessageID,
                                User_name = Constants.LoginUser.firstName,
                                IsIncoming = false,
                                otheruserpicUrl = Constants.LoginUser.GetProfilePic(),
                                TimeStamp = _loopMessage.TimeToken
                            });
                        }
                        else
                        {
                            chatlist.Add(new ChatMessagesCollection
                            {
                                User_Message = _loopMessage.Message,
                                Id = _loopMessage.UniqueMessageID,
                                User_name = currentmatchuser.firstName,
                                IsIncoming = true,
                                otheruserpicUrl = currentmatchuser.GetProfilePic(),
                                TimeStamp = _loopMessage.TimeToken
                            });
                        }
                    }
                    // Set only on a non-empty load; an empty channel leaves it false, so
                    // OnAppearing requests history with -1.
                    ChatexistKey = true;
                }
                else
                {
                    ChatexistKey = false;
                }

                ScrollChatListToEnd();
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
            return chatlist;
        }

        /// <summary>
        /// Scroll to last message of listview
        /// </summary>
        private void ScrollChatListToEnd()
        {
            try
            {
                // Guards against being called before the view model exists or while the list is
                // empty.
                if (chatviewmodel != null && chatviewmodel.Messages != null && chatviewmodel.Messages.Count > 0)
                {
                    // Posted to the main thread because callers include worker-thread and timer
                    // paths; it scrolls to the item that is last at the time the post runs.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagesListView.ScrollTo(chatviewmodel.Messages[chatviewmodel.Messages.Count - 1], ScrollToPosition.End, true);

                    });
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, nameof(Chat)));
            }
        }
        #endregion

        #region DISABLE ANDROID BACK BUTTON

        /// <summary>
        /// Returning true consumes the hardware back press and keeps the page, so leaving goes
        /// through back(), which also sends the read token.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Executes the view model's send command with no parameter, then unfocuses the input so
        /// the keyboard closes; failures are recorded.
        /// </summary>
        public void Doneclick()
        {
            try
            {
                chatviewmodel.SendCommand.Execute(null);
                customchatinput.Unfocus();
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "chat"));
            }
        }
	}
}
