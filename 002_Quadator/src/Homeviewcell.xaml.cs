/*
 * A list cell that displays one Profile and opens a popup for it. When the binding context
 * changes, the cell stores the profile in currentItem, shows its name and age, and shows each of
 * five image views only if that image field is non-empty. BlockClicked later reads the same
 * currentItem, so a tap only works after a profile has been bound. Each handler sends exceptions
 * to Crashlytics instead of letting them escape.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using CrashlyticsKit;
using Xamarin.Essentials;
using Plugin.DeviceInfo;
using Plugin.PushNotification;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using FFImageLoading.Forms;
using Plugin.Geolocator;
using Plugin.Connectivity;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Homeviewcell : ViewCell
    {
        public Homeviewcell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On every scroll, if the content is taller than the viewport, the view jumps to the
        /// bottom offset, so content 900 high in a 600 viewport scrolls to y = 300. The scroll call
        /// is not awaited.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                if (homescroller.ContentSize.Height > homescroller.Height)
                {
                    double height = homescroller.ContentSize.Height - homescroller.Height;
                    homescroller.ScrollToAsync(0, height, true);
                }
            }
            catch(Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Homeviewcell"));
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Set only by the binding-context handler and read by BlockClicked; it stays null until a
        /// context has been bound.
        /// </summary>
        public Profile currentItem;

        private void Handle_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                // A context that is not a Profile throws here. A null context passes the cast and
                // then fails on the next line; both cases end in the catch.
                currentItem = (Profile)BindingContext;

                Username.Text = currentItem.Fullname + ", "+currentItem.Age;
                // Only an empty string hides an image view, so a null image field leaves it
                // visible.
                if (currentItem.Profileimage1 == "")
                {
                    profile1.IsVisible = false;
                }
                else
                {
                    profile1.IsVisible = true;
                }
                if (currentItem.Profileimage2 == "")
                {
                    profile2.IsVisible = false;
                }
                else
                {
                    profile2.IsVisible = true;
                }
                if (currentItem.Profileimage3 == "")
                {
                    profile3.IsVisible = false;
                }
                else
                {
                    profile3.IsVisible = true;
                }
                if (currentItem.Profileimage4 == "")
                {
                    profile4.IsVisible = false;
                }
                else
                {
                    profile4.IsVisible = true;
                }
                if (currentItem.Profileimage5 == "")
                {
                    profile5.IsVisible = false;
                }
                else
                {
                    profile5.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Homeviewcell"));
            }
        }

        private async void BlockClicked(object sender, EventArgs e)
        {
            try
            {
                // The transition is set on the app's navigation page; the cell's own parent is
                // its list.
                App.MainNavigationPage.TransitionType = TransitionType.SlideFromTop;

                // If currentItem is null, reading Id throws and the catch records it instead of
                // opening the popup.
                await App.Navigation.PushPopupAsync(new Swiping3(currentItem.Id, currentItem.Fullname));
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "Homeviewcell"));
            }
        }
    }
}
