using ExchangeSync.BL;
using System;
using System.Windows.Forms;

namespace ExchangeSync.GUI.Administration
{
    public class FormAccounts : Form
    {
        private System.Windows.Forms.Panel pnlAccountButtons;
        private System.Windows.Forms.DataGridView dgvSyncUsers;
        private Shared.GUI.Controls.btnSingle btnRefresh;
        private Shared.GUI.Controls.btnSingle btnDelete;
        private Shared.GUI.Controls.btnSingle btnEdit;
        private Shared.GUI.Controls.btnSingle btnNew;
        private Shared.GUI.Controls.btnSingle btnPrintAccounts;
        private Shared.GUI.Controls.btnSingle btnExit;
        private System.Drawing.Printing.PrintDocument PrintAccountList;
        private System.Windows.Forms.PrintDialog PrintDialog;
        private Shared.GUI.Controls.btnSingle btnOpenLog;
        private Shared.GUI.Controls.SOLLETORCheckBox chkOutlookAccountsExcluded;
        public System.Windows.Forms.Timer timerRefresh;
        private Shared.GUI.Controls.btnSingle btnOLReo;

        private BLSyncExchangeWork syncWorker = new BLSyncExchangeWork();

        private TSyncUsers SyncUsers = new TSyncUsers();
        private System.Drawing.Font OutlookUserStyle = null;
        private System.Drawing.Font ActSyncUserStyle = null;
        private FormAccountEdit formAccountEdit = null;
        private FormOutlookReo formOutlookReo = null;

        private int ActUserRow = -1;
        private int EXUserCount = -1;
        private bool UserIsSyncUser = false;
        private bool UserSyncActive = false;
        private bool DataActive = false;
        private bool IsAccountInEditMode = false;
        private bool IsAccountInOLReoMode = false;

        private string RefUserShort = null;
        private string RefUserEditBy = null;
        private int RefUserRow = -1;
        private Guid RefAutoRel = Guid.Empty;
        private string RefLogfile = null;

        private Shared.BL.SOLLETOR.BLLicence LicenceWorker = new Shared.BL.SOLLETOR.BLLicence();
        private string TableAccounts = Shared.DA.Evviren.DASolletorSharedTables.OutlookSyncro.ToString();

        private System.ComponentModel.IContainer components = null;
        public FormAccounts()
        {
            this.InitializeComponent();
            this.Icon = Shared.BL.SOLLETOR.GlobalVar.AppInfo.AppIcon;
            this.GotFocus += new System.EventHandler(this.SetStatus);

            this.OutlookUserStyle = new System.Drawing.Font(this.dgvSyncUsers.DefaultCellStyle.Font.FontFamily,
                                                                this.dgvSyncUsers.DefaultCellStyle.Font.Size,
                                                                System.Drawing.FontStyle.Italic);

            this.ActSyncUserStyle = new System.Drawing.Font(this.dgvSyncUsers.DefaultCellStyle.Font.FontFamily,
                                                                this.dgvSyncUsers.DefaultCellStyle.Font.Size,
                                                                System.Drawing.FontStyle.Bold);
            this.chkOutlookAccountsExcluded.Checked = this.syncWorker.GetOutlookAccountsHidden();
            this.SetStatus(null, null);
        }

