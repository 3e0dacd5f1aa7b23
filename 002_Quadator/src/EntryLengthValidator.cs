/*
 * Caps an Entry's text length and colors text that is shorter than MinLength. Attaching subscribes
 * to TextChanged and detaching unsubscribes, so every edit runs the check.
 */
using Xamarin.Forms;

namespace Quadator
{
    public class EntryLengthValidator : Behavior<Entry>
    {
        public int MaxLength { get; set; }
        public int MinLength { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // Each event drops only the final character, but setting Text raises TextChanged
            // again. For example, with MaxLength 5, a 7-character paste trims to 6 and then to 5.
            if (entry.Text.Length > MaxLength)
            {
                string text = entry.Text;
                text = text.Remove(text.Length - 1); // remove last char
                entry.Text = text;
            }
            // When MinLength is 0, the text color is left unchanged.
            if (MinLength > 0)
            {
                if (entry.Text.Length < MinLength)
                {
                    entry.TextColor = Color.Red;
                }
                else
                {
                    entry.TextColor = Color.Black;
                }
            }
        }
    }
}
