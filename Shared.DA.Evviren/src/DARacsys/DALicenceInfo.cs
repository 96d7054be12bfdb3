/*
 * Reads the whole LicenceInfo table or writes a changed DataSet back to it, without any filter. A
 * SolletorTransaction on the class-wide serverInfo wraps the work: command and adapter come from
 * DADataFactory, then a new DataSet is filled for SELECT or ds is written for UPDATE.
 */
using System;
using System.Data;
using Shared.DA.DataFactory;
using Shared.DA.Common;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DARacsys
{
    public class DALicenceInfo
    {
        /// <summary>
        /// Static and shared by all calls; a value set through ServerInfo applies to every later
        /// call on this class.
        /// </summary>
        private static ServerInfo serverInfo = null;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }
        static DALicenceInfo()
        {
            serverInfo = DAServerInfo.RacsysServerInfo;
        }

        /// <summary>
        /// ds is optional because only UPDATE reads it; calling UPDATE without ds passes null on to
        /// the adapter update.
        /// </summary>
        public static DataSet SelectLicenceInfo(Shared.DA.Common.SqlEnum statement, DataSet ds = null)
        {
            string DBTableName = DARacsysTables.LicenceInfo.ToString();
            string strSql = "Select * from " + DBTableName;

            DataSet retDs = null;
            using (SolletorTransaction rta = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSql, rta.Connection, rta.Transaction);
                    IDbDataAdapter Adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    // A command builder is attached only when statement is UPDATE.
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
                            // The caller gets a new empty DataSet after UPDATE, not ds; a
                            // statement other than SELECT or UPDATE yields null.
                            retDs = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, Adapter, ds, DBTableName.ToString());
                            break;
                    }

                    // Nothing is committed here unless InstantCommit is set; the catch rolls back
                    // under the same rule and rethrows as SolletorException.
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
