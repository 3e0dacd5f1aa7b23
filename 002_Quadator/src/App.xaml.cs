using Quadator.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.PushNotification;
using System.Threading;
using Plugin.PushNotification.Abstractions;
using Plugin.Connectivity;
using CrashlyticsKit;

namespace Quadator
{
    public partial class App : Application
    {
        /// <summary>
        /// Holds Device.iOS or Device.Android, otherwise a single space, so platform checks such as
        /// the one in OnStart match neither platform on UWP or unknown platforms.
        /// </summary>
        public static string currentPlatform;
        public static TransitionNavigationPage MainNavigationPage { get; set; }
        public static CarouselPage mainCarouselPage { get; set; }       

        public static INavigation Navigation { get; set; }
        public static bool isAgeAbove25 { get; set; }
        public static bool isFemale { get; set; }
        public static bool isInterestedinmale { get; set; }
        public static bool isInitatedSectionAdded { get; set; }
        public static string profilesetupmode { get; set; }
        public static bool isProfileLoadPassComplete { get; set; }
        public static bool isResume { get; set; }
        public static RestManager restmanager { get; private set; }
        public static bool didSelectDob { get; set; }
        public static bool didSelectImage { get; set; }
        public static SQLClient _SqlDbConnection { get; set; }
        public static bool timeintervallock;
        private bool unreadTimerStarted;
        /// <summary>
        /// Builds the shared services and PubNub chat, then opens the Dashboard when a user id is
        /// saved in Preferences, otherwise Login. Any exception is only recorded, so a failure
        /// partway through can leave MainPage unset.
        /// </summary>
        public App()
        {
            InitializeComponent();
            try
            {
                restmanager = new RestManager(new ApiService());
                _SqlDbConnection = new SQLClient();
                PubnubHelper.currentSubscribedChannels = null;
                PubnubHelper.InitaitePubnubConfig();
                PubnubHelper.AddListener();

                // AllChannels is static and can outlive an App instance, so it is created only
                // when missing and existing unread stats are kept.
                if (UnReadMessageStats.AllChannels == null)
                {
                    UnReadMessageStats.AllChannels = new Dictionary<string, ChannelStats>();
                }

                currentPlatform = " ";
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        {
                            currentPlatform = Device.iOS;
                        }
                        break;
                    case Device.Android:
                        {
                            currentPlatform = Device.Android;
                        }
                        break;
                    case Device.UWP:                        
                        break;
                    default:                        
                        break;
                }



                didSelectDob = false;
                didSelectImage = false;
                if (Preferences.ContainsKey(Constants.UseridKey))
                {
                    // Starts with a blank user whose match and image lists are empty rather than
                    // null.
                    if (Constants.UseTokens)                   
                    {
                        Constants.LoginUser = new User();
                        Constants.LoginUser.matches = new List<Match>();
                        Constants.LoginUser.profileImages = new List<ProfileImage>();

                    }

                    MainNavigationPage = new TransitionNavigationPage(new Dashboard(false));
                    MainPage = MainNavigationPage;
                    // isResume is true only on the signed-in path, where the app opens on the
                    // Dashboard.
                    isResume = true;
                }
                else
                {
                    MainNavigationPage = new TransitionNavigationPage(new Login());
                    MainPage = MainNavigationPage;
                    isResume = false;
                }
                // Both methods start repeating timers that run for the whole process.
                Checklocationchange();
                GetUnreadMessageCount();
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "App"));
            }
        }
            
        protected override void OnStart()
        {
            try
            {
                // Handle when your app starts
                if (currentPlatform == Device.Android && Constants.LoginUser != null && Constants.LoginUser.id > 0)
                {
                    ResetNotificationCount(Constants.LoginUser.id);
                    Task.Factory.StartNew(async () =>
                    {
                        await Helperclass.LocationStartTracking();
                    });

                    GetUnreadMessageCount();
                }
                CrossPushNotification.Current.OnTokenRefresh += (s, p) =>
                {
                    Helperclass.LogData("APP:OnTokenRefresh- Update Token - Call Started from Shared", "Info");

                    // A token equal to the last one is only logged. A new token is saved and
                    // re-registered when a user is known either in memory or through the saved id.
                    if (Constants.lastDeviceToken != p.Token)
                    {
                        Constants.DeviceToken = p.Token;
                        Helperclass.SaveInSharedPref(Constants.MyDeviceIdKey, p.Token);
                        if ((Constants.LoginUser != null && Constants.LoginUser.id > 0) || Preferences.ContainsKey(Constants.UseridKey))
                        {
                            Helperclass.LogData("APP:OnTokenRefresh- " + p.Token, "Info");
                            Helperclass.Registerdevicetoken("Shared");
                        }
                        else
                        {
                            Helperclass.LogData("APP:OnTokenRefresh- token recived userid is null", "Info");
                        }
                    }
                    else
                    {
                        Helperclass.LogData("APP:OnTokenRefresh- same device token", "Info");
                    }


                };

                //Handle push notification when user is using the app
                CrossPushNotification.Current.OnNotificationReceived += (s, p) =>
                {
                    // The flag is set on the event's thread. The Dashboard update is moved to the
                    // main thread because Xamarin.Forms pages must be changed there.
                    Constants.unreadmassage = true;
                    
                    Device.BeginInvokeOnMainThread(()=> 
                    {
                        if (PubnubHelper.Dashboardcontext != null)
                        {
                            PubnubHelper.Dashboardcontext.CheckUnreadNotification(true);
                        }
                    });
                      
                };

                //Handle an event where a user clicks on notification
                CrossPushNotification.Current.OnNotificationOpened += (s, p) =>
                {
                    if (Constants.UseTokens && Preferences.ContainsKey(Constants.UseridKey))
                    {
                        MainNavigationPage.PushAsync(new Dashboard(false));

                        // Starts one below the top and walks down to index 0, so only the top
                        // entry of the stack stays.
                        for (int i = MainNavigationPage.Navigation.NavigationStack.Count - 1 - 1; i >= 0; i--)
                        {
                            var page = MainNavigationPage.Navigation.NavigationStack[i];
                            MainNavigationPage.Navigation.RemovePage(page);
                        }
                    }

                };

                //Handle when a notification is deleted
                CrossPushNotification.Current.OnNotificationDeleted += (s, p) =>
                {
                };
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "App"));
            }
        }
        protected override void OnSleep()
        {
            // Leaves the connection up while a chat page holds the context; otherwise it drops all
            // but the kept channels and discards the client.
            if (PubnubHelper.chatcontext == null)
            {
                PubnubHelper.unSubscribeExceptChannels();
                PubnubHelper.pubnub = null;
            }
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            if (Constants.LoginUser != null && Constants.LoginUser.id > 0)
            {
                ResetNotificationCount(Constants.LoginUser.id);
                Task.Factory.StartNew(async () =>
                {
                    await Helperclass.LocationStartTracking();
                });

                GetUnreadMessageCount();
            }

        }
        public static void SetInitateDots()
        {
            try
            {
                if (mainCarouselPage == null)
                    return;

                SetAgeDots();
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "App"));
            }
        }
        public static void SetAgeDots()
        {
            try
            {
                if (mainCarouselPage == null)
                    return;

                for (int i = 0; i <= mainCarouselPage.Children.Count - 1; i++)
                {
                    // Matches on the full type name, so a page class that is renamed or moved out
                    // of the Quadator namespace is silently skipped. Each page receives its own index
                    // in the carousel.
                    switch (mainCarouselPage.Children[i].GetType().ToString())
                    {                        
                        case "Quadator.ProfileSetup1":
                            ((ProfileSetup1)mainCarouselPage.Children[i]).SetAddDots(i);
                            break;
                        case "Quadator.InitiateRequest":
                            ((InitiateRequest)mainCarouselPage.Children[i]).SetAddDots(i);
                            break;
                        case "Quadator.ProfileSetup2":
                            ((ProfileSetup2)mainCarouselPage.Children[i]).SetAddDots(i);
                            break;
                        case "Quadator.ProfileSetup6":
                            ((ProfileSetup6)mainCarouselPage.Children[i]).SetAddDots(i);
                            break;
                        case "Quadator.ProfileSetup3":
                            ((ProfileSetup3)mainCarouselPage.Children[i]).SetAddDots(i);
                            break;
                        case "Quadator.ProfileSetup4":
                            ((ProfileSetup4)mainCarouselPage.Children[i]).SetAddDots(i);
                            break;
                        case "Quadator.ProfileSetup5":
                            ((ProfileSetup5)mainCarouselPage.Children[i]).SetAddDots(i);
                            break;
                        case "Quadator.AboutUser":
                            ((AboutUser)mainCarouselPage.Children[i]).SetAddDots(i);
                            break;
                        case "Quadator.Searchpreferance":
                            ((Searchpreferance)mainCarouselPage.Children[i]).SetAddDots(i);
                            break;
                        default:
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "App"));
            }


        }

        /// <summary>
        /// Does nothing when offline. The request runs on a new thread, and its result is handled
        /// on the main thread because it may show an alert.
        /// </summary>
        public void ResetNotificationCount(int _userid)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    Thread tupdatewebsiteview = new Thread(async () =>
                    {
                        var response = await Helperclass.CallServer(() => restmanager.ResetNotificationCount(_userid, true));
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            if (response.error != null)
                            {
                                // This error means the server no longer knows the user. The user
                                // is told, and Helperclass.Profiledelete runs.
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                }
                                else
                                {
                                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "App:ResetNotificationCount"));
                                }

                            }


                        });

                    });

                    tupdatewebsiteview.Start();

                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "App:ResetNotificationCount"));
            }


        }
        private void Checklocationchange()
        {
            try
            {

                // The callback always returns true, so the timer repeats for the life of the
                // process. An exception inside it is not caught by the surrounding try.
                Device.StartTimer(TimeSpan.FromSeconds(Constants.TimeIntervalForLocationcheck), () =>
                {
                    var LoginUserID = 0;
                    if (Constants.LoginUser != null && Constants.LoginUser.id > 0)
                    {
                        LoginUserID = Constants.LoginUser.id;
                    }
                    else if (Preferences.ContainsKey(Constants.UseridKey))
                    {
                        // int.Parse throws if the saved id is not an integer.
                        LoginUserID = int.Parse(Helperclass.GetFromSharedPref(Constants.UseridKey));
                    }

                    if (LoginUserID > 0)
                    {
                        Task.Factory.StartNew(async () =>
                        {
                            await Helperclass.LocationStartTracking();
                        });
                          
                   
                      
                        // Falls back to the token saved in shared preferences when none is held in
                        // memory.
                        if (string.IsNullOrEmpty(Constants.DeviceToken) || string.IsNullOrWhiteSpace(Constants.DeviceToken))
                        {
                            Constants.DeviceToken = Helperclass.GetFromSharedPref(Constants.MyDeviceIdKey);
                        }

                        Constants.DeviceTokenReccurence = Constants.DeviceTokenReccurence + 1;
                   
                        // On the first tick lastDeviceToken is cleared, so any non-blank token
                        // counts as changed and is registered.
                        if (Constants.DeviceTokenReccurence == 1)
                        {
                            Constants.lastDeviceToken = "";
                        }

                        // Registers when the token differs from the last one, and also on the 2nd,
                        // 5th and 8th ticks whatever the token. For example, with an unchanged
                        // token it registers on ticks 1, 2, 5 and 8, then only after a change. A
                        // blank token is never registered.
                        if (((Constants.lastDeviceToken != Constants.DeviceToken || Constants.DeviceTokenReccurence == 2) || Constants.DeviceTokenReccurence == 5 || Constants.DeviceTokenReccurence == 8)
                            && !string.IsNullOrEmpty(Constants.DeviceToken) && !string.IsNullOrWhiteSpace(Constants.DeviceToken))
                        {

                            // Registration needs an in-memory user. An id found only in
                            // Preferences is not enough here.
                            if (Constants.LoginUser != null && Constants.LoginUser.id > 0)
                            {
                                Helperclass.SaveInSharedPref(Constants.MyDeviceIdKey, Constants.DeviceToken);
                                Helperclass.LogData("APP:locationservice- Updating location", "Info");
                                Helperclass.Registerdevicetoken("Shared");

                            }
                            else
                            {
                                Helperclass.LogData("APP:locationservice- token recived userid is null", "Info");
                            }
                        }
                        else
                        {
                            Helperclass.LogData("APP:OnTokenRefresh- same device token " + Constants.DeviceTokenReccurence.ToString(), "Info");
                        }
                    }

                    return true;
                });

            }
            catch (Exception ex)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Dashborad"));
            }
        }


        
        /// <summary>
        /// Polls PubNub for unread counts on every open channel at the interval in
        /// Constants.TimeIntervalForUnreadmessage. Only the first call starts the timer.
        /// </summary>
        public void GetUnreadMessageCount()
        {
            try
            {
                if (unreadTimerStarted)
                    return;
                unreadTimerStarted = true;

                Device.StartTimer(TimeSpan.FromSeconds(Constants.TimeIntervalForUnreadmessage), () =>
                {
                    if (UnReadMessageStats.AllChannels != null) {
                        if (UnReadMessageStats.AllChannels.Count > 0)
                        {
                            if (!timeintervallock)
                            {
                                timeintervallock = true;
                                var _channels = UnReadMessageStats.AllChannels.Keys.ToArray();
                                var Lastreadtime = new long[_channels.Count()];
                                for (var i = 0; i < _channels.Count(); i++)
                                {
                                    // Reads the stored last-read time for each channel, in the
                                    // same order as the channel array passed to GetMessagecount.
                                    Lastreadtime[i] = UnReadMessageStats.AllChannels.Where(x => x.Key == _channels[i]).Select(x => x.Value.lastreadTime).ToList().Single();
                                    // A last-read time of 0 is sent as 1, so every channel gets a
                                    // nonzero value.
                                    if (Lastreadtime[i] == 0)
                                    {
                                        Lastreadtime[i] = 1;
                                    }
                                }

                                PubnubHelper.GetMessagecount(_channels, Lastreadtime);
                                timeintervallock = false;
                            }
                        }
                    }
                    return true;
                });

            }
            catch (Exception ex)
            {
                timeintervallock = false;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Pubnub") );
            }
        }
    }
}
