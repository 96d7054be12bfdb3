/*
 * Gives Select and Update access to the table named by DAWinEvvirenTables.KeyNotarWegen. The
 * static constructor points the shared ServerInfo at DAServerInfo.WinEvvirenServerInfo, and the
 * ServerInfo property can swap it for all later calls. Each Select call opens its own
 * SolletorTransaction, creates command, optional GUID parameter and adapter from DADataFactory,
 * then fills or updates by table name. Exceptions are rethrown as SolletorException after an
 * optional rollback.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Resources;

using Shared.BOHandler;
using Shared.Bl.Common;
using Shared.Common;
using Shared.DA.DataFactory;
using Shared.DA.Common;
using Shared;
using Shared.DA.Evviren;
using Shared.DA.Common.DAWinEvviren;


namespace Shared.DA.Evviren.DAWinEvviren
{
	public class DAKeyNotarWegen
	{  
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeyNotarWegen.serverInfo;
            }
            set
            {
                DAKeyNotarWegen.serverInfo = value;
            }
        }
        static DAKeyNotarWegen()
		{
            if (DAKeyNotarWegen.serverInfo == null&&DAKeyNotarWegen.serverInfo==null)
            {
				DAKeyNotarWegen.serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
            
		}

		/// <summary>
		/// With a non-empty UserOID only rows whose FK_Id matches that GUID are read; null or ""
		/// selects all rows.
		/// </summary>
		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeyNotarWegen.ToString();
			string sSQL    = "Select * from " + table;
			if (!String.IsNullOrEmpty(UserOID))
			{
				sSQL+= " where FK_Id IN ( @param1 )";
			}
			
			DataSet retVal = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeyNotarWegen.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeyNotarWegen.serverInfo);                     
						// Named without the leading @ that the query text uses for the
						// placeholder.
						parameter.ParameterName = "param1";
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeyNotarWegen.serverInfo , myCommand);
	                
					// The command builder is attached only for Update, and before the adapter is
					// bound to the transaction.
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeyNotarWegen.serverInfo, myAdapter);
					}
					
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeyNotarWegen.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							// The returned DataSet stays empty on Update; the written rows come
							// from ds.
							retVal = new DataSet();
							DADataFactory.IndividualUpdate ( DAKeyNotarWegen.serverInfo, myAdapter, ds, table.ToString());
							break;		
					}

					if (myTransaction.InstantCommit)
					{
						myTransaction.Commit();
					}
				}
				catch(Exception ex)
				{
					if (myTransaction.InstantCommit)
					{
						myTransaction.Rollback();
					}
					// The original exception is kept as the inner exception.
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}

				return retVal;
			}
		}
	}
}
