using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAFixdata
{
    /// <summary>
    /// Internal, so it is visible only within this assembly. Rows are looked up by ErrCode instead
    /// of FK_Id.
    /// </summary>
    internal class DAEdaErrorCode
    {
        /// <summary>
        /// Static. Setting ServerInfo changes the server for every later call.
        /// </summary>
        private static ServerInfo serverInfo = DAServerInfo.FixDataServerInfo;
        public static ServerInfo ServerInfo
        {
            set { serverInfo = value; }
            get { return serverInfo; }
        }
        /// <summary>
        /// These are the error table's column names, for callers reading the returned rows.
        /// </summary>
        public struct TableHeaders
        {
            /// <summary>
            /// Must stay equal to the column used in the where clause below.
            /// </summary>
            public const string ErrorCode = "ErrCode";
            public const string ErrorDesc = "ErrText";
        }

        public static System.Data.DataSet SelectByErrorCode(Shared.DA.Common.SqlEnum statement,
            System.Data.DataSet ds, string ErrorCode)
        {
            String strDBTable =  DAFixdataTables.EdaErrorCodes.ToString();
            // The table name carries no schema prefix here, so the server resolves it from the
            // connection's default schema.
            string strSelectCommand = "Select * from " + strDBTable;
            // A null or empty ErrorCode returns all codes.
            if (!String.IsNullOrEmpty(ErrorCode))
            {
                strSelectCommand = strSelectCommand +
                    " where ErrCode = @param1";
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
                    if (!String.IsNullOrEmpty(ErrorCode))
                    {
                        IDbDataParameter param = Shared.DA.DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                        param.ParameterName = "param1";
                        // Passed as a string, so no parse can fail here, unlike the GUID filters
                        // in the other classes. The match on ErrCode is exact.
                        param.Value = ErrorCode;
                        param.DbType = System.Data.DbType.String;
                        cmd.Parameters.Add(param);
                    }

                    // Creates a data source for the command object.
                    IDbDataAdapter dataadapter =
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo, cmd);

                    if (statement == Shared.DA.Common.SqlEnum.STMT_EXEC_SQL)
                    {
                        // A builder is made only for writes.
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
                    // Without InstantCommit, no rollback happens here. The exception is still
                    // rethrown.
                    if (transaction.InstantCommit == true)
                        transaction.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }
            return resultDataSet;
        }
    }
}
