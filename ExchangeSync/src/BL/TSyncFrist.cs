/*
 * Synchronizes deadline rows from a database dataset with Exchange tasks over EWS, for one account
 * at a time. Synchronize loads the account's rows through GetSOLLETORFristen, which also passes
 * the GUIDs of open tagged Exchange tasks found by CheckOpenFristen. For each row, GetTaskInfo
 * asks RequestItemInfo for an action and then creates, refreshes or deletes the matching task.
 * Refreshes write Exchange's modification time and the sync user back into the row, and
 * SetSOLLETORFristenChanges hands the changed dataset to DAFristen and reloads it. The instance
 * shares currentUser, two ItemViews whose property sets Init fills once, and a success flag that
 * any caught exception clears.
 */
using System;
using System.Collections.Generic;
using Microsoft.Exchange.WebServices.Data;
using System.Data;

using Shared.BL.Common;
using Shared.DA.Common;
using Shared.DA.Evviren;
using DAWinEvviren = Shared.DA.Evviren.DAWinEvviren;
using DAInsoEvviren = Shared.DA.Evviren.DAInsoEvviren;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Holds per-run state (current account, row index, debug and success flags), so one instance
    /// serves one Synchronize call at a time.
    /// </summary>
    public class TSyncFrist
    {
        /// <summary>
        /// View for loading and updating single tasks (page size 1000); RequestItemInfo removes
        /// Body from it during the search and adds Body back afterwards.
        /// </summary>
        private ItemView fristenView;
        /// <summary>
        /// View for CheckOpenFristen; with a page size of 100, one FindItems call returns at most
        /// 100 tasks.
        /// </summary>
        private ItemView fristenFindView;
        private BLLogger syncLogger;
        private BLSyncExchangeWork syncWorker;
        /// <summary>
        /// Extra text placed into the create, refresh and delete log messages; only
        /// SetSOLLETORDataSetID gives it a value other than empty.
        /// </summary>
        private string logInfo;
        /// <summary>
        /// Name of the table inside currentUser.dsFristen that holds the deadline rows.
        /// </summary>
        private string deadlineTable = DASolletorSharedTables.Fristen.ToString();
        /// <summary>
        /// Zero-based position of the row being processed; -1 until the first Synchronize loop
        /// starts.
        /// </summary>
        private int currentSOLLETORFristIndex;
        /// <summary>
        /// Result of the current run; Synchronize sets it to true, and every catch block except
        /// those in GetAktenDetails sets it to false.
        /// </summary>
        private bool syncFristenSuccess;
        /// <summary>
        /// Controls the extra Information log entries; Synchronize recomputes it on each call.
        /// </summary>
        private bool debugFristen = false;
        /// <summary>
        /// Guards Init so the property sets are built once; both Synchronize and RequestItemInfo
        /// check it.
        /// </summary>
        private bool isInitialized;
        private SyncAccount currentUser;

        public SyncAccount CurrentUser { get => currentUser; set => currentUser = value; }
        public string DeadlineTable => deadlineTable;

        public TSyncFrist()
        {
            // Property sets stay empty here; Init fills them on first use.
            fristenView = new ItemView(1000);
            fristenFindView = new ItemView(100);
            syncLogger = new BLLogger();
            syncWorker = new BLSyncExchangeWork();
            logInfo = string.Empty;
            currentSOLLETORFristIndex = -1;
            syncFristenSuccess = true;
            isInitialized = false;
            currentUser = new SyncAccount();
        }
        /// <summary>
        /// Builds the two property sets; the extended properties must be in them for
        /// GetExtendedProperty to read those values from loaded or found tasks.
        /// </summary>
        private void Init()
        {
            // only update selected properties
            fristenView.PropertySet = new PropertySet(BasePropertySet.IdOnly);
            fristenView.PropertySet.Add(ItemSchema.Id);
            fristenView.PropertySet.Add(ItemSchema.DateTimeCreated);
            fristenView.PropertySet.Add(ItemSchema.LastModifiedTime);
            fristenView.PropertySet.Add(TaskSchema.StartDate);
            fristenView.PropertySet.Add(TaskSchema.DueDate);
            fristenView.PropertySet.Add(ItemSchema.Subject);
            fristenView.PropertySet.Add(ItemSchema.Sensitivity);
            fristenView.PropertySet.Add(TaskSchema.Status);
            fristenView.PropertySet.Add(TaskSchema.IsComplete);
            fristenView.PropertySet.Add(ItemSchema.Importance);
            fristenView.PropertySet.Add(ItemSchema.IsReminderSet);
            fristenView.PropertySet.Add(ItemSchema.ReminderDueBy);
            fristenView.PropertySet.Add(ItemSchema.ReminderMinutesBeforeStart);
            fristenView.PropertySet.Add(TaskSchema.PercentComplete);
            fristenView.PropertySet.Add(TaskSchema.CompleteDate);
            fristenView.PropertySet.Add(ItemSchema.Categories);
            fristenView.PropertySet.Add(ItemSchema.Body);
            fristenView.PropertySet.Add(ItemSchema.ReminderMinutesBeforeStart);
            // The three extended properties that tag a task as synced and link it to a row via its
            // AutoRel GUID.
            fristenView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);
            fristenView.PropertySet.Add(BLRAGSync.SOLLETORAppID);
            fristenView.PropertySet.Add(BLRAGSync.SOLLETORMasterArt);
            // Find Tasks
            fristenFindView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
            // Find results need the same tags plus the completion flag that CheckOpenFristen
            // filters on.
            fristenFindView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);
            fristenFindView.PropertySet.Add(BLRAGSync.SOLLETORAppID);
            fristenFindView.PropertySet.Add(BLRAGSync.SOLLETORMasterArt);
            fristenFindView.PropertySet.Add(BLRAGSync.RAGtaskCompleteProp);
            isInitialized = true;
        }
        /// <summary>
        /// Collects the data set IDs of open tasks in the user's task folder that carry all three
        /// tags, have master art 99 and belong to this app; on any error it logs, clears the
        /// success flag and returns what it has so far.
        /// </summary>
        private List<string> CheckOpenFristen()
        {
            List<string> guids = new List<string>();
            try
            {
                // generiere Filter
                FindItemsResults<Item> olTasks = null;
                // Or-group of accepted app IDs: the configured one, plus app ID 4 when the app
                // name is the combined name (compared case-insensitively).
                SearchFilter.SearchFilterCollection myRAGIDfilter = new SearchFilter.SearchFilterCollection(LogicalOperator.Or);
                myRAGIDfilter.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID));
                if (BLRAGSync.SOLLETORAppName.Equals("WinEVVIREN / InsoEVVIREN", StringComparison.OrdinalIgnoreCase))
                {
                    myRAGIDfilter.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORAppID, 4d));
                }
                // And-group: not completed, all tags present, master art 99, and one of the
                // accepted app IDs.
                SearchFilter.SearchFilterCollection searchFilterCollection = new SearchFilter.SearchFilterCollection(LogicalOperator.And);
                // ist Task abgearbeitet f. wird nicht synchronisiert
                searchFilterCollection.Add(new SearchFilter.IsNotEqualTo(BLRAGSync.RAGtaskCompleteProp, true));
                // es müssen alle ERF-Properties vorhanden sein
                searchFilterCollection.Add(new SearchFilter.Exists(BLRAGSync.SOLLETORAppID));
                searchFilterCollection.Add(new SearchFilter.Exists(BLRAGSync.SOLLETORDataSetID));
                searchFilterCollection.Add(new SearchFilter.Exists(BLRAGSync.SOLLETORMasterArt));
                // es müssen die richtigen ERF-Properties passen
                searchFilterCollection.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORMasterArt, 99d));
                searchFilterCollection.Add(myRAGIDfilter);
                // führe Abfrage durch
                olTasks = BLRAGSync.WebService.EWSRR.FindItems(currentUser.exTasks.id, searchFilterCollection, fristenFindView);
                // sammle SOLLETORTaskIDs aus Outlook
                foreach (Task olTask in olTasks)
                {
                    // A missing property yields the empty GUID in braces format, which the next
                    // check skips; a value that is not a GUID throws, ending the loop in the
                    // catch.
                    Guid solletorTaskId = new Guid(syncWorker.GetExtendedProperty(olTask, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));
                    if (solletorTaskId != Guid.Empty)
                        guids.Add(solletorTaskId.ToString());
                }
            }
            catch (Exception ex)
            {
                syncLogger.Log(currentUser, "[CheckOpenFristen]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);
                syncFristenSuccess = false;
            }
            return guids;
        }
        /// <summary>
        /// Creates a new task for a row: it tags the task, builds its subject, saves it, adds the
        /// data set ID, and then lets RefreshExchangeFrist fill dates, percent, reminder and body
        /// and write back to the row.
        /// </summary>
        private void CreateExchangeFrist(DataRow solletorFrist)
        {
            try
            {
                // neue Aufgabe erstellen und Datensatz-ID eintragen
                Task exFrist = new Task(BLRAGSync.WebService.EWSRR);
                exFrist.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);
                exFrist.SetExtendedProperty(BLRAGSync.SOLLETORMasterArt, 99d);
                string aktenDetails = string.Empty;
                // fristDetail wird INITIAL leer gesendet. Wird bei GetAktenDetails -> SetRelationInformation entsprechend geändert
                string fristDetail = string.Empty;
                // Starts from an empty subject; if no branch in GetAktenDetails sets it, the
                // subject stays empty until the refresh below builds one from Grund. For AktenArt
                // 2 this call also replaces the app ID set above.
                GetAktenDetails(ref aktenDetails, ref fristDetail, solletorFrist, ref exFrist);
                exFrist.Subject = aktenDetails;
                // Save must run first so the task has an Id; the Load and Update calls below need
                // it.
                exFrist.Save(currentUser.exTasks.id);
                exFrist.Load(fristenView.PropertySet);
                exFrist.Status = TaskStatus.NotStarted;
                // A DBNull AutoRel turns into an empty string, so no SOLLETORDataSetID is written in
                // that case.
                if (solletorFrist["AutoRel"].ToString() != string.Empty)
                {
                    // Stored in braces format, the same format RequestItemInfo searches with; a
                    // non-Guid AutoRel value makes the cast throw into the catch.
                    exFrist.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorFrist["AutoRel"]).ToString("B"));
                }
                exFrist.Update(ConflictResolutionMode.AlwaysOverwrite);
                // With isNew true the refresh treats the task as changed, so it always updates it
                // and stamps the row.
                RefreshExchangeFrist(solletorFrist, exFrist, true);
            }
            catch (Exception ex)
            {
                syncLogger.Log(currentUser, "[CreateExchangeFrist]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);
                syncFristenSuccess = false;
            }
        }
        /// <summary>
        /// Logs and then hard-deletes a task; there is no catch here, so an error propagates to the
        /// caller (RefreshExchangeFrist's catch, or through GetTaskInfo to Synchronize's catch,
        /// which ends the row loop).
        /// </summary>
        private void DeleteExchangeFrist(DataRow solletorFrist, Task exFrist)
        {
#pragma warning disable S2259
            // Keeps the ToString call below from throwing on a task without a subject.
            if (exFrist.Subject == null) { exFrist.Subject = string.Empty; }
#pragma warning restore S2259
            string startDate = exFrist.StartDate.ToString();
            string subject = exFrist.Subject.ToString();
            string logMessage = "Exchange Frist löschen\n" + logInfo
                + "\t\tAutoRel: " + solletorFrist["AutoRel"].ToString() + "\n"
                + "\t\tVorFrist: " + solletorFrist["VorFrist"].ToString() + "\n"
                + "\t\tAblauf: " + solletorFrist["Ablauf"].ToString() + "\n"
                + "\t\tGrund: " + exFrist.Subject + "\n\n";
            syncLogger.Log(currentUser, logMessage, System.Diagnostics.EventLogEntryType.SuccessAudit);
            // HardDelete removes the task permanently instead of moving it to Deleted Items.
            exFrist.Delete(DeleteMode.HardDelete);
        }
        /// <summary>
        /// Loads the account's rows into currentUser.dsFristen; CheckOpenFristen runs first as an
        /// argument, so an EWS search precedes the query. On error the dataset keeps its previous
        /// value and the flag is cleared.
        /// </summary>
        public void GetSOLLETORFristen()
        {
            try
            {
                currentUser.dsFristen = DAFristen.SelectByPersonAndChange(SqlEnum.RESET3, null, currentUser.person,
                    currentUser.lastSync, CheckOpenFristen());
                // Logs the row count only in debug mode and only when a dataset was returned.
                if (currentUser.dsFristen != null && debugFristen)
                {
                    string rows = currentUser.dsFristen.Tables[DASolletorSharedTables.Fristen.ToString()].Rows.Count.ToString();
                    string logMessage = ($"{rows} zu synchronisierende Frist/en für {currentUser.person} gefunden");
                    syncLogger.Log(currentUser, logMessage, System.Diagnostics.EventLogEntryType.Information);
                }
            }
            catch (Exception ex)
            {
                syncLogger.Log(currentUser, "[GetSOLLETORFristen]", ex);
                syncFristenSuccess = false;
            }
        }
        /// <summary>
        /// Turns the decision from RequestItemInfo into one EWS operation; any other action leaves
        /// the task as it is.
        /// </summary>
        public void GetTaskInfo(DataRow solletorFrist, int datensatzNr)
        {
            // get required Item informations
            BLRAGSync.TSyncItemInfo solletorSyncItemInfo = RequestItemInfo(solletorFrist, datensatzNr);
            switch (solletorSyncItemInfo.syncAction)
            {
                case BLRAGSync.SyncActions.CreateExchange:
                    CreateExchangeFrist(solletorFrist);
                    break;
                case BLRAGSync.SyncActions.RefreshExchange:
                    // A task matched without a proper data set ID gets its tags written and saved
                    // first, so the refresh works on a tagged task.
                    if (solletorSyncItemInfo.setDataSetID) { SetSOLLETORDataSetID(solletorFrist, solletorSyncItemInfo.exchangeTask); }
                    RefreshExchangeFrist(solletorFrist, solletorSyncItemInfo.exchangeTask);
                    break;
                case BLRAGSync.SyncActions.DeleteExchange:
                    DeleteExchangeFrist(solletorFrist, solletorSyncItemInfo.exchangeTask);
                    break;
            }
        }
        /// <summary>
        /// Brings an existing task in line with its row and, if anything changed, saves the task
        /// and stamps the row with Exchange's modification time and the sync user; on error it logs
        /// and clears the flag.
        /// </summary>
        private void RefreshExchangeFrist(DataRow solletorFrist, Task exFrist, bool isNew = false)
        {
            try
            {
                // So lange wie der Status der Frist nicht auf "Erledigt" steht ist der Complete-Wert maximal mit 0 anzunehmen.
                double PercentageValue = solletorFrist["ErledigtVon"].ToString() == string.Empty ? (exFrist.PercentComplete >= 100 ? 0 : exFrist.PercentComplete) : 100;
                // Wird als Status der Wert Pfade auf 100 gesetzt
                PercentageValue = Convert.ToInt32(solletorFrist["Status"]).Equals((int)TaskStatus.NotStarted) ? PercentageValue : 100;
                // Stays DateTime.MinValue unless ErledigtAm holds a real date, which makes the
                // completion-date update below skip.
                DateTime completeDate = new DateTime();
                bool itemChanged = isNew;
                // refresh exchange properties
                exFrist.Load(fristenView.PropertySet);
                // Adding the category does not by itself set itemChanged.
                if (!exFrist.Categories.Contains("Frist")) exFrist.Categories.Add("Frist");
                if (PercentageValue != exFrist.PercentComplete)
                {
                    exFrist.PercentComplete = PercentageValue;
                    itemChanged = true;
                }
                if (solletorFrist["ErledigtAm"].ToString() != string.Empty)
                {
                    // A cell whose text equals 30.12.1899 00:00:00 counts as no date; this is a
                    // text comparison on the cell's formatted value.
                    if (solletorFrist["ErledigtAm"].ToString() != "30.12.1899 00:00:00")
                    {
                        completeDate = (DateTime)solletorFrist["ErledigtAm"];
                    }
                }
                if (completeDate != DateTime.MinValue && (completeDate != exFrist.CompleteDate))
                {
                    exFrist.CompleteDate = completeDate;
                    itemChanged = true;
                }
                // Default subject from Grund with the automatic-entry suffix removed, e.g. "Klage
                // (automatischer Eintrag!)" becomes "(F) Klage".
                string aktenDetails = "(F) " + solletorFrist["Grund"].ToString().Replace(" (automatischer Eintrag!)", "");
                string fristDetail = string.Empty;
                // GetAktenDetails returns true when it replaced this default, e.g. by appending "
                // - " and SacheKey, so such a change marks the task as changed.
                itemChanged = GetAktenDetails(ref aktenDetails, ref fristDetail, solletorFrist, ref exFrist) || itemChanged;
                if (itemChanged)
                {
                    // The body is rewritten only when something changed: the app label, two HTML
                    // line breaks, then the row's Bemerkung.
                    syncWorker.BlobToBody(exFrist.Body, fristDetail + "<br><br>" + solletorFrist["Bemerkung"].ToString());
                }
#pragma warning disable S2259
                if (exFrist.Subject == null) { exFrist.Subject = string.Empty; }
#pragma warning restore S2259
                // An ordinal comparison, so a change in case alone also counts as a change.
                if (!exFrist.Subject.Equals(aktenDetails, StringComparison.Ordinal))
                {
                    exFrist.Subject = aktenDetails;
                    itemChanged = true;
                }
                bool changeReminder = false;
                // With no usable Ablauf, the due date becomes the current time.
                DateTime fristDueDate = DateTime.Now;
                if (solletorFrist["Ablauf"].ToString() != string.Empty)
                {
                    if (!solletorFrist["Ablauf"].ToString().Equals("30.12.1899 00:00:00"))
                    {
                        fristDueDate = (DateTime)solletorFrist["Ablauf"];
                    }
                }
                // The start date carries the pre-deadline (VorFrist) and falls back to the due
                // date.
                DateTime fristRemindDate = fristDueDate;
                if (solletorFrist["VorFrist"].ToString() != string.Empty)
                {
                    if (!solletorFrist["VorFrist"].ToString().Equals("30.12.1899 00:00:00"))
                    {
                        fristRemindDate = (DateTime)solletorFrist["VorFrist"];
                    }
                }
                // A missing start date is set without asking for a new reminder unless the task is
                // new; a changed existing date asks for one.
                if (exFrist.StartDate == null || ((DateTime)exFrist.StartDate != fristRemindDate))
                {
                    changeReminder = (exFrist.StartDate.HasValue && (DateTime)exFrist.StartDate != fristRemindDate) || isNew;
                    exFrist.StartDate = fristRemindDate;
                    itemChanged = true;
                }
                // Same rule for the due date; when both this branch and the start-date branch run,
                // this assignment decides changeReminder.
                if (exFrist.DueDate == null || (DateTime)exFrist.DueDate != fristDueDate)
                {
                    changeReminder = (exFrist.DueDate.HasValue && (DateTime)exFrist.DueDate != fristDueDate) || isNew;
                    exFrist.DueDate = fristDueDate;
                    itemChanged = true;
                }
                if (changeReminder)
                {
                    // Reminders are set only for open rows (no ErledigtVon, Status not above 0).
                    if (solletorFrist["ErledigtVon"].ToString() == string.Empty && !(Convert.ToInt32(solletorFrist["Status"]) > 0))
                    {
                        exFrist.IsReminderSet = true;
                        // Reminder at the earlier date, e.g. VorFrist three days before Ablauf
                        // gives a reminder at VorFrist; the offset is 0 minutes.
                        exFrist.ReminderDueBy = (fristRemindDate < fristDueDate) ? fristRemindDate : fristDueDate;
                        exFrist.ReminderMinutesBeforeStart = 0;
                        itemChanged = true;
                    }
                }
                // These two values are always assigned but do not set itemChanged, so they reach
                // the server only with another change.
                exFrist.Importance = Importance.High;
                exFrist.Sensitivity = Sensitivity.Normal;
                // ist ZR diese Aufgabe betroffen muss Exchange-Aufgabe gelöscht werden
                if (!solletorFrist["SBRA"].Equals(currentUser.person))
                {
                    // Returns before Update, so edits made above are discarded and the row is not
                    // stamped.
                    DeleteExchangeFrist(solletorFrist, exFrist);
                    return;
                }
                // falls Änderungen: SOLLETOR Frist synchronisieren
                if (itemChanged)
                {
                    // Update, then Load again so LastModifiedTime is the server's value after this
                    // write.
                    exFrist.Update(ConflictResolutionMode.AlwaysOverwrite);
                    exFrist.Load(fristenView.PropertySet);
                    // Writing the row marks the dataset as changed, which
                    // SetSOLLETORFristenChanges later acts on.
                    solletorFrist.BeginEdit();
                    // Old values are kept only for the log message.
                    string oldLastChangeUser = solletorFrist["LastChangeUser"].ToString();
                    string oldLastChangeDate = solletorFrist["LastChangeDate"].ToString();
                    // Stored as text in yyyy-MM-dd HH:mm:ss format.
                    solletorFrist["LastChangeDate"] = (exFrist.LastModifiedTime).ToString("yyyy-MM-dd HH:mm:ss");
                    solletorFrist["LastChangeUser"] = currentUser.personSync.ToString();
                    solletorFrist.EndEdit();
                    string message = isNew ? "angelegt" : "aktualisiert";
                    string logMessage = "Exchange Frist " + message + "\n" + logInfo
                        + "\t\tAutoRel: " + solletorFrist["AutoRel"].ToString() + "\n"
                        + "\t\tVorFrist: " + solletorFrist["VorFrist"].ToString() + "\n"
                        + "\t\tAblauf: " + solletorFrist["Ablauf"].ToString() + "\n"
                        + "\t\tGrund: " + exFrist.Subject + "\n"
                        + "\t\tLastChangeUser: " + oldLastChangeUser + "\n"
                        + "\t\tLastChangeDate: " + oldLastChangeDate + "\n\n";
                    syncLogger.Log(currentUser, logMessage, System.Diagnostics.EventLogEntryType.SuccessAudit);
                }
            }
            catch (Exception ex)
            {
                syncLogger.Log(currentUser, "[RefreshExchangeFrist]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);
                syncFristenSuccess = false;
            }
        }
        /// <summary>
        /// Chooses the app label (fristDetail) and, when a lookup table is available, builds the
        /// subject from the file's record; returns whether aktenDetails differs from the value
        /// passed in. Errors go only to the console and do not clear the success flag.
        /// </summary>
        private bool GetAktenDetails(ref string aktenDetails, ref string fristDetail, DataRow solletorFrist, ref Task exFrist)
        {
            // Snapshot used for the return value.
            string oldAktenDetails = aktenDetails;
            // A missing or non-numeric AktenArt counts as 0, the WinEVVIREN file branch.
            int aktenArt = int.TryParse(solletorFrist["AktenArt"].ToString(), out aktenArt) ? aktenArt : 0;
            try
            {
                bool BLACSDatenTable = true;
                // Empty placeholder; it is only read when BLACSDatenTable is true, and then it
                // holds a lookup result.
                System.Data.DataSet dsDetails = new System.Data.DataSet("AktenArt");
                switch (aktenArt)
                {
                    // WinEVVIREN Akte
                    case 0:
                        fristDetail = "WinEVVIREN Frist";
                        // Type 0 uses the lookup only when SOLLETORAppUseData is set.
                        BLACSDatenTable = BLRAGSync.SOLLETORAppUseData;
                        if (BLACSDatenTable)
                        {
                            // A non-Guid AktenLink makes the cast throw into the outer catch;
                            // fristDetail is already set and aktenDetails stays unchanged.
                            dsDetails = DAWinEvviren.DAAkten.Select(SqlEnum.RESET3, null, (Guid)solletorFrist["AktenLink"]);
                        }
                        break;
                    // WinEVVIREN Notariatsakte
                    case 1:
                        // Überprüfen ob Sync-Option bei WinEVVIREN Notariat überhaupt gesetzt ist.
                        BLACSDatenTable = BLRAGSync.ExistTableNotarAkten;
                        fristDetail = "WinEVVIREN Frist (Notariat)";
                        if (BLACSDatenTable)
                        {
                            dsDetails = DAWinEvviren.DANotarakten.Select(SqlEnum.RESET3, null, (Guid)solletorFrist["AktenLink"]);
                        }
                        break;
                    // InsoEVVIREN Akte
                    case 2:
                        fristDetail = "InsoEVVIREN Frist";
                        // InsoEVVIREN files overwrite the SOLLETORAppID set by the caller. For a new task
                        // this happens before its first Save.
                        exFrist.SetExtendedProperty(BLRAGSync.SOLLETORAppID, syncWorker.GetSolletorAppID("InsoEVVIREN"));
                        BLACSDatenTable = BLRAGSync.ExistTableInsoAkte;
                        if (BLACSDatenTable)
                        {
                            dsDetails = DAInsoEvviren.DAInsoAkte.Select(SqlEnum.RESET3, null, (Guid)solletorFrist["AktenLink"]);
                        }
                        break;
                    default:
                        // Unknown types get the app name as label and always take the SacheKey
                        // subject.
                        fristDetail = BLRAGSync.SOLLETORAppName + " Frist";
                        BLACSDatenTable = false;
                        break;
                }
                try
                {
                    // When no lookup table is used (case 0 without SOLLETORAppUseData, a missing table,
                    // or the default branch), the subject is built from SacheKey.
                    if (BLACSDatenTable)
                    {
                        // The subject is built only when exactly one record matches; with zero or
                        // several rows aktenDetails keeps its incoming value and the method
                        // returns false.
                        if (dsDetails.Tables[0].Rows.Count == 1)
                        {
                            // Column names differ per file type: Notariat uses RegisterNr and
                            // NotariatNr, InsoEVVIREN uses Suchbegriff, the others use RegNr.
                            if (aktenArt == 1)
                            {
                                string sache, regNr, notarNr, refer;
                                // WinEVVIREN Notariat
                                sache = dsDetails.Tables[0].Rows[0]["Sache"].ToString();
                                regNr = dsDetails.Tables[0].Rows[0]["RegisterNr"].ToString();
                                notarNr = dsDetails.Tables[0].Rows[0]["NotariatNr"].ToString();
                                refer = dsDetails.Tables[0].Rows[0]["Referat"].ToString();
                                aktenDetails = "(F) " + solletorFrist["Grund"].ToString().Replace(" (automatischer Eintrag!)", "") +
                                    " - Sache: " + sache + " RegNr: " + regNr + " Notariat: " + notarNr + " Referat: " + refer;
                            }
                            else if (aktenArt == 2)
                            {
                                string sache, reg;
                                sache = dsDetails.Tables[0].Rows[0]["Sache"].ToString();
                                reg = dsDetails.Tables[0].Rows[0]["Suchbegriff"].ToString();
                                aktenDetails = "(F) " + solletorFrist["Grund"].ToString().Replace(" (automatischer Eintrag!)", "") + " - Sache: " + sache + " RegNr: " + reg;
                            }
                            else
                            {
                                string sache, regNr, refer;
                                sache = dsDetails.Tables[0].Rows[0]["Sache"].ToString();
                                regNr = dsDetails.Tables[0].Rows[0]["RegNr"].ToString();
                                refer = dsDetails.Tables[0].Rows[0]["Referat"].ToString();
                                aktenDetails = "(F) " + solletorFrist["Grund"].ToString().Replace(" (automatischer Eintrag!)", "") +
                                    " - Sache: " + sache + " RegNr: " + regNr + " Referat: " + refer;
                            }
                        }
                    }
                    else
                    {
                        // Example: Grund "Klage" and SacheKey "K-1" give "(F) Klage - K-1".
                        aktenDetails = "(F) " + solletorFrist["Grund"].ToString().Replace(" (automatischer Eintrag!)", "") + " - " + solletorFrist["SacheKey"].ToString();
                    }
                }
                catch (Exception eg)
                {
                    // Only the message is printed; aktenDetails keeps whatever value it had when
                    // the exception occurred.
                    Console.WriteLine(eg.Message);
                }
            }
            catch (Exception eh)
            {
                Console.WriteLine(eh.Message);
            }
            // Returns true when any branch replaced the incoming text.
            return oldAktenDetails != aktenDetails;
        }
        /// <summary>
        /// Decides the action for one row by looking up its task in Exchange; the returned info
        /// also carries the matched task, its link ID and its data set ID. On error it logs the row
        /// number and the count of tasks examined, clears the flag and returns the info collected
        /// so far.
        /// </summary>
        public BLRAGSync.TSyncItemInfo RequestItemInfo(DataRow solletorFrist, int datensatzNr)
        {
            BLRAGSync.TSyncItemInfo syncInfo = new BLRAGSync.TSyncItemInfo(solletorFrist);
            int itemID = 0;
            string syncLog = string.Empty;
            bool syncItemisActive = false;
            try
            {
                // The view must be built before the Body removal and the search below.
                if (!isInitialized) { Init(); }
                DateTime dueDatePast = DateTime.Now.AddMonths(-6);
                DateTime dueDateFuture = DateTime.Now.AddMonths(6);
                // for comparing SOLLETORFristAutoRel with SOLLETORDataSetID (no need to get the entire body content)
                fristenView.PropertySet.Remove(ItemSchema.Body);
                // Asks the worker whether a task with this AutoRel exists and whether it is
                // already in sync (ref flag); a non-Guid AutoRel throws into the catch.
                bool itemExists = syncWorker.CheckSOLLETORDataSetID_ItemExists((Guid)solletorFrist["AutoRel"], currentUser.exTasks.id, solletorFrist["LastChangeDate"].ToString(), ref syncItemisActive);
                // Already in sync: return the info as constructed, with no action chosen here.
                if (syncItemisActive)
                {
                    if (debugFristen)
                    {
                        string logMessage = ("Ist Syncron!\n");
                        syncLogger.Log(currentUser, logMessage, System.Diagnostics.EventLogEntryType.Information);
                    }
                    return syncInfo;
                }
                // is Task synchron? if not maybe communication error with DA
                SearchFilter.SearchFilterCollection mySearchFilter = new SearchFilter.SearchFilterCollection(LogicalOperator.Or);
                // Matches tasks whose data set ID equals AutoRel in braces format, the format
                // written on creation.
                mySearchFilter.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorFrist["AutoRel"]).ToString("B")));
                // When the exact ID is not found, the worker may supply a different stored form
                // through the ref value and say whether to search for it too.
                if (!itemExists)
                {
                    string oldValue = solletorFrist["AutoRel"].ToString();
                    if (syncWorker.CheckSOLLETORDataSetID_OldValue(ref oldValue, currentUser.exTasks.id))
                    { mySearchFilter.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, oldValue)); }
                }
                SearchFilter.SearchFilterCollection mySearchFilterItems = new SearchFilter.SearchFilterCollection(LogicalOperator.Or);
                mySearchFilterItems.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORMasterArt, 99d));
                // Final filter: one of the ID values and master art 99.
                SearchFilter.SearchFilterCollection mySearchFilterTable = new SearchFilter.SearchFilterCollection(LogicalOperator.And);
                mySearchFilterTable.Add(mySearchFilter);
                mySearchFilterTable.Add(mySearchFilterItems);
                FindItemsResults<Item> foundOlTasks = BLRAGSync.WebService.EWSRR.FindItems(currentUser.exTasks.id, mySearchFilterTable, fristenView);
                // for getting a complete Item: need this for updating Item or save as HTML etc.
                fristenView.PropertySet.Add(ItemSchema.Body);
                bool wasSyncSolletorEx = false;
                double solletorItemID = 0;
                // Each iteration overwrites the task fields in syncInfo, so if no iteration
                // returns, the info refers to the last task seen.
                if (foundOlTasks.Items.Count > 0)
                {
                    foreach (Task olTask in foundOlTasks.Items)
                    {
                        itemID += 1;
                        syncInfo.exchangeTask = olTask;
                        // Link ID from the tasks folder ID, the jobs folder ID and the task ID.
                        syncInfo.exchangeLinkID = syncWorker.GetItemOLLinkID(currentUser.exTasks.id.ToString(), currentUser.solletorJobs.id.ToString(), olTask.Id.ToString());
                        syncInfo.exchangeSOLLETORDataSetID = new Guid(syncWorker.GetExtendedProperty(olTask, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));
                        // Both sides use Guid's default format, so this is a GUID equality test as
                        // text.
                        syncInfo.sameDataSetID = solletorFrist["AutoRel"].ToString() == syncInfo.exchangeSOLLETORDataSetID.ToString();
                        // Read as a number and compared with 99d below.
                        solletorItemID = syncWorker.GetExtendedProperty(olTask, BLRAGSync.SOLLETORMasterArt);
                        // Skip any task whose SOLLETORMasterArt is not the value 99 used when tasks are
                        // created.
                        if (!solletorItemID.Equals(99d)) { continue; }
                        /////////////////////////////////////////////////////////////////////////
                        /// Ab hier nur noch die (potenziell) richtige SOLLETORDeadlineID-Outlook-Task
                        /////////////////////////////////////////////////////////////////////////
                        wasSyncSolletorEx = syncInfo.sameDataSetID;
                        // For a matched task, the worker's LastModifier result (nochanges,
                        // SOLLETOR App or Exchange) decides the action; an unknown result leaves
                        // no action.
                        if (wasSyncSolletorEx)
                        {
                            switch (syncWorker.LastModifier(currentUser, solletorFrist["LastChangeUser"].ToString(), solletorFrist["LastChangeDate"], olTask.LastModifiedTime))
                            {
                                case "nochanges":
                                    // Requests tagging plus refresh only when the stored master
                                    // art is negative.
                                    if (syncWorker.GetExtendedProperty(olTask, BLRAGSync.SOLLETORMasterArt) < 0)
                                    {
                                        syncInfo.setDataSetID = true;
                                        syncInfo.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                                    }
                                    break;
                                case "SOLLETOR App":
                                    // A row edited in the app with Status "2" removes the task;
                                    // other statuses refresh it.
                                    if (solletorFrist["Status"].ToString().Equals("2"))
                                    {
                                        syncInfo.syncAction = BLRAGSync.SyncActions.DeleteExchange;
                                    }
                                    else
                                    {
                                        syncInfo.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                                    }
                                    break;
                                case "Exchange":
                                    // Refreshes when Exchange completion and the row's ErledigtVon
                                    // disagree (e.g. task complete but no ErledigtVon), when the
                                    // task is open but Status is not NotStarted, or when SBRA is
                                    // another person.
                                    if (olTask.IsComplete == solletorFrist["ErledigtVon"].Equals(string.Empty) || ((!olTask.IsComplete && !Convert.ToInt32(solletorFrist["Status"]).Equals((int)TaskStatus.NotStarted)) || !solletorFrist["SBRA"].Equals(currentUser.person)))
                                    {
                                        syncInfo.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                                    }
                                    break;
                            }
                            return syncInfo;
                        }
                        // A task without a valid data set ID is adopted for a finished row
                        // (ErledigtVon set) by tagging and refreshing it.
                        if (!syncWorker.IsValidDataSetID(syncInfo.exchangeSOLLETORDataSetID.ToString()))
                        {
                            if (solletorFrist["ErledigtVon"].ToString() != string.Empty)
                            {
                                if (debugFristen) { syncLog = "Wenn Exchange Frist noch keine SOLLETORDataSetID besitzt, dann...\nKein 100% Treffer bei EXRAGDataSetID:" + solletorFrist["AutoRel"].ToString() + " \n..." + syncLog; }
                                syncInfo.exchangeTask = olTask;
                                syncInfo.setDataSetID = true;
                                syncInfo.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                                return syncInfo;
                            }
                        }
                        // Aufgabe muss in Outlook gelöscht werden: SOLLETOR RA ist nicht mehr vorhanden
                        if (syncWorker.IsValidDataSetID(syncInfo.exchangeSOLLETORDataSetID.ToString()))
                        {
                            // The task's ID is valid but no loaded row has it as AutoRel, so the
                            // task is deleted.
                            if (currentUser.dsFristen.Tables[DeadlineTable].Select("AutoRel='" + syncInfo.exchangeSOLLETORDataSetID + "'").Length == 0)
                            {
                                syncInfo.syncAction = BLRAGSync.SyncActions.DeleteExchange;
                                return syncInfo;
                            }
                        }
                    }
                }
                else
                {
                    // keine Exchange-Aufgabe gefunden: offene Frist neu anlegen
                    if ((solletorFrist["ErledigtVon"].ToString() == string.Empty || solletorFrist["ErledigtAm"].ToString() == string.Empty
                        || (solletorFrist["ErledigtVon"].ToString() == string.Empty && solletorFrist["ErledigtAm"].ToString() != string.Empty
                            && Convert.ToDateTime(solletorFrist["ErledigtAm"].ToString()) <= Convert.ToDateTime("30.12.1899 00:00:00")))
                        && !(Convert.ToInt32(solletorFrist["Status"].ToString()) > 0))
                    {
                        // Missing or non-numeric AktenArt counts as 0.
                        int aktenArt = int.TryParse(solletorFrist["AktenArt"].ToString(), out aktenArt) ? aktenArt : 0;
                        // Creation also depends on the app name: a combined app takes every file
                        // type, WinEVVIREN takes every type but 2, and InsoEVVIREN takes only type 2.
                        bool createFrist = BLRAGSync.SOLLETORAppName.Equals("WinEVVIREN / InsoEVVIREN")
                            || (aktenArt != 2 && BLRAGSync.SOLLETORAppName.Equals(BLSolletorApp.WinEVVIREN.ToString(), StringComparison.OrdinalIgnoreCase))
                            || (aktenArt == 2 && BLRAGSync.SOLLETORAppName.Equals(BLSolletorApp.InsoEVVIREN.ToString(), StringComparison.OrdinalIgnoreCase));
                        if (createFrist)
                        {
                            // Otherwise the info is returned with no action chosen here.
                            syncInfo.syncAction = BLRAGSync.SyncActions.CreateExchange;
                        }
                    }
                    return syncInfo;
                }
            }
            catch (Exception ex)
            {
                string logMessage = "[GetTaskInfo]\nFolgender Fehler trat bei Benutzer " + currentUser.person + " auf:\nDatensatz: " + datensatzNr.ToString() + "\nItem:" + itemID.ToString() + "\n" + ex.Message;
                syncLogger.Log(currentUser, logMessage, System.Diagnostics.EventLogEntryType.FailureAudit);
                syncFristenSuccess = false;
            }
            finally
            {
                // Restores Body on every exit path, including the early returns and exceptions,
                // because later Load and Update calls use this view.
                fristenView.PropertySet.Add(ItemSchema.Body);
            }
            return syncInfo;
        }
        /// <summary>
        /// Writes the three tags (master art 99, AutoRel in braces format, the app ID) to an
        /// existing task and saves them; it also sets logInfo, which later log messages then
        /// include.
        /// </summary>
        public void SetSOLLETORDataSetID(DataRow solletorFrist, Task exFrist)
        {
            logInfo = "\t\tExchange Frist SOLLETORDataSetID nachtragen\n";
            exFrist.SetExtendedProperty(BLRAGSync.SOLLETORMasterArt, 99d);
            exFrist.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorFrist["AutoRel"]).ToString("B"));
            exFrist.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);
            exFrist.Update(ConflictResolutionMode.AlwaysOverwrite);
        }
        /// <summary>
        /// Runs only when row stamps were written; it passes the changed dataset to
        /// DAFristen.Select with RESET2, then reloads the rows with the same query
        /// GetSOLLETORFristen uses, including a new CheckOpenFristen search.
        /// </summary>
        private void SetSOLLETORFristenChanges()
        {
            // Änderung in SOLLETOR-Fristen wurden vorgenommen?
            if (currentUser.dsFristen.HasChanges())
            {
                try
                {
                    DAFristen.Select(SqlEnum.RESET2, currentUser.dsFristen, null);
                    // refresh new AG-ID's
                    currentUser.dsFristen = DAFristen.SelectByPersonAndChange(SqlEnum.RESET3, null, currentUser.person,
                        currentUser.lastSync, CheckOpenFristen());
                }
                catch (Exception ex)
                {
                    syncLogger.Log(currentUser, "[SetSOLLETORFristenChanges]", ex);
                    syncFristenSuccess = false;
                }
            }
        }
        /// <summary>
        /// Runs one pass for an account and returns whether no error was logged as failed: build
        /// views, pick debug mode, load rows, handle each row, then hand back row changes.
        /// </summary>
        public bool Synchronize(SyncAccount syncUser)
        {
            if (!isInitialized) { Init(); }
            // Replaces the account set in the constructor or by the property; all later calls read
            // this field.
            currentUser = syncUser;
            // Debug mode is on when the global DevDebug value is 7 or 17, or the worker marks this
            // person as a debug user.
            if (Array.IndexOf(new int[] { 7, 17 }, BLRAGSync.DevDebug) > -1
                || syncWorker.GetActDebugUser(currentUser.person))
            {
                debugFristen = true;
            }
            else
            {
                debugFristen = false;
            }
            try
            {
                syncFristenSuccess = true;
                GetSOLLETORFristen();
                DataRow solletorFrist = null;
                currentSOLLETORFristIndex = 0;
                // If loading failed and dsFristen is null, this access throws into the catch below
                // and the run reports failure.
                for (; currentSOLLETORFristIndex < currentUser.dsFristen.Tables[DeadlineTable].Rows.Count;
                    currentSOLLETORFristIndex++)
                {
                    solletorFrist = currentUser.dsFristen.Tables[DeadlineTable].Rows[currentSOLLETORFristIndex];
                    if (debugFristen)
                    {
                        string rowNr = (currentSOLLETORFristIndex + 1).ToString();
                        string maxRows = currentUser.dsFristen.Tables[DeadlineTable].Rows.Count.ToString();
                        string logMessage = ($"prüfe Frist {rowNr}/{maxRows} für {currentUser.person}\n\t\tAutoRel: " + solletorFrist["AutoRel"].ToString() + "\n\t\tSacheKey: " + solletorFrist["SacheKey"].ToString() + "\n\t\tGrund: " + solletorFrist["Grund"].ToString() + "\n\n");
                        syncLogger.Log(currentUser, logMessage, System.Diagnostics.EventLogEntryType.Information);
                    }
                    // Passes a 1-based row number for error messages.
                    GetTaskInfo(solletorFrist, currentSOLLETORFristIndex + 1);
                    // The stop request is checked after each row, so the current row finishes;
                    // changes from rows already processed still reach SetSOLLETORFristenChanges.
                    if (BLRAGSync.StopService) { break; }
                }
                SetSOLLETORFristenChanges();
            }
            catch (Exception ex)
            {
                syncLogger.Log(currentUser, "[Fristen.Synchronize]", ex);
                syncFristenSuccess = false;
            }
            // False if any step logged a caught failure during this run, except those caught in
            // GetAktenDetails.
            return syncFristenSuccess;
        }
    }
}
