/*
 * Reads the table named by DAWinEvvirenTables.AuGeMaKennziffern into a DataSet, or stores changed
 * rows from a caller's DataSet, via the static Select method. Each call builds its own command,
 * optional GUID parameter and adapter with DADataFactory and runs them inside a new
 * SolletorTransaction. It settles that transaction only when the InstantCommit flag is set. The
 * static serverInfo feeds every factory call and can be replaced through ServerInfo.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
namespace Shared.DA.Evviren.DAWinEvviren {
    public class DAAuGeMaKennziffern  {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DAAuGeMaKennziffern() {
            if (serverInfo == null) {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string UserOID) {
            string tablename = DAWinEvvirenTables.AuGeMaKennziffern.ToString();
            string SqlSelect = "Select * from " + tablename;
            // For UserOID null or "" the query reads the whole table; otherwise it is limited to
            // rows whose FK_Id equals that GUID.
            if (!string.IsNullOrEmpty(UserOID)) SqlSelect += " where FK_Id IN ( @param1 )";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(true)) {
                try {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(UserOID)) {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "param1";
                        // The id must be a GUID string; anything else throws and ends in a
                        // SolletorException.
                        p1.Value = new Guid(UserOID);
                        p1.DbType = DbType.Guid;
                        command.Parameters.Add(p1);
                    }
                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    // Select paths skip the command builder; only Update creates one on the
                    // adapter.
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
                    DADataFactory.SetTransactionCommands(adapter, rt.Transaction);

                    switch (statement) {
                        case SqlEnum.Select:
                            dsret = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, adapter, dsret, tablename.ToString());
                            break;
                        case SqlEnum.Update:
                            dsret = new DataSet();
                            // Update writes to the table named by tablename from ds and returns a
                            // new, empty DataSet, not ds.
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
                    if (rt.InstantCommit) {
                        rt.Rollback();
                    }
                    // The caller sees only a SolletorException, with the original error as its
                    // InnerException.
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            // dsret stays null for any statement other than Select or Update.
            return dsret;
        }

    }
}
