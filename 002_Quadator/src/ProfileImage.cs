/*
 * One profile photo: its path, a text flag for the profile picture, a media file and a sort order.
 */
using Plugin.Media.Abstractions;

namespace Quadator
{
    public class ProfileImage
    {
        public string imagePath { get; set; }
        public string isProfileImage { get; set; }
        public MediaFile file { get; set; }
        public int sortOrder { get; set; }
    }
}
