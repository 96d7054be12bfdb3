/*
 * Accesses the table named by DAWinEvvirenTables.KeySachkontoBuchungstext through DADataFactory.
 * The static constructor sets the shared ServerInfo to DAServerInfo.WinEvvirenServerInfo, and the
 * ServerInfo property can swap it for all later calls. Select builds the SQL, optionally adds an
 * FK_Id GUID parameter, builds the adapter, and runs a fill or update inside a new
 * SolletorTransaction. It returns a DataSet or null and converts any exception into
 * SolletorException.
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
	public class DAKeySachkontoBuchungstext
	{  
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeySachkontoBuchungstext.serverInfo;
            }
            set
            {
                DAKeySachkontoBuchungstext.serverInfo = value;
            }
        }
        static DAKeySachkontoBuchungstext()
		{
            if (DAKeySachkontoBuchungstext.serverInfo == null)
            {
                DAKeySachkontoBuchungstext.serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
            
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeySachkontoBuchungstext.ToString();
			string sSQL    = "Select * from " + table;
			if (!String.IsNullOrEmpty(UserOID))
			{
				// Only one FK_Id is matched even though IN is used.
				sSQL+= " where FK_Id IN ( @param1 )";
			}
			
			DataSet retVal = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeySachkontoBuchungstext.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeySachkontoBuchungstext.serverInfo);                     
						parameter.ParameterName = "param1";
						// Guid parsing accepts only GUID text; anything else throws and is handled
						// by the catch below.
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeySachkontoBuchungstext.serverInfo , myCommand);
	                
					// The command builder is attached only for Update and before the adapter is
					// bound to the transaction.
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeySachkontoBuchungstext.serverInfo, myAdapter);
					}
					
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeySachkontoBuchungstext.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							retVal = new DataSet();
							// Rows in ds are sent back to the table; retVal is returned empty.
							DADataFactory.IndividualUpdate ( DAKeySachkontoBuchungstext.serverInfo, myAdapter, ds, table.ToString());
							break;		
					}

					// A successful call commits here only when InstantCommit is true.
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
