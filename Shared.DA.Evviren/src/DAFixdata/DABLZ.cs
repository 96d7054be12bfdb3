using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAFixdata
{
    /// <summary>
    /// Reads or writes Fixdata.BLZ, with an optional FK_Id filter.
    /// </summary>
    public class DABLZ
    {

        /// <summary>
        /// Static, so one assignment through ServerInfo affects all subsequent calls.
        /// </summary>
        private static ServerInfo serverInfo = DAServerInfo.FixDataServerInfo;
        public static ServerInfo ServerInfo
        {
            set { serverInfo = value; }
            get { return serverInfo; }
        }
        public static System.Data.DataSet SelectBLZ(Shared.DA.Common.SqlEnum statement,
            System.Data.DataSet ds, string UserOID)
        {
            String strDBTable = Shared.DA.Evviren.DAFixdata.DAFixdataTables.BLZ.ToString();
            // The SQL uses the schema-qualified name, but the DataTable is named plain BLZ.
            string strSelectCommand = "Select * from Fixdata." + strDBTable;
            if (!String.IsNullOrEmpty(UserOID))
            {
                // Only one id fits here. IN with one parameter behaves like equality.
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
                        // A non-GUID string fails here with FormatException, which is wrapped as
                        // SolletorException by the catch.
                        param.Value = new System.Guid(UserOID);
                        param.DbType = System.Data.DbType.Guid;
                        cmd.Parameters.Add(param);
                    }

                    // Creates a data source for the command object.
                    IDbDataAdapter dataadapter =
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo, cmd);

                    if (statement == Shared.DA.Common.SqlEnum.STMT_EXEC_SQL)
                    {
                        // Write-back needs insert, update and delete commands. A plain read does
                        // not.
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataadapter);
                    }
                    Shared.DA.DataFactory.DADataFactory.SetTransactionCommands(dataadapter, transaction.Transaction);

                    switch (statement)
                    {
                        case Shared.DA.Common.SqlEnum.STMT_SELECT:
                            resultDataSet = new System.Data.DataSet();
                            // Any statement other than STMT_SELECT or STMT_EXEC_SQL skips both
                            // cases and returns null.
                            Shared.DA.DataFactory.DADataFactory.IndividualFill(serverInfo, dataadapter, resultDataSet,
                                strDBTable.ToString());
                            break;
                        case Shared.DA.Common.SqlEnum.STMT_EXEC_SQL:
                            // Writes ds and returns a separate, empty DataSet.
                            resultDataSet = new System.Data.DataSet();
                            Shared.DA.DataFactory.DADataFactory.IndividualUpdate(serverInfo, dataadapter, ds,
                                strDBTable.ToString());
                            break;
                    }
                    if (transaction.InstantCommit == true)
                        transaction.Commit();
                }
                catch (Exception e)
                {
                    // Rolls back only when InstantCommit is set. The exception is rethrown either
                    // way.
                    if (transaction.InstantCommit == true)
                        transaction.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }
            return resultDataSet;
        }
    }
}
