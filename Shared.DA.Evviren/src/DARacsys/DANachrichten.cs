using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;


namespace Shared.DA.Evviren.DARacsys
{
	/// <summary>
	/// Reads or writes the Nachrichten table in one transaction per call. The ServerInfo current at
	/// call time is used.
	/// </summary>
	public class DANachrichten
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
		static DANachrichten()
		{
			serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns a Nachrichten table data in a DataSet. 
		/// </summary>
		/// <param name="statement">"Get" or "Update" ?</param>
		/// <param name="ds">DataSet to update if needed</param>
		/// <returns>if(type = GET) returns DataSet with data, if(type = UPDATE) returns an empty DataSet</returns>
		public static DataSet SelectNachrichten(SqlEnum statement, DataSet ds, string UserOID)
		{
			// SelectNachrichten: a null UserOID returns every row. A non-null value adds the FK_Id
			// filter and must parse as a Guid, or the call fails with SolletorException after rollback.
			string nachrichten = DARacsysTables.Nachrichten.ToString();

			string _query = "Select * from " + nachrichten;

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
					// Generated insert, update and delete commands are only needed to write ds
					// back, so Get skips the builder.
					if(statement == SqlEnum.Update)
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

					// Enlists the adapter's commands in the open transaction before any fill or
					// update.
					DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

					switch(statement)
					{
						case SqlEnum.Get:
							_ds = new DataSet();
							DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, nachrichten.ToString());
							break;
						case SqlEnum.Update:
							_ds = new DataSet();
							// For Update the caller's ds is written. The returned DataSet is new
							// and empty.
							DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, nachrichten.ToString());
							break;
					}
					// Commit and rollback both depend on InstantCommit, so a transaction that does
					// not commit instantly is left to its owner.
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
