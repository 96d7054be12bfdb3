using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ExchangeSync.BL;
using ExchangeSync.GUI.Administration;
using Shared.BL.SOLLETOR;
using Shared.DA.Evviren;
using Shared.GUI.Controls;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The administration program's start and exit, and the jobs of its main window.</summary>
    [Collection("Database")]
    public class AdminMainTests
    {
        [Fact]
        public void ProgramLogsInAtStartAndOutAtExit()
        {
            // Init runs before GlobalVar is read, so the values restored in finally are the
            // initialised ones.
            TestSetup.Init();
            ApplicationInfo app = GlobalVar.AppInfo;
            LoggedUser user = GlobalVar.LoggedUserInfo;
            const string sql = "select * from AktiveBenutzer where Kuerzel = @p0 and Produkt = 'SOLLETOR Sync'";
            // These rows are kept because the cleanup deletes every row of this user and product,
            // and then puts them back.
            DataTable before = AdminSetup.Query(DAServerInfo.RacsysServerInfo, sql, Environment.UserName);
            Form shown = null;
            int during = -1, after = -1;
            bool ended = false;
            try
            {
                // The program's entry point runs on its own STA thread, which WinForms needs,
                // while this thread polls and queries.
                Thread thread = new Thread(() => typeof(FormMainDlg).Assembly.EntryPoint.Invoke(null, null));
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // the main window, or the box that tells why the program could not start
                for (int i = 0; i < 600 && shown == null; i++, Thread.Sleep(100))
                    shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
                // While the program runs, exactly one login row is expected.
                during = AdminSetup.Query(DAServerInfo.RacsysServerInfo, sql, Environment.UserName).Rows.Count;
                // Invoke runs the exit on the program's own thread. The tray menu's exit goes
                // through the program's logout, while any other window is just closed.
                shown.Invoke(new Action(() => { if (shown is FormMainDlg) AdminSetup.Call(shown, "niMenueExit_Click", null, EventArgs.Empty); else shown.Close(); }));
                // Waits up to 30 s for the entry point to return.
                ended = thread.Join(30000);
                after = AdminSetup.Query(DAServerInfo.RacsysServerInfo, sql, Environment.UserName).Rows.Count;
            }
            finally
            {
                // The entry point overwrites these globals. Restoring them keeps later tests in
                // the collection on the test's own values.
                GlobalVar.AppInfo = app;
                GlobalVar.LoggedUserInfo = user;
                AdminSetup.Sql(DAServerInfo.RacsysServerInfo, "delete from AktiveBenutzer where Kuerzel = @p0 and Produkt = 'SOLLETOR Sync'", Environment.UserName);
                foreach (DataRow row in before.Rows)
                    AdminSetup.Sql(DAServerInfo.RacsysServerInfo, "insert into AktiveBenutzer values (" + string.Join(", ", before.Columns.Cast<DataColumn>().Select(c => "@p" + c.Ordinal)) + ")", row.ItemArray);
            }
            // The assertions come after finally, so the database is restored even when they fail.
            Assert.IsType<FormMainDlg>(shown);
            Assert.Equal((true, 1, 0), (ended, during, after));
        }

        [Fact]
        public void MainWindowShowsTheDatabaseStateSwitchesOutlookReoAndOpensItsWindows()
        {
            using (AdminSetup s = new AdminSetup())
            using (FormMainDlg main = new FormMainDlg())
            {
                // Both options are changed below, so Dispose restores them.
                s.Keep("SolletorSharedServer", "OutlookReo");
                ToolStripStatusLabel state = AdminSetup.Field<ToolStripStatusLabel>(main, "tslSolletorSharedStateValue");
                btnSingle accounts = AdminSetup.Field<btnSingle>(main, "btnAccounts");
                GlobalWork.Options.SetOption(200, "localhost", "SolletorSharedServer");
                AdminSetup.Call(main, "tmrDatabasesState_Tick", null, EventArgs.Empty);
                Assert.Equal(("Verbindung O.K.", true), (state.Text, accounts.Enabled));
                GlobalWork.Options.DeleteOption("SolletorSharedServer");
                AdminSetup.Call(main, "tmrDatabasesState_Tick", null, EventArgs.Empty);
                Assert.Equal(("nicht eingerichtet", false), (state.Text, accounts.Enabled));

                // Each click flips both the stored option and the static flag.
                AdminSetup.Call(main, "mmuOLReoOnOff_Click", null, EventArgs.Empty);
                Assert.Equal(("1", true), (GlobalWork.Options.GetOption("OutlookReo"), BLRAGSync.OutlookReoEnabled));
                AdminSetup.Call(main, "mmuOLReoOnOff_Click", null, EventArgs.Empty);
                Assert.Equal(("0", false), (GlobalWork.Options.GetOption("OutlookReo"), BLRAGSync.OutlookReoEnabled));

                foreach (string open in new[] { "ShowConnections", "ShowAccounts", "ShowSettings", "mmuActUsers_Click" })
                    AdminSetup.Call(main, open, null, EventArgs.Empty);
                // Names are sorted, so the order the windows were opened in doesn't matter.
                Assert.Equal(new[] { "FormAccounts", "FormActiveUsers", "FormConnections", "FormOptions" }, main.MdiChildren.Select(f => f.GetType().Name).OrderBy(n => n));

                // about: the licensee line says there is no licence, as RacSys holds none
                string about = null;
                // The about window is no message box, so the callback reads its controls' texts
                // and closes it.
                AdminSetup.Answer("OK", () => AdminSetup.Call(main, "ShowAbout", null, EventArgs.Empty),
                    f => { about = string.Join("|", f.Controls.Cast<Control>().Select(c => c.Text)); f.Close(); });
                Assert.Contains(BLLicence.LI_ERROR_NOLICENCE, about);
            }
        }
    }
}
