/*
 * Reads or writes the table named by DARacsysTables.AktiveBenutzer on the Racsys server through
 * the shared DADataFactory helpers, inside a SolletorTransaction. SelectActiveBentuzer builds a
 * "Select * from" text that can be filtered by AutoRel. It then either fills a new DataSet or
 * writes the caller's DataSet back. The server comes from the static ServerInfo, which the static
 * constructor sets to a default and callers may replace.
 */
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DARacsys
{
    public class DAActiveBenutzer
    {
        /// <summary>
        /// Static, so one value serves every call in the process; setting ServerInfo redirects all
        /// later calls.
        /// </summary>
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }


        static DAActiveBenutzer()
        {
            serverInfo = DAServerInfo.RacsysServerInfo;
        }

        /// <summary>
        /// Select returns a new filled DataSet; Update writes the changes held in ds and returns a
        /// new empty DataSet; any other statement value returns null.
        /// </summary>
        public static DataSet SelectActiveBentuzer(SqlEnum statement, DataSet ds, Guid AutoRel)
        {
            string storedProceduresName = DARacsysTables.AktiveBenutzer.ToString();
            string strSelectWhere = "Select * from " + storedProceduresName;

            // Guid.Empty reads the whole table; any other value gives "Select * from <table> where
            // AutoRel =  @AutoRel", and the same test further down binds that one Guid parameter.
            if (AutoRel != Guid.Empty)
            {
                strSelectWhere += " where AutoRel =  @AutoRel" ;
            }

            DataSet tempDS = null;

            using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSelectWhere, transaction.Connection, transaction.Transaction);

                    if (AutoRel != Guid.Empty)
                    {
                        IDbDataParameter parameter = DADataFactory.CreateIndividualParameter(serverInfo);
                        parameter.ParameterName = "AutoRel";
                        parameter.Value = AutoRel;
                        parameter.DbType = DbType.Guid;
                        command.Parameters.Add(parameter);
                    }

                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);

                    // Only Update gets a command builder, so the adapter can write ds back; Select
                    // only reads.
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
                    }

                    DADataFactory.SetTransactionCommands(adapter, transaction.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Select: tempDS = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, adapter, tempDS, storedProceduresName.ToString());
                            break;
                        case SqlEnum.Update: tempDS = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, adapter, ds, storedProceduresName.ToString());
                            break;
                    }

                    // Commit and the Rollback below both depend on InstantCommit, so with it false
                    // this method neither commits nor rolls back.
                    if (transaction.InstantCommit)
                    {
                        transaction.Commit();
                    }
                }
                catch (Exception e)
                {
                    if (transaction.InstantCommit)
                    {
                        transaction.Rollback();
                    }
                    // Every failure, including one from the fill or update, leaves as
                    // SolletorException with the original as inner exception.
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }

            return tempDS;
        }
    }
}
