/*
 * Reads or writes the KeyNotarvertreter table through the DADataFactory helpers, using one
 * class-wide ServerInfo. Select builds a "Select * from" query, optionally filtered by one Guid on
 * FK_Id, and runs it inside a SolletorTransaction. The statement argument chooses between filling
 * a new DataSet and writing the changes held in ds back to the table. The static constructor sets
 * a default server, and the ServerInfo property can replace it for every later call.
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
	public class DAKeyNotarvertreter
	{  
	    /// <summary>
	    /// Shared by all calls to Select, so a value set through ServerInfo affects every caller of
	    /// this class.
	    /// </summary>
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeyNotarvertreter.serverInfo;
            }
            set
            {
                DAKeyNotarvertreter.serverInfo = value;
            }
        }
        static DAKeyNotarvertreter()
		{
            // Gives the class DAServerInfo.WinEvvirenServerInfo as its server the first time it is
            // used.
            if (DAKeyNotarvertreter.serverInfo == null)
            {
				DAKeyNotarvertreter.serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
            
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeyNotarvertreter.ToString();
			string sSQL    = "Select * from " + table;
			// A null or empty UserOID leaves the query unfiltered, so the whole table is read or
			// used as the update source.
			if (!String.IsNullOrEmpty(UserOID))
			{
				sSQL+= " where FK_Id IN ( @p )";
			}
			
			DataSet retVal = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeyNotarvertreter.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeyNotarvertreter.serverInfo);                     
						parameter.ParameterName = "@p";
						// A UserOID that is not a Guid string throws here, and the catch below
						// wraps that in SolletorException.
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeyNotarvertreter.serverInfo , myCommand);
	                
					if (statement == SqlEnum.Update)
					{
						// The command builder is attached only for updates; it derives the write
						// commands for ds from the select command already on the adapter.
						DADataFactory.CreateIndividualCommandBuilder(DAKeyNotarvertreter.serverInfo, myAdapter);
					}
					
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeyNotarvertreter.serverInfo, myAdapter , retVal, table.ToString());
							break;
						// Update returns an empty DataSet because the rows written come from ds.
						// Any statement other than Select or Update matches no case, and null is
						// returned.
						case SqlEnum.Update:
							retVal = new DataSet();
							DADataFactory.IndividualUpdate ( DAKeyNotarvertreter.serverInfo, myAdapter, ds, table.ToString());
							break;		
					}

					if (myTransaction.InstantCommit)
					{
						myTransaction.Commit();
					}
				}
				catch(Exception ex)
				{
					// Rollback, like commit, happens only when the transaction reports
					// InstantCommit.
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
