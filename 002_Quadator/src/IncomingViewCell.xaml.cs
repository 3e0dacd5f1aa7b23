/*
 * Fills the time label of an incoming chat message cell each time its binding context changes. The
 * time is shown as a short time for today's messages, as full date and time for older ones, and
 * left empty when the timestamp is zero. Errors are reported to Crashlytics instead of being
 * thrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CrashlyticsKit;

namespace Quadator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class IncomingViewCell : ViewCell    
    {
        public ChatMessagesCollection currentItem;

        public IncomingViewCell()
        {
            InitializeComponent();
        }

        private void Handle_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                // A bound object of another type throws here and is caught below, while null
                // passes the cast and is skipped.
                currentItem = (ChatMessagesCollection)BindingContext;

                if (currentItem != null)
                {
                    if (currentItem.TimeStamp != 0)
                    {

                        DateTime dtDateTime = Helperclass.TimeStampToDateTime(currentItem.TimeStamp);

                        // Only the date parts are compared, using the device's current date.
                        if (dtDateTime.Date == DateTime.Now.Date)
                        {
                            time.Text = dtDateTime.ToShortTimeString();
                        }
                        else
                        {
                            time.Text = dtDateTime.ToString();
                        }
                    }
                    else
                    {
                        time.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {

                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "IncomingViewCell"));
            }
        }
    }
}
