using System;
using System.IO;
using System.Windows.Forms;

using ExchangeSync.BL;
using Shared.BL.SOLLETOR;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;

namespace ExchangeSync.GUI.Administration
{
	internal static class Program
	{
		/// <summary>
		/// Start des Administrationsprogramms: Anwendungsangaben, Datenbank, angemeldeter Benutzer,
		/// BLRAGSync wie der Dienst ihn setzt, Anmeldung als aktiver Benutzer, dann das Hauptfenster.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			BLAktiveUsers aktiveUsers = new BLAktiveUsers();
			try
			{
				// Produkt wie beim Dienst, damit beide dieselben Optionen lesen; Title benennt die Log-Datei des Dienstes
				GlobalVar.AppInfo = new ApplicationInfo { ProduktName = "SOLLETOR Sync", ProduktID = 1, Title = "SOLLETOR SyncX",
					ExePath = Application.StartupPath, HelpFile = Path.Combine(Application.StartupPath, "ExchangeSync.GUI.Administration.chm"),
					AppIcon = Properties.Resources.Exchange_Sync };

				// Standardverbindung RacSys; der erste Zugriff auf GlobalWork liest die RacSys.ini
				DADataFactory.ServerInfo = DAServerInfo.RacsysServerInfo;
				GlobalWork.Init();

				// angemeldeter Benutzer: das Windows-Benutzerkürzel
				string kuerzel = Environment.UserName;
				Guid oid = BLAuthentification.GetUserGUID(kuerzel);
				GlobalVar.LoggedUserInfo = new LoggedUser { Kuerzel = kuerzel, OID = oid, AnzeigeName = kuerzel, IsSuperAdmin = BLAuthentification.IsSuperAdmin(oid) };

				// BLRAGSync wie im Dienst (TSyncHelper.Execute)
				BLRAGSync.DevDebug = Convert.ToInt32(GlobalWork.Options.GetOption("DevDebug", "0"));
				BLRAGSync.InHouse = Convert.ToInt32(GlobalWork.Options.GetOption("InHouse", "0"));
				BLRAGSync.BinOption = GlobalWork.Options.GetOption("bin", GlobalVar.AppInfo.ExePath);
				BLRAGSync.OutlookReoEnabled = GlobalWork.Options.GetOption("OutlookReo", "0") == "1";
				GlobalWork.GetServerSetting(BLRAGSync.SOLLETORShared);
				GlobalWork.GetServerSetting(BLRAGSync.SOLLETORApp);
				GlobalWork.GetServerSetting(BLRAGSync.SOLLETORAppSecond);

				aktiveUsers.LogIn();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Das Programm kann nicht gestartet werden:\n{0}", (ex.InnerException ?? ex).Message),
					"SOLLETOR SyncX", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			try
			{
				Application.Run(new FormMainDlg());
			}
			finally
			{
				aktiveUsers.LogOut();
			}
		}
	}
}
