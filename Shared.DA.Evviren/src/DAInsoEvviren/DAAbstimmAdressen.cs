using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAInsoEvviren
{
    /// <summary>
    /// Summary description for DAAbstimmAdressen.
    /// </summary>
    public class DAAbstimmAdressen
    {
        /// <summary>
        /// Property for easy Unittesting 
        /// </summary>
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }
        /// <summary>
        /// Static and shared by every caller; assigning ServerInfo sends all later calls of this
        /// class to another server.
        /// </summary>
        private static ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;

        /// <summary>
        /// Reads or writes the whole AbstimmAdressen table. A null or empty UserOID reads every row;
        /// otherwise it must parse as a GUID, and a malformed value ends in SolletorException.
        /// </summary>
        public static DataSet SelectUserByUserOID(SqlEnum statement, DataSet ds, string UserOID)
        {
            // The member name doubles as table name and DataTable name, e.g. "Select * from
            // AbstimmAdressen".
            string tablename = DAInsoEvvirenTables.AbstimmAdressen.ToString();
            string sqlstring = "Select * from " + tablename;

            if (!string.IsNullOrEmpty(UserOID))
            {
                sqlstring = sqlstring + " where FK_Id IN ( @param1 )";
            }

            DataSet dsReturn = null;
            using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand selectCommand;
                    selectCommand = DADataFactory.CreateIndividualCommand(serverInfo, sqlstring, rt.Connection, rt.Transaction);

                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter dbParameter = DADataFactory.CreateIndividualParameter(serverInfo);
                        dbParameter.ParameterName = "param1";
                        dbParameter.Value = new Guid(UserOID);
                        dbParameter.DbType = DbType.Guid;

                        selectCommand.Parameters.Add(dbParameter);
                    }

                    IDbDataAdapter da;
                    da = DADataFactory.CreateIndividualAdapter(serverInfo, selectCommand);

                    // Insert, update and delete commands are only needed when writing back.
                    if (statement == SqlEnum.UpdateStatements)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, da);

                    DADataFactory.SetTransactionCommands(da, rt.Transaction);

                    // Any other SqlEnum value does nothing and returns null.
                    switch (statement)
                    {
                        case SqlEnum.SelectStatements:
                            dsReturn = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, da, dsReturn, tablename.ToString());
                            break;
                        case SqlEnum.UpdateStatements:
                            dsReturn = new DataSet();
                            // Changes are taken from ds; the caller gets a new empty DataSet back.
                            DADataFactory.IndividualUpdate(serverInfo, da, ds, tablename.ToString());
                            break;
                    }

                    // Finished here only when rt commits instantly; otherwise its owner commits or
                    // rolls back.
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
            return dsReturn;
        }

    }
}
