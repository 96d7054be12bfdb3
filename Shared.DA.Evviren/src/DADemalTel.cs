/*
 * Fetches or saves the rows of one shared table with a single generic Select method. The SQL text
 * and an optional Guid parameter go into a command from DADataFactory, and that command goes into
 * an adapter. The adapter either fills a fresh DataSet or updates the table from the DataSet
 * passed in, all within one SolletorTransaction.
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
/// Data access for the table named by DASolletorSharedTables.DemalTel. ServerInfo is static and shared
/// by all calls of this class.
/// </summary>
public class DADemalTel
{

		#region Server

		private static ServerInfo serverInfo;
		public static ServerInfo ServerInfo
		{
            set { serverInfo = value;  }
            get { return serverInfo; }
		}

        /// <summary>
        /// Sets the starting connection settings once, before the first access to the class. The
        /// public setter can change them afterwards.
        /// </summary>
        static DADemalTel()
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
    /// ds is used only for Update and is not read by the Select branch. When UserOID is not null or
    /// empty, it limits the rows to those whose FK_Id equals it, and this limit also applies to the
    /// adapter's select during Update.
    /// </summary>
    public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
    {
        string tableName = DASolletorSharedTables.DemalTel.ToString();
        string SQLCommand = "Select * from " + tableName;

        if (!string.IsNullOrEmpty(UserOID))
        {
            // IN with one parameter matches exactly one FK_Id value, the same as an equality test.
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
                    // A non-Guid UserOID fails here with a FormatException. The catch below turns
                    // it into SolletorException.
                    param1.Value = new Guid(UserOID);
                    param1.DbType = DbType.Guid;
                    command.Parameters.Add(param1);
                }

                la = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                if (statement == SqlEnum.Update)
                {
                    // Only the Update path sets up the command builder for this adapter. A read
                    // runs the select command alone.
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
                        DADataFactory.IndividualUpdate(serverInfo, la, ds, tableName.ToString());
                        break;
                }

                if (transaction.InstantCommit) transaction.Commit();

            }
            catch (Exception ex)
            {
                // Any error is rethrown as SolletorException, with the original exception kept as
                // InnerException.
                if (transaction.InstantCommit) transaction.Rollback();
                throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
            }

        }
   
        // Reached only when no exception was thrown. For Update this is the new, unfilled DataSet,
        // and for an unknown statement it is null.
        return resultDS;
     }

	#endregion

}
}
