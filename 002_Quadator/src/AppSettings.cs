/*
 * Holds a single shared constant whose value is the string Transition.
 */
namespace Quadator
{
    public class AppSettings
    {
        public const string TransitionMessage = "Transition";
    }
}
