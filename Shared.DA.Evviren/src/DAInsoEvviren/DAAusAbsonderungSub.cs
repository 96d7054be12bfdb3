using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Evviren.DAInsoEvviren
{
    /// <summary>
    /// Summary description for DAAusAbsonderungSub.
    /// </summary>
    public class DAAusAbsonderungSub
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


        static DAAusAbsonderungSub()
        {
            serverInfo = DAServerInfo.InsoEvvirenServerInfo;

            // Unlike its sibling classes, this one falls back to the Racsys server info when none
            // is set for InsoEvviren.
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.RacsysServerInfo;
            }
        }
    
        /// <summary>
        /// Reads or writes the whole AusAbsonderungSub table in its own transaction. A null UserOID
        /// reads every row; otherwise it must parse as a GUID, or SolletorException follows.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            // The member name doubles as table name and DataTable name, e.g. "Select * from
            // AusAbsonderungSub".
            string tablename = DAInsoEvvirenTables.AusAbsonderungSub.ToString();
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
                            // Changes come from ds; the caller receives a new empty DataSet.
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
