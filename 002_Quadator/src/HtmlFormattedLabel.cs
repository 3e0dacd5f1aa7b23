using Xamarin.Forms;

namespace Quadator
{
    public class HtmlFormattedLabel : Label
    {
        /// <summary>
        /// A plain CLR property, so bindings and styles cannot set it.
        /// </summary>
        public float LetterSpacing { get; set; }

        /// <summary>
        /// Used to store the default value for the lines property.
        /// </summary>
        private static int _defaultLineSetting = -1;

        /// <summary>
        /// The property descriptor for the lines bindable property.
        /// </summary>
        public static readonly BindableProperty LinesProperty =
            BindableProperty.Create(
                "Lines",
                typeof(int),
                typeof(HtmlFormattedLabel),
                _defaultLineSetting,
                BindingMode.OneWay);

        /// <summary>
        /// Returns the line setting for this instance.
        /// </summary>
        public int Lines
        {
            get
            {
                // Returns -1 unless Lines has been set.
                return (int)GetValue(LinesProperty);
            }

            set
            {
                SetValue(LinesProperty, value);
            }
        }
    }
}
