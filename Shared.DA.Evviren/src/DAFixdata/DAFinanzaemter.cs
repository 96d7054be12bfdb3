using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAFixdata
{
    /// <summary>
    /// Reads or writes the table named by strDBTable, with an optional FK_Id filter.
    /// </summary>
    public class DAFinanzaemter
    {

        /// <summary>
        /// Static. One assignment through ServerInfo affects every later call.
        /// </summary>
        private static ServerInfo serverInfo = DAServerInfo.FixDataServerInfo;
        public static ServerInfo ServerInfo
        {
            set { serverInfo = value; }
            get { return serverInfo; }
        }
        public static System.Data.DataSet SelectFinanzaemter(Shared.DA.Common.SqlEnum statement,
            System.Data.DataSet ds, string UserOID)
        {
            String strDBTable =  DAFixdataTables.Finanzaemter.ToString();
            // The schema prefix is used only in the SQL. The DataTable is named without it.
            string strSelectCommand = "Select * from Fixdata." + strDBTable;
            // A null or empty UserOID means no filter and every row.
            if (!String.IsNullOrEmpty(UserOID))
            {
                strSelectCommand = strSelectCommand +
                    " where FK_Id IN ( @param1 )";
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
                    if (!String.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter param = Shared.DA.DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                        param.ParameterName = "param1";
                        // A malformed id throws FormatException, which reaches the caller as a
                        // SolletorException.
                        param.Value = new System.Guid(UserOID);
                        param.DbType = System.Data.DbType.Guid;
                        cmd.Parameters.Add(param);
                    }

                    // Creates a data source for the command object.
                    IDbDataAdapter dataadapter =
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo, cmd);

                    if (statement == Shared.DA.Common.SqlEnum.STMT_EXEC_SQL)
                    {
                        // Only writes need generated commands, so reads skip the builder.
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataadapter);
                    }
                    Shared.DA.DataFactory.DADataFactory.SetTransactionCommands(dataadapter, transaction.Transaction);

                    switch (statement)
                    {
                        case Shared.DA.Common.SqlEnum.STMT_SELECT:
                            // Filled under the name held in strDBTable. Callers must look the
                            // table up by that name.
                            resultDataSet = new System.Data.DataSet();
                            Shared.DA.DataFactory.DADataFactory.IndividualFill(serverInfo, dataadapter, resultDataSet,
                                strDBTable.ToString());
                            break;
                        case Shared.DA.Common.SqlEnum.STMT_EXEC_SQL:
                            resultDataSet = new System.Data.DataSet();
                            // The changes come from ds. The returned DataSet is new and empty.
                            Shared.DA.DataFactory.DADataFactory.IndividualUpdate(serverInfo, dataadapter, ds,
                                strDBTable.ToString());
                            break;
                    }
                    if (transaction.InstantCommit == true)
                        transaction.Commit();
                }
                catch (Exception e)
                {
                    // Rollback depends on InstantCommit, just as commit does above.
                    if (transaction.InstantCommit == true)
                        transaction.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }
            return resultDataSet;
        }
    }
}
