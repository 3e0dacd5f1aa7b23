/*
 * A Xamarin.Forms page in a carousel-based profile setup where the user picks one education level
 * and one political viewpoint from two groups of toggle-style buttons. Each tap goes through a
 * helper that highlights the chosen button, greys out the rest of its group, and writes a display
 * string into Constants.LoginUser. Constants.LoginUser is shared state: this page both reads it
 * and writes it. On construction, SetInitiateEditMode applies any stored choices once
 * App.isProfileLoadPassComplete is set. The next button advances App.mainCarouselPage only when
 * both fields are non-empty, and SetAddDots/SetDotImages draw up to nine page indicators from the
 * carousel's child count.
 */
using System;
using Xamarin.Forms;

namespace Quadator
{
    public partial class ProfileSetup5 : ContentPage
    {
        /// <summary>
        /// Short key for the latest education choice, set by each education_ helper. It is separate
        /// from the display string written to Constants.LoginUser.education, which is what
        /// validation and restore read.
        /// </summary>
        string _education;
        /// <summary>
        /// Short key for the latest political choice, set by each political_ helper. Like
        /// _education, it is separate from the string stored on Constants.LoginUser.
        /// </summary>
        string _politicalview;

        /// <summary>
        /// InitializeComponent must run first so the named buttons and dot images exist before
        /// SetInitiateEditMode styles them.
        /// </summary>
        public ProfileSetup5()
        {
            InitializeComponent();

            try
            {
                // Hides the navigation bar for this page, since the carousel and the next button
                // handle movement between steps.
                NavigationPage.SetHasNavigationBar(this, false);
                // Sets the back-button title that a page pushed on top of this one would show.
                NavigationPage.SetBackButtonTitle(this, "");

                // Restores the saved choices before the page is shown, so a returning user sees
                // their earlier answers highlighted.
                SetInitiateEditMode();

            }
            catch (Exception ex)
            {
                // Any exception from setup is recorded rather than rethrown. The page can
                // therefore appear with only some buttons styled instead of crashing.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup5"));
            }
        }

        /// <summary>
        /// Validates both answers and moves the carousel forward one page. It reads only
        /// Constants.LoginUser, not this page's private fields, so values restored from an earlier
        /// load also count as answered.
        /// </summary>
        void nextstep_clicked(object sender, EventArgs e)
        {
            try
            {
                // Education is checked before the political view, so a user missing both sees only
                // the education alert first. The return stops the carousel from advancing.
                if (string.IsNullOrEmpty(Constants.LoginUser.education))
                {
                    // DisplayAlert is not awaited, so the method returns while the alert is still
                    // on screen.
                    DisplayAlert("Information", Constants.income_nullcheck, "OK");

                    return;
                }


                // Reached only when education is set; a null or empty viewpoint blocks advancing.
                if (string.IsNullOrEmpty(Constants.LoginUser.politicalViewpoint))
                {
                    DisplayAlert("Information", Constants.political_nullcheck, "OK");
                    return;
                }

                // Finds the current page's position among the carousel children. For example, if
                // this page is child 4 of 7 (index 3), the next line selects Children[4].
                int index = App.mainCarouselPage.Children.IndexOf(App.mainCarouselPage.CurrentPage);
                // If the current page is the last child, index + 1 is out of range and the indexer
                // throws. The catch below logs it and the carousel stays where it is.
                App.mainCarouselPage.CurrentPage = App.mainCarouselPage.Children[index + 1];


            }
            catch (Exception ex)
            {
                // Logs failures from validation or navigation under this page's name.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup5"));
            }
        }

        /// <summary>
        /// Each button handler only delegates to a helper. Taps and the restore path in
        /// SetInitiateEditMode therefore share exactly the same styling and stored values.
        /// </summary>
        void highschool_clicked(object sender, EventArgs e)
        {
            education_high();
        }

        void somecollege_clicked(object sender, EventArgs e)
        {
            education_somecollege();
        }

        void bachelurs_clicked(object sender, EventArgs e)
        {
            education_bachelurs();
        }

        void graduate_clicked(object sender, EventArgs e)
        {
            education_graduate();
        }

        void doctorate_clicked(object sender, EventArgs e)
        {
            education_doctorate();
        }

        void No_clicked(object sender, EventArgs e)
        {
            education_no();
        }

