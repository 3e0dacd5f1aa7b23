/*
 * A flat user profile in which every field except Id is a string, height, age and rating included,
 * so numeric use needs parsing. Up to five images sit in separate properties, Profileimage1 to
 * Profileimage5, rather than in a list such as MyLikes.profileImages.
 */
namespace Quadator
{
    public class Profile
    {
        public int Id { get; set; }
        public string Fullname { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Gender { get; set; }
        public string InterestedIn { get; set; }
        public string Height { get; set; }
        public string Age { get; set; }
        public string Ethnicity { get; set; }
        public string Tobacco { get; set; }
        public string Alcohol { get; set; }
        public string Exercies { get; set; }
        public string Children { get; set; }
        public string ChildrenWanted { get; set; }
        public string Income { get; set; }
        public string Politicalviewpoint { get; set; }
        public string Aboutme { get; set; }
        public string MessagingPreferances { get; set; }
        public string Location { get; set; }
        public string Rating { get; set; }
        public string Profileimage1 { get; set; }
        public string Profileimage2 { get; set; }
        public string Profileimage3 { get; set; }
        public string Profileimage4 { get; set; }
        public string Profileimage5 { get; set; }
    }
}
