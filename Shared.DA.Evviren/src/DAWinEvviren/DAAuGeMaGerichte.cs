/*
 * Wraps the table named by DAWinEvvirenTables.AuGeMaGerichte in one static Select method. That
 * method either reads rows into a fresh DataSet or writes the changes held in a caller's DataSet.
 * The SQL text, the optional FK_Id filter and the adapter are built on each call through
 * DADataFactory and the static serverInfo. The static constructor sets serverInfo to
 * DAServerInfo.WinEvvirenServerInfo.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
namespace Shared.DA.Evviren.DAWinEvviren {
    public class DAAuGeMaGerichte  {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DAAuGeMaGerichte() {
            if (serverInfo == null) {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string UserOID) {
            string tablename = DAWinEvvirenTables.AuGeMaGerichte.ToString();
            string SqlSelect = "Select * from " + tablename;
            // IN with one parameter matches FK_Id against a single GUID, the same as an equality
            // test.
            if (!string.IsNullOrEmpty(UserOID)) SqlSelect += " where FK_Id IN ( @param1 )";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(true)) {
                try {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(UserOID)) {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "param1";
                        // Parsing happens inside the try, so a malformed UserOID produces a
                        // SolletorException instead of a raw FormatException.
                        p1.Value = new Guid(UserOID);
                        p1.DbType = DbType.Guid;
                        command.Parameters.Add(p1);
                    }
                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
                    // Ties the adapter's commands to rt.Transaction; this comes after the optional
                    // command builder step.
                    DADataFactory.SetTransactionCommands(adapter, rt.Transaction);

                    switch (statement) {
                        case SqlEnum.Select:
                            dsret = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, adapter, dsret, tablename.ToString());
                            break;
                        case SqlEnum.Update:
                            dsret = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, adapter, ds, tablename.ToString());
                            break;
                        default:
                            break;
                    }
                    // Without InstantCommit, neither the commit here nor the rollback in the catch
                    // happens, and nothing in this method ends the transaction.
                    if (rt.InstantCommit) {
                        rt.Commit();
                    }
                }
                catch (Exception ex) {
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
