using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAFixdata
{
    /// <summary>
    /// Reads or writes Fixdata.Orte. The method name differs from the table it reads.
    /// </summary>
    public class DAOrte
    {

        /// <summary>
        /// Static, so one assignment through ServerInfo changes the server for every later call.
        /// </summary>
        private static ServerInfo serverInfo = DAServerInfo.FixDataServerInfo;
        public static ServerInfo ServerInfo
        {
            set { serverInfo = value; }
            get { return serverInfo; }
        }
        public static System.Data.DataSet SelectGerichte(Shared.DA.Common.SqlEnum statement,
            System.Data.DataSet ds, string UserOID)
        {
            String strDBTable =  DAFixdataTables.Orte.ToString();
            // The schema prefix is only in the SQL. The DataTable is named Orte.
            string strSelectCommand = "Select * from Fixdata." + strDBTable;
            // A null or empty UserOID returns every row.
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
                        // Throws FormatException for a malformed id. The catch below wraps it as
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
                        // Generated insert, update and delete commands are needed only for
                        // write-back.
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataadapter);
                    }
                    Shared.DA.DataFactory.DADataFactory.SetTransactionCommands(dataadapter, transaction.Transaction);

                    switch (statement)
                    {
                        case Shared.DA.Common.SqlEnum.STMT_SELECT:
                            // A statement other than these two cases leaves the result null.
                            resultDataSet = new System.Data.DataSet();
                            Shared.DA.DataFactory.DADataFactory.IndividualFill(serverInfo, dataadapter, resultDataSet,
                                strDBTable.ToString());
                            break;
                        case Shared.DA.Common.SqlEnum.STMT_EXEC_SQL:
                            resultDataSet = new System.Data.DataSet();
                            // The changes come from ds. The caller receives an empty DataSet.
                            Shared.DA.DataFactory.DADataFactory.IndividualUpdate(serverInfo, dataadapter, ds,
                                strDBTable.ToString());
                            break;
                    }
                    if (transaction.InstantCommit == true)
                        transaction.Commit();
                }
                catch (Exception e)
                {
                    // Rollback happens only with InstantCommit. The exception is rethrown
                    // regardless.
                    if (transaction.InstantCommit == true)
                        transaction.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }
            return resultDataSet;
        }
    }
}
