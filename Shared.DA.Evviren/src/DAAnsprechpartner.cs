/*
 * Reads or writes one shared table through the DADataFactory helpers, inside a SolletorTransaction
 * built from the class-wide ServerInfo. Select builds a select over the whole table and narrows it
 * to one FK_Id when UserOID is given. It then either fills a new DataSet or writes the caller's
 * DataSet back. Any error is rethrown as SolletorException after an optional rollback.
 */
using System; 
using System.Data; 
using System.Data.OleDb; 
using System.Data.SqlClient; 
using Shared.Bl.Common; 
using Shared.DA.DataFactory; 
using Shared.DA.Common; 
 
       
namespace Shared.DA.Evviren 
{ 
/// <summary>
/// Data access for the table named by DASolletorSharedTables.Ansprechpartner. The connection settings
/// come from the static ServerInfo, which a caller can replace.
/// </summary>
public class DAAnsprechpartner
{

		#region Server

		/// <summary>
		/// There is one value for the whole class, and every Select reads it. Assigning ServerInfo
		/// redirects all later calls of this class.
		/// </summary>
		private static ServerInfo serverInfo;
		public static ServerInfo ServerInfo
		{
            set { serverInfo = value;  }
            get { return serverInfo; }
		}

        /// <summary>
        /// Runs once before the class is first used and copies the starting settings from
        /// DAServerInfo.SolletorSharedServerInfo.
        /// </summary>
        static DAAnsprechpartner()
        {
            serverInfo = DAServerInfo.SolletorSharedServerInfo;
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }
        }

		#endregion Server

	#region using Statement.UserDB

    /// <summary>
    /// A statement other than Select or Update runs neither branch of the switch, and the method
    /// returns null. A null or empty UserOID adds no filter, so every row of the table is read.
    /// </summary>
    public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
    {
        string tableName = DASolletorSharedTables.Ansprechpartner.ToString();
        string SQLCommand = "Select * from " + tableName;

        if (!string.IsNullOrEmpty(UserOID))
        {
            // With table name T the text becomes "Select * from T where FK_Id IN ( @p )". The one
            // value in the list comes from the parameter added below.
            SQLCommand = SQLCommand + " where FK_Id IN ( @p )";
        }

        DataSet resultDS = null;
        using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
        {
         
            try
            {
                IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, SQLCommand, transaction.Connection, transaction.Transaction);
                IDbDataAdapter la;

                if (!string.IsNullOrEmpty(UserOID))
                {
                    IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                    param1.ParameterName = "@p";
                    // UserOID has to parse as a Guid. If it does not, the call rolls back and
                    // throws SolletorException.
                    param1.Value = new Guid(UserOID);
                    param1.DbType = DbType.Guid;
                    command.Parameters.Add(param1);
                }

                la = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                if (statement == SqlEnum.Update)
                {
                    DADataFactory.CreateIndividualCommandBuilder(serverInfo, la);
                }

                DADataFactory.SetTransactionCommands(la, transaction.Transaction);

                switch (statement)
                {
                    case SqlEnum.Select:
                        resultDS = new DataSet();
                        DADataFactory.IndividualFill(serverInfo, la, resultDS, tableName.ToString());
                        break;
                    case SqlEnum.Update:
                        resultDS = new DataSet();
                        // Only ds is written. The new resultDS stays empty, so for Update the
                        // caller gets back an empty DataSet.
                        DADataFactory.IndividualUpdate(serverInfo, la, ds, tableName.ToString());
                        break;
                }

                // Commit is inside the try, so a failing commit also reaches the catch and is
                // wrapped the same way.
                if (transaction.InstantCommit) transaction.Commit();

            }
            catch (Exception ex)
            {
                if (transaction.InstantCommit) transaction.Rollback();
                throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
            }

        }
   
        return resultDS;
     }

	#endregion

}
}
