/*
 * Pairs a tab's title and icon with the ContentPage it shows.
 */
using Xamarin.Forms;

namespace Quadator
{
    public class TabMenu
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public ContentPage ConPage { get; set; }
    }
}
