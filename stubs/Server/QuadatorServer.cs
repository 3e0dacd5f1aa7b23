// Replacement of the app's backend: the REST endpoints the app calls (ApiService.cs) and the chat
// service the PubNub client stand-in talks to (under /chat/). Replies are the app's JSON envelope
// {error, message, ntk, data}, built from the stored state and the request.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http.Features;

namespace Quadator.Server
{
    /// <summary>
    /// Serves the app's account, matching and chat endpoints from an in-memory ServerState:
    /// handlers read the form first, then touch the state only under state.Sync. Sign-up runs
    /// signupOne (new user), phoneNumber (issues a code), signupTwo (consumes it, marks the phone
    /// verified), then signupThree (needs that phone, sets active, issues a token); a reset runs
    /// checkNumberGetCode, verifyForgotPassCode, resetPassword. AuthPost resolves the bearer token
    /// to a stored user or fails with TOKEN_PASSED_ID_NOT_FOUND. Chat subscribe holds the request
    /// until a newer message on its channels exists, waking on the state's next-publish task or the
    /// poll deadline.
    /// </summary>
    public static class QuadatorServer
    {
        const string Success = "Request completed successfully.";
        const string NotFound = "TOKEN_PASSED_ID_NOT_FOUND";
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { PropertyNamingPolicy = null };

        /// <summary>Settings (command line or environment): urls (default http://127.0.0.1:5080),
        /// DailyLikeLimit (20), CodeLifetimeMinutes (10), MaxImageBytes (5 MB), PollSeconds (20).</summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.Configure<FormOptions>(o => o.MultipartBodyLengthLimit = long.MaxValue);
            var config = builder.Configuration;
            var state = new ServerState(
                config.GetValue("DailyLikeLimit", 20),
                TimeSpan.FromMinutes(config.GetValue("CodeLifetimeMinutes", 10.0)),
                config.GetValue("MaxImageBytes", 5L * 1024 * 1024));
            var pollTime = TimeSpan.FromSeconds(config.GetValue("PollSeconds", 20.0));
            builder.Services.AddSingleton(state);
            var app = builder.Build();
            MapAccount(app, state);
            MapMatching(app, state);
            MapChat(app, state, pollTime);
            app.MapGet("/images/{name}", (string name) =>
            {
                lock (state.Sync)
                    return state.Images.TryGetValue(name, out var image) ? Results.Bytes(image.bytes, image.type) : Results.NotFound();
            });
            return app;
        }

        static IResult Reply(string error, object data, string message = Success) =>
            Results.Json(new { error, message = error == null ? message : message ?? error, ntk = (string)null, data }, json);

        static IResult Ok(object data, string message = Success) => Reply(null, data, message);

        static IResult Fail(string error, object data = null, string message = null) => Reply(error, data, message ?? error);

        /// <summary>Runs a form post under the state lock.</summary>
        static void Post(WebApplication app, string path, ServerState state, Func<IFormCollection, IResult> handle) =>
            app.MapPost(path, async (HttpRequest request) =>
            {
                var form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
                lock (state.Sync)
                    return handle(form);
            });

        /// <summary>A call with a bearer token: the token must name a user that still exists.</summary>
        static void AuthPost(WebApplication app, string path, ServerState state, Func<UserRecord, IFormCollection, HttpRequest, IResult> handle) =>
            app.MapMethods(path, new[] { "GET", "POST" }, async (HttpRequest request) =>
            {
                var form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
                lock (state.Sync)
                {
                    var me = Caller(state, request);
                    return me == null ? Fail(NotFound) : handle(me, form, request);
                }
            });

        static UserRecord Caller(ServerState state, HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : "";
            return token.Length > 15 && state.Tokens.TryGetValue(token, out var id) && state.Users.TryGetValue(id, out var user) ? user : null;
        }

        static string BaseUrl(HttpRequest request) => $"{request.Scheme}://{request.Host}/";

        // ---- sign-up, sign-in, phone, password, profile ----

