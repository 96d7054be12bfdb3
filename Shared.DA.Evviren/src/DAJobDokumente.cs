/*
 * Reads the JobDokumente table into a DataSet, or writes a caller's DataSet back, through
 * DADataFactory on the static serverInfo. Its single Select follows the same steps as
 * DAGeschaeftsstellen.Select: an optional FK_Id filter from a Guid string, an adapter inside a
 * SolletorTransaction, then fill or update with commit and rollback only under InstantCommit.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.Bl.Common;
using System.Data.SqlClient;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{
    public class DAJobDokumente
    {
        /// <summary>the serverinfo of the data server</summary>
        private static ServerInfo serverInfo;
        /// <summary>the serverinfo of the data server</summary>
        public static ServerInfo ServerInfo
        {
            get { return DAJobDokumente.serverInfo; }
            // Static, so a set changes the server for every later call in this class.
            set { DAJobDokumente.serverInfo = value; }
        }

        /// <summary>
        /// static constructor
        /// </summary>
        static DAJobDokumente()
        {
            serverInfo = DAServerInfo.SolletorSharedServerInfo;

            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }
        }




        /// <summary>
        /// Select fills and returns a new DataSet under the table name; Update writes ds and
        /// returns an empty DataSet; any other value runs nothing and returns null. With a
        /// non-empty UserOID only rows whose FK_Id equals that Guid are read.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            DataSet retVal = null;

            string tablename = DASolletorSharedTables.JobDokumente.ToString();

            string sSql = "Select * from " + tablename;
            // The placeholder matches the parameter param1; an empty UserOID reads without a filter.
            if (!String.IsNullOrEmpty(UserOID))
            {
                sSql = sSql + " where FK_Id IN ( @param1 )";
            }



            #region Init transaction and commands/adapters
            // Disposed on every exit from the block, including the rethrow in the catch.
            using (SolletorTransaction solletorTransaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {

                    IDbCommand aCommand = DADataFactory.CreateIndividualCommand(serverInfo, sSql, solletorTransaction.Connection,
                                                                   solletorTransaction.Transaction);

                    // UserOID must parse as a Guid; a bad string throws and is reported as a
                    // SolletorException after rollback.
                    if (!String.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter aSqlParameter = DADataFactory.CreateIndividualParameter(serverInfo);
                        aSqlParameter.ParameterName = "param1";
                        aSqlParameter.Value = new Guid(UserOID);
                        aSqlParameter.DbType = DbType.Guid;
                        aCommand.Parameters.Add(aSqlParameter);
                    }

                    IDbDataAdapter dataAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, aCommand);

                    // Only Update needs the command builder, since it writes ds back through the
                    // adapter.
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataAdapter);
                    }

                    DADataFactory.SetTransactionCommands(dataAdapter, solletorTransaction.Transaction);

                    #endregion


                    switch (statement)
                    {
                        case SqlEnum.Select:
                            {

                                retVal = new DataSet();

                                DADataFactory.IndividualFill(serverInfo, dataAdapter, retVal, tablename.ToString());


                                break;
                            }

                        case SqlEnum.Update:
                            {


                                // The returned DataSet stays empty; the written rows remain in the
                                // caller's ds.
                                retVal = new DataSet();

                                DADataFactory.IndividualUpdate(serverInfo, dataAdapter, ds, tablename.ToString());

                                break;
                            }

                        default:
                            break;

                    }

                    // When InstantCommit is false this method neither commits nor rolls back.
                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Commit();
                    }


                }
                catch (Exception exc)
                {

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Rollback();
                    }

                    // Wraps the failure with the original exception kept as the inner exception.
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
                }


            }

            // Null only when statement was neither Select nor Update.
            return retVal;
        }
    }
}
