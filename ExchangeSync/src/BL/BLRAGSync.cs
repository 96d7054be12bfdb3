/*
 * Holds static state shared by the sync service and the admin tool: the extended property
 * definitions that tag Exchange items, the EWS connection, option values, the server infos of the
 * app databases, and flags recording which tables exist. Startup code fills these statics, as the
 * admin tool's Main does with DevDebug, BinOption and the server settings. The database checks all
 * go through GetTableNames, which returns an empty list when a database cannot be reached, so an
 * unreachable database looks as if every table were missing. EWS connection names are read from
 * option rows numbered by a suffix.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Microsoft.Exchange.WebServices.Data;

using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;
using Shared.DA.Evviren.DARacsys;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Gemeinsamer Zustand des Synchronisationsdienstes und des Administrationsprogramms: die
    /// Exchange-Kennzeichnungen (Extended Properties), die EWS-Verbindung, die Optionen aus der
    /// Tabelle Optionen und die Datenbank-Server der SOLLETOR App. Die Instanz hält nur die
    /// bearbeitbaren Server-Kopien des Verbindungsdialogs.
    /// </summary>
    public class BLRAGSync
    {
        #region Sync-Entscheidung

        /// <summary>
        /// Ergebnis von RequestItemInfo; None heißt "nichts zu tun".
        /// </summary>
        public enum SyncActions
        {
            None,
            CreateSOLLETOR,
            RefreshSOLLETOR,
            DeleteSOLLETOR,
            CreateExchange,
            RefreshExchange,
            DeleteExchange
        }

        /// <summary>
        /// Das zu einer Datenbankzeile gefundene Exchange-Element und die daraus abgeleitete Aktion.
        /// </summary>
        public class TSyncItemInfo
        {
            /// <summary>
            /// Starts as None, so a row for which no action is ever assigned causes nothing to be
            /// done.
            /// </summary>
            public SyncActions syncAction = SyncActions.None;
            public DataRow solletorItem;
            public Appointment exchangeAppointment;
            public Microsoft.Exchange.WebServices.Data.Task exchangeTask;
            /// <summary>
            /// Stay Guid.Empty and the empty string until a value is assigned.
            /// </summary>
            public Guid exchangeSOLLETORDataSetID = Guid.Empty;
            public string exchangeLinkID = string.Empty;
            public bool setDataSetID;
            public bool sameDataSetID;
            public bool sameLinkID;
            public bool hasPrimerItem;
            public bool hasDifferentFollowerPerson;

            /// <summary>
            /// Only the database row is required. All other fields keep their defaults until they
            /// are assigned.
            /// </summary>
            public TSyncItemInfo(DataRow solletorItem)
            {
                this.solletorItem = solletorItem;
            }
        }

        #endregion

        #region Exchange-Kennzeichnungen

        /// <summary>
        /// Eigener Property-Set der SOLLETOR-Kennzeichnungen an Exchange-Elementen.
        /// </summary>
        public static readonly Guid SOLLETORPropertySetId = new Guid("{E4B0A7C2-6D1F-4F2B-9C53-5B0E8A3D7F11}");
        /// <summary>
        /// Outlook-Aufgaben-Eigenschaften (PSETID_Task); 0x811C ist das Kennzeichen "erledigt".
        /// </summary>
        private static readonly Guid TaskPropertySetId = new Guid("{00062003-0000-0000-C000-000000000046}");

        /// <summary>AutoRel der Datenbankzeile im Format "B"</summary>
        public static ExtendedPropertyDefinition SOLLETORDataSetID = new ExtendedPropertyDefinition(SOLLETORPropertySetId, "SOLLETORDataSetID", MapiPropertyType.String);
        /// <summary>(int)BLSolletorApp der schreibenden Anwendung</summary>
        public static ExtendedPropertyDefinition SOLLETORAppID = new ExtendedPropertyDefinition(SOLLETORPropertySetId, "SOLLETORAppID", MapiPropertyType.Double);
        /// <summary>0 = Aufgabe (Jobs), 99 = Frist</summary>
        public static ExtendedPropertyDefinition SOLLETORMasterArt = new ExtendedPropertyDefinition(SOLLETORPropertySetId, "SOLLETORMasterArt", MapiPropertyType.Double);
        /// <summary>
        /// Addressed by a numeric id in the task property set, unlike the named SOLLETOR properties
        /// above, which are addressed by name.
        /// </summary>
        public static ExtendedPropertyDefinition RAGtaskCompleteProp = new ExtendedPropertyDefinition(TaskPropertySetId, 0x811C, MapiPropertyType.Boolean);

        #endregion

        #region Dienst-Zustand

        /// <summary>Die eine EWS-Verbindung; EWSRR wird von allen Exchange-Aufrufen benutzt.</summary>
        public static BLServiceSettings WebService = new BLServiceSettings();

        public static string SOLLETORAppName = string.Empty;
        /// <summary>
        /// Stays (int)BLSolletorApp.None until startup code assigns a configured app.
        /// </summary>
        public static int SOLLETORApplicationID = (int)BLSolletorApp.None;
        public static bool SOLLETORAppUseData = false;
        public static List<string> SOLLETORAppAdressArt = new List<string>();
        public static Dictionary<int, string> TerminClasses = new Dictionary<int, string>();

        /// <summary>
        /// A value of 10 or more makes BLLogger echo every log line to the console.
        /// </summary>
        public static int DevDebug = 0;
        public static int InHouse = 0;
        /// <summary>Programmordner der Anwendung (RacSys.ini, LogFiles)</summary>
        public static string BinOption = string.Empty;

        public static bool StopService = false;
        public static bool InitFinished = false;
        /// <summary>
        /// null means not yet checked, or every check so far has failed. CheckLongSubjectSupported
        /// sets it to true or false.
        /// </summary>
        public static bool? LongSubjectSupported = null;

        public static ServerInfo SOLLETORShared = new ServerInfo(DAAliasEnum.SolletorShared.ToString(), KeyIdentifier.SolletorShared);
        public static ServerInfo SOLLETORApp = new ServerInfo("SolletorApp", KeyIdentifier.SolletorApp);
        /// <summary>
        /// SOLLETORApp and SOLLETORAppSecond share the alias "SolletorApp" and differ only in their
        /// KeyIdentifier.
        /// </summary>
        public static ServerInfo SOLLETORAppSecond = new ServerInfo("SolletorApp", KeyIdentifier.SecondSolletorApp);

        public static BLAktiveUsers ActiveUsers = new BLAktiveUsers();

        /// <summary>Ausschlusszeit: SOLLETORTage-Maske und "HH:mm"</summary>
        public static int SleepDOW = 0;
        /// <summary>
        /// Both default to "00:00" until GetSleepTimes overwrites them with the stored options.
        /// </summary>
        public static string SleepStart = "00:00";
        public static string SleepStop = "00:00";

        // optionale Tabellen, gesetzt von CheckTableExists
        public static bool ExistTableFristen = false;
        /// <summary>
        /// CheckTableExists only ever sets these flags to true and never resets them. A table found
        /// in any database checked so far keeps its flag, even when a later database lacks it.
        /// </summary>
        public static bool ExistTableTerminKlassen = false;
        public static bool ExistTableNotarAkten = false;
        public static bool ExistTableInsoAkte = false;
        public static bool ExistTableArbeitsverhaeltnisse = false;
        public static bool ExistTableHaendler = false;
        public static bool ExistTableInteressenten = false;
        public static bool ExistTableAdressen = false;
        public static bool ExistTableXKunden = false;
        public static bool ExistTableDEMALKunden = false;
        public static bool ExistTableSOLLETORKunden = false;

        // Zustand des Administrationsprogramms
        public static bool SharedTablesValid = false;
        public static bool SOLLETORAppTablesValid = false;
        public static bool ServiceAccessDenied = false;
        public static bool ServiceIsRunning = false;
        public static bool ServiceEnabled = false;
        public static bool OutlookReoEnabled = false;

        #endregion

        #region Instanz (Verbindungsdialog)

        public ServerInfo SOLLETORSharedServerInfo;
        public ServerInfo SOLLETORApplicationServerInfo;
        public ServerInfo SecondSOLLETORApplicationServerInfo;

        /// <summary>
        /// Each instance starts from the static server infos as they stand when it is constructed.
        /// </summary>
        public BLRAGSync()
        {
            SOLLETORSharedServerInfo = SOLLETORShared;
            SOLLETORApplicationServerInfo = SOLLETORApp;
            SecondSOLLETORApplicationServerInfo = SOLLETORAppSecond;
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Liest die Ausschlusszeit aus den Optionen (wie sie FormOptions schreibt).
        /// </summary>
        public static void GetSleepTimes()
        {
            string dow = GlobalWork.Options.GetOption("SleepDayOfWeek", "0");
            // An empty stored value counts as 0. A non-numeric value makes Convert.ToInt32 throw
            // FormatException, which reaches the caller.
            SleepDOW = string.IsNullOrEmpty(dow) ? 0 : Convert.ToInt32(dow);
            SleepStart = GlobalWork.Options.GetOption("SleepStart", "00:00");
            SleepStop = GlobalWork.Options.GetOption("SleepStop", "00:00");
        }

        /// <summary>
        /// Ob Termine.Stichwort und Termine.Ort mehr als 50 Zeichen aufnehmen. Bleibt null, wenn
        /// die Datenbank nicht erreichbar ist (dann wird beim nächsten Lauf erneut geprüft).
        /// </summary>
        public static void CheckLongSubjectSupported()
        {
            try
            {
                ServerInfo server = DAServerInfo.SolletorSharedServerInfo;
                using (IDbConnection cnn = DADataFactory.CreateIndividualConnection(server))
                {
                    cnn.Open();
                    // The condition 1=0 together with CommandBehavior.SchemaOnly means no rows are
                    // read. Only the column metadata from GetSchemaTable is used.
                    IDbCommand cmd = DADataFactory.CreateIndividualCommand(server, "Select Stichwort, Ort from " + TableNames.Termine + " where 1=0", cnn);
                    using (IDataReader reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        bool longSubject = true;
                        foreach (DataRow column in reader.GetSchemaTable().Rows)
                        {
                            // Both columns must be longer than 50. Example: sizes 255 and 50 give
                            // true & false, which is false. If the schema has no rows, the result
                            // stays true.
                            longSubject &= Convert.ToInt32(column["ColumnSize"]) > 50;
                        }
                        LongSubjectSupported = longSubject;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any error, LongSubjectSupported keeps its previous value and only a warning
                // is logged. A null user sends it to the application log file and the event log.
                new BLLogger().Log(null, "[CheckLongSubjectSupported]", ex, string.Empty, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Prüft, ob table in der Datenbank von server vorhanden ist (ok wird bei Fehlen false).
        /// Die ExistTable-Kennzeichen der optionalen Tabellen, die dabei in dieser Datenbank
        /// gefunden werden, werden gesetzt.
        /// </summary>
        public static void CheckTableExists(ServerInfo server, string table, ref bool ok)
        {
            List<string> tables = GetTableNames(server);
            // The table list is fetched once per call. The comparison ignores case because
            // GetTableNames lower-cases the names and table is lower-cased here.
            bool exists = tables.Contains(table.ToLower());
            // ok is only ever cleared, so a caller can chain several checks and read one combined
            // result. Example: ok true, first table missing gives false, and tables found later do
            // not restore it.
            ok &= exists;

            // These flags come from whichever database is being checked, even when the table
            // passed in is a different one.
            if (tables.Contains(TableNames.Fristen.ToString().ToLower())) ExistTableFristen = true;
            if (tables.Contains(TableNames.TerminKlassen.ToString().ToLower())) ExistTableTerminKlassen = true;
            if (tables.Contains(TableNames.NotarAkten.ToString().ToLower())) ExistTableNotarAkten = true;
            if (tables.Contains(TableNames.InsoAkte.ToString().ToLower())) ExistTableInsoAkte = true;
            if (tables.Contains(TableNames.Arbeitsverhaeltnisse.ToString().ToLower())) ExistTableArbeitsverhaeltnisse = true;
            if (tables.Contains(TableNames.Haendler.ToString().ToLower())) ExistTableHaendler = true;
            if (tables.Contains(TableNames.Interessenten.ToString().ToLower())) ExistTableInteressenten = true;
            if (tables.Contains(TableNames.Adressen.ToString().ToLower())) ExistTableAdressen = true;
            if (tables.Contains(Shared.DA.Evviren.DARAG32.DASolletor32Tables.XKunden.ToString().ToLower())) ExistTableXKunden = true;
            if (tables.Contains(Shared.DA.Evviren.DARAG32.DASolletor32Tables.DEMALKunden.ToString().ToLower())) ExistTableDEMALKunden = true;
            if (tables.Contains(TableNames.SOLLETORKunden.ToString().ToLower())) ExistTableSOLLETORKunden = true;

            // If the database is unreachable, the list is empty, so the table counts as missing.
            // This warning then follows the connection warning already written by GetTableNames.
            if (!exists)
            {
                new BLLogger().Log(null, string.Format("Tabelle {0} in Datenbank {1} nicht gefunden!", table, server.DefaultAlias), System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Tabellennamen (klein geschrieben) der Datenbank; leer, wenn sie nicht erreichbar ist.
        /// </summary>
        private static List<string> GetTableNames(ServerInfo server)
        {
            List<string> result = new List<string>();
            // Errors are logged as warnings and swallowed. To the caller, an unreachable database
            // looks the same as a database with no tables.
            try
            {
                using (IDbConnection cnn = DADataFactory.CreateIndividualConnection(server))
                {
                    cnn.Open();
                    foreach (DataRow dr in DADataFactory.GetSchemaIndividual(server, cnn).Rows)
                    {
                        // Lower-casing here is what lets the callers match with table.ToLower().
                        result.Add(dr["TABLE_NAME"].ToString().ToLower());
                    }
                }
            }
            catch (Exception ex)
            {
                new BLLogger().Log(null, "[CheckTableExists] " + server.DefaultAlias, ex, string.Empty, System.Diagnostics.EventLogEntryType.Warning);
            }
            return result;
        }

        /// <summary>
        /// Prüft die Tabellen der gemeinsamen Datenbank, die der Dienst liest und schreibt.
        /// </summary>
        public static bool CheckSharedTables(ServerInfo server, RichTextBox log)
        {
            // Enum member names serve as the table names through ToString. The result is true only
            // if all five tables are found.
            return CheckTables(server, log, DASolletorSharedTables.OutlookSyncro.ToString(), DASolletorSharedTables.Termine.ToString(),
                DASolletorSharedTables.TerminSerie.ToString(), DASolletorSharedTables.TerminAusnahmen.ToString(), DASolletorSharedTables.Jobs.ToString());
        }

        /// <summary>
        /// Prüft die Aktentabellen der eingestellten SOLLETOR App (bei "WinEVVIREN / InsoEVVIREN" auch die
        /// der zweiten Datenbank).
        /// </summary>
        public static bool CheckSOLLETORAppTables(ServerInfo server, ServerInfo secondServer, RichTextBox log)
        {
            // Uses the static SOLLETORAppName. The overload below takes the app name explicitly.
            return CheckSOLLETORAppTables(server, secondServer, SOLLETORAppName, log);
        }

        /// <summary>
        /// Prüft die Aktentabellen der App appName (der Verbindungsdialog prüft die dort gewählte, noch nicht gespeicherte).
        /// </summary>
        public static bool CheckSOLLETORAppTables(ServerInfo server, ServerInfo secondServer, string appName, RichTextBox log)
        {
            bool ok = true;
            // A null name becomes empty, so Equals below cannot throw and GetOnlySolletorAppID
            // always receives a string.
            appName = appName ?? string.Empty;
            // An app id without a case here leaves ok true, so such apps pass with nothing checked
            // and nothing written to the log.
            switch (new BLSyncExchangeWork().GetOnlySolletorAppID(appName))
            {
                case BLSolletorApp.WinEVVIREN:
                    ok = CheckTables(server, log, TableNames.Akten.ToString());
                    // Only this combined name, compared ignoring case, adds the second database. A
                    // name that maps to WinEVVIREN without matching it checks Akten alone.
                    if (appName.Equals("WinEVVIREN / InsoEVVIREN", StringComparison.OrdinalIgnoreCase))
                    {
                        // &= keeps the result false if Akten was already missing in the first
                        // database.
                        ok &= CheckTables(secondServer, log, TableNames.InsoAkte.ToString());
                    }
                    break;
                case BLSolletorApp.InsoEVVIREN:
                    ok = CheckTables(server, log, TableNames.InsoAkte.ToString());
                    break;
                case BLSolletorApp.SOLLETOR32:
                    ok = CheckTables(server, log, TableNames.SOLLETORKunden.ToString());
                    break;
            }
            return ok;
        }

        /// <summary>
        /// Writes one header line for the database and one line per table to log when log is given.
        /// A null log makes the check silent. Returns true only if every listed table is found, and
        /// true when no names are passed.
        /// </summary>
        private static bool CheckTables(ServerInfo server, RichTextBox log, params string[] tables)
        {
            bool ok = true;
            List<string> existing = GetTableNames(server);
            if (log != null)
            {
                log.AppendText(string.Format("Datenbank {0} ({1}:{2})\n", server.DefaultAlias, server.Server, server.Port));
            }
            foreach (string table in tables)
            {
                bool exists = existing.Contains(table.ToLower());
                ok &= exists;
                if (log != null)
                {
                    log.AppendText(string.Format("\tTabelle {0}: {1}\n", table, exists ? "vorhanden" : "fehlt!"));
                }
            }
            return ok;
        }

        /// <summary>
        /// Füllt die Auswahl mit den Namen aller EWS-Verbindungen (Optionen EWSConnectionName{n})
        /// und gibt die höchste vergebene Nummer zurück (-1, wenn es keine gibt).
        /// </summary>
        public static int GetAllEWSConnections(ComboBox comboBox)
        {
            // -1 is returned when no connections exist. The items are added in ascending number
            // order from the sorted dictionary, so an item's position need not equal its number.
            // Example: numbers 0 and 2 fill positions 0 and 1, and the method returns 2.
            int maxIndex = -1;
            comboBox.Items.Clear();
            foreach (KeyValuePair<int, string> connection in GetEWSConnectionNames())
            {
                comboBox.Items.Add(connection.Value);
                maxIndex = Math.Max(maxIndex, connection.Key);
            }
            return maxIndex;
        }

        /// <summary>
        /// Nummer der EWS-Verbindung mit diesem Namen, -1 wenn es sie nicht gibt.
        /// </summary>
        public static int GetCurrentEWSConnectionID(string name)
        {
            foreach (KeyValuePair<int, string> connection in GetEWSConnectionNames())
            {
                // Equals is case-sensitive. The lowest-numbered match wins, which matters only if
                // two numbers carry the same name.
                if (connection.Value.Equals(name))
                    return connection.Key;
            }
            return -1;
        }

        private static SortedDictionary<int, string> GetEWSConnectionNames()
        {
            SortedDictionary<int, string> result = new SortedDictionary<int, string>();
            // Reads every option of the product named in GlobalVar.AppInfo, so AppInfo must be set
            // before this runs.
            DataSet ds = DAOptionen.SelectAllOptionsByProductName(SqlEnum.Get, null, GlobalVar.AppInfo.ProduktName);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string ident = dr[DAOptionen.TableHeaders.Ident].ToString();
                int index;
                // The Ident must start with EWS_CONNECTION_NAME, ignoring case, and the rest must
                // parse as an integer. Example: the prefix followed by "3" gives index 3. The
                // prefix followed by "x", or the bare prefix, is skipped.
                if (ident.StartsWith(BLServiceSettings.EWS_CONNECTION_NAME, StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(ident.Substring(BLServiceSettings.EWS_CONNECTION_NAME.Length), out index))
                {
                    // Assigning through the indexer means a repeated number keeps the value of the
                    // last row read instead of throwing as Add would.
                    result[index] = dr[DAOptionen.TableHeaders.Value].ToString();
                }
            }
            return result;
        }

        #endregion
    }
}
