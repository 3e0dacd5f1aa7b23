/*
 * Shows an about page with no navigation bar whose back button pops it off the main navigation
 * stack with a platform-specific slide, clears the shared PubnubHelper context on appearing, and
 * can read a log file line by line.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class About : ContentPage
    {
        public About()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
        }
		protected override void OnAppearing()
		{
            base.OnAppearing();
			// Empties the shared context value each time this page is shown.
			PubnubHelper.currentcontext = "";

		}
        void back()
        {
            // If Parent is not a TransitionNavigationPage, the cast gives null and the exception
            // is caught below, so nothing pops.
            try
            {
                // Only "iOS" and "Android" pop the page; any other platform value leaves it open.
                if (App.currentPlatform == "iOS")
                {
                    (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
                    App.MainNavigationPage.PopAsync(true);
                }
                if (App.currentPlatform == "Android")
                {
                    (Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                    App.MainNavigationPage.PopAsync(true);
                }
            }
            catch (Exception)
            {

            }
        }
        void BackClicked(object sender, EventArgs e)
        {
            back();
        }
        #region Display Log on screen
        protected async Task ReadLogAsync()
        {
            
            string completelog = "";
            string path = "/data/data/com.Plum.dating/logs";
            bool isDire = Directory.Exists(path);
            string filename = path + "/" + "nlog-plum" + ".csv";
            if (isDire && File.Exists(filename))
            {

                // The true argument lets the reader detect the encoding from a byte order mark.
                using (var reader = new StreamReader(filename, true))
                {
                    string line = "";
                    while ((line = await reader.ReadLineAsync()) != null)
                    {
                        // Lines are joined with no separator, so line breaks are dropped.
                        completelog = completelog + line;
                    }
                }
            }
        }
        #endregion
    }
}
