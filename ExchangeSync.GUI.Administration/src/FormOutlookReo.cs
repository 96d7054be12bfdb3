using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ExchangeSync.BL;
using ExchangeSync.Exchange;
using Microsoft.Exchange.WebServices.Data;
using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Shared.DA.Evviren;

namespace ExchangeSync.GUI.Administration
{
  public class FormOutlookReo : Form
  {
    private BLCrypt cryptWorker = new BLCrypt();
    private BLLogger logWorker = new BLLogger();
    private BLSyncExchangeWork syncWorker = new BLSyncExchangeWork();
    private BLServiceSettings CurrentEWSConnection = new BLServiceSettings();
    private CheckedListBox chklResetAppointments;
    private bool AbortDelete = false;
    private bool IsRunning = false;
    public bool IsDeleteMode = false;
    private DataRow actUserAccount = null;
    private DataSet dsUserAccountList = null;
    private ExchangeService eWSRR = null;
    private FolderView view = new FolderView(1000000);
    private List<FormOutlookReo.resetFolder> ResetFolderList = new List<FormOutlookReo.resetFolder>();
    private bool NoMailBox = false;
    private Panel pnlButtons;
    private Shared.GUI.Controls.btnSingle btnExit;
    private Shared.GUI.Controls.btnSingle btnOutlookReoCancel;
    private Shared.GUI.Controls.btnSingle btnOutlookReoOK;
    private GroupBox grpAppointments;
    private GroupBox grpTasks;
    private GroupBox grpContacts;
    private CheckedListBox chklResetTasks;
    private CheckedListBox chklResetContacts;
    private Shared.GUI.Controls.btnSingle btnRefresh;
    private Label lblActionInfo;
    private ProgressBar prbOutlookReo;
    private ProgressBar prbDeleted;
    private GroupBox grpActionState;
    private Timer timerRead;
    private GroupBox grpAccountInfo;
    private RadioButton rdDoWithOutReo;
    private RadioButton rdDoAfterReo;
    private CheckBox chkDeleteData;
    private Label lblOutlookReoInfo;
    private string formActionDesc = "";
    private string logFileIdentifier = null;
    private string AbortReason = "";
    private StreamWriter userLogbuch = null;
    private SearchFilter.SearchFilterCollection filter = new SearchFilter.SearchFilterCollection(LogicalOperator.Or);
    private SyncAccount currentUser = new SyncAccount();
    private IContainer components = null;

    /// <summary>
    /// The form auto-sizes with GrowAndShrink, so the start height of 100 holds only until the scan
    /// fills the lists. The enabled timer starts that scan about a second after the message loop
    /// runs.
    /// </summary>
    public FormOutlookReo()
    {
      this.InitializeComponent();
      this.Icon = GlobalVar.AppInfo.AppIcon;
      this.Height = 100;
    }

