/*
 * Loads or saves IbuKonto rows through one static Select method. A select-all statement, filtered
 * to one FK_Id when UserOID is given, runs in a SolletorTransaction on the shared serverInfo. The
 * method then fills a new DataSet, or for UPDATE writes ds back through an adapter with a command
 * builder. Failures inside the try are rethrown as SolletorException.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Shared.DA.Evviren.DAInsoEvviren
{
	public class DAIbuKonto 
	{
		/// <summary>
		/// This field is shared by all Select calls, and changing ServerInfo affects every later
		/// call.
		/// </summary>
		private static DA.DataFactory.ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;
		public static DA.DataFactory.ServerInfo ServerInfo
		{
			get{return serverInfo;}
			set{serverInfo = value;}
		}

		/// <summary>
		/// Example: statement SELECT with an empty UserOID returns all IbuKonto rows. UPDATE
		/// returns an empty DataSet, and any other statement value returns null.
		/// </summary>
		public static System.Data.DataSet Select(Common.SqlEnum statement, System.Data.DataSet ds, string UserOID)
		{
			string tableName = DAInsoEvvirenTables.IbuKonto.ToString();
			string stmt = "Select * from " + tableName;
			// Filter and parameter added only for a non-empty UserOID.
			if(!string.IsNullOrEmpty(UserOID))
				stmt += " where FK_Id IN ( @param1 )";


			System.Data.DataSet returnDs=null;
			using(Common.SolletorTransaction trans = new Common.SolletorTransaction(serverInfo,true))
			{
				try
				{
					//create command
					System.Data.IDbCommand cmd = DataFactory.DADataFactory.CreateIndividualCommand(serverInfo,stmt,trans.Connection,trans.Transaction);
					System.Data.IDbDataAdapter da;

					if(!string.IsNullOrEmpty(UserOID))
					{
						//Parameter hinzufügen
						System.Data.IDbDataParameter param=DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
						param.ParameterName="param1";
						// Non-GUID text in UserOID throws here, inside the try, and reaches the
						// caller as SolletorException.
						param.Value= new System.Guid(UserOID);
						param.DbType = System.Data.DbType.Guid ;
						cmd.Parameters.Add(param);
					}
					da = DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo,cmd);

					if(statement == Common.SqlEnum.UPDATE)
					{
						DataFactory.DADataFactory.CreateIndividualCommandBuilder(serverInfo,da);
					}


					DataFactory.DADataFactory.SetTransactionCommands(da , trans.Transaction);
					switch (statement)
					{
						case Common.SqlEnum.SELECT:
							returnDs = new System.Data.DataSet();
							DataFactory.DADataFactory.IndividualFill(serverInfo , da , returnDs , tableName.ToString());
							break;
						case Common.SqlEnum.UPDATE:
							returnDs = new System.Data.DataSet();
							DataFactory.DADataFactory.IndividualUpdate(serverInfo , da , ds , tableName.ToString());
							break;
					}

					// Without InstantCommit, this method neither commits nor rolls back the
					// transaction.
					if(trans.InstantCommit)
					{
						trans.Commit();
					}
				}
				catch (Exception e )
				{
					if(trans.InstantCommit)
					{
						trans.Rollback();
					}

					throw new Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt",e);
				}			
			}

			return returnDs;
		}	

	}
}
