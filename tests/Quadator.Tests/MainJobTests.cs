/*
 * Walks the app's main screens against a TestServer: suggestions and passes, likes that become
 * matches, the match queue and pending likes, photos, blocking, chat menu actions, the own profile
 * and its editing, log out, deletion and resume. Each test creates users on the server, signs in
 * through Phone.SignedIn, then taps, types and answers alerts and sheets by x:Name or text. It
 * checks both the page shown and server.State. OpenConversation and Match set up a conversation
 * between two matched users for the chat menu tests.
 */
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

        [Fact]
        public void DashboardShowsSuggestionsPassesAndFindsNoMore()
        {
            using var server = new TestServer();
            server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Ann, "), "Ann's card");
            // The file source's ToString gives "File: " plus the name, so that prefix is stripped
            // before the comparison.
            Assert.Equal("rowmarker", Phone.Find<Image>("first").Source.ToString().Replace("File: ", ""));
            Phone.Tap("Pass");
            Phone.WaitUntil(() => Phone.Find<View>("Nodata").IsVisible, "the empty panel");
            // Passing is stored on the server as a like whose action is the string "false".
            Assert.Equal("false", server.State.Likes.Single().action);
            Phone.Tap("Find more");
            Assert.Equal(Constants.No_matches, Phone.Alert());
        }

        [Fact]
        public void LikingBackMakesAMatchWhosePopupLeadsToTheMatchQueue()
        {
            // The server is given a daily like limit of 1. Bob's like of Ann uses it, so his later
            // like of Cy is refused with the DailyMatchlimit alert and Cy's card stays.
            using var server = new TestServer("--DailyLikeLimit=1");
            var ann = server.ActiveUser("Ann", "Female", "Male", "receive");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            server.ActiveUser("Cy", "Female", "Male");
            // Ann has already liked Bob, so Bob's like completes a match and opens the
            // InitateConversation popup.
            server.Like(ann, bob);
            Phone.SignedIn(server, bob);
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Ann, "), "Ann's card");
            Phone.Tap("Like");
            var popup = Phone.WaitFor<InitateConversation>();
            Assert.Equal(string.Format(Constants.Male_female_Receive_Match_success, "Ann"), Phone.Find<Label>("top").Text);
            Assert.True(Phone.Find<Button>("InitiateButton").IsVisible);
            Phone.Tap("InitiateButton");
            Phone.WaitFor<MatchQueue>();
            // Going back from the match queue reached through the popup leaves the match queue
            // showing.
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
            var bob = server.ActiveUser("Bob", "Male", "Female");
            var ann = server.ActiveUser("Ann", "Female", "Male", "receive");
            var cy = server.ActiveUser("Cy", "Female", "Male", "initiate");
            var dee = server.ActiveUser("Dee", "Female", "Male");
            var eve = server.ActiveUser("Eve", "Female", "Male");
            // All four women like Bob, and he likes back only Ann and Cy, which makes two matches.
            // He starts the chat with Ann alone, which leaves Dee and Eve as likes to answer.
            foreach (var woman in new[] { ann, cy, dee, eve })
                server.Like(woman, bob);
            server.Like(bob, ann);
            server.Like(bob, cy);
            server.Post("auth/initiateChatStatus", (string)bob["token"], ("myId", (string)bob["id"]), ("matchId", (string)ann["id"]), ("userId", (string)bob["id"])).Wait();
            Phone.SignedIn(server, bob);
            Phone.Tap("chatmenu");
            Phone.WaitFor<MatchQueue>();
            // ItemsSource is null until the list loads, hence the null-conditional and the
            // comparison with true.
            Phone.WaitUntil(() => ((System.Collections.IEnumerable)Phone.Find<ListView>("bottomview").ItemsSource)?.Cast<MyLikes>().Any() == true, "the conversations");
            // Only Ann is listed among the conversations: Cy is matched, but no chat with her has
            // been started.
            Assert.Equal("Ann", Phone.Run(() => ((System.Collections.IEnumerable)Phone.Find<ListView>("bottomview").ItemsSource).Cast<MyLikes>().Single().firstName));
            // Tapping the match with no started chat shows an alert naming Cy.
            Phone.Tap("Cy");
            Assert.Equal("Get your popcorn ready, Cy's in charge!", Phone.Alert());
            Phone.Tap("Likes");
            Phone.WaitFor<PendingQueue>();
            // The likes to answer come in the order Dee, then Eve; passing Dee shows Eve, and
            // liking Eve makes a match.
            Assert.StartsWith("Dee, ", Phone.Find<Label>("Username").Text);
            Phone.Tap("Pass");
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Eve, "), "the next like");
            Phone.Tap("Like");
            Phone.WaitFor<InitateConversation>();
            // Keep matching returns to the match queue. The server then holds a match with Eve and
            // none with Dee.
            Phone.Tap("Keep matching");
            Phone.WaitFor<MatchQueue>();
            Assert.NotNull(server.State.FindMatch((int)bob["id"], (int)eve["id"]));
            Assert.Null(server.State.FindMatch((int)bob["id"], (int)dee["id"]));
        }

        [Fact]
        public void PhotosOpenFullScreenAndAPlaceholderSlotSaysSo()
        {
            using var server = new TestServer();
            var ann = server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Ann, "), "Ann's card");
            // Tapping the second photo slot gives the profiledefaultImages alert instead of
            // opening a picture.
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
            var ann = server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text.StartsWith("Ann, "), "Ann's card");
            // Block leads to the Swiping3 page. Choosing Selfake returns to the Dashboard and
            // records the pair as (blocker Bob, blocked Ann).
            Phone.Tap("Block");
            Phone.WaitFor<Swiping3>();
            Phone.Tap("Selfake");
            Phone.WaitFor<Dashboard>();
            Assert.Contains(((int)bob["id"], (int)ann["id"]), server.State.Blocks);
        }
    
        /// <summary>
        /// Signs in as me, waits for the match queue to list the other user's name, then taps it to
        /// open the Chat page.
        /// </summary>
        static Chat OpenConversation(TestServer server, JToken me, string with)
        {
            Phone.SignedIn(server, me);
            Phone.OpenMatchQueue(with);
            Phone.Tap(with);
            return Phone.WaitFor<Chat>();
        }

        static void Match(TestServer server, JToken a, JToken b, bool chatStarted)
        {
            server.Like(a, b);
            server.Like(b, a);
            // Marks the chat as started from both sides, each posting its own id as myId and the
            // other's as matchId. Wait blocks until the server answers, before the phone is
            // launched.
            if (chatStarted)
                foreach (var (me, other) in new[] { (a, b), (b, a) })
                    server.Post("auth/initiateChatStatus", (string)me["token"], ("myId", (string)me["id"]), ("matchId", (string)other["id"]), ("userId", (string)me["id"])).Wait();
        }

        [Fact]
        public void FromAChatTheMatchsProfileOpensAndUnmatchEndsTheConversation()
        {
            using var server = new TestServer();
            var ann = server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Match(server, ann, bob, chatStarted: true);
            OpenConversation(server, bob, "Ann");
            // The view named first opens the match's profile, which shows Ann's name and a
            // distance of 0 mi.
            Phone.Tap("first");
            Phone.WaitFor<MatchUserProfile>();
            Assert.StartsWith("Ann, ", Phone.Find<Label>("Username").Text);
            Assert.Equal("0 mi away", Phone.Find<Label>("distance").Text);
            Phone.Tap("backarrow");
            Phone.WaitFor<Chat>();
            Phone.Tap("menu");
            // Unmatch is picked from the chat menu's action sheet; afterwards the server has no
            // match between the two.
            Phone.Sheet("Unmatch This User");
            Phone.WaitFor<MatchQueue>();
            Assert.Null(server.State.FindMatch((int)ann["id"], (int)bob["id"]));
        }

        [Fact]
        public void RatingADateAsksForTheStarsAndSendsThem()
        {
            using var server = new TestServer();
            var ann = server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Match(server, ann, bob, chatStarted: true);
            OpenConversation(server, ann, "Bob");
            Phone.Tap("menu");
            Phone.Sheet("Rate This User");
            Phone.WaitFor<Swiping1>();
            Phone.Tap("yes");
            Phone.WaitFor<Swiping2>();
            Phone.Tap("Submit Review");
            // Submitting before any star is chosen gives the authenticity_nullcheck alert, and the
            // stars can still be tapped.
            Assert.Equal(Constants.authenticity_nullcheck, Phone.Alert());
            // Each star's name ends in the value it gives, as the stored rating shows: pics4,
            // picc5 and picf3 give 4 for picture, 5 for communication and 3 for follow.
            foreach (var star in new[] { "pics4", "picc5", "picf3" })
                Phone.Tap(star);
            Phone.Tap("Submit Review");
            Phone.WaitFor<Chat>();
            var rating = server.State.Ratings.Single();
            Assert.Equal((4.0, 5.0, 3.0), (rating.picture, rating.communication, rating.follow));
            Assert.Equal(4, Constants.LoginUser.quadatorAvgUserRating);
        }
    
        [Fact]
        public void OwnProfileShowsRatingsAndPreviewAndHidesFromSuggestions()
        {
            using var server = new TestServer();
            server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Phone.Tap("Profilemenu");
            Phone.WaitFor<UserProfile>();
            Assert.StartsWith("Bob", Phone.Find<Label>("name").Text);
            Phone.Tap("My ratings");
            Phone.WaitFor<Rating>();
            Phone.Tap("backarrow");
            Phone.WaitFor<UserProfile>();
            Phone.Tap("Preview my profile");
            Phone.WaitFor<MatchUserProfile>();
            // Previewing one's own profile hides the distance tab and disables blocking.
            Assert.False(Phone.Find<View>("distancetab").IsVisible);
            Assert.False(Phone.Find<Button>("block").IsEnabled);
            Phone.Tap("backarrow");
            Phone.WaitFor<UserProfile>();
            // Hiding the profile sets hidden on the server, and sets potentialMatches on the
            // signed-in user to the string "True".
            Finger.Toggle(Phone.Find<Switch>("profilehide"));
            Phone.WaitUntil(() => server.State.Users[(int)bob["id"]].hidden, "the profile hidden on the server");
            Phone.WaitUntil(() => Constants.LoginUser.potentialMatches == "True", "the hidden flag on the signed-in user");
        }

        [Fact]
        public void EditingTheProfileSendsTheChangesAndKeepsThePhoto()
        {
            using var server = new TestServer();
            var bob = server.ActiveUser("Bob", "Male", "Female");
            // Fills all Constants.maxProfileImagesCount slots with distinct URLs: Bob's first
            // image path p, then p?1, p?2 and so on. With 3 slots that gives p, p?1, p?2.
            var photos = Enumerable.Range(0, Constants.maxProfileImagesCount).Select(i => (string)bob["profileImages"][0]["imagePath"] + (i == 0 ? "" : "?" + i)).ToArray();
            lock (server.State.Sync)
                server.State.Users[(int)bob["id"]].images = photos.Select((url, i) => (url, i == 0)).ToList();
            Phone.SignedIn(server, bob);
            Phone.Tap("Profilemenu");
            Phone.WaitFor<UserProfile>();
            Phone.Tap("menu");
            Phone.WaitFor<ProfileSetup1>();
            var carousel = Phone.Run(() => App.mainCarouselPage);
            // Each poll swipes the carousel one page forward, until AboutUser is the current page.
            Phone.WaitUntil(() => { Finger.Swipe(carousel, 1); return Phone.Screen is AboutUser; }, "the about-me page");
            // No label on the page shows the text AddButton.png.
            Assert.DoesNotContain(Phone.Run(() => Views.All(Phone.Screen).OfType<Label>().ToList()), l => l.Text == "AddButton.png");
            Phone.Type("editor", "Now into hiking.");
            Phone.WaitUntil(() => { Finger.Swipe(carousel, 1); return Phone.Screen is Searchpreferance; }, "the last page");
            // GET STARTED on the last carousel page sends the edited about-me text to the server
            // and returns to the Dashboard.
            Phone.Tap("GET STARTED");
            Phone.WaitUntil(() => server.State.Users[(int)bob["id"]].aboutMe == "Now into hiking.", "the edited profile on the server");
            Phone.WaitFor<Dashboard>();
            Assert.Equal(photos, server.State.Users[(int)bob["id"]].images.Select(i => i.url));
        }

        [Fact]
        public void AboutOpensFromTheMatchQueueMenu()
        {
            using var server = new TestServer();
            Phone.SignedIn(server, server.ActiveUser("Bob", "Male", "Female"));
            Phone.Tap("chatmenu");
            Phone.WaitFor<MatchQueue>();
            Phone.Tap("menu");
            Phone.WaitFor<About>();
        }

        [Fact]
        public void LogOutUnregistersTheDeviceAndLeavesLoginAlone()
        {
            using var server = new TestServer();
            var bob = server.ActiveUser("Bob", "Male", "Female");
            // Registers device-1 for Bob on the server before he signs in.
            server.Post("auth/addUserDevice", (string)bob["token"], ("userId", (string)bob["id"]), ("deviceId", "device-1"), ("environment", "android"), ("uuid", "")).Wait();
            Phone.SignedIn(server, bob);
            // Set after SignedIn, because starting a new app process through Phone resets
            // DeviceToken to null.
            Constants.DeviceToken = "device-1";
            Phone.Tap("Profilemenu");
            Phone.WaitFor<UserProfile>();
            Phone.Tap("Log out");
            Phone.WaitFor<Login>();
            // Log out removes the device on the server and the saved user id from preferences.
            // Login is left as the only page on the navigation stack.
            Assert.Empty(server.State.Users[(int)bob["id"]].devices);
            Assert.False(Xamarin.Essentials.Preferences.ContainsKey(Constants.UseridKey));
            Assert.Single(Phone.Run(() => App.MainNavigationPage.Navigation.NavigationStack.ToList()));
        }

        [Fact]
        public void DeletingTheAccountAsksFirstThenRemovesIt()
        {
            using var server = new TestServer();
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Phone.Tap("Profilemenu");
            Phone.WaitFor<UserProfile>();
            Phone.Tap("Delete account");
            // Declining the confirmation keeps the account. Accepting it brings a second alert for
            // success, then the Login page, and the server has no users left.
            Assert.Equal(Constants.deleteaccount, Phone.Alert(accept: false));
            Assert.Single(server.State.Users);
            Phone.Tap("Delete account");
            Assert.Equal(Constants.deleteaccount, Phone.Alert());
            Assert.Equal(Constants.delete_sucess, Phone.Alert());
            Phone.WaitFor<Login>();
            Assert.Empty(server.State.Users);
        }

        [Fact]
        public void ResumingTheAppSendsTheGpsPosition()
        {
            using var server = new TestServer();
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            // As the two checks show, the position is read from QUADATOR_GPS as latitude then
            // longitude: 12.5 and -3.25. The finally block clears the variable, because the
            // environment is shared with the tests that run after this one.
            Environment.SetEnvironmentVariable("QUADATOR_GPS", "12.5,-3.25");
            try
            {
                Phone.Run(() => Application.Current.SendResume());
                Phone.WaitUntil(() => server.State.Users[(int)bob["id"]].latitude == 12.5, "the new position on the server");
                Assert.Equal(-3.25, server.State.Users[(int)bob["id"]].longitude);
            }
            finally
            {
                Environment.SetEnvironmentVariable("QUADATOR_GPS", null);
            }
        }
    }
}
