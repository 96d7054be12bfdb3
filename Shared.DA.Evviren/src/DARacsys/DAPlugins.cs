using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;


namespace Shared.DA.Evviren.DARacsys
{
	/// <summary>
	/// Reads or writes the Plugins table in one transaction per call, using ServerInfo as it stands
	/// at call time.
	/// </summary>
	public class DAPlugins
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
		static DAPlugins()
		{
			serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns a Plugins table data in a DataSet. 
		/// </summary>
		/// <param name="statement">"Get" or "Update" ?</param>
		/// <param name="ds">DataSet to update if needed</param>
		/// <returns>if(type = GET) returns DataSet with data, if(type = UPDATE) returns an empty DataSet</returns>
		public static DataSet SelectPlugins(SqlEnum statement, DataSet ds, string UserOID)
		{
			// SelectPlugins: a null UserOID loads the full table. A non-null value adds the FK_Id
			// filter and is parsed as a Guid. A malformed value fails inside try and becomes
			// SolletorException.
			string plugins = DARacsysTables.Plugins.ToString();

			string _query = "Select * from " + plugins;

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
					// Insert, update and delete commands are generated only when ds is written
					// back.
					if(statement == SqlEnum.Update)
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

					// Puts the adapter's commands in the open transaction.
					DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

					switch(statement)
					{
						case SqlEnum.Get:
							_ds = new DataSet();
							DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, plugins.ToString());
							break;
						case SqlEnum.Update:
							_ds = new DataSet();
							// Update writes the caller's ds. The DataSet returned is new and
							// empty.
							DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, plugins.ToString());
							break;
					}
					// Commit and rollback are both guarded by InstantCommit.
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
			return _ds;
		}

		#endregion Methods
	}
}
