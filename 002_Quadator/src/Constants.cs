/*
 * Holds the app's shared configuration, preference keys, mutable session state and alert texts,
 * all as static members of one class. Base_URL and ChatOrigin are read from the process
 * environment when the class is first used. Helperclass reads and writes the session fields:
 * getUserdetail fills LoginUser, Registerdevicetoken sets lastDeviceToken once the server accepts
 * a token, and Profiledelete resets the session and clears the saved preferences. The alert texts
 * are constants, and those containing {0} are format strings.
 */
using System;
using System.Collections.Generic;

namespace Quadator
{
    /// <summary>
    /// Settings, preference keys, app-wide state and the texts of the alerts. Base_URL and
    /// ChatOrigin come from the settings QUADATOR_API_URL and QUADATOR_CHAT_URL and default to
    /// the local server; both end with "/".
    /// </summary>
    public static class Constants
    {
        #region Settings
        /// <summary>
        /// Read once, when the class is first used, so a later change to QUADATOR_API_URL has no
        /// effect. The ?? fallback covers only an unset variable: one set to an empty string gives
        /// an empty Base_URL, not the local address.
        /// </summary>
        public static string Base_URL = Environment.GetEnvironmentVariable("QUADATOR_API_URL") ?? "http://127.0.0.1:5080/";
        /// <summary>
        /// Static fields initialize in the order written, so Base_URL is already set here; with
        /// QUADATOR_CHAT_URL unset, ChatOrigin copies that string and does not follow later
        /// assignments to Base_URL.
        /// </summary>
        public static string ChatOrigin = Environment.GetEnvironmentVariable("QUADATOR_CHAT_URL") ?? Base_URL;
        public const bool UseTokens = true;
        /// <summary>
        /// Includes its leading '+', the same sign PhoneNumberMaskBehavior.Format puts before any
        /// digits beyond the last ten.
        /// </summary>
        public const string CountryCode = "+1";
        public const int maxProfileImagesCount = 5;
        public const double TimeIntervalForLocationcheck = 300;
        public const double TimeIntervalForUnreadmessage = 30;
        public const double TimeIntervalForGettingHeartBeat = 10;
        public const double TimeIntervalForUpdatingTheTimeToken = 5;
        public const int HeartBeatRetrialCount = 20;
        /// <summary>The plan of the signed-in user when it has a paid one ("7" or "21" days).</summary>
        public static string placetopay = "";
        /// <summary>Where the signed-in user is kept on the device (Helperclass.storeUserdetail).</summary>
        public static string AppFolder => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        /// <summary>
        /// Helperclass.storeUserdetail writes, and getUserdetail reads, the file at AppFolder plus
        /// this name; getUserdetail returns null while that file does not exist, so changing the
        /// name loses the kept user.
        /// </summary>
        public const string _LoginuserfileName = "loginuser.json";
        #endregion

        #region Preference keys
        /// <summary>
        /// These are keys for SaveInSharedPref and GetFromSharedPref. The user id is kept as text:
        /// LocationStartTracking parses it only when LoginUser is null or its id is 0 or less, and
        /// an unset key reads as "", parses to 0 and skips the location update.
        /// </summary>
        public const string UseridKey = "UserId";
        public const string TokenKey = "Token";
        /// <summary>
        /// Helperclass.Profiledelete calls Preferences.Clear, which removes the values under all
        /// three keys at once.
        /// </summary>
        public const string MyDeviceIdKey = "DeviceId";
        #endregion

        #region State
        /// <summary>
        /// Null while no one is signed in; Profiledelete sets it back to null, and
        /// LocationStartTracking copies each new position into it before sending that position.
        /// </summary>
        public static User LoginUser;
        /// <summary>
        /// Registerdevicetoken reads this once, before starting its thread, so a token assigned
        /// during a registration is sent only by a later call.
        /// </summary>
        public static string DeviceToken;
        /// <summary>
        /// Set only after the server accepted a token and reset to empty by Profiledelete, so it
        /// differs from DeviceToken while the current token is unregistered.
        /// </summary>
        public static string lastDeviceToken = "";
        public static int DeviceTokenReccurence;
        public static string[] ethnicity;
        /// <summary>
        /// Starts as an empty list shared by every page; items stay until a caller removes them or
        /// replaces the list.
        /// </summary>
        public static List<ProfileImage> ChangedProfileImages = new List<ProfileImage>();
        public static bool LocationWaitflag;
        public static bool isEditProfileOpen;
        public static bool isProfileOpen;
        public static bool unreadmassage;
        public static int passMatches, passMessages, passBonusDates;

        /// <summary>Keeps the passes left after a pending match was accepted.</summary>
        public static void SetpassCount(int matches, int messages, int bonusdates)
        {
            // All three parameters are int, so a call that swaps two arguments still builds; the
            // order is matches, messages, bonus dates.
            passMatches = matches;
            passMessages = messages;
            passBonusDates = bonusdates;
        }
        #endregion

        #region Messages
        public const string internet_connectivity_check = "Please check your internet connection and try again.";
        public const string servernotavailable = "The server is not available right now. Please try again later.";
        public const string servernotreachable = "The server could not be reached. Please try again later.";
        public const string Isprofiledelete = "Your profile no longer exists. Please sign in or sign up again.";

        public const string user_nullcheck = "Please enter your first name.";
        public const string email_nullcheck = "Please enter your email address.";
        public const string email_validcheck = "Please enter a valid email address.";
        public const string password_nullcheck = "Please enter your password.";
        public const string Login_user_validcheck = "There is no account with this email address.";
        public const string Login_password_validcheck = "The password is incorrect.";
        public const string Login_useridcheck = "This email address is already registered. Please log in.";
        public const string partially_signup = "This email address is already registered with other details. Please log in or use the name and password you signed up with.";

