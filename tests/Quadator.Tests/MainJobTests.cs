using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Quadator.Tests
{
    public class MainJobTests
    {
        static JToken User(TestServer server, string name, string gender, string interestedIn, string mode = "", string dob = "1995-5-20") =>
            server.SignupActive(name, name.ToLower() + "@x.io", "555000" + (1000 + server.State.Users.Count), gender, interestedIn, mode, dob).Result["data"];

        static JObject Like(TestServer server, JToken from, JToken to, string action = "true") =>
            server.Post("auth/setMyLike", (string)from["token"], ("aId", (string)from["id"]), ("action", action), ("bId", (string)to["id"]), ("userId", (string)from["id"])).Result;

        [Fact]
        public void DashboardShowsSuggestionsPassesAndFindsNoMore()
        {
            using var server = new TestServer();
            User(server, "Ann", "Female", "Male");
            var bob = User(server, "Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Ann, "), "Ann's card");
            Assert.Equal("rowmarker", Phone.Find<Image>("first").Source.ToString().Replace("File: ", ""));
            Phone.Tap("Pass");
            Phone.WaitUntil(() => Phone.Find<View>("Nodata").IsVisible, "the empty panel");
            Assert.Equal("false", server.State.Likes.Single().action);
            Phone.Tap("Find more");
            Assert.Equal(Constants.No_matches, Phone.Alert());
        }

        [Fact]
        public void LikingBackMakesAMatchWhosePopupLeadsToTheMatchQueue()
        {
            using var server = new TestServer("--DailyLikeLimit=1");
            var ann = User(server, "Ann", "Female", "Male", "receive");
            var bob = User(server, "Bob", "Male", "Female");
            User(server, "Cy", "Female", "Male");
            Like(server, ann, bob);
            Phone.SignedIn(server, bob);
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Ann, "), "Ann's card");
            Phone.Tap("Like");
            var popup = Phone.WaitFor<InitateConversation>();
            Assert.Equal(string.Format(Constants.Male_female_Receive_Match_success, "Ann"), Phone.Find<Label>("top").Text);
            Assert.True(Phone.Find<Button>("InitiateButton").IsVisible);
            Phone.Tap("InitiateButton");
            Phone.WaitFor<MatchQueue>();
            Finger.Back();
            Assert.IsType<MatchQueue>(Phone.Screen);
            Phone.Tap("backarrow");
            Phone.WaitFor<Dashboard>();
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Cy, "), "the next card");
            Phone.Tap("Like");
            Assert.Equal(Constants.DailyMatchlimit, Phone.Alert());
            Assert.StartsWith("Cy, ", Phone.Find<Label>("Username").Text);
        }
    
        [Fact]
        public void MatchQueueListsConversationsPendingMatchesAndLikesToAnswer()
        {
            using var server = new TestServer();
            var bob = User(server, "Bob", "Male", "Female");
            var ann = User(server, "Ann", "Female", "Male", "receive");
            var cy = User(server, "Cy", "Female", "Male", "initiate");
            var dee = User(server, "Dee", "Female", "Male");
            var eve = User(server, "Eve", "Female", "Male");
            foreach (var woman in new[] { ann, cy, dee, eve })
                Like(server, woman, bob);
            Like(server, bob, ann);
            Like(server, bob, cy);
            server.Post("auth/initiateChatStatus", (string)bob["token"], ("myId", (string)bob["id"]), ("matchId", (string)ann["id"]), ("userId", (string)bob["id"])).Wait();
            Phone.SignedIn(server, bob);
            Phone.Tap("chatmenu");
            Phone.WaitFor<MatchQueue>();
            Phone.WaitUntil(() => ((System.Collections.IEnumerable)Phone.Find<ListView>("bottomview").ItemsSource)?.Cast<MyLikes>().Any() == true, "the conversations");
            Assert.Equal("Ann", Phone.Run(() => ((System.Collections.IEnumerable)Phone.Find<ListView>("bottomview").ItemsSource).Cast<MyLikes>().Single().firstName));
            Phone.Tap("Cy");
            Assert.Equal("Get your popcorn ready, Cy's in charge!", Phone.Alert());
            Phone.Tap("Likes");
            Phone.WaitFor<PendingQueue>();
            Assert.StartsWith("Dee, ", Phone.Find<Label>("Username").Text);
            Phone.Tap("Pass");
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Eve, "), "the next like");
            Phone.Tap("Like");
            Phone.WaitFor<InitateConversation>();
            Phone.Tap("Keep matching");
            Phone.WaitFor<MatchQueue>();
            Assert.NotNull(server.State.FindMatch((int)bob["id"], (int)eve["id"]));
            Assert.Null(server.State.FindMatch((int)bob["id"], (int)dee["id"]));
        }

        [Fact]
        public void PhotosOpenFullScreenAndAPlaceholderSlotSaysSo()
        {
            using var server = new TestServer();
            var ann = User(server, "Ann", "Female", "Male");
            var bob = User(server, "Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Ann, "), "Ann's card");
            Phone.Tap("profileimage2");
            Assert.Equal(Constants.profiledefaultImages, Phone.Alert());
            Phone.Tap("profileimage1");
            var zoom = Phone.WaitFor<ZoomImage>();
            Assert.Equal((string)ann["profileImages"][0]["imagePath"], Phone.Run(() => ((UriImageSource)((Image)zoom.Content).Source).Uri.ToString()));
            Finger.Back();
            Phone.WaitFor<Dashboard>();
        }

        [Fact]
        public void BlockingFromTheDashboardReportsTheUserWithTheReason()
        {
            using var server = new TestServer();
            var ann = User(server, "Ann", "Female", "Male");
            var bob = User(server, "Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Ann, "), "Ann's card");
            Phone.Tap("Block");
            Phone.WaitFor<Swiping3>();
            Phone.Tap("Selfake");
            Phone.WaitFor<Dashboard>();
            Assert.Contains(((int)bob["id"], (int)ann["id"]), server.State.Blocks);
        }
    }
}
