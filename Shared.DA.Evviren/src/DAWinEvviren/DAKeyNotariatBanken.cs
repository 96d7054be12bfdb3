/*
 * Loads and saves rows of the table named by DAWinEvvirenTables.KeyNotariatBanken. A static
 * ServerInfo, set to DAServerInfo.WinEvvirenServerInfo on first use, tells DADataFactory which
 * server to build commands, parameters and adapters for. Select turns the enum name into the table
 * name, adds an FK_Id filter when a GUID string is given, and runs fill or update inside a fresh
 * SolletorTransaction. Errors surface as SolletorException.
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
	public class DAKeyNotariatBanken
	{  
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeyNotariatBanken.serverInfo;
            }
            set
            {
                DAKeyNotariatBanken.serverInfo = value;
            }
        }
        /// <summary>
        /// The field starts null, so this always sets the default on first use of the class; later
        /// assignments through ServerInfo replace it.
        /// </summary>
        static DAKeyNotariatBanken()
		{
            if (DAKeyNotariatBanken.serverInfo == null)
            {
                DAKeyNotariatBanken.serverInfo = DAServerInfo.WinEvvirenServerInfo ;
            }
            
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeyNotariatBanken.ToString();
			string sSQL    = "Select * from " + table;
			if (!String.IsNullOrEmpty(UserOID))
			{
				// IN with a single parameter matches exactly one FK_Id value.
				sSQL+= " where FK_Id IN ( @p )";
			}
			
			DataSet retVal = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeyNotariatBanken.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeyNotariatBanken.serverInfo);                     
						parameter.ParameterName = "@p";
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeyNotariatBanken.serverInfo , myCommand);
	                
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeyNotariatBanken.serverInfo, myAdapter);
					}
					
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					// A statement other than Select or Update leaves retVal null, and that null is
					// still committed and returned.
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeyNotariatBanken.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							retVal = new DataSet();
							DADataFactory.IndividualUpdate ( DAKeyNotariatBanken.serverInfo, myAdapter, ds, table.ToString());
							break;		
					}

					if (myTransaction.InstantCommit)
					{
						myTransaction.Commit();
					}
				}
				catch(Exception ex)
				{
					// Rollback mirrors the commit rule: only when InstantCommit is true.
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
