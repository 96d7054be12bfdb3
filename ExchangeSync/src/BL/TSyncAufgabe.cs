/*
 * Keeps one account's job rows in dsJobs in step with the tasks in its Exchange task folder
 * through EWS. Synchronize loads the changed rows and imports new Exchange tasks as rows. For each
 * row, RequestItemInfo then picks an action, and GetTaskInfo routes it to a create, refresh or
 * delete on one side. The rows are saved, and CheckMovedAufgaben removes Exchange tasks that have
 * no row. The row's AutoRel is stored on the task as its dataset ID, and the task's link key goes
 * into the row's OLLinkID. Most steps log their own errors and clear syncAufgabeSuccess.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Shared.BL.Common;
using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Shared.DA.Evviren;
using Shared.DA.Evviren.DARAG32;
using Shared.DA.Evviren.DAWinEvviren;
using Shared.DA.Evviren.DAInsoEvviren;
using DAAkten = Shared.DA.Evviren.DAWinEvviren.DAAkten;
using DAAdressen = Shared.DA.Evviren.DARAG32.DAAdressen;

using Microsoft.Exchange.WebServices.Data;
using static Microsoft.Exchange.WebServices.Data.SearchFilter;

namespace ExchangeSync.BL
{
   public class TSyncAufgabe
   {
      /// <summary>
      /// Full property set for loading a single task (filled by Init). RequestItemInfo also uses it
      /// for FindItems, with Body taken out for the length of the search.
      /// </summary>
      private ItemView taskView = new ItemView(1000);
      /// <summary>
      /// Lean view for the FindItems searches in this class: first-class properties plus the four
      /// extended properties. Each call returns at most 100 items, and only that one result page is
      /// read.
      /// </summary>
      private ItemView taskFindView = new ItemView(100);
      private BLLogger syncLogger = new BLLogger();
      private BLSyncExchangeWork syncWorker = new BLSyncExchangeWork();
      /// <summary>
      /// Extra text for the next refresh log entry. RequestItemInfo clears it for every row, and
      /// RequestItemInfo and SetSOLLETORDataSetID fill it. The two RefreshSOLLETORAppAufgabe
      /// methods put it into their log lines.
      /// </summary>
      private string logInfo = string.Empty;
      /// <summary>
      /// Position of the row being handled in Synchronize's loop. It is -1 outside a run and set
      /// back to -1 after a save.
      /// </summary>
      private int currentSOLLETORTaskIndex = -1;
      /// <summary>
      /// Set to true at the start of Synchronize. Any caught error in any step sets it to false,
      /// and Synchronize returns it, so one failed row makes the whole run report failure.
      /// </summary>
      private bool syncAufgabeSuccess = true;
      /// <summary>
      /// Guards Init so the property sets are built only once per instance. Both Synchronize and
      /// the public RequestItemInfo check it, because RequestItemInfo can be called on its own.
      /// </summary>
      private bool isInitialized = false;
      /// <summary>
      /// Worked out again at each Synchronize call. It turns on the extra Information log entries.
      /// </summary>
      private bool debugJobs = false;

      /// <summary>
      /// Holds the account being synced: dsJobs, lastSync, folder IDs and sync options. Synchronize
      /// replaces it, so every method reads the current run's account.
      /// </summary>
      private SyncAccount currentUser = new SyncAccount();
      /// <summary>
      /// Name of the jobs table inside dsJobs, used for every table lookup, Select and NewRow in
      /// this class.
      /// </summary>
      private string tasksTable = TableNames.Jobs.ToString();

      public SyncAccount CurrentUser
      {
         get
         {
            return this.currentUser;
         }
         set
         {
            this.currentUser = value;
         }
      }

      public string TasksTable
      {
         get
         {
            return this.tasksTable;
         }
      }

      /// <summary>
      /// Collects the OLLinkIDs of Exchange tasks that may have changed since lastSync, so
      /// GetSOLLETORAufgaben also loads their job rows. An empty link ID is never added. On any error
      /// the list is cleared, so no partial set is passed on.
      /// </summary>
      private List<string> CheckExchangeAufgabeChanges()
      {
         List<string> items = new List<string>();
         try
         {
            FindItemsResults<Item> findResults = null;

            // Or: a task is picked if it was modified since lastSync, or still has the empty
            // dataset ID, or has no MasterArt yet.
            SearchFilterCollection termCollection = new SearchFilterCollection(LogicalOperator.Or);
            // A lastSync of the account feeds this term. Tasks touched since then, tasks stamped
            // with the empty dataset ID, and tasks without any MasterArt all qualify.
            termCollection.Add(new IsGreaterThanOrEqualTo(ItemSchema.LastModifiedTime, this.currentUser.lastSync));
            termCollection.Add(new IsEqualTo(BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));
            termCollection.Add(new Not(new Exists(BLRAGSync.SOLLETORMasterArt)));


            // Searches only the account's Exchange task folder (exTasks.id).
            findResults = BLRAGSync.WebService.EWSRR.FindItems(this.currentUser.exTasks.id, termCollection, this.taskFindView);
            foreach (Item item in findResults)
            {
               // Turns the Exchange item ID, together with the task folder and jobs folder IDs,
               // into the same link key that job rows keep in OLLinkID. This lets
               // GetSOLLETORAufgaben match rows to these tasks.
               string itemLinkID = this.syncWorker.GetItemOLLinkID(this.currentUser.exTasks.id.ToString(), this.currentUser.solletorJobs.id.ToString(), item.Id.ToString());
               if (itemLinkID != string.Empty)
               {
                  items.Add(itemLinkID);
               }
            }
         }

         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[CheckExchangeAufgabeChanges]", aex, string.Empty, EventLogEntryType.FailureAudit);
            items.Clear();
            this.syncAufgabeSuccess = false;
         }
         return items;
      }

      /// <summary>
      /// Runs after the save at the end of Synchronize. It hard-deletes this app's open Exchange
      /// tasks (MasterArt 0, this SOLLETORAppID) whose link key matches no row of the reloaded
      /// dsJobs, but only in sync modes 0 and 1. Example: a task with link key L where dsJobs has
      /// no row with OLLinkID L is deleted. If the jobs table is missing, nothing is deleted. The
      /// try wraps the whole loop, so the first failing delete also skips the tasks after it.
      /// </summary>
      private void CheckMovedAufgaben()
      {
         try
         {
            FindItemsResults<Item> findResults = null;

            SearchFilterCollection searchCollection = new SearchFilterCollection(LogicalOperator.And);
            // Only open tasks with MasterArt 0 and this app's SOLLETORAppID count. Tasks of other apps
            // or other kinds are never touched here.
            searchCollection.Add(new IsNotEqualTo(BLRAGSync.RAGtaskCompleteProp, true));
            searchCollection.Add(new Exists(BLRAGSync.SOLLETORAppID));
            searchCollection.Add(new Exists(BLRAGSync.SOLLETORDataSetID));
            searchCollection.Add(new Exists(BLRAGSync.SOLLETORMasterArt));
            searchCollection.Add(new IsEqualTo(BLRAGSync.SOLLETORMasterArt, 0d));
            searchCollection.Add(new IsEqualTo(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID));
            findResults = BLRAGSync.WebService.EWSRR.FindItems(this.currentUser.exTasks.id, searchCollection, this.taskFindView);

            foreach (Item item in findResults)
            {
               String itemLinkID = this.syncWorker.GetItemOLLinkID(this.currentUser.exTasks.id.ToString(), this.currentUser.solletorJobs.id.ToString(), item.Id.ToString());

               if (this.currentUser.dsJobs.Tables[this.tasksTable] != null)
               {
                  // The link key is put straight into the DataTable filter expression as
                  // OLLinkID='key'. The filter compares it to each row's OLLinkID.
                  DataRow[] rows = this.currentUser.dsJobs.Tables[this.tasksTable].Select("OLLinkID='" + itemLinkID + "'");
                  if ((rows.Length < 1) && ((this.currentUser.aufgabeSyncModeOption == 0) || (this.currentUser.aufgabeSyncModeOption == 1)))
                  {
                     // No row is passed. DeleteExchangeAufgabe only reads the task to log it and
                     // then deletes it.
                     this.DeleteExchangeAufgabe(null, (Microsoft.Exchange.WebServices.Data.Task)item);
                  }
               }
            }
         }

         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[CheckMovedAufgaben]", aex, string.Empty, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
      }

      /// <summary>
      /// Makes the Exchange side of a job row. The task is tagged with MasterArt 0, this app's ID
      /// and, when valid, the row's AutoRel as dataset ID. It is saved with a placeholder subject
      /// and then filled in by RefreshExchangeAufgabe with isNew set, which also writes the new
      /// task's link key into the row's OLLinkID. Errors are logged, and the row stays without a
      /// link.
      /// </summary>
      public void CreateExchangeAufgabe(DataRow solletorTask)
      {
         try
         {
            Microsoft.Exchange.WebServices.Data.Task exTask = new Microsoft.Exchange.WebServices.Data.Task(BLRAGSync.WebService.EWSRR);
            exTask.SetExtendedProperty(BLRAGSync.SOLLETORMasterArt, 0d);
            exTask.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);
            // The dataset ID is only set when AutoRel passes IsValidDataSetID. Otherwise the task
            // is created without it, and RefreshExchangeAufgabe checks it again.
            if (this.syncWorker.IsValidDataSetID(solletorTask["AutoRel"].ToString()))
            {
               exTask.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorTask["AutoRel"]).ToString("B"));
            }
            // Placeholder only. RefreshExchangeAufgabe overwrites the subject with the row's
            // Kurzhinweis right after the save.
            exTask.Subject = "Ohne Betreff";
            exTask.IsReminderSet = false;
            // Save must come first. The task needs a server ID before RefreshExchangeAufgabe can
            // Load and Update it, and the OLLinkID is built from that ID.
            exTask.Save(this.currentUser.exTasks.id);
            this.RefreshExchangeAufgabe(solletorTask, exTask, true);
         }

         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[CreateExchangeAufgabe]", aex, string.Empty, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
      }

      /// <summary>
      /// Imports Exchange tasks not yet known to the job table. It looks for tasks that were
      /// created since lastSync or have no or an empty dataset ID, that carry no MasterArt, and
      /// that are due today or later. Each such task whose dataset ID still reads as empty becomes
      /// a new row through CreateSOLLETORAppTask, unless the sync mode is 1. Returns true when at
      /// least one import was started, and false after any error.
      /// </summary>
      private bool CreateNewEXTasksInSOLLETOR()
      {
         bool findFlag = false;
         try
         {
            FindItemsResults<Item> findResults = null;

            SearchFilterCollection termCollection = new SearchFilterCollection(LogicalOperator.Or);
            termCollection.Add(new IsGreaterThanOrEqualTo(ItemSchema.DateTimeCreated, this.currentUser.lastSync));
            termCollection.Add(new Not(new Exists(BLRAGSync.SOLLETORDataSetID)));
            termCollection.Add(new IsEqualTo(BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));

            var termCollection3 = new SearchFilterCollection(LogicalOperator.And);
            termCollection3.Add(termCollection);
            termCollection3.Add(new Not(new Exists(BLRAGSync.SOLLETORMasterArt)));
            // DateTime.Now.Date is today's midnight in local time, so a task due earlier today
            // still matches.
            termCollection3.Add(new IsGreaterThanOrEqualTo(TaskSchema.DueDate, DateTime.Now.Date));

            findResults = BLRAGSync.WebService.EWSRR.FindItems(this.currentUser.exTasks.id, termCollection3, this.taskFindView);
            if (this.debugJobs && findResults.TotalCount > 0)
            {
               string debugMessage = findResults.TotalCount.ToString() + " neue Exchange Aufgabe/n für " + this.currentUser.person + " gefunden";
               this.syncLogger.Log(this.currentUser, debugMessage, EventLogEntryType.Information);
            }
            foreach (Item item in findResults)
            {
               // A missing dataset ID is read as the empty GUID text, so the check is true both
               // for tasks without the property and for tasks stamped with the empty GUID. A task
               // created after lastSync that already carries a real dataset ID is skipped here.
               if (new Guid(this.syncWorker.GetExtendedProperty(item, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B"))) == Guid.Empty)
               {
                  if (this.currentUser.aufgabeSyncModeOption != 1)
                  {
                     this.CreateSOLLETORAppTask(null, (Microsoft.Exchange.WebServices.Data.Task)item);
                     findFlag = true;
                  }
               }
            }
         }

         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[CreateNewEXTasksInSOLLETOR]", aex, string.Empty, EventLogEntryType.FailureAudit);
            findFlag = false;
            this.syncAufgabeSuccess = false;
         }
         return findFlag;
      }

      /// <summary>
      /// Builds a new job row from an Exchange task. When solletorTask is null it first checks the
      /// database by OLLinkID. If exactly one row already exists, the Exchange task is refreshed
      /// from that row and no new row is made.
      /// </summary>
      private void CreateSOLLETORAppTask(DataRow solletorTask, Microsoft.Exchange.WebServices.Data.Task exchangeTask)
      {
         try
         {
            // Loads the full taskView property set so that subject, dates, reminder, status and
            // body can be read below.
            exchangeTask.Load(this.taskView.PropertySet);
            DataRow newJob;
            string newJobSubject;
            string newJobBodyText;
            String taskDescription;
            TimeSpan reminderTime = new TimeSpan(0);
            if (solletorTask == null)
            {
               // The link key this task would have as OLLinkID. It is used to find a row that
               // already points at this task.
               String newExchangeLinkID = this.syncWorker.GetItemOLLinkID(this.currentUser.exTasks.id.ToString(), this.currentUser.solletorJobs.id.ToString(), exchangeTask.Id.ToString());
               DataSet existTask = new DataSet();
               existTask = DAJobs.SelectByOLLinkID(SqlEnum.NONE, null, newExchangeLinkID);

               // A negative MasterArt reading triggers stamping: empty dataset ID, this app's ID
               // and MasterArt 0 are written and saved at once. After that, the search in
               // CreateNewEXTasksInSOLLETOR, which needs MasterArt to be absent, no longer picks
               // the task up.
               if (this.syncWorker.GetExtendedProperty(exchangeTask, BLRAGSync.SOLLETORMasterArt) < 0)
               {
                  exchangeTask.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B"));
                  exchangeTask.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);
                  exchangeTask.SetExtendedProperty(BLRAGSync.SOLLETORMasterArt, 0d);
                  exchangeTask.Update(ConflictResolutionMode.AlwaysOverwrite);
               }
               // Exactly one row with this link key means the task is already mapped, so Exchange
               // is updated from that row. With zero or several matches, the code goes on and
               // builds a new row.
               if (existTask.Tables[this.tasksTable].Rows.Count == 1)
               {
                  this.RefreshExchangeAufgabe(existTask.Tables[this.tasksTable].Rows[0], exchangeTask);
                  return;
               }
            }
            // The new row is only added to dsJobs at the end. It reaches the database later, in
            // SetSOLLETORAufgabeChanges.
            newJob = this.currentUser.dsJobs.Tables[this.tasksTable].NewRow();
            // Loads again so the values read below include any Update made above.
            exchangeTask.Load(this.taskView.PropertySet);
            newJob.BeginEdit();
            // Fills every column with a neutral value: zeros, empty GUIDs and the fixed
            // placeholder timestamp for dates. The later steps then only overwrite what the task
            // supplies.
            newJob["OrigIntId"] = 0;
            newJob["KonvHlpInt1"] = 0;
            newJob["KonvHlpInt2"] = 0;
            newJob["KonvHlpInt3"] = 0;
            newJob["KonvHlpGUID"] = Guid.Empty;
            newJob["MasterArt"] = 0;
            newJob["MasterLink"] = Guid.Empty;
            newJob["AddOn1_Art"] = 0;
            newJob["AddOn1_Link"] = Guid.Empty;
            newJob["AddOn2_Art"] = 0;
            newJob["AddOn2_Link"] = Guid.Empty;
            newJob["Art"] = 0;
            newJob["DokArt"] = 0;
            newJob["Ruckmeldung"] = 0;
            newJob["CreateDate"] = "30.12.1899 00:00:00";
            newJob["LastChangeDate"] = "30.12.1899 00:00:00";
            newJob["Zeitpunkt"] = "30.12.1899 00:00:00";
            newJob["PopUpTime"] = "30.12.1899 00:00:00";
            newJob["ErledigtAm"] = "30.12.1899 00:00:00";
            newJob["Frist"] = "30.12.1899 00:00:00";
            // Sets the boolean columns Quickjob1 to Quickjob14 (i runs from 1 to 14) and the two
            // QuickJobDate columns. The empty catch lets the row be built when the table lacks
            // these columns. The first missing column ends this block.
            try
            {
               for (int i = 1; i < 15; i++)
               {
                  String spalte = String.Format("Quickjob{0}", i);
                  newJob[spalte] = false;
               }
               newJob["QuickJobDate1"] = "30.12.1899 00:00:00";
               newJob["QuickJobDate2"] = "30.12.1899 00:00:00";
            }
            catch { }
            // Exchange may return a null subject. Setting it to empty avoids a null reference in
            // the length check below.
            if (exchangeTask.Subject == null)
            {
               exchangeTask.Subject = string.Empty;
            }
            newJobSubject = exchangeTask.Subject.ToString();
            newJobBodyText = string.Empty;
            // Subjects longer than 100 characters are cut at the last space at or before index
            // 100, and the rest goes to the body text. Example: with the last such space at index
            // 60, Kurzhinweis is the first 60 characters plus "...", and the body starts with
            // "..." and the text after the space. A space at index 98 or 99 would give 101 or 102
            // characters with the ellipsis, so the cut moves back to index 97 or an earlier space.
            if (newJobSubject.Length > 100)
            {
               int spCounter = newJobSubject.LastIndexOf(' ', 100);
               if ((spCounter <= 0)) spCounter = 100;
               else if ((spCounter >= 98))
               {
                  spCounter = 97;
                  // eine Rückwärtsschau
                  if (newJobSubject.LastIndexOf(' ', spCounter) > 0) spCounter = newJobSubject.LastIndexOf(' ', spCounter);
               }
               newJobBodyText = "..." + newJobSubject.Substring(spCounter + 1).ToString().TrimStart(' ');
               newJobSubject = newJobSubject.Substring(0, spCounter).ToString() + "...";
            }
            newJob["Kurzhinweis"] = newJobSubject;
            reminderTime = new TimeSpan(0);
            try
            {
               // Reading ReminderDueBy can throw ServiceObjectPropertyException when the property
               // is not available. reminderTime is set first, so the time of day is kept only when
               // the read succeeds.
               reminderTime = exchangeTask.ReminderDueBy.TimeOfDay;
               newJob["PopUpTime"] = exchangeTask.ReminderDueBy.ToString("yyyy-MM-dd HH:mm:ss");
               // With a reminder set, PopUpTime keeps the reminder moment and PoppedUp is true.
               // Without one, PopUpTime falls back to the placeholder and PoppedUp is false.
               if (this.syncWorker.GetBoolean(exchangeTask.IsReminderSet))
               {
                  newJob["PoppedUp"] = true;
               }
               else
               {
                  newJob["PoppedUp"] = false;
                  newJob["PopUpTime"] = "30.12.1899 00:00:00";
               }
            }
            catch (ServiceObjectPropertyException exo)
            {
               System.Console.WriteLine("Obiger fehler \"Microsoft.Exchange.WebServices.Data.ServiceObjectPropertyException\" kann Ignoriert werden!");
               System.Console.WriteLine("Grund ist: " + exo.Message);
               // reminderTime is still zero on this path, so PopUpTime becomes the start date at
               // midnight, or the placeholder when there is no start date. PopUp and PoppedUp are
               // both cleared.
               if (exchangeTask.StartDate.HasValue)
               {
                  newJob["PopUpTime"] = (exchangeTask.StartDate.Value.Date + reminderTime).ToString("yyyy-MM-dd HH:mm:ss");               }
               else
               {
                  newJob["PopUpTime"] = "30.12.1899 00:00:00";
               }
               newJob["PopUp"] = false;
               newJob["PoppedUp"] = false;
            }

            if (exchangeTask.StartDate.HasValue)
            {
               // The date part of StartDate plus the reminder's time of day. Example: a task
               // starting on some day with a reminder at 09:30 gives Zeitpunkt on that day at
               // 09:30. PopUp is set to true only in this branch.
               newJob["Zeitpunkt"] = (exchangeTask.StartDate.Value.Date + reminderTime).ToString("yyyy-MM-dd HH:mm:ss");
               newJob["PopUp"] = true;
            }
            else
            {
               newJob["Zeitpunkt"] = "30.12.1899 00:00:00";
            }
            if (exchangeTask.DueDate.HasValue)
            {
               // Frist uses the same reminder time of day as Zeitpunkt, added to the due date's
               // date part.
               newJob["Frist"] = (exchangeTask.DueDate.Value.Date + reminderTime).ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
               newJob["Frist"] = "30.12.1899 00:00:00";
            }
            // Makes Status agree with PercentComplete: 100 or more means Completed; 1 to 99 turns
            // Completed into InProgress; 0 turns Completed into NotStarted. These assignments only
            // change the loaded object, and no Update follows in this method.
            if (exchangeTask.PercentComplete >= 100)
            {
               exchangeTask.Status = TaskStatus.Completed;
            }
            else if (exchangeTask.PercentComplete > 0 && exchangeTask.PercentComplete < 100 && exchangeTask.Status == TaskStatus.Completed)
            {
               exchangeTask.Status = TaskStatus.InProgress;
            }
            else if (exchangeTask.PercentComplete == 0 && exchangeTask.Status == TaskStatus.Completed)
            {
               exchangeTask.Status = TaskStatus.NotStarted;
            }

            // Completed marks the row done, read and popped up and takes the CompleteDate.
            // NotStarted marks it unread and open. Any other status counts as read and open.
            switch (exchangeTask.Status)
            {
               case TaskStatus.Completed:
                  newJob["erledigt"] = true;
                  newJob["gelesen"] = true;
                  newJob["PoppedUp"] = true;
                  newJob["FuerPerson"] = this.currentUser.person.ToString();
                  newJob["ErledigtAm"] = exchangeTask.CompleteDate.Value.ToString("yyyy-MM-dd HH:mm:ss");
                  break;
               case TaskStatus.NotStarted:
                  newJob["gelesen"] = false;
                  newJob["erledigt"] = false;
                  break;
               default:
                  newJob["gelesen"] = true;
                  newJob["erledigt"] = false;
                  newJob["PoppedUp"] = true;
                  break;
            }
            // High maps to 2, Normal to 1 and everything else to 0. RefreshExchangeAufgabe maps 2,
            // 1 and other values back to High, Normal and Low.
            switch (exchangeTask.Importance)
            {
               case Importance.High:
                  newJob["Prioritaet"] = 2;
                  break;
               case Importance.Normal:
                  newJob["Prioritaet"] = 1;
                  break;
               default:
                  newJob["Prioritaet"] = 0;
                  break;
            }
            newJob["Fortschritt"] = exchangeTask.PercentComplete;
            newJob["Privat"] = (exchangeTask.Sensitivity == Sensitivity.Private ? true : false);
            // BodyToBlob combines the subject overflow text from above with the task body into the
            // value stored in Aufgabe.
            newJob["Aufgabe"] = this.syncWorker.BodyToBlob(newJobBodyText, exchangeTask.Body.Text, null);
            newJob["OLLinkID"] = this.syncWorker.GetItemOLLinkID(this.currentUser.exTasks.id.ToString(), this.currentUser.solletorJobs.id.ToString(), exchangeTask.Id.ToString());
            newJob["FuerPerson"] = this.currentUser.person.ToString();
            newJob["CreateDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            newJob["CreateUser"] = this.currentUser.personSync.ToString();
            newJob["LastChangeDate"] = exchangeTask.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss");
            newJob["LastChangeUser"] = "*" + this.currentUser.person.ToString();
            // Takes the text before the first '/' of SOLLETORAppName, trimmed. For example, "A /
            // B" gives "A". GetAutomatikInfo later reads this column to pick its lookup tables.
            newJob["MasterApp"] = BLRAGSync.SOLLETORAppName.Split('/')[0].Trim();
            newJob["StandortID"] = Guid.Empty;
            // Each imported task gets a fresh AutoRel. SetSOLLETORDataSetID later writes it to Exchange
            // as the dataset ID.
            newJob["AutoRel"] = Guid.NewGuid();
            newJob.EndEdit();
            // The row is appended to the table. Synchronize's loop reads Rows.Count on every pass,
            // so rows added here are also visited there.
            this.currentUser.dsJobs.Tables[this.tasksTable].Rows.Add(newJob);
            taskDescription = "SOLLETOR App Aufgabe angelegt\n\t\tAutoRel: " + newJob["AutoRel"].ToString() + "\n\t\tZeitpunkt: " + newJob["Zeitpunkt"].ToString() + "\n\t\tKurzhinweis: " + newJob["Kurzhinweis"].ToString() + "\n\n";
            this.syncLogger.Log(this.currentUser, taskDescription, EventLogEntryType.SuccessAudit);
         }
         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[CreateSOLLETORAppTask]", aex, string.Empty, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
      }

      /// <summary>
      /// Logs the task's dataset ID, start date and subject, then hard-deletes the task. This
      /// bypasses the Deleted Items folder. There is no try here, so a failure goes to the caller's
      /// catch: Synchronize's for GetTaskInfo, or CheckMovedAufgaben's own.
      /// </summary>
      public void DeleteExchangeAufgabe(DataRow solletorAufgabe, Microsoft.Exchange.WebServices.Data.Task exAufgabe)
      {
         // The subject is put into the log text, so a null subject is replaced first.
         if (exAufgabe.Subject == null)
         {
            exAufgabe.Subject = string.Empty;
         }
         String taskDescription = "Exchange Aufgabe löschen\n\t\tAutoRel: " +
                                   this.syncWorker.GetExtendedProperty(exAufgabe, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")).ToString() +
                                  "\n\t\tZeitpunkt: " + exAufgabe.StartDate.ToString() +
                                  "\n\t\tKurzhinweis: " + exAufgabe.Subject.ToString() + "\n\n";
         this.syncLogger.Log(this.currentUser, taskDescription, EventLogEntryType.SuccessAudit);
         exAufgabe.Delete(DeleteMode.HardDelete);
      }

      /// <summary>
      /// DataRow.Delete only marks the row. The database delete happens when SetSOLLETORAufgabeChanges
      /// saves dsJobs.
      /// </summary>
      private void DeleteSolletorAppAufgabe(DataRow solletorAufgabe, Microsoft.Exchange.WebServices.Data.Task exAufgabe)
      {
         try
         {
            String taskDescription = "SOLLETOR App Aufgabe gelöscht\n\t\tAutoRel: " + solletorAufgabe["AutoRel"].ToString() + "\n\t\tZeitpunkt: " + solletorAufgabe["Zeitpunkt"].ToString() + "\n\t\tKurzhinweis: " + solletorAufgabe["Kurzhinweis"].ToString() + "\n\n";
            this.syncLogger.Log(this.currentUser, taskDescription, EventLogEntryType.SuccessAudit);
            // For a row loaded from the database, the row stays in Rows with state Deleted.
            // Synchronize's index-based loop therefore does not shift, and the row's removal
            // happens at the save.
            solletorAufgabe.Delete();
         }

         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[DeleteSolletorAppAufgabe]", aex, string.Empty, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
      }

      /// <summary>
      /// Replaces dsJobs with the result of DAJobs.SelectByPersonAndChange for the account's person
      /// and lastSync, passing the link keys from CheckExchangeAufgabeChanges. Earlier contents of
      /// dsJobs are discarded. If the call throws, dsJobs keeps its previous value and the run is
      /// marked failed.
      /// </summary>
      public void GetSOLLETORAufgaben()
      {
         try
         {
            // CheckExchangeAufgabeChanges runs first as an argument. On its own error it returns
            // an empty list, so only the person and lastSync criteria apply.
            this.currentUser.dsJobs = DAJobs.SelectByPersonAndChange(SqlEnum.NONE, null, this.currentUser.person, this.currentUser.lastSync, this.CheckExchangeAufgabeChanges());
            if (this.debugJobs)
            {
               this.syncLogger.Log(this.currentUser, String.Format("{0} zu synchronisierende Aufgabe/n für {1} gefunden", this.currentUser.dsJobs.Tables[this.tasksTable].Rows.Count, this.currentUser.person.ToString()), EventLogEntryType.Information);
            }
         }

         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[GetSOLLETORAufgaben]", aex, null, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
      }

      /// <summary>
      /// Runs the action RequestItemInfo chose for one row. Actions not listed here leave both
      /// sides as they are. datensatzNr is only used in RequestItemInfo's error log.
      /// </summary>
      public void GetTaskInfo(DataRow solletorAufgabe, int datensatzNr)
      {
         BLRAGSync.TSyncItemInfo syncItem = this.RequestItemInfo(solletorAufgabe, datensatzNr);

         switch (syncItem.syncAction)
         {
            case BLRAGSync.SyncActions.CreateSOLLETOR:
               this.CreateSOLLETORAppTask(solletorAufgabe, syncItem.exchangeTask);
               break;

            case BLRAGSync.SyncActions.RefreshSOLLETOR:
               // When the row has no OLLinkID yet, the task first gets the row's AutoRel as
               // dataset ID and is saved in Exchange.
               if (syncItem.setDataSetID)
               {
                  this.SetSOLLETORDataSetID(solletorAufgabe, syncItem.exchangeTask);
               }
               // Sync mode 1 never copies task content into the row. At most the row's OLLinkID is
               // brought in line when the link keys differ.
               if (this.currentUser.aufgabeSyncModeOption != 1)
               {
                  this.RefreshSOLLETORAppAufgabe(solletorAufgabe, syncItem.exchangeTask);
               }
               else
               {
                  if (!syncItem.sameLinkID)
                  {
                     this.RefreshSOLLETORAppAufgabeOLLinkID(solletorAufgabe, syncItem.exchangeTask);
                  }
               }
               break;

            case BLRAGSync.SyncActions.DeleteSOLLETOR:
               this.DeleteSolletorAppAufgabe(solletorAufgabe, syncItem.exchangeTask);
               break;

            case BLRAGSync.SyncActions.CreateExchange:
               this.CreateExchangeAufgabe(solletorAufgabe);
               break;

            case BLRAGSync.SyncActions.RefreshExchange:
               this.RefreshExchangeAufgabe(solletorAufgabe, syncItem.exchangeTask);
               break;

            case BLRAGSync.SyncActions.DeleteExchange:
               this.DeleteExchangeAufgabe(solletorAufgabe, syncItem.exchangeTask);
               break;
         }
      }

      /// <summary>
      /// Builds both views' property sets. taskView gets the listed task fields plus the three
      /// extended properties, so Load returns everything the copy methods read. taskFindView only
      /// adds the extended properties the search filters and decisions use.
      /// </summary>
      private void Init()
      {
         this.taskView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
         this.taskView.PropertySet.Add(ItemSchema.Id);
         this.taskView.PropertySet.Add(ItemSchema.DateTimeCreated);
         this.taskView.PropertySet.Add(ItemSchema.LastModifiedTime);
         this.taskView.PropertySet.Add(TaskSchema.StartDate);
         this.taskView.PropertySet.Add(TaskSchema.DueDate);
         this.taskView.PropertySet.Add(ItemSchema.Subject);
         this.taskView.PropertySet.Add(ItemSchema.Sensitivity);
         this.taskView.PropertySet.Add(TaskSchema.Status);
         this.taskView.PropertySet.Add(TaskSchema.IsComplete);
         this.taskView.PropertySet.Add(ItemSchema.Importance);
         this.taskView.PropertySet.Add(ItemSchema.IsReminderSet);
         this.taskView.PropertySet.Add(ItemSchema.ReminderDueBy);
         this.taskView.PropertySet.Add(ItemSchema.ReminderMinutesBeforeStart);
         this.taskView.PropertySet.Add(TaskSchema.PercentComplete);
         this.taskView.PropertySet.Add(TaskSchema.CompleteDate);
         this.taskView.PropertySet.Add(ItemSchema.Body);

         this.taskView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);
         this.taskView.PropertySet.Add(BLRAGSync.SOLLETORAppID);
         this.taskView.PropertySet.Add(BLRAGSync.SOLLETORMasterArt);

         this.taskFindView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);

         this.taskFindView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);
         this.taskFindView.PropertySet.Add(BLRAGSync.SOLLETORAppID);
         this.taskFindView.PropertySet.Add(BLRAGSync.SOLLETORMasterArt);
         // RAGtaskCompleteProp is needed here because CheckMovedAufgaben filters on it.
         this.taskFindView.PropertySet.Add(BLRAGSync.RAGtaskCompleteProp);

         this.isInitialized = true;
      }

      /// <summary>
      /// Copies a job row onto an Exchange task. That covers subject, start and due dates,
      /// reminder, status and progress, importance, body with the Automatik block, sensitivity, the
      /// tags and the completion date. The task is saved with AlwaysOverwrite and reloaded, and
      /// then LastChangeDate and LastChangeUser are written back into the row. With isNew, OLLinkID
      /// is set too. Errors are logged with the row's AutoRel, Zeitpunkt and Kurzhinweis.
      /// </summary>
      public void RefreshExchangeAufgabe(DataRow solletorAufgabe, Microsoft.Exchange.WebServices.Data.Task exAufgabe, bool isNew = false)
      {
         try
         {
            // A DBNull Fortschritt becomes an empty string, TryParse fails, and progress is 0. A
            // value such as "40" gives 40.
            int progress = int.TryParse((solletorAufgabe["Fortschritt"] ?? "0").ToString(), out progress) ? progress : 0;
            exAufgabe.Load(this.taskView.PropertySet);
            exAufgabe.Subject = solletorAufgabe["Kurzhinweis"].ToString();
            // Only the first ten characters are compared with the placeholder, so a placeholder
            // day with any time counts as empty and clears the start date. This needs the row's
            // DateTime text to use the same day-month-year layout as the placeholder.
            if (solletorAufgabe["Zeitpunkt"].ToString() == string.Empty || solletorAufgabe["Zeitpunkt"].ToString().Substring(0, 10) == "30.12.1899 00:00:00".Substring(0, 10))
            {
               exAufgabe.StartDate = null;
            }
            else
            {
               exAufgabe.StartDate = (DateTime)solletorAufgabe["Zeitpunkt"];
            }
            if (solletorAufgabe["Frist"].ToString() == string.Empty || solletorAufgabe["Frist"].ToString().Substring(0, 10) == "30.12.1899 00:00:00".Substring(0, 10))
            {
               exAufgabe.DueDate = null;
            }
            else
            {
               exAufgabe.DueDate = (DateTime)solletorAufgabe["Frist"];
            }
            // Without a usable PopUpTime, the reminder is switched off and its time set to the
            // start date, or to now when there is no start date. Otherwise the reminder fires
            // exactly at PopUpTime.
            if (solletorAufgabe["PopUpTime"].ToString() == string.Empty || solletorAufgabe["PopUpTime"].ToString().Substring(0, 10) == "30.12.1899 00:00:00".Substring(0, 10))
            {
               if (exAufgabe.StartDate != null) exAufgabe.ReminderDueBy = (DateTime)exAufgabe.StartDate;
               else exAufgabe.ReminderDueBy = DateTime.Now;
               exAufgabe.IsReminderSet = false;
            }
            else
            {
               exAufgabe.ReminderDueBy = (DateTime)solletorAufgabe["PopUpTime"];
               exAufgabe.ReminderMinutesBeforeStart = 0;
               // The reminder is only switched on when PopUp is true, PoppedUp is false and the
               // job is below 100 percent. In all other cases IsReminderSet keeps the value it was
               // loaded with.
               if (solletorAufgabe["PopUpTime"].ToString() != string.Empty && solletorAufgabe["PopUp"].Equals(true) && !this.syncWorker.GetBoolean(solletorAufgabe["PoppedUp"]))
               {
                  exAufgabe.IsReminderSet = (progress < 100);
               }
            }
            // Status starts at NotStarted. A read row gives InProgress, and a done row forces
            // progress to 100 and so Completed. Example: read, not done, Fortschritt 40 gives
            // InProgress at 40 percent. Done with Fortschritt 40 gives Completed at 100 percent.
            exAufgabe.Status = TaskStatus.NotStarted;
            // DBNull.Value.ToString() is the empty string, so this check only skips DBNull or
            // empty values before GetBoolean.
            if (solletorAufgabe["gelesen"].ToString() != System.DBNull.Value.ToString() && this.syncWorker.GetBoolean(solletorAufgabe["gelesen"]))
            {
               exAufgabe.Status = TaskStatus.InProgress;
            }
            if (solletorAufgabe["erledigt"].ToString() != System.DBNull.Value.ToString() && this.syncWorker.GetBoolean(solletorAufgabe["erledigt"]))
            {
               progress = 100;
            }
            if (progress >= 100)
            {
               exAufgabe.Status = TaskStatus.Completed;
            }
            // An empty priority is written back into the row as 1, so the row also changes here,
            // and it maps to Normal.
            if (solletorAufgabe["Prioritaet"].ToString() == string.Empty)
            {
               solletorAufgabe["Prioritaet"] = 1;
            }
            switch (Convert.ToInt32(solletorAufgabe["Prioritaet"]))
            {
               case 2:
                  exAufgabe.Importance = Importance.High;
                  break;
               case 1:
                  exAufgabe.Importance = Importance.Normal;
                  break;
               default:
                  exAufgabe.Importance = Importance.Low;
                  break;
            }
            exAufgabe.PercentComplete = progress;
            // Für die Automatikel
            String dscr = String.Empty;
            String autoInfo = String.Empty;
            // Builds the address and linked-record block into dscr, which is appended to the body
            // below. autoInfo receives a label that this method does not use further.
            this.GetAutomatikInfo(ref autoInfo, ref dscr, solletorAufgabe, ref exAufgabe);
            int len = 0;
            // A DBNull or otherwise non-byte Aufgabe value makes the cast throw, which leaves len
            // at 0.
            try { len = ((byte[])solletorAufgabe["Aufgabe"]).Length; }
            catch (Exception)
            { }
            // The body is replaced only when there is stored text or an Automatik block. With
            // neither, the Exchange body stays as it was loaded.
            if ((len > 0) || (dscr != String.Empty))
            {
               string bodyCharString = string.Empty;
               for (int i = 0; i < len; i++)
               {
                  // Each byte becomes the character with the same code (0 to 255). The blob is
                  // therefore read as one byte per character, not as UTF-8.
                  bodyCharString += Convert.ToChar(((byte[])solletorAufgabe["Aufgabe"]).GetValue(i)).ToString();
               }
               this.syncWorker.BlobToBody(exAufgabe.Body, bodyCharString + dscr);
            }
            if (this.syncWorker.GetBoolean(solletorAufgabe["Privat"]))
            {
               exAufgabe.Sensitivity = Sensitivity.Private;
            }
            else
            {
               exAufgabe.Sensitivity = Sensitivity.Normal;
            }
            // The dataset ID is written only for a valid AutoRel. MasterArt 0 and this app's ID
            // are always written, which marks the task as one of this app's.
            if (this.syncWorker.IsValidDataSetID(solletorAufgabe["AutoRel"].ToString()))
            {
               exAufgabe.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorAufgabe["AutoRel"]).ToString("B"));
            }
            exAufgabe.SetExtendedProperty(BLRAGSync.SOLLETORMasterArt, 0d);
            exAufgabe.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);

            // Unlike the start-date checks, the whole string is compared here. A completion date
            // is only kept while the job is at 100 percent, otherwise it is cleared.
            if (solletorAufgabe["ErledigtAm"].ToString() != string.Empty && solletorAufgabe["ErledigtAm"].ToString() != "30.12.1899 00:00:00" && progress >= 100)
            {
               exAufgabe.CompleteDate = (DateTime)solletorAufgabe["ErledigtAm"];
            }
            else
            {
               exAufgabe.CompleteDate = null;
            }
            // AlwaysOverwrite replaces the server version even if the task changed in Exchange
            // after the Load above.
            exAufgabe.Update(ConflictResolutionMode.AlwaysOverwrite);

            // Loads again to get the modification time Exchange gave the update. The row then
            // records the same LastModifiedTime that Exchange now reports.
            exAufgabe.Load(taskView.PropertySet);
            solletorAufgabe.BeginEdit();
            if (isNew == true)
            {
               // Only a task created by CreateExchangeAufgabe needs its new link key stored.
               // Existing rows already point at their task.
               solletorAufgabe["OLLinkID"] = this.syncWorker.GetItemOLLinkID(this.currentUser.exTasks.id.ToString(), this.currentUser.solletorJobs.id.ToString(), exAufgabe.Id.ToString());
            }
            // The previous values are kept only so the log entry can show who changed the row
            // last, and when, before this sync.
            String LastChangeUser = solletorAufgabe["LastChangeUser"].ToString();
            String LastChangeDate = solletorAufgabe["LastChangeDate"].ToString();
            solletorAufgabe["LastChangeDate"] = exAufgabe.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss");
            solletorAufgabe["LastChangeUser"] = "*" + this.currentUser.person.ToString();
            solletorAufgabe.EndEdit();
            
            String refreshRaga;
            if(isNew==true)
            {
                refreshRaga = "angelegt";
            }
            else
            {
                refreshRaga = "anpassen";
            }
            String taskDescription = "Exchange Aufgabe " + refreshRaga + " \n\t\tAutoRel: " + solletorAufgabe["AutoRel"] + "\n\t\tZeitpunkt: " + solletorAufgabe["Zeitpunkt"].ToString() + "\n\t\tKurzhinweis: " + solletorAufgabe["Kurzhinweis"].ToString() +
               "\n\t\tLastChangeUser: " + LastChangeUser + "\n\t\tLastChangeDate: " + LastChangeDate + "\n\n";
            this.syncLogger.Log(this.currentUser, taskDescription, EventLogEntryType.SuccessAudit);
         }

         catch (Exception aex)
         {
            String taskDescription = "Fehler bei folgender Aufabe:\n\t\tAutoRel: " + solletorAufgabe["AutoRel"] + "\n\t\tZeitpunkt: " +
                  solletorAufgabe["Zeitpunkt"].ToString() + "\n\t\tKurzhinweis: " + solletorAufgabe["Kurzhinweis"].ToString() + "\n";
            this.syncLogger.Log(this.currentUser, "[RefreshExchangeAufgabe]", aex, taskDescription, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
      }

      /// <summary>
      /// Copies an Exchange task into its job row: subject split, reminder, start and due dates,
      /// status flags, priority, progress, privacy, body and link key. Before it overwrites the
      /// dates of a row that asks for feedback (Ruckmeldung above 0), it records what changed. It
      /// then notifies the row's creator when the job becomes done and when dates moved. The row is
      /// edited inside BeginEdit and EndEdit, and the change reaches the database at the save.
      /// </summary>
      private void RefreshSOLLETORAppAufgabe(DataRow solletorAufgabe, Microsoft.Exchange.WebServices.Data.Task exAufgabe)
      {
         try
         {
            solletorAufgabe.BeginEdit();
            exAufgabe.Load(this.taskView.PropertySet);
            if (exAufgabe.Subject == null)
            {
               exAufgabe.Subject = string.Empty;
            }
            String subText = exAufgabe.Subject.ToString();
            String bodyText = string.Empty;
            String SuffChangeInfo = string.Empty;
            int ruckmeldung = 0;
            // The same split at 100 characters as in CreateSOLLETORAppTask. Here the body part
            // starts at the space itself, and TrimStart removes it.
            if (subText.Length > 100)
            {
               int spCounter = subText.LastIndexOf(' ', 100);
               if ((spCounter <= 0)) spCounter = 100;
               else if ((spCounter >= 98))
               {
                  spCounter = 97;
                  // eine Rückwärtsschau
                  if (subText.LastIndexOf(' ', spCounter) > 0) spCounter = subText.LastIndexOf(' ', spCounter);
               }
               bodyText = "..." + subText.Substring(spCounter).ToString().TrimStart(' ');
               subText = subText.Substring(0, spCounter).ToString() + "...";
            }
            solletorAufgabe["Kurzhinweis"] = subText;

            TimeSpan reminderTime = new TimeSpan(0);
            try
            {
               // Same reminder handling as in CreateSOLLETORAppTask. When ReminderDueBy cannot be
               // read, PopUpTime falls back to the start date at midnight and PopUp and PoppedUp
               // are cleared.
               reminderTime = exAufgabe.ReminderDueBy.TimeOfDay;
               solletorAufgabe["PopUpTime"] = exAufgabe.ReminderDueBy.ToString("yyyy-MM-dd HH:mm:ss");
               if (this.syncWorker.GetBoolean(exAufgabe.IsReminderSet))
               {
                  solletorAufgabe["PoppedUp"] = true;
               }
               else
               {
                  solletorAufgabe["PopUpTime"] = "30.12.1899 00:00:00";
                  solletorAufgabe["PoppedUp"] = false;
               }
            }
            catch (ServiceObjectPropertyException exo)
            {
               System.Console.WriteLine("Obiger fehler \"Microsoft.Exchange.WebServices.Data.ServiceObjectPropertyException\" kann Ignoriert werden!");
               System.Console.WriteLine("Grund ist: " + exo.Message);
               if (exAufgabe.StartDate.HasValue)
               {
                  solletorAufgabe["PopUpTime"] = (exAufgabe.StartDate.Value.Date + reminderTime).ToString("yyyy-MM-dd HH:mm:ss");
               }
               else
               {
                  solletorAufgabe["PopUpTime"] = "30.12.1899 00:00:00";
               }
               solletorAufgabe["PopUp"] = false;
               solletorAufgabe["PoppedUp"] = false;
            }

            // Hier wird nun die Rückmeldefunktion implementiert
            try
            {
               // These comparisons must run before Zeitpunkt and Frist are overwritten below,
               // because they need the row's old dates. Example: the row's Frist is on day A, the
               // task is now due on day B, and a line naming both days is collected.
               ruckmeldung = string.IsNullOrEmpty(solletorAufgabe["Ruckmeldung"].ToString()) ? 0 : Convert.ToInt32(solletorAufgabe["Ruckmeldung"]);
               if (ruckmeldung > 0)
               {
                  // ackern mit Beginndatum geändert
                  if (((DateTime)solletorAufgabe["Zeitpunkt"]).Date.ToShortDateString() != exAufgabe.StartDate.Value.Date.ToShortDateString())
                  {
                     SuffChangeInfo = SuffChangeInfo + "* Beginnt am - vorher " + ((DateTime)solletorAufgabe["Zeitpunkt"]).Date.ToShortDateString() + " - jetzt " + exAufgabe.StartDate.Value.Date.ToShortDateString() + "\r\n";
                  }
                  // ackern mit Fälligdatum geändert
                  if (((DateTime)solletorAufgabe["Frist"]).Date.ToShortDateString() != exAufgabe.DueDate.Value.Date.ToShortDateString())
                  {
                     SuffChangeInfo = SuffChangeInfo + "* Fällig am - vorher " + ((DateTime)solletorAufgabe["Frist"]).Date.ToShortDateString() + " - jetzt " + exAufgabe.DueDate.Value.Date.ToShortDateString() + "\r\n";
                  }
               }
            }
            catch { }

            // A task with only a due date gets that date as its start, so Zeitpunkt is not left at
            // the placeholder. This only changes the loaded object.
            if (!exAufgabe.StartDate.HasValue && exAufgabe.DueDate.HasValue) {
              exAufgabe.StartDate = exAufgabe.DueDate;
            }
            if (exAufgabe.StartDate.HasValue)
            {
               solletorAufgabe["Zeitpunkt"] = (exAufgabe.StartDate.Value.Date + reminderTime).ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
               solletorAufgabe["Zeitpunkt"] = "30.12.1899 00:00:00";
            }

            if (exAufgabe.DueDate.HasValue)
            {
               solletorAufgabe["Frist"] = (exAufgabe.DueDate.Value.Date + reminderTime).ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
               solletorAufgabe["Frist"] = "30.12.1899 00:00:00";
            }

            // The same PercentComplete-to-Status rules as in CreateSOLLETORAppTask, applied to the
            // loaded object only.
            if (exAufgabe.PercentComplete >= 100)
            {
               exAufgabe.Status = TaskStatus.Completed;
            }
            else if (exAufgabe.PercentComplete > 0 && exAufgabe.PercentComplete < 100 && exAufgabe.Status == TaskStatus.Completed)
            {
               exAufgabe.Status = TaskStatus.InProgress;
            }
            else if (exAufgabe.PercentComplete == 0 && exAufgabe.Status == TaskStatus.Completed)
            {
               exAufgabe.Status = TaskStatus.NotStarted;
            }

            switch (exAufgabe.Status)
            {
               case TaskStatus.Completed:
                  // Read before erledigt is overwritten, so the done message goes out only when
                  // the row changes from open to done.
                  bool completedAlready = (this.syncWorker.GetBoolean(solletorAufgabe["erledigt"]));
                  solletorAufgabe["erledigt"] = true;
                  solletorAufgabe["gelesen"] = true;
                  solletorAufgabe["PoppedUp"] = true;
                  solletorAufgabe["FuerPerson"] = this.currentUser.person.ToString();
                  // ErledigtVon and ErledigtAm are only filled the first time. A row already
                  // marked done by someone keeps that person and time.
                  if (solletorAufgabe["ErledigtVon"].ToString() == string.Empty)
                  {
                     solletorAufgabe["ErledigtVon"] = "*" + this.currentUser.person.ToString();
                     solletorAufgabe["ErledigtAm"] = exAufgabe.CompleteDate.Value.ToString("yyyy-MM-dd HH:mm:ss");
                  }
                  // The finally is empty, so an error while sending reaches the outer catch and is
                  // logged there.
                  try { if (!completedAlready && (ruckmeldung > 0)) { this.SendReminderJobDone(solletorAufgabe); } } finally { }
                  break;
               case TaskStatus.NotStarted:
                  solletorAufgabe["gelesen"] = false;
                  solletorAufgabe["erledigt"] = false;
                  break;
               default:
                  solletorAufgabe["gelesen"] = true;
                  solletorAufgabe["erledigt"] = false;
                  solletorAufgabe["PoppedUp"] = true;
                  break;
            }
            switch (exAufgabe.Importance)
            {
               case Importance.High:
                  solletorAufgabe["Prioritaet"] = 2;
                  break;
               case Importance.Normal:
                  solletorAufgabe["Prioritaet"] = 1;
                  break;
               default:
                  solletorAufgabe["Prioritaet"] = 0;
                  break;
            }
            solletorAufgabe["Fortschritt"] = exAufgabe.PercentComplete;
            solletorAufgabe["Privat"] = (exAufgabe.Sensitivity == Sensitivity.Private ? true : false);
            List<string> lstMemo = new List<string>();
            lstMemo.Add(solletorAufgabe["AdressAnsprechpartner"].ToString());
            lstMemo.Add(solletorAufgabe["AdressBezeichnung"].ToString());
            lstMemo.Add(solletorAufgabe["AdressRufnummer"].ToString());
            // The three address fields are passed to BodyToBlob together with the overflow text
            // and the task body.
            solletorAufgabe["Aufgabe"] = this.syncWorker.BodyToBlob(bodyText, exAufgabe.Body.Text, lstMemo.ToArray());
            solletorAufgabe["OLLinkID"] = this.syncWorker.GetItemOLLinkID(this.currentUser.exTasks.id.ToString(), this.currentUser.solletorJobs.id.ToString(), exAufgabe.Id.ToString());
            solletorAufgabe["FuerPerson"] = this.currentUser.person.ToString();
            String LastChangeUser = solletorAufgabe["LastChangeUser"].ToString();
            String LastChangeDate = solletorAufgabe["LastChangeDate"].ToString();
            solletorAufgabe["LastChangeDate"] = (exAufgabe.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss"));
            solletorAufgabe["LastChangeUser"] = this.currentUser.personSync.ToString();
            solletorAufgabe.EndEdit();

            // Rückmeldung: nun die Botschaft absetzen
            if (SuffChangeInfo != "") this.SendReminderJobDateChanged(solletorAufgabe, SuffChangeInfo);
            String taskDescription = "SOLLETOR App Aufgabe aktualisiert\n" + this.logInfo + "\t\tAutoRel: " + solletorAufgabe["AutoRel"].ToString() + "\n\t\tZeitpunkt: " +
               solletorAufgabe["Zeitpunkt"].ToString() + "\n\t\tKurzhinweis: " + solletorAufgabe["Kurzhinweis"].ToString() +
               "\n\t\tLastChangeUser: " + LastChangeUser + "\n\t\tLastChangeDate: " + LastChangeDate + "\n\n";
            this.syncLogger.Log(this.currentUser, taskDescription, EventLogEntryType.SuccessAudit);
         }

         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[RefreshSOLLETORAppAufgabe]", aex, string.Empty, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
      }

      /// <summary>
      /// Used in sync mode 1, where task content must not reach the row. Only OLLinkID and
      /// LastChangeDate/LastChangeUser are updated from the task, and logInfo goes into the log
      /// entry.
      /// </summary>
      private void RefreshSOLLETORAppAufgabeOLLinkID(DataRow solletorAufgabe, Microsoft.Exchange.WebServices.Data.Task exAufgabe)
      {
         try
         {
            solletorAufgabe.BeginEdit();
            exAufgabe.Load(this.taskView.PropertySet);
            if (exAufgabe.Subject == null)
            {
               exAufgabe.Subject = string.Empty;
            }
            String subText = exAufgabe.Subject.ToString();
            String bodyText = string.Empty;
            String SuffChangeInfo = string.Empty;
            solletorAufgabe["OLLinkID"] = this.syncWorker.GetItemOLLinkID(this.currentUser.exTasks.id.ToString(), this.currentUser.solletorJobs.id.ToString(), exAufgabe.Id.ToString());
            String LastChangeUser = solletorAufgabe["LastChangeUser"].ToString();
            String LastChangeDate = solletorAufgabe["LastChangeDate"].ToString();
            solletorAufgabe["LastChangeDate"] = (exAufgabe.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss"));
            solletorAufgabe["LastChangeUser"] = this.currentUser.personSync.ToString();
            solletorAufgabe.EndEdit();
            if (SuffChangeInfo != "") this.SendReminderJobDateChanged(solletorAufgabe, SuffChangeInfo);
            String taskDescription = "SOLLETOR App Aufgabe OLLinkID aktualisiert\n" + this.logInfo + "\t\tAutoRel: " + solletorAufgabe["AutoRel"].ToString() + "\n\t\tZeitpunkt: " +
               solletorAufgabe["Zeitpunkt"].ToString() + "\n\t\tKurzhinweis: " + solletorAufgabe["Kurzhinweis"].ToString() +
               "\n\t\tLastChangeUser: " + LastChangeUser + "\n\t\tLastChangeDate: " + LastChangeDate + "\n\n";
            this.syncLogger.Log(this.currentUser, taskDescription, EventLogEntryType.SuccessAudit);
         }

         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[RefreshSOLLETORAppAufgabeOLLinkID]", aex, string.Empty, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
      }

      /// <summary>
      /// Builds the "Automatik Info" block: the address fields and, when SOLLETORAppUseData is on, the
      /// linked file or customer from the MasterApp tables. Returns true when the block changed
      /// AutomatikBody. Lookup errors go to the console only and never stop the refresh.
      /// </summary>
      private Boolean GetAutomatikInfo(ref String AutomatikInfo, ref String AutomatikBody, DataRow solletorAufgabe, ref Microsoft.Exchange.WebServices.Data.Task exAufgabe)
      {
         int automNr = 0;
         // The incoming body is kept so the return value can tell whether anything was added.
         string tmpBody = AutomatikBody;
         Boolean useMaster = BLRAGSync.SOLLETORAppUseData;

         // The label comes from the configured app name. solletorApp is read again from the row's
         // MasterApp when SOLLETORAppUseData is on.
         BLSolletorApp solletorApp = this.syncWorker.GetOnlySolletorAppID(BLRAGSync.SOLLETORAppName);
         AutomatikInfo = solletorApp.ToString() + " Aufgabe";
         if (!string.IsNullOrEmpty(solletorAufgabe["AdressBezeichnung"].ToString())) AutomatikBody = AutomatikBody + "\rAdresse: " + solletorAufgabe["AdressBezeichnung"].ToString();
         if (!string.IsNullOrEmpty(solletorAufgabe["AdressAnsprechpartner"].ToString())) AutomatikBody = AutomatikBody + "\rAnsprechpartner: " + solletorAufgabe["AdressAnsprechpartner"].ToString();
         // The en dash in phone numbers is replaced with a plain hyphen.
         if (!string.IsNullOrEmpty(solletorAufgabe["AdressRufnummer"].ToString())) AutomatikBody = AutomatikBody + "\rTelefon: " + solletorAufgabe["AdressRufnummer"].ToString().Replace("–", "-");
         if (useMaster)
         {
            try
            {
               solletorApp = this.syncWorker.GetOnlySolletorAppID(solletorAufgabe["MasterApp"].ToString());
               DataSet dataSet = new DataSet("MasterApp");
               switch (solletorApp)
               {
                  case BLSolletorApp.WinEVVIREN:
                  case BLSolletorApp.InsoEVVIREN:
                     // AddOn1_Art chooses the file table: 1 is Notarakten, 2 is InsoAkte, and any
                     // other value is Akten, each looked up by AddOn1_Link. The first two are only
                     // read when their table exists. Otherwise dataSet stays the empty new DataSet
                     // and nothing is appended.
                     automNr = int.TryParse((solletorAufgabe["AddOn1_Art"]).ToString(), out automNr) ? automNr : 0;
                     switch (automNr)
                     {
                        case 1:
                           if (BLRAGSync.ExistTableNotarAkten)
                           {
                              AutomatikInfo = AutomatikInfo + " (Notariat)";
                              dataSet = DANotarakten.Select(SqlEnum.NONE, null, (Guid)solletorAufgabe["AddOn1_Link"]);
                           }
                           break;
                        case 2:
                           if (BLRAGSync.ExistTableInsoAkte)
                           {
                              dataSet = DAInsoAkte.Select(SqlEnum.NONE, null, (Guid)solletorAufgabe["AddOn1_Link"]);
                           }
                           break;
                        default:
                            dataSet = DAAkten.Select(SqlEnum.NONE, null, (Guid)solletorAufgabe["AddOn1_Link"]);
                           break;
                     }
                     break;
                  case BLSolletorApp.SOLLETOR32:
                     // For SOLLETOR32, AddOn1_Art values 1 to 5 choose Haendler, Interessenten,
                     // Adressen, XKunden or DEMALKunden. Any other value chooses the customer
                     // table. All are looked up by MasterLink and only read when their table
                     // exists.
                     automNr = int.TryParse((solletorAufgabe["AddOn1_Art"]).ToString(), out automNr) ? automNr : 0;
                     switch (automNr)
                     {
                        case 1:
                           if (BLRAGSync.ExistTableHaendler) dataSet = DAHaendler.Select(SqlEnum.NONE, null, (Guid)solletorAufgabe["MasterLink"]);
                           break;
                        case 2:
                           if (BLRAGSync.ExistTableInteressenten) dataSet = DAInteressenten.Select(SqlEnum.NONE, null, (Guid)solletorAufgabe["MasterLink"]);
                           break;
                        case 3:
                           if (BLRAGSync.ExistTableAdressen) dataSet = DAAdressen.Select(SqlEnum.NONE, null, (Guid)solletorAufgabe["MasterLink"]);
                           break;
                        case 4:
                           if (BLRAGSync.ExistTableXKunden) dataSet = DAXKunden.Select(SqlEnum.NONE, null, (Guid)solletorAufgabe["MasterLink"]);
                           break;
                        case 5:
                           if (BLRAGSync.ExistTableDEMALKunden) dataSet = DADEMALKunden.Select(SqlEnum.NONE, null, (Guid)solletorAufgabe["MasterLink"]);
                           break;
                        default:
                           if (BLRAGSync.ExistTableSOLLETORKunden) dataSet = DARAGKunden.Select(SqlEnum.NONE, null, (Guid)solletorAufgabe["MasterLink"]);
                           break;
                     }
                     break;
               }
               try
               {
                  // Details are added only when the lookup returned exactly one table with exactly
                  // one row. A missing or ambiguous record adds nothing.
                  if (dataSet != null && (dataSet.Tables.Count == 1 && (dataSet.Tables[0].Rows.Count == 1)))
                  {
                     if ((solletorApp == BLSolletorApp.WinEVVIREN) || (solletorApp == BLSolletorApp.InsoEVVIREN))
                     {
                        switch (automNr)
                        {
                           case 1:
                              String Sache = dataSet.Tables[0].Rows[0]["Sache"].ToString();
                              string Registernr = dataSet.Tables[0].Rows[0]["RegisterNr"].ToString();
                              string Notariat = dataSet.Tables[0].Rows[0]["NotariatNr"].ToString();
                              string Referat = dataSet.Tables[0].Rows[0]["Referat"].ToString();
                              AutomatikBody = AutomatikBody + "\rSache: " + Sache + "\rRegNr: " + Registernr + "\rNotariat: " + Notariat + "\rReferat: " + Referat;
                              break;
                           case 2:
                              String SacheInso = dataSet.Tables[0].Rows[0]["Sache"].ToString();
                              string Suchbegriff = dataSet.Tables[0].Rows[0]["Suchbegriff"].ToString();
                              AutomatikBody = AutomatikBody + "\rSache: " + SacheInso + "\rRegNr: " + Suchbegriff;
                              break;
                           default:
                              String Sache2 = dataSet.Tables[0].Rows[0]["Sache"].ToString();
                              string Registernr2 = dataSet.Tables[0].Rows[0]["RegNr"].ToString();
                              string Referat2 = dataSet.Tables[0].Rows[0]["Referat"].ToString();
                              AutomatikBody = AutomatikBody + "\rSache: " + Sache2 + "\rRegNr: " + Registernr2 + "\rReferat: " + Referat2;
                              break;
                        }
                     }
                     else if (solletorApp == BLSolletorApp.SOLLETOR32)
                     {
                        AutomatikBody = AutomatikBody + "\r\rAnschrift:\r" + dataSet.Tables[0].Rows[0]["Strasse"].ToString() + "\r" + dataSet.Tables[0].Rows[0]["PLZ"].ToString() + " " + dataSet.Tables[0].Rows[0]["Ort"].ToString();
                        // Land is appended for every customer kind except 3, the Adressen table.
                        if (automNr != 3) AutomatikBody = AutomatikBody + "\r" + dataSet.Tables[0].Rows[0]["Land"].ToString();
                     }
                  }
               }
               catch (Exception exx) { System.Console.WriteLine(exx.Message); }
            }
            catch (Exception ex) { System.Console.WriteLine(ex.Message); }
         }
         // A non-empty block is framed by a header line and a footer line that both name
         // solletorApp. Example: with only AdressBezeichnung "A", the result is that name line
         // framed by the two lines.
         if (AutomatikBody != "") { AutomatikBody = string.Format("\r\r------------ {0} - Automatik Info ------------\r", solletorApp) + AutomatikBody + string.Format("\r\r------------ {0} - Automatik Info ------------\r", solletorApp); }
         return tmpBody != AutomatikBody ;
      }

      /// <summary>
      /// Picks the sync action for one job row by searching the Exchange folder for tasks with this
      /// row's dataset ID, an empty one, or an older form of it. The matches are then tested in
      /// order: same dataset ID and link, a missing dataset ID with the same link, an unknown link,
      /// and a dataset ID absent from dsJobs. After the loop, several matches can still lead to
      /// creating or deleting. It returns as soon as a rule applies. Errors are logged with the row
      /// and item numbers, and the action stays as constructed.
      /// </summary>
      public BLRAGSync.TSyncItemInfo RequestItemInfo(DataRow solletorAufgabe, int datensatzNr)
      {
         BLRAGSync.TSyncItemInfo info = new BLRAGSync.TSyncItemInfo(solletorAufgabe);
         int item = 0;
         logInfo = string.Empty;
         Boolean DataSetIDexists = false;
         try
         {
            if (!this.isInitialized)
            {
               this.Init();
            }
            // Body is taken out because EWS FindItems does not accept Body in its property set. It
            // is added back after the search and again in the finally block, which also runs on
            // every early return.
            this.taskView.PropertySet.Remove(ItemSchema.Body);
            SearchFilterCollection dataSetIDTerm = new SearchFilterCollection(LogicalOperator.Or);
            dataSetIDTerm.Add(new IsEqualTo(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorAufgabe["AutoRel"]).ToString("B")));
            dataSetIDTerm.Add(new IsEqualTo(BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));
            // When no task is found for the row's AutoRel, CheckSOLLETORDataSetID_OldValue may
            // turn the ID into another text form, which is then also searched for. DataSetIDexists
            // is set through the ref argument.
            if (!this.syncWorker.CheckSOLLETORDataSetID_ItemExists((Guid)solletorAufgabe["AutoRel"], this.currentUser.exTasks.id, solletorAufgabe["LastChangeDate"].ToString(), ref DataSetIDexists))
            {
               String dataSetID = solletorAufgabe["AutoRel"].ToString();
               if (this.syncWorker.CheckSOLLETORDataSetID_OldValue(ref dataSetID, this.currentUser.exTasks.id))
               {
                  dataSetIDTerm.Add(new IsEqualTo(BLRAGSync.SOLLETORDataSetID, dataSetID));
               }
            }
            // A row reported as already in step returns the info as constructed, and GetTaskInfo
            // changes nothing.
            if (DataSetIDexists)      // Esit schon synchron
            {
               if (this.debugJobs)
               {
                  string debugMessage = "Ist Syncron!\n";
                  this.syncLogger.Log(this.currentUser, debugMessage, EventLogEntryType.Information);
               }
               return info;
            }

            // Only tasks without MasterArt or with MasterArt 0 take part, combined by And with the
            // dataset ID terms.
            SearchFilterCollection searchCollection = new SearchFilterCollection(LogicalOperator.Or);
            searchCollection.Add(new Not(new Exists(BLRAGSync.SOLLETORMasterArt)));
            searchCollection.Add(new IsEqualTo(BLRAGSync.SOLLETORMasterArt, 0d));

            SearchFilterCollection termCollectionFinal = new SearchFilterCollection(LogicalOperator.And);
            termCollectionFinal.Add(dataSetIDTerm);
            termCollectionFinal.Add(searchCollection);

            FindItemsResults<Item> findResults = BLRAGSync.WebService.EWSRR.FindItems(this.currentUser.exTasks.id, termCollectionFinal, this.taskView);
            this.taskView.PropertySet.Add(ItemSchema.Body);

            Boolean singleItem = findResults.Items.Count == 1;
            Boolean sameDataSetID = false;
   
            int progress = int.TryParse((solletorAufgabe["Fortschritt"] ?? "0").ToString(), out progress) ? progress : 0;

            // No task found. Open rows with aufgabeNFOption on get CreateExchange when they have
            // no OLLinkID or exTasks.sameLast is false (modes 0 and 1), and DeleteSOLLETOR when
            // they have a link, sameLast is true and the mode is not 1. These conditions exclude
            // each other. Without the option, an open row always gets CreateExchange. Done rows
            // get nothing.
            if (findResults.Items.Count <= 0)
            {
               if (!this.syncWorker.GetBoolean(solletorAufgabe["erledigt"]))
               {
                  if (this.currentUser.aufgabeNFOption)
                  {
                     if ((string.IsNullOrEmpty(solletorAufgabe["OLLinkID"].ToString()) || this.currentUser.exTasks.sameLast == false) && ((this.currentUser.aufgabeSyncModeOption == 0) || (this.currentUser.aufgabeSyncModeOption == 1)))
                     {
                        info.syncAction = BLRAGSync.SyncActions.CreateExchange;
                     }
                     if ((this.currentUser.aufgabeSyncModeOption != 1) && !(string.IsNullOrEmpty(solletorAufgabe["OLLinkID"].ToString())) && this.currentUser.exTasks.sameLast == true)
                     {
                        info.syncAction = BLRAGSync.SyncActions.DeleteSOLLETOR;
                     }
                  }
                  else
                  {
                     info.syncAction = BLRAGSync.SyncActions.CreateExchange;
                  }
               }
               return info;
            }
            foreach (Microsoft.Exchange.WebServices.Data.Task exchangeTask in findResults)
            {
               // Counts the examined tasks so the error log can name the item that failed.
               item++;
               exchangeTask.Load(this.taskView.PropertySet);
               info.exchangeTask = exchangeTask;
               // Tasks with MasterArt 99 are skipped, but info.exchangeTask already points at
               // them.
               if (this.syncWorker.GetExtendedProperty(exchangeTask, BLRAGSync.SOLLETORMasterArt, string.Empty).Equals(99d))
               {
                  continue;
               }
               info.exchangeLinkID = this.syncWorker.GetItemOLLinkID(this.currentUser.exTasks.id.ToString(), this.currentUser.solletorJobs.id.ToString(), exchangeTask.Id.ToString());
               info.exchangeSOLLETORDataSetID = new Guid(this.syncWorker.GetExtendedProperty(exchangeTask, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));
               // The single & evaluates both sides. The dataset ID only counts as equal when it
               // also passes IsValidDataSetID, so an empty-GUID stamp never matches.
               info.sameDataSetID = solletorAufgabe["AutoRel"].ToString() == info.exchangeSOLLETORDataSetID.ToString() & this.syncWorker.IsValidDataSetID(info.exchangeSOLLETORDataSetID.ToString());
               info.sameLinkID = solletorAufgabe["OLLinkID"].ToString() != string.Empty & solletorAufgabe["OLLinkID"].ToString() == info.exchangeLinkID;

               // Erste und 100% richtige Entscheidung: die DataSetID im Exchange und die in SOLLETOR sind gleich, dann Inhalte aktualisieren: es sei denn:
               // ist die OLLinkID in SOLLETOR derzeit leer, dann nur die LinkID tragen
               sameDataSetID = info.sameDataSetID & (info.sameLinkID | solletorAufgabe["OLLinkID"].ToString() == string.Empty);
               if (sameDataSetID)
               {
                  // When the row has no OLLinkID yet, GetTaskInfo first stamps the task with the
                  // row's AutoRel.
                  info.setDataSetID = (solletorAufgabe["OLLinkID"].ToString() == String.Empty);

                  // LastModifier gives "SOLLETOR App", "Exchange" or "nochanges". Any other value
                  // leaves the action unset.
                  switch (this.syncWorker.LastModifier(this.currentUser, solletorAufgabe["LastChangeUser"].ToString(), solletorAufgabe["LastChangeDate"], exchangeTask.LastModifiedTime))
                  {
                     case ("SOLLETOR App"):
                        // Sync mode 2 never writes row changes to Exchange, so it reloads the row
                        // from the task instead.
                        if (this.currentUser.aufgabeSyncModeOption != 2)
                        {
                           info.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                        }
                        else
                        {
                           this.syncLogger.Log(this.currentUser, "Da nur VON Exchange synchronisiert wird, werden die Änderungen aus SOLLETOR App verworfen");
                           info.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                        }
                        break;
                     case ("Exchange"):
                        if (this.currentUser.aufgabeSyncModeOption == 1)
                        {
                           this.syncLogger.Log(this.currentUser, "Da nur NACH Exchange synchronisiert wird, werden die Änderungen aus Exchange verworfen");
                           info.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                        }
                        else
                        {
                           info.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                        }
                        break;
                     case ("nochanges"):
                        // Reads this app's ID from the task. When the task lacks MasterArt,
                        // belongs to another app ID or OldAutoRelDetected is set, the tags are
                        // written again (setDataSetID) and the row is refreshed even without
                        // changes.
                        double exchangeSOLLETORAppID = Convert.ToDouble(exchangeTask[BLRAGSync.SOLLETORAppID]);
                        if (this.syncWorker.GetExtendedProperty(exchangeTask, BLRAGSync.SOLLETORMasterArt, string.Empty).Equals(string.Empty) || exchangeSOLLETORAppID != BLRAGSync.SOLLETORApplicationID || this.syncWorker.OldAutoRelDetected)
                        {
                            info.exchangeTask = exchangeTask;
                           info.setDataSetID = true;
                           info.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                        }
                        break;
                  }
                  // The first task with the same dataset ID decides, and any further matches are
                  // not looked at.
                  return info;

               }

               // Zweite Entscheidung: Wenn die Mastersart in der inc. Aufgabe gesetzt ist, und ich bisher keine solletor_id vergeben habe, dann muss
               // meine LinkID noch auf die 'fremde' inc. Aufgabe eingetragen werden.
               if (solletorAufgabe["OLLinkID"].ToString() == string.Empty && (info.sameDataSetID))
               {
                  this.logInfo = "SOLLETOR App Aufgabe OLLinkID nachtragen:" + info.exchangeLinkID;
                  if (this.debugJobs)
                  {
                     string aufgabelinkId = solletorAufgabe["AutoRel"].ToString();
                     this.logInfo = "Wenn SOLLETOR App Aufgabe noch keine OLLinkID besitzt...\n" + "Kein 100% Treffer bei SOLLETORDataSetID:" + info.exchangeSOLLETORDataSetID.ToString() + " ~ AutoRel:" + aufgabelinkId + "\n..." + this.logInfo;
                  }
                  this.syncLogger.Log(this.currentUser, this.logInfo, EventLogEntryType.SuccessAudit);
                  info.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                  return info;
               }

               // Dritte Entscheidung: Wenn meine SOLLETORDataSetID leer ist und die LinkIDs aber gleich sind
               if (!this.syncWorker.IsValidDataSetID(info.exchangeSOLLETORDataSetID.ToString()) && (info.sameLinkID) && !this.syncWorker.GetBoolean(solletorAufgabe["erledigt"]))
               {
                  if (this.debugJobs)
                  {
                     this.logInfo = "Wenn Exchange Aufgabe noch keine SOLLETORDataSetID besitzt, dann...\nKein 100% Treffer bei EXLinkId:" + info.exchangeLinkID + " - OLLinkID:" + solletorAufgabe["OLLinkID"].ToString() + "\n..." + this.logInfo;
                     this.syncLogger.Log(this.currentUser, this.logInfo, EventLogEntryType.SuccessAudit);
                  }
                  info.exchangeTask = exchangeTask;
                  info.setDataSetID = true;
                  info.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                  return info;
               }

               // Vierte Entscheidung: Wenn ich keine SOLLETORDataSetID habe, dann weiter nach der LinkID schauen...
               if (!this.syncWorker.IsValidDataSetID(info.exchangeSOLLETORDataSetID.ToString()))
               {
                  // Example: the task's link key L matches no row in dsJobs, and the mode is not
                  // 1, so a new row is made. GetTaskInfo passes the current row, but
                  // CreateSOLLETORAppTask then adds a separate new row and does not change the
                  // passed one.
                  DataRow[] rows = this.currentUser.dsJobs.Tables[this.tasksTable].Select("OLLinkID='" + info.exchangeLinkID + "'");
                  // Wenn die im inc. suchtabellen-Dataset-sync-User-Profil  nicht vorhanden ist, dann neu anlegen
                  if (rows.Length == 0 && (this.currentUser.aufgabeSyncModeOption != 1))
                  {
                     info.syncAction = BLRAGSync.SyncActions.CreateSOLLETOR;
                     return info;
                  }
               }

               // Fünfte Entscheidung: Hat die Exchange Aufgabe eine SOLLETORDataSetID, die unter SOLLETOR nicht vorhanden ist, dann in Exchange löschen
               if (this.syncWorker.IsValidDataSetID(info.exchangeSOLLETORDataSetID.ToString()))
               {
                  string aDataSetId = info.exchangeSOLLETORDataSetID.ToString();
                  // Only the rows loaded into dsJobs are searched. A valid dataset ID that none of
                  // them has as AutoRel leads to deleting the task, unless its MasterArt is 99.
                  DataRow[] foundRows = this.currentUser.dsJobs.Tables[this.tasksTable].Select("AutoRel='" + aDataSetId + "'");
                  if (foundRows.Length == 0)
                  {
                     // The value read here is MasterArt, despite the variable name. Either way the
                     // method returns with this task.
                     double exchangeSOLLETORAppID = this.syncWorker.GetExtendedProperty(exchangeTask, BLRAGSync.SOLLETORMasterArt);
                     if (exchangeSOLLETORAppID != 99)
                     {
                        info.syncAction = BLRAGSync.SyncActions.DeleteExchange;
                     }
                     return info;
                  }
               }
            }
            // Reached after the loop. With several matches, no sameDataSetID hit, a row that has
            // no link or is below 100 percent with aufgabeNFOption off, and a last examined
            // dataset ID different from AutoRel, a new Exchange task is created.
            if (!singleItem && !sameDataSetID && (solletorAufgabe["OLLinkID"].ToString() == string.Empty || (progress < 100 && !this.currentUser.aufgabeNFOption)) && info.exchangeSOLLETORDataSetID.ToString() != solletorAufgabe["AutoRel"].ToString())
            {
               info.syncAction = BLRAGSync.SyncActions.CreateExchange;
               return info;
            }
            // With several matches, an existing link, aufgabeNFOption on and exTasks.sameLast
            // true, the row itself is deleted.
            if (!singleItem && !sameDataSetID && (!(string.IsNullOrEmpty(solletorAufgabe["OLLinkID"].ToString())) && this.currentUser.aufgabeNFOption))
            {
               if (this.currentUser.exTasks.sameLast == true)
               {
                  info.syncAction = BLRAGSync.SyncActions.DeleteSOLLETOR;
               }
            }
         }

         catch (Exception aex)
         {
            string logText = "[RequestItemInfo]\n" + "Folgender Fehler trat bei Benutzer " + this.currentUser.person + " auf:" + "\nDatensatz: " +
               datensatzNr.ToString() + "\nItem:" + item.ToString() + "\n" + aex.Message;
            this.syncLogger.Log(this.currentUser, logText, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
         finally
         {
            this.taskView.PropertySet.Add(ItemSchema.Body);
         }
         return info;
      }

      /// <summary>
      /// Sends an internal message from the syncing person to the row's CreateUser when a job
      /// became done, naming the person it is for, the due date as dd.MM.yyyy and the Kurzhinweis.
      /// A Frist that is not a DateTime throws, and the error goes to the caller's catch.
      /// </summary>
      private void SendReminderJobDone(DataRow solletorAppAufgabe)
      {
         BLSystemMessage sendMessage = new BLSystemMessage();
         string fristDate = ((DateTime)solletorAppAufgabe["Frist"]).Date.ToString("dd.MM.yyyy");
         sendMessage.Msg.Message = "Folgender Job wurde von " + this.currentUser.person + " erledigt:\r\n" +
                                   "Für: " + solletorAppAufgabe["FuerPerson"].ToString() + " - Fällig am: " + fristDate + " - Beschreibung: " + solletorAppAufgabe["Kurzhinweis"].ToString();
         sendMessage.Msg.Sender = this.currentUser.person;
         sendMessage.Msg.Reciever = solletorAppAufgabe["CreateUser"].ToString();
         sendMessage.SendInternalMessage(sendMessage.Msg);
      }

      /// <summary>
      /// Like SendReminderJobDone, but the text carries the date-change lines collected in
      /// RefreshSOLLETORAppAufgabe instead of the due date.
      /// </summary>
      private void SendReminderJobDateChanged(DataRow solletorAppAufgabe, string ResponseDateChangeInfo)
      {
         BLSystemMessage sendMessage = new BLSystemMessage();
         string fristDate = ((DateTime)solletorAppAufgabe["Frist"]).Date.ToString("dd.MM.yyyy");
         sendMessage.Msg.Message = "Folgender Job wurde von " + this.currentUser.person + " verändert:\r\n" +
                                   "Für: " + solletorAppAufgabe["FuerPerson"].ToString() + " - Beschreibung: " + solletorAppAufgabe["Kurzhinweis"].ToString() + "\r\n" + ResponseDateChangeInfo;
         sendMessage.Msg.Sender = this.currentUser.person;
         sendMessage.Msg.Reciever = solletorAppAufgabe["CreateUser"].ToString();
         sendMessage.SendInternalMessage(sendMessage.Msg);
      }

      /// <summary>
      /// Acts only when dsJobs has pending changes, that is added, edited or deleted rows. It hands
      /// dsJobs to DAJobs.Select in TABLE mode twice, and the second call's result becomes the new
      /// dsJobs, which CheckMovedAufgaben then searches. On error, dsJobs keeps its pending changes
      /// and the run is marked failed.
      /// </summary>
      public void SetSOLLETORAufgabeChanges()
      {
         if (this.currentUser.dsJobs.HasChanges())
         {
            try
            {
               DAJobs.Select(SqlEnum.TABLE, this.currentUser.dsJobs, Guid.Empty);
               this.currentUser.dsJobs = DAJobs.Select(SqlEnum.TABLE, this.currentUser.dsJobs, Guid.Empty);
               // Marks the row loop as finished. The old index would not fit the newly returned
               // table.
               this.currentSOLLETORTaskIndex = -1;
            }

            catch (Exception aex)
            {
               this.syncLogger.Log(this.currentUser, "[SetSOLLETORAufgabeChanges]", aex, null, EventLogEntryType.FailureAudit);
               this.syncAufgabeSuccess = false;
            }
         }
      }

      /// <summary>
      /// Stamps the task with the row's AutoRel in braces format and this app's ID, and saves it at
      /// once with AlwaysOverwrite. logInfo records this for the following refresh log entry. There
      /// is no try here, so a failure goes up to Synchronize's catch.
      /// </summary>
      public void SetSOLLETORDataSetID(DataRow solletorAufgabe, Microsoft.Exchange.WebServices.Data.Task exAufgabe)
      {
         this.logInfo = "\t\tExchange Aufgabe SOLLETORDataSetID nachtragen\n";
         exAufgabe.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorAufgabe["AutoRel"]).ToString("B"));
         exAufgabe.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);
         exAufgabe.Update(ConflictResolutionMode.AlwaysOverwrite);
      }

      /// <summary>
      /// Runs one full task sync for syncUser and returns whether every step succeeded. The order
      /// matters: loading rows, importing new Exchange tasks, handling each row, saving, and
      /// finally CheckMovedAufgaben, which needs the saved table.
      /// </summary>
      public bool Synchronize(SyncAccount syncUser)
      {
         if (!this.isInitialized)
         {
            this.Init();
         }
         this.currentUser = syncUser;
         // Debug logging is on when BLRAGSync.DevDebug is one of the listed values or the person
         // is a debug user.
         if (Array.IndexOf(new int[] { 5, 15 }, BLRAGSync.DevDebug) > -1 || this.syncWorker.GetActDebugUser(this.currentUser.person))
         {
            this.debugJobs = true;
         }
         else
         {
            this.debugJobs = false;
         }
         try
         {
            this.syncAufgabeSuccess = true;

            // Hier beginnt der Weg in die Synchronisierung
            this.GetSOLLETORAufgaben();
            // Sync mode 1 never creates rows from Exchange tasks, so the import is skipped.
            if (this.currentUser.aufgabeSyncModeOption != 1)
            {
               this.CreateNewEXTasksInSOLLETOR();
            }
            DataRow solletorTask = null;
            this.currentSOLLETORTaskIndex = 0;
            // Rows.Count is read on each pass, so rows added before or during the loop are handled
            // too. An exception escaping GetTaskInfo ends the loop and also skips the save below.
            // CheckMovedAufgaben still runs.
            while (this.currentSOLLETORTaskIndex < this.currentUser.dsJobs.Tables[this.tasksTable].Rows.Count)
            {
               solletorTask = this.currentUser.dsJobs.Tables[this.tasksTable].Rows[this.currentSOLLETORTaskIndex];
               if (this.debugJobs)
               {
                  string taskCounter = Convert.ToString(this.currentSOLLETORTaskIndex + 1);
                  string taskCount = this.currentUser.dsJobs.Tables[this.tasksTable].Rows.Count.ToString();
                  string debugMessage = "prüfe " + taskCounter + "/" + taskCount + " für " + this.currentUser.person + "\n\t\t" + "AutoRel: " +
                     solletorTask["AutoRel"].ToString() + "\n\t\tZeitpunkt: " + solletorTask["Zeitpunkt"] + "\n\t\tKurzhinweis: " + solletorTask["Kurzhinweis"].ToString() + "\n\n";
                  this.syncLogger.Log(this.currentUser, debugMessage, EventLogEntryType.Information);
               }
               this.GetTaskInfo(solletorTask, this.currentSOLLETORTaskIndex + 1);
               // On a stop request the loop ends early, but the rows handled so far are still
               // saved.
               if (BLRAGSync.StopService)
               {
                  break;
               }
               this.currentSOLLETORTaskIndex++;
            }
            this.SetSOLLETORAufgabeChanges();
         }

         catch (Exception aex)
         {
            this.syncLogger.Log(this.currentUser, "[Aufgaben.Synchronize]", aex, null, EventLogEntryType.FailureAudit);
            this.syncAufgabeSuccess = false;
         }
         // Runs outside the try, after a save or after a caught error, and its own failures also
         // clear the success flag.
         this.CheckMovedAufgaben();
         return this.syncAufgabeSuccess;
      }
   }
}
