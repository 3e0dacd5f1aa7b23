/*
 * A Xamarin.Forms page that lets the user pick one of two modes. It stores the pick in the shared
 * Constants.LoginUser.mode and styles the two buttons so the chosen one is filled and the other is
 * outlined. The constructor hides the navigation bar. When profile setup is in edit mode and the
 * profile has finished loading, it reapplies the saved mode through SetInitiateEditMode. The
 * next-step handler will not advance until a mode is set, then moves App.mainCarouselPage forward
 * one child. SetAddDots draws up to nine position dots for the carousel. Most methods catch
 * exceptions and record them to Crashlytics rather than rethrowing.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitiateRequest : ContentPage
    {
        /// <summary>
        /// Starts empty from the constructor and is set to "Initiate" or "Receive" by GetInitiate
        /// or GetReceive.
        /// </summary>
        string _interested;

        public InitiateRequest()
        {
            InitializeComponent();

            try
            {

                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");

                _interested = "";
                // Runs after the field reset so that, in edit mode, the saved mode replaces the
                // blank state and its button is shown as selected.
                SetInitiateEditMode();


            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "InitiateRequest"));
            }


        }

        public void SetInitiateEditMode()
        {
            try
            {
                if (App.profilesetupmode == "edit")
                {
                    if (App.isProfileLoadPassComplete)
                    {
                        // ToLower makes the match case-insensitive. Any other value leaves both
                        // buttons unstyled, and a null mode throws here and is caught below, again
                        // leaving them unchanged.
                        switch (Constants.LoginUser.mode.ToLower())
                        {
                            case "initiate":
                                GetInitiate();
                                break;
                            case "receive":
                                GetReceive();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "InitiateRequest"));
            }
        }

        void nextstep_clicked(object sender, EventArgs e)
        {
            try
            {
                // Only null blocks progress; either button sets the mode, so one tap is enough to
                // pass this check.
                if (Constants.LoginUser.mode == null)
                {
                    DisplayAlert("Information", "Please select either Initiate or Receive", "OK");
                    return;
                }

                // Advances to the following child. For example, with three children and the
                // current one at index 1, the carousel moves to index 2. On the last child, index
                // + 1 is out of range, the indexer throws, the exception is logged, and the page
                // stays where it is.
                int currentpage_index = App.mainCarouselPage.Children.IndexOf(App.mainCarouselPage.CurrentPage);
                App.mainCarouselPage.CurrentPage = App.mainCarouselPage.Children[currentpage_index + 1];
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "InitiateRequest"));
            }
        }

        void Initiate_clicked(object sender, EventArgs e)
        {
            GetInitiate();
        }

        void Receive_clicked(object sender, EventArgs e)
        {
            GetReceive();
        }

        public void SetAddDots(int childposition)
        {
            try
            {
                // Every dot is hidden first, so a carousel with fewer children than a previous
                // call leaves no stale dots. With four children, ind1 to ind4 end visible and ind5
                // to ind9 stay hidden.
                ind1.IsVisible = false;
                ind2.IsVisible = false;
                ind3.IsVisible = false;
                ind4.IsVisible = false;
                ind5.IsVisible = false;
                ind6.IsVisible = false;
                ind7.IsVisible = false;
                ind8.IsVisible = false;
                ind9.IsVisible = false;
                // Dot number is i + 1, so child index 0 uses ind1. Children past the ninth match
                // no case and get no dot.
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
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "InitiateRequest"));
            }
        }

        private void SetDotImages(int childPosition, int currentposition, Image imgdot)
        {
            try
            {
                // Both positions are zero-based carousel indexes. With childposition 2, only ind3
                // gets the 10x3 "current" image, and every other visible dot gets the 5x5
                // "graydot" image.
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
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "InitiateRequest"));
            }
        }

        private void GetInitiate()
        {
            _interested = "Initiate";
            // Fills Initiate and outlines Receive, then writes the shared mode that
            // nextstep_clicked checks and SetInitiateEditMode reads. GetReceive applies the mirror
            // image of these settings.
            Initiate.BackgroundColor = Color.FromHex("#6f1e5b");
            Initiate.TextColor = Color.FromHex("#ffffff");
            Initiate.BorderColor = Color.Transparent;
            Receive.BackgroundColor = Color.Transparent;
            Receive.BorderColor = Color.FromHex("#dbdbdb");
            Receive.TextColor = Color.FromHex("#979797");
            Constants.LoginUser.mode = "initiate";
        }

        private void GetReceive()
        {
            _interested = "Receive";
            Receive.BackgroundColor = Color.FromHex("#6f1e5b");
            Receive.TextColor = Color.FromHex("#ffffff");
            Receive.BorderColor = Color.Transparent;
            Initiate.BackgroundColor = Color.Transparent;
            Initiate.BorderColor = Color.FromHex("#dbdbdb");
            Initiate.TextColor = Color.FromHex("#979797");
            Constants.LoginUser.mode = "receive";
        }
    }
}