        static void MapAccount(WebApplication app, ServerState state)
        {
            Post(app, "/login", state, f =>
            {
                var email = (f["userId"].ToString() ?? "").Trim().ToLowerInvariant();
                var user = state.Users.Values.FirstOrDefault(u => u.email == email);
                if (user == null)
                    return Fail("Invalid UserId");
                if (user.password != f["password"].ToString().Trim())
                    return Fail("Authentication Failed.");
                if (user.profileStatus == "progressive")
                    return Fail("VERIFICATION_PENDING", new { userId = user.id });
                if (user.profileStatus == "verified")
                    return Fail("SIGNUP_THREE_STEP_PENDING", new { userId = user.id });
                return Ok(UserJson(state, user, state.IssueToken(user), false));
            });

            Post(app, "/signupOne", state, f =>
            {
                string name = f["fullName"].ToString().Trim(), email = f["email"].ToString().Trim().ToLowerInvariant(), password = f["password"].ToString().Trim();
                var user = state.Users.Values.FirstOrDefault(u => u.email == email);
                if (user == null)
                {
                    user = state.AddUser(name, email, password);
                    return Ok(new { userId = user.id, message = "", profileStatus = user.profileStatus }, "SignupOne request completed successfully.");
                }
                if (user.profileStatus != "active" && user.password != password)
                    return Fail("EMAIL_ALREADY_REGISTERED", new { userId = user.id, message = "EXISTING_USER_PSEUDO_ATTEMPT", user.profileStatus }, "Email is already registered with another password.");
                if (user.profileStatus != "active" && !string.Equals(user.firstName.Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return Fail("EMAIL_ALREADY_REGISTERED", new { userId = user.id, message = "EXISTING_USER_NAME_MISMATCH", user.profileStatus }, "Email is already registered with another Name.");
                return Fail("EMAIL_ALREADY_REGISTERED", new { userId = user.id, message = "", user.profileStatus }, "Email is already registered.");
            });

            Post(app, "/phoneNumber", state, f =>
            {
                if (!state.Users.TryGetValue(ServerState.ParseInt(f["userId"]), out var user))
                    return Fail(NotFound);
                var phone = ServerState.NormalisePhone(f["phone"]);
                if (phone.TrimStart('+').Length < 10 || phone.TrimStart('+').Length > 15)
                    return Fail("Invalid Phone Number.");
                if (user.phoneVerified)
                    return Fail(ServerState.SamePhone(user.phone, phone) ? "USER_ALREADY_VERIFIED_WITH_SAME_NUMBER" : "USER_ALREADY_VERIFIED_WITH_ANOTHER_NUMBER");
                if (state.Users.Values.Any(u => u.id != user.id && u.phoneVerified && ServerState.SamePhone(u.phone, phone)))
                    return Fail("PHONE_ALREADY_REGISTERED_VERIFIED");
                user.phone = phone;
                state.IssueCode(state.SignupCodes, user, phone, "verification");
                return Ok(new { result = new { code = "200", description = "Verification code sent." } });
            });

            Post(app, "/signupTwo", state, f =>
            {
                if (!state.Users.TryGetValue(ServerState.ParseInt(f["userId"]), out var user))
                    return Fail(NotFound);
                if (!state.SignupCodes.TryGetValue(user.id, out var code) || code.consumed || state.Expired(code) || code.code != f["authCode"].ToString().Trim())
                    return Fail("Authentication Failed!");
                code.consumed = true;
                user.phone = code.phone;
                user.phoneVerified = true;
                if (user.profileStatus == "progressive")
                    user.profileStatus = "verified";
                return Ok(new { verification = "verified" }, "Authentication code verified successfully.");
            });

            Post(app, "/checkNumberGetCode", state, f =>
            {
                var phone = ServerState.NormalisePhone(f["phone"]);
                if (phone.TrimStart('+').Length < 10)
                    return Fail("Invalid Phone Number.");
                var users = state.Users.Values.Where(u => u.phoneVerified && ServerState.SamePhone(u.phone, phone)).ToList();
                if (users.Count == 0)
                    return Fail("PHONE_NOT_FOUND");
                if (users.Count > 1)
                    return Fail("PHONE_REGISTERED_WITH_MULTIPLE_USERS");
                state.IssueCode(state.ResetCodes, users[0], users[0].phone, "password reset");
                return Ok(new { result = new { code = "200", userId = users[0].id, description = "Reset code sent." } });
            });

            Post(app, "/verifyForgotPassCode", state, f =>
            {
                if (!state.Users.TryGetValue(ServerState.ParseInt(f["userId"]), out var user))
                    return Fail(NotFound);
                if (!state.ResetCodes.TryGetValue(user.id, out var code) || code.code != f["authCode"].ToString().Trim())
                    return Fail("CODE_DOES_NOT_EXIST");
                if (code.consumed || code.verified)
                    return Fail("CODE_CONSUMED");
                if (state.Expired(code))
                    return Fail("CODE_EXPIRED");
                code.verified = true;
                return Ok(new { verification = "verified" }, "Authentication code verified successfully.");
            });

            Post(app, "/resetPassword", state, f =>
            {
                if (!state.Users.TryGetValue(ServerState.ParseInt(f["userId"]), out var user))
                    return Fail(NotFound);
                if (!state.ResetCodes.TryGetValue(user.id, out var code) || !code.verified || code.consumed)
                    return Fail("INVALID_ATTEMPT");
                if (state.Expired(code))
                    return Fail("TIMEOUT_TRY_AGAIN");
                var password = f["password"].ToString().Trim();
                if (password == user.password)
                    return Fail("PASSWORD_CANNOT_BE_SAME_AS_PREVIOUS_PASSWORD");
                user.password = password;
                code.consumed = true;
                return Ok(new { result = "PASSWORD_RESET" }, "Password reset successful.");
            });

            app.MapPost("/signupThree", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                lock (state.Sync)
                {
                    if (!state.Users.TryGetValue(ServerState.ParseInt(form["userId"]), out var user))
                        return Fail("Invalid request format OR UserId does not exist!");
                    if (user.profileStatus == "active")
                        return Fail("ALREADY_ACTIVE");
                    if (!user.phoneVerified)
                        return Fail("VERIFICATION_PENDING");
                    if (form.Files.Any(file => file.Length > state.MaxImageBytes))
                        return Fail("LIMIT_FILE_SIZE");
                    SaveProfile(state, user, form, request, new List<string>());
                    user.profileStatus = "active";
                    return Ok(UserJson(state, user, state.IssueToken(user), false));
                }
            });

            AuthPost(app, "/auth/editProfile", state, (me, f, request) =>
            {
                if (f.Files.Any(file => file.Length > state.MaxImageBytes))
                    return Fail("LIMIT_FILE_SIZE");
                var existing = JsonNode.Parse(string.IsNullOrEmpty(f["existingImages"]) ? "[]" : f["existingImages"].ToString()).AsArray()
                    .Select(i => (string)i["path"]).ToList();
                me.firstName = string.IsNullOrWhiteSpace(f["fullName"]) ? me.firstName : f["fullName"].ToString().Trim();
                SaveProfile(state, me, f, request, existing);
                return Ok(UserJson(state, me, null, false));
            });

            AuthPost(app, "/auth/resumeSession", state, (me, f, request) => Ok(UserJson(state, me, null, true)));

            AuthPost(app, "/auth/addUserDevice", state, (me, f, request) =>
            {
                me.devices.RemoveAll(d => d.deviceId == f["deviceId"]);
                me.devices.Add((f["deviceId"], f["environment"], f["uuid"]));
                return Ok(new { result = "DEVICE_ADDED" });
            });

            AuthPost(app, "/logout", state, (me, f, request) =>
            {
                me.devices.RemoveAll(d => d.deviceId == f["deviceId"]);
                state.Tokens.Remove(request.Headers.Authorization.ToString().Substring(7).Trim());
                return Ok(new { result = "LOGGED_OUT" });
            });

            AuthPost(app, "/auth/deleteUser", state, (me, f, request) =>
            {
                state.DeleteUser(me);
                return Ok(new { result = "USER_DELETED" });
            });

            AuthPost(app, "/auth/updateLocation", state, (me, f, request) =>
            {
                me.latitude = ServerState.ParseDouble(f["currentLat"]);
                me.longitude = ServerState.ParseDouble(f["currentLong"]);
                me.currentLocation = Place(me);
                return Ok(new { result = "LOCATION_UPDATED" });
            });

            AuthPost(app, "/auth/potentialMatchesStatus", state, (me, f, request) =>
            {
                me.hidden = string.Equals(f["potentialMatchStatus"], "true", StringComparison.OrdinalIgnoreCase);
                return Ok(new { result = me.hidden ? "HIDDEN" : "VISIBLE" });
            });

            // The preferences: data is "<userId>.<base64 of the user as JSON>".
            AuthPost(app, "/auth/updateProfile", state, (me, f, request) =>
            {
                var data = f["data"].ToString();
                var user = JsonNode.Parse(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(data.Substring(data.IndexOf('.') + 1))));
                string S(string name) => (string)user[name] ?? "";
                me.gender = S("gender");
                me.interestedIn = S("interestedIn");
                me.myDateMeMode = S("myDateMeMode").ToLowerInvariant();
                me.openToMode = S("openToMode").ToLowerInvariant();
                me.showPoliticalBeliefs = S("showPoliticalBeliefs").ToLowerInvariant();
                return Results.Json(new { error = (string)null, message = Success, success = 1 }, json);
            });

            AuthPost(app, "/auth/getCount", state, (me, f, request) => Ok(new { totalUnreadCount = me.notificationCount }));

            AuthPost(app, "/auth/saveCount", state, (me, f, request) =>
            {
                me.notificationCount = 0;
                return Ok(new { totalUnreadCount = 0 });
            });
        }

