using Shared.Bl.Common;

using Shared.DA.Common;
using Shared.DA.DataFactory;

using System;
using System.Data;

namespace Shared.DA.Evviren.DAWinEvviren
{
    /// <summary>
    /// Reads this table, optionally limited to one FK_Id, or writes changed rows back to it.
    /// </summary>
    public  class DAWebDokGDVRechtschutzMeldung
    { 
		private static Shared.DA.DataFactory.ServerInfo serverInfo;
		public static Shared.DA.DataFactory.ServerInfo ServerInfo
		{
			get { return serverInfo; }
			set { serverInfo = value; }
		}
		/// <summary>
		/// Runs before first use of the class, so an assignment to ServerInfo afterwards replaces
		/// this default.
		/// </summary>
		static DAWebDokGDVRechtschutzMeldung() 
		{ 
			if (serverInfo==null)
			{ 
				serverInfo = DAServerInfo.WinEvvirenServerInfo; 
			}
		}

        
        public static  System.Data.DataSet Select(Shared.DA.Common.SqlEnum statement,System.Data.DataSet ds, string UserOID)
        {
			string Table = DAWinEvvirenTables.WebDokGDVRechtschutzMeldung.ToString();

            string sql = "Select * from "+ Table;

            // A null id reads the whole table.
            if (!string.IsNullOrEmpty(UserOID))
            {
                sql += " where FK_Id IN ( @param1 )";
            }

            System.Data.DataSet result =null;

			using (Shared.DA.Common.SolletorTransaction tra = new Shared.DA.Common.SolletorTransaction(true))
			{
				try
				{
					System.Data.IDbCommand com = DADataFactory.CreateIndividualCommand(serverInfo, sql, tra.Connection, tra.Transaction);
                    
                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter parameterOIDUser = DADataFactory.CreateIndividualParameter(serverInfo);

                        parameterOIDUser.ParameterName = "param1";
                        // A string that is not a Guid throws here and leaves as the SolletorException
                        // below.
                        parameterOIDUser.Value = new Guid(UserOID);
                        parameterOIDUser.DbType = System.Data.DbType.Guid;
                        com.Parameters.Add(parameterOIDUser);

                    }



                    System.Data.IDbDataAdapter ad = DADataFactory.CreateIndividualAdapter(serverInfo, com);
					if (statement==Shared.DA.Common.SqlEnum.SELECT_FOR_UPDATE)
					{
						// Only writing needs insert, update and delete commands, and they are
						// derived from the select above.
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, ad);
					}
					DADataFactory.SetTransactionCommands(ad, tra.Transaction);
					// Any other statement value matches no case and returns null.
					switch(statement)
					{
                        case Shared.DA.Common.SqlEnum.SELECT:
                            result = new DataSet();
							DADataFactory.IndividualFill(serverInfo, ad, result, Table.ToString());
							break;
						case Shared.DA.Common.SqlEnum.SELECT_FOR_UPDATE:
							// Changes go back from ds; the caller gets an empty DataSet.
							result = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo, ad, ds, Table.ToString());
							break;
					}
					if(tra.InstantCommit)
					{
						tra.Commit();
					}
				}
				catch(Exception excpt)
				{
					if(tra.InstantCommit)
					{
						tra.Rollback();
					}
					throw new Shared.Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", excpt);
				}
			}
			return result;

        }
    }
}
