/*
 * Gives each database an alias with a fixed number. It also lists the tables of the SolletorShared
 * database and defines the standard column names shared by tables.
 */
namespace Shared.DA.Evviren
{
    /// <summary>
    /// Explicit values from 0 to 6 give each alias a stable number whatever the member order.
    /// </summary>
    public enum DAAliasEnum
    {
        RacSys = 0,
        SolletorShared = 1,
        FixData = 2,
        BELTELIOAssist = 3,
        WinEvviren = 4,
        InsoEvviren = 5,
        SOLLETOR32 = 6
    }

    /// <summary>
    /// Tables of the database named by DAAliasEnum.SolletorShared. Members have implicit values in
    /// declaration order, so inserting one renumbers every member after it.
    /// </summary>
    public enum DASolletorSharedTables
    {
        AdressCrossPtr,
        Adressen,
        Aktenzeichen,
        Ansprechpartner,
        Anwaelte,
        Arbeitsverhaeltnisse,
        DemalTel,
        Einzelanwaelte,
        ExterneDokumente,
        FixTermine,
        Fristen,
        Geschaeftsstellen,
        JobDokumente,
        Jobs,
        KeyAnredeA,
        KeyAnredeT,
        KeyFristengrund,
        KeyGesVertretung,
        KeyJobs,
        KeyWiedervorlagengrund,
        LoeschAktionenLog,
        LogEvents,
        OutlookSyncro,
        PVKennziffern,
        SolletorTel,
        Ressourcen,
        RessourceTermin,
        Standort,
        Telefonbuch,
        Telefonnummern,
        TerminAusnahmen,
        Termine,
        TerminKlassen,
        TerminSerie,
        Versicherungen,
        Wiedervorlagen,
        // checked by the sync service at start (TSyncHelper)
        BeTb,
        /// <summary>
        /// P is the last member, so its implicit value is one more than BeTb's: 36 members precede
        /// BeTb, giving BeTb 36 and P 37.
        /// </summary>
        P
    }

    /// <summary>
    /// Holds only string constants, so it is used for its names and never needs an instance.
    /// Several constants have English names but German column values, such as City for "Ort" and
    /// ZipCode for "PLZ". The value, not the constant's name, is the column name.
    /// </summary>
    public struct StdTableHeaders
    {
        public const string AutoRel = "AutoRel";
        public const string City = "Ort";
        public const string Country = "Land";
        public const string CreateDate = "CreateDate";
        public const string CreateUser = "CreateUser";
        public const string CurrentUser = "CurrentUser";
        public const string KonvHlpGUID = "KonvHlpGUID";
        public const string KonvHlpInt1 = "KonvHlpInt1";
        public const string KonvHlpInt2 = "KonvHlpInt2";
        public const string KonvHlpInt3 = "KonvHlpInt3";
        /// <summary>
        /// The constant names use a lower-case "c", while their values spell "LastChangeDate" and
        /// "LastChangeUser".
        /// </summary>
        public const string LastchangeDate = "LastChangeDate";
        public const string LastchangeUser = "LastChangeUser";
        public const string LocationId = "StandortID";
        public const string MasterArt = "MasterArt";
        public const string MasterLink = "MasterLink";
        public const string OrigIntId = "OrigIntId";
        public const string Street = "Strasse";
        public const string ZipCode = "PLZ";
    }
}
