/*
 * Reads and writes the table named by DAWinEvvirenTables.BuHaErloesstellen through one static
 * method, Select. The statement argument decides between filling a new DataSet from a select-all
 * statement, optionally filtered by FK_Id, and writing the rows of ds back to that table.
 * Everything runs in a SolletorTransaction. The command, parameter and adapter are built by
 * DADataFactory from the static serverInfo, which the static constructor presets and ServerInfo
 * can replace.
 */
using System;
using System.Linq;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
using Shared.DA.Common;
using System.Data;

namespace Shared.DA.Evviren.DAWinEvviren
{
    public class DABuHaErloesstellen
    {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DABuHaErloesstellen()
        {
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            string tablename = DAWinEvvirenTables.BuHaErloesstellen.ToString();
            string SqlSelect = "Select * from " + tablename;
            // The same null-or-empty test guards both the where clause and the parameter below, so
            // the text and the bound parameters match in both cases.
            if (!string.IsNullOrEmpty(UserOID)) SqlSelect += " where FK_Id IN ( @p )";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(true))
            {
                try
                {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "@p";
                        // A malformed id throws here, inside the try, so it is handled like any
                        // other database failure: rollback, then a SolletorException.
                        p1.Value = new Guid(UserOID);
                        p1.DbType = DbType.Guid;
                        command.Parameters.Add(p1);
                    }
                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
                    // Puts the adapter's commands into rt.Transaction, after the optional command
                    // builder.
                    DADataFactory.SetTransactionCommands(adapter, rt.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Select:
                            dsret = new DataSet();
                            // Fills a table named by tablename in dsret; ds is not read here.
                            DADataFactory.IndividualFill(serverInfo, adapter, dsret, tablename.ToString());
                            break;
                        case SqlEnum.Update:
                            dsret = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, adapter, ds, tablename.ToString());
                            break;
                        default:
                            break;
                    }
                    // Commit runs only when the work above threw nothing and InstantCommit is set.
                    if (rt.InstantCommit)
                    {
                        rt.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception comes here, whether from parsing, filling or updating. It is
                    // rolled back under InstantCommit and rethrown as a SolletorException with ex
                    // inside.
                    if (rt.InstantCommit)
                    {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            return dsret;
        }
    }
}
