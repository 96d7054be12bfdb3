/*
 * Reads or writes the table named by DAWinEvvirenTables.BarcodeInfo through one static Select
 * method. The method builds the select text with an optional FK_Id filter and obtains the command,
 * parameter and adapter from DADataFactory using the shared static serverInfo. It then either
 * fills a new DataSet or updates the table from ds inside a SolletorTransaction. The static
 * constructor presets serverInfo, and ServerInfo replaces it for later calls.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
namespace Shared.DA.Evviren.DAWinEvviren {
    public class DABarcodeInfo {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DABarcodeInfo() {
            if (serverInfo == null) {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string UserOID) {
            string tablename = DAWinEvvirenTables.BarcodeInfo.ToString();
            string SqlSelect = "Select * from " + tablename;
            // Here the placeholder is @p, and the parameter below carries the same name, "@p".
            if (!string.IsNullOrEmpty(UserOID)) SqlSelect += " where FK_Id IN ( @p )";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(true)) {
                try {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(UserOID)) {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "@p";
                        // A UserOID that is not a GUID throws a FormatException here, which the
                        // catch below turns into a SolletorException.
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
                            // Select fills dsret with a table named by tablename; ds plays no
                            // part.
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
                    // Rollback runs only under InstantCommit; either way, the error is wrapped
                    // with the original as the inner exception.
                    if (rt.InstantCommit) {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            // null is returned for SqlEnum values other than Select and Update.
            return dsret;
        }

    }
}
