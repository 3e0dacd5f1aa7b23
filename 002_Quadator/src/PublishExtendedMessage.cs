/*
 * Carries one chat message with its sender id, time token, channel and unique id.
 */
using System;

namespace Quadator
{
    public class PublishExtendedMessage
    {
        public string Message { get; set; }

        public int SentBy { get; set; }

        public long TimeToken { get; set; }

        public string UniqueMessageID { get; set; }

        public string Channel { get; set; }

        public PublishExtendedMessage(string _message,
                                      int _sentby,
                                      long _timeToken = 0, string _uniqueMessageID = "", string _channel = "")
        {
            Message = _message;
            SentBy = _sentby;
            TimeToken = _timeToken;
            Channel = _channel;


            // A blank or whitespace id, as the default gives, gets a fresh Guid, so every instance
            // ends with a non-empty UniqueMessageID; a supplied id is kept unchanged.
            if (string.IsNullOrWhiteSpace(_uniqueMessageID))
                UniqueMessageID = Guid.NewGuid().ToString();
            else
                UniqueMessageID = _uniqueMessageID;
        }
    }
}
