/*
 * Copies Medicare Online error messages into a per-machine daily rolling file on a server share,
 * but only after ServerShareFolderPath has been given a non-empty value. Setting that property
 * clears the ready flag and, for a non-empty path, rebuilds the repository and fetches the logger;
 * a failure leaves the flag false. WriteLog checks the flag first, then formats its argument the
 * same way as MedicareOnlineLogger and writes every entry at Error level.
 */
namespace Talmevik.Common.Logger
{
    #region

    using System;
    using System.Collections;

    using log4net;
    using log4net.Appender;
    using log4net.Config;
    using log4net.Layout;

    #endregion

    public static class MedicareOnlineLoggerToServer
    {
        #region Static Fields

        #region Logger

        /// <summary>
        /// Assigned only in InitMedicareOnlineLoggerToServer, so it stays null until a non-empty
        /// path has been set. WriteLog reads it only when the flag is true.
        /// </summary>
        private static ILog LoggerMedicareOnlineToServer;

        #endregion

        #endregion

        #region Constructors and Destructors

        static MedicareOnlineLoggerToServer() // DO NOT DELETE IT NEEDED BY LOG4NET
        {
        }

        #endregion

        #region Properties

        private static string _serverShareFolderPath { get; set; }

        /// <summary>
        /// Set to true only at the end of a fully successful setup for the current path.
        /// </summary>
        private static bool IsInitializedMedicareLogToServer;

        public static string ServerShareFolderPath
        {
            get
            {
                return _serverShareFolderPath;
            }

            set
            {
                _serverShareFolderPath = value;
                // Cleared first, so an empty or null path, or a setup that throws, leaves writing
                // switched off.
                IsInitializedMedicareLogToServer = false;
                if (!string.IsNullOrEmpty(_serverShareFolderPath))
                {
                    InitMedicareOnlineLoggerToServer();
                }
            }
        }

        #endregion

        #region Methods

        private static void InitMedicareOnlineLoggerToServer()
        {
            // Exceptions from setup, such as an unreachable share, are swallowed, so assigning the
            // path never throws to the caller.
            try
            {
                IsInitializedMedicareLogToServer = false;

                // For a share path P, the daily files are named from
                // P\Logs\MedicareOnlineLog_<machine name>_, so each machine writing to the same
                // share gets its own file.
                LoadLogService(ServerShareFolderPath + "\\Logs\\");
                LoggerMedicareOnlineToServer = LogManager.GetLogger("MedicareOnlineLogOnServer", "MO-LogServer");

                IsInitializedMedicareLogToServer = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Create a Log file
        /// </summary>
        /// <param name="logPath">Log Path</param>
        private static void LoadLogService(string logPath)
        {
            // A later non-empty path reuses the repository and drops the old folder's appender.
            var repository = Array.Find(LogManager.GetAllRepositories(), r => r.Name == "MedicareOnlineLogOnServer")
                             ?? LogManager.CreateRepository("MedicareOnlineLogOnServer");
            // This must run before Configure below; otherwise it would remove the appender added
            // there.
            repository.ResetConfiguration();

            // Setup the RollingFileAppender object
            var rollingFileAppender = new RollingFileAppender
            {
                AppendToFile = true,
                LockingModel = new FileAppender.MinimalLock(),
                StaticLogFileName = false,                  // If False make it as RollingType
                RollingStyle = RollingFileAppender.RollingMode.Date, // Get or set the rolling style. The default is Composite.
                DatePattern = "yyyyMMdd",
                File = logPath + "MedicareOnlineLog_" + Environment.MachineName + "_"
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
            rollingFileAppender.Name = "MO-LogServer";

            // Adds the appender to this repository's root, so the logger fetched in
            // InitMedicareOnlineLoggerToServer writes through it.
            BasicConfigurator.Configure(repository, rollingFileAppender);

            repository.Configured = true;
        }

        /// <summary>
        /// Type of Log Error / Info / Warn / Fatal / Debug
        /// </summary>
        /// <param name="errorLogObject"></param>
        public static void WriteLog(object errorLogObject)
        {
            // Without a successful setup, the object is dropped silently before any null check or
            // formatting.
            if (IsInitializedMedicareLogToServer)
            {
                if (errorLogObject != null)
                {
                    // String is checked before IEnumerable, so a message is not split into single
                    // characters.
                    if (errorLogObject is string)
                    {
                        LoggerMedicareOnlineToServer.Error(errorLogObject.ToString());
                    }
                    else if (errorLogObject is IEnumerable)
                    {
                        // Each non-null element is written as a separate Error entry; null
                        // elements are skipped.
                        foreach (var error in errorLogObject as IEnumerable)
                        {
                            // ReSharper disable ConditionIsAlwaysTrueOrFalse
                            if (error != null)
                                // ReSharper restore ConditionIsAlwaysTrueOrFalse
                            {
                                LoggerMedicareOnlineToServer.Error(error.ToString());
                            }
                        }
                    }
                    else
                    {
                        LoggerMedicareOnlineToServer.Error(errorLogObject.ToString());
                    }
                }
            }
        }

        #endregion
    }
}
