/*
 * Calls the TestServer's HTTP endpoints directly, with no phone UI, to pin down the replies the
 * app relies on. These cover each signup step and its error codes, login answers per profile
 * status, password reset, likes and matches, blocking and hiding, account deletion, and the chat
 * publish, subscribe, history and counts endpoints. Post and Get return parsed JSON, and each test
 * reads message, error or data fields from it. SignupActive and SignupVerified move a user
 * straight to a given status, and LastCode returns the last code the server issued. Each test
 * builds its own TestServer, so no state carries between tests.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Quadator.Tests
{
    public class ServerTests
    {
        [Fact]
        public async Task SignupGoesFromProgressiveThroughVerifiedToAnActiveUserWithItsPhoto()
        {
            using var server = new TestServer();
            // signupOne is posted with no token; the new account's userId comes back under data
            // and is used by every later step.
            var one = await server.Post("signupOne", null, ("fullName", "Ann"), ("email", "ann@x.io"), ("password", "secret1"));
            Assert.Equal("SignupOne request completed successfully.", (string)one["message"]);
            var id = (string)one["data"]["userId"];
            // Login before the phone is verified is refused with VERIFICATION_PENDING.
            Assert.Equal("VERIFICATION_PENDING", (string)(await server.Post("login", null, ("userId", "ann@x.io"), ("password", "secret1")))["error"]);
            // A five-digit number is rejected, while the full international number below is
            // accepted and leads the server to issue a code.
            Assert.Equal("Invalid Phone Number.", (string)(await server.Post("phoneNumber", null, ("userId", id), ("phone", "12345")))["error"]);
            await server.Post("phoneNumber", null, ("userId", id), ("phone", "+15551234567"));
            // A wrong code fails before the real one is read, so the later success shows that only
            // the issued code works.
            Assert.Equal("Authentication Failed!", (string)(await server.Post("signupTwo", null, ("userId", id), ("authCode", "000000")))["error"]);
            var code = server.LastCode();
            Assert.Equal("Authentication code verified successfully.", (string)(await server.Post("signupTwo", null, ("userId", id), ("authCode", code)))["message"]);
            // The same code fails a second time, so each code verifies once.
            Assert.Equal("Authentication Failed!", (string)(await server.Post("signupTwo", null, ("userId", id), ("authCode", code)))["error"]);
            // A leading space and a capital letter in the email still find the account, and the
            // reply carries the userId needed to resume at step three.
            var pending = await server.Post("login", null, ("userId", " Ann@x.io"), ("password", "secret1"));
            Assert.Equal("SIGNUP_THREE_STEP_PENDING", (string)pending["error"]);
            Assert.Equal(id, (string)pending["data"]["userId"]);

            // SignupActive finishes this same account; a null error means success, and a second
            // call reports ALREADY_ACTIVE.
            Assert.Null((string)(await server.SignupActive("Ann", "ann@x.io", "+15551234567", "Female", "Male", "initiate"))["error"]);
            Assert.Equal("ALREADY_ACTIVE", (string)(await server.SignupActive("Ann", "ann@x.io", "+15551234567", "Female", "Male", "initiate"))["error"]);
            var login = await server.Post("login", null, ("userId", "ann@x.io"), ("password", "secret1"));
            Assert.Equal("Request completed successfully.", (string)login["message"]);
            // Only the length is checked because the token is generated.
            Assert.True(((string)login["data"]["token"]).Length > 15);
            // signupOne on an active email reports it as registered and returns profileStatus
            // active, even with a different password.
            var again = await server.Post("signupOne", null, ("fullName", "Ann"), ("email", "ann@x.io"), ("password", "other"));
            Assert.Equal("Email is already registered.", (string)again["message"]);
            Assert.Equal("active", (string)again["data"]["profileStatus"]);
        }

        [Fact]
        public async Task ActiveUserHasTokenAgeAndServedPhotoWhileUnfinishedSignupsAnswerWhereTheyStopped()
        {
            using var server = new TestServer();
            // The photo bytes are downloaded back by the imagePath of the first profileImages
            // entry and must match byte for byte.
            var user = await server.SignupActive("Bob", "bob@x.io", "5551112222", "Male", "Female", dob: "2000-1-1", photo: new byte[] { 4, 5, 6 });
            Assert.Null((string)user["error"]);
            Assert.Equal(new byte[] { 4, 5, 6 }, await server.Download((string)user["data"]["profileImages"][0]["imagePath"]));
            Assert.Equal("true", (string)user["data"]["profileImages"][0]["isProfileImage"]);
            // Age is derived from the birth date, so only a lower bound is checked; it grows as
            // the run date moves on.
            Assert.True((int)user["data"]["age"] >= 26);

            // An unknown email and a wrong password give two different errors, which the app shows
            // as two different alerts.
            Assert.Equal("Invalid UserId", (string)(await server.Post("login", null, ("userId", "nobody@x.io"), ("password", "x")))["error"]);
            Assert.Equal("Authentication Failed.", (string)(await server.Post("login", null, ("userId", "bob@x.io"), ("password", "wrong")))["error"]);
            await server.Post("signupOne", null, ("fullName", "Cy"), ("email", "cy@x.io"), ("password", "pw1"));
            // The same email with a different password is flagged inside data, not as an error.
            var otherPassword = await server.Post("signupOne", null, ("fullName", "Cy"), ("email", "cy@x.io"), ("password", "pw2"));
            Assert.Equal("EXISTING_USER_PSEUDO_ATTEMPT", (string)otherPassword["data"]["message"]);
            // A different name on the same email is refused, while a name that differs only in
            // case counts as the same person and returns the still-progressive account.
            var otherName = await server.Post("signupOne", null, ("fullName", "Sy"), ("email", "cy@x.io"), ("password", "pw1"));
            Assert.Equal("Email is already registered with another Name.", (string)otherName["message"]);
            var same = await server.Post("signupOne", null, ("fullName", "cy"), ("email", "cy@x.io"), ("password", "pw1"));
            Assert.Equal("progressive", (string)same["data"]["profileStatus"]);
        }

        [Fact]
        public async Task PasswordResetNeedsAVerifiedSingleUseCodeAndANewPassword()
        {
            using var server = new TestServer();
            // SignupVerified returns the new id. The account is verified but unfinished, which is
            // why the last login still reports step three pending. Its password is the one the
            // same-as-previous check below rejects.
            var id = (await server.SignupVerified("Dee", "dee@x.io", "5553334444")).ToString();
            Assert.Equal("PHONE_NOT_FOUND", (string)(await server.Post("checkNumberGetCode", null, ("phone", "5550000000")))["error"]);
            // resetPassword before any code has been verified is an INVALID_ATTEMPT.
            Assert.Equal("INVALID_ATTEMPT", (string)(await server.Post("resetPassword", null, ("userId", id), ("password", "new1")))["error"]);
            // The number is sent with country code, spaces, parentheses and a dash, yet it finds
            // the account registered as ten bare digits.
            var sent = await server.Post("checkNumberGetCode", null, ("phone", "+1 (555) 333-4444"));
            Assert.Equal(id, (string)sent["data"]["result"]["userId"]);
            var code = server.LastCode();
            // A wrong code gives CODE_DOES_NOT_EXIST, and the right code used twice gives
            // CODE_CONSUMED.
            Assert.Equal("CODE_DOES_NOT_EXIST", (string)(await server.Post("verifyForgotPassCode", null, ("userId", id), ("authCode", "1")))["error"]);
            Assert.Equal("Authentication code verified successfully.", (string)(await server.Post("verifyForgotPassCode", null, ("userId", id), ("authCode", code)))["message"]);
            Assert.Equal("CODE_CONSUMED", (string)(await server.Post("verifyForgotPassCode", null, ("userId", id), ("authCode", code)))["error"]);
            // Refusing the old password does not use up the verified reset, since the next call
            // with a new password still succeeds.
            Assert.Equal("PASSWORD_CANNOT_BE_SAME_AS_PREVIOUS_PASSWORD", (string)(await server.Post("resetPassword", null, ("userId", id), ("password", "secret1")))["error"]);
            Assert.Equal("Password reset successful.", (string)(await server.Post("resetPassword", null, ("userId", id), ("password", "new1")))["message"]);
            // After one successful reset a second is refused, so each verified code allows one
            // reset.
            Assert.Equal("INVALID_ATTEMPT", (string)(await server.Post("resetPassword", null, ("userId", id), ("password", "new2")))["error"]);
            Assert.Equal("SIGNUP_THREE_STEP_PENDING", (string)(await server.Post("login", null, ("userId", "dee@x.io"), ("password", "new1")))["error"]);
        }

        [Fact]
        public async Task MutualLikesMakeAMatchWithTheWomansModeAndLikesStopAtTheDailyLimit()
        {
            // The argument lowers the daily like limit to 2 for this server only.
            using var server = new TestServer("--DailyLikeLimit=2");
            // Only the woman gets an explicit mode, receive; the men's SignupActive calls pass
            // none.
            var ann = (JObject)(await server.SignupActive("Ann", "ann@x.io", "5550000001", "Female", "Male", "receive"))["data"];
            var bob = (JObject)(await server.SignupActive("Bob", "bob@x.io", "5550000002", "Male", "Female"))["data"];
            var cal = (JObject)(await server.SignupActive("Cal", "cal@x.io", "5550000003", "Male", "Female"))["data"];
            var dan = (JObject)(await server.SignupActive("Dan", "dan@x.io", "5550000004", "Male", "Female"))["data"];
            string annToken = (string)ann["token"], bobToken = (string)bob["token"];
            // All three men are suggested to her; sorting by name removes any dependence on the
            // server's order.
            Assert.Equal(new[] { "Bob", "Cal", "Dan" }, (await server.Post("auth/getMyMatches", annToken))["data"]["matches"].Select(m => (string)m["firstName"]).OrderBy(n => n));

            var like = await server.Post("auth/setMyLike", bobToken, ("aId", (string)bob["id"]), ("action", "true"), ("bId", (string)ann["id"]), ("userId", (string)bob["id"]));
            Assert.Equal("LIKED", (string)like["data"]["result"]);
            var pending = (await server.Get($"auth/getAllMyLikes?myId={ann["id"]}&userId={ann["id"]}", annToken))["data"];
            // The man's like appears as her single pending match, with direction Uliked.
            Assert.Equal("Uliked", (string)pending["myPendingMatch"].Single()["likedDirection"]);
            // Her like back completes the pair, so the result is MATCH_CREATED.
            var match = await server.Post("auth/setMyLike", annToken, ("aId", (string)ann["id"]), ("action", "true"), ("bId", (string)bob["id"]), ("userId", (string)ann["id"]));
            Assert.Equal("Request completed successfully.", (string)match["message"]);
            Assert.Equal("MATCH_CREATED", (string)match["data"]["result"]);
            // The match takes her mode, receive, even though the man liked first.
            Assert.Equal("receive", (string)match["data"]["mode"]);
            var completed = (await server.Get($"auth/getAllMyLikes?myId={bob["id"]}&userId={bob["id"]}", bobToken))["data"]["myCompletedMatch"].Single();
            Assert.Equal("false", (string)completed["isChatInitiated"]);
            // The channel is chat_ plus both ids zero-padded to six digits, hers first; ids 1 and
            // 2 would give chat_000001_000002.
            Assert.Equal($"chat_{(int)ann["id"]:D6}_{(int)bob["id"]:D6}", (string)completed["channel"]);

            await server.Post("auth/setMyLike", annToken, ("aId", (string)ann["id"]), ("action", "true"), ("bId", (string)cal["id"]), ("userId", (string)ann["id"]));
            // Her like on the first man counted as one and this like as two, so the third like, on
            // the last man, hits DAILY_LIMIT_REACHED.
            var limited = await server.Post("auth/setMyLike", annToken, ("aId", (string)ann["id"]), ("action", "true"), ("bId", (string)dan["id"]), ("userId", (string)ann["id"]));
            Assert.Equal("DAILY_LIMIT_REACHED", (string)limited["data"]["result"]);
            // Both men she liked drop out of her suggestions, leaving only the one whose like was
            // refused.
            Assert.Equal("Dan", (string)(await server.Post("auth/getMyMatches", annToken))["data"]["matches"].Single()["firstName"]);
            // An Undecided action from the man on a matched pair undoes the match, and her
            // completed list becomes empty.
            var unmatch = await server.Post("auth/setMyLike", bobToken, ("aId", (string)bob["id"]), ("action", "Undecided"), ("bId", (string)ann["id"]), ("userId", (string)bob["id"]));
            Assert.Equal("UNMATCH_SUCCESSFUL", (string)unmatch["data"]["result"]);
            Assert.Empty((await server.Get($"auth/getAllMyLikes?myId={ann["id"]}&userId={ann["id"]}", annToken))["data"]["myCompletedMatch"]);
        }

        [Fact]
        public async Task BlockedAndHiddenUsersAreLeftOutOfSuggestions()
        {
            using var server = new TestServer();
            // She is interested in everyone. Eve wants men only, so Eve is never among her
            // suggestions, while Bob and Cal both fit.
            var ann = (JObject)(await server.SignupActive("Ann", "ann@x.io", "5550000001", "Female", "Everyone"))["data"];
            var bob = (JObject)(await server.SignupActive("Bob", "bob@x.io", "5550000002", "Male", "Female"))["data"];
            var cal = (JObject)(await server.SignupActive("Cal", "cal@x.io", "5550000003", "Female", "Female"))["data"];
            var eve = (JObject)(await server.SignupActive("Eve", "eve@x.io", "5550000005", "Female", "Male"))["data"];
            string annToken = (string)ann["token"];
            Assert.Equal(new[] { "Bob", "Cal" }, (await server.Post("auth/getMyMatches", annToken))["data"]["matches"].Select(m => (string)m["firstName"]).OrderBy(n => n));
            // Bob blocks her, which also removes him from her own suggestions.
            await server.Post("auth/blockAUser", (string)bob["token"], ("blockedById", (string)bob["id"]), ("blockId", (string)ann["id"]), ("blockingReason", "Other"), ("otherReason", "other"), ("userId", (string)bob["id"]));
            // potentialMatchesStatus True hides Cal from others' suggestions, and False below
            // brings her back.
            await server.Post("auth/potentialMatchesStatus", (string)cal["token"], ("userId", (string)cal["id"]), ("potentialMatchStatus", "True"));
            // resumeSession returns suggestions too, and it must apply both the block and the
            // hide.
            Assert.Empty((await server.Post("auth/resumeSession", annToken, ("userId", (string)ann["id"])))["data"]["matches"]);
            await server.Post("auth/potentialMatchesStatus", (string)cal["token"], ("userId", (string)cal["id"]), ("potentialMatchStatus", "False"));
            Assert.Equal("Cal", (string)(await server.Post("auth/getMyMatches", annToken))["data"]["matches"].Single()["firstName"]);
        }

        [Fact]
        public async Task UnknownTokenAndDeletedUserGetTokenPassedIdNotFound()
        {
            using var server = new TestServer();
            var bob = (JObject)(await server.SignupActive("Bob", "bob@x.io", "5550000002", "Male", "Female"))["data"];
            // A long unknown token and a short one both get TOKEN_PASSED_ID_NOT_FOUND.
            Assert.Equal("TOKEN_PASSED_ID_NOT_FOUND", (string)(await server.Post("auth/getMyMatches", "x-token-that-is-long-enough"))["error"]);
            Assert.Equal("TOKEN_PASSED_ID_NOT_FOUND", (string)(await server.Post("auth/getMyMatches", "short"))["error"]);
            // After deleteUser succeeds, the old token and the old login both behave as for a user
            // that does not exist.
            Assert.Null((string)(await server.Post("auth/deleteUser", (string)bob["token"], ("userId", (string)bob["id"])))["error"]);
            Assert.Equal("TOKEN_PASSED_ID_NOT_FOUND", (string)(await server.Post("auth/resumeSession", (string)bob["token"], ("userId", (string)bob["id"])))["error"]);
            Assert.Equal("Invalid UserId", (string)(await server.Post("login", null, ("userId", "bob@x.io"), ("password", "secret1")))["error"]);
        }

        [Fact]
        public async Task PublishedMessageReachesSubscribersAndComesBackInHistoryAndCounts()
        {
            using var server = new TestServer();
            // Subscribing from timetoken 0 returns at once with the current timetoken, so the next
            // subscribe waits only for newer messages.
            var start = (long)(await server.Get("chat/subscribe?channels=c1&timetoken=0"))["timetoken"];
            // This long-poll is not awaited; it stays open on two channels while the publishes
            // below run.
            var waiting = server.Get($"chat/subscribe?channels=c1,c2&timetoken={start}");
            var http = new HttpClient();
            // Publishing goes through a plain HttpClient with the message as JSON text, and the
            // reply's timetoken identifies that message.
            var first = JObject.Parse(await (await http.PostAsync(server.Url + "chat/publish?channel=c1", new StringContent("{\"Native_Message\":{\"Message\":\"hi\"}}"))).Content.ReadAsStringAsync());
            var second = JObject.Parse(await (await http.PostAsync(server.Url + "chat/publish?channel=c1", new StringContent("{\"Native_Message\":{\"Message\":\"yo\"}}"))).Content.ReadAsStringAsync());
            long t1 = (long)first["timetoken"], t2 = (long)second["timetoken"];
            // Timetokens rise with each publish and have 17 digits.
            Assert.True(t2 > t1 && t1.ToString().Length == 17);
            // The waiting subscribe returns with the first message at index 0, carrying the
            // timetoken its publish reported.
            var got = (await waiting)["messages"];
            Assert.Equal("hi", (string)got[0]["message"]["Native_Message"]["Message"]);
            Assert.Equal(t1, (long)got[0]["timetoken"]);

            // start=-1 with reverse=true lists the whole channel, oldest first.
            var history = (await server.Get("chat/history?channel=c1&start=-1&count=100&reverse=true"))["messages"];
            Assert.Equal(new[] { t1, t2 }, history.Select(m => (long)m["timetoken"]));
            // The start timetoken is exclusive: starting from t1 leaves only t2.
            Assert.Equal(t2, (long)(await server.Get($"chat/history?channel=c1&start={t1}&count=100&reverse=true"))["messages"].Single()["timetoken"]);
            // count=1 without reverse returns just the newest message.
            Assert.Equal(t2, (long)(await server.Get("chat/history?channel=c1&count=1"))["messages"].Single()["timetoken"]);
            // Each channel is paired with the timetoken at the same position: c1 after t1 holds
            // one message, and c2 after 1 holds none because nothing was published there.
            var counts = (await server.Get($"chat/counts?channels=c1,c2&timetokens={t1},1"))["channels"];
            Assert.Equal(1, (int)counts["c1"]);
            Assert.Equal(0, (int)counts["c2"]);
        }
    }
}
