namespace Talmevik.Common.Logger.Example
{
    #region

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Writes through each logger once; the first argument is the server share folder.
    /// </summary>
    public static class Program
    {
        #region Methods

        /// <summary>
        /// Sets both server folders to the first argument, then writes the example entries.
        /// </summary>
        /// <param name="args">The server share folder, e.g. \\server\share</param>
        public static void Main(string[] args)
        {
            var serverShareFolderPath = args.Length > 0 ? args[0] : null;
            ErrorLoggerToServer.ServerShareFolderPath = serverShareFolderPath;
            MedicareOnlineLoggerToServer.ServerShareFolderPath = serverShareFolderPath;

            ErrorLogger.WriteLog("Example started");
            ErrorLogger.WriteLog("Example failed to save", new InvalidOperationException("Example exception"));
            ClaimingErrorLogger.WriteLog("Example claim rejected");
            MedicareOnlineLogger.WriteLog("Example lodgement failed");
            MedicareOnlineLogger.WriteLog(new List<string> { "Example first error", "Example second error" });

            Console.WriteLine("Written to " + AppDomain.CurrentDomain.BaseDirectory + "Logs");
        }

        #endregion
    }
}
