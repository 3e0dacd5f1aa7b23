/*
 * Drives a profile-setup page where the user picks one or more ethnicities, or the single
 * exclusive choice "prefer not to say", and only moves to the next carousel page once at least one
 * value is chosen. Each tap handler forwards to a toggle method. The toggle flips a private bool,
 * restyles the tapped control as selected or unselected, and adds or removes a lowercase string in
 * the shared static array Constants.ethnicity, which is what the Next check reads. Choosing
 * "prefer not to say" clears every other flag and replaces the array with that one value, while
 * choosing any other value clears it. On construction, edit mode replays the logged-in user's
 * stored list through the same toggles, and SetAddDots and SetInitateDots draw the page indicator
 * dots from the carousel's child count and position.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileSetup6 : ContentPage
    {
        #region BOOLEANS

        /// <summary>
        /// Each flag records whether its control is currently drawn as selected, and the matching
        /// ethnicity_ method reads it to decide between selecting and deselecting. The flag, the
        /// control style and the array entry therefore have to change together. All start false,
        /// which is why replaying stored values in edit mode always selects.
        /// </summary>
        private bool _aisan;
        private bool _blackdecent;
        private bool _eastindian;
        private bool _lathino;
        private bool _middleestern;
        private bool _nativeamerica;
        private bool _pacific;
        private bool _caucasian;
        /// <summary>
        /// Set only by ethnicity_perfernottosay and cleared by every other selecting toggle, which
        /// makes this choice exclusive with the other eight.
        /// </summary>
        private bool _perfernottosay;

        #endregion

        /// <summary>
        /// InitializeComponent has to run before SetInitiateEditMode, because the toggles restyle
        /// the named controls it creates.
        /// </summary>
        public ProfileSetup6()
		{
			// Runs outside the try block, so a failure loading the layout reaches the caller
			// instead of being recorded.
			InitializeComponent ();	       
            try
            {
                // Moving between steps is done by nextstep_clicked changing the carousel page, and
                // this page hides the navigation bar and blanks the back-button title.
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                // Runs last, while every flag is still false, so each stored value found is
                // toggled on rather than off.
                SetInitiateEditMode();
            }
            catch (Exception ex)
            {
                // The exception is tagged with the page name and swallowed, so the page still
                // constructs but may be only partly set up.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }       


        #region ONCLICK API
        private void nextstep_clicked(object sender, EventArgs e)
        {
            try
            {
                // This is the gate for leaving the step: the shared array must be non-null and
                // hold at least one entry. Deselecting every choice leaves an empty array, which
                // is blocked here just like null.
                if (Constants.ethnicity!=null && Constants.ethnicity.Length>0)
                {
                    // IndexOf returns -1 when the current page is not among the children, so the
                    // next line would then go to index 0. From the last child, position + 1 is out
                    // of range, and the resulting exception goes to the catch below.
                    var position = App.mainCarouselPage.Children.IndexOf(App.mainCarouselPage.CurrentPage);
                    App.mainCarouselPage.CurrentPage = App.mainCarouselPage.Children[position + 1];
                }
                else
                {
                    // DisplayAlert returns a Task that is not awaited here, so the handler returns
                    // while the alert is still showing.
                    DisplayAlert("Information", "Please choose your ethnicity", "OK");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded and swallowed, including an out-of-range index from the
                // last child, so the user stays on this page.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// The nine tap handlers only forward to the matching toggle and ignore sender and event
        /// args. Which control raises which handler is what decides the value that gets toggled.
        /// </summary>
        private void asian_clicked(object sender, EventArgs e)
        {
            ethnicity_asian();
        }

        private void blackdecent_clicked(object sender, EventArgs e)
        {
            ethnicity_blackdecent();
        }

        private void eastindian_clicked(object sender, EventArgs e)
        {
            ethnicity_eastindian();
        }

        private void lathino_clicked(object sender, EventArgs e)
        {
            ethnicity_lathino();
        }

        private void middleestern_clicked(object sender, EventArgs e)
        {
            ethnicity_middleestern();
        }

        private void nativeamerica_clicked(object sender, EventArgs e)
        {
            ethnicity_nativeamerica();
        }

        private void pacific_clicked(object sender, EventArgs e)
        {
            ethnicity_pacific();
        }

        private void caucasian_clicked(object sender, EventArgs e)
        {
            ethnicity_caucasian();
        }

        /// <summary>
        /// Forwards to the exclusive choice, which clears all other selections when it turns on.
        /// </summary>
        private void perfernottosay_clicked(object sender, EventArgs e)
        {
            ethnicity_perfernottosay();
        }
        #endregion


        #region Initate Edit Dots
        /// <summary>
        /// Only ind3's visibility is set here, following App.isInitatedSectionAdded. Its image and
        /// size are left to SetDotImages through SetAddDots.
        /// </summary>
        public void SetInitateDots()
        {
            ind3.IsVisible = App.isInitatedSectionAdded;
        }
        #endregion

        #region SET ADD DOTS
        /// <summary>
        /// Redraws up to nine page dots. childposition is the zero-based index of the page to mark
        /// as current, and it is compared with each zero-based carousel index. Example: with five
        /// children and childposition 2, ind1 to ind5 become visible, ind3 gets "current" at 10
        /// wide by 3 high, the other four get "graydot" at 5 by 5, and ind6 to ind9 stay hidden.
        /// </summary>
        public void SetAddDots(int childposition)
        {
            try
            {
                // Every dot is hidden first, so a carousel with fewer children than on an earlier
                // call leaves no stale dots.
                ind1.IsVisible = false;
                ind2.IsVisible = false;
                ind3.IsVisible = false;
                ind4.IsVisible = false;
                ind5.IsVisible = false;
                ind6.IsVisible = false;
                ind7.IsVisible = false;
                ind8.IsVisible = false;
                ind9.IsVisible = false;

                // Loops over every carousel child; switching on iPage + 1 maps index 0 to ind1,
                // index 1 to ind2, and so on.
                for (int iPage = 0; iPage <= App.mainCarouselPage.Children.Count - 1; iPage++)
                {
                    switch (iPage + 1)
                    {
                        case 1:
                            {
                                ind1.IsVisible = true;
                                SetDotImages(childposition, iPage, ind1);
                                break;
                            }
                        case 2:
                            {
                                ind2.IsVisible = true;
                                SetDotImages(childposition, iPage, ind2);
                                break;
                            }
                        case 3:
                            {
                                ind3.IsVisible = true;
                                SetDotImages(childposition, iPage, ind3);
                                break;
                            }
                        case 4:
                            {
                                ind4.IsVisible = true;
                                SetDotImages(childposition, iPage, ind4);
                                break;
                            }
                        case 5:
                            {
                                ind5.IsVisible = true;
                                SetDotImages(childposition, iPage, ind5);
                                break;
                            }
                        case 6:
                            {
                                ind6.IsVisible = true;
                                SetDotImages(childposition, iPage, ind6);
                                break;
                            }
                        case 7:
                            {
                                ind7.IsVisible = true;
                                SetDotImages(childposition, iPage, ind7);
                                break;
                            }
                        case 8:
                            {
                                ind8.IsVisible = true;
                                SetDotImages(childposition, iPage, ind8);
                                break;
                            }
                        case 9:
                            {
                                ind9.IsVisible = true;
                                SetDotImages(childposition, iPage, ind9);
                                break;
                            }
                        // Children past the ninth land here and get no dot, so at most nine pages
                        // are shown.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure part way through leaves some dots hidden and the rest as already set.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// Styles one dot by comparing the highlighted index with this dot's index. The string
        /// sources are image names that Xamarin.Forms turns into image sources through its implicit
        /// string conversion. The current dot is drawn as a 10 by 3 bar and every other dot as a 5
        /// by 5 square.
        /// </summary>
        private void SetDotImages(int childPosition, int currentposition, Image imgdot)
        {
            try
            {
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
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }
        #endregion

        #region ETHNICITY METHODS
        #region ETHNICITY SELECTED
        /// <summary>
        /// Toggles "asian". When it is unselected, the method styles the control as selected,
        /// clears the prefer-not-to-say control and flag, and appends the value to
        /// Constants.ethnicity. When it is selected, the method restores the unselected style and
        /// removes every "asian" entry. The other seven ethnicity methods below follow this same
        /// pattern with their own control, flag and string.
        /// </summary>
        private void ethnicity_asian()
        {
            try
            {
                if (_aisan == false)
                {
                    //SELECTED
                    asian.BackgroundColor = Color.FromHex("#6f1e5b");
                    asian.TextColor = Color.FromHex("#ffffff");
                    // Selected controls get a transparent border so only the fill and white text
                    // show.
                    asian.BorderColor = Color.Transparent;
                    _aisan = true;
                    //UNSELECT PERFER TO SAY
                    perfernottosay.BackgroundColor = Color.Transparent;
                    perfernottosay.BorderColor = Color.FromHex("#dbdbdb");
                    perfernottosay.TextColor = Color.FromHex("#979797");
                    _perfernottosay = false;
                    // A null array is replaced by a one-element array, and there is then nothing
                    // to filter out.
                    if (Constants.ethnicity == null)
                    {
                        Constants.ethnicity = new string[] { "asian" };
                    }
                    else
                    {
                        // The value is appended only when absent, so repeated selection never
                        // duplicates it. When it is already present the array is left exactly as
                        // it is, including any "prefer not to say" entry.
                        if (Helperclass.Findvalue(Constants.ethnicity, "asian") == false)
                        {
                            // An empty array is replaced rather than resized; the filter below
                            // only matters when earlier entries exist.
                            if (Constants.ethnicity.Length == 0)
                            {
                                Constants.ethnicity = new string[] { "asian" };
                            }
                            else
                            {
                                // Array.Resize takes the array by ref, so Constants.ethnicity must
                                // be a field. Resize allocates a larger array with the old items
                                // copied and a null last slot, which the next line fills. Example:
                                // ["prefer not to say"] becomes ["prefer not to say", "asian"],
                                // and the filter then leaves ["asian"].
                                Array.Resize(ref Constants.ethnicity, Constants.ethnicity.Length + 1);
                                Constants.ethnicity[Constants.ethnicity.Length - 1] = "asian";
                                //REMOVING PREFER TO SAY
                                Constants.ethnicity = Constants.ethnicity.Where(val => val != "prefer not to say").ToArray();                                
                            }
                        }
                    }

                }
                else
                {
                    // In the deselect branch the control goes back to the same unselected style
                    // every control uses.
                    asian.BackgroundColor = Color.Transparent;
                    asian.BorderColor = Color.FromHex("#dbdbdb");
                    asian.TextColor = Color.FromHex("#979797");
                    _aisan = false;
                    // Where removes every matching entry and builds a new array, so the remaining
                    // values keep their order. Removing the last one leaves an empty array, which
                    // nextstep_clicked treats as no choice.
                    if (Helperclass.Findvalue(Constants.ethnicity, "asian"))
                    {
                        Constants.ethnicity = Constants.ethnicity.Where(val => val != "asian").ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// Same toggle as ethnicity_asian, storing "black/african descent". This string and the
        /// others with slashes or spaces must match the strings SetInitiateEditMode looks for,
        /// because edit mode replays the stored list through these methods.
        /// </summary>
        private void ethnicity_blackdecent()
        {
            try
            {
                if (_blackdecent == false)
                {
                    //SELECTED
                    blackdecent.BackgroundColor = Color.FromHex("#6f1e5b");
                    blackdecent.TextColor = Color.FromHex("#ffffff");
                    blackdecent.BorderColor = Color.Transparent;
                    _blackdecent = true;
                    //UNSELECT PERFER TO SAY
                    perfernottosay.BackgroundColor = Color.Transparent;
                    perfernottosay.BorderColor = Color.FromHex("#dbdbdb");
                    perfernottosay.TextColor = Color.FromHex("#979797");
                    _perfernottosay = false;
                    if (Constants.ethnicity == null)
                    {
                        // As in every toggle, a null array is started fresh with just this value.
                        Constants.ethnicity = new string[] { "black/african descent" };
                    }
                    else
                    {
                        if (Helperclass.Findvalue(Constants.ethnicity, "black/african descent") == false)
                        {
                            if (Constants.ethnicity.Length == 0)
                            {
                                Constants.ethnicity = new string[] { "black/african descent" };
                            }
                            else
                            {
                                Array.Resize(ref Constants.ethnicity, Constants.ethnicity.Length + 1);
                                // The new value fills the slot freed by the resize, and the filter
                                // on the next statement then drops any "prefer not to say" entry.
                                Constants.ethnicity[Constants.ethnicity.Length - 1] = "black/african descent";
                                //REMOVING PREFER TO SAY
                                Constants.ethnicity = Constants.ethnicity.Where(val => val != "prefer not to say").ToArray();
                            }
                        }
                    }
                }
                else
                {
                    blackdecent.BackgroundColor = Color.Transparent;
                    blackdecent.BorderColor = Color.FromHex("#dbdbdb");
                    blackdecent.TextColor = Color.FromHex("#979797");
                    _blackdecent = false;
                    if (Helperclass.Findvalue(Constants.ethnicity, "black/african descent"))
                    {
                        // Removing builds a new array, so any code holding the previous array
                        // reference does not see the removal.
                        Constants.ethnicity = Constants.ethnicity.Where(val => val != "black/african descent").ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// Same toggle pattern for "east indian". Findvalue compares the stored string, not the
        /// control name, in the add and remove checks and in the edit-mode replay.
        /// </summary>
        private void ethnicity_eastindian()
        {
            try
            {
                if (_eastindian == false)
                {
                    //SELECTED
                    eastindian.BackgroundColor = Color.FromHex("#6f1e5b");
                    eastindian.TextColor = Color.FromHex("#ffffff");
                    eastindian.BorderColor = Color.Transparent;
                    _eastindian = true;
                    //UNSELECT PERFER TO SAY
                    perfernottosay.BackgroundColor = Color.Transparent;
                    perfernottosay.BorderColor = Color.FromHex("#dbdbdb");
                    perfernottosay.TextColor = Color.FromHex("#979797");
                    _perfernottosay = false;
                    if (Constants.ethnicity == null)
                    {
                        Constants.ethnicity = new string[] { "east indian" };
                    }
                    else
                    {
                        if (Helperclass.Findvalue(Constants.ethnicity, "east indian") == false)
                        {
                            if (Constants.ethnicity.Length == 0)
                            {
                                Constants.ethnicity = new string[] { "east indian" };
                            }
                            else
                            {
                                Array.Resize(ref Constants.ethnicity, Constants.ethnicity.Length + 1);
                                // Appending to the end means the array order follows the order of
                                // taps, not the order of the controls.
                                Constants.ethnicity[Constants.ethnicity.Length - 1] = "east indian";
          
                                //REMOVING PREFER TO SAY
                                Constants.ethnicity = Constants.ethnicity.Where(val => val != "prefer not to say").ToArray();
                            }
                        }
                    }
                }
                else
                {
                    eastindian.BackgroundColor = Color.Transparent;
                    eastindian.BorderColor = Color.FromHex("#dbdbdb");
                    eastindian.TextColor = Color.FromHex("#979797");
                    _eastindian = false;
                    if (Helperclass.Findvalue(Constants.ethnicity, "east indian"))
                    {
                        Constants.ethnicity = Constants.ethnicity.Where(val => val != "east indian").ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// Same toggle pattern for "latino/hispanic". The flag _lathino alone decides whether the
        /// next tap adds or removes, so it must stay in step with the array entry.
        /// </summary>
        private void ethnicity_lathino()
        {
            try
            {
                if (_lathino == false)
                {
                    //SELECTED
                    lathino.BackgroundColor = Color.FromHex("#6f1e5b");
                    lathino.TextColor = Color.FromHex("#ffffff");
                    lathino.BorderColor = Color.Transparent;
                    _lathino = true;
                    //UNSELECT PERFER TO SAY
                    perfernottosay.BackgroundColor = Color.Transparent;
                    perfernottosay.BorderColor = Color.FromHex("#dbdbdb");
                    perfernottosay.TextColor = Color.FromHex("#979797");
                    _perfernottosay = false;
                    if (Constants.ethnicity == null)
                    {
                        Constants.ethnicity = new string[] { "latino/hispanic" };
                    }
                    else
                    {
                        if (Helperclass.Findvalue(Constants.ethnicity, "latino/hispanic") == false)
                        {
                            if (Constants.ethnicity.Length == 0)
                            {
                                Constants.ethnicity = new string[] { "latino/hispanic" };
                            }
                            else
                            {
                                Array.Resize(ref Constants.ethnicity, Constants.ethnicity.Length + 1);
                                // Example: ["asian"] plus this tap gives ["asian",
                                // "latino/hispanic"]; the filter finds nothing to drop.
                                Constants.ethnicity[Constants.ethnicity.Length - 1] = "latino/hispanic";
                                //REMOVING PREFER TO SAY
                                Constants.ethnicity = Constants.ethnicity.Where(val => val != "prefer not to say").ToArray();
                            }
                        }
                    }
                }
                else
                {
                    lathino.BackgroundColor = Color.Transparent;
                    lathino.BorderColor = Color.FromHex("#dbdbdb");
                    lathino.TextColor = Color.FromHex("#979797");
                    _lathino = false;
                    if (Helperclass.Findvalue(Constants.ethnicity, "latino/hispanic"))
                    {
                        // Only "latino/hispanic" entries are removed; "prefer not to say" handling
                        // is left to its own toggle.
                        Constants.ethnicity = Constants.ethnicity.Where(val => val != "latino/hispanic").ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// Same toggle pattern for "middle eastern". If the flag is true but the entry is missing,
        /// a tap only restyles and clears the flag, because the removal is guarded by Findvalue.
        /// </summary>
        private void ethnicity_middleestern()
        {
            try
            {
                if (_middleestern == false)
                {
                    //SELECTED
                    middleestern.BackgroundColor = Color.FromHex("#6f1e5b");
                    middleestern.TextColor = Color.FromHex("#ffffff");
                    middleestern.BorderColor = Color.Transparent;
                    _middleestern = true;
                    //UNSELECT PERFER TO SAY
                    perfernottosay.BackgroundColor = Color.Transparent;
                    perfernottosay.BorderColor = Color.FromHex("#dbdbdb");
                    perfernottosay.TextColor = Color.FromHex("#979797");
                    _perfernottosay = false;
                    if (Constants.ethnicity == null)
                    {
                        Constants.ethnicity = new string[] { "middle eastern" };
                    }
                    else
                    {
                        if (Helperclass.Findvalue(Constants.ethnicity, "middle eastern") == false)
                        {
                            if (Constants.ethnicity.Length == 0)
                            {
                                Constants.ethnicity = new string[] { "middle eastern" };
                            }
                            else
                            {
                                Array.Resize(ref Constants.ethnicity, Constants.ethnicity.Length + 1);
                                // As in the other toggles, the filter runs only in this append
                                // branch, after at least one earlier entry existed.
                                Constants.ethnicity[Constants.ethnicity.Length - 1] = "middle eastern";
                                //REMOVING PREFER TO SAY
                                Constants.ethnicity = Constants.ethnicity.Where(val => val != "prefer not to say").ToArray();
                            }
                        }
                    }
                }
                else
                {
                    middleestern.BackgroundColor = Color.Transparent;
                    middleestern.BorderColor = Color.FromHex("#dbdbdb");
                    middleestern.TextColor = Color.FromHex("#979797");
                    _middleestern = false;
                    if (Helperclass.Findvalue(Constants.ethnicity, "middle eastern"))
                    {
                        Constants.ethnicity = Constants.ethnicity.Where(val => val != "middle eastern").ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// Same toggle pattern for "native american"; selecting it also resets the exclusive choice
        /// before touching the array.
        /// </summary>
        private void ethnicity_nativeamerica()
        {
            try
            {
                if (_nativeamerica == false)
                {
                    //SELECTED
                    nativeamerica.BackgroundColor = Color.FromHex("#6f1e5b");
                    nativeamerica.TextColor = Color.FromHex("#ffffff");
                    nativeamerica.BorderColor = Color.Transparent;
                    _nativeamerica = true;
                    //UNSELECT PERFER TO SAY
                    perfernottosay.BackgroundColor = Color.Transparent;
                    perfernottosay.BorderColor = Color.FromHex("#dbdbdb");
                    perfernottosay.TextColor = Color.FromHex("#979797");
                    _perfernottosay = false;
                    if (Constants.ethnicity == null)
                    {
                        Constants.ethnicity = new string[] { "native american" };
                    }
                    else
                    {
                        if (Helperclass.Findvalue(Constants.ethnicity, "native american") == false)
                        {
                            if (Constants.ethnicity.Length == 0)
                            {
                                Constants.ethnicity = new string[] { "native american" };
                            }
                            else
                            {
                                Array.Resize(ref Constants.ethnicity, Constants.ethnicity.Length + 1);
                                // After the filter the array holds only real values, with this one
                                // last.
                                Constants.ethnicity[Constants.ethnicity.Length - 1] = "native american";
                                //REMOVING PREFER TO SAY
                                Constants.ethnicity = Constants.ethnicity.Where(val => val != "prefer not to say").ToArray();
                            }
                        }
                    }
                }
                else
                {
                    nativeamerica.BackgroundColor = Color.Transparent;
                    nativeamerica.BorderColor = Color.FromHex("#dbdbdb");
                    nativeamerica.TextColor = Color.FromHex("#979797");
                    _nativeamerica = false;
                    if (Helperclass.Findvalue(Constants.ethnicity, "native american"))
                    {
                        Constants.ethnicity = Constants.ethnicity.Where(val => val != "native american").ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// Same toggle pattern for "pacific islander".
        /// </summary>
        private void ethnicity_pacific()
        {
            try
            {
                if (_pacific == false)
                {
                    //SELECTED
                    pacific.BackgroundColor = Color.FromHex("#6f1e5b");
                    pacific.TextColor = Color.FromHex("#ffffff");
                    pacific.BorderColor = Color.Transparent;
                    _pacific = true;
                    //UNSELECT PERFER TO SAY
                    perfernottosay.BackgroundColor = Color.Transparent;
                    perfernottosay.BorderColor = Color.FromHex("#dbdbdb");
                    perfernottosay.TextColor = Color.FromHex("#979797");
                    _perfernottosay = false;
                    if (Constants.ethnicity == null)
                    {
                        Constants.ethnicity = new string[] { "pacific islander" };
                    }
                    else
                    {
                        if (Helperclass.Findvalue(Constants.ethnicity, "pacific islander") == false)
                        {
                            if (Constants.ethnicity.Length == 0)
                            {
                                Constants.ethnicity = new string[] { "pacific islander" };
                            }
                            else
                            {
                                Array.Resize(ref Constants.ethnicity, Constants.ethnicity.Length + 1);
                                // The resize grows the array by exactly one, so each append costs
                                // a full copy of the existing entries.
                                Constants.ethnicity[Constants.ethnicity.Length - 1] = "pacific islander";
                                //REMOVING PREFER TO SAY
                                Constants.ethnicity = Constants.ethnicity.Where(val => val != "prefer not to say").ToArray();
                            }
                        }
                    }
                }
                else
                {
                    pacific.BackgroundColor = Color.Transparent;
                    pacific.BorderColor = Color.FromHex("#dbdbdb");
                    pacific.TextColor = Color.FromHex("#979797");
                    _pacific = false;
                    if (Helperclass.Findvalue(Constants.ethnicity, "pacific islander"))
                    {
                        Constants.ethnicity = Constants.ethnicity.Where(val => val != "pacific islander").ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// Same toggle pattern for "white/caucasian". Like the others, it clears the
        /// prefer-not-to-say flag and style even when the value is already in the array.
        /// </summary>
        private void ethnicity_caucasian()
        {
            try
            {
                if (_caucasian == false)
                {
                    //SELECTED
                    caucasian.BackgroundColor = Color.FromHex("#6f1e5b");
                    caucasian.TextColor = Color.FromHex("#ffffff");
                    caucasian.BorderColor = Color.Transparent;
                    _caucasian = true;
                    //UNSELECT PERFER TO SAY
                    perfernottosay.BackgroundColor = Color.Transparent;
                    perfernottosay.BorderColor = Color.FromHex("#dbdbdb");
                    perfernottosay.TextColor = Color.FromHex("#979797");
                    _perfernottosay = false;
                    if (Constants.ethnicity == null)
                    {
                        Constants.ethnicity = new string[] { "white/caucasian" };
                    }
                    else
                    {
                        if (Helperclass.Findvalue(Constants.ethnicity, "white/caucasian") == false)
                        {
                            if (Constants.ethnicity.Length == 0)
                            {
                                Constants.ethnicity = new string[] { "white/caucasian" };
                            }
                            else
                            {
                                Array.Resize(ref Constants.ethnicity, Constants.ethnicity.Length + 1);
                                // Example: ["white/caucasian"] is never produced twice, because
                                // Findvalue above skips the append when it is present.
                                Constants.ethnicity[Constants.ethnicity.Length - 1] = "white/caucasian";
                                //REMOVING PREFER TO SAY
                                Constants.ethnicity = Constants.ethnicity.Where(val => val != "prefer not to say").ToArray();
                            }
                        }
                    }
                }
                else
                {
                    caucasian.BackgroundColor = Color.Transparent;
                    caucasian.BorderColor = Color.FromHex("#dbdbdb");
                    caucasian.TextColor = Color.FromHex("#979797");
                    _caucasian = false;
                    if (Helperclass.Findvalue(Constants.ethnicity, "white/caucasian"))
                    {
                        Constants.ethnicity = Constants.ethnicity.Where(val => val != "white/caucasian").ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }

        /// <summary>
        /// Turning this on is exclusive. It styles itself as selected, resets all eight other
        /// controls and flags to unselected, and overwrites the shared array with the single value.
        /// Turning it off only removes that value, so with no other entries the array becomes empty
        /// and Next stays blocked until something else is chosen.
        /// </summary>
        private void ethnicity_perfernottosay()
        {
            try
            {
                if (_perfernottosay == false)
                {
                    perfernottosay.BackgroundColor = Color.FromHex("#6f1e5b");
                    perfernottosay.TextColor = Color.FromHex("#ffffff");
                    perfernottosay.BorderColor = Color.Transparent;
                    _perfernottosay = true;

                    // Each of the eight controls is reset directly rather than through its toggle,
                    // because calling a toggle on an unselected control would select it.
                    asian.BackgroundColor = Color.Transparent;
                    asian.BorderColor = Color.FromHex("#dbdbdb");
                    asian.TextColor = Color.FromHex("#979797");
                    _aisan = false;
                    
                    blackdecent.BackgroundColor = Color.Transparent;
                    blackdecent.BorderColor = Color.FromHex("#dbdbdb");
                    blackdecent.TextColor = Color.FromHex("#979797");
                    _blackdecent = false;
                    
                    eastindian.BackgroundColor = Color.Transparent;
                    eastindian.BorderColor = Color.FromHex("#dbdbdb");
                    eastindian.TextColor = Color.FromHex("#979797");
                    _eastindian = false;
                    
                    lathino.BackgroundColor = Color.Transparent;
                    lathino.BorderColor = Color.FromHex("#dbdbdb");
                    lathino.TextColor = Color.FromHex("#979797");
                    _lathino = false;
                    
                    middleestern.BackgroundColor = Color.Transparent;
                    middleestern.BorderColor = Color.FromHex("#dbdbdb");
                    middleestern.TextColor = Color.FromHex("#979797");
                    _middleestern = false;
                    
                    nativeamerica.BackgroundColor = Color.Transparent;
                    nativeamerica.BorderColor = Color.FromHex("#dbdbdb");
                    nativeamerica.TextColor = Color.FromHex("#979797");
                    _nativeamerica = false;
                    
                    pacific.BackgroundColor = Color.Transparent;
                    pacific.BorderColor = Color.FromHex("#dbdbdb");
                    pacific.TextColor = Color.FromHex("#979797");
                    _pacific = false;
                    
                    caucasian.BackgroundColor = Color.Transparent;
                    caucasian.BorderColor = Color.FromHex("#dbdbdb");
                    caucasian.TextColor = Color.FromHex("#979797");
                    _caucasian = false;
             
                    // Replacing the whole array drops every earlier choice at once. Example:
                    // ["asian", "east indian"] becomes ["prefer not to say"].
                    Constants.ethnicity = new string[] { "prefer not to say" };
                }
                else
                {
                    perfernottosay.BackgroundColor = Color.Transparent;
                    perfernottosay.BorderColor = Color.FromHex("#dbdbdb");
                    perfernottosay.TextColor = Color.FromHex("#979797");
                    _perfernottosay = false;
                    // Removal mirrors the other deselect branches and leaves any other entries
                    // untouched.
                    if (Helperclass.Findvalue(Constants.ethnicity, "prefer not to say"))
                    {
                        Constants.ethnicity = Constants.ethnicity.Where(val => val != "prefer not to say").ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here can leave some controls reset while the array still holds the old
                // values.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }
        #endregion
        #endregion


        #region SET ETHNICITY ON INITIATE EDIT
        /// <summary>
        /// Replays the logged-in user's stored ethnicity through the toggles, but only when
        /// App.profilesetupmode is "edit"; any other mode leaves everything unselected. Each
        /// recognized string calls its toggle, which selects it because every flag starts false.
        /// </summary>
        public void SetInitiateEditMode()
        {
            try
            {
                if (App.profilesetupmode == "edit")
                {
                    // The stored value is lowercased so it matches the lowercase strings the
                    // toggles use. Split(',') keeps any spaces around each piece, so "asian, east
                    // indian" gives "asian" and " east indian" as the pieces Findvalue compares. A
                    // null stored value throws here and is recorded by the catch.
                    string[] _ethicity = Constants.LoginUser.ethnicity.ToLower().Split(',');
                    // Values are checked in this fixed order rather than the stored order, so an
                    // array that starts null or empty is rebuilt in this order.
                    if (Helperclass.Findvalue(_ethicity, "asian"))
                    {
                        ethnicity_asian();
                    }

                    if (Helperclass.Findvalue(_ethicity, "black/african descent"))
                    {
                        ethnicity_blackdecent();
                    }

                    if (Helperclass.Findvalue(_ethicity, "east indian"))
                    {
                        ethnicity_eastindian();
                    }

                    if (Helperclass.Findvalue(_ethicity, "latino/hispanic"))
                    {
                        ethnicity_lathino();
                    }

                    if (Helperclass.Findvalue(_ethicity, "middle eastern"))
                    {
                        ethnicity_middleestern();
                    }

                    if (Helperclass.Findvalue(_ethicity, "native american"))
                    {
                        ethnicity_nativeamerica();
                    }

                    if (Helperclass.Findvalue(_ethicity, "pacific islander"))
                    {
                        ethnicity_pacific();
                    }

                    if (Helperclass.Findvalue(_ethicity, "white/caucasian"))
                    {
                        ethnicity_caucasian();
                    }

                    // Checked last: if the stored list holds "prefer not to say" together with
                    // other values, this call clears them, and the page ends with only the
                    // exclusive choice.
                    if (Helperclass.Findvalue(_ethicity, "prefer not to say"))
                    {
                        ethnicity_perfernottosay();
                    }                    
                }
            }
            catch (Exception ex)
            {
                // A failure part way through leaves the values replayed so far selected, both on
                // screen and in the shared array.
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup6"));
            }
        }
        #endregion
    }
}
