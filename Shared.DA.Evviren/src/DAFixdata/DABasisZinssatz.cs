using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAFixdata
{
    /// <summary>
    /// Reads or writes Fixdata.BasisZinssatz, optionally narrowed to one FK_Id.
    /// </summary>
    public class DABasisZinssatz
    {

        /// <summary>
        /// Static. Setting ServerInfo changes the server for every later call, not just the current
        /// caller.
        /// </summary>
        private static ServerInfo serverInfo = DAServerInfo.FixDataServerInfo;
        public static ServerInfo ServerInfo
        {
            set { serverInfo = value; }
            get { return serverInfo; }
        }
        public static System.Data.DataSet SelectBasisZinssatz(Shared.DA.Common.SqlEnum statement,
            System.Data.DataSet ds, string UserOID)
        {
            String strDBTable = Shared.DA.Evviren.DAFixdata.DAFixdataTables.BasisZinssatz.ToString();
            // The schema prefix is used only in the SQL text. The filled DataTable is named
            // BasisZinssatz without "Fixdata.".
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
                        // Throws FormatException for a malformed id. It is caught below and
                        // rethrown as SolletorException.
                        param.Value = new System.Guid(UserOID);
                        param.DbType = System.Data.DbType.Guid;
                        cmd.Parameters.Add(param);
                    }

                    // Creates a data source for the command object.
                    IDbDataAdapter dataadapter =
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo, cmd);

                    if (statement == Shared.DA.Common.SqlEnum.STMT_EXEC_SQL)
                    {
                        // The builder is made only for writes, since only they need generated
                        // commands.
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
                            // The result of a write is this empty DataSet. The changed rows stay
                            // in ds.
                            resultDataSet = new System.Data.DataSet();
                            Shared.DA.DataFactory.DADataFactory.IndividualUpdate(serverInfo, dataadapter, ds,
                                strDBTable.ToString());
                            break;
                    }
                    // Without InstantCommit, nothing is committed or rolled back here.
                    if (transaction.InstantCommit == true)
                        transaction.Commit();
                }
                catch (Exception e)
                {
                    if (transaction.InstantCommit == true)
                        transaction.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }
            return resultDataSet;
        }
    }
}
