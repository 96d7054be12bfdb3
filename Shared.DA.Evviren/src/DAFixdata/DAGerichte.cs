using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAFixdata
{
    /// <summary>
    /// Reads or writes Gerichte, filtered by change date instead of by FK_Id.
    /// </summary>
    public class DAGerichte
    {

        /// <summary>
        /// Static. Setting ServerInfo redirects all later calls in the process.
        /// </summary>
        private static ServerInfo serverInfo = DAServerInfo.FixDataServerInfo;
        public static ServerInfo ServerInfo
        {
            set { serverInfo = value; }
            get { return serverInfo; }
        }
        public static System.Data.DataSet SelectGerichte(Shared.DA.Common.SqlEnum statement,
            System.Data.DataSet ds, System.DateTime lastChangeDate)
        {
            String strDBTable =  DAFixdataTables.Gerichte.ToString();
            // No "Fixdata." prefix, so the name resolves through the connection's default schema.
            string strSelectCommand = "Select * from " + strDBTable;            
            // DateTime.MinValue means no date filter, and the whole table is returned.
            if (lastChangeDate != System.DateTime.MinValue)
            {
                // Strictly greater, so a row whose LastchangeDate equals the passed value is not
                // returned. Passing the newest date already held fetches only later changes.
                strSelectCommand += " where LastchangeDate > @param1";
            }

            DataSet resultDataSet = null;

            using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand cmd =
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualCommand(
                        serverInfo,
                        strSelectCommand,
                        transaction.Connection,
                        transaction.Transaction);

                    // Set command parameters.
                    if (lastChangeDate != System.DateTime.MinValue)
                    {
                        IDbDataParameter param = Shared.DA.DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                        param.ParameterName = "param1";
                        param.Value = lastChangeDate;
                        // Sent as DbType.DateTime, so no string formatting of the date is
                        // involved.
                        param.DbType = System.Data.DbType.DateTime;
                        cmd.Parameters.Add(param);
                    }

                    // Creates a data source for the command object.
                    IDbDataAdapter dataadapter =
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo, cmd);

                    if (statement == Shared.DA.Common.SqlEnum.STMT_EXEC_SQL)
                    {
                        // The builder is made only for writes. The where clause stays in the
                        // select it is based on.
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataadapter);
                    }
                    Shared.DA.DataFactory.DADataFactory.SetTransactionCommands(dataadapter, transaction.Transaction);

                    switch (statement)
                    {
                        case Shared.DA.Common.SqlEnum.STMT_SELECT:
                            resultDataSet = new System.Data.DataSet();
                            Shared.DA.DataFactory.DADataFactory.IndividualFill(serverInfo, dataadapter, resultDataSet,
                                strDBTable.ToString());
                            break;
                        case Shared.DA.Common.SqlEnum.STMT_EXEC_SQL:
                            resultDataSet = new System.Data.DataSet();
                            // Writes ds and returns a new, empty DataSet.
                            Shared.DA.DataFactory.DADataFactory.IndividualUpdate(serverInfo, dataadapter, ds,
                                strDBTable.ToString());
                            break;
                    }
                    if (transaction.InstantCommit == true)
                        transaction.Commit();
                }
                catch (Exception e)
                {
                    // Without InstantCommit, nothing is committed or rolled back here.
                    if (transaction.InstantCommit == true)
                        transaction.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }
            return resultDataSet;
        }
    }
}
