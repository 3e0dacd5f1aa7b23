// Stand-in for the phone: does what Android does to start the app - creates the application
// (MainApplication) and calls OnCreate, registers the binding packages as the runtime does, then
// starts the launcher activity (MainActivity) - and shows the app on the console as text.
using System;
using Android.Runtime;
using Quadator.Droid;
using Xamarin.Forms.Platform.Android;

namespace Quadator.Host
{
    public static class Phone
    {
        /// <summary>Starts the app the way Android does.</summary>
        public static void Boot()
        {
            new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
            Type.GetType("Java.Interop.__TypeRegistrations, JavaInterop").GetMethod("RegisterPackages").Invoke(null, null);
            MainThread.Invoke(() => new MainActivity().PerformCreate(null));
        }

        public static void Main()
        {
            Boot();
            TextRenderer.Run(Console.In, Console.Out);
        }
    }
}
