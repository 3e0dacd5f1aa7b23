// Stand-in for CrashlyticsKit (not served by the registry): crash reports and log lines go to the
// NLog log instead of a crash-report service. It never throws.
using System;
using NLog;

namespace CrashlyticsKit.Abstractions
{
    public interface ICrashlytics
    {
        void RecordException(Exception exception);
        void Log(string message);
        void Log(string message, LogLevel level);
    }
}

namespace CrashlyticsKit
{
    using CrashlyticsKit.Abstractions;

    public static class Crashlytics
    {
        class CrashlyticsImplementation : ICrashlytics
        {
            static readonly Logger logger = LogManager.GetLogger("Crashlytics");

            public void RecordException(Exception exception)
            {
                logger.Error(exception, exception?.Message);
            }

            public void Log(string message)
            {
                logger.Info(message);
            }

            public void Log(string message, LogLevel level)
            {
                logger.Log(level, message);
            }
        }

        public static ICrashlytics Instance { get; } = new CrashlyticsImplementation();
    }
}
