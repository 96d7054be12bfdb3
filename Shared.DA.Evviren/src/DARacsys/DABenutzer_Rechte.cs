/*
 * Reads or writes the Benutzer_Rechte table through one method that can filter by user and, within
 * that, by right. It builds the SQL text and its parameters from the two Guids in the same
 * nesting, opens a SolletorTransaction on the class-wide serverInfo, and fills a new DataSet for
 * SELECT or writes ds back for UPDATE. Commit and rollback happen only when the transaction
 * reports InstantCommit, and errors are rethrown as SolletorException.
 */
using System;
using System.Data;
using Shared.DA.DataFactory;
using Shared.DA.Common;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DARacsys
{
    public class DABenutzer_Rechte
    {
        /// <summary>
        /// Static and shared by every call; a value set through ServerInfo applies to all later
        /// calls on this class.
        /// </summary>
        private static ServerInfo serverInfo = null;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }
        static DABenutzer_Rechte()
        {
            serverInfo = DAServerInfo.RacsysServerInfo;
        }
        /// <summary>
        /// Column names of Benutzer_Rechte as constants for code reading the returned rows.
        /// </summary>
        public struct TableHeaders
        {
            public const string UserGUID = "Benutzer";
            public const string RightGUID = "Recht";
            public const string Value = "Wert";
        }

        /// <summary>
        /// Filters combine like this: an empty user reads all rows whatever right holds; a user
        /// with an empty right reads that user's rows; both set reads only rows matching both.
        /// Example: user A with Guid.Empty as right returns every Recht row of A.
        /// </summary>
        public static DataSet SelectBenutzer_Rechte(Shared.DA.Common.SqlEnum statement, DataSet ds, Guid user, Guid right)
        {
            string DBTableName = DARacsysTables.Benutzer_Rechte.ToString();
            string strSql = "Select * from " + DBTableName;
            if (user != Guid.Empty)
            {
                strSql += " where Benutzer IN ( @Benutzer)";
                // Nested under the user check, so a right Guid on its own never narrows the
                // select.
                if (right != Guid.Empty)
                {
                    strSql += "and Recht In ( @Recht )";
                }
            }

            DataSet retDs = null;
            using (SolletorTransaction rta = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSql, rta.Connection, rta.Transaction);
                    if (user != Guid.Empty)
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "Benutzer";
                        param1.Value = user;
                        param1.DbType = System.Data.DbType.Guid;
                        command.Parameters.Add(param1);
                        // The parameters follow the same nesting as the SQL text, so every
                        // placeholder in the text has exactly one parameter.
                        if (right != Guid.Empty)
                        {
                            IDbDataParameter param2 = DADataFactory.CreateIndividualParameter(serverInfo);
                            param2.ParameterName = "Recht";
                            param2.Value = right;
                            param2.DbType = System.Data.DbType.Guid;
                            command.Parameters.Add(param2);
                        }
                    }

                    IDbDataAdapter Adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    // A command builder is attached only for UPDATE.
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
                            // UPDATE writes the changes in ds and hands back a new empty DataSet;
                            // any other statement than SELECT or UPDATE returns null.
                            retDs = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, Adapter, ds, DBTableName.ToString());
                            break;
                    }

                    if (rta.InstantCommit == true)
                    {
                        rta.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // Rollback follows the same InstantCommit rule as commit; the original
                    // exception becomes the inner exception.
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
