/*
 * Reads and writes rows of the OutlookSyncro table through four static methods that differ only in
 * the WHERE clause and parameters they build. Each method composes a SELECT on the column names
 * from TableHeaders and opens a SolletorTransaction on the class-wide serverInfo. It then either
 * fills a new DataSet (Select) or writes the changed rows of the caller's DataSet back through an
 * adapter with a command builder (Update). On failure the transaction is rolled back when
 * ts.InstantCommit is set, and the error is rethrown as SolletorException.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;

namespace Shared.DA.Evviren
{
    public class DAOutlookSyncro
    {

        /// <summary>
        /// Column names of the OutlookSyncro table as constants. The SQL text and the parameter
        /// names use the value, not the member name: emailAddress is the column eMail, and
        /// EWSUserName and EWSUserPassword stand for altEXSUser and altEXSLogin. Renaming a member
        /// is harmless, but changing a value changes every query built from it.
        /// </summary>
        public struct TableHeaders
        {
            public const string Person = "Person";

            public const string KalenderFolder = "KalenderFolder";
            public const string KalenderStoreID = "KalenderStoreID";
            public const string KalenderEntryID = "KalenderEntryID";

            public const string AbDatum = "AbDatum";
            public const string AuchPrivateTermine = "AuchPrivateTermine";

            public const string JobFolder = "JobFolder";
            public const string JobStoreID = "JobStoreID";
            public const string JobEntryID = "JobEntryID";
            public const string JobDone = "JobDone";

            public const string KontaktFolder = "KontaktFolder";
            public const string KontaktStoreID = "KontaktStoreID";
            public const string KontaktEntryID = "KontaktEntryID";
            public const string KontaktVollstaendig = "KontaktVollstaendig";

            public const string KontaktAdressen = "KontaktAdressen";
            public const string KontaktKanzleien = "KontaktKanzleien";
            public const string EmailAdressenHolen = "EmailAdressenHolen";

            public const string LastKalenderFolder = "LastKalenderFolder";
            public const string LastKalenderStoreID = "LastKalenderStoreID";
            public const string LastKalenderEntryID = "LastKalenderEntryID";

            public const string LastJobFolder = "LastJobFolder";
            public const string LastJobStoreID = "LastJobStoreID";
            public const string LastJobEntryID = "LastJobEntryID";

            public const string LastKontaktFolder = "LastKontaktFolder";
            public const string LastKontaktStoreID = "LastKontaktStoreID";
            public const string LastKontaktEntryID = "LastKontaktEntryID";

            public const string emailAddress = "eMail";
            public const string LastSync = "LastSync";
            public const string SyncInterval = "SyncInterval";
            public const string NextSync = "NextSync";
            public const string SyncError = "SyncError";

            public const string TerminNFOption = "TerminNFOption";
            public const string AufgabeNFOption = "AufgabeNFOption";
            public const string TerminSyncModeOption = "TerminSyncModeOption";

            public const string SyncExchange = "SyncExchange";
            public const string SyncNow = "SyncNow";
            public const string SyncMaster = "SyncMaster";

            public const string KonfliktInfo = "KonfliktInfo";

            public const string JobSyncModeOption = "JobSyncModeOption";
            public const string KontaktSyncModeOption = "KontaktSyncModeOption";
            public const string SyncActiveOption = "SyncActiveOption";

            public const string NoFristenSync = "NoFristenSync";

            public const string SyncErrCounter = "SyncErrCounter";

            public const string NoCertCheck = "NoCertCheck";

            public const string EWSUserName = "altEXSUser";
            public const string EWSUserPassword = "altEXSLogin";

            public const string EWSConnectionIndex = "EWSConnectionIndex";
        }

        /// <summary>
        /// Runs once, before the class is first used. serverInfo has no initializer, so it starts
        /// as the shared server info until someone assigns ServerInfo.
        /// </summary>
        static DAOutlookSyncro()
        {
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }
        }
        private static ServerInfo serverInfo;
        /// <summary>
        /// Each method reads the static field at call time, so an assignment here affects all later
        /// calls. The field belongs to this class only, so the other DA classes keep their own
        /// setting.
        /// </summary>
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// Without ShowOutlookAccounts only rows with SyncExchange = true are read; with it, the
        /// whole table. When statement is Update, this same filtered SELECT is the adapter's
        /// command, the rows of ds are written, and an empty DataSet is returned. Any statement
        /// other than Select or Update leaves returnDS null.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, bool ShowOutlookAccounts = false)
        {
            String TableName = DASolletorSharedTables.OutlookSyncro.ToString();
            String sql = "Select * from " + TableName;
            if (!ShowOutlookAccounts)
            {
                sql = sql + " where " + TableHeaders.SyncExchange + " = true";
            }
            DataSet returnDS = null;
            using (var ts = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand cmd = DADataFactory.CreateIndividualCommand(serverInfo, sql, ts.Connection, ts.Transaction);
                    IDbDataAdapter da = DADataFactory.CreateIndividualAdapter(serverInfo, cmd);
                    if (statement == SqlEnum.Update)
                    {
                        // The builder is attached only for Update; a plain fill needs no insert,
                        // update or delete commands.
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, da);
                    }
                    DADataFactory.SetTransactionCommands(da, ts.Transaction);
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            returnDS = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, da, returnDS, TableName.ToString());
                            break;
                        case SqlEnum.Update:
                            returnDS = new DataSet();
                            // returnDS stays an empty DataSet; the written rows and their new
                            // states remain in the caller's ds.
                            DADataFactory.IndividualUpdate(serverInfo, da, ds, TableName.ToString());
                            break;
                    }
                    // Commit and rollback happen in this method only when ts.InstantCommit is set.
                    // When it is not set, this method neither commits nor rolls back.
                    if (ts.InstantCommit) ts.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure, including a bad SQL build or a concurrency error from the
                    // update, is rethrown as SolletorException with the original as the inner
                    // exception.
                    if (ts.InstantCommit) ts.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            } //end transaction block
            return returnDS;
        }

        /// <summary>
        /// With a DebugUser, only that person's row is read, for either statement. Without one,
        /// Select returns every row that is due, ordered by lastSync first, and Update works on the
        /// whole table.
        /// </summary>
        public static DataSet SelectNextSyncUser(SqlEnum statement, DataSet ds, string DebugUser)
        {
            String TableName = DASolletorSharedTables.OutlookSyncro.ToString();
            String sql = "Select * from " + TableName;
            // Due rule used by Select when no DebugUser is given: eMail is not empty, SyncExchange
            // is true, and either SyncNow is true or SyncInterval is above 0 with NextSync at or
            // before now or still null. Example: SyncInterval 15 with NextSync 10:00 is picked at
            // 10:05 but not at 09:55 unless SyncNow is set. A row with SyncInterval 0 is picked
            // only through SyncNow.
            if (!String.IsNullOrEmpty(DebugUser))
            {
                // The parameter name is the column name Person, so this placeholder matches
                // userParam below.
                sql = sql + " Where Person=@" + TableHeaders.Person;
            }
            else
                if (statement == SqlEnum.Select)
                {
                    // nächsten User in der Liste nehmen, dessen Sync fällig ist
                    sql = sql + " where  " + TableHeaders.emailAddress + " <> '' and  " + TableHeaders.SyncExchange + " = true " +
                     " and  (" + TableHeaders.SyncNow + " = true or (" + TableHeaders.SyncInterval + " > 0"
                     + @" and (" + TableHeaders.NextSync + " <= @" + TableHeaders.NextSync + " or " + TableHeaders.NextSync + " is null ))) Order By lastSync, "
                     + TableHeaders.SyncNow;
                }
            DataSet returnDS = null;
            using (var ts = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand cmd = DADataFactory.CreateIndividualCommand(serverInfo, sql, ts.Connection, ts.Transaction);
                    if (!String.IsNullOrEmpty(DebugUser))
                    {
                        IDbDataParameter userParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        userParam.ParameterName = TableHeaders.Person;
                        // Bound in upper case, so a DebugUser of abc looks for Person ABC.
                        userParam.Value = DebugUser.ToUpper();
                        userParam.DbType = DbType.String;
                        cmd.Parameters.Add(userParam);
                    }
                    if (statement == SqlEnum.Select)
                    {
                        IDbDataParameter dbParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        dbParam.ParameterName = TableHeaders.NextSync;
                        // Current local time, compared against NextSync in the due rule.
                        // DateTime.Now is already local, so ToLocalTime leaves the value as it is.
                        dbParam.Value = DateTime.Now.ToLocalTime();
                        dbParam.DbType = DbType.DateTime;
                        cmd.Parameters.Add(dbParam);
                    }
                    IDbDataAdapter da = DADataFactory.CreateIndividualAdapter(serverInfo, cmd);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, da);
                    }
                    DADataFactory.SetTransactionCommands(da, ts.Transaction);
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            returnDS = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, da, returnDS, TableName.ToString());
                            break;
                        case SqlEnum.Update:
                            returnDS = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, da, ds, TableName.ToString());
                            break;
                    }
                    if (ts.InstantCommit) ts.Commit();
                }
                catch (Exception ex)
                {
                    if (ts.InstantCommit) ts.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            } //end transaction block
            return returnDS;
        }

        /// <summary>
        /// Guid.Empty means no filter and reads the whole table; any other value reads only the
        /// rows with that AutoRel. The same filter is the base SELECT when statement is Update.
        /// </summary>
        public static DataSet SelectSyncUserByAutoRel(SqlEnum statement, DataSet ds, Guid AutoRel)
        {
            String TableName = DASolletorSharedTables.OutlookSyncro.ToString();
            String sql = "Select * from " + TableName;
            if (AutoRel != Guid.Empty)
            {
                sql = sql + " Where AutoRel= @AutoRel";
            }
            DataSet returnDS = null;
            using (var ts = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand cmd = DADataFactory.CreateIndividualCommand(serverInfo, sql, ts.Connection, ts.Transaction);
                    if (AutoRel != Guid.Empty)
                    {
                        IDbDataParameter dbParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        dbParam.ParameterName = "AutoRel";
                        dbParam.Value = AutoRel;
                        // Typed as Guid, so the comparison is made on the GUID value and not on
                        // its text form.
                        dbParam.DbType = DbType.Guid;
                        cmd.Parameters.Add(dbParam);
                    }
                    IDbDataAdapter da = DADataFactory.CreateIndividualAdapter(serverInfo, cmd);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, da);
                    }
                    DADataFactory.SetTransactionCommands(da, ts.Transaction);
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            returnDS = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, da, returnDS, TableName.ToString());
                            break;
                        case SqlEnum.Update:
                            returnDS = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, da, ds, TableName.ToString());
                            break;
                    }
                    if (ts.InstantCommit) ts.Commit();
                }
                catch (Exception ex)
                {
                    if (ts.InstantCommit) ts.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            } //end transaction block
            return returnDS;
        }

        /// <summary>
        /// Select reads every row with SyncExchange true and SyncInterval above 0. When CheckUsers
        /// is not empty, it keeps only the listed persons; an empty list means no person filter.
        /// CheckUsers must not be null for Select, because Count is read before the try block and a
        /// null list then throws NullReferenceException without the SolletorException wrapper.
        /// Update never touches CheckUsers and works on the whole table.
        /// </summary>
        public static DataSet SelectSyncNeeded(SqlEnum statement, DataSet ds, System.Collections.Generic.List<string> CheckUsers)
        {
            String TableName = DASolletorSharedTables.OutlookSyncro.ToString();
            String sql = "Select * from " + TableName;
            if (statement == SqlEnum.Select)
            {
                sql += " Where " + TableHeaders.SyncExchange + "=true and " + TableHeaders.SyncInterval + " >0";
                if (CheckUsers.Count > 0)
                {
                    sql += " and " + TableHeaders.Person + " in (";
                    for (int index = 0; index < CheckUsers.Count; index++)
                    {
                        // Adds one numbered placeholder per user, each followed by a comma.
                        sql = sql + "@CheckUser" + index + ",";
                    }
                    // Cuts the text from the last comma and closes the list. For three users the
                    // trailing "@CheckUser0,@CheckUser1,@CheckUser2," becomes "Person in
                    // (@CheckUser0,@CheckUser1,@CheckUser2)".
                    sql = sql.Remove(sql.LastIndexOf(',')) + ")";
                }
            }
            DataSet returnDS = null;
            using (var ts = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand cmd = DADataFactory.CreateIndividualCommand(serverInfo, sql, ts.Connection, ts.Transaction);
                    if (statement == SqlEnum.Select && CheckUsers.Count > 0)
                    {
                        for (int index = 0; index < CheckUsers.Count; index++)
                        {
                            IDbDataParameter userParam = DADataFactory.CreateIndividualParameter(serverInfo);
                            // Uses the same index as the placeholder loop above, so the two loops
                            // must produce the same names in the same count.
                            userParam.ParameterName = "CheckUser" + index;
                            // A null entry is bound as DBNull. In SQL a comparison with NULL never
                            // matches, so that entry selects no row.
                            userParam.Value = (object)CheckUsers[index] ?? DBNull.Value;
                            userParam.DbType = DbType.String;
                            cmd.Parameters.Add(userParam);
                        }
                    }
                    if (statement == SqlEnum.Select)
                    {
                        IDbDataParameter dbParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        dbParam.ParameterName = TableHeaders.NextSync;
                        dbParam.Value = DateTime.Now.ToLocalTime();
                        dbParam.DbType = DbType.DateTime;
                        cmd.Parameters.Add(dbParam);
                    }
                    IDbDataAdapter da = DADataFactory.CreateIndividualAdapter(serverInfo, cmd);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, da);
                    }
                    DADataFactory.SetTransactionCommands(da, ts.Transaction);
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            returnDS = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, da, returnDS, TableName.ToString());
                            break;
                        case SqlEnum.Update:
                            returnDS = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, da, ds, TableName.ToString());
                            break;
                    }
                    if (ts.InstantCommit) ts.Commit();
                }
                catch (Exception ex)
                {
                    if (ts.InstantCommit) ts.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            } //end transaction block
            return returnDS;
        }

    }
}
