/*
 * Gives typed access to an INI file: two enums name the sections and keys, and BLSolletorIni turns
 * them into strings with ToString before passing them to BLSolletorIniAccess. The enum member
 * names are therefore the literal entry names in the file, so renaming a member changes which
 * entry is read or written.
 */
using Shared.BL.Common;

namespace Shared.BL.SOLLETOR
{

    /// <summary>
    /// Member names are passed with their exact spelling and casing as INI key names.
    /// </summary>
    public enum EnumIniKeys
    {
        RacSysAlias,
        RacSysPort,
        RacSysServer,
        RacSysAltAlias,
        AppAlias,
        AppPort,
        AppServer,
        AppAltAlias,
        SolletorAppAlias,
        SolletorAppPort,
        SolletorAppServer,
        SolletorAppAltAlias,
        SecondSolletorAppAlias,
        SecondSolletorAppPort,
        SecondSolletorAppServer,
        SecondSolletorAppAltAlias,
        SolletorSharedAlias,
        SolletorSharedPort,
        SolletorSharedServer,
        SolletorSharedAltAlias,
        FixDataAlias,
        FixDataPort,
        FixDataServer,
        FixDataAltAlias,
        Server,
        ServerRacSys,
        AppDataBase,
        RacSysDataBase,
        Port,
        Lock,
        MultiInst,
        WAEHRUNG,
        TPGENER,
        rohtexte,
        dokument,
        vorlagen,
        delweeks,
        StandardStatus,
        Baumstruktur,
        deltextFrage,
        SMHistorie,
        ExtendedBaum,
        Einzelanwalt,
        Waehrung,
        Wordformat,
        TextInHistorie,
        Linker_Rand,
        GRAUSTUFE,
        DBMS,
        User,
        ActUser,
        HideOutlookAccounts,
        TerminartBezeichnung,
        UpdateServiceSyncUser,
        UpdateServiceDebugUser,
        OLHide,
        ParamTerminName
    }

    /// <summary>
    /// Member names are passed with their exact spelling as INI section names.
    /// </summary>
    public enum EnumIniSections
    {
        Application,
        Drives,
        Database,
        Textmanager,
        Textprozessor,
        Drucker,
        Debugging,
        SyncState,
        EditState,
        Kalender,
        Dispo,
        Zukunft,
        Update,
        Profil,
        Termin
    }

public class BLSolletorIni
{
    // Ini-File-Object
    private Common.BLSolletorIniAccess solletorIniAccess;

    private string iniPath;
    /// <summary>
    /// The setter changes only the stored string; the reader created in the constructor keeps the
    /// path it was given.
    /// </summary>
    public string IniPath
    {
      get { return this.iniPath; }
      set { this.iniPath = value; }
    }

    #region CONSTRUCTOR

    public BLSolletorIni(string iniPath)
    {
      this.iniPath = iniPath;
      // The access object is tied to the path passed here.
      this.solletorIniAccess = new BLSolletorIniAccess(iniPath);
    }

    #endregion

    #region  PUBLIC

    public string GetValue(EnumIniSections section, EnumIniKeys key)
    {
      // Example: GetValue(EnumIniSections.Database, EnumIniKeys.Port) reads key "Port" in section
      // "Database".
      return this.solletorIniAccess.IniReadValue(section.ToString(),key.ToString());
    }

    public void SetValue(EnumIniSections section, EnumIniKeys key, string value)
    {
      this.solletorIniAccess.IniWriteValue(section.ToString(), key.ToString(), value);
    }

    #endregion

  }
}
