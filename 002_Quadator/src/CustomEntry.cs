/*
 * Subclasses the Xamarin.Forms Entry with an empty constructor and adds no behavior of its own.
 */
using Xamarin.Forms;

namespace Quadator
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {

        }

    }
}
