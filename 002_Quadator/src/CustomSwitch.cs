/*
 * Subclasses the Xamarin.Forms Switch with an empty constructor and adds no members of its own.
 */
using Xamarin.Forms;


namespace Quadator
{
    public class CustomSwitch : Switch
    {
        public CustomSwitch()
        {
        }
      


    }
}
