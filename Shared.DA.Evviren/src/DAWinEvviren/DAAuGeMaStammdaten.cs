/*
 * Serves the table named by DAWinEvvirenTables.AuGeMaStammdaten through one static Select method.
 * Its statement argument picks between reading into a new DataSet and writing from the caller's
 * DataSet. A single SolletorTransaction wraps each call, and the commands, parameter and adapter
 * come from DADataFactory, which always receives the static serverInfo. That field is set by the
 * static constructor and can be overwritten through ServerInfo, which affects every later call.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
namespace Shared.DA.Evviren.DAWinEvviren {
    public class DAAuGeMaStammdaten  {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// The static constructor runs before any setter call, so serverInfo is null here and the
        /// default is always applied.
        /// </summary>
        static DAAuGeMaStammdaten() {
            if (serverInfo == null) {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string UserOID) {
            string tablename = DAWinEvvirenTables.AuGeMaStammdaten.ToString();
            string SqlSelect = "Select * from " + tablename;
            // With a non-empty UserOID, the text becomes "Select * from " plus tablename plus "
            // where FK_Id IN ( @param1 )".
            if (!string.IsNullOrEmpty(UserOID)) SqlSelect += " where FK_Id IN ( @param1 )";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(true)) {
                try {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(UserOID)) {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "param1";
                        // A string that is not a GUID throws here and is rolled back and rethrown
                        // as a SolletorException.
                        p1.Value = new Guid(UserOID);
                        p1.DbType = DbType.Guid;
                        command.Parameters.Add(p1);
                    }
                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
                    DADataFactory.SetTransactionCommands(adapter, rt.Transaction);

                    switch (statement) {
                        case SqlEnum.Select:
                            dsret = new DataSet();
                            // dsret receives one table named by tablename; ds is ignored on this
                            // path.
                            DADataFactory.IndividualFill(serverInfo, adapter, dsret, tablename.ToString());
                            break;
                        case SqlEnum.Update:
                            dsret = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, adapter, ds, tablename.ToString());
                            break;
                        default:
                            break;
                    }
                    if (rt.InstantCommit) {
                        rt.Commit();
                    }
                }
                catch (Exception ex) {
                    // Rollback is skipped when InstantCommit is false, but the exception is still
                    // wrapped and rethrown.
                    if (rt.InstantCommit) {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            return dsret;
        }

    }
}
