/*
 * Four public methods each load or save one edit table through Select. Select builds the SQL,
 * binds each id as a Guid parameter and runs the command inside its own SolletorTransaction. On
 * failure it rolls back only if the transaction commits instantly, then rethrows the error as a
 * SolletorException.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.BELTELIOAssist
{
	/// <summary>
	/// Data access for the edit copies of folders, forms and procedures. Each method filters on the
	/// ids in sc (one parameter per id); a null or empty sc loads the whole table, as in DACommon.
	/// </summary>
	public class DAEdit
	{
		public static DataSet SelectFolders(SqlEnum statement, DataSet ds, StringCollection sc)
		{
			return Select(statement, ds, DATablesEnum.beltelioAssist_editFolders.ToString(), "Fk_ClientFolderId", sc);
		}

		public static DataSet SelectFormsInFolder(SqlEnum statement, DataSet ds, StringCollection sc)
		{
			return Select(statement, ds, DATablesEnum.beltelioAssist_editFormsInFolder.ToString(), "FK_FolderId", sc);
		}

		public static DataSet SelectProcedures(SqlEnum statement, DataSet ds, StringCollection sc)
		{
			return Select(statement, ds, DATablesEnum.beltelioAssist_editProcedures.ToString(), "Fk_ClientFolderId", sc);
		}

		public static DataSet SelectFormsInClientFolder(SqlEnum statement, DataSet ds, StringCollection sc)
		{
			return Select(statement, ds, DATablesEnum.beltelioAssist_editFormsInClientFolder.ToString(), "Fk_ClientFolderId", sc);
		}

		private static DataSet Select(SqlEnum statement, DataSet ds, string tableName, string column, StringCollection sc)
		{
			var sql = "Select * from " + tableName;
			// With two ids this yields Select * from T where col = @param1 or col = @param2.
			// Parameters are numbered from 1 so that they match these placeholders.
			for (int i = 1; sc != null && i < sc.Count + 1; i++)
			{
				sql = sql + (i == 1 ? " where " : " or ") + column + " = @param" + i.ToString();
			}

			DataSet dataSet = null;
			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
					for (int i = 1; sc != null && i < sc.Count + 1; i++)
					{
						var parameter = DADataFactory.CreateParameter();
						parameter.ParameterName = "param" + i.ToString();
						// Each id must parse as a Guid; otherwise the exception is caught below
						// and rethrown as a SolletorException.
						parameter.Value = new Guid(sc[i - 1]);
						parameter.DbType = DbType.Guid;
						command.Parameters.Add(parameter);
					}
					var adapter = DADataFactory.CreateAdapter(command);
					DADataFactory.CreateCommandBuilder(adapter);
					DADataFactory.SetTransactionCommands(adapter, t.Transaction);
					switch (statement)
					{
						case SqlEnum.Select:
							dataSet = new DataSet();
							// Select ignores ds and fills a new DataSet with a table named
							// tableName.
							DADataFactory.Fill(adapter, dataSet, tableName);
							break;
						case SqlEnum.Update:
							dataSet = new DataSet();
							// Update writes the changes of the table tableName in ds and returns
							// an empty new DataSet. Any other statement leaves dataSet null.
							DADataFactory.Update(adapter, ds, tableName);
							break;
					}

					// Commit and rollback happen here only when t.InstantCommit is set; otherwise
					// this method neither commits nor rolls back.
					if (t.InstantCommit)
					{
						t.Commit();
					}
				}
				catch (Exception ex)
				{
					if (t.InstantCommit)
					{
						t.Rollback();
					}

					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return dataSet;
		}
	}
}
