using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{
	/// <summary>
	/// DataAccess für den Zugriff auf die Einzelanwaltstabelle
	/// </summary>
	public class DAEinzelanwaelte
	{
		private static ServerInfo serverInfo;
		/// <summary>
		/// Gibt die Client-Umgebung für den Datenzugriff an
		/// </summary>
		public static ServerInfo ServerInfo
		{
			set { serverInfo = value; }
			get { return serverInfo; }
		}

		//##### CONSTRUCTORS ######
		/// <summary>
		/// Statischer Konstruktor der Klasse
		/// </summary>
		static DAEinzelanwaelte()
		{
			serverInfo = DAServerInfo.SolletorSharedServerInfo;
			if(serverInfo == null) serverInfo = DAServerInfo.SolletorSharedServerInfo;
		}


		//##### PUBLIC METHODS ######
		/// <summary>
		/// Mit diese Methode werden die für einen bestimmten Benutzer die Einzelanwaelte
		/// abgerufen/Updated
		/// </summary>
		/// <param name="statement">SQL-Statement Select oder Update</param>
		/// <param name="ds">Dataset, das upgedatet werden soll</param>
		/// <param name="UserOID">GUID des Benutzers</param>
		/// <returns>Dataset, welches die abgefragten Werte enthält</returns>
		public static DataSet Select( SqlEnum statement, DataSet ds, string UserOID)
		{
			string myTable = DASolletorSharedTables.Einzelanwaelte.ToString();
			string mySql = "Select * from " + myTable;
			// A null or empty UserOID reads every row.
			if (!string.IsNullOrEmpty(UserOID))
			{
				mySql += " where FK_Id IN ( @p )";
			}
			DataSet dsTemp = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(serverInfo, true) )
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand(serverInfo, mySql, myTransaction.Connection, myTransaction.Transaction );
					if (!string.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter param = DADataFactory.CreateIndividualParameter(serverInfo);
						param.ParameterName = "p";
						// UserOID must be a valid Guid string or the call fails with a wrapped
						// SolletorException.
						param.Value = new Guid(UserOID);
						param.DbType = DbType.Guid;
						myCommand.Parameters.Add(param);
					}
					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, myCommand); 
					if ( statement == SqlEnum.Update_Statement)
						DADataFactory.CreateIndividualCommandBuilder( serverInfo, myAdapter );
					DADataFactory.SetTransactionCommands( myAdapter, myTransaction.Transaction );
					switch(statement)
					{
						case SqlEnum.Select_Statement:
							dsTemp = new DataSet();
							DADataFactory.IndividualFill(serverInfo,myAdapter, dsTemp, myTable.ToString());
							break;
						case SqlEnum.Update_Statement:
							dsTemp = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo,myAdapter, ds, myTable.ToString());
							break;
					}
					if (myTransaction.InstantCommit == true)
					{
						myTransaction.Commit();
					}
				}
				catch (Exception ex)
				{
					if (myTransaction.InstantCommit == true)
					{
						myTransaction.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}
			return dsTemp;
		}
	}
}