    /// <summary>
    /// Returns without writing or logging when the DataSet holds no changes.
    /// </summary>
    public void SetUserChanges()
    {
      if (!this.dsUserAccountList.HasChanges())
        return;
      Guid accountAutoRel = Guid.Empty;
      string actionDone = this.chkDeleteData.Checked ? "gelöscht" : "entfernt";
      // A deleted row's fields can no longer be read, so AutoRel is taken only while the row still
      // exists. A deleted account is passed as Guid.Empty.
      if (this.actUserAccount.RowState != DataRowState.Deleted)
      {
        accountAutoRel = new Guid(this.actUserAccount["AutoRel"].ToString());
        actionDone = "ausgeführt";
      }
      try
      {
        DAOutlookSyncro.SelectSyncUserByAutoRel(SqlEnum.Conn2Exchange, this.dsUserAccountList, accountAutoRel);
        string message = this.formActionDesc + "\nwurde erfolgreich " + actionDone + "!";
        this.logWorker.Log(null, message.Replace("\n", " - "), EventLogEntryType.SuccessAudit);
        // currentUser.person is set in the OK handler, so this log entry relies on that handler
        // having run first.
        this.logWorker.Log(this.currentUser, message.Replace("\n", " - "));
        MessageBox.Show(message, this.formActionDesc, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      catch (Exception ex)
      {
        string message = this.formActionDesc + "\nkonnte nicht " + actionDone + " werden!";
        this.logWorker.Log(null, "[SetUserChanges-FormOutlookReo]", ex, message, EventLogEntryType.FailureAudit);
        this.logWorker.Log(this.currentUser, message.Replace("\n", " - "));
        MessageBox.Show(message + ex.Message, this.formActionDesc + " - Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    public void Init(DataSet dsUserAccounts, Guid RefAutoRel)
    {
      this.dsUserAccountList = dsUserAccounts;
      // The account with RefAutoRel must exist in the sync table; if Select returns no row, [0]
      // throws.
      this.actUserAccount = this.dsUserAccountList.Tables[TableNames.OutlookSyncro.ToString()].Select(string.Format("{0}='{1}'", "AutoRel", RefAutoRel.ToString()))[0];
      // IsDeleteMode must be set before Init, because the title read here depends on it.
      this.formActionDesc = string.Format("{1} - Synchronisationskonto \"{0}\"", this.actUserAccount["Person"].ToString(), this.IsDeleteMode ? "Konto entfernen" : "Reorganisation");
      this.Text = this.formActionDesc;
      this.logFileIdentifier = new BLSyncExchangeWork().GetLogFileIdentifier(this.actUserAccount["Person"].ToString() + "-OutlookReo", null);
      if (!Directory.Exists(Path.GetDirectoryName(this.logFileIdentifier)))
        Directory.CreateDirectory(Path.GetDirectoryName(this.logFileIdentifier));
      // The log is opened for append, stays open while the form lives and is closed in
      // FormClosing.
      this.userLogbuch = new StreamWriter(this.logFileIdentifier, true);
      // Process-wide setting: from here on every HTTPS connection in this process accepts a server
      // certificate only when it has no policy errors at all.
      ServicePointManager.ServerCertificateValidationCallback = ((obj, certificate, chain, errors) => errors == SslPolicyErrors.None);
      // An empty connection index falls back to connection 0.
      int syncIndex = !string.IsNullOrEmpty(this.actUserAccount["EWSConnectionIndex"].ToString()) ? (int) this.actUserAccount["EWSConnectionIndex"] : 0;
      this.CurrentEWSConnection.GetValues(syncIndex, false, true);
      EwsProxyFactory.RequestedExchangeVersion = ExchangeVersion.Exchange2007_SP1;
      EwsProxyFactory.AllowAutodiscoverRedirect = false;
      EwsProxyFactory.UseDefaultCredentials = false;
      // With impersonation the technical account connects and acts for the user's SMTP address.
      // Without it, the user's own stored login is used after passing through Krypt.
      if (this.CurrentEWSConnection.UseImpersonate)
        EwsProxyFactory.ServiceCredential = new NetworkCredential(this.CurrentEWSConnection.TuName, this.CurrentEWSConnection.TuPassword, this.CurrentEWSConnection.TuDomain);
      else
        EwsProxyFactory.ServiceCredential = new NetworkCredential(this.actUserAccount["altEXSUser"].ToString(), this.cryptWorker.Krypt(this.actUserAccount["altEXSLogin"].ToString()), this.CurrentEWSConnection.TuDomain);
      EwsProxyFactory.EwsUrl = new Uri(this.CurrentEWSConnection.URL);
      EwsProxyFactory.ImpersonateUsed = this.CurrentEWSConnection.UseImpersonate;
      this.eWSRR = EwsProxyFactory.CreateExchangeService();
      if (this.CurrentEWSConnection.UseImpersonate)
        this.eWSRR.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, this.actUserAccount["eMail"].ToString());
      // Every item search in this form uses this filter, which matches only items carrying the
      // SOLLETORDataSetID property.
      this.filter.Add(new SearchFilter.Exists(BLRAGSync.SOLLETORDataSetID));
      this.view.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
      this.view.PropertySet.Add(FolderSchema.DisplayName);
      // Deep traversal from the mailbox root finds calendar, task and contact folders at any
      // depth, up to 1000000 per call.
      this.view.Traversal = FolderTraversal.Deep;
      this.lblOutlookReoInfo.Text = "Ermittlung der Ordner wird gestartet...";
    }

    private void btnRefresh_ButtonClicked(object sender, EventArgs e)
    {
      this.ResetFolderList.Clear();
      this.GetFoldersWithSOLLETORDataSetID();
    }

    private void GetFoldersWithSOLLETORDataSetID()
    {
      this.SetInProgress(false, true);
      this.timerRead.Enabled = false;
      this.AbortReason = null;
      try
      {
        Mailbox mailbox = new Mailbox(this.actUserAccount["eMail"].ToString());
        FolderId parentFolderId = new FolderId(WellKnownFolderName.Root, mailbox);
        SearchFilter.SearchFilterCollection searchFilterCollection = new SearchFilter.SearchFilterCollection(LogicalOperator.Or);
        searchFilterCollection.Add(new SearchFilter.IsEqualTo(FolderSchema.FolderClass, "IPF.Appointment"));
        searchFilterCollection.Add(new SearchFilter.IsEqualTo(FolderSchema.FolderClass, "IPF.Task"));
        searchFilterCollection.Add(new SearchFilter.IsEqualTo(FolderSchema.FolderClass, "IPF.Contact"));
        FindFoldersResults findFoldersResults = this.eWSRR.FindFolders(parentFolderId, searchFilterCollection, this.view);
        // A running sync for this person, or an interval above 0, sets AbortDelete. The loop below
        // then stops on its first pass and the list is cleared afterwards, so only an idle account
        // with interval 0 can be processed.
        if (this.syncWorker.GetActSyncUser(this.actUserAccount["Person"].ToString()))
        {
          this.AbortDelete = true;
          this.AbortReason = "Der synchronisationslauf für den Benutzer wird gerade ausgeführt!\n" + (this.IsDeleteMode ? "Konto entfernen" : "Reorganisation") + " kann nur mit Intervall [m] 0 ausgeführt werden!";
        }
        else if ((int) this.actUserAccount["SyncInterval"] > 0)
        {
          this.AbortDelete = true;
          this.AbortReason = (this.IsDeleteMode ? "Konto entfernen" : "Reorganisation") + " kann nur mit Intervall [m] 0 ausgeführt werden!";
        }
        this.ResetFolderList.Clear();
        this.grpAppointments.Height = 20;
        this.grpContacts.Height = 20;
        this.grpTasks.Height = 20;
        this.grpAppointments.Visible = false;
        this.grpContacts.Visible = false;
        this.grpTasks.Visible = false;
        this.chklResetAppointments.Items.Clear();
        this.chklResetContacts.Items.Clear();
        this.chklResetTasks.Items.Clear();
        // Maximum is the folder count while Value runs only up to count-1, so the bar never quite
        // fills during the scan.
        this.prbOutlookReo.Maximum = findFoldersResults.Folders.Count;
        this.grpActionState.Visible = true;
        for (int folderIndex = 0; folderIndex < findFoldersResults.Folders.Count; ++folderIndex)
        {
          this.grpActionState.Text = string.Format("Ordner {0} von {1} wird überprüft", (folderIndex + 1), findFoldersResults.Folders.Count);
          this.prbOutlookReo.Value = folderIndex;
          // DoEvents lets the Cancel button set AbortDelete while the scan runs; the check right
          // after it ends the loop.
          Application.DoEvents();
          if (this.AbortDelete)
            break;
          FindItemsResults<Item> findItemsResults = null;
          List<ItemId> itemIdList = new List<ItemId>();
          // resetFolder is a struct, so each Add stores a copy. Index is the row in the checked
          // list box for that folder type; the OK handler reads the check state through it.
          FormOutlookReo.resetFolder resetFolder;
          resetFolder.folder = findFoldersResults.Folders[folderIndex];
          // The page size of 1000000000 asks for all matching items in one call; only TotalCount
          // is used here.
          ItemView view = new ItemView(1000000000);
          if (findFoldersResults.Folders[folderIndex] is TasksFolder)
          {
            findItemsResults = this.eWSRR.FindItems(findFoldersResults.Folders[folderIndex].Id, this.filter, view);
            if (findItemsResults != null && findItemsResults.TotalCount > 0)
            {
              resetFolder.Index = this.chklResetTasks.Items.Count;
              this.ResetFolderList.Add(resetFolder);
              this.chklResetTasks.Items.Add(findFoldersResults.Folders[folderIndex].DisplayName + " (" + findItemsResults.TotalCount.ToString() + ")");
              // Each listed folder adds 20 px to its group box, starting from 20. Growth stops
              // once the height reaches 100, after four folders.
              if (this.grpTasks.Height < 100)
                this.grpTasks.Height += 20;
            }
          }
          if (findFoldersResults.Folders[folderIndex] is ContactsFolder)
          {
            findItemsResults = this.eWSRR.FindItems(findFoldersResults.Folders[folderIndex].Id, this.filter, view);
            if (findItemsResults != null && findItemsResults.TotalCount > 0)
            {
              resetFolder.Index = this.chklResetContacts.Items.Count;
              this.ResetFolderList.Add(resetFolder);
              this.chklResetContacts.Items.Add(findFoldersResults.Folders[folderIndex].DisplayName + " (" + findItemsResults.TotalCount.ToString() + ")");
              if (this.grpContacts.Height < 100)
                this.grpContacts.Height += 20;
            }
          }
          if (findFoldersResults.Folders[folderIndex] is CalendarFolder)
          {
            findItemsResults = this.eWSRR.FindItems(findFoldersResults.Folders[folderIndex].Id, this.filter, view);
            if (findItemsResults != null && findItemsResults.TotalCount > 0)
            {
              resetFolder.Index = this.chklResetAppointments.Items.Count;
              this.ResetFolderList.Add(resetFolder);
              this.chklResetAppointments.Items.Add(findFoldersResults.Folders[folderIndex].DisplayName + " (" + findItemsResults.TotalCount.ToString() + ")");
              if (this.grpAppointments.Height < 100)
                this.grpAppointments.Height += 20;
            }
          }
        }
      }
      catch (ServiceResponseException ex)
      {
        // A folder that vanished between listing and searching is ignored. Any other service error
        // aborts the scan and is written to the user log.
        if (ex.ErrorCode != ServiceError.ErrorFolderNotFound)
        {
          this.AbortDelete = true;
          this.AbortReason = ex.Message;
          Console.WriteLine(ex.Message);
          this.userLogbuch.WriteLine(ex.Message);
        }
      }
      catch (Exception ex)
      {
        // A message containing "(401)" counts as an unreachable mailbox. NoMailBox is set and the
        // scan ends without an abort reason.
        this.NoMailBox = ex.Message.Contains("(401)");
        if (!ex.Message.Contains("(401)"))
        {
          this.AbortDelete = true;
          this.AbortReason = ex.Message;
          Console.WriteLine(ex.Message);
          this.userLogbuch.WriteLine(ex.Message);
        }
      }
      // After an abort nothing may be selectable, so partial results are dropped.
      if (this.AbortDelete)
        this.ResetFolderList.Clear();
      // In delete mode the "after" option is preselected and shown only when folders were found;
      // otherwise "ohne" is checked.
      this.rdDoAfterReo.Checked = this.IsDeleteMode && this.ResetFolderList.Count > 0;
      this.rdDoWithOutReo.Checked = this.IsDeleteMode && this.ResetFolderList.Count <= 0;
      this.rdDoAfterReo.Visible = this.IsDeleteMode && this.ResetFolderList.Count > 0;
      // The group height fits the lower edge of the last visible radio button plus 5 px.
      this.grpAccountInfo.Height = (this.IsDeleteMode && this.ResetFolderList.Count > 0 ? this.rdDoAfterReo.Top + this.rdDoAfterReo.Height : this.rdDoWithOutReo.Top + this.rdDoWithOutReo.Height) + 5;
      this.userLogbuch.Flush();
      // AbortDelete is rebuilt from AbortReason, which was reset to null at the start. Only a
      // reason recorded during this scan keeps the abort state for SetInProgress.
      this.AbortDelete = !string.IsNullOrEmpty(this.AbortReason);
      this.SetInProgress();
    }

    private void SettingsChanged(object sender, EventArgs e)
    {
      this.formActionDesc = string.Format("{1} - Synchronisationskonto \"{0}\"", this.actUserAccount["Person"].ToString(), this.IsDeleteMode ? ("Konto " + (this.chkDeleteData.Checked ? "löschen" : "zurücksetzen")) : "Reorganisation");
      this.Text = this.formActionDesc;
      this.SetInProgress();
    }

    private void SetInProgress(bool OLReoIsRunning = false, bool OnlyReading = false)
    {
      // OK needs an idle form plus one of two things: a checked folder, or delete mode with either
      // nothing to reorganise or "ohne Reorganisation" chosen.
      bool foldersChecked = this.ResetFolderList.Count > 0 && (this.chklResetAppointments.CheckedItems.Count > 0 || this.chklResetTasks.CheckedItems.Count > 0 || this.chklResetContacts.CheckedItems.Count > 0);
      bool deleteWithoutReo = (this.ResetFolderList.Count <= 0 || this.rdDoWithOutReo.Checked) && this.IsDeleteMode;
      this.Cursor = Cursors.WaitCursor;
      this.grpAccountInfo.Text = string.Format("Synchronisationskonto {0} entfernen", this.chkDeleteData.Checked ? "komplett" : "aus dem Synchronisationdienst");
      this.IsRunning = OLReoIsRunning || OnlyReading;
      this.btnOutlookReoOK.Enabled = !this.IsRunning && (foldersChecked || deleteWithoutReo);
      this.btnOutlookReoCancel.Enabled = this.IsRunning;
      this.btnRefresh.Enabled = !this.IsRunning;
      this.chklResetAppointments.Enabled = !this.IsRunning;
      this.chklResetTasks.Enabled = !this.IsRunning;
      this.chklResetContacts.Enabled = !this.IsRunning;
      this.lblActionInfo.Text = "Reorganisation " + (OLReoIsRunning ? "gestartet" : "abgeschlossen");
      this.grpActionState.Text = this.lblActionInfo.Text;
      this.grpActionState.Visible = OLReoIsRunning && this.ResetFolderList.Count > 0;
      this.grpAppointments.Visible = !OnlyReading && this.chklResetAppointments.Items.Count > 0 && !this.AbortDelete;
      this.grpTasks.Visible = !OnlyReading && this.chklResetTasks.Items.Count > 0 && !this.AbortDelete;
      this.grpContacts.Visible = !OnlyReading && this.chklResetContacts.Items.Count > 0 && !this.AbortDelete;
      this.grpAccountInfo.Visible = !this.IsRunning && this.IsDeleteMode;
      if (this.ResetFolderList.Count > 0)
      {
        this.lblOutlookReoInfo.Text = "Folgende Ordner enthalten Elemente mit einer SOLLETORDataSetID.\nBitte wählen Sie die Ordner aus, welche Sie zurücksetzen möchten.";
      }
      else if (this.AbortDelete)
      {
        this.btnOutlookReoOK.Enabled = false;
        this.grpAccountInfo.Visible = false;
        this.lblOutlookReoInfo.Text = "Der Vorgang wurde abgebrochen!\n" + this.AbortReason;
        this.userLogbuch.WriteLine("Der Vorgang wurde abgebrochen! " + this.AbortReason.Replace("\n", " "));
        this.userLogbuch.Flush();
      }
      else if (OnlyReading)
        this.lblOutlookReoInfo.Text = "Ordner mit SOLLETORDataSetID werden ermittelt";
      else if (this.NoMailBox)
        this.lblOutlookReoInfo.Text = string.Format("Das Postfach ({0}) konnte nicht ermittelt werden!", this.actUserAccount["eMail"].ToString());
      else
        this.lblOutlookReoInfo.Text = "Es wurden keine Ordner gefunden welche Elemente mit einer SOLLETORDataSetID enthalten.";
      // The abort flag is consumed here, so the abort message appears once and the next run starts
      // without it.
      this.AbortDelete = false;
      this.Cursor = this.IsRunning ? Cursors.WaitCursor : Cursors.Default;
    }

    private void btnOutlookReoOK_ButtonClicked(object sender, EventArgs e)
    {
      this.SetInProgress(true);
      this.prbOutlookReo.Maximum = this.ResetFolderList.Count;
      this.prbOutlookReo.Value = 0;
      this.prbOutlookReo.Visible = true;
      Console.WriteLine(this.actUserAccount["eMail"].ToString());
      this.currentUser.person = this.actUserAccount["Person"].ToString();
      // In delete mode the message gains ", mit Reorganisationslauf," or ", ohne
      // Reorganisationslauf,". In reorganisation mode nothing is inserted.
      string reoInfo = this.IsDeleteMode ? string.Format(", {0}Reorganisationslauf,", this.rdDoAfterReo.Checked ? "mit " : "ohne ") : "";
      string message = string.Format("{0} wurde{1} von {2} gestartet", this.formActionDesc, reoInfo, GlobalVar.LoggedUserInfo.Kuerzel);
      // Header layout: 100 asterisks, a timestamp in dd.MM.yy HH:mm:ss followed by "Uhr - " and
      // the message, then 100 asterisks.
      this.userLogbuch.WriteLine(string.Format("{2}\n{0} Uhr - {1}\n{2}", DateTime.Now.ToString("dd.MM.yy HH:mm:ss"), message, new string('*', 100)));
      this.logWorker.Log(null, message, EventLogEntryType.Information);
      int foundTotal = 0;
      try
      {
        string itemKind = "Termin/e";
        int foundInFolder = 0;
        FindItemsResults<Item> findItemsResults = null;
        List<ItemId> itemIdList = new List<ItemId>();
        ItemView view = new ItemView(1000000000);
        // Deletion runs in reorganisation mode, or in delete mode only with "nach der
        // Reorganisation" chosen. "ohne Reorganisation" goes straight to the account update.
        if (this.rdDoAfterReo.Checked | !this.IsDeleteMode)
        {
          for (int index = 0; index < this.ResetFolderList.Count; ++index)
          {
            bool resetChecked = false;
            this.prbOutlookReo.Value = index + 1;
            this.grpActionState.Text = this.ResetFolderList[index].folder.DisplayName + " wird abgefragt";
            Application.DoEvents();
            if (this.AbortDelete)
            {
              // The reason names the folder before the current one, which is the last one
              // processed; at index 0 it names the first folder.
              this.AbortReason = string.Format("Abbruch durch Benutzer \"{0}\" bei Ordner \"{1}\"!", GlobalVar.LoggedUserInfo.Kuerzel, this.ResetFolderList[index > 0 ? index - 1 : index].folder.DisplayName);
              this.userLogbuch.WriteLine(this.AbortReason);
              this.logWorker.Log(null, this.AbortReason, EventLogEntryType.Information);
              break;
            }
            if (this.ResetFolderList[index].folder is TasksFolder)
            {
              itemKind = "Aufgabe/n";
              findItemsResults = this.eWSRR.FindItems(this.ResetFolderList[index].folder.Id, this.filter, view);
              resetChecked = this.chklResetTasks.GetItemChecked(this.ResetFolderList[index].Index);
              // Checking a task folder clears the account's task sync markers before its items are
              // deleted. Contacts and calendar clear their own three columns below. The edits stay
              // in the DataRow until SetUserChanges.
              if (resetChecked)
              {
                this.actUserAccount.BeginEdit();
                this.actUserAccount["LastJobEntryID"] = string.Empty;
                this.actUserAccount["LastJobFolder"] = string.Empty;
                this.actUserAccount["LastJobStoreID"] = string.Empty;
                this.actUserAccount.EndEdit();
              }
            }
            if (this.ResetFolderList[index].folder is ContactsFolder)
            {
              itemKind = "Kontakt/e";
              findItemsResults = this.eWSRR.FindItems(this.ResetFolderList[index].folder.Id, this.filter, view);
              resetChecked = this.chklResetContacts.GetItemChecked(this.ResetFolderList[index].Index);
              if (resetChecked)
              {
                this.actUserAccount.BeginEdit();
                this.actUserAccount["LastKontaktEntryID"] = string.Empty;
                this.actUserAccount["LastKontaktFolder"] = string.Empty;
                this.actUserAccount["LastKontaktStoreID"] = string.Empty;
                this.actUserAccount.EndEdit();
              }
            }
            if (this.ResetFolderList[index].folder is CalendarFolder)
            {
              itemKind = "Termin/e";
              findItemsResults = this.eWSRR.FindItems(this.ResetFolderList[index].folder.Id, this.filter, view);
              resetChecked = this.chklResetAppointments.GetItemChecked(this.ResetFolderList[index].Index);
              if (resetChecked)
              {
                this.actUserAccount.BeginEdit();
                this.actUserAccount["LastKalenderEntryID"] = string.Empty;
                this.actUserAccount["LastKalenderFolder"] = string.Empty;
                this.actUserAccount["LastKalenderStoreID"] = string.Empty;
                this.actUserAccount.EndEdit();
              }
            }
            // Unchecked folders are still searched and counted, so the log records what was left
            // untouched.
            if (findItemsResults != null && findItemsResults.TotalCount > 0)
            {
              this.prbDeleted.Maximum = findItemsResults.TotalCount;
              this.prbDeleted.Value = 0;
              this.prbDeleted.Visible = resetChecked;
              this.lblActionInfo.Visible = resetChecked;
              // foundTotal sums the items found across all folders and is only written to the console.
              foundTotal += findItemsResults.TotalCount;
              foundInFolder = findItemsResults.TotalCount;
              this.userLogbuch.WriteLine(foundInFolder.ToString() + " " + itemKind + " in Ordner \"" + this.ResetFolderList[index].folder.DisplayName + "\" gefunden.");
              Console.WriteLine(this.ResetFolderList[index].folder.DisplayName + ": " + foundTotal.ToString());
              if (resetChecked)
              {
                this.grpActionState.Text = this.ResetFolderList[index].folder.DisplayName + " wird zurückgesetzt";
                // Before the first delete foundInFolder equals TotalCount, so the bar and label start at 0.
                // For example, with 250 found and 40 left after a pass, the label shows "210 von
                // 250".
                this.prbDeleted.Value = foundInFolder - findItemsResults.TotalCount;
                this.lblActionInfo.Text = string.Format("{0} von {1} {2} zurückgesetzt", (foundInFolder - findItemsResults.TotalCount), foundInFolder, itemKind);
                Application.DoEvents();
                // Each pass hard-deletes what the last search returned and then searches again.
                // The loop ends when the folder holds no item with SOLLETORDataSetID, when a pass
                // removes nothing, or on cancel; items missing from one result page are caught on
                // a later pass.
                int countBeforePass = 0;
                do
                {
                  countBeforePass = findItemsResults.TotalCount;
                  if (findItemsResults != null && findItemsResults.TotalCount > 0)
                  {
                    itemIdList.Clear();
                    foreach (Item source in findItemsResults.Items)
                      itemIdList.Add(new ItemId(source.Id.UniqueId));
                    // Tasks pass AllOccurrences so recurring tasks are removed as a whole;
                    // appointments and contacts pass no value. SendToNone stops the server from
                    // sending cancellations for deleted appointments.
                    if (!itemKind.Equals("Aufgabe/n"))
                      this.eWSRR.DeleteItems(itemIdList, DeleteMode.HardDelete, SendCancellationsMode.SendToNone, null);
                    else
                      this.eWSRR.DeleteItems(itemIdList, DeleteMode.HardDelete, SendCancellationsMode.SendToNone, AffectedTaskOccurrence.AllOccurrences);
                  }
                  findItemsResults = this.eWSRR.FindItems(this.ResetFolderList[index].folder.Id, this.filter, view);
                  this.prbDeleted.Value = foundInFolder - findItemsResults.TotalCount;
                  Application.DoEvents();
                  this.lblActionInfo.Text = string.Format("{0} von {1} {2} zurückgesetzt", (foundInFolder - findItemsResults.TotalCount), foundInFolder, itemKind);
                  Application.DoEvents();
                }
                while (findItemsResults.TotalCount > 0 && findItemsResults.TotalCount < countBeforePass && !this.AbortDelete);
                this.userLogbuch.WriteLine(string.Format("In Ordner \"{0}\" wurde/n {1} {2} gelöscht!", this.ResetFolderList[index].folder.DisplayName, foundInFolder, itemKind));
              }
              else
                this.userLogbuch.WriteLine(string.Format("In Ordner \"{0}\" wurden keine {1} gelöscht!", this.ResetFolderList[index].folder.DisplayName, itemKind));
            }
            Application.DoEvents();
          }
          this.userLogbuch.WriteLine(new string('*', 100) + "\n" + this.actUserAccount["eMail"].ToString() + "\n" + new string('*', 100));
          this.userLogbuch.Flush();
        }
      }
      catch (ServiceResponseException ex)
      {
        if (ex.ErrorCode != ServiceError.ErrorFolderNotFound)
        {
          this.AbortDelete = true;
          this.AbortReason = ex.Message;
          Console.WriteLine(ex.Message);
          this.userLogbuch.WriteLine(ex.Message);
          this.logWorker.Log(null, ex.Message, EventLogEntryType.FailureAudit);
        }
      }
      catch (Exception ex)
      {
        this.AbortDelete = true;
        this.AbortReason = ex.Message;
        Console.WriteLine(ex.Message);
        this.userLogbuch.WriteLine(ex.Message);
        this.logWorker.Log(null, ex.Message, EventLogEntryType.FailureAudit);
      }
      // The account is changed only when no cancel or error was seen. A cancel click or error
      // during the loop leaves AbortDelete set here, because SetInProgress, which clears it, has
      // not run since.
      if (!this.AbortDelete)
      {
        if (this.IsDeleteMode)
        {
          this.actUserAccount.BeginEdit();
          // Delete mode takes the account out of sync by turning the flag off, setting the
          // interval to 0 and clearing every marker. With "Datensatz entfernen" the row is also
          // marked deleted.
          this.actUserAccount["SyncExchange"] = false;
          this.actUserAccount["SyncInterval"] = 0;
          this.actUserAccount["LastKalenderEntryID"] = string.Empty;
          this.actUserAccount["LastKalenderFolder"] = string.Empty;
          this.actUserAccount["LastKalenderStoreID"] = string.Empty;
          this.actUserAccount["LastKontaktEntryID"] = string.Empty;
          this.actUserAccount["LastKontaktFolder"] = string.Empty;
          this.actUserAccount["LastKontaktStoreID"] = string.Empty;
          this.actUserAccount["LastJobEntryID"] = string.Empty;
          this.actUserAccount["LastJobFolder"] = string.Empty;
          this.actUserAccount["LastJobStoreID"] = string.Empty;
          this.actUserAccount.EndEdit();
          if (this.chkDeleteData.Checked)
            this.actUserAccount.Delete();
        }
        this.SetUserChanges();
      }
      // Reorganisation rescans so the lists show the remaining counts. Delete mode closes the form
      // unless the run was cancelled.
      if (!this.IsDeleteMode)
      {
        this.GetFoldersWithSOLLETORDataSetID();
        this.SetInProgress();
      }
      else
      {
        if (this.AbortDelete)
        {
          this.SetInProgress();
          return;
        }
        // IsRunning must be false before Close, otherwise FormClosing cancels the close.
        this.IsRunning = false;
        this.Close();
      }
    }

    private void btnOutlookReoCancel_ButtonClicked(object sender, EventArgs e)
    {
      // While a run is active, Cancel only sets the flag; the loops stop at their next check after
      // DoEvents.
      if (this.IsRunning)
      {
        this.AbortDelete = true;
        this.AbortReason = string.Format("Abbruch durch Benutzer \"{0}\"!", GlobalVar.LoggedUserInfo.Kuerzel);
      }
      else
        this.Close();
    }

    private void FormOutlookReo_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Closing is refused while a scan or run is active. The user log is closed only when the
      // form really closes.
      if (this.IsRunning)
        e.Cancel = true;
      else
        this.userLogbuch.Close();
    }

    private void timerRead_Tick(object sender, EventArgs e)
    {
      // Disabled first so the tick fires only once. The scan pumps messages through DoEvents and
      // must not be re-entered by the timer.
      this.timerRead.Enabled = false;
      this.timerRead.Interval = 1;
      this.GetFoldersWithSOLLETORDataSetID();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      this.chklResetAppointments = new CheckedListBox();
      this.pnlButtons = new Panel();
      this.btnRefresh = new Shared.GUI.Controls.btnSingle();
      this.btnOutlookReoCancel = new Shared.GUI.Controls.btnSingle();
      this.btnOutlookReoOK = new Shared.GUI.Controls.btnSingle();
      this.btnExit = new Shared.GUI.Controls.btnSingle();
      this.grpAppointments = new GroupBox();
      this.grpTasks = new GroupBox();
      this.chklResetTasks = new CheckedListBox();
      this.grpContacts = new GroupBox();
      this.chklResetContacts = new CheckedListBox();
      this.prbOutlookReo = new ProgressBar();
      this.lblActionInfo = new Label();
      this.prbDeleted = new ProgressBar();
      this.grpActionState = new GroupBox();
      this.timerRead = new Timer(this.components);
      this.grpAccountInfo = new GroupBox();
      this.chkDeleteData = new CheckBox();
      this.rdDoWithOutReo = new RadioButton();
      this.rdDoAfterReo = new RadioButton();
      this.lblOutlookReoInfo = new Label();
      this.pnlButtons.SuspendLayout();
      this.grpAppointments.SuspendLayout();
      this.grpTasks.SuspendLayout();
      this.grpContacts.SuspendLayout();
      this.grpActionState.SuspendLayout();
      this.grpAccountInfo.SuspendLayout();
      this.SuspendLayout();
      this.chklResetAppointments.CheckOnClick = true;
      this.chklResetAppointments.Dock = DockStyle.Fill;
      this.chklResetAppointments.Font = new System.Drawing.Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.chklResetAppointments.FormattingEnabled = true;
      this.chklResetAppointments.Location = new System.Drawing.Point(3, 17);
      this.chklResetAppointments.Name = "chklResetAppointments";
      this.chklResetAppointments.Size = new Size(378, 20);
      this.chklResetAppointments.TabIndex = 0;
      this.chklResetAppointments.SelectedIndexChanged += new EventHandler(this.SettingsChanged);
      this.pnlButtons.Controls.Add(this.btnRefresh);
      this.pnlButtons.Controls.Add(this.btnOutlookReoCancel);
      this.pnlButtons.Controls.Add(this.btnOutlookReoOK);
      this.pnlButtons.Controls.Add(this.btnExit);
      this.pnlButtons.Dock = DockStyle.Top;
      this.pnlButtons.Location = new System.Drawing.Point(0, 0);
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Size = new Size(384, 53);
      this.pnlButtons.TabIndex = 3;
      this.btnRefresh.Beschriftung = "Aktual.";
      this.btnRefresh.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Refresh;
      this.btnRefresh.Font = new System.Drawing.Font("Arial", 7f);
      this.btnRefresh.ForeColor = Color.Black;
      this.btnRefresh.Location = new System.Drawing.Point(170, 1);
      this.btnRefresh.Margin = new Padding(0);
      this.btnRefresh.MaximumSize = new Size(125, 50);
      this.btnRefresh.MinimumSize = new Size(50, 50);
      this.btnRefresh.Name = "btnRefresh";
      this.btnRefresh.Size = new Size(50, 50);
      this.btnRefresh.TabIndex = 9;
      this.btnRefresh.ButtonClicked += new EventHandler(this.btnRefresh_ButtonClicked);
      this.btnOutlookReoCancel.Beschriftung = "Abbruch";
      this.btnOutlookReoCancel.Breite = 55;
      this.btnOutlookReoCancel.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.xrCancelAbort;
      this.btnOutlookReoCancel.Enabled = false;
      this.btnOutlookReoCancel.Font = new System.Drawing.Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.btnOutlookReoCancel.ForeColor = Color.Black;
      this.btnOutlookReoCancel.Location = new System.Drawing.Point(115, 1);
      this.btnOutlookReoCancel.Margin = new Padding(0);
      this.btnOutlookReoCancel.MaximumSize = new Size(125, 50);
      this.btnOutlookReoCancel.MinimumSize = new Size(50, 50);
      this.btnOutlookReoCancel.Name = "btnOutlookReoCancel";
      this.btnOutlookReoCancel.Size = new Size(55, 50);
      this.btnOutlookReoCancel.TabIndex = 8;
      this.btnOutlookReoCancel.ButtonClicked += new EventHandler(this.btnOutlookReoCancel_ButtonClicked);
      this.btnOutlookReoOK.Beschriftung = "OK";
      this.btnOutlookReoOK.Breite = 55;
      this.btnOutlookReoOK.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.ok;
      this.btnOutlookReoOK.Enabled = false;
      this.btnOutlookReoOK.Font = new System.Drawing.Font("Arial", 7f);
      this.btnOutlookReoOK.ForeColor = Color.Black;
      this.btnOutlookReoOK.Location = new System.Drawing.Point(60, 1);
      this.btnOutlookReoOK.Margin = new Padding(0);
      this.btnOutlookReoOK.MaximumSize = new Size(125, 50);
      this.btnOutlookReoOK.MinimumSize = new Size(50, 50);
      this.btnOutlookReoOK.Name = "btnOutlookReoOK";
      this.btnOutlookReoOK.Size = new Size(55, 50);
      this.btnOutlookReoOK.TabIndex = 7;
      this.btnOutlookReoOK.ButtonClicked += new EventHandler(this.btnOutlookReoOK_ButtonClicked);
      this.btnExit.Beschriftung = "EXIT";
      this.btnExit.Breite = 60;
      this.btnExit.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.exit;
      this.btnExit.Font = new System.Drawing.Font("Arial", 13.5f);
      this.btnExit.ForeColor = Color.Red;
      this.btnExit.Location = new System.Drawing.Point(0, 1);
      this.btnExit.Margin = new Padding(0);
      this.btnExit.MaximumSize = new Size(125, 50);
      this.btnExit.MinimumSize = new Size(50, 50);
      this.btnExit.Name = "btnExit";
      this.btnExit.Size = new Size(60, 50);
      this.btnExit.TabIndex = 1;
      this.grpAppointments.Controls.Add(this.chklResetAppointments);
      this.grpAppointments.Dock = DockStyle.Bottom;
      this.grpAppointments.Location = new System.Drawing.Point(0, 95);
      this.grpAppointments.Name = "grpAppointments";
      this.grpAppointments.Size = new Size(384, 40);
      this.grpAppointments.TabIndex = 4;
      this.grpAppointments.TabStop = false;
      this.grpAppointments.Text = "Termine";
      this.grpAppointments.Visible = false;
      this.grpTasks.Controls.Add(this.chklResetTasks);
      this.grpTasks.Dock = DockStyle.Bottom;
      this.grpTasks.Location = new System.Drawing.Point(0, 135);
      this.grpTasks.Name = "grpTasks";
      this.grpTasks.Size = new Size(384, 40);
      this.grpTasks.TabIndex = 5;
      this.grpTasks.TabStop = false;
      this.grpTasks.Text = "Aufgaben";
      this.grpTasks.Visible = false;
      this.chklResetTasks.CheckOnClick = true;
      this.chklResetTasks.Dock = DockStyle.Fill;
      this.chklResetTasks.Font = new System.Drawing.Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.chklResetTasks.FormattingEnabled = true;
      this.chklResetTasks.Location = new System.Drawing.Point(3, 17);
      this.chklResetTasks.Name = "chklResetTasks";
      this.chklResetTasks.Size = new Size(378, 20);
      this.chklResetTasks.TabIndex = 1;
      this.chklResetTasks.SelectedIndexChanged += new EventHandler(this.SettingsChanged);
      this.grpContacts.Controls.Add(this.chklResetContacts);
      this.grpContacts.Dock = DockStyle.Bottom;
      this.grpContacts.Location = new System.Drawing.Point(0, 175);
      this.grpContacts.Name = "grpContacts";
      this.grpContacts.Size = new Size(384, 40);
      this.grpContacts.TabIndex = 6;
      this.grpContacts.TabStop = false;
      this.grpContacts.Text = "Kontakte";
      this.grpContacts.Visible = false;
      this.chklResetContacts.CheckOnClick = true;
      this.chklResetContacts.Dock = DockStyle.Fill;
      this.chklResetContacts.Font = new System.Drawing.Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.chklResetContacts.FormattingEnabled = true;
      this.chklResetContacts.Location = new System.Drawing.Point(3, 17);
      this.chklResetContacts.Name = "chklResetContacts";
      this.chklResetContacts.Size = new Size(378, 20);
      this.chklResetContacts.TabIndex = 1;
      this.chklResetContacts.SelectedIndexChanged += new EventHandler(this.SettingsChanged);
      this.prbOutlookReo.Location = new System.Drawing.Point(16, 20);
      this.prbOutlookReo.Name = "prbOutlookReo";
      this.prbOutlookReo.Size = new Size(364, 10);
      this.prbOutlookReo.TabIndex = 0;
      this.lblActionInfo.AutoSize = true;
      this.lblActionInfo.Location = new System.Drawing.Point(13, 33);
      this.lblActionInfo.Name = "lblActionInfo";
      this.lblActionInfo.Size = new Size(73, 15);
      this.lblActionInfo.TabIndex = 1;
      this.lblActionInfo.Text = "lblActionInfo";
      this.lblActionInfo.Visible = false;
      this.prbDeleted.Location = new System.Drawing.Point(16, 51);
      this.prbDeleted.Name = "prbDeleted";
      this.prbDeleted.Size = new Size(364, 12);
      this.prbDeleted.TabIndex = 2;
      this.prbDeleted.Visible = false;
      this.grpActionState.Controls.Add(this.lblActionInfo);
      this.grpActionState.Controls.Add(this.prbDeleted);
      this.grpActionState.Controls.Add(this.prbOutlookReo);
      this.grpActionState.Dock = DockStyle.Bottom;
      this.grpActionState.Location = new System.Drawing.Point(0, 215);
      this.grpActionState.Name = "grpActionState";
      this.grpActionState.Size = new Size(384, 75);
      this.grpActionState.TabIndex = 7;
      this.grpActionState.TabStop = false;
      this.grpActionState.Text = "grpActionState";
      this.grpActionState.Visible = false;
      this.timerRead.Enabled = true;
      this.timerRead.Interval = 1000;
      this.timerRead.Tick += new EventHandler(this.timerRead_Tick);
      this.grpAccountInfo.Controls.Add(this.chkDeleteData);
      this.grpAccountInfo.Controls.Add(this.rdDoWithOutReo);
      this.grpAccountInfo.Controls.Add(this.rdDoAfterReo);
      this.grpAccountInfo.Dock = DockStyle.Bottom;
      this.grpAccountInfo.Location = new System.Drawing.Point(0, 290);
      this.grpAccountInfo.Name = "grpAccountInfo";
      this.grpAccountInfo.Size = new Size(384, 67);
      this.grpAccountInfo.TabIndex = 8;
      this.grpAccountInfo.TabStop = false;
      this.grpAccountInfo.Text = "Benutzeraccount aus dem Synchronisationdienst entfernen";
      this.grpAccountInfo.Visible = false;
      this.chkDeleteData.AutoSize = true;
      this.chkDeleteData.Location = new System.Drawing.Point(217, 21);
      this.chkDeleteData.Name = "chkDeleteData";
      this.chkDeleteData.Size = new Size(136, 19);
      this.chkDeleteData.TabIndex = 2;
      this.chkDeleteData.Text = "Datensatz entfernen";
      this.chkDeleteData.UseVisualStyleBackColor = true;
      this.chkDeleteData.CheckedChanged += new EventHandler(this.SettingsChanged);
      this.rdDoWithOutReo.AutoSize = true;
      this.rdDoWithOutReo.Location = new System.Drawing.Point(8, 20);
      this.rdDoWithOutReo.Name = "rdDoWithOutReo";
      this.rdDoWithOutReo.Size = new Size(141, 19);
      this.rdDoWithOutReo.TabIndex = 1;
      this.rdDoWithOutReo.TabStop = true;
      this.rdDoWithOutReo.Text = "ohne Reorganisation";
      this.rdDoWithOutReo.UseVisualStyleBackColor = true;
      this.rdDoWithOutReo.CheckedChanged += new EventHandler(this.SettingsChanged);
      this.rdDoAfterReo.AutoSize = true;
      this.rdDoAfterReo.Location = new System.Drawing.Point(8, 42);
      this.rdDoAfterReo.Name = "rdDoAfterReo";
      this.rdDoAfterReo.Size = new Size(161, 19);
      this.rdDoAfterReo.TabIndex = 0;
      this.rdDoAfterReo.TabStop = true;
      this.rdDoAfterReo.Text = "nach der Reorganisation";
      this.rdDoAfterReo.UseVisualStyleBackColor = true;
      this.rdDoAfterReo.CheckedChanged += new EventHandler(this.SettingsChanged);
      this.lblOutlookReoInfo.AutoSize = true;
      this.lblOutlookReoInfo.Dock = DockStyle.Fill;
      this.lblOutlookReoInfo.Location = new System.Drawing.Point(0, 53);
      this.lblOutlookReoInfo.Margin = new Padding(0);
      this.lblOutlookReoInfo.MaximumSize = new Size(400, 100);
      this.lblOutlookReoInfo.Name = "lblOutlookReoInfo";
      this.lblOutlookReoInfo.Padding = new Padding(5);
      this.lblOutlookReoInfo.Size = new Size(384, 40);
      this.lblOutlookReoInfo.TabIndex = 9;
      this.lblOutlookReoInfo.Text = "Folgende Ordner enthalten Elemente mit einer SOLLETORDataSetID.\r\nBitte wählen Sie die Ordner aus, welche Sie zurücksetzen möchten.";
      this.AutoScaleDimensions = new SizeF(7f, 15f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.ClientSize = new Size(384, 357);
      this.Controls.Add(this.lblOutlookReoInfo);
      this.Controls.Add(this.grpAppointments);
      this.Controls.Add(this.grpTasks);
      this.Controls.Add(this.grpContacts);
      this.Controls.Add(this.grpActionState);
      this.Controls.Add(this.grpAccountInfo);
      this.Controls.Add(this.pnlButtons);
      this.Font = new System.Drawing.Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new Size(400, 100);
      this.Name = nameof (FormOutlookReo);
      this.Text = "Outlook-Reorganisation";
      this.FormClosing += new FormClosingEventHandler(this.FormOutlookReo_FormClosing);
      this.pnlButtons.ResumeLayout(false);
      this.grpAppointments.ResumeLayout(false);
      this.grpTasks.ResumeLayout(false);
      this.grpContacts.ResumeLayout(false);
      this.grpActionState.ResumeLayout(false);
      this.grpActionState.PerformLayout();
      this.grpAccountInfo.ResumeLayout(false);
      this.grpAccountInfo.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Links a found folder to its row in the checked list box of its type.
    /// </summary>
    private struct resetFolder
    {
      public int Index;
      public Folder folder;
    }
  }
}
