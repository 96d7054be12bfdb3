using System;
using Shared.Bl.Common;
using System.Data;
using System.Data.SqlClient;
using Shared.DA.DataFactory;
using Shared.DA.Common;

namespace Shared.DA.Evviren.DAWinEvviren
{
	/// <summary>
	/// Data access for the Rohtexte table. Each call runs in its own SolletorTransaction and either
	/// reads the table or writes a changed DataSet back.
	/// </summary>
	public class DARohtexte
	{	
		        #region Attributes
        private static ServerInfo serverInfo;


        /// <summary>
        /// Static, so one value serves every call of this class in the AppDomain. A value set here
        /// replaces the default from the static constructor for all later calls.
        /// </summary>
        public static ServerInfo ServerInfo
        {
           get {return serverInfo;}
           set {serverInfo = value;}
        }

        static DARohtexte ()
        {
            if (serverInfo == null)
            {
                // sorgt dafür, dass der ServerInfo into the currentApp Domain gesetzt wird
            serverInfo = DAServerInfo.WinEvvirenServerInfo;
            }
        }



        #endregion
		
		#region Generated Methods
		#region Select
		/// <summary>
		/// do select on whole table
		/// </summary>
		/// <param name="statement">the kind of execution of select</param>
		/// <param name="ds">the DataSet for Update</param>
		/// <returns>the result DataSet</returns>
		public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
		{
			// The table name is the enum member's name, so renaming that member changes the SQL.
			string tblName = DAWinEvvirenTables.Rohtexte.ToString();
			string strStmt = "Select * from " + tblName;	
			
			// 211105
			if (!string.IsNullOrEmpty(UserOID))
			{
				// Added only for a non-empty UserOID. Null or empty reads the whole table.
				strStmt += " where FK_Id IN ( @p )";
			}

		    DataSet ret = null;
        
          using (SolletorTransaction t = new SolletorTransaction(true))
          {
              try
              {
                  // Retrieving data from _Table for all States
                  IDbCommand cmd = DADataFactory.CreateIndividualCommand(serverInfo, strStmt, t.Connection, t.Transaction);
                  // 211105
                  if (!string.IsNullOrEmpty(UserOID))
                  {
                      // 211105
                      IDbDataParameter parameter = DADataFactory.CreateIndividualParameter(serverInfo);
                      parameter.ParameterName = "@p";
                      // A UserOID that is not a Guid string throws here and surfaces as a
                      // SolletorException.
                      parameter.Value = new Guid(UserOID);
                      parameter.DbType = DbType.Guid;
                      cmd.Parameters.Add(parameter);
                  }

                  IDbDataAdapter da = DADataFactory.CreateIndividualAdapter(serverInfo, cmd);

                  // check for Update statement
                  if (statement == SqlEnum.SELECT_UPDATE)
                      DADataFactory.CreateIndividualCommandBuilder(serverInfo, da);

                  // needed for setting transaction same for command and adapters
                  DADataFactory.SetTransactionCommands(da, t.Transaction);

                  // Any SqlEnum value other than these two leaves ret null.
                  switch (statement)
                  {
                      case SqlEnum.SELECT:
                          ret = new DataSet();
                          DADataFactory.IndividualFill(serverInfo, da, ret, tblName.ToString());
                          break;
                      // Writes the rows of ds. The DataSet returned for this case stays empty.
                      case SqlEnum.SELECT_UPDATE:
                          // data set was changed outside and is used as input for update
                          ret = new DataSet();
                          // make Update
                          DADataFactory.IndividualUpdate(serverInfo, da, ds, tblName.ToString());
                          break;
                  }
                  // local Transaction ==> need to commit
                  if (t.InstantCommit) t.Commit();
              }

              catch (Exception ex)
              {
                  // local Transaction ==> need to rollback
                  if (t.InstantCommit) t.Rollback();
                  // Every failure is wrapped with the original as inner exception. Rollback
                  // happens only when InstantCommit is set.
                  throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
              }
          }
          return ret;
		}
		#endregion
		#endregion //Generated Methods
	}
}
