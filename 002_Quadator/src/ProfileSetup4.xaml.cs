/*
 * Runs one page of a profile-setup carousel that asks whether the user has children and whether
 * they want children. Each button tap calls a selection helper, which highlights the chosen
 * button, grays the others in its group, and writes the answer both to a private field and to
 * Constants.LoginUser. On construction, SetInitiateEditMode restores the highlights from the
 * values already stored on LoginUser. The next button requires both answers before moving the
 * carousel forward by one page. SetAddDots and SetDotImages draw the page-position indicator dots,
 * one dot per carousel page up to nine.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileSetup4 : ContentPage
    {
        /// <summary>
        /// Holds the last "have children" answer set by children_yes or children_no; it is empty
        /// until one of them runs.
        /// </summary>
        string _children;
        /// <summary>
        /// Holds the last "want children" answer set by the three wantedchildren helpers; it is
        /// empty until one of them runs.
        /// </summary>
        string _wantchildren;
        public ProfileSetup4()
        {
            InitializeComponent();
            try
            {
                // Hides the navigation bar and clears the back-button title, so the page shows
                // only its own controls inside the carousel.
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                // These fields are reset first because SetInitiateEditMode may overwrite them
                // through the selection helpers.
                _children = "";
                _wantchildren = "";
                // This call must follow InitializeComponent, because it restyles the named buttons
                // that the XAML creates.
                SetInitiateEditMode();
            }
            catch (Exception ex)
            {
                // A failure here is only recorded; the page is still built, with the button styles
                // left as the XAML defines them.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup4"));
            }

        }
        public void SetInitiateEditMode()
        {
            try
            {
                // Both this branch and the one below run the same steps, so in effect restoring
                // depends only on App.isProfileLoadPassComplete; when that is false, nothing is
                // restyled.
                if (App.profilesetupmode == "edit" && App.isProfileLoadPassComplete == true)
                {
                    // Values are matched in lowercase, so a stored "YES" selects the yes button,
                    // and children_yes then rewrites it as "Yes". Any other value, such as
                    // "maybe", matches no case and leaves the buttons as they are.
                    if (Constants.LoginUser.haveKids != null)
                    {
                        switch (Constants.LoginUser.haveKids.ToLower())
                        {
                            case "yes":
                                children_yes();
                                break;
                            case "no":
                                children_no();
                                break;
                        }
                    }
                    else
                    {
                        // With no stored answer, both buttons are drawn in the unselected gray
                        // style.
                        No.BackgroundColor = Color.Transparent;
                        No.BorderColor = Color.FromHex("#dbdbdb");
                        No.TextColor = Color.FromHex("#979797");

                        yes.BackgroundColor = Color.Transparent;
                        yes.BorderColor = Color.FromHex("#dbdbdb");
                        yes.TextColor = Color.FromHex("#979797");

                    }


                    // The want-children group has three options; a stored "Undecided" matches the
                    // lowercase case and is rewritten as "undecided".
                    if (Constants.LoginUser.wantKids != null)
                    {
                        switch (Constants.LoginUser.wantKids.ToLower())
                        {
                            case "yes":
                                wantedchildren_yes();
                                break;
                            case "no":
                                wantedchildren_no();
                                break;
                            case "undecided":
                                wantedchildren_undecided();
                                break;
                        }
                    }
                    else
                    {
                        // With no stored preference, all three buttons are shown unselected.
                        wantyes.BackgroundColor = Color.Transparent;
                        wantyes.BorderColor = Color.FromHex("#dbdbdb");
                        wantyes.TextColor = Color.FromHex("#979797");

                        wantNo.BackgroundColor = Color.Transparent;
                        wantNo.BorderColor = Color.FromHex("#dbdbdb");
                        wantNo.TextColor = Color.FromHex("#979797");

                        undecided.BackgroundColor = Color.Transparent;
                        undecided.BorderColor = Color.FromHex("#dbdbdb");
                        undecided.TextColor = Color.FromHex("#979797");

                    }
                }

                // Handles the non-edit mode with the same restore logic, so a page revisited
                // during first-time setup keeps earlier taps.
                if (App.profilesetupmode != "edit" && App.isProfileLoadPassComplete == true)
                {
                    if (Constants.LoginUser.haveKids != null)
                    {
                        switch (Constants.LoginUser.haveKids.ToLower())
                        {
                            case "yes":
                                children_yes();
                                break;
                            case "no":
                                children_no();
                                break;
                        }
                    }
                    else
                    {
                        No.BackgroundColor = Color.Transparent;
                        No.BorderColor = Color.FromHex("#dbdbdb");
                        No.TextColor = Color.FromHex("#979797");

                        yes.BackgroundColor = Color.Transparent;
                        yes.BorderColor = Color.FromHex("#dbdbdb");
                        yes.TextColor = Color.FromHex("#979797");

                    }


                    if (Constants.LoginUser.wantKids != null)
                    {
                        switch (Constants.LoginUser.wantKids.ToLower())
                        {
                            case "yes":
                                wantedchildren_yes();
                                break;
                            case "no":
                                wantedchildren_no();
                                break;
                            case "undecided":
                                wantedchildren_undecided();
                                break;
                        }
                    }
                    else
                    {
                        wantyes.BackgroundColor = Color.Transparent;
                        wantyes.BorderColor = Color.FromHex("#dbdbdb");
                        wantyes.TextColor = Color.FromHex("#979797");

                        wantNo.BackgroundColor = Color.Transparent;
                        wantNo.BorderColor = Color.FromHex("#dbdbdb");
                        wantNo.TextColor = Color.FromHex("#979797");

                        undecided.BackgroundColor = Color.Transparent;
                        undecided.BorderColor = Color.FromHex("#dbdbdb");
                        undecided.TextColor = Color.FromHex("#979797");
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup4"));
            }

        }
        /// <summary>
        /// Checks only the values on Constants.LoginUser, not the private fields. DisplayAlert is
        /// not awaited, so the method returns at once and the carousel stays on this page.
        /// </summary>
        private void nextstep_clicked(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Constants.LoginUser.haveKids))
                {
                    DisplayAlert("Information", Constants.haveKids_nullcheck, "OK");
                    return;
                }
                if (string.IsNullOrEmpty(Constants.LoginUser.wantKids))
                {
                    DisplayAlert("Information", Constants.wantKids_nullcheck, "OK");
                    return;
                }

                // Moves to the page after the current one; for example, a current index of 3
                // selects index 4. On the last page, index Count is out of range, the exception is
                // recorded, and the page does not change.
                int childposition = App.mainCarouselPage.Children.IndexOf(App.mainCarouselPage.CurrentPage);
                App.mainCarouselPage.CurrentPage = App.mainCarouselPage.Children[childposition + 1];

            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup4"));
            }

        }
        /// <summary>
        /// Each tap handler only delegates, so a tap updates Constants.LoginUser at once, with no
        /// confirmation step.
        /// </summary>
        private void Yes_Button_clicked(object sender, EventArgs e)
        {
            children_yes();
        }
        private void No_button_clicked(object sender, EventArgs e)
        {
            children_no();
        }
        private void wantYes_Button_clicked(object sender, EventArgs e)
        {
            wantedchildren_yes();
        }
        private void wantNo_button_clicked(object sender, EventArgs e)
        {
            wantedchildren_no();
        }
        private void undecided_Button_clicked(object sender, EventArgs e)
        {
            wantedchildren_undecided();
        }
        /// <summary>
        /// Shows the third dot only while App.isInitatedSectionAdded is true.
        /// </summary>
        public void SetInitateDots()
        {
            ind3.IsVisible = App.isInitatedSectionAdded;
        }

        /// <summary>
        /// Hides all nine dots, then shows one for each carousel page. Pages beyond the ninth get
        /// no dot, because the switch has no case for them. childposition is the zero-based index
        /// of the current page; for example, with 5 pages and childposition 2, ind1 to ind5 are
        /// shown and ind3 is drawn as current.
        /// </summary>
        public void SetAddDots(int childposition)
        {
            try
            {

                ind1.IsVisible = false;
                ind2.IsVisible = false;
                ind3.IsVisible = false;
                ind4.IsVisible = false;
                ind5.IsVisible = false;
                ind6.IsVisible = false;
                ind7.IsVisible = false;
                ind8.IsVisible = false;
                ind9.IsVisible = false;

                // The loop index i is zero-based while the dots are numbered from one, which is
                // why the switch uses i + 1.
                for (int i = 0; i <= App.mainCarouselPage.Children.Count - 1; i++)
                {
                    switch (i + 1)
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
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup4"));
            }
        }
        /// <summary>
        /// Draws the current page's dot as a 10x3 "current" image and every other dot as a 5x5
        /// "graydot"; each string is converted implicitly to a file image source.
        /// </summary>
        private void SetDotImages(int childPosition, int currentposition, Image imgdot)
        {
            try
            {
                // childPosition and currentposition are both zero-based carousel indexes, so they
                // match only on the dot for the visible page.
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
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup4"));
            }


        }
        /// <summary>
        /// Every selection helper follows one pattern: the chosen button gets a #6f1e5b fill, white
        /// text and no border, and its siblings get a transparent fill with gray border and text.
        /// The stored answer is capitalized here as "Yes".
        /// </summary>
        private void children_yes()
        {
            yes.BackgroundColor = Color.FromHex("#6f1e5b");
            yes.TextColor = Color.FromHex("#ffffff");
            yes.BorderColor = Color.Transparent;

            No.BackgroundColor = Color.Transparent;
            No.BorderColor = Color.FromHex("#dbdbdb");
            No.TextColor = Color.FromHex("#979797");

            _children = "Yes";
            Constants.LoginUser.haveKids = "Yes";
        }
        /// <summary>
        /// Mirrors children_yes for the no button and stores "No" on the shared user object.
        /// </summary>
        private void children_no()
        {
            No.BackgroundColor = Color.FromHex("#6f1e5b");
            No.TextColor = Color.FromHex("#ffffff");
            No.BorderColor = Color.Transparent;

            yes.BackgroundColor = Color.Transparent;
            yes.BorderColor = Color.FromHex("#dbdbdb");
            yes.TextColor = Color.FromHex("#979797");

            _children = "No";
            Constants.LoginUser.haveKids = "No";
        }

        /// <summary>
        /// Updates all three want-children buttons, so exactly one of them appears selected after
        /// any tap.
        /// </summary>
        private void wantedchildren_yes()
        {
            wantyes.BackgroundColor = Color.FromHex("#6f1e5b");
            wantyes.TextColor = Color.FromHex("#ffffff");
            wantyes.BorderColor = Color.Transparent;

            wantNo.BackgroundColor = Color.Transparent;
            wantNo.BorderColor = Color.FromHex("#dbdbdb");
            wantNo.TextColor = Color.FromHex("#979797");

            undecided.BackgroundColor = Color.Transparent;
            undecided.BorderColor = Color.FromHex("#dbdbdb");
            undecided.TextColor = Color.FromHex("#979797");


            _wantchildren = "Yes";
            Constants.LoginUser.wantKids = "Yes";
        }
        /// <summary>
        /// Selects wantNo and grays the other two, storing "No".
        /// </summary>
        private void wantedchildren_no()
        {
            wantNo.BackgroundColor = Color.FromHex("#6f1e5b");
            wantNo.TextColor = Color.FromHex("#ffffff");
            wantNo.BorderColor = Color.Transparent;

            wantyes.BackgroundColor = Color.Transparent;
            wantyes.BorderColor = Color.FromHex("#dbdbdb");
            wantyes.TextColor = Color.FromHex("#979797");

            undecided.BackgroundColor = Color.Transparent;
            undecided.BorderColor = Color.FromHex("#dbdbdb");
            undecided.TextColor = Color.FromHex("#979797");

            _wantchildren = "No";
            Constants.LoginUser.wantKids = "No";
        }
        /// <summary>
        /// Selects undecided and grays the yes and no buttons.
        /// </summary>
        private void wantedchildren_undecided()
        {
            undecided.BackgroundColor = Color.FromHex("#6f1e5b");
            undecided.TextColor = Color.FromHex("#ffffff");
            undecided.BorderColor = Color.Transparent;

            wantyes.BackgroundColor = Color.Transparent;
            wantyes.BorderColor = Color.FromHex("#dbdbdb");
            wantyes.TextColor = Color.FromHex("#979797");

            wantNo.BackgroundColor = Color.Transparent;
            wantNo.BorderColor = Color.FromHex("#dbdbdb");
            wantNo.TextColor = Color.FromHex("#979797");

            // Unlike "Yes" and "No", this value is stored in lowercase; SetInitiateEditMode
            // lowercases before comparing, so all three values are read back correctly.
            _wantchildren = "undecided";
            Constants.LoginUser.wantKids = "undecided";
        }
    }
}
