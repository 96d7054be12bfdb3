using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DARacsys
{
	/// <summary>
	/// Reads or writes the System table in one transaction per call, using the current ServerInfo.
	/// </summary>
	public class DASystem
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
		static DASystem()
		{
			serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns a "System" table data in a DataSet. 
		/// </summary>
		/// <param name="statement">"Get" or "Update" ?</param>
		/// <param name="ds">DataSet to update if needed</param>
		/// <returns>if(type = GET) returns DataSet with data, if(type = UPDATE) returns an empty DataSet</returns>
		public static DataSet SelectSystem(SqlEnum statement, DataSet ds, string UserOID)
		{
			// SelectSystem: a null UserOID loads every row. A non-null value adds the FK_Id filter
			// and must be a valid Guid string. Otherwise construction throws and the call ends in
			// SolletorException after rollback.
			string system = DARacsysTables.System.ToString();

			string _query = "Select * from " + system;

			//if there is a UserOID we limit the query to that UserOID and not take the entire database
			if(!string.IsNullOrEmpty(UserOID))
				_query = _query + " where FK_Id IN ( @param1 )";


			DataSet _ds = null;
			using(SolletorTransaction _trans = new SolletorTransaction(serverInfo,true))
			{
				try
				{
					IDbCommand _dbCommand = DADataFactory.CreateIndividualCommand(serverInfo,_query, _trans.Connection, _trans.Transaction);
					//The casting from string to Guid might produce errors!!!

					if(!string.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter _dbDataParam = DADataFactory.CreateIndividualParameter(serverInfo);
						_dbDataParam.ParameterName = "param1";
						_dbDataParam.Value = new Guid(UserOID);
						_dbDataParam.DbType = DbType.Guid;
						_dbCommand.Parameters.Add(_dbDataParam);
					}
					IDbDataAdapter _dbAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, _dbCommand);
					// Write commands are generated only for Update.
					if(statement == SqlEnum.Update)
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

					// Enlists the adapter's commands in the open transaction.
					DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

					switch(statement)
					{
						case SqlEnum.Get:
							_ds = new DataSet();
							DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, system.ToString());
							break;
						case SqlEnum.Update:
							_ds = new DataSet();
							// Update writes the caller's ds and returns a new, empty DataSet.
							DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, system.ToString());
							break;
					}
					// Commit and rollback are both tied to InstantCommit.
					if(_trans.InstantCommit)
						_trans.Commit();
				}
				catch(Exception ex)
				{
					if(_trans.InstantCommit)
						_trans.Rollback();
					// The original exception is kept as the inner exception of SolletorException.
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}				
			}
			return _ds;
		}

		#endregion Methods
	}
}
