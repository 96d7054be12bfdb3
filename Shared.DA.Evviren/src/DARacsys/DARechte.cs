/*
 * Reads and writes the Rechte table, optionally narrowed by product and then by description
 * (Bezeichnung). SelectRechte builds the select text and its parameters in step, runs them in a
 * SolletorTransaction, and either fills a new DataSet or writes the caller's DataSet back,
 * rethrowing failures as SolletorException.
 */
using System;
using System.Data;

using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DARacsys
{
	public class DARechte
	{

		#region Variables
		#endregion Variables
	

		#region Properties
		
		/// <summary>
		/// Static and shared by all callers; setting ServerInfo redirects every later query of this
		/// class.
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
		static DARechte()
		{
			serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Returns a Rechte table data in a DataSet. 
		/// </summary>
		/// <param name="statement">"Get" or "Update" ?</param>
		/// <param name="ds">DataSet to update if needed</param>
		/// <returns>if(type = GET) returns DataSet with data, if(type = UPDATE) returns an empty DataSet</returns>
		public static DataSet SelectRechte(SqlEnum statement, DataSet ds, string product, string description)
		{
			string rechte = DARacsysTables.Rechte.ToString();

			string _query = "Select * from " + rechte;

			//rechte.Product muss in der Tabelle unique sein!!!
			if(product != null)
			{
				// The trailing space matters: the appended "and" clause has no leading space of
				// its own. With product "X" and description "Y" the text ends "where Produkt = @p1
				// and  Bezeichnung = @p2".
				_query += " where Produkt = @p1 ";
				//rechte.Description muss in der Tabelle unique sein!!!
				if(description != null)
					_query += "and  Bezeichnung = @p2";
			}

			DataSet _ds = null;
			using(SolletorTransaction _trans = new SolletorTransaction(serverInfo,true))
			{
				try
				{
					IDbCommand _dbCommand = DADataFactory.CreateIndividualCommand(serverInfo,_query, _trans.Connection, _trans.Transaction);
					// Tests mirror the ones that built the query, so each @p placeholder gets
					// exactly one parameter. An empty string is not null and still filters,
					// matching rows whose value is empty.
					if(product != null)
					{
						IDbDataParameter _dbDataParam1 = DADataFactory.CreateIndividualParameter(serverInfo);
						_dbDataParam1.ParameterName = "p1";
						_dbDataParam1.Value = product;
						_dbDataParam1.DbType = DbType.String;
						_dbCommand.Parameters.Add(_dbDataParam1);

						// A description without a product is ignored, both in the SQL and here.
						if(description != null)
						{
							IDbDataParameter _dbDataParam2 = DADataFactory.CreateIndividualParameter(serverInfo);
							_dbDataParam2.ParameterName = "p2";
							_dbDataParam2.Value = description;
							_dbDataParam2.DbType = DbType.String;
							_dbCommand.Parameters.Add(_dbDataParam2);
						}
					}
					IDbDataAdapter _dbAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, _dbCommand);
					// Unlike the Optionen methods, filters stay in the select on Update too, so
					// the adapter works against the narrowed query.
					if(statement == SqlEnum.Update)
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, _dbAdapter);

					DADataFactory.SetTransactionCommands(_dbAdapter, _trans.Transaction);

					switch(statement)
					{
						case SqlEnum.Get:
							_ds = new DataSet();
							DADataFactory.IndividualFill(serverInfo, _dbAdapter, _ds, rechte.ToString());
							break;
						case SqlEnum.Update:
							// Writes the caller's ds; the new _ds returned stays empty.
							_ds = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo, _dbAdapter, ds, rechte.ToString());
							break;
					}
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
			// Null only if statement was neither Get nor Update.
			return _ds;
		}

		#endregion Methods
	}
}
