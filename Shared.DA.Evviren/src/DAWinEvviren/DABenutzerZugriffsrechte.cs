/*
 * Offers one static method, SelectUserByUserOID, that reads or writes the table named by
 * DAWinEvvirenTables.AdressCrossPtr. The read can be limited to rows whose FK_Id equals a given
 * GUID. The method builds the SQL text, creates the command, parameter and adapter through
 * DADataFactory with the static serverInfo, and runs the fill or update inside a
 * SolletorTransaction. serverInfo defaults to DAServerInfo.WinEvvirenServerInfo and may be
 * replaced via ServerInfo.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
namespace Shared.DA.Evviren.DAWinEvviren {
    public class DABenutzerZugriffsrechte {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DABenutzerZugriffsrechte() {
            if (serverInfo == null) {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet SelectUserByUserOID(SqlEnum statement, DataSet ds, string UserOID) {
            string tablename = DAWinEvvirenTables.AdressCrossPtr.ToString();
            string SqlSelect = "Select * from " + tablename;
            // if UserOID ist not null then adapt sql-statement          
            if (!string.IsNullOrEmpty(UserOID)) SqlSelect += " where FK_Id IN ( @param1 )";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(true)) {
                try {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(UserOID)) {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "param1";
                        // A UserOID not in GUID form throws inside the try, and the error ends in
                        // the catch below.
                        p1.Value = new Guid(UserOID);
                        p1.DbType = DbType.Guid;
                        command.Parameters.Add(p1);
                    }
                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    // Only Update attaches a command builder to the adapter.
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
                    // Assigns rt.Transaction to the adapter's commands, after any builder has been
                    // attached.
                    DADataFactory.SetTransactionCommands(adapter, rt.Transaction);

                    switch (statement) {
                        case SqlEnum.Select:
                            dsret = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, adapter, dsret, tablename.ToString());
                            break;
                        case SqlEnum.Update:
                            dsret = new DataSet();
                            // The changes in ds are written back; the returned DataSet is new and
                            // empty.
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
                    // Rollback happens only under InstantCommit; in every case the caller receives
                    // a SolletorException that wraps ex.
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
