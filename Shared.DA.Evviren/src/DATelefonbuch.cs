/*
 * Reads or writes Telefonbuch rows, either all of them or only those belonging to one FK_Id.
 * Select builds the SQL, binds the GUID parameter and opens a SolletorTransaction on this class's
 * serverInfo. It then fills a new DataSet, or for Update writes the changed rows of the caller's
 * DataSet back through an adapter with a command builder. On failure it rolls back when
 * ts.InstantCommit is set and rethrows the error as SolletorException.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;

namespace Shared.DA.Evviren
{

    public class DATelefonbuch
    {
        /// <summary>
        /// serverInfo starts as the shared server info; assigning ServerInfo changes it for this
        /// class only and for every later call.
        /// </summary>
        static DATelefonbuch()
        {
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }
        }
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// A null or empty UserOID reads the whole table. Otherwise only rows whose FK_Id equals
        /// that GUID are read, since IN with a single parameter acts as equality. For Update the
        /// same filtered SELECT is the adapter's command, the rows of ds are written, and an empty
        /// DataSet is returned. Other statements return null.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            String TableName = DASolletorSharedTables.Telefonbuch.ToString();

            String sql = "Select * from " + TableName;
            if (!String.IsNullOrEmpty(UserOID))
            {
                sql = sql + " where " + "FK_Id" + " IN ( @param1 )";
            }
            DataSet returnDS = null;
            using (var ts = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand cmd = DADataFactory.CreateIndividualCommand(serverInfo, sql, ts.Connection, ts.Transaction);
                    if (!String.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter dbParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        dbParam.ParameterName = "param1";
                        // UserOID must be a GUID string. Any other text throws here, and the
                        // exception is rethrown as SolletorException.
                        dbParam.Value = new Guid(UserOID);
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
                    // Commit and rollback happen here only when ts.InstantCommit is set.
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
