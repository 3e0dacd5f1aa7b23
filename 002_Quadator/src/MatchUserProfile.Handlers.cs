/*
 * Code-behind event handlers for a match's profile page. As the page scrolls, one indicator image
 * among first to fifth and six is set to "rowmarker" and the others to "graydot", based on how
 * many profile images the match has and on the scroll offset. Tapping a profile picture opens it
 * in a zoom popup, or shows an alert if the slot still holds the placeholder. The block button
 * opens a separate popup for the current match. Every popup is pushed after the parent navigation
 * page's transition is set to slide from top.
 */
using System;
using CrashlyticsKit;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;

namespace Quadator {
	public partial class MatchUserProfile : ContentPage {
		/// <summary>
		/// Moves the active marker through bands of e.ScrollY whose edges are 455, 880, 1330, 1780
		/// and 2230. The first profileImageCount bands map to first through fifth, and any offset
		/// past the last used edge maps to six. For example, with 3 images and ScrollY 1000, the
		/// 880–1330 band marks third, and first, second and six go gray.
		/// </summary>
		void OnScrolled(object sender, ScrolledEventArgs e) {
			try {
				// Markers change only when the content is taller than the viewport, so a page that
				// cannot scroll keeps whatever sources it already has.
				if (homescroller.ContentSize.Height > homescroller.Height) {
					switch (profileImageCount) {
						// With no images, six is marked and no other dot is touched.
						case 0:
							six.Source = "rowmarker";
							break;
						case 1:
							// The two conditions together cover every offset, so each scroll event
							// sets exactly one of these two dots as active.
							if (e.ScrollY < 455) {
								first.Source = "rowmarker";
								six.Source = "graydot";
							} else if (e.ScrollY >= 455) {
								first.Source = "graydot";
								six.Source = "rowmarker";
							}

							break;
						case 2:
							if (e.ScrollY < 455) {
								first.Source = "rowmarker";
								second.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY >= 455 && e.ScrollY < 880) {
								first.Source = "graydot";
								second.Source = "rowmarker";
								six.Source = "graydot";
							} else if (e.ScrollY >= 880) {
								first.Source = "graydot";
								second.Source = "graydot";
								six.Source = "rowmarker";
							}

							break;
						case 3:
							if (e.ScrollY < 455) {
								first.Source = "rowmarker";
								second.Source = "graydot";
								third.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY >= 455 && e.ScrollY < 880) {
								first.Source = "graydot";
								second.Source = "rowmarker";
								third.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY >= 880 && e.ScrollY <= 1330) {
								first.Source = "graydot";
								second.Source = "graydot";
								third.Source = "rowmarker";
								six.Source = "graydot";
							} else if (e.ScrollY > 1330) {
								first.Source = "graydot";
								second.Source = "graydot";
								third.Source = "graydot";
								six.Source = "rowmarker";
							}

							break;
						case 4:
							if (e.ScrollY < 455) {
								first.Source = "rowmarker";
								second.Source = "graydot";
								third.Source = "graydot";
								fourth.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY >= 455 && e.ScrollY < 880) {
								first.Source = "graydot";
								second.Source = "rowmarker";
								third.Source = "graydot";
								fourth.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY >= 880 && e.ScrollY <= 1330) {
								first.Source = "graydot";
								second.Source = "graydot";
								third.Source = "rowmarker";
								fourth.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY > 1330 && e.ScrollY <= 1780) {
								first.Source = "graydot";
								second.Source = "graydot";
								third.Source = "graydot";
								fourth.Source = "rowmarker";
								six.Source = "graydot";
							} else if (e.ScrollY > 1780) {
								first.Source = "graydot";
								second.Source = "graydot";
								third.Source = "graydot";
								fourth.Source = "graydot";
								six.Source = "rowmarker";
							}

							break;
						case 5:
							if (e.ScrollY < 455) {
								first.Source = "rowmarker";
								second.Source = "graydot";
								third.Source = "graydot";
								fourth.Source = "graydot";
								fifth.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY >= 455 && e.ScrollY < 880) {
								first.Source = "graydot";
								second.Source = "rowmarker";
								third.Source = "graydot";
								fourth.Source = "graydot";
								fifth.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY >= 880 && e.ScrollY <= 1330) {
								first.Source = "graydot";
								second.Source = "graydot";
								third.Source = "rowmarker";
								fourth.Source = "graydot";
								fifth.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY > 1330 && e.ScrollY <= 1780) {
								first.Source = "graydot";
								second.Source = "graydot";
								third.Source = "graydot";
								fourth.Source = "rowmarker";
								fifth.Source = "graydot";
								six.Source = "graydot";
							} else if (e.ScrollY > 1780 && e.ScrollY <= 2230) {
								first.Source = "graydot";
								second.Source = "graydot";
								third.Source = "graydot";
								fourth.Source = "graydot";
								fifth.Source = "rowmarker";
								six.Source = "graydot";
							} else if (e.ScrollY > 2230) {
								first.Source = "graydot";
								second.Source = "graydot";
								third.Source = "graydot";
								fourth.Source = "graydot";
								fifth.Source = "graydot";
								six.Source = "rowmarker";
							}

							// A profileImageCount above 5 or below 0 matches no case, so every
							// marker keeps its current source.
							break;
					}
				}
			} catch (Exception ex) {
				// Any failure while updating markers is recorded with the page name and not
				// rethrown, so scrolling carries on.
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "MatchUserProfile"));
			}
		}
		/// <summary>
		/// Passes the current match's id and first name to the Swiping3 popup. Exceptions from the
		/// navigation call are recorded instead of escaping this async void handler.
		/// </summary>
		async void BlockClicked(object sender, EventArgs e) {
			try {
				(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
				await App.Navigation.PushPopupAsync(new Swiping3(_currentmatch.id, _currentmatch.firstName));
			} catch (Exception ex) {
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "MatchUserProfile"));
			}
		}
		/// <summary>
		/// A FileImageSource's ToString gives "File: " plus the file name, so this test detects the
		/// placeholder image. Only a real picture opens the zoom popup with the first entry of
		/// profileImages. Otherwise the default-images message is shown.
		/// </summary>
		async void pic1Clicked(object sender, EventArgs e)
		{
			if (profileimage1.Source.ToString() != "File: dummyprofile")
			{
				(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
				await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[0].imagePath));
			}
			else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
			}
		}
		async void pic2Clicked(object sender, EventArgs e)
		{
			if (profileimage2.Source.ToString() != "File: dummyprofile")
			{
				(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
				// The second image slot reads index 1. Each slot N reads index N−1, so the list
				// must hold at least N entries whenever slot N shows a non-placeholder image.
				await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[1].imagePath));
			}
			else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
			}
		}
		async void pic3Clicked(object sender, EventArgs e)
		{
			if (profileimage3.Source.ToString() != "File: dummyprofile")
			{
				(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
				await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[2].imagePath));
			}
			else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
			}
		}

		async void pic4Clicked(object sender, EventArgs e)
		{
			if (profileimage4.Source.ToString() != "File: dummyprofile")
			{
				(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
				await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[3].imagePath));
			}
			else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
			}
		}

		/// <summary>
		/// This follows the same pattern as the other picture handlers: slot 5 opens
		/// profileImages[4].
		/// </summary>
		async void pic5Clicked(object sender, EventArgs e)
		{
			if (profileimage5.Source.ToString() != "File: dummyprofile")
			{
				(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromTop;
				await App.Navigation.PushPopupAsync(new ZoomImage(_currentmatch.profileImages[4].imagePath));
			}
			else
			{
				await DisplayAlert("Information", Constants.profiledefaultImages, "Ok");
			}
		}
		/// <summary>
		/// Returning true marks the hardware back press as handled, so the page is not popped by
		/// the back button.
		/// </summary>
		protected override bool OnBackButtonPressed() => true;
	}
}
