using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Diagnostics;

using Shared.BL.SOLLETOR;
using Shared.DA.Evviren;
using Shared.GUI.Controls;
using ExchangeSync.BL;
using Shared.GUI.Forms;
namespace ExchangeSync.GUI.Administration
{
	#region Minimize
	//Minimize
	public class FormMainDlg : System.Windows.Forms.Form
	{
		public event System.EventHandler MinimizeEvent;
		protected virtual void OnMinimize(System.EventArgs e)
		{
			if (MinimizeEvent != null)
				MinimizeEvent(this, e);
		}

		const Int32 WM_SYSCOMMAND = 0x0112;
		const Int32 SC_MINIMIZE = 0xF020;
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Swallows the system minimize by setting a result and not calling base.WndProc. The
			// window is then minimized and hidden by the MinimizeEvent handler instead.
			if(m.Msg == WM_SYSCOMMAND && ((int)m.WParam == SC_MINIMIZE))
			{
				m.Result = new IntPtr(1);
				OnMinimize(new System.EventArgs());
				return;
			}
			
			base.WndProc ( ref m );
		}

		#endregion

										#region Objektvariablen FormMainDlg

		#region deklarieren der Child-Forms
		private FormOptions formOptions  = null; 
		private FormAccounts formAccounts = null;
		private FormConnections formConnections = null;
		private FormActiveUsers formActiveUsers = null;
		#endregion
		private int DefaultEWSConnectionIndex = -1;
		private bool IsInitialized = false;
		private bool ServiceIsRunning = false;
		private ServiceControllerStatus LastServiceState = ServiceControllerStatus.Stopped;
		private bool ConnectionFormIsOpen = false;
		private bool AccountEditFormIsOpen = false;
		private bool OutlookReoFormIsOpen = false;
		private bool ReloadEWSConnections = false;
		private bool CheckServiceState = true;

		private BLSyncExchangeWork SyncWorker = new BLSyncExchangeWork();
		int TryStart = 0;
		private int SOLLETORSharedInvalidCounter = 0;
		private int SOLLETORAppInvalidCounter = 0;
		private ComboBox cbxEWSConnections = new ComboBox();
		private BLAktiveUsers AktiveUsers = new BLAktiveUsers();
		#endregion

		#region Formular - Ereignismethoden
		public FormMainDlg()
		{
			InitializeComponent();
			SyncWorker.LoadSolletorAppInfo();
			
			// The service is controlled on the machine named by the "Host" option, or on the local
			// machine if that option is not set. Name (as the service installer registers it) and
			// machine go through the constructor: Mono's ServiceController throws on setting them.
			BrataVel = new ServiceController("RennoNex", GlobalWork.Options.GetOption("Host", System.Environment.MachineName));
			tslServiceState.Text = string.Format("Service Status - {0}: ", BrataVel.MachineName);
			MinimizeEvent += new EventHandler(FormMainDlg_MinimizeEvent);
			// The label offers the opposite action: "aus" while Outlook Reo is enabled, "ein"
			// while it is disabled.
			mmuOLReoOnOff.Text = string.Format("Outlook Reo - {0}schalten", BLRAGSync.OutlookReoEnabled ? "aus" : "ein");
			GetEWSConnections();
			tmrHeartBeat.Enabled = true;
		}
		/// <summary>
		/// Hides the main window, its MDI children and the taskbar entry. Database checks stop, and
		/// service checks go on only while CheckServiceState is set, so they can drive the tray
		/// balloons.
		/// </summary>
		void FormMainDlg_MinimizeEvent(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
			this.Visible = (WindowState == FormWindowState.Minimized) ? false : true;
			foreach (Form f in this.MdiChildren)
				f.Visible = this.Visible;
			this.ShowInTaskbar = (WindowState == FormWindowState.Minimized) ? false : true;
			tmrServiceState.Enabled = CheckServiceState;
			tmrDatabasesState.Enabled = false;
		}

