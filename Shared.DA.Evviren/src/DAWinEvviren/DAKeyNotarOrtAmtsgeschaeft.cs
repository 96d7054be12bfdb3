/*
 * Reads or writes the table named by DAWinEvvirenTables.KeyNotarOrtAmtsgeschaeft through the
 * DADataFactory helpers, using one class-wide ServerInfo that defaults to
 * DAServerInfo.WinEvvirenServerInfo. Select builds a SELECT * query, optionally narrowed to rows
 * whose FK_Id equals one GUID, and runs it inside a new SolletorTransaction. It then either fills
 * a fresh DataSet or pushes the caller's changes back to the table. Failures are wrapped in a
 * SolletorException, with a rollback first when the transaction commits instantly.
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
	public class DAKeyNotarOrtAmtsgeschaeft
	{  
	    /// <summary>
	    /// Shared by every call; assigning ServerInfo redirects all later Select calls of this
	    /// class.
	    /// </summary>
	    private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get
            {
                return DAKeyNotarOrtAmtsgeschaeft.serverInfo;
            }
            set
            {
                DAKeyNotarOrtAmtsgeschaeft.serverInfo = value;
            }
        }
        static DAKeyNotarOrtAmtsgeschaeft()
		{
            if (DAKeyNotarOrtAmtsgeschaeft.serverInfo == null)
            {
                DAKeyNotarOrtAmtsgeschaeft.serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
            
		}

		/// <summary>
		/// statement picks the action: Select returns a filled DataSet, Update writes ds and
		/// returns an empty DataSet, and any other value returns null. A null or empty UserOID
		/// reads the whole table.
		/// </summary>
		public static DataSet Select(SqlEnum statement, DataSet ds, String UserOID)
		{
			string table = DAWinEvvirenTables.KeyNotarOrtAmtsgeschaeft.ToString();
			string sSQL    = "Select * from " + table;
			if (!String.IsNullOrEmpty(UserOID))
			{
				sSQL+= " where FK_Id IN ( @p )";
			}
			
			DataSet retVal = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand (DAKeyNotarOrtAmtsgeschaeft.serverInfo, sSQL, myTransaction.Connection, myTransaction.Transaction);
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter parameter = DADataFactory.CreateIndividualParameter ( DAKeyNotarOrtAmtsgeschaeft.serverInfo);                     
						parameter.ParameterName = "@p";
						// A string that is not a GUID makes the Guid constructor throw
						// FormatException, which the catch below turns into a SolletorException.
						parameter.Value = new Guid(UserOID);
						parameter.DbType = DbType.Guid;
						myCommand.Parameters.Add(parameter);
					}

					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter ( DAKeyNotarOrtAmtsgeschaeft.serverInfo , myCommand);
	                
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(DAKeyNotarOrtAmtsgeschaeft.serverInfo, myAdapter);
					}
					
					DADataFactory.SetTransactionCommands ( myAdapter, myTransaction.Transaction);
						
					switch (statement)
					{
						case SqlEnum.Select:
							retVal = new DataSet();
							DADataFactory.IndividualFill ( DAKeyNotarOrtAmtsgeschaeft.serverInfo, myAdapter , retVal, table.ToString());
							break;
						case SqlEnum.Update:
							retVal = new DataSet();
							DADataFactory.IndividualUpdate ( DAKeyNotarOrtAmtsgeschaeft.serverInfo, myAdapter, ds, table.ToString());
							break;		
					}

					// This method commits or rolls back only when InstantCommit is true; the using
					// block disposes the transaction either way.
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
