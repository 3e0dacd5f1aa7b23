using System;
using System.Net.Http;

namespace Quadator
{
    /// <summary>
    /// Custom http client handler with default timeout of 100s
    /// </summary>
    public class TimeoutHandler : DelegatingHandler
    {
        /// <summary>
        /// 100 seconds, settable per instance.
        /// </summary>
        public TimeSpan DefaultTimeout { get; set; } = TimeSpan.FromSeconds(100);
    }
}
