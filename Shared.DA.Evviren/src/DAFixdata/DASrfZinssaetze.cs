using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAFixdata
{
    /// <summary>
    /// Reads or writes Fixdata.SRFZinssaetze, optionally narrowed to one FK_Id.
    /// </summary>
    public class DASrfZinssaetze
    {

        /// <summary>
        /// Static. Setting ServerInfo affects all subsequent calls in the process.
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
            String strDBTable =  DAFixdataTables.SRFZinssaetze.ToString();
            // The schema prefix appears only in the SQL. The DataTable is named SRFZinssaetze.
            string strSelectCommand = "Select * from Fixdata." + strDBTable;
            // With no UserOID, reads and write-back cover the whole table.
            if (!String.IsNullOrEmpty(UserOID))
            {
                // IN with one parameter accepts exactly one id.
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
                        // A non-GUID string throws FormatException, which surfaces as a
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
                        // The builder is needed only for writes. Reads skip it.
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
                            // Writes ds. The returned DataSet is new and empty.
                            Shared.DA.DataFactory.DADataFactory.IndividualUpdate(serverInfo, dataadapter, ds,
                                strDBTable.ToString());
                            break;
                    }
                    if (transaction.InstantCommit == true)
                        transaction.Commit();
                }
                catch (Exception e)
                {
                    // Without InstantCommit, no rollback happens here.
                    if (transaction.InstantCommit == true)
                        transaction.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }
            return resultDataSet;
        }
    }
}
