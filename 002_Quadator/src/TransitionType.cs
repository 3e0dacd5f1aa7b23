/*
 * Lists page transition styles; None is -1 and Default is 0.
 */
namespace Quadator
{
    public enum TransitionType
    {
        None = -1,
        Default = 0,
        SlideFromLeft = 1,
        SlideFromRight = 2,
        SlideFromTop = 3,
        SlideFromBottom = 4
    }
}
