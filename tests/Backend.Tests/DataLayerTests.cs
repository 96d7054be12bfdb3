/*
 * Runs the data layer against the test database prepared by TestSetup.Init. An option is written
 * twice, read back in another letter case and deleted. Login adds an active-user row and logout
 * removes it. The active-users form lists and deletes the current login. An OutlookSyncro row is
 * inserted, changed and deleted through the DataSet update path. The "Database" collection keeps
 * these tests from running in parallel with the other classes that use the same tables.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Shared.DA.Evviren;
using Shared.DA.Evviren.DARacsys;
using Shared.GUI.Forms;
using Xunit;

namespace Backend.Tests
{
    [Collection("Database")]
    public class DataLayerTests
    {
        public DataLayerTests() { TestSetup.Init(); }

        [Fact]
        public void OptionIsWrittenReadBackAndDeleted()
        {
            // The random suffix keeps the option apart from real ones and from leftovers of a run
            // that failed before deleting it.
            string ident = "TestOption" + Guid.NewGuid().ToString("N").Substring(0, 8);
            TSolletorAppOptions options = new TSolletorAppOptions();
            Assert.Equal("fehlt", options.GetOption(ident, "fehlt"));
            Assert.True(options.SetOption(100, "1", ident));
            // Both calls must return true, so setting an option that already exists updates it
            // instead of failing as a duplicate.
            Assert.True(options.SetOption(100, "2", ident));
            // Reading under the upper-case ident shows that the option lookup ignores case.
            Assert.Equal("2", options.GetOption(ident.ToUpper()));
            Assert.True(options.DeleteOption(ident));
            Assert.Null(options.GetOption(ident));
        }

        [Fact]
        public void LogInAddsAndLogOutRemovesTheActiveUserRow()
        {
            BLAktiveUsers users = new BLAktiveUsers();
            // Counts the rows with Kuerzel "*TST", the code of the tests' logged-in user
            // (SyncSetup.Dispose sets it back to that value).
            Func<int> rows = () => DAActiveBenutzer.SelectActiveBentuzer(SqlEnum.Select, null, Guid.Empty).Tables[0].Rows
                .Cast<DataRow>().Count(r => r["Kuerzel"].Equals("*TST"));
            users.LogIn();
            users.LogIn();
            // Two LogIn calls leave one row, so logging in again adds no duplicate.
            Assert.Equal(1, rows());
            users.LogOut();
            Assert.Equal(0, rows());
        }

        [Fact]
        public void ActiveUsersFormListsTheProductsLoginsAndRemovesTheSelected()
        {
            BLAktiveUsers users = new BLAktiveUsers();
            users.LogIn();
            try
            {
                using (FormActiveUsers form = new FormActiveUsers(GlobalVar.AppInfo.ProduktName))
                {
                    form.Show();
                    DataGridView grid = AdminSetup.Field<DataGridView>(form, "dgvActiveUsers");
                    Func<DataGridViewRow[]> own = () => grid.Rows.Cast<DataGridViewRow>().Where(r => GlobalVar.LoggedUserInfo.Kuerzel.Equals(r.Cells["Kuerzel"].Value)).ToArray();
                    // The form is opened for one product, so all listed rows must carry that
                    // product's name.
                    Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(GlobalVar.AppInfo.ProduktName, r.Cells["Produkt"].Value));
                    grid.ClearSelection();
                    // Single fails if the current login is listed zero or several times; only that
                    // row is selected so the delete acts on it alone.
                    own().Single().Selected = true;
                    // The delete handler asks for confirmation. Answer clicks "Yes" on the message
                    // box, and Call rethrows the handler's own exception instead of a
                    // TargetInvocationException.
                    AdminSetup.Answer("Yes", () => AdminSetup.Call(form, "btnDelete_ButtonClicked", null, EventArgs.Empty));
                    Assert.Empty(own());
                    // Beyond the grid, the database must no longer hold a row for this user and
                    // product.
                    Assert.DoesNotContain(DAActiveBenutzer.SelectActiveBentuzer(SqlEnum.Select, null, Guid.Empty).Tables[0].Rows.Cast<DataRow>(),
                        r => r["Kuerzel"].Equals(GlobalVar.LoggedUserInfo.Kuerzel) && r["Produkt"].Equals(GlobalVar.AppInfo.ProduktName));
                }
            }
            finally { users.LogOut(); }
        }

        [Fact]
        public void OutlookSyncroRowChangesPersist()
        {
            Guid id = Guid.NewGuid();
            DataSet ds = DAOutlookSyncro.Select(SqlEnum.Select, null, true);
            // The new row is created from the table loaded by Select, so it has the table's
            // columns, and the Update call inserts it because the row is in the Added state.
            DataRow row = ds.Tables[TableNames.OutlookSyncro.ToString()].NewRow();
            row["AutoRel"] = id;
            row["Person"] = "TST";
            row["SyncExchange"] = true;
            ds.Tables[0].Rows.Add(row);
            DAOutlookSyncro.Select(SqlEnum.Update, ds, true);

            ds = DAOutlookSyncro.Select(SqlEnum.Select, null, true);
            // Single assumes no other row with Person 'TST' exists; a row left behind by an
            // earlier failed run makes the test fail here.
            row = ds.Tables[0].Select("Person = 'TST'").Single();
            Assert.Equal(id, row["AutoRel"]);
            row["SyncErrCounter"] = 3;
            DAOutlookSyncro.Select(SqlEnum.Update, ds, true);
            ds = DAOutlookSyncro.Select(SqlEnum.Select, null, true);
            row = ds.Tables[0].Select("Person = 'TST'").Single();
            Assert.Equal(3, Convert.ToInt32(row["SyncErrCounter"]));

            // Delete only marks the row; the following Update sends the deletion to the database.
            row.Delete();
            DAOutlookSyncro.Select(SqlEnum.Update, ds, true);
            Assert.Empty(DAOutlookSyncro.Select(SqlEnum.Select, null, true).Tables[0].Select("Person = 'TST'"));
        }
    }
}
