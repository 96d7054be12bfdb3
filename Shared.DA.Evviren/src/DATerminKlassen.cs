/*
 * Reads the rows of the TerminKlassen table whose FixColor is false and isActive is true into a
 * new DataSet. The static serverInfo, shared by every caller, picks the connection. Select opens a
 * SolletorTransaction on it, builds the command and adapter through DADataFactory, fills, and
 * commits or rolls back only when the transaction reports InstantCommit. TableHeaders holds column
 * names callers can use on the result.
 */
using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{
	/// <summary>
	/// DataAccess für den Zugriff auf die DATerminKlassen
	/// </summary>
	public class DATerminKlassen
	{
		public struct TableHeaders
		{
			/// <summary>DB_IDX-Spalte</summary>
			public const string DB_IDX = "idxDB";
			/// <summary>TK_ID-Spalte</summary>
			public const string TK_ID = "TK_ID";
			/// <summary>FixCaption-Spalte</summary>
			public const string FixCaption = "FixCaption";
			/// <summary>FixColor-Spalte</summary>
			public const string FixColor = "FixColor";
			/// <summary>IsActive-Spalte</summary>
			public const string IsActive = "isActive";
			/// <summary>Description-Spalte</summary>
			public const string Description = "Description";
			/// <summary>BackgroundColor-Spalte</summary>
			public const string BGColor = "BackgroundColor";
			/// <summary>UseCourt-Spalte</summary>
			public const string UseCourt = "UseCourt";
			/// <summary>UseReport-Spalte</summary>
			public const string UseReport="UseReport";
			/// <summary>IsDeleted-Spalte</summary>
			public const string IsDeleted="IsDeleted";
		}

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
		static DATerminKlassen()
		{
			// serverInfo is still null when the static constructor runs, so the shared server info
			// is taken here; a later assignment through ServerInfo replaces it for all later
			// calls.
			if(serverInfo == null) serverInfo = DAServerInfo.SolletorSharedServerInfo;
		}

		//##### PUBLIC METHODS ######

		/// <summary>
		/// Holt die aktiven Terminklassen ohne feste Farbe
		/// </summary>
		/// <param name="statement">Select</param>
		/// <returns>Dataset mit den Terminklassen</returns>
		public static DataSet Select( SqlEnum statement)
		{
			string myTable = DASolletorSharedTables.TerminKlassen.ToString();
			// The filter values are written into the SQL text, so no parameters are added to the
			// command.
			string mySql = "Select * from " + myTable + " where FixColor=false and isActive=True";
			DataSet dsTemp = null;
			using(SolletorTransaction myTransaction = new SolletorTransaction(serverInfo, true) )
			{
				try
				{
					IDbCommand myCommand = DADataFactory.CreateIndividualCommand(serverInfo, mySql, myTransaction.Connection, myTransaction.Transaction );
					IDbDataAdapter myAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, myCommand); 
					DADataFactory.SetTransactionCommands( myAdapter, myTransaction.Transaction );
					// Only Select_Statement fills; for any other value dsTemp stays null and the
					// method returns null without an error.
					if (statement==SqlEnum.Select_Statement)
					{
						dsTemp = new DataSet();
						DADataFactory.IndividualFill(serverInfo,myAdapter, dsTemp, myTable.ToString());
					}
					// When InstantCommit is false this method neither commits nor rolls back.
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
					// Every failure is rethrown as a SolletorException with the original as inner
					// exception, even when no rollback ran.
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}
			return dsTemp;
		}

	}
}
