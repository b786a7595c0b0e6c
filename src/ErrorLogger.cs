/*
 * Writes general runtime log entries to a per-user daily rolling file on the local machine and
 * then hands the same message and level to ErrorLoggerToServer. The static constructor sets up a
 * dedicated log4net repository with one file appender before fetching the logger, so that setup
 * happens on first use of the class. Every local write is followed by the server call, which does
 * nothing until a server share path has been set. Callers therefore need not know whether server
 * logging is active.
 */
namespace Talmevik.Common.Logger
{
    #region

    using System;
    using System.IO;
    using System.Security.Principal;

    using log4net;
    using log4net.Appender;
    using log4net.Config;
    using log4net.Layout;

    using Talmevik.Common.Enums;

    #endregion

    public static class ErrorLogger
    {
        #region Static Fields

        #region Logger

        /// <summary>
        /// Taken from the "RunTimeLogOnLocal" repository. That name differs from the repository
        /// ErrorLoggerToServer uses, so local and server entries never share an appender.
        /// </summary>
        private static ILog Logger;

        #endregion

        #endregion

        #region Constructors and Destructors

        static ErrorLogger() // DO NOT DELETE IT NEEDED BY LOG4NET
        {
            LoadLogService(@"Logs\");

            Logger = LogManager.GetLogger("RunTimeLogOnLocal", "LogLocal");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Create a Log file
        /// </summary>
        /// <param name="logPath">Log Path</param>
        /// 
        private static void LoadLogService(string logPath)
        {
            var repository = LogManager.CreateRepository("RunTimeLogOnLocal");

            // Setup the RollingFileAppender object
            var rollingFileAppender = new RollingFileAppender
                {
                    AppendToFile = true,
                    LockingModel = new FileAppender.MinimalLock(),
                    StaticLogFileName = false,                  // If False make it as RollingType
                    RollingStyle = RollingFileAppender.RollingMode.Date, // Get or set the rolling style. The default is Composite.
                    DatePattern = "yyyyMMdd",
                };

            var identity = WindowsIdentity.GetCurrent();
            var identityName = string.Empty;
            // If the account name cannot be read, the prefix stays empty and the file base becomes
            // Logs\SystemLog_, so setup does not stop at this step.
            try
            {
                if (identity != null)
                {
                    identityName = identity.Name.Replace("\\","_") + "_";
                }
            }
            catch (Exception ex)
            {
            }
            
            rollingFileAppender.File = logPath + "SystemLog_" + identityName;

            // Setup PatternLayout as our layout.
            var patternLayout = new PatternLayout
                {
                    ConversionPattern =
                        "%date [%thread] %-5level %logger - %message%newline"
                };
            patternLayout.ActivateOptions();

            rollingFileAppender.Layout = patternLayout;
            rollingFileAppender.ActivateOptions(); //For Rename
            // The appender name only identifies it within this repository; ClaimingErrorLogger
            // uses the same name in a different repository.
            rollingFileAppender.Name = "LogLocal";

            BasicConfigurator.Configure(repository, rollingFileAppender);

            repository.Configured = true;
        }

        /// <summary>
        /// Type of Log Error / Info / Warn / Fatal / Debug
        /// </summary>
        public static void WriteLog(object message, Exception ex, ErrorLogLevel logLevel = ErrorLogLevel.Error)
        {
            // Maps the level to log4net. An enum value outside these cases skips the local write
            // but still reaches the server call below.
            switch (logLevel)
            {
                case ErrorLogLevel.Fatal:
                    Logger.Fatal(message, ex);
                    break;
                case ErrorLogLevel.Error:
                    Logger.Error(message, ex);
                    break;
                case ErrorLogLevel.Warning:
                    Logger.Warn(message, ex);
                    break;
                case ErrorLogLevel.Info:
                    Logger.Info(message, ex);
                    break;
                case ErrorLogLevel.Debug:
                    Logger.Debug(message, ex);
                    break;
            }

            // Called after the local write with the same arguments. ErrorLoggerToServer returns at
            // once until its share path is set.
            ErrorLoggerToServer.WriteLog(message, ex, logLevel);
        }

        /// <summary>
        /// Type of Log Error / Info / Warn / Fatal / Debug
        /// </summary>
        public static void WriteLog(object message, ErrorLogLevel logLevel = ErrorLogLevel.Info)
        {
            // Unlike ClaimingErrorLogger, this message-only overload defaults to Info, so a bare
            // message becomes an informational entry both locally and on the server.
            switch (logLevel)
            {
                case ErrorLogLevel.Fatal:
                    Logger.Fatal(message);
                    break;
                case ErrorLogLevel.Error:
                    Logger.Error(message);
                    break;
                case ErrorLogLevel.Warning:
                    Logger.Warn(message);
                    break;
                case ErrorLogLevel.Info:
                    Logger.Info(message);
                    break;
                case ErrorLogLevel.Debug:
                    Logger.Debug(message);
                    break;
            }

            // Forwards the resolved level, so the server file receives the same severity as the
            // local one.
            ErrorLoggerToServer.WriteLog(message, logLevel);
        }

        #endregion
    }
}
