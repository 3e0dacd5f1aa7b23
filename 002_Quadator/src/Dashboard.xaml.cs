/*
 * Shows suggested match profiles one at a time and lets the user like, reject or block the profile
 * on screen, open their own profile or the match queue, and zoom into photos. _matchprofiles is
 * the queue and _currentmatch its head. The constructor fills them from the signed-in user, from a
 * fresh server search or from a resumed session, and each like or reject removes the head and
 * shows the next one through getvalues. Each server call starts a new thread that awaits
 * Helperclass.CallServer and then applies the result on the main thread with
 * Device.BeginInvokeOnMainThread. RActiveIndicator stays visible while the call is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Plugin.Connectivity;
using CrashlyticsKit;
using Rg.Plugins.Popup.Extensions;
namespace Quadator
{
	public partial class Dashboard : ContentPage
    {
		/// <summary>
		/// Queue of suggested profiles. After a login with matches this is the same list object as
		/// Constants.LoginUser.matches, so the Remove calls in RejectClicked and AcceptClicked also
		/// shrink that list.
		/// </summary>
		List<Match> _matchprofiles = new List<Match>();
		/// <summary>
		/// Profile on screen, kept as the first item of _matchprofiles. It becomes null once the
		/// queue is empty.
		/// </summary>
		Match _currentmatch;
		/// <summary>
		/// Value returned by ProfileCard.Show for the current profile. OnScrolled uses it to pick
		/// how many position dots to drive.
		/// </summary>
		int profileImageCount;
		/// <summary>
		/// Starts as the constructor argument and is cleared by the first empty match result. Until
		/// then refreshMatchesV2 shows no "no matches" alert; after that, an empty "Find more"
		/// result shows it.
		/// </summary>
		bool originfromLogin;

		/// <summary>
		/// Just after a login or sign-up (originfromLogin) the suggestions come with the signed-in
		/// user or from the server; on a cold start the saved session is resumed first.
		/// </summary>
		public Dashboard(bool originfromLogin)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			NavigationPage.SetBackButtonTitle(this, "");
			this.originfromLogin = originfromLogin;
			if (originfromLogin)
			{
				if (Constants.LoginUser.matches != null && Constants.LoginUser.matches.Count > 0)
				{
					_matchprofiles = Constants.LoginUser.matches;
					_currentmatch = _matchprofiles.FirstOrDefault();
					getvalues();
				}
				else
				{
					refreshMatchesV2();
				}
			}
			else
			{
				// Cold start: the stored user id is parsed and the session is resumed from the
				// server. int.Parse throws out of the constructor if the stored value is null or
				// not a whole number.
				Getuserdetail(int.Parse(Helperclass.GetFromSharedPref(Constants.UseridKey)));
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Registers this page as PubnubHelper's dashboard context and clears the chat and
			// match contexts, so this page is the only one of the three that is set.
			PubnubHelper.Dashboardcontext = this;
			PubnubHelper.chatcontext = null;
			PubnubHelper.Matchcontext = null;
			// Popups pushed later through App.Navigation.PushPopupAsync (match created, block,
			// zoom) use the main navigation page's stack.
			App.Navigation = App.MainNavigationPage.Navigation;
			// Re-enables the profile button that profilenext disables before pushing the profile
			// page.
			Profilemenu.IsEnabled = true;
			CheckUnreadNotification(Constants.unreadmassage);
		}

		/// <summary>
		/// Shows _currentmatch: its photos, position dots and details.
		/// </summary>
		public void getvalues()
		{
			// Fills the card for _currentmatch and keeps the returned count for the scroll dots.
			profileImageCount = ProfileCard.Show(this, _currentmatch);
		}

		/// <summary>
		/// Marks the chat button while there are unread messages.
		/// </summary>
		public void CheckUnreadNotification(bool flag)
		{
			unreadbadge.IsVisible = flag;
		}

		#region Dashboard scrolleer

		/// <summary>
		/// Moves the highlighted "rowmarker" dot as the card scrolls. The offsets 455, 880, 1330,
		/// 1780 and 2230 split the scroll into bands, one per photo, and the band past the last
		/// photo lights "six". For example, with profileImageCount 3 and ScrollY 1000 the band is
		/// 880 to 1330, so third is lit. At ScrollY 1400 the value is above 1330, so six is lit.
		/// Nothing changes when the content fits without scrolling, or when the count is outside 0
		/// to 5.
		/// </summary>
		private void OnScrolled(object sender, ScrolledEventArgs e)
        {
			try
			{
				if (homescroller.ContentSize.Height > homescroller.Height)
				{
					switch (profileImageCount)
					{
						// With no photos only six is set; the other dots keep whatever they showed
						// before.
						case 0:
							six.Source = "rowmarker";
							break;
						case 1:
							if (e.ScrollY < 455)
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
							else if (e.ScrollY > 2230)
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
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,"Dashboard"));
			}
		}
        #endregion

        #region Top buttons
        /// <summary>
        /// Disables the profile button, then pushes the profile page only while
        /// Constants.isProfileOpen is false, and sets that flag so a second tap does not push
        /// another copy. If Parent is not a TransitionNavigationPage, the as-cast gives null and
        /// the assignment throws, and the catch records it.
        /// </summary>
        private void profilenext()
        {
			try
			{
				Profilemenu.IsEnabled = false;
				if (!Constants.isProfileOpen)
				{
					Constants.isProfileOpen = true;
					(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
					App.MainNavigationPage.PushAsync(new UserProfile(from: "fromhome"));
				}
				
			}
			catch (Exception ex)
			{
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,"Dashboard"));
			}
		}
        /// <summary>
        /// Opens the match queue with a slide-from-right transition. Unlike the other handlers, it
        /// has no try block.
        /// </summary>
        private void chatnext()
        {
			(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
			App.MainNavigationPage.PushAsync(new MatchQueue());
		}
        private void NextClicked(object sender, EventArgs e)
        {
			chatnext();
		}
        /// <summary>
        /// Loads the signed-in user's own profile (the user id is passed as both arguments to
        /// Getuser), then pushes UserProfile with that data. The catch covers only the synchronous
        /// part up to starting the thread; code inside the lambda runs later, outside it.
        /// </summary>
        private void ProfileClicked(object sender, EventArgs e)
        {
			try
			{

				if (CrossConnectivity.Current.IsConnected)
				{
					RActiveIndicator.IsVisible = true;
					new Thread(async () =>
					{
						Userdetail response = await Helperclass.CallServer(() => App.restmanager.Getuser(Constants.LoginUser.id, Constants.LoginUser.id, true));
						Device.BeginInvokeOnMainThread(() =>
						{
							// A reply with no error and null data only hides the spinner and
							// pushes nothing.
							if (response.error == null)
							{
								if (response.data != null)
								{
									(this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
									App.MainNavigationPage.PushAsync(new UserProfile(from: "fromhome", response.data));
								}
								RActiveIndicator.IsVisible = false;
							}

							else
							{
								// The server code "TOKEN_PASSED_ID_NOT_FOUND" is handled as a
								// deleted profile: an alert is shown and Helperclass.Profiledelete
								// is called. Any other error shows "server not available" and is
								// recorded.
								if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
								{
									RActiveIndicator.IsVisible = false;
									DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
									Helperclass.Profiledelete();
								}
								else
								{
									DisplayAlert("Information", Constants.servernotavailable, "Ok");
									Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error,"Dashboard"));
									RActiveIndicator.IsVisible = false;
								}
							}
						});
					}).Start();
				}
				else
				{
					DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
					Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection issue", "Dashboard"));
					RActiveIndicator.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				DisplayAlert("Information", Constants.servernotreachable, "Ok");
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message,"Dashboard"));
				RActiveIndicator.IsVisible = false;
			}
		}
		#endregion

		#region Bottom buttons

		/// <summary>
		/// Sends a "false" like result for _currentmatch. It does nothing when the queue is empty.
		/// _currentmatch is read on the worker thread when the call starts.
		/// </summary>
		private void RejectClicked(object sender, EventArgs e)
		{
			if (_matchprofiles.Count >= 1)
			{
				try
				{
					if (CrossConnectivity.Current.IsConnected)
					{
						RActiveIndicator.IsVisible = true;
						new Thread(async () =>
						{
                        Like response = await Helperclass.CallServer(() => App.restmanager.Likeresult(Constants.LoginUser.id, "false", _currentmatch.id, true));
                        Device.BeginInvokeOnMainThread(() =>
						{
							if (response.error == null)
							{
								if (response.message == "Request completed successfully.")
								{
									// Scrolls back to the top so the next profile starts at its
									// first photo.
									homescroller.ScrollToAsync(profile1, ScrollToPosition.Start, true);
									_matchprofiles.Remove(_currentmatch);
									// Takes the new head of the queue. Null means the list is used
									// up, so the card is hidden and the Nodata view is shown.
									_currentmatch = _matchprofiles.FirstOrDefault();
									if (_currentmatch != null)
									{
										getvalues();
										userdata.IsVisible = true;
										userdetail.IsVisible = true;
										Nodata.IsVisible = false;

									}
									else
									{
										userdata.IsVisible = false;
										userdetail.IsVisible = false;
										Nodata.IsVisible = true;

									}
									RActiveIndicator.IsVisible = false;
								}
							}
							else
							{
								if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
								{
									RActiveIndicator.IsVisible = false;
									DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
									Helperclass.Profiledelete();
								}
								else
								{
									DisplayAlert("Information", Constants.servernotavailable, "Ok");
									Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error,"Dashboard"));
									RActiveIndicator.IsVisible = false;
								}
							}
							// Hides the spinner on every path through the callback, including a
							// success reply with an unexpected message.
							RActiveIndicator.IsVisible = false;
						});
						}).Start();
					}
					else
					{
						DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
						Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection issue", "Dashboard"));
						RActiveIndicator.IsVisible = false;
					}
				}
				catch (Exception ex)
				{
					DisplayAlert("Information", Constants.servernotreachable, "Ok");
					Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message,"Dashboard"));
					RActiveIndicator.IsVisible = false;
				}
			}
		}
        /// <summary>
        /// Sends a "true" like result for _currentmatch, with the same guards, threading and error
        /// handling as RejectClicked. The reply's data.result then decides whether a conversation
        /// popup opens before the queue advances.
        /// </summary>
        private void AcceptClicked(object sender, EventArgs e)
        {

			if (_matchprofiles.Count >= 1)
			{
				try
				{
					if (CrossConnectivity.Current.IsConnected)
					{
						RActiveIndicator.IsVisible = true;
						new Thread(async () =>
						{
                        Like response = await Helperclass.CallServer(() => App.restmanager.Likeresult(Constants.LoginUser.id, "true", _currentmatch.id, true));
                        Device.BeginInvokeOnMainThread(() =>
						{
							if (response.error == null)
							{
								if (response.message == "Request completed successfully.")
								{
									homescroller.ScrollToAsync(profile1, ScrollToPosition.Start, true);
									// At the daily limit the method returns before the removal, so
									// the same profile stays current and can be liked again later.
									if (response.data.result == "DAILY_LIMIT_REACHED")
									{
										DisplayAlert("", Constants.DailyMatchlimit, "Ok");
										RActiveIndicator.IsVisible = false;
										return;
									}
									else if (response.data.result == "MATCH_CREATED")
									{
										// The popup image is the photo flagged isProfileImage
										// "true" (compared case-insensitively), else the first
										// photo. It stays "" when the profile has no photos.
										string urlpath = "";
										if (_currentmatch.profileImages.Count() > 0)
										{
											ProfileImage image = _currentmatch.profileImages.Find(x => x.isProfileImage.ToLower() == "true");
											if (image != null)
											{
												urlpath = image.imagePath;
											}
											else
											{
												urlpath = _currentmatch.profileImages[0].imagePath;
											}
										}
										(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
										// The popup gets its values from _currentmatch before the
										// removal below changes it. The push is not awaited, so
										// the queue advances while the popup opens.
										App.Navigation.PushPopupAsync(new InitateConversation(_currentmatch.gender, urlpath, _currentmatch.firstName, response.data.mode, "dashboard", _currentmatch.id, _currentmatch.interestedIn));
									}
									// Any result other than DAILY_LIMIT_REACHED, including
									// MATCH_CREATED, drops the profile and shows the next one or
									// the empty view.
									_matchprofiles.Remove(_currentmatch);
									_currentmatch = _matchprofiles.FirstOrDefault();
									if (_currentmatch != null)
									{
										getvalues();
										userdata.IsVisible = true;
										userdetail.IsVisible = true;
										Nodata.IsVisible = false;

									}
									else
									{
										userdata.IsVisible = false;
										userdetail.IsVisible = false;
										Nodata.IsVisible = true;

									}
									RActiveIndicator.IsVisible = false;
								}
							}
							else
							{
								if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
								{
									RActiveIndicator.IsVisible = false;
									DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
									Helperclass.Profiledelete();
								}
								else
								{
									DisplayAlert("Information", Constants.servernotavailable, "Ok");
									Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error,"Dashboard"));
									RActiveIndicator.IsVisible = false;
								}
							}
							RActiveIndicator.IsVisible = false;
						});
						}).Start();
					}
					else
					{
						DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
						Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection isssue", "Dashboard"));
						RActiveIndicator.IsVisible = false;
					}
				}
				catch (Exception ex)
				{
					DisplayAlert("Information", Constants.servernotreachable, "Ok");
					Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message,"Dashboard"));
					RActiveIndicator.IsVisible = false;
				}
			}
		}

		private void Handle_Focused(object sender, FocusEventArgs e)
		{

		}
		/// <summary>
		/// Opens the Swiping3 popup for the profile on screen, passing its id and first name; the
		/// queue is not changed here. With an empty queue _currentmatch is null, the property read
		/// throws, and the catch records it.
		/// </summary>
		private async void BlockClicked(object sender, EventArgs e)
		{
			try
			{
                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
				await App.Navigation.PushPopupAsync(new Swiping3(_currentmatch.id,_currentmatch.firstName));
			
			}
			catch (Exception ex)
			{
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex,"Dashboard"));
			}
		}
		#endregion

		#region Picture clicks
		/// <summary>
		/// A slot still showing the "dummyprofile" file gets an alert instead of a zoom. Slot n
		/// opens profileImages[n-1], so it depends on ProfileCard.Show filling slots in list order.
		/// </summary>
		private async void pic1Clicked(object sender, EventArgs e)
        {
			if (profileimage1.Source.ToString() != "File: dummyprofile")
			{
                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[0].imagePath));
			}
			else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");

			}
		}
		private async void pic2Clicked(object sender, EventArgs e)
		{
			if (profileimage2.Source.ToString() != "File: dummyprofile")
			{
                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[1].imagePath));
            }
            else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");

			}
		}

        private async void pic3Clicked(object sender, EventArgs e)
        {
			if (profileimage3.Source.ToString() != "File: dummyprofile")
			{
				(this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
				await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[2].imagePath));
            }
            else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");

			}
		}

        private async void pic4Clicked(object sender, EventArgs e)
        {
			if (profileimage4.Source.ToString() != "File: dummyprofile")
			{
                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[3].imagePath));
            }
            else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");

			}
		}

        private async void pic5Clicked(object sender, EventArgs e)
        {
			if (profileimage5.Source.ToString() != "File: dummyprofile")
			{
                (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
                await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[4].imagePath));
            }
            else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");

			}
		}
		#endregion

		#region Findmore click
		/// <summary>
		/// Passes 1 so an empty search result can show the "no matches" alert (see
		/// originfromLogin).
		/// </summary>
		private  void Findmore_Clicked(object sender, EventArgs e)
		{
			refreshMatchesV2(1);
		}

		#endregion

		#region Webserivce calls


		/// <summary>
		/// Asks the server for new matches and replaces _matchprofiles with the returned list
		/// rather than adding to it. fromfind is 1 only from the Find more button and only affects
		/// the empty-result alert.
		/// </summary>
		public void refreshMatchesV2(int fromfind = 0)
        {
			try
			{
				if (CrossConnectivity.Current.IsConnected)
				{
					RActiveIndicator.IsVisible = true;
					new Thread(async () =>
					{
                    Findmatch Response = await Helperclass.CallServer(() => App.restmanager.Findmatches(Constants.LoginUser.id, true));
                    Device.BeginInvokeOnMainThread(() =>
						{
						if (Response.error == null)
						{
							if (Response.message == "Request completed successfully.")
							{
								// A non-empty list shows its first profile. An empty one switches
								// to the Nodata view.
								if (Response.data.matches.Count > 0)
								{
									_matchprofiles = Response.data.matches;
									_currentmatch = _matchprofiles.FirstOrDefault();
									userdata.IsVisible = true;
									userdetail.IsVisible = true;
									Nodata.IsVisible = false;
									getvalues();

								}
								else
								{
									userdata.IsVisible = false;
									userdetail.IsVisible = false;
									Nodata.IsVisible = true;
									// The first empty result after a login only clears the flag;
									// later empty results alert only when the search came from
									// Find more.
									if (!originfromLogin)
									{
										if (fromfind == 1)
										{
											DisplayAlert("", Constants.No_matches, "Ok");
										}
									}
									else
									{
										originfromLogin = false;
									}


								}
								RActiveIndicator.IsVisible = false;
							}
						}
						else
						{
							if (Response.error == "TOKEN_PASSED_ID_NOT_FOUND")
							{
								RActiveIndicator.IsVisible = false;
								DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
								Helperclass.Profiledelete();
							}
							else
							{
								DisplayAlert("Information", Constants.servernotavailable, "Ok");
								Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(Response.error,"Dashboard"));
								RActiveIndicator.IsVisible = false;
							}
						}
						RActiveIndicator.IsVisible = false;
					});
					}).Start();
				}
				else
				{
					DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
					Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection issue", "Dashboard"));
					RActiveIndicator.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				DisplayAlert("Information", Constants.servernotreachable, "Ok");
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message,"Dashboard"));
				RActiveIndicator.IsVisible = false;
			}
		}

		/// <summary>
		/// Resumes the stored session and stores the returned user in Constants.LoginUser before
		/// reading its matches, so other code reading that field sees the resumed user. The matches
		/// are then shown the same way as in refreshMatchesV2.
		/// </summary>
		private void Getuserdetail(int _userid)
		{
			try
			{
				if (CrossConnectivity.Current.IsConnected)
				{
					RActiveIndicator.IsVisible = true;
					new Thread(async () =>
					{
						Users Response = await Helperclass.CallServer(() => App.restmanager.Resumelogin(_userid, true));
						Device.BeginInvokeOnMainThread(() =>
						{
							if (Response.error == null)
							{
								if (Response.data != null)
								{

									Constants.LoginUser = Response.data;


									if (Response.data.matches.Count > 0)
									{
										_matchprofiles = Response.data.matches;
										_currentmatch = _matchprofiles.FirstOrDefault();
										userdata.IsVisible = true;
										userdetail.IsVisible = true;
										Nodata.IsVisible = false;
										getvalues();

									}
									else
									{
										userdata.IsVisible = false;
										userdetail.IsVisible = false;
										Nodata.IsVisible = true;
										if (originfromLogin)
										{
											originfromLogin = false;
										}
									}
								}
								// Runs whenever there is no error, even when data is null and
								// nothing else changed.
								RActiveIndicator.IsVisible = false;
							}
							else
							{
								if (Response.error == "TOKEN_PASSED_ID_NOT_FOUND")
								{
									RActiveIndicator.IsVisible = false;
									DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
									Helperclass.Profiledelete();
								}
								else if (Response.error == "Invalid Session") {
									Helperclass.Profiledelete();
									return;
								}
								else
								{
									DisplayAlert("Information", Constants.servernotavailable, "Ok");
									Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(Response.error,"Dashboard"));
									RActiveIndicator.IsVisible = false;
								}
							}
							RActiveIndicator.IsVisible = false;
						});
					}).Start();
				}
				else
				{
					DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
					Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection issue", "Dashboard"));
					RActiveIndicator.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				DisplayAlert("Information", Constants.servernotreachable, "Ok");
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex.Message,"Dashboard"));
				RActiveIndicator.IsVisible = false;
			}
		}

        #endregion
    }
}
