using System;
using System.Windows.Forms;
using ExchangeSync.BL;
using ExchangeSync.GUI.Administration;
using Shared.BL.SOLLETOR;
using Shared.DA.Evviren;
using Shared.GUI.Controls;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The connections window (Exchange and database connections) and the options window (quiet times).</summary>
    [Collection("Database")]
    public class AdminSettingsTests
    {
        private static readonly EventArgs E = EventArgs.Empty;

        [Fact]
        public void ExchangeConnectionIsCreatedTestedEditedAndDeletedWhenUnused()
        {
            using (AdminSetup s = new AdminSetup())
            using (FormConnections form = new FormConnections())
            {
                s.Account(true);
                Func<string, Control> c = name => AdminSetup.Field<Control>(form, name);
                // All EWS buttons share one handler, which tells them apart by the sender passed
                // in.
                Action<string> click = name => AdminSetup.Call(form, "btnEWSConnection_ButtonClicked", c(name), E);
                ComboBox connections = ((SOLLETORComboBox)c("_cbxCurrentEWSConnection")).ComboBox;
                string name = s.ConnectionName + "B", url = new Uri(s.Dir + "/").AbsoluteUri;
                form.Show();

                click("btnEWSConnectionNew");
                c("_EWSConnectionName").Text = name;
                c("_EWSConnectionURL").Text = url;
                c("_EWSUserName").Text = "dienst";
                c("_EWSUserPassword").Text = "geheim";
                ((CheckBox)c("_chkIgnoreDomain")).Checked = true;
                // saved without the question whether to save despite a failed test
                Assert.Empty(AdminSetup.Answer("No", () => click("btnEWSConnectionSave")));
                int index = BLRAGSync.GetCurrentEWSConnectionID(name);
                // The new connection gets the index right after the setup's.
                Assert.Equal((s.Connection + 1, url), (index, GlobalWork.Options.GetOption("EWSConnectionURL" + index)));

                connections.SelectedItem = name;
                click("btnEWSConnectionCheck");
                Assert.Equal("Verbindung zu Webservice war erfolgreich!", c("mmoResponse").Text);
                click("btnEWSConnectionEdit");
                c("_EWSUserName").Text = "dienst2";
                Assert.Empty(AdminSetup.Answer("No", () => click("btnEWSConnectionSave")));
                Assert.Equal("dienst2", GlobalWork.Options.GetOption("EWSUserLoginname" + index));

                connections.SelectedItem = s.ConnectionName;
                // The setup's connection is used by the account made above, so deleting it is
                // refused with one OK box and it stays.
                Assert.Equal(new[] { "EWS Verbindung in Benutzung" }, AdminSetup.Answer("OK", () => click("btnEWSConnectionDelete")));
                Assert.Equal(s.Connection, BLRAGSync.GetCurrentEWSConnectionID(s.ConnectionName));
                connections.SelectedItem = name;
                // The unused connection goes after Yes: its ID reads -1 and its URL option is
                // gone.
                Assert.Equal(new[] { "EWS Verbindung entfernen" }, AdminSetup.Answer("Yes", () => click("btnEWSConnectionDelete")));
                Assert.Equal((-1, null), (BLRAGSync.GetCurrentEWSConnectionID(name), GlobalWork.Options.GetOption("EWSConnectionURL" + index)));

                // a new one saved when the window closes gets the next index as well
                click("btnEWSConnectionNew");
                c("_EWSConnectionName").Text = name;
                c("_EWSConnectionURL").Text = url;
                // Closing with an unsaved new connection asks first, and Yes saves it.
                Assert.Equal("Verbindungsparameter speichern?", AdminSetup.Answer("Yes", form.Close)[0]);
                Assert.Equal((index, url), (BLRAGSync.GetCurrentEWSConnectionID(name), GlobalWork.Options.GetOption("EWSConnectionURL" + index)));
                // Dispose only removes options under s.Connection, so this index is cleaned by
                // hand.
                foreach (string ident in new[] { "EWSConnectionName", "EWSConnectionURL", "EWSUserLoginname", "EWSUserPassword", "EWSIgnoreDomain" })
                    GlobalWork.Options.DeleteOption(ident + index);
            }
        }

        [Fact]
        public void DatabaseConnectionsAreCheckedAndSaved()
        {
            Guid app = Guid.NewGuid();
            using (AdminSetup s = new AdminSetup())
            {
                // Every option the two saves can write is kept for Dispose.
                s.Keep("SolletorSharedAlias", "SolletorSharedPort", "SolletorSharedServer", "SolletorSharedDBMS", "SolletorAppName", "SolletorAppUseData", "SolletorAppAlias",
                    "SolletorAppPort", "SolletorAppServer", "SolletorAppDBMS", "SecondSolletorAppAlias", "SecondSolletorAppPort", "SecondSolletorAppServer", "SecondSolletorAppDBMS");
                // first setup: no application chosen yet
                GlobalWork.Options.DeleteOption("SolletorAppName");
                // The static is cleared too, so the form starts as if no application had been
                // chosen.
                BLRAGSync.SOLLETORAppName = string.Empty;
                // A temporary application row so the combo can offer WinEVVIREN. It is removed in
                // finally.
                AdminSetup.Sql(DAServerInfo.RacsysServerInfo, "insert into Applications (AutoRel, AppName) values (@p0, 'WinEVVIREN')", app);
                try
                {
                    using (FormConnections form = new FormConnections())
                    {
                        Func<string, Control> c = name => AdminSetup.Field<Control>(form, name);
                        AdminSetup.Call(form, "btnCurrentSolletorSharedSettingsCheck_ButtonClicked", c("btnSolletorSharedCurrentSettingsCheck"), E);
                        Assert.Contains("Tabelle OutlookSyncro: vorhanden", c("mmoResponse").Text);
                        AdminSetup.Call(form, "SolletorSharedCurrentSettingsSave", c("btnSolletorSharedCurrentSettingsSave"), E);
                        Assert.Equal(("SolletorShared", BLRAGSync.SOLLETORShared.Server), (GlobalWork.Options.GetOption("SolletorSharedAlias"), GlobalWork.Options.GetOption("SolletorSharedServer")));
                        // another port checked and then cancelled: the program keeps the saved one
                        string port = GlobalWork.Options.GetOption("SolletorSharedPort");
                        // Port 1 is checked and then cancelled. Both the static and the field must
                        // return to the saved port.
                        c("PortSolletorShared").Text = "1";
                        AdminSetup.Call(form, "btnCurrentSolletorSharedSettingsCheck_ButtonClicked", c("btnSolletorSharedCurrentSettingsCheck"), E);
                        AdminSetup.Call(form, "btnSolletorSharedCurrentSettingsCancel_ButtonClicked", c("btnSolletorSharedCurrentSettingsCancel"), E);
                        Assert.Equal((port, port), (BLRAGSync.SOLLETORShared.Port, c("PortSolletorShared").Text));

                        ((SOLLETORComboBox)c("cbxUsedSolletorApp")).ComboBox.SelectedItem = "WinEVVIREN";
                        // OnClick toggles, so it is only clicked when the box is unchecked.
                        if (!((CheckBox)c("chkUseSolletorAppData")).Checked) AdminSetup.Call(c("chkUseSolletorAppData"), "OnClick", E);
                        c("ServerSolletorApp").Text = "localhost";
                        c("PortSolletorApp").Text = "16000";
                        // The RacSys alias lacks the Akten table; WinEvviren has it.
                        c("AliasSolletorApp").Text = "RacSys";
                        AdminSetup.Call(form, "btnSolletorAppCurrentSettingsCheck_ButtonClicked", c("btnSolletorAppCurrentSettingsCheck"), E);
                        Assert.Contains("Tabelle Akten: fehlt!", c("mmoResponse").Text);
                        c("AliasSolletorApp").Text = "WinEvviren";
                        AdminSetup.Call(form, "btnSolletorAppCurrentSettingsCheck_ButtonClicked", c("btnSolletorAppCurrentSettingsCheck"), E);
                        Assert.Contains("Tabelle Akten: vorhanden", c("mmoResponse").Text);
                        AdminSetup.Call(form, "SolletorAppCurrentSettingsSave", c("btnSolletorAppCurrentSettingsSave"), E);
                        // The name is stored as chosen in the combo and the alias as typed.
                        Assert.Equal(("WinEVVIREN", "True", "WinEvviren"),
                            (GlobalWork.Options.GetOption("SolletorAppName"), GlobalWork.Options.GetOption("SolletorAppUseData"), GlobalWork.Options.GetOption("SolletorAppAlias")));
                    }
                }
                finally
                {
                    AdminSetup.Sql(DAServerInfo.RacsysServerInfo, "delete from Applications where AutoRel = @p0", app);
                    // Keep restores only options, so these statics are reset by hand.
                    BLRAGSync.SOLLETORAppName = string.Empty;
                    BLRAGSync.SOLLETORAppUseData = false;
                }
            }
        }

        [Fact]
        public void QuietTimesAreSavedWhenTheOptionsWindowCloses()
        {
            using (AdminSetup s = new AdminSetup())
            {
                s.Keep("SleepDayOfWeek", "SleepStart", "SleepStop");
                // Starts with no day chosen, so 66 below comes from the two clicks alone.
                GlobalWork.Options.SetOption(100, "0", "SleepDayOfWeek");
                using (FormOptions form = new FormOptions())
                {
                    form.Show();
                    AdminSetup.Call(AdminSetup.Field<CheckBox>(form, "cbMonday"), "OnClick", E);
                    AdminSetup.Call(AdminSetup.Field<CheckBox>(form, "cbSaturday"), "OnClick", E);
                    AdminSetup.Field<Control>(form, "mtbSleepStart").Text = "22:00";
                    AdminSetup.Field<Control>(form, "mtbSleepStop").Text = "06:30";
                    // Closing asks once, and Yes saves.
                    Assert.Equal(new[] { "Optionen speichern?" }, AdminSetup.Answer("Yes", form.Close));
                }
                Assert.Equal(("66", "22:00", "06:30"), (GlobalWork.Options.GetOption("SleepDayOfWeek"), GlobalWork.Options.GetOption("SleepStart"), GlobalWork.Options.GetOption("SleepStop")));
            }
        }
    }
}
