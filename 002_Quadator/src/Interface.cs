/*
 * Declares the contracts that shared code depends on: closing the app, calling the server's REST
 * endpoints, getting an SQLite connection and writing log output. Each is an interface only, so
 * the behaviour comes from the implementing classes. The chat view model calls IRestService
 * through App.restmanager and awaits its Task results.
 */
using System;
using System.Threading.Tasks;
using SQLite;

namespace Quadator
{
    /// <summary>
    /// Its single member asks the platform to close the running application.
    /// </summary>
    public interface ICloseApp
    {
        void closeApplication();
    }

    /// <summary>
    /// Every call is asynchronous and yields a typed response object. Most calls that act for an
    /// existing user take an isRefereshRequired flag that defaults to true. Login, Signup, the two
    /// verification calls, Signupdetail and the two password calls take no such flag.
    /// </summary>
    public interface IRestService
    {
        Task<Users> Login(string _emailid, string _password);
        Task<Signupdata> Signup(String _fullname, string _emailid, string _password);
        Task<Verificationphonedata> Verificationphone(int _userid, string _phone);
        Task<Verificationcodedata> Verificationcode(int _userid, string _code, string from);
        Task<Signupdetaildata> Signupdetail(User _user);
        Task<Signupdetaildata> Edituser(User _user, bool isRefereshRequired = true);
        Task<Ragisterdevice> RagisterDevicetoken(int userid, string devicetoken, string environment, string uuid, bool isRefereshRequired = true);
        Task<Like> Likeresult(int _userid, String _status, int _intersteduser, bool isRefereshRequired = true);
        Task<Userlikes> Getmylikes(int _userid, bool isRefereshRequired = true);
        /// <summary>
        /// MainPageViewModel calls this with the logged-in user's id and the contact's id, then
        /// reads error and data.bothInitiatedChat from the result.
        /// </summary>
        Task<Chatinitate> Chatinitate(int _userid, int _chatuserid, bool isRefereshRequired = true);
        Task<Userdetail> Getuser(int _userid, int loginid, bool isRefereshRequired = true);
        Task<Blockuser> Blockuser(int currentid, int matchid, string blockcomment, bool isRefereshRequired = true);
        Task<Rateuser> Rateuser(int currentid, int matchid, string dateanswer, double picture, double communication, double follow, String matchusergender, bool isRefereshRequired = true);
        Task<Findmatch> Findmatches(int _userid, bool isRefereshRequired = true);
        Task<Rateuser> DatingAnswer(int currentid, int matchid, string dateanswer, bool isRefereshRequired = true);
        Task<LastMessageTime> LastMessageTimeUpdate(int userid, String channelid, long timetoken, bool isRefereshRequired = true);
        Task<Hideuser> Hideuserprofile(int currentid, bool ishide, bool isRefereshRequired = true);
        Task<Unragisterdevice> Unragisterdevicetoken(int currentid, bool isRefereshRequired = true);
        Task<Users> Resumelogin(int userid, bool isRefereshRequired = true);
        Task<Deleteaccount> Deleteaccount(int currentid, bool isRefereshRequired = true);
        Task<Updatelocation> Updatelocation(int currentid, double Latitude, double Longitude, bool isRefereshRequired = true);
        Task<Forgotpassworddata> ForgotPasword(string _phone);
        Task<Passwordrestdata> ForgotPasswordreset(int _userid, string _password);
        Task<NotificationCount> GetNotificationCount(int _userid, bool isRefereshRequired = true);
        Task<NotificationCount> ResetNotificationCount(int _userid, bool isRefereshRequired = true);
        /// <summary>
        /// Unlike the other calls, the ids here are passed as strings.
        /// </summary>
        Task<Userlikes> AcceptMatch(string userid, string matchId, bool isRefereshRequired = true);
        /// <summary>
        /// Takes one already-encrypted payload string instead of separate profile fields.
        /// </summary>
        Task<Userinfo> Updateprofile(string encryptedData, bool isRefereshRequired = true);
    }

    public interface ISQLite
    {
        /// <summary>
        /// Lets shared code obtain a sqlite-net SQLiteConnection without knowing how the platform
        /// creates it.
        /// </summary>
        SQLiteConnection GetConnection();
    }

    /// <summary>
    /// Offers six levels (Trace, Debug, Info, Warn, Error and Fatal), each with a plain-message
    /// overload and a format-plus-args overload; only Error and Fatal also accept an Exception.
    /// </summary>
    public interface ILoggingService
    {
        void Info(string message);

        void Info(string format, params object[] args);

        void Error(string message);

        void Error(string format, params object[] args);

        void Error(Exception e, string message);

        void Error(Exception e, string format, params object[] args);

        void Fatal(string message);

        void Fatal(string format, params object[] args);

        void Fatal(Exception e, string message);

        void Fatal(Exception e, string format, params object[] args);

        void Debug(string message);

        void Debug(string format, params object[] args);

        void Trace(string message);

        void Trace(string format, params object[] args);

        void Warn(string message);

        void Warn(string format, params object[] args);
    }
}
