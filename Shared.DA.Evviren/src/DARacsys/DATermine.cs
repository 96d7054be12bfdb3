using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DARacsys
{
	/// <summary>
	/// Reads or writes the Termine table in one transaction per call, with the ServerInfo current
	/// at call time.
	/// </summary>
	public class DATermine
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
		static DATermine()
		{
			serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns a Termine table data in a DataSet. 
		/// </summary>
		/// <param name="statement">"Get" or "Update" ?</param>
		/// <param name="ds">DataSet to update if needed</param>
		/// <returns>if(type = GET) returns DataSet with data, if(type = UPDATE) returns an empty DataSet</returns>
		public static DataSet SelectTermine(SqlEnum statement, DataSet ds, string UserOID)
		{
			// SelectTermine: a null UserOID loads the whole table. A non-null value adds the FK_Id
			// filter and must parse as a Guid, or the call fails with SolletorException.
			string termine = DARacsysTables.Termine.ToString();

			string _query = "Select * from " + termine;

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
					// The command builder derives insert, update and delete commands, which are
					// only needed when writing ds back.
					if(statement == SqlEnum.Update)
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

					// Binds all adapter commands to the open transaction.
					DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

					switch(statement)
					{
						case SqlEnum.Get:
							_ds = new DataSet();
							DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, termine.ToString());
							break;
						case SqlEnum.Update:
							_ds = new DataSet();
							// The caller's ds is written. The returned DataSet is always empty for
							// Update.
							DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, termine.ToString());
							break;
					}
					// Commit only when this transaction commits instantly. Rollback uses the same
					// check.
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
