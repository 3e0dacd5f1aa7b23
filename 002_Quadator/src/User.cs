/*
 * Holds one user's profile, partner preferences, ratings, location and subscription details as
 * settable properties, with a single method that picks the image path to show as the profile
 * picture. Users adds a data property holding one User to what it inherits from ModelBase. Apart
 * from GetProfilePic, the code has no logic, so any rules about these values live wherever they
 * are set.
 */
namespace Quadator
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json.Serialization;
    using GeoCoordinatePortable;
    using Xamarin.Forms;

    /// <summary>
    /// Nothing in this class keeps related fields in step, such as heightFeet and heightInch
    /// against heightInches, or Latitude and Longitude against currentLat and currentLong, so each
    /// one holds only what was last assigned to it.
    /// </summary>
    public class User
    {
        public int id { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public int heightFeet { get; set; }
        public int heightInch { get; set; }
        public int heightStartFeet { get; set; }
        public int heightStartInch { get; set; }
        public int heightEndFeet { get; set; }
        public int heightEndInch { get; set; }
        public string gender { get; set; }
        public string interestedIn { get; set; }
        public DateTime dob { get; set; }
        public int age { get; set; }
        public int ageStart { get; set; }
        public int ageEnd { get; set; }
        public string income { get; set; }
        public string education { get; set; }
        public string currentLocation { get; set; }
        public string fraternitySorority { get; set; }
        public string wantKids { get; set; }
        public string haveKids { get; set; }
        public double quadatorPictureAccuracy { get; set; }
        public double quadatorCommunicationQuality { get; set; }
        public double quadatorFollowThrough { get; set; }
        public double quadatorAvgUserRating { get; set; }
        public string aboutMe { get; set; }
        /// <summary>
        /// May be null or empty, and GetProfilePic handles both cases.
        /// </summary>
        public List<ProfileImage> profileImages { get; set; }
        public string token { get; set; }
        public string ethnicity { get; set; }
        public string exercise { get; set; }
        public string alcohol { get; set; }
        public string tobacco { get; set; }
        public string politicalViewpoint { get; set; }
        public List<Match> matches { get; set; }
        public string result { get; set; }
        public string profileStatus { get; set; }
        public int userId { get; set; }

        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public string mode { get; set; }
        public string uuid { get; set; }
        public string password { get; set; }

        public double profileRating { get; set; }
        public double communicationRating { get; set; }
        public double followRating { get; set; }
        public double rating { get; set; }

        public string location { get; set; }
        public int heightInches { get; set; }
        public int heightInchesStart { get; set; }
        public int heightInchesEnd { get; set; }

        public double currentLat { get; set; }
        public double currentLong { get; set; }
        public string suspendedBy { get; set; }
        public string suspensionReason { get; set; }
        public string subscriptionType { get; set; }
        public DateTime subscriptionCompletion { get; set; }
        public string occupation { get; set; }

        public string socialLinks { get; set; }

        public DateTime createdOn { get; set; }

        public string preferredFraternity { get; set; }
        public int likeCount { get; set; }
        public string potentialMatches { get; set; }
        public string myDateMeMode { get; set; }
        public string openToMode { get; set; }
        public string showPoliticalBeliefs { get; set; }
    

        /// <summary>
        /// Returns the path of the first image flagged as the profile image, else the first image's
        /// path, else an empty string. For example, with images A (flag "false") and B (flag
        /// "TRUE"), the result is B's path. With only A, the result is A's path.
        /// </summary>
        public string GetProfilePic()
        {
            string imagePath = "";
            if (profileImages != null && profileImages.Count > 0)
            {
                // The flag is a string compared without case, so "True" and "true" both match.
                // Null entries are skipped here, and Find returns the first match in list order.
                var defaultProfileImage = profileImages.Find(x => x != null && string.Equals(x.isProfileImage, "true", StringComparison.OrdinalIgnoreCase));

                if (defaultProfileImage != null)
    {
                    imagePath = defaultProfileImage.imagePath;
                }
                else
                {
                    // Used when no entry is flagged, and it takes the first entry whatever its
                    // flag says.
                    imagePath = profileImages[0].imagePath;
                }


            }
            // Callers get an empty string, not null, when the list is null or empty.
            return imagePath;
        }

    }

    public class Users : ModelBase
    {
        public User data { get; set; }
    }
}
