/*
 * Checks shared app code outside the signed-in flows. It covers the phone mask behaviour,
 * Helperclass conversions and picker lists, the local SQLClient chat store, the chat bubble
 * template selector, and the App start page. It also covers the PubnubHelper path that delivers
 * incoming chat messages. Code that builds Xamarin.Forms objects runs inside Phone.Run, while pure
 * helper calls run directly. The last test sets by hand the static state that the chat page and
 * PubnubHelper use: LoginUser, the SQL connection, unread stats and PubnubHelper's context fields.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Quadator.Models;
using Quadator.Service;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Quadator.Tests
{
    public class SharedTests
    {
        [Fact]
        public void PhoneMaskFormatsAsTypedAndTheUnformattedNumberComesBack()
        {
            Phone.Run(() =>
            {
                var entry = new Entry();
                entry.Behaviors.Add(new PhoneNumberMaskBehavior());
                // 17 is the length of the longest mask result, +1 (555) 123-4567.
                entry.Behaviors.Add(new EntryLengthValidator { MaxLength = 17 });
                // The mask reformats on each Text change: three digits give (555, ten give (555)
                // 123-4567, and a leading +1 adds a country prefix. GetUnFormattedPhoneNumber
                // strips a masked value back to its digits and leading plus.
                entry.Text = "555";
                Assert.Equal("(555", entry.Text);
                entry.Text = "5551234567";
                Assert.Equal("(555) 123-4567", entry.Text);
                Assert.Equal("5551234567", Helperclass.GetUnFormattedPhoneNumber(entry.Text));
                entry.Text = "+15551234567";
                Assert.Equal("+1 (555) 123-4567", entry.Text);
                Assert.Equal("+15551234567", Helperclass.GetUnFormattedPhoneNumber(entry.Text));
            });
        }

        [Fact]
        public void AgeCountsWholeYearsAndPickerListsCarryTheirValues()
        {
            Assert.Equal(18, Helperclass.CalculateAge(DateTime.Today.AddYears(-18)));
            // A birthday one day short of 18 years gives 17, so only completed years count.
            Assert.Equal(17, Helperclass.CalculateAge(DateTime.Today.AddYears(-18).AddDays(1)));
            var heights = Helperclass.Getheightlist();
            // A height value is feet plus inches as two decimal digits: 5'10'' is 5.10 and 5'1''
            // is 5.01. The invariant culture keeps the dot.
            Assert.Equal("5.10", heights.Single(h => h.Name == "5'10''").Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal("5.01", heights.Single(h => h.Name == "5'1''").Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // 48 entries equal 4 feet values (4 to 7) times 12 inch values (0 to 11).
            Assert.Equal(48, heights.Count);
            Assert.Equal(new[] { 4, 5, 6, 7 }, Helperclass.Getheightfeet().Select(f => f.Value));
            Assert.Equal(Enumerable.Range(0, 12), Helperclass.Getheightinch().Select(i => i.Value));
            Assert.Equal(18, Helperclass.Getagelist().First().Value);
            Assert.Equal(70, Helperclass.Getagelist().Last().Value);
        }

        [Fact]
        public void ColourTimetokenAndEmailRules()
        {
            // Channels are 0–1 fractions scaled by 255 and rounded, giving #AARRGGBB. For example,
            // alpha 0.5 gives 127.5, which rounds to 80; 0.44 gives 112.2, which is 70; and 0.12
            // gives 30.6, which rounds to 1F.
            Assert.Equal("#80701F5C", Helperclass.GetHexString(0.44f, 0.12f, 0.36f, 0.5));
            Assert.Equal("#FFBAC74A", Helperclass.GetHexString(0.73f, 0.78f, 0.29f, 1));
            var when = new DateTime(2026, 3, 1, 12, 30, 0, DateTimeKind.Utc);
            // TimeStampToDateTime takes ticks since the Unix epoch (100 ns units) and returns
            // local time.
            Assert.Equal(when.ToLocalTime(), Helperclass.TimeStampToDateTime((when - DateTime.UnixEpoch).Ticks));
            Assert.True(Helperclass.IsValidemail("ann@x.io"));
            // An address needs a dotted domain and no spaces.
            Assert.False(Helperclass.IsValidemail("ann@x"));
            Assert.False(Helperclass.IsValidemail("ann x@x.io"));
            Assert.True(Helperclass.Findvalue(new[] { "asian", "latino/hispanic" }, "asian"));
            // Findvalue is a membership test and gives false on an empty array.
            Assert.False(Helperclass.Findvalue(new string[0], "asian"));
        }

        [Fact]
        public void ChatStoreFindsMessagesByUniqueIdAndListsAChannelOldestFirst()
        {
            // The id and the channel are new GUIDs, so rows from earlier runs can never match.
            var store = Phone.Run(() => new SQLClient());
            var id = Guid.NewGuid().ToString();
            var channel = "chat_" + Guid.NewGuid().ToString("N");
            // The message named second is stored first and with the larger time token, 20.
            store.AddMessages(new HistoryMessages { ChannelID = channel, Message = "second", UniqueMessageID = Guid.NewGuid().ToString(), SentBy = 1, TimeToken = 20 });
            store.AddMessages(new HistoryMessages { ChannelID = channel, Message = "first", UniqueMessageID = id, SentBy = 2, TimeToken = 10 });
            // An unknown unique id gives null rather than an exception.
            Assert.Null(store.GetMessages(Guid.NewGuid().ToString()));
            var saved = store.GetMessages(id);
            Assert.Equal("first", saved.Message);
            // Raising the first message from 10 to 30 puts it after the other's 20. The
            // oldest-first list then reads second, first, which shows both that the update was
            // saved and that TimeToken is the sort key.
            saved.TimeToken = 30;
            store.UpdateMessages(saved);
            Assert.Equal(new[] { "second", "first" }, store.GetchannelMessages(channel).Select(m => m.Message));
        }

        [Fact]
        public void TemplateSelectorPicksTheBubbleByDirection()
        {
            Phone.Run(() =>
            {
                var selector = new MyDataTemplateSelector();
                // IsIncoming true gives an IncomingViewCell and false an OutgoingViewCell; null is
                // passed for the container.
                Assert.IsType<IncomingViewCell>(selector.SelectTemplate(new ChatMessagesCollection { IsIncoming = true }, null).CreateContent());
                Assert.IsType<OutgoingViewCell>(selector.SelectTemplate(new ChatMessagesCollection { IsIncoming = false }, null).CreateContent());
            });
        }

        [Fact]
        public void AppStartsOnLoginWithoutASavedUser()
        {
            Phone.Run(() =>
            {
                // Clearing Preferences removes any saved user, so the new App starts on Login.
                Xamarin.Essentials.Preferences.Clear();
                new App();
                Assert.IsType<Login>(App.MainNavigationPage.CurrentPage);
            });
        }

        [Fact]
        public void IncomingMessagesReachTheOpenChatOrWaitInTheCacheWhileItIsCovered()
        {
            using var server = new TestServer();
            // Chat traffic is pointed at the test server before the helper is set up.
            Constants.ChatOrigin = server.Url;
            var channel = "chat_000001_000002";
            var chat = Phone.Run(() =>
            {
                // The signed-in user has id 1 and the partner id 2, the two ids in the channel
                // name.
                Constants.LoginUser = new User { id = 1, gender = "Female", profileImages = new System.Collections.Generic.List<ProfileImage>() };
                App._SqlDbConnection = new SQLClient();
                UnReadMessageStats.AllChannels = new System.Collections.Generic.Dictionary<string, ChannelStats>();
                PubnubHelper.pubnub = null;
                PubnubHelper.AddListener();
                var page = new Chat(new MyLikes { id = 2, firstName = "Bob", channel = channel, profileImages = new System.Collections.Generic.List<ProfileImage>(), amIBlocked = "false" }, "chat");
                // These two assignments mark the chat page as the open view, so incoming messages
                // go to its view model.
                PubnubHelper.chatcontext = page;
                PubnubHelper.currentcontext = "ChatView";
                PubnubHelper.SubscribeChannelsAsync(new[] { channel });
                return page;
            });
            var messages = ((MainPageViewModel)Phone.Run(() => chat.BindingContext)).Messages;
            Phone.WaitUntil(() => PubnubHelper.currentSubscribedChannels.Contains(channel), "subscription");
            // The pause lets the subscription settle before the first publish.
            Thread.Sleep(300);

            // The sender is the partner, id 2, so the message must show as incoming; m1 is its
            // unique id.
            server.Publish(channel, 2, "hello", "m1");
            Phone.WaitUntil(() => messages.Any(m => m.User_Message == "hello" && m.IsIncoming), "the message in the open chat");
            // The message is also stored locally under m1 with a nonzero time token.
            Assert.NotEqual(0, App._SqlDbConnection.GetMessages("m1").TimeToken);

            // With currentcontext cleared the chat counts as covered, and a new message plus a
            // repeat of m1 are published meanwhile.
            Phone.Run(() => PubnubHelper.currentcontext = "");
            server.Publish(channel, 2, "while covered", "m2");
            server.Publish(channel, 2, "hello", "m1");
            Thread.Sleep(500);
            // Nothing published while the chat was covered reaches the view model.
            Assert.DoesNotContain(Phone.Run(() => messages.ToList()), m => m.User_Message == "while covered");
            Phone.Run(() =>
            {
                PubnubHelper.currentcontext = "ChatView";
                // Marking the chat open again and loading the cache delivers the waiting message.
                PubnubHelper.LoadcachedMessages();
            });
            Phone.WaitUntil(() => messages.Any(m => m.User_Message == "while covered"), "the cached message after the popup closed");
            // hello appears once, so the repeated m1 was not added a second time.
            Assert.Single(Phone.Run(() => messages.ToList()), m => m.User_Message == "hello");
            // Unsubscribing ends the channel subscription this test opened.
            Phone.Run(() => PubnubHelper.UnSubscribeChannels(new[] { channel }));
        }
    }
}
