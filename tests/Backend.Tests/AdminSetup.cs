using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ExchangeSync.BL;
using Microsoft.Exchange.WebServices.Data;
using Shared.BL.SOLLETOR;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;

namespace Backend.Tests
{
    /// <summary>
    /// The administration program's state as Program.Main leaves it, plus a file: mailbox behind a new EWS connection,
    /// an application user and the accounts a test asks for. Dispose removes what it made and restores the options it kept.
    /// </summary>
    internal sealed class AdminSetup : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "admintest-" + Guid.NewGuid().ToString("N"));
        public readonly string Person = "A" + Guid.NewGuid().ToString("N").Substring(0, 3).ToUpper();
        public readonly string ConnectionName = "Admin " + Guid.NewGuid().ToString("N").Substring(0, 6);
        public readonly int Connection;
        public readonly ExchangeService Mailbox;
        private readonly Guid user = Guid.NewGuid();
        private readonly List<Guid> accounts = new List<Guid>();
        private readonly Dictionary<string, string> kept = new Dictionary<string, string>();
        private readonly Timer guard = new Timer { Interval = 2000 };

        public string Mail { get { return Person.ToLower() + "@test.local"; } }

        public AdminSetup()
        {
            TestSetup.Init();
            Directory.CreateDirectory(Dir);
            BLRAGSync.BinOption = Dir;
            BLRAGSync.DevDebug = 0;
            BLRAGSync.OutlookReoEnabled = false;
            BLRAGSync.ServiceIsRunning = BLRAGSync.ServiceAccessDenied = false;
            BLRAGSync.ServiceEnabled = true;
            BLRAGSync.SharedTablesValid = BLRAGSync.CheckSharedTables(BLRAGSync.SOLLETORShared, null);
            // a free number away from 0 (the sync tests' connection) and from a test run beside this one
            Connection = BLRAGSync.GetAllEWSConnections(new ComboBox()) + new Random().Next(100, 1000);
            string url = new Uri(Dir + "/").AbsoluteUri;
            new BLServiceSettings { ConnectionName = ConnectionName, URL = url, TuName = "dienst", TuPassword = "geheim", IgnoreDomain = true }.SetValues(Connection);
            Mailbox = new ExchangeService { Url = new Uri(url), ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, Mail) };
            Sql(DAServerInfo.RacsysServerInfo, "insert into Benutzer (AutoRel, LoginKurzel, Name, IstGruppe) values (@p0, @p1, @p1, 0)", user, Person);
            // a modal window that no answer took within two seconds is closed, so that the test fails instead of hanging
            HashSet<Form> open = new HashSet<Form>();
            guard.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    if (!open.Add(f)) f.Close();
            };
            guard.Start();
        }

        /// <summary>An account row of Person on the mailbox and the setup's connection, as the account editor saves one.</summary>
        public Guid Account(bool syncExchange, string person = null, int interval = 0)
        {
            Guid id = Guid.NewGuid();
            accounts.Add(id);
            Sql(DAServerInfo.SolletorSharedServerInfo, "insert into OutlookSyncro (AutoRel, Person, eMail, EWSConnectionIndex, SyncExchange, SyncInterval, SyncActiveOption, "
                + "TerminSyncModeOption, JobSyncModeOption, KontaktSyncModeOption, LastKalenderEntryID, LastJobEntryID, LastKalenderFolder) values (@p0, @p1, @p2, @p3, @p4, @p5, '11', 0, 0, 3, 'k', 'j', 'Kalender')",
                id, person ?? Person, (person ?? Person).ToLower() + "@test.local", Connection, syncExchange, interval);
            return id;
        }

        public static DataRow Row(Guid account)
        {
            return Query(DAServerInfo.SolletorSharedServerInfo, "select * from OutlookSyncro where AutoRel = @p0", account).Rows.Cast<DataRow>().SingleOrDefault();
        }

        /// <summary>Keeps the options' values for Dispose, which restores them (deletes those that were missing).</summary>
        public void Keep(params string[] idents)
        {
            foreach (string ident in idents)
                if (!kept.ContainsKey(ident)) kept[ident] = GlobalWork.Options.GetOption(ident);
        }

        public static DataTable Query(ServerInfo server, string sql, params object[] values)
        {
            DataTable table = new DataTable();
            Exec(server, sql, values, cmd => table.Load(cmd.ExecuteReader()));
            return table;
        }

        public static void Sql(ServerInfo server, string sql, params object[] values)
        {
            Exec(server, sql, values, cmd => cmd.ExecuteNonQuery());
        }

        private static void Exec(ServerInfo server, string sql, object[] values, Action<IDbCommand> run)
        {
            using (IDbConnection cnn = DADataFactory.CreateIndividualConnection(server))
            {
                cnn.Open();
                IDbCommand cmd = DADataFactory.CreateIndividualCommand(server, sql, cnn);
                for (int i = 0; i < values.Length; i++)
                {
                    IDbDataParameter p = DADataFactory.CreateIndividualParameter(server);
                    p.ParameterName = "p" + i;
                    p.Value = values[i];
                    cmd.Parameters.Add(p);
                }
                run(cmd);
            }
        }

        /// <summary>Calls a (private) member of the form as the program does, with the exception it throws.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// Runs action while a second timer answers every message box with button ("Yes", "No", "OK") and hands any
        /// other modal window to dialog; returns the boxes' titles in order.
        /// </summary>
        public static List<string> Answer(string button, Action action, Action<Form> dialog = null)
        {
            List<string> titles = new List<string>();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                        if (f.GetType().Name.Contains("MessageBox"))
                        {
                            titles.Add(f.Text);
                            f.Controls.OfType<Button>().FirstOrDefault(b => b.Text == button)?.PerformClick();
                        }
                        else if (dialog != null) dialog(f);
                };
                timer.Start();
                action();
            }
            return titles;
        }

        public void Dispose()
        {
            guard.Dispose();
            foreach (Guid id in accounts)
                Sql(DAServerInfo.SolletorSharedServerInfo, "delete from OutlookSyncro where AutoRel = @p0", id);
            Sql(DAServerInfo.RacsysServerInfo, "delete from Benutzer where AutoRel = @p0", user);
            foreach (string ident in new[] { "EWSConnectionName", "EWSConnectionURL", "EWSUserLoginname", "EWSUserPassword", "EWSConnectionDomain", "EWSIgnoreDomain",
                "EWSIgnoreCertificate", "EWSUseImpersonate", "EWSAppId", "EWSTenantId", "EWSClientSecret" })
                GlobalWork.Options.DeleteOption(ident + Connection);
            foreach (var o in kept)
            {
                if (o.Value == null) GlobalWork.Options.DeleteOption(o.Key);
                else GlobalWork.Options.SetOption(0, o.Value, o.Key);
            }
            Directory.Delete(Dir, true);
        }
    }
}
