using System;
using System.Collections.Generic;
using System.Linq;
using CrashlyticsKit;
using Newtonsoft.Json;
using PubnubApi;
using Xamarin.Forms;

namespace Quadator
{
    /// <summary>
    /// The chat over PubNub. Incoming messages go to the open chat while currentcontext is
    /// "ChatView"; while a popup or another page holds the screen they are kept and replayed by
    /// LoadcachedMessages. Results are handed to the pages on the main thread.
    /// </summary>
    public static class PubnubHelper
    {
        public static Pubnub pubnub;
        public static string currentcontext = "";
        public static List<string> currentSubscribedChannels;
        public static Chat chatcontext;
        public static MatchQueue Matchcontext;
        public static Dashboard Dashboardcontext;

        private static SubscribeCallbackExt listener;
        private static readonly List<PublishExtendedMessage> cachedMessages = new List<PublishExtendedMessage>();
        private const int HistoryPage = 100;

        /// <summary>
        /// The client, made again when it was dropped on sleep.
        /// </summary>
        private static Pubnub Client
        {
            get
            {
                if (pubnub == null)
                {
                    InitaitePubnubConfig();
                }
                return pubnub;
            }
        }

        public static void InitaitePubnubConfig()
        {
            PNConfiguration config = new PNConfiguration
            {
                Origin = Constants.ChatOrigin,
                Uuid = Constants.LoginUser?.uuid ?? Guid.NewGuid().ToString()
            };
            pubnub = new Pubnub(config);
            if (listener != null)
            {
                pubnub.AddListener(listener);
            }
        }

        public static void AddListener()
        {
            listener = new SubscribeCallbackExt(
                (client, result) =>
                {
                    try
                    {
                        var message = Unwrap(result.Message, result.Timetoken, result.Channel);
                        Device.BeginInvokeOnMainThread(() => Deliver(message));
                    }
                    catch (Exception ex)
                    {
                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "PubnubHelper:Listener"));
                    }
                },
                (client, status) =>
                {
                    if (status.Error)
                    {
                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(status.ErrorData, "PubnubHelper:Status"));
                    }
                });
            Client.AddListener(listener);
        }

        private static void Deliver(PublishExtendedMessage message)
        {
            if (currentcontext == "ChatView" && chatcontext != null)
            {
                chatcontext.ShowIncomingMessage(message, message.Channel);
            }
            else
            {
                lock (cachedMessages)
                {
                    cachedMessages.Add(message);
                }
            }
        }

        /// <summary>
        /// Replays the messages that arrived while the chat was covered.
        /// </summary>
        public static void LoadcachedMessages()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                List<PublishExtendedMessage> cached;
                lock (cachedMessages)
                {
                    cached = cachedMessages.ToList();
                    cachedMessages.Clear();
                }
                foreach (var message in cached)
                {
                    Deliver(message);
                }
            });
        }

        public static void SubscribeChannelsAsync(string[] channels)
        {
            Client.Subscribe<string>().Channels(channels).Execute();
            currentSubscribedChannels = Client.GetSubscribedChannels().ToList();
        }

        public static void UnSubscribeChannels(string[] channels)
        {
            Client.Unsubscribe<string>().Channels(channels).Execute();
            currentSubscribedChannels = Client.GetSubscribedChannels().ToList();
        }

        /// <summary>
        /// No channel has to stay subscribed while the app sleeps, so all are left.
        /// </summary>
        public static void unSubscribeExceptChannels()
        {
            pubnub?.UnsubscribeAll<string>();
            currentSubscribedChannels = null;
        }

        /// <summary>
        /// Publishes a message of the signed-in user; sentTo is the match, who gets the push.
        /// </summary>
        public static void PublishMessage(string message, string channel, int sentTo, long timetoken = 0)
        {
            var payload = new PubnubCustomMobilePayload
            {
                pn_apns = new Dictionary<string, object> { ["aps"] = new Dictionary<string, object> { ["alert"] = message, ["sound"] = "default" } },
                pn_gcm = new Dictionary<string, object> { ["data"] = new Dictionary<string, object> { ["message"] = message, ["receiverId"] = sentTo, ["channel"] = channel } },
                Native_Message = new PublishExtendedMessage(message, Constants.LoginUser.id, timetoken, "", channel)
            };
            Client.Publish().Channel(channel).Message(payload).Execute(new PNPublishResultExt((result, status) =>
            {
                if (status.Error)
                {
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(status.ErrorData, "PubnubHelper:PublishMessage"));
                }
            }));
        }

        /// <summary>
        /// Pages through the channel's history after start (-1: from the first message) and hands
        /// each page to the open chat.
        /// </summary>
        public static void GetRecursivehistory(string channel, long start)
        {
            Client.History().Channel(channel).Start(start).Reverse(true).Count(HistoryPage).IncludeTimetoken(true)
                .Execute(new PNHistoryResultExt((result, status) =>
                {
                    if (status.Error)
                    {
                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(status.ErrorData, "PubnubHelper:GetRecursivehistory"));
                        return;
                    }
                    var messages = ToMessages(result, channel);
                    if (messages.Count > 0)
                    {
                        Device.BeginInvokeOnMainThread(() => chatcontext?.FetchHistoryResponseAsync(messages));
                    }
                    if (messages.Count == HistoryPage)
                    {
                        GetRecursivehistory(channel, messages.Last().TimeToken);
                    }
                }));
        }

        /// <summary>
        /// The newest message of each channel, one reply per channel to the match queue.
        /// </summary>
        public static void GetCurrentHistoryState(string[] channels)
        {
            foreach (var channel in channels)
            {
                Client.History().Channel(channel).Count(1).IncludeTimetoken(true)
                    .Execute(new PNHistoryResultExt((result, status) =>
                    {
                        var messages = status.Error ? new List<PublishExtendedMessage>() : ToMessages(result, channel);
                        Matchcontext?.ShowHistoryMessage(messages);
                    }));
            }
        }

        /// <summary>
        /// Counts the messages after each channel's time token into UnReadMessageStats and shows
        /// the unread mark on the Dashboard when there are any.
        /// </summary>
        public static void GetMessagecount(string[] channels, long[] timetokens)
        {
            Client.MessageCounts().Channels(channels).ChannelsTimetoken(timetokens)
                .Execute(new PNMessageCountResultExt((result, status) =>
                {
                    if (status.Error)
                    {
                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(status.ErrorData, "PubnubHelper:GetMessagecount"));
                        return;
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        foreach (var count in result.Channels)
                        {
                            if (UnReadMessageStats.AllChannels.ContainsKey(count.Key))
                            {
                                UnReadMessageStats.AllChannels[count.Key].lastUnreadCount = count.Value;
                            }
                        }
                        if (result.Channels.Values.Any(count => count > 0))
                        {
                            Constants.unreadmassage = true;
                            Dashboardcontext?.CheckUnreadNotification(true);
                        }
                    });
                }));
        }

        private static List<PublishExtendedMessage> ToMessages(PNHistoryResult result, string channel)
        {
            return result.Messages.Select(item => Unwrap(item.Entry, item.Timetoken, channel)).ToList();
        }

        /// <summary>
        /// The published payload carries the message as Native_Message; its real time token and
        /// channel come from PubNub.
        /// </summary>
        private static PublishExtendedMessage Unwrap(object payload, long timetoken, string channel)
        {
            var message = JsonConvert.DeserializeObject<PubnubCustomMobilePayload>(payload.ToString()).Native_Message;
            message.TimeToken = timetoken;
            message.Channel = channel;
            return message;
        }
    }
}
