/*
 * Drives the account administration forms end to end against a test database and a mailbox whose
 * folders and items live in an XML file under the setup's directory. It calls their private
 * handlers by name through AdminSetup and checks grid contents, dialog texts, database rows and
 * mailbox items afterwards. Each test builds an AdminSetup, which supplies the person name,
 * mailbox, directory and account rows, and disposes it at the end. The "Database" collection keeps
 * xUnit from running these tests in parallel with others sharing that store. Dialogs raised inside
 * a handler are answered through AdminSetup.Answer, whose returned strings are compared with the
 * expected captions.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ExchangeSync.BL;
using ExchangeSync.GUI.Administration;
using Microsoft.Exchange.WebServices.Data;
using PrintDataGrid;
using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Shared.DA.Evviren;
using Xunit;
using Task = Microsoft.Exchange.WebServices.Data.Task;

namespace Backend.Tests
{
    /// <summary>The account list and what it opens: new/edit account with the folder dialog, delete, Outlook reorganisation.</summary>
    [Collection("Database")]
    public class AdminAccountTests
    {
        /// <summary>
        /// Clears the grid's selection and then marks the one row whose Person cell equals the
        /// name. Single throws if no row or several rows match, so the list must have been
        /// refreshed after the accounts were created.
        /// </summary>
        private static void Select(FormAccounts form, string person)
        {
            DataGridView grid = AdminSetup.Field<DataGridView>(form, "dgvSyncUsers");
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Person"].Value.Equals(person)).Selected = true;
        }

        [Fact]
        public void AccountListShowsPrintsDeletesAndHidesOutlookAccounts()
        {
            // The exclude checkbox further down writes OLHide into RacSys.ini, so the file's text
            // is kept here and written back in finally, leaving later tests with the setting they
            // started with.
            string ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RacSys.ini"), saved = File.ReadAllText(ini);
            try
            {
                using (AdminSetup s = new AdminSetup())
                using (FormAccounts form = new FormAccounts())
                {
                    s.Account(true);
                    Guid delete = s.Account(false, s.Person + "D");
                    Guid synced = s.Account(false, s.Person + "O");
                    // the O account has a last sync and that month's log; the first one has neither
                    DateTime lastSync = DateTime.Now;
                    // The log directory below is named from the same timestamp with "MMMyyyy", the
                    // abbreviated month name and four-digit year in the current culture, so the
                    // row's LastSync and the log folder always agree on the month.
                    AdminSetup.Sql(DAServerInfo.SolletorSharedServerInfo, "update OutlookSyncro set LastSync = @p0 where AutoRel = @p1", lastSync, synced);
                    File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(s.Dir, "LogFiles", lastSync.ToString("MMMyyyy"))).FullName, s.Person + "O.log"), "");
                    form.Show();
                    AdminSetup.Call(form, "btnSyncUserRefresh_Click", null, EventArgs.Empty);
                    DataGridView grid = AdminSetup.Field<DataGridView>(form, "dgvSyncUsers");
                    // Only names starting with the setup's person are kept, so rows from other
                    // data in the grid cannot change the result; with three accounts this yields
                    // "X XD XO" for person X.
                    Func<string> persons = () => string.Join(" ", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Person"].Value.ToString()).Where(p => p.StartsWith(s.Person)).OrderBy(p => p));
                    Assert.Equal($"{s.Person} {s.Person}D {s.Person}O", persons());
                    Select(form, s.Person + "O");
                    // The log button follows the selection: it is enabled for the account that has
                    // a log file for its sync month and disabled for the one without.
                    Assert.True(AdminSetup.Field<Control>(form, "btnOpenLog").Enabled);
                    Select(form, s.Person);
                    Assert.False(AdminSetup.Field<Control>(form, "btnOpenLog").Enabled);

                    PrintDocument doc = PrintDGV.CreateDocument(grid, false, false);
                    using (Bitmap page = new Bitmap(850, 1100))
                    using (Graphics g = Graphics.FromImage(page))
                    {
                        // The margin rectangle puts the printable area at 50,50 inside the 850 by
                        // 1100 page bitmap, which is what the pixel checks below measure from.
                        PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), null);
                        // OnBeginPrint and OnPrintPage are protected, so they are invoked by
                        // reflection in the order a print controller would use, begin before page.
                        AdminSetup.Call(doc, "OnBeginPrint", new PrintEventArgs());
                        AdminSetup.Call(doc, "OnPrintPage", e);
                        Assert.False(e.HasMorePages);
                        // the cells' left border runs down to the middle of the last account's line, and no further
                        float line = grid.Font.GetHeight(g) + 4, last = 50 + line * (grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) + 2);
                        // A new Bitmap starts fully transparent, so an alpha above zero at x = 50
                        // means the border was drawn at that height.
                        Assert.Equal((true, false), (page.GetPixel(50, (int)last).A > 0, page.GetPixel(50, (int)(last + line)).A > 0));
                    }

                    Select(form, s.Person + "D");
                    // The delete asks one confirmation, answered Yes; the account has no sync, so
                    // it is removed at once without the reorganisation dialog.
                    Assert.Equal(new[] { "Postfach entfernen" }, AdminSetup.Answer("Yes", () => AdminSetup.Call(form, "btnSyncUserDelete_Click", null, EventArgs.Empty)));
                    // Row returns null once the account's database row is gone.
                    Assert.Null(AdminSetup.Row(delete));
                    Assert.Equal($"{s.Person} {s.Person}O", persons());

                    // CheckBox.OnClick toggles the check state, which here hides the accounts
                    // counted as Outlook accounts from the list.
                    AdminSetup.Call(AdminSetup.Field<CheckBox>(form, "chkOutlookAccountsExcluded"), "OnClick", EventArgs.Empty);
                    Assert.Equal(s.Person, persons());
                    form.Close();
                    // The ini is read only after Close, the point at which the test expects the
                    // hide setting to have been stored.
                    Assert.Equal("True", new BLSolletorIni(ini).GetValue(EnumIniSections.Profil, EnumIniKeys.OLHide));
                }
            }
            finally { File.WriteAllText(ini, saved); }
        }

        [Fact]
        public void NewAccountIsRefusedWithoutLicence()
        {
            using (AdminSetup s = new AdminSetup())
            using (FormAccounts form = new FormAccounts())
            {
                // With no licence for another account, the new-account handler shows only the
                // overrun message and opens no edit form.
                Assert.Equal(new[] { "Lizenzüberschreitung" }, AdminSetup.Answer("OK", () => AdminSetup.Call(form, "btnSyncUserNew_Click", null, EventArgs.Empty)));
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is FormAccountEdit);
            }
        }

        [Fact]
        public void EditedAccountTakesTheMailboxFoldersAndIsSaved()
        {
            using (AdminSetup s = new AdminSetup())
            using (FormAccounts list = new FormAccounts())
            {
                Guid id = s.Account(true);
                // a second calendar in the mailbox, to be chosen in the folder dialog
                Folder.Bind(s.Mailbox, new FolderId(WellKnownFolderName.Root, new Mailbox(s.Mail)));
                string file = Path.Combine(s.Dir, s.Mail + ".xml");
                XDocument mailbox = XDocument.Load(file);
                // The added folder has class IPF.Appointment, the Exchange class for calendar
                // folders, so it is offered alongside the standard calendar.
                mailbox.Descendants("Folder").Single(f => (string)f.Attribute("WellKnown") == "MsgFolderRoot").Add(new XElement("Folder", new XAttribute("DisplayName", "Kanzlei"), new XAttribute("FolderClass", "IPF.Appointment")));
                mailbox.Save(file);

                AdminSetup.Call(list, "btnSyncUserRefresh_Click", null, EventArgs.Empty);
                Select(list, s.Person);
                AdminSetup.Call(list, "btnSyncUserEdit_Click", null, EventArgs.Empty);
                // The edit handler does not return its form, so it is found among the open forms;
                // Single also proves just one was opened.
                FormAccountEdit edit = Application.OpenForms.OfType<FormAccountEdit>().Single();
                // The mailbox check has to succeed before folders can be chosen from it.
                AdminSetup.Call(edit, "btnCheckPoBox_Click", null, EventArgs.Empty);
                Assert.True(AdminSetup.Field<bool>(edit, "IsValidPostbox"));

                Func<string, string> text = name => AdminSetup.Field<Control>(edit, name).Text;
                AdminSetup.Call(edit, "btnStandardFolders_Click", null, EventArgs.Empty);
                Assert.Equal(("Kalender", "Aufgaben", "Kontakte"), (text("SUKalender"), text("SUAufgaben"), text("SUKontakte")));
                // The third argument acts on the folder dialog before it is answered; the node is
                // looked for among top-level nodes only.
                AdminSetup.Answer("OK", () => AdminSetup.Call(edit, "SUKalender_ActionButtonClicked", null, EventArgs.Empty), dialog =>
                {
                    TreeView tree = AdminSetup.Field<TreeView>(dialog, "trvFolders");
                    tree.SelectedNode = tree.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == "Kanzlei");
                    AdminSetup.Call(dialog, "btnSaveFolderSettings", null, EventArgs.Empty);
                });
                Assert.Equal("Kanzlei", text("SUKalender"));

                // Saving shows one confirmation captioned with the account's person and then
                // disposes the edit form.
                Assert.Equal(new[] { $"Konto bearbeiten - Synchronisationskonto \"{s.Person}\"" },
                    AdminSetup.Answer("OK", () => AdminSetup.Call(edit, "btnAccountSettingsSave_ButtonClicked", null, EventArgs.Empty)));
                Assert.True(edit.IsDisposed);
                DataRow row = AdminSetup.Row(id);
                Assert.Equal(("Kanzlei", "Aufgaben", "Kontakte", "*TST"), (row["KalenderFolder"], row["JobFolder"], row["KontaktFolder"], row["LastChangeUser"]));
                // A non-empty entry id shows the chosen calendar was resolved in the mailbox, not
                // just stored by name.
                Assert.NotEqual(string.Empty, row["KalenderEntryID"]);
            }
        }

        [Fact]
        public void DeletingASyncAccountRetiresItThroughTheReorganisation()
        {
            using (AdminSetup s = new AdminSetup())
            using (FormAccounts list = new FormAccounts())
            {
                Guid id = s.Account(true);
                Task task = new Task(s.Mailbox) { Subject = "Frist" };
                // The extended property holding a braced GUID marks the task as linked, which is
                // what makes the account count as synced.
                task.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, Guid.NewGuid().ToString("B"));
                task.Save(new FolderId(WellKnownFolderName.Tasks, new Mailbox(s.Mail)));
                list.Show();
                AdminSetup.Call(list, "btnSyncUserRefresh_Click", null, EventArgs.Empty);
                Select(list, s.Person);
                AdminSetup.Call(list, "btnSyncUserDelete_Click", null, EventArgs.Empty);
                // Deleting a synced account opens the reorganisation dialog instead of removing
                // the row.
                FormOutlookReo reo = Application.OpenForms.OfType<FormOutlookReo>().Single();
                // a click on the list's button bar while the dialog is open: the focus message reaches the list itself (Mono's Control.WmSetFocus)
                typeof(Control).GetMethod("WmSetFocus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { Message.Create(list.Handle, 0x0007, IntPtr.Zero, IntPtr.Zero) });
                Assert.True(list.Focused);
                // Running the timer's handler once loads the account into the dialog without
                // waiting for the timer.
                AdminSetup.Call(reo, "timerRead_Tick", null, EventArgs.Empty);
                // the mailbox can't be read: the account stays, and the dialog with it
                string file = Path.Combine(s.Dir, s.Mail + ".xml"), mailbox = File.ReadAllText(file);
                // Text that is not XML makes reading the mailbox fail on the next OK.
                File.WriteAllText(file, "kaputt");
                AdminSetup.Answer("OK", () => AdminSetup.Call(reo, "btnOutlookReoOK_ButtonClicked", null, EventArgs.Empty));
                Assert.Equal((false, true), (reo.IsDisposed, Convert.ToBoolean(AdminSetup.Row(id)["SyncExchange"])));
                File.WriteAllText(file, mailbox);
                // With the file restored, the same OK now succeeds and closes the dialog.
                AdminSetup.Answer("OK", () => AdminSetup.Call(reo, "btnOutlookReoOK_ButtonClicked", null, EventArgs.Empty));
                Assert.True(reo.IsDisposed);
                DataRow row = AdminSetup.Row(id);
                // The account is retired rather than deleted: sync off, interval 0, last calendar
                // entry id cleared.
                Assert.Equal((false, 0, ""), (Convert.ToBoolean(row["SyncExchange"]), row["SyncInterval"], row["LastKalenderEntryID"]));
            }
        }

        /// <summary>
        /// Builds the reorganisation dialog as the list does: loads the sync users, passes their
        /// data set and the account id to Init, shows it and runs one read tick. The caller owns
        /// the returned form and must dispose it.
        /// </summary>
        private static FormOutlookReo Reorganisation(Guid account)
        {
            TSyncUsers users = new TSyncUsers();
            users.LoadSyncUsers(true);
            FormOutlookReo reo = new FormOutlookReo();
            reo.Init(users.SyncUserDataSet, account);
            reo.Show();
            AdminSetup.Call(reo, "timerRead_Tick", null, EventArgs.Empty);
            return reo;
        }

        [Fact]
        public void ReorganisationIsRefusedWhileTheAccountHasAnInterval()
        {
            using (AdminSetup s = new AdminSetup())
            using (FormOutlookReo reo = Reorganisation(s.Account(true, interval: 15)))
            {
                // An interval of 15 minutes blocks the run: the info label explains that only
                // interval 0 is allowed and OK is disabled.
                Assert.Contains("kann nur mit Intervall [m] 0 ausgeführt werden!", AdminSetup.Field<Label>(reo, "lblOutlookReoInfo").Text);
                Assert.False(AdminSetup.Field<Control>(reo, "btnOutlookReoOK").Enabled);
                reo.Close();
            }
        }

        [Fact]
        public void ReorganisationDeletesTheLinkedItemsAndClearsTheAccountsMarkers()
        {
            using (AdminSetup s = new AdminSetup())
            {
                Guid id = s.Account(true);
                FolderId calendar = new FolderId(WellKnownFolderName.Calendar, new Mailbox(s.Mail)), tasks = new FolderId(WellKnownFolderName.Tasks, new Mailbox(s.Mail));
                DateTime start = DateTime.Today.AddDays(1).AddHours(9);
                // Two appointments tomorrow from 9 to 10: only "verknüpft" carries the linked-item
                // property, "eigener" does not, and neither sends invitations.
                foreach (string subject in new[] { "verknüpft", "eigener" })
                {
                    Appointment app = new Appointment(s.Mailbox) { Subject = subject, Start = start, End = start.AddHours(1) };
                    if (subject == "verknüpft") app.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, Guid.NewGuid().ToString("B"));
                    app.Save(calendar, SendInvitationsMode.SendToNone);
                }
                Task task = new Task(s.Mailbox) { Subject = "Frist" };
                task.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, Guid.NewGuid().ToString("B"));
                task.Save(tasks);

                using (FormOutlookReo reo = Reorganisation(id))
                {
                    // Checking the first entry of both reset lists selects appointments and tasks
                    // for removal.
                    AdminSetup.Field<CheckedListBox>(reo, "chklResetAppointments").SetItemChecked(0, true);
                    AdminSetup.Field<CheckedListBox>(reo, "chklResetTasks").SetItemChecked(0, true);
                    AdminSetup.Call(reo, "SetInProgress", false, false);
                    AdminSetup.Answer("OK", () => AdminSetup.Call(reo, "btnOutlookReoOK_ButtonClicked", null, EventArgs.Empty));
                    reo.Close();
                }
                ItemView view = new ItemView(10);
                // Only the unlinked appointment survives; a page of 10 is more than the items
                // created here.
                Assert.Equal("eigener", s.Mailbox.FindItems(calendar, null, view).Items.Single().Subject);
                Assert.Empty(s.Mailbox.FindItems(tasks, null, view).Items);
                DataRow row = AdminSetup.Row(id);
                // The markers are cleared but SyncExchange stays true, unlike the deletion test
                // where the account is retired.
                Assert.Equal(("", "", "", true), (row["LastKalenderEntryID"], row["LastKalenderFolder"], row["LastJobEntryID"], Convert.ToBoolean(row["SyncExchange"])));
            }
        }
    }
}
