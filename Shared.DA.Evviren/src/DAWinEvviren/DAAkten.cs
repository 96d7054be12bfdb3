/*
 * Reads the Akten table on the WinEvviren server, optionally limited to one AutoRel, or writes a
 * caller's DataSet back to it. Select builds the SQL and opens a SolletorTransaction on the
 * class-wide serverInfo, which is copied from DAServerInfo at type initialisation. It returns a
 * filled DataSet for Select and an empty one for Update.
 */
using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAWinEvviren
{
    /// <summary>
    /// Data access for the Akten table on the WinEvviren server.
    /// </summary>
    public class DAAkten
    {
        /// <summary>
        /// Shared by all calls. The transaction and the command, parameter and adapter factories
        /// all receive it.
        /// </summary>
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// This copies WinEvvirenServerInfo once at type initialisation. The ServerInfo setter can
        /// replace it afterwards.
        /// </summary>
        static DAAkten()
        {
            //Hardcoded DB zugriff 
            serverInfo = DAServerInfo.WinEvvirenServerInfo;
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }

        }


        #region Constants
        /// <summary>
        /// Column names of Akten for callers that read the returned table by name.
        /// </summary>
        public struct TableHeaders
        {
            public const string RegisterNumber = "RegNr";
            public const string Department = "Referat";
        }
        #endregion //Constants
        public static DataSet Select(SqlEnum statement, DataSet ds, Guid AutoRel)
        {
            string tableName = DAWinEvvirenTables.Akten.ToString();
            string theSql = "Select * from " + tableName;
            // Unlike the TerminSerie variants, this filter is added for Update as well. Example:
            // with Guid.Empty the text is Select * from Akten; otherwise it is Select * from Akten
            // where AutoRel = @AutoRel, bound to the given Guid.
            if (AutoRel != Guid.Empty)
            {
                theSql += " where AutoRel = @AutoRel";
            }
            DataSet dsResult = null;
            using (SolletorTransaction ta = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand Cmd = DADataFactory.CreateIndividualCommand(serverInfo, theSql, ta.Connection, ta.Transaction);
                    if (AutoRel != Guid.Empty)
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "AutoRel";
                        param1.Value = AutoRel;
                        param1.DbType = System.Data.DbType.Guid;
                        Cmd.Parameters.Add(param1);
                    }
                    IDbDataAdapter Da = DADataFactory.CreateIndividualAdapter(serverInfo, Cmd);
                    // Only Update attaches a command builder to the adapter; Select reads through
                    // the select command alone.
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, Da);
                    }
                    DADataFactory.SetTransactionCommands(Da, ta.Transaction);
                    // Statements other than Select and Update match no case, so null is returned
                    // after the optional commit.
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
                    // Any failure, including one during commit, becomes a SolletorException with
                    // the original as inner exception. Rollback runs only when InstantCommit is
                    // set.
                    if (ta.InstantCommit) { ta.Rollback(); }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }

            }
            return dsResult;
        }
    }
}
