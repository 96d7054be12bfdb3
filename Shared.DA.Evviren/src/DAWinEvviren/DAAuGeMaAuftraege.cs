using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAWinEvviren
{
    /// <summary>
    /// Data access for the AuGeMaAuftraege table on the WinEvviren server.
    /// </summary>
    public class DAAuGeMaAuftraege
    {
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// The WinEvviren default is taken once at type initialisation and can be overridden later
        /// through the ServerInfo setter.
        /// </summary>
        static DAAuGeMaAuftraege()
        {
            //Hardcoded DB zugriff 
                if (serverInfo == null)
                {
                    serverInfo = DAServerInfo.WinEvvirenServerInfo;
                }
        }

        #region Methods

        /// <summary>
        /// With UserOID null, the whole table is read or written. With Update, changes come from ds
        /// and the returned DataSet is empty. A malformed UserOID is reported as a SolletorException.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            string tableName = DAWinEvvirenTables.AuGeMaAuftraege.ToString();
            string theSql = "Select * from " + tableName;
            if (!string.IsNullOrEmpty(UserOID))
            {
                theSql += " where FK_Id IN ( @param1 )";
            }
            DataSet dsResult = null;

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
                        // Generated commands are needed only for Update. They come from the select
                        // text built above.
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
                    // The commit happens only when this transaction owns it. An outer transaction
                    // otherwise decides.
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
        #endregion //Methods
    }
}
