// Stand-in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data),
// written from the calls of ExchangeSync (001) and its administration program (004). It talks to
// no server: every mailbox is one XML file in the folder that ExchangeService.Url names as a
// file: URL (see Store.cs). This file holds the enumerations the callers use.
// Numbers matter only where the callers rely on them: ServiceError values that the code casts or
// compares as numbers, Month (1-12, cast from the database), DayOfTheWeekIndex (First = 0,
// stored as index + 1) and TaskStatus (NotStarted = 0, compared with stored status numbers).
using System;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion { Exchange2007_SP1, Exchange2010, Exchange2010_SP1, Exchange2010_SP2, Exchange2013, Exchange2013_SP1 }

    public enum ConnectingIdType { PrincipalName, SID, SmtpAddress }

    public enum WellKnownFolderName { Root, MsgFolderRoot, Calendar, Tasks, Contacts, DeletedItems }

    public enum FolderTraversal { Shallow, Deep }

    public enum BasePropertySet { IdOnly, FirstClassProperties }

    public enum LogicalOperator { And, Or }

    public enum BodyType { HTML, Text }

    public enum Importance { Low, Normal, High }

    public enum Sensitivity { Normal, Personal, Private, Confidential }

    public enum ConflictResolutionMode { NeverOverwrite, AutoResolve, AlwaysOverwrite }

    public enum DeleteMode { HardDelete, SoftDelete, MoveToDeletedItems }

    public enum SendInvitationsMode { SendToNone, SendOnlyToAll, SendToAllAndSaveCopy }

    public enum SendInvitationsOrCancellationsMode { SendToNone, SendOnlyToAll, SendOnlyToChanged, SendToAllAndSaveCopy, SendToChangedAndSaveCopy }

    public enum SendCancellationsMode { SendToNone, SendOnlyToAll, SendToAllAndSaveCopy }

    public enum AffectedTaskOccurrence { AllOccurrences, SpecifiedOccurrenceOnly }

    public enum AppointmentType { Single, Occurrence, Exception, RecurringMaster }

    public enum MeetingResponseType { Unknown, Organizer, Tentative, Accept, Decline, NoResponseReceived }

    public enum TaskStatus { NotStarted = 0, InProgress = 1, Completed = 2, WaitingOnOthers = 3, Deferred = 4 }

    /// <summary>Weekend is the name TSyncTermin.ExchangeSeries reads, WeekendDay the one TSyncTermin.RefreshApp writes: one value.</summary>
    public enum DayOfTheWeek { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Day, Weekday, WeekendDay, Weekend = WeekendDay }

    public enum DayOfTheWeekIndex { First = 0, Second = 1, Third = 2, Fourth = 3, Last = 4 }

    public enum Month { January = 1, February, March, April, May, June, July, August, September, October, November, December }

    public enum EmailAddressKey { EmailAddress1, EmailAddress2, EmailAddress3 }

    public enum PhoneNumberKey { BusinessPhone, BusinessPhone2, BusinessFax, HomePhone, MobilePhone, OtherFax }

    public enum PhysicalAddressKey { Business, Home, Other }

    public enum PhysicalAddressIndex { None, Business, Home, Other }

    [Flags]
    public enum EffectiveRights { None = 0, CreateAssociated = 1, CreateContents = 2, CreateHierarchy = 4, Delete = 8, Modify = 16, Read = 32, ViewPrivateItems = 64 }

    public enum MapiPropertyType { Binary, Boolean, Double, Integer, Long, String, SystemTime }

    public enum DefaultExtendedPropertySet { PublicStrings, Common, Appointment, Task }

    /// <summary>
    /// Error codes of ServiceResponseException. The callers fix these numbers: they compare named
    /// values and also cast raw numbers (22, 47, 48, 249 in TSyncTermin.AppExceptions). The three values past
    /// 1000 are this stand-in's own, for errors the callers never test.
    /// </summary>
    public enum ServiceError
    {
        NoError = 0,
        ErrorAccessDenied = 1,
        ErrorCalendarCannotUseIdForRecurringMasterId = 22,
        ErrorCalendarOccurrenceIndexIsOutOfRecurrenceRange = 47,
        ErrorCalendarOccurrenceIsDeletedFromRecurrence = 48,
        ErrorFolderNotFound = 108,
        ErrorInvalidSubscription = 235,
        ErrorInvalidSubscriptionRequest = 236,
        ErrorItemNotFound = 249,
        ErrorMailboxMoveInProgress = 262,
        ErrorMailboxStoreUnavailable = 263,
        ErrorInvalidIdMalformed = 1001,
        ErrorNonExistentMailbox = 1002,
        ErrorCalendarEndDateIsEarlierThanStartDate = 1003
    }
}