		#region tools Menue
		private void ShowConnections(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			// Start and stop stay disabled while connections are being edited. The next service
			// tick enables them again.
			SetServiceEnabled(false, false);
			if ((formConnections == null) || (formConnections.IsDisposed))
			{
				formConnections = new FormConnections();
				formConnections.MdiParent = this;
				formConnections.Show();
				CheckServiceState = true;
			}
			formConnections.Activate();
			Cursor = Cursors.Default;
		}
		private void SetServiceEnabled(bool StartEnabled, bool StopEnabled)
		{
			btnStartService.Enabled = StartEnabled;
			mnuStartService.Enabled = StartEnabled;
			niMenueStart.Enabled = StartEnabled;

			btnStopService.Enabled = StopEnabled;
			mnuStopService.Enabled = StopEnabled;
			niMenueStop.Enabled = StopEnabled;
		}
		private void ShowAccounts(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			if ((formAccounts == null) || (formAccounts.IsDisposed))
			{
				formAccounts = new FormAccounts();
				formAccounts.MdiParent = this;
				formAccounts.Show();
			}

			formAccounts.Activate();
			Cursor = Cursors.Default;
		}
		private void GetEWSConnections()
		{
			BLRAGSync.GetAllEWSConnections(cbxEWSConnections);
			// A default connection is only taken when exactly one connection exists. With zero or
			// several, DefaultEWSConnectionIndex keeps its previous value, which starts as -1.
			if (cbxEWSConnections.Items.Count == 1)
				DefaultEWSConnectionIndex = BLRAGSync.GetCurrentEWSConnectionID(cbxEWSConnections.Items[0].ToString());
			ReloadEWSConnections = false;
		}
		bool CheckOpenForms()
		{
			ConnectionFormIsOpen = false;
			AccountEditFormIsOpen = false;
			OutlookReoFormIsOpen = false;

			if (Application.OpenForms.Count > 1)
			{
				for (int j = 0; j < System.Windows.Forms.Application.OpenForms.Count; j++)
				{
					if (Application.OpenForms[j].Name == "FormConnections")
					{
						ConnectionFormIsOpen = true;
						SOLLETORSharedInvalidCounter = 0;
						SOLLETORAppInvalidCounter = 0;
						ReloadEWSConnections = true;
						Application.OpenForms[j].Activate();
						Application.OpenForms[j].BringToFront();
						break;
					}
					if (Application.OpenForms[j].Name.Equals("FormAccountEdit"))
					{
						AccountEditFormIsOpen = true;
						Application.OpenForms[j].Activate();
						Application.OpenForms[j].BringToFront();
						break;
					}
					if (Application.OpenForms[j].Name.Equals("FormOutlookReo"))
					{
						OutlookReoFormIsOpen = false;
						Application.OpenForms[j].Activate();
						Application.OpenForms[j].BringToFront();
						break;
					}					
				}
			}
			return ConnectionFormIsOpen | AccountEditFormIsOpen | OutlookReoFormIsOpen;
		}
		private void mmuActUsers_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			if ((formActiveUsers == null) || (formActiveUsers.IsDisposed))
			{
				formActiveUsers = new FormActiveUsers(null);
				formActiveUsers.MdiParent = this;
				formActiveUsers.Show();
			}
			formActiveUsers.Activate();
			Cursor = Cursors.Default;
		}
		private void ShowMainForm(object sender, System.EventArgs e)
		{
			// TopMost is set and then cleared, so the restored window comes to the front above
			// other applications.
			TopMost = true;
			this.Visible = true;
			foreach (Form f in this.MdiChildren)
				f.Visible = this.Visible;
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			TopMost = false;
		}

		private void niMenueExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		
		private void ShowSettings(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			if ((formOptions == null) || (formOptions.IsDisposed))
			{
				formOptions = new FormOptions();
				formOptions.MdiParent = this;
				formOptions.Show();
			}
			formOptions.Activate();
			Cursor = Cursors.Default;
		}
		private void mmuOLReoOnOff_Click(object sender, EventArgs e)
		{
			// The stored value is written from the state before the flip. "1" is saved when
			// switching on and "0" when switching off.
			GlobalWork.Options.SetOption(0, BLRAGSync.OutlookReoEnabled?"0":"1", "OutlookReo");
			BLRAGSync.OutlookReoEnabled = !BLRAGSync.OutlookReoEnabled;
			mmuOLReoOnOff.Text = string.Format("Outlook Reo - {0}schalten", BLRAGSync.OutlookReoEnabled ? "aus" : "ein");
		}
		#endregion
		private void frmMainDlg_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			System.Windows.Forms.Help.ShowHelp(this, GlobalVar.AppInfo.HelpFile, HelpNavigator.TopicId, "30000");
		}
		#region Timer
		private void tmrDatabasesState_Tick(object sender, System.EventArgs e)
		{
			tmrDatabasesState.Enabled = false;
			if (!CheckOpenForms())
			{
				Cursor = Cursors.WaitCursor;
				try
				{
					if (null != GlobalWork.Options.GetOption("SolletorSharedServer", null))
					{
						// After 5 failed checks in a row, the check is skipped and the label keeps
						// showing the last result. The counter only resets on a successful check
						// or when the connections form is detected.
						if (((formConnections == null) || (formConnections.IsDisposed)) && (SOLLETORSharedInvalidCounter < 5))
						{
							BLRAGSync.SharedTablesValid = BLRAGSync.CheckSharedTables(BLRAGSync.SOLLETORShared, null);
							SOLLETORSharedInvalidCounter = BLRAGSync.SharedTablesValid ? 0 : SOLLETORSharedInvalidCounter + 1;
						}
						tslSolletorSharedStateValue.Text = (BLRAGSync.SharedTablesValid ? "Verbindung O.K." : "Fehlerhaft!");
						tslSolletorSharedStateValue.Image = (BLRAGSync.SharedTablesValid ? Properties.Resources.check : Properties.Resources.forbidden);
					}
					else
					{
						tslSolletorSharedStateValue.Text = "nicht eingerichtet";
						BLRAGSync.SharedTablesValid = false;
						tslSolletorSharedStateValue.Image = null;
					}
					btnAccounts.Enabled = BLRAGSync.SharedTablesValid;
					mmuAccounts.Enabled = btnAccounts.Enabled;

					if (BLRAGSync.SOLLETORAppUseData && !BLRAGSync.SOLLETORAppName.Equals(string.Empty))
					{
						// Wenn gewünscht - Checken !!!
						if (SOLLETORAppInvalidCounter < 5)
						{
							BLRAGSync.SOLLETORAppTablesValid = BLRAGSync.CheckSOLLETORAppTables(BLRAGSync.SOLLETORApp, BLRAGSync.SOLLETORAppSecond, null);
							SOLLETORAppInvalidCounter = BLRAGSync.SOLLETORAppTablesValid ? 0 : SOLLETORAppInvalidCounter + 1;
						}
						tslSolletorAppStateValue.Text = (BLRAGSync.SOLLETORAppTablesValid ? "Verbindung O.K." : "Fehlerhaft");
						tslSolletorAppStateValue.Image = (BLRAGSync.SOLLETORAppTablesValid ? Properties.Resources.check : Properties.Resources.forbidden);
					}
					else
					{
						tslSolletorAppStateValue.Text = "nicht verwendet";
						tslSolletorAppStateValue.Image = null;
					}
				}
				catch
				{
					tslSolletorAppStateValue.Text = "undefiniert!";
				}
				Cursor = Cursors.Default;
			}
			tmrDatabasesState.Interval = 59000;
			if (WindowState != FormWindowState.Minimized)
				tmrDatabasesState.Interval = tmrDatabasesState.Interval + (tmrDatabasesState.Interval * (SOLLETORSharedInvalidCounter + SOLLETORAppInvalidCounter));
			tmrDatabasesState.Enabled = true;
			tmrServiceState.Enabled = CheckServiceState;
		}
		private void tmrServiceState_Tick(object sender, System.EventArgs e)
		{
			tmrServiceState.Enabled = false;
			if (!CheckOpenForms())
			{
				if (ReloadEWSConnections)
					GetEWSConnections();
				try
				{
					// The wait cursor only shows on the first check, while the label still has its
					// initial text.
					if (tslServiceStatusValue.Text == "prüfe...")
						Cursor = Cursors.WaitCursor;
					tslServiceStatusValue.Text = BrataVel.Status.ToString();
					// The image is only reassigned when it differs, so the status strip is not
					// redrawn every tick.
					if ((BrataVel.Status == ServiceControllerStatus.Running) & (tslServiceStatusValue.Image != btnStartService.Button.Image))
						tslServiceStatusValue.Image = btnStartService.Button.Image;
					if ((BrataVel.Status != ServiceControllerStatus.Running) & (tslServiceStatusValue.Image != btnStopService.Button.Image))
						tslServiceStatusValue.Image = btnStopService.Button.Image;
					BLRAGSync.ServiceEnabled = true;
					BLRAGSync.ServiceIsRunning = BrataVel.Status == ServiceControllerStatus.Running;
				}
				catch
				{
					// Reading Status throws when the service is not installed or cannot be
					// reached. Service checks are then switched off until ShowConnections sets
					// CheckServiceState again.
					tslServiceStatusValue.Image = null;
					tslServiceStatusValue.Text = "nicht Registriert!";
					// For a host other than this machine, the failure is shown as access denied
					// rather than as not registered.
					if (!BrataVel.MachineName.Equals(System.Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
					{
						tslServiceStatusValue.Text = "Zugriff verweigert!";
						BLRAGSync.ServiceAccessDenied = true;
					}
					SetServiceEnabled(false, false);
					BLRAGSync.ServiceEnabled = false;
					CheckServiceState = false;
					Cursor = Cursors.Default;
					return;
				}
				try
				{
					BrataVel.Refresh();
					
					// Any pending state counts as running, and it disables both start and stop
					// until the service settles.
					bool Pending = (BrataVel.Status == ServiceControllerStatus.StartPending) 
						|| (BrataVel.Status == ServiceControllerStatus.PausePending) 
						|| (BrataVel.Status == ServiceControllerStatus.ContinuePending) 
						|| (BrataVel.Status == ServiceControllerStatus.StopPending);
					if (Pending)
						Cursor = Cursors.WaitCursor;
					else
					{
						// TryStart is 1 after the first start attempt. If that attempt has not
						// reached Running, StartService is called once more, which raises TryStart
						// to 2. At 2 the error box in StartService can appear, and the next tick
						// resets the counter to 0.
						if ((TryStart > 0) & (BrataVel.Status != ServiceControllerStatus.Running))
						{
							if (TryStart == 1)
								StartService(null, null);
							else
								TryStart = 0;
						}
						else if ((TryStart > 0) & (BrataVel.Status == ServiceControllerStatus.Running))
						{
							TryStart = 0;
						}
						Cursor = Cursors.Default;
					}

					ServiceIsRunning = Pending | (BrataVel.Status == ServiceControllerStatus.Running);
					// Start needs no open connections form, a service that is not running and not
					// pending, and valid shared tables. Stop needs a service that is not stopped
					// and not pending, and valid shared tables.
					SetServiceEnabled(!ConnectionFormIsOpen && 
						!(BrataVel.Status == ServiceControllerStatus.Running) && 
						!Pending && BLRAGSync.SharedTablesValid, 
						!(BrataVel.Status == ServiceControllerStatus.Stopped) && 
						!Pending && BLRAGSync.SharedTablesValid);

					// The tray icon and balloon are only updated while minimized. LastServiceState
					// is also only updated here, so a change that happens while the window is open
					// is announced at the next minimized tick.
					if (WindowState == FormWindowState.Minimized)
					{
						if (btnStopService.Enabled)
							niIcon.Icon = Properties.Resources.Exchange_Sync_running;
						if (btnStartService.Enabled)
							niIcon.Icon = Properties.Resources.Exchange_Sync_stopped;
						niIcon.BalloonTipText = string.Empty;
						if (LastServiceState != BrataVel.Status)
						{
							switch (BrataVel.Status)
							{
								case ServiceControllerStatus.StartPending :
									niIcon.BalloonTipText = "Service wird gestartet";
									break;
								case ServiceControllerStatus.Running :
									niIcon.BalloonTipText = "Service wurde gestartet";
									break;
								case ServiceControllerStatus.PausePending :
									niIcon.BalloonTipText = "Service wird unterbrochen";
									break;
								case ServiceControllerStatus.Paused :
									niIcon.BalloonTipText = "Service wurde unterbrochen";
									break;
								case ServiceControllerStatus.ContinuePending :
									niIcon.BalloonTipText = "Service wurde fortgeführt";
									break;
								case ServiceControllerStatus.StopPending :
									niIcon.BalloonTipText = "Service wird gestoppt";
									break;
								case ServiceControllerStatus.Stopped :
									niIcon.BalloonTipText = "Service wurde gestoppt";
									break;
							}
							if (niIcon.BalloonTipText != string.Empty)
								niIcon.ShowBalloonTip(500);
							LastServiceState = BrataVel.Status;
						}
					}
					else
					{
						niIcon.Icon = Properties.Resources.Exchange_Sync;
						mnuStartService.Enabled = btnStartService.Enabled;
						niMenueStart.Enabled = btnStartService.Enabled;
						mnuStopService.Enabled = btnStopService.Enabled;
						niMenueStop.Enabled = btnStopService.Enabled;

						// The web-service check only runs when exactly one connection is
						// configured, because only then is DefaultEWSConnectionIndex set. Any
						// connection error clears CheckServiceState, which keeps the service timer
						// off.
						if (DefaultEWSConnectionIndex > -1)
						{
							if (CheckServiceState)
							{
								if (tslWebServiceStateValue.Text == "prüfe...")
									Cursor = Cursors.WaitCursor;
								BLRAGSync.WebService.GetValues(DefaultEWSConnectionIndex, false, true);
								CheckServiceState = BLRAGSync.WebService.ConnectionError == string.Empty;
							}
							if (BLRAGSync.WebService.UseImpersonate)
							{
								tslWebServiceStateValue.Text = BLRAGSync.WebService.ConnectionSuccessed ? "Verbindung O.K." : "Fehlerhaft";
								tslWebServiceStateValue.Image = BLRAGSync.WebService.ConnectionSuccessed ? Properties.Resources.check : Properties.Resources.forbidden;
							}
							else
							{
								tslWebServiceStateValue.Text = "Siehe Verbindungen";
								tslWebServiceStateValue.Image = Properties.Resources.data_connection;
							}
						}
						else if (cbxEWSConnections.Items.Count <= 0)
						{
							tslWebServiceStateValue.Text = "nicht eingerichtet";
							tslWebServiceStateValue.Image = null;
						}
						else
						{
							tslWebServiceStateValue.Text = "Siehe Verbindungen";
							tslWebServiceStateValue.Image = Properties.Resources.data_connection;
						}
					}
				}
				catch
				{
				}
			}
			Cursor = Cursors.Default;
			if (!IsInitialized)
				tmrServiceState.Interval = 60000;

			tmrDatabasesState.Enabled = true;
			tmrServiceState.Enabled = CheckServiceState;
			Cursor = Cursors.Default;
			IsInitialized = tmrDatabasesState.Interval > 1000 && tmrServiceState.Interval > 1000;
		}
		#endregion
		#region Service
		/// <summary>
		/// The first failed start shows no message because TryStart is still 1; the timer retries
		/// it once. A paused service is continued instead of started.
		/// </summary>
		private void StartService(object sender, System.EventArgs e)
		{
			if (BrataVel.Status == ServiceControllerStatus.Running)
				return;
			if (BrataVel.Status == ServiceControllerStatus.Paused) 
				BrataVel.Continue();
			else
			{
				try
				{
					Cursor = Cursors.WaitCursor;
					TryStart++;
					// The connections form is closed before starting, with CloseExternal set
					// first.
					if (formConnections != null)
					{
						formConnections.CloseExternal = true;
						formConnections.Close();
					}
					btnStartService.Enabled = false;
					mnuStartService.Enabled = btnStartService.Enabled;
					niMenueStart.Enabled = btnStartService.Enabled;

					BrataVel.Start();
				}
				catch (Exception ex) 
				{
					if (TryStart > 1)
						MessageBox.Show(string.Format("Dienst kann nicht gestartet werden!\nDetails können Sie evtl. der Ereignisse Anzeige\n" +
							"bzw. der Log Datei entnehmen.\n\n{0}", ex.Message.ToString()),
							"Service Start", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// Refreshes the status display at once instead of waiting for the next timer tick.
				tmrServiceState_Tick(sender, e);
			}
		}
		private void StopService(object sender, System.EventArgs e)
		{
			// Only a running service is stopped here. A paused service keeps Stop disabled through
			// SetServiceEnabled.
			if (BrataVel.Status == ServiceControllerStatus.Running)
			{
				SetServiceEnabled(false, false);
				BrataVel.Stop();
				tmrServiceState_Tick(sender, e);
			}
		}
		private void SetStatus()
		{
		}
		#endregion

		#region about Show
		private void ShowHelp(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, GlobalVar.AppInfo.HelpFile, HelpNavigator.TableOfContents);
		}
		private void ShowAbout(object sender, System.EventArgs e)
		{

			FormAbout fmAbout = new FormAbout();
			fmAbout.StartPosition = FormStartPosition.CenterParent;
			fmAbout.ShowDialog();
			fmAbout.Dispose();
		}
		#endregion

		#region FormeEvents
		private void btnOpenLog_ButtonClicked(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			string FileName = string.Empty;
			try
			{
				// FileName stays empty if the lookup itself throws, so the message then shows no
				// file name.
				FileName = SyncWorker.GetLogFileIdentifier(string.Empty, null);
				System.Diagnostics.Process.Start(FileName);
			}
			catch
			{
				MessageBox.Show(string.Format("Die folgende Log Datei ist nicht vorhanden\nbzw. kann nicht geöffnet werden:\n{0}", FileName), "LogBuch",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			Cursor = Cursors.Default;
		}


		/// <summary>
		/// Repeats the active-user login every 280 seconds, the designer interval of tmrHeartBeat.
		/// </summary>
		private void tmrHeartBeat_Tick(object sender, EventArgs e)
		{
			AktiveUsers.LogIn();
		}

		private void FormMainDlg_Shown(object sender, EventArgs e)
		{
			// Both timers are set to fire one second after the window first appears, so the
			// initial states show quickly. The tick handlers then raise both intervals to
			// about a minute.
			tmrDatabasesState.Interval = 1000;
			tmrServiceState.Interval = 1000;
		}
		private void FormMainDlg_Activated(object sender, EventArgs e)
		{
			// Reactivating the window resumes the database checks that minimizing switched off.
			tmrDatabasesState.Enabled = true;
		}
		#endregion
		#endregion

		#region von Windows generierter Code
		// Windows Form-Designer generierter Initialisierungscode
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel tslServiceState;
		private System.Windows.Forms.MenuStrip msMain;
		private System.Windows.Forms.ToolStripMenuItem mmuService;
		private System.Windows.Forms.ToolStripMenuItem mnuStartService;
		private System.Windows.Forms.ToolStripMenuItem mnuStopService;
		private System.Windows.Forms.ToolStripMenuItem mmuConnections;
		private System.Windows.Forms.ToolStripMenuItem mmuHelp;
		private System.Windows.Forms.ToolStripMenuItem mnuShowHelp;
		private System.Windows.Forms.ToolStripSeparator mnuHSplitter;
		private System.Windows.Forms.ToolStripMenuItem mnuInfo;
		private System.Windows.Forms.ToolStripMenuItem mmuAccounts;
		private System.Windows.Forms.Panel pnlMainButtons;
		private btnSingle btnStopService;
		private btnSingle btnStartService;
		private System.Windows.Forms.Timer tmrDatabasesState;
		private System.ServiceProcess.ServiceController BrataVel;
		private NotifyIcon niIcon;
		private ContextMenuStrip niMenue;
		private ToolStripMenuItem niMenueService;
		private ToolStripMenuItem niMenueStart;
		private ToolStripMenuItem niMenueStop;
		private ToolStripMenuItem niMenueShow;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem niMenueExit;
		private System.Windows.Forms.ToolStripStatusLabel tslServiceStatusValue;
		private btnSingle btnConnections;
		private btnSingle btnAccounts;
		private System.Windows.Forms.ToolStripStatusLabel tslSolletorSharedState;
		private System.Windows.Forms.ToolStripStatusLabel tslWebServiceState;
		private System.Windows.Forms.ToolStripStatusLabel tslWebServiceStateValue;
		private System.Windows.Forms.ToolStripStatusLabel tslSolletorSharedStateValue;
		private ToolStripStatusLabel tslSolletorAppState;
		private ToolStripStatusLabel tslSolletorAppStateValue;
		private ToolStripMenuItem mmuActUsers;
		private btnSingle btnOtions;
		private btnSingle btnOpenLog;
		private ToolStripMenuItem mmuOptions;
		private ToolStripMenuItem miTimes;
		private ToolStripMenuItem mmuOLReoOnOff;
		private System.Windows.Forms.Timer tmrServiceState;
		private System.Windows.Forms.Timer tmrHeartBeat;

 
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMainDlg));
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.tslServiceState = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslServiceStatusValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslWebServiceState = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslWebServiceStateValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslSolletorSharedState = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslSolletorSharedStateValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslSolletorAppState = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslSolletorAppStateValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.msMain = new System.Windows.Forms.MenuStrip();
			this.mmuService = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuStartService = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuStopService = new System.Windows.Forms.ToolStripMenuItem();
			this.mmuConnections = new System.Windows.Forms.ToolStripMenuItem();
			this.mmuAccounts = new System.Windows.Forms.ToolStripMenuItem();
			this.mmuOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.miTimes = new System.Windows.Forms.ToolStripMenuItem();
			this.mmuOLReoOnOff = new System.Windows.Forms.ToolStripMenuItem();
			this.mmuActUsers = new System.Windows.Forms.ToolStripMenuItem();
			this.mmuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHSplitter = new System.Windows.Forms.ToolStripSeparator();
			this.mnuInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.pnlMainButtons = new System.Windows.Forms.Panel();
			this.btnOpenLog = new Shared.GUI.Controls.btnSingle();
			this.btnOtions = new Shared.GUI.Controls.btnSingle();
			this.btnAccounts = new Shared.GUI.Controls.btnSingle();
			this.btnConnections = new Shared.GUI.Controls.btnSingle();
			this.btnStopService = new Shared.GUI.Controls.btnSingle();
			this.btnStartService = new Shared.GUI.Controls.btnSingle();
			this.tmrDatabasesState = new System.Windows.Forms.Timer(this.components);
			this.BrataVel = new System.ServiceProcess.ServiceController();
			this.niIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.niMenue = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.niMenueShow = new System.Windows.Forms.ToolStripMenuItem();
			this.niMenueService = new System.Windows.Forms.ToolStripMenuItem();
			this.niMenueStart = new System.Windows.Forms.ToolStripMenuItem();
			this.niMenueStop = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.niMenueExit = new System.Windows.Forms.ToolStripMenuItem();
			this.tmrServiceState = new System.Windows.Forms.Timer(this.components);
			this.tmrHeartBeat = new System.Windows.Forms.Timer(this.components);
			this.statusStrip.SuspendLayout();
			this.msMain.SuspendLayout();
			this.pnlMainButtons.SuspendLayout();
			this.niMenue.SuspendLayout();
			this.SuspendLayout();
			this.statusStrip.AutoSize = false;
			this.statusStrip.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																										this.tslServiceState,
																										this.tslServiceStatusValue,
																										this.tslWebServiceState,
																										this.tslWebServiceStateValue,
																										this.tslSolletorSharedState,
																										this.tslSolletorSharedStateValue,
																										this.tslSolletorAppState,
																										this.tslSolletorAppStateValue});
			this.statusStrip.Location = new System.Drawing.Point(0, 705);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(1008, 25);
			this.statusStrip.TabIndex = 2;
			this.statusStrip.Text = "StatusStrip";
			this.tslServiceState.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Left) 
				| System.Windows.Forms.ToolStripStatusLabelBorderSides.Top));
			this.tslServiceState.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.tslServiceState.Margin = new System.Windows.Forms.Padding(0, 3, -1, 2);
			this.tslServiceState.Name = "tslServiceState";
			this.tslServiceState.Size = new System.Drawing.Size(85, 20);
			this.tslServiceState.Text = "Service Status:";
			this.tslServiceState.ToolTipText = "Status des Synchronisationsdienstes";
			this.tslServiceStatusValue.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
				| System.Windows.Forms.ToolStripStatusLabelBorderSides.Top));
			this.tslServiceStatusValue.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.tslServiceStatusValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tslServiceStatusValue.Name = "tslServiceStatusValue";
			this.tslServiceStatusValue.Size = new System.Drawing.Size(154, 20);
			this.tslServiceStatusValue.Spring = true;
			this.tslServiceStatusValue.Text = "prüfe...";
			this.tslServiceStatusValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tslWebServiceState.AutoToolTip = true;
			this.tslWebServiceState.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Left) 
				| System.Windows.Forms.ToolStripStatusLabelBorderSides.Top));
			this.tslWebServiceState.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.tslWebServiceState.Margin = new System.Windows.Forms.Padding(0, 3, -1, 2);
			this.tslWebServiceState.Name = "tslWebServiceState";
			this.tslWebServiceState.Size = new System.Drawing.Size(107, 20);
			this.tslWebServiceState.Text = "WebService Status:";
			this.tslWebServiceState.ToolTipText = "Erreichbarkeit der Exchange/WebService Verbindung";
			this.tslWebServiceStateValue.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
				| System.Windows.Forms.ToolStripStatusLabelBorderSides.Top));
			this.tslWebServiceStateValue.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.tslWebServiceStateValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tslWebServiceStateValue.Name = "tslWebServiceStateValue";
			this.tslWebServiceStateValue.Size = new System.Drawing.Size(154, 20);
			this.tslWebServiceStateValue.Spring = true;
			this.tslWebServiceStateValue.Text = "prüfe...";
			this.tslWebServiceStateValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tslSolletorSharedState.AutoToolTip = true;
			this.tslSolletorSharedState.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Left) 
				| System.Windows.Forms.ToolStripStatusLabelBorderSides.Top));
			this.tslSolletorSharedState.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.tslSolletorSharedState.Margin = new System.Windows.Forms.Padding(0, 3, -1, 2);
			this.tslSolletorSharedState.Name = "tslSolletorSharedState";
			this.tslSolletorSharedState.Size = new System.Drawing.Size(102, 20);
			this.tslSolletorSharedState.Text = "SolletorShared Status:";
			this.tslSolletorSharedState.ToolTipText = "Status der Datenbank für gemeinsam verwendete Daten";
			this.tslSolletorSharedStateValue.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
				| System.Windows.Forms.ToolStripStatusLabelBorderSides.Top));
			this.tslSolletorSharedStateValue.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.tslSolletorSharedStateValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tslSolletorSharedStateValue.Name = "tslSolletorSharedStateValue";
			this.tslSolletorSharedStateValue.Size = new System.Drawing.Size(154, 20);
			this.tslSolletorSharedStateValue.Spring = true;
			this.tslSolletorSharedStateValue.Text = "prüfe...";
			this.tslSolletorSharedStateValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tslSolletorAppState.AutoToolTip = true;
			this.tslSolletorAppState.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Left) 
				| System.Windows.Forms.ToolStripStatusLabelBorderSides.Top));
			this.tslSolletorAppState.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.tslSolletorAppState.Margin = new System.Windows.Forms.Padding(0, 3, -1, 2);
			this.tslSolletorAppState.Name = "tslSolletorAppState";
			this.tslSolletorAppState.Size = new System.Drawing.Size(87, 20);
			this.tslSolletorAppState.Text = "SolletorApp Status:";
			this.tslSolletorAppState.ToolTipText = "Status der Datenbank für Daten die Applikationsspezifisch sind";
			this.tslSolletorAppStateValue.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
				| System.Windows.Forms.ToolStripStatusLabelBorderSides.Top));
			this.tslSolletorAppStateValue.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.tslSolletorAppStateValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tslSolletorAppStateValue.Name = "tslSolletorAppStateValue";
			this.tslSolletorAppStateValue.Size = new System.Drawing.Size(154, 20);
			this.tslSolletorAppStateValue.Spring = true;
			this.tslSolletorAppStateValue.Text = "prüfe...";
			this.tslSolletorAppStateValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.msMain.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																					this.mmuService,
																					this.mmuConnections,
																					this.mmuAccounts,
																					this.mmuOptions,
																					this.mmuActUsers,
																					this.mmuHelp});
			this.msMain.Location = new System.Drawing.Point(0, 0);
			this.msMain.Name = "msMain";
			this.msMain.Size = new System.Drawing.Size(1008, 24);
			this.msMain.TabIndex = 4;
			this.msMain.Text = "msMain";
			this.mmuService.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																								 this.mnuStartService,
																								 this.mnuStopService});
			this.mmuService.Name = "mmuService";
			this.mmuService.Size = new System.Drawing.Size(59, 20);
			this.mmuService.Text = "Service";
			this.mnuStartService.Enabled = false;
			this.mnuStartService.Name = "mnuStartService";
			this.mnuStartService.Size = new System.Drawing.Size(99, 22);
			this.mnuStartService.Text = "Start";
			this.mnuStartService.Click += new System.EventHandler(this.StartService);
			this.mnuStopService.Enabled = false;
			this.mnuStopService.Name = "mnuStopService";
			this.mnuStopService.Size = new System.Drawing.Size(99, 22);
			this.mnuStopService.Text = "Stop";
			this.mnuStopService.Click += new System.EventHandler(this.StopService);
			this.mmuConnections.Name = "mmuConnections";
			this.mmuConnections.Size = new System.Drawing.Size(95, 20);
			this.mmuConnections.Text = "Verbindungen";
			this.mmuConnections.Click += new System.EventHandler(this.ShowConnections);
			this.mmuAccounts.Enabled = false;
			this.mmuAccounts.Name = "mmuAccounts";
			this.mmuAccounts.Size = new System.Drawing.Size(58, 20);
			this.mmuAccounts.Text = "Konten";
			this.mmuAccounts.Click += new System.EventHandler(this.ShowAccounts);
			this.mmuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																								 this.miTimes,
																								 this.mmuOLReoOnOff});
			this.mmuOptions.Name = "mmuOptions";
			this.mmuOptions.Size = new System.Drawing.Size(69, 20);
			this.mmuOptions.Text = "Optionen";
			this.miTimes.Name = "miTimes";
			this.miTimes.Size = new System.Drawing.Size(183, 22);
			this.miTimes.Text = "Ausschlusszeiten";
			this.miTimes.Click += new System.EventHandler(this.ShowSettings);
			this.mmuOLReoOnOff.Name = "mmuOLReoOnOff";
			this.mmuOLReoOnOff.Size = new System.Drawing.Size(183, 22);
			this.mmuOLReoOnOff.Text = "Outlook Reo -On/Off";
			this.mmuOLReoOnOff.Click += new System.EventHandler(this.mmuOLReoOnOff_Click);
			this.mmuActUsers.Name = "mmuActUsers";
			this.mmuActUsers.Size = new System.Drawing.Size(101, 20);
			this.mmuActUsers.Text = "Aktive Benutzer";
			this.mmuActUsers.Click += new System.EventHandler(this.mmuActUsers_Click);
			this.mmuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																							 this.mnuShowHelp,
																							 this.mnuHSplitter,
																							 this.mnuInfo});
			this.mmuHelp.Name = "mmuHelp";
			this.mmuHelp.Size = new System.Drawing.Size(44, 20);
			this.mmuHelp.Text = "Hilfe";
			this.mnuShowHelp.Name = "mnuShowHelp";
			this.mnuShowHelp.Size = new System.Drawing.Size(162, 22);
			this.mnuShowHelp.Text = "Programm-Hilfe";
			this.mnuShowHelp.Click += new System.EventHandler(this.ShowHelp);
			this.mnuHSplitter.Name = "mnuHSplitter";
			this.mnuHSplitter.Size = new System.Drawing.Size(159, 6);
			this.mnuInfo.Name = "mnuInfo";
			this.mnuInfo.Size = new System.Drawing.Size(162, 22);
			this.mnuInfo.Text = "zum Programm";
			this.mnuInfo.Click += new System.EventHandler(this.ShowAbout);
			this.pnlMainButtons.Controls.Add(this.btnOpenLog);
			this.pnlMainButtons.Controls.Add(this.btnOtions);
			this.pnlMainButtons.Controls.Add(this.btnAccounts);
			this.pnlMainButtons.Controls.Add(this.btnConnections);
			this.pnlMainButtons.Controls.Add(this.btnStopService);
			this.pnlMainButtons.Controls.Add(this.btnStartService);
			this.pnlMainButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlMainButtons.Location = new System.Drawing.Point(0, 24);
			this.pnlMainButtons.MaximumSize = new System.Drawing.Size(0, 53);
			this.pnlMainButtons.MinimumSize = new System.Drawing.Size(0, 53);
			this.pnlMainButtons.Name = "pnlMainButtons";
			this.pnlMainButtons.Size = new System.Drawing.Size(1008, 53);
			this.pnlMainButtons.TabIndex = 6;
			this.btnOpenLog.Beschriftung = "Log";
			this.btnOpenLog.Breite = 55;
			this.btnOpenLog.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Standard;
			this.btnOpenLog.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOpenLog.ForeColor = System.Drawing.Color.Black;
			this.btnOpenLog.Location = new System.Drawing.Point(250, 1);
			this.btnOpenLog.Margin = new System.Windows.Forms.Padding(0);
			this.btnOpenLog.MaximumSize = new System.Drawing.Size(125, 50);
			this.btnOpenLog.MinimumSize = new System.Drawing.Size(50, 50);
			this.btnOpenLog.Name = "btnOpenLog";
			this.btnOpenLog.Size = new System.Drawing.Size(55, 50);
			this.btnOpenLog.TabIndex = 9;
			this.btnOpenLog.ButtonClicked += new System.EventHandler(this.btnOpenLog_ButtonClicked);
			this.btnOtions.Beschriftung = "Optionen";
			this.btnOtions.ButtonType = ((Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes)(-1));
			this.btnOtions.Font = new System.Drawing.Font("Arial", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOtions.ForeColor = System.Drawing.Color.Black;
			this.btnOtions.Image = Properties.Resources.preferences;
			this.btnOtions.Location = new System.Drawing.Point(200, 1);
			this.btnOtions.Margin = new System.Windows.Forms.Padding(0);
			this.btnOtions.MaximumSize = new System.Drawing.Size(100, 50);
			this.btnOtions.MinimumSize = new System.Drawing.Size(45, 50);
			this.btnOtions.Name = "btnOtions";
			this.btnOtions.Size = new System.Drawing.Size(50, 50);
			this.btnOtions.TabIndex = 6;
			this.btnOtions.ButtonClicked += new System.EventHandler(this.ShowSettings);
			this.btnAccounts.Beschriftung = "Konten";
			this.btnAccounts.ButtonType = ((Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes)(-1));
			this.btnAccounts.Enabled = false;
			this.btnAccounts.Font = new System.Drawing.Font("Arial", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnAccounts.ForeColor = System.Drawing.Color.Black;
			this.btnAccounts.Image = Properties.Resources.users3;
			this.btnAccounts.Location = new System.Drawing.Point(150, 1);
			this.btnAccounts.Margin = new System.Windows.Forms.Padding(0);
			this.btnAccounts.MaximumSize = new System.Drawing.Size(100, 50);
			this.btnAccounts.MinimumSize = new System.Drawing.Size(45, 50);
			this.btnAccounts.Name = "btnAccounts";
			this.btnAccounts.Size = new System.Drawing.Size(50, 50);
			this.btnAccounts.TabIndex = 5;
			this.btnAccounts.ButtonClicked += new System.EventHandler(this.ShowAccounts);
			this.btnConnections.Beschriftung = "Verbind.";
			this.btnConnections.ButtonType = ((Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes)(-1));
			this.btnConnections.Font = new System.Drawing.Font("Arial", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnConnections.ForeColor = System.Drawing.Color.Black;
			this.btnConnections.Image = Properties.Resources.data_connection;
			this.btnConnections.Location = new System.Drawing.Point(100, 1);
			this.btnConnections.Margin = new System.Windows.Forms.Padding(0);
			this.btnConnections.MaximumSize = new System.Drawing.Size(100, 50);
			this.btnConnections.MinimumSize = new System.Drawing.Size(45, 50);
			this.btnConnections.Name = "btnConnections";
			this.btnConnections.Size = new System.Drawing.Size(50, 50);
			this.btnConnections.TabIndex = 4;
			this.btnConnections.ButtonClicked += new System.EventHandler(this.ShowConnections);
			this.btnStopService.Beschriftung = "Stop";
			this.btnStopService.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.RedBlack;
			this.btnStopService.Enabled = false;
			this.btnStopService.Font = new System.Drawing.Font("Arial", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnStopService.ForeColor = System.Drawing.Color.Black;
			this.btnStopService.Location = new System.Drawing.Point(50, 1);
			this.btnStopService.Margin = new System.Windows.Forms.Padding(0);
			this.btnStopService.MaximumSize = new System.Drawing.Size(100, 50);
			this.btnStopService.MinimumSize = new System.Drawing.Size(45, 50);
			this.btnStopService.Name = "btnStopService";
			this.btnStopService.Size = new System.Drawing.Size(50, 50);
			this.btnStopService.TabIndex = 3;
			this.btnStopService.ButtonClicked += new System.EventHandler(this.StopService);
			this.btnStartService.Beschriftung = "Start";
			this.btnStartService.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.GreenBlack;
			this.btnStartService.Enabled = false;
			this.btnStartService.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnStartService.ForeColor = System.Drawing.Color.Black;
			this.btnStartService.Location = new System.Drawing.Point(0, 1);
			this.btnStartService.Margin = new System.Windows.Forms.Padding(0);
			this.btnStartService.MaximumSize = new System.Drawing.Size(100, 50);
			this.btnStartService.MinimumSize = new System.Drawing.Size(45, 50);
			this.btnStartService.Name = "btnStartService";
			this.btnStartService.Size = new System.Drawing.Size(50, 50);
			this.btnStartService.TabIndex = 1;
			this.btnStartService.ButtonClicked += new System.EventHandler(this.StartService);
			this.tmrDatabasesState.Interval = 60000;
			this.tmrDatabasesState.Tick += new System.EventHandler(this.tmrDatabasesState_Tick);
			this.niIcon.ContextMenuStrip = this.niMenue;
			this.niIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("niIcon.Icon")));
			this.niIcon.Visible = true;
			this.niIcon.DoubleClick += new System.EventHandler(this.ShowMainForm);
			this.niMenue.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																					 this.niMenueShow,
																					 this.niMenueService,
																					 this.toolStripMenuItem1,
																					 this.niMenueExit});
			this.niMenue.Name = "contextMenuStrip1";
			this.niMenue.Size = new System.Drawing.Size(121, 76);
			this.niMenueShow.Name = "niMenueShow";
			this.niMenueShow.Size = new System.Drawing.Size(120, 22);
			this.niMenueShow.Text = "öffnen";
			this.niMenueShow.Click += new System.EventHandler(this.ShowMainForm);
			this.niMenueService.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																									 this.niMenueStart,
																									 this.niMenueStop});
			this.niMenueService.Name = "niMenueService";
			this.niMenueService.Size = new System.Drawing.Size(120, 22);
			this.niMenueService.Text = "Service";
			this.niMenueStart.Name = "niMenueStart";
			this.niMenueStart.Size = new System.Drawing.Size(98, 22);
			this.niMenueStart.Text = "Start";
			this.niMenueStart.Click += new System.EventHandler(this.StartService);
			this.niMenueStop.Name = "niMenueStop";
			this.niMenueStop.Size = new System.Drawing.Size(98, 22);
			this.niMenueStop.Text = "Stop";
			this.niMenueStop.Click += new System.EventHandler(this.StopService);
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(117, 6);
			this.niMenueExit.Name = "niMenueExit";
			this.niMenueExit.Size = new System.Drawing.Size(120, 22);
			this.niMenueExit.Text = "Beenden";
			this.niMenueExit.Click += new System.EventHandler(this.niMenueExit_Click);
			this.tmrServiceState.Interval = 590000;
			this.tmrServiceState.Tick += new System.EventHandler(this.tmrServiceState_Tick);
			this.tmrHeartBeat.Interval = 280000;
			this.tmrHeartBeat.Tick += new System.EventHandler(this.tmrHeartBeat_Tick);
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.Controls.Add(this.pnlMainButtons);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.msMain);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.MinimumSize = new System.Drawing.Size(1024, 766);
			this.Name = "FormMainDlg";
			this.Text = "SOLLETOR SyncX - Administration Tool";
			this.Activated += new System.EventHandler(this.FormMainDlg_Activated);
			this.Shown += new System.EventHandler(this.FormMainDlg_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmMainDlg_HelpRequested);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.msMain.ResumeLayout(false);
			this.msMain.PerformLayout();
			this.pnlMainButtons.ResumeLayout(false);
			this.niMenue.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
