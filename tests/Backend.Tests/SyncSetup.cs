/*
 * Prepares one account of the sync service against a file: URL mailbox in a temp folder. The
 * constructor writes the options of EWS connection 0 and "bin" through Option, which remembers
 * their previous values. It then inserts the OutlookSyncro row with folder links read from the
 * mailbox and resets the service's static state, so the next Run starts from initialisation. Tests
 * change data, call SyncNow and Run, and read results through Row, Query, Items and Ext. Dispose
 * restores the options, logs out the service's heartbeat, deletes the account and the rows of
 * several tables keyed on Person, and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ExchangeSync.BL;
using Microsoft.Exchange.WebServices.Data;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using Shared.BL.SOLLETOR;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;

namespace Backend.Tests
{
    /// <summary>
    /// One sync account of the service on a file: mailbox in a temp folder (also the option "bin"), with the
    /// options of EWS connection 0; Dispose removes the rows of this person and restores the options.
    /// </summary>
    internal sealed class SyncSetup : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps this setup's mailbox apart from other setups and from
        /// leftovers.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "synctest-" + Guid.NewGuid().ToString("N"));
        /// <summary>A short code as the application's users have (the service marks its own edits with "*" + the code).</summary>
        public readonly string Person = "X" + Guid.NewGuid().ToString("N").Substring(0, 3).ToUpper();
        public readonly Guid Account = Guid.NewGuid();
        public readonly ExchangeService Mailbox;
        private readonly Dictionary<string, string> savedOptions = new Dictionary<string, string>();

        public string Mail { get { return Person.ToLower() + "@test.local"; } }

        public SyncSetup()
        {
            TestSetup.Init();
            Directory.CreateDirectory(Dir);
            // Dir + "/" gives the folder's own file: URL; the option and the ExchangeService below
            // both use it.
            string url = new Uri(Dir + "/").AbsoluteUri;
            // Each value goes through Option, so Dispose can put back what the product had before.
            foreach (var o in new[] { ("bin", Dir), ("SolletorAppName", "WinEVVIREN"), ("EWSConnectionName0", "Test"), ("EWSConnectionURL0", url),
                ("EWSUserLoginname0", "dienst"), ("EWSUserPassword0", "geheim"), ("EWSIgnoreDomain0", "true"), ("EWSUseImpersonate0", "true") })
                Option(o.Item1, o.Item2);
            // Impersonating the account's address makes Folder and Items read the mailbox the
            // service syncs for this person.
            Mailbox = new ExchangeService { Url = new Uri(url), ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, Mail) };
            // The entry IDs are the links of the mailbox's calendar, task and contact folders, so
            // the service finds them. SyncNow = 1 makes the first Run process the account at once.
            Sql("insert into OutlookSyncro (AutoRel, Person, eMail, SyncExchange, SyncNow, SyncInterval, EWSConnectionIndex, KalenderEntryID, JobEntryID, KontaktEntryID, "
                + "TerminSyncModeOption, JobSyncModeOption, KontaktSyncModeOption, SyncActiveOption, NoFristenSync) values (@p0, @p1, @p2, 1, 1, 15, 0, @p3, @p4, @p5, 0, 0, 1, '212', 0)",
                Account, Person, Mail, Link("IPF.Appointment"), Link("IPF.Task"), Link("IPF.Contact"));
            // These statics outlive a test in the same process; resetting them makes the next run
            // initialise again and read the options just written.
            BLRAGSync.InitFinished = false;
            BLRAGSync.StopService = false;
            BLRAGSync.SOLLETORAppName = string.Empty;
            GlobalVar.HeartBeat = DateTime.MinValue;
        }

        /// <summary>Sets an option of the product; Dispose restores the value it had before.</summary>
        public void Option(string ident, string value)
        {
            // Only the first value is saved, so repeated calls for one ident still restore the
            // value from before the setup. A missing option comes back as null and is deleted in
            // Dispose.
            if (!savedOptions.ContainsKey(ident)) savedOptions[ident] = GlobalWork.Options.GetOption(ident);
            GlobalWork.Options.SetOption(0, value, ident);
        }

        /// <summary>The folder link as the administration program stores it (hex of the EWS id, cut at character 86).</summary>
        private string Link(string folderClass)
        {
            // The link goes through the same two BLSyncExchangeWork calls, the second of which may
            // change it in place through ref.
            BLSyncExchangeWork work = new BLSyncExchangeWork();
            string link = work.EwsIDtoOLLinkID(Folder(folderClass).ToString());
            work.CheckIsSameFolderID(ref link, string.Empty);
            return link;
        }

        public FolderId Folder(string folderClass)
        {
            // The deep traversal finds the folder anywhere below the root. Only the first 100
            // folders are looked at, and First throws if none has the class.
            FolderView view = new FolderView(100) { Traversal = FolderTraversal.Deep };
            return Mailbox.FindFolders(new FolderId(WellKnownFolderName.Root, new Mailbox(Mail)), view).Folders.First(f => f.FolderClass == folderClass).Id;
        }

        public List<Item> Items(string folderClass)
        {
            // The two extended properties are requested so Ext can read the application's record
            // id and kind from the items; at most 100 items come back.
            ItemView view = new ItemView(100) { PropertySet = new PropertySet(BasePropertySet.FirstClassProperties, BLRAGSync.SOLLETORDataSetID, BLRAGSync.SOLLETORMasterArt) };
            return Mailbox.FindItems(Folder(folderClass), null, view).Items.ToList();
        }

        public static object Ext(Item item, ExtendedPropertyDefinition definition)
        {
            // Returns null when the item does not carry the property.
            return item.ExtendedProperties.Where(p => p.PropertyDefinition == definition).Select(p => p.Value).FirstOrDefault();
        }

        /// <summary>Marks the account due again, as the administration program's "sync now" does.</summary>
        public void SyncNow()
        {
            Sql("update OutlookSyncro set SyncNow = 1 where AutoRel = @p0", Account);
        }

        /// <summary>One run of the job as the scheduler starts it.</summary>
        public void Run()
        {
            // The job detail and trigger exist only to build the execution context. The same
            // helper is both the context's job instance and the one executed.
            IJobDetail job = JobBuilder.Create<TSyncHelper>().Build();
            IOperableTrigger trigger = (IOperableTrigger)TriggerBuilder.Create().StartNow().Build();
            TSyncHelper helper = new TSyncHelper();
            // Wait blocks until the run has finished, so tests can check its effects right after;
            // an exception inside arrives wrapped in an AggregateException.
            helper.Execute(new JobExecutionContextImpl(null, new TriggerFiredBundle(job, trigger, null, false, DateTimeOffset.UtcNow, null, null, null), helper)).Wait();
        }

        public DataRow Row(string sql, params object[] values)
        {
            // Returns null when the query finds no row.
            return Query(sql, values).Rows.Cast<DataRow>().FirstOrDefault();
        }

        public static DataTable Query(string sql, params object[] values)
        {
            DataTable table = new DataTable();
            Exec(sql, values, cmd => table.Load(cmd.ExecuteReader()));
            return table;
        }

        public static void Sql(string sql, params object[] values)
        {
            Exec(sql, values, cmd => cmd.ExecuteNonQuery());
        }

        private static void Exec(string sql, object[] values, Action<IDbCommand> run)
        {
            // The database is chosen from the SQL text: statements naming Nachrichten or
            // AktiveBenutzer go to the Racsys database, all others to the shared one.
            ServerInfo server = sql.Contains("Nachrichten") || sql.Contains("AktiveBenutzer") ? DAServerInfo.RacsysServerInfo : DAServerInfo.SolletorSharedServerInfo;
            using (IDbConnection cnn = DADataFactory.CreateIndividualConnection(server))
            {
                cnn.Open();
                IDbCommand cmd = DADataFactory.CreateIndividualCommand(server, sql, cnn);
                // Parameters are named p0, p1, … in the order of values, matching the @p
                // placeholders. A placeholder may appear several times, as @p2 does in the
                // appointment inserts.
                for (int i = 0; i < values.Length; i++)
                {
                    IDbDataParameter p = DADataFactory.CreateIndividualParameter(server);
                    p.ParameterName = "p" + i;
                    p.Value = values[i];
                    cmd.Parameters.Add(p);
                }
                // The connection is open only while run executes; Query's DataTable.Load reads all
                // rows before it is disposed.
                run(cmd);
            }
        }

        public void Dispose()
        {
            foreach (var o in savedOptions)
            {
                if (o.Value == null) GlobalWork.Options.DeleteOption(o.Key);
                else GlobalWork.Options.SetOption(0, o.Value, o.Key);
            }
            // the service's heartbeat row (a run signs in as *RSE)
            if (GlobalVar.LoggedUserInfo.Kuerzel == "*RSE") BLRAGSync.ActiveUsers.LogOut();
            // The logout happens only while the service's code is signed in. The code goes back to
            // the tests' "*TST" either way.
            GlobalVar.LoggedUserInfo.Kuerzel = "*TST";
            Sql("delete from OutlookSyncro where AutoRel = @p0", Account);
            // Exceptions are deleted before their series because the subquery needs the
            // TerminSerie rows still present.
            foreach (string sql in new[] { "delete from TerminAusnahmen where TerminSerieLink in (select AutoRel from TerminSerie where Person = @p0)",
                "delete from Termine where Person = @p0", "delete from TerminSerie where Person = @p0", "delete from Jobs where FuerPerson = @p0",
                "delete from Fristen where SBRA = @p0", "delete from Adressen where Name1 = @p0", "delete from Anwaelte where Name1 = @p0",
                "delete from Nachrichten where Benutzer = @p0" })
                Sql(sql, Person);
            // Recursive, so the mailbox files below the folder go with it.
            Directory.Delete(Dir, true);
        }
    }
}