        /// <summary>The place shown for a user: no geocoder exists here, so the rounded coordinates.</summary>
        static string Place(UserRecord user) =>
            string.Format(CultureInfo.InvariantCulture, "{0:0.##}, {1:0.##}", user.latitude, user.longitude);

        /// <summary>Stores the profile fields of signupThree / editProfile and rebuilds the photo list:
        /// new files carry their slot in the file name ("2newimage.png"), kept photos fill the other
        /// slots in order; slot 0 is the profile picture.</summary>
        static void SaveProfile(ServerState state, UserRecord user, IFormCollection f, HttpRequest request, List<string> kept)
        {
            string S(string name) => f[name].ToString();
            user.gender = S("gender");
            user.interestedIn = S("interestedIn");
            DateTime.TryParseExact(S("dob"), "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.None, out user.dob);
            user.heightFeet = ServerState.ParseInt(S("heightFeet"));
            user.heightInch = ServerState.ParseInt(S("heightInch"));
            user.heightStartFeet = ServerState.ParseInt(S("heightStartFeet"));
            user.heightStartInch = ServerState.ParseInt(S("heightStartInch"));
            user.heightEndFeet = ServerState.ParseInt(S("heightEndFeet"));
            user.heightEndInch = ServerState.ParseInt(S("heightEndInch"));
            user.ageStart = ServerState.ParseInt(S("ageStart"));
            user.ageEnd = ServerState.ParseInt(S("ageEnd"));
            user.fraternitySorority = S("fraternitySorority");
            user.ethnicity = S("ethnicity");
            user.tobacco = S("tobacco");
            user.alcohol = S("alcohol");
            user.exercise = S("exercise");
            user.haveKids = S("haveKids");
            user.wantKids = S("wantKids");
            user.education = S("education");
            user.politicalViewpoint = S("political");
            user.aboutMe = S("aboutMe");
            user.mode = S("mode");
            user.preferredFraternity = S("preferredFraternity");
            if (!string.IsNullOrEmpty(S("phone")))
                user.phone = S("phone");
            if (!string.IsNullOrEmpty(S("currentLat")) || !string.IsNullOrEmpty(S("currentLong")))
            {
                user.latitude = ServerState.ParseDouble(S("currentLat"));
                user.longitude = ServerState.ParseDouble(S("currentLong"));
            }
            user.currentLocation = string.IsNullOrWhiteSpace(S("currentLocation")) ? Place(user) : S("currentLocation");

            var uploads = new SortedDictionary<int, IFormFile>();
            foreach (var file in f.Files.GetFiles("profileImages"))
                uploads[ServerState.ParseInt(new string(file.FileName.TakeWhile(char.IsDigit).ToArray()))] = file;
            var queue = new Queue<string>(kept);
            var urls = new List<string>();
            for (int slot = 0; uploads.Keys.Any(k => k >= slot) || queue.Count > 0; slot++)
            {
                if (uploads.TryGetValue(slot, out var file))
                {
                    using var stream = new MemoryStream();
                    file.CopyTo(stream);
                    var name = $"{user.id}_{Guid.NewGuid():N}{Path.GetExtension(file.FileName)}";
                    state.Images[name] = (stream.ToArray(), file.ContentType == "image/*" ? "image/png" : file.ContentType);
                    urls.Add(BaseUrl(request) + "images/" + name);
                }
                else if (queue.Count > 0)
                    urls.Add(queue.Dequeue());
            }
            user.images = urls.Select((url, i) => (url, i == 0)).ToList();
        }

        // ---- suggestions, likes, matches, profiles, ratings ----

        static void MapMatching(WebApplication app, ServerState state)
        {
            AuthPost(app, "/auth/getMyMatches", state, (me, f, request) =>
                Ok(new { matches = state.Suggestions(me).Select(u => ProfileJson(state, u, me)).ToList() }));

            AuthPost(app, "/auth/getUser", state, (me, f, request) =>
                state.Users.TryGetValue(ServerState.ParseInt(request.Query["userId"]), out var user)
                    ? Ok(ProfileJson(state, user, me))
                    : Fail("USER_NOT_FOUND"));

            AuthPost(app, "/auth/setMyLike", state, (me, f, request) =>
            {
                if (!state.Users.TryGetValue(ServerState.ParseInt(f["bId"]), out var other))
                    return Fail("USER_NOT_FOUND");
                var (result, mode) = state.Like(me, other, f["action"]);
                return Ok(new { result, mode, todaysLikeCount = state.LikesToday(me.id) });
            });

            AuthPost(app, "/auth/getAllMyLikes", state, (me, f, request) =>
            {
                var pending = state.Likes
                    .Where(l => l.b == me.id && l.action == "true" && state.Users.ContainsKey(l.a))
                    .Where(l => !state.Likes.Any(x => x.a == me.id && x.b == l.a) && state.FindMatch(me.id, l.a) == null && !state.Blocked(me.id, l.a))
                    .Select(l => LikesJson(state, state.Users[l.a], me, null)).ToList();
                var completed = state.Matches
                    .Where(m => (m.a == me.id || m.b == me.id) && !state.Blocks.Contains((me.id, m.Other(me.id))) && !state.Expired(m))
                    .Select(m => LikesJson(state, state.Users[m.Other(me.id)], me, m)).ToList();
                var blocked = state.Blocks.Where(b => b.by == me.id && state.Users.ContainsKey(b.blocked)).Select(b => ProfileJson(state, state.Users[b.blocked], me)).ToList();
                return Ok(new { myPendingMatch = pending, myCompletedMatch = completed, blockedProfileList = blocked });
            });

            // Accepting a pending like: I like back, which makes the match; the reply carries my passes left.
            AuthPost(app, "/auth/acceptMatch", state, (me, f, request) =>
            {
                if (!state.Users.TryGetValue(ServerState.ParseInt(f["matchId"]), out var other) || !state.Likes.Any(l => l.a == other.id && l.b == me.id && l.action == "true"))
                    return Fail("MATCH_NOT_FOUND");
                var (result, mode) = state.Like(me, other, "true");
                if (result != "MATCH_CREATED")
                    return Fail(result);
                var passes = state.PassCounts.GetValueOrDefault(me.id);
                return Ok(new { myPendingMatch = new object[0], myCompletedMatch = new[] { LikesJson(state, other, me, state.FindMatch(me.id, other.id)) }, passCounts = new { passes.matches, passes.messages, passes.bonusDates } });
            });

            AuthPost(app, "/auth/initiateChatStatus", state, (me, f, request) =>
            {
                var match = state.FindMatch(me.id, ServerState.ParseInt(f["matchId"]));
                if (match == null)
                    return Fail("MATCH_NOT_FOUND");
                if (!match.initiators.Contains(me.id))
                {
                    match.initiators.Add(me.id);
                    state.Notify(state.Users[match.Other(me.id)], $"{me.firstName} sent you a message");
                }
                return Ok(new { result = "CHAT_INITIATED", bothInitiatedChat = match.initiators.Count == 2 ? "true" : "false" });
            });

            AuthPost(app, "/auth/blockAUser", state, (me, f, request) =>
            {
                state.Blocks.Add((me.id, ServerState.ParseInt(f["blockId"])));
                return Ok(new { result = "USER_BLOCKED" });
            });

            AuthPost(app, "/auth/updateLastRead", state, (me, f, request) =>
            {
                var match = state.Matches.FirstOrDefault(m => m.channel == f["channelId"] && (m.a == me.id || m.b == me.id));
                if (match == null)
                    return Fail("MATCH_NOT_FOUND");
                long.TryParse(f["lastRead"], out var lastRead);
                match.lastRead[me.id] = Math.Max(match.lastRead.GetValueOrDefault(me.id), lastRead);
                return Ok(new { result = "LAST_READ_UPDATED" });
            });

            AuthPost(app, "/auth/rateTheDate", state, (me, f, request) =>
            {
                var match = state.FindMatch(me.id, ServerState.ParseInt(f["matchId"]));
                if (match == null)
                    return Fail("MATCH_NOT_FOUND");
                var other = match.Other(me.id);
                match.datingAnswer[me.id] = f["datingAnswer"].ToString().ToLowerInvariant();
                match.ratedBy.Add(me.id);
                state.Ratings.Add(new RatingRecord
                {
                    rater = me.id,
                    rated = other,
                    picture = ServerState.ParseDouble(f["pictureAccuracy"]),
                    communication = ServerState.ParseDouble(f["communicationQuality"]),
                    follow = ServerState.ParseDouble(f["followThrough"])
                });
                return Ok(RatingJson(state, me.id, other));
            });

            AuthPost(app, "/auth/datingAnswer", state, (me, f, request) =>
            {
                var match = state.FindMatch(me.id, ServerState.ParseInt(f["matchId"]));
                if (match == null)
                    return Fail("MATCH_NOT_FOUND");
                match.datingAnswer[me.id] = f["answer"].ToString().ToLowerInvariant();
                return Ok(RatingJson(state, me.id, match.Other(me.id)));
            });
        }

        static object RatingJson(ServerState state, int me, int other)
        {
            var all = state.RatingsOf(null);
            var mine = state.RatingsOf(me);
            var theirs = state.RatingsOf(other);
            return new
            {
                result = "RATED",
                quadatorPictureAccuracy = all.picture,
                quadatorCommunicationQuality = all.communication,
                quadatorFollowThrough = all.follow,
                quadatorAvgUserRating = all.overall,
                profileRating = theirs.picture,
                communicationRating = theirs.communication,
                followRating = theirs.follow,
                rating = theirs.overall,
                myProfileRating = mine.picture,
                myCommunicationRating = mine.communication,
                myFollowRating = mine.follow,
                myRating = mine.overall,
                matchProfileRating = theirs.picture,
                matchCommunicationRating = theirs.communication,
                matchFollowRating = theirs.follow,
                matchRating = theirs.overall
            };
        }

        /// <summary>The profile fields shared by every user shape.</summary>
        static Dictionary<string, object> Profile(ServerState state, UserRecord u)
        {
            var r = state.RatingsOf(u.id);
            return new Dictionary<string, object>
            {
                ["id"] = u.id,
                ["firstName"] = u.firstName,
                ["lastName"] = "",
                ["gender"] = u.gender,
                ["interestedIn"] = u.interestedIn,
                ["age"] = u.Age,
                ["dob"] = u.dob,
                ["heightFeet"] = u.heightFeet,
                ["heightInch"] = u.heightInch,
                ["fraternitySorority"] = u.fraternitySorority,
                ["ethnicity"] = u.ethnicity,
                ["tobacco"] = u.tobacco,
                ["alcohol"] = u.alcohol,
                ["exercise"] = u.exercise,
                ["haveKids"] = u.haveKids,
                ["wantKids"] = u.wantKids,
                ["education"] = u.education,
                ["politicalViewpoint"] = u.politicalViewpoint,
                ["aboutMe"] = u.aboutMe,
                ["currentLocation"] = u.currentLocation,
                ["mode"] = u.mode,
                ["preferredFraternity"] = u.preferredFraternity,
                ["profileImages"] = u.images.Select((i, n) => new { imagePath = i.url, isProfileImage = i.isProfile ? "true" : "false", sortOrder = n + 1 }).ToList(),
                ["profileRating"] = r.picture,
                ["communicationRating"] = r.communication,
                ["followRating"] = r.follow,
                ["rating"] = r.overall,
                ["potentialMatches"] = u.hidden ? "true" : "false",
                ["createdOn"] = u.createdOn
            };
        }

        /// <summary>The signed-in user (login, signupThree, editProfile, resumeSession).</summary>
        static Dictionary<string, object> UserJson(ServerState state, UserRecord u, string token, bool withSuggestions)
        {
            var all = state.RatingsOf(null);
            var d = Profile(state, u);
            d["token"] = token;
            d["email"] = u.email;
            d["phone"] = u.phone;
            d["profileStatus"] = u.profileStatus;
            d["ageStart"] = u.ageStart;
            d["ageEnd"] = u.ageEnd;
            d["heightStartFeet"] = u.heightStartFeet;
            d["heightStartInch"] = u.heightStartInch;
            d["heightEndFeet"] = u.heightEndFeet;
            d["heightEndInch"] = u.heightEndInch;
            d["Latitude"] = d["currentLat"] = u.latitude;
            d["Longitude"] = d["currentLong"] = u.longitude;
            d["uuid"] = "user-" + u.id;
            d["myDateMeMode"] = u.myDateMeMode;
            d["openToMode"] = u.openToMode;
            d["showPoliticalBeliefs"] = u.showPoliticalBeliefs;
            d["quadatorPictureAccuracy"] = all.picture;
            d["quadatorCommunicationQuality"] = all.communication;
            d["quadatorFollowThrough"] = all.follow;
            d["quadatorAvgUserRating"] = all.overall;
            d["matches"] = withSuggestions ? state.Suggestions(u).Select(x => ProfileJson(state, x, u)).ToList() : new List<Dictionary<string, object>>();
            return d;
        }

        /// <summary>Another user as a viewer sees them (getUser, suggestions).</summary>
        static Dictionary<string, object> ProfileJson(ServerState state, UserRecord u, UserRecord viewer)
        {
            var all = state.RatingsOf(null);
            var d = Profile(state, u);
            var miles = ServerState.Miles(viewer, u);
            d["distanceMilesFromMe"] = Math.Round(miles).ToString(CultureInfo.InvariantCulture);
            d["distanceKMFromMe"] = Math.Round(miles * 1.609344, 1);
            d["quadatorProfileRating"] = all.picture;
            d["quadatorCommunicationRating"] = all.communication;
            d["quadatorFollowRating"] = all.follow;
            d["quadatorAverageRating"] = all.overall;
            return d;
        }

        /// <summary>A pending like (match null) or a match, as the match queue reads it.</summary>
        static Dictionary<string, object> LikesJson(ServerState state, UserRecord u, UserRecord me, MatchRecord m)
        {
            var d = ProfileJson(state, u, me);
            d["phone"] = u.phone;
            d["userId"] = u.id;
            d["matchId"] = u.id.ToString();
            d["likedDirection"] = m == null ? "Uliked" : "";
            d["amIBlocked"] = state.Blocks.Contains((u.id, me.id)) ? "true" : "false";
            d["channel"] = m?.channel ?? "";
            d["isChatInitiated"] = m != null && m.initiators.Count > 0 ? "true" : "false";
            d["bothInitiatedChat"] = m != null && m.initiators.Count == 2 ? "true" : "false";
            d["firstChat"] = m != null && m.initiators.Count > 0 ? m.initiators[0].ToString() : "none";
            d["matchTimeMode"] = m == null ? "" : ServerState.MatchMode(me, u);
            d["matchedOn"] = m?.matchedOn ?? default;
            d["numberOfDaysSinceMatch"] = m == null ? 0 : (int)(DateTime.UtcNow - m.matchedOn).TotalDays;
            d["hoursToMatchExpiry"] = m == null ? 0 : Math.Max(0, (int)(state.MatchExpiry - (DateTime.UtcNow - m.matchedOn)).TotalHours);
            d["lastTimeStamp"] = m?.lastRead.GetValueOrDefault(me.id) ?? 0L;
            d["alreadyRatedByMe"] = m != null && m.ratedBy.Contains(me.id) ? "true" : "false";
            d["alreadyRatedByOther"] = m != null && m.ratedBy.Contains(u.id) ? "true" : "false";
            d["myDatingAnswer"] = m?.datingAnswer.GetValueOrDefault(me.id) ?? "not yet";
            d["matchDatingAnswer"] = m?.datingAnswer.GetValueOrDefault(u.id) ?? "not yet";
            return d;
        }

        // ---- chat service (for the PubNub client stand-in) ----

        static void MapChat(WebApplication app, ServerState state, TimeSpan pollTime)
        {
            app.MapPost("/chat/publish", async (HttpRequest request) =>
            {
                var message = await JsonNode.ParseAsync(request.Body);
                lock (state.Sync)
                    return Results.Json(new { timetoken = state.Publish(request.Query["channel"], message).timetoken });
            });

            // Long poll: timetoken 0 answers at once with the current timetoken; otherwise it waits
            // for messages newer than the timetoken on the channels.
            app.MapGet("/chat/subscribe", async (HttpRequest request, CancellationToken aborted) =>
            {
                var channels = request.Query["channels"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries);
                long.TryParse(request.Query["timetoken"], out var since);
                var deadline = DateTime.UtcNow + pollTime;
                while (true)
                {
                    Task next;
                    lock (state.Sync)
                    {
                        if (since == 0)
                            return Results.Json(new { timetoken = state.CurrentTimetoken, messages = Array.Empty<object>() });
                        var news = state.Messages.Where(m => m.timetoken > since && channels.Contains(m.channel)).ToList();
                        if (news.Count > 0 || DateTime.UtcNow >= deadline)
                            return Results.Json(new { timetoken = news.Count > 0 ? news.Max(m => m.timetoken) : since, messages = news.Select(MessageJson) });
                        next = state.NextPublish;
                    }
                    await Task.WhenAny(next, Task.Delay(deadline - DateTime.UtcNow, aborted));
                    aborted.ThrowIfCancellationRequested();
                }
            });

            // History: reverse=true pages forward from the oldest message newer than start; otherwise
            // the newest count messages older than start (when given). Oldest first either way.
            app.MapGet("/chat/history", (HttpRequest request) =>
            {
                long.TryParse(request.Query["start"], out var start);
                var count = Math.Clamp(ServerState.ParseInt(request.Query["count"]), 1, 100);
                bool reverse = request.Query["reverse"] == "true";
                lock (state.Sync)
                {
                    var all = state.Messages.Where(m => m.channel == request.Query["channel"]);
                    var page = reverse
                        ? all.Where(m => start <= 0 || m.timetoken > start).Take(count).ToList()
                        : all.Where(m => start <= 0 || m.timetoken < start).TakeLast(count).ToList();
                    return Results.Json(new { messages = page.Select(MessageJson) });
                }
            });

            app.MapGet("/chat/counts", (HttpRequest request) =>
            {
                var channels = request.Query["channels"].ToString().Split(',');
                var since = request.Query["timetokens"].ToString().Split(',').Select(t => long.TryParse(t, out var v) ? v : 0).ToArray();
                lock (state.Sync)
                    return Results.Json(new
                    {
                        channels = channels.Select((c, i) => (c, n: state.Messages.Count(m => m.channel == c && m.timetoken > since[Math.Min(i, since.Length - 1)])))
                            .ToDictionary(x => x.c, x => x.n)
                    });
            });
        }

        static object MessageJson(ChatMessage m) => new { channel = m.channel, timetoken = m.timetoken, message = m.message };
    }
}
