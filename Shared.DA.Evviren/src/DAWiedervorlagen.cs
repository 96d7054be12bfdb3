/*
 * Loads or stores one shared table through a single static Select entry point. The method turns a
 * SqlEnum and an optional Guid filter into SQL, a command and an adapter from DADataFactory. It
 * then fills a new DataSet or writes the passed one back, committing or rolling back its own
 * SolletorTransaction.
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
/// Data access for the table named by DASolletorSharedTables.Wiedervorlagen. Every call opens its own
/// SolletorTransaction against the static server info.
/// </summary>
public class DAWiedervorlagen
{

		#region Server

		/// <summary>
		/// A per-class value: DAWiedervorlagen keeps its own, so setting it here does not affect
		/// the other data access classes.
		/// </summary>
		private static ServerInfo serverInfo;
		public static ServerInfo ServerInfo
		{
            set { serverInfo = value;  }
            get { return serverInfo; }
		}

        static DAWiedervorlagen()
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
    /// UserOID is optional, but when given it must be a Guid string. For Update, the caller's ds
    /// carries the rows to write, and the returned DataSet is new and empty.
    /// </summary>
    public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
    {
        string tableName = DASolletorSharedTables.Wiedervorlagen.ToString();
        string SQLCommand = "Select * from " + tableName;

        if (!string.IsNullOrEmpty(UserOID))
        {
            // The placeholder @p is the single value in the IN list. If UserOID is null or empty,
            // the SQL stays unfiltered.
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
                    // UserOID must be a Guid string. A FormatException here is caught below and
                    // rethrown as SolletorException.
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
                        // IndividualUpdate gets ds and the table name. resultDS is created but not
                        // used for the update.
                        DADataFactory.IndividualUpdate(serverInfo, la, ds, tableName.ToString());
                        break;
                }

                // Commit comes last in the try, so it only runs when the fill or update finished
                // without throwing.
                if (transaction.InstantCommit) transaction.Commit();

            }
            catch (Exception ex)
            {
                // Every failure, including a bad UserOID, ends here and reaches the caller as a
                // SolletorException with a German message.
                if (transaction.InstantCommit) transaction.Rollback();
                throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
            }

        }
   
        // Null only when statement matched neither case of the switch.
        return resultDS;
     }

	#endregion

}
}