        public const string phone_nullcheck = "Please enter your phone number.";
        /// <summary>
        /// Ten digits fill the whole local mask of PhoneNumberMaskBehavior.Format. An eleventh
        /// moves the first digit into the '+' prefix: 15551234567 shows as +1 (555) 123-4567.
        /// </summary>
        public const string phone_lengthcheck = "Please enter a phone number of at least 10 digits.";
        public const string phone_validcheck = "Please enter a valid phone number.";
        public const string phone_validcheck1 = "This phone number is already verified with another account.";
        public const string code_validcheck = "Please enter the verification code you received.";
        public const string restcode_validcheck = "This code is not valid. Please request a new one.";
        public const string forgotphone_validcheck = "There is no account with this phone number.";
        public const string forgotphone_multipleaccounts = "This phone number belongs to more than one account. Please contact support.";

        public const string resetpassword_nullcheck = "Please enter a new password.";
        public const string resetconfirpassword_nullcheck = "Please confirm your new password.";
        public const string matchpassword_check = "The passwords do not match.";
        public const string passwordreset_notmatchwithprevious = "The new password must be different from your previous password.";
        public const string passwordreset_timeout = "The reset request timed out. Please try again.";
        public const string passwordreset_multipleattempt = "Too many attempts. Please wait a while and try again.";
        public const string passwordreset_invalid = "This password reset request is not valid. Please start again.";

        public const string gender_nullcheck = "Please choose your gender.";
        public const string interestedIn_nullcheck = "Please choose who you are interested in.";
        public const string height_nullcheck = "Please choose your height.";
        public const string dob_nullcheck = "Please choose your date of birth.";
        public const string fraternitySorority_nullcheck = "Please tell us whether you are in a fraternity or sorority.";
        public const string ethnicity_nullcheck = "Please choose at least one ethnicity.";
        public const string tobacco_nullcheck = "Please tell us how often you use tobacco.";
        public const string alcohol_nullcheck = "Please tell us how often you drink.";
        public const string exercise_nullcheck = "Please tell us how often you exercise.";
        public const string haveKids_nullcheck = "Please tell us whether you have kids.";
        public const string wantKids_nullcheck = "Please tell us whether you want kids.";
        public const string income_nullcheck = "Please choose your education.";
        public const string political_nullcheck = "Please choose your political view.";
        public const string Picture_nullcheck = "Please add at least one photo.";
        public const string aboutMe_nullcheck = "Please write something about yourself.";
        public const string Remove_lastpic = "You need at least one photo, so this one cannot be removed.";
        public const string Remove_pic = "Do you want to remove this photo?";

        public const string ageStart_nullcheck = "Please choose the minimum age.";
        public const string ageEnd_nullcheck = "Please choose the maximum age.";
        public const string agevalid = "The minimum age must not be greater than the maximum age.";
        public const string agesearch = "Your own age must be within the age range you search for.";
        /// <summary>
        /// Helperclass.Getheightlist stores heights as feet.inches decimals, so 5'11'' is 5.11 and
        /// sorts below 6'0'' at 6.00, which keeps start-and-end comparisons in order.
        /// </summary>
        public const string heightStart_nullcheck = "Please choose the minimum height.";
        public const string heightEnd_nullcheck = "Please choose the maximum height.";
        public const string preferredFraternity_nullcheck = "Please tell us whether your match should be in a fraternity or sorority.";
        public const string signup_verificationcheck = "Your phone number is not verified yet. Please verify it first.";
        public const string signup_active = "Your account is already active. Please log in.";
        public const string Image_Limit_Size = "A photo is too large. Please choose a smaller one.";

        public const string No_matches = "There are no new profiles for you right now. Please try again later.";
        public const string DailyMatchlimit = "You have reached today's limit of likes. Come back tomorrow.";
        public const string profiledefaultImages = "This profile has no photo here yet.";
        public const string authenticity_nullcheck = "Please rate how accurate the pictures were.";
        /// <summary>
        /// Texts with {0} are string.Format patterns taking one argument. Where {0} appears twice,
        /// both uses take that argument: with X, female_male_Receive_Match_success reads "You and X
        /// like each other! X will start the conversation."
        /// </summary>
        public const string same_gender_Match_success = "You and {0} like each other!";
        public const string female_male_Initiate_Match_success = "You and {0} like each other! You make the first move: start the conversation.";
        public const string female_male_Receive_Match_success = "You and {0} like each other! {0} will start the conversation.";
        public const string Male_female_Initite_Match_success = "You and {0} like each other! {0} will start the conversation.";
        public const string Male_female_Receive_Match_success = "You and {0} like each other! You make the first move: start the conversation.";

        public const string genderpreference = "Please choose who you want to see.";
        public const string politicalbelief = "Please choose whether political beliefs matter to you.";
        public const string DateMe = "Please choose who can see you.";
        public const string OpenFor = "Please choose who you are open for.";
        public const string apierrormessage = "Your preferences could not be saved. Please try again.";
        public const string NOTFOUND = "You have not blocked anyone.";
        public const string profileimage_emptycheck = "Please add your first photo.";
        public const string first_profileimage_email_not_found = "Your account has no valid email address. Please add one before you continue.";
        public const string deleteaccount = "Do you really want to delete your account? This cannot be undone.";
        public const string delete_sucess = "Your account has been deleted.";
        #endregion
    }
}
