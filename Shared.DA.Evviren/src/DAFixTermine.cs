/*
 * Holds the data access for one shared table plus the names of its columns. Select runs inside a
 * SolletorTransaction and either reads the table into a new DataSet, whole or limited to one
 * FK_Id, or saves the changes of a passed DataSet. TableHeaders lets callers look up columns in
 * that DataSet without repeating the column strings.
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
/// Data access for the table named by DASolletorSharedTables.FixTermine, which holds the fixed calendar
/// days. Its column names are listed in TableHeaders.
/// </summary>
public class DAFixTermine
{

		#region Server

		/// <summary>
		/// Class-wide settings used for every transaction and every DADataFactory call that Select
		/// makes.
		/// </summary>
		private static ServerInfo serverInfo;
		public static ServerInfo ServerInfo
		{
            set { serverInfo = value;  }
            get { return serverInfo; }
		}

        /// <summary>
        /// Called once by the runtime before the first use of the class. It keeps the value that
        /// DAServerInfo.SolletorSharedServerInfo has at that moment.
        /// </summary>
        static DAFixTermine()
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
    /// For Select, ds is ignored and a new DataSet is filled under the table's name. For Update, ds
    /// is passed to IndividualUpdate together with the table name. Other statements leave the
    /// result null.
    /// </summary>
    public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
    {
        string tableName = DASolletorSharedTables.FixTermine.ToString();
        string SQLCommand = "Select * from " + tableName;

        if (!string.IsNullOrEmpty(UserOID))
        {
            // This filter is added only for a non-empty UserOID. Without it no filter applies and
            // every row is selected.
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
                    // The owner id must parse as a Guid. A parse failure rolls back the
                    // transaction and surfaces as SolletorException.
                    param1.Value = new Guid(UserOID);
                    param1.DbType = DbType.Guid;
                    command.Parameters.Add(param1);
                }

                la = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                if (statement == SqlEnum.Update)
                {
                    // Only Update prepares the command builder. A plain select needs nothing
                    // beyond the command above.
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

                // Commit is attempted only when InstantCommit is set. A failure during it is
                // caught and wrapped like any other error.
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

      #region TableHeaders
      /// <summary>
      /// Column name constants for this table. The field names are English while the values are the
      /// column names used in the table. For example, TableHeaders.Month is "Monat" and is read as
      /// row[DAFixTermine.TableHeaders.Month].
      /// </summary>
      public struct TableHeaders 
      { 
      
        /// <summary>
        ///Tag
        ///Typ: System.Int32
        /// </summary>
        public const string Day = "Tag"; 
      
        /// <summary>
        ///Arbeitsfrei
        ///Typ: System.Int32
        /// </summary>
        public const string DayOff = "Arbeitsfrei"; 
      
        /// <summary>
        ///Bezeichnung
        ///Typ: System.String
        /// </summary>
        public const string Description = "Bezeichnung"; 
      
        /// <summary>
        ///Klasse
        ///Typ: System.Int32
        /// </summary>
        public const string Class = "Klasse"; 
      
        /// <summary>
        ///Monat
        ///Typ: System.Int32
        /// </summary>
        public const string Month = "Monat"; 
      
      }
      #endregion 

	#endregion

}
}
