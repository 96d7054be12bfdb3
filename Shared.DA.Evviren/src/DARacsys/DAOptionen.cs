/*
 * Reads and writes the Optionen table through ADO.NET interfaces that DADataFactory creates, using
 * the shared static serverInfo. Each method builds a select, adds a filter parameter when one is
 * given, and opens a SolletorTransaction. On Get it fills a fresh DataSet; on Update it writes the
 * caller's DataSet back through the adapter. SelectOptionen filters by a Guid foreign key, while
 * SelectAllOptionsByProductName and SelectOptionsByIdent filter by product and identifier, and
 * only on Get. Failures roll back when the transaction commits instantly and are rethrown as
 * SolletorException.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DARacsys
{
	public class DAOptionen
	{
		/// <summary>
		/// Column names of the Optionen table; ProductName holds "Produkt", the same column the
		/// product filters below compare against.
		/// </summary>
		public struct TableHeaders
		{
			public const string ProductName = "Produkt",
								Kategorie	= "Kategorie",
								Ident = "Ident",
								AutoRel = "AutoRel",
								Value = "Value";
		}


		#region Variables
		// Fields
		public static string TableName;
		#endregion Variables
	

		#region Properties
		
		/// <summary>
		/// Shared by every call on this class; assigning ServerInfo changes the server for all
		/// later calls, not just the next one.
		/// </summary>
		private static ServerInfo serverInfo;
		/// <summary>
		/// Gets/sets the cblServer configuration
		/// </summary>
		public static ServerInfo ServerInfo
		{
			set {serverInfo = value;}
			get {return serverInfo;}
		}
		
		//---------- Constructors
		static DAOptionen()
		{
			// Runs once before first use of the class; TableName holds the same string each method
			// recomputes locally from DARacsysTables.Optionen.
			TableName = DARacsysTables.Optionen.ToString();
			serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns a Optionen table data in a DataSet. 
		/// </summary>
		/// <param name="statement">"Get" or "Update" ?</param>
		/// <param name="ds">DataSet to update if needed</param>
		/// <returns>if(type = GET) returns DataSet with data, if(type = UPDATE) returns an empty DataSet</returns>
		public static DataSet SelectOptionen(SqlEnum statement, DataSet ds, string UserOID)
		{
			// SelectOptionen: a null UserOID loads the whole table. Otherwise the value must parse
			// as a Guid, and a parse failure surfaces as SolletorException.
			string optionen = DARacsysTables.Optionen.ToString();

			string _query = "Select * from " + optionen;

			//if there is a UserOID we limit the query to that UserOID and not take the entire database
			if(!string.IsNullOrEmpty(UserOID))
				_query = _query + " where FK_Id IN ( @param1 )";

			DataSet _ds = null;
			using(SolletorTransaction _trans = new SolletorTransaction(serverInfo,true))
			{
				try
				{
					IDbCommand _dbCommand = DADataFactory.CreateIndividualCommand(serverInfo,_query, _trans.Connection, _trans.Transaction);
					if(!string.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter _dbDataParam = DADataFactory.CreateIndividualParameter(serverInfo);
						_dbDataParam.ParameterName = "param1";
						_dbDataParam.Value = new Guid(UserOID);
						_dbDataParam.DbType = DbType.Guid;
						_dbCommand.Parameters.Add(_dbDataParam);
					}
					IDbDataAdapter _dbAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, _dbCommand);
					// Only an Update needs write commands on the adapter, so the command builder
					// is attached just for that case.
					if(statement == SqlEnum.Update)
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

					// Comes after the builder step, so it binds to _trans.Transaction whatever
					// commands the adapter holds by then.
					DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

					switch(statement)
					{
						case SqlEnum.Get:
							_ds = new DataSet();
							DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, optionen.ToString());
							break;
						case SqlEnum.Update:
							// The returned DataSet stays empty on Update; the rows written are
							// those in the caller's ds.
							_ds = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, optionen.ToString());
							break;
					}
					// Commit and rollback happen here only when _trans.InstantCommit is true;
					// otherwise the transaction object decides what happens on dispose.
					if(_trans.InstantCommit)
						_trans.Commit();
				}
				catch(Exception ex)
				{
					if(_trans.InstantCommit)
						_trans.Rollback();
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}				
			}
			// If statement is neither Get nor Update, no case matches and null is returned.
			return _ds;
		}


        /// <summary>
        /// On Get with a ProductName, only that product's rows are loaded; on Update the filter is
        /// left out, ProductName is ignored and the adapter works against the select of the whole
        /// table.
        /// </summary>
        public static DataSet SelectAllOptionsByProductName(SqlEnum statement, DataSet ds, string ProductName)
        {
            string optionen = DARacsysTables.Optionen.ToString();

            string _query = "Select * from " + optionen;

            //if there is a ProductName we limit the query to that product and not take the entire table
            if (ProductName != null & statement.Equals(SqlEnum.Get))
                _query += " where Produkt=@Produkt";

            DataSet _ds = null;
            using (SolletorTransaction _trans = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand _dbCommand = DADataFactory.CreateIndividualCommand(serverInfo, _query, _trans.Connection, _trans.Transaction);
                    if (!string.IsNullOrEmpty(ProductName) & statement.Equals(SqlEnum.Get))
                    {
                        IDbDataParameter _dbDataParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        _dbDataParam.ParameterName = "Produkt";
                        // The product name goes in as a parameter, never into the SQL text, so
                        // quotes in it need no escaping.
                        _dbDataParam.Value = ProductName;
                        _dbDataParam.DbType = DbType.String;
                        _dbCommand.Parameters.Add(_dbDataParam);
                    }
                    IDbDataAdapter _dbAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, _dbCommand);
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

                    DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Get:
                            _ds = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, optionen.ToString());
                            break;
                        case SqlEnum.Update:
                            _ds = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, optionen.ToString());
                            break;
                    }
                    if (_trans.InstantCommit)
                        _trans.Commit();
                }
                catch (Exception ex)
                {
                    if (_trans.InstantCommit)
                        _trans.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            return _ds;
        }


        public static DataSet SelectOptionsByIdent(SqlEnum statement, DataSet ds, string ProductName, string Ident)
        {
            string optionen = DARacsysTables.Optionen.ToString();

            string _query = "Select * from " + optionen;

            //if there is a ProductName (and an Ident) we limit the query to them and not take the entire table
            if (ProductName != null & statement.Equals(SqlEnum.Get))
                _query += " where Produkt=@Produkt";
            // The "and" clause relies on the where clause from the line above, which is why it
            // repeats the ProductName null test.
            if (ProductName != null & Ident != null & statement.Equals(SqlEnum.Get))
                _query += " and lower(Ident)=@Ident";

            DataSet _ds = null;
            using (SolletorTransaction _trans = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand _dbCommand = DADataFactory.CreateIndividualCommand(serverInfo, _query, _trans.Connection, _trans.Transaction);
                    if (!string.IsNullOrEmpty(ProductName) & statement.Equals(SqlEnum.Get))
                    {
                        IDbDataParameter _dbDataParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        _dbDataParam.ParameterName = "Produkt";
                        _dbDataParam.Value = ProductName;
                        _dbDataParam.DbType = DbType.String;
                        _dbCommand.Parameters.Add(_dbDataParam);
                    }
                    if (!string.IsNullOrEmpty(Ident) & statement.Equals(SqlEnum.Get))
                    {
                        IDbDataParameter _dbDataParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        _dbDataParam.ParameterName = "Ident";
                        // Lower-cased to match the lower(Ident) applied in SQL, so "Farbe" finds a
                        // stored "FARBE"; ToLower uses the current culture.
                        _dbDataParam.Value = Ident.ToLower();
                        _dbDataParam.DbType = DbType.String;
                        _dbCommand.Parameters.Add(_dbDataParam);
                    }
                    IDbDataAdapter _dbAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, _dbCommand);
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

                    DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Get:
                            _ds = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, optionen.ToString());
                            break;
                        case SqlEnum.Update:
                            _ds = new DataSet();
                            // As in the other methods, the filter was skipped for Update, so ds is
                            // written against the unfiltered table select.
                            DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, optionen.ToString());
                            break;
                    }
                    if (_trans.InstantCommit)
                        _trans.Commit();
                }
                catch (Exception ex)
                {
                    if (_trans.InstantCommit)
                        _trans.Rollback();
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            // Null only when statement matched no case; otherwise a DataSet, empty after an
            // Update.
            return _ds;
        }


		#endregion Methods
	}
}
