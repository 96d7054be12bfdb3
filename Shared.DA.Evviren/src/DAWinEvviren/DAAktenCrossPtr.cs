/*
 * Reads or writes back the AktenCrossPtr table for the WinEvviren server, optionally limited by
 * FK_Id to one Guid given as a string. Select builds the SQL and creates the command, parameter
 * and adapter from the class-wide serverInfo. It runs them inside a SolletorTransaction and
 * returns a filled DataSet for Select and an empty one for Update.
 */
using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAWinEvviren
{
    /// <summary>
    /// Data access for the AktenCrossPtr table on the WinEvviren server.
    /// </summary>
    public class DAAktenCrossPtr
    {
        /// <summary>
        /// Class-wide. It is set from WinEvvirenServerInfo in the static constructor and can be
        /// replaced through the setter.
        /// </summary>
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DAAktenCrossPtr()
        {
                // Static fields are null when this runs, so the WinEvviren default is always taken
                // here.
                if (serverInfo == null)
                {
                    serverInfo = DAServerInfo.WinEvvirenServerInfo;
                }
        }


        /// <summary>
        /// With UserOID null, the whole table is used. A UserOID that is not a Guid string throws,
        /// and the error is rethrown as a SolletorException after rollback.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            string tableName = DAWinEvvirenTables.AktenCrossPtr.ToString();
            string theSql = "Select * from " + tableName;
            if (!string.IsNullOrEmpty(UserOID))
            {
                // Example: with UserOID set, the SQL reads Select * from AktenCrossPtr where FK_Id
                // IN ( @param1 ) and is bound to the parsed Guid. A null or empty UserOID leaves
                // it unfiltered.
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
                        // A string that is not a Guid throws a FormatException here, before any
                        // database work happens.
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
                    // Only Select and Update do any work; any other value returns null.
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            dsResult = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, Da, dsResult, tableName.ToString());
                            break;
                        case SqlEnum.Update:
                            // For Update, the rows come from ds and the caller receives an empty
                            // DataSet.
                            dsResult = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, Da, ds, tableName.ToString());
                            break;
                    }
                    // Commit is inside the try, so a failed commit is wrapped as well. Without
                    // InstantCommit, no commit or rollback happens here.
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
