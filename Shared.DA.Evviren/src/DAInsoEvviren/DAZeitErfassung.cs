using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAInsoEvviren
{
    /// <summary>
    /// Reads or writes the ZeitErfassung table through one static entry point. Every call opens and
    /// disposes its own SolletorTransaction.
    /// </summary>
    public class DAZeitErfassung
    {

        /// <summary>
        /// Static, so a value set through ServerInfo applies to every later call in the process,
        /// not only to one caller.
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
            String strDBTable =  Shared.DA.Evviren.DAInsoEvviren.DAInsoEvvirenTables.ZeitErfassung.ToString();
            string strSelectCommand = "Select * from " + strDBTable;
            // A null or empty UserOID leaves out the filter, and the whole table is returned.
            if (!String.IsNullOrEmpty(UserOID))
            {
                // IN with a single parameter matches exactly one FK_Id, so only one id can be
                // passed per call.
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
                        // A string that is not a GUID throws FormatException here. Because this is
                        // inside the try, it surfaces as a SolletorException.
                        param.Value = new System.Guid(UserOID);
                        param.DbType = System.Data.DbType.Guid;
                        cmd.Parameters.Add(param);
                    }

                    // Creates a data source for the command object.
                    IDbDataAdapter dataadapter = 
                        Shared.DA.DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo, cmd);

                    if (statement == Shared.DA.Common.SqlEnum.STMT_EXEC_SQL)
                    {
                        // Only a write needs generated insert, update and delete commands, so a
                        // read skips the builder.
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
                            // A write returns this new, empty DataSet rather than ds. Any
                            // statement other than these two returns null.
                            resultDataSet = new System.Data.DataSet();
                            Shared.DA.DataFactory.DADataFactory.IndividualUpdate(serverInfo, dataadapter, ds,
                                strDBTable.ToString());
                            break;
                    }
                    // Without InstantCommit, neither commit nor rollback happens in this method.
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
