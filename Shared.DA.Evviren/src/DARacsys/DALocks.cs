using System;
using System.Data;
using Shared.DA.Common;

using Shared.DA.DataFactory;
using Shared.Bl.Common;


namespace Shared.DA.Evviren.DARacsys
{
	/// <summary>
	/// Reads or writes the Locks table through one transaction per call. Each call uses whatever
	/// ServerInfo holds at that moment.
	/// </summary>
	public class DALocks
	{
		#region Variables
		#endregion Variables

		#region Properties
		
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
		static DALocks()
		{
			// Runs once, before first use. Assigning ServerInfo afterwards redirects every later
			// call.
			serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns a "Locks" table data in a DataSet. 
		/// </summary>
		/// <param name="statement">"Get" or "Update" ?</param>
		/// <param name="ds">DataSet to update if needed</param>
		/// <returns>if(type = GET) returns DataSet with data, if(type = UPDATE) returns an empty DataSet</returns>
		public static DataSet SelectLocks(SqlEnum statement, DataSet ds, string UserOID)
		{
			// SelectLocks: a null UserOID selects the whole table. Otherwise the FK_Id filter is
			// added and the value is parsed as a Guid, so a malformed string throws inside the try
			// block and is reported as a database error.
			string locks = DARacsysTables.Locks.ToString();

			string _query = "Select * from " + locks;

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
					// The command builder derives insert, update and delete commands from the
					// select. It is only needed when changes are written back.
					if(statement == SqlEnum.Update)
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

					// Binds the adapter's commands to the open transaction, so the fill or update
					// runs inside it.
					DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

					switch(statement)
					{
						case SqlEnum.Get:
							_ds = new DataSet();
							DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, locks.ToString());
							break;
						case SqlEnum.Update:
							_ds = new DataSet();
							// Writes the caller's ds. The new DataSet returned for Update is
							// always empty.
							DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, locks.ToString());
							break;
					}
					// Commits here only when this transaction owns the commit. The same flag
					// guards the rollback, so both stay paired.
					if(_trans.InstantCommit)
						_trans.Commit();
				}
				catch(Exception ex)
				{
					if(_trans.InstantCommit)
						_trans.Rollback();
					// Every failure, including a bad Guid, is rethrown as SolletorException with the
					// original as the inner exception.
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}				
			}
			return _ds;
		}

		#endregion Methods
	}
}
