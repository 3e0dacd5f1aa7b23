/*
 * Runs a profile setup page where the user taps one of four styled buttons in each of three
 * groups: exercise frequency, alcohol use and tobacco use. Each group's select method styles the
 * tapped button as chosen, resets the other three, and writes a display string into the shared
 * Constants.LoginUser. SetInitiateEditMode reads those same LoginUser strings back, lowercased, to
 * restore the highlighted choices when the page is built. The next-step handler requires all three
 * values before moving App.mainCarouselPage to its following child. SetAddDots and SetDotImages
 * draw up to nine indicator dots from that carousel's children.
 */
using System;
using CrashlyticsKit;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileSetup3 : ContentPage
    {


        /// <summary>
        /// Uppercase codes for the current choice in each group, set by the select methods next to
        /// the separate display strings kept in Constants.LoginUser. For example, choosing one to
        /// two a week stores "1-2WEEK" here but "1 - 2/Week" in LoginUser.
        /// </summary>
        string Exercise, alcoholvalue, tobaccovalue;
        public ProfileSetup3()
        {
            // This call sits outside the try, so a XAML load failure reaches the caller instead of
            // being recorded. It creates the named buttons and dot images that every later method
            // touches, so it must run first.
            InitializeComponent();
            try
            {
                //Sets header bar visible to false
                NavigationPage.SetHasNavigationBar(this, false);
                //Hide  iOS back button by setting its title to empty string
                NavigationPage.SetBackButtonTitle(this, "");
                // Restores the highlighted choices from Constants.LoginUser. It has to follow
                // InitializeComponent because it restyles the XAML buttons, and it can also
                // rewrite the LoginUser strings through the select methods.
                SetInitiateEditMode();
            }
            catch(Exception ex)
            {
                // Exceptions from the navigation settings or the restore step are sent to
                // Crashlytics with this page's type name, and construction still finishes.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, GetType().Name));

            }
        }

        #region methods
        /// <summary>
        /// Sets the initiate edit mode for profiles.
        /// </summary>
        public void SetInitiateEditMode()
        {
            try
            {
                // Restoring happens only after the profile load pass is complete. Before that, the
                // buttons keep their XAML styling and LoginUser is not touched.
                if (App.profilesetupmode == "edit" && App.isProfileLoadPassComplete)
                {

                    // A null exercise value resets all four exercise buttons to the unselected
                    // style. A non-null value that matches no case leaves them as declared in
                    // XAML.
                    if (Constants.LoginUser.exercise != null)
                    {

                        // The cases are lowercase so the mixed-case strings stored by the select
                        // methods still match. Exercise_oneweek saves "1 - 2/Week", ToLower turns
                        // it into "1 - 2/week", and that routes back to Exercise_oneweek, which
                        // writes the same string again.
                        switch (Constants.LoginUser.exercise.ToLower())
                        {
                            case "never":
                                Exercise_never();
                                break;
                            case "1 - 2/week":
                                Exercise_oneweek();
                                break;
                            case "3 - 4/week":
                                Exercise_threeweek();
                                break;
                            case "5+ /week":
                                Exercise_fiveweek();
                                break;
                        }
                    }
                    else
                    {
                        // Unselected style: transparent background, #dbdbdb border and #979797
                        // text. These are the same values each select method gives the buttons it
                        // deselects.
                        never.BackgroundColor = Color.Transparent;
                        never.BorderColor = Color.FromHex("#dbdbdb");
                        never.TextColor = Color.FromHex("#979797");

                        oneweek.BackgroundColor = Color.Transparent;
                        oneweek.BorderColor = Color.FromHex("#dbdbdb");
                        oneweek.TextColor = Color.FromHex("#979797");

                        fiveweek.BackgroundColor = Color.Transparent;
                        fiveweek.BorderColor = Color.FromHex("#dbdbdb");
                        fiveweek.TextColor = Color.FromHex("#979797");

                        threeweek.BackgroundColor = Color.Transparent;
                        threeweek.BorderColor = Color.FromHex("#dbdbdb");
                        threeweek.TextColor = Color.FromHex("#979797");

                    }


                    // Alcohol follows the same pattern. "Moderately", stored by
                    // alcohol_moderately, lowercases to "moderately" and selects that button
                    // again. A null value resets all four alcohol buttons.
                    if (Constants.LoginUser.alcohol != null)
                    {

                        switch (Constants.LoginUser.alcohol.ToLower())
                        {
                            case "never":
                                alcohol_never();
                                break;
                            case "moderately":
                                alcohol_moderately();
                                break;
                            case "socially":
                                alcohol_socially();
                                break;
                            case "regularly":
                                alcohol_regularly();
                                break;
                        }
                    }
                    else
                    {
                        regularly.BackgroundColor = Color.Transparent;
                        regularly.BorderColor = Color.FromHex("#dbdbdb");
                        regularly.TextColor = Color.FromHex("#979797");

                        socially.BackgroundColor = Color.Transparent;
                        socially.BorderColor = Color.FromHex("#dbdbdb");
                        socially.TextColor = Color.FromHex("#979797");

                        moderately.BackgroundColor = Color.Transparent;
                        moderately.BorderColor = Color.FromHex("#dbdbdb");
                        moderately.TextColor = Color.FromHex("#979797");

                        alcoholnever.BackgroundColor = Color.Transparent;
                        alcoholnever.BorderColor = Color.FromHex("#dbdbdb");
                        alcoholnever.TextColor = Color.FromHex("#979797");
                    }

                    // The tobacco "socially" and "regularly" cases call the tobacco methods, which
                    // style tobaccosocially and tobaccoregularly. The alcohol group's socially and
                    // regularly buttons are separate controls and are not affected.
                    if (Constants.LoginUser.tobacco != null)
                    {

                        switch (Constants.LoginUser.tobacco.ToLower())
                        {
                            case "never":
                                tobacco_never();
                                break;
                            case "occasionally":
                                tobacco_occasionally();
                                break;
                            case "socially":
                                tobacco_socially();
                                break;
                            case "regularly":
                                tobacco_regularly();
                                break;
                        }
                    }
                    else
                    {
                        // A null tobacco value clears all four tobacco buttons so none looks
                        // chosen.
                        tobaccoregularly.BackgroundColor = Color.Transparent;
                        tobaccoregularly.BorderColor = Color.FromHex("#dbdbdb");
                        tobaccoregularly.TextColor = Color.FromHex("#979797");

                        tobaccosocially.BackgroundColor = Color.Transparent;
                        tobaccosocially.BorderColor = Color.FromHex("#dbdbdb");
                        tobaccosocially.TextColor = Color.FromHex("#979797");

                        tobacconever.BackgroundColor = Color.Transparent;
                        tobacconever.BorderColor = Color.FromHex("#dbdbdb");
                        tobacconever.TextColor = Color.FromHex("#979797");

                        occasionally.BackgroundColor = Color.Transparent;
                        occasionally.BorderColor = Color.FromHex("#dbdbdb");
                        occasionally.TextColor = Color.FromHex("#979797");
                    }
                }

                // Performs the same restoration as the edit branch. The two conditions exclude
                // each other, so at most one branch runs per call, and neither runs while the load
                // pass is incomplete.
                if (App.profilesetupmode != "edit" && App.isProfileLoadPassComplete)
                {

                    if (Constants.LoginUser.exercise != null)
                    {

                        switch (Constants.LoginUser.exercise.ToLower())
                        {
                            case "never":
                                Exercise_never();
                                break;
                            case "1 - 2/week":
                                Exercise_oneweek();
                                break;
                            case "3 - 4/week":
                                Exercise_threeweek();
                                break;
                            case "5+ /week":
                                Exercise_fiveweek();
                                break;
                        }
                    }
                    else
                    {
                        never.BackgroundColor = Color.Transparent;
                        never.BorderColor = Color.FromHex("#dbdbdb");
                        never.TextColor = Color.FromHex("#979797");

                        oneweek.BackgroundColor = Color.Transparent;
                        oneweek.BorderColor = Color.FromHex("#dbdbdb");
                        oneweek.TextColor = Color.FromHex("#979797");

                        fiveweek.BackgroundColor = Color.Transparent;
                        fiveweek.BorderColor = Color.FromHex("#dbdbdb");
                        fiveweek.TextColor = Color.FromHex("#979797");

                        threeweek.BackgroundColor = Color.Transparent;
                        threeweek.BorderColor = Color.FromHex("#dbdbdb");
                        threeweek.TextColor = Color.FromHex("#979797");

                    }


                    if (Constants.LoginUser.alcohol != null)
                    {

                        switch (Constants.LoginUser.alcohol.ToLower())
                        {
                            case "never":
                                alcohol_never();
                                break;
                            case "moderately":
                                alcohol_moderately();
                                break;
                            case "socially":
                                alcohol_socially();
                                break;
                            case "regularly":
                                alcohol_regularly();
                                break;
                        }
                    }
                    else
                    {
                        regularly.BackgroundColor = Color.Transparent;
                        regularly.BorderColor = Color.FromHex("#dbdbdb");
                        regularly.TextColor = Color.FromHex("#979797");

                        socially.BackgroundColor = Color.Transparent;
                        socially.BorderColor = Color.FromHex("#dbdbdb");
                        socially.TextColor = Color.FromHex("#979797");

                        moderately.BackgroundColor = Color.Transparent;
                        moderately.BorderColor = Color.FromHex("#dbdbdb");
                        moderately.TextColor = Color.FromHex("#979797");

                        alcoholnever.BackgroundColor = Color.Transparent;
                        alcoholnever.BorderColor = Color.FromHex("#dbdbdb");
                        alcoholnever.TextColor = Color.FromHex("#979797");
                    }

                    if (Constants.LoginUser.tobacco != null)
                    {

                        switch (Constants.LoginUser.tobacco.ToLower())
                        {
                            case "never":
                                tobacco_never();
                                break;
                            case "occasionally":
                                tobacco_occasionally();
                                break;
                            case "socially":
                                tobacco_socially();
                                break;
                            case "regularly":
                                tobacco_regularly();
                                break;
                        }
                    }
                    else
                    {
                        tobaccoregularly.BackgroundColor = Color.Transparent;
                        tobaccoregularly.BorderColor = Color.FromHex("#dbdbdb");
                        tobaccoregularly.TextColor = Color.FromHex("#979797");

                        tobaccosocially.BackgroundColor = Color.Transparent;
                        tobaccosocially.BorderColor = Color.FromHex("#dbdbdb");
                        tobaccosocially.TextColor = Color.FromHex("#979797");

                        tobacconever.BackgroundColor = Color.Transparent;
                        tobacconever.BorderColor = Color.FromHex("#dbdbdb");
                        tobacconever.TextColor = Color.FromHex("#979797");

                        occasionally.BackgroundColor = Color.Transparent;
                        occasionally.BorderColor = Color.FromHex("#dbdbdb");
                        occasionally.TextColor = Color.FromHex("#979797");
                    }
                }
            }
            catch(Exception ex)
            {
                // A failure partway through, for example in a button that XAML did not create,
                // leaves the groups already handled styled and is recorded rather than thrown.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,GetType().Name));
            }
            
        }
        //Next step click
        private void nextstep_clicked(object sender, EventArgs e)
        {
            try
            {
                // The checks run tobacco, then alcohol, then exercise, so when several groups are
                // empty only the first missing one is reported. IsNullOrEmpty treats an empty
                // string the same as no choice.
                if (string.IsNullOrEmpty(Constants.LoginUser.tobacco))
                {
                    // DisplayAlert is not awaited, so the handler returns while the alert is still
                    // showing. The return keeps the carousel on this page.
                    DisplayAlert("Information", Constants.tobacco_nullcheck, "OK");
                    return;
                }
                if (string.IsNullOrEmpty(Constants.LoginUser.alcohol))
                {
                    DisplayAlert("Information", Constants.alcohol_nullcheck, "OK");
                    return;
                }
                if (string.IsNullOrEmpty(Constants.LoginUser.exercise))
                {
                    DisplayAlert("Information", Constants.exercise_nullcheck, "OK");
                    return;
                }



                // Finds this page's position among the carousel children so the next one can be
                // selected. For example, at index 2 the carousel moves to Children[3].
                int index = App.mainCarouselPage.Children.IndexOf(App.mainCarouselPage.CurrentPage);

                // On the last child, index + 1 is past the end and the indexer throws. The catch
                // below records the exception and the current page stays shown.
                App.mainCarouselPage.CurrentPage = App.mainCarouselPage.Children[index + 1];
            }
            catch(Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, GetType().Name));
            }
            

        }

        //nerver click exercise
        private void never_clicked(object sender, EventArgs e)
        {
            // Each tap handler only forwards to its select method, so taps and SetInitiateEditMode
            // share one path for styling and storing a choice.
            Exercise_never();
        }
        //oneweek click exercise
        private void oneweek_clicked(object sender, EventArgs e)
        {
            Exercise_oneweek();
        }
        //threeweek click exercise
        private void threeweek_clicked(object sender, EventArgs e)
        {
            Exercise_threeweek();
        }
        //fiveweek click exercise
        private void fiveweek_clicked(object sender, EventArgs e)
        {
            Exercise_fiveweek();
        }

        //never click alcohol
        private void alcoholnever_clicked(object sender, EventArgs e)
        {
            // The alcohol "never" button is named alcoholnever to keep it apart from the exercise
            // group's never button.
            alcohol_never();
        }
        //moderately click alcohol
        private void moderately_clicked(object sender, EventArgs e)
        {
            alcohol_moderately();
        }
        //socially click alcohol
        private void socially_clicked(object sender, EventArgs e)
        {
            alcohol_socially();
        }
        //regularly click alcohol
        private void regularly_clicked(object sender, EventArgs e)
        {
            alcohol_regularly();
        }
        //tobacco never click
        private void tobacconever_clicked(object sender, EventArgs e)
        {
            // The tobacco handlers use tobacco-prefixed buttons, except occasionally, which
            // belongs only to the tobacco group.
            tobacco_never();
        }

        //occasionally click tobacco
        private void occasionally_clicked(object sender, EventArgs e)
        {
            tobacco_occasionally();
        }

        //socially click tobacoo
        private void tobaccosocially_clicked(object sender, EventArgs e)
        {
            tobacco_socially();
        }

        //regularly click tobacco
        private void tobaccorarely_clicked(object sender, EventArgs e)
        {
            tobacco_regularly();
        }

        /// <summary>
        /// Sets the initiate dots.
        /// </summary>
        public void SetInitateDots()
        {
            // Only the third dot's visibility is tied to App.isInitatedSectionAdded. Its image and
            // size are left as they were set by SetAddDots or by XAML.
            ind3.IsVisible = App.isInitatedSectionAdded;

        }

        /// <summary>
        /// Sets the add dots.
        /// </summary>
        /// <param name="childposition">Childposition.</param>
        public void SetAddDots(int childposition)
        {
            try
            {
                // All nine dots are hidden first, so dots for children that no longer exist
                // disappear when the carousel has fewer children than on the last call.
                ind1.IsVisible = false;
                ind2.IsVisible = false;
                ind3.IsVisible = false;
                ind4.IsVisible = false;
                ind5.IsVisible = false;
                ind6.IsVisible = false;
                ind7.IsVisible = false;
                ind8.IsVisible = false;
                ind9.IsVisible = false;
                // Shows one dot per carousel child, in order: child i drives ind(i+1). With five
                // children and childposition 2, ind1 to ind5 become visible, ind3 gets the current
                // style and the other four are gray. Children past the ninth match no case and get
                // no dot.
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
            catch(Exception ex)
            {
                // A missing dot image or carousel shows up here as a recorded exception, leaving
                // whatever dots were already updated.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, GetType().Name));
            }
        }

        //logic to set gray dot and current dot
        private void SetDotImages(int childPosition, int currentposition, Image imgdot)
        {
            try
            {


                // Both positions are zero-based, because SetAddDots passes its loop index i
                // straight through.
                if (childPosition == currentposition)
                {
                    // The current dot uses the "current" image at 10 wide by 3 high, and the
                    // others use "graydot" at 5 by 5. Each string converts implicitly to a file
                    // ImageSource.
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
            catch(Exception ex)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, GetType().Name));
            }
        }

        //exercise never selected
        private void Exercise_never()
        {
            // All twelve select methods follow one pattern. They set this class's code field, then
            // give the chosen button background #6f1e5b, white text and a transparent border. Next
            // they reset the other three buttons in the group to the unselected style, and finally
            // store the display string in LoginUser.
            Exercise = "NEVER";
            never.BackgroundColor = Color.FromHex("#6f1e5b");
            never.TextColor = Color.FromHex("#ffffff");
            never.BorderColor = Color.Transparent;

            oneweek.BackgroundColor = Color.Transparent;
            oneweek.BorderColor = Color.FromHex("#dbdbdb");
            oneweek.TextColor = Color.FromHex("#979797");

            fiveweek.BackgroundColor = Color.Transparent;
            fiveweek.BorderColor = Color.FromHex("#dbdbdb");
            fiveweek.TextColor = Color.FromHex("#979797");

            threeweek.BackgroundColor = Color.Transparent;
            threeweek.BorderColor = Color.FromHex("#dbdbdb");
            threeweek.TextColor = Color.FromHex("#979797");
            // Stored as "NEVER", which SetInitiateEditMode lowercases to "never" to find this
            // method again.
            Constants.LoginUser.exercise = "NEVER";

        }

        //exercise oneweek selected 
        private void Exercise_oneweek()
        {
            // The compact code kept in this class is separate from the spaced display string saved
            // to LoginUser at the end of this method.
            Exercise = "1-2WEEK";
            oneweek.BackgroundColor = Color.FromHex("#6f1e5b");
            oneweek.TextColor = Color.FromHex("#ffffff");
            oneweek.BorderColor = Color.Transparent;

            never.BackgroundColor = Color.Transparent;
            never.BorderColor = Color.FromHex("#dbdbdb");
            never.TextColor = Color.FromHex("#979797");

            fiveweek.BackgroundColor = Color.Transparent;
            fiveweek.BorderColor = Color.FromHex("#dbdbdb");
            fiveweek.TextColor = Color.FromHex("#979797");

            threeweek.BackgroundColor = Color.Transparent;
            threeweek.BorderColor = Color.FromHex("#dbdbdb");
            threeweek.TextColor = Color.FromHex("#979797");
            // This spaced, mixed-case string is what nextstep_clicked checks for emptiness and
            // what SetInitiateEditMode lowercases to "1 - 2/week" when restoring.
            Constants.LoginUser.exercise = "1 - 2/Week";

        }
        //threeweek exercise selected
        private void Exercise_threeweek()
        {
            Exercise = "3-4WEEK";
            threeweek.BackgroundColor = Color.FromHex("#6f1e5b");
            threeweek.TextColor = Color.FromHex("#ffffff");
            threeweek.BorderColor = Color.Transparent;

            fiveweek.BackgroundColor = Color.Transparent;
            fiveweek.BorderColor = Color.FromHex("#dbdbdb");
            fiveweek.TextColor = Color.FromHex("#979797");

            never.BackgroundColor = Color.Transparent;
            never.BorderColor = Color.FromHex("#dbdbdb");
            never.TextColor = Color.FromHex("#979797");

            oneweek.BackgroundColor = Color.Transparent;
            oneweek.BorderColor = Color.FromHex("#dbdbdb");
            oneweek.TextColor = Color.FromHex("#979797");
            // "3 - 4/Week" lowercases to "3 - 4/week", the case SetInitiateEditMode uses to
            // reselect this button.
            Constants.LoginUser.exercise = "3 - 4/Week";

        }

        //fiveweek exercise selected
        private void Exercise_fiveweek()
        {
            Exercise = "5+WEEK";
            fiveweek.BackgroundColor = Color.FromHex("#6f1e5b");
            fiveweek.TextColor = Color.FromHex("#ffffff");
            fiveweek.BorderColor = Color.Transparent;

            threeweek.BackgroundColor = Color.Transparent;
            threeweek.BorderColor = Color.FromHex("#dbdbdb");
            threeweek.TextColor = Color.FromHex("#979797");

            never.BackgroundColor = Color.Transparent;
            never.BorderColor = Color.FromHex("#dbdbdb");
            never.TextColor = Color.FromHex("#979797");

            oneweek.BackgroundColor = Color.Transparent;
            oneweek.BorderColor = Color.FromHex("#dbdbdb");
            oneweek.TextColor = Color.FromHex("#979797");
            // The space before the slash is kept, so "5+ /Week" lowercases to "5+ /week" and
            // matches the restore switch exactly.
            Constants.LoginUser.exercise = "5+ /Week";
        }

        //alchol never selected
        private void alcohol_never()
        {

            // The alcohol code field is set to the same uppercase "NEVER" as the other groups use,
            // but alcohol_never writes only to the alcohol field and buttons.
            alcoholvalue = "NEVER";
            alcoholnever.BackgroundColor = Color.FromHex("#6f1e5b");
            alcoholnever.TextColor = Color.FromHex("#ffffff");
            alcoholnever.BorderColor = Color.Transparent;

            moderately.BackgroundColor = Color.Transparent;
            moderately.BorderColor = Color.FromHex("#dbdbdb");
            moderately.TextColor = Color.FromHex("#979797");

            regularly.BackgroundColor = Color.Transparent;
            regularly.BorderColor = Color.FromHex("#dbdbdb");
            regularly.TextColor = Color.FromHex("#979797");

            socially.BackgroundColor = Color.Transparent;
            socially.BorderColor = Color.FromHex("#dbdbdb");
            socially.TextColor = Color.FromHex("#979797");
            // Any non-empty value here satisfies the alcohol check in nextstep_clicked.
            Constants.LoginUser.alcohol = "NEVER";

        }

        //alchol moderate selected
        private void alcohol_moderately()
        {

            // Selecting moderately deselects never, regularly and socially, so at most one alcohol
            // button is styled as chosen after any select call.
            alcoholvalue = "MODERATELY";
            moderately.BackgroundColor = Color.FromHex("#6f1e5b");
            moderately.TextColor = Color.FromHex("#ffffff");
            moderately.BorderColor = Color.Transparent;

            alcoholnever.BackgroundColor = Color.Transparent;
            alcoholnever.BorderColor = Color.FromHex("#dbdbdb");
            alcoholnever.TextColor = Color.FromHex("#979797");

            regularly.BackgroundColor = Color.Transparent;
            regularly.BorderColor = Color.FromHex("#dbdbdb");
            regularly.TextColor = Color.FromHex("#979797");

            socially.BackgroundColor = Color.Transparent;
            socially.BorderColor = Color.FromHex("#dbdbdb");
            socially.TextColor = Color.FromHex("#979797");
            // "Moderately" lowercases to "moderately", which the restore switch routes back to
            // this method.
            Constants.LoginUser.alcohol = "Moderately";
        }

        /// <summary>
        /// Alchol socially selected.
        /// </summary>
        private void alcohol_socially()
        {

            // The socially choice is stored as "SOCIALLY" in the field and as "Socially" in
            // LoginUser.
            alcoholvalue = "SOCIALLY";

            socially.BackgroundColor = Color.FromHex("#6f1e5b");
            socially.TextColor = Color.FromHex("#ffffff");
            socially.BorderColor = Color.Transparent;

            regularly.BackgroundColor = Color.Transparent;
            regularly.BorderColor = Color.FromHex("#dbdbdb");
            regularly.TextColor = Color.FromHex("#979797");

            moderately.BackgroundColor = Color.Transparent;
            moderately.BorderColor = Color.FromHex("#dbdbdb");
            moderately.TextColor = Color.FromHex("#979797");

            alcoholnever.BackgroundColor = Color.Transparent;
            alcoholnever.BorderColor = Color.FromHex("#dbdbdb");
            alcoholnever.TextColor = Color.FromHex("#979797");
            // "Socially" lowercases to "socially", matching the alcohol restore case.
            Constants.LoginUser.alcohol = "Socially";

        }

        //alchol regularly selected
        private void alcohol_regularly()
        {

            // Choosing regularly resets socially, moderately and alcoholnever, the other three
            // alcohol buttons.
            alcoholvalue = "REGULARLY";
            regularly.BackgroundColor = Color.FromHex("#6f1e5b");
            regularly.TextColor = Color.FromHex("#ffffff");
            regularly.BorderColor = Color.Transparent;

            socially.BackgroundColor = Color.Transparent;
            socially.BorderColor = Color.FromHex("#dbdbdb");
            socially.TextColor = Color.FromHex("#979797");

            moderately.BackgroundColor = Color.Transparent;
            moderately.BorderColor = Color.FromHex("#dbdbdb");
            moderately.TextColor = Color.FromHex("#979797");

            alcoholnever.BackgroundColor = Color.Transparent;
            alcoholnever.BorderColor = Color.FromHex("#dbdbdb");
            alcoholnever.TextColor = Color.FromHex("#979797");
            // "Regularly" lowercases to "regularly" in the alcohol switch of SetInitiateEditMode.
            Constants.LoginUser.alcohol = "Regularly";

        }

        //tobocco never selected
        private void tobacco_never()
        {
            // The tobacco methods style only the four tobacco buttons, so a tobacco choice never
            // changes the alcohol or exercise highlights.
            tobaccovalue = "NEVER";

            tobacconever.BackgroundColor = Color.FromHex("#6f1e5b");
            tobacconever.TextColor = Color.FromHex("#ffffff");
            tobacconever.BorderColor = Color.Transparent;

            occasionally.BackgroundColor = Color.Transparent;
            occasionally.BorderColor = Color.FromHex("#dbdbdb");
            occasionally.TextColor = Color.FromHex("#979797");

            tobaccosocially.BackgroundColor = Color.Transparent;
            tobaccosocially.BorderColor = Color.FromHex("#dbdbdb");
            tobaccosocially.TextColor = Color.FromHex("#979797");

            tobaccoregularly.BackgroundColor = Color.Transparent;
            tobaccoregularly.BorderColor = Color.FromHex("#dbdbdb");
            tobaccoregularly.TextColor = Color.FromHex("#979797");
            // Stored as "NEVER", which lowercases to "never" in the tobacco restore switch.
            Constants.LoginUser.tobacco = "NEVER";

        }

        //tobocco Occasionally  selected
        private void tobacco_occasionally()
        {
            // Occasionally is the one tobacco option without a matching alcohol option.
            tobaccovalue = "OCCASIONALLY";
            occasionally.BackgroundColor = Color.FromHex("#6f1e5b");
            occasionally.TextColor = Color.FromHex("#ffffff");
            occasionally.BorderColor = Color.Transparent;

            tobacconever.BackgroundColor = Color.Transparent;
            tobacconever.BorderColor = Color.FromHex("#dbdbdb");
            tobacconever.TextColor = Color.FromHex("#979797");

            tobaccosocially.BackgroundColor = Color.Transparent;
            tobaccosocially.BorderColor = Color.FromHex("#dbdbdb");
            tobaccosocially.TextColor = Color.FromHex("#979797");


            tobaccoregularly.BackgroundColor = Color.Transparent;
            tobaccoregularly.BorderColor = Color.FromHex("#dbdbdb");
            tobaccoregularly.TextColor = Color.FromHex("#979797");
            // "Occasionally" lowercases to "occasionally", the tobacco case that calls this
            // method.
            Constants.LoginUser.tobacco = "Occasionally";
        }

        //tobocco Socially selected
        private void tobacco_socially()
        {
            // The tobaccosocially button is styled here, not the alcohol group's socially button.
            tobaccovalue = "SOCIALLY";
            tobaccosocially.BackgroundColor = Color.FromHex("#6f1e5b");
            tobaccosocially.TextColor = Color.FromHex("#ffffff");
            tobaccosocially.BorderColor = Color.Transparent;

            tobaccoregularly.BackgroundColor = Color.Transparent;
            tobaccoregularly.BorderColor = Color.FromHex("#dbdbdb");
            tobaccoregularly.TextColor = Color.FromHex("#979797");

            tobacconever.BackgroundColor = Color.Transparent;
            tobacconever.BorderColor = Color.FromHex("#dbdbdb");
            tobacconever.TextColor = Color.FromHex("#979797");

            occasionally.BackgroundColor = Color.Transparent;
            occasionally.BorderColor = Color.FromHex("#dbdbdb");
            occasionally.TextColor = Color.FromHex("#979797");
            // "Socially" lowercases to "socially" and is matched by the tobacco switch separately
            // from the alcohol one.
            Constants.LoginUser.tobacco = "Socially";
        }

        //tobocco reguarly selected
        private void tobacco_regularly()
        {
            // Reached from the handler named tobaccorarely_clicked and from the "regularly"
            // tobacco restore case.
            tobaccovalue = "REGULARLY";
            tobaccoregularly.BackgroundColor = Color.FromHex("#6f1e5b");
            tobaccoregularly.TextColor = Color.FromHex("#ffffff");
            tobaccoregularly.BorderColor = Color.Transparent;

            tobaccosocially.BackgroundColor = Color.Transparent;
            tobaccosocially.BorderColor = Color.FromHex("#dbdbdb");
            tobaccosocially.TextColor = Color.FromHex("#979797");

            tobacconever.BackgroundColor = Color.Transparent;
            tobacconever.BorderColor = Color.FromHex("#dbdbdb");
            tobacconever.TextColor = Color.FromHex("#979797");

            occasionally.BackgroundColor = Color.Transparent;
            occasionally.BorderColor = Color.FromHex("#dbdbdb");
            occasionally.TextColor = Color.FromHex("#979797");
            // "Regularly" fills the tobacco slot that nextstep_clicked checks first, before
            // alcohol and exercise.
            Constants.LoginUser.tobacco = "Regularly";
        }

        #endregion
    }
}
