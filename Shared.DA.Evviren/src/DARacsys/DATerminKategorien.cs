using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;


namespace Shared.DA.Evviren.DARacsys
{
	/// <summary>
	/// Reads or writes the TerminKategorien table in one transaction per call, using the current
	/// ServerInfo.
	/// </summary>
	public class DATerminKategorien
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
		static DATerminKategorien()
		{
			serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns a "TerminKategorien" table data in a DataSet. 
		/// </summary>
		/// <param name="statement">"Get" or "Update" ?</param>
		/// <param name="ds">DataSet to update if needed</param>
		/// <returns>if(type = GET) returns DataSet with data, if(type = UPDATE) returns an empty DataSet</returns>
		public static DataSet SelectTerminKategorien(SqlEnum statement, DataSet ds, string UserOID)
		{
			// SelectTerminKategorien: a null UserOID returns all categories. A non-null value adds
			// the FK_Id filter and is parsed as a Guid. A malformed string surfaces as
			// SolletorException after rollback.
			string terminKategorien = DARacsysTables.TerminKategorien.ToString();

			string _query = "Select * from " + terminKategorien;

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
					// Write commands are generated from the select only for Update.
					if(statement == SqlEnum.Update)
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

					// Enlists the adapter's commands in the transaction before fill or update.
					DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

					switch(statement)
					{
						case SqlEnum.Get:
							_ds = new DataSet();
							DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, terminKategorien.ToString());
							break;
						case SqlEnum.Update:
							_ds = new DataSet();
							// Update writes the caller's ds. The returned DataSet is a new, empty
							// one.
							DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, terminKategorien.ToString());
							break;
					}
					// InstantCommit governs both the commit here and the rollback in the catch.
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
