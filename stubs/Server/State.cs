// Replacement of the app's backend: what the server remembers (users, codes, likes, matches,
// blocks, ratings, devices, read marks, chat messages) and the rules on it. Everything is in
// memory and guarded by one lock.
using System.Globalization;

namespace Quadator.Server
{
    public class UserRecord
    {
        public int id;
        public string email, password, firstName, phone = "";
        public bool phoneVerified;
        public string profileStatus = "progressive";
        public string gender = "", interestedIn = "", fraternitySorority = "", ethnicity = "", tobacco = "", alcohol = "",
            exercise = "", haveKids = "", wantKids = "", education = "", politicalViewpoint = "", aboutMe = "",
            currentLocation = "", mode = "", preferredFraternity = "";
        public DateTime dob;
        public int heightFeet, heightInch, heightStartFeet, heightStartInch, heightEndFeet, heightEndInch, ageStart, ageEnd;
        public double latitude, longitude;
        public bool hidden;
        /// <summary>Preferences: who may see me ("receive": only who likes me), whom I am open for, whether politics matter.</summary>
        public string myDateMeMode = "", openToMode = "", showPoliticalBeliefs = "false";
        public int notificationCount;
        public DateTime createdOn = DateTime.UtcNow;
        public List<(string url, bool isProfile)> images = new List<(string, bool)>();
        public List<(string deviceId, string environment, string uuid)> devices = new List<(string, string, string)>();

        public int Age => dob == default ? 0 : AgeOn(dob, DateTime.Today);

        public static int AgeOn(DateTime dob, DateTime today)
        {
            int age = today.Year - dob.Year;
            return dob.Date > today.AddYears(-age) ? age - 1 : age;
        }
    }

    public class CodeRecord
    {
        public string phone, code;
        public DateTime issuedAt;
        public bool verified, consumed;
    }

    public class LikeRecord
    {
        public int a, b;
        public string action;
        public DateTime on;
    }

    public class MatchRecord
    {
        public int a, b;
        public DateTime matchedOn;
        public string channel;
        public List<int> initiators = new List<int>();
        public Dictionary<int, long> lastRead = new Dictionary<int, long>();
        public Dictionary<int, string> datingAnswer = new Dictionary<int, string>();
        public HashSet<int> ratedBy = new HashSet<int>();

        public int Other(int me) => me == a ? b : a;
    }

    public class RatingRecord
    {
        public int rater, rated;
        public double picture, communication, follow;
    }

    public class ChatMessage
    {
        public string channel;
        public long timetoken;
        public System.Text.Json.Nodes.JsonNode message;
    }

    public class ServerState
    {
        public readonly object Sync = new object();
        public readonly int DailyLikeLimit;
        public readonly TimeSpan CodeLifetime;
        public readonly TimeSpan MatchExpiry = TimeSpan.FromHours(24);
        public readonly long MaxImageBytes;

        public readonly Dictionary<int, UserRecord> Users = new Dictionary<int, UserRecord>();
        public readonly Dictionary<string, int> Tokens = new Dictionary<string, int>();
        public readonly Dictionary<int, CodeRecord> SignupCodes = new Dictionary<int, CodeRecord>();
        public readonly Dictionary<int, CodeRecord> ResetCodes = new Dictionary<int, CodeRecord>();
        public readonly List<LikeRecord> Likes = new List<LikeRecord>();
        public readonly List<MatchRecord> Matches = new List<MatchRecord>();
        public readonly HashSet<(int by, int blocked)> Blocks = new HashSet<(int, int)>();
        public readonly List<RatingRecord> Ratings = new List<RatingRecord>();
        public readonly Dictionary<string, (byte[] bytes, string type)> Images = new Dictionary<string, (byte[], string)>();
        public readonly List<ChatMessage> Messages = new List<ChatMessage>();
        /// <summary>Every SMS and push notification the server would have sent, in order.</summary>
        public readonly List<string> Outbox = new List<string>();
        /// <summary>Passes left per user (matches, messages, bonus dates): none, as for an unpaid
        /// user, unless a test sets them.</summary>
        public readonly Dictionary<int, (int matches, int messages, int bonusDates)> PassCounts = new Dictionary<int, (int, int, int)>();

        int nextUserId = 1;
        long lastTimetoken;
        TaskCompletionSource<bool> published = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public ServerState(int dailyLikeLimit, TimeSpan codeLifetime, long maxImageBytes)
        {
            DailyLikeLimit = dailyLikeLimit;
            CodeLifetime = codeLifetime;
            MaxImageBytes = maxImageBytes;
        }