        private void dgvSyncUsers_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex != -1) & this.CurrentUserInfo())
            {
                btnSyncUserEdit_Click(sender, e);
            }
        }

        private void btnSyncUserRefresh_Click(object sender, EventArgs e)
        {
            if (BLRAGSync.SharedTablesValid && (ActUserRow < 0))
                this.RefreshSyncUsers();
            this.SetStatus(sender, e);
        }

        private void RefreshSyncUsers(bool DoReselect = true)
        {
            int ActualRow = dgvSyncUsers.SelectedRows.Count == 1 ? dgvSyncUsers.SelectedRows[0].Index : 0;
            int SortColumn = dgvSyncUsers.SortedColumn != null ? dgvSyncUsers.SortedColumn.Index :
                                dgvSyncUsers.Columns["Person"] != null ? dgvSyncUsers.Columns["Person"].Index : -1;
            System.ComponentModel.ListSortDirection SortDirection =
                                dgvSyncUsers.SortOrder == SortOrder.Descending ? System.ComponentModel.ListSortDirection.Descending :
                                                                                     System.ComponentModel.ListSortDirection.Ascending;

            try
            {
                // UserView anzeigen
                SyncUsers.LoadSyncUsers(!this.chkOutlookAccountsExcluded.Checked);
                SyncUsers.SyncUserDataSet.Tables[this.TableAccounts].Constraints.Clear();
                this.EXUserCount = SyncUsers.SyncUserDataSet.Tables[this.TableAccounts].Select("SyncExchange=true").Length;
                this.chkOutlookAccountsExcluded.Visible = this.chkOutlookAccountsExcluded.Checked ||
                    SyncUsers.SyncUserDataSet.Tables[this.TableAccounts].Select("SyncExchange=false").Length > 0;

                // GridView initialisieren 
                dgvSyncUsers.AutoGenerateColumns = true;
                dgvSyncUsers.DataSource = SyncUsers.SyncUserDataSet;
                dgvSyncUsers.DataMember = SyncUsers.SyncUserDataSet.Tables[0].ToString();
                int FieldsFilled = 0;
                for (int i = 0; i < dgvSyncUsers.Columns.Count; i++)
                {
                    dgvSyncUsers.Columns[i].Visible = (i > 0) & (SyncUsers.ShowColumns.IndexOf(dgvSyncUsers.Columns[i].Name.ToString().ToLower()) >= 0);
                    if (dgvSyncUsers.Columns[i].Visible)
                    {
                        dgvSyncUsers.Columns[i].HeaderText = SyncUsers.ColumnLabels[SyncUsers.ShowColumns.IndexOf(dgvSyncUsers.Columns[i].Name.ToString().ToLower())];
                        FieldsFilled++;
                    }
                }
                if (ActualRow < dgvSyncUsers.Rows.Count)
                {
                    dgvSyncUsers.Rows[ActualRow].Selected = true;
                    dgvSyncUsers["Person", ActualRow].Selected = true;
                }
                if (SortColumn > -1)
                    dgvSyncUsers.Sort(dgvSyncUsers.Columns[SortColumn], SortDirection);
            }
            catch (Exception)
            {
                dgvSyncUsers.DataSource = null;
            }
        }
        private void SetInProgress(bool SetOutlookReoMode = false)
        {
            this.Cursor = Cursors.WaitCursor;
            this.btnRefresh.Enabled = false;
            this.btnNew.Enabled = false;
            this.btnEdit.Enabled = false;
            this.btnDelete.Enabled = false;
            this.btnOLReo.Enabled = false;
            this.chkOutlookAccountsExcluded.Enabled = false;
            IsAccountInEditMode = true;
            IsAccountInOLReoMode = SetOutlookReoMode;
            if (this.timerRefresh.Interval != 300)
                this.timerRefresh.Interval = 300;
        }

        private void SetStatus(object obj, EventArgs e)
        {
            this.DataActive = this.IsAccountInEditMode | this.IsAccountInOLReoMode;
            this.btnRefresh.Enabled = !this.DataActive && BLRAGSync.SharedTablesValid;
            this.btnNew.Enabled = !this.DataActive && BLRAGSync.SharedTablesValid;
            this.btnEdit.Enabled = this.ActUserRow > 0 && !this.DataActive && BLRAGSync.SharedTablesValid;
            this.btnDelete.Enabled = this.ActUserRow > 0 && !this.DataActive && BLRAGSync.SharedTablesValid;
            this.btnOLReo.Visible = BLRAGSync.OutlookReoEnabled;
            this.chkOutlookAccountsExcluded.Enabled = !this.DataActive && BLRAGSync.SharedTablesValid;
            this.dgvSyncUsers.Enabled = !this.DataActive;

            if (this.DataActive && this.Focused)
            {
                Form openForm = this.IsAccountInOLReoMode ? (Form)this.formOutlookReo : this.formAccountEdit;
                openForm.Activate();
                openForm.BringToFront();
            }
            else if (BLRAGSync.SharedTablesValid && (ActUserRow < 0))
                this.RefreshSyncUsers();
            this.Cursor = Cursors.Default;
        }

        private void btnSyncUserNew_Click(object sender, EventArgs e)
        {
            this.SetInProgress();
            if (this.LicenceWorker.LicenceAvailable(
                                this.EXUserCount,
                                this.syncWorker.lmpidExchange, this.syncWorker.lmmidExchange,
                                "anlegen", true))
            {
                if (this.formAccountEdit == null || this.formAccountEdit.IsDisposed)
                {
                    this.formAccountEdit = new FormAccountEdit();
                    this.formAccountEdit.MdiParent = this.ParentForm;
                }

                this.formAccountEdit.RefAutoRel = Guid.Empty;
                this.formAccountEdit.RefLogfile = null;
                this.formAccountEdit.IsNewUserAccount = true;
                this.formAccountEdit.DataToScreen();
                this.formAccountEdit.Show();
                this.formAccountEdit.BringToFront();
            }
            this.SetStatus(sender, e);
        }

        private void btnSyncUserEdit_Click(object sender, EventArgs e)
        {
            if (this.CurrentUserInfo())
            {
                if (this.syncWorker.GetActSyncUser(this.RefUserShort))
                {
                    MessageBox.Show("Der Synchronisationslauf für den Benutzer wird gerade ausgeführt!\n" +
                                    "Stoppen Sie den Dienst oder versuchen Sie es später nochmal.",
                                    String.Format("Synchronisation für \"{0}\" läuft", this.RefUserShort), MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
                else if (!string.IsNullOrEmpty(this.RefUserEditBy) &&
                    !this.RefUserEditBy.Equals(Shared.BL.SOLLETOR.GlobalVar.LoggedUserInfo.Kuerzel))
                {
                    MessageBox.Show(string.Format("Das Synchronisationskonto wird\nderzeit von \"{0}\" bearbeitet.", this.RefUserEditBy),
                                    String.Format("Synchronisationskonto für \"{0}\"", this.RefUserShort), MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
                else
                {
                    this.SetInProgress();
                    if (this.formAccountEdit == null || this.formAccountEdit.IsDisposed)
                    {
                        this.formAccountEdit = new FormAccountEdit();
                        this.formAccountEdit.MdiParent = this.ParentForm;
                    }
                    this.syncWorker.SetActEditUser(this.RefAutoRel, Shared.BL.SOLLETOR.GlobalVar.LoggedUserInfo.Kuerzel, false);
                    this.formAccountEdit.RefAutoRel = this.RefAutoRel;
                    this.formAccountEdit.RefLogfile = this.RefLogfile;
                    this.formAccountEdit.DataToScreen();
                    this.formAccountEdit.Show();
                    this.formAccountEdit.BringToFront();
                }
            }
            this.SetStatus(sender, e);
        }

        private void btnSyncUserDelete_Click(object sender, EventArgs e)
        {
            if (this.CurrentUserInfo())
            {
                if (this.syncWorker.GetActSyncUser(this.RefUserShort))
                {
                    MessageBox.Show("Der synchronisationslauf für den Benutzer wird gerade ausgeführt!\n" +
                                    "Stoppen Sie den Dienst oder versuchen Sie es später nochmal.",
                                    String.Format("Synchronisation für {0} läuft", this.RefUserShort), MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
                else if (!string.IsNullOrEmpty(this.RefUserEditBy) &&
                        !this.RefUserEditBy.Equals(Shared.BL.SOLLETOR.GlobalVar.LoggedUserInfo.Kuerzel))
                {
                    MessageBox.Show(string.Format("Das Synchronisationskonto wird\nderzeit von \"{0}\" bearbeitet.", this.RefUserEditBy),
                                    String.Format("Synchronisationskonto für \"{0}\"", this.RefUserShort), MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
                else
                {
                    this.SetInProgress(true);
                    this.Cursor = Cursors.WaitCursor;
                    int OLIntervall;
                    OLIntervall = int.TryParse(dgvSyncUsers.Rows[this.RefUserRow].Cells["SyncInterval"].ToString(), out OLIntervall) ? OLIntervall : 0;
                    bool SyncExchange = Shared.BL.SOLLETOR.GlobalWork.GetBoolean(dgvSyncUsers.Rows[this.RefUserRow].Cells["SyncExchange"].Value);
                    if (SyncExchange)
                    {
                        if (this.formOutlookReo == null || this.formOutlookReo.IsDisposed)
                        {
                            this.formOutlookReo = new FormOutlookReo();
                            this.formOutlookReo.MdiParent = this.ParentForm;
                        }
                        this.formOutlookReo.IsDeleteMode = true;
                        this.formOutlookReo.Init(this.SyncUsers.SyncUserDataSet, this.RefAutoRel);
                        this.formOutlookReo.Show();
                        this.formOutlookReo.BringToFront();
                    }
                    else if (this.syncWorker.DeleteSyncAccount(this.RefAutoRel, this.SyncUsers.SyncUserDataSet))
                    {
                        this.RefreshSyncUsers(false);
                        this.ActUserRow = -1;
                        this.CurrentUserInfo(true);
                    }
                }
            }
            this.Cursor = Cursors.Default;
            this.SetStatus(sender, e);
        }

        private void btnOLReo_ButtonClicked(object sender, EventArgs e)
        {
            if (this.CurrentUserInfo())
            {
                if (!string.IsNullOrEmpty(this.RefUserEditBy) &&
                    !this.RefUserEditBy.Equals(Shared.BL.SOLLETOR.GlobalVar.LoggedUserInfo.Kuerzel))
                {
                    MessageBox.Show(string.Format("Das Synchronisationskonto wird\nderzeit von \"{0}\" bearbeitet.", this.RefUserEditBy),
                                    String.Format("Synchronisationskonto für \"{0}\"", this.RefUserShort), MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
                else
                {
                    this.SetInProgress(true);
                    this.Cursor = Cursors.WaitCursor;
                    if (this.formOutlookReo == null || this.formOutlookReo.IsDisposed)
                    {
                        this.formOutlookReo = new FormOutlookReo();
                        this.formOutlookReo.MdiParent = this.ParentForm;
                    }
                    this.formOutlookReo.IsDeleteMode = false;
                    this.formOutlookReo.Init(this.SyncUsers.SyncUserDataSet, this.RefAutoRel);
                    this.formOutlookReo.Show();
                    this.formOutlookReo.BringToFront();
                }
            }
            this.Cursor = Cursors.Default;
            this.SetStatus(sender, e);
        }

        private void btnOpenLog_ButtonClicked(object sender, EventArgs e)
        {
            string logFile = String.Empty;
            string RefUserShort = string.Empty;
            string LastSync = null;
            if (dgvSyncUsers.SelectedRows.Count > 0)
            {
                try
                {
                    RefUserShort = dgvSyncUsers.SelectedRows[0].Cells["Person"].Value.ToString();
                    LastSync = Convert.ToDateTime(dgvSyncUsers.SelectedRows[0].Cells["LastSync"].Value).ToString("MMMyyyy");
                }
                catch { }
            }
            try
            {
                logFile = this.syncWorker.GetLogFileIdentifier(RefUserShort, LastSync);
                System.Diagnostics.Process.Start(logFile);
            }
            catch
            {
                MessageBox.Show(string.Format("Die folgende Log Datei ist nicht vorhanden\nbzw. kann nicht geöffnet werden:\n{0}", logFile),
                        "LogBuch", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
            }
        }

        private void dgvSyncUsers_SelectionChanged(object sender, EventArgs e)
        {
            this.CurrentUserInfo();
            if (dgvSyncUsers.Rows.Count > 0 & dgvSyncUsers.SelectedRows.Count == 1)
            {
                if (ActUserRow < 0)
                {
                    this.btnEdit.Enabled = !this.DataActive && BLRAGSync.SharedTablesValid;
                    this.btnDelete.Enabled = !this.DataActive && BLRAGSync.SharedTablesValid;
                }
            }
            if (dgvSyncUsers.Rows.Count > 0 & dgvSyncUsers.SelectedRows.Count == 1)
            {
                if (ActUserRow >= 0)
                {
                    if (ActUserRow != dgvSyncUsers.SelectedRows[0].Index)
                    {
                        ActUserRow = dgvSyncUsers.SelectedRows[0].Index;
                    }
                }
            }
            else
            {
                if (ActUserRow >= 0 && dgvSyncUsers.Rows.Count > ActUserRow)
                {
                    dgvSyncUsers.Rows[ActUserRow].Selected = true;
                    dgvSyncUsers["Person", ActUserRow].Selected = true;
                }
            }
            this.Cursor = Cursors.Default;
        }

        private bool CurrentUserInfo(bool Reset = false)
        {
            bool _CurrentUserInfo = false;
            string LastSync = null;
            this.RefAutoRel = Guid.Empty;
            this.RefUserShort = null;
            this.RefUserRow = -1;
            this.RefUserEditBy = null;
            this.RefLogfile = null;
            if (dgvSyncUsers.Rows.Count > 0 & dgvSyncUsers.SelectedRows.Count == 1 & !Reset)
            {
                this.Cursor = Cursors.WaitCursor;
                this.RefUserRow = dgvSyncUsers.SelectedRows[0].Index;
                this.RefAutoRel = (Guid)dgvSyncUsers.Rows[this.RefUserRow].Cells["AutoRel"].Value;
                this.RefUserShort = dgvSyncUsers.Rows[this.RefUserRow].Cells["Person"].Value.ToString();
                this.RefUserEditBy = this.syncWorker.GetActEditUserLockBy(this.RefAutoRel);
                try
                {
                    LastSync = Convert.ToDateTime(dgvSyncUsers.SelectedRows[0].Cells["LastSync"].Value).ToString("MMMyyyy");
                    this.RefLogfile = this.syncWorker.GetLogFileIdentifier(this.RefUserShort, LastSync);
                    if (!System.IO.File.Exists(this.RefLogfile))
                        this.RefLogfile = this.syncWorker.GetLogFileIdentifier(this.RefUserShort, null);
                }
                catch { }
                this.btnOpenLog.Enabled = !string.IsNullOrEmpty(this.RefLogfile) && System.IO.File.Exists(this.RefLogfile);
                this.btnOLReo.Enabled = !this.IsAccountInOLReoMode &&
                         this.syncWorker.GetBoolean(dgvSyncUsers.SelectedRows[0].Cells["SyncExchange"].Value) &&
                         BLRAGSync.SharedTablesValid;
                _CurrentUserInfo = true;
            }
            return _CurrentUserInfo;
        }

        private void PrintAccounts(object sender, EventArgs e)
        {
            if (this.PrintDialog.ShowDialog() == DialogResult.OK)
            {
                PrintDataGrid.PrintDGV.Print_DataGridView(dgvSyncUsers, false, false);
            }
        }

        private void frmAccounts_Shown(object sender, EventArgs e)
        {
            this.Top = 0;
            this.Left = 0;
        }

        private void dgvSyncUsers_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (!this.UserIsSyncUser && (e.RowIndex >= 0))
            {
                e.CellStyle.Font = this.OutlookUserStyle;
                e.CellStyle.ForeColor = System.Drawing.Color.Gray;
            }
            else if (this.UserIsSyncUser && this.UserSyncActive && !(e.RowIndex < 0))
            {
                e.CellStyle.Font = this.ActSyncUserStyle;
                e.CellStyle.ForeColor = System.Drawing.Color.Teal;
            }
        }

        private void dgvSyncUsers_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            this.UserIsSyncUser = Shared.BL.SOLLETOR.GlobalWork.GetBoolean(this.dgvSyncUsers["SyncExchange", e.RowIndex].Value);
            this.UserSyncActive = this.syncWorker.GetActSyncUser(this.dgvSyncUsers["Person", e.RowIndex].Value.ToString());
        }

        private void frmAccounts_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(this, Shared.BL.SOLLETOR.GlobalVar.AppInfo.HelpFile, HelpNavigator.TopicId, "150200");
        }

        private void FormAccounts_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F1:
                    Help.ShowHelp(this, Shared.BL.SOLLETOR.GlobalVar.AppInfo.HelpFile, HelpNavigator.TopicId, "150200");
                    break;
                case Keys.Escape:
                    this.Close();
                    break;
                case Keys.F5:
                    if (btnRefresh.Enabled)
                        RefreshSyncUsers();
                    break;
                case Keys.Insert:
                    if (this.btnNew.Enabled)
                        this.btnSyncUserNew_Click(sender, e);
                    break;
                default:
                    if ((e.KeyValue == 46) && this.btnDelete.Enabled)
                        this.btnSyncUserDelete_Click(sender, e);
                    break;
            }
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i < Application.OpenForms.Count; i++)
            {
                if (Application.OpenForms[i].Name.Equals("FormAccountEdit"))
                {
                    if (!this.IsAccountInEditMode)
                        this.SetInProgress();
                    return;
                }
                else if (Application.OpenForms[i].Name.Equals("FormOutlookReo"))
                {
                    if (!this.IsAccountInOLReoMode)
                        this.SetInProgress(true);
                    return;
                }
            }
            this.IsAccountInOLReoMode = false;
            this.IsAccountInEditMode = false;

            if (!this.IsAccountInEditMode && !this.IsAccountInOLReoMode)
            {
                if (this.timerRefresh.Interval != 30000)
                    this.timerRefresh.Interval = 30000;
                this.SetStatus(sender, e);
                this.RefreshSyncUsers();
            }
        }

        private void FormAccounts_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.syncWorker.SetOutlookAccountsHidden(this.chkOutlookAccountsExcluded.Checked);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAccounts));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlAccountButtons = new System.Windows.Forms.Panel();
            this.btnOLReo = new Shared.GUI.Controls.btnSingle();
            this.chkOutlookAccountsExcluded = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.btnOpenLog = new Shared.GUI.Controls.btnSingle();
            this.btnPrintAccounts = new Shared.GUI.Controls.btnSingle();
            this.btnExit = new Shared.GUI.Controls.btnSingle();
            this.btnRefresh = new Shared.GUI.Controls.btnSingle();
            this.btnDelete = new Shared.GUI.Controls.btnSingle();
            this.btnEdit = new Shared.GUI.Controls.btnSingle();
            this.btnNew = new Shared.GUI.Controls.btnSingle();
            this.dgvSyncUsers = new System.Windows.Forms.DataGridView();
            this.PrintAccountList = new System.Drawing.Printing.PrintDocument();
            this.PrintDialog = new System.Windows.Forms.PrintDialog();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.pnlAccountButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSyncUsers)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlAccountButtons
            // 
            this.pnlAccountButtons.Controls.Add(this.btnOLReo);
            this.pnlAccountButtons.Controls.Add(this.chkOutlookAccountsExcluded);
            this.pnlAccountButtons.Controls.Add(this.btnOpenLog);
            this.pnlAccountButtons.Controls.Add(this.btnPrintAccounts);
            this.pnlAccountButtons.Controls.Add(this.btnExit);
            this.pnlAccountButtons.Controls.Add(this.btnRefresh);
            this.pnlAccountButtons.Controls.Add(this.btnDelete);
            this.pnlAccountButtons.Controls.Add(this.btnEdit);
            this.pnlAccountButtons.Controls.Add(this.btnNew);
            this.pnlAccountButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlAccountButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlAccountButtons.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAccountButtons.Name = "pnlAccountButtons";
            this.pnlAccountButtons.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.pnlAccountButtons.Size = new System.Drawing.Size(974, 53);
            this.pnlAccountButtons.TabIndex = 0;
            // 
            // btnOLReo
            // 
            this.btnOLReo.Beschriftung = "Outlook Reo";
            this.btnOLReo.Breite = 60;
            this.btnOLReo.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.RotateArrows2Left;
            this.btnOLReo.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOLReo.ForeColor = System.Drawing.Color.Black;
            this.btnOLReo.Image = ((System.Drawing.Image)(resources.GetObject("btnOLReo.Image")));
            this.btnOLReo.Location = new System.Drawing.Point(365, 1);
            this.btnOLReo.Margin = new System.Windows.Forms.Padding(0);
            this.btnOLReo.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnOLReo.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnOLReo.Name = "btnOLReo";
            this.btnOLReo.Size = new System.Drawing.Size(60, 50);
            this.btnOLReo.TabIndex = 11;
            this.btnOLReo.Visible = false;
            this.btnOLReo.ButtonClicked += new System.EventHandler(this.btnOLReo_ButtonClicked);
            // 
            // chkOutlookAccountsExcluded
            // 
            this.chkOutlookAccountsExcluded.AutoSize = true;
            this.chkOutlookAccountsExcluded.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Light;
            this.chkOutlookAccountsExcluded.Location = new System.Drawing.Point(435, 16);
            this.chkOutlookAccountsExcluded.Name = "chkOutlookAccountsExcluded";
            this.chkOutlookAccountsExcluded.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.chkOutlookAccountsExcluded.Size = new System.Drawing.Size(182, 19);
            this.chkOutlookAccountsExcluded.TabIndex = 9;
            this.chkOutlookAccountsExcluded.Text = "Outlook Konten ausblenden";
            this.chkOutlookAccountsExcluded.UseVisualStyleBackColor = true;
            this.chkOutlookAccountsExcluded.CheckedChanged += new System.EventHandler(this.SetStatus);
            // 
            // btnOpenLog
            // 
            this.btnOpenLog.Beschriftung = "Log";
            this.btnOpenLog.Breite = 55;
            this.btnOpenLog.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.DocErrBig;
            this.btnOpenLog.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpenLog.ForeColor = System.Drawing.Color.Black;
            this.btnOpenLog.Location = new System.Drawing.Point(260, 1);
            this.btnOpenLog.Margin = new System.Windows.Forms.Padding(0);
            this.btnOpenLog.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnOpenLog.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnOpenLog.Name = "btnOpenLog";
            this.btnOpenLog.Size = new System.Drawing.Size(55, 50);
            this.btnOpenLog.TabIndex = 8;
            this.btnOpenLog.ButtonClicked += new System.EventHandler(this.btnOpenLog_ButtonClicked);
            // 
            // btnPrintAccounts
            // 
            this.btnPrintAccounts.Beschriftung = "Druck";
            this.btnPrintAccounts.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.DocPrintBlue;
            this.btnPrintAccounts.Font = new System.Drawing.Font("Arial", 7F);
            this.btnPrintAccounts.ForeColor = System.Drawing.Color.Black;
            this.btnPrintAccounts.Location = new System.Drawing.Point(60, 1);
            this.btnPrintAccounts.Margin = new System.Windows.Forms.Padding(0);
            this.btnPrintAccounts.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnPrintAccounts.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnPrintAccounts.Name = "btnPrintAccounts";
            this.btnPrintAccounts.Size = new System.Drawing.Size(50, 50);
            this.btnPrintAccounts.TabIndex = 1;
            this.btnPrintAccounts.ButtonClicked += new System.EventHandler(this.PrintAccounts);
            // 
            // btnExit
            // 
            this.btnExit.Beschriftung = "EXIT";
            this.btnExit.Breite = 60;
            this.btnExit.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Exit;
            this.btnExit.Font = new System.Drawing.Font("Arial", 13.5F);
            this.btnExit.ForeColor = System.Drawing.Color.Red;
            this.btnExit.Location = new System.Drawing.Point(1, 1);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnExit.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(60, 50);
            this.btnExit.TabIndex = 0;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Beschriftung = "Aktual.";
            this.btnRefresh.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.RotateArrows;
            this.btnRefresh.Font = new System.Drawing.Font("Arial", 7F);
            this.btnRefresh.ForeColor = System.Drawing.Color.Black;
            this.btnRefresh.Location = new System.Drawing.Point(315, 1);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(0);
            this.btnRefresh.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnRefresh.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(50, 50);
            this.btnRefresh.TabIndex = 7;
            this.btnRefresh.ButtonClicked += new System.EventHandler(this.btnSyncUserRefresh_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Beschriftung = "Entf.";
            this.btnDelete.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.EditDel;
            this.btnDelete.Enabled = false;
            this.btnDelete.Font = new System.Drawing.Font("Arial", 7F);
            this.btnDelete.ForeColor = System.Drawing.Color.Black;
            this.btnDelete.Location = new System.Drawing.Point(210, 1);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(0);
            this.btnDelete.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnDelete.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(50, 50);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.ButtonClicked += new System.EventHandler(this.btnSyncUserDelete_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Beschriftung = "Bearb.";
            this.btnEdit.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.EditPencil;
            this.btnEdit.Enabled = false;
            this.btnEdit.Font = new System.Drawing.Font("Arial", 7F);
            this.btnEdit.ForeColor = System.Drawing.Color.Black;
            this.btnEdit.Location = new System.Drawing.Point(160, 1);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(0);
            this.btnEdit.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnEdit.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(50, 50);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.ButtonClicked += new System.EventHandler(this.btnSyncUserEdit_Click);
            // 
            // btnNew
            // 
            this.btnNew.Beschriftung = "Neu";
            this.btnNew.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.EditPlus;
            this.btnNew.Font = new System.Drawing.Font("Arial", 7F);
            this.btnNew.ForeColor = System.Drawing.Color.Black;
            this.btnNew.Location = new System.Drawing.Point(110, 1);
            this.btnNew.Margin = new System.Windows.Forms.Padding(0);
            this.btnNew.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnNew.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(50, 50);
            this.btnNew.TabIndex = 2;
            this.btnNew.ButtonClicked += new System.EventHandler(this.btnSyncUserNew_Click);
            // 
            // dgvSyncUsers
            // 
            this.dgvSyncUsers.AllowUserToAddRows = false;
            this.dgvSyncUsers.AllowUserToDeleteRows = false;
            this.dgvSyncUsers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSyncUsers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSyncUsers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSyncUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSyncUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSyncUsers.Location = new System.Drawing.Point(0, 53);
            this.dgvSyncUsers.MultiSelect = false;
            this.dgvSyncUsers.Name = "dgvSyncUsers";
            this.dgvSyncUsers.ReadOnly = true;
            this.dgvSyncUsers.RowTemplate.Height = 24;
            this.dgvSyncUsers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSyncUsers.Size = new System.Drawing.Size(974, 509);
            this.dgvSyncUsers.TabIndex = 26;
            this.dgvSyncUsers.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSyncUsers_CellDoubleClick);
            this.dgvSyncUsers.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvSyncUsers_CellPainting);
            this.dgvSyncUsers.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dgvSyncUsers_RowPrePaint);
            this.dgvSyncUsers.SelectionChanged += new System.EventHandler(this.dgvSyncUsers_SelectionChanged);
            // 
            // PrintAccountList
            // 
            this.PrintAccountList.DocumentName = "SOLLETOR SyncX - Accounts";
            // 
            // PrintDialog
            // 
            this.PrintDialog.Document = this.PrintAccountList;
            this.PrintDialog.UseEXDialog = true;
            // 
            // timerRefresh
            // 
            this.timerRefresh.Enabled = true;
            this.timerRefresh.Interval = 30000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // FormAccounts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(974, 562);
            this.Controls.Add(this.dgvSyncUsers);
            this.Controls.Add(this.pnlAccountButtons);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(990, 388);
            this.Name = "FormAccounts";
            this.ShowInTaskbar = false;
            this.Text = "Benutzer im Synchronisationsdienst";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAccounts_FormClosing);
            this.Shown += new System.EventHandler(this.frmAccounts_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmAccounts_HelpRequested);
            this.Enter += new System.EventHandler(this.timerRefresh_Tick);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormAccounts_KeyDown);
            this.pnlAccountButtons.ResumeLayout(false);
            this.pnlAccountButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSyncUsers)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