        /// <summary>
        /// Political-view handlers follow the same pattern as the education ones, each delegating
        /// to a political_ helper.
        /// </summary>
        void left_clicked(object sender, EventArgs e)
        {
            political_left();
        }

        void libral_clicked(object sender, EventArgs e)
        {
            political_libral();
        }

        void conservative_clicked(object sender, EventArgs e)
        {
            political_conservative();
        }

        void right_clicked(object sender, EventArgs e)
        {
            political_right();
        }

        void noans_clicked(object sender, EventArgs e)
        {
            political_no();
        }
        /// <summary>
        /// Shows the third dot only when App.isInitatedSectionAdded is true. It hides that dot
        /// otherwise and leaves the other eight dots unchanged.
        /// </summary>
        public void SetInitateDots()
        {
            ind3.IsVisible = App.isInitatedSectionAdded;
        }

        /// <summary>
        /// Rebuilds the page indicator. childposition is the zero-based index of the page to mark
        /// as current, compared directly against the loop counter.
        /// </summary>
        public void SetAddDots(int childposition)
        {

            try
            {
                // Hides all nine dots first, so that dots left over from an earlier, longer child
                // list don't stay visible.
                ind1.IsVisible = false;
                ind2.IsVisible = false;
                ind3.IsVisible = false;
                ind4.IsVisible = false;
                ind5.IsVisible = false;
                ind6.IsVisible = false;
                ind7.IsVisible = false;
                ind8.IsVisible = false;
                ind9.IsVisible = false;

                // Shows one dot per carousel child, mapping child index i to dot i + 1. For
                // example, with 6 children and childposition 2, dots 1 to 6 become visible, dot 3
                // is drawn as "current" and the others as "graydot". Children past the ninth get
                // no dot because the switch has no case for them.
                for (int i = 0; i <= App.mainCarouselPage.Children.Count - 1; i++)
                {
                    switch ((i + 1))
                    {
                        case 1:
                            ind1.IsVisible = true;
                            SetDotImages(childposition, i, ind1);
                            break;
                        case 2:
                            ind2.IsVisible = true;
                            SetDotImages(childposition, i, ind2);
                            break;
                        case 3:
                            ind3.IsVisible = true;
                            SetDotImages(childposition, i, ind3);
                            break;
                        case 4:
                            ind4.IsVisible = true;
                            SetDotImages(childposition, i, ind4);
                            break;
                        case 5:
                            ind5.IsVisible = true;
                            SetDotImages(childposition, i, ind5);
                            break;
                        case 6:
                            ind6.IsVisible = true;
                            SetDotImages(childposition, i, ind6);
                            break;
                        case 7:
                            ind7.IsVisible = true;
                            SetDotImages(childposition, i, ind7);
                            break;
                        case 8:
                            ind8.IsVisible = true;
                            SetDotImages(childposition, i, ind8);
                            break;
                        case 9:
                            ind9.IsVisible = true;
                            SetDotImages(childposition, i, ind9);
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup5"));
            }
        }

        /// <summary>
        /// Styles one dot according to whether it marks the current page. The sources are image
        /// resource names resolved by the platform.
        /// </summary>
        void SetDotImages(int childPosition, int currentposition, Image imgdot)
        {

            try
            {

                // The current page's dot is a 10x3 bar; every other dot is a 5x5 grey dot.
                if (childPosition == currentposition)
                {
                    imgdot.Source = "current";
                    imgdot.HeightRequest = 3;
                    imgdot.WidthRequest = 10;

                }
                else
                {
                    imgdot.Source = "graydot";
                    imgdot.HeightRequest = 5;
                    imgdot.WidthRequest = 5;


                }

            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup5"));
            }
        }

        /// <summary>
        /// Re-selects the buttons that match the values stored on Constants.LoginUser. The edit and
        /// non-edit blocks below contain the same steps, so together they run whenever
        /// App.isProfileLoadPassComplete is true. When it is false nothing runs, and the buttons
        /// keep their XAML styling.
        /// </summary>
        public void SetInitiateEditMode()
        {

            try
            {
                if (App.profilesetupmode == "edit" && App.isProfileLoadPassComplete)
                {


                    // The null check guards the ToLower call below. An empty string passes the
                    // check but matches no case, so no education button changes.
                    if (Constants.LoginUser.education != null)
                    {
                        // Matching is case-insensitive, so values written by the helpers
                        // round-trip. For example, "Doctorate/Ph.D." lowers to "doctorate/ph.d.",
                        // and a stored "HIGH SCHOOL" matches "high school". The called helper then
                        // rewrites it as "High School". A value that matches no case leaves every
                        // button unchanged.
                        switch (Constants.LoginUser.education.ToLower())
                        {

                            case "high school":
                                education_high();
                                break;
                            case "some college":
                                education_somecollege();
                                break;
                            case "bachelor's":
                                education_bachelurs();
                                break;
                            case "graduate":
                                education_graduate();
                                break;
                            case "doctorate/ph.d.":
                                education_doctorate();
                                break;
                            case "no answer":
                                education_no();
                                break;


                        }
                    }
                    else
                    {

                        // With no stored education, every education button gets the unselected
                        // style: transparent fill, light grey border, grey text.
                        highschool.BackgroundColor = Color.Transparent;
                        highschool.BorderColor = Color.FromHex("#dbdbdb");
                        highschool.TextColor = Color.FromHex("#979797");


                        somecollege.BackgroundColor = Color.Transparent;
                        somecollege.BorderColor = Color.FromHex("#dbdbdb");
                        somecollege.TextColor = Color.FromHex("#979797");


                        bachelurs.BackgroundColor = Color.Transparent;
                        bachelurs.BorderColor = Color.FromHex("#dbdbdb");
                        bachelurs.TextColor = Color.FromHex("#979797");

                        graduate.BackgroundColor = Color.Transparent;
                        graduate.BorderColor = Color.FromHex("#dbdbdb");
                        graduate.TextColor = Color.FromHex("#979797");



                        doctorate.BackgroundColor = Color.Transparent;
                        doctorate.BorderColor = Color.FromHex("#dbdbdb");
                        doctorate.TextColor = Color.FromHex("#979797");



                        No.BackgroundColor = Color.Transparent;
                        No.BorderColor = Color.FromHex("#dbdbdb");
                        No.TextColor = Color.FromHex("#979797");
                    }


                    // Same restore logic for the political viewpoint, run independently of the
                    // education result.
                    if (Constants.LoginUser.politicalViewpoint != null)
                    {
                        // The helpers store "Middle left", "liberal", "Conservative", "Middle
                        // Right" and "No Answer"; each lowers to one of the cases below.
                        switch (Constants.LoginUser.politicalViewpoint.ToLower())
                        {
                            case "middle left":
                                political_left();
                                break;
                            case "liberal":
                                political_libral();
                                break;
                            case "conservative":
                                political_conservative();
                                break;
                            case "middle right":
                                political_right();
                                break;
                            case "no answer":
                                political_no();
                                break;


                        }
                    }
                    else
                    {

                        // With no stored viewpoint, every political button gets the unselected
                        // style.
                        left.BackgroundColor = Color.Transparent;
                        left.BorderColor = Color.FromHex("#dbdbdb");
                        left.TextColor = Color.FromHex("#979797");


                        libral.BackgroundColor = Color.Transparent;
                        libral.BorderColor = Color.FromHex("#dbdbdb");
                        libral.TextColor = Color.FromHex("#979797");


                        conservative.BackgroundColor = Color.Transparent;
                        conservative.BorderColor = Color.FromHex("#dbdbdb");
                        conservative.TextColor = Color.FromHex("#979797");

                        right.BackgroundColor = Color.Transparent;
                        right.BorderColor = Color.FromHex("#dbdbdb");
                        right.TextColor = Color.FromHex("#979797");



                        noans.BackgroundColor = Color.Transparent;
                        noans.BorderColor = Color.FromHex("#dbdbdb");
                        noans.TextColor = Color.FromHex("#979797");
                    }


                }

                // This block applies whenever the mode is anything other than "edit", including
                // null, provided the load pass is complete. Its steps mirror the edit block above.
                if (App.profilesetupmode != "edit" && App.isProfileLoadPassComplete)
                {


                    // Restores education the same way as the edit path, including the
                    // case-insensitive match.
                    if (Constants.LoginUser.education != null)
                    {
                        switch (Constants.LoginUser.education.ToLower())
                        {

                            case "high school":
                                education_high();
                                break;
                            case "some college":
                                education_somecollege();
                                break;
                            case "bachelor's":
                                education_bachelurs();
                                break;
                            case "graduate":
                                education_graduate();
                                break;
                            case "doctorate/ph.d.":
                                education_doctorate();
                                break;
                            case "no answer":
                                education_no();
                                break;


                        }
                    }
                    else
                    {

                        // Clears every education button when nothing is stored.
                        highschool.BackgroundColor = Color.Transparent;
                        highschool.BorderColor = Color.FromHex("#dbdbdb");
                        highschool.TextColor = Color.FromHex("#979797");


                        somecollege.BackgroundColor = Color.Transparent;
                        somecollege.BorderColor = Color.FromHex("#dbdbdb");
                        somecollege.TextColor = Color.FromHex("#979797");


                        bachelurs.BackgroundColor = Color.Transparent;
                        bachelurs.BorderColor = Color.FromHex("#dbdbdb");
                        bachelurs.TextColor = Color.FromHex("#979797");

                        graduate.BackgroundColor = Color.Transparent;
                        graduate.BorderColor = Color.FromHex("#dbdbdb");
                        graduate.TextColor = Color.FromHex("#979797");



                        doctorate.BackgroundColor = Color.Transparent;
                        doctorate.BorderColor = Color.FromHex("#dbdbdb");
                        doctorate.TextColor = Color.FromHex("#979797");



                        No.BackgroundColor = Color.Transparent;
                        No.BorderColor = Color.FromHex("#dbdbdb");
                        No.TextColor = Color.FromHex("#979797");
                    }


                    // Restores the political viewpoint the same way as the edit path.
                    if (Constants.LoginUser.politicalViewpoint != null)
                    {
                        switch (Constants.LoginUser.politicalViewpoint.ToLower())
                        {
                            case "middle left":
                                political_left();
                                break;
                            case "liberal":
                                political_libral();
                                break;
                            case "conservative":
                                political_conservative();
                                break;
                            case "middle right":
                                political_right();
                                break;
                            case "no answer":
                                political_no();
                                break;


                        }
                    }
                    else
                    {

                        // Clears every political button when nothing is stored.
                        left.BackgroundColor = Color.Transparent;
                        left.BorderColor = Color.FromHex("#dbdbdb");
                        left.TextColor = Color.FromHex("#979797");


                        libral.BackgroundColor = Color.Transparent;
                        libral.BorderColor = Color.FromHex("#dbdbdb");
                        libral.TextColor = Color.FromHex("#979797");


                        conservative.BackgroundColor = Color.Transparent;
                        conservative.BorderColor = Color.FromHex("#dbdbdb");
                        conservative.TextColor = Color.FromHex("#979797");

                        right.BackgroundColor = Color.Transparent;
                        right.BorderColor = Color.FromHex("#dbdbdb");
                        right.TextColor = Color.FromHex("#979797");



                        noans.BackgroundColor = Color.Transparent;
                        noans.BorderColor = Color.FromHex("#dbdbdb");
                        noans.TextColor = Color.FromHex("#979797");
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure part-way through restore is logged, and any buttons already styled
                // keep that styling.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup5"));
            }
        }


        /// <summary>
        /// All eleven selection helpers follow one pattern. The chosen button gets fill #6f1e5b
        /// with white text and no border. Every other button in its group gets a transparent fill,
        /// a #dbdbdb border and #979797 text. The last step writes the display string to
        /// Constants.LoginUser. No group is locked, so selecting again simply re-styles the
        /// buttons.
        /// </summary>
        void education_high()
        {

            _education = "highschool";
            highschool.BackgroundColor = Color.FromHex("#6f1e5b");
            highschool.TextColor = Color.FromHex("#ffffff");
            highschool.BorderColor = Color.Transparent;


            somecollege.BackgroundColor = Color.Transparent;
            somecollege.BorderColor = Color.FromHex("#dbdbdb");
            somecollege.TextColor = Color.FromHex("#979797");


            bachelurs.BackgroundColor = Color.Transparent;
            bachelurs.BorderColor = Color.FromHex("#dbdbdb");
            bachelurs.TextColor = Color.FromHex("#979797");

            graduate.BackgroundColor = Color.Transparent;
            graduate.BorderColor = Color.FromHex("#dbdbdb");
            graduate.TextColor = Color.FromHex("#979797");



            doctorate.BackgroundColor = Color.Transparent;
            doctorate.BorderColor = Color.FromHex("#dbdbdb");
            doctorate.TextColor = Color.FromHex("#979797");



            No.BackgroundColor = Color.Transparent;
            No.BorderColor = Color.FromHex("#dbdbdb");
            No.TextColor = Color.FromHex("#979797");
            // The shared value is written after the styling. If a styling step throws, LoginUser
            // keeps its previous value.
            Constants.LoginUser.education = "High School";
        }
        /// <summary>
        /// Selects "Some College"; the stored string lowers to "some college" on restore.
        /// </summary>
        void education_somecollege()
        {

            _education = "somecollege";
            somecollege.BackgroundColor = Color.FromHex("#6f1e5b");
            somecollege.TextColor = Color.FromHex("#ffffff");
            somecollege.BorderColor = Color.Transparent;


            highschool.BackgroundColor = Color.Transparent;
            highschool.BorderColor = Color.FromHex("#dbdbdb");
            highschool.TextColor = Color.FromHex("#979797");


            bachelurs.BackgroundColor = Color.Transparent;
            bachelurs.BorderColor = Color.FromHex("#dbdbdb");
            bachelurs.TextColor = Color.FromHex("#979797");

            graduate.BackgroundColor = Color.Transparent;
            graduate.BorderColor = Color.FromHex("#dbdbdb");
            graduate.TextColor = Color.FromHex("#979797");



            doctorate.BackgroundColor = Color.Transparent;
            doctorate.BorderColor = Color.FromHex("#dbdbdb");
            doctorate.TextColor = Color.FromHex("#979797");



            No.BackgroundColor = Color.Transparent;
            No.BorderColor = Color.FromHex("#dbdbdb");
            No.TextColor = Color.FromHex("#979797");
            // The value SetInitiateEditMode and nextstep_clicked read.
            Constants.LoginUser.education = "Some College";
        }

        /// <summary>
        /// Selects the bachelor's button; both the private key and the stored value are written in
        /// lowercase.
        /// </summary>
        void education_bachelurs()
        {

            _education = "bachelor's";
            bachelurs.BackgroundColor = Color.FromHex("#6f1e5b");
            bachelurs.TextColor = Color.FromHex("#ffffff");
            bachelurs.BorderColor = Color.Transparent;


            highschool.BackgroundColor = Color.Transparent;
            highschool.BorderColor = Color.FromHex("#dbdbdb");
            highschool.TextColor = Color.FromHex("#979797");


            somecollege.BackgroundColor = Color.Transparent;
            somecollege.BorderColor = Color.FromHex("#dbdbdb");
            somecollege.TextColor = Color.FromHex("#979797");

            graduate.BackgroundColor = Color.Transparent;
            graduate.BorderColor = Color.FromHex("#dbdbdb");
            graduate.TextColor = Color.FromHex("#979797");



            doctorate.BackgroundColor = Color.Transparent;
            doctorate.BorderColor = Color.FromHex("#dbdbdb");
            doctorate.TextColor = Color.FromHex("#979797");



            No.BackgroundColor = Color.Transparent;
            No.BorderColor = Color.FromHex("#dbdbdb");
            No.TextColor = Color.FromHex("#979797");
            // Stored in lowercase, so it already equals the "bachelor's" restore case without any
            // change from ToLower.
            Constants.LoginUser.education = "bachelor's";
        }
        /// <summary>
        /// Selects "Graduate"; it restores through the "graduate" case.
        /// </summary>
        void education_graduate()
        {

            _education = "graduate";
            graduate.BackgroundColor = Color.FromHex("#6f1e5b");
            graduate.TextColor = Color.FromHex("#ffffff");
            graduate.BorderColor = Color.Transparent;


            highschool.BackgroundColor = Color.Transparent;
            highschool.BorderColor = Color.FromHex("#dbdbdb");
            highschool.TextColor = Color.FromHex("#979797");


            somecollege.BackgroundColor = Color.Transparent;
            somecollege.BorderColor = Color.FromHex("#dbdbdb");
            somecollege.TextColor = Color.FromHex("#979797");

            bachelurs.BackgroundColor = Color.Transparent;
            bachelurs.BorderColor = Color.FromHex("#dbdbdb");
            bachelurs.TextColor = Color.FromHex("#979797");



            doctorate.BackgroundColor = Color.Transparent;
            doctorate.BorderColor = Color.FromHex("#dbdbdb");
            doctorate.TextColor = Color.FromHex("#979797");



            No.BackgroundColor = Color.Transparent;
            No.BorderColor = Color.FromHex("#dbdbdb");
            No.TextColor = Color.FromHex("#979797");
            // Title-case value; it matches the restore case after ToLower.
            Constants.LoginUser.education = "Graduate";
        }

        /// <summary>
        /// Selects the doctorate button. The stored value contains a slash and dots, which the
        /// restore switch matches literally after lowering.
        /// </summary>
        void education_doctorate()
        {

            _education = "doctorate";
            doctorate.BackgroundColor = Color.FromHex("#6f1e5b");
            doctorate.TextColor = Color.FromHex("#ffffff");
            doctorate.BorderColor = Color.Transparent;


            highschool.BackgroundColor = Color.Transparent;
            highschool.BorderColor = Color.FromHex("#dbdbdb");
            highschool.TextColor = Color.FromHex("#979797");


            bachelurs.BackgroundColor = Color.Transparent;
            bachelurs.BorderColor = Color.FromHex("#dbdbdb");
            bachelurs.TextColor = Color.FromHex("#979797");

            graduate.BackgroundColor = Color.Transparent;
            graduate.BorderColor = Color.FromHex("#dbdbdb");
            graduate.TextColor = Color.FromHex("#979797");



            somecollege.BackgroundColor = Color.Transparent;
            somecollege.BorderColor = Color.FromHex("#dbdbdb");
            somecollege.TextColor = Color.FromHex("#979797");



            No.BackgroundColor = Color.Transparent;
            No.BorderColor = Color.FromHex("#dbdbdb");
            No.TextColor = Color.FromHex("#979797");
            // Must stay character-for-character equal to the restore case "doctorate/ph.d." once
            // lowered, or the button will not re-highlight on reload.
            Constants.LoginUser.education = "Doctorate/Ph.D.";
        }

        /// <summary>
        /// Selects the education no-answer button. Restore matches only the stored "No Answer", not
        /// the private key set below.
        /// </summary>
        void education_no()
        {

            _education = "no anser";
            No.BackgroundColor = Color.FromHex("#6f1e5b");
            No.TextColor = Color.FromHex("#ffffff");
            No.BorderColor = Color.Transparent;


            highschool.BackgroundColor = Color.Transparent;
            highschool.BorderColor = Color.FromHex("#dbdbdb");
            highschool.TextColor = Color.FromHex("#979797");


            bachelurs.BackgroundColor = Color.Transparent;
            bachelurs.BorderColor = Color.FromHex("#dbdbdb");
            bachelurs.TextColor = Color.FromHex("#979797");

            graduate.BackgroundColor = Color.Transparent;
            graduate.BorderColor = Color.FromHex("#dbdbdb");
            graduate.TextColor = Color.FromHex("#979797");



            doctorate.BackgroundColor = Color.Transparent;
            doctorate.BorderColor = Color.FromHex("#dbdbdb");
            doctorate.TextColor = Color.FromHex("#979797");



            somecollege.BackgroundColor = Color.Transparent;
            somecollege.BorderColor = Color.FromHex("#dbdbdb");
            somecollege.TextColor = Color.FromHex("#979797");
            // A non-empty value, so choosing "No Answer" still passes the education check in
            // nextstep_clicked.
            Constants.LoginUser.education = "No Answer";
        }

        /// <summary>
        /// Selects the middle-left political button and deselects the other four.
        /// </summary>
        void political_left()
        {

            _politicalview = "left";
            left.BackgroundColor = Color.FromHex("#6f1e5b");
            left.TextColor = Color.FromHex("#ffffff");
            left.BorderColor = Color.Transparent;


            libral.BackgroundColor = Color.Transparent;
            libral.BorderColor = Color.FromHex("#dbdbdb");
            libral.TextColor = Color.FromHex("#979797");


            conservative.BackgroundColor = Color.Transparent;
            conservative.BorderColor = Color.FromHex("#dbdbdb");
            conservative.TextColor = Color.FromHex("#979797");

            right.BackgroundColor = Color.Transparent;
            right.BorderColor = Color.FromHex("#dbdbdb");
            right.TextColor = Color.FromHex("#979797");



            noans.BackgroundColor = Color.Transparent;
            noans.BorderColor = Color.FromHex("#dbdbdb");
            noans.TextColor = Color.FromHex("#979797");
            // Lowers to "middle left", matching the restore case.
            Constants.LoginUser.politicalViewpoint = "Middle left";
        }

        /// <summary>
        /// Selects the liberal political button and deselects the other four.
        /// </summary>
        void political_libral()
        {

            _politicalview = "libral";
            libral.BackgroundColor = Color.FromHex("#6f1e5b");
            libral.TextColor = Color.FromHex("#ffffff");
            libral.BorderColor = Color.Transparent;


            left.BackgroundColor = Color.Transparent;
            left.BorderColor = Color.FromHex("#dbdbdb");
            left.TextColor = Color.FromHex("#979797");


            conservative.BackgroundColor = Color.Transparent;
            conservative.BorderColor = Color.FromHex("#dbdbdb");
            conservative.TextColor = Color.FromHex("#979797");

            right.BackgroundColor = Color.Transparent;
            right.BorderColor = Color.FromHex("#dbdbdb");
            right.TextColor = Color.FromHex("#979797");


            noans.BackgroundColor = Color.Transparent;
            noans.BorderColor = Color.FromHex("#dbdbdb");
            noans.TextColor = Color.FromHex("#979797");
            // Stored in lowercase; it matches the "liberal" restore case directly.
            Constants.LoginUser.politicalViewpoint = "liberal";
        }


        /// <summary>
        /// Selects the conservative political button and deselects the other four.
        /// </summary>
        void political_conservative()
        {

            _politicalview = "conservative";
            conservative.BackgroundColor = Color.FromHex("#6f1e5b");
            conservative.TextColor = Color.FromHex("#ffffff");
            conservative.BorderColor = Color.Transparent;


            libral.BackgroundColor = Color.Transparent;
            libral.BorderColor = Color.FromHex("#dbdbdb");
            libral.TextColor = Color.FromHex("#979797");


            left.BackgroundColor = Color.Transparent;
            left.BorderColor = Color.FromHex("#dbdbdb");
            left.TextColor = Color.FromHex("#979797");

            right.BackgroundColor = Color.Transparent;
            right.BorderColor = Color.FromHex("#dbdbdb");
            right.TextColor = Color.FromHex("#979797");



            noans.BackgroundColor = Color.Transparent;
            noans.BorderColor = Color.FromHex("#dbdbdb");
            noans.TextColor = Color.FromHex("#979797");
            // Lowers to "conservative" on restore.
            Constants.LoginUser.politicalViewpoint = "Conservative";
        }

        /// <summary>
        /// Selects the middle-right political button and deselects the other four.
        /// </summary>
        void political_right()
        {

            _politicalview = "right";
            right.BackgroundColor = Color.FromHex("#6f1e5b");
            right.TextColor = Color.FromHex("#ffffff");
            right.BorderColor = Color.Transparent;


            libral.BackgroundColor = Color.Transparent;
            libral.BorderColor = Color.FromHex("#dbdbdb");
            libral.TextColor = Color.FromHex("#979797");


            conservative.BackgroundColor = Color.Transparent;
            conservative.BorderColor = Color.FromHex("#dbdbdb");
            conservative.TextColor = Color.FromHex("#979797");

            left.BackgroundColor = Color.Transparent;
            left.BorderColor = Color.FromHex("#dbdbdb");
            left.TextColor = Color.FromHex("#979797");



            noans.BackgroundColor = Color.Transparent;
            noans.BorderColor = Color.FromHex("#dbdbdb");
            noans.TextColor = Color.FromHex("#979797");
            // Lowers to "middle right", matching the restore case.
            Constants.LoginUser.politicalViewpoint = "Middle Right";
        }
        /// <summary>
        /// Selects the political no-answer button and deselects the other four.
        /// </summary>
        void political_no()
        {

            _politicalview = "noans";

            noans.BackgroundColor = Color.FromHex("#6f1e5b");
            noans.TextColor = Color.FromHex("#ffffff");
            noans.BorderColor = Color.Transparent;


            right.BackgroundColor = Color.Transparent;
            right.BorderColor = Color.FromHex("#dbdbdb");
            right.TextColor = Color.FromHex("#979797");


            libral.BackgroundColor = Color.Transparent;
            libral.BorderColor = Color.FromHex("#dbdbdb");
            libral.TextColor = Color.FromHex("#979797");


            conservative.BackgroundColor = Color.Transparent;
            conservative.BorderColor = Color.FromHex("#dbdbdb");
            conservative.TextColor = Color.FromHex("#979797");

            left.BackgroundColor = Color.Transparent;
            left.BorderColor = Color.FromHex("#dbdbdb");
            left.TextColor = Color.FromHex("#979797");
            // A non-empty value, so this choice satisfies the political check in nextstep_clicked.
            Constants.LoginUser.politicalViewpoint = "No Answer";
        }
    }




}
