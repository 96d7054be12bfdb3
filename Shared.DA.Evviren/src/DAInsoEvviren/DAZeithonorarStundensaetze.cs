using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAInsoEvviren
{
    /// <summary>
    /// Same read/write pattern as the other table classes, applied to ZeithonorarStundensaetze.
    /// Each call runs in its own SolletorTransaction.
    /// </summary>
    public class DAZeithonorarStundensaetze
    {

        /// <summary>
        /// Shared by all callers. Assigning ServerInfo redirects every later call in the process.
        /// </summary>
        private static ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;
        public static ServerInfo ServerInfo
        {
            set { serverInfo = value; }
            get { return serverInfo; }
        }
        public static System.Data.DataSet Select(Shared.DA.Common.SqlEnum statement,
            System.Data.DataSet ds, string UserOID)
        {
            String strDBTable = Shared.DA.Evviren.DAInsoEvviren.DAInsoEvvirenTables.ZeithonorarStundensaetze.ToString();
            string strSelectCommand = "Select * from " + strDBTable;
            // Null or empty UserOID means no where clause, so all rows come back.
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
                        // Parsed inside the try. A malformed id becomes a SolletorException wrapping
                        // the FormatException, after a rollback if InstantCommit is set.
                        param.Value = new System.Guid(UserOID);
                        param.DbType = System.Data.DbType.Guid;
                        cmd.Parameters.Add(param);
                    }

                    // Creates a data source for the command object.
                    IDbDataAdapter dataadapter =
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo, cmd);

                    // The command builder is created only when ds is to be written back. Reads use
                    // the adapter's select command alone.
                    if (statement == Shared.DA.Common.SqlEnum.STMT_EXEC_SQL)
                    {
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataadapter);
                    }
                    Shared.DA.DataFactory.DADataFactory.SetTransactionCommands(dataadapter, transaction.Transaction);

                    switch (statement)
                    {
                        case Shared.DA.Common.SqlEnum.STMT_SELECT:
                            // The DataTable inside is named after strDBTable, so callers look it
                            // up by that name.
                            resultDataSet = new System.Data.DataSet();
                            Shared.DA.DataFactory.DADataFactory.IndividualFill(serverInfo, dataadapter, resultDataSet,
                                strDBTable.ToString());
                            break;
                        case Shared.DA.Common.SqlEnum.STMT_EXEC_SQL:
                            // The changes come from the caller's ds. The returned DataSet stays
                            // empty.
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
                    if (transaction.InstantCommit == true)
                        transaction.Rollback();
                    // e is kept as the inner exception, so the original database error is not
                    // lost.
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }
            return resultDataSet;
        }
    }
}
