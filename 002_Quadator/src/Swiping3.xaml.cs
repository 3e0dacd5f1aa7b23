/*
 * A popup that asks the user why they are blocking another user and sends that choice to the
 * server. Each reason handler stores the reason text, marks its radio image and calls blockuser,
 * which makes the request off the UI thread and handles the reply back on the main thread. The
 * page shares PubnubHelper.currentcontext with chat code: OnAppearing clears it, and a cancel or a
 * successful block sets it back to "ChatView" before closing the popup and reloading cached
 * messages.
 */
using System;
using CrashlyticsKit;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Plugin.Connectivity;
using System.Threading;

namespace Quadator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Swiping3 : PopupPage
    {
        /// <summary>
        /// Reason text sent with the block request; it starts empty and is set by a reason handler
        /// just before blockuser runs.
        /// </summary>
        String blockcomment;
        int blockuserid;
        /// <summary>
        /// Any exception here is reported to Crashlytics instead of being thrown, so the popup
        /// still opens even if the label setup fails.
        /// </summary>
        public Swiping3(int _blockuserid,string _username)
        {
            InitializeComponent ();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                blockcomment = "";
                blockuserid = _blockuserid;
                 helpus.Text = "Help us understand the issue with " + _username + ".";
            }
            catch (Exception ex)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData( ex,"Swiping3"));
            }

        }

        /// <summary>
        /// Each reason handler follows the same order: store the reason, check its radio image,
        /// then submit. The reason must be stored first because blockuser reads blockcomment when
        /// it builds the request.
        /// </summary>
        void InappropriateClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                blockcomment = "Inappropirate content";
                SelInappropriate.Source = "radio_checked";
                blockuser();

            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData( ex,"Swiping3"));
            }
        }
        void AbusiveClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                blockcomment = "Abusive or harmful conduct";
                SelAbusive.Source = "radio_checked";
                blockuser();
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData( ex,"Swiping3"));
            }
        }
        void fakeClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                blockcomment = "Account is fake";
                Selfake.Source = "radio_checked";
                blockuser();
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData( ex,"Swiping3"));
            }
        }
        void OtherClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                blockcomment = "Other";
                SelOther.Source = "radio_checked";
                blockuser();

            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData( ex,"Swiping3"));
            }
        }

        /// <summary>
        /// blockuser checks connectivity first, calls the server on a new thread, then moves back
        /// to the main thread with BeginInvokeOnMainThread before it touches alerts or popup
        /// navigation.
        /// </summary>
        void blockuser()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    new Thread(async () =>
                    {
                        var response = await Helperclass.CallServer(() => App.restmanager.Blockuser(Constants.LoginUser.id, blockuserid, blockcomment, true));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // If there is no error and the message matches this exact text, the
                            // popup closes. If there is no error but the message differs, nothing
                            // happens and the popup stays open. The named error means the profile
                            // was deleted. Any other error shows the connectivity alert and is
                            // reported.
                            if (response.error == null)
                            {
                                if (response.message == "Request completed successfully.")
                                {
                                    // This restores the context that OnAppearing cleared, then
                                    // pops the popup and reloads cached messages, the same
                                    // sequence as cancelclicked.
                                    PubnubHelper.currentcontext = "ChatView";
                                    PopupNavigation.Instance.PopAsync(true);
                                    PubnubHelper.LoadcachedMessages();
                                }
                            }
                            else if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                            {
                                this.DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                Helperclass.Profiledelete();
                            }
                            else
                            {
                                this.DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData( response.error,"Swiping3"));
                            }
                        });
                    }).Start();
                }
                else
                {
                    // When offline, no request is sent; the user gets the connectivity alert and
                    // the issue is logged.
                    this.DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData( "Connection issue","Swiping3"));
                }
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData( ex,"Swiping3"));
            }
        }
        /// <summary>
        /// Cancel closes the popup without blocking anyone, using the same context-restore and
        /// reload steps as a successful block.
        /// </summary>
        void cancelclicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                PubnubHelper.currentcontext = "ChatView";
                PopupNavigation.Instance.PopAsync(true);
                PubnubHelper.LoadcachedMessages();
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData( ex,"Swiping3"));
            }
        }

		/// <summary>
		/// When the popup leaves, the parent navigation page's transition is set to slide from the
		/// right.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
		}

		/// <summary>
		/// Returning true consumes the hardware back button, so the popup closes only through
		/// cancel or a successful block.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return true;
		}

		/// <summary>
		/// The context stays empty while the popup is open, until cancel or a successful block sets
		/// it to "ChatView" again.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			PubnubHelper.currentcontext = "";
		}

    }
}
