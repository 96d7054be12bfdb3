/*
 * Gives Select access to the KeyRechnungsbezeichnung table through a ServerInfo that is shared by
 * the whole class. Each call opens a SolletorTransaction and creates a command for "Select * from"
 * the table, narrowed to one FK_Id Guid when a UserOID is given. The command goes into an adapter,
 * which either fills a fresh DataSet or saves the pending changes in ds. Failures are rolled back
 * when the transaction commits instantly, and they are rethrown as SolletorException.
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
	public class DAKeyRechnungsbezeichnung
	{  
	    /// <summary>
	    /// Holds the server for this class only; it starts as WinEvvirenServerInfo unless a caller
	    /// assigns ServerInfo.
	    /// </summary>
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeyRechnungsbezeichnung.serverInfo;
            }
            set
            {
                DAKeyRechnungsbezeichnung.serverInfo = value;
            }
        }
        static DAKeyRechnungsbezeichnung()
		{
            // Runs once, before the first access to the class, and sets the default server.
            if (DAKeyRechnungsbezeichnung.serverInfo == null)
            {
                DAKeyRechnungsbezeichnung.serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
            
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeyRechnungsbezeichnung.ToString();
			string sSQL    = "Select * from " + table;
			// The filter is added only for a non-empty UserOID. Otherwise every row of the table
			// is selected.
			if (!String.IsNullOrEmpty(UserOID))
			{
				sSQL+= " where FK_Id IN ( @p )";
			}
			
			DataSet retVal = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeyRechnungsbezeichnung.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeyRechnungsbezeichnung.serverInfo);                     
						parameter.ParameterName = "@p";
						// new Guid rejects strings that are not valid Guids; the FormatException
						// ends up wrapped in SolletorException by the catch.
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeyRechnungsbezeichnung.serverInfo , myCommand);
	                
					// Select needs no command builder. For Update, the builder creates the insert,
					// update and delete commands from the select text.
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeyRechnungsbezeichnung.serverInfo, myAdapter);
					}
					
					// Binds the adapter's commands to the open transaction, so the fill or update
					// takes part in the commit or rollback below.
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeyRechnungsbezeichnung.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							// The DataSet returned for Update is always empty. The caller's ds
							// carries the rows that are saved.
							retVal = new DataSet();
							DADataFactory.IndividualUpdate ( DAKeyRechnungsbezeichnung.serverInfo, myAdapter, ds, table.ToString());
							break;		
					}

					// If the transaction is not InstantCommit, the work is neither committed nor
					// rolled back here.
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
