/*
 * Configures push notifications when the Android application process starts. A token-refresh
 * handler keeps the latest token in memory and in shared preferences, and re-registers it through
 * Helperclass only when it differs from the last known token and a user with a positive id is
 * logged in. Received notifications are given an empty handler.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Plugin.PushNotification;
using Plugin.PushNotification.Abstractions;

namespace Quadator.Droid
{
    //You can specify additional application information in this attribute
    [Application]
    public class MainApplication : Application
    {
        /// <summary>
        /// Xamarin.Android needs this handle constructor to create the managed object for the
        /// Java-side application instance.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transer)
          :base(handle, transer)
        {
        }
        public override void OnCreate()
        {
            base.OnCreate();
            PushNotificationManager.Initialize(this, false, true, true);

            // Notification channels exist only from Android 8.0 (API 26), so older devices skip
            // naming the default channel.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                PushNotificationManager.DefaultNotificationChannelId = "DefaultChannel";
                PushNotificationManager.DefaultNotificationChannelName = "General";
            }

            CrossPushNotification.Current.OnNotificationReceived += (s, p) => { };
            CrossPushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                Helperclass.LogData("MainApplication:OnTokenRefresh- Native - " + "Refreshing Token From Native", "Info");
                Constants.DeviceToken = p.Token;
                Helperclass.SaveInSharedPref(Constants.MyDeviceIdKey, p.Token);
                // Compares against lastDeviceToken, not DeviceToken, which was just overwritten.
                if (Constants.lastDeviceToken != p.Token)
                {
                    Helperclass.LogData("APP:MainApplication- new device token received", "Info");
                    if (Constants.LoginUser != null && Constants.LoginUser.id > 0)
                    {
                        Helperclass.Registerdevicetoken("Shared");
                    }
                    else
                    {
                        Helperclass.LogData("APP:MainApplication- token recived userid is null", "Info");
                    }
                }
                else
                {
                    // The null-conditional keeps logging from throwing when no user is logged in.
                    Helperclass.LogData("APP:MainApplication- same device token for user id-" + Constants.LoginUser?.id, "Info");
                }

            };

        }
    }
}
