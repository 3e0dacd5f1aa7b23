/*
 * A list cell that keeps its current binding context as a typed ChatMessagesCollection reference.
 */
using System;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace Quadator
{
    public partial class OutgoingViewCell : ViewCell
    {
        public ChatMessagesCollection currentItem;

        public OutgoingViewCell()
        {
            InitializeComponent();
        }

        void Handle_BindingContextChanged(object sender, EventArgs e)
        {
            // A null context gives null; any other type throws InvalidCastException.
            currentItem = (ChatMessagesCollection)BindingContext;
        }
    }
}