        public UserRecord AddUser(string fullName, string email, string password)
        {
            var user = new UserRecord { id = nextUserId++, firstName = fullName, email = email, password = password };
            Users[user.id] = user;
            return user;
        }

        public string IssueToken(UserRecord user)
        {
            var token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_') + user.id;
            Tokens[token] = user.id;
            return token;
        }

        public void Send(string line)
        {
            Outbox.Add(line);
            Console.WriteLine(line);
        }

        public CodeRecord IssueCode(Dictionary<int, CodeRecord> codes, UserRecord user, string phone, string purpose)
        {
            var code = new CodeRecord { phone = phone, code = Random.Shared.Next(100000, 1000000).ToString(), issuedAt = DateTime.UtcNow };
            codes[user.id] = code;
            Send($"SMS to {phone}: your Quadator {purpose} code is {code.code}");
            return code;
        }

        public bool Expired(CodeRecord code) => DateTime.UtcNow - code.issuedAt > CodeLifetime;

        /// <summary>Keeps the digits, and a leading '+'.</summary>
        public static string NormalisePhone(string phone)
        {
            phone = (phone ?? "").Trim();
            var digits = new string(phone.Where(char.IsDigit).ToArray());
            return phone.StartsWith("+") ? "+" + digits : digits;
        }

        public static bool SamePhone(string x, string y)
        {
            string Last10(string p) => p.Length > 10 ? p.Substring(p.Length - 10) : p;
            return x.Length >= 10 && y.Length >= 10 && Last10(x.TrimStart('+')) == Last10(y.TrimStart('+'));
        }

