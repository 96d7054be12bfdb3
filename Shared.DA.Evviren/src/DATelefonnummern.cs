/*
 * Reads the Telefonnummern table into a new DataSet, optionally filtered by one FK_Id, or writes a
 * caller's DataSet back to it, inside a SolletorTransaction on the shared ServerInfo. The static
 * constructor sets the default ServerInfo, the setter may replace it later, and Select reads it on
 * each call.
 */
using System;
using System.Data;

using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;

namespace Shared.DA.Evviren
{
	/// <summary>
	/// Zusammenfassung für DATelefonnummern.
	/// </summary>
	public class DATelefonnummern
	{
		private static ServerInfo serverInfo = null;
		public static ServerInfo ServerInfo
		{
			get
			{
				return serverInfo;
			}

			set
			{
				serverInfo = value;
			}
		}


		/// <summary>
		/// Konstruktor
		/// </summary>
		static DATelefonnummern()
		{
			if (serverInfo == null)
			{
				serverInfo = DAServerInfo.SolletorSharedServerInfo;
			}
		}

		#region Select

		/// <summary>
		/// Returns a filled DataSet for SqlEnum.Select, an empty new DataSet for SqlEnum.Update
		/// after ds has been passed to IndividualUpdate, and null for any other statement value. A
		/// null or empty UserOID selects every row.
		/// </summary>
		public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
		{
			string table = DASolletorSharedTables.Telefonnummern.ToString();
			string query = "Select * from " + table;

			if (!string.IsNullOrEmpty(UserOID))
			{
				query += " where FK_Id IN ( @param1 )";
			}

			DataSet resultSet = null;
			using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, query, transaction.Connection, transaction.Transaction);

					if (string.IsNullOrEmpty(UserOID) == false)
					{
						IDbDataParameter UserParam = DADataFactory.CreateIndividualParameter(serverInfo);
						UserParam.ParameterName = "param1";
						// A UserOID that is not a valid Guid string throws here, inside the try,
						// so it surfaces as a SolletorException.
						UserParam.Value = new Guid(UserOID);
						UserParam.DbType = DbType.Guid;

                        command.Parameters.Add(UserParam);
					}

					IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter);
					}

					DADataFactory.SetTransactionCommands(adapter, transaction.Transaction);

					switch (statement)
					{
						case SqlEnum.Select:
							resultSet = new DataSet();
							DADataFactory.IndividualFill(serverInfo, adapter, resultSet, table.ToString());
							break;
						case SqlEnum.Update:
							resultSet = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo, adapter, ds, table.ToString());
							break;
						default:
							break;
					}

					// Commit here, and rollback below, happen only when the transaction reports
					// InstantCommit. Every failure is rethrown wrapped, with the original as the
					// inner exception.
					if (transaction.InstantCommit == true)
					{
						transaction.Commit();
					}
				}
				catch (Exception ex)
				{
					if (transaction.InstantCommit == true)
					{
						transaction.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}
			return resultSet;
		}

		#endregion
	} // class DATelefonnummern
} // namespace Shared.DA.Evviren
