/*
 * A NavigationPage that sets grey bar text in both constructors and copies a given root page's
 * title and icon.
 */
using Xamarin.Forms;

namespace Quadator.Controls
{
    public class XNavigationPage : NavigationPage
    {
        public XNavigationPage(Page root) : base(root)
        {
            Init();
            this.Title = root.Title;
            this.Icon = root.Icon;
        }
        public XNavigationPage() => Init();

        void Init()
        {
            BarTextColor = Color.FromHex("#9b9b9b");
        }
    }
}