        public static double ParseDouble(string value)
        {
            double.TryParse((value ?? "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var result);
            return result;
        }

        public static int ParseInt(string value)
        {
            int.TryParse(value, out var result);
            return result;
        }

        public MatchRecord FindMatch(int x, int y) => Matches.FirstOrDefault(m => (m.a == x && m.b == y) || (m.a == y && m.b == x));

        public bool Blocked(int x, int y) => Blocks.Contains((x, y)) || Blocks.Contains((y, x));

        public bool Expired(MatchRecord match) => match.initiators.Count == 0 && DateTime.UtcNow - match.matchedOn > MatchExpiry;

        static bool Wants(string interestedIn, string gender) =>
            string.Equals(interestedIn, "everyone", StringComparison.OrdinalIgnoreCase) || string.Equals(interestedIn, gender, StringComparison.OrdinalIgnoreCase);

        /// <summary>Other active, visible users whose gender and interest fit both ways, within my
        /// age and height ranges, that I have not acted on, matched or blocked (either way).</summary>
        public List<UserRecord> Suggestions(UserRecord me)
        {
            int minHeight = me.heightStartFeet * 12 + me.heightStartInch;
            int maxHeight = me.heightEndFeet * 12 + me.heightEndInch;
            return Users.Values
                .Where(u => u.id != me.id && u.profileStatus == "active" && !u.hidden)
                .Where(u => Wants(me.interestedIn, u.gender) && Wants(u.interestedIn, me.gender))
                .Where(u => me.ageEnd == 0 || (u.Age >= me.ageStart && u.Age <= me.ageEnd))
                .Where(u => maxHeight == 0 || (u.heightFeet * 12 + u.heightInch >= minHeight && u.heightFeet * 12 + u.heightInch <= maxHeight))
                .Where(u => !Likes.Any(l => l.a == me.id && l.b == u.id))
                .Where(u => FindMatch(me.id, u.id) == null && !Blocked(me.id, u.id))
                .Where(u => u.openToMode == "" || Wants(u.openToMode, me.gender))
                .Where(u => u.myDateMeMode != "receive" || Likes.Any(l => l.a == me.id && l.b == u.id && l.action == "true"))
                .Where(u => me.showPoliticalBeliefs != "true" || u.politicalViewpoint == me.politicalViewpoint)
                .OrderBy(u => Miles(me, u))
                .ToList();
        }

        public static double Miles(UserRecord x, UserRecord y)
        {
            double R = 3958.8, rad = Math.PI / 180;
            double dLat = (y.latitude - x.latitude) * rad, dLon = (y.longitude - x.longitude) * rad;
            double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(x.latitude * rad) * Math.Cos(y.latitude * rad) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * R * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }

        public int LikesToday(int userId) => Likes.Count(l => l.a == userId && l.action == "true" && l.on.Date == DateTime.UtcNow.Date);

        /// <summary>Records a like, pass or unmatch and answers with the result the app compares.</summary>
        public (string result, string mode) Like(UserRecord me, UserRecord other, string action)
        {
            if (action == "Undecided")
            {
                var match = FindMatch(me.id, other.id);
                if (match != null)
                    Matches.Remove(match);
                Likes.Add(new LikeRecord { a = me.id, b = other.id, action = action, on = DateTime.UtcNow });
                return ("UNMATCH_SUCCESSFUL", "");
            }
            if (action == "true" && LikesToday(me.id) >= DailyLikeLimit)
                return ("DAILY_LIMIT_REACHED", "");
            Likes.RemoveAll(l => l.a == me.id && l.b == other.id);
            Likes.Add(new LikeRecord { a = me.id, b = other.id, action = action, on = DateTime.UtcNow });
            if (action != "true")
                return ("PASSED", "");
            if (!Likes.Any(l => l.a == other.id && l.b == me.id && l.action == "true") || FindMatch(me.id, other.id) != null)
            {
                Notify(other, $"{me.firstName} likes you");
                return ("LIKED", "");
            }
            Matches.Add(new MatchRecord
            {
                a = me.id,
                b = other.id,
                matchedOn = DateTime.UtcNow,
                channel = $"chat_{Math.Min(me.id, other.id):D6}_{Math.Max(me.id, other.id):D6}"
            });
            Notify(other, $"You matched with {me.firstName}");
            Notify(me, $"You matched with {other.firstName}");
            return ("MATCH_CREATED", MatchMode(me, other));
        }

        /// <summary>The woman's choice of who writes first; none for a same-sex pair.</summary>
        public static string MatchMode(UserRecord x, UserRecord y)
        {
            bool xFemale = string.Equals(x.gender, "female", StringComparison.OrdinalIgnoreCase);
            bool yFemale = string.Equals(y.gender, "female", StringComparison.OrdinalIgnoreCase);
            if (xFemale == yFemale)
                return "";
            return ((xFemale ? x : y).mode ?? "").ToLowerInvariant();
        }

        public void Notify(UserRecord user, string text)
        {
            user.notificationCount++;
            foreach (var device in user.devices)
                Send($"PUSH to {device.environment} device {device.deviceId} of user {user.id}: {text}");
        }

        public void DeleteUser(UserRecord user)
        {
            Users.Remove(user.id);
            foreach (var token in Tokens.Where(t => t.Value == user.id).Select(t => t.Key).ToList())
                Tokens.Remove(token);
            Likes.RemoveAll(l => l.a == user.id || l.b == user.id);
            Matches.RemoveAll(m => m.a == user.id || m.b == user.id);
            Blocks.RemoveWhere(b => b.by == user.id || b.blocked == user.id);
            Ratings.RemoveAll(r => r.rater == user.id || r.rated == user.id);
            SignupCodes.Remove(user.id);
            ResetCodes.Remove(user.id);
        }

        public (double picture, double communication, double follow, double overall) RatingsOf(int? rated)
        {
            var list = Ratings.Where(r => rated == null || r.rated == rated).ToList();
            if (list.Count == 0)
                return (0, 0, 0, 0);
            var pictures = list.Where(r => r.picture > 0).Select(r => r.picture).DefaultIfEmpty(0).Average();
            double communication = list.Average(r => r.communication), follow = list.Average(r => r.follow);
            return (Math.Round(pictures, 1), Math.Round(communication, 1), Math.Round(follow, 1), Math.Round((pictures + communication + follow) / 3, 1));
        }

        // ---- chat service ----

        public ChatMessage Publish(string channel, System.Text.Json.Nodes.JsonNode message)
        {
            var now = (DateTime.UtcNow - DateTime.UnixEpoch).Ticks;
            lastTimetoken = Math.Max(lastTimetoken + 1, now);
            var stored = new ChatMessage { channel = channel, timetoken = lastTimetoken, message = message };
            Messages.Add(stored);
            var signal = published;
            published = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            signal.SetResult(true);
            return stored;
        }

        public long CurrentTimetoken => Math.Max(lastTimetoken, (DateTime.UtcNow - DateTime.UnixEpoch).Ticks);

        public Task NextPublish => published.Task;
    }
}
