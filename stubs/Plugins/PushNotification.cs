// Stand-in for Plugin.PushNotification (not served by the registry): no push service is reached;
// the events are raised when the host or a test calls the Raise methods.
using System;
using System.Collections.Generic;

namespace Plugin.PushNotification.Abstractions
{
    public class PushNotificationTokenEventArgs : EventArgs
    {
        public PushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class PushNotificationDataEventArgs : EventArgs
    {
        public PushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public delegate void PushNotificationTokenEventHandler(object source, PushNotificationTokenEventArgs e);
    public delegate void PushNotificationDataEventHandler(object source, PushNotificationDataEventArgs e);

    public interface IPushNotification
    {
        event PushNotificationTokenEventHandler OnTokenRefresh;
        event PushNotificationDataEventHandler OnNotificationReceived;
        event PushNotificationDataEventHandler OnNotificationOpened;
        event PushNotificationDataEventHandler OnNotificationDeleted;
        void UnregisterAll();
    }
}

namespace Plugin.PushNotification
{
    using Plugin.PushNotification.Abstractions;

    public class PushNotificationImplementation : IPushNotification
    {
        public event PushNotificationTokenEventHandler OnTokenRefresh;
        public event PushNotificationDataEventHandler OnNotificationReceived;
        public event PushNotificationDataEventHandler OnNotificationOpened;
        public event PushNotificationDataEventHandler OnNotificationDeleted;

        public string Token { get; private set; }

        /// <summary>
        /// Only clears Token, whereas the plugin also unregisters the device from the push service.
        /// </summary>
        public void UnregisterAll()
        {
            Token = null;
        }

        public void RaiseTokenRefresh(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new PushNotificationTokenEventArgs(token));
        }

        public void RaiseNotificationReceived(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new PushNotificationDataEventArgs(data));
        }

        public void RaiseNotificationOpened(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new PushNotificationDataEventArgs(data));
        }

        public void RaiseNotificationDeleted(IDictionary<string, object> data)
        {
            OnNotificationDeleted?.Invoke(this, new PushNotificationDataEventArgs(data));
        }
    }

    public static class CrossPushNotification
    {
        public static IPushNotification Current { get; } = new PushNotificationImplementation();
    }

    public static class PushNotificationManager
    {
        public static string DefaultNotificationChannelId { get; set; }
        public static string DefaultNotificationChannelName { get; set; }

        /// <summary>context is the Android application. With autoRegistration the device gets a
        /// token shortly after, as from a push service, and OnTokenRefresh reports it.</summary>
        public static void Initialize(object context, bool resetToken, bool createDefaultChannel = true, bool autoRegistration = true)
        {
            // Unlike the plugin, which registers with the push service and can create the default
            // channel, this raises only a made-up token about 100 ms later and ignores context,
            // resetToken and createDefaultChannel.
            if (autoRegistration)
                System.Threading.Tasks.Task.Delay(100).ContinueWith(_ =>
                    ((PushNotificationImplementation)CrossPushNotification.Current).RaiseTokenRefresh("device-" + Guid.NewGuid().ToString("N")));
        }
    }
}
