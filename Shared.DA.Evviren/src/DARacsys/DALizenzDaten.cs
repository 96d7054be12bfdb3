/*
 * Reads or writes the LizenzDaten table, optionally limited to rows whose FK_Id matches one Guid
 * given as text. The method builds the SQL and its single parameter, opens a SolletorTransaction
 * on the class-wide serverInfo, creates command and adapter through DADataFactory, and then either
 * fills a new DataSet for SELECT or writes ds back for UPDATE.
 */
using System;
using System.Data;
using Shared.DA.DataFactory;
using Shared.DA.Common;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DARacsys
{
    public class DALizenzDaten
    {
        /// <summary>
        /// Static and shared by every call; assigning ServerInfo changes the server for all later
        /// calls on this class.
        /// </summary>
        private static ServerInfo serverInfo = null;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }
        static DALizenzDaten()
        {
            serverInfo = DAServerInfo.RacsysServerInfo;
        }

        /// <summary>
        /// Reads the rows for one user ID given as text, or writes ds back. A null ID reads the
        /// whole table. The text must parse as a Guid: a bad value throws inside the try and is
        /// rethrown as SolletorException, rolling back an instantly committed transaction.
        /// </summary>
        public static DataSet SelectLizenzDaten(Shared.DA.Common.SqlEnum statement, DataSet ds, string UserOID)
        {
            string DBTableName = DARacsysTables.LizenzDaten.ToString();
            string strSql = "Select * from " + DBTableName;
            // IsNullOrEmpty is used, so an empty string reads the whole table exactly as null
            // does.
            if (!string.IsNullOrEmpty(UserOID))
            {
                // The IN list holds one parameter only, so it behaves as an equality test on
                // FK_Id.
                strSql += " where FK_Id IN ( @param1 )";
            }

            DataSet retDs = null;
            using (SolletorTransaction rta = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSql, rta.Connection, rta.Transaction);
                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "param1";
                        // Parsing happens after the transaction is open, so a malformed text goes
                        // through the catch below.
                        param1.Value = new Guid(UserOID);
                        param1.DbType = System.Data.DbType.Guid;
                        command.Parameters.Add(param1);
                    }

                    IDbDataAdapter Adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    // Only UPDATE attaches a command builder to the adapter.
                    if (statement == Shared.DA.Common.SqlEnum.UPDATE)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, Adapter);
                    }

                    DADataFactory.SetTransactionCommands(Adapter, rta.Transaction);
                    switch (statement)
                    {
                        case Shared.DA.Common.SqlEnum.SELECT:
                            retDs = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, Adapter, retDs, DBTableName.ToString());
                            break;
                        case Shared.DA.Common.SqlEnum.UPDATE:
                            retDs = new DataSet();
                            // UPDATE writes the changes held in ds and returns a new empty
                            // DataSet; a statement other than SELECT or UPDATE returns null.
                            DADataFactory.IndividualUpdate(serverInfo, Adapter, ds, DBTableName.ToString());
                            break;
                    }

                    // Commit, and rollback in the catch, run only when the transaction reports
                    // InstantCommit.
                    if (rta.InstantCommit == true)
                    {
                        rta.Commit();
                    }
                }
                catch (Exception ex)
                {
                    if (rta.InstantCommit == true)
                    {
                        rta.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }

            return retDs;
        }
    }
}
