/*
 * Reads or writes the table named by DAWinEvvirenTables.WebVersicherung on a server that defaults
 * to WinEvviren. Select can narrow rows to one FK_Id taken from UserOID. It builds its command and
 * adapter with DADataFactory and the static serverInfo, inside a SolletorTransaction. It then
 * fills a new DataSet or writes the caller's DataSet back. Errors come back as SolletorException.
 */
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAWinEvviren
{
    public class DAWebVersicherung
    {
        /// <summary>
        /// One static value for the whole process; assigning ServerInfo redirects every later
        /// Select.
        /// </summary>
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        static DAWebVersicherung()
        {
            // A static constructor runs once, before first use, so this fills in the WinEvviren
            // default before any setter call can happen.
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }

        /// <summary>
        /// Select yields a new filled DataSet; Update writes the changes held in ds and yields a
        /// new empty DataSet; other statement values yield null.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            string storedProceduresName = DAWinEvvirenTables.WebVersicherung.ToString();
            string strSelectWhere = "Select * from " + storedProceduresName;

            // Null or "" selects all rows; otherwise one Guid is bound as p under the same test
            // further down.
            if (!string.IsNullOrEmpty(UserOID))
            {
                strSelectWhere += " where FK_Id IN ( @p )";
            }


            DataSet tempDS = null;

            // Only the flag is passed to the transaction; serverInfo reaches the command,
            // parameter and adapter through the factory calls.
            using (SolletorTransaction transaction = new SolletorTransaction(true))
            {
                try
                {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSelectWhere, transaction.Connection, transaction.Transaction);

                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter parameter = DADataFactory.CreateIndividualParameter(serverInfo);
                        parameter.ParameterName = "p";
                        // The Guid constructor throws on a string that is not a GUID; the catch
                        // turns that into SolletorException.
                        parameter.Value = new Guid(UserOID);
                        parameter.DbType = DbType.Guid;
                        command.Parameters.Add(parameter);
                    }

                    IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);

                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
                    }

                    DADataFactory.SetTransactionCommands(adapter, transaction.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Select: tempDS = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, adapter, tempDS, storedProceduresName.ToString());
                            break;
                        case SqlEnum.Update: tempDS = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, adapter, ds, storedProceduresName.ToString());
                            break;
                    }

                    // Commit here and Rollback below happen only when InstantCommit is true.
                    if (transaction.InstantCommit)
                    {
                        transaction.Commit();
                    }
                }
                catch (Exception e)
                {
                    if (transaction.InstantCommit)
                    {
                        transaction.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }

            return tempDS;
        }
    }
}
