/*
 * Reads rows of the Benutzer table, or writes a changed DataSet back to it, through four
 * SelectBenutzer overloads that differ only in the filter they add to a plain select. Each
 * overload builds the SQL text and its matching parameter from its filter argument, opens a
 * SolletorTransaction on the class-wide serverInfo, and creates command and adapter through
 * DADataFactory. It then either fills a new DataSet (SELECT) or writes ds through the adapter
 * (UPDATE). Setting the static ServerInfo redirects every later call in this class. Failures are
 * rethrown as SolletorException, after a rollback when the transaction reports InstantCommit.
 */
using System;
using System.Data;
using Shared.DA.DataFactory;
using Shared.DA.Common;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DARacsys
{
    public class DABenutzer
    {
        /// <summary>
        /// Shared by every overload in this class and read at each call, so a value set through
        /// ServerInfo applies to all calls that follow, not to one caller only.
        /// </summary>
        private static ServerInfo serverInfo = null;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }
        /// <summary>
        /// Runs once before the class is first used and takes the server from
        /// DAServerInfo.RacsysServerInfo; a caller can replace it afterwards through the ServerInfo
        /// property.
        /// </summary>
        static DABenutzer()
        {
            serverInfo = DAServerInfo.RacsysServerInfo;
            if (serverInfo == null) serverInfo = DAServerInfo.RacsysServerInfo;
        }
        /// <summary>
        /// Column names of the Benutzer table as constants, so code reading rows of the returned
        /// DataSet does not spell them inline.
        /// </summary>
        public struct TableHeaders
        {
			public const string Cellphone = "Handy";
			public const string DayOfBirth = "Geburtstag";
			public const string eMail = "eMail";
			public const string Fax = "Fax";
			public const string Gender = "Geschlecht";
			public const string IsGroup = "IstGruppe";
			public const string IsInactive = "IstInaktiv";
			public const string IsSuperAdmin = "SuperAdmin";
			public const string Password = "Passwort";
			public const string Phone = "Telefon";
			public const string Prefix = "Anrede";
			public const string Prename = "Vorname";
			public const string RoomNr = "ZimmerNr";
			public const string SignImage = "Unterschrift";
			public const string SignLogin = "LoginKurzel";
			public const string SignShort = "DiktatKurzel";
			public const string Searchterm = "Suchbegriff";
			public const string Surname = "Name";
			public const string Title = "Titel";
		}

		/// <summary>
		/// Filters by LoginKurzel only when LoginKuerzel is not null; null reads every row. An
		/// empty string is not null, so it still adds the filter and matches only rows whose
		/// LoginKurzel is empty.
		/// </summary>
		public static DataSet SelectBenutzer(Shared.DA.Common.SqlEnum statement, DataSet ds, string LoginKuerzel)
		{
			string DBTableName = DARacsysTables.Benutzer.ToString();
			string strSql = "Select * from " + DBTableName;
			if (LoginKuerzel != null)
			{
				// The name used here must match the parameter name set below, or the command fails
				// inside the try and surfaces as SolletorException.
				strSql += " where LoginKurzel =  @LoginKurzel";
			}
 
			// Stays null when statement is neither SELECT nor UPDATE, because the switch below has
			// no default branch.
			DataSet retDs = null;
			using (SolletorTransaction rta = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					// The command is created on the transaction's own connection and transaction,
					// so the fill or update below runs inside it.
					IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSql, rta.Connection, rta.Transaction);
					if (LoginKuerzel != null)
					{
						IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
						param1.ParameterName = "LoginKurzel";
						param1.Value = LoginKuerzel;
						param1.DbType = System.Data.DbType.String;
						command.Parameters.Add(param1);
					}

					IDbDataAdapter Adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
					// Only UPDATE gets a command builder on the adapter; a SELECT leaves the
					// adapter with just the select command.
					if (statement == Shared.DA.Common.SqlEnum.UPDATE)
					{
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, Adapter);
					}

					// Binds the adapter's commands to the same transaction as the select command
					// before any fill or update runs.
					DADataFactory.SetTransactionCommands(Adapter, rta.Transaction);
					switch (statement)
					{
						case Shared.DA.Common.SqlEnum.SELECT:
							retDs = new DataSet();
							DADataFactory.IndividualFill(serverInfo, Adapter, retDs, DBTableName.ToString());
							break;
						// On UPDATE the changes come from ds, and the caller gets back a new empty
						// DataSet, not ds.
						case Shared.DA.Common.SqlEnum.UPDATE:
							retDs = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo, Adapter, ds, DBTableName.ToString());
							break;
					}

					// Commit happens only when the transaction reports InstantCommit; otherwise
					// nothing is committed in this method.
					if (rta.InstantCommit == true)
					{
						rta.Commit();
					}
				}
				catch (Exception ex)
				{
					// Rollback follows the same InstantCommit rule as commit, and the caught
					// exception is kept as the inner exception of the one thrown.
					if (rta.InstantCommit == true)
					{
						rta.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return retDs;
		}
		/// <summary>
		/// Here the filter depends on statement rather than on an argument: every SELECT adds the
		/// IstGruppe filter, so calling with the default GroupMode false returns only rows with
		/// IstGruppe 0, and true returns rows with 1. UPDATE builds no filter and ignores
		/// GroupMode.
		/// </summary>
		public static DataSet SelectBenutzer(Shared.DA.Common.SqlEnum statement, DataSet ds, bool GroupMode = false)
        {
			string DBTableName = DARacsysTables.Benutzer.ToString();
			string strSql = "Select * from " + DBTableName;
			if (statement == Shared.DA.Common.SqlEnum.SELECT)
			{
				strSql += " where IstGruppe =  @IstGruppe";
			}
 
			DataSet retDs = null;
			using (SolletorTransaction rta = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSql, rta.Connection, rta.Transaction);
					if (statement == Shared.DA.Common.SqlEnum.SELECT)
					{
                    IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                    param1.ParameterName = "IstGruppe";
                    // Convert.ToInt32 turns true into 1 and false into 0, matching the Int32 type
                    // set on the parameter below.
                    param1.Value = Convert.ToInt32(GroupMode);
                    param1.DbType = System.Data.DbType.Int32;
                    command.Parameters.Add(param1);
                }

                IDbDataAdapter Adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
					if (statement == Shared.DA.Common.SqlEnum.UPDATE)
					{
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, Adapter);
					}

					DADataFactory.SetTransactionCommands(Adapter, rta.Transaction);
					switch (statement)
					{
						case Shared.DA.Common.SqlEnum.SELECT:
							retDs = new DataSet();
							DADataFactory.IndividualFill(serverInfo, Adapter, retDs, DBTableName.ToString());
							break;
						case Shared.DA.Common.SqlEnum.UPDATE:
							retDs = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo, Adapter, ds, DBTableName.ToString());
							break;
					}

					if (rta.InstantCommit == true)
					{
						rta.Commit();
					}
				}
				catch (Exception ex)
				{
					if (rta.InstantCommit == true)
					{
						rta.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return retDs;
		}
		/// <summary>
		/// Guid.Empty means no filter and reads every row; any other OID selects only the rows
		/// whose AutoRel equals it.
		/// </summary>
		public static DataSet SelectBenutzer(Shared.DA.Common.SqlEnum statement, DataSet ds, Guid OID)
		{
			string DBTableName = DARacsysTables.Benutzer.ToString();
			string strSql = "Select * from " + DBTableName;
			if (OID != Guid.Empty)
			{
				strSql += " where AutoRel =  @AutoRel";
			}
 
			DataSet retDs = null;
			using (SolletorTransaction rta = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSql, rta.Connection, rta.Transaction);
					if (OID != Guid.Empty)
					{
						IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
						param1.ParameterName = "AutoRel";
						param1.Value = OID;
						param1.DbType = System.Data.DbType.Guid;
						command.Parameters.Add(param1);
					}

					IDbDataAdapter Adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
					if (statement == Shared.DA.Common.SqlEnum.UPDATE)
					{
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, Adapter);
					}

					DADataFactory.SetTransactionCommands(Adapter, rta.Transaction);
					switch (statement)
					{
						case Shared.DA.Common.SqlEnum.SELECT:
							retDs = new DataSet();
							DADataFactory.IndividualFill(serverInfo, Adapter, retDs, DBTableName.ToString());
							break;
						case Shared.DA.Common.SqlEnum.UPDATE:
							retDs = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo, Adapter, ds, DBTableName.ToString());
							break;
					}

					if (rta.InstantCommit == true)
					{
						rta.Commit();
					}
				}
				catch (Exception ex)
				{
					if (rta.InstantCommit == true)
					{
						rta.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return retDs;
		}
		/// <summary>
		/// DateTime.MinValue means no filter. Otherwise the comparison is strict: with
		/// lastChangeDate at 10:00:00, a row with LastchangeDate 10:00:01 is returned and one at
		/// exactly 10:00:00 is not.
		/// </summary>
		public static DataSet SelectBenutzer(Shared.DA.Common.SqlEnum statement, DataSet ds, DateTime lastChangeDate)
		{
			string DBTableName = DARacsysTables.Benutzer.ToString();
			string strSql = "Select * from " + DBTableName;
			if (lastChangeDate != DateTime.MinValue)
			{
				strSql += " where LastchangeDate > @param1";
			}
 
			DataSet retDs = null;
			using (SolletorTransaction rta = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, strSql, rta.Connection, rta.Transaction);
					if (lastChangeDate != DateTime.MinValue)
					{
						IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
						// The generic name param1 must stay in step with @param1 in the SQL text
						// built above.
						param1.ParameterName = "param1";
						param1.Value = lastChangeDate;
						param1.DbType = System.Data.DbType.DateTime;
						command.Parameters.Add(param1);
					}

					IDbDataAdapter Adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
					if (statement == Shared.DA.Common.SqlEnum.UPDATE)
					{
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, Adapter);
					}

					DADataFactory.SetTransactionCommands(Adapter, rta.Transaction);
					switch (statement)
					{
						case Shared.DA.Common.SqlEnum.SELECT:
							retDs = new DataSet();
							DADataFactory.IndividualFill(serverInfo, Adapter, retDs, DBTableName.ToString());
							break;
						case Shared.DA.Common.SqlEnum.UPDATE:
							retDs = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo, Adapter, ds, DBTableName.ToString());
							break;
					}

					if (rta.InstantCommit == true)
					{
						rta.Commit();
					}
				}
				catch (Exception ex)
				{
					if (rta.InstantCommit == true)
					{
						rta.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return retDs;
		}
	}
}
