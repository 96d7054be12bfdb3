/*
 * Manages the system settings table through DASystem, caching the rows in dsSystemSettings and
 * copying them into the SystemSettings list. LoadSystemSettings refreshes the list only on first
 * use or when Refresh is set. AddItem, SaveItem and DeleteItem edit the cached DataSet, matching
 * existing rows by AutoRel, and then call SetSystemSettings, which saves and reloads. The folder
 * lookups read single rows by application name and ID and check whether the folder exists on disk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shared.DA.Common;
using Shared.DA.Evviren.DARacsys;
using System.IO;

namespace Shared.BL.SOLLETOR
{
    public class BLSystemSettings
    {
        #region  Strings

        public const string SS_RIGHT_ID = @"Systemeinstellungen ändern";
        public const string SS_CREATEITEM = @"Neue Systemeinstellung anlegen";
        public const string SS_EDITITEM = @"Systemeinstellung ändern";
        public const string SS_ERROR_SAVEITEM = @"Angaben konnten nicht gespeichert werden";
        public const string SS_DELITEM_SURE = @"Eintrag löschen?";
        public const string SS_DELITEM = @"Systemeinstellung löschen";
        public const string SS_ERROR_NOSELECT = @"Kein Eintrag ausgewählt!";
        /// <summary>
        /// {0} takes the entry being deleted.
        /// </summary>
        public const string SS_DELITEM_INFO = @"Wollen Sie den Eintrag {0} wirklich löschen?";
        public const string SS_ERROR_DELITEM = "Angaben konnten nicht gelöscht werden";

        #endregion

        /// <summary>
        /// Null until GetSystemSettings runs; AddItem, SaveItem and DeleteItem need it loaded.
        /// </summary>
        private DataSet dsSystemSettings;

        public List<Item> SystemSettings = new List<Item>();

        public enum SettingTypes : int
        {
            stString = 0,
            stIPAddress = 1,
            stFolder = 2,
            stBoolean = 3,
            stDate = 4,
            stInteger = 5,
            stKrypt = 6
        }

        public struct Item
        {
            public Guid AutoRel;
            public string Product;
            public string ID;
            public string Description;
            public string aValue;
            public SettingTypes SettingType;
            public string Category;

            /// <summary>
            /// Matches the text of Type against enum member names. For example, "stDate" gives
            /// stDate, while any unmatched text, including a numeric "4", gives stString.
            /// </summary>
            public SettingTypes GetSettingType(object Type)
            {
                SettingTypes Result = SettingTypes.stString;
                if (Type.ToString().Equals(SettingTypes.stString.ToString()))
                    Result = SettingTypes.stString;
                else
                    if (Type.ToString().Equals(SettingTypes.stIPAddress.ToString()))
                    Result = SettingTypes.stIPAddress;
                else
                    if (Type.ToString().Equals(SettingTypes.stBoolean.ToString()))
                    Result = SettingTypes.stBoolean;
                else
                    if (Type.ToString().Equals(SettingTypes.stDate.ToString()))
                    Result = SettingTypes.stDate;
                else
                    if (Type.ToString().Equals(SettingTypes.stInteger.ToString()))
                    Result = SettingTypes.stInteger;
                else
                    if (Type.ToString().Equals(SettingTypes.stFolder.ToString()))
                    Result = SettingTypes.stFolder;
                else
                    if (Type.ToString().Equals(SettingTypes.stKrypt.ToString()))
                    Result = SettingTypes.stKrypt;
                return Result;
            }

            /// <summary>
            /// Uses the same name matching as GetSettingType but returns a display label, with
            /// "Text" as the default.
            /// </summary>
            public string GetSettingText(object Type)
            {
                string Result = "Text";
                if (Type.ToString().Equals(SettingTypes.stString.ToString()))
                    Result = "Text";
                else
                        if (Type.ToString().Equals(SettingTypes.stIPAddress.ToString()))
                    Result = "IP- / UNC Adresse";
                else
                        if (Type.ToString().Equals(SettingTypes.stBoolean.ToString()))
                    Result = "Ja / Nein Wert";
                else
                        if (Type.ToString().Equals(SettingTypes.stDate.ToString()))
                    Result = "Datumswert";
                else
                        if (Type.ToString().Equals(SettingTypes.stInteger.ToString()))
                    Result = "Zahlenwert";
                else
                        if (Type.ToString().Equals(SettingTypes.stFolder.ToString()))
                    Result = "Ordner / Verzeichnis";
                else
                        if (Type.ToString().Equals(SettingTypes.stKrypt.ToString()))
                    Result = "Verschlüsselt";
                return Result;
            }
        }

        public bool GetSystemSettings()
        {
            dsSystemSettings = DASystem.SelectSystem(SqlEnum.Select, null, null);
            return dsSystemSettings != null;
        }

        public bool LoadSystemSettings(bool Refresh = false)
        {
            // A reload happens when nothing is cached yet or when Refresh is requested; otherwise
            // the existing list is returned as it is.
            if (dsSystemSettings == null | Refresh)
            {
                if (GetSystemSettings())
                {
                    // Cleared only after a successful fetch, so a failed fetch keeps the old
                    // items.
                    SystemSettings.Clear();
                    foreach (DataRow dr in dsSystemSettings.Tables[TableNames.System.ToString()].Rows)
                    {
                        Item item = new Item();
                        item.AutoRel = (Guid)dr["AutoRel"];
                        item.ID = dr["ID"].ToString();
                        item.Product = dr["AppName"].ToString();
                        item.Category = dr["Category"].ToString();
                        // The column must hold the member name, such as "stFolder", for the type
                        // to be recognised.
                        item.SettingType = item.GetSettingType(dr["SettingType"].ToString());
                        item.aValue = dr["aValue"].ToString();
                        item.Description = dr["Description"].ToString();
                        SystemSettings.Add(item);
                    }
                }
            }
            // True whenever the list has entries, even if no reload happened.
            return SystemSettings.Count > 0;
        }

        public bool SetSystemSettings()
        {
            // Only pending changes are sent to the database.
            if (dsSystemSettings.HasChanges())
            {
                DASystem.SelectSystem(SqlEnum.Update, dsSystemSettings, null);
            }
            // Reloads with Refresh so the list matches the DataSet after an edit.
            return LoadSystemSettings(true);
        }

        public class PlugInFolderCheck
        {
            public bool Exist;
            public string Folder = string.Empty;
        }

        public PlugInFolderCheck GetPlugInFolder()
        {
            PlugInFolderCheck Result = new PlugInFolderCheck();
            string FolderMessage = string.Empty;
            // Loads the DataSet if needed, but does not fill SystemSettings.
            if (dsSystemSettings == null) GetSystemSettings();
            // Looks for the row with product "Benutzerverwaltung" and ID "PlugIns". Unless exactly
            // one row matches, Folder stays empty and Exist stays false.
            DataRow[] drResult = dsSystemSettings.Tables[TableNames.System.ToString()].Select(string.Format("AppName='Benutzerverwaltung' And ID='PlugIns'"));
            if (drResult.Length == 1)
            {
                Result.Folder = drResult[0]["aValue"].ToString();
                Result.Exist = Directory.Exists(Result.Folder);
            }
            return Result;
        }

        public PlugInFolderCheck GetBinFolder(string AppName)
        {
            PlugInFolderCheck Result = new PlugInFolderCheck();
            string FolderMessage = string.Empty;
            if (dsSystemSettings == null) GetSystemSettings();
            // Doubles apostrophes in AppName so the filter literal stays valid. Only a single
            // match fills Folder.
            DataRow[] drResult = dsSystemSettings.Tables[TableNames.System.ToString()].Select("AppName='" + (AppName == null ? null : AppName.Replace("'", "''")) + "' And ID='bin'");
            if (drResult.Length == 1)
            {
                Result.Folder = drResult[0]["aValue"].ToString();
                Result.Exist = Directory.Exists(Result.Folder);
            }
            return Result;
        }

        /// <summary>
        /// Requires dsSystemSettings to be loaded; the result is whatever the save-and-reload
        /// returns.
        /// </summary>
        public bool AddItem(Item ssItem)
        {
            DataRow drNewItem = dsSystemSettings.Tables[TableNames.System.ToString()].NewRow();
            drNewItem["AutoRel"] = Guid.NewGuid();
            drNewItem["AppName"] = ssItem.Product;
            drNewItem["ID"] = ssItem.ID;
            drNewItem["Description"] = ssItem.Description;
            drNewItem["aValue"] = ssItem.aValue;
            drNewItem["SettingType"] = ssItem.SettingType;
            drNewItem["Category"] = ssItem.Category;
            dsSystemSettings.Tables[TableNames.System.ToString()].Rows.Add(drNewItem);
            return SetSystemSettings();
        }

        public bool SaveItem(Item ssItem)
        {
            try
            {
                // Indexing [0] throws when no row has this AutoRel, and the method then returns
                // false.
                DataRow drEditItem = dsSystemSettings.Tables[TableNames.System.ToString()].Select(string.Format("AutoRel='{0}'", ssItem.AutoRel.ToString()))[0];
                drEditItem.BeginEdit();
                drEditItem["AppName"] = ssItem.Product;
                drEditItem["ID"] = ssItem.ID;
                drEditItem["Description"] = ssItem.Description;
                drEditItem["aValue"] = ssItem.aValue;
                drEditItem["SettingType"] = ssItem.SettingType;
                drEditItem["Category"] = ssItem.Category;
                drEditItem.EndEdit();
                return SetSystemSettings();
            }
            catch { }
            return false;
        }

        public bool DeleteItem(Item ssItem)
        {
            try
            {
                DataRow drDelItem = dsSystemSettings.Tables[TableNames.System.ToString()].Select(string.Format("AutoRel='{0}'", ssItem.AutoRel.ToString()))[0];
                // Marks the located row as deleted; it is removed from the database by the
                // following save.
                dsSystemSettings.Tables[TableNames.System.ToString()].Rows[dsSystemSettings.Tables[TableNames.System.ToString()].Rows.IndexOf(drDelItem)].Delete();
                return SetSystemSettings();
            }
            catch { }
            return false;
        }
    }
}
