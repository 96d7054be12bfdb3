using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{
    /// <summary>
    /// Data access for the AdressCrossPtr table on the SolletorShared server.
    /// </summary>
    public class DAAdressCrossPtr
    {
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// This reads SolletorShared at type initialisation. Later changes to
        /// DAServerInfo.SolletorSharedServerInfo do not reach this copy unless they are set through
        /// ServerInfo.
        /// </summary>
        static DAAdressCrossPtr()
        {
            //Hardcoded DB zugriff 
            serverInfo = DAServerInfo.SolletorSharedServerInfo;
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }
        }


        /// <summary>
        /// With UserOID null, the whole table is selected. With Update, the changes are taken from
        /// ds and an empty DataSet is returned. A non-Guid UserOID ends in a SolletorException.
        /// </summary>
        public static DataSet SelectUserByUserOID(SqlEnum statement, DataSet ds, string UserOID)
        {
            string tableName = DASolletorSharedTables.AdressCrossPtr.ToString();
            string theSql = "Select * from " + tableName;
            if (!string.IsNullOrEmpty(UserOID))
            {
                theSql += " where FK_Id IN ( @param1 )";
            }
            DataSet dsResult = null;

            // The transaction is created without serverInfo, while the command, parameter and
            // adapter below use serverInfo.
            using (SolletorTransaction ta = new SolletorTransaction(true))
            {
                try
                {
                    IDbCommand Cmd = DADataFactory.CreateIndividualCommand(serverInfo, theSql, ta.Connection, ta.Transaction);
                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "param1";
                        param1.Value = new Guid(UserOID);
                        param1.DbType = System.Data.DbType.Guid;
                        Cmd.Parameters.Add(param1);
                    }
                    IDbDataAdapter Da = DADataFactory.CreateIndividualAdapter(serverInfo, Cmd);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, Da);
                    }
                    DADataFactory.SetTransactionCommands(Da, ta.Transaction);
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            dsResult = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, Da, dsResult, tableName.ToString());
                            break;
                        case SqlEnum.Update:
                            dsResult = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, Da, ds, tableName.ToString());
                            break;
                    }
                    if (ta.InstantCommit) { ta.Commit(); }
                }
                catch (Exception ex)
                {
                    if (ta.InstantCommit) { ta.Rollback(); }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }

            }

            return dsResult;
        }
    }
}
