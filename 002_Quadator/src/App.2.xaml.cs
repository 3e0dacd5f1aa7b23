using Xamarin.Forms;
using Quadator.Views;
using System;
using System.IO;
using CrashlyticsKit;
namespace Quadator
{
    public partial class App : Application
    {
        public static RestManager restmanager { get; set; }
        public static NavigationPage MainNavigationPage { get; set; }
        public static Action intentAction { get; set; }
        public static string currentPlatform { get; set; }
        /// <summary>
        /// Builds the REST client once and starts on a splash page inside a transition-capable
        /// navigation page so later pages can set slide directions on their parent.
        /// </summary>
        public App()
        {
            InitializeComponent();
            restmanager = new RestManager();
            MainPage = new TransitionNavigationPage(new SplashScreen()) { BarBackgroundColor = Color.FromHex("#faf2f6"), BarTextColor = Color.Black};
        }
        public void setmainpage(Page obj)
        {
            try
            {
                // A stored user with a positive id replaces whatever page was passed in, so the
                // caller's page only shows when nobody is signed in.
                if (Constants.LoginUser != null && Constants.LoginUser.id > 0)
                {
                    obj = new InitialTutorial();
                }
                MainPage = new TransitionNavigationPage(obj) { BarBackgroundColor = Color.FromHex("#faf2f6"), BarTextColor = Color.Black};
                // Pages navigate through this static reference, so it must be reassigned every
                // time MainPage is replaced.
                MainNavigationPage = MainPage as NavigationPage;
                MainPage.BackgroundColor = Color.White;
            }
            catch(Exception e){

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "App.xaml.cs"));               
            }
        }

        protected override void OnStart()
        {
            string filePath_4 = Path.Combine(Constants.AppFolder, Constants._LoginuserfileName);
            // Subscribes only when a saved login file exists and a PubNub client is still alive;
            // OnSleep nulls the client, so a resume after sleep skips this.
            if ((File.Exists(filePath_4)) && (PubnubHelper.pubnub != null))
            {
                PubnubHelper.Subscribe();
                PubnubHelper.subscribechannel();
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
        }
    }
}
