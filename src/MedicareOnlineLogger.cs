/*
 * Writes Medicare Online error messages to a daily rolling file on the local machine and forwards
 * each logged object to MedicareOnlineLoggerToServer. The static constructor builds a dedicated
 * log4net repository and fetches the logger from it before the first write. WriteLog accepts a
 * single object or a collection and writes everything at Error level, one entry per item.
 */
namespace Talmevik.Common.Logger
{
    using System;
    using System.Collections;

    using log4net;
    using log4net.Appender;
    using log4net.Config;
    using log4net.Layout;

    public static class MedicareOnlineLogger
    {
        #region Static Fields

        #region Logger

        /// <summary>
        /// Readonly, so it can only be assigned in the static constructor, after the repository
        /// exists.
        /// </summary>
        private static readonly ILog LoggerMedicareOnline;

        #endregion

        #endregion

        #region Constructors and Destructors

        static MedicareOnlineLogger() // DO NOT DELETE IT NEEDED BY LOG4NET
        {
            LoadLogServiceMedicareOnline(@"Logs\");
            LoggerMedicareOnline = LogManager.GetLogger("MedicareOnlineLogLocal", "MO-LogLocal");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Create a Log file
        /// </summary>
        /// <param name="logPath">Log Path</param>
        private static void LoadLogServiceMedicareOnline(string logPath)
        {
            var repository = LogManager.CreateRepository("MedicareOnlineLogLocal");

            // Setup the RollingFileAppender object
            var rollingFileAppender = new RollingFileAppender
            {
                AppendToFile = true,
                LockingModel = new FileAppender.MinimalLock(),
                StaticLogFileName = false,                  // If False make it as RollingType
                RollingStyle = RollingFileAppender.RollingMode.Date, // Get or set the rolling style. The default is Composite.
                DatePattern = "yyyyMMdd",
                File = logPath + "MedicareOnlineLog_" 
            };

            // Setup PatternLayout as our layout.
            var patternLayout = new PatternLayout
            {
                ConversionPattern =
                    "%date [%thread] %-5level %logger - %message%newline"
            };
            patternLayout.ActivateOptions();

            rollingFileAppender.Layout = patternLayout;
            // Unlike the other local loggers, the file base Logs\MedicareOnlineLog_ carries no
            // account name, so every account running from the same folder writes to the same daily
            // file. The MinimalLock model opens the file only for each write.
            rollingFileAppender.ActivateOptions(); //For Rename
            rollingFileAppender.Name = "MO-LogLocal";

            BasicConfigurator.Configure(repository, rollingFileAppender);

            repository.Configured = true;
        }

        /// <summary>
        /// Type of Log Error / Info / Warn / Fatal / Debug
        /// </summary>
        /// <param name="errorLogObject"></param>
        public static void WriteLog(object errorLogObject)
        {
            // A null object is ignored entirely and is not forwarded to the server logger either.
            if (errorLogObject != null)
            {
                // The string test must come before the IEnumerable test, because a string is
                // itself enumerable and would otherwise be written one character per entry.
                if (errorLogObject is string)
                {
                    LoggerMedicareOnline.Error(errorLogObject.ToString());
                }
                else if (errorLogObject is IEnumerable)
                {
                    // Each non-null element becomes its own Error entry through ToString. For
                    // example, a list of three messages with one null gives two entries.
                    foreach (var error in errorLogObject as IEnumerable)
                    {
                        // ReSharper disable ConditionIsAlwaysTrueOrFalse
                        if (error != null)
                            // ReSharper restore ConditionIsAlwaysTrueOrFalse
                        {
                            LoggerMedicareOnline.Error(error.ToString());
                        }
                    }
                }
                else
                {
                    // Any other object is written once through its ToString.
                    LoggerMedicareOnline.Error(errorLogObject.ToString());
                }
                
                // The original object, not the formatted text, is forwarded, and the server logger
                // repeats the same string and collection handling. It writes nothing until its
                // share path is set.
                MedicareOnlineLoggerToServer.WriteLog(errorLogObject);
            }
        }

        #endregion
    }
}
