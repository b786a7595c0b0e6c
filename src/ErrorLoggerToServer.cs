/*
 * Mirrors log entries into a daily rolling file on a server share, one file per machine, once a
 * share path has been supplied. Setting ServerShareFolderPath is the only way to turn it on: a
 * non-empty value builds or rebuilds the repository and logger, while an empty or null value only
 * disables writing. Both WriteLog overloads check the initialization flag first and drop entries
 * while it is false, including after a failed setup. Problems on the share therefore never reach
 * the caller.
 */
using System;

namespace Talmevik.Common.Logger
{
    using log4net;
    using log4net.Appender;
    using log4net.Config;
    using log4net.Layout;

    using Talmevik.Common.Enums;

    public static class ErrorLoggerToServer
    {
        #region Static Fields

        #region Logger

        /// <summary>
        /// Null until the first successful initialization, and read only after IsInitialized has
        /// been checked.
        /// </summary>
        private static ILog SystemLoggerToServer;

        #endregion

        #endregion

        #region Constructors and Destructors

        static ErrorLoggerToServer() // DO NOT DELETE IT NEEDED BY LOG4NET
        {
        }

        #endregion

        #region Properties

        private static string _serverShareFolderPath { get; set; }

        /// <summary>
        /// True only after repository setup and the logger lookup have both completed for the
        /// current path. The WriteLog methods rely on it so they never touch a null or
        /// half-configured logger.
        /// </summary>
        private static bool IsInitialized;

        public static string ServerShareFolderPath
        {
            get
            {
                return _serverShareFolderPath;
            }

            set
            {
                // The flag is cleared before any setup, so writes stop while the path changes and
                // stay off if the new value is empty or setup fails.
                _serverShareFolderPath = value;
                IsInitialized = false;
                if (!string.IsNullOrEmpty(_serverShareFolderPath))
                {
                    InitErrorLoggerToServer();
                }
            }
        }

        #endregion

        #region Methods

        private static void InitErrorLoggerToServer()
        {
            // Any exception, such as an unreachable share, is swallowed and leaves the flag false,
            // so assigning the path property never throws.
            try
            {
                IsInitialized = false;

                // For a share path P, the file base becomes P\Logs\SystemLog_<machine name>_, and
                // the appender adds the date.
                LoadLogService(ServerShareFolderPath + "\\Logs\\");
                SystemLoggerToServer = LogManager.GetLogger("RunTimeLogOnServer", "LogServer");

                IsInitialized = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Create a Log file
        /// </summary>
        /// <param name="logPath">Log Path</param>
        /// 
        private static void LoadLogService(string logPath)
        {
            // A later non-empty path reuses the repository and drops the old folder's appender.
            var repository = Array.Find(LogManager.GetAllRepositories(), r => r.Name == "RunTimeLogOnServer")
                             ?? LogManager.CreateRepository("RunTimeLogOnServer");
            // This must run before Configure below; done afterwards, it would remove the appender
            // just added.
            repository.ResetConfiguration();

            // Setup the RollingFileAppender object
            var rollingFileAppender = new RollingFileAppender
            {
                AppendToFile = true,
                LockingModel = new FileAppender.MinimalLock(),
                StaticLogFileName = false,                  // If False make it as RollingType
                RollingStyle = RollingFileAppender.RollingMode.Date, // Get or set the rolling style. The default is Composite.
                DatePattern = "yyyyMMdd",
                File = logPath + "SystemLog_" + Environment.MachineName + "_"
            };

            // Setup PatternLayout as our layout.
            var patternLayout = new PatternLayout
            {
                ConversionPattern =
                    "%date [%thread] %-5level %logger - %message%newline"
            };
            patternLayout.ActivateOptions();

            rollingFileAppender.Layout = patternLayout;
            rollingFileAppender.ActivateOptions(); //For Rename
            rollingFileAppender.Name = "LogServer";

            // Attaches the appender to this repository's root, so the logger fetched in
            // InitErrorLoggerToServer writes through it.
            BasicConfigurator.Configure(repository, rollingFileAppender);

            repository.Configured = true;
        }

        /// <summary>
        /// Type of Log Error / Info / Warn / Fatal / Debug
        /// </summary>
        public static void WriteLog(object message, Exception ex, ErrorLogLevel logLevel = ErrorLogLevel.Error)
        {
            // Returns silently while no share path is set or the last setup failed, which is the
            // normal state when only local logging is used.
            if (!IsInitialized)
                return;

            // Same level-to-method mapping as the local loggers; values outside the five cases log
            // nothing.
            switch (logLevel)
            {
                case ErrorLogLevel.Fatal:
                    SystemLoggerToServer.Fatal(message, ex);
                    break;
                case ErrorLogLevel.Error:
                    SystemLoggerToServer.Error(message, ex);
                    break;
                case ErrorLogLevel.Warning:
                    SystemLoggerToServer.Warn(message, ex);
                    break;
                case ErrorLogLevel.Info:
                    SystemLoggerToServer.Info(message, ex);
                    break;
                case ErrorLogLevel.Debug:
                    SystemLoggerToServer.Debug(message, ex);
                    break;
            }
        }

        /// <summary>
        /// Type of Log Error / Info / Warn / Fatal / Debug
        /// </summary>
        public static void WriteLog(object message, ErrorLogLevel logLevel = ErrorLogLevel.Info)
        {
            // ErrorLogger forwards every local entry to this overload, so this check runs on each
            // of its log calls.
            if (!IsInitialized)
                return;

            switch (logLevel)
            {
                case ErrorLogLevel.Fatal:
                    SystemLoggerToServer.Fatal(message);
                    break;
                case ErrorLogLevel.Error:
                    SystemLoggerToServer.Error(message);
                    break;
                case ErrorLogLevel.Warning:
                    SystemLoggerToServer.Warn(message);
                    break;
                case ErrorLogLevel.Info:
                    SystemLoggerToServer.Info(message);
                    break;
                case ErrorLogLevel.Debug:
                    SystemLoggerToServer.Debug(message);
                    break;
            }
        }

        #endregion
    }
}
