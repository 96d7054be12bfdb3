using ExchangeSync.BL;
using ExchangeSync.Common.Extensions;
using ExchangeSync.Exchange;
using Microsoft.Exchange.WebServices.Data;
using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;
using Shared.GUI.Controls;
using Shared.GUI.Forms;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace ExchangeSync.GUI.Administration
{
    /// <summary>
    /// Admin window for the EWS connections and for the shared and application database
    /// connections. Each area is tested, saved and cancelled on its own, and the results are
    /// written to the log pane.
    /// </summary>
    public class FormConnections
        : Form
    {
        #region Fields

        readonly BLRAGSync AppWorker = new BLRAGSync();
        readonly BLSyncExchangeWork SyncWorker = new BLSyncExchangeWork();
        private BLServiceSettings CurrentEWSConnection = new BLServiceSettings();
        private string FSolletorAppName;
        private bool FSolletorAppUseData;
        private bool IsInitialized = false;
        private bool SolletorSharedCurrentSettingsHasChanges = false;
        private bool SolletorAppCurrentSettingsHasChanges = false;

        private bool EWSInEditMode = false;
        private int MaxEWSConnectionIndex = 0;

        private const string TRAFFIC_OFF = "trafficlight_off";
        private const string TRAFFIC_ERROR = "trafficlight_red";
        private const string TRAFFIC_CHECKED = "trafficlight_green";

        private const string INPUT_ERROR_TEXT =
            "\nBitte ergänzen bzw. korrigieren Sie die folgenden Angaben!\n";
        public bool CloseExternal = false;

        #endregion Fields

        #region Constructor

        public FormConnections()
            : base()
        {
            this.InitializeComponent();
            this.Icon = GlobalVar.AppInfo.AppIcon;

            // in Required Application / Account selection combo box fill with available SOLLETOR-Applications (V1.2.0.19 - 04.09.2014)
            this.cbxUsedSolletorApp.ComboBox.Items.Clear();
            // The blank first entry lets index 0 stand for "no program". The closing check relies
            // on this.
            this.cbxUsedSolletorApp.ComboBox.Items.Add(string.Empty);
            this.cbxUsedSolletorApp.ComboBox.Items.AddRange(this.SyncWorker.LoadAllApps());

            // The combined entry is inserted right after the BLSolletorApp.DeskEVVIREN entry, and only
            // when both BLSolletorApp.WinEVVIREN and BLSolletorApp.DeskEVVIREN are present.
            if (
                this.cbxUsedSolletorApp.ComboBox.Items.IndexOf(BLSolletorApp.WinEVVIREN.ToString())
                    > -1
                && this.cbxUsedSolletorApp.ComboBox.Items.IndexOf(BLSolletorApp.DeskEVVIREN.ToString())
                    > -1
            )
                this.cbxUsedSolletorApp.ComboBox.Items.Insert(
                    this.cbxUsedSolletorApp.ComboBox.Items.IndexOf(BLSolletorApp.DeskEVVIREN.ToString())
                        + 1,
                    "WinEVVIREN / InsoEVVIREN"
                );

            // The BLSolletorApp.Incents entry is offered only when InHouse is greater than 0.
            if (BLRAGSync.InHouse > 0)
                ((ComboBox)this.cbxUsedSolletorApp.Controls[this.cbxUsedSolletorApp.InputName]).Items.Add(
                    BLSolletorApp.Incents.ToString()
                );

            // Without service access, the editing buttons are hidden. Fields are read-only also
            // while the service runs.
            this.btnEWSConnectionNew.Visible = !BLRAGSync.ServiceAccessDenied;
            this.btnEWSConnectionEdit.Visible = !BLRAGSync.ServiceAccessDenied;
            this.btnEWSConnectionDelete.Visible = !BLRAGSync.ServiceAccessDenied;
            this.btnEWSConnectionSave.Visible = !BLRAGSync.ServiceAccessDenied;
            this.btnEWSConnectionCancel.Visible = !BLRAGSync.ServiceAccessDenied;

            this.btnSolletorSharedCurrentSettingsSave.Visible = !BLRAGSync.ServiceAccessDenied;
            this.btnSolletorSharedCurrentSettingsCancel.Visible = !BLRAGSync.ServiceAccessDenied;

            this.ServerSolletorShared.ReadOnly =
                BLRAGSync.ServiceAccessDenied | BLRAGSync.ServiceIsRunning;
            this.AliasSolletorShared.ReadOnly =
                BLRAGSync.ServiceAccessDenied | BLRAGSync.ServiceIsRunning;
            this.PortSolletorShared.ReadOnly =
                BLRAGSync.ServiceAccessDenied | BLRAGSync.ServiceIsRunning;

            this.btnSolletorAppCurrentSettingsSave.Visible = !BLRAGSync.ServiceAccessDenied;
            this.btnSolletorAppCurrentSettingsCancel.Visible = !BLRAGSync.ServiceAccessDenied;

            this.cbxUsedSolletorApp.Enabled =
                !BLRAGSync.ServiceAccessDenied & !BLRAGSync.ServiceIsRunning;
            this.chkUseSolletorAppData.Enabled =
                !BLRAGSync.ServiceAccessDenied & !BLRAGSync.ServiceIsRunning;
            this.ServerSolletorApp.ReadOnly =
                BLRAGSync.ServiceAccessDenied | BLRAGSync.ServiceIsRunning;
            this.AliasSolletorApp.ReadOnly =
                BLRAGSync.ServiceAccessDenied | BLRAGSync.ServiceIsRunning;
            this.PortSolletorApp.ReadOnly =
                BLRAGSync.ServiceAccessDenied | BLRAGSync.ServiceIsRunning;

            this.lblSolletorSharedInfo.Visible = BLRAGSync.ServiceIsRunning;
            this.lblSolletorAppInfo.Visible = BLRAGSync.ServiceIsRunning;

            // Fills the combo box and returns the highest connection ID in use, which is the base
            // for new IDs.
            this.MaxEWSConnectionIndex = BLRAGSync.GetAllEWSConnections(this._cbxCurrentEWSConnection.ComboBox);
            this.EWSConnectionCurrentSettingsReset();
            this.EWSConnectionCurrentSettingsSetStatus();

            this.SolletorSharedCurrentSettingsLoad();
            this.SolletorAppCurrentSettingsLoad();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Called with a button to block all three areas and show the wait cursor. Called without
        /// one to unblock them.
        /// </summary>
        private void SetInProgress(btnSingle sender = null)
        {
            this.tabEWSConnections.Enabled = sender == null;
            this.grpSolletorShared.Enabled = sender == null;
            this.grpSolletorApp.Enabled = sender == null;
            this.Cursor = sender == null ? Cursors.Default : Cursors.WaitCursor;
        }

        // ButtonHandler for Configurator close button
        private void btnExit_ButtonClicked(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmConnections_Shown(object sender, EventArgs e)
        {
            // From here on, change events may reset the traffic lights to "off".
            this.IsInitialized = true;

            this.Top = 0;
            this.Left = 0;
        }

        private void frmConnections_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(this, GlobalVar.AppInfo.HelpFile, HelpNavigator.TopicId, "150100");
        }

        private void frmConnections_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set by callers that close this form themselves. All prompts are skipped.
            if (this.CloseExternal)
                return;

            string tmpMsg = "Möchten Sie die Änderungen jetzt speichern?";

            // Each area keeps its own change flag. One prompt covers all three.
            if (
                this.CurrentEWSConnection.HasChanges
                | this.SolletorSharedCurrentSettingsHasChanges
                | this.SolletorAppCurrentSettingsHasChanges
            )
            {
                switch (
                    MessageBox.Show(
                        tmpMsg,
                        "Verbindungsparameter speichern?",
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question
                    )
                )
                {
                    case DialogResult.Yes:
                        // The EWS connection is saved only while in edit mode, under the ID of the
                        // selected entry, or one past the highest index for a new connection.
                        if (this.EWSInEditMode)
                            this.EWSConnectionCurrentSettingsSave(this.EWSConnectionSaveID());
                        if (this.SolletorSharedCurrentSettingsHasChanges)
                            this.SolletorSharedCurrentSettingsSave(sender, null);
                        if (this.SolletorAppCurrentSettingsHasChanges)
                            this.SolletorAppCurrentSettingsSave(sender, null);
                        break;

                    case DialogResult.No:
                        // "No" rebuilds the shared and application server info from stored
                        // settings. This discards what the check methods wrote into them.
                        if (this.SolletorSharedCurrentSettingsHasChanges)
                        {
                            BLRAGSync.SOLLETORShared = new ServerInfo(
                                "SolletorShared",
                                KeyIdentifier.SolletorShared
                            );
                            GlobalWork.GetServerSetting(BLRAGSync.SOLLETORShared);
                        }
                        if (this.SolletorAppCurrentSettingsHasChanges)
                        {
                            // Errors while reloading the application servers are ignored, so
                            // closing goes on.
                            try
                            {
                                BLRAGSync.SOLLETORApp = new ServerInfo(
                                    "SolletorApp",
                                    KeyIdentifier.SolletorApp
                                );
                                GlobalWork.GetServerSetting(BLRAGSync.SOLLETORApp);

                                BLRAGSync.SOLLETORAppSecond = new ServerInfo(
                                    "SolletorApp",
                                    KeyIdentifier.SecondSolletorApp
                                );
                                GlobalWork.GetServerSetting(BLRAGSync.SOLLETORAppSecond);
                            }
                            catch
                            { }
                        }
                        break;

                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }

            // Index 0 is the blank entry, so anything below 1 means no program is chosen. This
            // prompt can still cancel closing after the save prompt.
            if (
                this.chkUseSolletorAppData.Checked
                && this.cbxUsedSolletorApp.SelectedIndex < 1
            )
            {
                switch (
                    MessageBox.Show(
                        "Es wurde keine Angabe zu Hauptanwendung Programm gemacht!\nMöchten Sie das Fenster trotzdem schliessen?",
                        "Hauptanwendung Programm - Angabe fehlt",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question
                    )
                )
                {
                    case DialogResult.Yes:
                        break;

                    case DialogResult.No:
                        e.Cancel = true;
                        break;
                }
            }
        }

        #region Moderator EWS Tab

        private void _cbxCurrentEWSConnection_SelectedIndexChanged(
            object sender,
            EventArgs e
        )
        {
            // This handler is also wired to TextChanged. While a new name is typed in DropDown
            // mode the index is -1, so nothing is loaded over the input.
            if (this._cbxCurrentEWSConnection.SelectedIndex > -1)
                this.EWSConnectionCurrentSettingsLoad(
                    BLRAGSync.GetCurrentEWSConnectionID(this._cbxCurrentEWSConnection.Value)
                );
        }

        private void btnEWSConnection_ButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (sender == this.btnEWSConnectionNew || sender == this.btnEWSConnectionEdit)
                {
                    // DropDown lets a new connection name be typed. Every path that leaves edit
                    // mode switches back to DropDownList.
                    this._cbxCurrentEWSConnection.DropDownStyle = ComboBoxStyle.DropDown;
                    this.EWSInEditMode = true;

                    if (sender == this.btnEWSConnectionNew)
                        this.EWSConnectionCurrentSettingsReset();
                }
                else if (sender == this.btnEWSConnectionDelete)
                {
                    this._cbxCurrentEWSConnection.DropDownStyle = ComboBoxStyle.DropDownList;
                    if (this.EWSConnectionCurrentSettingsDelete())
                    {
                        this.EWSInEditMode = false;
                        this.EWSConnectionCurrentSettingsReset();
                        this.MaxEWSConnectionIndex = BLRAGSync.GetAllEWSConnections(this._cbxCurrentEWSConnection.ComboBox);
                    }
                }
                else if (sender == this.btnEWSConnectionSave)
                {
                    bool rstEWS = false;

                    int foundIndex = this._cbxCurrentEWSConnection.IndexOf(this._EWSConnectionName.Value);

                    // Typing a name that already belongs to another entry is rejected. Finding the
                    // entry that is currently selected is allowed, because that is the connection
                    // being edited.
                    if (foundIndex > -1 && foundIndex != this._cbxCurrentEWSConnection.SelectedIndex)
                    {
                        MessageBox.Show("Der Verbindungsname \"" + this._EWSConnectionName.Value + "\" wird bereits verwendet!\nBitte geben Sie eine andere Bezeichnung an.", "Verbindungsname inkorrekt", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    rstEWS = this.EWSConnectionCurrentSettingsSave(this.EWSConnectionSaveID());

                    if (rstEWS)
                    {
                        this._cbxCurrentEWSConnection.DropDownStyle = ComboBoxStyle.DropDownList;
                        this.MaxEWSConnectionIndex = BLRAGSync.GetAllEWSConnections(this._cbxCurrentEWSConnection.ComboBox);
                        this.EWSConnectionCurrentSettingsReset();
                        this.EWSInEditMode = false;
                    }
                }
                else if (sender == this.btnEWSConnectionCancel)
                {
                    this._cbxCurrentEWSConnection.DropDownStyle = ComboBoxStyle.DropDownList;
                    this.EWSConnectionCurrentSettingsReset();
                    this.EWSInEditMode = false;
                }
                // This is a separate if rather than else-if, but only the check button reaches it.
                if (sender == this.btnEWSConnectionCheck)
                {
                    this.EWSConnectionCurrentSettingsCheck();
                }

                // The button states are refreshed after every action, including a refused save or
                // delete.
                this.EWSConnectionCurrentSettingsSetStatus();
            }
            catch(Exception x)
            {
                Console.WriteLine(x.Message);
            }
        }

        private void EWSConnectionCurrentSettingsChanged(object sender, EventArgs e)
        {
            this.CurrentEWSConnection.ConnectionSuccessed = false;
            this.CurrentEWSConnection.HasChanges = true;


            // HasChanges is first set, then cleared again only if every field still matches the
            // loaded settings. The impersonation check below runs afterwards, so a changed
            // impersonation flag marks the connection as changed even when all other fields match.
            // The login field is compared with TuPassword.
            if (
                this._EWSConnectionName.Value == this.CurrentEWSConnection.ConnectionName
                && this._EWSConnectionURL.Value == this.CurrentEWSConnection.URL
                && this._EWSUserName.Value == this.CurrentEWSConnection.TuName
                && this._EWSUserPassword.Value == this.CurrentEWSConnection.TuPassword
                && this._EWSDomain.Value == this.CurrentEWSConnection.TuDomain
                && this._EWSClientAppId.Value == this.CurrentEWSConnection.ClientAppId
                && this._EWSTenantId.Value == this.CurrentEWSConnection.TenantId
                && this._EWSClientSecret.Value == this.CurrentEWSConnection.ClientSecret
                && this._chkIgnoreDomain.Checked == this.CurrentEWSConnection.IgnoreDomain
                && this._chkIgnoreCertificate.Checked == this.CurrentEWSConnection.IgnoreCertificate
            )
            {
                this.CurrentEWSConnection.HasChanges = false;
            }

            if (this._chkUseImpersonate.Checked != this.CurrentEWSConnection.UseImpersonate)
            {
                this.CurrentEWSConnection.HasChanges = true;
            }

            this.EWSConnectionCurrentSettingsSetStatus();
        }

        private void EWSConnectionCurrentSettingsSetStatus()
        {
            // Fields are editable only in edit mode, with access granted, and with either a
            // selected entry or a free-text name being typed.
            bool enableInsert =
                !BLRAGSync.ServiceAccessDenied
                && this.EWSInEditMode
                && (
                    this._cbxCurrentEWSConnection.SelectedIndex > -1
                    || this._cbxCurrentEWSConnection.DropDownStyle == ComboBoxStyle.DropDown
                );

            this._EWSConnectionName.Enabled = enableInsert;
            this._EWSConnectionURL.Enabled = enableInsert;
            this._EWSDomain.Enabled = enableInsert;
            this._EWSUserName.Enabled = enableInsert;
            this._EWSUserPassword.Enabled = enableInsert;

            this._EWSClientAppId.Enabled = enableInsert;
            this._EWSTenantId.Enabled = enableInsert;
            this._EWSClientSecret.Enabled = enableInsert;

            this._chkIgnoreDomain.Enabled = enableInsert;
            this._chkIgnoreCertificate.Enabled = enableInsert;
            this._chkUseImpersonate.Enabled = enableInsert;

            this._EWSConnectionURL.TabStop = enableInsert;
            this._EWSDomain.TabStop = enableInsert;
            this._EWSUserName.TabStop = enableInsert;
            this._EWSUserPassword.TabStop = enableInsert;

            this._EWSClientAppId.TabStop = enableInsert;
            this._EWSTenantId.TabStop = enableInsert;
            this._EWSClientSecret.TabStop = enableInsert;

            // A connection counts as cloud when its URL starts with EwsProxyFactory.Ews365Url.
            // Only then are app ID, tenant and secret shown.
            bool in365 = this._EWSConnectionURL.Value.StartsWith(EwsProxyFactory.Ews365Url);
            this._EWSClientAppId.Visible = in365;
            this._EWSTenantId.Visible = in365;
            this._EWSClientSecret.Visible = in365;
            // Password and domain are hidden only for a cloud connection with impersonation, where
            // the app credentials take their place.
            this._EWSUserPassword.Visible = !in365 || !this._chkUseImpersonate.Checked;
            this._EWSDomain.Visible = !in365 || !this._chkUseImpersonate.Checked;

            this.btnEWSConnectionEdit.Enabled =
                !BLRAGSync.ServiceAccessDenied
                & this._cbxCurrentEWSConnection.SelectedIndex > -1
                & !this.EWSInEditMode;

            this.btnEWSConnectionDelete.Enabled =
                !BLRAGSync.ServiceAccessDenied & this._cbxCurrentEWSConnection.SelectedIndex > -1;
            this.btnEWSConnectionSave.Enabled =
                !BLRAGSync.ServiceAccessDenied & this.CurrentEWSConnection.HasChanges;
            this.btnEWSConnectionCancel.Enabled =
                !BLRAGSync.ServiceAccessDenied & this.EWSInEditMode;
            this.btnEWSConnectionCheck.Enabled = this._cbxCurrentEWSConnection.SelectedIndex > -1;

            // The traffic light is reset to "off" only after the form has been shown. Change
            // events raised while the constructor fills the fields keep the current image instead.
            this.btnEWSConnectionCheck.ImageKey =
                (this.CurrentEWSConnection.HasChanges && this.IsInitialized)
                    ? TRAFFIC_OFF
                    : this.btnEWSConnectionCheck.ImageKey;

            // In edit mode the name text box replaces the selection combo at the same position.
            this._EWSConnectionName.Visible = enableInsert;
            this._cbxCurrentEWSConnection.Visible = !enableInsert;

            // The password is mandatory only for non-cloud URLs. The domain is mandatory unless
            // "no domain" is checked.
            this._EWSUserPassword.IsMandatory = !in365;
            this._EWSDomain.IsMandatory = !this._chkIgnoreDomain.Checked;

            // The captions switch between technical account and test account. The check messages
            // use these captions.
            this._EWSUserName.Caption = this._chkUseImpersonate.Checked & !in365 ? "Kontoname" : "Testkonto";
            this._EWSUserPassword.Caption = this._chkUseImpersonate.Checked ? "Passwort" : "Testpasswort";
        }

        private void EWSConnectionCurrentSettingsLoad(int EWSConnectionIndex = 0)
        {
            // The settings are read before the fields are filled. The TextChanged handlers then
            // compare against the loaded values and end with HasChanges false.
            this.CurrentEWSConnection.GetValues(EWSConnectionIndex, true, false);

            int iVal = this._cbxCurrentEWSConnection.ComboBox.Items.IndexOf(
                this.CurrentEWSConnection.ConnectionName
            );
            // Setting SelectedIndex raises SelectedIndexChanged, which calls this method again.
            // The guard ends that loop, because on the second pass the index already matches.
            if (this._cbxCurrentEWSConnection.SelectedIndex != iVal)
            {
                this._cbxCurrentEWSConnection.SelectedIndex = iVal;
            }

            this._EWSConnectionName.Value = this.CurrentEWSConnection.ConnectionName;
            this._EWSConnectionURL.Value = this.CurrentEWSConnection.URL;
            this._EWSUserName.Value = this.CurrentEWSConnection.TuName;
            this._EWSUserPassword.Value = this.CurrentEWSConnection.TuPassword;
            this._EWSDomain.Value = this.CurrentEWSConnection.TuDomain;
            this._EWSClientAppId.Value = this.CurrentEWSConnection.ClientAppId;
            this._EWSTenantId.Value = this.CurrentEWSConnection.TenantId;
            this._EWSClientSecret.Value = this.CurrentEWSConnection.ClientSecret;
            this._chkIgnoreDomain.Checked = this.CurrentEWSConnection.IgnoreDomain;
            this._chkIgnoreCertificate.Checked = this.CurrentEWSConnection.IgnoreCertificate;
            this._chkUseImpersonate.Checked = this.CurrentEWSConnection.UseImpersonate;
            // A freshly loaded connection is shown as untested.
            this.btnEWSConnectionCheck.ImageKey = TRAFFIC_OFF;
        }

        private void EWSConnectionCurrentSettingsReset()
        {
            // A fresh settings object is created before the fields are cleared. The change events
            // raised by clearing then compare against defaults rather than against the previous
            // connection.
            this.CurrentEWSConnection = new BLServiceSettings();

            this._EWSConnectionName.Value = this.CurrentEWSConnection.ConnectionName;
            this._EWSConnectionURL.Text = this.CurrentEWSConnection.URL;
            this._EWSUserName.Text = this.CurrentEWSConnection.TuName;
            this._EWSUserPassword.Text = this.CurrentEWSConnection.TuPassword;
            this._EWSDomain.Text = this.CurrentEWSConnection.TuDomain;

            this._EWSClientAppId.Text = this.CurrentEWSConnection.ClientAppId;
            this._EWSTenantId.Text = this.CurrentEWSConnection.TenantId;
            this._EWSClientSecret.Text = this.CurrentEWSConnection.ClientSecret;

            this._chkIgnoreDomain.Checked = this.CurrentEWSConnection.IgnoreDomain;
            this._chkIgnoreCertificate.Checked = this.CurrentEWSConnection.IgnoreCertificate;
            this._chkUseImpersonate.Checked = this.CurrentEWSConnection.UseImpersonate;

            this._EWSConnectionURL.HasError = false;
            this._EWSUserName.HasError = false;
            this._EWSUserPassword.HasError = false;
            this._EWSDomain.HasError = false;

            // Clears the selection, which hides the fields again outside edit mode.
            this._cbxCurrentEWSConnection.SelectedIndex = -1;
            this.mmoResponse.Clear();
        }

        private bool EWSConnectionCurrentSettingsDelete()
        {
            bool rst = false;

            int iVal = BLRAGSync.GetCurrentEWSConnectionID(this._cbxCurrentEWSConnection.Value);

            int iCont = 0;
            try
            {
                TSyncUsers syncUsers = new TSyncUsers();
                syncUsers.LoadSyncUsers(false);
                // Deletion is refused while any synchronisation user still points to this
                // connection ID. The refusal message lists each such account as e-mail and person.
                iCont = syncUsers.SyncUserDataSet.Tables[DASolletorSharedTables.OutlookSyncro.ToString()]
                    .Select("EWSConnectionIndex=" + iVal.ToString()).Length;

                if (iCont > 0)
                {
                    string accountList = string.Empty;
                    foreach (DataRow tmpRow in syncUsers.SyncUserDataSet.Tables[DASolletorSharedTables.OutlookSyncro.ToString()]
                    .Select("EWSConnectionIndex=" + iVal.ToString()))
                    {
                        accountList += string.Format("\n* {0} ({1})", tmpRow["eMail"].ToString(), tmpRow["Person"].ToString());
                    }

                    MessageBox.Show(
                    "EWS Verbindung \"" + this._cbxCurrentEWSConnection.Value + "\" wird für folgende Konten verwendet:\n"
                    + accountList
                    + "\n\nBitte ändern Sie die Verbindungseinstellungen bei diesen Konten\noder entfernen Sie diese aus dem Synchronisationdienst!",
                    "EWS Verbindung in Benutzung",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
                    
                    return rst;
                }
            }
            catch { }

            if (
                MessageBox.Show("Wollen Sie die Verbindung \"" + this._cbxCurrentEWSConnection.Text + "\" wirklich löschen?",
                    "EWS Verbindung entfernen",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question
                )
                == DialogResult.Yes
            )
            {
                // Every setting of a connection is stored under its name plus the connection ID;
                // for ID 4 this is "EWSConnectionName4", "EWSConnectionURL4" and so on. && stops
                // at the first failed delete and returns false. The settings already removed stay
                // removed, and the list is not reloaded.
                rst =
                    GlobalWork.Options.DeleteOption("EWSConnectionName" + iVal.ToString())
                    && GlobalWork.Options.DeleteOption("EWSConnectionURL" + iVal.ToString())
                    && GlobalWork.Options.DeleteOption(
                        "EWSConnectionDomain" + iVal.ToString()
                    )
                    && GlobalWork.Options.DeleteOption(
                        "EWSIgnoreCertificate" + iVal.ToString()
                    )
                    && GlobalWork.Options.DeleteOption(
                        "EWSIgnoreDomain" + iVal.ToString()
                    )
                    && GlobalWork.Options.DeleteOption(
                        "EWSUseImpersonate" + iVal.ToString()
                    )
                    && GlobalWork.Options.DeleteOption("EWSUserLoginname" + iVal.ToString())
                    && GlobalWork.Options.DeleteOption("EWSUserPassword" + iVal.ToString())

                    && GlobalWork.Options.DeleteOption("EWSAppId" + iVal.ToString())
                    && GlobalWork.Options.DeleteOption("EWSTenantId" + iVal.ToString())
                    && GlobalWork.Options.DeleteOption("EWSClientSecret" + iVal.ToString());
            }
            return rst;
        }

        /// <summary>
        /// A connection counts as new when the typed name is not in the list or the selected name
        /// has no stored ID. New connections are stored under one past the highest existing index:
        /// with MaxEWSConnectionIndex 3, the new connection is saved as 4. Otherwise the existing
        /// ID is overwritten in place.
        /// </summary>
        private int EWSConnectionSaveID()
        {
            int currentEwsId = BLRAGSync.GetCurrentEWSConnectionID(this._cbxCurrentEWSConnection.Value);
            if ((this._cbxCurrentEWSConnection.IndexOf(this._cbxCurrentEWSConnection.Value) < 0) || currentEwsId < 0)
                return this.MaxEWSConnectionIndex + 1;
            return currentEwsId;
        }

        private bool EWSConnectionCurrentSettingsSave(int EWSConnectionIndex = 0)
        {
            this.CurrentEWSConnection.ConnectionName = this._EWSConnectionName.Text;
            this.CurrentEWSConnection.URL = this._EWSConnectionURL.Value;
            this.CurrentEWSConnection.IgnoreCertificate = this._chkIgnoreCertificate.Checked;

            this.CurrentEWSConnection.TuName = this._EWSUserName.Value;
            this.CurrentEWSConnection.TuPassword = this._EWSUserPassword.Value;

            this.CurrentEWSConnection.UseImpersonate = this._chkUseImpersonate.Checked;

            // Without impersonation, the test account and password are kept only if the user
            // confirms. Answering "No" stores them empty.
            if (!this._chkUseImpersonate.Checked)
            {
                if (MessageBox.Show("Möchten Sie die Angaben zu " + this._EWSUserName.Caption + " und " + this._EWSUserPassword.Caption + "\nebenfalls mit speichern?\nAndernfalls werden diese Angaben verworfen!",
                        "EWS Verbindung - speichern",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                {
                        this.CurrentEWSConnection.TuName = string.Empty;
                        this.CurrentEWSConnection.TuPassword = string.Empty;
                }
            }

            this.CurrentEWSConnection.IgnoreDomain = this._chkIgnoreDomain.Checked;
            // With "no domain" checked, an empty domain is stored, whatever the field holds.
            if (this._chkIgnoreDomain.Checked)
            {
                this.CurrentEWSConnection.TuDomain = string.Empty;
            }
            else
            {
                this.CurrentEWSConnection.TuDomain = this._EWSDomain.Value;
            }
            this.CurrentEWSConnection.ClientAppId = this._EWSClientAppId.Value;
            this.CurrentEWSConnection.TenantId = this._EWSTenantId.Value;
            this.CurrentEWSConnection.ClientSecret = this._EWSClientSecret.Value;


            // The test runs before anything is written. On failure the user may still save, but
            // the default button is "No".
            if (!this.EWSConnectionCurrentSettingsCheck())
            {
                if (MessageBox.Show(
                    "Es sind Fehler aufgetreten (siehe Prüfprotokoll)!\nMöchten Sie dennoch speichern?",
                    this.tabEWSConnections.Text,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2
                ) == DialogResult.No) return false;
            }

            return this.CurrentEWSConnection.SetValues(EWSConnectionIndex);
        }

        private bool EWSConnectionCurrentSettingsCheck()
        {
            // Refresh clears the log on screen before the blocking service call starts.
            this.mmoResponse.Clear();
            this.mmoResponse.Refresh();
            this.SetInProgress(this.btnEWSConnectionCheck);

            string errMsg = string.Empty;

            bool hasMissingData = false;

            this.CurrentEWSConnection.ConnectionSuccessed = false;
            this._EWSConnectionURL.HasError = false;
            this._EWSUserName.HasError = false;
            this._EWSUserPassword.HasError = false;
            this._EWSDomain.HasError = false;

            if (this._EWSConnectionURL.Value.Trim() == string.Empty)
            {
                this._EWSConnectionURL.HasError = true;
                hasMissingData = true;
                errMsg += "- URL unter der der Exchange Server / WebService zu erreichen ist\n";
            }

            if (this._EWSUserName.Value.Trim() == string.Empty)
            {
                this._EWSUserName.HasError = true;
                hasMissingData = true;
                if (this._chkUseImpersonate.Checked) errMsg += "- Kontoname des technischen Users\n";
                else errMsg += "- Testkonto eines zugehörigen Hosted Account\n";
            }

            if (this._EWSUserPassword.IsMandatory && this._EWSUserPassword.Value.Trim() == string.Empty)
            {
                this._EWSUserPassword.HasError = true;
                hasMissingData = true;
                if (this.CurrentEWSConnection.UseImpersonate) errMsg += "- Passwort des technischen Users\n";
                else errMsg += "- Testpasswort eines zugehörigen Hosted Account\n";
            }

            if (this._EWSDomain.Value.Trim() == string.Empty & !this._chkIgnoreDomain.Checked)
            {
                this._EWSDomain.HasError = true;
                hasMissingData = true;
                errMsg += "- Domänenname unter dem alle Konten zu erreichen sind\n";
            }

            if (!hasMissingData)
            {
                try
                {
                    this.btnEWSConnectionCheck.ImageKey = TRAFFIC_ERROR;

                    // The test always uses these fixed settings: Exchange 2007 SP1, no
                    // autodiscover redirect, and explicit credentials built from the form. No user
                    // is impersonated at this level. They are static on EwsProxyFactory, so they
                    // stay set after the test.
                    EwsProxyFactory.RequestedExchangeVersion = Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2007_SP1;
                    EwsProxyFactory.AllowAutodiscoverRedirect = false;
                    EwsProxyFactory.UseDefaultCredentials = false;

                    EwsProxyFactory.ServiceCredential = new NetworkCredential(this._EWSUserName.Value, this._EWSUserPassword.Value, this._EWSDomain.Value);
                    EwsProxyFactory.EwsUrl = new Uri(this._EWSConnectionURL.Value);
                    EwsProxyFactory.UserToImpersonate = null;

                    EwsProxyFactory.ClientAppId = this._EWSClientAppId.Value;
                    EwsProxyFactory.TenantId = this._EWSTenantId.Value;
                    EwsProxyFactory.ClientSecret = this._EWSClientSecret.Value;

                    EwsProxyFactory.ImpersonateUsed = this._chkUseImpersonate.Checked;

                    ExchangeService service = EwsProxyFactory.CreateExchangeService();
                    // Without OAuth credentials a plain service test is enough. With OAuth, a
                    // token must have been obtained, and a folder search under the message root is
                    // used as the real test. Any error there is rethrown as
                    // ServiceRequestException, so it is reported through the request-error branch
                    // below.
                    if (EwsProxyFactory.ServiceOAuthCredentials == null)
                    {
                        service.TestExchangeService();
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(EwsProxyFactory.ApiAccessToken))
                        {
                            throw new ServiceRequestException("Api Token konnte nicht ermittelt werden!");
                        }
                        this.mmoResponse.AppendText("Api Token wurde ermittelt.\r\n\r\n");

                        // When impersonating under OAuth, the user name is the SMTP address of the
                        // mailbox to act as, not a login account.
                        if (this._chkUseImpersonate.Checked) service.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, this._EWSUserName.Value);
                        try
                        {
                            FindFoldersResults folList = service.FindFolders(WellKnownFolderName.MsgFolderRoot, new FolderView(100));
                            this.mmoResponse.AppendText("Für " + this._EWSUserName.Value + " konnten " + folList.TotalCount.ToString() + " Ordner ermittelt werden.\r\n\r\n");
                        }
                        catch (Exception x)
                        {
                            throw new ServiceRequestException(x.Message);
                        }
                    }

                    
                    this.CurrentEWSConnection.ConnectionSuccessed = true;

                    this.mmoResponse.AppendText("Verbindung zu Webservice war erfolgreich!");
                }
                catch (ServiceResponseException SREx)
                {
                    // A response error still means the service answered and accepted the login. A
                    // mailbox move in progress, or an unavailable mailbox store, is therefore
                    // counted as a working connection.
                    if (SREx.ErrorCode == ServiceError.ErrorMailboxMoveInProgress)
                    {
                        this.mmoResponse.AppendText("Verbindung zu Webservice war erfolgreich!");
                        this.CurrentEWSConnection.ConnectionSuccessed = true;
                    }
                    else if (SREx.ErrorCode == ServiceError.ErrorMailboxStoreUnavailable)
                    {
                        this.mmoResponse.AppendText("Verbindung zu Webservice war erfolgreich!");
                        this.CurrentEWSConnection.ConnectionSuccessed = true;
                    }
                    else if (SREx.ErrorCode != ServiceError.NoError)
                    {
                        this.mmoResponse.AppendText(
                            "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:\n"
                        );
                        this.mmoResponse.AppendText(
                            "\n" + SREx.Message.ToString() + "\nEvtl. fehlt dem technischen Benutzer die Berechtigung auf die Mailkonten zuzugreifen!" + "\nFehlerCode:\n" + SREx.ErrorCode.ToString()
                        );

                        this.CurrentEWSConnection.ConnectionSuccessed = false;
                    }
                }
                catch (ServiceRequestException SREx)
                {
                    // A 401 is recognised only from the exception text.
                    if (SREx.ToString().Contains("(401)"))
                    {
                        this.mmoResponse.AppendText(
                            "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:\n"
                        );
                        this.mmoResponse.AppendText(
                            "\nAnmeldedaten sind nicht Korrekt, Zugriff wurde verweigert\n"
                        );
                    }
                    else if (SREx.ToString().Contains("The request failed. Der Remotename konnte nicht aufgelöst werden:"))
                    {
                        this.mmoResponse.AppendText(
                            "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:\n"
                        );
                        this.mmoResponse.AppendText(
                            "\nder Server bzw. WebService konnte unter der angegebenen URL nicht erreicht werden\n"
                            );
                    }
                    else
                    {
                        this.mmoResponse.AppendText(
                            "Folgende/r WebService-Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:\n"
                        );
                        this.mmoResponse.AppendText("\n" + SREx.Message + "\n");
                    }
                }
                catch (WebException wEx)
                {
                    this.mmoResponse.AppendText(
                        "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:\n"
                    );
                    this.mmoResponse.AppendText(
                        "\n" + wEx.Message.ToString() + "\n\nDebug:\n" + wEx.ToString()
                    );
                }
                catch(Exception ex)
                {
                    // This German service message says the test account has no mailbox. The
                    // connection itself worked, so it counts as success.
                    if (ex.ToString().Contains("Für Namensauflösungsvorgänge muss der Benutzer ein Postfach besitzen."))
                    {
                        this.CurrentEWSConnection.ConnectionSuccessed = true;
                        this.mmoResponse.AppendText("Verbindung zu Webservice war erfolgreich!");
                    }
                    else
                    {
                        this.mmoResponse.AppendText(
                            "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:\n"
                        );
                        this.mmoResponse.AppendText(
                            "\n" + ex.Message.ToString() + "\n"
                        );
                    }
                }

            }
            else
            {
                this.mmoResponse.AppendText(INPUT_ERROR_TEXT);
                this.mmoResponse.AppendText(errMsg + "\n");
            }
            this.btnEWSConnectionCheck.ImageKey = this.CurrentEWSConnection.ConnectionSuccessed
                ? TRAFFIC_CHECKED
                : TRAFFIC_ERROR;

            this.SetInProgress();

            // Focus goes to the first faulty field in screen order, otherwise to the check button.
            if (this._EWSConnectionURL.HasError)
                this._EWSConnectionURL.Focus();
            else if (this._EWSUserName.HasError)
                this._EWSUserName.Focus();
            else if (this._EWSUserPassword.HasError)
                this._EWSUserPassword.Focus();
            else if (this._EWSDomain.HasError)
                this._EWSDomain.Focus();
            else this.btnEWSConnectionCheck.Focus();

            // True only when all mandatory fields are filled and the service test succeeded. The
            // save path uses this to decide whether to ask before saving.
            return (!hasMissingData && this.CurrentEWSConnection.ConnectionSuccessed);
        }

        #endregion Moderator

        #region SolletorShared - Data Handling

        private void SolletorSharedCurrentSettingsLoad()
        {
            this.AppWorker.SOLLETORSharedServerInfo = BLRAGSync.SOLLETORShared;

            this.AliasSolletorShared.Value = this.AppWorker.SOLLETORSharedServerInfo.DefaultAlias;
            this.PortSolletorShared.Value = this.AppWorker.SOLLETORSharedServerInfo.Port;
            this.ServerSolletorShared.Value = this.AppWorker.SOLLETORSharedServerInfo.Server;

            this.btnSolletorSharedCurrentSettingsCheck.ImageKey = BLRAGSync.SharedTablesValid
                ? TRAFFIC_CHECKED
                : TRAFFIC_ERROR;
        }

        private void SolletorSharedCurrentSettingsChanged(object sender, EventArgs e)
        {
            this.mmoResponse.Clear();
            // An unset "SolletorSharedServer" option counts as a change. Settings that were never
            // stored can then be saved even when the fields equal the defaults.
            this.SolletorSharedCurrentSettingsHasChanges =
                string.IsNullOrEmpty(GlobalWork.Options.GetOption("SolletorSharedServer", null))
                || this.AliasSolletorShared.Value != this.AppWorker.SOLLETORSharedServerInfo.DefaultAlias
                    || this.PortSolletorShared.Value != this.AppWorker.SOLLETORSharedServerInfo.Port
                || this.ServerSolletorShared.Value != this.AppWorker.SOLLETORSharedServerInfo.Server;

            this.btnSolletorSharedCurrentSettingsCheck.ImageKey =
                (this.SolletorSharedCurrentSettingsHasChanges && this.IsInitialized)
                    ? TRAFFIC_OFF
                    : this.btnSolletorSharedCurrentSettingsCheck.ImageKey;
            // Save and cancel need the service to be enabled and stopped. The fields are read-only
            // while it runs.
            this.btnSolletorSharedCurrentSettingsSave.Enabled =
                this.SolletorSharedCurrentSettingsHasChanges
                & BLRAGSync.ServiceEnabled
                & !BLRAGSync.ServiceIsRunning;
            this.btnSolletorSharedCurrentSettingsCancel.Enabled =
                this.SolletorSharedCurrentSettingsHasChanges
                & BLRAGSync.ServiceEnabled
                & !BLRAGSync.ServiceIsRunning;
        }

        private bool SolletorSharedCurrentSettingsCheck(object sender)
        {
            this.SetInProgress(sender as btnSingle);
            this.mmoResponse.Clear();

            // isChecked is set to true below when a field is empty. It then skips the database
            // check.
            bool isChecked = false;
            // The valid flag is cleared before checking, so a failed or skipped check never keeps
            // an earlier success.
            BLRAGSync.SharedTablesValid = false;

            this.AliasSolletorShared.HasError = false;
            this.PortSolletorShared.HasError = false;
            this.ServerSolletorShared.HasError = false;

            if (this.AliasSolletorShared.Value.Trim() == string.Empty)
            {
                this.AliasSolletorShared.HasError = true;
                isChecked = true;
                this.mmoResponse.AppendText("Kein Eintrag bei Datenbankalias.\n");
            }

            if (this.PortSolletorShared.Value.Trim() == string.Empty)
            {
                this.PortSolletorShared.HasError = true;
                isChecked = true;
                this.mmoResponse.AppendText("Kein Eintrag bei Verbindungsport.\n");
            }

            if (this.ServerSolletorShared.Value.Trim() == string.Empty)
            {
                this.ServerSolletorShared.HasError = true;
                isChecked = true;
                this.mmoResponse.AppendText(
                    "Kein Eintrag bei Servername oder - IP Adresse.\n"
                );
            }

            this.btnSolletorSharedCurrentSettingsCheck.ImageKey = TRAFFIC_ERROR;
            if (!isChecked)
            {
                // Set Values        
                if (ReferenceEquals(this.AppWorker.SOLLETORSharedServerInfo, BLRAGSync.SOLLETORShared))
                {
                    this.AppWorker.SOLLETORSharedServerInfo = new ServerInfo("SolletorShared", KeyIdentifier.SolletorShared);
                    GlobalWork.GetServerSetting(this.AppWorker.SOLLETORSharedServerInfo);
                }
                this.AppWorker.SOLLETORSharedServerInfo.DefaultAlias = this.AliasSolletorShared.Value.Trim();
                this.AppWorker.SOLLETORSharedServerInfo.Port = this.PortSolletorShared.Value.Trim();
                this.AppWorker.SOLLETORSharedServerInfo.Server = this.ServerSolletorShared.Value.Trim();
                this.AppWorker.SOLLETORSharedServerInfo.ConnectionString = string.Empty;

                // Check Tables
                BLRAGSync.SharedTablesValid = BLRAGSync.CheckSharedTables(
                    this.AppWorker.SOLLETORSharedServerInfo,
                    this.mmoResponse
                );
            }

            if (!isChecked & BLRAGSync.SharedTablesValid)
            {
                this.btnSolletorSharedCurrentSettingsCheck.ImageKey = TRAFFIC_CHECKED;
                this.mmoResponse.AppendText(
                    $"\nVerbindung zu Datenbank {this.AliasSolletorShared.Value} war erfolgreich!\n\n"
                );
            }
            else if (isChecked)
                this.mmoResponse.AppendText(INPUT_ERROR_TEXT);
            else if (!BLRAGSync.SharedTablesValid)
                this.mmoResponse.AppendText(
                    "\nDie oben genannten Fehler sind bei der Verbindung mit dem Datenbankserver aufgetreten!\n\n"
                );

            this.btnSolletorSharedCurrentSettingsCheck.ImageKey = BLRAGSync.SharedTablesValid
                ? TRAFFIC_CHECKED
                : TRAFFIC_ERROR;

            this.SetInProgress();

            if (this.ServerSolletorShared.HasError)
                this.ServerSolletorShared.Focus();
            else if (this.AliasSolletorShared.HasError)
                this.AliasSolletorShared.Focus();
            else if (this.PortSolletorShared.HasError)
                this.PortSolletorShared.Focus();
            else
                this.btnSolletorSharedCurrentSettingsCheck.Focus();

            return (!isChecked & BLRAGSync.SharedTablesValid);
        }

        private void SolletorSharedCurrentSettingsSave(object sender, EventArgs e)
        {
            this.SetInProgress(sender as btnSingle);

            // Open account windows are closed before saving, since they work on the shared
            // database. The loop runs backwards because closing a form removes it from
            // Application.OpenForms.
            if (this.SolletorSharedCurrentSettingsHasChanges)
                this.CloseAccountForms();
            if (!this.SolletorSharedCurrentSettingsCheck(sender))
            {
                // Ask for Saving if Error occured
                if (
                    MessageBox.Show(
                        "Es sind Fehler aufgetreten (siehe Prüfprotokoll)!\nMöchten Sie dennoch speichern?",
                        this.grpSolletorShared.Text,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2
                    ) == DialogResult.No
                )
                    return;
            }

            // Save to Database        
            bool boolSelected =
                GlobalWork.Options.SetOption(
                    200,
                    this.AppWorker.SOLLETORSharedServerInfo.DefaultAlias,
                    "SolletorSharedAlias"
                )
                & GlobalWork.Options.SetOption(
                    200,
                    this.AppWorker.SOLLETORSharedServerInfo.Port,
                    "SolletorSharedPort"
                )
                & GlobalWork.Options.SetOption(
                    200,
                    this.AppWorker.SOLLETORSharedServerInfo.Server,
                    "SolletorSharedServer"
                )
                & GlobalWork.Options.SetOption(
                    200,
                    this.AppWorker.SOLLETORSharedServerInfo.DBMS.ToString(),
                    "SolletorSharedDBMS"
                );
            // The shared server settings are reset and handed to the data layer, so later database
            // access uses the new connection.
            BLRAGSync.SOLLETORShared = this.AppWorker.SOLLETORSharedServerInfo;
            BLRAGSync.SOLLETORShared.Reset();
            DAOutlookSyncro.ServerInfo = BLRAGSync.SOLLETORShared;

            this.SetInProgress();
            // Recomputes the change flag and button states against the values just saved.
            this.SolletorSharedCurrentSettingsChanged(sender, e);
        }

        private void btnSolletorSharedCurrentSettingsCancel_ButtonClicked(object sender, EventArgs e)
        {
            this.SolletorSharedCurrentSettingsLoad();
        }

        private void btnCurrentSolletorSharedSettingsCheck_ButtonClicked(object sender, EventArgs e)
        {
            this.SolletorSharedCurrentSettingsCheck(sender);
        }

        private void CloseAccountForms()
        {
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                if (Application.OpenForms[i].Name == nameof(FormAccounts))
                    Application.OpenForms[i].Close();
                else if (Application.OpenForms[i].Name == nameof(FormAccountEdit))
                {
                    (Application.OpenForms[i] as FormAccountEdit).CloseExternal = true;
                    Application.OpenForms[i].Close();
                }
            }
        }

        #endregion SolletorShared - Data Handling

        #region SolletorApp - Data Handling

        private void SolletorAppCurrentSettingsLoad()
        {
            // Reloads the stored program settings before the fields are filled from them.
            SyncWorker.LoadSolletorAppInfo();

            this.FSolletorAppUseData = BLRAGSync.SOLLETORAppUseData;
            this.FSolletorAppName = BLRAGSync.SOLLETORAppName;

            this.AppWorker.SOLLETORApplicationServerInfo = BLRAGSync.SOLLETORApp;
            this.AppWorker.SecondSOLLETORApplicationServerInfo = BLRAGSync.SOLLETORAppSecond;

            this.chkUseSolletorAppData.Checked = this.FSolletorAppUseData;

            // With no stored name, nothing is selected. A stored name that is not in the list
            // gives IndexOf -1 as well.
            this.cbxUsedSolletorApp.SelectedIndex = string.IsNullOrEmpty(this.FSolletorAppName)
                ? -1
                : this.cbxUsedSolletorApp.IndexOf(this.FSolletorAppName);

            this.AliasSolletorApp.Value = this.FSolletorAppUseData
                ? this.AppWorker.SOLLETORApplicationServerInfo.DefaultAlias
                : string.Empty;
            // The combined entry shows both aliases in one field as "first ; second". The check
            // later splits this format again.
            if (
                this.FSolletorAppUseData
                & !string.IsNullOrEmpty(this.FSolletorAppName)
                && this.FSolletorAppName.Equals("WinEVVIREN / InsoEVVIREN", StringComparison.OrdinalIgnoreCase)
            )
            {
                this.AliasSolletorApp.Value += " ; " + this.AppWorker.SecondSOLLETORApplicationServerInfo.DefaultAlias;
            }
            this.PortSolletorApp.Value = this.FSolletorAppUseData
                ? this.AppWorker.SOLLETORApplicationServerInfo.Port
                : string.Empty;
            this.ServerSolletorApp.Value = this.FSolletorAppUseData
                ? this.AppWorker.SOLLETORApplicationServerInfo.Server
                : string.Empty;

            // The traffic light is set only when program data is used. Otherwise the current image
            // is left as it is.
            if (this.FSolletorAppUseData)
            {
                this.btnSolletorAppCurrentSettingsCheck.ImageKey = BLRAGSync.SOLLETORAppTablesValid
                    ? TRAFFIC_CHECKED
                    : TRAFFIC_ERROR;
            }
        }

        private void SolletorAppCurrentSettingsChanged(object sender, EventArgs e)
        {
            this.mmoResponse.Clear();
            this.FSolletorAppUseData = this.chkUseSolletorAppData.Checked;

            // Check Data
            this.SolletorAppCurrentSettingsHasChanges =
                !this.cbxUsedSolletorApp.Value.Trim().Equals(this.FSolletorAppName)
                || this.FSolletorAppUseData != BLRAGSync.SOLLETORAppUseData;

            // Could Be Two Aliases
            var tmp = this.AppWorker.SOLLETORApplicationServerInfo.DefaultAlias;

            // Without a program name, only the first alias is expected.
            if (!string.IsNullOrEmpty(this.FSolletorAppName) && this.FSolletorAppName.Equals("WinEVVIREN / InsoEVVIREN"))
            {
                tmp += " ; " + this.AppWorker.SecondSOLLETORApplicationServerInfo.DefaultAlias;
            }

            // The server fields count as changed only when program data is used. When it is not
            // used they are empty and not compared.
            if (this.FSolletorAppUseData)
            {
                this.SolletorAppCurrentSettingsHasChanges =
                    this.SolletorAppCurrentSettingsHasChanges
                    || this.AliasSolletorApp.Value != tmp
                    || this.PortSolletorApp.Value != this.AppWorker.SOLLETORApplicationServerInfo.Port
                    || this.ServerSolletorApp.Value
                        != this.AppWorker.SOLLETORApplicationServerInfo.Server;
            }

            // With program data off, the fields are disabled and not mandatory, and the check
            // button cannot be used.
            this.btnSolletorAppCurrentSettingsCheck.Enabled = this.FSolletorAppUseData;

            this.AliasSolletorApp.IsMandatory = this.FSolletorAppUseData;
            this.AliasSolletorApp.Enabled = this.FSolletorAppUseData;

            this.PortSolletorApp.IsMandatory = this.FSolletorAppUseData;
            this.PortSolletorApp.Enabled = this.FSolletorAppUseData;

            this.ServerSolletorApp.IsMandatory = this.FSolletorAppUseData;
            this.ServerSolletorApp.Enabled = this.FSolletorAppUseData;

            this.btnSolletorAppCurrentSettingsCheck.ImageKey =
                (this.SolletorAppCurrentSettingsHasChanges && this.IsInitialized)
                    ? TRAFFIC_OFF
                    : this.btnSolletorAppCurrentSettingsCheck.ImageKey;

            this.btnSolletorAppCurrentSettingsSave.Enabled =
                this.SolletorAppCurrentSettingsHasChanges
                & BLRAGSync.ServiceEnabled
                & !BLRAGSync.ServiceIsRunning;
            this.btnSolletorAppCurrentSettingsCancel.Enabled =
                this.SolletorAppCurrentSettingsHasChanges
                & BLRAGSync.ServiceEnabled
                & !BLRAGSync.ServiceIsRunning;
        }

        private bool SolletorAppCurrentSettingsCheck(object sender)
        {
            this.SetInProgress(sender as btnSingle);
            this.mmoResponse.Clear();

            bool isChecked = false;

            // The program name is split at '/' and the alias field at ';'. "A / B" gives two
            // programs, and "x ; y" gives two aliases that are checked against each other.
            string[] Programs = this.cbxUsedSolletorApp.Text.Split('/');
            string[] AliasList = this.AliasSolletorApp.Value.Split(';');

            // The selected program name is taken over before validation. Saving stores this value.
            this.FSolletorAppName = this.cbxUsedSolletorApp.Text;

            // Set Data Like Standard
            if (ReferenceEquals(this.AppWorker.SOLLETORApplicationServerInfo, BLRAGSync.SOLLETORApp))
            {
                this.AppWorker.SOLLETORApplicationServerInfo = new ServerInfo("SolletorApp", KeyIdentifier.SolletorApp);
                GlobalWork.GetServerSetting(this.AppWorker.SOLLETORApplicationServerInfo);
                this.AppWorker.SecondSOLLETORApplicationServerInfo = new ServerInfo("SolletorApp", KeyIdentifier.SecondSolletorApp);
                GlobalWork.GetServerSetting(this.AppWorker.SecondSOLLETORApplicationServerInfo);
            }
            this.AppWorker.SOLLETORApplicationServerInfo.Server = this.ServerSolletorApp.Value;
            this.AppWorker.SOLLETORApplicationServerInfo.DefaultAlias = AliasList[0].Trim();
            this.AppWorker.SOLLETORApplicationServerInfo.Port = this.PortSolletorApp.Value;
            this.AppWorker.SOLLETORApplicationServerInfo.ConnectionString = string.Empty;
            BLRAGSync.SOLLETORAppTablesValid = false;

            // The second server info is updated only when a second alias is given. Otherwise it
            // keeps its earlier values.
            if (AliasList.Length > 1)
            {
                // Set Data Like Standard
                this.AppWorker.SecondSOLLETORApplicationServerInfo.Server = this.ServerSolletorApp.Value;
                this.AppWorker.SecondSOLLETORApplicationServerInfo.DefaultAlias = AliasList[1].Trim();
                this.AppWorker.SecondSOLLETORApplicationServerInfo.Port = this.PortSolletorApp.Value;
                this.AppWorker.SecondSOLLETORApplicationServerInfo.ConnectionString = string.Empty;
            }

            this.AliasSolletorApp.HasError = false;
            this.PortSolletorApp.HasError = false;
            this.ServerSolletorApp.HasError = false;
            this.cbxUsedSolletorApp.HasError = false;

            if (
                this.chkUseSolletorAppData.Checked
                && this.cbxUsedSolletorApp.Text.Trim() == string.Empty
            )
            {
                this.cbxUsedSolletorApp.HasError = true;
                isChecked = true;
                this.mmoResponse.AppendText(
                    "Hauptanwendung bitte wählen Sie ein Programm aus\n"
                );
            }

            if (this.chkUseSolletorAppData.Checked && !isChecked)
            {
                // The number of aliases must match the number of programs in a combined entry. Two
                // programs with one alias fail, and so does one program with two aliases.
                if (
                    (Programs.Length > 1 && AliasList.Length < Programs.Length)
                    || (AliasList.Length > 1 && Programs.Length < AliasList.Length)
                )
                {
                    this.AliasSolletorApp.HasError = true;
                    this.cbxUsedSolletorApp.HasError = true;
                    isChecked = true;
                    this.mmoResponse.AppendText(
                        "Konflikt bei Programm vs. Datenbankalias/e aufgetreten!\n\n"
                    );
                }

                // Empty alias, port or server are reported only when program data is used.
                if (this.AliasSolletorApp.Value.Trim() == string.Empty & this.FSolletorAppUseData)
                {
                    this.AliasSolletorApp.HasError = true;
                    isChecked = true;
                    this.mmoResponse.AppendText("Kein Eintrag bei Datenbankalias.\n");
                }

                // The combined entry needs a ';' after at least one character. A missing separator
                // fails, and so does a leading ';' (IndexOf 0).
                if (
                    this.cbxUsedSolletorApp.Text.Equals("WinEVVIREN / InsoEVVIREN", StringComparison.OrdinalIgnoreCase)
                    && this.FSolletorAppUseData
                    && this.AliasSolletorApp.Value.IndexOf(';') < 1
                )
                {
                    this.AliasSolletorApp.HasError = true;
                    isChecked = true;
                    this.mmoResponse.AppendText(
                        "Eintrag bei Programm bzw. Alias ist fehlerhaft.\n"
                    );
                }

                if (this.PortSolletorApp.Value.Trim() == string.Empty & this.FSolletorAppUseData)
                {
                    this.PortSolletorApp.HasError = true;
                    isChecked = true;
                    this.mmoResponse.AppendText("Kein Eintrag bei Verbindungsport.\n");
                }

                if (this.ServerSolletorApp.Value.Trim() == string.Empty & this.FSolletorAppUseData)
                {
                    this.ServerSolletorApp.HasError = true;
                    isChecked = true;
                    this.mmoResponse.AppendText(
                        "Kein Eintrag bei Servername oder - IP Adresse.\n"
                    );
                }
            }

            if (this.FSolletorAppUseData)
            {
                if (!isChecked)
                {
                    this.btnSolletorAppCurrentSettingsCheck.ImageKey = TRAFFIC_ERROR;
                    BLRAGSync.SOLLETORAppTablesValid = BLRAGSync.CheckSOLLETORAppTables(
                        this.AppWorker.SOLLETORApplicationServerInfo,
                        this.AppWorker.SecondSOLLETORApplicationServerInfo,
                        this.FSolletorAppName,
                        this.mmoResponse
                    );
                }

                if (BLRAGSync.SOLLETORAppTablesValid)
                {
                    this.mmoResponse.AppendText(
                        $"Verbindung zu Datenbank {AliasList[0].Trim()}{(AliasList.Length > 1 ? " / " + AliasList[1].Trim() : "")} war erfolgreich!\n\n"
                    );
                }
                else if (isChecked)
                    this.mmoResponse.AppendText(INPUT_ERROR_TEXT);
                else
                    this.mmoResponse.AppendText(
                        "\nDie oben genannten Fehler sind bei der Verbindung mit dem Datenbankserver aufgetreten!\n\n"
                    );

                this.btnSolletorAppCurrentSettingsCheck.ImageKey = BLRAGSync.SOLLETORAppTablesValid
                    ? TRAFFIC_CHECKED
                    : TRAFFIC_ERROR;
                // A failed table check also makes the method return false, not only missing input.
                isChecked |= !BLRAGSync.SOLLETORAppTablesValid;
            }

            this.SetInProgress();

            if (this.ServerSolletorApp.HasError)
                this.ServerSolletorApp.Focus();
            else if (this.AliasSolletorApp.HasError)
                this.AliasSolletorApp.Focus();
            else if (this.PortSolletorApp.HasError)
                this.PortSolletorApp.Focus();
            else
                this.btnSolletorAppCurrentSettingsCheck.Focus();

            return !isChecked;
        }

        private void SolletorAppCurrentSettingsSave(object sender, EventArgs e)
        {
            // The option groups are 300 for name and use flag, 310 for the first database and 320
            // for the second. The second database is written even when only one program is used.
            if (!this.SolletorAppCurrentSettingsCheck(sender))
            {
                // Ask for Saving if Error occured
                if (
                    MessageBox.Show(
                        "Es sind Fehler aufgetreten (siehe Prüfprotokoll)!\nMöchten Sie dennoch speichern?",
                        this.grpSolletorApp.Text,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2
                    ) == DialogResult.No
                )
                    return;
            }

            // Save to Database
            bool boolSelected =
                GlobalWork.Options.SetOption(300, this.FSolletorAppName, "SolletorAppName")
                & GlobalWork.Options.SetOption(
                    300,
                    this.FSolletorAppUseData.ToString(),
                    "SolletorAppUseData"
                )
                & GlobalWork.Options.SetOption(
                    310,
                    this.AppWorker.SOLLETORApplicationServerInfo.DefaultAlias,
                    "SolletorAppAlias"
                )
                & GlobalWork.Options.SetOption(
                    310,
                    this.AppWorker.SOLLETORApplicationServerInfo.Port,
                    "SolletorAppPort"
                )
                & GlobalWork.Options.SetOption(
                    310,
                    this.AppWorker.SOLLETORApplicationServerInfo.Server,
                    "SolletorAppServer"
                )
                & GlobalWork.Options.SetOption(
                    310,
                    this.AppWorker.SOLLETORApplicationServerInfo.DBMS.ToString(),
                    "SolletorAppDBMS"
                )
                & GlobalWork.Options.SetOption(
                    320,
                    this.AppWorker.SecondSOLLETORApplicationServerInfo.DefaultAlias,
                    "SecondSolletorAppAlias"
                )
                & GlobalWork.Options.SetOption(
                    320,
                    this.AppWorker.SecondSOLLETORApplicationServerInfo.Port,
                    "SecondSolletorAppPort"
                )
                & GlobalWork.Options.SetOption(
                    320,
                    this.AppWorker.SecondSOLLETORApplicationServerInfo.Server,
                    "SecondSolletorAppServer"
                )
                & GlobalWork.Options.SetOption(
                    320,
                    this.AppWorker.SecondSOLLETORApplicationServerInfo.DBMS.ToString(),
                    "SecondSolletorAppDBMS"
                );
            BLRAGSync.SOLLETORApp = this.AppWorker.SOLLETORApplicationServerInfo;
            BLRAGSync.SOLLETORApp.Reset();

            BLRAGSync.SOLLETORAppSecond = this.AppWorker.SecondSOLLETORApplicationServerInfo;
            BLRAGSync.SOLLETORAppSecond.Reset();

            // The global name and flag are updated only after the options are written, so the
            // change check below compares against the saved state.
            BLRAGSync.SOLLETORAppName = this.FSolletorAppName;
            BLRAGSync.SOLLETORAppUseData = this.FSolletorAppUseData;

            this.SolletorAppCurrentSettingsChanged(sender, e);
        }

        private void btnSolletorAppCurrentSettingsCancel_ButtonClicked(object sender, EventArgs e)
        {
            this.SolletorAppCurrentSettingsLoad();
        }

        private void btnSolletorAppCurrentSettingsCheck_ButtonClicked(object sender, EventArgs e)
        {
            this.SolletorAppCurrentSettingsCheck(sender);
        }

        #endregion SolletorApp - Data Handling

        #region Dispose / Initiate Components
        // Variables

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox _chkIgnoreCertificate;
        private Shared.GUI.Controls.btnSingle btnEWSConnectionCheck;
        private System.Windows.Forms.Panel pnlMainButtons;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.GroupBox grpSolletorApp;
        private Shared.GUI.Controls.btnSingle btnSolletorAppCurrentSettingsCheck;
        private System.Windows.Forms.GroupBox grpSolletorShared;
        private Shared.GUI.Controls.btnSingle btnSolletorSharedCurrentSettingsCheck;
        private System.Windows.Forms.GroupBox grpResponse;
        private System.Windows.Forms.RichTextBox mmoResponse;
        private Shared.GUI.Controls.btnSingle btnExit;
        private Shared.GUI.Controls.SOLLETORCheckBox chkUseSolletorAppData;
        private Shared.GUI.Controls.SOLLETORTextBox _EWSConnectionURL;
        private Shared.GUI.Controls.SOLLETORComboBox cbxUsedSolletorApp;
        private Shared.GUI.Controls.SOLLETORTextBox _EWSUserName;
        private Shared.GUI.Controls.SOLLETORTextBox _EWSDomain;
        private Shared.GUI.Controls.SOLLETORTextBox _EWSUserPassword;
        private Shared.GUI.Controls.SOLLETORTextBox _EWSClientAppId;
        private Shared.GUI.Controls.SOLLETORTextBox _EWSTenantId;
        private Shared.GUI.Controls.SOLLETORTextBox _EWSClientSecret;
        private Shared.GUI.Controls.SOLLETORTextBox PortSolletorShared;
        private Shared.GUI.Controls.SOLLETORTextBox AliasSolletorShared;
        private Shared.GUI.Controls.SOLLETORTextBox ServerSolletorShared;
        private Shared.GUI.Controls.SOLLETORTextBox PortSolletorApp;
        private Shared.GUI.Controls.SOLLETORTextBox AliasSolletorApp;
        private Shared.GUI.Controls.SOLLETORTextBox ServerSolletorApp;
        private System.Windows.Forms.TabControl tcConnections;
        private System.Windows.Forms.TabPage tabEWSConnections;
        private System.Windows.Forms.TabPage tabDBConnections;
        private Shared.GUI.Controls.SOLLETORComboBox _cbxCurrentEWSConnection;
        private System.Windows.Forms.CheckBox _chkUseImpersonate;
        private System.Windows.Forms.CheckBox _chkIgnoreDomain;
        private Shared.GUI.Controls.btnSingle btnEWSConnectionSave;
        private Shared.GUI.Controls.btnSingle btnSolletorSharedCurrentSettingsSave;
        private Shared.GUI.Controls.btnSingle btnSolletorAppCurrentSettingsSave;
        private Shared.GUI.Controls.btnSingle btnEWSConnectionNew;
        private Shared.GUI.Controls.btnSingle btnEWSConnectionCancel;
        private Shared.GUI.Controls.btnSingle btnEWSConnectionDelete;
        private Shared.GUI.Controls.SOLLETORTextBox _EWSConnectionName;
        private Shared.GUI.Controls.btnSingle btnEWSConnectionEdit;
        private Shared.GUI.Controls.btnSingle btnSolletorAppCurrentSettingsCancel;
        private Shared.GUI.Controls.btnSingle btnSolletorSharedCurrentSettingsCancel;
        private System.Windows.Forms.Label lblSolletorAppInfo;
        private System.Windows.Forms.Label lblSolletorSharedInfo;

        /// <summary>
        /// Bereinigung aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConnections));
            this.pnlMainButtons = new System.Windows.Forms.Panel();
            this.btnExit = new Shared.GUI.Controls.btnSingle();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.tcConnections = new System.Windows.Forms.TabControl();
            this.tabEWSConnections = new System.Windows.Forms.TabPage();
            this.btnEWSConnectionEdit = new Shared.GUI.Controls.btnSingle();
            this.btnEWSConnectionDelete = new Shared.GUI.Controls.btnSingle();
            this.btnEWSConnectionCancel = new Shared.GUI.Controls.btnSingle();
            this.btnEWSConnectionNew = new Shared.GUI.Controls.btnSingle();
            this.btnEWSConnectionSave = new Shared.GUI.Controls.btnSingle();
            this._chkUseImpersonate = new System.Windows.Forms.CheckBox();
            this._chkIgnoreDomain = new System.Windows.Forms.CheckBox();
            this._EWSDomain = new Shared.GUI.Controls.SOLLETORTextBox();
            this._chkIgnoreCertificate = new System.Windows.Forms.CheckBox();
            this.btnEWSConnectionCheck = new Shared.GUI.Controls.btnSingle();
            this._EWSUserPassword = new Shared.GUI.Controls.SOLLETORTextBox();
            this._EWSUserName = new Shared.GUI.Controls.SOLLETORTextBox();
            this._EWSConnectionURL = new Shared.GUI.Controls.SOLLETORTextBox();
            this._EWSConnectionName = new Shared.GUI.Controls.SOLLETORTextBox();
            this._EWSClientAppId = new Shared.GUI.Controls.SOLLETORTextBox();
            this._EWSTenantId = new Shared.GUI.Controls.SOLLETORTextBox();
            this._EWSClientSecret = new Shared.GUI.Controls.SOLLETORTextBox();
            this._cbxCurrentEWSConnection = new Shared.GUI.Controls.SOLLETORComboBox();
            this.tabDBConnections = new System.Windows.Forms.TabPage();
            this.grpSolletorApp = new System.Windows.Forms.GroupBox();
            this.lblSolletorAppInfo = new System.Windows.Forms.Label();
            this.btnSolletorAppCurrentSettingsCancel = new Shared.GUI.Controls.btnSingle();
            this.btnSolletorAppCurrentSettingsSave = new Shared.GUI.Controls.btnSingle();
            this.PortSolletorApp = new Shared.GUI.Controls.SOLLETORTextBox();
            this.AliasSolletorApp = new Shared.GUI.Controls.SOLLETORTextBox();
            this.ServerSolletorApp = new Shared.GUI.Controls.SOLLETORTextBox();
            this.cbxUsedSolletorApp = new Shared.GUI.Controls.SOLLETORComboBox();
            this.chkUseSolletorAppData = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.btnSolletorAppCurrentSettingsCheck = new Shared.GUI.Controls.btnSingle();
            this.grpSolletorShared = new System.Windows.Forms.GroupBox();
            this.lblSolletorSharedInfo = new System.Windows.Forms.Label();
            this.btnSolletorSharedCurrentSettingsCancel = new Shared.GUI.Controls.btnSingle();
            this.btnSolletorSharedCurrentSettingsSave = new Shared.GUI.Controls.btnSingle();
            this.PortSolletorShared = new Shared.GUI.Controls.SOLLETORTextBox();
            this.AliasSolletorShared = new Shared.GUI.Controls.SOLLETORTextBox();
            this.ServerSolletorShared = new Shared.GUI.Controls.SOLLETORTextBox();
            this.btnSolletorSharedCurrentSettingsCheck = new Shared.GUI.Controls.btnSingle();
            this.grpResponse = new System.Windows.Forms.GroupBox();
            this.mmoResponse = new System.Windows.Forms.RichTextBox();
            this.pnlMainButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tcConnections.SuspendLayout();
            this.tabEWSConnections.SuspendLayout();
            this.tabDBConnections.SuspendLayout();
            this.grpSolletorApp.SuspendLayout();
            this.grpSolletorShared.SuspendLayout();
            this.grpResponse.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMainButtons
            // 
            this.pnlMainButtons.Controls.Add(this.btnExit);
            this.pnlMainButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMainButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlMainButtons.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMainButtons.MaximumSize = new System.Drawing.Size(0, 53);
            this.pnlMainButtons.MinimumSize = new System.Drawing.Size(0, 53);
            this.pnlMainButtons.Name = "pnlMainButtons";
            this.pnlMainButtons.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.pnlMainButtons.Size = new System.Drawing.Size(794, 53);
            this.pnlMainButtons.TabIndex = 18;
            // 
            // btnExit
            // 
            this.btnExit.Beschriftung = "EXIT";
            this.btnExit.Breite = 60;
            this.btnExit.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.ButtonExit;
            this.btnExit.Font = new System.Drawing.Font("Arial", 13.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExit.ForeColor = System.Drawing.Color.Red;
            this.btnExit.Location = new System.Drawing.Point(1, 1);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnExit.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(60, 50);
            this.btnExit.TabIndex = 0;
            this.btnExit.ButtonClicked += new System.EventHandler(this.btnExit_ButtonClicked);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 53);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.tcConnections);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.grpResponse);
            this.splitContainer.Size = new System.Drawing.Size(794, 385);
            this.splitContainer.SplitterDistance = 425;
            this.splitContainer.TabIndex = 21;
            // 
            // tcConnections
            // 
            this.tcConnections.Controls.Add(this.tabEWSConnections);
            this.tcConnections.Controls.Add(this.tabDBConnections);
            this.tcConnections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcConnections.Location = new System.Drawing.Point(0, 0);
            this.tcConnections.Name = "tcConnections";
            this.tcConnections.SelectedIndex = 0;
            this.tcConnections.Size = new System.Drawing.Size(425, 385);
            this.tcConnections.TabIndex = 7;
            // 
            // tabEWSConnections
            // 
            this.tabEWSConnections.Controls.Add(this.btnEWSConnectionEdit);
            this.tabEWSConnections.Controls.Add(this.btnEWSConnectionDelete);
            this.tabEWSConnections.Controls.Add(this.btnEWSConnectionCancel);
            this.tabEWSConnections.Controls.Add(this.btnEWSConnectionNew);
            this.tabEWSConnections.Controls.Add(this.btnEWSConnectionSave);
            this.tabEWSConnections.Controls.Add(this._chkUseImpersonate);
            this.tabEWSConnections.Controls.Add(this._chkIgnoreDomain);
            this.tabEWSConnections.Controls.Add(this._EWSDomain);
            this.tabEWSConnections.Controls.Add(this._chkIgnoreCertificate);
            this.tabEWSConnections.Controls.Add(this.btnEWSConnectionCheck);
            this.tabEWSConnections.Controls.Add(this._EWSUserPassword);
            this.tabEWSConnections.Controls.Add(this._EWSUserName);
            this.tabEWSConnections.Controls.Add(this._EWSConnectionURL);
            this.tabEWSConnections.Controls.Add(this._EWSConnectionName);
            this.tabEWSConnections.Controls.Add(this._EWSClientAppId);
            this.tabEWSConnections.Controls.Add(this._EWSTenantId);
            this.tabEWSConnections.Controls.Add(this._EWSClientSecret);
            this.tabEWSConnections.Controls.Add(this._cbxCurrentEWSConnection);
            this.tabEWSConnections.Location = new System.Drawing.Point(4, 24);
            this.tabEWSConnections.Name = "tabEWSConnections";
            this.tabEWSConnections.Padding = new System.Windows.Forms.Padding(3);
            this.tabEWSConnections.Size = new System.Drawing.Size(417, 357);
            this.tabEWSConnections.TabIndex = 0;
            this.tabEWSConnections.Text = "EWS - Exchange Web Service";
            this.tabEWSConnections.UseVisualStyleBackColor = true;
            // 
            // btnEWSConnectionEdit
            // 
            this.btnEWSConnectionEdit.Beschriftung = "Bearbeiten";
            this.btnEWSConnectionEdit.Breite = 55;
            this.btnEWSConnectionEdit.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.ConnectionEdit;
            this.btnEWSConnectionEdit.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEWSConnectionEdit.Location = new System.Drawing.Point(58, 305);
            this.btnEWSConnectionEdit.Margin = new System.Windows.Forms.Padding(0);
            this.btnEWSConnectionEdit.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnEWSConnectionEdit.MinimumSize = new System.Drawing.Size(55, 50);
            this.btnEWSConnectionEdit.Name = "btnEWSConnectionEdit";
            this.btnEWSConnectionEdit.Size = new System.Drawing.Size(55, 50);
            this.btnEWSConnectionEdit.TabIndex = 14;
            this.btnEWSConnectionEdit.ButtonClicked += new System.EventHandler(this.btnEWSConnection_ButtonClicked);
            // 
            // btnEWSConnectionDelete
            // 
            this.btnEWSConnectionDelete.Beschriftung = "Entfernen";
            this.btnEWSConnectionDelete.Breite = 55;
            this.btnEWSConnectionDelete.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.ConnectionDelete;
            this.btnEWSConnectionDelete.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEWSConnectionDelete.Location = new System.Drawing.Point(113, 305);
            this.btnEWSConnectionDelete.Margin = new System.Windows.Forms.Padding(0);
            this.btnEWSConnectionDelete.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnEWSConnectionDelete.MinimumSize = new System.Drawing.Size(55, 50);
            this.btnEWSConnectionDelete.Name = "btnEWSConnectionDelete";
            this.btnEWSConnectionDelete.Size = new System.Drawing.Size(55, 50);
            this.btnEWSConnectionDelete.TabIndex = 15;
            this.btnEWSConnectionDelete.ButtonClicked += new System.EventHandler(this.btnEWSConnection_ButtonClicked);
            // 
            // btnEWSConnectionCancel
            // 
            this.btnEWSConnectionCancel.Beschriftung = "Abbrechen";
            this.btnEWSConnectionCancel.Breite = 55;
            this.btnEWSConnectionCancel.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Abbruch;
            this.btnEWSConnectionCancel.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEWSConnectionCancel.Location = new System.Drawing.Point(223, 305);
            this.btnEWSConnectionCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnEWSConnectionCancel.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnEWSConnectionCancel.MinimumSize = new System.Drawing.Size(55, 50);
            this.btnEWSConnectionCancel.Name = "btnEWSConnectionCancel";
            this.btnEWSConnectionCancel.Size = new System.Drawing.Size(55, 50);
            this.btnEWSConnectionCancel.TabIndex = 16;
            this.btnEWSConnectionCancel.ButtonClicked += new System.EventHandler(this.btnEWSConnection_ButtonClicked);
            // 
            // btnEWSConnectionNew
            // 
            this.btnEWSConnectionNew.Beschriftung = "Neu";
            this.btnEWSConnectionNew.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.ConnectionNew;
            this.btnEWSConnectionNew.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEWSConnectionNew.Location = new System.Drawing.Point(8, 305);
            this.btnEWSConnectionNew.Margin = new System.Windows.Forms.Padding(0);
            this.btnEWSConnectionNew.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnEWSConnectionNew.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnEWSConnectionNew.Name = "btnEWSConnectionNew";
            this.btnEWSConnectionNew.Size = new System.Drawing.Size(50, 50);
            this.btnEWSConnectionNew.TabIndex = 13;
            this.btnEWSConnectionNew.ButtonClicked += new System.EventHandler(this.btnEWSConnection_ButtonClicked);
            // 
            // btnEWSConnectionSave
            // 
            this.btnEWSConnectionSave.Beschriftung = "Speichern";
            this.btnEWSConnectionSave.Breite = 55;
            this.btnEWSConnectionSave.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Speichern;
            this.btnEWSConnectionSave.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEWSConnectionSave.Location = new System.Drawing.Point(168, 305);
            this.btnEWSConnectionSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnEWSConnectionSave.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnEWSConnectionSave.MinimumSize = new System.Drawing.Size(55, 50);
            this.btnEWSConnectionSave.Name = "btnEWSConnectionSave";
            this.btnEWSConnectionSave.Size = new System.Drawing.Size(55, 50);
            this.btnEWSConnectionSave.TabIndex = 17;
            this.btnEWSConnectionSave.ButtonClicked += new System.EventHandler(this.btnEWSConnection_ButtonClicked);
            // 
            // _chkUseImpersonate
            // 
            this._chkUseImpersonate.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this._chkUseImpersonate.Checked = true;
            this._chkUseImpersonate.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkUseImpersonate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._chkUseImpersonate.Location = new System.Drawing.Point(108, 260);
            this._chkUseImpersonate.Name = "_chkUseImpersonate";
            this._chkUseImpersonate.Size = new System.Drawing.Size(285, 42);
            this._chkUseImpersonate.TabIndex = 12;
            this._chkUseImpersonate.Text = "Impersonate verwenden\r\n(eigener Exchange Server bzw. Office 365)";
            this._chkUseImpersonate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this._chkUseImpersonate.UseVisualStyleBackColor = true;
            this._chkUseImpersonate.CheckedChanged += new System.EventHandler(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _chkIgnoreDomain
            // 
            this._chkIgnoreDomain.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this._chkIgnoreDomain.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._chkIgnoreDomain.Location = new System.Drawing.Point(108, 220);
            this._chkIgnoreDomain.Name = "_chkIgnoreDomain";
            this._chkIgnoreDomain.Size = new System.Drawing.Size(236, 19);
            this._chkIgnoreDomain.TabIndex = 10;
            this._chkIgnoreDomain.Text = "ohne Domänenangabe";
            this._chkIgnoreDomain.UseVisualStyleBackColor = true;
            this._chkIgnoreDomain.CheckedChanged += new System.EventHandler(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _EWSDomain
            // 
            this._EWSDomain.Caption = "Domäne";
            this._EWSDomain.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.dataControlInput;
            this._EWSDomain.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._EWSDomain.InputColor = System.Drawing.SystemColors.Window;
            this._EWSDomain.IsMandatory = true;
            this._EWSDomain.Location = new System.Drawing.Point(8, 117);
            this._EWSDomain.Margin = new System.Windows.Forms.Padding(0);
            this._EWSDomain.MaxLength = 32767;
            this._EWSDomain.Name = "_EWSDomain";
            this._EWSDomain.Size = new System.Drawing.Size(394, 21);
            this._EWSDomain.TabIndex = 6;
            this._EWSDomain.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _chkIgnoreCertificate
            // 
            this._chkIgnoreCertificate.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this._chkIgnoreCertificate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._chkIgnoreCertificate.Location = new System.Drawing.Point(108, 240);
            this._chkIgnoreCertificate.Name = "_chkIgnoreCertificate";
            this._chkIgnoreCertificate.Size = new System.Drawing.Size(236, 19);
            this._chkIgnoreCertificate.TabIndex = 11;
            this._chkIgnoreCertificate.Text = "kein Zertifikat verwenden (Empfohlen)";
            this._chkIgnoreCertificate.UseVisualStyleBackColor = true;
            this._chkIgnoreCertificate.CheckedChanged += new System.EventHandler(this.EWSConnectionCurrentSettingsChanged);
            // 
            // btnEWSConnectionCheck
            // 
            this.btnEWSConnectionCheck.Beschriftung = "Prüfen";
            this.btnEWSConnectionCheck.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Check;
            this.btnEWSConnectionCheck.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEWSConnectionCheck.ForeColor = System.Drawing.Color.Black;
            this.btnEWSConnectionCheck.Location = new System.Drawing.Point(352, 305);
            this.btnEWSConnectionCheck.Margin = new System.Windows.Forms.Padding(0);
            this.btnEWSConnectionCheck.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnEWSConnectionCheck.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnEWSConnectionCheck.Name = "btnEWSConnectionCheck";
            this.btnEWSConnectionCheck.Size = new System.Drawing.Size(50, 50);
            this.btnEWSConnectionCheck.TabIndex = 18;
            this.btnEWSConnectionCheck.ButtonClicked += new System.EventHandler(this.btnEWSConnection_ButtonClicked);
            // 
            // _EWSUserPassword
            // 
            this._EWSUserPassword.Caption = "Passwort";
            this._EWSUserPassword.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._EWSUserPassword.InputColor = System.Drawing.SystemColors.Window;
            this._EWSUserPassword.IsMandatory = true;
            this._EWSUserPassword.Location = new System.Drawing.Point(8, 96);
            this._EWSUserPassword.Margin = new System.Windows.Forms.Padding(0);
            this._EWSUserPassword.MaxLength = 32767;
            this._EWSUserPassword.Name = "_EWSUserPassword";
            this._EWSUserPassword.PasswordChar = '*';
            this._EWSUserPassword.Size = new System.Drawing.Size(394, 21);
            this._EWSUserPassword.TabIndex = 5;
            this._EWSUserPassword.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _EWSUserName
            // 
            this._EWSUserName.Caption = "Benutzer";
            this._EWSUserName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._EWSUserName.InputColor = System.Drawing.SystemColors.Window;
            this._EWSUserName.IsMandatory = true;
            this._EWSUserName.Location = new System.Drawing.Point(8, 75);
            this._EWSUserName.Margin = new System.Windows.Forms.Padding(0);
            this._EWSUserName.MaxLength = 32767;
            this._EWSUserName.Name = "_EWSUserName";
            this._EWSUserName.Size = new System.Drawing.Size(394, 21);
            this._EWSUserName.TabIndex = 4;
            this._EWSUserName.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _EWSConnectionURL
            // 
            this._EWSConnectionURL.Caption = "URL";
            this._EWSConnectionURL.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._EWSConnectionURL.InputColor = System.Drawing.SystemColors.Window;
            this._EWSConnectionURL.IsMandatory = true;
            this._EWSConnectionURL.LabelWidth = 45;
            this._EWSConnectionURL.Location = new System.Drawing.Point(8, 45);
            this._EWSConnectionURL.Margin = new System.Windows.Forms.Padding(0);
            this._EWSConnectionURL.MaxLength = 32767;
            this._EWSConnectionURL.Name = "_EWSConnectionURL";
            this._EWSConnectionURL.Size = new System.Drawing.Size(394, 21);
            this._EWSConnectionURL.TabIndex = 2;
            this._EWSConnectionURL.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _EWSConnectionName
            // 
            this._EWSConnectionName.Caption = "Name";
            this._EWSConnectionName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._EWSConnectionName.InputColor = System.Drawing.SystemColors.Window;
            this._EWSConnectionName.IsFocused = true;
            this._EWSConnectionName.IsMandatory = true;
            this._EWSConnectionName.Location = new System.Drawing.Point(8, 15);
            this._EWSConnectionName.Margin = new System.Windows.Forms.Padding(0);
            this._EWSConnectionName.MaxLength = 32767;
            this._EWSConnectionName.Name = "_EWSConnectionName";
            this._EWSConnectionName.Size = new System.Drawing.Size(394, 21);
            this._EWSConnectionName.TabIndex = 1;
            this._EWSConnectionName.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _EWSClientAppId
            // 
            this._EWSClientAppId.Caption = "Anwendungs-ID (Client)";
            this._EWSClientAppId.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._EWSClientAppId.InputColor = System.Drawing.SystemColors.Window;
            this._EWSClientAppId.LabelWidth = 150;
            this._EWSClientAppId.Location = new System.Drawing.Point(8, 138);
            this._EWSClientAppId.Margin = new System.Windows.Forms.Padding(0);
            this._EWSClientAppId.MaxLength = 255;
            this._EWSClientAppId.Name = "_EWSClientAppId";
            this._EWSClientAppId.Size = new System.Drawing.Size(394, 21);
            this._EWSClientAppId.TabIndex = 7;
            this._EWSClientAppId.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _EWSTenantId
            // 
            this._EWSTenantId.Caption = "Verzeichnis-ID (Mandant)";
            this._EWSTenantId.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._EWSTenantId.InputColor = System.Drawing.SystemColors.Window;
            this._EWSTenantId.LabelWidth = 150;
            this._EWSTenantId.Location = new System.Drawing.Point(8, 159);
            this._EWSTenantId.Margin = new System.Windows.Forms.Padding(0);
            this._EWSTenantId.MaxLength = 255;
            this._EWSTenantId.Name = "_EWSTenantId";
            this._EWSTenantId.Size = new System.Drawing.Size(394, 21);
            this._EWSTenantId.TabIndex = 8;
            this._EWSTenantId.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _EWSClientSecret
            // 
            this._EWSClientSecret.Caption = "geheimer Clientschlüssel";
            this._EWSClientSecret.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._EWSClientSecret.InputColor = System.Drawing.SystemColors.Window;
            this._EWSClientSecret.LabelWidth = 150;
            this._EWSClientSecret.Location = new System.Drawing.Point(8, 180);
            this._EWSClientSecret.Margin = new System.Windows.Forms.Padding(0);
            this._EWSClientSecret.MaxLength = 255;
            this._EWSClientSecret.Name = "_EWSClientSecret";
            this._EWSClientSecret.Size = new System.Drawing.Size(394, 21);
            this._EWSClientSecret.TabIndex = 9;
            this._EWSClientSecret.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.EWSConnectionCurrentSettingsChanged);
            // 
            // _cbxCurrentEWSConnection
            // 
            this._cbxCurrentEWSConnection.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._cbxCurrentEWSConnection.Caption = "Name";
            this._cbxCurrentEWSConnection.DataSource = null;
            this._cbxCurrentEWSConnection.DisplayMember = "";
            this._cbxCurrentEWSConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbxCurrentEWSConnection.EnableKeyDownEvent = true;
            this._cbxCurrentEWSConnection.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._cbxCurrentEWSConnection.FormattingEnabled = true;
            this._cbxCurrentEWSConnection.InputColor = System.Drawing.SystemColors.Window;
            this._cbxCurrentEWSConnection.IsFocused = true;
            this._cbxCurrentEWSConnection.Items = new string[] {
        "Exchange",
        "1 & 1"};
            this._cbxCurrentEWSConnection.Location = new System.Drawing.Point(8, 15);
            this._cbxCurrentEWSConnection.Margin = new System.Windows.Forms.Padding(0);
            this._cbxCurrentEWSConnection.Name = "_cbxCurrentEWSConnection";
            this._cbxCurrentEWSConnection.SelectedValue = null;
            this._cbxCurrentEWSConnection.Size = new System.Drawing.Size(394, 21);
            this._cbxCurrentEWSConnection.Sorted = false;
            this._cbxCurrentEWSConnection.TabIndex = 1;
            this._cbxCurrentEWSConnection.ValueMember = "";
            this._cbxCurrentEWSConnection.SelectedIndexChanged += new Shared.GUI.Controls.SOLLETORComboBox.InputOnSelectedIndexChanged(this._cbxCurrentEWSConnection_SelectedIndexChanged);
            this._cbxCurrentEWSConnection.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this._cbxCurrentEWSConnection_SelectedIndexChanged);
            // 
            // tabDBConnections
            // 
            this.tabDBConnections.Controls.Add(this.grpSolletorApp);
            this.tabDBConnections.Controls.Add(this.grpSolletorShared);
            this.tabDBConnections.Location = new System.Drawing.Point(4, 24);
            this.tabDBConnections.Name = "tabDBConnections";
            this.tabDBConnections.Padding = new System.Windows.Forms.Padding(3);
            this.tabDBConnections.Size = new System.Drawing.Size(417, 357);
            this.tabDBConnections.TabIndex = 1;
            this.tabDBConnections.Text = "Datenbanken";
            this.tabDBConnections.UseVisualStyleBackColor = true;
            // 
            // grpSolletorApp
            // 
            this.grpSolletorApp.Controls.Add(this.lblSolletorAppInfo);
            this.grpSolletorApp.Controls.Add(this.btnSolletorAppCurrentSettingsCancel);
            this.grpSolletorApp.Controls.Add(this.btnSolletorAppCurrentSettingsSave);
            this.grpSolletorApp.Controls.Add(this.PortSolletorApp);
            this.grpSolletorApp.Controls.Add(this.AliasSolletorApp);
            this.grpSolletorApp.Controls.Add(this.ServerSolletorApp);
            this.grpSolletorApp.Controls.Add(this.cbxUsedSolletorApp);
            this.grpSolletorApp.Controls.Add(this.chkUseSolletorAppData);
            this.grpSolletorApp.Controls.Add(this.btnSolletorAppCurrentSettingsCheck);
            this.grpSolletorApp.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpSolletorApp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSolletorApp.Location = new System.Drawing.Point(3, 165);
            this.grpSolletorApp.Name = "grpSolletorApp";
            this.grpSolletorApp.Size = new System.Drawing.Size(411, 189);
            this.grpSolletorApp.TabIndex = 21;
            this.grpSolletorApp.TabStop = false;
            this.grpSolletorApp.Text = "Hauptanwendung (SolletorApp)";
            // 
            // lblSolletorAppInfo
            // 
            this.lblSolletorAppInfo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSolletorAppInfo.ForeColor = System.Drawing.Color.Red;
            this.lblSolletorAppInfo.Location = new System.Drawing.Point(111, 136);
            this.lblSolletorAppInfo.Name = "lblSolletorAppInfo";
            this.lblSolletorAppInfo.Size = new System.Drawing.Size(167, 35);
            this.lblSolletorAppInfo.TabIndex = 9;
            this.lblSolletorAppInfo.Text = "Änderungen sind nur bei gestopptem Dienst möglich!";
            this.lblSolletorAppInfo.Visible = false;
            // 
            // btnSolletorAppCurrentSettingsCancel
            // 
            this.btnSolletorAppCurrentSettingsCancel.Beschriftung = "Abbrechen";
            this.btnSolletorAppCurrentSettingsCancel.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Abbruch;
            this.btnSolletorAppCurrentSettingsCancel.Enabled = false;
            this.btnSolletorAppCurrentSettingsCancel.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSolletorAppCurrentSettingsCancel.Location = new System.Drawing.Point(58, 136);
            this.btnSolletorAppCurrentSettingsCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnSolletorAppCurrentSettingsCancel.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnSolletorAppCurrentSettingsCancel.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnSolletorAppCurrentSettingsCancel.Name = "btnSolletorAppCurrentSettingsCancel";
            this.btnSolletorAppCurrentSettingsCancel.Size = new System.Drawing.Size(50, 50);
            this.btnSolletorAppCurrentSettingsCancel.TabIndex = 8;
            this.btnSolletorAppCurrentSettingsCancel.ButtonClicked += new System.EventHandler(this.btnSolletorAppCurrentSettingsCancel_ButtonClicked);
            // 
            // btnSolletorAppCurrentSettingsSave
            // 
            this.btnSolletorAppCurrentSettingsSave.Beschriftung = "Speichern";
            this.btnSolletorAppCurrentSettingsSave.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Speichern;
            this.btnSolletorAppCurrentSettingsSave.Enabled = false;
            this.btnSolletorAppCurrentSettingsSave.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSolletorAppCurrentSettingsSave.Location = new System.Drawing.Point(8, 136);
            this.btnSolletorAppCurrentSettingsSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSolletorAppCurrentSettingsSave.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnSolletorAppCurrentSettingsSave.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnSolletorAppCurrentSettingsSave.Name = "btnSolletorAppCurrentSettingsSave";
            this.btnSolletorAppCurrentSettingsSave.Size = new System.Drawing.Size(50, 50);
            this.btnSolletorAppCurrentSettingsSave.TabIndex = 7;
            this.btnSolletorAppCurrentSettingsSave.ButtonClicked += new System.EventHandler(this.SolletorAppCurrentSettingsSave);
            // 
            // PortSolletorApp
            // 
            this.PortSolletorApp.Caption = "Port";
            this.PortSolletorApp.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.dataControlInput;
            this.PortSolletorApp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PortSolletorApp.InputColor = System.Drawing.SystemColors.Window;
            this.PortSolletorApp.Location = new System.Drawing.Point(8, 112);
            this.PortSolletorApp.Margin = new System.Windows.Forms.Padding(0);
            this.PortSolletorApp.MaxLength = 32767;
            this.PortSolletorApp.Name = "PortSolletorApp";
            this.PortSolletorApp.Size = new System.Drawing.Size(393, 21);
            this.PortSolletorApp.TabIndex = 5;
            this.PortSolletorApp.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SolletorAppCurrentSettingsChanged);
            // 
            // AliasSolletorApp
            // 
            this.AliasSolletorApp.Caption = "Alias";
            this.AliasSolletorApp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AliasSolletorApp.InputColor = System.Drawing.SystemColors.Window;
            this.AliasSolletorApp.Location = new System.Drawing.Point(8, 91);
            this.AliasSolletorApp.Margin = new System.Windows.Forms.Padding(0);
            this.AliasSolletorApp.MaxLength = 32767;
            this.AliasSolletorApp.Name = "AliasSolletorApp";
            this.AliasSolletorApp.Size = new System.Drawing.Size(393, 21);
            this.AliasSolletorApp.TabIndex = 4;
            this.AliasSolletorApp.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SolletorAppCurrentSettingsChanged);
            // 
            // ServerSolletorApp
            // 
            this.ServerSolletorApp.Caption = "Server";
            this.ServerSolletorApp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ServerSolletorApp.InputColor = System.Drawing.SystemColors.Window;
            this.ServerSolletorApp.Location = new System.Drawing.Point(8, 70);
            this.ServerSolletorApp.Margin = new System.Windows.Forms.Padding(0);
            this.ServerSolletorApp.MaxLength = 32767;
            this.ServerSolletorApp.Name = "ServerSolletorApp";
            this.ServerSolletorApp.Size = new System.Drawing.Size(393, 21);
            this.ServerSolletorApp.TabIndex = 3;
            this.ServerSolletorApp.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SolletorAppCurrentSettingsChanged);
            // 
            // cbxUsedSolletorApp
            // 
            this.cbxUsedSolletorApp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.cbxUsedSolletorApp.Caption = "Programm";
            this.cbxUsedSolletorApp.DataSource = null;
            this.cbxUsedSolletorApp.DisplayMember = "";
            this.cbxUsedSolletorApp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxUsedSolletorApp.EnableKeyDownEvent = true;
            this.cbxUsedSolletorApp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUsedSolletorApp.FormattingEnabled = true;
            this.cbxUsedSolletorApp.InputColor = System.Drawing.SystemColors.Window;
            this.cbxUsedSolletorApp.IsMandatory = true;
            this.cbxUsedSolletorApp.Items = new string[] {
        "",
        "WinEVVIREN",
        "InsoEVVIREN",
        "WinEVVIREN / InsoEVVIREN",
        "DeskEVVIREN",
        "myEVVIREN Bau",
        "myEVVIREN SV",
        "myEVVIREN Leas",
        "myEVVIREN Med"};
            this.cbxUsedSolletorApp.Location = new System.Drawing.Point(8, 17);
            this.cbxUsedSolletorApp.Margin = new System.Windows.Forms.Padding(0);
            this.cbxUsedSolletorApp.Name = "cbxUsedSolletorApp";
            this.cbxUsedSolletorApp.SelectedValue = null;
            this.cbxUsedSolletorApp.Size = new System.Drawing.Size(394, 25);
            this.cbxUsedSolletorApp.Sorted = false;
            this.cbxUsedSolletorApp.TabIndex = 1;
            this.cbxUsedSolletorApp.ValueMember = "";
            this.cbxUsedSolletorApp.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SolletorAppCurrentSettingsChanged);
            // 
            // chkUseSolletorAppData
            // 
            this.chkUseSolletorAppData.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseSolletorAppData.Location = new System.Drawing.Point(8, 42);
            this.chkUseSolletorAppData.Name = "chkUseSolletorAppData";
            this.chkUseSolletorAppData.Padding = new System.Windows.Forms.Padding(3);
            this.chkUseSolletorAppData.Size = new System.Drawing.Size(394, 25);
            this.chkUseSolletorAppData.TabIndex = 2;
            this.chkUseSolletorAppData.Text = "Programmspezifische Daten nutzen";
            this.chkUseSolletorAppData.UseVisualStyleBackColor = true;
            this.chkUseSolletorAppData.CheckedChanged += new System.EventHandler(this.SolletorAppCurrentSettingsChanged);
            // 
            // btnSolletorAppCurrentSettingsCheck
            // 
            this.btnSolletorAppCurrentSettingsCheck.Beschriftung = "Prüfen";
            this.btnSolletorAppCurrentSettingsCheck.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Check;
            this.btnSolletorAppCurrentSettingsCheck.Enabled = false;
            this.btnSolletorAppCurrentSettingsCheck.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSolletorAppCurrentSettingsCheck.ForeColor = System.Drawing.Color.Black;
            this.btnSolletorAppCurrentSettingsCheck.Location = new System.Drawing.Point(351, 136);
            this.btnSolletorAppCurrentSettingsCheck.Margin = new System.Windows.Forms.Padding(0);
            this.btnSolletorAppCurrentSettingsCheck.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnSolletorAppCurrentSettingsCheck.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnSolletorAppCurrentSettingsCheck.Name = "btnSolletorAppCurrentSettingsCheck";
            this.btnSolletorAppCurrentSettingsCheck.Size = new System.Drawing.Size(50, 50);
            this.btnSolletorAppCurrentSettingsCheck.TabIndex = 6;
            this.btnSolletorAppCurrentSettingsCheck.ButtonClicked += new System.EventHandler(this.btnSolletorAppCurrentSettingsCheck_ButtonClicked);
            // 
            // grpSolletorShared
            // 
            this.grpSolletorShared.Controls.Add(this.lblSolletorSharedInfo);
            this.grpSolletorShared.Controls.Add(this.btnSolletorSharedCurrentSettingsCancel);
            this.grpSolletorShared.Controls.Add(this.btnSolletorSharedCurrentSettingsSave);
            this.grpSolletorShared.Controls.Add(this.PortSolletorShared);
            this.grpSolletorShared.Controls.Add(this.AliasSolletorShared);
            this.grpSolletorShared.Controls.Add(this.ServerSolletorShared);
            this.grpSolletorShared.Controls.Add(this.btnSolletorSharedCurrentSettingsCheck);
            this.grpSolletorShared.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpSolletorShared.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSolletorShared.Location = new System.Drawing.Point(3, 3);
            this.grpSolletorShared.Name = "grpSolletorShared";
            this.grpSolletorShared.Size = new System.Drawing.Size(411, 162);
            this.grpSolletorShared.TabIndex = 20;
            this.grpSolletorShared.TabStop = false;
            this.grpSolletorShared.Text = "Gemeinsam benutzte Daten (SolletorShared)";
            // 
            // lblSolletorSharedInfo
            // 
            this.lblSolletorSharedInfo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSolletorSharedInfo.ForeColor = System.Drawing.Color.Red;
            this.lblSolletorSharedInfo.Location = new System.Drawing.Point(111, 92);
            this.lblSolletorSharedInfo.Name = "lblSolletorSharedInfo";
            this.lblSolletorSharedInfo.Size = new System.Drawing.Size(167, 33);
            this.lblSolletorSharedInfo.TabIndex = 7;
            this.lblSolletorSharedInfo.Text = "Änderungen sind nur bei gestopptem Dienst möglich!";
            this.lblSolletorSharedInfo.Visible = false;
            // 
            // btnSolletorSharedCurrentSettingsCancel
            // 
            this.btnSolletorSharedCurrentSettingsCancel.Beschriftung = "Abbrechen";
            this.btnSolletorSharedCurrentSettingsCancel.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Abbruch;
            this.btnSolletorSharedCurrentSettingsCancel.Enabled = false;
            this.btnSolletorSharedCurrentSettingsCancel.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSolletorSharedCurrentSettingsCancel.Location = new System.Drawing.Point(58, 92);
            this.btnSolletorSharedCurrentSettingsCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnSolletorSharedCurrentSettingsCancel.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnSolletorSharedCurrentSettingsCancel.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnSolletorSharedCurrentSettingsCancel.Name = "btnSolletorSharedCurrentSettingsCancel";
            this.btnSolletorSharedCurrentSettingsCancel.Size = new System.Drawing.Size(50, 50);
            this.btnSolletorSharedCurrentSettingsCancel.TabIndex = 6;
            this.btnSolletorSharedCurrentSettingsCancel.ButtonClicked += new System.EventHandler(this.btnSolletorSharedCurrentSettingsCancel_ButtonClicked);
            // 
            // btnSolletorSharedCurrentSettingsSave
            // 
            this.btnSolletorSharedCurrentSettingsSave.Beschriftung = "Speichern";
            this.btnSolletorSharedCurrentSettingsSave.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Speichern;
            this.btnSolletorSharedCurrentSettingsSave.Enabled = false;
            this.btnSolletorSharedCurrentSettingsSave.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSolletorSharedCurrentSettingsSave.Location = new System.Drawing.Point(8, 92);
            this.btnSolletorSharedCurrentSettingsSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSolletorSharedCurrentSettingsSave.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnSolletorSharedCurrentSettingsSave.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnSolletorSharedCurrentSettingsSave.Name = "btnSolletorSharedCurrentSettingsSave";
            this.btnSolletorSharedCurrentSettingsSave.Size = new System.Drawing.Size(50, 50);
            this.btnSolletorSharedCurrentSettingsSave.TabIndex = 5;
            this.btnSolletorSharedCurrentSettingsSave.ButtonClicked += new System.EventHandler(this.SolletorSharedCurrentSettingsSave);
            // 
            // PortSolletorShared
            // 
            this.PortSolletorShared.Caption = "Port";
            this.PortSolletorShared.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.dataControlInput;
            this.PortSolletorShared.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PortSolletorShared.InputColor = System.Drawing.SystemColors.Window;
            this.PortSolletorShared.IsMandatory = true;
            this.PortSolletorShared.Location = new System.Drawing.Point(8, 59);
            this.PortSolletorShared.Margin = new System.Windows.Forms.Padding(0);
            this.PortSolletorShared.MaxLength = 32767;
            this.PortSolletorShared.Name = "PortSolletorShared";
            this.PortSolletorShared.Size = new System.Drawing.Size(393, 21);
            this.PortSolletorShared.TabIndex = 3;
            this.PortSolletorShared.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SolletorSharedCurrentSettingsChanged);
            // 
            // AliasSolletorShared
            // 
            this.AliasSolletorShared.Caption = "Alias";
            this.AliasSolletorShared.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AliasSolletorShared.InputColor = System.Drawing.SystemColors.Window;
            this.AliasSolletorShared.IsMandatory = true;
            this.AliasSolletorShared.Location = new System.Drawing.Point(8, 38);
            this.AliasSolletorShared.Margin = new System.Windows.Forms.Padding(0);
            this.AliasSolletorShared.MaxLength = 32767;
            this.AliasSolletorShared.Name = "AliasSolletorShared";
            this.AliasSolletorShared.Size = new System.Drawing.Size(393, 21);
            this.AliasSolletorShared.TabIndex = 2;
            this.AliasSolletorShared.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SolletorSharedCurrentSettingsChanged);
            // 
            // ServerSolletorShared
            // 
            this.ServerSolletorShared.Caption = "Server";
            this.ServerSolletorShared.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ServerSolletorShared.InputColor = System.Drawing.SystemColors.Window;
            this.ServerSolletorShared.IsMandatory = true;
            this.ServerSolletorShared.Location = new System.Drawing.Point(8, 17);
            this.ServerSolletorShared.Margin = new System.Windows.Forms.Padding(0);
            this.ServerSolletorShared.MaxLength = 32767;
            this.ServerSolletorShared.Name = "ServerSolletorShared";
            this.ServerSolletorShared.Size = new System.Drawing.Size(393, 21);
            this.ServerSolletorShared.TabIndex = 1;
            this.ServerSolletorShared.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SolletorSharedCurrentSettingsChanged);
            // 
            // btnSolletorSharedCurrentSettingsCheck
            // 
            this.btnSolletorSharedCurrentSettingsCheck.Beschriftung = "Prüfen";
            this.btnSolletorSharedCurrentSettingsCheck.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Check;
            this.btnSolletorSharedCurrentSettingsCheck.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSolletorSharedCurrentSettingsCheck.ForeColor = System.Drawing.Color.Black;
            this.btnSolletorSharedCurrentSettingsCheck.Location = new System.Drawing.Point(351, 92);
            this.btnSolletorSharedCurrentSettingsCheck.Margin = new System.Windows.Forms.Padding(0);
            this.btnSolletorSharedCurrentSettingsCheck.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnSolletorSharedCurrentSettingsCheck.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnSolletorSharedCurrentSettingsCheck.Name = "btnSolletorSharedCurrentSettingsCheck";
            this.btnSolletorSharedCurrentSettingsCheck.Size = new System.Drawing.Size(50, 50);
            this.btnSolletorSharedCurrentSettingsCheck.TabIndex = 4;
            this.btnSolletorSharedCurrentSettingsCheck.ButtonClicked += new System.EventHandler(this.btnCurrentSolletorSharedSettingsCheck_ButtonClicked);
            // 
            // grpResponse
            // 
            this.grpResponse.Controls.Add(this.mmoResponse);
            this.grpResponse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpResponse.Location = new System.Drawing.Point(0, 0);
            this.grpResponse.Name = "grpResponse";
            this.grpResponse.Size = new System.Drawing.Size(365, 385);
            this.grpResponse.TabIndex = 16;
            this.grpResponse.TabStop = false;
            this.grpResponse.Text = "Prüfprotokoll";
            // 
            // mmoResponse
            // 
            this.mmoResponse.BackColor = System.Drawing.SystemColors.Window;
            this.mmoResponse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mmoResponse.Location = new System.Drawing.Point(3, 17);
            this.mmoResponse.Name = "mmoResponse";
            this.mmoResponse.ReadOnly = true;
            this.mmoResponse.Size = new System.Drawing.Size(359, 365);
            this.mmoResponse.TabIndex = 23;
            this.mmoResponse.Text = "";
            // 
            // FormConnections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(794, 438);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.pnlMainButtons);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(699, 380);
            this.Name = "FormConnections";
            this.Text = "Verbindungsparameter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmConnections_FormClosing);
            this.Shown += new System.EventHandler(this.frmConnections_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmConnections_HelpRequested);
            this.pnlMainButtons.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.tcConnections.ResumeLayout(false);
            this.tabEWSConnections.ResumeLayout(false);
            this.tabDBConnections.ResumeLayout(false);
            this.grpSolletorApp.ResumeLayout(false);
            this.grpSolletorShared.ResumeLayout(false);
            this.grpResponse.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion Dispose / Initiate Components
    }
}
#endregion Methods
