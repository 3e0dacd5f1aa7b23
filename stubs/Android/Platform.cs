// Stand-in for the Xamarin.Forms Android platform (Forms.Init, FormsAppCompatActivity): platform
// services with a main-thread dispatcher, timers and open-uri, and the alerts and action sheets
// that a phone would show, waiting for an answer.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object sync = new object();
        static bool initialized;

        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            lock (sync)
            {
                if (initialized)
                    return;
                initialized = true;
                Device.PlatformServices = new AndroidPlatformServices();
                // The app's log (NLog), as the app's NLog.config asset would set it up on a phone.
                var log = new NLog.Config.LoggingConfiguration();
                log.AddRuleForAllLevels(new NLog.Targets.FileTarget("file")
                {
                    FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Quadator", "quadator.log")
                });
                NLog.LogManager.Configuration = log;
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                MessagingCenter.Subscribe<Page, AlertArguments>(sync, Page.AlertSignalName, (page, args) => PhoneScreen.Add(args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(sync, Page.ActionSheetSignalName, (page, args) => PhoneScreen.Add(args));
            }
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>The app's main thread: one thread that runs queued work in order, with a
    /// SynchronizationContext so awaits in page code come back to it. Work that the app's threads,
    /// timers and awaits post belongs to the process that started them; after a new process of the
    /// app, what an earlier one posts is dropped, as it would have died with that process.</summary>
    public static class MainThread
    {
        const int OfCurrentProcess = -1;
        static readonly BlockingCollection<(Action action, int process)> queue = new BlockingCollection<(Action, int)>();
        static readonly AsyncLocal<int> process = new AsyncLocal<int>();
        static readonly Thread thread;
        static int busy, currentProcess;

        public static readonly ConcurrentQueue<Exception> UnhandledExceptions = new ConcurrentQueue<Exception>();

        static MainThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>Starts a new process of the app: the earlier one's threads and timers post in vain.</summary>
        public static void NewProcess() => Interlocked.Increment(ref currentProcess);

        /// <summary>True on a thread, timer or await of an earlier process of the app.</summary>
        public static bool IsOfEarlierProcess => process.Value != 0 && process.Value != Volatile.Read(ref currentProcess);

        /// <summary>Queues work of the process that the calling thread belongs to.</summary>
        public static void Post(Action action) => Enqueue(action, process.Value);

        static void Enqueue(Action action, int owner)
        {
            Interlocked.Increment(ref busy);
            queue.Add((action, owner));
        }

        public static T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
                return func();
            var done = new TaskCompletionSource<T>();
            Enqueue(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception ex) { done.SetException(ex); }
            }, OfCurrentProcess);
            return done.Task.GetAwaiter().GetResult();
        }

        public static void Invoke(Action action)
        {
            Invoke(() => { action(); return true; });
        }

        /// <summary>True while no queued work is waiting or running.</summary>
        public static bool IsIdle => Volatile.Read(ref busy) == 0;

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            foreach (var (action, owner) in queue.GetConsumingEnumerable())
            {
                try
                {
                    process.Value = owner == OfCurrentProcess ? Volatile.Read(ref currentProcess) : owner;
                    if (!IsOfEarlierProcess)
                        action();
                }
                catch (Exception ex)
                {
                    UnhandledExceptions.Enqueue(ex);
                    Console.Error.WriteLine("main thread: " + ex);
                }
                finally
                {
                    Interlocked.Decrement(ref busy);
                }
            }
        }

        class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    /// <summary>What the phone shows above the app: alerts and action sheets that wait for the user.</summary>
    public static class PhoneScreen
    {
        static readonly List<object> dialogs = new List<object>();
        public static readonly List<Uri> OpenedUris = new List<Uri>();

        public static event EventHandler Changed;

        internal static void Add(object dialog)
        {
            lock (dialogs) dialogs.Add(dialog);
            Changed?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Open dialogs, oldest first; the last one is on top.</summary>
        public static IReadOnlyList<object> Dialogs
        {
            get { lock (dialogs) return dialogs.ToArray(); }
        }

        public static AlertArguments TopAlert => Dialogs.LastOrDefault() as AlertArguments;

        /// <summary>Taps a button of the top alert: accept (true) or cancel (false).</summary>
        public static void AnswerAlert(bool accept)
        {
            var alert = TopAlert ?? throw new InvalidOperationException("no alert is shown");
            lock (dialogs) dialogs.Remove(alert);
            alert.SetResult(accept);
        }

        /// <summary>Picks a button of the top action sheet by its text.</summary>
        public static void AnswerActionSheet(string button)
        {
            var sheet = Dialogs.LastOrDefault() as ActionSheetArguments ?? throw new InvalidOperationException("no action sheet is shown");
            lock (dialogs) dialogs.Remove(sheet);
            sheet.SetResult(button);
        }

        /// <summary>A new process's screen: no dialogs; the earlier process's never get an answer.</summary>
        public static void DismissAll()
        {
            lock (dialogs) dialogs.Clear();
        }

        internal static void OpenUri(Uri uri)
        {
            lock (OpenedUris) OpenedUris.Add(uri);
            Changed?.Invoke(null, EventArgs.Empty);
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !MainThread.IsCurrent;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);

        public Ticker CreateTicker() => new TimerTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();

        public void OpenUriAction(Uri uri) => PhoneScreen.OpenUri(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (MainThread.IsOfEarlierProcess)
                    timer.Dispose();
                else
                    MainThread.Post(() =>
                    {
                        if (!callback())
                            timer.Dispose();
                    });
            }, null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));

        /// <summary>The app's storage (image cache): a folder in the user's data folder.</summary>
        class FolderStorage : IIsolatedStorageFile
        {
            static readonly string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Quadator", "store");

            static string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }

        class TimerTicker : Ticker
        {
            Timer timer;

            /// <summary>The ticker serves every process of the app, whichever one started it.</summary>
            protected override void EnableTimer()
            {
                using (ExecutionContext.SuppressFlow())
                    timer = new Timer(_ => MainThread.Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}
