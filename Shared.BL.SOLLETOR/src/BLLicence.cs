/*
 * Manages licence-holder and per-product licence data, moving it between an encrypted INI-style
 * file, the database tables behind DALicenceInfo and DALicenceData, and the in-memory Info object
 * and Data list. Importing needs LoadFromFile first, since it sets IniFile, which
 * LoadLicenceInfo(true) and LoadLicenceData(true) then read, decrypt, upsert into the tables and
 * save back. CreateLicence goes the other way and encrypts Info and Data into a file. Writing and
 * checking share one additive checksum, so the fields hashed on each side must match.
 * LicenceAvailable turns LicenceCountFor's result into allow or deny and leaves the reason in
 * LicenceError.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

using Shared.BL.Common;
using Shared.DA.Common;
using Shared.DA.Evviren;

namespace Shared.BL.SOLLETOR {
    public class BLLicence {
        #region ------------ Daten-Objektklasse -----------------------------------------
        /// <summary>
        /// Licence-holder record filled from drLicenceInfo by LoadLicenceInfo and WriteLicenceInfo,
        /// and serialized by CreateLicence; CheckSum covers Name1, Name2, Street and City only, so
        /// Salutation and PLZ can change without affecting it.
        /// </summary>
        public class LicenceInfo {
            public Guid AutoRel;
            public string Salutation;
            public string Name1;
            public string Name2;
            public string Street;
            public string City = string.Empty;
            public string PLZ;
            public int CheckSum;
        }

        /// <summary>
        /// One licence position per Product and VersionID; CheckSum is compared in LicenceCountFor
        /// against the checksum of Product, VersionID and MaxUser concatenated.
        /// </summary>
        public class LicenceData {
            public Guid AutoRel;
            public string Product;
            public string VersionName = string.Empty;
            public int VersionID;
            public int MaxUser;
            public int CheckSum;
        }

        /// <summary>
        /// Returns the same instance each time, so callers may set its fields before CreateLicence,
        /// and later loads overwrite them in place.
        /// </summary>
        public LicenceInfo Info {
            get { return info; }
        }

        #endregion ------------ Daten-Objektklasse -----------------------------------------

        /// <summary>
        /// Set by LoadFromFile or CreateLicence; the FromFile branches of LoadLicenceInfo and
        /// LoadLicenceData read through it, so one of these calls must come first.
        /// </summary>
        private BLSolletorIniAccess IniFile;
        private BLCrypt cryptMan = new BLCrypt();
        /// <summary>
        /// Field delimiter for every serialized line; CreateLicence also ends each line with it,
        /// which only adds an empty trailing element when split, since readers use fixed indexes.
        /// </summary>
        private string[] stringSeparators = new string[] { "#;#" };
        /// <summary>
        /// Fields whose text, concatenated, forms the holder checksum; because SumOfString only
        /// adds character codes, their order does not change the result.
        /// </summary>
        private string[] CheckFields = new string[] {"Name1","Name2","Street","City"};
        /// <summary>
        /// Recomputes the checksum over CheckFields in the current drLicenceInfo and compares it
        /// with the stored CheckSum column; needs LoadLicenceInfo or WriteLicenceInfo to have set
        /// drLicenceInfo first. The uint and int operands are compared as long.
        /// </summary>
        public bool CheckLicenceInfo() {
            return CalcCheckSum(this.drLicenceInfo, CheckFields) == Convert.ToInt32(this.drLicenceInfo["CheckSum"].ToString());
        }

        #region ------------ Variablen --------------------------
        LicenceInfo info = new LicenceInfo();
        /// <summary>
        /// generierte Lizenzpositionen, eine pro Produkt/Version
        /// </summary>
        public List<LicenceData> Data = new List<LicenceData>();
        /// <summary>
        /// When true, LicenceCountFor returns 999 without touching the database, so
        /// LicenceAvailable allows up to 998 users for an adding action and 999 for LicenceCheck.
        /// </summary>
        private bool FNeedNoLicence;

        /// <summary>
        /// Holder row last loaded or written; shared by LoadLicenceInfo, WriteLicenceInfo and
        /// CheckLicenceInfo.
        /// </summary>
        DataRow drLicenceInfo;
        /// <summary>
        /// letzter Lizensierungsfehler
        /// </summary>
        public string LicenceError = string.Empty;
        #endregion ------------ Variablen --------------------------

        #region ------------ Datei-Namen -----------------------------------------------
        public const string LI_INI_OWNER = "Lizenznehmer";
        public const string LI_INI_DATA = "LicenceData.ini";
        public const string LI_INI_PRODUCTS = "ProductLicences.ini";
        public const string LI_OUTPUTFILENAME = "Lizenz_{0}.dat";
        #endregion ------------ Datei-Namen -----------------------------------------------

        #region ------------ Register-Namen && Rechte-Prüfung -----------------------------

        /// <summary>
        /// Passed as ActionDesc to LicenceAvailable so that a user count equal to the maximum is
        /// accepted, since no user is being added.
        /// </summary>
        public const string LI_ACTION_CHECK = "LicenceCheck";

        #endregion ------------ Register-Namen && Rechte-Prüfung -----------------------------

        #region --------- Anzeigetexte ---------------
        public const string LI_OWNER_INFO = "Lizenzennehmer: {0}";

        public const string LI_HELPINDEX = "190100";

        public const string LI_SUCCESS_TTL_CREATE = "Lizenzen erstellt";
        public const string LI_SUCCESS_MSG_CREATE = "Lizenzen für \"{0} {1}\" wurden erfolgreich erstellt.\n\"{2}\"";

        public const string LI_ERROR_CREATE_TTL = "Fehler bei Lizenzerstellung";
        public const string LI_ERROR_CREATE_MSG = "Lizenzen für \"{0} {1}\" wurden NICHT korrekt erstellt.\nBitte starten Sie die Erstellung erneut!";

        public const string LI_ERROR_IMPORT = "Lizenzierung fehlgeschlagen";
        public const string LI_ERROR_FILEFMT = "Folgende Datei enthält keine gültigen Lizenzinformationen:\n{0}";

        public const string LI_ERROR_NOLICENCE = "Keine Lizenzen vorhanden";

        public const string LI_ERROR_DATAINPUT = "Eingabefehler";
        public const string LI_ERROR_INPUT_MSG = "Fehler bei Eingabe!\nWert wird auf 0 gesetzt!";
        public const string LI_ERROR_INI_INFO = "Fehler beim Laden des Lizenznehmers";
        public const string LI_ERROR_INI_DATA = "Fehler beim Laden der Produkte";
        public const string LI_ERROR_INI_FILE = "Folgende Datei wurde nicht gefunden:\n\"{0}\"\n\nAnwendung wird beendet!";

        #endregion --------- Anzeigetexte ---------------

        /// <summary>
        /// Lädt die Lizenzdaten aus einer verschlüsselten Datei.
        /// </summary>
        /// <param name="pFileName">Name der Datei</param>
        /// <returns>true bei Erfolg, false sonst</returns>
        public bool LoadFromFile(string pFileName) {
            // Only opens the file; its contents stay encrypted until the load methods decrypt
            // them.
            this.IniFile = new BLSolletorIniAccess(pFileName);
            // Success means the "Info" section has a non-empty key "1", tested on the raw
            // encrypted text; the "Data" entries are not inspected here.
            return this.IniFile.IniReadValue("Info", "1") != string.Empty;
        }

        /// <summary>
        /// Lizenz-Informationen in die Variablen reinladen <para/>
        /// Soll-Wert übertragen
        /// </summary>
        public DataRow LoadLicenceInfo(bool FromFile = false) {

            // Reads the current holder table in both modes; the file branch edits this DataSet so
            // that HasChanges below can persist it.
            DataSet ds = Shared.DA.Evviren.DARacsys.DALicenceInfo.SelectLicenceInfo(SqlEnum.Select);
            this.drLicenceInfo = null;
            if (!FromFile) {
                if (ds != null) {
                    // Without a file, the first database row is taken as it is; an empty table
                    // makes Rows[0] throw.
                    this.drLicenceInfo = ds.Tables[(TableNames.LicenceInfo).ToString()].Rows[0];
                }
            }
            else {
                // The decrypted line holds eight fields in CreateLicence's order: AutoRel,
                // Salutation, Name1, Name2, Street, PLZ, City, CheckSum; an empty result leaves
                // drLicenceInfo null.
                string strInfo = this.cryptMan.Decrypt(this.IniFile.IniReadValue("Info", "1"), 0);
                if (!string.IsNullOrEmpty(strInfo)) {
                    string[] s = strInfo.Split(stringSeparators, StringSplitOptions.None);
                    // A row is created only when the table is empty, so an import overwrites the
                    // first existing row instead of adding another.
                    if (ds.Tables[0].Rows.Count < 1) {
                        this.drLicenceInfo = ds.Tables[(TableNames.LicenceInfo).ToString()].NewRow();
                        ds.Tables[0].Rows.Add(this.drLicenceInfo);
                    }

                    this.drLicenceInfo = ds.Tables[(TableNames.LicenceInfo).ToString()].Rows[0];
                    this.drLicenceInfo["AutoRel"] = new Guid(s[0]);
                    this.drLicenceInfo["Salutation"] = s[1];
                    this.drLicenceInfo["Name1"] = s[2];
                    this.drLicenceInfo["Name2"] = s[3];
                    this.drLicenceInfo["Street"] = s[4];
                    this.drLicenceInfo["PLZ"] = s[5];
                    this.drLicenceInfo["City"] = s[6];
                    // The file's checksum is stored without verification; CheckLicenceInfo is what
                    // compares it against the names and address.
                    this.drLicenceInfo["CheckSum"] = s[7];
                }
            }

            // Copies the row into Info in both modes; a non-numeric CheckSum makes Convert.ToInt32
            // throw.
            Info.AutoRel = (Guid)this.drLicenceInfo["AutoRel"];
            Info.Salutation = this.drLicenceInfo["Salutation"].ToString();
            Info.Name1 = this.drLicenceInfo["Name1"].ToString();
            Info.Name2 = this.drLicenceInfo["Name2"].ToString();
            Info.Street = this.drLicenceInfo["Street"].ToString();
            Info.PLZ = this.drLicenceInfo["PLZ"].ToString();
            Info.City = this.drLicenceInfo["City"].ToString();
            Info.CheckSum = Convert.ToInt32(this.drLicenceInfo["CheckSum"].ToString());

            // Only the file branch edits the DataSet, so a plain database load never issues an
            // update.
            if (ds.HasChanges()) {
                Shared.DA.Evviren.DARacsys.DALicenceInfo.SelectLicenceInfo(SqlEnum.Update, ds);
            }

            return this.drLicenceInfo;
        }

        /// <summary>
        /// Lizenz-Informationen über StringBuilder rausschreiben, 
        /// Prüfsumme aus Namen + Adresse bildungen (weil überschaubar) <para/>
        /// Ist-Wert übertragen
        /// </summary>
        /// <param name="licenceInfo"></param>
        /// <returns></returns>
        public DataRow WriteLicenceInfo(string licenceInfo) {

            DataSet ds = Shared.DA.Evviren.DARacsys.DALicenceInfo.SelectLicenceInfo(SqlEnum.Select);
            this.drLicenceInfo = null;
            // Expects at least seven fields: AutoRel, Salutation, Name1, Name2, Street, PLZ, City;
            // any checksum field in the input is ignored because it is recomputed below.
            string[] s = licenceInfo.Split(stringSeparators, StringSplitOptions.None);
            // Same upsert as in LoadLicenceInfo: an empty table gets a new row, otherwise the
            // first row is overwritten.
            if (ds.Tables[0].Rows.Count < 1) {
                this.drLicenceInfo = ds.Tables[(TableNames.LicenceInfo).ToString()].NewRow();
                ds.Tables[0].Rows.Add(this.drLicenceInfo);
            }

            this.drLicenceInfo = ds.Tables[(TableNames.LicenceInfo).ToString()].Rows[0];
            this.drLicenceInfo["AutoRel"] = s[0];
            this.drLicenceInfo["Salutation"] = s[1];
            this.drLicenceInfo["Name1"] = s[2];
            this.drLicenceInfo["Name2"] = s[3];
            this.drLicenceInfo["Street"] = s[4];
            this.drLicenceInfo["PLZ"] = s[5];
            this.drLicenceInfo["City"] = s[6];

            Info.AutoRel = (Guid)this.drLicenceInfo["AutoRel"];
            Info.Salutation = this.drLicenceInfo["Salutation"].ToString();
            Info.Name1 = this.drLicenceInfo["Name1"].ToString();
            Info.Name2 = this.drLicenceInfo["Name2"].ToString();
            Info.Street = this.drLicenceInfo["Street"].ToString();
            Info.PLZ = this.drLicenceInfo["PLZ"].ToString();
            Info.City = this.drLicenceInfo["City"].ToString();

            // Uses the same four fields as CheckFields, so a row written here passes
            // CheckLicenceInfo.
            this.drLicenceInfo["CheckSum"] = Convert.ToInt32(CalcCheckSum(Info.Name1 + Info.Name2 + Info.Street + Info.City));
            Info.CheckSum = Convert.ToInt32(this.drLicenceInfo["CheckSum"].ToString());

            if (ds.HasChanges()) {
                Shared.DA.Evviren.DARacsys.DALicenceInfo.SelectLicenceInfo(SqlEnum.Update, ds);
            }

            return this.drLicenceInfo;
        }

        /// <summary>
        /// Lizenz-Daten in Datenbank schreiben, Daten kommen aus Lizensierungserstellerprogramm <para/>
        /// Soll-Wert übertragen
        /// </summary>
        /// <param name="licenceData">Zeilen mit den Lizenzdaten</param>
        /// <returns>true, falls Daten erfolgreich ausgelesen wurden</returns>
        public bool WriteLicenceData(StringCollection licenceData) {

            DataSet ds = Shared.DA.Evviren.DARacsys.DALicenceData.SelectLicenceData(SqlEnum.Select);
            string[] s = new string[0];
            DataRow dr = null;
            DataRow[] rows = null;
            // Each line needs six fields: AutoRel, Product, VersionName, VersionID, MaxUser,
            // CheckSum; VersionID goes unquoted into the filter below, so it must be numeric.
            foreach (string Line in licenceData) {
                s = Line.Split(stringSeparators, StringSplitOptions.None);
                // Upserts by Product and VersionID: a match is overwritten, otherwise a row is
                // appended, so a key repeated in the input keeps the last line's values.
                rows = ds.Tables[0].Select(string.Format("Product='{0}' and VersionID={1}", s[1], s[3]));
                if (rows.Length >= 1) {
                    dr = rows[0];
                }
                else {
                    dr = ds.Tables[(TableNames.LicenceData).ToString()].NewRow();
                    ds.Tables[(TableNames.LicenceData).ToString()].Rows.Add(dr);
                }
                dr["AutoRel"] = s[0];
                dr["Product"] = s[1];
                dr["VersionName"] = s[2];
                dr["VersionID"] = Convert.ToInt32(s[3]);
                dr["MaxUser"] = Convert.ToInt32(s[4]);
                // The supplied checksum is stored as given and is checked later by
                // LicenceCountFor.
                dr["CheckSum"] = Convert.ToInt32(s[5]);
            }

            // Rebuilds Data from every table row, not just the input lines; Data is appended to
            // without clearing, so entries from earlier loads stay.
            foreach (DataRow dataRow in ds.Tables[(TableNames.LicenceData).ToString()].Rows) {
                LicenceData newLicence = new LicenceData();
                newLicence.AutoRel = (Guid)dataRow["AutoRel"];
                newLicence.Product = dataRow["Product"].ToString();
                newLicence.VersionName = dataRow["VersionName"].ToString();
                newLicence.VersionID = Convert.ToInt32(dataRow["VersionID"].ToString());
                newLicence.MaxUser = Convert.ToInt32(dataRow["MaxUser"].ToString());
                newLicence.CheckSum = Convert.ToInt32(dataRow["CheckSum"].ToString());
                this.Data.Add(newLicence);
            }

            if (ds.HasChanges()) {
                Shared.DA.Evviren.DARacsys.DALicenceData.SelectLicenceData(SqlEnum.Update, ds);
            }

            // True whenever Data holds any entry, including existing database rows or earlier
            // calls, even if licenceData was empty.
            return this.Data.Count > 0;
        }

        /// <summary>
        /// Lizenzdaten aus Datenbank holen <para/>
        /// Soll!Wert 
        /// </summary>
        /// <param name="FromFile">true, falls die Daten aus der geladenen Lizenzdatei übernommen werden sollen</param>
        /// <returns>true, falls Daten erfolgreich ausgelesen wurden</returns>
        public bool LoadLicenceData(bool FromFile = false) {
            DataSet ds = Shared.DA.Evviren.DARacsys.DALicenceData.SelectLicenceData(SqlEnum.Select);
            // Without a file, only the existing database rows are loaded into Data.
            if (FromFile) {
                int i = 1;
                string strInfo = string.Empty;
                string[] s = new string[0];
                DataRow dr = null;
                DataRow[] rows = null;
                // Reads keys "1", "2", … of the "Data" section until the first empty decrypted
                // value, so entries must be numbered without gaps, as CreateLicence writes them;
                // at least one read always happens.
                do {
                    strInfo = this.cryptMan.Decrypt(this.IniFile.IniReadValue("Data", i.ToString()), 0);
                    if (!string.IsNullOrEmpty(strInfo)) {
                        s = strInfo.Split(stringSeparators, StringSplitOptions.None);
                        // Upserts by Product and VersionID exactly as WriteLicenceData does.
                        rows = ds.Tables[0].Select(string.Format("Product='{0}' and VersionID={1}", s[1], s[3]));
                        if (rows.Length >= 1) {
                            dr = rows[0];
                        }
                        else {
                            dr = ds.Tables[(TableNames.LicenceData).ToString()].NewRow();
                            ds.Tables[(TableNames.LicenceData).ToString()].Rows.Add(dr);
                        }
                        // Here the GUID text is parsed, so a malformed value throws
                        // FormatException.
                        dr["AutoRel"] = new Guid(s[0]);
                        dr["Product"] = s[1];
                        dr["VersionName"] = s[2];
                        dr["VersionID"] = Convert.ToInt32(s[3]);
                        dr["MaxUser"] = Convert.ToInt32(s[4]);
                        dr["CheckSum"] = Convert.ToInt32(s[5]);
                    }
                    i++;
                } while (!string.IsNullOrEmpty(strInfo));
            }

            // Appends all table rows to Data, including rows that were already in the database
            // before the import.
            foreach (DataRow dataRow in ds.Tables[(TableNames.LicenceData).ToString()].Rows) {
                LicenceData newLicence = new LicenceData();
                newLicence.AutoRel = (Guid)dataRow["AutoRel"];
                newLicence.Product = dataRow["Product"].ToString();
                newLicence.VersionName = dataRow["VersionName"].ToString();
                newLicence.VersionID = Convert.ToInt32(dataRow["VersionID"].ToString());
                newLicence.MaxUser = Convert.ToInt32(dataRow["MaxUser"].ToString());
                newLicence.CheckSum = Convert.ToInt32(dataRow["CheckSum"].ToString());
                this.Data.Add(newLicence);
            }

            // Saves imported rows; in database-only mode nothing changes and no update runs.
            if (ds.HasChanges()) {
                Shared.DA.Evviren.DARacsys.DALicenceData.SelectLicenceData(SqlEnum.Update, ds);
            }

            return this.Data.Count > 0;
        }

        /// <summary>
        /// Prüfsumme über Felderinhalt bilden
        /// </summary>
        /// <param name="pDR">Datensatz mit Inhalt</param>
        /// <param name="pFieldNames">Felder, die in die Prüfsumme einfließen</param>
        /// <returns>Prüfsumme</returns>
        private uint CalcCheckSum(DataRow pDR, string[] pFieldNames) {
            // Concatenates the field texts in the given order; a DBNull value contributes an empty
            // string and a missing column throws.
            string data = string.Empty;
            for (int i = 0; i < pFieldNames.Length; i++) {
                data += pDR[pFieldNames[i]].ToString();
            }
            return this.CalcCheckSum(data);
        }

        /// <summary>
        /// Prüfsumme über String bilden
        /// </summary>
        /// <param name="pData">Daten, für die Prüfsumme zu bilden ist</param>
        /// <returns>Prüfsumme</returns>
        private uint CalcCheckSum(string pData) {
            // + binds tighter than &, so this is (100 + sum) & 267386622, which always fits in an
            // int for the Convert.ToInt32 callers. Example: "AB" sums to 131, 100 + 131 = 231, and
            // 231 & 267386622 = 230; the mask's lowest bit is clear, so every result is even.
            return 100u + this.SumOfString(pData) & 267386622u;
        }

        /// <summary>
        /// holt die Summe der ASCII-Werte
        /// </summary>
        /// <param name="s">Eingabedaten</param>
        /// <returns>Summe ASCII-Werte</returns>
        private uint SumOfString(string s) {
            // Adds UTF-16 code units; in the default unchecked context a very long input wraps
            // around instead of throwing. Empty input gives 0, so an empty string checksums to
            // 100.
            uint sum = 0;
            if (s.Length > 0) {
                foreach (char c in s) {
                    sum = sum + c;
                }
            }
            return sum;
        }

        /// <summary>
        /// Anzahl Lizenzen für angegebene Produktinformation ermitteln
        /// </summary>
        /// <param name="Product">Filter für Produkt</param>
        /// <param name="Version">optionaler Filter für Version</param>
        /// <returns>erlaubte Anzahl Lizenzen</returns>
        public int LicenceCountFor(string Product, int Version = -1) {
            // result sums MaxUser and calc sums the stored checksums over all matching rows.
            int result = 0;
            int calc = 0;
            if (this.FNeedNoLicence) {
                return 999;
            }
            DataSet ds = Shared.DA.Evviren.DARacsys.DALicenceData.SelectLicenceData(SqlEnum.Select);
            if (ds != null) {
                // Without a version, every row of the product counts; with one, only that
                // VersionID does.
                foreach (DataRow dr in ds.Tables[(TableNames.LicenceData).ToString()].Select(string.Format("Product='{0}'{1}", Product, Version > -1 ? " and VersionID=" + Version.ToString() : ""))) {
                    result += Convert.ToInt32(dr["MaxUser"].ToString());
                    calc += Convert.ToInt32(dr["CheckSum"].ToString());
                }

                // Verified only when a version is given and users are licensed: the summed stored
                // checksums must equal the checksum of Product, Version and the summed MaxUser,
                // which matches CreateLicence's per-row crc when one row matches. Example: product
                // "AB", version 1, MaxUser 5 hashes "AB15". A mismatch yields -1.
                if (Version > -1 & result > 0 && CalcCheckSum(string.Format("{0}{1}{2}", Product, Version, result)) != calc) {
                    result = -1;
                }
            }

            // 0 when the DataSet is null or no rows match, -1 on checksum mismatch, otherwise the
            // licensed user count.
            return result;
        }

        /// <summary>
        /// prüft die Lizenzierung <para/>
        /// Die Funktion soll Ausführung nur untersagen/erlauben. Die Meldungseinblendung ist abzuschalten.<para/>
        /// wird für Anzeigefunktion die Message gebraucht, kann diese via LicenceError abgerufen werden.
        /// </summary>
        /// <param name="EXUserCount">Anzahl bereits angelegter Benutzer</param>
        /// <param name="Product">für welches Produkt soll die Lizenz abgefragt werden</param>
        /// <param name="Version">optionaler Filter für Version</param>
        /// <param name="ActionDesc">Aktion für den Meldungstext, falls Lizenz nicht ausreicht</param>
        /// <param name="ShowMessage">true, falls eine Meldung angezeigt werden soll</param>
        /// <returns>true, falls die Lizenz für die Aktion ausreicht</returns>
        public bool LicenceAvailable(int EXUserCount, string Product, int Version = -1, string ActionDesc = "anlegen", bool ShowMessage = true) {
            // Only -1 is reported as bad data; 0 still fails below unless EXUserCount is 0 and the
            // action is LicenceCheck.
            int MaxCount = this.LicenceCountFor(Product, Version);
            if (MaxCount < 0) {
                // LicenceError keeps the text of the last failure; a successful call does not
                // clear it.
                this.LicenceError = "Es sind keine bzw. fehlerhafte Lizenzinformationen vorhanden!\nGewünschte Aktion nicht möglich.";
                if (ShowMessage) {
                    MessageBox.Show(this.LicenceError,
                        "Lizenzprüfung", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                return false;
            }

            // More users than licensed fails for every action, including LicenceCheck.
            if (EXUserCount > MaxCount) {
                this.LicenceError = string.Format("Sie haben die maximale Anzahl ({0}) von Benutzern überschritten!\nWenden Sie Sich für Lizenzerweiterung bitte an die Nordwind Systeme AG.", MaxCount);
                if (ShowMessage) {
                    MessageBox.Show(this.LicenceError,
                        "Lizenzüberschreitung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                return false;
            }

            // Reaching the limit exactly blocks adding but passes a pure check. Example: MaxCount
            // 5 and EXUserCount 5 returns false for "anlegen" and true for LicenceCheck.
            if (EXUserCount == MaxCount && ActionDesc != BLLicence.LI_ACTION_CHECK) {
                this.LicenceError = string.Format("Sie haben die maximale Anzahl ({0}) von Benutzern erreicht!\nSollten Sie einen oder mehrere Benutzer {1} wollen, so wenden Sie Sich für Lizenzerweiterung bitte an die Nordwind Systeme AG.", MaxCount, ActionDesc);
                if (ShowMessage) {
                    MessageBox.Show(this.LicenceError,
                        "Lizenzüberschreitung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Neue Lizenz erzeugen und in Datei schreiben
        /// </summary>
        /// <param name="pFileName">Zieldatei</param>
        /// <returns>false, falls Fehler auftraten</returns>
        public bool CreateLicence(string pFileName) {
            try {
                // When Name2 is empty and a salutation is set, the fields shift: Name1 moves to
                // Name2, Salutation to Name1, and Salutation is cleared, all before the checksum
                // is taken.
                if (string.IsNullOrEmpty(Info.Name2) && !string.IsNullOrEmpty(Info.Salutation)) {
                    Info.Name2 = Info.Name1;
                    Info.Name1 = Info.Salutation;
                    Info.Salutation = string.Empty;
                }
                // Hashes the same four fields as CheckFields, so a file written here passes
                // CheckLicenceInfo after import.
                Info.CheckSum = Convert.ToInt32(CalcCheckSum(Info.Name1 + Info.Name2 + Info.Street + Info.City));
                // Field order must match the indexes LoadLicenceInfo reads.
                string oLine = Info.AutoRel.ToString() + this.stringSeparators[0] +
                               Info.Salutation + this.stringSeparators[0] +
                               Info.Name1 + this.stringSeparators[0] +
                               Info.Name2 + this.stringSeparators[0] +
                               Info.Street + this.stringSeparators[0] +
                               Info.PLZ + this.stringSeparators[0] +
                               Info.City + this.stringSeparators[0] +
                               Info.CheckSum.ToString() + this.stringSeparators[0];
                // A null pFileName throws here, which the catch below reports as a failed
                // creation.
                if (pFileName.Equals(string.Empty)) {
                    pFileName = Path.Combine(Application.StartupPath, "Lizenz.dat");
                }
                this.IniFile = new BLSolletorIniAccess(pFileName);
                // The holder line always goes under section "Info", key "1", which LoadFromFile
                // tests for.
                this.IniFile.IniWriteValue("Info", "1", this.cryptMan.Encrypt(oLine, 13));

                for (int i = 0; i < this.Data.Count; i++) {
                    // Recomputed from Product, VersionID and MaxUser rather than taken from
                    // Data[i].CheckSum, so it matches what LicenceCountFor verifies for a single
                    // row.
                    int crc = Convert.ToInt32(CalcCheckSum(this.Data[i].Product + this.Data[i].VersionID.ToString() + this.Data[i].MaxUser.ToString()));
                    oLine = this.Data[i].AutoRel.ToString() + this.stringSeparators[0] +
                            this.Data[i].Product + this.stringSeparators[0] +
                            this.Data[i].VersionName + this.stringSeparators[0] +
                            this.Data[i].VersionID.ToString() + this.stringSeparators[0] +
                            this.Data[i].MaxUser.ToString() + this.stringSeparators[0] +
                            crc.ToString() + this.stringSeparators[0];
                    // Keys run from 1 to Count without gaps, as LoadLicenceData's read loop
                    // requires; an empty Data list writes only the Info entry.
                    this.IniFile.IniWriteValue("Data", Convert.ToString(i + 1), this.cryptMan.Encrypt(oLine, 13));
                }
                MessageBox.Show(string.Format(LI_SUCCESS_MSG_CREATE, Info.Name1, Info.Name2, pFileName),
                    LI_SUCCESS_TTL_CREATE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return true;
            }
            catch {
                MessageBox.Show(string.Format(LI_ERROR_CREATE_MSG, Info.Name1, Info.Name2),
                    LI_ERROR_CREATE_TTL, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }
    }
}
