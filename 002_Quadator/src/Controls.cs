using System;
using System.Linq;
using Xamarin.Forms;

namespace Quadator
{
    /// <summary>
    /// A frame drawn with a material (elevation) shadow by the platform; used for header bars.
    /// </summary>
    public class MaterialFrame : Frame
    {
    }

    /// <summary>
    /// A frame with its shadow on the top edge; used for footer bars.
    /// </summary>
    public class MaterialFrameTop : Frame
    {
    }

    /// <summary>
    /// Pads a view by the device's safe-area insets where the platform has them.
    /// </summary>
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public SafeAreaPaddingEffect() : base("Quadator.SafeAreaPaddingEffect")
        {
        }
    }

    /// <summary>
    /// A date picker that can show no date: NullableDate is null until a date is chosen (or
    /// assigned with AssignValue).
    /// </summary>
    public class Customdatepicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(Customdatepicker), null, BindingMode.TwoWay);

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        public Customdatepicker()
        {
            DateSelected += (sender, e) => NullableDate = e.NewDate;
        }

        /// <summary>
        /// Takes the Date set in code as the chosen date.
        /// </summary>
        public void AssignValue()
        {
            NullableDate = Date;
        }

        public void CleanDate()
        {
            NullableDate = null;
        }
    }

    /// <summary>
    /// Formats the typed digits as "(555) 123-4567"; digits before the last ten are the country
    /// code, as in "+1 (555) 123-4567". Helperclass.GetUnFormattedPhoneNumber undoes it.
    /// </summary>
    public class PhoneNumberMaskBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            base.OnDetachingFrom(entry);
            entry.TextChanged -= OnTextChanged;
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            var formatted = Format(e.NewTextValue);
            if (formatted != e.NewTextValue)
                entry.Text = formatted;
        }

        public static string Format(string text)
        {
            string digits = new string((text ?? "").Where(char.IsDigit).ToArray());
            if (digits.Length == 0)
                return (text ?? "").StartsWith("+") ? "+" : "";
            string country = digits.Length > 10 ? "+" + digits.Substring(0, digits.Length - 10) + " " : "";
            string local = digits.Substring(Math.Max(0, digits.Length - 10));
            if (local.Length <= 3)
                return country + "(" + local;
            if (local.Length <= 6)
                return country + "(" + local.Substring(0, 3) + ") " + local.Substring(3);
            return country + "(" + local.Substring(0, 3) + ") " + local.Substring(3, 3) + "-" + local.Substring(6);
        }
    }

    /// <summary>
    /// Chooses the chat bubble for a message: incoming or outgoing.
    /// </summary>
    public class MyDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate incoming = new DataTemplate(typeof(IncomingViewCell));
        private readonly DataTemplate outgoing = new DataTemplate(typeof(OutgoingViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return ((ChatMessagesCollection)item).IsIncoming ? incoming : outgoing;
        }
    }
}
