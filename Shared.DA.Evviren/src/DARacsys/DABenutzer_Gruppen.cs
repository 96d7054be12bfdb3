/*
 * Reads or writes the Benutzer_Gruppen table through one method that follows the same steps as the
 * other data-access classes here. It builds the SQL, adding a BenutzerLink filter when a non-empty
 * Guid is given, and opens a SolletorTransaction on the class-wide serverInfo. It then fills a new
 * DataSet for SELECT or writes ds back for UPDATE, committing or rolling back only when the
 * transaction reports InstantCommit.
 */
using System;
using System.Data;
using Shared.DA.DataFactory;
using Shared.DA.Common;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DARacsys
{
    public class DABenutzer_Gruppen
    {
        /// <summary>
        /// Static and shared by all calls; assigning ServerInfo changes the server for every later
        /// call on this class.
        /// </summary>
        private static ServerInfo serverInfo = null;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }
        static DABenutzer_Gruppen()
        {
            serverInfo = DAServerInfo.RacsysServerInfo;
        }
        /// <summary>
        /// Column names of Benutzer_Gruppen as constants for code that reads the returned rows.
        /// </summary>
        public struct TableHeaders
        {
            public const string UserGUID = "BenutzerLink";
            public const string GroupGUID = "GruppeLink";
        }

        /// <summary>
        /// Guid.Empty reads all rows. The IN list holds one parameter only, so it acts as an
        /// equality test on BenutzerLink.
        /// </summary>
        public static DataSet SelectBenutzer_Gruppen(Shared.DA.Common.SqlEnum statement, DataSet ds, Guid userLink)
        {
            string DBTableName = DARacsysTables.Benutzer_Gruppen.ToString();
            string strSql = "Select * from " + DBTableName;
            if (userLink != Guid.Empty)
            {
                strSql += " where BenutzerLink IN ( @BenutzerLink )";
            }

            DataSet retDs = null;
            using (SolletorTransaction rta = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSql, rta.Connection, rta.Transaction);
                    if (userLink != Guid.Empty)
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "BenutzerLink";
                        param1.Value = userLink;
                        param1.DbType = System.Data.DbType.Guid;
                        command.Parameters.Add(param1);
                    }

                    IDbDataAdapter Adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    if (statement == Shared.DA.Common.SqlEnum.UPDATE)
                    {
                        // Only UPDATE attaches a command builder to the adapter.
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
                            // UPDATE writes the changes held in ds and returns a new empty
                            // DataSet; a statement other than SELECT or UPDATE returns null.
                            retDs = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, Adapter, ds, DBTableName.ToString());
                            break;
                    }

                    // Without InstantCommit nothing is committed here; any failure is rethrown as
                    // SolletorException with the cause as its inner exception.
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
