namespace Quadator
{
    /// <summary>
    /// These are public fields, not properties. Both start at 0 on a new instance.
    /// </summary>
    public class ChannelStats
    {
        public long lastreadTime;
        public long lastUnreadCount;
    }
}
