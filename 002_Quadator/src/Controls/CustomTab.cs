/*
 * Declares an empty CustomTab class and a pair of Page extension methods that store and read an
 * optional tab colour as an attached bindable property.
 */
using Xamarin.Forms;

namespace Quadator.Controls
{
    public class CustomTab
    {
        public CustomTab()
        {
        }
    }

    public static class BottomBarPageExtensions
    {
        /// <summary>
        /// The property is attached to Page, typed as nullable Color and defaults to null, so
        /// GetTabColor returns null until SetTabColor is called.
        /// </summary>
        public static readonly BindableProperty TabColorProperty =
            BindableProperty.CreateAttached(
                "TabColor",
                typeof(Color?),
                typeof(Page),
                null,
                BindingMode.OneWay,
                null,
                null,
                null,
                null,
                null);

        public static void SetTabColor(this Page page, Color? color)
        {
            page.SetValue(TabColorProperty, color);
        }

        public static Color? GetTabColor(this Page page)
        {
            return (Color?)page.GetValue(TabColorProperty);
        }
    }
}
