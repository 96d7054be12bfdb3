/*
 * Keeps a shared table of active sessions, one row per user abbreviation and product, read and
 * written through DAActiveBenutzer. Each operation that looks at sessions first reloads the whole
 * table into dsActiveUsers via GetActiveUsers, edits rows in memory, and then calls
 * SetActiveUsers, which sends the DataSet back only when it reports changes. LogIn inserts or
 * refreshes the current user's row with a heartbeat five minutes ahead, and LogOut deletes the
 * rows for the current abbreviation and product. UserLoggedCheck turns a conflicting session into
 * a message, and LoadAktiveUsers copies the rows into ActiveUserList. DelActiveUser and
 * SetActiveUsers use the field without reloading, so a load must come first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.Evviren.DARacsys;

namespace Shared.BL.SOLLETOR
{
    public class BLAktiveUsers
    {
        /// <summary>
        /// Snapshot of one session row, filled only by LoadAktiveUsers; each field takes the column
        /// of the same name.
        /// </summary>
        public struct ActiveUser
        {
            public Guid AutoRel;
            public string OID;
            public string Produkt;
            public string Benutzer;
            public string DisplayName;
            public string MAC;
            /// <summary>
            /// Zero when the column is DBNull.
            /// </summary>
            public int PrgVersion;
            public string IPAdresse;
            public string CurrentUser;
            public string Kuerzel;
            public DateTime LogonDate;					// Login Datum
            /// <summary>
            /// Zero when the column is DBNull.
            /// </summary>
            public UInt32 SessionID;
            public DateTime NextHeartBeat;				// NextHeartBeat nach akt. Zeitstempel + 5min
        }

        /// <summary>
        /// Rebuilt by LoadAktiveUsers, but cleared only after a successful reload, so a failed
        /// reload leaves the previous entries in place.
        /// </summary>
        public List<ActiveUser> ActiveUserList = new List<ActiveUser>();

        /// <summary>
        /// Null until the first GetActiveUsers call; most methods dereference it directly.
        /// </summary>
        private DataSet dsActiveUsers = null;

        public string  FilterByProdukt = null;

        /// <summary>
        /// Test soll Anzeigen obm der Benutzer bereits angemeldet ist und Programm nicht mehrfach ausführen
        /// </summary>
        public string UserLoggedCheck()
        {
            // An empty string means no conflict was found; any other value is a message meant for
            // the user.
            string Result = string.Empty;
            try
            {
                // A null DataSet or any failure in the query ends up in the catch, which reports a
                // database connection problem instead of a conflict.
                GetActiveUsers();
                if (dsActiveUsers.Tables[0].Rows.Count > 0)
                {
                    DataRow[] drResult = dsActiveUsers.Tables[0].Select(string.Format("Kuerzel='{0}' and Produkt='{1}'", GlobalVar.LoggedUserInfo.Kuerzel, GlobalVar.AppInfo.ProduktName));
                    if (drResult.Length > 0)
                    {
                        // No conflict when there is exactly one matching row and it belongs to
                        // this station, matched either by machine name (LogIn stores it in the MAC
                        // column) or by IP address. Example: one row with this machine's name
                        // gives no message; two rows give the "mehrmals" text even if one of them
                        // is this station.
                        if (!(drResult.Length == 1 & (drResult[0]["MAC"].ToString() == Environment.MachineName.ToString()
                                                   || drResult[0]["IPAdresse"].ToString() == BLAuthentification.GetIPAdresse())))
                        {
                            // The station name appears only when there is a single row; with
                            // several rows a generic network phrase is used.
                            string ServerInfo = drResult.Length > 1 ? "an einer oder mehreren Stationen im Netzwerk" : string.Format("der Station \"{0}\"", drResult[0]["MAC"].ToString());
                            Result = string.Format("Diese Kürzel \"{0}\" ist bereits {1} an\n{2} angemeldet!", GlobalVar.LoggedUserInfo.Kuerzel, drResult.Length > 1 ? "mehrmals" : string.Empty, ServerInfo);
                        }
                    }
                }
            }
            catch
            {
                Result = "Verbindung zu Datenbank konnte nicht gesetzt werden";
            }
            return Result;
        }

        /// <summary>
        /// Wird beim Anmelden des Benutzers aufgerufen.... Programm wird Protokolliert
        /// </summary>
        public void LogIn()
        {
            GetActiveUsers();
            DataRow drNewUser = null;
            bool Exists = false;
            // LogIn writes ProduktID into the PrgVersion column, so this filter finds the rows
            // this method created for the current abbreviation.
            DataRow[] drResult = dsActiveUsers.Tables[0].Select(string.Format("Kuerzel='{0}' and PrgVersion='{1}'", GlobalVar.LoggedUserInfo.Kuerzel, GlobalVar.AppInfo.ProduktID));
            if (drResult != null)
            {
                // Zero matches create a new row with a fresh key. One match reuses that row, and
                // only its heartbeat is renewed. More than one match removes every row for the
                // user and product, then creates a new row.
                switch (drResult.Length)
                {
                    case 0:		// Neuer Eintrag in Liste der Aktiven Benutzer                                                        
                        drNewUser = dsActiveUsers.Tables[0].NewRow();
                        drNewUser["AutoRel"] = Guid.NewGuid();
                        break;
                    case 1:		// Benutzer bereits vorhanden -> hat seit dem letzten Programmstart das Programm neu gestartet
                        drNewUser = drResult[0];
                        Exists = true;
                        break;
                    default:	// Mehrfach angemeldeten Benutzer entfernen
                        // LogOut saves the deletions and also reloads dsActiveUsers, so the NewRow
                        // on the next line comes from the freshly loaded table.
                        LogOut();
                        drNewUser = dsActiveUsers.Tables[0].NewRow();
                        drNewUser["AutoRel"] = Guid.NewGuid();
                        break;
                }
            }
            if (!Exists)
            {
                // All columns are written only for new rows, so a reused row keeps its original
                // LogonDate, address and display name.
                drNewUser["Produkt"] = GlobalVar.AppInfo.ProduktName;
                drNewUser["Benutzer"] = GlobalVar.LoggedUserInfo.OID;
                drNewUser["PrgVersion"] = GlobalVar.AppInfo.ProduktID;
                try
                {
                    // If this column cannot be set, the error is ignored and login continues
                    // without it.
                    drNewUser["DisplayName"] = GlobalVar.LoggedUserInfo.AnzeigeName;
                }
                catch { }
                drNewUser["MAC"] = Environment.MachineName;
                string v = BLAuthentification.GetIPAdresse();
                // The stored address is capped at 30 characters.
                if (v.Length > 30)
                    v = v.Substring(0, 30);
                drNewUser["IPAdresse"] = v;
                drNewUser["Kuerzel"] = GlobalVar.LoggedUserInfo.Kuerzel;
                drNewUser["LogonDate"] = DateTime.Now;
                try
                {
                    // The heartbeat is set five minutes past the current time; a failure to set it
                    // is ignored.
                    drNewUser["NextHeartBeat"] = DateTime.Now.AddMinutes(5);
                }
                catch { }
                dsActiveUsers.Tables[0].Rows.Add(drNewUser);
            }
            if (Exists)
            {
                try
                {
                    drNewUser["NextHeartBeat"] = DateTime.Now.AddMinutes(5);
                }
                catch { }
            }
            // The save result is not checked, so a failed write leaves no trace here.
            SetActiveUsers();
        }

        /// <summary>
        /// Abmelden und aus der Liste aller Aktiven Benutzer Löschen
        /// </summary>
        public void LogOut()
        {
            // Any failure is swallowed, and LogOut then returns without having changed anything.
            try
            {
                GetActiveUsers();
                DataRow[] drFilter = dsActiveUsers.Tables[0].Select(string.Format("Kuerzel='{0}' and Produkt='{1}'", GlobalVar.LoggedUserInfo.Kuerzel, GlobalVar.AppInfo.ProduktName));
                // Deleting a freshly loaded row only marks it as deleted, so the loop can go on
                // over the remaining rows. Both the abbreviation and the product must match.
                foreach (DataRow dr in dsActiveUsers.Tables[0].Rows)
                {
                    if (dr["Kuerzel"].Equals(GlobalVar.LoggedUserInfo.Kuerzel) & dr["Produkt"].Equals(GlobalVar.AppInfo.ProduktName))
                        dr.Delete();
                }
                SetActiveUsers();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Alle Aktiven User Laden
        /// </summary>
        public bool GetActiveUsers()
        {
            // Always reloads the full table, which discards any unsaved edits held in the field.
            dsActiveUsers = DAActiveBenutzer.SelectActiveBentuzer(SqlEnum.Select, null, Guid.Empty);
            return dsActiveUsers != null;
        }

        /// <summary>
        /// Laden der Aktiven User
        /// </summary>
        public bool LoadAktiveUsers()
        {
            if (GetActiveUsers())
            {
                // The list is cleared only inside a successful reload.
                ActiveUserList.Clear();
                foreach (DataRow dr in dsActiveUsers.Tables[TableNames.AktiveBenutzer.ToString()].Rows)
                {
                    ActiveUser aUser = new ActiveUser();
                    aUser.AutoRel = new Guid(dr["AutoRel"].ToString());
                    aUser.Produkt = dr["Produkt"].ToString();
                    aUser.Benutzer = dr["Benutzer"].ToString();
                    try
                    {
                        // If DisplayName cannot be read, the user OID from Benutzer is shown
                        // instead.
                        aUser.DisplayName = dr["DisplayName"].ToString();
                    }
                    catch
                    {
                        aUser.DisplayName = dr["Benutzer"].ToString();
                    }
                    aUser.MAC = dr["MAC"].ToString();
                    aUser.PrgVersion = System.Convert.IsDBNull(dr["PrgVersion"]) ? 0 : System.Convert.ToInt32(dr["PrgVersion"]);
                    aUser.IPAdresse = dr["IPAdresse"].ToString();
                    aUser.CurrentUser = dr["CurrentUser"].ToString();
                    aUser.Kuerzel = dr["Kuerzel"].ToString();
                    // A direct cast, so a DBNull LogonDate throws out of the loop.
                    aUser.LogonDate = (DateTime)dr["LogonDate"];
                    aUser.SessionID = System.Convert.IsDBNull(dr["SessionID"]) ? 0 : System.Convert.ToUInt32(dr["SessionID"]);
                    // A missing heartbeat is treated as due now.
                    aUser.NextHeartBeat = System.Convert.IsDBNull(dr["NextHeartBeat"]) ? DateTime.Now : (DateTime)dr["NextHeartBeat"];
                    ActiveUserList.Add(aUser);
                }
            }
            // This can be true even when the reload failed, because the old list entries remain.
            return ActiveUserList.Count > 0;
        }

        /// <summary>
        /// Prüft, ob Akt. Benutzer bereits Angemeldet ist => Manchmal bei Programmabstürzen
        /// </summary>
        public bool CheckUserLogged(string User, string AppName)
        {
            bool Result = false;
            if (GetActiveUsers())
            {
                // Doubling apostrophes keeps the filter literal valid. For example, O'Neil becomes
                // 'O''Neil'.
                Result = dsActiveUsers.Tables[TableNames.AktiveBenutzer.ToString()].Select(string.Format("Kuerzel='{0}' and Produkt='{1}'", User == null ? null : User.Replace("'", "''"), AppName == null ? null : AppName.Replace("'", "''"))).Length > 0;
            }
            return Result;
        }

        /// <summary>
        /// Benutzer löschen....abmelden.... 
        /// </summary>
        public bool DelActiveUser(Guid AutoRel)
        {
            // Rows are only marked as deleted here; SetActiveUsers must be called afterwards to
            // persist this, and dsActiveUsers must already be loaded.
            foreach (DataRow dr in dsActiveUsers.Tables[TableNames.AktiveBenutzer.ToString()].Rows)
            {
                // Rows that are already deleted are skipped, because reading a column from a
                // deleted row throws.
                if (dr.RowState != DataRowState.Deleted && (Guid)dr["AutoRel"] == AutoRel)
                    dr.Delete();
            }
            return true;
        }

        /// <summary>
        /// Updatet die Aktiven Benutzer 
        /// </summary>
        public bool SetActiveUsers()
        {
            bool Result = true;
            // Without pending changes, no update is sent and the result stays true.
            if (dsActiveUsers.HasChanges())
            {
                try
                {
                    DAActiveBenutzer.SelectActiveBentuzer(SqlEnum.Update, dsActiveUsers, Guid.Empty);
                }
                catch
                {
                    // False is returned only when the update throws.
                    Result = false;
                }
            }
            return Result;
        }
    }
}
