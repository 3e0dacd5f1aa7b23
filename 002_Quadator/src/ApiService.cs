/*
 * Wraps the app's REST endpoints. Each public method builds a form-encoded POST, a multipart POST
 * or a GET with query parameters against Constants.Base_URL plus an endpoint path, then parses the
 * JSON reply into a model with Newtonsoft.Json. An exception inside a method's try block is not
 * rethrown: its message goes into the model's error field and the exception is recorded in
 * Crashlytics. Methods whose path starts with auth/, and the logout call, run BindToken first,
 * which puts the stored bearer token on the shared HttpClient. After parsing,
 * CheckForRefereshTokenv1 saves any new token from the reply's ntk field, and the method then
 * repeats once through App.restmanager with isRefereshRequired false. Login alone builds its own
 * HttpClient, and the sign-up, verification and password-reset calls send no token and never
 * repeat.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading;
using System.Threading.Tasks;
using CrashlyticsKit;
using Quadator.Models;

/// <summary>
/// This class is used to call the api and parse result to respective model.
/// </summary>
namespace Quadator
{
    public class ApiService : IRestService
    {
        /// <summary>
        /// Shared by every method except Login. BindToken sets its default Authorization header,
        /// and that header stays on every later request sent through this client until BindToken
        /// replaces it.
        /// </summary>
        HttpClient client;

        /// <summary>
        /// Creates the shared client once, so all calls made through one ApiService instance reuse
        /// the same connection pool and default headers.
        /// </summary>
        public ApiService()
        {
            client = new HttpClient();
        }

        /// <summary>
        /// This function is currently user for check for login.
        /// </summary>
        /// <returns>The login.</returns>
        /// <param name="_emailid">Email id.</param>
        /// <param name="_password">Password.</param>
        public async Task<Users> Login(string _emailid, string _password)
        {
            // This empty Users is what comes back, with error filled in, when anything in the try
            // fails before deserialization replaces it.
            Users _users = new Users();
            // The URL is Constants.Base_URL followed by the endpoint path. string.Format returns
            // the text unchanged because it has no placeholders, and every method here builds its
            // URL the same way.
            var url = new Uri(string.Format(Constants.Base_URL + "login", string.Empty));
            try
            {
                // Sent as application/x-www-form-urlencoded: userId carries the email argument and
                // password the password argument, and FormUrlEncodedContent percent-encodes any
                // reserved characters in both.
                var keyValues = new List<KeyValuePair<string, string>>
                {

                    new KeyValuePair<string, string>("userId", _emailid),

                    new KeyValuePair<string, string>("password", _password)



                };

                var content = new FormUrlEncodedContent(keyValues);

                // Login uses its own handler chain instead of the shared client. The handler is
                // given a DefaultTimeout of 200 seconds and wraps a fresh HttpClientHandler.
                var handler = new TimeoutHandler
                {
                    DefaultTimeout = TimeSpan.FromSeconds(200),
                    InnerHandler = new HttpClientHandler()
                };
                using (var cts = new CancellationTokenSource())
                {
                    // This local HttpClient shadows the field, so Login never sends a bearer
                    // header that BindToken may have put on the shared client. Disposing the
                    // client at the end of the block also disposes the handler passed to it.
                    using (var client = new HttpClient(handler))

                    {

                        // Turns off HttpClient's built-in 100-second timeout, so that limit does
                        // not end the call before the handler's own timeout.
                        client.Timeout = Timeout.InfiniteTimeSpan;

                        var header = new HttpRequestMessage(HttpMethod.Post, url);

                        header.Content = content;

                        // With the default completion option, SendAsync buffers the whole body
                        // before returning. The response is disposed once its body has been
                        // parsed.
                        using (var response1 = await client.SendAsync(header, cts.Token))
                        {
                            // NullValueHandling.Ignore leaves a member at its default when the
                            // JSON value is null, and MissingMemberHandling.Ignore lets the reply
                            // carry properties the model lacks without throwing. Every method in
                            // this class parses with these same two settings.
                            var settings = new JsonSerializerSettings
                            {
                                NullValueHandling = NullValueHandling.Ignore,
                                MissingMemberHandling = MissingMemberHandling.Ignore
                            };

                            // The body is parsed into Users whatever the status code, so callers
                            // must read success or failure from the parsed fields rather than from
                            // HTTP status.
                            _users = JsonConvert.DeserializeObject<Users>(await response1.Content.ReadAsStringAsync(), settings);


                        }

                    }



                }


            }
            catch (Exception ex)
            {
                // Network failures, timeouts and malformed JSON all end here. The caller gets the
                // message as text in error instead of an exception, and the Crashlytics tag names
                // the method so reports can be traced to it.
                _users.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-login"));
            }
            return _users;
        }


        /// <summary>
        /// This function is used for the first sign up step.
        /// </summary>
        /// <returns>The sign up result.</returns>
        /// <param name="_fullname">fullname.</param>
        /// <param name="_emailid">Email id.</param>
        /// <param name="_password">Password.</param>
        public async Task<Signupdata> Signup(string _fullname,string _emailid, string _password)
        {
            // Same flow as Login, but posted through the shared client with no custom handler.
            Signupdata _Signupdata = new Signupdata();
            var url = new Uri(string.Format(Constants.Base_URL + "signupOne", string.Empty));
            try
            {
                // Three form fields go to signupOne, and no BindToken call is made before sending.
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("fullName", _fullname),
                    new KeyValuePair<string, string>("email", _emailid),
                    new KeyValuePair<string, string>("password", _password)
                };

                // Posting on the shared client means any Authorization header left there by an
                // earlier BindToken still goes out with this request.
                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var resultContent = await rs.Content.ReadAsStringAsync();
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                _Signupdata = JsonConvert.DeserializeObject<Signupdata>(resultContent, settings);


            }
            catch (Exception ex)
            {
                _Signupdata.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Signup"));
            }
            return _Signupdata;
        }

        /// <summary>
        /// Posts the user id and phone number to the phoneNumber endpoint and parses the reply into
        /// Verificationphonedata. Like the other calls that skip BindToken, it never checks for a
        /// refreshed token or repeats itself.
        /// </summary>
        public async Task<Verificationphonedata> Verificationphone(int _userid, string _phone)
        {
            Verificationphonedata _Verificationphonedata = new Verificationphonedata();
            var url = new Uri(string.Format(Constants.Base_URL + "phoneNumber", string.Empty));
            try
            {
                // The int user id is sent as its decimal text, so 42 goes out as "42".
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("userId", _userid.ToString()),
                    new KeyValuePair<string, string>("phone", _phone)
                };

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var resultContent = await rs.Content.ReadAsStringAsync();
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                _Verificationphonedata = JsonConvert.DeserializeObject<Verificationphonedata>(resultContent, settings);
            }
            catch (Exception ex)
            {
                _Verificationphonedata.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Verificationphone"));
            }
            return _Verificationphonedata;
        }

        /// <summary>
        /// Posts the user id and the code, as authCode, to one of two endpoints and parses the
        /// reply into Verificationcodedata. No token is bound and no retry happens.
        /// </summary>
        public async Task<Verificationcodedata> Verificationcode(int _userid, string _code, string _from)
        {
            Verificationcodedata _Verificationcodedata = new Verificationcodedata();
            Uri url;
            // The comparison is exact and case-sensitive. Only "Forgotpassword" selects
            // verifyForgotPassCode; any other value, null included, selects signupTwo.
            if (_from == "Forgotpassword")
            {
                url = new Uri(string.Format(Constants.Base_URL + "verifyForgotPassCode", string.Empty));
            }
            else
            {
                url = new Uri(string.Format(Constants.Base_URL + "signupTwo", string.Empty));
            }
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("userId", _userid.ToString()),
                    new KeyValuePair<string, string>("authCode", _code)
                };

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var resultContent = await rs.Content.ReadAsStringAsync();
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                _Verificationcodedata = JsonConvert.DeserializeObject<Verificationcodedata>(resultContent, settings);
            }
            catch (Exception ex)
            {
                _Verificationcodedata.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Verificationcode"));
            }
            return _Verificationcodedata;
        }

        /// <summary>
        /// Builds a multipart form from the User and posts it to signupThree: first one file part
        /// for each image slot that holds a file, then one text part for each profile field. No
        /// token is bound and no refresh retry happens.
        /// </summary>
        public async Task<Signupdetaildata> Signupdetail(User _user)
        {
            Signupdetaildata _Signupdetaildata = new Signupdetaildata();
            var url = new Uri(string.Format(Constants.Base_URL + "signupThree", string.Empty));
            try
            {
                // Multipart is used rather than form-encoded because image streams travel in the
                // same request as the text fields.
                MultipartFormDataContent form = new MultipartFormDataContent();

                #region part string convert
                var userid = new StringContent(_user.id.ToString());
                var gender = new StringContent(_user.gender);
                var interestedIn = new StringContent(_user.interestedIn);
                // Year, month and day are joined with dashes and no zero padding, so 7 March 1995
                // is sent as 1995-3-7.
                var dob = new StringContent(_user.dob.Year + "-" + _user.dob.Month + "-" + _user.dob.Day);
                var heightFeet = new StringContent(_user.heightFeet.ToString());
                var heightInch = new StringContent(_user.heightInch.ToString());
                var heightStartFeet = new StringContent(_user.heightStartFeet.ToString());
                var heightStartInch = new StringContent(_user.heightStartInch.ToString());
                var heightEndFeet = new StringContent(_user.heightEndFeet.ToString());
                var heightEndInch = new StringContent(_user.heightEndInch.ToString());
                var ageStart = new StringContent(_user.ageStart.ToString());
                var ageEnd = new StringContent(_user.ageEnd.ToString());
                // Optional text fields become an empty string when null or empty, because
                // StringContent cannot wrap a null string. The part is still sent, just blank.
                var fraternitySorority = new StringContent(!string.IsNullOrEmpty(_user.fraternitySorority) ? _user.fraternitySorority : "");
                var ethnicity = new StringContent(!string.IsNullOrEmpty(_user.ethnicity) ? _user.ethnicity : "");
                var tobacco = new StringContent(!string.IsNullOrEmpty(_user.tobacco) ? _user.tobacco : "");
                var alcohol = new StringContent(!string.IsNullOrEmpty(_user.alcohol) ? _user.alcohol : "");
                var exercise = new StringContent(!string.IsNullOrEmpty(_user.exercise) ? _user.exercise : "");
                var haveKids = new StringContent(!string.IsNullOrEmpty(_user.haveKids) ? _user.haveKids : "");
                var wantKids = new StringContent(!string.IsNullOrEmpty(_user.wantKids) ? _user.wantKids : "");
                var education = new StringContent(!string.IsNullOrEmpty(_user.education) ? _user.education : "");
                var political = new StringContent(!string.IsNullOrEmpty(_user.politicalViewpoint) ? _user.politicalViewpoint : "");
                var aboutMe = new StringContent(!string.IsNullOrEmpty(_user.aboutMe) ? _user.aboutMe : "");

                // Coordinates are formatted by double.ToString, which follows the current
                // culture's number format.
                var currentLat = new StringContent(_user.Latitude.ToString());
                var currentLong = new StringContent(_user.Longitude.ToString());
                var currentLocation = new StringContent(!string.IsNullOrEmpty(_user.currentLocation) ? _user.currentLocation : "");

                // suspendedByUser, suspensionReason, subscriptionType, subscriptionCompletion,
                // occupation and socialLink are always sent as empty parts, whatever the User
                // holds.
                var suspendedByUser = new StringContent("");
                var suspensionReason = new StringContent("");

                var subscriptionType = new StringContent("");
                var subscriptionCompletion = new StringContent("");
                var occupation = new StringContent("");
                var socialLink = new StringContent("");
                var mode = new StringContent(!string.IsNullOrEmpty(_user.mode) ? _user.mode: "");
                var preferredFraternity = new StringContent(!string.IsNullOrEmpty(_user.preferredFraternity) ? _user.preferredFraternity : "");
                #endregion

                // Slots without a file are skipped, but the file name keeps the slot's own index.
                // For example, slots [no file, file, file] produce 1newimage.png and
                // 2newimage.png. Every upload is named profileImages, so the field repeats in the
                // body.
                for (int index = 0; index < _user.profileImages.Count; index++)
                {
                    if (_user.profileImages[index].file != null)
                    {
                        // StreamContent reads the stream from GetStream only when the request is
                        // sent, so that stream has to stay readable until PostAsync completes.
                        var fileBytes = new StreamContent(_user.profileImages[index].file.GetStream());
                        fileBytes.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                        {
                            Name = "profileImages",
                            FileName = index + "newimage.png"
                        };
                        fileBytes.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/*");

                        form.Add(fileBytes);
                    }


                }



                // Text parts follow the image parts in the body. Each Add with a name sets the
                // form-data name, and politicalViewpoint goes out under the name political.
                form.Add(userid, "userId");
                form.Add(gender, "gender");
                form.Add(interestedIn, "interestedIn");
                form.Add(dob, "dob");
                form.Add(heightFeet, "heightFeet");
                form.Add(heightInch, "heightInch");
                form.Add(heightStartFeet, "heightStartFeet");
                form.Add(heightStartInch, "heightStartInch");
                form.Add(heightEndFeet, "heightEndFeet");
                form.Add(heightEndInch, "heightEndInch");
                form.Add(ageStart, "ageStart");
                form.Add(ageEnd, "ageEnd");
                form.Add(fraternitySorority, "fraternitySorority");
                form.Add(ethnicity, "ethnicity");
                form.Add(tobacco, "tobacco");
                form.Add(alcohol, "alcohol");
                form.Add(exercise, "exercise");
                form.Add(haveKids, "haveKids");
                form.Add(wantKids, "wantKids");
                form.Add(education, "education");
                form.Add(political, "political");
                form.Add(aboutMe, "aboutMe");

                form.Add(currentLat, "currentLat");
                form.Add(currentLong, "currentLong");
                form.Add(currentLocation, "currentLocation");

                form.Add(suspendedByUser, "suspendedByUser");
                form.Add(suspensionReason, "suspensionReason");

                form.Add(subscriptionType, "subscriptionType");
                form.Add(subscriptionCompletion, "subscriptionCompletion");
                form.Add(occupation, "occupation");
                form.Add(socialLink, "socialLink");
                form.Add(mode, "mode");
                form.Add(preferredFraternity, "preferredFraternity");

                // Sent on the shared client without calling BindToken first.
                var rs = await client.PostAsync(url, form);
                var resultContent = await rs.Content.ReadAsStringAsync();
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                // Parsed into Signupdetaildata whatever the status code, the same model Edituser
                // returns.
                _Signupdetaildata = JsonConvert.DeserializeObject<Signupdetaildata>(resultContent, settings);
            }
            catch (Exception ex)
            {
                _Signupdetaildata.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Signupdetail"));
            }
            return _Signupdetaildata;
        }

        /// <summary>
        /// Posts userId, deviceId (taken from devicetoken), environment and uuid to
        /// auth/addUserDevice under the bearer token. When the reply carries a new token, the call
        /// is repeated once through App.restmanager with isRefereshRequired false, which stops this
        /// method from repeating a second time.
        /// </summary>
        public async Task<Ragisterdevice> RagisterDevicetoken(int userid, string devicetoken, string environment, string uuid, bool isRefereshRequired = true)
        {
            Ragisterdevice _Ragisterdevice = new Ragisterdevice();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/addUserDevice", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("userId", userid.ToString()),
                    new KeyValuePair<string, string>("deviceId", devicetoken),
                    new KeyValuePair<string, string>("environment", environment),
                    new KeyValuePair<string, string>("uuid", uuid)
                };

                // BindToken runs before the request, so the header holds the token most recently
                // saved under Constants.TokenKey. On the repeated call it picks up the token that
                // CheckForRefereshTokenv1 has just stored.
                BindToken();

                // Writes an Info-level log line before the request goes out.
                Helperclass.LogData("apiservice:RagisterDevicetoken called", "Info");
                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Ragisterdevice = JsonConvert.DeserializeObject<Ragisterdevice>(resultContent, settings);

                // CheckForRefereshTokenv1 runs first, so a new token is saved even when
                // isRefereshRequired is false and no retry follows. The retry's result then
                // replaces the first reply entirely.
                if (CheckForRefereshTokenv1(_Ragisterdevice) && isRefereshRequired)
                {
                    _Ragisterdevice = await App.restmanager.RagisterDevicetoken(userid, devicetoken, environment, uuid, false);
                }
            }
            catch (Exception ex)
            {
                _Ragisterdevice.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Ragisterdevice"));
            }
            return _Ragisterdevice;
        }

        /// <summary>
        /// Posts an action, the _status text, from user aId (_userid) toward user bId
        /// (_intersteduser) to auth/setMyLike. userId always comes from Constants.LoginUser rather
        /// than from _userid.
        /// </summary>
        public async Task<Like> Likeresult(int _userid, string _status, int _intersteduser, bool isRefereshRequired = true)
        {
            Like _likes = new Like();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/setMyLike", string.Empty));
            try
            {
                // Building this list reads Constants.LoginUser.id inside the try, so a missing
                // LoginUser ends in the catch and comes back as error text.
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("aId", _userid.ToString()),
                    new KeyValuePair<string, string>("action", _status),
                    new KeyValuePair<string, string>("bId", _intersteduser.ToString()),
                    new KeyValuePair<string, string>("userId", Constants.LoginUser.id.ToString())

                };

                // The token is bound only after the form fields are built, just before posting.
                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _likes = JsonConvert.DeserializeObject<Like>(resultContent, settings);

                // The same one-shot retry as RagisterDevicetoken: the repeated call receives the
                // same three arguments with the flag set to false.
                if (CheckForRefereshTokenv1(_likes) && isRefereshRequired)
                {
                    _likes = await App.restmanager.Likeresult(_userid, _status, _intersteduser, false);
                }
            }
            catch (Exception ex)
            {
                _likes.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-likeresult"));

            }
            return _likes;
        }

        /// <summary>
        /// Fetches the likes list with a GET whose query carries myId (_userid) and the logged-in
        /// user's id as userId.
        /// </summary>
        public async Task<Userlikes> Getmylikes(int _userid, bool isRefereshRequired = true)
        {
            Userlikes _likes = new Userlikes();
            // The URL is built before the try, so Constants.LoginUser must be set before calling.
            // A null there is thrown straight to the caller rather than turned into error text.
            // Ids are appended as plain numbers, e.g. myId=12&userId=12.
            var url = new Uri(string.Format(Constants.Base_URL + "auth/getAllMyLikes?myId=" + _userid + "&userId="+ Constants.LoginUser.id.ToString(), string.Empty));
            try
            {
                BindToken();

                // ResponseHeadersRead makes GetAsync return as soon as the headers arrive, and
                // ReadAsStringAsync below then reads the body.
                var rs = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };
                var resultContent = await rs.Content.ReadAsStringAsync();

                _likes = JsonConvert.DeserializeObject<Userlikes>(resultContent, settings);

                if (CheckForRefereshTokenv1(_likes) && isRefereshRequired)
                {
                    // The retry repeats the GET with the same _userid, and its result replaces
                    // _likes.
                    _likes = await App.restmanager.Getmylikes(_userid, false);
                }
            }
            catch (Exception ex)
            {
                _likes.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Getmylikes"));
            }
            return _likes;
        }

        /// <summary>
        /// Accepts a pending match; the reply carries the passes left.
        /// </summary>
        public async Task<Userlikes> AcceptMatch(string userid, string matchId, bool isRefereshRequired = true)
        {
            // Parses the reply into Userlikes, the same model Getmylikes uses.
            Userlikes _Userlikes = new Userlikes();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/acceptMatch", string.Empty));
            try
            {
                // userid and matchId are strings here and are sent exactly as given, with no
                // number conversion.
                var keyValues = new List<KeyValuePair<string, string>>
                {
                new KeyValuePair<string, string>("userId", userid),
                new KeyValuePair<string, string>("matchId", matchId)
            };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Userlikes = JsonConvert.DeserializeObject<Userlikes>(resultContent, settings);

                // A reply carrying ntk triggers one repeat with the same two strings and the flag
                // set to false.
                if (CheckForRefereshTokenv1(_Userlikes) && isRefereshRequired)
                {
                    _Userlikes = await App.restmanager.AcceptMatch(userid, matchId, false);
                }
            }
            catch (Exception ex)
            {
                _Userlikes.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-AcceptMatch"));

            }
            return _Userlikes;
        }

        /// <summary>
        /// Saves the preferences; data is the signed-in user as Helperclass.CreateTokenforAPIPuttingDatasavingIdorder wraps it.
        /// </summary>
        public async Task<Userinfo> Updateprofile(string encryptedData, bool isRefereshRequired = true)
        {
            // Returns Userinfo, which keeps error text on failure like every other model here.
            Userinfo _Userinfo = new Userinfo();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/updateProfile", string.Empty));
            try
            {
                // userId always comes from Constants.LoginUser. encryptedData is sent as the data
                // field unchanged, and the same string is reused on the retry.
                var keyValues = new List<KeyValuePair<string, string>>
                {
                new KeyValuePair<string, string>("userId", Constants.LoginUser.id.ToString()),
                new KeyValuePair<string, string>("data", encryptedData)
            };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Userinfo = JsonConvert.DeserializeObject<Userinfo>(resultContent, settings);

                if (CheckForRefereshTokenv1(_Userinfo) && isRefereshRequired)
                {
                    _Userinfo = await App.restmanager.Updateprofile(encryptedData, false);
                }
            }
            catch (Exception ex)
            {
                _Userinfo.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Updateprofile"));

            }
            return _Userinfo;
        }

        /// <summary>
        /// Posts myId, matchId and the logged-in user's id to auth/initiateChatStatus and returns
        /// the parsed Chatinitate, repeating once when a refreshed token comes back.
        /// </summary>
        public async Task<Chatinitate> Chatinitate(int _userid, int _chatuserid, bool isRefereshRequired = true)
        {
            Chatinitate _Chatinitate = new Chatinitate();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/initiateChatStatus", string.Empty));
            try
            {
                // Both ids are converted with ToString. Only the userId value depends on
                // Constants.LoginUser.
                var keyValues = new List<KeyValuePair<string, string>>
                {
                new KeyValuePair<string, string>("myId", _userid.ToString()),
                new KeyValuePair<string, string>("matchId", _chatuserid.ToString()),
                new KeyValuePair<string, string>("userId",Constants.LoginUser.id.ToString())

            };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Chatinitate = JsonConvert.DeserializeObject<Chatinitate>(resultContent, settings);

                if (CheckForRefereshTokenv1(_Chatinitate) && isRefereshRequired)
                {
                    _Chatinitate = await App.restmanager.Chatinitate(_userid, _chatuserid, false);
                }
            }
            catch (Exception ex)
            {
                _Chatinitate.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Chatinitate"));

            }
            return _Chatinitate;
        }

        /// <summary>
        /// Reads one user's details with a GET. The query's userId is the user being viewed
        /// (_userid) and myId is loginid, so unlike most calls here the URL does not read
        /// Constants.LoginUser.
        /// </summary>
        public async Task<Userdetail> Getuser(int _userid, int loginid, bool isRefereshRequired = true)
        {
            Userdetail _user = new Userdetail();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/getUser?userId=" + _userid + "&myId="+ loginid, string.Empty));
            try
            {
                BindToken();

                // Unlike Getmylikes, this GetAsync waits until the whole body has been buffered
                // before returning.
                var rs = await client.GetAsync(url);

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();
                _user = JsonConvert.DeserializeObject<Userdetail>(resultContent, settings);

                // The retry passes both ids again, so it asks for the same user.
                if (CheckForRefereshTokenv1(_user) && isRefereshRequired)
                {
                    _user = await App.restmanager.Getuser(_userid, loginid, false);
                }
            }
            catch (Exception ex)
            {
                _user.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Getuser"));
            }
            return _user;
        }

        /// <summary>
        /// Posts a block of matchid by currentid to auth/blockAUser. blockcomment goes out as
        /// blockingReason, and otherReason is always the literal "other".
        /// </summary>
        public async Task<Blockuser> Blockuser(int currentid, int matchid, string blockcomment, bool isRefereshRequired = true)
        {
            Blockuser _Blockuser = new Blockuser();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/blockAUser", string.Empty));
            try
            {
                // blockedById and userId can differ: the first comes from currentid, the second
                // from Constants.LoginUser.
                var keyValues = new List<KeyValuePair<string, string>>
                {

                    new KeyValuePair<string, string>("blockedById", currentid.ToString()),
                    new KeyValuePair<string, string>("blockId", matchid.ToString()),
                    new KeyValuePair<string, string>("blockingReason", blockcomment),
                    new KeyValuePair<string, string>("otherReason", "other"),
                    new KeyValuePair<string, string>("userId", Constants.LoginUser.id.ToString())

                };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Blockuser = JsonConvert.DeserializeObject<Blockuser>(resultContent, settings);

                // When a refreshed token arrives, the block request is sent a second time with the
                // same reason text.
                if (CheckForRefereshTokenv1(_Blockuser) && isRefereshRequired)
                {
                    _Blockuser = await App.restmanager.Blockuser(currentid, matchid, blockcomment, false);
                }
            }
            catch (Exception ex)
            {
                _Blockuser.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Blockuser"));
            }
            return _Blockuser;
        }

        /// <summary>
        /// Posts a date rating to auth/rateTheDate: dateanswer, three double scores, myGender taken
        /// from Constants.LoginUser and matchGender from the caller.
        /// </summary>
        public async Task<Rateuser> Rateuser(int currentid, int matchid, string dateanswer, double picture, double communication, double follow, string matchgender, bool isRefereshRequired = true)
        {
            Rateuser _Rateuser = new Rateuser();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/rateTheDate", string.Empty));
            try
            {
                // Scores are formatted by double.ToString in the current culture. For example, 4.5
                // becomes "4.5" where that culture uses a dot as its decimal separator.
                var keyValues = new List<KeyValuePair<string, string>>
                {

                    new KeyValuePair<string, string>("myId", currentid.ToString()),
                    new KeyValuePair<string, string>("matchId", matchid.ToString()),
                    new KeyValuePair<string, string>("datingAnswer", dateanswer),
                    new KeyValuePair<string, string>("pictureAccuracy", picture.ToString()),
                    new KeyValuePair<string, string>("communicationQuality", communication.ToString()),
                    new KeyValuePair<string, string>("followThrough", follow.ToString()),
                    new KeyValuePair<string, string>("userId", Constants.LoginUser.id.ToString()),
                    new KeyValuePair<string, string>("myGender", Constants.LoginUser.gender),
                    new KeyValuePair<string, string>("matchGender", matchgender)

                };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Rateuser = JsonConvert.DeserializeObject<Rateuser>(resultContent, settings);

                if (CheckForRefereshTokenv1(_Rateuser) && isRefereshRequired)
                {
                    // All seven values are passed again on the retry, so the repeated request
                    // carries the same ratings.
                    _Rateuser = await App.restmanager.Rateuser(currentid, matchid, dateanswer, picture, communication, follow, matchgender, false);
                }
            }
            catch (Exception ex)
            {
                _Rateuser.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Rateuser"));
            }
            return _Rateuser;
        }

        /// <summary>
        /// Builds the same multipart profile form as Signupdetail, plus fullName, phone and an
        /// existingImages JSON list, and posts it to auth/editProfile with the user id also in the
        /// query string. Unlike Signupdetail it binds the token and repeats once on a refreshed
        /// one.
        /// </summary>
        public async Task<Signupdetaildata> Edituser(User _user, bool isRefereshRequired = true)
        {
            Signupdetaildata _Signupdetaildata = new Signupdetaildata();
            // The query carries _user.id, and the same id is sent again as the userId form part.
            var url = new Uri(string.Format(Constants.Base_URL + "auth/editProfile?userId=" + _user.id, string.Empty));
            try
            {
                MultipartFormDataContent form = new MultipartFormDataContent();

                #region part string convert
                // fullName is filled from firstName. firstName, phone, gender and interestedIn are
                // wrapped directly, without the empty-string fallback that the optional fields
                // get.
                var fullName = new StringContent(_user.firstName);
                var phone = new StringContent(_user.phone);
                var userid = new StringContent(_user.id.ToString());
                var gender = new StringContent(_user.gender);
                var interestedIn = new StringContent(_user.interestedIn);
                var dob = new StringContent(_user.dob.Year + "-" + _user.dob.Month + "-" + _user.dob.Day);
                var heightFeet = new StringContent(_user.heightFeet.ToString());
                var heightInch = new StringContent(_user.heightInch.ToString());
                var heightStartFeet = new StringContent(_user.heightStartFeet.ToString());
                var heightStartInch = new StringContent(_user.heightStartInch.ToString());
                var heightEndFeet = new StringContent(_user.heightEndFeet.ToString());
                var heightEndInch = new StringContent(_user.heightEndInch.ToString());
                var ageStart = new StringContent(_user.ageStart.ToString());
                var ageEnd = new StringContent(_user.ageEnd.ToString());
                var fraternitySorority = new StringContent(!string.IsNullOrEmpty(_user.fraternitySorority) ? _user.fraternitySorority : "");
                var ethnicity = new StringContent(!string.IsNullOrEmpty(_user.ethnicity) ? _user.ethnicity : "");
                var tobacco = new StringContent(!string.IsNullOrEmpty(_user.tobacco) ? _user.tobacco : "");
                var alcohol = new StringContent(!string.IsNullOrEmpty(_user.alcohol) ? _user.alcohol : "");
                var exercise = new StringContent(!string.IsNullOrEmpty(_user.exercise) ? _user.exercise : "");
                var haveKids = new StringContent(!string.IsNullOrEmpty(_user.haveKids) ? _user.haveKids : "");
                var wantKids = new StringContent(!string.IsNullOrEmpty(_user.wantKids) ? _user.wantKids : "");
                var education = new StringContent(!string.IsNullOrEmpty(_user.education) ? _user.education : "");
                var political = new StringContent(!string.IsNullOrEmpty(_user.politicalViewpoint) ? _user.politicalViewpoint : "");
                var aboutMe = new StringContent(!string.IsNullOrEmpty(_user.aboutMe) ? _user.aboutMe : "");

                var currentLat = new StringContent(_user.Latitude.ToString());
                var currentLong = new StringContent(_user.Longitude.ToString());
                var currentLocation = new StringContent(!string.IsNullOrEmpty(_user.currentLocation) ? _user.currentLocation : "");

                var suspendedByUser = new StringContent("");
                var suspensionReason = new StringContent("");

                var subscriptionType = new StringContent("");
                var subscriptionCompletion = new StringContent("");
                var occupation = new StringContent("");
                var socialLink = new StringContent("");
                var mode = new StringContent(!string.IsNullOrEmpty(_user.mode) ? _user.mode : "");
                var preferredFraternity = new StringContent(!string.IsNullOrEmpty(_user.preferredFraternity) ? _user.preferredFraternity : "");
                // Gathers the slots that hold no new file but do hold an image path. These are
                // sent as JSON in the existingImages part.
                List<ImageProfiles> existingImages = new List<ImageProfiles>();
                #endregion

                // Worked example: slots [old A, new file, AddButton.png, old B] produce one file
                // part named 1newimage.png and existingImages [A with isProfileImage "true", B
                // with "false"]. Only an old image in slot 0 is ever flagged "true".
                for (int index = 0; index < _user.profileImages.Count; index++)
                {
                    if (_user.profileImages[index].file != null)
                    {
                        var fileBytes = new StreamContent(_user.profileImages[index].file.GetStream());
                        fileBytes.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                        {
                            Name = "profileImages",
                            FileName = index + "newimage.png"
                        };
                        fileBytes.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/*");

                        form.Add(fileBytes);
                    }
                    else
                    {
                        // A slot whose imagePath is exactly AddButton.png is left out of both the
                        // uploads and existingImages.
                        if (_user.profileImages[index].imagePath != "AddButton.png")
                        {
                            existingImages.Add(new ImageProfiles()
                            {
                                path = _user.profileImages[index].imagePath,
                                isProfileImage = index == 0 ? "true" : "false"
                            });
                        }
                    }
                }
                // Serialized with JsonConvert's default settings into a JSON array, so an empty
                // list is sent as [].
                var existingImageObj = new StringContent(JsonConvert.SerializeObject(existingImages));

                form.Add(fullName, "fullName");
                form.Add(phone, "phone");
                form.Add(userid, "userId");
                form.Add(gender, "gender");
                form.Add(interestedIn, "interestedIn");
                form.Add(dob, "dob");
                form.Add(heightFeet, "heightFeet");
                form.Add(heightInch, "heightInch");
                form.Add(heightStartFeet, "heightStartFeet");
                form.Add(heightStartInch, "heightStartInch");
                form.Add(heightEndFeet, "heightEndFeet");
                form.Add(heightEndInch, "heightEndInch");
                form.Add(ageStart, "ageStart");
                form.Add(ageEnd, "ageEnd");
                form.Add(fraternitySorority, "fraternitySorority");
                form.Add(ethnicity, "ethnicity");
                form.Add(tobacco, "tobacco");
                form.Add(alcohol, "alcohol");
                form.Add(exercise, "exercise");
                form.Add(haveKids, "haveKids");
                form.Add(wantKids, "wantKids");
                form.Add(education, "education");
                form.Add(political, "political");
                form.Add(aboutMe, "aboutMe");

                form.Add(currentLat, "currentLat");
                form.Add(currentLong, "currentLong");
                form.Add(currentLocation, "currentLocation");

                form.Add(suspendedByUser, "suspendedByUser");
                form.Add(suspensionReason, "suspensionReason");

                form.Add(subscriptionType, "subscriptionType");
                form.Add(subscriptionCompletion, "subscriptionCompletion");
                form.Add(occupation, "occupation");
                form.Add(socialLink, "socialLink");
                form.Add(mode, "mode");
                form.Add(preferredFraternity, "preferredFraternity");
                form.Add(existingImageObj, "existingImages");

                // BindToken runs only after the whole form is built, just before posting.
                BindToken();

                var rs = await client.PostAsync(url, form);
                var resultContent = await rs.Content.ReadAsStringAsync();
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                _Signupdetaildata = JsonConvert.DeserializeObject<Signupdetaildata>(resultContent, settings);

                if (CheckForRefereshTokenv1(_Signupdetaildata) && isRefereshRequired)
                {
                    // The retry receives the same User, so the form is rebuilt and each image
                    // stream is fetched again through GetStream.
                    _Signupdetaildata = await App.restmanager.Edituser(_user, false);
                }
            }
            catch (Exception ex)
            {
                _Signupdetaildata.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Edituser"));

            }
            return _Signupdetaildata;
        }

        /// <summary>
        /// Posts myId and the logged-in user's id to auth/getMyMatches and returns the parsed
        /// Findmatch, repeating once on a refreshed token.
        /// </summary>
        public async Task<Findmatch> Findmatches(int _userid, bool isRefereshRequired = true)
        {
            Findmatch _Findmatch = new Findmatch();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/getMyMatches", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {

                    new KeyValuePair<string, string>("myId", _userid.ToString()),
                    new KeyValuePair<string, string>("userId", Constants.LoginUser.id.ToString())
                };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Findmatch = JsonConvert.DeserializeObject<Findmatch>(resultContent, settings);

                if (CheckForRefereshTokenv1(_Findmatch) && isRefereshRequired)
                {
                    _Findmatch = await App.restmanager.Findmatches(_userid, false);
                }
            }
            catch (Exception ex)
            {
                _Findmatch.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Findmatch"));
            }
            return _Findmatch;
        }

        /// <summary>
        /// Posts a single answer for a match to auth/datingAnswer, with userId taken from
        /// Constants.LoginUser. It reuses the Rateuser model for the reply, as Rateuser does.
        /// </summary>
        public async Task<Rateuser> DatingAnswer(int currentid, int matchid, string dateanswer, bool isRefereshRequired = true)
        {
            Rateuser _Rateuser = new Rateuser();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/datingAnswer", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("myId", currentid.ToString()),
                    new KeyValuePair<string, string>("matchId", matchid.ToString()),
                    new KeyValuePair<string, string>("answer", dateanswer),
                    new KeyValuePair<string, string>("userId", Constants.LoginUser.id.ToString())
                };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Rateuser = JsonConvert.DeserializeObject<Rateuser>(resultContent, settings);

                // The repeated request sends the same answer text with the flag set to false.
                if (CheckForRefereshTokenv1(_Rateuser) && isRefereshRequired)
                {
                    _Rateuser = await App.restmanager.DatingAnswer(currentid, matchid, dateanswer, false);
                }
            }
            catch (Exception ex)
            {
                _Rateuser.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-DatingAnswer"));
            }
            return _Rateuser;
        }



        /// <summary>
        /// Posts the last-read position of a chat channel to auth/updateLastRead. The long
        /// timetoken goes out as its full decimal text in lastRead, with no floating-point
        /// rounding.
        /// </summary>
        public async Task<LastMessageTime> LastMessageTimeUpdate(int userid, string channelid, long timetoken, bool isRefereshRequired = true)
        {
            LastMessageTime _LastMessageTime = new LastMessageTime();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/updateLastRead", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {

                    new KeyValuePair<string, string>("myId", userid.ToString()),

                    new KeyValuePair<string, string>("channelId", channelid),

                    new KeyValuePair<string, string>("lastRead", timetoken.ToString()),

                    new KeyValuePair<string, string>("userId", Constants.LoginUser.id.ToString())

                };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _LastMessageTime = JsonConvert.DeserializeObject<LastMessageTime>(resultContent, settings);

                // A reply carrying ntk triggers one repeat with the same channel and timetoken.
                if (CheckForRefereshTokenv1(_LastMessageTime) && isRefereshRequired)
                {
                    _LastMessageTime = await App.restmanager.LastMessageTimeUpdate(userid, channelid, timetoken, false);
                }
            }
            catch (Exception ex)
            {
                _LastMessageTime.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-LastMessageTimeUpdate"));
            }
            return _LastMessageTime;
        }

        /// <summary>
        /// Reads the token saved under Constants.TokenKey and sets it as the Bearer Authorization
        /// default header on the shared client. When Constants.UseTokens is false nothing changes,
        /// so any earlier header stays. Because the header is a default, it also goes out on later
        /// calls that never call BindToken.
        /// </summary>
        public void BindToken()
        {
            if (Constants.UseTokens)
                this.client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Helperclass.GetFromSharedPref(Constants.TokenKey));
        }

        /// <summary>
        /// Returns true when tokens are in use and the reply's ntk holds a non-blank value, and
        /// every caller treats that as the signal to repeat its request once. Any exception, such
        /// as a null reply, is recorded and returns false, so no retry happens.
        /// </summary>
        public bool CheckForRefereshTokenv1(ModelBase data)
        {
            bool isvalid = false;
            try
            {
                // On this path ntk is copied into Constants.LoginUser.token before anything is
                // saved.
                if (Constants.UseTokens && !string.IsNullOrWhiteSpace(data.ntk))
                {
                    Constants.LoginUser.token = data.ntk;
                    // The token is written to shared preferences, where BindToken reads it, only
                    // for a logged-in user with an id above 0. With an id of 0, the new token
                    // lives only in LoginUser.token.
                    if (Constants.LoginUser != null && Constants.LoginUser.id > 0)
                    {
                        Helperclass.SaveInSharedPref(Constants.TokenKey, data.ntk);
                    }
                    isvalid = true;
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-CheckForRefereshTokenv1"));
            }
            return isvalid;
        }

        /// <summary>
        /// Posts currentid and the ishide flag as potentialMatchStatus to
        /// auth/potentialMatchesStatus. bool.ToString sends true as "True" and false as "False".
        /// </summary>
        public async Task<Hideuser> Hideuserprofile(int currentid, bool ishide, bool isRefereshRequired = true)
        {
            Hideuser _Hideuser = new Hideuser();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/potentialMatchesStatus", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {
                new KeyValuePair<string, string>("userId", currentid.ToString()),

                new KeyValuePair<string, string>("potentialMatchStatus", ishide.ToString())

            };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Hideuser = JsonConvert.DeserializeObject<Hideuser>(resultContent, settings);

                // The retry passes the same flag value, so both requests ask for the same state.
                if (CheckForRefereshTokenv1(_Hideuser) && isRefereshRequired)
                {
                    _Hideuser = await App.restmanager.Hideuserprofile(currentid, ishide, false);
                }
            }
            catch (Exception ex)
            {
                _Hideuser.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Hideuserprofile"));
            }
            return _Hideuser;
        }

        /// <summary>
        /// Posts the user id, a device id and the lower-cased platform name as environment to the
        /// logout endpoint, using the bearer token and the single refresh retry.
        /// </summary>
        public async Task<Unragisterdevice> Unragisterdevicetoken(int currentid, bool isRefereshRequired = true)
        {
            Unragisterdevice _Unragisterdevice = new Unragisterdevice();
            var url = new Uri(string.Format(Constants.Base_URL + "logout", string.Empty));
            try
            {
                string deviceId = "";
                // Prefers the in-memory Constants.DeviceToken. When that is null, empty or
                // whitespace, it falls back to the id saved under Constants.MyDeviceIdKey.
                if (string.IsNullOrEmpty(Constants.DeviceToken) || string.IsNullOrWhiteSpace(Constants.DeviceToken))
                {
                    deviceId = Helperclass.GetFromSharedPref(Constants.MyDeviceIdKey);
                }
                else
                {
                    deviceId = Constants.DeviceToken;
                }
                // The chosen id is logged at Info level before the request is built.
                Helperclass.LogData("UNragister device ID- " + deviceId, "Info");
                // environment is App.currentPlatform passed through ToLower, so "Android" would be
                // sent as "android".
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("userId", currentid.ToString()),

                    new KeyValuePair<string, string>("deviceId", deviceId),

                    new KeyValuePair<string, string>("environment", App.currentPlatform.ToLower())

                };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Unragisterdevice = JsonConvert.DeserializeObject<Unragisterdevice>(resultContent, settings);

                if (CheckForRefereshTokenv1(_Unragisterdevice) && isRefereshRequired)
                {
                    // The retry runs the device-id choice again, so it can pick up a
                    // Constants.DeviceToken set in the meantime.
                    _Unragisterdevice = await App.restmanager.Unragisterdevicetoken(currentid, false);
                }
            }
            catch (Exception ex)
            {
                _Unragisterdevice.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Unragisterdevicetoken"));
            }
            return _Unragisterdevice;
        }

        /// <summary>
        /// Posts only the user id to auth/resumeSession and relies on the stored bearer token to
        /// identify the session.
        /// </summary>
        public async Task<Users> Resumelogin(int userid, bool isRefereshRequired = true)
        {

            Users _Users = new Users();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/resumeSession", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {

                    new KeyValuePair<string, string>("userId", userid.ToString())

                };


                // The token is read here only to decide whether to go on. BindToken reads it again
                // itself.
                string authtoken = Helperclass.GetFromSharedPref(Constants.TokenKey);


                // Without a stored token the method returns at once with error "Invalid Session"
                // and sends nothing. That early return skips both the retry logic and the catch
                // block.
                if (!string.IsNullOrEmpty(authtoken) && !string.IsNullOrWhiteSpace(authtoken))
                {
                    // BindToken still sets no header when Constants.UseTokens is false, even with
                    // a token stored.
                    BindToken();
                }
                else
                {
                    _Users.error = "Invalid Session";
                    return _Users;
                }


                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Users = JsonConvert.DeserializeObject<Users>(resultContent, settings);

                if (CheckForRefereshTokenv1(_Users) && isRefereshRequired)
                {
                    // The retry replaces _Users, so callers get the reply from the second request
                    // rather than the one that carried the new token.
                    _Users = await App.restmanager.Resumelogin(userid, false);
                }

            }
            catch (Exception ex)
            {
                _Users.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Resumelogin"));

            }
            return _Users;
        }

        /// <summary>
        /// Posts the user id to auth/deleteUser with the usual token binding and one repeat on a
        /// refreshed token.
        /// </summary>
        public async Task<Deleteaccount> Deleteaccount(int currentid, bool isRefereshRequired = true)
        {
            Deleteaccount _Deleteaccount = new Deleteaccount();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/deleteUser", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("userId", currentid.ToString())

            };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Deleteaccount = JsonConvert.DeserializeObject<Deleteaccount>(resultContent, settings);

                if (CheckForRefereshTokenv1(_Deleteaccount) && isRefereshRequired)
                {
                    _Deleteaccount = await App.restmanager.Deleteaccount(currentid, false);
                }
            }
            catch (Exception ex)
            {
                _Deleteaccount.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Deleteaccount"));

            }
            return _Deleteaccount;
        }

        /// <summary>
        /// Posts the coordinates to auth/updateLocation as currentLat and currentLong, the same
        /// field names Signupdetail and Edituser use. The doubles are formatted by ToString in the
        /// current culture.
        /// </summary>
        public async Task<Updatelocation> Updatelocation(int currentid, double Latitude, double Longitude, bool isRefereshRequired = true)
        {
            Updatelocation _Updatelocation = new Updatelocation();
            var url = new Uri(string.Format(Constants.Base_URL + "auth/updateLocation", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("userId", currentid.ToString()),
                    new KeyValuePair<string, string>("currentLat", Latitude.ToString()),
                    new KeyValuePair<string, string>("currentLong", Longitude.ToString())

                };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _Updatelocation = JsonConvert.DeserializeObject<Updatelocation>(resultContent, settings);

                if (CheckForRefereshTokenv1(_Updatelocation) && isRefereshRequired)
                {
                    // The retry sends the same two coordinates, not fresh readings.
                    _Updatelocation = await App.restmanager.Updatelocation(currentid, Latitude, Longitude, false);
                }

            }
            catch (Exception ex)
            {
                _Updatelocation.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-Updatelocation"));

            }
            return _Updatelocation;
        }

        /// <summary>
        /// Posts the phone number to checkNumberGetCode with no token and no retry, and parses the
        /// reply into Forgotpassworddata.
        /// </summary>
        public async Task<Forgotpassworddata> ForgotPasword(string _phone)
        {
            Forgotpassworddata _Forgotpassworddata = new Forgotpassworddata();
            var url = new Uri(string.Format(Constants.Base_URL + "checkNumberGetCode", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("phone", _phone)
                };

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var resultContent = await rs.Content.ReadAsStringAsync();
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                _Forgotpassworddata = JsonConvert.DeserializeObject<Forgotpassworddata>(resultContent, settings);
            }
            catch (Exception ex)
            {
                _Forgotpassworddata.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-ForgotPasword"));
            }
            return _Forgotpassworddata;
        }

        /// <summary>
        /// Posts the user id and new password to resetPassword with no token and no retry, parsing
        /// the reply into Passwordrestdata.
        /// </summary>
        public async Task<Passwordrestdata> ForgotPasswordreset(int _userid, string _password)
        {
            Passwordrestdata _Passwordrestdata = new Passwordrestdata();
            var url = new Uri(string.Format(Constants.Base_URL + "resetPassword", string.Empty));
            try
            {
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("userId", _userid.ToString()),
                    new KeyValuePair<string, string>("password", _password)
                };

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var resultContent = await rs.Content.ReadAsStringAsync();
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                _Passwordrestdata = JsonConvert.DeserializeObject<Passwordrestdata>(resultContent, settings);
            }
            catch (Exception ex)
            {
                _Passwordrestdata.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-ForgotPasswordreset"));
            }
            return _Passwordrestdata;
        }

        /// <summary>
        /// Reads counts with a GET on auth/getCount. The URL is concatenated directly with userId
        /// in the query, e.g. getCount?userId=12.
        /// </summary>
        public async Task<NotificationCount> GetNotificationCount(int currentid, bool isRefereshRequired = true)
        {
            NotificationCount _NotificationCount = new NotificationCount();
            var url = new Uri(Constants.Base_URL + "auth/getCount?userId=" + currentid);
            try
            {
                BindToken();

                // ResponseHeadersRead returns once headers arrive, and the body is read in full by
                // ReadAsStringAsync.
                var rs = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _NotificationCount = JsonConvert.DeserializeObject<NotificationCount>(resultContent, settings);

                if (CheckForRefereshTokenv1(_NotificationCount) && isRefereshRequired)
                {
                    _NotificationCount = await App.restmanager.GetNotificationCount(currentid, false);
                }
            }
            catch (Exception ex)
            {
                _NotificationCount.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-NotificationCount"));

            }
            return _NotificationCount;
        }

        /// <summary>
        /// Resets the notification count asynchronously
        /// </summary>
        /// <returns>The notification count.</returns>
        /// <param name="currentid">Currentid.</param>
        public async Task<NotificationCount> ResetNotificationCount(int currentid, bool isRefereshRequired = true)
        {
            NotificationCount _NotificationCount = new NotificationCount();
            var url = new Uri(Constants.Base_URL + "auth/saveCount");
            try
            {
                // Only userId is posted to auth/saveCount. The reply is parsed into the same
                // NotificationCount model that GetNotificationCount uses.
                var keyValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("userId", currentid.ToString())

                };

                BindToken();

                var rs = await client.PostAsync(url, new FormUrlEncodedContent(keyValues));
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                var resultContent = await rs.Content.ReadAsStringAsync();

                _NotificationCount = JsonConvert.DeserializeObject<NotificationCount>(resultContent, settings);

                // When a refreshed token arrives, the reset is sent a second time for the same
                // user id.
                if (CheckForRefereshTokenv1(_NotificationCount) && isRefereshRequired)
                {
                    _NotificationCount = await App.restmanager.ResetNotificationCount(currentid, false);
                }
            }
            catch (Exception ex)
            {
                _NotificationCount.error = ex.Message;
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Apiservice-NotificationCount"));

            }
            return _NotificationCount;
        }
    }
}
