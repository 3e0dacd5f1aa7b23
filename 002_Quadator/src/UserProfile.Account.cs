/*
 * Signs the user out and deletes the account from the profile page. Unragisterdevicetoken and
 * Deleteaccount follow the same path: check connectivity, start a new thread that calls the server
 * through Helperclass.CallServer, then return to the main thread to act on the response. On
 * success each clears Preferences and resets the shared login, device-token and App flags, pushes
 * a Login page and removes every page beneath it. The server error "TOKEN_PASSED_ID_NOT_FOUND"
 * leads to Helperclass.Profiledelete, while other failures show a connectivity alert and are
 * recorded with Crashlytics. delete_click asks for confirmation before calling Deleteaccount.
 */
using System;
using CrashlyticsKit;
using Quadator.Models;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    public partial class UserProfile : ContentPage
    {
        /// <summary>
        /// Asks App.restmanager to unregister the device token for Constants.LoginUser, then resets
        /// the session and shows Login when the server reports no error.
        /// </summary>
        void Unragisterdevicetoken(int userid)
        {
            try
            {
                // When offline, no thread is started; the user gets the connectivity alert and
                // "Connection issue" is recorded instead.
                if (CrossConnectivity.Current.IsConnected)
                {
                    (new System.Threading.Thread(async () =>
                    {

                        // This await runs inside the thread's async lambda, so an exception from
                        // the server call is not caught by the enclosing try block.
                        var response = await Helperclass.CallServer(() => App.restmanager.Unragisterdevicetoken(Constants.LoginUser.id, true));
                        // Alerts, navigation and the static state that pages read are all changed
                        // on the main thread, not on the worker thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // A null error is the only success case; any non-null value takes the
                            // error branch.
                            if (response.error == null)
                            {
                                // Session state is cleared before Login is pushed, so the new page
                                // does not see the old user, token or flags.
                                Constants.LoginUser = null;
                                Constants.lastDeviceToken = "";
                                Constants.DeviceTokenReccurence = 0;
                                // Clears every key in the default Xamarin.Essentials preferences
                                // store, not just the login keys.
                                Preferences.Clear();
                                Constants.unreadmassage = false;
                                App.isAgeAbove25 = false;
                                App.isFemale = false;
                                App.profilesetupmode = "";
                                App.isInterestedinmale = false;
                                App.isInitatedSectionAdded = false;
                                App.isProfileLoadPassComplete = false;
                                App.didSelectDob = false;
                                App.didSelectImage = false;
                                App.isResume = false;
                                PubnubHelper.currentSubscribedChannels = null;
                                // Login is pushed first, so the stack is never empty while the
                                // older pages below it are removed.
                                App.MainNavigationPage.PushAsync(new Login());
                                // loginIndex is Login's index. For a stack of Home, Profile and Login,
                                // Count is 3, so loginIndex is 2 and the loop removes index 1, then
                                // index 0, leaving only Login.
                                int loginIndex = App.MainNavigationPage.Navigation.NavigationStack.Count - 1;
                                for (int index = loginIndex - 1; index >= 0; index--)
                                {
                                    App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[index]);
                                }
                            }
                            else
                            {
                                // This server code gets its own handling: an alert with
                                // Constants.Isprofiledelete and then Helperclass.Profiledelete,
                                // with no Crashlytics record.
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                }
                                else
                                {
                                    // Any other server error shows the generic connectivity
                                    // message and sends the error text to Crashlytics under
                                    // "Userprofile".
                                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "Userprofile"));
                                }
                            }
                        });
                    })).Start();
                }
                else
                {
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection issue", "Userprofile"));
                }
            }
            catch (Exception ex)
            {
                // Only exceptions raised while checking connectivity or starting the thread reach
                // this handler.
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Userprofile"));
            }
        }

        /// <summary>
        /// Click handler for deletion. DisplayAlert with two buttons returns true only when "Ok" is
        /// chosen, so "Cancel" leaves the account untouched.
        /// </summary>
        private async void delete_click(object sender, EventArgs e)
        {
            try
            {
                var response = await this.DisplayAlert("Information", Constants.deleteaccount, "Ok", "Cancel");
                if (response)
                    this.Deleteaccount(Constants.LoginUser.id);
            }
            catch (Exception ex)
            {
                // Failures here are recorded but show no alert to the user.
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "UserProfile"));
            }
        }

        /// <summary>
        /// Same flow as Unragisterdevicetoken, but it calls Deleteaccount on the server and shows a
        /// success alert before returning to Login.
        /// </summary>
        void Deleteaccount(int userid)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    (new System.Threading.Thread(async () =>
                    {

                        var response = await Helperclass.CallServer(() => App.restmanager.Deleteaccount(Constants.LoginUser.id, true));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (response.error == null)
                            {
                                Constants.LoginUser = null;
                                Constants.lastDeviceToken = "";
                                Constants.DeviceTokenReccurence = 0;
                                Preferences.Clear();
                                App.isAgeAbove25 = false;
                                App.isFemale = false;
                                App.profilesetupmode = "";
                                App.isInterestedinmale = false;
                                App.isInitatedSectionAdded = false;
                                App.isProfileLoadPassComplete = false;
                                Constants.unreadmassage = false;
                                App.didSelectDob = false;
                                App.didSelectImage = false;
                                App.isResume = false;
                                PubnubHelper.currentSubscribedChannels = null;
                                // The alert is not awaited, so navigation continues while it
                                // shows. The next line casts Parent with "as"; if Parent is not a
                                // TransitionNavigationPage, it throws inside this main-thread
                                // lambda.
                                DisplayAlert("Information", Constants.delete_sucess, "Ok");
                                (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                                App.MainNavigationPage.PushAsync(new Login());
                                // Uses the same index walk as the sign-out path: every page below
                                // the newly pushed Login is removed, from the top down.
                                int loginIndex = App.MainNavigationPage.Navigation.NavigationStack.Count - 1;
                                for (int index = loginIndex - 1; index >= 0; index--)
                                {
                                    App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[index]);
                                }
                            }
                            else
                            {
                                if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                {
                                    DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                    Helperclass.Profiledelete();
                                }
                                else
                                {
                                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "Userprofile"));
                                }
                            }
                        });
                    })).Start();
                }
                else
                {
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection issue", "Userprofile"));
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Userprofile"));
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the user cannot leave this page that
        /// way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
