/*
 * Edits one Exchange synchronisation account: the mailbox, the EWS connection and its credentials,
 * the linked person, the sync interval, and a sync mode and folder for each of appointments, tasks
 * and contacts. The constructor fills the lists and the app-dependent defaults. DataToScreen then
 * loads the row chosen by RefAutoRel, or a new row, into the controls. Control events go through
 * SettingChanged to SetStatus, which validates the mailbox over EWS, enables or hides the
 * dependent controls, encodes the option values and decides whether saving is allowed. Saving
 * checks access again, runs CheckSettings for conflicts with other accounts, writes the values
 * back into the row and updates the data set. The InProgress and IsProfileMaskFilled flags keep
 * this event-driven recalculation off while the controls are being filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;
using Shared.BL.SOLLETOR;
using GlobalTypes = Shared.BL.SOLLETOR.GlobalTypes;
using Shared.DA.Common;
using Shared.DA.Evviren;
using Shared.GUI.Controls;
using ExchangeSync.BL;

namespace ExchangeSync.GUI.Administration
{
	/// <summary>
	/// Summary description for FormAccountEdit.
	/// </summary>
	public class FormAccountEdit : Form
	{
		#region Constant

		// Outlook Hint Message -----------------------------------------------------
		// --------------------------------------------------------------------------
		private const string OUTLOOK_HINT = "Der Benutzer synchronisiert derzeit über Outlook.\nMöchten Sie den Benutzer in den Exchange Synchronisationsdienst aufnehmen?";

		#endregion

		#region GUI

		/// <summary>
		/// Holds the contact controls; the constructor sets its height from the number of address
		/// types the app provides.
		/// </summary>
		private GroupBox grpKontakte;
		private Label lblComingSoon;
		private SOLLETORBaseLabel lblAdressArt;
		/// <summary>
		/// Has one entry per address type; SetStatus turns the checked positions into digits of
		/// KontaktSyncActiveOption.
		/// </summary>
		private CheckedListBox cklAdressArt;
		private SOLLETORCheckBox chkEMailAdressenHolen;
		private SOLLETORComboBox cbxKontakteSyncActiveOption;
		/// <summary>
		/// The SU text boxes show only the folder display name; the matching entry ID is kept in
		/// SyncUsers, and that ID is what gets validated and saved.
		/// </summary>
		private SOLLETORTextBoxWithButton SUKontakte;
		private SOLLETORComboBox cbxKontakteSyncMode;
		private GroupBox grpTermine;
		private SOLLETORTextBoxWithButton SUKalender;
		private SOLLETORCheckBox chkAuchPrivateTermine;
		private SOLLETORComboBox cbxTermineNFOption;
		private SOLLETORComboBox cbxTermineSyncMode;
		private GroupBox grpAufgaben;
		private SOLLETORTextBoxWithButton SUAufgaben;
		private SOLLETORCheckBox chkDoSyncFristen;
		private SOLLETORComboBox cbxAufgabenNFOption;
		private SOLLETORComboBox cbxAufgabenSyncMode;
		private GroupBox grpAdmin;
		private Button btnStandardFolders;
		/// <summary>
		/// Adds the person to Exchange sync; SetStatus shows it only while the person is not yet a
		/// sync user and adding has not been denied.
		/// </summary>
		private SOLLETORCheckBox _chkUserAccountSyncExchange;
		private SOLLETORCheckBox _chkUserAccountSyncNow;
		private SOLLETORCheckBox chkResetSyncTimes;
		private SOLLETORDateTimePicker _dtpUserAccountLastSync;
		private SOLLETORNumericUpDown _UserAccountInterval;
		private SOLLETORComboBox _cbxSOLLETORUsers;
		/// <summary>
		/// Shows the current validation message; any non-empty text makes the label visible, and
		/// that alone makes CanSave false.
		/// </summary>
		private Label lblvMailBox;
		private Panel pnlAccountButtons;
		private btnSingle btnExit;
		private btnSingle btnAccountSettingsCancel;
		private btnSingle btnAccountSettingsSave;
		private SOLLETORTextBox _UserAccountName;
		private SOLLETORComboBox _cbxCurrentEWSConnection;
		private SOLLETORTextBox _UserAccountPassword;
		private btnSingle btnOpenLog;
		private Button btnCheckPOBox;
		private SOLLETORTextBox _UserAccountPOBox;
		private SOLLETORCheckBox chkAdressWithNotice;
		/// <summary>
		/// The DU buttons clear the folder selection of their area after asking for confirmation.
		/// </summary>
		private SOLLETORBaseButton DUAufgaben;
		private SOLLETORBaseButton DUKontakte;
		private SOLLETORBaseButton DUKalender;
		private SOLLETORCheckBox chkFullContactMode;

		#endregion

		#region Public Fields

		/// <summary>
		/// Snapshot of mailbox, credentials, connection ID and sync flag; it is refreshed by
		/// DataToScreen and SetStatus and passed to every EWS access check and to the folder
		/// dialog.
		/// </summary>
		public SyncAccount CurrentSyncAccount = new SyncAccount();
		/// <summary>
		/// Key of the edited row; Guid.Empty means a new account. It must be set before
		/// DataToScreen, which selects the row with it.
		/// </summary>
		public Guid RefAutoRel = Guid.Empty;
		/// <summary>
		/// The log button is enabled only when this path is non-empty and the file exists.
		/// </summary>
		public string RefLogfile = null;
		/// <summary>
		/// When true, closing skips the save prompt and only calls SetActEditUser.
		/// </summary>
		public bool CloseExternal;
		/// <summary>
		/// Set true in the constructor and false on closing; inside SetStatus the parameter of the
		/// same name hides this field.
		/// </summary>
		public bool DataActive;
		/// <summary>
		/// While true, SettingChanged and the person and connection handlers return at once, so
		/// filling controls does not start validation.
		/// </summary>
		public bool InProgress;
		/// <summary>
		/// When true, saving appends CurrentUser as a new row with a fresh AutoRel and then clears
		/// this flag, so a second save edits that row.
		/// </summary>
		public bool IsNewUserAccount;
		/// <summary>
		/// SetStatus does nothing until this is true, so the call in the constructor has no effect;
		/// DataToScreen sets it after loading.
		/// </summary>
		public bool IsProfileMaskFilled;
		private SyncAccount CurrentSaveAccount = new SyncAccount();

		#endregion

		#region Private Fields

		/// <summary>
		/// Supplies the person list, mailbox access checks, EWS-to-link ID conversion, folder ID
		/// comparison and SetActEditUser.
		/// </summary>
		BLSyncExchangeWork syncWorker = new BLSyncExchangeWork();
		/// <summary>
		/// Window title and message-box caption, built as the action ("Konto bearbeiten" or
		/// "Neuanlage") followed by the person name.
		/// </summary>
		string formActionDesc = "";
		/// <summary>
		/// Krypt is applied when the stored login is loaded into the password box and again when
		/// the password is written back.
		/// </summary>
		BLCrypt cryptWorker = new BLCrypt();
		BLLogger logWorker = new BLLogger();
		/// <summary>
		/// Settings of the chosen EWS connection; its EWSRR service runs the folder searches, and
		/// ConnectionSuccessed is one of the conditions for enabling Save.
		/// </summary>
		BLServiceSettings CurrentEWSConnection = new BLServiceSettings();
		/// <summary>
		/// Asked for a free licence before a person is added to Exchange sync.
		/// </summary>
		BLLicence LicenceWorker = new BLLicence();

		/// <summary>
		/// Loaded by DataToScreen; saving changes its row and passes the whole set to the update
		/// call.
		/// </summary>
		DataSet dsEditAccount = null;
		/// <summary>
		/// Row being edited; for a new account it is a detached NewRow until saving adds it to the
		/// table.
		/// </summary>
		DataRow CurrentUser = null;


		/// <summary>
		/// Name of the accounts table, used both in dsEditAccount and in the SyncUsers data set.
		/// </summary>
		string TableAccounts = DASolletorSharedTables.OutlookSyncro.ToString();
		string accountIdentifier = "";

		/// <summary>
		/// Loaded once in the constructor with all sync accounts; every duplicate check searches
		/// this copy. Its three entry ID properties also hold the folder selections currently on
		/// screen.
		/// </summary>
		TSyncUsers SyncUsers = new TSyncUsers();

		/// <summary>
		/// Result of the last SetStatus run; the closing handler offers to save only while this is
		/// true.
		/// </summary>
		bool CanSave;
		/// <summary>
		/// Reset to false on every person change and recomputed in SetStatus; it gates the
		/// "löschen" option for tasks.
		/// </summary>
		bool IsDeleteJobsAllowed;
		/// <summary>
		/// True only for the EVVIREN app names checked in the constructor; without it every contact
		/// control stays disabled.
		/// </summary>
		bool IsKontaktAvailable;
		/// <summary>
		/// Copied from the include-in-Exchange checkbox at the start of each SetStatus run.
		/// </summary>
		bool IsSyncUser;
		/// <summary>
		/// Result of the last mailbox check; it is set to false whenever the connection or the
		/// credentials change, which hides the dependent controls until a new check succeeds.
		/// </summary>
		bool IsValidPostbox;
		/// <summary>
		/// Only ever set to true; once set, SetStatus goes on to update the detail controls even
		/// while the mailbox is invalid or the data is inactive.
		/// </summary>
		bool RefreshUserAccountSettings;
		/// <summary>
		/// Set when an impersonating connection connects; it makes SetStatus run the access check
		/// even while the mailbox box is empty.
		/// </summary>
		bool RunPOBOXCheck;
		/// <summary>
		/// Shows or hides the interval, start-time, sync-now and standard-folder controls together.
		/// </summary>
		bool ShowAccountSettings;
		bool UserAccountHasChanges;
		/// <summary>
		/// Set by CheckAddSOLLETORUserPossible when the person is already used or still logged in;
		/// it hides the include checkbox.
		/// </summary>
		bool UserAccountAddDenied;

		/// <summary>
		/// The mode fields hold the selected combo index as captured by SetStatus and are what
		/// saving writes to the row.
		/// </summary>
		int AufgabeSyncModeOption;
		/// <summary>
		/// Number of accounts already syncing through Exchange, passed to the licence check; it
		/// stays -1 if loading in the constructor failed.
		/// </summary>
		int EXUserCount = -1;
		int KontaktSyncModeOption;
		int TermineSyncModeOption;
		/// <summary>
		/// Encoded contact option string; SetStatus builds it and DataToScreen reads it back
		/// through GetSyncActiveOptionDetail.
		/// </summary>
		string KontaktSyncActiveOption = "11";
		string RefLastPerson = null;

		#endregion

		#region .ctor

		/// <summary>
		/// Builds the controls and fills lists and app-dependent defaults; the account's own values
		/// arrive later through DataToScreen.
		/// </summary>
		public FormAccountEdit()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Serve zum verhindern von Änderungen... Bilddateien auf Grauton
			DataActive = true;
			// Uses the application icon from the global app info.
			Icon = GlobalVar.AppInfo.AppIcon;

			// Any failure here is swallowed, leaving EXUserCount at -1 and the sync-user set as
			// far as it was loaded.
			try
			{
				// Hole alle derzeit aktiven Profile aus der SolletorShared
				SyncUsers.LoadSyncUsers(true);
				// Removes the table's key and unique constraints from this in-memory copy, so rows
				// in it are no longer held to them.
				SyncUsers.SyncUserDataSet.Tables[TableAccounts].Constraints.Clear();
				// Counts the accounts flagged SyncExchange; this count is what the licence check
				// compares against.
				EXUserCount = SyncUsers.SyncUserDataSet.Tables[TableAccounts].Select("SyncExchange=true").Length;
			}
			catch { }

			#region Global Settings

			// Holen der globalen Einstellungen welche an die einzelne Maske propagiert werden ---------------
			// =========================================================================================
			//
			// Standardeinstellung bzw. Synchronisationsverhalten
			cbxTermineSyncMode.SelectedIndex = 3;
			//
			cbxTermineNFOption.Items = new string[]
			{
				"erneut in Outlook anlegen",
				string.Format("in {0} löschen",
				              BLRAGSync.SOLLETORAppName)
			};

			// Standardeinstellung bzw. Synchronisationsverhalten
			cbxAufgabenSyncMode.SelectedIndex = 3;
			//
			cbxAufgabenNFOption.Items = new string[]
			{
				"erneut in Outlook anlegen",
				string.Format("in {0} löschen",
				              BLRAGSync.SOLLETORAppName)
			};

			// Standardeinstellung bzw. Synchronisationsverhalten
			if (BLRAGSync.SOLLETORAppName == BLSolletorApp.WinEVVIREN.ToString() || BLRAGSync.SOLLETORAppName == BLSolletorApp.InsoEVVIREN.ToString() || BLRAGSync.SOLLETORAppName == "WinEVVIREN / InsoEVVIREN")
			{
				// For the EVVIREN apps contacts are allowed, but only in the direction to Outlook;
				// SetStatus later forces any other contact mode to index 1 or 3.
				lblComingSoon.Text = "Synchronisierung nur NACH Outlook möglich!";
				IsKontaktAvailable = true;
			}
			else
			{
				// For any other app IsKontaktAvailable stays false, so SetStatus keeps every
				// contact control disabled.
				lblComingSoon.Text = string.Format(" - Sorry, Kontakte werden derzeit bei {0} noch nicht unterstützt!",
				                                   BLRAGSync.SOLLETORAppName);
			}
			// Index 3 is "- inaktiv -" in the mode lists, which also makes the folder optional in
			// SetStatus.
			cbxKontakteSyncMode.SelectedIndex = 3;

			// Holen der Users aus SOLLETOR Einstellungen --------------
			// =========================================================================================
			_cbxSOLLETORUsers.Items = syncWorker.LoadAllUser();
			// Sorting happens after the items are assigned; the checks treat SelectedIndex 0 or
			// less as "no person chosen".
			_cbxSOLLETORUsers.ComboBox.Sorted = true;

			// Holen der EWS Connections
			BLRAGSync.GetAllEWSConnections(_cbxCurrentEWSConnection.ComboBox);

			//Holen der Adressart
			cklAdressArt.Items.Clear();
			// Two columns with 20 px per row and integer division, for example 5 types give 5 / 2
			// * 20 = 40 px.
			cklAdressArt.Height = BLRAGSync.SOLLETORAppAdressArt.Count / 2 * 20;
			cklAdressArt.MultiColumn = true;
			foreach (string aItem in BLRAGSync.SOLLETORAppAdressArt)
				cklAdressArt.Items.Add(aItem);
			// Base height; the branches below grow it to fit the list or the full-mode checkbox.
			grpKontakte.Height = 70;
			// Splits the list width into two equal columns with a 2 px margin.
			cklAdressArt.ColumnWidth = cklAdressArt.Width / 2 - 2;

			// im Falle von SOLLETORApps die nicht logischerweise mehrere Adressarten unterstützen
			if (BLRAGSync.SOLLETORAppAdressArt.Count > 1)
			{
				// With several address types the group grows by the list height, and both the list
				// and the full-mode checkbox are shown.
				grpKontakte.Height += cklAdressArt.Height;
				cklAdressArt.Visible = true;
				chkFullContactMode.Visible = true;
			}
			else
			{
				// With zero or one type the list is hidden and removed from the tab order.
				cklAdressArt.Visible = false;
				chkEMailAdressenHolen.ControlStyle = GlobalTypes.ControlStyle.Admin;
				cbxKontakteSyncActiveOption.ControlStyle = GlobalTypes.ControlStyle.Admin;
				cklAdressArt.TabStop = false;
				// With exactly one type only the full-mode checkbox gets room and a single-type
				// wording; with zero types it stays hidden.
				if (BLRAGSync.SOLLETORAppAdressArt.Count == 1)
				{
					grpKontakte.Height += chkFullContactMode.Height;
					chkFullContactMode.Text = @"Einmalig, bei nächster synchronisation, ALLE Adressen abgleichen";
					chkFullContactMode.Visible = BLRAGSync.SOLLETORAppAdressArt.Count > 0;
				}
			}

			#endregion
			// Anhängig vom Aufrufgrund, ob Bestehend oder nicht
			// die entsprechenden Felder ausblenden, da nicht benötigt
			SetStatus((RefAutoRel != Guid.Empty || IsNewUserAccount));

		}

		#endregion

		#region Methods

		/// <summary>
		/// Holen der Daten zur Person
		/// </summary>
		public void DataToScreen()
		{
			// Verhindere zuweisen der Values
			InProgress = true;
			// Stays false until loading is done, so events raised while controls are filled do not
			// run SetStatus.
			IsProfileMaskFilled = false;

			// lese die Daten aus
			try
			{
				// Loads by RefAutoRel; the table is needed even for a new account because the new
				// row is created from its schema.
				dsEditAccount = DAOutlookSyncro.SelectSyncUserByAutoRel(SqlEnum.Select, null, RefAutoRel);
				// An existing account takes the first row with a matching AutoRel; if none
				// matches, indexing throws and the outer catch ends loading with the remaining
				// controls unchanged.
				if (RefAutoRel != Guid.Empty)
				{
					// Zuweisung des Datensatzes
					CurrentUser = dsEditAccount.Tables[TableAccounts].Select(string.Format("{0}='{1}'", "AutoRel", RefAutoRel))[0];
				}
				else
					CurrentUser = dsEditAccount.Tables[TableAccounts].NewRow();
				// On a new row the columns are DBNull, whose ToString gives an empty string, so
				// the text fields start empty.
				RefLastPerson = CurrentUser["Person"].ToString();
				_UserAccountPOBox.Text = CurrentUser["eMail"].ToString();

				try
				{
					// Benutzeranmeldung
					_UserAccountName.Text = CurrentUser["altEXSUser"].ToString();
					// The stored login goes through Krypt before it is shown in the masked box.
					_UserAccountPassword.Text = cryptWorker.Krypt(CurrentUser["altEXSLogin"].ToString());
					// Builds the option key from the stored connection index, for example index 2
					// gives "EWSConnectionName2"; an empty index falls back to
					// "EWSConnectionName0".
					string entrySolletor = "EWSConnectionName" + (string.IsNullOrEmpty(CurrentUser["EWSConnectionIndex"].ToString()) ? "0" : CurrentUser["EWSConnectionIndex"]);
					// The connection name comes from the global options; an unknown key yields an
					// empty string.
					_cbxCurrentEWSConnection.Text = GlobalWork.Options.GetOption(entrySolletor, string.Empty);
					// If exactly one connection exists and nothing is selected, that connection is
					// preselected.
					if (_cbxCurrentEWSConnection.ComboBox.Items.Count == 1 & _cbxCurrentEWSConnection.ComboBox.SelectedIndex < 0)
						_cbxCurrentEWSConnection.ComboBox.SelectedIndex = 0;
				}
				catch { }
				// Selects the stored person in the person combo.
				_cbxSOLLETORUsers.Value = CurrentUser["Person"].ToString();
				// Hole den vorgegebenen Wert aus dem record
				if (!string.IsNullOrEmpty(CurrentUser["SyncInterval"].ToString()))
				{
					// The stored interval is shown as it stands; an empty value becomes "0".
					_UserAccountInterval.Text = CurrentUser["SyncInterval"].ToString();
				}
				else
				{
					_UserAccountInterval.Text = "0";
				}

				// hole die dazugehörige DateTimePicker Zeit
				if (!string.IsNullOrEmpty(CurrentUser["LastSync"].ToString()))
				{
					try
					{
						// A value that is not a valid date lands in the catch, which uses the
						// current time instead.
						_dtpUserAccountLastSync.Picker.Value = Convert.ToDateTime(CurrentUser["LastSync"]);
						_dtpUserAccountLastSync.Input.Text = _dtpUserAccountLastSync.Picker.Value.ToString();
					}
					catch
					{
						// Im Fehlerfall ( also kein gültiger Zeitpunkt ), diesen Auf das aktuelle Datum / Zeitpunkt
						_dtpUserAccountLastSync.Picker.Value = DateTime.Now;
						_dtpUserAccountLastSync.Input.Text = _dtpUserAccountLastSync.Picker.Value.ToString();
					}
				}
				else
				{
					// Without a stored last sync the current time is used and the reset checkbox
					// is checked, though SetStatus keeps that checkbox hidden.
					_dtpUserAccountLastSync.Picker.Value = DateTime.Now;
					_dtpUserAccountLastSync.Input.Text = _dtpUserAccountLastSync.Picker.Value.ToString();
					chkResetSyncTimes.Checked = true;
				}

				// hole den Feld-Wert und belege die zugehörige Checkbox
				_chkUserAccountSyncNow.Checked = GlobalWork.GetBoolean(CurrentUser["SyncNow"]);

				// hole den Modus aus der RA AG Einstellung
				cbxTermineSyncMode.SelectedIndex = string.IsNullOrEmpty(CurrentUser["TerminSyncModeOption"].ToString()) ? 3 : Convert.ToInt32(CurrentUser["TerminSyncModeOption"]);
				// The stored flag maps true to index 1 ("in … löschen") and false to index 0
				// ("erneut in Outlook anlegen").
				cbxTermineNFOption.SelectedIndex = ((GlobalWork.GetBoolean(CurrentUser["TerminNFOption"])) ? 1 : 0);
				SUKalender.Text = CurrentUser["KalenderFolder"].ToString();
				// The folder's entry ID lives in SyncUsers; the text box receives only the display
				// name.
				SyncUsers.CalendarEntryID = CurrentUser["KalenderEntryID"].ToString();
				chkAuchPrivateTermine.Checked = GlobalWork.GetBoolean(CurrentUser["AuchPrivateTermine"]);

				// hole den Modus aus der RA AG Einstellung
				cbxAufgabenSyncMode.SelectedIndex = string.IsNullOrEmpty(CurrentUser["JobSyncModeOption"].ToString()) ? 3 : Convert.ToInt32(CurrentUser["JobSyncModeOption"]);
				// Same mapping as for appointments: true gives index 1, false gives index 0.
				cbxAufgabenNFOption.SelectedIndex = ((GlobalWork.GetBoolean(CurrentUser["AufgabeNFOption"])) ? 1 : 0);
				SUAufgaben.Text = CurrentUser["JobFolder"].ToString();
				// Task folder entry ID, kept next to the calendar ID in SyncUsers.
				SyncUsers.AssignmentEntryID = CurrentUser["JobEntryID"].ToString();
				// Zusatz, wenn EVVIREN, dann auch Fristen sync
				chkDoSyncFristen.Checked = !GlobalWork.GetBoolean(CurrentUser["NoFristenSync"]);

				// hole den Modus aus der RA AG Einstellung
				if (string.IsNullOrEmpty(CurrentUser["KontaktSyncModeOption"].ToString()))
				{
					// No stored contact mode means "- inaktiv -".
					cbxKontakteSyncMode.SelectedIndex = 3;
				}
				else
				{
					// Stored values 4 and up carry the full-contact flag on top of the mode index.
					var modiTemp = Convert.ToInt32(CurrentUser["KontaktSyncModeOption"]);
					// Values 0–3 are used as they are and 4–7 lose 4, for example stored 5 gives
					// index 1 ("nach Outlook") with full-contact mode checked.
					cbxKontakteSyncMode.SelectedIndex = modiTemp < 4 ? (cbxKontakteSyncMode.SelectedIndex = modiTemp) : (cbxKontakteSyncMode.SelectedIndex = modiTemp - 4);
					chkFullContactMode.Checked = modiTemp >= 4;
				}

				// The raw encoded string is kept so SetStatus can rebuild it, and it is decoded
				// below.
				KontaktSyncActiveOption = CurrentUser["SyncActiveOption"].ToString();
				// Sofern die Tabelle bereits MEHRERER Adressen unterstützt
				int activeDetailOption = syncWorker.GetSyncActiveOptionDetail(Convert.ToInt32(KontaktSyncActiveOption), 0);
				if (activeDetailOption == 0 | activeDetailOption == 2)
					cbxKontakteSyncActiveOption.SelectedIndex = 0;
				else
					cbxKontakteSyncActiveOption.SelectedIndex = 1;
				// Detail 2 or 3 checks the notes option.
				chkAdressWithNotice.Checked = activeDetailOption == 3 | activeDetailOption == 2;
				// Contact folder name, with its entry ID stored next to it in SyncUsers.
				SUKontakte.Text = CurrentUser["KontaktFolder"].ToString();
				SyncUsers.ContaktsEntryID = CurrentUser["KontaktEntryID"].ToString();

				// Restores the e-mail fetch flag for contacts.
				chkEMailAdressenHolen.Checked = GlobalWork.GetBoolean(CurrentUser["EmailAdressenHolen"]);
				// List positions are 1-based here: position i is checked when the helper returns i
				// for that position.
				for (int i = 1; i <= cklAdressArt.Items.Count; i++)
				{
					// dieses hier macht das Feld auf JE NACH checkbox einmal Grau und einmal Checked !.
					cklAdressArt.SetItemChecked(i - 1, syncWorker.GetSyncActiveOptionDetail(Convert.ToInt32(KontaktSyncActiveOption), i) == i);
				}

				//  Abschluss, hat der bzw. die Sachbearbeiterin Synchronisationsrecht?
				_chkUserAccountSyncExchange.Checked = GlobalWork.GetBoolean(CurrentUser["SyncExchange"]);

				// From this point SetStatus responds, which it needs before the connection check
				// below.
				IsProfileMaskFilled = true;
				InProgress = false;

				// Fills the account snapshot that the following EWS calls check against.
				CurrentSyncAccount.person = CurrentUser["Person"].ToString();
				CurrentSyncAccount.emailAddress = _UserAccountPOBox.Text;
				CurrentSyncAccount.ewsUsername = _UserAccountName.Text;
				CurrentSyncAccount.ewsUserPassword = _UserAccountPassword.Text;
				CurrentSyncAccount.ewsConnectionID = BLRAGSync.GetCurrentEWSConnectionID(_cbxCurrentEWSConnection.Text);
				// Keeps the stored Exchange flag so the person handler can restore it when the
				// same person is selected again.
				CurrentSyncAccount.syncExchange = GlobalWork.GetBoolean(CurrentUser["SyncExchange"]);
				// Only a connection name that resolves to an ID of 0 or more loads connection
				// settings and starts a mailbox check.
				if (CurrentSyncAccount.ewsConnectionID > -1)
				{
					// Mailbox and credentials are put into the connection object before its
					// settings are loaded for the chosen ID.
					CurrentEWSConnection.TuMail = _UserAccountPOBox.Value;
					CurrentEWSConnection.EWSUserName = _UserAccountName.Value;
					CurrentEWSConnection.EWSUserPassword = _UserAccountPassword.Value;
					CurrentEWSConnection.GetValues(CurrentSyncAccount.ewsConnectionID, false, true);
					// Runs the mailbox check directly; SettingChanged follows only if the mailbox
					// turns out valid.
					btnCheckPoBox_Click(null, null);
				}
			}
			catch { }

			// Erstelle Info Texte
			CurrentSaveAccount = CurrentSyncAccount;
			// For example, an existing account of person X gives "Konto bearbeiten -
			// Synchronisationskonto "X"", and a new row gives "Neuanlage" with empty quotes.
			formActionDesc = string.Format("{1} - Synchronisationskonto \"{0}\"",
			                               CurrentSaveAccount.person, RefAutoRel != Guid.Empty ? @"Konto bearbeiten" : "Neuanlage");
			// The window title shows the same text.
			Text = formActionDesc;

			// Ist nun vollständig ge- und abgefüllt
			IsProfileMaskFilled = true;
			InProgress = false;

			// Aufnahme EWS, wenn noch manuell zugewiesen werden muss, ansonsten führt automatisierte Prüfung zu
			// automatischem Sync, sobald Person zugewiesen ist
			if (RefAutoRel == Guid.Empty)
			{
				// For a new account, -1 makes the connection handler see a change, so it loads the
				// selected connection's settings and may start the check.
				CurrentSyncAccount.ewsConnectionID = -1;
				// Calls the handler directly, without a real event.
				_cbxCurrentEWSConnection_Changed(this, new EventArgs());
			}

			// Anhängig vom Aufrufgrund, ob Bestehend oder nicht
			// die entsprechenden Felder ausblenden, da nicht benötigt
			SetStatus(RefAutoRel != Guid.Empty || IsNewUserAccount);
		}

		/// <summary>
		/// wird benötigt
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void SettingChanged(object sender, EventArgs e)
		{
			// Every exception in this handler is swallowed.
			try
			{
				// Events raised while DataToScreen or saving fills controls are ignored.
				if (InProgress)
					return;

				// Highlights the address-type label only while the list itself raised the event.
				lblAdressArt.IsFocused = sender == cklAdressArt;
				// Always passes true, so every user change re-runs the full validation.
				SetStatus(true);

				// A person different from the snapshot updates the title to the new name.
				if (!_cbxSOLLETORUsers.Text.Equals(CurrentSyncAccount.person))
				{
					// falls ein neuer Name eingegeben wurde, so ändere den Titel auch !
					formActionDesc = string.Format("{1} - Synchronisationskonto \"{0}\"", _cbxSOLLETORUsers.Text,
					                               RefAutoRel != Guid.Empty ? @"Konto bearbeiten" : "Neuanlage");
					// Title text mirrors formActionDesc.
					Text = formActionDesc;
				}
			}
			catch { }
		}

		/// <summary>
		/// Prüft ob das Postfach valide ist --------------------------------------
		/// Das Pfad / Ordner- / Postfach muss dazu übereinstimmen
		/// </summary>
		/// <param name="CheckFolder"></param>
		/// <param name="FilterFolderClass"></param>
		/// <returns></returns>
		private bool IsValidPostboxOrFolder(string CheckFolder, string FilterFolderClass = null)
		{
			// An empty mailbox fails at once without any server call and clears the validity flag.
			if (string.IsNullOrEmpty(_UserAccountPOBox.Text))
			{
				IsValidPostbox = false;
				return false;
			}
			// Ordner-ID des Quell- bzw. Zielpfades
			FolderId folder = null;
			// At most 1000 folders are returned and only this one page is read, so a folder beyond
			// the first 1000 results is not found.
			var viewReturnPath = new FolderView(1000);
			FindFoldersResults FoundFolders = null;
			// Variable für das Feststellen, ob es die gleiche Id ist
			var REF_CompareID = string.Empty;
			// IPF.Appointment und IPF.Task und IPF.Contact
			SearchFilter SearchFilterFolder = null;

			// Filter den gewünschten Ordnertyp
			if (!string.IsNullOrEmpty(FilterFolderClass)) SearchFilterFolder = new SearchFilter.IsEqualTo(FolderSchema.FolderClass, FilterFolderClass);
			//
			// ' Set the property set to return.
			viewReturnPath.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
			// Display name and ID are the only folder properties used later.
			viewReturnPath.PropertySet.Add(FolderSchema.DisplayName);
			// The ID is needed for the entry ID comparison.
			viewReturnPath.PropertySet.Add(FolderSchema.Id);
			// Die Suche durchläuft auch alle Subordner !
			viewReturnPath.Traversal = FolderTraversal.Deep;
			// Hier wird das Root Ordner Schema angelegt und mit dem zu untersuchenden Postfach belegt.
			var Root = new Mailbox(_UserAccountPOBox.Text);

			//
			// Die Prüfung erfolgt ab dem Root-Ordner des Postfaches
			folder = new FolderId(WellKnownFolderName.Root, Root);
			// wird für die Ablage von Aufgaben, Benachichtigungen, Dokumentation, Postfachmails bzw. Kontakten benutzt

			try
			{
				// A null folder means "check the mailbox only": a deep search from its root must
				// succeed.
				if (CheckFolder == null)
				{
					// Ermittle die Ordner des angegebenen Postfaches
					FoundFolders = CurrentEWSConnection.EWSRR.FindFolders(folder, viewReturnPath);
					// Only this branch updates IsValidPostbox; a folder check or an exception
					// leaves it as it was.
					IsValidPostbox = folder.Mailbox.IsValid;
					return folder.Mailbox.IsValid;
				}
				else if (syncWorker.ValidMailBoxAccess(CurrentSyncAccount, folder, CurrentEWSConnection).access
				)
				{
					// Ermittle die Ordner des angegebenen Postfaches
					FoundFolders = CurrentEWSConnection.EWSRR.FindFolders(folder, SearchFilterFolder, viewReturnPath);
					// Werte die Suche aus
					foreach (Folder oRetPath in FoundFolders)
					{
						// entferne ggf. EWS Header an Entry-ID
						REF_CompareID = syncWorker.EwsIDtoOLLinkID(oRetPath.Id.ToString());
						// Prüfe Vergleichswert und Rückgabewert im Fund
						if (syncWorker.CheckIsSameFolderID(ref REF_CompareID, CheckFolder)) return true;
					}
					// None of the returned folders of the requested class matched the given entry
					// ID.
					return false;
				}
				else return false;
			}
			catch (Exception ex)
			{
				// Any EWS error, such as missing access, counts as not found.
				Console.WriteLine(ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Exchange Benutzer dem SOLLETOR Synch hinzufügen oder Log führen
		/// </summary>
		/// <returns></returns>
		private string CheckAddSOLLETORUserPossible()
		{
			// An empty return means nothing to report; SetStatus shows any other text, which
			// blocks saving.
			var checkResult = string.Empty;
			// Reset on every call so that an earlier denial does not linger.
			UserAccountAddDenied = false;
			//
			// So lange nicht im Postfach (Profil) geändert wird, fehlt der Link
			// Exchange eMail mit dem Profil entsprechend innerhalb des Synch-Users.
			// Die Personen-Zuweisung sollte:
			//
			// 1. entweder aus einem Adresspool entnommen werden,
			// 2. von der derzeitigen auswahl bei bereits vorhandener Profil - Zuweisung mit kopiert werden
			//    (wenn auch gleich anschliessend nur lesend bzw. Übergabe)

			// Personenname ist Pflicht
			_cbxSOLLETORUsers.HasError = false;
			// No selection (-1) and index 0 both count as no person chosen.
			if (_cbxSOLLETORUsers.SelectedIndex <= 0)
			{
				// Marks the combo with an error and gives the same text as the result.
				_cbxSOLLETORUsers.HasError = true;
				_cbxSOLLETORUsers.ErrorToolTipText = string.Format(@"Bitte wählen Sie einen Benutzer aus mit dem das angegebene Postfach synchronisiert werden soll.", _cbxSOLLETORUsers.Caption);
				checkResult = _cbxSOLLETORUsers.ErrorToolTipText;
			}
			else
			{
				// Holen der Daten zur Person (die in der RA AG angelegt sind), falls bereits Datensatz mit Person existiert
				var aFilter = string.Format("Person='{0}'", _cbxSOLLETORUsers.Text.Replace("'", "''"));
				// When editing, the account's own row is excluded from the search.
				if (RefAutoRel != Guid.Empty)
					aFilter += string.Format(" and {0} <> '{1}'", "AutoRel", RefAutoRel);
				// Searches the copy loaded in the constructor, so it reflects the accounts as they
				// were when the form opened.
				DataRow[] foundRows = SyncUsers.SyncUserDataSet.Tables[TableAccounts].Select(aFilter);
				// wenn eine Zuweisung vorhanden ist dann Öffne das Formular Konto-Administration
				// ansonsten handelt es sich um eine Neuanlage, ggf kann der benutzer dann noch aufgenommen werden
				if (foundRows.Length != 0)
				{
					// Any other row with the same person denies the selection and returns a
					// message pointing to the account list.
					foreach (DataRow aRow in foundRows)
						// Es darf nur eine ggf vorhandene SOLLETOR User Zuordnung sein die Verwendung findet!
						if (aRow["Person"].ToString() == _cbxSOLLETORUsers.Text & new Guid(aRow["AutoRel"].ToString()) != RefAutoRel)
						{
							_cbxSOLLETORUsers.HasError = true;
							_cbxSOLLETORUsers.ErrorToolTipText = string.Format("Der Benutzer {0} wird bereits verwendet.", _cbxSOLLETORUsers.Text);
							// Adds a note when that existing account still syncs through Outlook,
							// i.e. its SyncExchange is false.
							var addSyncStatus = !syncWorker.GetBoolean(aRow["SyncExchange"]) ? "\n\nDas Konto synchronisiert derzeit über Outlook!" : "";
							checkResult = string.Format("Für die Person \"{0}\" existieren bereits Kontoinformationen. Bitte " +
							                            "wählen Sie für die Bearbeitung den ensprechenden Eintrag in der Kontenliste aus!{1}",
							                            _cbxSOLLETORUsers.Text, addSyncStatus);
							// Beeps, then sets the flags that hide the include checkbox and the
							// account detail controls.
							Console.Beep();
							// Hides the include checkbox in SetStatus.
							UserAccountAddDenied = true;
							// Hides the interval and start-time controls.
							ShowAccountSettings = false;
						}
				}
				// falls es sich um eine Neuanlage handelt kann der Benutzer DIREKT übernommen werden
				else if (IsValidPostbox && !IsSyncUser && !string.IsNullOrEmpty(_cbxSOLLETORUsers.Text))
				{
					// A new person on a valid mailbox who is not yet a sync user gets the Outlook
					// hint, which blocks saving until the include checkbox is checked and
					// IsSyncUser skips this branch.
					checkResult = OUTLOOK_HINT;

					// Licence and login checks run only while neither the checkbox nor the stored
					// flag marks the person as a sync user.
					if (!_chkUserAccountSyncExchange.Checked && !CurrentSyncAccount.syncExchange)
					{
						// Check If there is an Excahnge User License available, if not: User add to EWS Sync is denied
						if (!LicenceWorker.LicenceAvailable(EXUserCount, syncWorker.lmpidExchange, syncWorker.lmmidExchange, "aufnehmen", true))
						{
							_chkUserAccountSyncExchange.Checked = false;
							// Replaces the Outlook hint with the licence message.
							checkResult = "Es sind keine Lizenzen mehr verfügbar!";
						}
						else
						{
							// Checks whether the person is still logged into the app, since adding
							// is refused while they are.
							BLAktiveUsers activeUserWorker = new BLAktiveUsers();
							// Collects the names of the apps the person is logged into.
							var denyChange = string.Empty;
							// Without an app name no login check is made.
							if (!string.IsNullOrEmpty(BLRAGSync.SOLLETORAppName))
							{
								// For the combined application both products are checked and named
								// in the message, e.g. "WinEVVIREN und InsoEVVIREN" when the user is
								// logged into both.
								if (BLRAGSync.SOLLETORAppName.Equals("WinEVVIREN / InsoEVVIREN"))
								{
									// The combined app checks both products; the result reads
									// "WinEVVIREN", "InsoEVVIREN" or "WinEVVIREN und InsoEVVIREN".
									if (activeUserWorker.CheckUserLogged(_cbxSOLLETORUsers.Text, "WinEVVIREN")) denyChange = "WinEVVIREN";
									if (activeUserWorker.CheckUserLogged(_cbxSOLLETORUsers.Text, "InsoEVVIREN")) denyChange += denyChange.Equals(string.Empty) ? "InsoEVVIREN" : " und InsoEVVIREN";
								}
								else
								{
									// Any other app is checked on its own and added as a bullet
									// line.
									if (activeUserWorker.CheckUserLogged(_cbxSOLLETORUsers.Text, BLRAGSync.SOLLETORAppName)) denyChange += "\n* " + BLRAGSync.SOLLETORAppName;
								}
							}
							// Any login found denies adding and unchecks the include checkbox.
							if (!denyChange.Equals(string.Empty))
							{
								// Unchecks the include checkbox again.
								_chkUserAccountSyncExchange.Checked = false;
								Console.Beep();
								UserAccountAddDenied = true;
								ShowAccountSettings = false;
								// The message names the app or apps the person must log out of
								// first.
								checkResult = string.Format(@"Der Benutzer ""{0}"" ist derzeit in {1} angemeldet!" +
								                            "\nUm Datenkonflikte zu vermeiden, muss der Benutzer sich erst abmelden!",
								                            _cbxSOLLETORUsers.Text, denyChange);
							}
						}
					}
				}
			}
			// Returns the empty string, the hint or the denial message.
			return checkResult;
		}

		/// <summary>
		/// Prüft die Einstellungen auf ggf. vorhandene Sperren
		/// </summary>
		/// <returns></returns>
		private bool CheckSettings()
		{
			// Collects one "\n- message" line per problem so that a single message box lists them
			// all.
			var errRez = string.Empty;
			// Overall result; any failing area sets it to false.
			var retRes = true;
			// Tracks whether the mailbox part passed; the remaining checks run only if it did.
			var chkAdrOutlook = true;

			// WENN ein Postfach (Mailbox) angegeben wird,
			// dann müssen mindestens die nachfolgenden Angaben gefüllt sein
			if (_UserAccountPOBox.Text.Trim() != string.Empty)
			{
				// A mailbox that is unreachable by a deep folder search fails.
				if (!IsValidPostboxOrFolder(null))
				{
					chkAdrOutlook = false;
					_UserAccountPOBox.ErrorToolTipText = "Postfach ist nicht gültig bzw. nicht erreichbar!";
					errRez += "\n- " + _UserAccountPOBox.ErrorToolTipText;
				}
				// Looks for other accounts with the same mailbox address; quotes are doubled for
				// the DataTable filter, e.g. a'b becomes 'a''b'.
				DataRow[] foundRows = SyncUsers.SyncUserDataSet.Tables[TableAccounts].Select(string.Format("eMail='{0}'", _UserAccountPOBox.Text.Replace("'", "''")));
				// A row counts as a conflict only when both the person and the AutoRel differ, so
				// the same person on another row is not reported here.
				if (foundRows.Length != 0)
				{
					foreach (DataRow aRow in foundRows)
						if (aRow["Person"].ToString() != _cbxSOLLETORUsers.Text & new Guid(aRow["AutoRel"].ToString()) != RefAutoRel)
						{
							chkAdrOutlook = false;
							_UserAccountPOBox.ErrorToolTipText = string.Format("Das Postfach wird bereits für Person \"{0}\" verwendet", aRow["Person"]);
							errRez += "\n- " + _UserAccountPOBox.ErrorToolTipText;
						}
				}
			}
			else
			{
				// No mailbox given at all.
				chkAdrOutlook = false;
				_UserAccountPOBox.ErrorToolTipText = "Geben Sie ein Postfach (eMail-Adresse) an!";
				errRez += "\n- " + _UserAccountPOBox.ErrorToolTipText;
			}
			// Marks the mailbox box according to the mailbox result.
			_UserAccountPOBox.HasError = !chkAdrOutlook;
			// A failing mailbox part makes the overall result false.
			retRes = chkAdrOutlook ? retRes : false;

			// diese dürfen NIEMALS mehrfach verwendetet sein
			if (chkAdrOutlook)
			{
				// Personenname ist Pflicht
				_cbxSOLLETORUsers.HasError = false;
				// Same person rule as in CheckAddSOLLETORUserPossible: index 0 or less is no
				// person.
				if (_cbxSOLLETORUsers.SelectedIndex <= 0)
				{
					retRes = false;
					_cbxSOLLETORUsers.HasError = true;
					_cbxSOLLETORUsers.ErrorToolTipText = string.Format(@"Bitte wählen Sie einen Benutzer aus mit dem das angegebene Postfach synchronisiert werden soll.", _cbxSOLLETORUsers.Caption);
					errRez += "\n- " + _cbxSOLLETORUsers.ErrorToolTipText;
				}
				else
				{
					// Other rows with the same person; the own row is skipped by the AutoRel
					// comparison below.
					DataRow[] foundRows = SyncUsers.SyncUserDataSet.Tables[TableAccounts].Select(string.Format("Person='{0}'", _cbxSOLLETORUsers.Text.Replace("'", "''")));
					if (foundRows.Length != 0)
					{
						foreach (DataRow aRow in foundRows)
							if (aRow["Person"].ToString() == _cbxSOLLETORUsers.Text & new Guid(aRow["AutoRel"].ToString()) != RefAutoRel)
							{
								retRes = false;
								_cbxSOLLETORUsers.HasError = true;
								_cbxSOLLETORUsers.ErrorToolTipText = string.Format("Der Benutzer {0} wird bereits verwendet.", _cbxSOLLETORUsers.Text);
								errRez += "\n- " + _cbxSOLLETORUsers.ErrorToolTipText;
							}
					}
				}

				// Termine
				var chkAdrKalender = true;
				// An empty entry ID skips the search and fails only when SetStatus has made the
				// folder mandatory.
				if (SyncUsers.CalendarEntryID != string.Empty)
				{
					// Finds other accounts that use the same calendar folder entry ID.
					DataRow[] foundRows = SyncUsers.SyncUserDataSet.Tables[TableAccounts].Select(string.Format("KalenderEntryID='{0}'", SyncUsers.CalendarEntryID));
					if (foundRows.Length != 0)
					{
						// For each matching row, another person on another row is a conflict;
						// otherwise the folder must exist in this mailbox with class
						// IPF.Appointment, so this check may run once per row.
						foreach (DataRow aRow in foundRows)
							if (aRow["Person"].ToString() != _cbxSOLLETORUsers.Text & new Guid(aRow["AutoRel"].ToString()) != RefAutoRel)
							{
								chkAdrKalender = false;
								SUKalender.ErrorToolTipText = string.Format("Der Kalenderordner wird bereits für Person \"{0}\" verwendet", aRow["Person"]);
								errRez += "\n- " + SUKalender.ErrorToolTipText;
							}
							else
							{
								// The folder must exist in this mailbox with class
								// IPF.Appointment.
								if (!IsValidPostboxOrFolder(SyncUsers.CalendarEntryID, "IPF.Appointment"))
								{
									chkAdrKalender = false;
									SUKalender.ErrorToolTipText = string.Format("Der Kalenderordner \"{0}\" wurde nicht gefunden\n  bzw. gehört nicht zu dem angegebenen Postfach", SUKalender.Text);
									errRez += "\n- " + SUKalender.ErrorToolTipText;
								}
							}
					}

					else if (!IsValidPostboxOrFolder(SyncUsers.CalendarEntryID, "IPF.Appointment"))
					{
						chkAdrKalender = false;
						SUKalender.ErrorToolTipText = string.Format("Der Kalenderordner \"{0}\" wurde nicht gefunden\n  bzw. gehört nicht zu dem angegebenen Postfach", SUKalender.Text);
						errRez += "\n- " + SUKalender.ErrorToolTipText;
					}
				}
				else if (SUKalender.IsMandatory)
				{
					chkAdrKalender = false;
					SUKalender.ErrorToolTipText = "Bitte wählen Sie einen Kalenderordner aus!";
					errRez += "\n- " + SUKalender.ErrorToolTipText;
				}
				// Marks the calendar box and feeds the overall result.
				SUKalender.HasError = !chkAdrKalender;
				retRes = chkAdrKalender ? retRes : false;

				// Aufgaben / Jobs
				var chkAdrAufgabe = true;
				// Tasks follow the same rules as the calendar, with folder class IPF.Task.
				if (SyncUsers.AssignmentEntryID != string.Empty)
				{
					// Finds other accounts that use the same task folder.
					DataRow[] foundRows = SyncUsers.SyncUserDataSet.Tables[TableAccounts].Select(string.Format("JobEntryID='{0}'", SyncUsers.AssignmentEntryID));
					if (foundRows.Length != 0)
					{
						foreach (DataRow aRow in foundRows)
							if (aRow["Person"].ToString() != _cbxSOLLETORUsers.Text & new Guid(aRow["AutoRel"].ToString()) != RefAutoRel)
							{
								chkAdrAufgabe = false;
								SUAufgaben.ErrorToolTipText = string.Format(@"Der Aufgabenordner wird bereits für Person ""{0}"" verwendet", aRow["Person"]);
								errRez += "\n- " + SUAufgaben.ErrorToolTipText;
							}
							else
							{
								// The task folder must exist in this mailbox with class IPF.Task.
								if (!IsValidPostboxOrFolder(SyncUsers.AssignmentEntryID, "IPF.Task"))
								{
									chkAdrAufgabe = false;
									SUAufgaben.ErrorToolTipText = string.Format("Der Aufgabenordner \"{0}\" wurde nicht gefunden\n  bzw. gehört nicht zu dem angegebenen Postfach", SUAufgaben.Text);
									errRez += "\n- " + SUAufgaben.ErrorToolTipText;
								}
							}
					}
					else if (!IsValidPostboxOrFolder(SyncUsers.AssignmentEntryID, "IPF.Task"))
					{
						chkAdrAufgabe = false;
						SUAufgaben.ErrorToolTipText = string.Format("\n- Der Aufgabenordner \"{0}\" wurde nicht gefunden\n  bzw. gehört nicht zu dem angegebenen Postfach", SUAufgaben.Text);
						errRez += "\n- " + SUAufgaben.ErrorToolTipText;
					}
				}
				else if (SUAufgaben.IsMandatory)
				{
					chkAdrAufgabe = false;
					SUAufgaben.ErrorToolTipText = "Bitte wählen Sie einen Aufgabenordner aus!";
					errRez += "\n- " + SUAufgaben.ErrorToolTipText;
				}
				// Marks the task box and feeds the overall result.
				SUAufgaben.HasError = !chkAdrAufgabe;
				retRes = chkAdrAufgabe ? retRes : false;

				// Adressen / Kontakte
				var chkAdrKontakte = true;
				// Contacts follow the same rules, with folder class IPF.Contact.
				if (SyncUsers.ContaktsEntryID != string.Empty)
				{
					// Finds other accounts that use the same contact folder.
					DataRow[] foundRows = SyncUsers.SyncUserDataSet.Tables[TableAccounts].Select(string.Format("KontaktEntryID='{0}'", SyncUsers.ContaktsEntryID));
					if (foundRows.Length != 0)
					{
						foreach (DataRow aRow in foundRows)
							if (aRow["Person"].ToString() != _cbxSOLLETORUsers.Text & new Guid(aRow["AutoRel"].ToString()) != RefAutoRel)
							{
								chkAdrKontakte = false;
								SUKontakte.ErrorToolTipText = string.Format("Der Kontakteordner wird bereits für Person \"{0}\" verwendet", aRow["Person"]);
								errRez += "\n- " + SUKontakte.ErrorToolTipText;
							}
							else
							{
								// The contact folder must exist in this mailbox with class
								// IPF.Contact.
								if (!IsValidPostboxOrFolder(SyncUsers.ContaktsEntryID, "IPF.Contact"))
								{
									chkAdrKontakte = false;
									SUKontakte.ErrorToolTipText = string.Format("Der Kontakteordner \"{0}\" wurde nicht gefunden\n  bzw. gehört nicht zu dem angegebenen Postfach", SUKontakte.Text);
									errRez += "\n- " + SUKontakte.ErrorToolTipText;
								}
							}
					}
					else if (!IsValidPostboxOrFolder(SyncUsers.ContaktsEntryID, "IPF.Contact"))
					{
						chkAdrKontakte = false;
						SUKontakte.ErrorToolTipText = string.Format("Der Kontakteordner \"{0}\" wurde nicht gefunden\n  bzw. gehört nicht zu dem angegebenen Postfach", SUKontakte.Text);
						errRez += "\n- " + SUKontakte.ErrorToolTipText;
					}
				}
				else if (SUKontakte.IsMandatory)
				{
					chkAdrKontakte = false;
					SUKontakte.ErrorToolTipText = "Bitte wählen Sie einen Kontakteordner aus!";
					errRez += "\n- " + SUKontakte.ErrorToolTipText;
				}
				// Marks the contact box and feeds the overall result.
				SUKontakte.HasError = !chkAdrKontakte;
				retRes = chkAdrKontakte ? retRes : false;
			}

			// All collected problems are shown in one box, and saving stops.
			if (!retRes)
			{
				MessageBox.Show(@"Bitte ergänzen bzw. korrigieren Sie die folgenden Angaben:" + "\n" + errRez,
				                @"Benutzerangaben", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// True only when every area passed.
			return retRes;
		}

		/// <summary>
		/// Steuere die Anzeige von Feldern oder auch die Prüfung bei Änderung
		/// der entsprechenden Postfach und Benutzer - Eigenschaften
		/// </summary>
		/// <param name="DataActive">gibt an ob Daten änderbar bzw. speicherbar sind</param>
		private void SetStatus(bool DataActive)
		{
			// All exceptions are swallowed, so a failure midway leaves the controls partly
			// updated.
			try
			{
				// Does nothing until DataToScreen has filled the mask.
				if (!IsProfileMaskFilled)
					return;

				// Reads the include checkbox first, since most of the enabling below depends on
				// it.
				IsSyncUser = _chkUserAccountSyncExchange.Checked;

				// Pushes the current inputs into the snapshot before any EWS check uses it.
				CurrentSyncAccount.emailAddress = _UserAccountPOBox.Text;
				CurrentSyncAccount.ewsUserPassword = _UserAccountPassword.Text;
				CurrentSyncAccount.ewsUsername = _UserAccountName.Text;
				// Here the connection ID comes from the connection object's name, whereas
				// DataToScreen takes it from the combo text.
				CurrentSyncAccount.ewsConnectionID = BLRAGSync.GetCurrentEWSConnectionID(CurrentEWSConnection.ConnectionName);

				// Synchronisierungskennzeichen ist veränderbar? wenn nein, dann ist auch die Posteingang zuweisung nicht aktiv schaltbar
				_UserAccountPOBox.Enabled = DataActive;
				// Impersonating connections need no account name or password, so both boxes are
				// hidden.
				_UserAccountName.Visible = !CurrentEWSConnection.UseImpersonate;
				_UserAccountPassword.Visible = !CurrentEWSConnection.UseImpersonate;
				// Cleared first; the branches below may set a message, and if it stays empty the
				// label is hidden and saving can be allowed.
				lblvMailBox.Text = string.Empty;
				// Aktiviere den Benutzer wenn das Postfach gültig ist.
				_cbxSOLLETORUsers.Enabled = IsValidPostbox;

				// Without impersonation the connection uses the typed account; with impersonation
				// it uses the mailbox address.
				if (!CurrentEWSConnection.UseImpersonate)
				{
					CurrentEWSConnection.EWSUserName = _UserAccountName.Value;
					CurrentEWSConnection.EWSUserPassword = _UserAccountPassword.Value;
				}
				else
				{
					CurrentEWSConnection.TuMail = _UserAccountPOBox.Value;
				}
				// Re-checks the connection with the values just set; ConnectionSuccessed and
				// ConnectionError are read afterwards.
				CurrentEWSConnection.CheckWebServiceSettings();

				// Nur wenn die Datenmaske aktiv ist muss geprüft werden, ansonsten kann ein beliebiges Feld
				// Nachkontrolliert werden (z.B. das Postfach an sich ).
				if (DataActive)
				{
					// The branches below are tried in order, and the first that matches sets the
					// message.
					if (_cbxCurrentEWSConnection.SelectedIndex < 0)
						lblvMailBox.Text = "Bitte wählen Sie die EWS Verbindung für\ndieses Postfach aus!\n";
					else if (string.IsNullOrEmpty(_UserAccountPOBox.Text))
					{
						// Within the empty-mailbox branch this condition holds, so the prompt to
						// enter a mailbox is shown.
						if (string.IsNullOrEmpty(_UserAccountPOBox.Text) | CurrentEWSConnection.ConnectionSuccessed | CurrentEWSConnection.ConnectionError.Contains("The Id property must be set"))
							lblvMailBox.Text = "Bitte geben Sie ein gültiges Postfach an!\n";
						else lblvMailBox.Text = CurrentEWSConnection.ConnectionError;

						// After an impersonating connection connected, the access check result
						// replaces the prompt.
						if (RunPOBOXCheck) lblvMailBox.Text = CheckPostfachAccess();
					}
					else if (!IsValidPostbox)
					{
						// A mailbox that is entered but not yet validated.
						lblvMailBox.Text = "Prüfen Sie das Postfach!";
					}
					else if (!IsValidPostbox & _chkUserAccountSyncExchange.Checked) lblvMailBox.Text = "Sie haben keine Berechtigung\ndas Postfach zu verändern!\n";
					else if (!_cbxSOLLETORUsers.Enabled)
					{
						// Takes the access check message for the current mailbox.
						lblvMailBox.Text = CheckPostfachAccess();
					}
					else if (IsValidPostbox) lblvMailBox.Text = CheckAddSOLLETORUserPossible();
					// The check button is offered only while the mailbox is unvalidated and a
					// connection is chosen.
					btnCheckPOBox.Visible = !IsValidPostbox && _cbxCurrentEWSConnection.SelectedIndex > -1;
				}

				// Alle Felder ...
				// in Abhängigkeit ob Postfach und Name für eine Synchronisation gültig sind
				var CanSyncUserData = (IsValidPostbox && IsSyncUser) & DataActive;

				//' Schalter der die Integrität des Eingabeformulars wiederspiegelt
				//' auf deren Basis ggf. das Speichern des Datensatzes zulässig ist oder nicht
				lblvMailBox.Visible = !lblvMailBox.Text.Equals(string.Empty);
				// Hier prüfen auf gültige EWS Connection
				CanSave = IsValidPostbox & !lblvMailBox.Visible;

				// Save also needs a working connection and valid shared tables, besides an empty
				// message and a valid mailbox.
				btnAccountSettingsSave.Enabled = CanSave && CurrentEWSConnection.ConnectionSuccessed && BLRAGSync.SharedTablesValid;
				// Cancel follows the data-active flag passed in.
				btnAccountSettingsCancel.Enabled = DataActive;
				// Checked on every run, so a log file that appears later enables the button.
				btnOpenLog.Enabled = (!String.IsNullOrEmpty(RefLogfile)) && File.Exists(RefLogfile);

				// Abbruch, falls Postfach ungültig
				if ((!IsValidPostbox || !DataActive) && !RefreshUserAccountSettings) return;

				// Falls eine User-Zuweisung zum gültigen Postfach vorhanden ist, dann die restlichen
				// Felder einblenden
				ShowAccountSettings = CanSyncUserData && !string.IsNullOrEmpty(_cbxSOLLETORUsers.Text);

				// Synchintervall
				_UserAccountInterval.Enabled = (CanSyncUserData);
				// Termine
				SUKalender.Enabled = (CanSyncUserData);
				// Private appointments follow the same sync permission as the rest of the calendar
				// group.
				chkAuchPrivateTermine.Enabled = (CanSyncUserData);
				cbxTermineSyncMode.Enabled = (CanSyncUserData);
				// The "nicht mehr vorhandene" option for appointments is available only in modes 0
				// (Bidirektional) and 2 (aus Outlook).
				cbxTermineNFOption.Enabled = (CanSyncUserData) & ((cbxTermineSyncMode.SelectedIndex != 1) && (cbxTermineSyncMode.SelectedIndex != 3));
				// The calendar folder is required unless the mode is index 3 ("- inaktiv -").
				SUKalender.IsMandatory = !(cbxTermineSyncMode.SelectedIndex == 3);
				// Captured here and written to TerminSyncModeOption on save.
				TermineSyncModeOption = cbxTermineSyncMode.SelectedIndex;
				// The clear button works as soon as a calendar entry ID is set.
				DUKalender.Enabled = (SyncUsers.CalendarEntryID != string.Empty);
				// Aufgaben - Jobs
				SUAufgaben.Enabled = (CanSyncUserData);
				chkDoSyncFristen.Enabled = (CanSyncUserData);
				cbxAufgabenSyncMode.Enabled = (CanSyncUserData);
				// The deadline option is enabled only in modes 0 and 1, replacing the value set
				// just above.
				chkDoSyncFristen.Enabled = (CanSyncUserData) && (cbxAufgabenSyncMode.SelectedIndex == 0 || cbxAufgabenSyncMode.SelectedIndex == 1);
				if (!(cbxAufgabenSyncMode.SelectedIndex == 0 || cbxAufgabenSyncMode.SelectedIndex == 1))
				{
					// In any other mode the deadline option is also unchecked.
					chkDoSyncFristen.Checked = false;
				}
				// Falls die Datenmaske gefüllt ist, prüfen ob den Benutzerrechte erlauben eine Aufgabe auf übergeben / löschen zu stellen
				if (DataActive && IsProfileMaskFilled)
				{
					// A person without a GUID skips the rights check and keeps the previous
					// IsDeleteJobsAllowed.
					var UserGUID = BLAuthentification.GetUserGUID(_cbxSOLLETORUsers.Text);
					BLRights rights = new BLRights();
					// Without a GUID for the selected person, IsDeleteJobsAllowed keeps its
					// previous value. _cbxSOLLETORUsers_Changed resets it to false on each user change.
					if (UserGUID != Guid.Empty)
					{
						if (BLRAGSync.SOLLETORAppName == "WinEVVIREN / InsoEVVIREN")
						{
							// The combined app requires the right in both products.
							IsDeleteJobsAllowed = rights.CheckUserRight("Jobs löschen/weitergeben", "WinEVVIREN", UserGUID, true) != 0
							                      && rights.CheckUserRight("Jobs löschen/weitergeben", "InsoEVVIREN", UserGUID, true) != 0;
						}
						else
						{
							// A non-zero result from CheckUserRight counts as granted.
							IsDeleteJobsAllowed = rights.CheckUserRight("Jobs löschen/weitergeben",
							                                            BLRAGSync.SOLLETORAppName, UserGUID, true) != 0;
						}

					}
					// im Falle, dass der User noch nicht in Profil bekannt ist, dann oder falls er diese Rechte besitzt, auch diese
					// Einstellung zulassen !
					if (RefAutoRel != Guid.Empty & cbxAufgabenNFOption.SelectedIndex != 0 & !IsDeleteJobsAllowed)
					{
						// For an existing account with "löschen" selected but without the right, a
						// warning is shown and the option goes back to index 0.
						string errMsg = string.Format("Aufgrund des nicht erteilten Rechts \"Jobs löschen/weitergeben\"," +
						                              "\nist es dem Benutzer nicht gestattet die Option \"{0}\" zu verwenden!" +
						                              "\n\nEinstellungen wurden geändert und müssen gespeichert werden!",
						                              string.Format(@"in {0} löschen", BLRAGSync.SOLLETORAppName));
						MessageBox.Show(errMsg, @"Konflikt bei Jobs/Aufgaben: Rechte - Einstellungen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						// Falls back to "erneut in Outlook anlegen", which must then be saved.
						cbxAufgabenNFOption.SelectedIndex = 0;
					}

				}
				// The task option also needs the delete right and, like appointments, only modes 0
				// and 2.
				cbxAufgabenNFOption.Enabled = (CanSyncUserData) & ((cbxAufgabenSyncMode.SelectedIndex != 1) && (cbxAufgabenSyncMode.SelectedIndex != 3)) && (IsDeleteJobsAllowed);
				// The task folder is required unless its mode is inactive.
				SUAufgaben.IsMandatory = !(cbxAufgabenSyncMode.SelectedIndex == 3);
				// Captured here and written to JobSyncModeOption on save.
				AufgabeSyncModeOption = cbxAufgabenSyncMode.SelectedIndex;
				// The task clear button follows the task entry ID.
				DUAufgaben.Enabled = (SyncUsers.AssignmentEntryID != string.Empty);
				// Adressen / Kontakte
				SUKontakte.Enabled = (CanSyncUserData) && IsKontaktAvailable;
				// Fetching e-mail addresses is off in mode 1 ("nach Outlook").
				chkEMailAdressenHolen.Enabled = (CanSyncUserData) && (cbxKontakteSyncMode.SelectedIndex != 1) && IsKontaktAvailable;
				// Notes can be chosen only in modes 0 and 1.
				chkAdressWithNotice.Enabled = (CanSyncUserData) && ((cbxKontakteSyncMode.SelectedIndex == 1) || (cbxKontakteSyncMode.SelectedIndex == 0)) && IsKontaktAvailable;
				cbxKontakteSyncMode.Enabled = (CanSyncUserData) && IsKontaktAvailable;
				chkFullContactMode.Enabled = (CanSyncUserData) && IsKontaktAvailable;
				// An inactive contact mode clears the full-contact flag.
				chkFullContactMode.Checked = chkFullContactMode.Checked & !(cbxKontakteSyncMode.SelectedIndex == 3);
				// The contact option combo needs an active contact mode.
				cbxKontakteSyncActiveOption.Enabled = (CanSyncUserData) && IsKontaktAvailable && (cbxKontakteSyncMode.SelectedIndex != 3);
				// visible durch entsprechende Datenobjekt breite
				cklAdressArt.Enabled = (CanSyncUserData) && IsKontaktAvailable;
				// visible durch entsprechende Datenobjekt breite
				lblAdressArt.Enabled = (CanSyncUserData) && IsKontaktAvailable;
				// The contact folder is required unless the contact mode is inactive.
				SUKontakte.IsMandatory = !(cbxKontakteSyncMode.SelectedIndex == 3);
				// The contact clear button follows the contact entry ID.
				DUKontakte.Enabled = (SyncUsers.ContaktsEntryID != string.Empty);

				// Falls ein neuer Synch - Mode ausgewählt wird, dieses Feld
				// schon mal setzen !
				KontaktSyncModeOption = (cbxKontakteSyncMode.SelectedIndex) + (chkFullContactMode.Checked ? 4 : 0);
				// The first digit is the option index + 1 plus 2 with notes, then one digit per
				// list position; for example index 1 with notes and positions 1 and 3 of 3 checked
				// gives "4103", and contact mode 1 with full mode gives KontaktSyncModeOption 5.
				KontaktSyncActiveOption = Convert.ToString((cbxKontakteSyncActiveOption.SelectedIndex + 1) + (chkAdressWithNotice.Checked ? 2 : 0));
				// A checked position adds its 1-based number, an unchecked one adds "0".
				for (int i = 1; i <= cklAdressArt.Items.Count; i++)
				{
					// dieses überprüft ob der Beisitzende den JE NACH checkbox einmal Grau und einmal Checked !.
					KontaktSyncActiveOption += cklAdressArt.CheckedItems.IndexOf(cklAdressArt.Items[i - 1]) > -1 ? i.ToString() : "0";
				}
				// Final state: the full-contact checkbox is enabled only in mode 1, whatever was
				// set above.
				chkFullContactMode.Enabled = (cbxKontakteSyncMode.SelectedIndex == 1);

				// Abschluss, hat der bzw. die Sachbearbeiterin Synchronisationsrecht?
				_chkUserAccountSyncExchange.Visible = !UserAccountAddDenied & IsValidPostbox & !string.IsNullOrEmpty(_cbxSOLLETORUsers.Text) & DataActive & !IsSyncUser;
				// The include checkbox is enabled with a valid mailbox and a chosen person.
				_chkUserAccountSyncExchange.Enabled = IsValidPostbox && !string.IsNullOrEmpty(_cbxSOLLETORUsers.Text);

				// falls eine User-Zuweisung zum gültigen Pfad vorhanden ist
				_UserAccountInterval.Enabled = ShowAccountSettings;
				// The interval, start-time and sync-now controls appear together with
				// ShowAccountSettings.
				_UserAccountInterval.Visible = ShowAccountSettings;
				_UserAccountInterval.TabStop = ShowAccountSettings;
				_dtpUserAccountLastSync.Enabled = ShowAccountSettings;
				_dtpUserAccountLastSync.Visible = ShowAccountSettings;
				_dtpUserAccountLastSync.TabStop = ShowAccountSettings;
				_UserAccountInterval.Enabled = ShowAccountSettings;
				_chkUserAccountSyncNow.Visible = ShowAccountSettings;
				_chkUserAccountSyncNow.TabStop = ShowAccountSettings;
				// The reset checkbox is kept hidden in every case.
				chkResetSyncTimes.Visible = false;
				chkResetSyncTimes.Enabled = ShowAccountSettings;
				chkResetSyncTimes.TabStop = ShowAccountSettings;
				// The standard-folder button appears together with the account detail controls.
				btnStandardFolders.Visible = ShowAccountSettings;
				btnStandardFolders.Enabled = ShowAccountSettings;
				btnStandardFolders.TabStop = ShowAccountSettings;

				// The tooltip explains the selected contact option.
				var erlaeuterung = string.Empty;
				if (cbxKontakteSyncActiveOption.SelectedIndex == 1)
				{
					erlaeuterung = "Es werden nur Kontakte geschrieben bzw." +
					               " abgeglichen die seit der letzten synchronisation verändert wurden";
				}
				else if (cbxKontakteSyncActiveOption.SelectedIndex == 0)
				{
					erlaeuterung = "Es werden nur Kontakte abgeglichen die bereits im Outlook Ordner vorhanden sind";
				}
				else
				{
					erlaeuterung = "Je nach Einstellung werden nur existierende oder veränderte Kontakte in Outlook geschrieben";
				}

				// Replaces the designer tooltip with the explanation for the current selection.
				cbxKontakteSyncActiveOption.ToolTipText = erlaeuterung;

				// Contacts allow only index 1 ("nach Outlook") or 3 ("- inaktiv -"); any other
				// mode becomes 3.
				if (cbxKontakteSyncMode.SelectedIndex != 1 & cbxKontakteSyncMode.SelectedIndex != 3)
				{
					cbxKontakteSyncMode.SelectedIndex = 3;
				}
			}
			catch { }
		}

		/// <summary>
		/// Personaldaten speichern
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAccountSettingsSave_ButtonClicked(object sender, EventArgs e)
		{
			// Blocks the change handlers and the whole form while saving.
			InProgress = true;
			Enabled = false;

			// Prüfe, ob Konto-Berechtigung zum Postfach ausreicht... UND gestatte die Änderung dort im Profil
			if (!string.IsNullOrEmpty(_UserAccountPOBox.Text))
			{
				// Mailbox access is checked against the root folder before anything is written.
				Mailbox aPostbox = new Mailbox(_UserAccountPOBox.Text);
				FolderId folder = new FolderId(WellKnownFolderName.Root, aPostbox);
				// Saving continues only when ValidMailBoxAccess reports access.
				if (syncWorker.ValidMailBoxAccess(CurrentSyncAccount, folder, CurrentEWSConnection).access
				)
				{
					// ok, nun alle Daten zuweisen und schreiben.
				}
				else
				{
					InProgress = false;
					// Without access: No closes the form unsaved, Yes keeps it open for
					// corrections.
					if (MessageBox.Show(
						"Sie haben keine Berechtigung Änderungen an diesem Postfach durchzuführen!\n" +
						"Möchten Sie korrekturen zum Postfach vornehmen?", string.Format(@"Postfach: {0} - Berechtigung fehlt!", folder.Mailbox), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
					{
						// Schließe Formular und beende (Mono schließt kein deaktiviertes Formular)
						Enabled = true;
						// The form is enabled again before closing, because a disabled form is not
						// closed under Mono.
						Close();
					}
					else
					{
						// gebe die Komponenten wieder frei
						Enabled = true;
					}
					// In both cases nothing is saved.
					return;
				}
			}

			// Refuses to save without verified shared tables.
			if (!BLRAGSync.SharedTablesValid)
			{
				MessageBox.Show("Die Verbindung zur Datenbank SolletorShared konnte nicht verifiziert werden!\nDaten werden nicht gespeichert!", formActionDesc, MessageBoxButtons.OK, MessageBoxIcon.Error);
				InProgress = false;
				Enabled = true;
				return;
			}
			// =========================================================
			//
			// Prüfe alle Bestandteile ggf. sind ergänzende Daten in der Datenbank vorhanden,
			// welche diese Aufzeichnung bereits belegen bzw. marginalisieren würde bzw.
			// wenn zu wenige Angaben gemacht wurden.
			if (!CheckSettings())
			{
				// On a failed check the form is released and stays open with the marked errors.
				InProgress = false;
				Enabled = true;
				return;
			}

			// hole den aktuellen record
			// wenn notwendig, neuen Datensatz anlegen bzw. hinzufügen

			// Prüfe ob Daten vorhanden sind
			if (RefAutoRel != Guid.Empty || IsNewUserAccount)
			{
				// falls Hinzufügen (und kein Bearbeiten),
				// Datensatz zum Table anfügen und auf diesen positionieren
				if (IsNewUserAccount)
				{
					// Appends the detached row, takes the last table row as the current one and
					// gives it a new AutoRel and creation time.
					dsEditAccount.Tables[TableAccounts].Rows.Add(CurrentUser);
					CurrentUser = dsEditAccount.Tables[TableAccounts].Rows[dsEditAccount.Tables[TableAccounts].Rows.Count - 1];
					IsNewUserAccount = false;
					CurrentUser.BeginEdit();
					CurrentUser["AutoRel"] = Guid.NewGuid();
					CurrentUser["CreateDate"] = DateTime.Now;
				}
				else
					CurrentUser = dsEditAccount.Tables[0].Select(string.Format("{0}='{1}'", "AutoRel", RefAutoRel))[0];

				// Anzufügende Werte zuweisen
				CurrentUser.BeginEdit();

				//' --------        Änderungs- - - Informationen       --------
				CurrentUser["LastChangeDate"] = DateTime.Now;
				// Records who changed the account and when.
				CurrentUser["LastChangeUser"] = GlobalVar.LoggedUserInfo.Kuerzel;
				//'-----------------------------------------------

				CurrentUser["Person"] = _cbxSOLLETORUsers.Text;
				// The chosen person and the calendar values are copied from the controls and
				// SyncUsers.
				accountIdentifier = _cbxSOLLETORUsers.Text;

				CurrentUser["KalenderFolder"] = SUKalender.Text;
				CurrentUser["KalenderEntryID"] = SyncUsers.CalendarEntryID;
				CurrentUser["AuchPrivateTermine"] = chkAuchPrivateTermine.Checked;
				// Index 1 is stored as true.
				CurrentUser["TerminNFOption"] = cbxTermineNFOption.SelectedIndex == 1;
				CurrentUser["TerminSyncModeOption"] = TermineSyncModeOption;

				CurrentUser["JobFolder"] = SUAufgaben.Text;
				CurrentUser["JobEntryID"] = SyncUsers.AssignmentEntryID;
				// The row stores the negation of the deadline checkbox.
				CurrentUser["NoFristenSync"] = !chkDoSyncFristen.Checked;
				CurrentUser["JobSyncModeOption"] = AufgabeSyncModeOption;
				CurrentUser["AufgabeNFOption"] = cbxAufgabenNFOption.SelectedIndex == 1;

				CurrentUser["KontaktFolder"] = SUKontakte.Text;
				CurrentUser["KontaktEntryID"] = SyncUsers.ContaktsEntryID;
				// Both values come already encoded from the last SetStatus run.
				CurrentUser["KontaktSyncModeOption"] = KontaktSyncModeOption;
				CurrentUser["SyncActiveOption"] = KontaktSyncActiveOption;

				CurrentUser["eMail"] = _UserAccountPOBox.Text;

				// LastSync and NextSync both take the picker value.
				CurrentUser["SyncInterval"] = _UserAccountInterval.Text;
				CurrentUser["SyncError"] = "";
				CurrentUser["LastSync"] = _dtpUserAccountLastSync.Value;
				CurrentUser["NextSync"] = _dtpUserAccountLastSync.Value;

				// Stores the include and sync-now checkboxes.
				CurrentUser["SyncExchange"] = _chkUserAccountSyncExchange.Checked;
				CurrentUser["SyncNow"] = _chkUserAccountSyncNow.Checked;

				// EWS Verbindung
				try
				{
					// With impersonation, user and login are stored empty; any error in this block
					// is ignored, and the fields set so far remain.
					CurrentUser["EWSConnectionIndex"] = BLRAGSync.GetCurrentEWSConnectionID(_cbxCurrentEWSConnection.Text);
					CurrentUser["altEXSUser"] = CurrentEWSConnection.UseImpersonate ? string.Empty : _UserAccountName.Text;
					CurrentUser["altEXSLogin"] = CurrentEWSConnection.UseImpersonate ? string.Empty : cryptWorker.Krypt(_UserAccountPassword.Text);
					CurrentUser["NoCertCheck"] = CurrentEWSConnection.IgnoreCertificate;
					CurrentUser["SyncErrCounter"] = 0;
				}
				catch { }

				// die Änderung zuweisen
				CurrentUser.EndEdit();
			}

			// es gibt Daten die geänderten bzw. hinzugefügt werden
			if (dsEditAccount.HasChanges())
			{
				try
				{
					// The same data access call writes the data set back when given
					// SqlEnum.Update.
					DAOutlookSyncro.SelectSyncUserByAutoRel(SqlEnum.Update, dsEditAccount, RefAutoRel);
					// Logs success to the event log and confirms it to the user.
					logWorker.Log(null, formActionDesc + " - Angaben wurden erfolgreich gespeichert!", EventLogEntryType.SuccessAudit);
					MessageBox.Show("Angaben wurden erfolgreich gespeichert!\n", formActionDesc, MessageBoxButtons.OK, MessageBoxIcon.Information);
					// A successful save closes the form; on failure it stays open with the values
					// entered. Enabled first: Mono does not close a disabled form.
					Enabled = true;
					// The form is enabled before closing, as above.
					Close();
				}
				catch (Exception ex)
				{
					// A failed save is logged with the exception and shown, and the form stays
					// open.
					logWorker.Log(null, "[btnAccountSettingsSave_ButtonClicked]", ex, formActionDesc + " - Angaben konnten nicht gespeichert werden!",
					              EventLogEntryType.FailureAudit);
					MessageBox.Show("Angaben konnten nicht gespeichert werden!" +
					                "\nFehler:\n" + ex.Message,
					                formActionDesc, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else
			{
				// Anhängig vom Aufrufgrund, ob Bestehend oder nicht
				// die entsprechenden Felder ausblenden, da nicht benötigt
				SetStatus(RefAutoRel != Guid.Empty || IsNewUserAccount);
			}

			// Reached after a failed save or when there were no changes.
			Enabled = true;
			InProgress = false;
		}

		/// <summary>
		/// Opens the folder dialog with the current selection and returns whatever ID and name the
		/// dialog holds once it is closed.
		/// </summary>
		private TExchangeFolder GetOutlookFolder(string pKind, TExchangeFolder pUserFolder)
		{
			TExchangeFolder result;
			result = new TExchangeFolder();

			FormFolderDlg dlg = new FormFolderDlg();
			dlg.CurrentUser = CurrentSyncAccount;
			dlg.EWSConnection = CurrentEWSConnection;
			dlg.GetFolderClass = pKind;
			dlg.FolderID = pUserFolder.entryID;
			dlg.FolderName = pUserFolder.folderName;
			dlg.ShowDialog(this);
			result.entryID = dlg.FolderID;
			result.folderName = dlg.FolderName;
			// The values are read before the dialog is disposed.
			dlg.Dispose();

			return result;
		}

		/// <summary>
		/// Selecting a calendar folder requires a mailbox that passes the deep folder search.
		/// </summary>
		private void SUKalender_ActionButtonClicked(object sender, EventArgs e)
		{
			if (!IsValidPostboxOrFolder(null))
			{
				MessageBox.Show("Geben Sie erst ein gültiges Postfach an!", @"Postfach ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			TExchangeFolder pOutlook;
			pOutlook = new TExchangeFolder();
			pOutlook.entryID = SyncUsers.CalendarEntryID;
			pOutlook.folderName = SUKalender.Text;

			// Restricts the dialog to appointment folders.
			pOutlook = GetOutlookFolder("IPF.Appointment", pOutlook);

			// Setting the text raises TextChanged, which is wired to SettingChanged and refreshes
			// the form.
			SyncUsers.CalendarEntryID = pOutlook.entryID;
			SUKalender.Text = pOutlook.folderName;
		}

		private void DUKalender_Click(object sender, EventArgs e)
		{
			// Asks before clearing the calendar folder.
			DialogResult res = MessageBox.Show(@"Auswahl Kalender/Termine wirklich entfernen?", @"Verweis auf Quell-/Zielordner entfernen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (res != DialogResult.Yes) return;
			SyncUsers.CalendarEntryID = string.Empty;
			SUKalender.Text = string.Empty;
			// Clearing also sets the mode to inactive, so the missing folder is no longer
			// mandatory.
			cbxTermineSyncMode.SelectedIndex = 3;
		}

		private void SUAufgaben_ActionButtonClicked(object sender, EventArgs e)
		{
			// Same flow as for the calendar, for task folders.
			if (!IsValidPostboxOrFolder(null))
			{
				MessageBox.Show("Geben Sie erst ein gültiges Postfach an!", @"Postfach ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			TExchangeFolder pOutlook;
			pOutlook = new TExchangeFolder();
			pOutlook.entryID = SyncUsers.AssignmentEntryID;
			pOutlook.folderName = SUAufgaben.Text;

			// Restricts the dialog to task folders.
			pOutlook = GetOutlookFolder("IPF.Task", pOutlook);

			SyncUsers.AssignmentEntryID = pOutlook.entryID;
			SUAufgaben.Text = pOutlook.folderName;
		}

		private void DUAufgaben_Click(object sender, EventArgs e)
		{
			DialogResult res = MessageBox.Show(@"Auswahl Jobs/Aufgaben wirklich entfernen?", @"Verweis auf Quell-/Zielordner entfernen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			// Only a Yes answer clears the task folder.
			if (res != DialogResult.Yes) return;
			SyncUsers.AssignmentEntryID = string.Empty;
			SUAufgaben.Text = string.Empty;
			// The task mode becomes inactive as well.
			cbxAufgabenSyncMode.SelectedIndex = 3;
		}

		private void SUKontakte_ActionButtonClicked(object sender, EventArgs e)
		{
			// Same flow for contact folders.
			if (!IsValidPostboxOrFolder(null))
			{
				MessageBox.Show("Geben Sie erst ein gültiges Postfach an!", @"Postfach ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			TExchangeFolder pOutlook;
			pOutlook = new TExchangeFolder();
			pOutlook.entryID = SyncUsers.ContaktsEntryID;
			pOutlook.folderName = SUKontakte.Text;

			// Restricts the dialog to contact folders.
			pOutlook = GetOutlookFolder("IPF.Contact", pOutlook);

			SyncUsers.ContaktsEntryID = pOutlook.entryID;
			SUKontakte.Text = pOutlook.folderName;
		}

		private void DUKontakte_Click(object sender, EventArgs e)
		{
			DialogResult res = MessageBox.Show(@"Auswahl Kontakte/Adressen wirklich entfernen?", @"Verweis auf Quell-/Zielordner entfernen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			// Only a Yes answer clears the contact folder.
			if (res != DialogResult.Yes) return;
			SyncUsers.ContaktsEntryID = string.Empty;
			SUKontakte.Text = string.Empty;
			// The contact mode becomes inactive as well.
			cbxKontakteSyncMode.SelectedIndex = 3;
		}

		/// <summary>
		/// Wenn ein anderes Feld angeklickt wird setze Flag auf nicht mehr aktive CheckedListbox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cklAdressArt_Leave(object sender, EventArgs e)
		{
			// Removes the label highlight set by SettingChanged.
			lblAdressArt.IsFocused = false;
		}

		/// <summary>
		/// Hole vorgegebene Ordner im Falle einer Nachträglichen Änderung des Postfaches ab
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnStandardFolders_Click(object sender, EventArgs e)
		{
			// Requires a valid mailbox before searching for standard folders.
			if (!IsValidPostboxOrFolder(null))
			{
				MessageBox.Show("Geben Sie erst ein gültiges Postfach an!", @"Postfach ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// One Entrys value is passed through the three lookups in turn; each result is copied
			// back before it is reused.
			Entrys pOutlook;
			pOutlook = new Entrys();
			pOutlook.olLinkID = SyncUsers.CalendarEntryID;
			pOutlook.name = SUKalender.Text;

			// Calendar, then tasks, then contacts; each lookup may ask before replacing an
			// existing folder.
			pOutlook = GetOutlookStandardFolders(WellKnownFolderName.Calendar, "IPF.Appointment", pOutlook);

			SyncUsers.CalendarEntryID = pOutlook.olLinkID;
			SUKalender.Text = pOutlook.name;

			pOutlook.olLinkID = SyncUsers.AssignmentEntryID;
			pOutlook.name = SUAufgaben.Text;

			pOutlook = GetOutlookStandardFolders(WellKnownFolderName.Tasks, "IPF.Task", pOutlook);

			SyncUsers.AssignmentEntryID = pOutlook.olLinkID;
			SUAufgaben.Text = pOutlook.name;

			pOutlook.olLinkID = SyncUsers.ContaktsEntryID;
			pOutlook.name = SUKontakte.Text;

			pOutlook = GetOutlookStandardFolders(WellKnownFolderName.Contacts, "IPF.Contact", pOutlook);

			SyncUsers.ContaktsEntryID = pOutlook.olLinkID;
			SUKontakte.Text = pOutlook.name;
		}

		/// <summary>
		/// Returns the mailbox's well-known folder of the given class, or the passed-in selection
		/// unchanged when none is found, the user declines, or EWS fails.
		/// </summary>
		private Entrys GetOutlookStandardFolders(WellKnownFolderName StandardName, string FilterFolderClass, Entrys CheckFolder)
		{
			Entrys result = CheckFolder;
			FolderId folder = null;
			// Only the first 500 folders are searched.
			var viewReturnPath = new FolderView(500);
			// Ermittle die Ordnerliste des Postfaches
			viewReturnPath.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
			viewReturnPath.PropertySet.Add(FolderSchema.DisplayName);
			viewReturnPath.PropertySet.Add(FolderSchema.Id);
			viewReturnPath.Traversal = FolderTraversal.Deep;
			//
			var Root = new Mailbox(_UserAccountPOBox.Text);
			// Suche ab dem Root-Ordner des Postfaches
			folder = new FolderId(WellKnownFolderName.Root, Root);

			// hole von dort abhängig vom Standardname den Standardordner
			var StandardFolder = new FolderId(StandardName, Root);

			// wird für die Ablage von Aufgaben, Benachichtigungen, Dokumentation, Postfachmails bzw. Kontakten benutzt
			try
			{
				// Instanzierung eines Folders um diesen dann mit der .Bind - Methode auszulesen
				var Insta_StandardFolder = Folder.Bind(CurrentEWSConnection.EWSRR, StandardFolder);
				// Prüfe dass ein OL Postfach oder OL Share vorliegt
				if (!syncWorker.ValidMailBoxAccess(CurrentSyncAccount, folder, CurrentEWSConnection).access) return result;

				// Only folders of the requested class are returned.
				SearchFilter SearchFilterFolder = new SearchFilter.IsEqualTo(FolderSchema.FolderClass, FilterFolderClass);
				FindFoldersResults findFolderResults = CurrentEWSConnection.EWSRR.FindFolders(folder, SearchFilterFolder, viewReturnPath);
				// This object is created only so that its type can be compared below.
				SearchFolder dummySearchFolder = new SearchFolder(CurrentEWSConnection.EWSRR);
				// Ok, nun Suche in der Folder List, den Standardordner und übergib bzw. verlange der User bzw. EWS Admin einfach die Übergabe weil wir für ihn
				// benachrichtigungen im Exchange Postfach ablegen wollen / sollen.
				for (int i = 0; i < findFolderResults.Folders.Count; i++)
				{
					// Ohne FolderClass = Ordner     //IPF.Task       //IPF.Note        //IPF.Appointment
					if (findFolderResults.Folders[i].FolderClass == null) continue;
					// Skips folders with no class or another class, as well as search folders.
					if (findFolderResults.Folders[i].FolderClass.ToString() != FilterFolderClass) continue;
					if (findFolderResults.Folders[i].GetType() == dummySearchFolder.GetType()) continue;

					// Only the folder whose ID equals the bound well-known folder is taken.
					if (!findFolderResults.Folders[i].Id.Equals(Insta_StandardFolder.Id)) continue;
					string refFolderName = findFolderResults.Folders[i].DisplayName.ToString();
					string refCompareID = findFolderResults.Folders[i].Id.ToString();
					string refFolderID = syncWorker.EwsIDtoOLLinkID(refCompareID);
					// If it is already the selected folder, nothing changes.
					if (syncWorker.CheckIsSameFolderID(ref refFolderID, result.olLinkID)) continue;
					// Replacing an existing selection asks first; No returns the old selection.
					if (!result.olLinkID.Equals(string.Empty)) if (MessageBox.Show(string.Format(@"Möchten Sie den bisher zugewiesenen Ordner ""{0}"" durch den Ordner ""{1}"" ersetzen?", result.name, refFolderName), @"Ordnerzuweisung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return result;
					// Adresse war unterschiedlich, somit ist es ein neue, annehmen
					result.name = refFolderName;
					// Stores the converted link ID, not the raw EWS ID.
					result.olLinkID = refFolderID;
				}
			}
			catch (Exception mailAccessExeption)
			{
				// Any EWS error returns the selection unchanged.
				string errMsg = "[GetOutlookFolders]" + "\n" + string.Format("Das Postfach {0} konnte nicht verifiziert werden!" +
				                                                             "\nFehler: {1}", _UserAccountPOBox, mailAccessExeption.Message);
			}
			return result;
		}

		/// <summary>
		/// MailBoxChkAccess
		/// </summary>
		/// <returns></returns>
		private string CheckPostfachAccess()
		{
			// Returns an error text, or an empty string when access is fine or no mailbox is
			// entered.
			var retRes = string.Empty;
			// Without a working connection the mailbox is marked invalid at once.
			if (!CurrentEWSConnection.ConnectionSuccessed)
			{
				IsValidPostbox = false;
				retRes = "Die Verbindung zum WebService konnten nicht verifiziert werden!\nBitte prüfen Sie erst die Verbindungseinstellungen!";
			}
			else if (!_UserAccountPOBox.Text.Equals(string.Empty))
			{
				var aPostbox = new Mailbox(_UserAccountPOBox.Text);
				FolderId folder = new FolderId(WellKnownFolderName.Root, aPostbox);
				// IsValidPostbox takes the access result.
				BLSyncExchangeWork.MailboxValidation accessMsg = syncWorker.ValidMailBoxAccess(CurrentSyncAccount, folder, CurrentEWSConnection);
				IsValidPostbox = accessMsg.access;
				if (!IsValidPostbox)
				{
					// Removes the method tag and the generic server prefix so that only the core
					// message is shown.
					retRes = accessMsg.error.Replace("[ValidMailBoxAccess]\n", "")
					                   .Replace(@"Fehler: The request failed. Der Remoteserver hat einen Fehler zurückgegeben:", "");
				}
			}
			return retRes;
		}

		/// <summary>
		/// Ignored while filling or saving.
		/// </summary>
		private void _cbxSOLLETORUsers_Changed(object sender, EventArgs e)
		{
			if (InProgress) return;
			// The delete right must be checked again for the new person.
			IsDeleteJobsAllowed = false;
			// Falls Gefülltes Profil, belege das Übertragungsflag je nach SolletorAppName vor
			if (!CurrentUser["Person"].Equals(_cbxSOLLETORUsers.Text))
			{
				// A different person starts unincluded; choosing the stored person again restores
				// its stored flag.
				CurrentSyncAccount.syncExchange = false;
				_chkUserAccountSyncExchange.Checked = false;
			}
			else
			{
				CurrentSyncAccount.syncExchange = GlobalWork.GetBoolean(CurrentUser["SyncExchange"]);
				_chkUserAccountSyncExchange.Checked = CurrentSyncAccount.syncExchange;
			}
			// Then the normal recalculation runs.
			SettingChanged(sender, e);
		}

		private void btnOpenLog_ButtonClicked(object sender, EventArgs e)
		{
			try
			{
				// Any failure to start the file shows a note instead of an error.
				Process.Start(RefLogfile);
			}
			catch
			{
				MessageBox.Show(string.Format("Die folgende Log Datei ist nicht vorhanden\nbzw. kann nicht geöffnet werden:\n{0}", RefLogfile), @"LogBuch", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void _cbxCurrentEWSConnection_Changed(object sender, EventArgs e)
		{
			// Ignored while filling or saving and before the mask is filled.
			if (InProgress || !IsProfileMaskFilled) return;
			// Acts only when the selected connection resolves to a different ID.
			if (BLRAGSync.GetCurrentEWSConnectionID(_cbxCurrentEWSConnection.Text) != CurrentSyncAccount.ewsConnectionID)
			{
				// From now on SetStatus updates the detail controls even while the mailbox is
				// invalid.
				RefreshUserAccountSettings = true;
				CurrentSyncAccount.ewsConnectionID = BLRAGSync.GetCurrentEWSConnectionID(_cbxCurrentEWSConnection.Text);
				CurrentEWSConnection.TuMail = _UserAccountPOBox.Value;
				CurrentEWSConnection.EWSUserName = _UserAccountName.Value;
				CurrentEWSConnection.EWSUserPassword = _UserAccountPassword.Value;
				// Loads the new connection's settings after the current inputs have been put in.
				CurrentEWSConnection.GetValues(CurrentSyncAccount.ewsConnectionID, false, true);
				// The mailbox must be checked again on the new connection.
				IsValidPostbox = false;
				// Impersonation clears the credentials and, if the connection works, starts the
				// access check in SetStatus.
				if (CurrentEWSConnection.UseImpersonate)
				{
					_UserAccountName.Value = string.Empty;
					_UserAccountPassword.Value = string.Empty;
					RunPOBOXCheck = CurrentEWSConnection.ConnectionSuccessed;
				}
				// Re-runs the validation for the new connection.
				SettingChanged(sender, e);
			}
		}

		private void btnCheckPoBox_Click(object sender, EventArgs e)
		{
			// The mailbox box is locked while the check runs.
			_UserAccountPOBox.Enabled = false;
			try
			{
				if (!CurrentEWSConnection.ConnectionSuccessed)
					CurrentEWSConnection.GetValues(BLRAGSync.GetCurrentEWSConnectionID(_cbxCurrentEWSConnection.Value), false, true);
				// Shows the access result.
				lblvMailBox.Text = CheckPostfachAccess();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			// Account Informationen wieder freigeben
			_UserAccountPOBox.Enabled = true;
			// Only a valid mailbox starts the full recalculation.
			if (IsValidPostbox) SettingChanged(sender, e);
		}

		/// <summary>
		/// Runs when the mailbox, name or password box loses focus.
		/// </summary>
		private void _UserAccountBaseSettingsCheck(object sender, EventArgs e)
		{
			// 	Prüfe ob bereits ein Konto angelegt ist. Falls Ja, überprüfe das Übergebene Prüfungsergebnis
			try
			{
				// Triggers when any value differs from the snapshot or the stored row, or when the
				// name differs from the stored user.
				if (!(CurrentSyncAccount.emailAddress.Equals(_UserAccountPOBox.Text) && CurrentSyncAccount.ewsUserPassword.Equals(_UserAccountPassword.Text) &&
				      CurrentSyncAccount.ewsUsername.Equals(_UserAccountName.Text) &&
				      _UserAccountPOBox.Text.Equals(CurrentUser["eMail"].ToString()) &&
				      _UserAccountPassword.Text.Equals(cryptWorker.Krypt(CurrentUser["altEXSLogin"].ToString()))) ||
				    !_UserAccountName.Text.Equals(CurrentUser["altEXSUser"].ToString()))
				{
					// The mailbox must then be validated again.
					RefreshUserAccountSettings = true;
					IsValidPostbox = false;
					SettingChanged(sender, e);
				}
			}
			catch (Exception)
			{
				// Any exception during the comparison marks the mailbox invalid.
				IsValidPostbox = false;
			}
		}

		private void btnAccountSettingsCancel_ButtonClicked(object sender, EventArgs e)
		{
			// Closing runs FormClosing, which may offer to save.
			Close();
		}

		private void FormAccountEdit_FormClosing(object sender, FormClosingEventArgs e)
		{
			// CloseExternal skips the save prompt.
			if (CloseExternal)
			{
				syncWorker.SetActEditUser(RefAutoRel, GlobalVar.LoggedUserInfo.Kuerzel, true);
			}
			else
			{
				var quest = "Möchten Sie die Änderungen jetzt speichern?";
				// Asks only when there are changes or a new account, the mailbox is valid, and
				// saving is allowed.
				if ((UserAccountHasChanges | IsNewUserAccount) & IsValidPostbox & CanSave)
				{
					switch (MessageBox.Show(quest, @"Kontodaten speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
					{
						case DialogResult.Yes:
							// Yes saves and cancels this close; No closes without saving; Cancel
							// keeps the form open.
							btnAccountSettingsSave_ButtonClicked(null, null);
							e.Cancel = true;
							break;
						case DialogResult.No:
							break;
						case DialogResult.Cancel:
							e.Cancel = true;
							break;
					}
				}
				// Anwender kann das Konto jetzt bearbeiten
				syncWorker.SetActEditUser(RefAutoRel, GlobalVar.LoggedUserInfo.Kuerzel, true);
				// Marks the form's data as no longer active.
				DataActive = false;
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only when called from Dispose.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// The base class then releases the form itself.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAccountEdit));
			this.grpKontakte = new System.Windows.Forms.GroupBox();
			this.chkFullContactMode = new Shared.GUI.Controls.SOLLETORCheckBox();
			this.DUKontakte = new Shared.GUI.Controls.SOLLETORBaseButton();
			this.chkAdressWithNotice = new Shared.GUI.Controls.SOLLETORCheckBox();
			this.lblComingSoon = new System.Windows.Forms.Label();
			this.lblAdressArt = new Shared.GUI.Controls.SOLLETORBaseLabel();
			this.cklAdressArt = new System.Windows.Forms.CheckedListBox();
			this.chkEMailAdressenHolen = new Shared.GUI.Controls.SOLLETORCheckBox();
			this.cbxKontakteSyncActiveOption = new Shared.GUI.Controls.SOLLETORComboBox();
			this.SUKontakte = new Shared.GUI.Controls.SOLLETORTextBoxWithButton();
			this.cbxKontakteSyncMode = new Shared.GUI.Controls.SOLLETORComboBox();
			this.grpTermine = new System.Windows.Forms.GroupBox();
			this.DUKalender = new Shared.GUI.Controls.SOLLETORBaseButton();
			this.SUKalender = new Shared.GUI.Controls.SOLLETORTextBoxWithButton();
			this.chkAuchPrivateTermine = new Shared.GUI.Controls.SOLLETORCheckBox();
			this.cbxTermineNFOption = new Shared.GUI.Controls.SOLLETORComboBox();
			this.cbxTermineSyncMode = new Shared.GUI.Controls.SOLLETORComboBox();
			this.grpAufgaben = new System.Windows.Forms.GroupBox();
			this.DUAufgaben = new Shared.GUI.Controls.SOLLETORBaseButton();
			this.SUAufgaben = new Shared.GUI.Controls.SOLLETORTextBoxWithButton();
			this.chkDoSyncFristen = new Shared.GUI.Controls.SOLLETORCheckBox();
			this.cbxAufgabenNFOption = new Shared.GUI.Controls.SOLLETORComboBox();
			this.cbxAufgabenSyncMode = new Shared.GUI.Controls.SOLLETORComboBox();
			this.grpAdmin = new System.Windows.Forms.GroupBox();
			this._cbxCurrentEWSConnection = new Shared.GUI.Controls.SOLLETORComboBox();
			this._UserAccountPOBox = new Shared.GUI.Controls.SOLLETORTextBox();
			this._UserAccountName = new Shared.GUI.Controls.SOLLETORTextBox();
			this._UserAccountPassword = new Shared.GUI.Controls.SOLLETORTextBox();
			this.btnCheckPOBox = new System.Windows.Forms.Button();
			this.btnStandardFolders = new System.Windows.Forms.Button();
			this._cbxSOLLETORUsers = new Shared.GUI.Controls.SOLLETORComboBox();
			this._chkUserAccountSyncExchange = new Shared.GUI.Controls.SOLLETORCheckBox();
			this._UserAccountInterval = new Shared.GUI.Controls.SOLLETORNumericUpDown();
			this._dtpUserAccountLastSync = new Shared.GUI.Controls.SOLLETORDateTimePicker();
			this._chkUserAccountSyncNow = new Shared.GUI.Controls.SOLLETORCheckBox();
			this.lblvMailBox = new System.Windows.Forms.Label();
			this.chkResetSyncTimes = new Shared.GUI.Controls.SOLLETORCheckBox();
			this.pnlAccountButtons = new System.Windows.Forms.Panel();
			this.btnOpenLog = new Shared.GUI.Controls.btnSingle();
			this.btnExit = new Shared.GUI.Controls.btnSingle();
			this.btnAccountSettingsCancel = new Shared.GUI.Controls.btnSingle();
			this.btnAccountSettingsSave = new Shared.GUI.Controls.btnSingle();
			this.grpKontakte.SuspendLayout();
			this.grpTermine.SuspendLayout();
			this.grpAufgaben.SuspendLayout();
			this.grpAdmin.SuspendLayout();
			this.pnlAccountButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpKontakte
			// 
			this.grpKontakte.Controls.Add(this.chkFullContactMode);
			this.grpKontakte.Controls.Add(this.DUKontakte);
			this.grpKontakte.Controls.Add(this.chkAdressWithNotice);
			this.grpKontakte.Controls.Add(this.lblComingSoon);
			this.grpKontakte.Controls.Add(this.lblAdressArt);
			this.grpKontakte.Controls.Add(this.cklAdressArt);
			this.grpKontakte.Controls.Add(this.chkEMailAdressenHolen);
			this.grpKontakte.Controls.Add(this.cbxKontakteSyncActiveOption);
			this.grpKontakte.Controls.Add(this.SUKontakte);
			this.grpKontakte.Controls.Add(this.cbxKontakteSyncMode);
			this.grpKontakte.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpKontakte.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpKontakte.Location = new System.Drawing.Point(0, 333);
			this.grpKontakte.MinimumSize = new System.Drawing.Size(0, 105);
			this.grpKontakte.Name = "grpKontakte";
			this.grpKontakte.Size = new System.Drawing.Size(674, 116);
			this.grpKontakte.TabIndex = 4;
			this.grpKontakte.TabStop = false;
			this.grpKontakte.Text = " Adressen/Kontakte ";
			// 
			// chkFullContactMode
			// 
			this.chkFullContactMode.BackColor = System.Drawing.Color.Transparent;
			this.chkFullContactMode.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this.chkFullContactMode.Enabled = false;
			this.chkFullContactMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkFullContactMode.Location = new System.Drawing.Point(6, 98);
			this.chkFullContactMode.Margin = new System.Windows.Forms.Padding(0);
			this.chkFullContactMode.Name = "chkFullContactMode";
			this.chkFullContactMode.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.chkFullContactMode.Size = new System.Drawing.Size(488, 19);
			this.chkFullContactMode.TabIndex = 18;
			this.chkFullContactMode.Text = "Einmalig, bei nächster synchronisation, ALLE ausgewählten Adressen abgleichen";
			this.chkFullContactMode.UseVisualStyleBackColor = false;
			this.chkFullContactMode.Visible = false;
			this.chkFullContactMode.CheckedChanged += new System.EventHandler(this.SettingChanged);
			// 
			// DUKontakte
			// 
			this.DUKontakte.BackgroundImage = global::ExchangeSync.GUI.Administration.Properties.Resources.Delete16;
			this.DUKontakte.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.DUKontakte.Enabled = false;
			this.DUKontakte.Location = new System.Drawing.Point(646, 20);
			this.DUKontakte.Name = "DUKontakte";
			this.DUKontakte.Size = new System.Drawing.Size(21, 21);
			this.DUKontakte.TabIndex = 17;
			this.DUKontakte.UseVisualStyleBackColor = true;
			this.DUKontakte.Click += new System.EventHandler(this.DUKontakte_Click);
			// 
			// chkAdressWithNotice
			// 
			this.chkAdressWithNotice.BackColor = System.Drawing.Color.Transparent;
			this.chkAdressWithNotice.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this.chkAdressWithNotice.Enabled = false;
			this.chkAdressWithNotice.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkAdressWithNotice.Location = new System.Drawing.Point(161, 72);
			this.chkAdressWithNotice.Margin = new System.Windows.Forms.Padding(0);
			this.chkAdressWithNotice.Name = "chkAdressWithNotice";
			this.chkAdressWithNotice.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.chkAdressWithNotice.Size = new System.Drawing.Size(164, 17);
			this.chkAdressWithNotice.TabIndex = 16;
			this.chkAdressWithNotice.Text = "inkl. Notizen";
			this.chkAdressWithNotice.UseVisualStyleBackColor = false;
			this.chkAdressWithNotice.CheckedChanged += new System.EventHandler(this.SettingChanged);
			// 
			// lblComingSoon
			// 
			this.lblComingSoon.AutoSize = true;
			this.lblComingSoon.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblComingSoon.Location = new System.Drawing.Point(121, 0);
			this.lblComingSoon.Name = "lblComingSoon";
			this.lblComingSoon.Size = new System.Drawing.Size(322, 15);
			this.lblComingSoon.TabIndex = 15;
			this.lblComingSoon.Text = " - Sorry, Kontakte werden derzeit noch nicht unterstützt!";
			// 
			// lblAdressArt
			// 
			this.lblAdressArt.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblAdressArt.Caption = "Adressart synchronisieren";
			this.lblAdressArt.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this.lblAdressArt.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAdressArt.InputColor = System.Drawing.SystemColors.Window;
			this.lblAdressArt.LabelWidth = 320;
			this.lblAdressArt.Location = new System.Drawing.Point(5, 70);
			this.lblAdressArt.Margin = new System.Windows.Forms.Padding(0);
			this.lblAdressArt.Name = "lblAdressArt";
			this.lblAdressArt.Size = new System.Drawing.Size(320, 21);
			this.lblAdressArt.TabIndex = 4;
			this.lblAdressArt.TabStop = false;
			// 
			// cklAdressArt
			// 
			this.cklAdressArt.CheckOnClick = true;
			this.cklAdressArt.ColumnWidth = 158;
			this.cklAdressArt.Enabled = false;
			this.cklAdressArt.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cklAdressArt.FormattingEnabled = true;
			this.cklAdressArt.Location = new System.Drawing.Point(330, 72);
			this.cklAdressArt.Margin = new System.Windows.Forms.Padding(0);
			this.cklAdressArt.MultiColumn = true;
			this.cklAdressArt.Name = "cklAdressArt";
			this.cklAdressArt.Size = new System.Drawing.Size(320, 20);
			this.cklAdressArt.TabIndex = 5;
			this.cklAdressArt.SelectedIndexChanged += new System.EventHandler(this.SettingChanged);
			this.cklAdressArt.Leave += new System.EventHandler(this.cklAdressArt_Leave);
			// 
			// chkEMailAdressenHolen
			// 
			this.chkEMailAdressenHolen.BackColor = System.Drawing.Color.Transparent;
			this.chkEMailAdressenHolen.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this.chkEMailAdressenHolen.Enabled = false;
			this.chkEMailAdressenHolen.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkEMailAdressenHolen.Location = new System.Drawing.Point(330, 47);
			this.chkEMailAdressenHolen.Margin = new System.Windows.Forms.Padding(0);
			this.chkEMailAdressenHolen.Name = "chkEMailAdressenHolen";
			this.chkEMailAdressenHolen.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.chkEMailAdressenHolen.Size = new System.Drawing.Size(316, 21);
			this.chkEMailAdressenHolen.TabIndex = 3;
			this.chkEMailAdressenHolen.Text = "...E-Mail Adressen aus Outlook holen";
			this.chkEMailAdressenHolen.UseVisualStyleBackColor = false;
			this.chkEMailAdressenHolen.CheckedChanged += new System.EventHandler(this.SettingChanged);
			// 
			// cbxKontakteSyncActiveOption
			// 
			this.cbxKontakteSyncActiveOption.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbxKontakteSyncActiveOption.Caption = "Abgleich-/Übergabemodus";
			this.cbxKontakteSyncActiveOption.DataSource = null;
			this.cbxKontakteSyncActiveOption.DisplayMember = "";
			this.cbxKontakteSyncActiveOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxKontakteSyncActiveOption.Enabled = false;
			this.cbxKontakteSyncActiveOption.EnableKeyDownEvent = true;
			this.cbxKontakteSyncActiveOption.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxKontakteSyncActiveOption.FormattingEnabled = true;
			this.cbxKontakteSyncActiveOption.InputColor = System.Drawing.SystemColors.Window;
			this.cbxKontakteSyncActiveOption.Items = new string[] {
        "nur bestehende abgleichen",
        "nur geänderte abgleichen"};
			this.cbxKontakteSyncActiveOption.LabelWidth = 155;
			this.cbxKontakteSyncActiveOption.Location = new System.Drawing.Point(5, 45);
			this.cbxKontakteSyncActiveOption.Margin = new System.Windows.Forms.Padding(0);
			this.cbxKontakteSyncActiveOption.Name = "cbxKontakteSyncActiveOption";
			this.cbxKontakteSyncActiveOption.SelectedValue = null;
			this.cbxKontakteSyncActiveOption.Size = new System.Drawing.Size(320, 25);
			this.cbxKontakteSyncActiveOption.Sorted = false;
			this.cbxKontakteSyncActiveOption.TabIndex = 1;
			this.cbxKontakteSyncActiveOption.ToolTipText = "Je nach Einstellung werden nur existierende oder veränderte Kontakte in Outlook g" +
    "eschrieben";
			this.cbxKontakteSyncActiveOption.ValueMember = "";
			this.cbxKontakteSyncActiveOption.SelectedIndexChanged += new Shared.GUI.Controls.SOLLETORComboBox.InputOnSelectedIndexChanged(this.SettingChanged);
			this.cbxKontakteSyncActiveOption.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// SUKontakte
			// 
			this.SUKontakte.ButtonImage = ((System.Drawing.Image)(resources.GetObject("SUKontakte.ButtonImage")));
			this.SUKontakte.Caption = "Outlook Quell-/Zielordner";
			this.SUKontakte.Enabled = false;
			this.SUKontakte.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SUKontakte.InputColor = System.Drawing.SystemColors.Window;
			this.SUKontakte.LabelWidth = 150;
			this.SUKontakte.Location = new System.Drawing.Point(330, 20);
			this.SUKontakte.Margin = new System.Windows.Forms.Padding(0);
			this.SUKontakte.MaxLength = 32767;
			this.SUKontakte.Name = "SUKontakte";
			this.SUKontakte.ReadOnly = true;
			this.SUKontakte.Size = new System.Drawing.Size(316, 21);
			this.SUKontakte.TabIndex = 2;
			this.SUKontakte.ActionButtonClicked += new Shared.GUI.Controls.SOLLETORTextBoxWithButton.ActionButtonClickedHandler(this.SUKontakte_ActionButtonClicked);
			this.SUKontakte.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// cbxKontakteSyncMode
			// 
			this.cbxKontakteSyncMode.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbxKontakteSyncMode.Caption = "Synchronisationsmodus";
			this.cbxKontakteSyncMode.DataSource = null;
			this.cbxKontakteSyncMode.DisplayMember = "";
			this.cbxKontakteSyncMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxKontakteSyncMode.Enabled = false;
			this.cbxKontakteSyncMode.EnableKeyDownEvent = true;
			this.cbxKontakteSyncMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxKontakteSyncMode.FormattingEnabled = true;
			this.cbxKontakteSyncMode.InputColor = System.Drawing.SystemColors.Window;
			this.cbxKontakteSyncMode.Items = new string[] {
        "Bidirektional",
        "nach Outlook",
        "aus Outlook",
        "- inaktiv -"};
			this.cbxKontakteSyncMode.LabelWidth = 155;
			this.cbxKontakteSyncMode.Location = new System.Drawing.Point(5, 20);
			this.cbxKontakteSyncMode.Margin = new System.Windows.Forms.Padding(0);
			this.cbxKontakteSyncMode.Name = "cbxKontakteSyncMode";
			this.cbxKontakteSyncMode.SelectedValue = null;
			this.cbxKontakteSyncMode.Size = new System.Drawing.Size(320, 25);
			this.cbxKontakteSyncMode.Sorted = false;
			this.cbxKontakteSyncMode.TabIndex = 0;
			this.cbxKontakteSyncMode.ValueMember = "";
			this.cbxKontakteSyncMode.SelectedIndexChanged += new Shared.GUI.Controls.SOLLETORComboBox.InputOnSelectedIndexChanged(this.SettingChanged);
			this.cbxKontakteSyncMode.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// grpTermine
			// 
			this.grpTermine.Controls.Add(this.DUKalender);
			this.grpTermine.Controls.Add(this.SUKalender);
			this.grpTermine.Controls.Add(this.chkAuchPrivateTermine);
			this.grpTermine.Controls.Add(this.cbxTermineNFOption);
			this.grpTermine.Controls.Add(this.cbxTermineSyncMode);
			this.grpTermine.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpTermine.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpTermine.ForeColor = System.Drawing.SystemColors.ControlText;
			this.grpTermine.Location = new System.Drawing.Point(0, 193);
			this.grpTermine.Margin = new System.Windows.Forms.Padding(0);
			this.grpTermine.MinimumSize = new System.Drawing.Size(0, 70);
			this.grpTermine.Name = "grpTermine";
			this.grpTermine.Size = new System.Drawing.Size(674, 70);
			this.grpTermine.TabIndex = 2;
			this.grpTermine.TabStop = false;
			this.grpTermine.Text = " Kalender/Termine ";
			// 
			// DUKalender
			// 
			this.DUKalender.BackgroundImage = global::ExchangeSync.GUI.Administration.Properties.Resources.Delete16;
			this.DUKalender.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.DUKalender.Enabled = false;
			this.DUKalender.Location = new System.Drawing.Point(646, 20);
			this.DUKalender.Name = "DUKalender";
			this.DUKalender.Size = new System.Drawing.Size(21, 21);
			this.DUKalender.TabIndex = 6;
			this.DUKalender.UseVisualStyleBackColor = true;
			this.DUKalender.Click += new System.EventHandler(this.DUKalender_Click);
			// 
			// SUKalender
			// 
			this.SUKalender.ButtonImage = ((System.Drawing.Image)(resources.GetObject("SUKalender.ButtonImage")));
			this.SUKalender.Caption = "Outlook Quell-/Zielordner";
			this.SUKalender.Enabled = false;
			this.SUKalender.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SUKalender.InputColor = System.Drawing.SystemColors.Window;
			this.SUKalender.LabelWidth = 150;
			this.SUKalender.Location = new System.Drawing.Point(330, 20);
			this.SUKalender.Margin = new System.Windows.Forms.Padding(0);
			this.SUKalender.MaxLength = 32767;
			this.SUKalender.Name = "SUKalender";
			this.SUKalender.ReadOnly = true;
			this.SUKalender.Size = new System.Drawing.Size(316, 21);
			this.SUKalender.TabIndex = 2;
			this.SUKalender.ToolTipText = "Wählen Sie hier den Outlook Ordner, in dem Sie die Termine ablegen bzw. auslesen" +
    " möchten, aus.";
			this.SUKalender.ActionButtonClicked += new Shared.GUI.Controls.SOLLETORTextBoxWithButton.ActionButtonClickedHandler(this.SUKalender_ActionButtonClicked);
			this.SUKalender.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// chkAuchPrivateTermine
			// 
			this.chkAuchPrivateTermine.BackColor = System.Drawing.Color.Transparent;
			this.chkAuchPrivateTermine.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this.chkAuchPrivateTermine.Enabled = false;
			this.chkAuchPrivateTermine.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkAuchPrivateTermine.Location = new System.Drawing.Point(330, 47);
			this.chkAuchPrivateTermine.Margin = new System.Windows.Forms.Padding(0);
			this.chkAuchPrivateTermine.Name = "chkAuchPrivateTermine";
			this.chkAuchPrivateTermine.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.chkAuchPrivateTermine.Size = new System.Drawing.Size(316, 21);
			this.chkAuchPrivateTermine.TabIndex = 3;
			this.chkAuchPrivateTermine.Text = "...auch private Termine synchronisieren";
			this.chkAuchPrivateTermine.UseVisualStyleBackColor = false;
			// 
			// cbxTermineNFOption
			// 
			this.cbxTermineNFOption.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbxTermineNFOption.Caption = "nicht mehr vorhandene";
			this.cbxTermineNFOption.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this.cbxTermineNFOption.DataSource = null;
			this.cbxTermineNFOption.DisplayMember = "";
			this.cbxTermineNFOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxTermineNFOption.Enabled = false;
			this.cbxTermineNFOption.EnableKeyDownEvent = true;
			this.cbxTermineNFOption.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxTermineNFOption.FormattingEnabled = true;
			this.cbxTermineNFOption.InputColor = System.Drawing.SystemColors.Window;
			this.cbxTermineNFOption.Items = new string[] {
        "erneut in Outlook anlegen",
        "in {0} löschen"};
			this.cbxTermineNFOption.LabelWidth = 155;
			this.cbxTermineNFOption.Location = new System.Drawing.Point(5, 45);
			this.cbxTermineNFOption.Margin = new System.Windows.Forms.Padding(0);
			this.cbxTermineNFOption.Name = "cbxTermineNFOption";
			this.cbxTermineNFOption.SelectedIndex = 0;
			this.cbxTermineNFOption.SelectedValue = null;
			this.cbxTermineNFOption.Size = new System.Drawing.Size(320, 25);
			this.cbxTermineNFOption.Sorted = false;
			this.cbxTermineNFOption.TabIndex = 1;
			this.cbxTermineNFOption.ToolTipText = "Termine die in Outlook nicht mehr vorhanden sind, weil diese z.B. in Outlook gelö" +
    "scht wurden";
			this.cbxTermineNFOption.Value = "erneut in Outlook anlegen";
			this.cbxTermineNFOption.ValueMember = "";
			this.cbxTermineNFOption.SelectedIndexChanged += new Shared.GUI.Controls.SOLLETORComboBox.InputOnSelectedIndexChanged(this.SettingChanged);
			this.cbxTermineNFOption.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// cbxTermineSyncMode
			// 
			this.cbxTermineSyncMode.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbxTermineSyncMode.Caption = "Synchronisationsmodus";
			this.cbxTermineSyncMode.DataSource = null;
			this.cbxTermineSyncMode.DisplayMember = "";
			this.cbxTermineSyncMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxTermineSyncMode.Enabled = false;
			this.cbxTermineSyncMode.EnableKeyDownEvent = true;
			this.cbxTermineSyncMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxTermineSyncMode.FormattingEnabled = true;
			this.cbxTermineSyncMode.InputColor = System.Drawing.SystemColors.Window;
			this.cbxTermineSyncMode.Items = new string[] {
        "Bidirektional",
        "nach Outlook",
        "aus Outlook",
        "- inaktiv -"};
			this.cbxTermineSyncMode.LabelWidth = 155;
			this.cbxTermineSyncMode.Location = new System.Drawing.Point(5, 20);
			this.cbxTermineSyncMode.Margin = new System.Windows.Forms.Padding(0);
			this.cbxTermineSyncMode.Name = "cbxTermineSyncMode";
			this.cbxTermineSyncMode.SelectedValue = null;
			this.cbxTermineSyncMode.Size = new System.Drawing.Size(320, 25);
			this.cbxTermineSyncMode.Sorted = false;
			this.cbxTermineSyncMode.TabIndex = 0;
			this.cbxTermineSyncMode.ValueMember = "";
			this.cbxTermineSyncMode.SelectedIndexChanged += new Shared.GUI.Controls.SOLLETORComboBox.InputOnSelectedIndexChanged(this.SettingChanged);
			this.cbxTermineSyncMode.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// grpAufgaben
			// 
			this.grpAufgaben.Controls.Add(this.DUAufgaben);
			this.grpAufgaben.Controls.Add(this.SUAufgaben);
			this.grpAufgaben.Controls.Add(this.chkDoSyncFristen);
			this.grpAufgaben.Controls.Add(this.cbxAufgabenNFOption);
			this.grpAufgaben.Controls.Add(this.cbxAufgabenSyncMode);
			this.grpAufgaben.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpAufgaben.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpAufgaben.Location = new System.Drawing.Point(0, 263);
			this.grpAufgaben.MinimumSize = new System.Drawing.Size(0, 70);
			this.grpAufgaben.Name = "grpAufgaben";
			this.grpAufgaben.Size = new System.Drawing.Size(674, 70);
			this.grpAufgaben.TabIndex = 3;
			this.grpAufgaben.TabStop = false;
			this.grpAufgaben.Text = " Jobs/Aufgaben ";
			// 
			// DUAufgaben
			// 
			this.DUAufgaben.BackgroundImage = global::ExchangeSync.GUI.Administration.Properties.Resources.Delete16;
			this.DUAufgaben.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.DUAufgaben.Enabled = false;
			this.DUAufgaben.Location = new System.Drawing.Point(646, 20);
			this.DUAufgaben.Name = "DUAufgaben";
			this.DUAufgaben.Size = new System.Drawing.Size(21, 21);
			this.DUAufgaben.TabIndex = 5;
			this.DUAufgaben.UseVisualStyleBackColor = true;
			this.DUAufgaben.Click += new System.EventHandler(this.DUAufgaben_Click);
			// 
			// SUAufgaben
			// 
			this.SUAufgaben.ButtonImage = ((System.Drawing.Image)(resources.GetObject("SUAufgaben.ButtonImage")));
			this.SUAufgaben.Caption = "Outlook Quell-/Zielordner";
			this.SUAufgaben.Enabled = false;
			this.SUAufgaben.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SUAufgaben.InputColor = System.Drawing.SystemColors.Window;
			this.SUAufgaben.LabelWidth = 150;
			this.SUAufgaben.Location = new System.Drawing.Point(330, 20);
			this.SUAufgaben.Margin = new System.Windows.Forms.Padding(0);
			this.SUAufgaben.MaxLength = 32767;
			this.SUAufgaben.Name = "SUAufgaben";
			this.SUAufgaben.ReadOnly = true;
			this.SUAufgaben.Size = new System.Drawing.Size(316, 21);
			this.SUAufgaben.TabIndex = 2;
			this.SUAufgaben.ToolTipText = "Wählen Sie hier den Outlook Ordner, in dem Sie die Aufgaben und Fristen ablegen b" +
    "zw. auslesen möchten, aus.";
			this.SUAufgaben.ActionButtonClicked += new Shared.GUI.Controls.SOLLETORTextBoxWithButton.ActionButtonClickedHandler(this.SUAufgaben_ActionButtonClicked);
			this.SUAufgaben.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// chkDoSyncFristen
			// 
			this.chkDoSyncFristen.BackColor = System.Drawing.Color.Transparent;
			this.chkDoSyncFristen.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this.chkDoSyncFristen.Enabled = false;
			this.chkDoSyncFristen.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkDoSyncFristen.Location = new System.Drawing.Point(330, 47);
			this.chkDoSyncFristen.Margin = new System.Windows.Forms.Padding(0);
			this.chkDoSyncFristen.Name = "chkDoSyncFristen";
			this.chkDoSyncFristen.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.chkDoSyncFristen.Size = new System.Drawing.Size(316, 21);
			this.chkDoSyncFristen.TabIndex = 3;
			this.chkDoSyncFristen.Text = "Fristen nach Outlook synchronisieren";
			this.chkDoSyncFristen.UseVisualStyleBackColor = false;
			this.chkDoSyncFristen.CheckedChanged += new System.EventHandler(this.SettingChanged);
			// 
			// cbxAufgabenNFOption
			// 
			this.cbxAufgabenNFOption.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbxAufgabenNFOption.Caption = "nicht mehr vorhandene";
			this.cbxAufgabenNFOption.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this.cbxAufgabenNFOption.DataSource = null;
			this.cbxAufgabenNFOption.DisplayMember = "";
			this.cbxAufgabenNFOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxAufgabenNFOption.Enabled = false;
			this.cbxAufgabenNFOption.EnableKeyDownEvent = true;
			this.cbxAufgabenNFOption.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxAufgabenNFOption.FormattingEnabled = true;
			this.cbxAufgabenNFOption.InputColor = System.Drawing.SystemColors.Window;
			this.cbxAufgabenNFOption.Items = new string[] {
        "erneut in Outlook anlegen",
        "in {0} löschen"};
			this.cbxAufgabenNFOption.LabelWidth = 155;
			this.cbxAufgabenNFOption.Location = new System.Drawing.Point(5, 45);
			this.cbxAufgabenNFOption.Margin = new System.Windows.Forms.Padding(0);
			this.cbxAufgabenNFOption.Name = "cbxAufgabenNFOption";
			this.cbxAufgabenNFOption.SelectedIndex = 0;
			this.cbxAufgabenNFOption.SelectedValue = null;
			this.cbxAufgabenNFOption.Size = new System.Drawing.Size(320, 25);
			this.cbxAufgabenNFOption.Sorted = false;
			this.cbxAufgabenNFOption.TabIndex = 1;
			this.cbxAufgabenNFOption.ToolTipText = "Aufgaben die in Outlook nicht mehr vorhanden sind, weil diese z.B. in Outlook gel" +
    "öscht wurden";
			this.cbxAufgabenNFOption.Value = "erneut in Outlook anlegen";
			this.cbxAufgabenNFOption.ValueMember = "";
			this.cbxAufgabenNFOption.SelectedIndexChanged += new Shared.GUI.Controls.SOLLETORComboBox.InputOnSelectedIndexChanged(this.SettingChanged);
			this.cbxAufgabenNFOption.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// cbxAufgabenSyncMode
			// 
			this.cbxAufgabenSyncMode.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbxAufgabenSyncMode.Caption = "Synchronisationsmodus";
			this.cbxAufgabenSyncMode.DataSource = null;
			this.cbxAufgabenSyncMode.DisplayMember = "";
			this.cbxAufgabenSyncMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxAufgabenSyncMode.Enabled = false;
			this.cbxAufgabenSyncMode.EnableKeyDownEvent = true;
			this.cbxAufgabenSyncMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxAufgabenSyncMode.FormattingEnabled = true;
			this.cbxAufgabenSyncMode.InputColor = System.Drawing.SystemColors.Window;
			this.cbxAufgabenSyncMode.Items = new string[] {
        "Bidirektional",
        "nach Outlook",
        "aus Outlook",
        "- inaktiv -"};
			this.cbxAufgabenSyncMode.LabelWidth = 155;
			this.cbxAufgabenSyncMode.Location = new System.Drawing.Point(5, 20);
			this.cbxAufgabenSyncMode.Margin = new System.Windows.Forms.Padding(0);
			this.cbxAufgabenSyncMode.Name = "cbxAufgabenSyncMode";
			this.cbxAufgabenSyncMode.SelectedValue = null;
			this.cbxAufgabenSyncMode.Size = new System.Drawing.Size(320, 25);
			this.cbxAufgabenSyncMode.Sorted = false;
			this.cbxAufgabenSyncMode.TabIndex = 0;
			this.cbxAufgabenSyncMode.ValueMember = "";
			this.cbxAufgabenSyncMode.SelectedIndexChanged += new Shared.GUI.Controls.SOLLETORComboBox.InputOnSelectedIndexChanged(this.SettingChanged);
			this.cbxAufgabenSyncMode.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// grpAdmin
			// 
			this.grpAdmin.Controls.Add(this._cbxCurrentEWSConnection);
			this.grpAdmin.Controls.Add(this._UserAccountPOBox);
			this.grpAdmin.Controls.Add(this._UserAccountName);
			this.grpAdmin.Controls.Add(this._UserAccountPassword);
			this.grpAdmin.Controls.Add(this.btnCheckPOBox);
			this.grpAdmin.Controls.Add(this.btnStandardFolders);
			this.grpAdmin.Controls.Add(this._cbxSOLLETORUsers);
			this.grpAdmin.Controls.Add(this._chkUserAccountSyncExchange);
			this.grpAdmin.Controls.Add(this._UserAccountInterval);
			this.grpAdmin.Controls.Add(this._dtpUserAccountLastSync);
			this.grpAdmin.Controls.Add(this._chkUserAccountSyncNow);
			this.grpAdmin.Controls.Add(this.lblvMailBox);
			this.grpAdmin.Controls.Add(this.chkResetSyncTimes);
			this.grpAdmin.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpAdmin.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpAdmin.Location = new System.Drawing.Point(0, 53);
			this.grpAdmin.Margin = new System.Windows.Forms.Padding(0);
			this.grpAdmin.MinimumSize = new System.Drawing.Size(0, 140);
			this.grpAdmin.Name = "grpAdmin";
			this.grpAdmin.Size = new System.Drawing.Size(674, 140);
			this.grpAdmin.TabIndex = 1;
			this.grpAdmin.TabStop = false;
			this.grpAdmin.Text = "Postfach, Zeitpunkt && Intervall";
			// 
			// _cbxCurrentEWSConnection
			// 
			this._cbxCurrentEWSConnection.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._cbxCurrentEWSConnection.Caption = "EWS Verbindung";
			this._cbxCurrentEWSConnection.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this._cbxCurrentEWSConnection.DataSource = null;
			this._cbxCurrentEWSConnection.DisplayMember = "";
			this._cbxCurrentEWSConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbxCurrentEWSConnection.EnableKeyDownEvent = true;
			this._cbxCurrentEWSConnection.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cbxCurrentEWSConnection.FormattingEnabled = true;
			this._cbxCurrentEWSConnection.InputColor = System.Drawing.SystemColors.Window;
			this._cbxCurrentEWSConnection.IsMandatory = true;
			this._cbxCurrentEWSConnection.Items = new string[] {
        "Exchange (Standard)",
        "1 & 1"};
			this._cbxCurrentEWSConnection.Location = new System.Drawing.Point(6, 19);
			this._cbxCurrentEWSConnection.Margin = new System.Windows.Forms.Padding(0);
			this._cbxCurrentEWSConnection.Name = "_cbxCurrentEWSConnection";
			this._cbxCurrentEWSConnection.SelectedValue = null;
			this._cbxCurrentEWSConnection.Size = new System.Drawing.Size(283, 21);
			this._cbxCurrentEWSConnection.Sorted = false;
			this._cbxCurrentEWSConnection.TabIndex = 0;
			this._cbxCurrentEWSConnection.ToolTipText = "Geben Sie an mit welchem Benutzer aus der Valrarix AG Software das obige Postfach s" +
    "ynchronisiert werden soll.";
			this._cbxCurrentEWSConnection.ValueMember = "";
			this._cbxCurrentEWSConnection.SelectedIndexChanged += new Shared.GUI.Controls.SOLLETORComboBox.InputOnSelectedIndexChanged(this._cbxCurrentEWSConnection_Changed);
			this._cbxCurrentEWSConnection.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this._cbxCurrentEWSConnection_Changed);
			// 
			// _UserAccountPOBox
			// 
			this._UserAccountPOBox.Caption = "E-Mail / Postfach";
			this._UserAccountPOBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._UserAccountPOBox.InputColor = System.Drawing.SystemColors.Window;
			this._UserAccountPOBox.IsMandatory = true;
			this._UserAccountPOBox.Location = new System.Drawing.Point(5, 46);
			this._UserAccountPOBox.Margin = new System.Windows.Forms.Padding(0);
			this._UserAccountPOBox.MaxLength = 32767;
			this._UserAccountPOBox.Name = "_UserAccountPOBox";
			this._UserAccountPOBox.Size = new System.Drawing.Size(283, 21);
			this._UserAccountPOBox.TabIndex = 1;
			this._UserAccountPOBox.ToolTipText = "Geben Sie hier die E-Mail Adresse bzw. das Postfach an.";
			this._UserAccountPOBox.Leave += new System.EventHandler(this._UserAccountBaseSettingsCheck);
			// 
			// _UserAccountName
			// 
			this._UserAccountName.Caption = "Kontoname";
			this._UserAccountName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._UserAccountName.InputColor = System.Drawing.SystemColors.Window;
			this._UserAccountName.IsMandatory = true;
			this._UserAccountName.Location = new System.Drawing.Point(5, 67);
			this._UserAccountName.Margin = new System.Windows.Forms.Padding(0);
			this._UserAccountName.MaxLength = 32767;
			this._UserAccountName.Name = "_UserAccountName";
			this._UserAccountName.Size = new System.Drawing.Size(283, 21);
			this._UserAccountName.TabIndex = 2;
			this._UserAccountName.ToolTipText = "Geben Sie hier den Konto- bzw. Benutzernamen für das Postfach an.";
			this._UserAccountName.Leave += new System.EventHandler(this._UserAccountBaseSettingsCheck);
			// 
			// _UserAccountPassword
			// 
			this._UserAccountPassword.Caption = "Passwort";
			this._UserAccountPassword.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this._UserAccountPassword.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._UserAccountPassword.InputColor = System.Drawing.SystemColors.Window;
			this._UserAccountPassword.IsMandatory = true;
			this._UserAccountPassword.Location = new System.Drawing.Point(5, 88);
			this._UserAccountPassword.Margin = new System.Windows.Forms.Padding(0);
			this._UserAccountPassword.MaxLength = 32767;
			this._UserAccountPassword.Name = "_UserAccountPassword";
			this._UserAccountPassword.PasswordChar = '*';
			this._UserAccountPassword.Size = new System.Drawing.Size(283, 21);
			this._UserAccountPassword.TabIndex = 3;
			this._UserAccountPassword.ToolTipText = "Geben Sie hier das Passwort für das Postfach an.";
			this._UserAccountPassword.Leave += new System.EventHandler(this._UserAccountBaseSettingsCheck);
			// 
			// btnCheckPOBox
			// 
			this.btnCheckPOBox.Font = new System.Drawing.Font("Arial", 9F);
			this.btnCheckPOBox.Location = new System.Drawing.Point(5, 111);
			this.btnCheckPOBox.Name = "btnCheckPOBox";
			this.btnCheckPOBox.Size = new System.Drawing.Size(284, 23);
			this.btnCheckPOBox.TabIndex = 4;
			this.btnCheckPOBox.Text = "Postfach prüfen";
			this.btnCheckPOBox.UseVisualStyleBackColor = true;
			this.btnCheckPOBox.Visible = false;
			this.btnCheckPOBox.Click += new System.EventHandler(this.btnCheckPoBox_Click);
			// 
			// btnStandardFolders
			// 
			this.btnStandardFolders.Enabled = false;
			this.btnStandardFolders.Font = new System.Drawing.Font("Arial", 9F);
			this.btnStandardFolders.Location = new System.Drawing.Point(331, 17);
			this.btnStandardFolders.Name = "btnStandardFolders";
			this.btnStandardFolders.Size = new System.Drawing.Size(282, 23);
			this.btnStandardFolders.TabIndex = 5;
			this.btnStandardFolders.Text = "Standardordner verwenden";
			this.btnStandardFolders.UseVisualStyleBackColor = true;
			this.btnStandardFolders.Visible = false;
			this.btnStandardFolders.Click += new System.EventHandler(this.btnStandardFolders_Click);
			// 
			// _cbxSOLLETORUsers
			// 
			this._cbxSOLLETORUsers.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._cbxSOLLETORUsers.Caption = "mit Daten von";
			this._cbxSOLLETORUsers.DataSource = null;
			this._cbxSOLLETORUsers.DisplayMember = "";
			this._cbxSOLLETORUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbxSOLLETORUsers.Enabled = false;
			this._cbxSOLLETORUsers.EnableKeyDownEvent = true;
			this._cbxSOLLETORUsers.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cbxSOLLETORUsers.FormattingEnabled = true;
			this._cbxSOLLETORUsers.InputColor = System.Drawing.SystemColors.Window;
			this._cbxSOLLETORUsers.IsMandatory = true;
			this._cbxSOLLETORUsers.Items = new string[0];
			this._cbxSOLLETORUsers.Location = new System.Drawing.Point(331, 46);
			this._cbxSOLLETORUsers.Margin = new System.Windows.Forms.Padding(0);
			this._cbxSOLLETORUsers.Name = "_cbxSOLLETORUsers";
			this._cbxSOLLETORUsers.SelectedValue = null;
			this._cbxSOLLETORUsers.Size = new System.Drawing.Size(180, 21);
			this._cbxSOLLETORUsers.Sorted = false;
			this._cbxSOLLETORUsers.TabIndex = 6;
			this._cbxSOLLETORUsers.ToolTipText = "Geben Sie an mit welchem Benutzer aus der Valrarix AG Software das angegebene Postf" +
    "ach synchronisiert werden soll.";
			this._cbxSOLLETORUsers.ValueMember = "";
			this._cbxSOLLETORUsers.SelectedIndexChanged += new Shared.GUI.Controls.SOLLETORComboBox.InputOnSelectedIndexChanged(this._cbxSOLLETORUsers_Changed);
			this._cbxSOLLETORUsers.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this._cbxSOLLETORUsers_Changed);
			// 
			// _chkUserAccountSyncExchange
			// 
			this._chkUserAccountSyncExchange.BackColor = System.Drawing.Color.Transparent;
			this._chkUserAccountSyncExchange.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this._chkUserAccountSyncExchange.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._chkUserAccountSyncExchange.Location = new System.Drawing.Point(520, 46);
			this._chkUserAccountSyncExchange.Margin = new System.Windows.Forms.Padding(0);
			this._chkUserAccountSyncExchange.Name = "_chkUserAccountSyncExchange";
			this._chkUserAccountSyncExchange.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this._chkUserAccountSyncExchange.Size = new System.Drawing.Size(145, 23);
			this._chkUserAccountSyncExchange.TabIndex = 7;
			this._chkUserAccountSyncExchange.Text = "Benutzer aufnehmen";
			this._chkUserAccountSyncExchange.UseVisualStyleBackColor = false;
			this._chkUserAccountSyncExchange.Visible = false;
			this._chkUserAccountSyncExchange.CheckedChanged += new System.EventHandler(this.SettingChanged);
			// 
			// _UserAccountInterval
			// 
			this._UserAccountInterval.Caption = "Intervall [m]";
			this._UserAccountInterval.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._UserAccountInterval.InputColor = System.Drawing.SystemColors.Window;
			this._UserAccountInterval.Location = new System.Drawing.Point(331, 67);
			this._UserAccountInterval.Margin = new System.Windows.Forms.Padding(0);
			this._UserAccountInterval.MaxValue = new decimal(new int[] {
        1440,
        0,
        0,
        0});
			this._UserAccountInterval.Name = "_UserAccountInterval";
			this._UserAccountInterval.Size = new System.Drawing.Size(180, 21);
			this._UserAccountInterval.Step = new decimal(new int[] {
        5,
        0,
        0,
        0});
			this._UserAccountInterval.TabIndex = 8;
			this._UserAccountInterval.ToolTipText = "An dieser Stelle können Sie das Intervall, welcher die Synchronisation des Benut" +
    "zers anstösst, angeben (in Minuten).";
			this._UserAccountInterval.Value = "0";
			this._UserAccountInterval.Visible = false;
			this._UserAccountInterval.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// _dtpUserAccountLastSync
			// 
			this._dtpUserAccountLastSync.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this._dtpUserAccountLastSync.Caption = "Ab Zeitpunkt";
			this._dtpUserAccountLastSync.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this._dtpUserAccountLastSync.CustomFormat = "dd.MM.yyyy HH:mm:ss";
			this._dtpUserAccountLastSync.DateTimePickerFormat = System.Windows.Forms.DateTimePickerFormat.Custom;
			this._dtpUserAccountLastSync.ErrorToolTipText = "Ein ungültige Datum bzw. Zeit wurde erkannt! Datum wurde auf den heutigen Tag ges" +
    "etzt.";
			this._dtpUserAccountLastSync.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._dtpUserAccountLastSync.InputColor = System.Drawing.SystemColors.Window;
			this._dtpUserAccountLastSync.Location = new System.Drawing.Point(331, 88);
			this._dtpUserAccountLastSync.Margin = new System.Windows.Forms.Padding(0);
			this._dtpUserAccountLastSync.Name = "_dtpUserAccountLastSync";
			this._dtpUserAccountLastSync.Size = new System.Drawing.Size(252, 21);
			this._dtpUserAccountLastSync.TabIndex = 9;
			this._dtpUserAccountLastSync.ToolTipText = "Geben Sie hier den Zeitpunkt an, ab dem synchronisiert werden soll. Hier sehen Si" +
    "e auch wann die letzte Synchronisation gelaufen ist.";
			this._dtpUserAccountLastSync.Value = "05.11.2011 10:29:20";
			this._dtpUserAccountLastSync.Visible = false;
			this._dtpUserAccountLastSync.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SettingChanged);
			// 
			// _chkUserAccountSyncNow
			// 
			this._chkUserAccountSyncNow.BackColor = System.Drawing.Color.Transparent;
			this._chkUserAccountSyncNow.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this._chkUserAccountSyncNow.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._chkUserAccountSyncNow.Location = new System.Drawing.Point(331, 114);
			this._chkUserAccountSyncNow.Margin = new System.Windows.Forms.Padding(0);
			this._chkUserAccountSyncNow.Name = "_chkUserAccountSyncNow";
			this._chkUserAccountSyncNow.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this._chkUserAccountSyncNow.Size = new System.Drawing.Size(282, 21);
			this._chkUserAccountSyncNow.TabIndex = 10;
			this._chkUserAccountSyncNow.Text = "Synchronisation beim speichern anstossen";
			this._chkUserAccountSyncNow.UseVisualStyleBackColor = false;
			this._chkUserAccountSyncNow.Visible = false;
			this._chkUserAccountSyncNow.CheckedChanged += new System.EventHandler(this.SettingChanged);
			// 
			// lblvMailBox
			// 
			this.lblvMailBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblvMailBox.Font = new System.Drawing.Font("Arial", 9F);
			this.lblvMailBox.ForeColor = System.Drawing.Color.Red;
			this.lblvMailBox.Location = new System.Drawing.Point(327, 63);
			this.lblvMailBox.Name = "lblvMailBox";
			this.lblvMailBox.Size = new System.Drawing.Size(340, 71);
			this.lblvMailBox.TabIndex = 10;
			this.lblvMailBox.Text = "Das angegebene Postfach ist ungültig oder \r\nSie haben keine Berechtigung das Post" +
    "fach \r\nzu verändern!\r\n";
			this.lblvMailBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkResetSyncTimes
			// 
			this.chkResetSyncTimes.BackColor = System.Drawing.Color.Transparent;
			this.chkResetSyncTimes.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Admin;
			this.chkResetSyncTimes.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkResetSyncTimes.Location = new System.Drawing.Point(331, 113);
			this.chkResetSyncTimes.Margin = new System.Windows.Forms.Padding(0);
			this.chkResetSyncTimes.Name = "chkResetSyncTimes";
			this.chkResetSyncTimes.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.chkResetSyncTimes.Size = new System.Drawing.Size(252, 21);
			this.chkResetSyncTimes.TabIndex = 12;
			this.chkResetSyncTimes.TabStop = false;
			this.chkResetSyncTimes.Text = "frühesten Zeitpunkt verwenden";
			this.chkResetSyncTimes.UseVisualStyleBackColor = false;
			this.chkResetSyncTimes.Visible = false;
			this.chkResetSyncTimes.CheckedChanged += new System.EventHandler(this.SettingChanged);
			// 
			// pnlAccountButtons
			// 
			this.pnlAccountButtons.Controls.Add(this.btnOpenLog);
			this.pnlAccountButtons.Controls.Add(this.btnExit);
			this.pnlAccountButtons.Controls.Add(this.btnAccountSettingsCancel);
			this.pnlAccountButtons.Controls.Add(this.btnAccountSettingsSave);
			this.pnlAccountButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlAccountButtons.Location = new System.Drawing.Point(0, 0);
			this.pnlAccountButtons.Margin = new System.Windows.Forms.Padding(0);
			this.pnlAccountButtons.Name = "pnlAccountButtons";
			this.pnlAccountButtons.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
			this.pnlAccountButtons.Size = new System.Drawing.Size(674, 53);
			this.pnlAccountButtons.TabIndex = 24;
			// 
			// btnOpenLog
			// 
			this.btnOpenLog.Beschriftung = "Log";
			this.btnOpenLog.Breite = 55;
			this.btnOpenLog.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Options;
			this.btnOpenLog.Font = new System.Drawing.Font("Arial", 7F);
			this.btnOpenLog.ForeColor = System.Drawing.Color.Black;
			this.btnOpenLog.Location = new System.Drawing.Point(171, 1);
			this.btnOpenLog.Margin = new System.Windows.Forms.Padding(0);
			this.btnOpenLog.MaximumSize = new System.Drawing.Size(125, 50);
			this.btnOpenLog.MinimumSize = new System.Drawing.Size(50, 50);
			this.btnOpenLog.Name = "btnOpenLog";
			this.btnOpenLog.Size = new System.Drawing.Size(55, 50);
			this.btnOpenLog.TabIndex = 9;
			this.btnOpenLog.ButtonClicked += new System.EventHandler(this.btnOpenLog_ButtonClicked);
			// 
			// btnExit
			// 
			this.btnExit.Beschriftung = "EXIT";
			this.btnExit.Breite = 60;
			this.btnExit.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Abort;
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
			// btnAccountSettingsCancel
			// 
			this.btnAccountSettingsCancel.Beschriftung = "Abbruch";
			this.btnAccountSettingsCancel.Breite = 55;
			this.btnAccountSettingsCancel.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Cancel;
			this.btnAccountSettingsCancel.Font = new System.Drawing.Font("Arial", 7F);
			this.btnAccountSettingsCancel.ForeColor = System.Drawing.Color.Black;
			this.btnAccountSettingsCancel.Location = new System.Drawing.Point(116, 1);
			this.btnAccountSettingsCancel.Margin = new System.Windows.Forms.Padding(0);
			this.btnAccountSettingsCancel.MaximumSize = new System.Drawing.Size(125, 50);
			this.btnAccountSettingsCancel.MinimumSize = new System.Drawing.Size(50, 50);
			this.btnAccountSettingsCancel.Name = "btnAccountSettingsCancel";
			this.btnAccountSettingsCancel.Size = new System.Drawing.Size(55, 50);
			this.btnAccountSettingsCancel.TabIndex = 6;
			this.btnAccountSettingsCancel.ButtonClicked += new System.EventHandler(this.btnAccountSettingsCancel_ButtonClicked);
			// 
			// btnAccountSettingsSave
			// 
			this.btnAccountSettingsSave.Beschriftung = "OK";
			this.btnAccountSettingsSave.Breite = 55;
			this.btnAccountSettingsSave.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Execute;
			this.btnAccountSettingsSave.Font = new System.Drawing.Font("Arial", 7F);
			this.btnAccountSettingsSave.ForeColor = System.Drawing.Color.Black;
			this.btnAccountSettingsSave.Location = new System.Drawing.Point(61, 1);
			this.btnAccountSettingsSave.Margin = new System.Windows.Forms.Padding(0);
			this.btnAccountSettingsSave.MaximumSize = new System.Drawing.Size(125, 50);
			this.btnAccountSettingsSave.MinimumSize = new System.Drawing.Size(50, 50);
			this.btnAccountSettingsSave.Name = "btnAccountSettingsSave";
			this.btnAccountSettingsSave.Size = new System.Drawing.Size(55, 50);
			this.btnAccountSettingsSave.TabIndex = 5;
			this.btnAccountSettingsSave.ButtonClicked += new System.EventHandler(this.btnAccountSettingsSave_ButtonClicked);
			// 
			// FormAccountEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(674, 452);
			this.Controls.Add(this.grpKontakte);
			this.Controls.Add(this.grpAufgaben);
			this.Controls.Add(this.grpTermine);
			this.Controls.Add(this.grpAdmin);
			this.Controls.Add(this.pnlAccountButtons);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(680, 480);
			this.Name = "FormAccountEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Synchronisationskonto";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAccountEdit_FormClosing);
			this.grpKontakte.ResumeLayout(false);
			this.grpKontakte.PerformLayout();
			this.grpTermine.ResumeLayout(false);
			this.grpAufgaben.ResumeLayout(false);
			this.grpAdmin.ResumeLayout(false);
			this.pnlAccountButtons.ResumeLayout(false);
			this.ResumeLayout(false);

        }

		#endregion
	}
}
