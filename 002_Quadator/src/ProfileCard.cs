using System.Collections.Generic;
using Xamarin.Forms;

namespace Quadator
{
    /// <summary>
    /// Fills the profile card of a page (Dashboard, PendingQueue): the photo slots profile1..5
    /// with profileimage1..5, the position dots first..fifth and six, and the labels Username,
    /// address, height, distance and about.
    /// </summary>
    public static class ProfileCard
    {
        static readonly string[] dots = { "first", "second", "third", "fourth", "fifth" };

        /// <summary>
        /// Returns the number of photo slots shown: the photos, at most 5, and at least the
        /// placeholder slot.
        /// </summary>
        public static int Show(Page page, MyLikes profile)
        {
            var images = profile.profileImages ?? new List<ProfileImage>();
            int count = System.Math.Max(1, System.Math.Min(5, images.Count));
            for (int i = 0; i < 5; i++)
            {
                page.FindByName<View>("profile" + (i + 1)).IsVisible = i < count;
                page.FindByName<Image>("profileimage" + (i + 1)).Source = i < images.Count ? images[i].imagePath : "dummyprofile";
                var dot = page.FindByName<Image>(dots[i]);
                dot.IsVisible = i < count;
                dot.Source = i == 0 ? "rowmarker" : "graydot";
            }
            page.FindByName<Image>("six").Source = "graydot";
            page.FindByName<Label>("Username").Text = profile.firstName + ", " + profile.age;
            page.FindByName<Label>("address").Text = profile.currentLocation;
            page.FindByName<Label>("height").Text = profile.heightFeet + "'" + profile.heightInch + "''";
            page.FindByName<Label>("distance").Text = (string.IsNullOrEmpty(profile.distanceMilesFromMe) ? "0" : profile.distanceMilesFromMe) + " mi away";
            page.FindByName<Label>("about").Text = profile.aboutMe;
            return count;
        }
    }
}
