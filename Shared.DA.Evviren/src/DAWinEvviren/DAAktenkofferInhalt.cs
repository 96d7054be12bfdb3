using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAWinEvviren
{
    /// <summary>
    /// Data access for the AktenkofferInhalt table on the WinEvviren server.
    /// </summary>
    public class DAAktenkofferInhalt
    {
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// The WinEvviren default is set once at type initialisation. A value set through ServerInfo
        /// replaces it.
        /// </summary>
        static DAAktenkofferInhalt()
        {
                if (serverInfo == null)
                {
                    serverInfo = DAServerInfo.WinEvvirenServerInfo;
                }
        }

        #region Methods
        /// <summary>
        /// With UserOID null, there is no filter and the whole table is used. With Update, the rows
        /// come from ds and an empty set is returned. A non-Guid UserOID is rethrown as a
        /// SolletorException.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            string tableName = DAWinEvvirenTables.AktenkofferInhalt.ToString();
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
                        // The command builder is needed only to write back changes.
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
                    // Commit and rollback happen only when this transaction owns them. Otherwise
                    // the caller's transaction decides.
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
