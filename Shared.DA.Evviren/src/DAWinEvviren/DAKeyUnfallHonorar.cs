/*
 * Reads and writes the table named by DAWinEvvirenTables.KeyUnfallHonorar. The shared static
 * ServerInfo starts as DAServerInfo.WinEvvirenServerInfo and can be replaced through the
 * ServerInfo property. Select builds SELECT * with an optional FK_Id filter on one GUID, creates
 * command and adapter from DADataFactory, and runs a fill or update within its own
 * SolletorTransaction. Any exception, including a malformed GUID, becomes SolletorException after
 * an optional rollback.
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
	public class DAKeyUnfallHonorar
	{  
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeyUnfallHonorar.serverInfo;
            }
            set
            {
                DAKeyUnfallHonorar.serverInfo = value;
            }
        }
        static DAKeyUnfallHonorar()
		{
            if (DAKeyUnfallHonorar.serverInfo == null)
            {
                DAKeyUnfallHonorar.serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
            
		}

		/// <summary>
		/// Example: statement Select with UserOID null returns every row in a new DataSet;
		/// statement Update writes ds and returns an empty DataSet.
		/// </summary>
		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeyUnfallHonorar.ToString();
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
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeyUnfallHonorar.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeyUnfallHonorar.serverInfo);                     
						parameter.ParameterName = "param1";
						parameter.Value = new Guid(UserOID);
						// The parameter value is a Guid, not the raw string, and is typed
						// DbType.Guid.
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeyUnfallHonorar.serverInfo , myCommand);
	                
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeyUnfallHonorar.serverInfo, myAdapter);
					}
					
					// Binds the adapter commands to the open transaction so the fill or update
					// joins it.
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeyUnfallHonorar.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							retVal = new DataSet();
							DADataFactory.IndividualUpdate ( DAKeyUnfallHonorar.serverInfo, myAdapter, ds, table.ToString());
							break;		
					}

					if (myTransaction.InstantCommit)
					{
						// Commits only when this transaction commits instantly.
						myTransaction.Commit();
					}
				}
				catch(Exception ex)
				{
					if (myTransaction.InstantCommit)
					{
						myTransaction.Rollback();
					}
					// The inner exception keeps the original error for callers.
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}

				return retVal;
			}
		}
	}
}
