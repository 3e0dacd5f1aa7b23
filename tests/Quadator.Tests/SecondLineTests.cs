/*
 * Drives app pages that the test pushes onto the main navigation stack itself, against a fresh
 * TestServer per test. Each test signs a user in with Phone.SignedIn, opens the page and taps
 * through it. It then checks the page's alerts and what ended up in the server's state or in
 * app-wide statics such as Constants and Helperclass. Open and Row are the two shared helpers:
 * Open pushes a page through Phone.Run, and Row picks one text cell out of a named list view.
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
    /// <summary>The pages nothing in the app opens; a test plays their caller.</summary>
    public class SecondLineTests
    {

        /// <summary>
        /// The push goes through Phone.Run like every other view access here and is not awaited,
        /// which is why tests follow Open with Phone.WaitFor or a polling wait.
        /// </summary>
        static void Open(Page page) => Phone.Run(() => App.MainNavigationPage.PushAsync(page));

        /// <summary>
        /// Single throws unless exactly one TextCell under the named ListView has this text, so a
        /// missing or duplicated row fails the test here instead of tapping the wrong choice.
        /// </summary>
        static TextCell Row(string list, string text) =>
            Phone.Run(() => Views.All(Phone.Find<ListView>(list)).OfType<TextCell>().Single(c => c.Text == text));

        [Fact]
        public void EditPreferencesNeedsEveryChoiceAndSavesThem()
        {
            using var server = new TestServer();
            // The second and third arguments are gender and interest, so this user is a man
            // interested in women and the preference label starts as Women.
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Open(new EditPreferences());
            Phone.WaitFor<EditPreferences>();
            Assert.Equal("Women", Phone.Find<Label>("SelectedGenderPreference").Text);
            // Update with nothing chosen must raise the OpenFor alert, so the page refuses to save
            // a partial set of choices.
            Phone.Tap("Update");
            Assert.Equal(Constants.OpenFor, Phone.Alert());
            // Two lists each get one text choice and one toggle row; all four are set before the
            // second Update, which then saves.
            Finger.Tap(Row("onselectedOpen", "Men"));
            Finger.Tap(Row("OpenToggleView", "male-green"));
            Finger.Tap(Row("onselectedshowMe", "Interested in me"));
            Finger.Tap(Row("Showme_ToggleView", "female-yellow"));
            Phone.Tap("Update");
            Phone.WaitUntil(() => Phone.Find<View>("UpdateAlert").IsVisible, "the saved notice");
            // The id is cast to int to index the server's user table directly, so the check reads
            // what the server stored, not what the page shows.
            var saved = server.State.Users[(int)bob["id"]];
            Assert.Equal(("female", "receive", "Female"), (saved.openToMode, saved.myDateMeMode, saved.interestedIn));
            // The signed-in user's cached details carry the new mode too, so code reading
            // Helperclass.getUserdetail sees it without another request.
            Assert.Equal("receive", Helperclass.getUserdetail().myDateMeMode);
        }

        [Fact]
        public void BlockedListShowsWhomIBlockedOrSaysThereIsNobody()
        {
            using var server = new TestServer();
            var ann = server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            Phone.SignedIn(server, bob);
            Open(new BlockedList());
            // With no blocks yet the page answers with the NOTFOUND alert.
            Assert.Equal(Constants.NOTFOUND, Phone.Alert());
            // The block is made through the server API as the signed-in user, and Wait holds the
            // test until the post completes so the next page load includes it.
            server.Post("auth/blockAUser", (string)bob["token"], ("blockedById", (string)bob["id"]), ("blockId", (string)ann["id"]), ("blockingReason", "Other"), ("otherReason", "other"), ("userId", (string)bob["id"])).Wait();
            // A new BlockedList instance is pushed so the list is loaded again after the block.
            Open(new BlockedList());
            Phone.WaitUntil(() => Views.All(Phone.Screen).OfType<TextCell>().Any(c => c.Text == "Ann"), "Ann in the list");
            // A server that answers with an empty body only ends the wait.
            Constants.Base_URL = server.Url + "gone/";
            // The page is kept in a variable so its own activity indicator can be found by name on
            // that instance.
            var page = new BlockedList();
            Open(page);
            Phone.WaitUntil(() => !page.FindByName<View>("BlockedUserListactiveIndicator").IsVisible, "the indicator hidden");
        }

        [Fact]
        public void PhotoUploaderNeedsTheFirstPhotoThenGoesOn()
        {
            using var server = new TestServer();
            Phone.SignedIn(server, server.ActiveUser("Bob", "Male", "Female"));
            Open(new ImagePicker());
            Phone.WaitFor<ImagePicker>();
            Phone.Tap("continue");
            // Continue with no photo picked shows the profileimage_emptycheck alert.
            Assert.Equal(Constants.profileimage_emptycheck, Phone.Alert());
            // NextPhotoPath is set before each pick, so the picker returns this temp file.
            Xamarin.Essentials.MediaPicker.NextPhotoPath = Path.GetTempFileName();
            Phone.Tap("UnSelectedImages_1");
            // The counter label reads photos picked over 6, so 1/6 means the first slot filled.
            Phone.WaitUntil(() => Phone.Find<Label>("profilePic_imageupload1").Text == "1/6", "the first photo");
            // The first photo's options open, an empty slot's pick is cancelled, then the first photo is deleted.
            Phone.Tap("profleImg_1");
            Phone.Tap("UnSelectedImages_2");
            Phone.Tap("delete1");
            // Both conditions must hold: the counter back at 0/6 and the first slot's placeholder
            // visible again.
            Phone.WaitUntil(() => Phone.Find<Label>("profilePic_imageupload1").Text == "0/6" && Phone.Find<Label>("UnSelectedImages_1").IsVisible, "the first slot emptied");
            Xamarin.Essentials.MediaPicker.NextPhotoPath = Path.GetTempFileName();
            Phone.Tap("UnSelectedImages_1");
            Phone.WaitUntil(() => Phone.Find<Label>("profilePic_imageupload1").Text == "1/6", "the first photo again");
            // The pencil opens another screen, and going back must land on ImagePicker with the
            // photo still counted, so continue then moves on to BasicInfo.
            Phone.Tap("pencil");
            Finger.Back();
            Assert.IsType<ImagePicker>(Phone.Screen);
            Phone.Tap("continue");
            Phone.WaitFor<BasicInfo>();
        }

        [Fact]
        public void MessagingPreferenceGoesOnToTheHeightAndBirthdayStep()
        {
            using var server = new TestServer();
            Phone.SignedIn(server, server.ActiveUser("Ann", "Female", "Male"));
            Open(new MessagingPreference());
            Phone.WaitFor<MessagingPreference>();
            // The page needs no input; NEXT STEP alone moves on to ProfileSetup2.
            Phone.Tap("NEXT STEP");
            Phone.WaitFor<ProfileSetup2>();
        }

        [Fact]
        public void AcceptingAPendingMatchMakesItAndKeepsThePassesLeft()
        {
            using var server = new TestServer();
            var ann = server.ActiveUser("Ann", "Female", "Male");
            var bob = server.ActiveUser("Bob", "Male", "Female");
            // The woman's like on the man gives him a pending like to answer.
            server.Like(ann, bob);
            // The triple is read back at the end in the same order: matches, messages, bonus
            // dates.
            server.State.PassCounts[(int)bob["id"]] = (2, 3, 1);
            Phone.SignedIn(server, bob);
            Phone.OpenMatchQueue("Likes");
            Phone.Tap("Likes");
            Phone.WaitFor<PendingQueue>();
            Phone.Tap("imggreentoggle");
            Assert.Equal("Stop the clock to respond for the date", Phone.Find<Label>("Icon_Text1").Text);
            // Passes remain, so the title must not ask to unlock more dates.
            Assert.NotEqual("Unlock more dates", Phone.Find<Label>("Titleicon").Text);
            Phone.Tap("Match");
            Assert.Equal("Are you sure you want to match with Ann?", Phone.Find<Label>("Title2").Text);
            Phone.Tap("Yes");
            Phone.WaitFor<MatchQueue>();
            // The match is looked up in server state by both ids, proving the accept reached the
            // server.
            Assert.NotNull(server.State.FindMatch((int)ann["id"], (int)bob["id"]));
            // The app's pass counters equal the values set on the server before signing in, so
            // accepting the match did not lower them.
            Assert.Equal((2, 3, 1), (Constants.passMatches, Constants.passMessages, Constants.passBonusDates));
        }
    }
}
