using Quadator.Controls;
using Xamarin.Forms;

namespace Quadator
{
    /// <summary>
    /// The app's navigation page: pages set TransitionType right before a push or pop, and the
    /// platform renderer animates that change with it.
    /// </summary>
    public class TransitionNavigationPage : XNavigationPage
    {
        public static readonly BindableProperty TransitionTypeProperty =
            BindableProperty.Create(nameof(TransitionType), typeof(TransitionType), typeof(TransitionNavigationPage), TransitionType.SlideFromLeft);

        public TransitionType TransitionType
        {
            get { return (TransitionType)GetValue(TransitionTypeProperty); }
            set { SetValue(TransitionTypeProperty, value); }
        }

        public TransitionNavigationPage(Page root) : base(root)
        {
        }
    }
}
