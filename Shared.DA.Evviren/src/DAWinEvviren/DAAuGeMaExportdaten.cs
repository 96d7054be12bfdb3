/*
 * Gives read and write access to the table named by DAWinEvvirenTables.AuGeMaExportdaten through
 * the static Select method. The statement argument chooses between filling a new DataSet and
 * saving the rows of ds. All work runs in one SolletorTransaction, and every DADataFactory call
 * receives the static serverInfo. The static constructor sets that field, and ServerInfo can
 * change it for all later calls.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
namespace Shared.DA.Evviren.DAWinEvviren {
    public class DAAuGeMaExportdaten  {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DAAuGeMaExportdaten() {
            if (serverInfo == null) {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string UserOID) {
            string tablename = DAWinEvvirenTables.AuGeMaExportdaten.ToString();
            string SqlSelect = "Select * from " + tablename;
            // The filter is added only for a non-empty UserOID; the same test guards the parameter
            // below, so the text and the parameters always agree.
            if (!string.IsNullOrEmpty(UserOID)) SqlSelect += " where FK_Id IN ( @param1 )";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(true)) {
                try {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(UserOID)) {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "param1";
                        p1.Value = new Guid(UserOID);
                        p1.DbType = DbType.Guid;
                        command.Parameters.Add(p1);
                    }
                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    // Only Update creates a command builder on the adapter; Select runs with the
                    // select command alone.
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
                    DADataFactory.SetTransactionCommands(adapter, rt.Transaction);

                    switch (statement) {
                        case SqlEnum.Select:
                            dsret = new DataSet();
                            // Fills a table named by tablename in the new DataSet; ds is not used
                            // on this path.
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
                    // Any failure in the try lands here, including a bad GUID or a failed fill or
                    // update. Rollback happens only under InstantCommit, and the original
                    // exception is kept as the inner exception.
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
