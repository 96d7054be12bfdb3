/*
 * Loads rows of the table that DAWinEvvirenTables.AppPersonen names, or writes a caller's changed
 * rows back to it, through the single static method Select. Select builds the SQL text, binds an
 * optional GUID filter and runs everything inside a SolletorTransaction. It creates commands and
 * adapters through DADataFactory with the shared static serverInfo, which the static constructor
 * sets and the ServerInfo property can replace.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
namespace Shared.DA.Evviren.DAWinEvviren {
    public class DAAppPersonen  {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// Runs before the first use of ServerInfo or Select, so serverInfo is still null here; a
        /// later assignment through the setter replaces this default.
        /// </summary>
        static DAAppPersonen() {
            if (serverInfo == null) {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string UserOID) {
            string tablename = DAWinEvvirenTables.AppPersonen.ToString();
            string SqlSelect = "Select * from " + tablename;
            // A null or empty UserOID keeps the bare "Select * from " plus tablename and returns
            // every row; any other value filters FK_Id against one GUID.
            if (!string.IsNullOrEmpty(UserOID)) SqlSelect += " where FK_Id IN ( @param1 )";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(true)) {
                try {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(UserOID)) {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "param1";
                        // new Guid throws for text not in GUID form; because this is inside the
                        // try, the error ends in the catch below.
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
                    if (rt.InstantCommit) {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            // Select yields the filled DataSet, Update a new empty DataSet rather than ds, and any
            // other SqlEnum value null.
            return dsret;
        }

    }
}
