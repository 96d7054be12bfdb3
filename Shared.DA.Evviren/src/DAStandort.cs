/*
 * Reads or writes Standort rows, either all of them or only those changed after a given time.
 * Select builds the SQL, binds the date parameter and opens a SolletorTransaction on this class's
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

    public class DAStandort
    {
        /// <summary>
        /// serverInfo starts as the shared server info; assigning ServerInfo changes it for this
        /// class only.
        /// </summary>
        static DAStandort()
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
        /// DateTime.MinValue reads all rows. Any other date reads only rows whose LastchangeDate is
        /// strictly later, so a row stamped exactly at lastChangeDate is not returned again. For
        /// example, passing 10:00 returns a row stamped 10:00:01 but not one stamped 10:00. Update
        /// returns an empty DataSet; other statements return null.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, DateTime lastChangeDate)
        {
            String TableName = DASolletorSharedTables.Standort.ToString();
            String sql = "Select * from " + TableName;
            if (lastChangeDate != DateTime.MinValue)
            {
                // Es kann nur das lastchangedate gefiltert werden, aber nicht welche Datensätze betroffen sind
                // bzw. nicht sortiert werden, sonst kann möglicherweise kein Datensatz mit lastchangedate geholt werden, was zwingend
                // benötigt wird für die Client Update
                sql = sql + " where LastchangeDate > @param1";
            }
            DataSet returnDS = null;
            using (var ts = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand cmd = DADataFactory.CreateIndividualCommand(serverInfo, sql, ts.Connection, ts.Transaction);
                    if (lastChangeDate != DateTime.MinValue)
                    {
                        IDbDataParameter dbParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        dbParam.ParameterName = "param1";
                        dbParam.Value = lastChangeDate;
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
