/*
 * Extends Editor so it can re-measure itself as its text changes and can pass a send action up to
 * an enclosing Chat. The constructor subscribes to TextChanged, and each change re-measures only
 * while IsExpandable is true.
 */
using System;
using Xamarin.Forms;

namespace Quadator
{
    public class Customchat : Editor
    {
        /// <summary>
        /// Defaults to false, so text changes trigger no re-measure until this is set.
        /// </summary>
        public static BindableProperty IsExpandableProperty = BindableProperty.Create("IsExpandable", typeof(bool), typeof(Customchat), false, BindingMode.OneWay);
        public bool IsExpandable
        {
            get { return (bool)GetValue(IsExpandableProperty); }
            set { SetValue(IsExpandableProperty, value); }
        }


        public Customchat()
        {
            this.TextChanged += OnTextChanged;
        }
        ~Customchat()
        {
            this.TextChanged -= OnTextChanged;
        }
        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsExpandable)
            {
                this.InvalidateMeasure();
            }
        }

        public void Sendmessage()
        {
            // Casts the eighth ancestor to Chat and calls Doneclick. If the nesting differs, the
            // null or cast exception is recorded and Doneclick is skipped.
            try
            {
                ((Chat)this.Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent).Doneclick();
            }catch(Exception e)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "customchat"));
            }
           
        }
    }
}
