/*
 * Handles database access to the table named by DAWinEvvirenTables.KeyNotariatMassebuchung. The
 * shared static ServerInfo, defaulted to DAServerInfo.WinEvvirenServerInfo, feeds every
 * DADataFactory call. Select builds the query, adds an optional FK_Id GUID parameter, then either
 * fills a new DataSet or updates from the caller's DataSet, all within one SolletorTransaction. On
 * error it rolls back when it owns the commit and throws SolletorException.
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
	public class DAKeyNotariatMassebuchung
	{  
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeyNotariatMassebuchung.serverInfo;
            }
            set
            {
                DAKeyNotariatMassebuchung.serverInfo = value;
            }
        }
        static DAKeyNotariatMassebuchung()
		{
            if (DAKeyNotariatMassebuchung.serverInfo == null)
            {
                DAKeyNotariatMassebuchung.serverInfo = DAServerInfo.WinEvvirenServerInfo;

            }
            
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeyNotariatMassebuchung.ToString();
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
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeyNotariatMassebuchung.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeyNotariatMassebuchung.serverInfo);                     
						parameter.ParameterName = "param1";
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					// The adapter takes myCommand as its select command, including any parameter
					// added above.
					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeyNotariatMassebuchung.serverInfo , myCommand);
	                
					// Only Update needs the command builder; a plain Select skips it.
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeyNotariatMassebuchung.serverInfo, myAdapter);
					}
					
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeyNotariatMassebuchung.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							retVal = new DataSet();
							DADataFactory.IndividualUpdate ( DAKeyNotariatMassebuchung.serverInfo, myAdapter, ds, table.ToString());
							break;		
					}

					// Committed only when this transaction commits instantly; the using block
					// disposes it after return or throw.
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
					// The German message states that a rollback was performed.
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}

				return retVal;
			}
		}
	}
}
