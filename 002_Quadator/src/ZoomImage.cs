/*
 * Shows one image full screen on black as a popup page, scaled to fit whole, and closes it by
 * popping the top popup when the image is tapped or back is pressed.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Quadator
{
    /// <summary>
    /// One profile photo over the whole screen; a tap or back closes it.
    /// </summary>
    public class ZoomImage : PopupPage
    {
        public ZoomImage(string imagePath)
        {
            BackgroundColor = Color.Black;
            var close = new TapGestureRecognizer();
            close.Tapped += (sender, e) => PopupNavigation.Instance.PopAsync();
            Content = new Image
            {
                Source = imagePath,
                Aspect = Aspect.AspectFit,
                GestureRecognizers = { close }
            };
        }

        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.PopAsync();
            // Returning true reports the back press as handled, so only the pop above closes the
            // popup.
            return true;
        }
    }
}
