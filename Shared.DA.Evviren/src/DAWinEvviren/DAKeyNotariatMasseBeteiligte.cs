/*
 * Wraps the table named by DAWinEvvirenTables.KeyNotariatMasseBeteiligte in one static Select
 * method that serves both reading and writing. The server comes from a static ServerInfo that the
 * static constructor sets to DAServerInfo.WinEvvirenServerInfo unless something is already there.
 * Select composes SELECT * from the table, narrows it to one FK_Id when UserOID is given, and runs
 * the adapter inside its own SolletorTransaction. Failures are reported as SolletorException.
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
	public class DAKeyNotariatMasseBeteiligte
	{  
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeyNotariatMasseBeteiligte.serverInfo;
            }
            set
            {
                DAKeyNotariatMasseBeteiligte.serverInfo = value;
            }
        }
        static DAKeyNotariatMasseBeteiligte()
		{
            if (DAKeyNotariatMasseBeteiligte.serverInfo == null)
            {
                DAKeyNotariatMasseBeteiligte.serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
            
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			// Enum ToString yields the member name, which is used as the table name here and in
			// the fill and update calls.
			string table = DAWinEvvirenTables.KeyNotariatMasseBeteiligte.ToString();
			string sSQL    = "Select * from " + table;
			if (!String.IsNullOrEmpty(UserOID))
			{
				// For UserOID "" or null this clause is skipped, and the parameter block below is
				// skipped by the same test.
				sSQL+= " where FK_Id IN ( @param1 )";
			}
			
			DataSet retVal = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeyNotariatMasseBeteiligte.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeyNotariatMasseBeteiligte.serverInfo);                     
						parameter.ParameterName = "param1";
						// The value is parsed to a Guid and typed DbType.Guid, so malformed input
						// fails here rather than at the database.
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeyNotariatMasseBeteiligte.serverInfo , myCommand);
	                
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeyNotariatMasseBeteiligte.serverInfo, myAdapter);
					}
					
					// Binds the adapter's commands to the open transaction so fill and update run
					// inside it.
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeyNotariatMasseBeteiligte.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							retVal = new DataSet();
							// Changes from ds are written; the freshly created retVal is returned
							// empty.
							DADataFactory.IndividualUpdate ( DAKeyNotariatMasseBeteiligte.serverInfo, myAdapter, ds, table.ToString());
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
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}

				return retVal;
			}
		}
	}
}
