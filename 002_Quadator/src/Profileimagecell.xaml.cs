/*
 * Xamarin.Forms cell whose layout comes from its XAML markup, which is compiled at build time.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Profileimagecell : ViewCell
	{
		public Profile currentItem;

		public Profileimagecell ()
		{
			// Creates the controls declared in the XAML, so this must run before any of them are
			// used.
			InitializeComponent ();
		}

        void Handle_BindingContextChanged(object sender, EventArgs e)
        {
        }
	}
}
