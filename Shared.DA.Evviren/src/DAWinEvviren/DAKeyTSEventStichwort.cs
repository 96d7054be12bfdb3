/*
 * Reads and writes the table named by DAWinEvvirenTables.KeyTSEventStichwort. A class-wide
 * ServerInfo, defaulted to DAServerInfo.WinEvvirenServerInfo, feeds each DADataFactory call.
 * Select prepares SELECT * with an optional FK_Id GUID filter and runs it in a fresh
 * SolletorTransaction. It then fills a new DataSet or pushes the caller's changes back. Errors
 * trigger a rollback when the transaction commits instantly and are rethrown as SolletorException.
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
	public class DAKeyTSEventStichwort
	{  
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeyTSEventStichwort.serverInfo;
            }
            set
            {
                DAKeyTSEventStichwort.serverInfo = value;
            }
        }
        /// <summary>
        /// The field is still null when this runs, so the WinEvviren default is always applied at
        /// first use.
        /// </summary>
        static DAKeyTSEventStichwort()
		{
            if (DAKeyTSEventStichwort.serverInfo == null)
            {
                DAKeyTSEventStichwort.serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
            
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeyTSEventStichwort.ToString();
			string sSQL    = "Select * from " + table;
			if (!String.IsNullOrEmpty(UserOID))
			{
				// Without a UserOID every row of the table is returned.
				sSQL+= " where FK_Id IN ( @param1 )";
			}
			
			DataSet retVal = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeyTSEventStichwort.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeyTSEventStichwort.serverInfo);                     
						parameter.ParameterName = "param1";
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					// The adapter wraps myCommand, so it uses the filter built above.
					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeyTSEventStichwort.serverInfo , myCommand);
	                
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeyTSEventStichwort.serverInfo, myAdapter);
					}
					
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					// Statements other than Select and Update do nothing and return null after the
					// commit.
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeyTSEventStichwort.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							retVal = new DataSet();
							DADataFactory.IndividualUpdate ( DAKeyTSEventStichwort.serverInfo, myAdapter, ds, table.ToString());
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

				// Returned inside the using block; the transaction is disposed after the value is
				// handed back.
				return retVal;
			}
		}
	}
}
