/*
 * Runs two parts of the app on the main thread through Phone.Run, with no server: the length
 * behaviour on an Entry, and an outgoing chat cell that loads its XAML and bindings.
 */
using Xamarin.Forms;
using Xunit;

namespace Quadator.Tests
{
    public class BuildTests
    {
        [Fact]
        public void EntryLengthValidatorDropsTextPastMaxLengthAndColoursShortText()
        {
            Phone.Run(() =>
            {
                var entry = new Entry();
                entry.Behaviors.Add(new EntryLengthValidator { MaxLength = 5, MinLength = 3 });
                // With MinLength 3 and MaxLength 5, "ab" has 2 characters, under the minimum, so
                // it turns red; the 7-character "abcdefg" is cut to its first 5, which are in
                // range, so it turns black.
                entry.Text = "ab";
                Assert.Equal(Color.Red, entry.TextColor);
                entry.Text = "abcdefg";
                Assert.Equal("abcde", entry.Text);
                Assert.Equal(Color.Black, entry.TextColor);
            });
        }

        [Fact]
        public void OutgoingMessageCellLoadsItsXamlOnThePlatform()
        {
            Phone.Run(() =>
            {
                var message = new ChatMessagesCollection { User_Message = "hello" };
                var cell = new OutgoingViewCell { BindingContext = message };
                var text = cell.FindByName<Label>("Msg");
                Assert.Equal("hello", text.Text);
                Assert.Equal(14, text.FontSize);
                Assert.Same(message, cell.currentItem);
                var image = cell.FindByName<FFImageLoading.Forms.CachedImage>("userimage");
                // The picture view carries exactly one transformation, a circle.
                Assert.IsType<FFImageLoading.Transformations.CircleTransformation>(Assert.Single(image.Transformations));
            });
        }
    }
}
