/*
 * Loads and lists the profiles the signed-in user has blocked. Each time the page appears,
 * GetBlockedUserList checks connectivity, shows the indicator and starts a thread that awaits the
 * likes request for Constants.LoginUser.id with the flag false. The reply is handled on the main
 * thread: a non-empty blockedProfileList is bound to the list view, an empty one hides the result
 * area and shows a not-found alert, and error codes lead to alerts and Crashlytics records. The
 * back button pops the main navigation page with a slide direction chosen per platform.
 */
using System.Collections.Generic;
using CrashlyticsKit;
using System.Threading;
using System;
using Xamarin.Forms;
namespace Quadator
{
	public partial class BlockedList : ContentPage
	{
        public BlockedList()
        {
			InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);
            // HeightRequest -1 lets the area size to its content; the result stack stays hidden
            // until a reply carries at least one blocked profile.
            resultarea.HeightRequest = -1;
            stackresult.IsVisible = false;
        }
        /// <summary>
        /// Holds the most recent non-empty blocked list; each successful load replaces it, and an
        /// empty reply leaves the previous value in place.
        /// </summary>
        public List<MyLikes> Blockeduserlist { get; set; }
        /// <summary>
        /// Loading here rather than in the constructor makes the list current again whenever the
        /// user comes back to this page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                GetBlockedUserList();
            }
            catch (Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "BlockedList"));
            }
        }
        public void GetBlockedUserList() { 
            try
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected) /* checking internet connection*/
                {
                   BlockedUserListactiveIndicator.IsVisible = true;
                    // The request is awaited on a separate thread so the UI thread is not held;
                    // every control change from it goes through Device.BeginInvokeOnMainThread, as
                    // the callback below does.
                    new Thread(async () =>
                    {
                        Userlikes response = await Helperclass.CallServer(() => App.restmanager.Getmylikes(Constants.LoginUser.id, false));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // A null result takes this branch and only hides the indicator.
                            if (response?.error == null)
                            {
                                if (response != null)
                                {
                                    // Success is recognised only by this exact message text; a
                                    // reply without an error but with any other message changes
                                    // nothing except hiding the indicator at the end.
                                    if (response.message == "Request completed successfully.")
                                    {
                                        // Example: a reply with two blocked profiles shows the
                                        // result stack and binds both rows; a reply with zero
                                        // hides the stack and shows the not-found alert, while the
                                        // list view keeps whatever source it had.
                                        if (response.data.blockedProfileList.Count > 0)
                                        {
                                            stackresult.IsVisible = true;
                                            Blockeduserlist=response.data.blockedProfileList;
                                            Userlistview.ItemsSource = Blockeduserlist;
                                        }
                                        else
                                        {
                                            stackresult.IsVisible = false;
                                            DisplayAlert("Information",Constants.NOTFOUND, "Ok");
                                        }


                                        BlockedUserListactiveIndicator.IsVisible = false;

                                    }

                                }
                            }
                            else
                            {
                                // This error code is compared as an exact string and ends in
                                // Helperclass.Profiledelete after the alert; any other error code
                                // shows the connectivity alert and is recorded.
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    BlockedUserListactiveIndicator.IsVisible = false;
                                    DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                }
                                else
                                {
                              
                                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error.ToString(), "BlockedList"));
                                    BlockedUserListactiveIndicator.IsVisible = false;
                                }
                            }
                            // Runs after every branch, so the indicator also goes off when the
                            // success message did not match.
                            BlockedUserListactiveIndicator.IsVisible = false;
                        });
                    }).Start();
                }
                else
                {
                    // Offline: no request is made, and the alert and a Crashlytics record take its
                    // place.
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("error in getting blocked user", "BlockedList"));
                    BlockedUserListactiveIndicator.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");  
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "BlockedList"));
                BlockedUserListactiveIndicator.IsVisible = false;
            }
        }
        /// <summary>
        /// Clearing SelectedItem removes the highlight and lets the same row raise the event again
        /// on its next tap.
        /// </summary>
        void UserListSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as MyLikes;
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception e)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "BlockedList"));
            }
        }
        
        /// <summary>
        /// The transition type is set on the parent before popping so the animation direction suits
        /// the platform: slide from left on iOS, from right on Android; any other platform value
        /// pops nothing.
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

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "BlockedList"));
            }
        }

        void BackClicked(object sender, System.EventArgs e)
        {
            back();
        }
    }
}
