using System;
using System.Collections.Specialized;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{
	/// <summary>
	/// DataAccess für den Zugriff auf die Adresstabelle
	/// </summary>
	public class DAAdressen
	{
		/// <summary>
		/// Column names of the address table; URLAdresse and URLAddress both map to the same column
		/// "URLAdresse".
		/// </summary>
		public struct TableHeaders
		{
			/// <summary>Verknüpftung AnredeA</summary>
			public const string PreffixA = "AnredeA";
			/// <summary>Ort-Spalte</summary>
			public const string City = "Ort";
			/// <summary>EMail-Spalte</summary>
			public const string EMail = "EMail";
			/// <summary>Vorname-Spalte</summary>
			public const string FirstName = "Vorname";
			/// <summary>IXOrt-Spalte</summary>
			public const string IXCity = "IXOrt";
			/// <summary>IXStrasse-Spalte</summary>
			public const string IXStreet = "IXStrasse";
			/// <summary>URLAdresse Spalte</summary>
			public const string URLAdresse = "URLAdresse";
			/// <summary>FAX-Spalte</summary>
			public const string FAX = "FAX";
			/// <summary>Funk-Spalte</summary>
			public const string Cellphone = "Funk";
			/// <summary>Memo-Spalte</summary>
			public const string Notice = "Memo";
			/// <summary>MatchCode-Spalte</summary>
			public const string MatchCode = "MatchCode";
			/// <summary>Name1-Spalte</summary>
			public const string Name1 = "Name1";
			/// <summary>Name2-Spalte</summary>
			public const string Name2 = "Name2";
			/// <summary>Plz-Spalte</summary>
			public const string ZipCode = "PLZ";
			/// <summary>Suchbegriff-Spalte</summary>
			public const string Searchterm = "Suchbegriff";
			/// <summary>SozDat_Geburtstag-Spalte</summary>
			public const string SozDatBirthday = "SozDat_Geburtstag";
			/// <summary>Strasse-Spalte</summary>
			public const string Street = "Strasse";
			/// <summary>Tel-Spalte</summary>
			public const string Phone = "Tel";
			/// <summary>Tel1-Spalte</summary>
			public const string Phone1 = "Tel1";
			/// <summary>Tel2-Spalte</summary>
			public const string Phone2 = "Tel2";
			/// <summary>TelP-Spalte</summary>
			public const string PhonePrivate = "TelP";
			/// <summary>Titel-Spalte</summary>
			public const string Title = "Titel";
			/// <summary>URL-Spalte</summary>
			public const string URL = "URL";
			/// <summary>URL-Spalte</summary>
			public const string URLAddress = "URLAdresse";
			/// <summary>WebAdresse-Spalte</summary>
			public const string WEBAddress = "WebAdresse";
		}
		/// <summary>
		/// Shared by every caller of this static class; setting ServerInfo redirects all later
		/// calls in the process.
		/// </summary>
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
		static DAAdressen()
		{
			// The second assignment repeats the first with the same source, so a null here stays
			// null until ServerInfo is set.
			serverInfo = DAServerInfo.SolletorSharedServerInfo;
			if(serverInfo == null) serverInfo = DAServerInfo.SolletorSharedServerInfo;
		}


		//##### PUBLIC METHODS ######

		/// <summary>
		/// Mit diese Methode werden die für einen bestimmten Benutzer die	Adressen
		/// abgerufen/Updated
		/// </summary>
		/// <param name="statement">SQL-Statement Select oder Update</param>
		/// <param name="ds">Dataset, das upgedatet werden soll</param>
		/// <param name="AutoRel">AutoRel des Kunden</param>
		/// <returns>Dataset, welches die abgefragten Werte enthält</returns>
		public static DataSet Select( SqlEnum statement, DataSet ds, Guid AutoRel)
		{
			string myTable = DASolletorSharedTables.Adressen.ToString();
			string mySql = "Select * from " + myTable;
			// When AutoRel is Guid.Empty neither the filter nor its parameter is added, so all
			// rows are read.
			if(AutoRel != Guid.Empty)
				mySql += " where AutoRel = @AutoRel";
			DataSet dsTemp = null;
			// Every call opens its own transaction; commit and rollback happen here only when
			// InstantCommit is set.
			using(SolletorTransaction myTransaction = new SolletorTransaction(serverInfo, true) )
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand(serverInfo, mySql, myTransaction.Connection, myTransaction.Transaction );
					if(AutoRel != Guid.Empty)
					{
						IDbDataParameter param = DADataFactory.CreateIndividualParameter(serverInfo);
						param.ParameterName = "AutoRel";
						param.Value = AutoRel;
						param.DbType = DbType.Guid;
						myCommand.Parameters.Add(param);
					}
					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, myCommand); 
					// The command builder is needed only for Update, where the adapter must derive
					// insert, update and delete commands from the select.
					if ( statement == SqlEnum.Update_Statement)
						DADataFactory.CreateIndividualCommandBuilder( serverInfo, myAdapter );
					// Runs after the command builder so that the generated commands are also bound
					// to the transaction.
					DADataFactory.SetTransactionCommands( myAdapter, myTransaction.Transaction );
					switch(statement)
					{
						case SqlEnum.Select_Statement:
							dsTemp = new DataSet();
							DADataFactory.IndividualFill(serverInfo,myAdapter, dsTemp, myTable.ToString());
							break;
						case SqlEnum.Update_Statement:
							// For Update the returned DataSet is new and empty; the changes are
							// written from ds.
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
					// Any failure is wrapped in a SolletorException, whether or not a rollback actually
					// ran.
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}
			return dsTemp;
		}

		/// <summary>
		/// Mit diese Methode werden die für einen bestimmten Benutzer die	Adressen
		/// abgerufen/Updated
		/// </summary>
		/// <param name="statement">SQL-Statement Select oder Update</param>
		/// <param name="ds">Dataset, das upgedatet werden soll</param>
		/// <param name="LastSync">LastChangeDate des Benutzers</param>
		/// <returns>Dataset, welches die abgefragten Werte enthält</returns>
		public static DataSet SelectByChange( SqlEnum statement, DataSet ds, DateTime LastSync)
		{
			string myTable = DASolletorSharedTables.Adressen.ToString();
			string mySql = "Select * from " + myTable;
			// Uses ">=" so rows changed exactly at LastSync are returned again;
			// SelectByGreaterLastChangeDate uses ">" instead.
			mySql += " where LastChangeDate >= @LastChangeDate ";
			DataSet dsTemp = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(serverInfo, true) )
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand(serverInfo, mySql, myTransaction.Connection, myTransaction.Transaction );
					IDbDataParameter param = DADataFactory.CreateIndividualParameter(serverInfo);
					param.ParameterName = "LastChangeDate";
					param.Value = LastSync;
					param.DbType = DbType.DateTime;
					myCommand.Parameters.Add(param);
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
		/// Gibt die AutoRel´s der benötigten Adressdaten zurück
		/// </summary>
		/// <param name="statement">Update oder Select</param>
		/// <param name="ds">Dataset, das upgedatet werden soll</param>
		/// <param name="sc">StringCollection mit den benötigten AutoRel´s</param>
		/// <param name="lastChangeDate">LastChangeDate</param>
		/// <returns>Dataset welches die abgefragten Werte enthält</returns>
		public static DataSet SelectByAutoRels( SqlEnum statement, DataSet ds, StringCollection sc, DateTime lastChangeDate)
		{
			string myTable = DASolletorSharedTables.Adressen.ToString();
			string mySql = "Select * from " + myTable;
			if (sc != null && sc.Count >0)
			{
				// Each entry must parse as a Guid, otherwise the constructor throws before any
				// transaction opens. Example: two keys give "where AutoRel IN (
				// GUID'{a}',GUID'{b}')".
				mySql = mySql + " where AutoRel IN ( GUID'{" + new Guid(sc[0]).ToString() + "}'";
				for(int i=1; i<sc.Count; i++)
				{
					mySql = mySql + ",GUID'{" + new Guid(sc[i]).ToString() + "}'";
				}
				mySql += ")"; 
			}	
			// DateTime.MinValue means no date filter; the clause joins with "where" or "and"
			// depending on whether a key list was added.
			if(lastChangeDate !=DateTime.MinValue)
			{
				// With a null or empty key list and no date, the statement has no filter and reads
				// the whole table.
				if(sc == null || sc.Count ==0)
				{
					mySql += " where LastchangeDate > @param1";
				}
				else
				{
					mySql += " and LastchangeDate > @param1";
				}
			}
			
			DataSet dsTemp = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(serverInfo, true) )
			{
				try
				{
					// The timeout is in seconds, so roughly eleven and a half days.
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand(serverInfo, mySql, myTransaction.Connection, myTransaction.Transaction );
					//wir setzen hier einen sehr langen Timeout, da ein erneutes Synchronisieren von 
					//vielen Datensätzen sonst zu einem Timeout führen kann.
					myCommand.CommandTimeout = 1000000;
					if (lastChangeDate !=DateTime.MinValue)
					{
						IDbDataParameter param = DADataFactory.CreateIndividualParameter(serverInfo);
						param.ParameterName = "param1";
						param.Value = lastChangeDate;
						param.DbType = DbType.DateTime;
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
		/// Diese Methode holt sich alle Id´s der AutoRel´s
		/// </summary>
		/// <returns>Dataset mit allen AutoRel´s</returns>
		public static DataSet SelectAllIds()
		{
			string myTable = DASolletorSharedTables.Adressen.ToString();
			// Only the key column is read, and there are no Update branch or command builder here.
			string mySql = "Select AutoRel from " + myTable;
			DataSet dsTemp = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(serverInfo, true) )
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand(serverInfo, mySql, myTransaction.Connection, myTransaction.Transaction );
					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, myCommand); 
					DADataFactory.SetTransactionCommands( myAdapter, myTransaction.Transaction );
					dsTemp = new DataSet();
					DADataFactory.IndividualFill(serverInfo,myAdapter, dsTemp, myTable.ToString());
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
		/// Diese Methode holt sich alle Kundenadressen, deren LastChangeDate nach dem angegebenen Datum liegt
		/// </summary>
		/// <param name="statement">Update oder Select</param>
		/// <param name="ds">Dataset, das upgedatet werden soll</param>
		/// <param name="LastSync">LastChangeDate</param>
		/// <returns>Dataset welches die Daten enhält</returns>
		public static DataSet SelectByGreaterLastChangeDate(SqlEnum statement, DataSet ds,  DateTime LastSync)
		{
			string myTable = DASolletorSharedTables.Adressen.ToString();
			string mySql = "Select * from " + myTable;
			// Strictly later than LastSync, so a row stamped exactly at LastSync is not returned.
			mySql += " where LastChangeDate > @LastChangeDate";
			DataSet dsTemp = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(serverInfo, true) )
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand(serverInfo, mySql, myTransaction.Connection, myTransaction.Transaction );
					//wir setzen hier einen sehr langen Timeout, da ein erneutes Synchronisieren von 
					//vielen Datensätzen sonst zu einem Timeout führen kann.
					myCommand.CommandTimeout = 1000000;
					IDbDataParameter param = DADataFactory.CreateIndividualParameter(serverInfo);
					param.ParameterName = "LastChangeDate";
					param.Value = LastSync;
					param.DbType = DbType.DateTime;
					myCommand.Parameters.Add(param);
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
