using System;
using System.Threading;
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
        public static void Start()
        {
            Forms.Init(null, null);
        }

        public static T Run<T>(Func<T> func)
        {
            Start();
            return MainThread.Invoke(func);
        }

        public static void Run(Action action) => Run(() => { action(); return true; });
    }
}
