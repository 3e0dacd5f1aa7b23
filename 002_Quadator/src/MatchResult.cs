/*
 * Models the server's matchmaking replies: like results, pending and completed matches, user
 * profiles, ratings and simple status replies. Most response types pair ModelBase's error, message
 * and ntk with a typed data payload, and many of those payloads carry only a result string.
 * MyLikes is the shared profile shape: MyLike groups lists of it, Match extends it with average
 * ratings, and Userdetail and Findmatch carry Match. MyLikes raises change notifications only for
 * its last-message text, its read text and its time token; its other setters raise nothing.
 */
using System;
using System.Collections.Generic;

namespace Quadator
{
    /// <summary>
    /// A minimal match tile: display name, image source, three status flags and a color code kept
    /// as a string.
    /// </summary>
    public class MatchProfile
    {
        public string MatchProfileName { get; set; }
        public string src { get; set; }
        public bool online { get; set; }
        public bool Read { get; set; }
        public bool clock { get; set; }
        public string colorcode { get; set; }
    }

    public class Likeresult
    {
        public string result { get; set; }
        public string mode { get; set; }

        /// <summary>
        /// The day's like count, reported alongside the like result and mode.
        /// </summary>
        public int todaysLikeCount { get; set; }
    }

    public class Like : ModelBase
    {
        public Likeresult data { get; set; }
    }

    /// <summary>
    /// A profile record that is also bindable. Only the three chat-summary properties with explicit
    /// setters notify, and Match inherits that behaviour.
    /// </summary>
    public class MyLikes :  System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public string lastmessage
        {
            get { return _lastmessage; }
            set
            {
                _lastmessage = value;
                this.OnPropertyChanged("lastmessage");
            }
        }
        /// <summary>
        /// A public backing field, so assigning it directly skips the lastmessage notification. It
        /// starts as an empty string rather than null.
        /// </summary>
        public string _lastmessage = "";

        public string readmessage
        {
            get { return _readmessage; }
            set
            {
                _readmessage = value;
                this.OnPropertyChanged("readmessage");
            }
        }
        /// <summary>
        /// This field starts with a fixed non-empty string, unlike _lastmessage. Writing the field
        /// directly bypasses the readmessage notification.
        /// </summary>
        public string _readmessage = "HelveticaNeue";

        public string likedDirection { get; set; }
        public int manA { get; set; }
        public int womanB { get; set; }
        public string aLikesB { get; set; }
        public string isChatInitiated { get; set; }
        /// <summary>
        /// Nullable, so an absent value stays null instead of defaulting to 0;
        /// numberOfDaysSinceMatch works the same way.
        /// </summary>
        public int? chatInitiatedBy { get; set; }

