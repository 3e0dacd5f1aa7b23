namespace Quadator
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// The static constructor runs once, before first use of the type, so MatchData already holds
    /// seven entries when any caller reads it; later changes to the collection last for the life of
    /// the process.
    /// </summary>
    public static class MockDataMatch
    {
        static MockDataMatch()
        {
            MatchData = new ObservableCollection<MatchProfile>();
            // The first entry differs from the rest: online and clock are true, Read is false and
            // it has its own colorcode. The other six share one state and one colorcode, and some
            // repeat the same name.
            MatchData.Add(new MatchProfile { MatchProfileName = "Sam Fielding", src = "P1", online = true, Read = false, clock = true, colorcode = "#6f1e5b" });
            MatchData.Add(new MatchProfile { MatchProfileName = "Evan Marsh", src = "P1", online = false, Read = true, clock = false, colorcode = "#d8d8d8" });
            MatchData.Add(new MatchProfile { MatchProfileName = "Leo Barton", src = "P1", online = false, Read = true, clock = false, colorcode = "#d8d8d8" });
            MatchData.Add(new MatchProfile { MatchProfileName = "Barton", src = "P1", online = false, Read = true, clock = false, colorcode = "#d8d8d8" });
            MatchData.Add(new MatchProfile { MatchProfileName = "Leo", src = "P1", online = false, Read = true, clock = false, colorcode = "#d8d8d8" });
            MatchData.Add(new MatchProfile { MatchProfileName = "Barton", src = "P1", online = false, Read = true, clock = false, colorcode = "#d8d8d8" });
            MatchData.Add(new MatchProfile { MatchProfileName = "Leo", src = "P1", online = false, Read = true, clock = false, colorcode = "#d8d8d8" });
        }

        /// <summary>
        /// Any caller can reassign this public static field or edit its items. Because it is an
        /// ObservableCollection, views bound to it get change notifications on Add, Remove and
        /// similar edits.
        /// </summary>
        public static ObservableCollection<MatchProfile> MatchData;
    }
    public class MockData
    {
        /// <summary>
        /// Builds a fresh two-item collection on every call, so edits made by one caller never show
        /// up in the result of a later call.
        /// </summary>
        public static ObservableCollection<ProfileImages> Getprofileimages()
        {
            return new ObservableCollection<ProfileImages> {

                new ProfileImages {src = "P1.png"},
                new ProfileImages {src = "P2.png"}
            };

        }
        /// <summary>
        /// Nested inside MockData, so callers reach it as MockData.MockDataUserProfile; its static
        /// constructor fills ProfileData once, on first access.
        /// </summary>
        public static class MockDataUserProfile
        {
            static MockDataUserProfile()
            {
                ProfileData = new ObservableCollection<Profile>();
                // All five Profileimage properties are set in every entry. The entries differ
                // mainly in Fullname, Id, Email and which slots carry an image name.
                ProfileData.Add(new Profile
                {
                    Id = 1,
                    Fullname = "Sam Fielding",
                    Email = "jamie@mail.example",
                    Password = "Jamie123",
                    Gender = "Female",
                    InterestedIn = "Male",
                    Height = "5.5",
                    Age = "22",
                    Ethnicity = "White",
                    Tobacco = "Never",
                    Alcohol = "Never",
                    Exercies = "Never",
                    Children = "No",
                    ChildrenWanted = "No",
                    Income = "$50-75K",
                    Politicalviewpoint = "Middle",
                    Aboutme = "Fun fact about you",
                    MessagingPreferances = "Initiate",
                    Location = "New York",
                    Profileimage1 = "P1",
                    Profileimage2 = "P2",
                    Profileimage3 = "P3",
                    Profileimage4 = "",
                    Profileimage5 = "",
                });

                // Entries are appended in order, so index 0 of ProfileData is the Id 1 profile,
                // and indexes 1 to 3 follow in the order written here.
                ProfileData.Add(new Profile
                {
                    Id = 2,
                    Fullname = "Evan ",
                    Email = "jamie1@mail.example",
                    Password = "Jamie123",
                    Gender = "Female",
                    InterestedIn = "Male",
                    Height = "5.5",
                    Age = "22",
                    Ethnicity = "White",
                    Tobacco = "Never",
                    Alcohol = "Never",
                    Exercies = "Never",
                    Children = "No",
                    ChildrenWanted = "No",
                    Income = "$50-75K",
                    Politicalviewpoint = "Middle",
                    Aboutme = "Fun fact about you",
                    MessagingPreferances = "Initiate",
                    Location = "New York",
                    Profileimage1 = "P2",
                    Profileimage2 = "",
                    Profileimage3 = "",
                    Profileimage4 = "",
                    Profileimage5 = "",
                });
                ProfileData.Add(new Profile
                {
                    Id = 2,
                    Fullname = "Leo ",
                    Email = "jamie1@mail.example",
                    Password = "Jamie123",
                    Gender = "Female",
                    InterestedIn = "Male",
                    Height = "5.5",
                    Age = "22",
                    Ethnicity = "White",
                    Tobacco = "Never",
                    Alcohol = "Never",
                    Exercies = "Never",
                    Children = "No",
                    ChildrenWanted = "No",
                    Income = "$50-75K",
                    Politicalviewpoint = "Middle",
                    Aboutme = "Fun fact about you",
                    MessagingPreferances = "Initiate",
                    Location = "New York",
                    Profileimage1 = "P3",
                    Profileimage2 = "",
                    Profileimage3 = "",
                    Profileimage4 = "",
                    Profileimage5 = "",
                });
                ProfileData.Add(new Profile
                {
                    Id = 2,
                    Fullname = "Leo ",
                    Email = "jamie1@mail.example",
                    Password = "Jamie123",
                    Gender = "Female",
                    InterestedIn = "Male",
                    Height = "5.5",
                    Age = "22",
                    Ethnicity = "White",
                    Tobacco = "Never",
                    Alcohol = "Never",
                    Exercies = "Never",
                    Children = "No",
                    ChildrenWanted = "No",
                    Income = "$50-75K",
                    Politicalviewpoint = "Middle",
                    Aboutme = "Fun fact about you",
                    MessagingPreferances = "Initiate",
                    Location = "New York",
                    Profileimage1 = "P1",
                    Profileimage2 = "",
                    Profileimage3 = "",
                    Profileimage4 = "",
                    Profileimage5 = "",
                });
            }


            /// <summary>
            /// Same rules as MatchData: the field is public and reassignable, and every reader
            /// shares it for the life of the process.
            /// </summary>
            public static ObservableCollection<Profile> ProfileData;
        }
    }
    /// <summary>
    /// Holds one shared Chathistory instance whose message list starts out empty.
    /// </summary>
    public static class Mockchathistory
    {
        public static Chathistory _Chathistory;
        /// <summary>
        /// Runs once before first access. It sets both message counters to zero and userid to an
        /// empty string, so the object starts with no read or unread counts.
        /// </summary>
        static Mockchathistory()
        {
            _Chathistory = new Chathistory();
            _Chathistory.userid = "";
            _Chathistory.read_msg = 0;
            _Chathistory.unread_msg = 0;
            // getmessage creates a new list on each call, so this history gets its own list rather
            // than one shared with other callers of getmessage.
            _Chathistory.messages = getmessage();
        }
        /// <summary>
        /// Always returns a new, empty List, which callers may add to freely.
        /// </summary>
        public static List<ChatMessagesCollection> getmessage()
        {
            return new List<ChatMessagesCollection>();
        }
    }
}
