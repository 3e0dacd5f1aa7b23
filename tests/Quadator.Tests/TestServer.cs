/*
 * Starts the server in-process and drives it over HTTP the way the app would. The constructor
 * binds port 0 and reads back the real address, and State is the server's own instance, read under
 * its Sync lock. The signup helpers chain the server's steps: signupOne yields the user id,
 * phoneNumber is posted, signupTwo sends the code read from the outbox, and signupThree completes
 * the profile with a multipart form. Most helpers block on their tasks so tests can call them
 * synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Quadator.Server;

namespace Quadator.Tests
{
    /// <summary>stubs/Server started in-process on a free 127.0.0.1 port.</summary>
    sealed class TestServer : IDisposable
    {
        readonly WebApplication app;
        public readonly string Url;
        public readonly ServerState State;
        readonly HttpClient http = new HttpClient();

        public TestServer(params string[] settings)
        {
            // Port 0 lets the OS choose a free port, and the caller's settings are appended after
            // the two defaults.
            app = QuadatorServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--PollSeconds=2" }.Concat(settings).ToArray());
            app.StartAsync().GetAwaiter().GetResult();
            // Read after StartAsync, since the bound port is known only then; the trailing slash
            // lets helpers append paths directly.
            Url = app.Urls.First() + "/";
            State = app.Services.GetRequiredService<ServerState>();
        }

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();

        /// <summary>The code of the last SMS the server sent to a phone.</summary>
        public string LastCode()
        {
            // Takes the newest outbox line that starts with SMS and keeps its six trailing digits,
            // so a line ending in 482913 gives 482913. With no SMS line, Last throws; with no such
            // digits, the result is empty.
            lock (State.Sync)
                return Regex.Match(State.Outbox.Last(l => l.StartsWith("SMS")), @"\d{6}$").Value;
        }

        public async Task<JObject> Post(string path, string token = null, params (string, string)[] fields)
        {
            // Each tuple becomes one URL-encoded form field, and a token, when given, is sent as a
            // Bearer header.
            var request = new HttpRequestMessage(HttpMethod.Post, Url + path) { Content = new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2))) };
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // The body is parsed as JSON whatever the status code, so a reply that is not JSON
            // throws here.
            return JObject.Parse(await (await http.SendAsync(request)).Content.ReadAsStringAsync());
        }

        public async Task<JObject> Get(string path, string token = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, Url + path);
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return JObject.Parse(await (await http.SendAsync(request)).Content.ReadAsStringAsync());
        }

        public async Task<int> SignupVerified(string name, string email, string phone)
        {
            var id = (int)(await Post("signupOne", null, ("fullName", name), ("email", email), ("password", "secret1")))["data"]["userId"];
            await Post("phoneNumber", null, ("userId", id.ToString()), ("phone", phone));
            // LastCode runs only after the phoneNumber post has completed, and it returns the
            // newest SMS code in the outbox.
            await Post("signupTwo", null, ("userId", id.ToString()), ("authCode", LastCode()));
            return id;
        }

        /// <summary>Signs a user up to the end, as the profile set-up sends it; returns the active user.</summary>
        public async Task<JObject> SignupActive(string name, string email, string phone, string gender, string interestedIn, string mode = "", string dob = "1995-5-20", byte[] photo = null)
        {
            var id = await SignupVerified(name, email, phone);
            var form = new MultipartFormDataContent();
            // When no photo is passed, the bytes 1, 2, 3 are uploaded as the image part named
            // profileImages.
            var file = new ByteArrayContent(photo ?? new byte[] { 1, 2, 3 });
            file.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "profileImages", FileName = "0newimage.png" };
            file.Headers.ContentType = new MediaTypeHeaderValue("image/*");
            form.Add(file);
            // Every profile field goes as its own string part, and mode is sent even when it is
            // empty.
            foreach (var (key, value) in new[] { ("userId", id.ToString()), ("gender", gender), ("interestedIn", interestedIn), ("dob", dob),
                ("heightFeet", "5"), ("heightInch", "9"), ("heightStartFeet", "4"), ("heightStartInch", "0"), ("heightEndFeet", "7"), ("heightEndInch", "11"),
                ("ageStart", "18"), ("ageEnd", "70"), ("aboutMe", "hi"), ("ethnicity", "asian"),
                ("tobacco", "NEVER"), ("alcohol", "Socially"), ("exercise", "NEVER"), ("haveKids", "No"), ("wantKids", "Yes"), ("education", "Graduate"), ("political", "liberal"), ("currentLat", "40.7"), ("currentLong", "-74"), ("mode", mode) })
                form.Add(new StringContent(value), key);
            return JObject.Parse(await (await http.PostAsync(Url + "signupThree", form)).Content.ReadAsStringAsync());
        }

        /// <summary>An active user with a new e-mail and phone number; the signed-in user's JSON.</summary>
        public JToken ActiveUser(string name, string gender, string interestedIn, string mode = "", string dob = "1995-5-20")
        {
            int count;
            // The phone number follows the user count, which is read under the lock, so with 3
            // users it is 5550001003. The e-mail is the lowercased name, so reusing a name reuses
            // the e-mail.
            lock (State.Sync)
                count = State.Users.Count;
            return SignupActive(name, name.ToLower() + "@x.io", "555000" + (1000 + count), gender, interestedIn, mode, dob).Result["data"];
        }

        /// <summary>
        /// Sends the like with the sender's token, with the sender's id as both aId and userId, and
        /// blocks on the result.
        /// </summary>
        public JObject Like(JToken from, JToken to, string action = "true") =>
            Post("auth/setMyLike", (string)from["token"], ("aId", (string)from["id"]), ("action", action), ("bId", (string)to["id"]), ("userId", (string)from["id"])).Result;

        /// <summary>What the other user's phone publishes on the chat service.</summary>
        public void Publish(string channel, int sentBy, string text, string id = null) =>
            http.PostAsync(Url + "chat/publish?channel=" + channel, new StringContent(new JObject
            {
                ["Native_Message"] = new JObject { ["Message"] = text, ["SentBy"] = sentBy, ["UniqueMessageID"] = id ?? Guid.NewGuid().ToString() }
            }.ToString())).Wait();

        /// <summary>
        /// Takes a full URL, not a path relative to Url.
        /// </summary>
        public async Task<byte[]> Download(string url) => await http.GetByteArrayAsync(url);
    }
}
