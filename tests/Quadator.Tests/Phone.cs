using System;
using System.IO;
using System.Linq;
using System.Threading;
using Quadator.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

// Xamarin.Forms keeps global state (Application.Current, the platform services), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quadator.Tests
{
    /// <summary>The platform stand-in the app runs on, and waiting for what the app does.</summary>
    static class Phone
    {
        static TestServer lastServer;

        /// <summary>The app's files (preferences, chat database) go to a new folder, as on a new phone.</summary>
        static void NewHome()
        {
            var home = Path.Combine(Path.GetTempPath(), "quadator-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
        }

        static Phone()
        {
            NewHome();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Forms.Init(null, null);
            DependencyService.Register<ISQLite, SQLite_Android>();
        }

        public static T Run<T>(Func<T> func) => MainThread.Invoke(func);

        public static void Run(Action action) => Run(() => { action(); return true; });

        /// <summary>Points the app at the server; a new server's world starts on a new phone.</summary>
        static void Use(TestServer server)
        {
            Constants.Base_URL = Constants.ChatOrigin = server.Url;
            if (server != lastServer)
                NewHome();
            lastServer = server;
        }

        /// <summary>A new process of the app on this phone: no screen, popups or state left from an earlier run.</summary>
        public static void NewProcess(TestServer server, bool keepUser = false)
        {
            Use(server);
            MainThread.NewProcess();
            MainThread.UnhandledExceptions.Clear();
            Run(() =>
            {
                PhoneScreen.DismissAll();
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                if (!keepUser)
                    Xamarin.Essentials.Preferences.Clear();
                Constants.LoginUser = null;
                Constants.unreadmassage = Constants.isProfileOpen = Constants.isEditProfileOpen = false;
                Constants.DeviceToken = null;
                Constants.lastDeviceToken = "";
                UnReadMessageStats.AllChannels = null;
                PubnubHelper.pubnub?.UnsubscribeAll<string>();
            });
            WaitUntil(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count == 0, "the popups closed");
        }

        /// <summary>Starts the app as the phone does, against the server, with no saved user unless keepUser.</summary>
        public static void Launch(TestServer server, bool keepUser = false)
        {
            NewProcess(server, keepUser);
            Run(() => new MainActivity().PerformCreate(null));
        }

        /// <summary>Saves a signed-in user on the phone, as a past sign-in did.</summary>
        public static void SaveSession(TestServer server, Newtonsoft.Json.Linq.JToken user) => Run(() =>
        {
            Use(server);
            Xamarin.Essentials.Preferences.Clear();
            Helperclass.SaveInSharedPref(Constants.UseridKey, (string)user["id"]);
            Helperclass.SaveInSharedPref(Constants.TokenKey, (string)user["token"]);
        });

        /// <summary>Opens the app signed in as the user, on the Dashboard.</summary>
        public static Dashboard SignedIn(TestServer server, Newtonsoft.Json.Linq.JToken user)
        {
            SaveSession(server, user);
            Launch(server, keepUser: true);
            var dashboard = WaitFor<Dashboard>();
            WaitUntil(() => Constants.LoginUser?.id == (int)user["id"], "the resumed session");
            return dashboard;
        }

        /// <summary>From the Dashboard to the match queue, once it shows the text.</summary>
        public static void OpenMatchQueue(string showing)
        {
            Tap("chatmenu");
            WaitFor<MatchQueue>();
            WaitUntil(() => Views.All(Screen).OfType<Label>().Any(l => l.Text == showing), showing);
        }

        public static Page Screen => Run(() => FormsAppCompatActivity.CurrentPage);

        public static T WaitFor<T>() where T : Page
        {
            T seen = null;
            WaitUntil(() => (seen = FormsAppCompatActivity.CurrentPage as T) != null, typeof(T).Name);
            return seen;
        }

        /// <summary>A view of the current page by x:Name, or else by its text.</summary>
        public static T Find<T>(string name) where T : Element => Run(() =>
            FormsAppCompatActivity.CurrentPage.FindByName<T>(name)
            ?? Views.All(FormsAppCompatActivity.CurrentPage).OfType<T>().FirstOrDefault(v => (v as Button)?.Text == name || (v as Label)?.Text == name)
            ?? throw new InvalidOperationException(name + " is not on " + FormsAppCompatActivity.CurrentPage));

        public static void Tap(string name) => Finger.Tap(Find<Element>(name));

        public static void Type(string name, string text) => Finger.Type(Find<InputView>(name), text);

        /// <summary>Waits for an alert, answers it and returns its text.</summary>
        public static string Alert(bool accept = true)
        {
            WaitUntil(() => PhoneScreen.TopAlert != null, "an alert");
            var text = PhoneScreen.TopAlert.Message;
            Run(() => PhoneScreen.AnswerAlert(accept));
            return text;
        }

        /// <summary>Waits for an action sheet and picks a button.</summary>
        public static void Sheet(string button)
        {
            WaitUntil(() => PhoneScreen.Dialogs.LastOrDefault() is Xamarin.Forms.Internals.ActionSheetArguments, "an action sheet");
            Run(() => PhoneScreen.AnswerActionSheet(button));
        }

        /// <summary>Waits until the condition, checked on the main thread, holds.</summary>
        public static void WaitUntil(Func<bool> condition, string what, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!Run(condition))
            {
                if (MainThread.UnhandledExceptions.TryDequeue(out var crash))
                    throw new InvalidOperationException("the app crashed on the main thread", crash);
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("waited for " + what);
                Thread.Sleep(20);
            }
        }
    }
}
