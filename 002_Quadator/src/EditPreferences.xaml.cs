/*
 * Edits the signed-in user's gender, interest, political-beliefs, date-me and open-to settings
 * through four pairs of lists, each pair being a three-entry toggle list and a text dropdown list.
 * OnAppearing runs SettingValue, which reads Constants.LoginUser and marks the matching entries
 * and label texts. Selection handlers keep one entry selected per list and rebind its view, and
 * the dropdown buttons open one area at a time, tracked by four flags. The update button waits 500
 * ms, then SaveDetailsandContinue checks the labels, writes the selected entries back to
 * Constants.LoginUser, sends the serialized user to Updateprofile and shows the update alert on
 * success.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using System;

using CrashlyticsKit;

using Plugin.DeviceInfo;
using System.Threading.Tasks;
using Plugin.PushNotification;
using Newtonsoft.Json;


namespace Quadator
{
    public partial class EditPreferences : ContentPage
    {

        /// <summary>
        /// Each preference keeps two lists whose ListOption objects the views render: a toggle list
        /// from InitMyToggle and a text option list. Handlers change isselected on these same
        /// objects and then rebind the view, so the objects in these lists are the page's only
        /// record of unsaved choices.
        /// </summary>
        public List<ListOption> Gendertoggle { get; set; }
        public List<ListOption> Genderlist { get; set; }


        public List<ListOption> Politicalbeliefstoggle { get; set; }
        public List<ListOption> PoliticalBeliefslist { get; set; }

        public List<ListOption> Show_me_toggle { get; set; }
        public List<ListOption> Show_me_list { get; set; }

        public List<ListOption> Opentoggle { get; set; }
        public List<ListOption> Openlist { get; set; }

        public EditPreferences()
        {
            InitializeComponent();
            // Each InitMyToggle call builds new ListOption objects, so the four toggle views never
            // share an entry and selecting in one toggle cannot flip another; initlist is likewise
            // called twice to give the gender-preference and open-for dropdowns separate lists.
            Gendertoggle = InitMyToggle();
            GenderToggleView.ItemsSource = Gendertoggle;
            Genderlist = initlist();
            onselectedGenderToggle.ItemsSource = Genderlist;
            Politicalbeliefstoggle = InitMyToggle();
            PoliticalbiliefsToggle.ItemsSource = Politicalbeliefstoggle;
            PoliticalBeliefslist = Initpoliticalbeliefslist();
            onselectedpoliticalbeliefs.ItemsSource = PoliticalBeliefslist;
            Show_me_toggle = InitMyToggle();
            Showme_ToggleView.ItemsSource = Show_me_toggle;
            Show_me_list = initShowMylist();
            onselectedshowMe.ItemsSource = Show_me_list;
            Opentoggle = InitMyToggle();
            OpenToggleView.ItemsSource = Opentoggle;
            Openlist = initlist();
            onselectedOpen.ItemsSource = Openlist;

            // -1 sizes the main area to its content; the result stack stays hidden until one of
            // the dropdown buttons opens it.
            MainStackarea.HeightRequest = -1;
            stackresult.IsVisible = false;
        }

        //setting genderpreference list
        public List<ListOption> initlist()
        {
            // The names Men, Women and Everyone are the keys SettingValue and
            // SaveDetailsandContinue compare against, so renaming an entry here breaks both
            // mappings; no entry starts selected.
            List<ListOption> Genderlist = new List<ListOption>();
            Genderlist.Add(
                new ListOption
                {
                    name = "Men",
                    isselected = false
                }
            );
            Genderlist.Add(
               new ListOption
               {
                   name = "Women",
                   isselected = false
               }
           );
            Genderlist.Add(
               new ListOption
               {
                   name = "Everyone",
                   isselected = false
               }
           );

            return Genderlist;
        }
        // setting politicalbelief list
        public List<ListOption> Initpoliticalbeliefslist()
        {
            // Assigns the property as well as returning the list, so the property already holds it
            // before the constructor's own assignment. Matters and Doesn't Matter are matched by
            // SettingValue and by the save path's label check.
            PoliticalBeliefslist = new List<ListOption>();
            PoliticalBeliefslist.Add(
                new ListOption
                {
                    name = "Matters",
                    isselected = false
                }
            );
            PoliticalBeliefslist.Add(
               new ListOption
               {
                   name = "Doesn't Matter",
                   isselected = false
               }
           );

            return PoliticalBeliefslist;
        }


        public List<ListOption> InitMyToggle()
        {
            // Entry names are the keys the rest of the page matches on: SettingValue selects one
            // from a stored value and the save path maps the selected one back. Example for
            // gender: a stored male selects male-green, and saving with male-green selected writes
            // Male. The order is grayout, male-green, female-yellow, and none starts selected.
            List<ListOption> _Listoptions = new List<ListOption>();
            _Listoptions.Add(
                new ListOption
                {
                    name = "grayout"
                    // For gray toggle

                }
            );
            _Listoptions.Add(
               new ListOption
               {
                   name = "male-green"
                   //for yellow toggle

               }
           );

            _Listoptions.Add(
               new ListOption
               {
                   name = "female-yellow"
                   // for purple toggel
               }
           );

            return _Listoptions;




        }
        public List<ListOption> initShowMylist()    // This method is used to intialize the toggle default seleclion
        {
            // Everyone, Interested in me and Mutual pair with the stored myDateMeMode values
            // initiate, receive and an empty string in SettingValue; as with the political list,
            // the property is set inside the method.
            Show_me_list = new List<ListOption>();
            Show_me_list.Add(
                new ListOption
                {
                    name = "Everyone",
                    isselected = false
                }
            );
            Show_me_list.Add(
               new ListOption
               {
                   name = "Interested in me",
                   isselected = false
               }
           );

            Show_me_list.Add(
               new ListOption
               {
                   name = "Mutual",
                   isselected = false
               }
           );
            return Show_me_list;
        }



        /// <summary>
        /// Pops with a slide from left on iOS and from right on Android; a platform value other
        /// than these two pops nothing, and any exception is only recorded.
        /// </summary>
        private void back()
        {
            try
            {
                if (App.currentPlatform == "iOS")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
                    App.MainNavigationPage.PopAsync(true);
                }
                if (App.currentPlatform == "Android")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                    App.MainNavigationPage.PopAsync(true);
                }
            }
            catch (Exception e)
            {


                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));

            }
        }

        void BackClicked(object sender, System.EventArgs e)
        {
            back();
        }
        /// <summary>
        /// Selections are re-derived from Constants.LoginUser on every appearance, so toggles
        /// changed on screen but not saved return to the stored values when the page is shown
        /// again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SettingValue();
        }

        /// <summary>
        /// Sets isselected on every list entry and the four label texts from Constants.LoginUser.
        /// Stored strings are lower-cased before comparison, so Male and male both match; a stored
        /// value matching no branch leaves that list's flags and label untouched. Each view is
        /// rebound after its loop so the rows show the new flags.
        /// </summary>
        public void SettingValue()
        {

            for (int i = 0; i < Gendertoggle.Count; i++)
            {
                // Example: a stored gender of Female marks only female-yellow; grayout is never
                // chosen for gender here.
                if (Constants.LoginUser.gender.ToLower() == "male")
                {
                    if (Gendertoggle[i].name == "male-green")
                    {
                        Gendertoggle[i].isselected = true;
                    }
                    else
                    {
                        Gendertoggle[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.gender.ToLower() == "female")
                {
                    if (Gendertoggle[i].name == "female-yellow")
                    {
                        Gendertoggle[i].isselected = true;
                    }
                    else
                    {
                        Gendertoggle[i].isselected = false;
                    }


                }
            }
            GenderToggleView.ItemsSource = Gendertoggle;

            for (int i = 0; i < Genderlist.Count; i++)
            {

                // A stored interestedIn of male, female or everyone marks Men, Women or Everyone
                // and copies that name into the preference label.
                if (Constants.LoginUser.interestedIn.ToLower() == "male")
                {
                    if (Genderlist[i].name == "Men")
                    {
                        Genderlist[i].isselected = true;
                        SelectedGenderPreference.Text = Genderlist[i].name;
                    }
                    else
                    {
                        Genderlist[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.interestedIn.ToLower() == "female")
                {
                    if (Genderlist[i].name == "Women")
                    {
                        Genderlist[i].isselected = true;
                        SelectedGenderPreference.Text = Genderlist[i].name;
                    }
                    else
                    {
                        Genderlist[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.interestedIn.ToLower() == "everyone")
                {
                    if (Genderlist[i].name == "Everyone")
                    {
                        Genderlist[i].isselected = true;
                        SelectedGenderPreference.Text = Genderlist[i].name;
                    }
                    else
                    {
                        Genderlist[i].isselected = false;
                    }


                }

            }
            onselectedGenderToggle.ItemsSource = Genderlist;


            for (int i = 0; i < Politicalbeliefstoggle.Count; i++)
            {
                // showPoliticalBeliefs is stored as the strings true or false: true marks
                // male-green and false marks female-yellow.
                if (Constants.LoginUser.showPoliticalBeliefs.ToLower() == "true")
                {
                    if (Politicalbeliefstoggle[i].name == "male-green")
                    {
                        Politicalbeliefstoggle[i].isselected = true;
                    }
                    else
                    {
                        Politicalbeliefstoggle[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.showPoliticalBeliefs.ToLower() == "false")
                {
                    if (Politicalbeliefstoggle[i].name == "female-yellow")
                    {
                        Politicalbeliefstoggle[i].isselected = true;
                    }
                    else
                    {
                        Politicalbeliefstoggle[i].isselected = false;
                    }


                }
            }
            PoliticalbiliefsToggle.ItemsSource = Politicalbeliefstoggle;

            for (int i = 0; i < PoliticalBeliefslist.Count; i++)
            {

                // The same stored value picks Matters for true and Doesn't Matter for false; the
                // label text set here is what the save path later turns back into true or false.
                if (Constants.LoginUser.showPoliticalBeliefs.ToLower() == "true")
                {
                    if (PoliticalBeliefslist[i].name == "Matters")
                    {
                        PoliticalBeliefslist[i].isselected = true;
                        politicalbeliefs.Text = PoliticalBeliefslist[i].name;
                    }
                    else
                    {
                        PoliticalBeliefslist[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.showPoliticalBeliefs.ToLower() == "false")
                {
                    if (PoliticalBeliefslist[i].name == "Doesn't Matter")
                    {
                        PoliticalBeliefslist[i].isselected = true;
                        politicalbeliefs.Text = PoliticalBeliefslist[i].name;
                    }
                    else
                    {
                        PoliticalBeliefslist[i].isselected = false;
                    }


                }


            }
            onselectedpoliticalbeliefs.ItemsSource = PoliticalBeliefslist;


            for (int i = 0; i < Show_me_toggle.Count; i++)
            {
                // A myDateMeMode of initiate, receive or an empty string marks male-green,
                // female-yellow or grayout.
                if (Constants.LoginUser.myDateMeMode.ToLower() == "initiate")
                {
                    if (Show_me_toggle[i].name == "male-green")
                    {
                        Show_me_toggle[i].isselected = true;
                    }
                    else
                    {
                        Show_me_toggle[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.myDateMeMode.ToLower() == "receive")
                {
                    if (Show_me_toggle[i].name == "female-yellow")
                    {
                        Show_me_toggle[i].isselected = true;
                    }
                    else
                    {
                        Show_me_toggle[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.myDateMeMode.ToLower() == "")
                {
                    if (Show_me_toggle[i].name == "grayout")
                    {
                        Show_me_toggle[i].isselected = true;
                    }
                    else
                    {
                        Show_me_toggle[i].isselected = false;
                    }


                }

            }
            Showme_ToggleView.ItemsSource = Show_me_toggle;

            for (int i = 0; i < Show_me_list.Count; i++)
            {

                // The same three values select Everyone, Interested in me or Mutual and copy that
                // name into the show-me label.
                if (Constants.LoginUser.myDateMeMode.ToLower() == "initiate")
                {
                    if (Show_me_list[i].name == "Everyone")
                    {
                        Show_me_list[i].isselected = true;
                        showMe.Text = Show_me_list[i].name;
                    }
                    else
                    {
                        Show_me_list[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.myDateMeMode.ToLower() == "receive")
                {
                    if (Show_me_list[i].name == "Interested in me")
                    {
                        Show_me_list[i].isselected = true;
                        showMe.Text = Show_me_list[i].name;
                    }
                    else
                    {
                        Show_me_list[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.myDateMeMode.ToLower() == "")
                {
                    if (Show_me_list[i].name == "Mutual")
                    {
                        Show_me_list[i].isselected = true;
                        showMe.Text = Show_me_list[i].name;
                    }
                    else
                    {
                        Show_me_list[i].isselected = false;
                    }


                }


            }
            onselectedshowMe.ItemsSource = Show_me_list;




            for (int i = 0; i < Opentoggle.Count; i++)
            {
                // An openToMode of female marks male-green, male marks female-yellow and everyone
                // marks grayout. The save path applies the reverse mapping, so a stored female
                // comes back as female after a save.
                if (Constants.LoginUser.openToMode.ToLower() == "female")
                {
                    if (Opentoggle[i].name == "male-green")
                    {
                        Opentoggle[i].isselected = true;
                    }
                    else
                    {
                        Opentoggle[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.openToMode.ToLower() == "male")
                {
                    if (Opentoggle[i].name == "female-yellow")
                    {
                        Opentoggle[i].isselected = true;
                    }
                    else
                    {
                        Opentoggle[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.openToMode.ToLower() == "everyone")
                {
                    if (Opentoggle[i].name == "grayout")
                    {
                        Opentoggle[i].isselected = true;
                    }
                    else
                    {
                        Opentoggle[i].isselected = false;
                    }


                }
            }
            OpenToggleView.ItemsSource = Opentoggle;

            for (int i = 0; i < Openlist.Count; i++)
            {

                // An openToMode of female, male or everyone selects Women, Men or Everyone for the
                // open-for label.
                if (Constants.LoginUser.openToMode.ToLower() == "female")
                {
                    if (Openlist[i].name == "Women")
                    {
                        Openlist[i].isselected = true;
                        openFor.Text = Openlist[i].name;
                    }
                    else
                    {
                        Openlist[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.openToMode.ToLower() == "male")
                {
                    if (Openlist[i].name == "Men")
                    {
                        Openlist[i].isselected = true;
                        openFor.Text = Openlist[i].name;
                    }
                    else
                    {
                        Openlist[i].isselected = false;
                    }


                }
                else if (Constants.LoginUser.openToMode.ToLower() == "everyone")
                {
                    if (Openlist[i].name == "Everyone")
                    {
                        Openlist[i].isselected = true;
                        openFor.Text = Openlist[i].name;
                    }
                    else
                    {
                        Openlist[i].isselected = false;
                    }


                }
            }
            onselectedOpen.ItemsSource = Openlist;

        }

        /// <summary>
        /// Makes the tapped toggle entry the only selected one, matched by name; the new state
        /// lives only in Gendertoggle until a save writes it to Constants.LoginUser.
        /// </summary>
        void OnGenderToggleselected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as ListOption;
                ((ListView)sender).SelectedItem = null;
                for (int i = 0; i < Gendertoggle.Count; i++)
                {
                    if (item.name == Gendertoggle[i].name)
                    {
                        Gendertoggle[i].isselected = true;
                    }
                    else
                    {
                        Gendertoggle[i].isselected = false;
                    }
                }
                // Clearing ItemsSource before reassigning the same list forces the rows to
                // rebuild; assigning an identical reference alone raises no change, so the cells
                // would keep showing the old isselected state.
                GenderToggleView.ItemsSource = null;
                GenderToggleView.ItemsSource = Gendertoggle;
            }
            catch(Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));
            }
        }
        /// <summary>
        /// Besides marking the tapped entry, copies its name into the preference label, which the
        /// save path checks for emptiness, then collapses every dropdown.
        /// </summary>
        void onGenderPreferenceSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as ListOption;
                ((ListView)sender).SelectedItem = null;
                for (int i = 0; i < Genderlist.Count; i++)
                {
                    if (item.name == Genderlist[i].name)
                    {
                        Genderlist[i].isselected = true;
                        SelectedGenderPreference.Text = item.name;
                        Resultarea.HeightRequest = -1;
                    }
                    else
                    {
                        Genderlist[i].isselected = false;
                    }
                }
                onselectedGenderToggle.ItemsSource = null;
                onselectedGenderToggle.ItemsSource = Genderlist;

                Popupclose();
            }
            catch (Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));
            }

        }

        /// <summary>
        /// Only changes the political toggle entries; the saved showPoliticalBeliefs value comes
        /// from the political label, not from this toggle.
        /// </summary>
        void OnPoliticalbeliefstoggleselected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {

                var item = args.SelectedItem as ListOption;
                ((ListView)sender).SelectedItem = null;
                for (int i = 0; i < Politicalbeliefstoggle.Count; i++)
                {
                    if (item.name == Politicalbeliefstoggle[i].name)
                    {
                        Politicalbeliefstoggle[i].isselected = true;
                    }
                    else
                    {
                        Politicalbeliefstoggle[i].isselected = false;
                    }
                }
                PoliticalbiliefsToggle.ItemsSource = null;
                PoliticalbiliefsToggle.ItemsSource = Politicalbeliefstoggle;
            }
            catch (Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));
            }
        }

        /// <summary>
        /// Sets the political label that SaveDetailsandContinue turns into showPoliticalBeliefs,
        /// then collapses the dropdowns through Popupclose, which puts the row heights set here
        /// back to their collapsed values.
        /// </summary>
        void onpoliticalbeliefsSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as ListOption;
                ((ListView)sender).SelectedItem = null;
                for (int i = 0; i < PoliticalBeliefslist.Count; i++)
                {
                    if (item.name == PoliticalBeliefslist[i].name)
                    {
                        PoliticalBeliefslist[i].isselected = true;
                        politicalbeliefs.Text = item.name;
                        political_area.HeightRequest = -1;
                        political_belief.HeightRequest = 400;
                    }
                    else
                    {
                        PoliticalBeliefslist[i].isselected = false;
                    }
                }
                onselectedpoliticalbeliefs.ItemsSource = null;
                onselectedpoliticalbeliefs.ItemsSource = PoliticalBeliefslist;

                Popupclose();
            }
            catch (Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));
            }
        }
        /// <summary>
        /// The entry selected here decides myDateMeMode on save: male-green gives initiate,
        /// female-yellow gives receive and grayout gives an empty string.
        /// </summary>
        void OnShowMElectedtoggle(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as ListOption;
                ((ListView)sender).SelectedItem = null;
                for (int i = 0; i < Show_me_toggle.Count; i++)
                {
                    if (item.name == Show_me_toggle[i].name)
                    {
                        Show_me_toggle[i].isselected = true;
                    }
                    else
                    {
                        Show_me_toggle[i].isselected = false;
                    }
                }
                Showme_ToggleView.ItemsSource = null;
                Showme_ToggleView.ItemsSource = Show_me_toggle;
            }
            catch (Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));
            }
        }
        /// <summary>
        /// Only sets the show-me label and list flags; myDateMeMode itself is written from
        /// Show_me_toggle on save, and this label serves the non-empty check.
        /// </summary>
        void OnShowMeSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as ListOption;
                ((ListView)sender).SelectedItem = null;
                for (int i = 0; i < Show_me_list.Count; i++)
                {
                    if (item.name == Show_me_list[i].name)
                    {
                        Show_me_list[i].isselected = true;
                        showMe.Text = item.name;
                        Show_me_Arealist.HeightRequest = -1;
                        Show_me_area.HeightRequest = 440;
                    }
                    else
                    {
                        Show_me_list[i].isselected = false;
                    }
                }
                onselectedshowMe.ItemsSource = null;
                onselectedshowMe.ItemsSource = Show_me_list;
                Popupclose();
            }
            catch (Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));
            }
        }

        /// <summary>
        /// The entry selected here decides openToMode on save, through the crossed mapping in
        /// SaveDetailsandContinue.
        /// </summary>
        void Ontoggleselectedfor(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as ListOption;
                ((ListView)sender).SelectedItem = null;
                for (int i = 0; i < Opentoggle.Count; i++)
                {
                    if (item.name == Opentoggle[i].name)
                    {
                        Opentoggle[i].isselected = true;
                    }
                    else
                    {
                        Opentoggle[i].isselected = false;
                    }
                }
                OpenToggleView.ItemsSource = null;
                OpenToggleView.ItemsSource = Opentoggle;
            }
            catch (Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));
            }
        }
        /// <summary>
        /// Updates the open-for label and collapses every area; the open-for text is checked on
        /// save, but openToMode comes from Opentoggle.
        /// </summary>
        void OnOpenForSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as ListOption;
                ((ListView)sender).SelectedItem = null;
                for (int i = 0; i < Openlist.Count; i++)
                {
                    if (item.name == Openlist[i].name)
                    {
                        Openlist[i].isselected = true;
                        openFor.Text = item.name;
                        Open_Arealist.HeightRequest = -1;
                        Open_for.HeightRequest = 385;
                        Closeareas();

                    }
                    else
                    {
                        Openlist[i].isselected = false;
                    }
                }
                onselectedOpen.ItemsSource = null;
                onselectedOpen.ItemsSource = Openlist;
                Popupclose();
            }
            catch (Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));
            }
        }

        /// <summary>
        /// At most one of these flags is true at a time: each open handler calls Closeareas, which
        /// clears all four, before setting its own.
        /// </summary>
        public bool Isgenderpreferencepop_open, Ispoliticalpe_open, Isshowmepopup, Isopenforpopopen;
        /// <summary>
        /// Collapses every dropdown: each result area returns to content height (-1), each
        /// selection row to 70, and all four open flags are cleared.
        /// </summary>
        public void Popupclose()

        {
            Isgenderpreferencepop_open = false;
            Resultarea.HeightRequest = -1;
            Selectionarea.HeightRequest = 70;
            Ispoliticalpe_open = false;
            politicalbeliefsarea.HeightRequest = -1;
            political_belief.HeightRequest = 70;
            Isshowmepopup = false;
            Showme_result.HeightRequest = -1;
            Showme_selection.HeightRequest = 70;
            Isopenforpopopen = false;
            Open_Arealist.HeightRequest = -1;
            Open_for.HeightRequest = 70;
        }
        /// <summary>
        /// Leaves the page in the same state as Popupclose; the open handlers call it before
        /// expanding one area.
        /// </summary>
        void Closeareas()
        {
            Isgenderpreferencepop_open = false;
            Resultarea.HeightRequest = -1;
            Selectionarea.HeightRequest = 70;
            Ispoliticalpe_open = false;
            politicalbeliefsarea.HeightRequest = -1;
            political_belief.HeightRequest = 70;
            Isshowmepopup = false;
            Showme_result.HeightRequest = -1;
            Showme_selection.HeightRequest = 70;
            Isopenforpopopen = false;
            Open_Arealist.HeightRequest = -1;
            Open_for.HeightRequest = 70;
        }

        /// <summary>
        /// A second tap on an open dropdown closes it; otherwise every area is collapsed first,
        /// then this one's area and row both grow to 220, stackresult shows and resulttoggle hides.
        /// </summary>
        void genderpreferencebtnclick(object sender, System.EventArgs e)
        {
            if (Isgenderpreferencepop_open == true)
            {
                Popupclose();
            }
            else
            {
                Closeareas();
                Isgenderpreferencepop_open = true;
                stackresult.IsVisible = true;
                resulttoggle.IsVisible = false;
                Resultarea.HeightRequest = 220;
                Selectionarea.HeightRequest = 220;
            }
        }
        /// <summary>
        /// Same open-or-close pattern as the gender-preference button, applied to the political
        /// area and row.
        /// </summary>
        void politicalbeliefsbtnclick(object sender, System.EventArgs e)
        {
            if (Ispoliticalpe_open == true)
            {
                Popupclose();
            }
            else
            {
                Closeareas();
                Ispoliticalpe_open = true;
                stackresult.IsVisible = true;
                resulttoggle.IsVisible = false;
                politicalbeliefsarea.HeightRequest = 220;
                political_belief.HeightRequest = 220;
            }
        }
        /// <summary>
        /// Same open-or-close pattern, applied to the show-me area and row.
        /// </summary>
        void onShowMebtnclick(object sender, System.EventArgs e)
        {
            if (Isshowmepopup == true)
            {
                Popupclose();
            }
            else
            {
                Closeareas();
                Isshowmepopup = true;
                stackresult.IsVisible = true;
                resulttoggle.IsVisible = false;

                Showme_result.HeightRequest = 220;
                Showme_selection.HeightRequest = 220;
            }
        }
        /// <summary>
        /// Same open-or-close pattern, applied to the open-for area and row.
        /// </summary>
        void OnOpenForbtnclick(object sender, System.EventArgs e)
        {
            if (Isopenforpopopen == true)
            {
                Popupclose();
            }
            else
            {
                Closeareas();
                Isopenforpopopen = true;
                stackresult.IsVisible = true;
                resulttoggle.IsVisible = false;
                Open_Arealist.HeightRequest = 220;
                Open_for.HeightRequest = 220;
            }
        }


        async void SaveDetailsandContinue()
        {
            try
            {
                // Saving runs in four steps: the labels are checked in order and the first empty
                // one stops the save with its own alert; the selections are written into
                // Constants.LoginUser; the serialized user goes to Updateprofile; the reply picks
                // the success panel or an error alert. The user object is changed before the
                // request, so after a failed request it still holds the new values in memory.
                Activestackindecator.IsVisible = true;

                if (SelectedGenderPreference.Text == "")
                {
                    Activestackindecator.IsVisible = false;
                    await DisplayAlert("Information", Constants.genderpreference, "Ok");
                    return;
                }
                if (politicalbeliefs.Text == "")
                {
                    Activestackindecator.IsVisible = false;
                    await DisplayAlert("Information", Constants.politicalbelief, "Ok");
                    return;
                }
                if (showMe.Text == "")
                {
                    Activestackindecator.IsVisible = false;
                    await DisplayAlert("Information", Constants.DateMe, "Ok");
                    return;
                }
                if (openFor.Text == "")
                {
                    Activestackindecator.IsVisible = false;
                    await DisplayAlert("Information", Constants.OpenFor, "Ok");
                    return;
                }

                //Updating the gender
                for (int i = 0; i < Gendertoggle.Count; i++)
                {
                    // Only a selected entry writes a value: male-green gives Male and any other
                    // selected entry, grayout included, gives Female; with nothing selected,
                    // gender keeps its value.
                    if (Gendertoggle[i].isselected == true)
                    {
                        if (Gendertoggle[i].name == "male-green")
                        {
                            Constants.LoginUser.gender = "Male";
                        }
                        else
                        {
                            Constants.LoginUser.gender = "Female";
                        }
                    }

                }
                //Updating the genderpreference
                for (int i = 0; i < Genderlist.Count; i++)
                {
                    // Men gives Male, Women gives Female and any other selected name gives
                    // Everyone.
                    if (Genderlist[i].isselected == true)
                    {
                        if (Genderlist[i].name == "Men")
                        {
                            Constants.LoginUser.interestedIn = "Male";
                        }
                        else if (Genderlist[i].name == "Women")
                        {
                            Constants.LoginUser.interestedIn = "Female";
                        }
                        else
                        {
                            Constants.LoginUser.interestedIn = "Everyone";
                        }
                    }

                }
                //Updating the showme
                for (int i = 0; i < Show_me_toggle.Count; i++)
                {
                    // male-green gives initiate, female-yellow gives receive and grayout gives an
                    // empty string, the inverse of SettingValue.
                    if (Show_me_toggle[i].isselected == true)
                    {
                        if (Show_me_toggle[i].name == "male-green")
                        {
                            Constants.LoginUser.myDateMeMode = "initiate";
                        }
                        else if (Show_me_toggle[i].name == "female-yellow")
                        {
                            Constants.LoginUser.myDateMeMode = "receive";
                        }
                        else
                        {
                            Constants.LoginUser.myDateMeMode = "";
                        }
                    }

                }
                //Updating the OpenFor
                for (int i = 0; i < Opentoggle.Count; i++)
                {
                    if (Opentoggle[i].isselected == true)
                    {
                        // The mapping is crossed: male-green stores female, female-yellow stores
                        // male and grayout stores everyone, matching the reverse mapping in
                        // SettingValue.
                        if (Opentoggle[i].name == "male-green")
                        {
                            Constants.LoginUser.openToMode = "female";
                        }
                        else if (Opentoggle[i].name == "female-yellow")
                        {
                            Constants.LoginUser.openToMode = "male";
                        }
                        else
                        {
                            Constants.LoginUser.openToMode = "everyone";
                        }
                    }

                }
                //Updating the Politicalbelief
                if (politicalbeliefs.Text == "Matters")
                {
                    Constants.LoginUser.showPoliticalBeliefs = "true";
                }
                else
                {
                    Constants.LoginUser.showPoliticalBeliefs = "false";
                }


                // The whole user object is serialized and handed, together with the user id, to
                // the helper; the string it returns is what Updateprofile receives.
                string data = JsonConvert.SerializeObject(Constants.LoginUser);
                string resultEncryptedDataString = await Helperclass.CreateTokenforAPIPuttingDatasavingIdorder(Constants.LoginUser.id, data);
                Userinfo response = await App.restmanager.Updateprofile(resultEncryptedDataString, true);
                // Success needs both a null error and success equal to 1; a reply with no error
                // but another success value only shows the API error alert.
                if (response.error == null)
                {
                    if (response.success == 1)
                    {
                        // After the stored copy of the user is refreshed,
                        // Variables.DisplaySettings is set and the preference panel is swapped for
                        // the update alert; Updateclicked swaps them back.
                        Helperclass.storeUserdetail();

                        Variables.DisplaySettings = true;
                        Activestackindecator.IsVisible = false;
                        UpdateAlert.IsVisible = true;

                        preference.IsVisible = false;

                    }
                    else
                    {
                        Activestackindecator.IsVisible = false;
                        DisplayAlert("Quadator", Constants.apierrormessage, "Ok");
                    }

                }
                else
                {
                    // An error reply also unregisters all push notification registrations before
                    // the alert is shown and the error is recorded.
                    CrossPushNotification.Current.UnregisterAll();
                    Activestackindecator.IsVisible = false;
                    DisplayAlert("Quadator", Constants.apierrormessage, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "editpreferences"));
                }
            }
            catch (Exception e)
            {
                Activestackindecator.IsVisible = false;
                await DisplayAlert("Quadator", Constants.apierrormessage, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "editpreferences"));
            }
        }

        /// <summary>
        /// Restores the preference panel and hides the alert before popping, so the page is back in
        /// its editing layout if it is shown again.
        /// </summary>
        void Updateclicked(object sender, System.EventArgs e)
        {
            preference.IsVisible = true;
            UpdateAlert.IsVisible = false;
            back();

        }

        void Updatedetail_Clicked(object sender, System.EventArgs e)
        {
            // The handler returns at once; after a 500 ms delay on a pool task, the save is posted
            // to the main thread, where SaveDetailsandContinue can change controls.
            Task.Factory.StartNew(async () =>
            {
                await Task.Delay(500);
                Device.BeginInvokeOnMainThread(() =>
                {
                    SaveDetailsandContinue();
                });
            });

        }
    }
}
