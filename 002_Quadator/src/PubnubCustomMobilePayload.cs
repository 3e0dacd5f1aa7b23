/*
 * Bundles APNs and GCM push dictionaries with the PublishExtendedMessage they accompany.
 */
using System.Collections.Generic;


namespace Quadator
{
    public class PubnubCustomMobilePayload
    {
        public Dictionary<string, object> pn_apns;
        public Dictionary<string, object> pn_gcm;
        public PublishExtendedMessage Native_Message;
    }
}
