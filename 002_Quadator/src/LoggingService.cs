/*
 * Adapts NLog to ILoggingService: each method forwards to the same-named NLog call on one shared
 * logger. Which levels are written and where they go are therefore decided by NLog's
 * configuration, not by this class.
 */
using System;
using NLog;

namespace Quadator
{
    /// <summary>
    /// ILoggingService on NLog, with the platform's NLog configuration.
    /// </summary>
    public class LoggingService : ILoggingService
    {
        private readonly Logger logger;

        public LoggingService()
        {
            // Every message goes to the logger named "Quadator", so NLog rules matching that name
            // decide the output; repeated GetLogger calls with one name return the same cached
            // logger.
            logger = LogManager.GetLogger("Quadator");
        }

        public void Info(string message) => logger.Info(message);
        /// <summary>
        /// The format overloads hand the arguments to NLog, which formats the text only when the
        /// level is enabled, so disabled levels build no strings.
        /// </summary>
        public void Info(string format, params object[] args) => logger.Info(format, args);
        public void Error(string message) => logger.Error(message);
        public void Error(string format, params object[] args) => logger.Error(format, args);
        public void Error(Exception e, string message) => logger.Error(e, message);
        public void Error(Exception e, string format, params object[] args) => logger.Error(e, format, args);
        public void Fatal(string message) => logger.Fatal(message);
        public void Fatal(string format, params object[] args) => logger.Fatal(format, args);
        public void Fatal(Exception e, string message) => logger.Fatal(e, message);
        public void Fatal(Exception e, string format, params object[] args) => logger.Fatal(e, format, args);
        public void Debug(string message) => logger.Debug(message);
        public void Debug(string format, params object[] args) => logger.Debug(format, args);
        public void Trace(string message) => logger.Trace(message);
        public void Trace(string format, params object[] args) => logger.Trace(format, args);
        public void Warn(string message) => logger.Warn(message);
        public void Warn(string format, params object[] args) => logger.Warn(format, args);
    }
}
