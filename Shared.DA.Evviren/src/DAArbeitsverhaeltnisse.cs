using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{
	/// <summary>
	/// DataAccess für den Zugriff auf die Arbeitsverhältnistabelle
	/// </summary>
	public class DAArbeitsverhaeltnisse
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
		static DAArbeitsverhaeltnisse()
		{
			serverInfo = DAServerInfo.SolletorSharedServerInfo;
			if(serverInfo == null) serverInfo = DAServerInfo.SolletorSharedServerInfo;
		}


		//##### PUBLIC METHODS ######
		/// <summary>
		/// Mit diese Methode werden die für einen bestimmten Benutzer die Arbeitsverhältnisse
		/// abgerufen/Updated
		/// </summary>
		/// <param name="statement">SQL-Statement Select oder Update</param>
		/// <param name="ds">Dataset, das upgedatet werden soll</param>
		/// <param name="UserOID">GUID des Benutzers</param>
		/// <returns>Dataset, welches die abgefragten Werte enthält</returns>
		public static DataSet Select( SqlEnum statement, DataSet ds, string UserOID)
		{
			string myTable = DASolletorSharedTables.Arbeitsverhaeltnisse.ToString();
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

		/// <summary>
		/// Diese Methode holt sich alle Daten anhand eines angegebenen AdressLinks
		/// </summary>
		/// <param name="statement">Select oder Update</param>
		/// <param name="ds">Dataset, das upgedatet werden soll</param>
		/// <param name="AdressLink">AdressLink des Kunden</param>
		/// <returns>Dataset mit dem abzufragenden Daten</returns>
		public static DataSet SelectByAdressLink(SqlEnum statement, DataSet ds, string AdressLink)
		{
			string myTable = DASolletorSharedTables.Arbeitsverhaeltnisse.ToString();
			string mySql = "Select * from " + myTable;
			// A null or empty AdressLink reads every row.
			if (!string.IsNullOrEmpty(AdressLink))
			{
				mySql += " where AdressLink IN ( @p )";
			}
			DataSet dsTemp = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(serverInfo, true) )
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand(serverInfo, mySql, myTransaction.Connection, myTransaction.Transaction );
					if (!string.IsNullOrEmpty(AdressLink))
					{
						IDbDataParameter param = DADataFactory.CreateIndividualParameter(serverInfo);
						param.ParameterName = "p";
						// AdressLink is the address's AutoRel in text form; other text throws and is
						// wrapped as a SolletorException.
						param.Value = new Guid(AdressLink);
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
