using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAInsoEvviren
{
    /// <summary>
    /// Summary description for DAArbeitnehmerForderungen.
    /// </summary>
    public class DAArbeitnehmerForderungen
    {
        private static ServerInfo serverInfo;
        /// <summary>
        /// Property to persist current connection of the DataAccess to support nUnit Tests 
        /// </summary>
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }


        static DAArbeitnehmerForderungen()
        {
            serverInfo = DAServerInfo.InsoEvvirenServerInfo;

            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.InsoEvvirenServerInfo;
            }
        }
    
        /// <summary>
        /// Reads or writes the whole ArbeitnehmerForderungen table in a transaction of its own. A
        /// null UserOID reads every row; otherwise UserOID must parse as a GUID, and a malformed
        /// value ends in SolletorException.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            // The member name doubles as table name and DataTable name, e.g. "Select * from
            // ArbeitnehmerForderungen"; renaming it changes the queried table.
            string tablename = DAInsoEvvirenTables.ArbeitnehmerForderungen.ToString();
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

                    // Any other SqlEnum value touches nothing and returns null.
                    switch (statement)
                    {
                        case SqlEnum.SelectStatements:
                            dsReturn = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, da, dsReturn, tablename.ToString());
                            break;
                        case SqlEnum.UpdateStatements:
                            dsReturn = new DataSet();
                            // Changes come from ds, which needs a table of that name; the caller
                            // receives a new empty DataSet.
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
