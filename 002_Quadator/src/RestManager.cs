using System.Net.Http;
using System.Threading.Tasks;

namespace Quadator
{
    /// <summary>
    /// Implements IRestService by forwarding each call, with its arguments unchanged, to an inner
    /// IRestService. Callers can use this class wherever the interface is expected, and the inner
    /// service can be swapped through the constructor.
    /// </summary>
    public  class RestManager : IRestService
    {
        /// <summary>
        /// Every constructor sets this field and nothing replaces it afterwards; all methods depend
        /// on it being non-null.
        /// </summary>
        IRestService restService;

        /// <summary>
        /// The default path builds an ApiService as the inner service.
        /// </summary>
        public RestManager()
        {
            restService = new ApiService();
        }

        public RestManager(string value)
        {
            restService = new ApiService();
        }

        /// <summary>
        /// Lets the caller supply the inner service, which must be non-null. Because the parameter
        /// type is ApiService, any substitute has to derive from ApiService rather than just
        /// implement IRestService.
        /// </summary>
        public RestManager(ApiService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// Returns the inner Task as it is, without await. Results and any fault or cancellation
        /// reach the caller exactly as the inner service produced them, and this class adds no
        /// state machine of its own.
        /// </summary>
        public Task<Users> Login(string _emailid, string _password)
        {
            return restService.Login(_emailid, _password);
        }

        public Task<Signupdata> Signup(string _fullname, string _emailid, string _password)
        {
            return restService.Signup(_fullname, _emailid, _password);
        }

        public Task<Verificationphonedata> Verificationphone(int _userid, string _phone)
        {
            return restService.Verificationphone(_userid, _phone);
        }

        public Task<Verificationcodedata> Verificationcode(int _userid, string _code,string from)
        {
            return restService.Verificationcode(_userid, _code,from);
        }

        public Task<Signupdetaildata> Signupdetail(User _user)
        {
            return restService.Signupdetail(_user);
        }

        /// <summary>
        /// isRefereshRequired defaults to true here and is passed straight through; the inner
        /// service decides what it changes, not this class.
        /// </summary>
        public Task<Signupdetaildata> Edituser(User _user, bool isRefereshRequired = true)
        {
            return restService.Edituser(_user, isRefereshRequired);
        }

        public Task<Like> Likeresult(int _userid, string _status, int _intersteduser, bool isRefereshRequired = true)
        {
            return restService.Likeresult(_userid, _status, _intersteduser, isRefereshRequired);
        }

        public Task<Userlikes> Getmylikes(int _userid, bool isRefereshRequired = true)
        {
            return restService.Getmylikes(_userid, isRefereshRequired);
        }

        public Task<Chatinitate> Chatinitate(int _userid, int _chatuserid, bool isRefereshRequired = true)
        {
            return restService.Chatinitate(_userid, _chatuserid, isRefereshRequired);
        }

        public Task<Userdetail> Getuser(int _userid, int loginid, bool isRefereshRequired = true)
        {
            return restService.Getuser(_userid, loginid, isRefereshRequired);
        }

        public Task<Blockuser> Blockuser(int currentid, int matchid, string blockcomment, bool isRefereshRequired = true)
        {
            return restService.Blockuser(currentid, matchid, blockcomment, isRefereshRequired);
        }

        /// <summary>
        /// The three double ratings and the strings go through in the order received. That order
        /// must match the interface, because the compiler would not catch a swap of same-typed
        /// parameters such as picture, communication and follow.
        /// </summary>
        public Task<Rateuser> Rateuser(int currentid, int matchid, string dateanswer, double picture, double communication, double follow, string matchusergender, bool isRefereshRequired = true)
        {
            return restService.Rateuser(currentid, matchid, dateanswer, picture, communication, follow, matchusergender, isRefereshRequired);
        }

        public Task<Findmatch> Findmatches(int _userid, bool isRefereshRequired = true)
        {
            return restService.Findmatches(_userid, isRefereshRequired);
        }

        public Task<Rateuser> DatingAnswer(int currentid, int matchid, string dateanswer, bool isRefereshRequired = true)
        {
            return restService.DatingAnswer(currentid, matchid, dateanswer, isRefereshRequired);
        }

        public Task<LastMessageTime> LastMessageTimeUpdate(int userid, string channelid, long timetoken, bool isRefereshRequired = true)
        {
            return restService.LastMessageTimeUpdate(userid, channelid, timetoken, isRefereshRequired);
        }

        public Task<Ragisterdevice> RagisterDevicetoken(int userid, string devicetoken, string environment,string uuid, bool isRefereshRequired = true)
        {
            return restService.RagisterDevicetoken(userid, devicetoken, environment, uuid,isRefereshRequired);
        }

        public Task<Hideuser> Hideuserprofile(int currentid, bool ishide, bool isRefereshRequired = true)
        {
            return restService.Hideuserprofile(currentid, ishide, isRefereshRequired);
        }

        public Task<Unragisterdevice> Unragisterdevicetoken(int currentid, bool isRefereshRequired = true)
        {
            return restService.Unragisterdevicetoken(currentid, isRefereshRequired);
        }

        public Task<Users> Resumelogin(int userid, bool isRefereshRequired = true)
        {
            return restService.Resumelogin(userid, isRefereshRequired);
        }

        public Task<Deleteaccount> Deleteaccount(int currentid,  bool isRefereshRequired = true)
        {
            return restService.Deleteaccount(currentid, isRefereshRequired);
        }

        /// <summary>
        /// Unlike most methods here, AcceptMatch takes its ids as strings rather than int, so
        /// callers must convert them before calling.
        /// </summary>
        public Task<Userlikes> AcceptMatch(string userid, string matchId, bool isRefereshRequired = true)
        {
            return restService.AcceptMatch(userid, matchId, isRefereshRequired);
        }

        /// <summary>
        /// The string is forwarded as given; this class does no encryption or checking.
        /// </summary>
        public Task<Userinfo> Updateprofile(string encryptedData, bool isRefereshRequired = true)
        {
            return restService.Updateprofile(encryptedData, isRefereshRequired);
        }

        public Task<Updatelocation> Updatelocation(int currentid,double Latitude, double Longitude, bool isRefereshRequired = true)
        {
            return restService.Updatelocation(currentid, Latitude,Longitude, isRefereshRequired);
        }

        /// <summary>
        /// Like Login, Signup, Signupdetail and the verification calls, the two password calls have
        /// no isRefereshRequired parameter, so callers cannot pass that flag on these requests.
        /// </summary>
        public Task<Forgotpassworddata> ForgotPasword(string _phone)
        {
            return restService.ForgotPasword(_phone);
        }

        public Task<Passwordrestdata> ForgotPasswordreset(int _userid, string _password)
        {
            return restService.ForgotPasswordreset(_userid, _password);
        }

        /// <summary>
        /// Both notification-count calls return the same NotificationCount type; reading the count
        /// and resetting it are separate requests to the inner service.
        /// </summary>
        public Task<NotificationCount> GetNotificationCount(int _userid,bool isRefereshRequired = true)
        {
            return restService.GetNotificationCount(_userid, isRefereshRequired);
			
        }

        public Task<NotificationCount> ResetNotificationCount(int _userid,bool isRefereshRequired = true)
        {
            return restService.ResetNotificationCount(_userid, isRefereshRequired);
        }
    }
}
