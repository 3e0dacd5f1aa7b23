/*
 * Builds one row of the conversations list for a MyLikes match. The name and last message are
 * bound to the row's context, the photo is set by hand whenever that context changes, and a tap
 * pushes a Chat page for the match.
 */
using Xamarin.Forms;

namespace Quadator
{
    /// <summary>
    /// A row of the conversations list: the match's photo, name and last message (bold while
    /// unread, through readmessage). A tap opens the chat.
    /// </summary>
    public class MatchCell : ViewCell
    {
        /// <summary>
        /// A field because the photo has no binding: OnBindingContextChanged sets its Source from
        /// the match.
        /// </summary>
        private readonly Image photo = new Image { WidthRequest = 80, HeightRequest = 80, Aspect = Aspect.AspectFill };

        public MatchCell()
        {
            var name = new Label { FontSize = 16, TextColor = Color.FromHex("#6f1e5b") };
            name.SetBinding(Label.TextProperty, nameof(MyLikes.firstName));
            var lastmessage = new Label { FontSize = 14, TextColor = Color.FromHex("#4a4a4a"), LineBreakMode = LineBreakMode.TailTruncation };
            lastmessage.SetBinding(Label.TextProperty, nameof(MyLikes.lastmessage));
            // Binding readmessage to the font family lets that value choose the last message's
            // font.
            lastmessage.SetBinding(Label.FontFamilyProperty, nameof(MyLikes.readmessage));
            var open = new TapGestureRecognizer();
            open.Tapped += (sender, e) =>
            {
                // Set before the push so the navigation page animates this push sliding from the
                // right.
                App.MainNavigationPage.TransitionType = TransitionType.SlideFromRight;
                App.MainNavigationPage.PushAsync(new Chat((MyLikes)BindingContext, "chat"));
            };
            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 10,
                Children = { photo, new StackLayout { Children = { name, lastmessage } } },
                GestureRecognizers = { open }
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is MyLikes match)
            {
                photo.Source = match.GetProfilePic();
            }
        }
    }
}
