/*
 * Reads and writes rows of the Optionen table through three static methods that differ only in
 * their WHERE filter: product name, product name plus Ident, or OID. Each call opens its own
 * SolletorTransaction, builds a parameterised command and adapter through DADataFactory, and then
 * either fills a new DataSet (Select) or writes the caller's DataSet back (Update). Commit and
 * Rollback are called only when the transaction reports InstantCommit. Every error is rethrown
 * wrapped in SolletorException. Select returns the filled DataSet and Update returns null.
 */
using System;
using System.Data;
using Shared.Bl.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Common
{
	public class DAGlobalOptions
	{
		/// <summary>
		/// Holds the enum member's name, so the string "Optionen" serves both as the SQL table name
		/// and as the DataTable name given to Fill and Update; renaming that enum member changes
		/// both.
		/// </summary>
		private static string table = TableNames.Optionen.ToString();

		#region public static methods

		public static DataSet SelectAllOptionsByProductName(SqlEnum statement, DataSet ds, string productName)
		{
			// The table name is concatenated into the SQL, while the product name is bound as a
			// parameter, so only the filter value changes from call to call.
			string sqlStatement = "Select * from " + table + " where Produkt = @param1";
			DataSet returnDs = null;

			using (SolletorTransaction tr = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand command = DADataFactory.CreateCommand(sqlStatement, tr.Connection, tr.Transaction);

					IDbDataParameter parm = DADataFactory.CreateParameter();
					parm.ParameterName = "param1";
					parm.Value = productName;
					parm.DbType = DbType.String;
					command.Parameters.Add(parm);

					IDbDataAdapter da = DADataFactory.CreateAdapter(command);
					// Unlike the other two methods, this one creates the command builder only for
					// Update; Select just needs the select command.
					if (statement == SqlEnum.Update)
						DADataFactory.CreateCommandBuilder(da);					
					DADataFactory.SetTransactionCommands( da, tr.Transaction );					
					
					// Both branches use the same filtered adapter. A value outside 0 and 1, such
					// as (SqlEnum)5, runs neither branch, still reaches the commit and returns
					// null.
					switch (statement)
					{
						case SqlEnum.Select:
							returnDs = new DataSet();
							DADataFactory.Fill(da, returnDs, table.ToString());
							break;
						case SqlEnum.Update:
							// Writes back the caller's DataSet under the table name held in table.
							// returnDs stays null, so an Update call returns null.
							DADataFactory.Update( da, ds, table.ToString());
							break;
					}

					// When InstantCommit is false, neither Commit nor Rollback is called here, on
					// success or on failure.
					if (tr.InstantCommit)
						tr.Commit();
				}
				catch(Exception ex)
				{
					if (tr.InstantCommit)
						tr.Rollback();
					// Every failure, including a null DataSet on update, surfaces as SolletorException
					// with the original error inside.
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}
			return returnDs;
		}

		public static DataSet SelectOptionByProductNameandIdent(SqlEnum statement, DataSet ds, string productName, string ident)
		{
			// Both conditions must match, so this narrows the product's options to the one Ident.
			// Both values are bound as strings.
			string sqlStatement = "Select * from " + table + " where Produkt = @param1 and Ident = @param2";
			DataSet returnDs = null;

			using (SolletorTransaction tr = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand command = DADataFactory.CreateCommand(sqlStatement, tr.Connection, tr.Transaction);

					IDbDataParameter parm = DADataFactory.CreateParameter();
					parm.ParameterName = "param1";
					parm.Value = productName;
					parm.DbType = DbType.String;
					command.Parameters.Add(parm);

					parm = DADataFactory.CreateParameter();
					parm.ParameterName = "param2";
					parm.Value = ident;
					parm.DbType = DbType.String;
					command.Parameters.Add(parm);

					IDbDataAdapter da = DADataFactory.CreateAdapter(command);
					DADataFactory.CreateCommandBuilder(da);
					DADataFactory.SetTransactionCommands( da, tr.Transaction );
					
					switch (statement)
					{
						case SqlEnum.Select:
							returnDs = new DataSet();
							DADataFactory.Fill(da, returnDs, table.ToString());
							break;
						case SqlEnum.Update:
							DADataFactory.Update( da, ds, table.ToString());
							break;
					}

					if (tr.InstantCommit)
						tr.Commit();
				}
				catch(Exception ex)
				{
					if (tr.InstantCommit)
						tr.Rollback();
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}
			return returnDs;
		}

		public static DataSet SelectOptionByOID(SqlEnum statement, DataSet ds, Guid oid)
		{
			string sqlStatement = "Select * from " + table + " where OID = @param1";
			DataSet returnDs = null;

			using (SolletorTransaction tr = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand command = DADataFactory.CreateCommand(sqlStatement, tr.Connection, tr.Transaction);

					IDbDataParameter parm = DADataFactory.CreateParameter();
					parm.ParameterName = "param1";
					// The Guid is bound as its default string form, with 32 hex digits grouped
					// 8-4-4-4-12 and joined by hyphens, rather than as a Guid-typed parameter.
					parm.Value = oid.ToString();
					parm.DbType = DbType.String;
					command.Parameters.Add(parm);

					IDbDataAdapter da = DADataFactory.CreateAdapter(command);
					DADataFactory.CreateCommandBuilder(da);
					DADataFactory.SetTransactionCommands( da, tr.Transaction );
					
					switch (statement)
					{
						case SqlEnum.Select:
							returnDs = new DataSet();
							DADataFactory.Fill(da, returnDs, table.ToString());
							break;
						case SqlEnum.Update:
							DADataFactory.Update( da, ds, table.ToString());
							break;
					}

					if (tr.InstantCommit)
						tr.Commit();
				}
				catch(Exception ex)
				{
					if (tr.InstantCommit)
						tr.Rollback();
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}
			return returnDs;
		}
		#endregion
	}
}