        /// <summary>
        /// The public backing field for lastmessagetimetoken. Setting the property raises the
        /// change event; setting this field does not.
        /// </summary>
        public long _lastmessagetimetoken;
        public long lastmessagetimetoken
        {
            get { return _lastmessagetimetoken; }
            set
            {
                _lastmessagetimetoken = value;
                this.OnPropertyChanged("lastmessagetimetoken");
            }
        }
        public string matchTimeMode { get; set; }
        public int userId { get; set; }
        public string matchId { get; set; }
        public int id { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string uuid { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public double profileRating { get; set; }
        public double communicationRating { get; set; }
        public double followRating { get; set; }
        public double rating { get; set; }
        public string gender { get; set; }
        public string interestedIn { get; set; }
        public string location { get; set; }
        /// <summary>
        /// If never assigned, dob stays default(DateTime), which is DateTime.MinValue, because the
        /// type is not nullable; createdOn and matchedOn behave the same.
        /// </summary>
        public DateTime dob { get; set; }
        public int age { get; set; }
        public string mode { get; set; }
        public int ageStart { get; set; }
        public int ageEnd { get; set; }
        /// <summary>
        /// Height appears both as total inches here and as separate feet and inch values further
        /// down. The class derives neither form from the other.
        /// </summary>
        public int heightInches { get; set; }
        public int heightInchesStart { get; set; }
        public int heightInchesEnd { get; set; }
        public string income { get; set; }
        public string exercise { get; set; }
        public string education { get; set; }
        public string alcohol { get; set; }
        public string tobacco { get; set; }
        public string haveKids { get; set; }
        public string wantKids { get; set; }
        public string fraternitySorority { get; set; }
        public string politicalViewpoint { get; set; }
        public string aboutMe { get; set; }
        public string currentLat { get; set; }
        public string currentLong { get; set; }
        public string currentLocation { get; set; }
        public string profileStatus { get; set; }
        public string suspendedBy { get; set; }
        public string suspensionReason { get; set; }
        public string subscriptionType { get; set; }
        public string subscriptionCompletion { get; set; }
        public string occupation { get; set; }
        public string socialLinks { get; set; }
        public DateTime createdOn { get; set; }
        public int heightFeet { get; set; }
        public int heightInch { get; set; }
        public int heightStartFeet { get; set; }
        public int heightStartInch { get; set; }
        public int heightEndFeet { get; set; }
        public int heightEndInch { get; set; }
        public string error { get; set; }
        public string popupEligibility { get; set; }
        public string popupDate { get; set; }
        public int? numberOfDaysSinceMatch { get; set; }
        public DateTime matchedOn { get; set; }
        public string myAction { get; set; }
        public string matchAction { get; set; }
        public List<ProfileImage> profileImages { get; set; }

        /// <summary>
        /// Returns the first image whose isProfileImage, lowercased, equals "true", so "True" also
        /// matches. With no flagged image it falls back to the first image, and with a null or
        /// empty list it returns an empty string. Example: [{a,"false"},{b,"TRUE"}] gives b, while
        /// [{a,"false"},{b,"no"}] gives a.
        /// </summary>
        public string GetProfilePic()
        {
            string result = "";
            if (profileImages != null && profileImages.Count > 0)
            {
                var istrue = profileImages.Find(x => x.isProfileImage.ToLower() == "true");
                if (istrue != null)
                {
                    result = istrue.imagePath;
                }
                else
                {
                    result = profileImages[0].imagePath;
                }
            }
            return result;
        }

        public string view { get; set; }
        public string distanceMilesFromMe { get; set; }
        public int hoursToMatchExpiry { get; set; }
        public string alreadyRatedByMe { get; set; }
        public string alreadyRatedByOther { get; set; }
        public string channel { get; set; }
        public string ethnicity { get; set; }

        public long lastTimeStamp { get; set; }
        public string amIBlocked { get; set; }
        public string preferredFraternity { get; set; }
        public int likeCount { get; set; }
        public string potentialMatches { get; set; }
        public string alreadyRated { get; set; }
        /// <summary>
        /// This distance is a double, whereas distanceMilesFromMe is a string.
        /// </summary>
        public double distanceKMFromMe { get; set; }

        public string myDatingAnswer { get; set; }
        public string matchDatingAnswer { get; set; }
        public string bothInitiatedChat { get; set; }

        public string firstChat { get; set; }

        /// <summary>
        /// Returns early when no handler is attached; otherwise it raises the event with the name
        /// the setter passes as a literal. It is virtual, so derived types such as Match may
        /// override it.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// The likes payload: pending matches, completed matches and blocked profiles, each a list of
    /// MyLikes, plus the remaining pass counts.
    /// </summary>
    public class MyLike
    {
        public List<MyLikes> myPendingMatch { get; set; }
        public List<MyLikes> myCompletedMatch { get; set; }
        public PassCounts passCounts { get; set; }
        public List<MyLikes> blockedProfileList { get; set; }
    }

    /// <summary>
    /// The passes left after a pending match was accepted; its text is their total.
    /// </summary>
    public class PassCounts
    {
        public int matches { get; set; }
        public int messages { get; set; }
        public int bonusDates { get; set; }

        /// <summary>
        /// The three ints are added before conversion, so matches 2, messages 1 and bonusDates 0
        /// give "3".
        /// </summary>
        public override string ToString()
        {
            return (matches + messages + bonusDates).ToString();
        }
    }

    /// <summary>
    /// Another user's profile as the server sends it (getUser, suggestions): a MyLikes with the
    /// platform-wide average ratings.
    /// </summary>
    public class Match : MyLikes
    {
        public double quadatorProfileRating { get; set; }
        public double quadatorCommunicationRating { get; set; }
        public double quadatorFollowRating { get; set; }
        public double quadatorAverageRating { get; set; }
    }

    /// <summary>
    /// Identifies a pending match from a notification: who liked (indentifierId) and the match.
    /// </summary>
    public class UserMatchlist
    {
        public int indentifierId { get; set; }
        public int matchId { get; set; }
    }
    /// <summary>
    /// The response wrapper whose data is the MyLike grouping of match lists.
    /// </summary>
    public class Userlikes : ModelBase
    {
        public MyLike data { get; set; }
    }


    /// <summary>
    /// The reply to initiating a chat. bothInitiatedChat has the same name and string type as the
    /// MyLikes field.
    /// </summary>
    public class Chatinitateresult
    {
        public string result { get; set; }
        public string bothInitiatedChat { get; set; }

    }
    public class Chatinitate : ModelBase
    {
        public Chatinitateresult data { get; set; }
    }

    public class Userdetail : ModelBase
    {
        public Match data { get; set; }
    }
    public class Blockuserresult
    {
        public string result { get; set; }
    }
    public class Blockuser : ModelBase
    {
        public Blockuserresult data { get; set; }
    }

    /// <summary>
    /// The rating reply carries four sets of the same four scores: quadator-prefixed averages,
    /// unprefixed values, my-prefixed values and match-prefixed values. Its quadator names
    /// (PictureAccuracy, CommunicationQuality, FollowThrough, AvgUserRating) differ from Match's
    /// quadator property names.
    /// </summary>
    public class Rateuserresult
    {
        public string result { get; set; }
        public double quadatorPictureAccuracy { get; set; }
        public double quadatorCommunicationQuality { get; set; }
        public double quadatorFollowThrough { get; set; }
        public double quadatorAvgUserRating { get; set; }
        public double profileRating { get; set; }
        public double communicationRating { get; set; }
        public double followRating { get; set; }
        public double rating { get; set; }
        public double myProfileRating { get; set; }
        public double myCommunicationRating { get; set; }
        public double myFollowRating { get; set; }
        public double myRating { get; set; }

        public double matchProfileRating { get; set; }
        public double matchCommunicationRating { get; set; }
        public double matchFollowRating { get; set; }
        public double matchRating { get; set; }



    }
    public class Rateuser : ModelBase
    {
        public Rateuserresult data { get; set; }
    }

    /// <summary>
    /// Findmatch's payload, which nests the list of Match profiles under data.matches.
    /// </summary>
    public class Matches
    {
        public List<Match> matches { get; set; }
    }
    public class Findmatch : ModelBase
    {
        public Matches data { get; set; }
    }

    public class LastMessageTime : ModelBase
    {
        public LastMessageresult data { get; set; }
    }
    public class LastMessageresult
    {
        public string result { get; set; }
    }

    /// <summary>
    /// Hideuser, Unragisterdevice, Deleteaccount, Ragisterdevice and Updatelocation all share one
    /// shape: ModelBase plus a data object holding a single result string, like LastMessageTime
    /// above.
    /// </summary>
    public class Hideuser : ModelBase
    {
        public Hideuserresult data { get; set; }
    }
    public class Hideuserresult
    {
        public string result { get; set; }
    }

    public class Unragisterdevice : ModelBase
    {
        public Unragisterdeviceresult data { get; set; }
    }
    public class Unragisterdeviceresult
    {
        public string result { get; set; }
    }

    public class Deleteaccount : ModelBase
    {
        public Deleteaccountresult data { get; set; }
    }
    public class Deleteaccountresult
    {
        public string result { get; set; }
    }


    public class Ragisterdevice : ModelBase
    {
        public Ragisterdeviceresult data { get; set; }
    }
    public class Ragisterdeviceresult
    {
        public string result { get; set; }
    }


    public class Updatelocationresult
    {
        public string result { get; set; }
    }
    public class Updatelocation : ModelBase
    {
        public Updatelocationresult data { get; set; }
    }


    /// <summary>
    /// A single int total, unwrapped from NotificationCount.data.
    /// </summary>
    public class NotificationCountresult
    {
        public int totalUnreadCount { get; set; }
    }
    public class NotificationCount : ModelBase
    {
        public NotificationCountresult data { get; set; }
    }

}
