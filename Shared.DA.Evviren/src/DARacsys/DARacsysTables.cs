/*
 * Lists the tables of the RacSys database. Members have implicit values in declaration order, so
 * AktiveBenutzer is 0 and Version is 19.
 */
namespace Shared.DA.Evviren.DARacsys
{
    using System;

    public enum DARacsysTables
    {
        AktiveBenutzer,
        AnredeA,
        Applications,
        Benutzer,
        Benutzer_Gruppen,
        Benutzer_Rechte,
        KeyAnredeA,
        LicenceData,
        LicenceInfo,
        LizenzDaten,
        Lizenzen,
        Locks,
        Nachrichten,
        Optionen,
        Plugins,
        Rechte,
        System,
        Termine,
        TerminKategorien,
        Version
    }
}
