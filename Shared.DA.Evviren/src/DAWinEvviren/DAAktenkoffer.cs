/*
 * Reads or writes back the Aktenkoffer table on the WinEvviren server, filtered by FK_Id when a
 * Guid string is given. Select builds the SQL text and parameter, and creates an adapter from the
 * class-wide serverInfo. For Update it adds a command builder, then fills or updates inside a
 * SolletorTransaction. Errors come back as SolletorException.
 */
using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAWinEvviren
{
    /// <summary>
    /// Data access for the Aktenkoffer table on the WinEvviren server.
    /// </summary>
    public class DAAktenkoffer
    {
        /// <summary>
        /// Shared by every call of this class; it is set once in the static constructor and then
        /// only through the setter.
        /// </summary>
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// The WinEvviren default is taken at type initialisation and can be replaced later through
        /// ServerInfo.
        /// </summary>
        static DAAktenkoffer()
        {
            // The field is still null at type initialisation, so this always assigns the
            // WinEvviren default.
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        #region Methods
        /// <summary>
        /// With UserOID null, all rows are used. With Update, ds is written back and the returned
        /// DataSet is empty. A malformed Guid string ends in a SolletorException.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            string tableName = DAWinEvvirenTables.Aktenkoffer.ToString();
            string theSql = "Select * from " + tableName;
            if (!string.IsNullOrEmpty(UserOID))
            {
                // Example: a UserOID gives Select * from Aktenkoffer where FK_Id IN ( @param1 ). A
                // null or empty one gives the whole table.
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
                        // new Guid throws a FormatException for a malformed string, and the catch
                        // below wraps it.
                        param1.Value = new Guid(UserOID);
                        param1.DbType = System.Data.DbType.Guid;
                        Cmd.Parameters.Add(param1);
                    }
                    IDbDataAdapter Da = DADataFactory.CreateIndividualAdapter(serverInfo, Cmd);
                    // The command builder is only needed for Update; Select uses the adapter's
                    // select command directly.
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, Da);
                    }
                    DADataFactory.SetTransactionCommands(Da, ta.Transaction);
                    // SqlEnum values other than Select and Update hit no case, so dsResult stays
                    // null and is returned as such.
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
                    // Commit is inside the try, so its failure is also caught. When InstantCommit
                    // is false, this method leaves the transaction open.
                    if (ta.InstantCommit) { ta.Commit(); }
                }
                catch (Exception ex)
                {
                    // Every exception is rethrown as a SolletorException carrying the original as
                    // inner exception. Rollback happens only when InstantCommit is set.
                    if (ta.InstantCommit) { ta.Rollback(); }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }

            }
            return dsResult;
        }
        #endregion //Methods
    }
}
