/*
 * Declares three StackLayout subclasses with empty constructors and no added members, so each one
 * lays out like a plain StackLayout.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Quadator
{
    public class CustomStack:StackLayout
    {
        public CustomStack()
        {
        }
    }

    public class InCustomStack : StackLayout
    {
        public InCustomStack()
        {
        }
    }

    public class OutCustomStack : StackLayout
    {
        public OutCustomStack()
        {
        }
    }
}
