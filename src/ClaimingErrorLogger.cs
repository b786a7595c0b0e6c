/*
 * Writes claim-related log entries to a daily rolling file on the local machine through its own
 * log4net repository. The static constructor builds that repository and its single file appender
 * once, then fetches the logger from it. Both WriteLog overloads only map the level enum onto the
 * matching log4net call. Nothing is forwarded to a server logger, so these entries stay local.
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

    public static class ClaimingErrorLogger
    {
        #region Static Fields

        #region Logger

        /// <summary>
        /// Set once by the static constructor and read by both WriteLog overloads. It comes from
        /// the repository named "ClaimingLogOnLocal", so entries go only to that repository's
        /// appender.
        /// </summary>
        private static ILog Logger;

        #endregion

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Repository setup must finish before GetLogger below, because the logger is taken from
        /// the repository that LoadLogService creates and configures.
        /// </summary>
        static ClaimingErrorLogger() // DO NOT DELETE IT NEEDED BY LOG4NET
        {
            LoadLogService(@"Logs\");

            Logger = LogManager.GetLogger("ClaimingLogOnLocal", "ClaimingLogLocal");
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
            // Creating a second repository under an existing name fails in log4net, so this name
            // must differ from the other loggers' repositories. The static constructor runs at
            // most once, so this call is made only once.
            var repository = LogManager.CreateRepository("ClaimingLogOnLocal");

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
            // Any failure reading the account name leaves identityName empty, so logging still
            // starts, with the shorter base name Logs\ClaimingLog_.
            try
            {
                if (identity != null)
                {
                    identityName = identity.Name.Replace("\\", "_") + "_";
                }
            }
            catch (Exception ex)
            {
            }

            // With StaticLogFileName false and Date rolling, this is only the base name. The
            // appender adds the date in the yyyyMMdd pattern, so each account running from the
            // same folder gets its own file per day.
            rollingFileAppender.File = logPath + "ClaimingLog_" + identityName;

            // Setup PatternLayout as our layout.
            var patternLayout = new PatternLayout
                {
                    ConversionPattern =
                        "%date [%thread] %-5level %logger - %message%newline"
                };
            // The layout parses its pattern in ActivateOptions, so this must follow setting
            // ConversionPattern and come before the layout is handed to the appender.
            patternLayout.ActivateOptions();

            rollingFileAppender.Layout = patternLayout;
            // Activated only after File, rolling style and layout are all set, because the
            // appender reads them when it opens the file.
            rollingFileAppender.ActivateOptions(); //For Rename
            rollingFileAppender.Name = "LogLocal";

            // Attaches the appender to the root of this repository only, so every logger fetched
            // from it, including the one in the constructor, writes to this file.
            BasicConfigurator.Configure(repository, rollingFileAppender);

            repository.Configured = true;
        }

        /// <summary>
        /// Type of Log Error / Info / Warn / Fatal / Debug
        /// </summary>
        public static void WriteLog(object message, Exception ex, ErrorLogLevel logLevel = ErrorLogLevel.Error)
        {
            // Each enum value maps to the log4net method of the same severity and passes the
            // exception along with the message. A value outside these five cases writes nothing.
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
        }

        /// <summary>
        /// Type of Log Error / Info / Warn / Fatal / Debug
        /// </summary>
        public static void WriteLog(object message, ErrorLogLevel logLevel = ErrorLogLevel.Error)
        {
            // Same mapping without an exception. The level defaults to Error here, so a bare call
            // is logged as an error.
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
        }

        #endregion
    }
}
