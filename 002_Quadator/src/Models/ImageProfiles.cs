/*
 * Holds one image's path and a string flag for the profile image.
 */
namespace Quadator.Models
{
    public class ImageProfiles
    {
        public string path { get; set; }
        public string isProfileImage { get; set; }
    }
}
