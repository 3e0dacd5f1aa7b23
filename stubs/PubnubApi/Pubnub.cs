// Stand-in for the PubNub C# SDK (PubnubApi, not served by the registry): the members PubnubHelper
// calls, in the SDK's shapes, talking to the chat service of stubs/Server (/chat/ under Origin).
// Subscribing runs a long-poll loop; listeners are called on that loop's thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PubnubApi
{
    /// <summary>
    /// Reproduces the PubNub calls over plain HTTP. Each operation builder collects its arguments,
    /// and Execute either changes the channel set or sends one GET or POST through a shared
    /// HttpClient, then parses the reply as JSON. Callback requests run as thread-pool tasks, so
    /// callbacks fire off the caller's thread. Every subscribe or unsubscribe cancels the running
    /// long-poll loop and starts a new one over the whole channel set from timetoken 0.
    /// </summary>
    public class PNConfiguration
    {
        /// <summary>Base address of the chat service, ending in "/".</summary>
        public string Origin { get; set; }
        public string Uuid { get; set; }
    }

    public class PNStatus
    {
        public bool Error { get; set; }
        public string ErrorData { get; set; }
    }

    public class PNMessageResult<T>
    {
        public string Channel { get; set; }
        public T Message { get; set; }
        public long Timetoken { get; set; }
    }

    public class PNPublishResult
    {
        public long Timetoken { get; set; }
    }

    public class PNHistoryItemResult
    {
        public long Timetoken { get; set; }
        public object Entry { get; set; }
    }

    public class PNHistoryResult
    {
        public List<PNHistoryItemResult> Messages { get; set; } = new List<PNHistoryItemResult>();
    }

    public class PNMessageCountResult
    {
        public Dictionary<string, long> Channels { get; set; } = new Dictionary<string, long>();
    }

    public abstract class SubscribeCallback
    {
        public abstract void Message<T>(Pubnub pubnub, PNMessageResult<T> message);
        public abstract void Status(Pubnub pubnub, PNStatus status);
    }

    public class SubscribeCallbackExt : SubscribeCallback
    {
        readonly Action<Pubnub, PNMessageResult<object>> message;
        readonly Action<Pubnub, PNStatus> status;

        public SubscribeCallbackExt(Action<Pubnub, PNMessageResult<object>> messageCallback, Action<Pubnub, PNStatus> statusCallback)
        {
            message = messageCallback;
            status = statusCallback;
        }

        public override void Message<T>(Pubnub pubnub, PNMessageResult<T> result) =>
            message?.Invoke(pubnub, new PNMessageResult<object> { Channel = result.Channel, Message = result.Message, Timetoken = result.Timetoken });

        public override void Status(Pubnub pubnub, PNStatus result) => status?.Invoke(pubnub, result);
    }

    public class PNPublishResultExt
    {
        internal readonly Action<PNPublishResult, PNStatus> Callback;
        public PNPublishResultExt(Action<PNPublishResult, PNStatus> callback) => Callback = callback;
    }

    public class PNHistoryResultExt
    {
        internal readonly Action<PNHistoryResult, PNStatus> Callback;
        public PNHistoryResultExt(Action<PNHistoryResult, PNStatus> callback) => Callback = callback;
    }

    public class PNMessageCountResultExt
    {
        internal readonly Action<PNMessageCountResult, PNStatus> Callback;
        public PNMessageCountResultExt(Action<PNMessageCountResult, PNStatus> callback) => Callback = callback;
    }

    public class Pubnub
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromMinutes(2) };
        readonly PNConfiguration config;
        readonly List<SubscribeCallback> listeners = new List<SubscribeCallback>();
        readonly HashSet<string> channels = new HashSet<string>();
        CancellationTokenSource poll;

        public Pubnub(PNConfiguration config)
        {
            this.config = config;
        }

        public void AddListener(SubscribeCallback listener)
        {
            lock (listeners) listeners.Add(listener);
        }

        public string[] GetSubscribedChannels()
        {
            lock (channels) return channels.ToArray();
        }

        public SubscribeOperation<T> Subscribe<T>() => new SubscribeOperation<T>(this, true);

        public SubscribeOperation<T> Unsubscribe<T>() => new SubscribeOperation<T>(this, false);

        public void UnsubscribeAll<T>() => Change(GetSubscribedChannels(), false);

        public PublishOperation Publish() => new PublishOperation(this);

        public HistoryOperation History() => new HistoryOperation(this);

        public MessageCountsOperation MessageCounts() => new MessageCountsOperation(this);

        internal void Change(IEnumerable<string> names, bool add)
        {
            lock (channels)
            {
                foreach (var name in names)
                {
                    if (add) channels.Add(name); else channels.Remove(name);
                }
                poll?.Cancel();
                poll = null;
                if (channels.Count == 0)
                    return;
                poll = new CancellationTokenSource();
                var token = poll.Token;
                var list = string.Join(",", channels.Select(Uri.EscapeDataString));
                Task.Run(() => Loop(list, token));
            }
        }

        /// <summary>The subscribe loop: start at the current timetoken, then wait for newer messages.</summary>
        async Task Loop(string list, CancellationToken token)
        {
            long timetoken = 0;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    var reply = await Get($"chat/subscribe?channels={list}&timetoken={timetoken}", token);
                    timetoken = (long)reply["timetoken"];
                    foreach (var item in reply["messages"])
                    {
                        var result = new PNMessageResult<object> { Channel = (string)item["channel"], Timetoken = (long)item["timetoken"], Message = item["message"] };
                        foreach (var listener in Listeners)
                            listener.Message(this, result);
                    }
                }
                catch (Exception ex) when (!token.IsCancellationRequested)
                {
                    foreach (var listener in Listeners)
                        listener.Status(this, new PNStatus { Error = true, ErrorData = ex.Message });
                    await Task.Delay(1000).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        SubscribeCallback[] Listeners
        {
            get { lock (listeners) return listeners.ToArray(); }
        }

        internal async Task<JObject> Get(string path, CancellationToken token = default)
        {
            var reply = await http.GetAsync(config.Origin + path, token).ConfigureAwait(false);
            return JObject.Parse(await reply.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        internal async Task<JObject> Post(string path, string json)
        {
            var reply = await http.PostAsync(config.Origin + path, new StringContent(json, Encoding.UTF8, "application/json")).ConfigureAwait(false);
            return JObject.Parse(await reply.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        /// <summary>Runs a request and hands its result (or the error) to the callback.</summary>
        internal static void Run<T>(Func<Task<T>> request, Action<T, PNStatus> callback) where T : class
        {
            Task.Run(async () =>
            {
                T result = null;
                var status = new PNStatus();
                try
                {
                    result = await request().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    status = new PNStatus { Error = true, ErrorData = ex.Message };
                }
                callback?.Invoke(result, status);
            });
        }
    }

    public class SubscribeOperation<T>
    {
        readonly Pubnub pubnub;
        readonly bool add;
        string[] names = new string[0];

        internal SubscribeOperation(Pubnub pubnub, bool add)
        {
            this.pubnub = pubnub;
            this.add = add;
        }

        public SubscribeOperation<T> Channels(string[] channels)
        {
            names = channels;
            return this;
        }

        public void Execute() => pubnub.Change(names, add);
    }

    public class PublishOperation
    {
        readonly Pubnub pubnub;
        string channel;
        object message;

        internal PublishOperation(Pubnub pubnub) => this.pubnub = pubnub;

        public PublishOperation Channel(string channel)
        {
            this.channel = channel;
            return this;
        }

        public PublishOperation Message(object message)
        {
            this.message = message;
            return this;
        }

        public void Execute(PNPublishResultExt callback) =>
            Pubnub.Run(async () => new PNPublishResult
            {
                Timetoken = (long)(await pubnub.Post("chat/publish?channel=" + Uri.EscapeDataString(channel), JsonConvert.SerializeObject(message)))["timetoken"]
            }, callback.Callback);
    }

    public class HistoryOperation
    {
        readonly Pubnub pubnub;
        string channel;
        long start;
        bool reverse;
        int count = 100;

        internal HistoryOperation(Pubnub pubnub) => this.pubnub = pubnub;

        public HistoryOperation Channel(string channel)
        {
            this.channel = channel;
            return this;
        }

        /// <summary>Exclusive: with Reverse(true) the page starts after it, otherwise it ends before it.</summary>
        public HistoryOperation Start(long start)
        {
            this.start = start;
            return this;
        }

        /// <summary>True pages forward from the oldest message; false returns the newest ones.</summary>
        public HistoryOperation Reverse(bool reverse)
        {
            this.reverse = reverse;
            return this;
        }

        public HistoryOperation Count(int count)
        {
            this.count = count;
            return this;
        }

        /// <summary>
        /// The flag is ignored in this stub: every item keeps the timetoken from the reply. PubNub
        /// leaves history timetokens unset unless IncludeTimetoken(true) is called.
        /// </summary>
        public HistoryOperation IncludeTimetoken(bool include) => this;

        public void Execute(PNHistoryResultExt callback) =>
            Pubnub.Run(async () =>
            {
                var reply = await pubnub.Get($"chat/history?channel={Uri.EscapeDataString(channel)}&start={start}&count={count}&reverse={(reverse ? "true" : "false")}");
                return new PNHistoryResult
                {
                    Messages = reply["messages"].Select(m => new PNHistoryItemResult { Timetoken = (long)m["timetoken"], Entry = m["message"] }).ToList()
                };
            }, callback.Callback);
    }

    public class MessageCountsOperation
    {
        readonly Pubnub pubnub;
        string[] channels = new string[0];
        long[] timetokens = new long[0];

        internal MessageCountsOperation(Pubnub pubnub) => this.pubnub = pubnub;

        public MessageCountsOperation Channels(string[] channels)
        {
            this.channels = channels;
            return this;
        }

        /// <summary>One timetoken per channel, or one for all; each must be positive.</summary>
        public MessageCountsOperation ChannelsTimetoken(long[] timetokens)
        {
            this.timetokens = timetokens;
            return this;
        }

        public void Execute(PNMessageCountResultExt callback) =>
            Pubnub.Run(async () =>
            {
                var reply = await pubnub.Get($"chat/counts?channels={string.Join(",", channels.Select(Uri.EscapeDataString))}&timetokens={string.Join(",", timetokens)}");
                return new PNMessageCountResult { Channels = ((JObject)reply["channels"]).Properties().ToDictionary(p => p.Name, p => (long)p.Value) };
            }, callback.Callback);
    }
}
