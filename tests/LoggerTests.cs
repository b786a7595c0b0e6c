/*
 * Tests the static loggers end to end by writing through them and reading back the dated files
 * they produce, both under Logs in the base directory and under Logs in a share folder. Each test
 * makes its text unique with Unique, points the server share path at a fresh temporary folder from
 * NewFolder, writes an entry, then searches the text that Local or Server returns. The loggers and
 * their share paths are static and shared across the process, so this attribute turns off parallel
 * test runs. For the same reason, entries are found by their unique text rather than by their
 * position in a file.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Talmevik.Common.Logger.Tests
{
    #region

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Principal;

    using Talmevik.Common.Enums;

    using Xunit;

    #endregion

    /// <summary>
    /// Drives the static loggers and reads the files they write. The loggers share their files
    /// across the process, so each entry is found by its unique text.
    /// </summary>
    public class LoggerTests
    {
        #region Static Fields

        /// <summary>
        /// Computed once per run; the local and server file names end in this eight-digit date.
        /// </summary>
        private static readonly string Today = DateTime.Now.ToString("yyyyMMdd");

        /// <summary>
        /// The account name with its backslash replaced, e.g. DOMAIN\name becomes DOMAIN_name, as
        /// it appears in SystemLog and ClaimingLog file names.
        /// </summary>
        private static readonly string User = WindowsIdentity.GetCurrent().Name.Replace("\\", "_");

        #endregion

        #region Logger Tests

        [Fact]
        public void ErrorLoggerWritesMessageAndExceptionToTheUsersSystemLog()
        {
            var message = Unique();
            ErrorLogger.WriteLog(message, new InvalidOperationException("cause " + message), ErrorLogLevel.Warning);

            var file = Local("SystemLog_" + User + "_");
            // An entry is expected to read "] ", then the level padded to five characters, then
            // the logger name, " - " and the message.
            Assert.Contains("] WARN  LogLocal - " + message, file);
            Assert.Contains("InvalidOperationException: cause " + message, file);
        }

        [Fact]
        public void ErrorLoggerToServerCopiesEntriesToTheMachinesFileInTheShare()
        {
            var share = NewFolder();
            var message = Unique();
            ErrorLoggerToServer.ServerShareFolderPath = share;
            ErrorLogger.WriteLog(message);

            // Writing without a level is expected to produce INFO, and the server copy is tagged
            // LogServer rather than LogLocal.
            Assert.Contains("] INFO  LogServer - " + message, Server(share, "SystemLog_"));
        }

        [Fact]
        public void ClaimingErrorLoggerWritesErrorsLocallyAndNeverToTheServer()
        {
            var share = NewFolder();
            var message = Unique();
            ErrorLoggerToServer.ServerShareFolderPath = share;
            MedicareOnlineLoggerToServer.ServerShareFolderPath = share;
            ClaimingErrorLogger.WriteLog(message);

            Assert.Contains("] ERROR ClaimingLogLocal - " + message, Local("ClaimingLog_" + User + "_"));
            // Joining both server files lets one assertion cover both; Server returns empty text
            // for a file that was never created.
            Assert.DoesNotContain(message, Server(share, "SystemLog_") + Server(share, "MedicareOnlineLog_"));
        }

        [Fact]
        public void MedicareOnlineLoggerWritesAStringAsOneErrorEntry()
        {
            var message = Unique();
            MedicareOnlineLogger.WriteLog(message);

            // Unlike SystemLog and ClaimingLog, the local MedicareOnlineLog file name carries no
            // user part.
            Assert.Contains("] ERROR MO-LogLocal - " + message, Local("MedicareOnlineLog_"));
        }

        [Fact]
        public void MedicareOnlineLoggerToServerCopiesEntriesToTheMachinesFileInTheShare()
        {
            var share = NewFolder();
            var message = Unique();
            MedicareOnlineLoggerToServer.ServerShareFolderPath = share;
            MedicareOnlineLogger.WriteLog(message);

            Assert.Contains("] ERROR MO-LogServer - " + message, Server(share, "MedicareOnlineLog_"));
        }

        #endregion

        #region Level, Item and Path Tests

        [Fact]
        public void EachLevelIsWrittenUnderItsOwnNameAndAnUnknownLevelWritesNothing()
        {
            var share = NewFolder();
            ErrorLoggerToServer.ServerShareFolderPath = share;
            // The cast 99 lies outside the enum, and its null name means no entry is expected.
            // Each known level expects exactly two entries per file, one from each overload. This
            // shows that ClaimingErrorLogger adds nothing to either SystemLog file.
            var names = new Dictionary<ErrorLogLevel, string>
                {
                    { ErrorLogLevel.Fatal, "FATAL" },
                    { ErrorLogLevel.Error, "ERROR" },
                    { ErrorLogLevel.Warning, "WARN " },
                    { ErrorLogLevel.Info, "INFO " },
                    { ErrorLogLevel.Debug, "DEBUG" },
                    { (ErrorLogLevel)99, null }
                };
            foreach (var level in names)
            {
                var message = Unique();
                ErrorLogger.WriteLog(message, level.Key);
                ErrorLogger.WriteLog(message, new Exception(), level.Key);
                ClaimingErrorLogger.WriteLog(message, level.Key);
                ClaimingErrorLogger.WriteLog(message, new Exception(), level.Key);

                foreach (var file in new[] { Local("SystemLog_" + User + "_"), Server(share, "SystemLog_"), Local("ClaimingLog_" + User + "_") })
                {
                    // Contains is used, so the trailing '\r' left on CRLF lines does not matter
                    // here.
                    var entries = file.Split('\n').Where(line => line.Contains(message)).ToArray();
                    Assert.Equal(level.Value == null ? 0 : 2, entries.Length);
                    Assert.All(entries, entry => Assert.Contains("] " + level.Value + " ", entry));
                }
            }
        }

        [Fact]
        public void MedicareOnlineLoggerWritesEachNonNullItemAnyObjectAndNothingForNull()
        {
            var share = NewFolder();
            MedicareOnlineLoggerToServer.ServerShareFolderPath = share;
            var first = Unique();
            var second = Unique();
            var other = Guid.NewGuid();
            MedicareOnlineLogger.WriteLog(new List<string> { first, null, second });
            MedicareOnlineLogger.WriteLog(other);
            MedicareOnlineLogger.WriteLog(null);

            foreach (var file in new[] { Local("MedicareOnlineLog_"), Server(share, "MedicareOnlineLog_") })
            {
                // SkipWhile drops older entries from earlier tests, and empty lines such as the
                // one after the final newline are removed. The rest must be exactly first, second
                // and the Guid text, so the null list item and the null call add nothing.
                var entries = file.Split('\n').SkipWhile(line => !line.Contains(first)).Where(line => line.Length > 0);
                // Each message is the text after " - ", with the '\r' of a CRLF ending trimmed.
                Assert.Equal(new[] { first, second, other.ToString() }, entries.Select(line => line.Substring(line.IndexOf(" - ") + 3).TrimEnd('\r')));
            }
        }

        [Fact]
        public void ServerCopiesFollowEachNewPathAndStopWhilePathIsNullOrEmpty()
        {
            // Each tuple holds a logger's share path setter, its write action and its server file
            // prefix.
            foreach (var logger in new[]
                {
                    Tuple.Create<Action<string>, Action<string>, string>(path => ErrorLoggerToServer.ServerShareFolderPath = path, text => ErrorLogger.WriteLog(text), "SystemLog_"),
                    Tuple.Create<Action<string>, Action<string>, string>(path => MedicareOnlineLoggerToServer.ServerShareFolderPath = path, text => MedicareOnlineLogger.WriteLog(text), "MedicareOnlineLog_")
                })
            {
                var first = NewFolder();
                var second = NewFolder();
                var entries = Enumerable.Range(0, 5).Select(i => Unique()).ToArray();
                // Path sequence null, first, second, empty, first: entries 0 and 3 must land in
                // neither folder, 1 and 4 in first, 2 in second.
                logger.Item1(null);
                logger.Item2(entries[0]);
                logger.Item1(first);
                logger.Item2(entries[1]);
                logger.Item1(second);
                logger.Item2(entries[2]);
                logger.Item1(string.Empty);
                logger.Item2(entries[3]);
                logger.Item1(first);
                logger.Item2(entries[4]);

                Assert.Equal(new[] { entries[1], entries[4] }, entries.Where(Server(first, logger.Item3).Contains));
                Assert.Equal(new[] { entries[2] }, entries.Where(Server(second, logger.Item3).Contains));
            }
        }

        #endregion

        #region Methods

        private static string Unique()
        {
            // The "N" format gives 32 hex digits without hyphens.
            return "entry-" + Guid.NewGuid().ToString("N");
        }

        private static string NewFolder()
        {
            // A new empty folder per call means any server file in it holds only the calling
            // test's entries.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Unique())).FullName;
        }

        private static string Local(string prefix)
        {
            // File.ReadAllText throws if the logger has not created today's file.
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", prefix + Today));
        }

        private static string Server(string share, string prefix)
        {
            // The server file name adds the machine name between prefix and date.
            var path = Path.Combine(share, "Logs", prefix + Environment.MachineName + "_" + Today);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        #endregion
    }
}
