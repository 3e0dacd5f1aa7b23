/*
 * Drives chat end to end against a TestServer. Users are created and matched on the server, then
 * the app is signed in through Phone and steered by taps and typing, while Phone.WaitUntil polls
 * for each asynchronous result. Match records likes in both directions; Say types into the chat
 * input and taps send. The checks read server.State, the channel subscription, the local message
 * store and the unread statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Plugin.PushNotification;
using Quadator.Models;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Quadator.Tests
{
    public class ChatJobTests
    {

        static void Match(TestServer server, JToken a, JToken b)
        {
            server.Like(a, b);
            server.Like(b, a);
        }

        /// <summary>
        /// ToList runs inside Phone.Run, so the test gets its own list rather than the collection
        /// the UI keeps changing.
        /// </summary>
        static System.Collections.Generic.List<ChatMessagesCollection> Messages(Chat chat) =>
            Phone.Run(() => ((MainPageViewModel)chat.BindingContext).Messages.ToList());

        static void Say(string text)
        {
            Phone.Type("customchatinput", text);
            Phone.Tap("sendchatbutton");
        }

        [Fact]
        public void FirstMessageStartsTheChatAndTheConversationGoesBothWays()
        {
            using var server = new TestServer();
            var ann = server.ActiveUser("Ann", "Female", "Male", "initiate");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Match(server, ann, bob);
            // A mutual like leaves a single match; the phone must subscribe to its channel, and
            // Bob's reply is published there.
            var channel = server.State.Matches.Single().channel;

            Phone.SignedIn(server, ann);
            Phone.OpenMatchQueue("Bob");
            Phone.Tap("Bob");
            var chat = Phone.WaitFor<Chat>();
            Phone.WaitUntil(() => PubnubHelper.currentSubscribedChannels?.Contains(channel) == true, "the subscription");
            System.Threading.Thread.Sleep(300);
            // A blank message: the single stored message asserted below shows it never reached the
            // server.
            Say("   ");
            // The match is gone on the server for a moment: the chat does not start, and sending works again.
            var match = server.State.Matches.Single();
            // The same match object is removed and later re-added under the state lock, so it
            // comes back with its channel unchanged.
            lock (server.State.Sync)
                server.State.Matches.Remove(match);
            Say("Hi Bob");
            // The first Hi Bob fails while the match is missing; the retry waits until the send
            // button is enabled again.
            Phone.WaitUntil(() => Phone.Find<View>("sendchatbutton").IsEnabled, "the send button back");
            lock (server.State.Sync)
                server.State.Matches.Add(match);
            Say("Hi Bob");
            Phone.WaitUntil(() => Messages(chat).Any(m => m.User_Message == "Hi Bob" && !m.IsIncoming), "my message back from the chat service");
            // Of the three sends, only the last was stored, and Ann, who sent it, is the only
            // initiator.
            Assert.Single(server.State.Messages);
            Assert.Equal(new[] { (int)ann["id"] }, server.State.Matches.Single().initiators);
            server.Publish(channel, (int)bob["id"], "Hi Ann");
            Phone.WaitUntil(() => Messages(chat).Any(m => m.User_Message == "Hi Ann" && m.IsIncoming), "Bob's answer");
            Say("How are you?");
            // Three messages: Hi Bob, Hi Ann and How are you?. The blank send and the failed send
            // are not counted.
            Phone.WaitUntil(() => Messages(chat).Count == 3, "the third message");

            Phone.Tap("backarrow");
            Phone.WaitFor<MatchQueue>();
            // Leaving the chat moves Ann's read marker to the timetoken of the last stored
            // message.
            Phone.WaitUntil(() => server.State.Matches.Single().lastRead.GetValueOrDefault((int)ann["id"]) == server.State.Messages.Last().timetoken, "the read marker on the server");
            Phone.Tap("Bob");
            chat = Phone.WaitFor<Chat>();
            System.Threading.Thread.Sleep(500);
            Assert.Equal(new[] { "Hi Bob", "Hi Ann", "How are you?" }, Messages(chat).Select(m => m.User_Message));
            // The local database holds the same three messages for the channel.
            Assert.Equal(3, App._SqlDbConnection.GetchannelMessages(channel).Count);

            // Bob's phone: the conversation is listed, Ann's last message unread.
            Phone.SignedIn(server, bob);
            // Because the server is the same, Phone keeps the home folder, while SignedIn has
            // replaced Ann's saved session with Bob's.
            Phone.Tap("chatmenu");
            Phone.WaitFor<MatchQueue>();
            Phone.WaitUntil(() => Views.All(Phone.Screen).OfType<Label>().Any(l => l.Text == "How are you?" && l.FontFamily.Contains("Bold")), "Ann's last message in bold");
            // For Bob, all three messages count as unread on this channel.
            Phone.WaitUntil(() => UnReadMessageStats.AllChannels[channel].lastUnreadCount == 3, "the unread count");
        }

        [Fact]
        public void TheDashboardCountsUnreadMessagesOfKnownConversations()
        {
            using var server = new TestServer();
            var ann = server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Match(server, ann, bob);
            // Before signing in, Bob marks the chat with Ann as started on the server.
            server.Post("auth/initiateChatStatus", (string)bob["token"], ("myId", (string)bob["id"]), ("matchId", (string)ann["id"]), ("userId", (string)bob["id"])).Wait();
            Phone.SignedIn(server, bob);
            Phone.OpenMatchQueue("Ann");
            Phone.Tap("backarrow");
            Phone.WaitFor<Dashboard>();
            server.Publish(server.State.Matches.Single().channel, (int)ann["id"], "Hi Bob");
            // The wait is stretched to Constants.TimeIntervalForUnreadmessage plus 10, in the
            // seconds that WaitUntil counts.
            Phone.WaitUntil(() => Phone.Find<View>("unreadbadge").IsVisible, "the unread mark", (int)Constants.TimeIntervalForUnreadmessage + 10);
        }

        [Fact]
        public void PushReceiptMarksTheDashboardAndABlockedUserCannotWrite()
        {
            using var server = new TestServer();
            var ann = server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Match(server, ann, bob);
            server.Post("auth/initiateChatStatus", (string)bob["token"], ("myId", (string)bob["id"]), ("matchId", (string)ann["id"]), ("userId", (string)bob["id"])).Wait();
            // Bob has started the chat and then blocks Ann, so Ann can open the conversation but
            // cannot write in it.
            server.Post("auth/blockAUser", (string)bob["token"], ("blockedById", (string)bob["id"]), ("blockId", (string)ann["id"]), ("blockingReason", "Other"), ("otherReason", "other"), ("userId", (string)bob["id"])).Wait();

            Phone.SignedIn(server, ann);
            // The mark starts hidden; a push with an empty payload is enough to show it.
            Assert.False(Phone.Find<View>("unreadbadge").IsVisible);
            ((PushNotificationImplementation)CrossPushNotification.Current).RaiseNotificationReceived(new System.Collections.Generic.Dictionary<string, object>());
            Phone.WaitUntil(() => Phone.Find<View>("unreadbadge").IsVisible, "the unread mark");
            Phone.OpenMatchQueue("Bob");
            Phone.Tap("Bob");
            Phone.WaitFor<Chat>();
            Assert.False(Phone.Find<View>("MessageControls").IsEnabled);
            // Typing and sending are both refused with InvalidOperationException, and nothing
            // reaches the server.
            Assert.Throws<InvalidOperationException>(() => Phone.Type("customchatinput", "Hi"));
            Assert.Throws<InvalidOperationException>(() => Phone.Tap("sendchatbutton"));
            Assert.Empty(server.State.Messages);
        }
    }
}
