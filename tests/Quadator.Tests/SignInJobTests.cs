/*
 * Runs whole phone flows against a TestServer. They cover signup through every profile step to the
 * Dashboard, resuming or refusing a saved session, each login outcome, signup on known emails, the
 * code screens, password reset, and a deleted account found at launch. Phone.Launch starts the app
 * on the server, optionally keeping the saved user, and Phone.Type, Tap, Alert and WaitFor drive
 * and check the screens. server.State shows what the server stored. Some tests point
 * Constants.Base_URL at a path the server does not serve to make a request fail, then point it
 * back.
 */
using System;
using System.IO;
using System.Linq;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Quadator.Tests
{
    public class SignInJobTests
    {
        [Fact]
        public void NewUserSignsUpVerifiesThePhoneAndSetsUpTheProfile()
        {
            using var server = new TestServer();
            Phone.Launch(server);
            Phone.WaitFor<Login>();
            Phone.Tap("createaccount1");
            Phone.WaitFor<Signup>();
            Phone.Type("fullname", "Ann");
            Phone.Type("email", "Ann@X.io");
            Phone.Type("Password", "secret1");
            Phone.Tap("SIGN UP");
            Phone.WaitFor<Verification>();
            Phone.Type("phoneno", "5551234567");
            // The mask formats the number as it is typed.
            Assert.Equal("(555) 123-4567", Phone.Find<Entry>("phoneno").Text);
            Phone.Tap("send");
            Phone.WaitFor<VerificationCode>();
            // LastCode is the code the server issued for this number.
            Phone.Type("vcode", server.LastCode());
            Phone.Tap("Submit");
            Phone.WaitFor<ProfileSetup1>();

            // The profile carousel, as a 30-year-old woman into men who writes first.
            var carousel = Phone.Run(() => App.mainCarouselPage);
            // These choices reappear in the final assertion as gender Female, interest Male and
            // mode initiate.
            Phone.Tap("genderfemale");
            Phone.Tap("interestedmale");
            Phone.Tap("NEXT STEP");
            Phone.WaitFor<InitiateRequest>();
            Phone.Tap("Initiate");
            Phone.Tap("NEXT STEP");
            Phone.WaitFor<ProfileSetup2>();
            // The index is found by name, so the test does not depend on the list's order.
            Finger.Pick(Phone.Find<Picker>("heightpicker"), Helperclass.Getheightlist().FindIndex(h => h.Name == "5'6''"));
            // A birth date exactly 30 years ago makes the stored Age 30.
            Finger.Pick(Phone.Find<DatePicker>("startDatePicker"), DateTime.Today.AddYears(-30));
            Phone.Tap("NEXT STEP");
            Phone.WaitFor<ProfileSetup6>();
            Phone.Tap("asian");
            Phone.Tap("NEXT STEP");
            Phone.WaitFor<ProfileSetup3>();
            // Swiping on with no choices made is refused with the tobacco alert, and the carousel
            // stays on ProfileSetup3.
            Finger.Swipe(carousel, 1);
            Assert.Equal(Constants.tobacco_nullcheck, Phone.Alert());
            Phone.WaitFor<ProfileSetup3>();
            foreach (var choice in new[] { "tobacconever", "moderately", "oneweek" })
                Phone.Tap(choice);
            Phone.Tap("NEXT STEP");
            Phone.WaitFor<ProfileSetup4>();
            Phone.Tap("No");
            Phone.Tap("undecided");
            Phone.Tap("NEXT STEP");
            Phone.WaitFor<ProfileSetup5>();
            Phone.Tap("graduate");
            Phone.Tap("libral");
            Phone.Tap("NEXT STEP");
            Phone.WaitFor<AboutUser>();
            var tiles = Phone.Find<StackLayout>("ProfileStack");
            // Writes the bytes to a temp file, sets it as the media plugin's next photo, taps the
            // last CachedImage in ProfileStack and waits for the stack to gain one child.
            void PickPhoto(byte[] bytes)
            {
                var photo = Path.GetTempFileName();
                File.WriteAllBytes(photo, bytes);
                ((MediaImplementation)CrossMedia.Current).NextPhotoPath = photo;
                int count = Phone.Run(() => tiles.Children.Count);
                Finger.Tap(Phone.Run(() => Views.All(tiles).OfType<FFImageLoading.Forms.CachedImage>().Last()));
                Phone.WaitUntil(() => tiles.Children.Count == count + 1, "the picked photo");
            }
            PickPhoto(new byte[] { 7, 7, 7 });
            Phone.Tap("NEXT STEP");
            // With a photo but no text about the user, NEXT STEP shows the aboutMe alert.
            Assert.Equal(Constants.aboutMe_nullcheck, Phone.Alert());
            PickPhoto(new byte[] { 8, 8, 8 });
            // Two picks on a one-child stack make three. Tapping the last visible Image and
            // confirming Remove_pic brings it back to two.
            Finger.Tap(Phone.Run(() => Views.All(tiles).OfType<Image>().Last(i => i.IsVisible)));
            Assert.Equal(Constants.Remove_pic, Phone.Alert());
            Phone.WaitUntil(() => tiles.Children.Count == 2, "the removed photo");
            Phone.Type("editor", "Coffee and long walks.");
            Phone.Tap("NEXT STEP");
            Phone.WaitFor<Searchpreferance>();
            // The picker arguments are item indexes, not ages or heights.
            Finger.Pick(Phone.Find<Picker>("agestratpicker"), 10);
            Finger.Pick(Phone.Find<Picker>("ageendpicker"), 20);
            Finger.Pick(Phone.Find<Picker>("heightstratpicker"), 1);
            Finger.Pick(Phone.Find<Picker>("heightendpicker"), 6);
            // With Base_URL on an unserved path the request fails and the connectivity alert
            // shows; restoring it lets the second tap succeed.
            Constants.Base_URL = server.Url + "gone/";
            Phone.Tap("GET STARTED");
            Assert.Equal(Constants.internet_connectivity_check, Phone.Alert());
            Constants.Base_URL = server.Url;
            Phone.Tap("GET STARTED");
            Phone.WaitFor<Dashboard>();

            // Single proves that only the account created by this flow exists.
            var ann = server.State.Users.Values.Single();
            Assert.Equal(("active", "Female", "Male", "initiate", "asian", 30), (ann.profileStatus, ann.gender, ann.interestedIn, ann.mode, ann.ethnicity, ann.Age));
            // Only the first photo's bytes were stored, so the removed second photo never reached
            // the server.
            Assert.Equal(new byte[] { 7, 7, 7 }, server.State.Images.Values.Single().bytes);
            // The user id is saved in Preferences, which is what a later launch with keepUser
            // resumes from.
            Assert.Equal(ann.id.ToString(), Xamarin.Essentials.Preferences.Get(Constants.UseridKey, ""));
        }
    

        [Fact]
        public void StartResumesASavedSessionOnTheDashboardAndAnInvalidOneGoesToLogin()
        {
            using var server = new TestServer();
            // She is the only user who fits him, so she must be his first suggestion.
            server.SignupActive("Ann", "ann@x.io", "5550000001", "Female", "Male", dob: "1990-1-1").Wait();
            var bob = server.SignupActive("Bob", "bob@x.io", "5550000002", "Male", "Female").Result["data"];
            // SaveSession stores his id and token, and keepUser keeps them through the launch.
            Phone.SaveSession(server, bob);
            Phone.Launch(server, keepUser: true);
            Phone.WaitFor<Dashboard>();
            // The label is first name, a comma and age, with the age computed by the same helper
            // as the app.
            Phone.WaitUntil(() => Phone.Find<Label>("Username").Text == "Ann, " + Helperclass.CalculateAge(new DateTime(1990, 1, 1)), "the first suggestion");
            Assert.Equal("Bob", Constants.LoginUser.firstName);

            // The same id with an empty token is refused, so the app goes to Login and removes the
            // saved id.
            Phone.SaveSession(server, new Newtonsoft.Json.Linq.JObject { ["id"] = bob["id"], ["token"] = "" });
            Phone.Launch(server, keepUser: true);
            Phone.WaitFor<Login>();
            Assert.False(Xamarin.Essentials.Preferences.ContainsKey(Constants.UseridKey));
        }

        [Fact]
        public void SignInGoesWhereTheAccountStandsOrSaysWhatIsWrong()
        {
            using var server = new TestServer();
            server.SignupActive("Bob", "bob@x.io", "5550000002", "Male", "Female").Wait();
            // Cy stops after signupOne and Dee after verification, giving one account per profile
            // status.
            server.Post("signupOne", null, ("fullName", "Cy"), ("email", "cy@x.io"), ("password", "secret1")).Wait();
            server.SignupVerified("Dee", "dee@x.io", "5550000004").Wait();
            Phone.Launch(server);
            void SignIn(string email, string password)
            {
                Phone.WaitFor<Login>();
                Phone.Type("email", email);
                Phone.Type("Password", password);
                Phone.Tap("Login");
            }
            // An email without a dotted domain fails the check on the phone, before any request.
            SignIn("bob@x", "secret1");
            Assert.Equal(Constants.email_validcheck, Phone.Alert());
            // The connectivity plugin is set offline, and finally turns it back on even if the
            // assertion fails.
            var connectivity = (Plugin.Connectivity.ConnectivityImplementation)Plugin.Connectivity.CrossConnectivity.Current;
            connectivity.IsConnected = false;
            try
            {
                SignIn("bob@x.io", "secret1");
                Assert.Equal(Constants.internet_connectivity_check, Phone.Alert());
            }
            finally
            {
                connectivity.IsConnected = true;
            }
            // An unknown user and a wrong password give two different alerts.
            SignIn("nobody@x.io", "secret1");
            Assert.Equal(Constants.Login_user_validcheck, Phone.Alert());
            SignIn("bob@x.io", "wrong");
            Assert.Equal(Constants.Login_password_validcheck, Phone.Alert());
            // An unverified account resumes at phone Verification.
            SignIn("cy@x.io", "secret1");
            Phone.WaitFor<Verification>();
            // Each relaunch starts again from Login before the next sign-in.
            Phone.Launch(server);
            // A verified but unfinished account resumes at ProfileSetup1.
            SignIn("dee@x.io", "secret1");
            Phone.WaitFor<ProfileSetup1>();
            Phone.Launch(server);
            SignIn("bob@x.io", "secret1");
            Phone.WaitFor<Dashboard>();
            // The login token is also saved in shared preferences under TokenKey.
            Assert.Equal(Constants.LoginUser.token, Helperclass.GetFromSharedPref(Constants.TokenKey));
        }

        [Fact]
        public void SignUpChecksTheNameAndResumesOrRefusesAKnownEmail()
        {
            using var server = new TestServer();
            server.SignupActive("Bob", "bob@x.io", "5550000002", "Male", "Female").Wait();
            server.Post("signupOne", null, ("fullName", "Cy"), ("email", "cy@x.io"), ("password", "secret1")).Wait();
            Phone.Launch(server);
            Phone.Tap("createaccount1");
            void SignUp(string name, string email)
            {
                Phone.WaitFor<Signup>();
                Phone.Type("fullname", name);
                Phone.Type("email", email);
                Phone.Type("Password", "secret1");
                Phone.Tap("SIGN UP");
            }
            // A blank name is refused with user_nullcheck.
            SignUp(" ", "new@x.io");
            Assert.Equal(Constants.user_nullcheck, Phone.Alert());
            // An active email is refused. A progressive email with another name gets
            // partially_signup, and with the same name the signup resumes at Verification.
            SignUp("Bob", "bob@x.io");
            Assert.Equal(Constants.Login_useridcheck, Phone.Alert());
            SignUp("Sy", "cy@x.io");
            Assert.Equal(Constants.partially_signup, Phone.Alert());
            SignUp("Cy", "cy@x.io");
            Phone.WaitFor<Verification>();
        }

        [Fact]
        public void WrongCodeIsRefusedAndResendGoesBackToThePhoneNumber()
        {
            using var server = new TestServer();
            server.Post("signupOne", null, ("fullName", "Cy"), ("email", "cy@x.io"), ("password", "secret1")).Wait();
            Phone.Launch(server);
            // Logging in as the progressive account goes straight to Verification.
            Phone.Type("email", "cy@x.io");
            Phone.Type("Password", "secret1");
            Phone.Tap("Login");
            Phone.WaitFor<Verification>();
            // Three digits fail the length check before anything is sent.
            Phone.Type("phoneno", "123");
            Phone.Tap("send");
            Assert.Equal(Constants.phone_lengthcheck, Phone.Alert());
            Phone.Type("phoneno", "+15559876543");
            Phone.Tap("send");
            Phone.WaitFor<VerificationCode>();
            Phone.Type("vcode", "000000");
            Phone.Tap("Submit");
            Assert.Equal(Constants.code_validcheck, Phone.Alert());
            Phone.Tap("resend");
            Phone.WaitFor<Verification>();
            // The number the server kept is the second one, still with its leading plus.
            Assert.Equal("+15559876543", server.State.Users.Values.Single().phone);
        }

        [Fact]
        public void ForgottenPasswordIsResetWithTheTextedCode()
        {
            using var server = new TestServer();
            server.SignupVerified("Dee", "dee@x.io", "5550000004").Wait();
            Phone.Launch(server);
            Phone.Tap("Forgotpassword");
            Phone.WaitFor<Forgotpassword>();
            Phone.Type("phoneno", "5550000004");
            // Sending to an unserved path shows the connectivity alert; the retry on the real URL
            // then goes on to the code screen.
            Constants.Base_URL = server.Url + "gone/";
            Phone.Tap("send");
            Assert.Equal(Constants.internet_connectivity_check, Phone.Alert());
            Constants.Base_URL = server.Url;
            Phone.Tap("send");
            Phone.WaitFor<VerificationCode>();
            Phone.Type("vcode", server.LastCode());
            Phone.Tap("Submit");
            Phone.WaitFor<PasswordReset>();
            Phone.Type("newPassword", "new1");
            // A confirmation that differs from the new password shows matchpassword_check.
            Phone.Type("Confirmpassword", "new2");
            Phone.Tap("Submit");
            Assert.Equal(Constants.matchpassword_check, Phone.Alert());
            Phone.Type("Confirmpassword", "new1");
            Phone.Type("newPassword", "secret1");
            // The old password in both fields reaches the server and is refused with the
            // not-same-as-previous alert.
            Phone.Type("Confirmpassword", "secret1");
            Phone.Tap("Submit");
            Assert.Equal(Constants.passwordreset_notmatchwithprevious, Phone.Alert());
            Phone.Type("newPassword", "new1");
            Phone.Type("Confirmpassword", "new1");
            Phone.Tap("Submit");
            Phone.WaitFor<Login>();
            // After success the server holds the new password and the app is back on Login.
            Assert.Equal("new1", server.State.Users.Values.Single().password);
        }

        [Fact]
        public void DeletedAccountIsSignedOutToLogin()
        {
            using var server = new TestServer();
            var bob = server.SignupActive("Bob", "bob@x.io", "5550000002", "Male", "Female").Result["data"];
            Phone.SaveSession(server, bob);
            // The account is deleted after the session is saved, so the launch resumes a user that
            // no longer exists.
            server.Post("auth/deleteUser", (string)bob["token"], ("userId", (string)bob["id"])).Wait();
            Phone.Launch(server, keepUser: true);
            // The app shows Isprofiledelete, then clears LoginUser and the saved id and leaves
            // Login as the only page on the navigation stack.
            Assert.Equal(Constants.Isprofiledelete, Phone.Alert());
            Phone.WaitFor<Login>();
            Assert.Null(Constants.LoginUser);
            Assert.False(Xamarin.Essentials.Preferences.ContainsKey(Constants.UseridKey));
            Assert.Single(Phone.Run(() => App.MainNavigationPage.Navigation.NavigationStack.ToList()));
        }
    }
}
