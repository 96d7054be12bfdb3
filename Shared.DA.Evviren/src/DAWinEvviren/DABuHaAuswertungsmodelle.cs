/*
 * Gives access to the table named by DAWinEvvirenTables.BuHaAuswertungsmodelle through the static
 * Select method. The method either reads rows into a new DataSet or saves the changed rows of a
 * caller's DataSet. Each call makes its own SolletorTransaction and builds the select text with an
 * optional FK_Id filter on a single GUID. It obtains the command, parameter and adapter from
 * DADataFactory with the static serverInfo, which the static constructor presets and ServerInfo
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
    public class DABuHaAuswertungsmodelle
    {
        static private ServerInfo serverInfo;
        static public ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// serverInfo is still null on first use, so this always installs the WinEvviren default;
        /// assigning ServerInfo afterwards overrides it for all calls.
        /// </summary>
        static DABuHaAuswertungsmodelle()
        {
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        static public DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            string tablename = DAWinEvvirenTables.BuHaAuswertungsmodelle.ToString();
            string SqlSelect = "Select * from " + tablename;
            // Without a UserOID the whole table is read; with one, only rows whose FK_Id matches
            // it are read, bound through the parameter named "@p".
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
                        // Throws for a string that is not a GUID; the catch below rolls back and
                        // wraps the error in a SolletorException.
                        p1.Value = new Guid(UserOID);
                        p1.DbType = DbType.Guid;
                        command.Parameters.Add(p1);
                    }
                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    // A command builder is attached only for Update.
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
                            // ds supplies the rows to write; dsret is returned new and empty.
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
                    if (rt.InstantCommit)
                    {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            // Other SqlEnum values skip both branches and return null.
            return dsret;
        }
    }
}
