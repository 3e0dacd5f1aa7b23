using System;
using System.IO;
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
        static Phone()
        {
            // The app's files (preferences, chat database, log) go to a folder of this test run.
            var home = Path.Combine(Path.GetTempPath(), "quadator-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Forms.Init(null, null);
            DependencyService.Register<ISQLite, SQLite_Android>();
        }

        public static T Run<T>(Func<T> func) => MainThread.Invoke(func);

        public static void Run(Action action) => Run(() => { action(); return true; });

        /// <summary>Waits until the condition, checked on the main thread, holds.</summary>
        public static void WaitUntil(Func<bool> condition, string what, int seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!Run(condition))
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("waited for " + what);
                Thread.Sleep(20);
            }
        }
    }
}
