using System;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Die SOLLETOR Anwendungen; der Wert wird als SOLLETORAppID in jedem Exchange-Element gespeichert.
    /// </summary>
    public enum BLSolletorApp
    {
        None = -1,
        WinEVVIREN = 1,
        DeskEVVIREN = 2,
        myEVVIRENLeas = 3,
        InsoEVVIREN = 4,
        myEVVIRENBau = 5,
        myMACSSV = 6,
        myMACSMED = 7,
        Incents = 8,
        SOLLETOR32 = 999
    }

    /// <summary>
    /// Wochentage als Bitmaske (wie Outlooks OlDaysOfWeek); gespeichert in TerminSerie.DayOfWeekMask
    /// und in der Option SleepDayOfWeek.
    /// </summary>
    [Flags]
    public enum SOLLETORTage : byte
    {
        Sonntag = 1,
        Montag = 2,
        Dienstag = 4,
        Mittwoch = 8,
        Donnerstag = 16,
        Freitag = 32,
        Samstag = 64,
        Wochentag = Montag | Dienstag | Mittwoch | Donnerstag | Freitag,
        Wochenende = Samstag | Sonntag,
        AlleTage = Wochentag | Wochenende
    }

    /// <summary>
    /// Synchronisationsrichtung der Aufgaben (JobSyncModeOption) und Termine: 0 beide Richtungen,
    /// 1 nur nach Exchange, 3 aus.
    /// </summary>
    public enum TODOSyncMode
    {
        Zweiweg = 0,
        Einweg = 1,
        Deaktiviert = 3
    }

    /// <summary>
    /// TerminSyncModeOption: 1 nur nach Exchange, 2 nur aus Exchange.
    /// </summary>
    public enum SyncTerminModeOption
    {
        ExchangeOneWay = 1,
        SOLLETOROneWay = 2
    }

    /// <summary>
    /// Stellen in SyncActiveOption (Stelle 0 ist der Detailmodus + 1): SOLLETOR32 Kunden,
    /// Interessenten, Händler, Adressen; WinEVVIREN/InsoEVVIREN Kontakt (Adressen) und HKontakt
    /// (Kanzleien).
    /// </summary>
    public enum SyncActiveOptions
    {
        Kunden = 1,
        Interessenten = 2,
        Haendler = 3,
        Adressen = 4,
        Kontakt = 1,
        HKontakt = 2
    }
}
