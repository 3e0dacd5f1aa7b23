/*
 * Sets up a Xamarin.Forms page with its navigation bar hidden, and pushes a ProfileSetup2 page
 * onto the app-wide navigation stack when nextstep_clicked fires.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagingPreference : ContentPage
    {
        public MessagingPreference()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // The empty title leaves pages pushed from here with no text beside their back arrow.
            NavigationPage.SetBackButtonTitle(this, "");

        }

        void nextstep_clicked(System.Object sender, System.EventArgs e)
        {
            App.MainNavigationPage.PushAsync(new ProfileSetup2());
        }

    }
}
