/*
 * Runs the generic read and write path for one shared table, filtered by FK_Id. Select assembles
 * the SQL and adds a Guid parameter only when a UserOID is given. It then builds an adapter
 * through DADataFactory and, depending on the SqlEnum value, fills a fresh DataSet or updates the
 * table from the caller's DataSet, all in one SolletorTransaction.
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
/// Data access for the table named by DASolletorSharedTables.KeyWiedervorlagengrund. Each call uses a
/// fresh SolletorTransaction that is disposed at the end of the using block.
/// </summary>
public class DAWiedervorlagengrund
{

		#region Server

		/// <summary>
		/// Read at the start of every Select to open the transaction and create the command,
		/// parameter and adapter.
		/// </summary>
		private static ServerInfo serverInfo;
		public static ServerInfo ServerInfo
		{
            set { serverInfo = value;  }
            get { return serverInfo; }
		}

        /// <summary>
        /// Takes the starting value from DAServerInfo.SolletorSharedServerInfo once, before the
        /// class is first used.
        /// </summary>
        static DAWiedervorlagengrund()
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
    /// The statement argument decides the result: a filled DataSet for Select, a new unfilled one
    /// for Update, and null for anything else.
    /// </summary>
    public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
    {
        string tableName = DASolletorSharedTables.KeyWiedervorlagengrund.ToString();
        string SQLCommand = "Select * from " + tableName;

        if (!string.IsNullOrEmpty(UserOID))
        {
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
                    param1.ParameterName = "p";
                    // A non-Guid UserOID throws FormatException here. The catch rolls back and
                    // rethrows it as SolletorException.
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
                        // The rows written come from ds. resultDS only serves as the return value.
                        DADataFactory.IndividualUpdate(serverInfo, la, ds, tableName.ToString());
                        break;
                }

                // Commit is inside the try, so a commit failure also reaches the catch below.
                if (transaction.InstantCommit) transaction.Commit();

            }
            catch (Exception ex)
            {
                // The original exception stays available as InnerException of the SolletorException.
                if (transaction.InstantCommit) transaction.Rollback();
                throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
            }

        }
   
        return resultDS;
     }

	#endregion

}
}
