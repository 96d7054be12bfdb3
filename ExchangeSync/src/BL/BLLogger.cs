/*
 * Formats each message as one timestamped line and writes it to the account's log file, whose path
 * comes from BLSyncExchangeWork.GetLogFileIdentifier. When no account is given, it also writes to
 * the Windows event log, and at DevDebug 10 or higher it echoes the line to the console. Both Log
 * overloads end in Write. The exception overload first appends the exception message, its full
 * text and an optional reference. File and event log failures are printed to the console and are
 * never thrown.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Protokoll des Synchronisationsdienstes. Meldungen zu einem Konto gehen in dessen Logdatei
    /// (BinOption\LogFiles\MMMyyyy\[Debug - ]Person.log), Meldungen ohne Konto in die Logdatei der
    /// Anwendung (Titel statt Person) und in das Ereignisprotokoll "Valrarix AG".
    /// </summary>
    public class BLLogger
    {
        public const string EventLogName = "Valrarix AG";

        /// <summary>
        /// The lock is static, so every BLLogger instance shares it. Appends from parallel calls in
        /// this process do not interleave within a file.
        /// </summary>
        private static readonly object fileLock = new object();
        // erst bei Bedarf: BLSyncExchangeWork legt selbst einen BLLogger an
        private BLSyncExchangeWork logWorker;

        public void Log(SyncAccount user, string msg, EventLogEntryType messageType = EventLogEntryType.Information)
        {
            Write(user, msg, messageType);
        }

        public void Log(SyncAccount user, string msg, Exception ex, string reference = null, EventLogEntryType messageType = EventLogEntryType.Error)
        {
            string text = msg;
            if (ex != null)
                text += "\n" + ex.Message + "\n" + ex.ToString();
            if (!string.IsNullOrEmpty(reference))
                text += "\n" + reference;
            Write(user, text, messageType);
        }

        private void Write(SyncAccount user, string msg, EventLogEntryType messageType)
        {
            string person = user == null ? null : user.person;
            // A non-empty logSyncMode is placed before the message. The bracketed part is the
            // EventLogEntryType name, such as Error or Warning.
            string line = string.Format("{0:dd.MM.yyyy HH:mm:ss} [{1}] {2}{3}", DateTime.Now, messageType,
                user != null && !string.IsNullOrEmpty(user.logSyncMode) ? user.logSyncMode + " " : string.Empty, msg);

            // ohne Programmordner (vor der Initialisierung) gibt es keine Logdatei
            if (!string.IsNullOrEmpty(BLRAGSync.BinOption))
            {
                try
                {
                    // The worker is created on the first write and then reused for later path
                    // lookups by this logger.
                    if (logWorker == null) logWorker = new BLSyncExchangeWork();
                    string path = logWorker.GetLogFileIdentifier(person);
                    lock (fileLock)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        // CreateDirectory does nothing when the folder already exists. Each
                        // embedded \n becomes Environment.NewLine, so multi-line exception text
                        // keeps its line breaks in the file.
                        File.AppendAllText(path, line.Replace("\n", Environment.NewLine) + Environment.NewLine);
                    }
                }
                catch (Exception fileEx)
                {
                    Console.WriteLine("[BLLogger] " + fileEx.Message);
                }
            }

            // Only messages without an account reach the event log. Messages for an account go
            // only to its file and, when DevDebug is high enough, to the console.
            if (user == null)
            {
                try
                {
                    // On first use, the event source is registered under the log named by
                    // EventLogName. Any failure here is caught below and does not stop the console
                    // echo.
                    if (!EventLog.SourceExists(BLSyncWorkerInstance.ServiceName))
                        EventLog.CreateEventSource(BLSyncWorkerInstance.ServiceName, EventLogName);
                    // Einträge des Ereignisprotokolls sind auf 32766 Zeichen begrenzt
                    EventLog.WriteEntry(BLSyncWorkerInstance.ServiceName, msg.Length > 32000 ? msg.Substring(0, 32000) : msg, messageType);
                }
                catch (Exception logEx)
                {
                    Console.WriteLine("[BLLogger] " + logEx.Message);
                }
            }

            if (BLRAGSync.DevDebug >= 10)
            {
                Console.WriteLine(line);
            }
        }
    }
}
