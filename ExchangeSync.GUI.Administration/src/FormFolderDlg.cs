namespace ExchangeSync.GUI.Administration
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using ExchangeSync.BL;
    using Microsoft.Exchange.WebServices.Data;
    using Shared.BL.SOLLETOR;
    using Shared.GUI.Controls;

    /// <summary>
    /// Dialog listing CurrentUser's folders of class GetFolderClass. CheckFolder holds the linked
    /// folder before the dialog is shown and the chosen folder after OK.
    /// </summary>
    public class FormFolderDlg : Form
    {
        private ImageList ilFolderView;
        private TreeView trvFolders;
        private btnSingle btnSaveSelectedFolder;
        private btnSingle btnAbort;
        private Panel pnlMainButtons;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel tsslPostfach;
        private ToolStripStatusLabel tsslCount;

        public string FolderID
        {
            get
            {
                return CheckFolder.olLinkID;
            }
            set
            {
                CheckFolder.olLinkID = value;
            }
        }

        public string FolderName
        {
            get
            {
                return CheckFolder.name;
            }

            set
            {
                CheckFolder.name = value;
            }
        }

        private readonly BLLogger SyncLogger = new BLLogger();

        private readonly BLSyncExchangeWork SyncWorker = new BLSyncExchangeWork();
        public Entrys CheckFolder = new Entrys();
        public string xSUMail = "";
        public SyncAccount CurrentUser = new SyncAccount();

        public BLServiceSettings EWSConnection = null;
        public string GetFolderClass = "IPF.Task";

        private System.ComponentModel.IContainer components = null;

        public FormFolderDlg()
        {
            //
            // Erforderlich für Unterstützung des Windows Form-Designers
            //
            InitializeComponent();
            Icon = GlobalVar.AppInfo.AppIcon;
        }

        private void GetOutlookFolders()
        {
            FolderId oFolderSearchRootID = null;
            // Only one page of at most 500 folders is read. Deep traversal includes nested
            // folders, yet all of them are added flat at the top level.
            var oFolderWithProps = new FolderView(500);

            // Error paths turn the label red, so each load starts from the default colour.
            tsslCount.ForeColor = SystemColors.ControlText;

            //Content der Ordner
            oFolderWithProps.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
            oFolderWithProps.PropertySet.Add(FolderSchema.DisplayName);
            oFolderWithProps.Traversal = FolderTraversal.Deep;
            var oMailboxSearchRoot = new Mailbox(CurrentUser.emailAddress);

            oFolderSearchRootID = new FolderId(WellKnownFolderName.Root, oMailboxSearchRoot);


            tsslPostfach.Text = string.Format("Postfach: {0}", CurrentUser.emailAddress);
            try
            {
                /*Dieser Check ist notwendig, wenn z.B. für ein Postfach ein Ordner freigegeben wird und aber für das Postfach kein 
                 Zugriff inkl. der enthaltenen Ordner vorhanden ist der dann überwacht werden soll.
                Damit kann dann der Exchange-Connector wieder korrekt auf dem Postfach zugreifen und den Ordner synchronisieren */
                var accessValidation = SyncWorker.ValidMailBoxAccess(CurrentUser, oFolderSearchRootID, EWSConnection);
                if (!accessValidation.access)
                {
                    tsslCount.ForeColor = Color.Red;
                    tsslCount.Text = " - keine Zugriffsberechtigung!";
                }
                else
                {
                    var sfFolderClassFilter = new SearchFilter.IsEqualTo(FolderSchema.FolderClass, GetFolderClass);
                    FindFoldersResults ffolders = EWSConnection.EWSRR.FindFolders(oFolderSearchRootID, sfFolderClassFilter, oFolderWithProps);
                    var searchF = new SearchFolder(EWSConnection.EWSRR);
                    for (var i = 0; i < ffolders.Folders.Count; i++)
                    {

                        // Search folders can carry the same folder class but are only views, so
                        // they are skipped. The SearchFolder instance exists only to supply the
                        // type to compare against.
                        if (ffolders.Folders[i].GetType() == searchF.GetType())
                            continue;
                        // Repeats the server filter with an exact, case-sensitive comparison,
                        // while the title match in FolderDlg_Shown ignores case.
                        if (!ffolders.Folders[i].FolderClass.Equals(GetFolderClass))
                            continue;

                        Folder oFolder = ffolders.Folders[i];
                        var strDisplayName = oFolder.DisplayName.ToString();
                        var olID = oFolder.Id.ToString();
                        string olLinkID = SyncWorker.EwsIDtoOLLinkID(olID);
                        // Runs before the node is created, so whatever it leaves in olLinkID
                        // becomes the node key and tooltip, which the matching loop and the save
                        // then read.
                        SyncWorker.CheckIsSameFolderID(ref olLinkID, CheckFolder.olLinkID);

                        trvFolders.Nodes.Add(olLinkID, strDisplayName);
                        // The save reads the ID back from ToolTipText, not from the node name.
                        trvFolders.Nodes[trvFolders.Nodes.Count - 1].ToolTipText = olLinkID;
                    }



                    // Marks the linked folder with image 0 and selected image 2 instead of the
                    // default 1. Selecting it raises AfterSelect.
                    for (var i = 0; i < trvFolders.Nodes.Count; i++)
                    {
                        if (trvFolders.Nodes[i].Name == CheckFolder.olLinkID)
                        {
                            trvFolders.Nodes[i].ImageIndex = 0;
                            trvFolders.Nodes[i].SelectedImageIndex = 2;
                            trvFolders.SelectedNode = trvFolders.Nodes[i];
                        }
                    }
                    tsslCount.Text = string.Format("{0} verfügbare Ordner gefunden", trvFolders.Nodes.Count);
                }
            }
            catch (ServiceResponseException ex)
            {
                // Missing rights are only shown; other failures are also logged.
                if (ex.ErrorCode == ServiceError.ErrorAccessDenied)
                {
                    tsslCount.ForeColor = Color.Red;
                    tsslCount.Text = " - keine Zugriffsberechtigung!";
                }
                else
                {
                    var strError = string.Format("{0}\nDas Postfach {1} konnte nicht verifiziert werden!\nFehler: {2}", "[GetOutlookFolders]", CurrentUser.emailAddress, ex.Message);
                    tsslCount.Text = " - Ein Fehler ist aufgetreten!";
                    SyncLogger.Log(null, strError, EventLogEntryType.Error);
                }
            }
            catch (Exception eX)
            {
                var strError = string.Format("{0}\nDas Postfach {1} konnte nicht verifiziert werden!\nFehler: {2}", "[GetOutlookFolders]", CurrentUser.emailAddress, eX.Message);
                tsslCount.Text = " - Ein Fehler ist aufgetreten!";
                SyncLogger.Log(null, strError, EventLogEntryType.Error);
            }

        }

        private void FolderDlg_Shown(object sender, EventArgs e)
        {
            // Any other folder class keeps the designer title.
            if (GetFolderClass.ToString().Equals("IPF.Appointment", StringComparison.OrdinalIgnoreCase))
                Text = "Auswahl - Kalenderordner";

            if (GetFolderClass.ToString().Equals("IPF.Task", StringComparison.OrdinalIgnoreCase))
                Text = "Auswahl - Aufgabenordner";
            if (GetFolderClass.ToString().Equals("IPF.Contact", StringComparison.OrdinalIgnoreCase))
                Text = "Auswahl - Kontaktordner";


            // Loaded in Shown so the window is visible first; the EWS calls still block the UI
            // thread.
            GetOutlookFolders();
        }

        private void btnSaveFolderSettings(object sender, EventArgs e)
        {
            // Double-click and Enter call this without checking the OK button, so they also accept
            // an unchanged selection. Without a selection the dialog stays open.
            if (trvFolders.SelectedNode != null)
            {
                CheckFolder.name = trvFolders.SelectedNode.Text;
                CheckFolder.olLinkID = trvFolders.Nodes[trvFolders.SelectedNode.Index].ToolTipText;
                Close();
            }
        }

        private void trvFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // OK is enabled only when the selection differs from the stored link by ID or name,
            // e.g. when the linked folder was renamed on the server.
            var valueOk = trvFolders.SelectedNode.Name != CheckFolder.olLinkID ||
                          trvFolders.SelectedNode.Text != CheckFolder.name;

            btnSaveSelectedFolder.Enabled = valueOk && trvFolders.SelectedNode != null;
        }

        private void btnAbort_ButtonClicked(object sender, EventArgs e)
        {
            Close();
        }

        private void trvFolders_DoubleClick(object sender, EventArgs e)
        {
            btnSaveFolderSettings(null, null);
        }

        private void trvFolders_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                btnSaveFolderSettings(null, null);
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFolderDlg));
            this.ilFolderView = new System.Windows.Forms.ImageList(this.components);
            this.trvFolders = new System.Windows.Forms.TreeView();
            this.btnSaveSelectedFolder = new Shared.GUI.Controls.btnSingle();
            this.btnAbort = new Shared.GUI.Controls.btnSingle();
            this.pnlMainButtons = new System.Windows.Forms.Panel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsslPostfach = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlMainButtons.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilFolderView
            // 
            this.ilFolderView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFolderView.ImageStream")));
            this.ilFolderView.TransparentColor = System.Drawing.Color.Transparent;
            this.ilFolderView.Images.SetKeyName(0, "folder_closed.png");
            this.ilFolderView.Images.SetKeyName(1, "folder_preferences.png");
            this.ilFolderView.Images.SetKeyName(2, "folder_ok.png");
            // 
            // trvFolders
            // 
            this.trvFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trvFolders.ImageIndex = 0;
            this.trvFolders.ImageList = this.ilFolderView;
            this.trvFolders.Location = new System.Drawing.Point(0, 54);
            this.trvFolders.Margin = new System.Windows.Forms.Padding(4, 54, 4, 4);
            this.trvFolders.Name = "trvFolders";
            this.trvFolders.SelectedImageIndex = 1;
            this.trvFolders.Size = new System.Drawing.Size(379, 268);
            this.trvFolders.TabIndex = 2;
            this.trvFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvFolders_AfterSelect);
            this.trvFolders.DoubleClick += new System.EventHandler(this.trvFolders_DoubleClick);
            this.trvFolders.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trvFolders_KeyDown);
            // 
            // btnSaveSelectedFolder
            // 
            this.btnSaveSelectedFolder.Beschriftung = "OK";
            this.btnSaveSelectedFolder.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Ok;
            this.btnSaveSelectedFolder.Enabled = false;
            this.btnSaveSelectedFolder.Font = new System.Drawing.Font("Arial", 7F);
            this.btnSaveSelectedFolder.ForeColor = System.Drawing.Color.Black;
            this.btnSaveSelectedFolder.Location = new System.Drawing.Point(0, 1);
            this.btnSaveSelectedFolder.Margin = new System.Windows.Forms.Padding(0);
            this.btnSaveSelectedFolder.MaximumSize = new System.Drawing.Size(50, 50);
            this.btnSaveSelectedFolder.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnSaveSelectedFolder.Name = "btnSaveSelectedFolder";
            this.btnSaveSelectedFolder.Size = new System.Drawing.Size(50, 50);
            this.btnSaveSelectedFolder.TabIndex = 0;
            this.btnSaveSelectedFolder.ButtonClicked += new System.EventHandler(this.btnSaveFolderSettings);
            // 
            // btnAbort
            // 
            this.btnAbort.Beschriftung = "Abbruch";
            this.btnAbort.Breite = 55;
            this.btnAbort.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Cancel;
            this.btnAbort.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAbort.ForeColor = System.Drawing.Color.Black;
            this.btnAbort.Location = new System.Drawing.Point(50, 1);
            this.btnAbort.Margin = new System.Windows.Forms.Padding(0);
            this.btnAbort.MaximumSize = new System.Drawing.Size(55, 50);
            this.btnAbort.MinimumSize = new System.Drawing.Size(55, 50);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(55, 50);
            this.btnAbort.TabIndex = 1;
            this.btnAbort.ButtonClicked += new System.EventHandler(this.btnAbort_ButtonClicked);
            // 
            // pnlMainButtons
            // 
            this.pnlMainButtons.Controls.Add(this.btnAbort);
            this.pnlMainButtons.Controls.Add(this.btnSaveSelectedFolder);
            this.pnlMainButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMainButtons.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlMainButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlMainButtons.MaximumSize = new System.Drawing.Size(0, 53);
            this.pnlMainButtons.MinimumSize = new System.Drawing.Size(0, 53);
            this.pnlMainButtons.Name = "pnlMainButtons";
            this.pnlMainButtons.Size = new System.Drawing.Size(379, 53);
            this.pnlMainButtons.TabIndex = 33;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslPostfach,
            this.tsslCount});
            this.statusStrip.Location = new System.Drawing.Point(0, 300);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(379, 22);
            this.statusStrip.TabIndex = 34;
            this.statusStrip.Text = "Ordner zu Postfach:";
            // 
            // tsslPostfach
            // 
            this.tsslPostfach.Name = "tsslPostfach";
            this.tsslPostfach.Size = new System.Drawing.Size(56, 17);
            this.tsslPostfach.Text = "Postfach:";
            // 
            // tsslCount
            // 
            this.tsslCount.Name = "tsslCount";
            this.tsslCount.Size = new System.Drawing.Size(43, 17);
            this.tsslCount.Text = "Anzahl";
            // 
            // FormFolderDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(379, 322);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.trvFolders);
            this.Controls.Add(this.pnlMainButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFolderDlg";
            this.Text = "FolderDlg";
            this.Shown += new System.EventHandler(this.FolderDlg_Shown);
            this.pnlMainButtons.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
