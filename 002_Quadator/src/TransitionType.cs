using System.Collections.Generic;
using Xamarin.Forms;

namespace Quadator
{
    public enum TransitionType
    {
        /// <summary>
        /// Set to -1 so it stays apart from Default, which is 0.
        /// </summary>
        None = -1,
        Default = 0,
        SlideFromLeft = 1,
        SlideFromRight = 2,
        SlideFromTop = 3,
        SlideFromBottom = 4
    }

    public static class UnReadMessageStats
    {
        #region Public Members

        /// <summary>
        /// Starts null and must be assigned before use.
        /// </summary>
        public static Dictionary<string, ChannelStats> AllChannels;

        #endregion
    }
}
