using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;


namespace Shared.DA.Evviren.DARacsys
{
	/// <summary>
	/// Reads or writes the Version table in one transaction per call, using ServerInfo as set at
	/// call time.
	/// </summary>
	public class DAVersion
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
		static DAVersion()
		{
			serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties

		#region Methods

		/// <summary>
        /// Returns a Version table data in a DataSet. 
        /// </summary>
        /// <param name="statement">"Get" or "Update" ?</param>
        /// <param name="ds">DataSet to update if needed</param>
        /// <returns>if(type = GET) returns DataSet with data, if(type = UPDATE) returns an empty DataSet</returns>
        public static DataSet SelectVersion(SqlEnum statement, DataSet ds, string UserOID)
		{
			// SelectVersion: a null UserOID loads the full table. A non-null value adds the FK_Id
			// filter and must be a valid Guid string, else the call ends in SolletorException.
			string version = DARacsysTables.Version.ToString();

            string _query = "Select * from " + version;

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
					// The command builder is needed only to write ds back, so Get does without it.
					if(statement == SqlEnum.Update)
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

					// Binds the adapter's commands to the open transaction.
					DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

					switch(statement)
					{
						case SqlEnum.Get:
							_ds = new DataSet();
							DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, version.ToString());
							break;
						case SqlEnum.Update:
							_ds = new DataSet();
							// Update writes the caller's ds. The returned DataSet is new and
							// empty.
							DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, version.ToString());
							break;
					}
					// Commit and rollback both depend on InstantCommit.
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
