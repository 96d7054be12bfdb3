/*
 * Provides read and write access to the table named by DAWinEvvirenTables.KeySMSNachricht. One
 * static ServerInfo, defaulted to DAServerInfo.WinEvvirenServerInfo by the static constructor,
 * decides which server DADataFactory targets. Select composes SELECT * with an optional
 * single-GUID FK_Id filter, then fills a new DataSet or applies updates from ds within one
 * SolletorTransaction. Failures roll back when owned and become SolletorException.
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
	public class DAKeySMSNachricht
	{  
	    /// <summary>
	    /// Static, so one value serves every caller of this class.
	    /// </summary>
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeySMSNachricht.serverInfo;
            }
            set
            {
                DAKeySMSNachricht.serverInfo = value;
            }
        }
        static DAKeySMSNachricht()
		{
            if (DAKeySMSNachricht.serverInfo == null)
            {
                DAKeySMSNachricht.serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
            
		}

		/// <summary>
		/// ds is only read for Update; for Select it may be null.
		/// </summary>
		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeySMSNachricht.ToString();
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
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeySMSNachricht.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeySMSNachricht.serverInfo);                     
						// Given without the @ prefix that appears in the query text.
						parameter.ParameterName = "param1";
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeySMSNachricht.serverInfo , myCommand);
	                
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeySMSNachricht.serverInfo, myAdapter);
					}
					
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					// Select fills retVal under the table name; Update writes ds and leaves retVal
					// empty.
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeySMSNachricht.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							retVal = new DataSet();
							DADataFactory.IndividualUpdate ( DAKeySMSNachricht.serverInfo, myAdapter, ds, table.ToString());
							break;		
					}

					if (myTransaction.InstantCommit)
					{
						myTransaction.Commit();
					}
				}
				catch(Exception ex)
				{
					// Rollback is skipped when InstantCommit is false; the exception is wrapped
					// either way.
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
