/*
 * Keeps one read time and one unread count per channel in a static dictionary keyed by string,
 * shared app-wide.
 */
using System.Collections.Generic;

namespace Quadator
{
    public class ChannelStats
    {
        public long lastreadTime;
        public long lastUnreadCount;
    }

    public static class UnReadMessageStats
    {
        #region Public Members

        public static Dictionary<string, ChannelStats> AllChannels;

        #endregion
    }
}
