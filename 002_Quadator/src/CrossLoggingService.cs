using System;

namespace Quadator
{
    public static class CrossLoggingService
    {
        /// <summary>
        /// PublicationOnly lets racing first readers each run the factory, but only one result is
        /// stored, and every caller then gets that same instance.
        /// </summary>
        static Lazy<ILoggingService> implementation = new Lazy<ILoggingService>(() => CreateNLogLogging(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

		static ILoggingService CreateNLogLogging()
		{
			return new LoggingService();
		}

		public static ILoggingService Current
		{
			get
			{
				return implementation.Value;
			}
		}
    }
}
