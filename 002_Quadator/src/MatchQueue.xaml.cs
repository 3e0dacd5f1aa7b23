/*
 * Shows the user's matches: a bound list of conversations whose chat has started, and a row of
 * tiles built in code for incoming likes and for matches not yet chatting. OnAppearing registers
 * the page with PubnubHelper and runs Getmatchlist, which on the main thread binds started chats,
 * seeds UnReadMessageStats for each channel, requests message counts and then channel history.
 * ShowHistoryMessage takes history replies, one call per channel, to set last messages and read
 * fonts, reorder by newest and set Constants.unreadmassage. A timer started in the constructor
 * requests history again while the page remains on the navigation stack.
 */
using CrashlyticsKit;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System.Linq;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using Plugin.Connectivity;
namespace Quadator
{
    public partial class MatchQueue : ContentPage
    {
        /// <summary>
        /// Channels of started chats from the latest load; null until then, so neither the timer
        /// nor GetHeartBeat requests history before the first successful load.
        /// </summary>
        private string[] allchannels;
        /// <summary>
        /// Bound to the conversation list; each reorder replaces it with a new collection and
        /// rebinds it rather than moving items.
        /// </summary>
        ObservableCollection<MyLikes> _matchedUsers
        {
            get;
            set;
        }
        private bool isHeartBeatCheckRunning = false;
        /// <summary>
        /// Ticks since the last history request, or 10 after a reply. Starting at 11 alongside a
        /// reply count of 0 lets the first tick that finds channels request at once.
        /// </summary>
        private int HeartBeatTryCount = 11;
        /// <summary>
        /// Replies still awaited from the last request: set to the channel count by GetHeartBeat
        /// and lowered by one in each ShowHistoryMessage call.
        /// </summary>
        private int HeartBeatCount = 0;
        public MatchQueue()
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                RActiveIndicator.IsVisible = false;
                // -1 lets the conversation list size to its content.
                bottomview.HeightRequest = -1;
                // The timer is started once here, while the list itself is reloaded on every
                // appearance.
                GetLastMessageForEachChannel();
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchQueue"));
            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Makes this page PubnubHelper's match context and clears the chat and dashboard
                // contexts before loading.
                PubnubHelper.currentcontext = "MatchView";
                PubnubHelper.Matchcontext = this;
                PubnubHelper.chatcontext = null;
                PubnubHelper.Dashboardcontext = null;
                Getmatchlist();
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchQueue"));
            }
        }
        private void itemselected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                // Only clears the selection so the row does not stay highlighted.
                var item = args.SelectedItem as MyLikes;
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchQueue"));
            }
        }

        /// <summary>
        /// Pops with a slide from left on iOS and from right on Android; any other platform value
        /// pops nothing.
        /// </summary>
        private void back()
        {
            try
            {
                if (App.currentPlatform == "iOS")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
                    App.MainNavigationPage.PopAsync(true);
                }
                if (App.currentPlatform == "Android")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                    App.MainNavigationPage.PopAsync(true);
                }
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchQueue"));
            }
        }

        void BackClicked(object sender, System.EventArgs e)
        {
            back();
        }

        void moreClicked(object sender, System.EventArgs e)
        {
            try
            {
                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                // Pushes About sliding from the right on every platform.
                App.MainNavigationPage.PushAsync(new About());
            }
            catch (Exception e1)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e1, "MatchQueue"));
            }
        }


        #region _MatchUserlist
        // Description :  Getmatchlist : Service call to get the conversation list and pending matches.
        // Return Tyoe : void
        // Parameters : None



        public void Getmatchlist()
        {
            try
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected) /* checking internet connection*/
                {
                    RActiveIndicator.IsVisible = true;
                    // The likes request with the flag true is awaited on its own thread; the reply
                    // is handled on the main thread because it rebinds views and builds tiles.
                    new Thread(async () =>
                    {
                        Userlikes response = await Helperclass.CallServer(() => App.restmanager.Getmylikes(Constants.LoginUser.id, true));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (response.error == null)
                            {
                                // Only this exact message counts as success; any other message
                                // without an error just hides the indicator.
                                if (response.message == "Request completed successfully.")
                                {
                                    // Matches with a null isChatInitiated are dropped first, so
                                    // the lower-casing below never meets null. The rest split on
                                    // that value: true goes to the conversation list, false to
                                    // Getpendingmatch.
                                    List<MyLikes> matchlist = response.data.myCompletedMatch.FindAll(x => x.isChatInitiated != null);
                                    if (matchlist.FindAll(x => x.isChatInitiated.ToLower() == "true").Count > 0)
                                    {

                                        _matchedUsers = new ObservableCollection<MyLikes>(matchlist.FindAll(x => x.isChatInitiated.ToLower() == "true").ToList());
                                        bottomview.ItemsSource =_matchedUsers;

                                        // E.g. three started chats give the text Conversations
                                        // (3).
                                        Conversations.Text = "Conversations (" + matchlist.FindAll(x => x.isChatInitiated.ToLower() == "true").Count + ")";
                                        allchannels = matchlist.FindAll(x => x.isChatInitiated.ToLower() == "true").Select(x => x.channel).ToArray();
                                        // Seeds read state per channel from the server's
                                        // lastTimeStamp with an unread count of 0; a stored entry
                                        // wins only if its lastreadTime is later. Example: server
                                        // 100 with stored 150 keeps 150 and the stored count,
                                        // while stored 90 becomes 100 and 0.
                                        foreach (var channel in _matchedUsers.Select(x => new {  key = x.channel, value = x.lastTimeStamp }))
                                        {
                                            ChannelStats TempChnannelStats = new ChannelStats();
                                            TempChnannelStats.lastreadTime = channel.value;

                                            TempChnannelStats.lastUnreadCount = 0;
                                            if (UnReadMessageStats.AllChannels.ContainsKey(channel.key))
                                            {
                                                if (TempChnannelStats.lastreadTime < UnReadMessageStats.AllChannels[channel.key].lastreadTime)
                                                {
                                                    TempChnannelStats.lastreadTime = UnReadMessageStats.AllChannels[channel.key].lastreadTime;
                                                    TempChnannelStats.lastUnreadCount = UnReadMessageStats.AllChannels[channel.key].lastUnreadCount;

                                                }
                                            }
                                            UnReadMessageStats.AllChannels[channel.key] = TempChnannelStats;
                                            // Inside the loop every known channel and its time is
                                            // rebuilt and sent, so with three chats
                                            // GetMessagecount runs three times and the last call
                                            // carries all entries, including channels kept from
                                            // earlier loads.
                                            string[] _channels = UnReadMessageStats.AllChannels.Keys.ToArray();
                                            long[] _timestamps = new long[_channels.Count()];
                                            for (int i = 0; i < UnReadMessageStats.AllChannels.Count(); i++)
                                            {
                                                // Dictionary keys are unique, so this finds exactly
                                                // one entry; a time of zero is sent as 1.
                                                _timestamps[i] = UnReadMessageStats.AllChannels.Where(x => x.Key == _channels[i]).Select(x => x.Value.lastreadTime).ToList().Single();
                                                if (_timestamps[i] == 0)
                                                {
                                                    _timestamps[i] = 1;
                                                }
                                            }
                                            PubnubHelper.GetMessagecount(_channels, _timestamps);
                                        }

                                        // History is requested once all channels are seeded.
                                        GetHeartBeat();
                                    }
                                    else
                                    {
                                         Conversations.Text = "Conversations (0)";
                                        bottomview.ItemsSource = null;
                                    }

                                    PendingStack.Children.Clear();
                                    // The pending row is cleared and rebuilt on every load;
                                    // incoming likes are the pending matches whose likedDirection
                                    // is Uliked.
                                    Getpendingmatch(matchlist.FindAll(x => x.isChatInitiated.ToLower() == "false"), response.data.myPendingMatch.FindAll(x => x.likedDirection == "Uliked"));
                                    RActiveIndicator.IsVisible = false;
                                }
                            }
                            else
                            {
                                   // This token error ends in Helperclass.Profiledelete after the
                                   // alert; other errors show the connectivity alert and are
                                   // recorded.
                                   if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    RActiveIndicator.IsVisible = false;
                                    DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();

                                }
                                else
                                {
                                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "MatchQueue"));
                                    RActiveIndicator.IsVisible = false;
                                }
                            }
                            // Hides the indicator for every outcome of the reply.
                            RActiveIndicator.IsVisible = false;
                        });
                    }).Start();
                }
                else
                {
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection issue", "MatchQueue"));
                    RActiveIndicator.IsVisible = false;
                }
            }
            catch (Exception e)
            {

                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e.Message, "MatchQueue"));

                RActiveIndicator.IsVisible = false;
            }

        }
        #endregion

        /// <summary>
        /// Fills PendingStack with tiles. If incoming likes exist, the first tile shows the first
        /// liker's image with a count badge and opens PendingQueue on tap. Then each not-started
        /// match gets a tile whose border colour, border width and expiry icon follow its hours to
        /// expiry, the two genders and its matchTimeMode.
        /// </summary>
        private void Getpendingmatch(List<MyLikes> _pendinglikes, List<MyLikes> _pendingUlikes)
        {
            try
            {
                if (_pendingUlikes != null && _pendingUlikes.Count > 0)
                {
                    String _profileImage = "";
                    StackLayout pendinglikes = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 95,
                        HeightRequest = Device.RuntimePlatform == "Android" ? 195 : 165,
                        Margin = new Thickness(0, 0, 0, 0),
                        Spacing= Device.RuntimePlatform == "Android" ? -3 : 0,
                        BackgroundColor = Color.Transparent
                    };

                    // Image choice: the image flagged isProfileImage true, else the first image,
                    // else the dummyprofile resource.
                    List<ProfileImage> makePicture = _pendingUlikes[0].profileImages;
                    if (makePicture.Count > 0)
                    {
                        ProfileImage MainImage = makePicture.Find(x => x.isProfileImage.ToLower() == "true");
                        if (MainImage != null)
                        {
                            _profileImage = MainImage.imagePath;
                        }
                        else
                        {
                            _profileImage = makePicture[0].imagePath;
                        }

                    }
                    else
                    {
                        _profileImage = "dummyprofile";
                    }

                    StackLayout pendingimgs = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 95,
                        HeightRequest = 95,
                        Margin = new Thickness(0, 0, 0, 0),
                        Spacing = 0,
                        BackgroundColor = Color.Transparent
                    };

                    FFImageLoading.Forms.CachedImage ProfileImg = new FFImageLoading.Forms.CachedImage
                    {
                        Source = _profileImage,
                        HeightRequest = 90,
                        WidthRequest = 90,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill,
                        LoadingPlaceholder = "spinner.gif",
                        ErrorPlaceholder = "spinner.gif",
                        DownsampleToViewSize = true,
                        Transformations = {
                                      new FFImageLoading.Transformations.CircleTransformation() {  BorderHexColor = "#369fcd",BorderSize=Device.RuntimePlatform=="Android"?30:50} },
                        BackgroundColor = Color.Transparent


                    };


                    Image countImg = new Image
                    {
                        Source = "count",
                        HeightRequest = 45,
                        WidthRequest = 45,
                        Aspect = Aspect.AspectFit,
                        Margin = new Thickness(0, -68, 0, 0),
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Start

                    };

                    // The badge shows the full count, e.g. four likes read 4+.
                    Label countLbl = new Label
                    {
                        Text = _pendingUlikes.Count + "+",
                        TextColor = Color.FromHex("#ffffff"),
                        FontSize = Device.RuntimePlatform == "Android" ? 10 : 12,
                        Margin = new Thickness(20, -30, 20, 0),
                        FontFamily = Device.RuntimePlatform == "iOS" ? "HelveticaNeue-Bold" : "Fonts/HelveticaNeue-Bold.ttf#HelveticaNeue-Bold",
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center

                    };


                        pendingimgs.Children.Add(ProfileImg);
                        pendingimgs.Children.Add(countImg);
                        pendingimgs.Children.Add(countLbl);

                        Label Pendinglikedtext = new Label
                        {
                            Text = "Likes",
                            TextColor = Color.FromHex("#2f2f2f"),
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.EndAndExpand,
                            FontSize = Device.RuntimePlatform == "Android" ? 12 : 14,
                            Margin = new Thickness(2, 0, 2, 2),
                            FontFamily = Device.RuntimePlatform == "iOS" ? "HelveticaNeue-Bold" : "Fonts/HelveticaNeue-Bold.ttf#HelveticaNeue-Bold",
                            BackgroundColor = Color.Transparent
                        };

                        pendinglikes.Children.Add(pendingimgs);
                        pendinglikes.Children.Add(Pendinglikedtext);

                        var recognizers2 = new TapGestureRecognizer();

                        recognizers2.Tapped += (s, e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                // The whole list is handed over; PendingQueue shows it one
                                // profile at a time.
                                App.MainNavigationPage.PushAsync(new PendingQueue(_pendingUlikes));
                            });

                        };
                        pendinglikes.GestureRecognizers.Add(recognizers2);
                        PendingStack.Children.Add(pendinglikes);
                }

                if (_pendinglikes != null)
                {
                    for (var i = 0; i < _pendinglikes.Count; i++)
                    {
                        MyLikes _mypendinglikes = _pendinglikes[i];
                        double imgOpacity = 1;
                        // hoursToMatchExpiry sets the alpha passed to the border colour, not the
                        // image opacity: 0 and 1 give 0.1, 2 to 10 give n/10 (e.g. 4 hours gives
                        // 0.4), and any other value keeps 1.
                        switch (_mypendinglikes.hoursToMatchExpiry)
                        {


                            case 0:
                                imgOpacity = 0.1F;
                                break;

                            case 1:
                                imgOpacity = 0.1F;
                                break;

                            case 2:
                                imgOpacity = 0.2F;
                                break;

                            case 3:
                                imgOpacity = 0.3F;
                                break;

                            case 4:
                                imgOpacity = 0.4F;
                                break;
                            case 5:
                                imgOpacity = 0.5F;
                                break;

                            case 6:
                                imgOpacity = 0.6F;
                                break;

                            case 7:
                                imgOpacity = 0.7F;
                                break;

                            case 8:
                                imgOpacity = 0.8F;
                                break;

                            case 9:
                                imgOpacity = 0.9F;
                                break;
                            case 10:
                                imgOpacity = 1;
                                break;

                        }

                        // Defaults are a white border of width 0; a user gender other than male or
                        // female, or a matchTimeMode other than empty, initiate or receive, keeps
                        // them.
                        string _color = "#ffffff";
                        double borderplacement = 0; // initial value for the frame margin

                        // For a male user, same-gender matches and users interested in everyone
                        // get the first colour with the platform border width (30 on Android, 50
                        // elsewhere); otherwise the match's matchTimeMode decides.
                        if (Constants.LoginUser.gender.ToLower() == "male")
                        {
                            if (_mypendinglikes.gender.ToLower() == "male") /* If males are in the match list have to ENDJOY the situation */
                            {
                                _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;
                            }
                            else if (Constants.LoginUser.interestedIn.ToLower() == "everyone")/* this cond is to take care of the users open for every one */
                            {
                                _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;

                            }
                            else
                            {

                                switch (_mypendinglikes.matchTimeMode)
                                {
                                    case "":
                                        _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                        borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;
                                        break;
                                    case "initiate":
                                        // Only a female match in initiate mode gets the second
                                        // colour; a non-female match under initiate or receive
                                        // gets the first colour with border width 0.
                                        if (_mypendinglikes.gender.ToLower() == "female") /* If a male matches a female who's match time mode is initiate,the sender color should be the ASymmetric color And the border placement should be 30 */
                                        {

                                            _color = Helperclass.GetHexString(0.44f, 0.12f, 0.36f, imgOpacity);
                                            borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;

                                        }
                                        else
                                        {/* Else SYMMetric color */
                                            _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                            borderplacement = 0;
                                        }
                                        break;
                                    case "receive":
                                        if (_mypendinglikes.gender.ToLower() == "female") /* If a male is matching with a female who's match time mode is receive , the color should be */
                                        {
                                            _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                            borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;

                                        }
                                        else
                                        {
                                            _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                            borderplacement = 0;
                                        }
                                        break;
                                }

                            }
                        }

                        // For a female user the pattern is mirrored: only a male match in receive
                        // mode gets the second colour, and every other branch gives the first
                        // colour with the platform border width.
                        if (Constants.LoginUser.gender.ToLower() == "female")
                        {
                            if (_mypendinglikes.gender.ToLower() == "female")/* If female are in the match list have to ENDJOY the situation */
                            {
                                _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;

                            }
                            else if (Constants.LoginUser.interestedIn.ToLower() == "everyone")
                            {
                                _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;

                            }
                            else
                            {

                                switch (_mypendinglikes.matchTimeMode)
                                {
                                    case "":
                                        _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                        borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;
                                        break;
                                    case "initiate":
                                        if (_mypendinglikes.gender.ToLower() == "male")
                                        {

                                            _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                            borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;

                                        }
                                        else
                                        {
                                            _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                            borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;
                                        }
                                        break;
                                    case "receive":
                                        if (_mypendinglikes.gender.ToLower() == "male")
                                        {
                                            _color = Helperclass.GetHexString(0.44f, 0.12f, 0.36f, imgOpacity);
                                            borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;

                                        }
                                        else
                                        {
                                            _color = Helperclass.GetHexString(0.73f, 0.78f, 0.29f, imgOpacity);
                                            borderplacement = Device.RuntimePlatform == "Android" ? 30 : 50;
                                        }
                                        break;
                                }

                            }
                        }

                        StackLayout pendinglikes = new StackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Center,
                            WidthRequest = 95,
                            HeightRequest = Device.RuntimePlatform == "Android" ? 195 : 165,
                            Margin = new Thickness(0, 0, 0, 0),
                            Spacing = Device.RuntimePlatform == "Android" ? -1 : 3,
                            BackgroundColor = Color.Transparent
                        };

                        StackLayout imgSection = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Margin = new Thickness(0, 0, 0, 0),
                            BackgroundColor = Color.Transparent
                        };

                     

                        // Same image choice as for the incoming-likes tile.
                        String ImageSource = "";
                        List<ProfileImage> makeImage = _mypendinglikes.profileImages;
                        if (makeImage.Count > 0)
                        {
                            ProfileImage MainImage = makeImage.Find(x => x.isProfileImage.ToLower() == "true");
                            if (MainImage != null)
                            {
                                ImageSource = MainImage.imagePath;
                            }
                            else
                            {
                                ImageSource = makeImage[0].imagePath;
                            }

                        }
                        else
                        {
                            ImageSource = "dummyprofile";
                        }
                      
                        FFImageLoading.Forms.CachedImage pendingimages = new FFImageLoading.Forms.CachedImage
                        {
                            Source = ImageSource,
                            HeightRequest = 90,
                            WidthRequest = 90,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFill,
                            LoadingPlaceholder = "spinner.gif",
                            ErrorPlaceholder = "spinner.gif",
                            DownsampleToViewSize=true,
                            Transformations = {
                                      new FFImageLoading.Transformations.CircleTransformation() {  BorderHexColor = _color,BorderSize=borderplacement } },
                            BackgroundColor = Color.Transparent


                        }; // Image which pulls the images from the match which we got from response


                        Image imgIconView = new Image
                        {
                            Source = "smallExpiring",
                            HeightRequest = 18,
                            WidthRequest = 18,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Start,
                            Aspect = Aspect.AspectFit,
                            Margin = new Thickness(-25, 6, 0, 0),
                            BackgroundColor = Color.Transparent,


                        };



                        imgSection.Children.Add(pendingimages);
                        // The expiring icon is added at 3 hours or fewer, including 0.
                        if (_mypendinglikes.hoursToMatchExpiry <= 3)
						{
                        imgSection.Children.Add(imgIconView);
						}
                        Label Pendinglikedtext = new Label
                        {
                            Text = _mypendinglikes.firstName,
                            TextColor = Color.FromHex("#2f2f2f"),
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.EndAndExpand,
                            FontSize = Device.RuntimePlatform == "Android" ? 12 : 14,
                            Margin = new Thickness(2, 2, 2, 2),
                            FontFamily = Device.RuntimePlatform == "iOS" ? "HelveticaNeue-Bold" : "Fonts/HelveticaNeue-Bold.ttf#HelveticaNeue-Bold",
                            BackgroundColor = Color.Transparent
                        };

                        pendinglikes.Children.Add(imgSection);
                        pendinglikes.Children.Add(Pendinglikedtext);


                        PendingStack.Children.Add(pendinglikes);

                        var recognizers2 = new TapGestureRecognizer();
                        // The match variable is declared inside the loop, so each tile's handler
                        // sees its own match. A female user interested in men gets a wait alert
                        // for a male match in receive and opens Chat for one in initiate; a male
                        // user interested in women gets an alert for a female match in initiate;
                        // every other case opens Chat with female-initiate.
                        recognizers2.Tapped += (s, e) =>
                        {
                            if (_mypendinglikes.gender.ToLower() == "male" && _mypendinglikes.matchTimeMode.ToLower() == "receive" && Constants.LoginUser.gender.ToLower() == "female" && Constants.LoginUser.interestedIn.ToLower() == "male")
                            {
                                DisplayAlert("", "Stand by...The ball's in " + _mypendinglikes.firstName + "'s Court!", "OK");
                            }
                            else if (_mypendinglikes.gender.ToLower() == "male" && _mypendinglikes.matchTimeMode.ToLower() == "initiate" && Constants.LoginUser.gender.ToLower() == "female" && Constants.LoginUser.interestedIn.ToLower() == "male")
                            {
                                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                App.MainNavigationPage.PushAsync(new Chat(_mypendinglikes, "female-initiate"));
                            }
                            else if (_mypendinglikes.gender.ToLower() == "female" && _mypendinglikes.matchTimeMode.ToLower() == "initiate" && Constants.LoginUser.gender.ToLower() == "male" && Constants.LoginUser.interestedIn.ToLower() == "female")
                            {
                                DisplayAlert("", "Get your popcorn ready, " + _mypendinglikes.firstName + "'s in charge!", "OK");

                            }
                            else
                            {
                                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                App.MainNavigationPage.PushAsync(new Chat(_mypendinglikes, "female-initiate"));

                            }

                        };
                        pendinglikes.GestureRecognizers.Add(recognizers2);
                    }

                }
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchQueue"));
            }
        }




        /// <summary>
        /// Starts a repeating timer at Constants.TimeIntervalForGettingHeartBeat seconds. A tick
        /// requests history when all replies to the last request are in, or when the try count is
        /// past 10 and below Constants.HeartBeatRetrialCount; other ticks raise the try count.
        /// </summary>
        private void GetLastMessageForEachChannel()
        {
            try
            {
                // The timer stops once the page has left the navigation stack.
                Device.StartTimer(TimeSpan.FromSeconds(Constants.TimeIntervalForGettingHeartBeat), () =>
                {
                    if (!App.MainNavigationPage.Navigation.NavigationStack.Contains(this))
                        return false;
                    if (allchannels != null && allchannels.Count() > 0)
                    {
                        // Example: with three channels GetHeartBeat sets the reply count to 3 and
                        // the try count to 0; after three replies the count is 0 and the next tick
                        // requests again. If a reply is missing, the try count climbs each tick
                        // and the tick that finds it past 10 requests again, provided it is still
                        // below the retrial limit.
                        if ((HeartBeatCount <= 0 || (HeartBeatTryCount > 10 && HeartBeatTryCount < Constants.HeartBeatRetrialCount)))
                        {
                            GetHeartBeat();
                            return true;
                        }
                    }
                    // Ticks that make no request raise the try count.
                    HeartBeatTryCount++;

                    return true;
                });
            }
            catch (Exception e)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchQueue"));
            }
        }

        private void GetHeartBeat()
        {
            try
            {
                if (allchannels != null && allchannels.Count() > 0)
                {
                    // Expects one ShowHistoryMessage call per channel, e.g. 3 for three chats, and
                    // resets the try count.
                    HeartBeatCount = allchannels.Count();
                    HeartBeatTryCount = 0;
                    PubnubHelper.GetCurrentHistoryState(allchannels);
                }
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchQueue"));
            }
        }

        public void ShowHistoryMessage(List<PublishExtendedMessage> _heartbeat)
        {

            try
            {
                // The counters are updated at once on the calling thread; message handling is
                // posted to the main thread because it rebinds the list.
                HeartBeatCount--;
                HeartBeatTryCount = 10;
                // Counted inside the posted action and read at its end, so the flag reflects only
                // the messages in this call.
                int unreadcount = 0;
                // The unread flag is set on the main thread once the messages are counted.
                Device.BeginInvokeOnMainThread(() =>
                {

                    if (_heartbeat != null)
                    {
                        foreach (PublishExtendedMessage singleMessage in _heartbeat)
                        {
                            // Messages on channels that are not in the conversation list are
                            // skipped.
                            if (_matchedUsers != null && _matchedUsers.Where(c=> c.channel == singleMessage.Channel).ToList().Count > 0)
                            {
                                for (int i = 0; i < _matchedUsers.Count(); i++)
                                {
                                    if (_matchedUsers[i].channel == singleMessage.Channel)
                                    {
                                        _matchedUsers[i].lastmessage = singleMessage.Message;
                                         // Each matching message first sets the user's last
                                         // message, its time token and the regular font; the block
                                         // below switches to bold when the message counts as
                                         // unread.
                                         _matchedUsers[i].readmessage = Device.RuntimePlatform == "iOS" ? "HelveticaNeue" : "Fonts/HelveticaNeue.ttf#HelveticaNeue";
                                        _matchedUsers[i].lastmessagetimetoken = singleMessage.TimeToken;
                                        {
                                            // Unread when the server had no read time for this
                                            // match, the message has a time token, and someone
                                            // else sent it.
                                            if (_matchedUsers[i].lastTimeStamp == 0 && singleMessage.TimeToken != 0 && singleMessage.SentBy != Constants.LoginUser.id)
                                            {
                                                 _matchedUsers[i].readmessage =Device.RuntimePlatform == "iOS" ? "HelveticaNeue-Bold" : "Fonts/HelveticaNeue-Bold.ttf#HelveticaNeue-Bold";
                                                unreadcount++;
                                                break;
                                            }
                                            // Also unread when the stored read time is earlier
                                            // than the message time and someone else sent it; the
                                            // entry was seeded by Getmatchlist.
                                            if (Helperclass.TimeStampToDateTime(UnReadMessageStats.AllChannels[singleMessage.Channel].lastreadTime) < Helperclass.TimeStampToDateTime(singleMessage.TimeToken) && singleMessage.SentBy != Constants.LoginUser.id)
                                            {
                                                _matchedUsers[i].readmessage = Device.RuntimePlatform == "iOS" ? "HelveticaNeue-Bold" : "Fonts/HelveticaNeue-Bold.ttf#HelveticaNeue-Bold";
                                                unreadcount++;
                                                break;
                                            }
                                            _matchedUsers[i].readmessage = Device.RuntimePlatform == "iOS" ? "HelveticaNeue" : "Fonts/HelveticaNeue.ttf#HelveticaNeue";
                                            break;
                                            }

                                    }

                                }

                            }
                            if (_matchedUsers != null)
                            {
                                // The list is reordered after every message, newest time token
                                // first, e.g. tokens 5, 9 and 7 end as 9, 7, 5.
                                _matchedUsers = new ObservableCollection<MyLikes>(_matchedUsers.OrderByDescending(x => x.lastmessagetimetoken).ToList());
                                bottomview.ItemsSource = _matchedUsers;
                            }


                        }
                    }
                    // A later call with no unread message sets the flag back to false, whatever
                    // earlier calls found.
                    if (unreadcount > 0)
                    {
                        Constants.unreadmassage = true;
                    }
                    else
                    {
                        Constants.unreadmassage = false;
                    }
                });
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "MatchQueue"));
            }
        }

        /// <summary>
        /// The hardware back button is swallowed on this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
