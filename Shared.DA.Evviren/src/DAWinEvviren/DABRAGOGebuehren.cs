/*
 * Reads and updates the table named by DAWinEvvirenTables.BRAGOGebuehren through the static Select
 * method. Select composes a select-all statement with an optional FK_Id filter. It then creates
 * the command, parameter and adapter via DADataFactory using the static serverInfo and performs
 * either a fill or an update inside a new SolletorTransaction. serverInfo starts as
 * DAServerInfo.WinEvvirenServerInfo and can be changed through the ServerInfo property.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
namespace Shared.DA.Evviren.DAWinEvviren {
    public class DABRAGOGebuehren  {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DABRAGOGebuehren() {
            if (serverInfo == null) {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string UserOID) {
            string tablename = DAWinEvvirenTables.BRAGOGebuehren.ToString();
            string SqlSelect = "Select * from " + tablename;
            // Null and empty UserOID are treated alike: there is no where clause and no parameter,
            // so all rows come back.
            if (!string.IsNullOrEmpty(UserOID)) SqlSelect += " where FK_Id IN ( @param1 )";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(true)) {
                try {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(UserOID)) {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "param1";
                        // A string in any format other than a GUID throws and is turned into a
                        // SolletorException after the rollback.
                        p1.Value = new Guid(UserOID);
                        p1.DbType = DbType.Guid;
                        command.Parameters.Add(p1);
                    }
                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    // Only Update gets a command builder on the adapter, before the transaction is
                    // set on its commands.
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
                            // The write uses the caller's ds, not dsret; the fresh dsret is what
                            // gets returned, so an update hands back an empty DataSet.
                            DADataFactory.IndividualUpdate(serverInfo, adapter, ds, tablename.ToString());
                            break;
                        default:
                            break;
                    }
                    // Commit runs only after the fill or update has finished without an exception,
                    // and only when InstantCommit is set.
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
