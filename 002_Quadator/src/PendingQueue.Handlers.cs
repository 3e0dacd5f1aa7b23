/*
 * Event handlers for a page that walks through a list of pending match profiles one at a time.
 * Scrolling moves a column of dot indicators that follow the visible section of the profile.
 * Accept and reject send a like result to the server. On success they remove the current profile
 * from `_matchprofiles` and show the next one, or leave the page when none remain. The handlers
 * share `_currentmatch`, `_matchprofiles` and `profileImageCount` with the rest of the partial
 * class, and they set the parent TransitionNavigationPage's transition type before each push or
 * pop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CrashlyticsKit;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace Quadator
{
    public partial class PendingQueue : ContentPage
    {
        /// <summary>
        /// Marks one indicator image as "rowmarker" and the others as "graydot" from the vertical
        /// scroll offset. The bands end at 455, 880, 1330, 1780 and 2230, and `six` is the dot for
        /// the band after the last image band. Example: with profileImageCount 3 and ScrollY 1000,
        /// the offset is at least 880 and at most 1330, so `third` becomes the marker and `first`,
        /// `second` and `six` turn gray.
        /// </summary>
        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Dots are updated only when the scroll view's content is taller than the scroll
                // view itself; otherwise every dot keeps its current image.
                if (homescroller.ContentSize.Height > homescroller.Height)
                {
                    // The case is the number of image dots in use. A count of 0 only marks `six`
                    // and leaves the other dots untouched, and a count above 5 matches no case, so
                    // nothing changes.
                    switch (profileImageCount)
                    {
                        case 0:
                            six.Source = "rowmarker";
                            break;
                        case 1:
                            // Band edges are not all treated alike: 455 and 880 fall into the
                            // later band, while 1330, 1780 and 2230 stay in the earlier one, since
                            // those tests use <= and >. For example, ScrollY exactly 1330 still
                            // marks `third`.
                            if (e.ScrollY  < 455)
                            {
                                first.Source = "rowmarker";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY >= 455)
                            {
                                first.Source = "graydot";
                                six.Source = "rowmarker";
                            }
                            break;
                        case 2:
                            if (e.ScrollY < 455)
                            {
                                first.Source = "rowmarker";
                                second.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY >= 455 && e.ScrollY < 880)
                            {
                                first.Source = "graydot";
                                second.Source = "rowmarker";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY >= 880)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                six.Source = "rowmarker";
                            }
                            break;
                        case 3:
                            if (e.ScrollY < 455)
                            {
                                first.Source = "rowmarker";
                                second.Source = "graydot";
                                third.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY >= 455 && e.ScrollY < 880)
                            {
                                first.Source = "graydot";
                                second.Source = "rowmarker";
                                third.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY >= 880 && e.ScrollY <= 1330)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                third.Source = "rowmarker";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY > 1330)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                third.Source = "graydot";
                                six.Source = "rowmarker";
                            }
                            break;
                        // Each higher case repeats the bands of the one below and adds one more
                        // dot. A dot beyond the current count is never reassigned in that case, so
                        // it keeps whatever image it last had.
                        case 4:
                            if (e.ScrollY < 455)
                            {
                                first.Source = "rowmarker";
                                second.Source = "graydot";
                                third.Source = "graydot";
                                fourth.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY >= 455 && e.ScrollY < 880)
                            {
                                first.Source = "graydot";
                                second.Source = "rowmarker";
                                third.Source = "graydot";
                                fourth.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY >= 880 && e.ScrollY <= 1330)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                third.Source = "rowmarker";
                                fourth.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY > 1330 && e.ScrollY <= 1780)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                third.Source = "graydot";
                                fourth.Source = "rowmarker";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY > 1780)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                third.Source = "graydot";
                                fourth.Source = "graydot";
                                six.Source = "rowmarker";
                            }
                            break;
                        case 5:
                            if (e.ScrollY < 455)
                            {
                                first.Source = "rowmarker";
                                second.Source = "graydot";
                                third.Source = "graydot";
                                fourth.Source = "graydot";
                                fifth.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY >= 455 && e.ScrollY < 880)
                            {
                                first.Source = "graydot";
                                second.Source = "rowmarker";
                                third.Source = "graydot";
                                fourth.Source = "graydot";
                                fifth.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY >= 880 && e.ScrollY <= 1330)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                third.Source = "rowmarker";
                                fourth.Source = "graydot";
                                fifth.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY > 1330 && e.ScrollY <= 1780)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                third.Source = "graydot";
                                fourth.Source = "rowmarker";
                                fifth.Source = "graydot";
                                six.Source = "graydot";
                            }
                            else if (e.ScrollY > 1780 && e.ScrollY <= 2230)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                third.Source = "graydot";
                                fourth.Source = "graydot";
                                fifth.Source = "rowmarker";
                                six.Source = "graydot";
                            }
                            else  if(e.ScrollY > 2230)
                            {
                                first.Source = "graydot";
                                second.Source = "graydot";
                                third.Source = "graydot";
                                fourth.Source = "graydot";
                                fifth.Source = "graydot";
                                six.Source = "rowmarker";
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "PendingQueue"));
            }
        }
        /// <summary>
        /// Leaves the page with a platform-specific slide. iOS uses SlideFromLeft and runs its work
        /// through the main-thread dispatcher, while Android uses SlideFromRight and runs directly.
        /// Any other platform value does nothing. PopAsync is not awaited, so the method returns
        /// before the pop animation ends.
        /// </summary>
        void back()
        {
            try
            {
                if (App.currentPlatform == "iOS")
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromLeft;
                        App.MainNavigationPage.PopAsync();
                    });
                }
                if (App.currentPlatform == "Android")
                {
                    ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromRight;
                    App.MainNavigationPage.PopAsync();
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "PendingQueue"));
            }
        }
        void BackClicked(object sender, EventArgs e)
        {
            back();
        }
        /// <summary>
        /// The action goes to the server as the text "false" or "true", not as a bool.
        /// </summary>
        void RejectClicked(object sender, EventArgs e)
        {
            SaveAction("false");
        }
        void AcceptClicked(object sender, EventArgs e)
        {
            SaveAction("true");
        }
        /// <summary>
        /// Sends the accept or reject decision for `_currentmatch` and advances to the next profile
        /// on success. With an empty `_matchprofiles` the method returns without any request, alert
        /// or indicator change.
        /// </summary>
        void SaveAction(string _action)
        {
            if (_matchprofiles.Count >= 1)
            {
                try
                {

                    // When the device is offline, no request is made and the else branch shows the
                    // connectivity alert.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        RActiveIndicator.IsVisible = true;
                        // The server call runs on a new thread, and its result is handled in a
                        // main-thread callback because that code changes views and navigates. The
                        // busy indicator is shown before the thread starts and hidden on every
                        // branch of the callback.
                        new Thread(async () =>
                        {
                            // The arguments are the logged-in user's id, the "true"/"false"
                            // action, the current match's id and a constant true.
                            var response = await Helperclass.CallServer(() => App.restmanager.Likeresult(Constants.LoginUser.id, _action, _currentmatch.id, true));
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The profile advances only when `error` is null and the message
                                // equals this exact text. A response with no error but any other
                                // message skips the block, hides the indicator at the end and
                                // keeps the same profile on screen.
                                if (response.error == null)
                                {
                                    if (response.message == "Request completed successfully.")
                                    {
                                        // The scroll view returns to `profile1` so the next
                                        // profile starts at its first section. ScrollToAsync is
                                        // not awaited.
                                        homescroller.ScrollToAsync(profile1, ScrollToPosition.Start, true);
                                        if (_action == "true")
                                        {
                                            // On the daily limit, the method returns before the
                                            // removal below, so the same profile stays current and
                                            // can be tried again.
                                            if (response.data.result == "DAILY_LIMIT_REACHED")
                                            {
                                                await DisplayAlert("", Constants.DailyMatchlimit, "Ok");
                                                RActiveIndicator.IsVisible = false;
                                                return;
                                            }
                                            else if (response.data.result == "MATCH_CREATED")
                                            {
                                                ((TransitionNavigationPage)Parent).TransitionType = TransitionType.SlideFromRight;
                                                //currentmatch contains current swipped user id
                                                // The profile image is the one whose isProfileImage
                                                // text equals "true", ignoring case. If none is
                                                // marked, the first image is used. If there are no
                                                // images, an empty path is passed.
                                                List<ProfileImage> imageStrings = _currentmatch.profileImages;
                                                string imageString = "";
                                                if (imageStrings.Count > 0)
                                                {
                                                    var isprofile = imageStrings.Find(x => x.isProfileImage.ToLower() == "true");
                                                    if (isprofile != null)
                                                    {
                                                        imageString = isprofile.imagePath;
                                                    }
                                                    else
                                                    {
                                                        imageString = imageStrings[0].imagePath;
                                                    }
                                                }
                                                await App.Navigation.PushPopupAsync(new InitateConversation(_currentmatch.gender, imageString, _currentmatch.firstName, response.data.mode, "pendingqueue",_currentmatch.id, _currentmatch.interestedIn,_matchprofiles));
                                            }
                                        }
                                        // Removes the decided profile and makes the first
                                        // remaining one current. FirstOrDefault yields null when
                                        // the list is now empty, which selects the else branch.
                                        _matchprofiles.Remove(_currentmatch);
                                        _currentmatch = _matchprofiles.FirstOrDefault();
                                        if (_currentmatch != null)
                                        {
                                            // getvalues runs after `_currentmatch` has been
                                            // replaced, and both detail views are made visible
                                            // again.
                                            getvalues();
                                            userdata.IsVisible = true;
                                            userdetails.IsVisible = true;
                                        }
                                        else
                                        {
                                            // With no profiles left, the details are hidden and
                                            // the page is popped from the main navigation stack.
                                            userdata.IsVisible = false;
                                            userdetails.IsVisible = false;
                                            await App.MainNavigationPage.PopAsync();
                                        }                                       
                                        RActiveIndicator.IsVisible = false;
                                    }

                                }
                                else
                                {
                                    // This server error leads to the profile-deleted alert and
                                    // then Helperclass.Profiledelete. The alert is not awaited, so
                                    // Profiledelete runs while the alert is still showing.
                                    if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                    {
                                        RActiveIndicator.IsVisible = false;
                                        DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                        Helperclass.Profiledelete();
                                        return;
                                    }
                                    else
                                    {
                                        // Any other server error shows the connectivity message,
                                        // and the error text is recorded in Crashlytics under
                                        // "PendingQueue".
                                        await DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "PendingQueue"));
                                        RActiveIndicator.IsVisible = false;
                                        return;
                                    }
                                }
                                // Reached when there is no error but the message did not match; it
                                // hides the indicator that the earlier branches hide themselves.
                                RActiveIndicator.IsVisible = false;
                            });
                        }).Start();
                    }
                    else
                    {
                        DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                        // The offline case is recorded in Crashlytics as a "Connection issue"
                        // entry so that it appears with the other report data.
                        Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Connection issue", "PendingQueue"));
                        RActiveIndicator.IsVisible = false;
                    }
                }
                catch (Exception ex)
                {
                    DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message, "PendingQueue"));
                    RActiveIndicator.IsVisible = false;
                }
            }
        }
        /// <summary>
        /// Opens the Swiping3 popup for the current match's id and first name with a slide from the
        /// top. Any exception, including a null `_currentmatch`, is recorded instead of being
        /// thrown.
        /// </summary>
        async void BlockClicked(object sender, EventArgs e)
        {
            try
            {
                ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new Swiping3(_currentmatch.id,_currentmatch.firstName));
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "PendingQueue"));
            }
        }
        /// <summary>
        /// The string "File: dummyprofile" is what a file image source named "dummyprofile" prints,
        /// so this test detects the placeholder picture. A real image opens ZoomImage with the
        /// first stored image path, and the placeholder shows the default-images alert instead.
        /// </summary>
        async void pic1Clicked(object sender, EventArgs e)
        {
            if (profileimage1.Source.ToString()!= "File: dummyprofile")
            {
                ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[0].imagePath));
            }
            else
            {
                await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
            }
            
        }
        /// <summary>
        /// Same as pic1Clicked for the second slot, reading `profileImages[1]`. The check relies on
        /// a non-placeholder slot having at least that many stored images.
        /// </summary>
        async void pic2Clicked(object sender, EventArgs e)
        {
            if (profileimage2.Source.ToString() != "File: dummyprofile")
            {
                ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[1].imagePath));
            }
            else
            {
                await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
            }
        }
        /// <summary>
        /// Third slot, reading `profileImages[2]` when the source is not the placeholder.
        /// </summary>
        async void pic3Clicked(object sender, EventArgs e)
        {
            if (profileimage3.Source.ToString() != "File: dummyprofile")
            {
                ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[2].imagePath));
            }
            else
            {
                await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
            }
        }
        /// <summary>
        /// Fourth slot, reading `profileImages[3]` when the source is not the placeholder.
        /// </summary>
        async void pic4Clicked(object sender, EventArgs e)
        {
            if (profileimage4.Source.ToString() != "File: dummyprofile")
            {
                ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[3].imagePath));
            }
            else
            {
                await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
            }
        }
        /// <summary>
        /// Fifth slot, reading `profileImages[4]` when the source is not the placeholder.
        /// </summary>
        async void pic5Clicked(object sender, EventArgs e)
        {
            if (profileimage5.Source.ToString() != "File: dummyprofile")
            {
                ((TransitionNavigationPage)this.Parent).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[4].imagePath));
            }
            else
            {
                await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
            }
        }
        /// <summary>
        /// Returning true consumes the hardware back button, so the page is left only through
        /// BackClicked or by running out of profiles in SaveAction.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
