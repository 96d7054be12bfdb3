/*
 * Reads or writes the table named by DAWinEvvirenTables.BuHaJournal through the static Select
 * method, optionally restricted to one Buchungsjahr value passed as a string. Select builds the
 * SQL text and opens a SolletorTransaction constructed with serverInfo. It obtains the command,
 * parameter and adapter from DADataFactory with that same serverInfo. The static constructor
 * presets serverInfo, and ServerInfo can replace it for later calls.
 */
using System;
using System.Linq;
using Shared.DA.DataFactory;
using Shared.Bl.Common;
using Shared.DA.Common;
using System.Data;

namespace Shared.DA.Evviren.DAWinEvviren
{
    public class DABuHaJournal
    {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DABuHaJournal()
        {
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string year)
        {
            string tablename = DAWinEvvirenTables.BuHaJournal.ToString();
            string SqlSelect = "Select * from " + tablename;
            // A null or empty year reads the whole journal; otherwise only rows whose Buchungsjahr
            // equals the given text are read.
            if (!string.IsNullOrEmpty(year)) SqlSelect += " where Buchungsjahr = @p1 ";

            DataSet dsret = null;
            using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SqlSelect, rt.Connection, rt.Transaction);
                    if (!string.IsNullOrEmpty(year))
                    {
                        IDbDataParameter p1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        p1.ParameterName = "p1";
                        // year is bound as given, with DbType.String and no parsing, so any text
                        // is accepted and compared against Buchungsjahr by the database.
                        p1.Value = year;
                        p1.DbType = DbType.String;
                        command.Parameters.Add(p1);
                    }
                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
                    DADataFactory.SetTransactionCommands(adapter, rt.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Select:
                            dsret = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, adapter, dsret, tablename.ToString());
                            break;
                        case SqlEnum.Update:
                            dsret = new DataSet();
                            // Rows of ds are written back; the returned dsret is new and empty.
                            DADataFactory.IndividualUpdate(serverInfo, adapter, ds, tablename.ToString());
                            break;
                        default:
                            break;
                    }
                    if (rt.InstantCommit)
                    {
                        rt.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // Rolls back only under InstantCommit, then wraps ex in a SolletorException.
                    if (rt.InstantCommit)
                    {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            // Returns null for any SqlEnum value other than Select or Update.
            return dsret;
        }
    }
}
