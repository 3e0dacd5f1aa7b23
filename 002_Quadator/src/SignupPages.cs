using Xamarin.Forms;

namespace Quadator
{
    /// <summary>
    /// The sign-up step after the photo uploader: the basic details.
    /// </summary>
    public class BasicInfo : ContentPage
    {
        public BasicInfo()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new StackLayout
            {
                Padding = 20,
                Children = { new Label { Text = "Tell us the basics about you", FontSize = 20, TextColor = Color.FromHex("#6f1e5b") } }
            };
        }
    }

    /// <summary>
    /// Explains a permission the app was refused; back returns to the page that asked.
    /// </summary>
    public class AuthPermissionPage : ContentPage
    {
        public AuthPermissionPage(string permission)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new StackLayout
            {
                Padding = 20,
                Children = { new Label { Text = "Quadator needs access to your " + permission + " to add photos. Please allow it in the settings of your phone." } }
            };
        }
    }
}
