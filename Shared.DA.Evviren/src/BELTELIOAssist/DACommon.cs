/*
 * Reads and saves the assistant's template and edit tables as ADO.NET DataSets, where a SqlEnum
 * picks between filling a new DataSet from the database (Select) and writing the rows of the
 * caller's DataSet back (Update). Filtered reads build an OR chain of numbered GUID parameters
 * from a StringCollection or from folder rows. Most methods open their own SolletorTransaction and
 * build the command, adapter and command builder through DADataFactory. They commit or roll back
 * only when the transaction reports InstantCommit, and rethrow any failure as a SolletorException.
 * Update branches return an empty DataSet, so results are read only from Select calls.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Xml.Serialization;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using System.Data.Odbc;

namespace Shared.DA.Evviren.BELTELIOAssist
{
	public class DACommon
	{
		/// <summary>
		/// Hands the work to DATemplate and DAEdit without opening a transaction itself. Select
		/// merges the template client folder rows into a new DataSet, and Update saves the folders
		/// and then the forms in folders from ds. For Update, or any other statement value, the
		/// returned DataSet stays empty.
		/// </summary>
		public static DataSet SelectTemplateData(SqlEnum statement, DataSet ds)
		{
			var dataSet = new DataSet();

			try
			{
				switch (statement)
				{
					case SqlEnum.Select:
						dataSet.Merge(DATemplate.SelectTemplateClientFolder(SqlEnum.Select, null));
						break;
					case SqlEnum.Update:
						DAEdit.SelectFolders(SqlEnum.Update, ds, null);
						DAEdit.SelectFormsInFolder(SqlEnum.Update, ds, null);
						break;
				}
			}
			catch (Exception ex)
			{
				throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
			}

			return dataSet;
		}

		/// <summary>
		/// Loads one company's edit client folders together with their procedures and forms, or
		/// saves all three tables from ds. On Update the folder table is written first, then
		/// procedures and forms through DAEdit in separate calls, and an empty DataSet comes back.
		/// Any statement other than Select or Update returns null.
		/// </summary>
		public static DataSet SelectEditClientFoldersByCompanyId(SqlEnum statement, DataSet ds, Guid fk_companyId)
		{
			var tableName = DATablesEnum.beltelioAssist_editClientFolder.ToString();
			var sql = "Select * from " + tableName;
			sql += " where FK_CompanyId = @param1";

			DataSet dataSet = null;

			using (var t = new SolletorTransaction(true))
			{
				try
				{
					// The company id is already a Guid, so no parsing can fail here, unlike the
					// string-based filters below.
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
					var parameter = DADataFactory.CreateParameter();
					parameter.ParameterName = "param1";
					parameter.Value = fk_companyId;
					parameter.DbType = DbType.Guid;
					command.Parameters.Add(parameter);
					var adapter = DADataFactory.CreateAdapter(command);
					// Update commands are derived from the select only when saving; Select reads
					// without a command builder.
					if ((statement == SqlEnum.Update))
					{
						DADataFactory.CreateCommandBuilder(adapter);
					}

					DADataFactory.SetTransactionCommands(adapter, t.Transaction);
					switch (statement)
					{
						case SqlEnum.Select:
							dataSet = new DataSet();
							DADataFactory.Fill(adapter, dataSet, tableName);
							// Collects every loaded ClientFolderId as text and passes it to DAEdit
							// as the filter for the procedure and form reads.
							StringCollection sc = new StringCollection();
							foreach (DataRow dataRow in dataSet.Tables[tableName].Rows)
							{
								sc.Add(dataRow["ClientFolderId"].ToString());
							}
							dataSet.Merge(DAEdit.SelectProcedures(SqlEnum.Select, null, sc));
							dataSet.Merge(DAEdit.SelectFormsInClientFolder(SqlEnum.Select, null, sc));
							// The relations are created with constraints, so ClientFolderId
							// becomes unique and each child row must point to a loaded folder.
							// Relations.Add throws if a child Fk_ClientFolderId has no parent, and
							// both child tables must exist in the merged DataSet for the column
							// lookups to work.
							DataRelation relation = new DataRelation(DARelationEnum.EditClientFolderEditFormsInClientFolder.ToString(),
								dataSet.Tables[DATablesEnum.beltelioAssist_editClientFolder.ToString()].Columns["ClientFolderId"],
								dataSet.Tables[DATablesEnum.beltelioAssist_editFormsInClientFolder.ToString()].Columns["Fk_ClientFolderId"],
								true);

							dataSet.Relations.Add(relation);

							relation = new DataRelation(DARelationEnum.EditClientFolderEditProcedures.ToString(),
							dataSet.Tables[DATablesEnum.beltelioAssist_editClientFolder.ToString()].Columns["ClientFolderId"],
							dataSet.Tables[DATablesEnum.beltelioAssist_editProcedures.ToString()].Columns["Fk_ClientFolderId"],
							true);

							dataSet.Relations.Add(relation);

							break;
						case SqlEnum.Update:
							dataSet = new DataSet();
							DADataFactory.Update(adapter, ds, tableName.ToString());
							DAEdit.SelectProcedures(SqlEnum.Update, ds, null);
							DAEdit.SelectFormsInClientFolder(SqlEnum.Update, ds, null);
							break;
					}

					// When InstantCommit is false this method neither commits nor rolls back.
					if ((t.InstantCommit))
					{
						t.Commit();
					}
				}
				catch (Exception ex)
				{
					if ((t.InstantCommit))
					{
						t.Rollback();
					}

					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return dataSet;
		}

		/// <summary>
		/// Reads forms-in-folder rows joined to their form rows, filtered by form id. sc must not
		/// be null, because its Count is read while building the SQL outside the try, so a null
		/// throws unwrapped. An empty sc leaves out the where clause and returns every joined row.
		/// </summary>
		public static DataSet SelectFormsInFolderJoin(SqlEnum statement, DataSet ds, StringCollection sc)
		{
			var tableName = DATablesEnum.beltelioAssist_templateForms.ToString();
			var tableName1 = DATablesEnum.beltelioAssist_templateFormsInFolder.ToString();
			var sql = "SELECT * FROM " + tableName1
			+ " INNER JOIN " + tableName
			+ " ON (" + tableName1 + ".FK_FormId = " + tableName + ".FormId)";
			// Adds one placeholder per entry; three ids give "where X.FK_FormId = @param1 or
			// X.FK_FormId = @param2 or X.FK_FormId = @param3", with X the forms-in-folder table.
			// The parameter loop below must use the same numbering.
			for (int i = 1; i < sc.Count + 1; i++)
			{
				if (i == 1)
				{
					sql = sql + " where " + tableName1 + ".FK_FormId = @param1";
				}
				else
				{
					sql = sql + " or " + tableName1 + ".FK_FormId = @param" + i.ToString();
				}
			}

			DataSet dataSet = null;
			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
					for (int i = 1; i < sc.Count + 1; i++)
					{
						var parameter = DADataFactory.CreateParameter();
						parameter.ParameterName = "param" + i.ToString();
						// Each entry must be a valid GUID string; otherwise the Guid constructor
						// throws a FormatException, which is wrapped as a SolletorException.
						parameter.Value = new Guid(sc[i - 1]);
						parameter.DbType = DbType.Guid;
						command.Parameters.Add(parameter);
					}
					var adapter = DADataFactory.CreateAdapter(command);
					// A command builder only works with a single-table select, so saving goes
					// through the single-table forms-in-folder method.
					DADataFactory.CreateCommandBuilder(adapter);
					DADataFactory.SetTransactionCommands(adapter, t.Transaction);
					switch (statement)
					{
						case SqlEnum.Select:
							dataSet = new DataSet();
							// The joined columns of both tables land in one DataTable named after
							// the forms-in-folder table.
							DADataFactory.Fill(adapter, dataSet, tableName1.ToString());
							break;
						case SqlEnum.Update:
							dataSet = new DataSet();
							// Saving ignores sc and passes null filters, so the called method
							// builds an unfiltered select for its command builder and writes the
							// forms-in-folder table of ds.
							SelectFormsInFolder(SqlEnum.Update, ds, null, null);
							break;
					}

					if ((t.InstantCommit))
					{
						t.Commit();
					}
				}
				catch (Exception ex)
				{
					if ((t.InstantCommit))
					{
						t.Rollback();
					}

					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return dataSet;
		}
		/// <summary>
		/// TemplateId is optional: null or empty reads every folder. Otherwise it must parse as a
		/// GUID, or the FormatException is wrapped as a SolletorException.
		/// </summary>
		public static DataSet SelectFolders(SqlEnum statement, DataSet ds, string TemplateId)
		{
			var tableName = DATablesEnum.beltelioAssist_templateFolders.ToString();
			var sql = "Select * from " + tableName;

			if (!string.IsNullOrEmpty(TemplateId))
			{
				sql = sql + " where FK_TemplateId = @param1";
			}

			DataSet dataSet = null;
			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
					if (!string.IsNullOrEmpty(TemplateId))
					{
						var parameter = DADataFactory.CreateParameter();
						parameter.ParameterName = "param1";
						parameter.Value = new Guid(TemplateId);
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
							DADataFactory.Fill(adapter, dataSet, tableName.ToString());
							break;
						case SqlEnum.Update:
							dataSet = new DataSet();
							DADataFactory.Update(adapter, ds, tableName.ToString());
							break;
					}

					if ((t.InstantCommit))
					{
						t.Commit();
					}
				}
				catch (Exception ex)
				{
					if ((t.InstantCommit))
					{
						t.Rollback();
					}

					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return dataSet;
		}

		/// <summary>
		/// Filters by folder id from one of two sources: sc wins when both are given, and dsFolder
		/// is used only when sc is null. With both null the select is unfiltered, and an empty sc
		/// or an empty first dsFolder table also leaves out the where clause.
		/// </summary>
		public static DataSet SelectFormsInFolder(SqlEnum statement, DataSet ds, StringCollection sc, DataSet dsFolder)
		{
			var tableName = DATablesEnum.beltelioAssist_templateFormsInFolder.ToString();
			var sql = "Select * from " + tableName;

			if (sc != null)
			{
				for (int i = 1; i < sc.Count + 1; i++)
				{
					if (i == 1)
					{
						sql = sql + " where FK_FolderId = @param1";
					}
					else
					{
						sql = sql + " or FK_FolderId = @param" + i.ToString();
					}
				}
			}
			else if (dsFolder != null)
			{
				for (int i = 1; i < dsFolder.Tables[0].Rows.Count + 1; i++)
				{
					if (i == 1)
					{
						sql = sql + " where FK_FolderId = @param1";
					}
					else
					{
						sql = sql + " or FK_FolderId = @param" + i.ToString();
					}
				}
			}

			DataSet dataSet = null;
			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
					if (sc != null)
					{
						for (int i = 1; i < sc.Count + 1; i++)
						{
							var parameter = DADataFactory.CreateParameter();
							parameter.ParameterName = "param" + i.ToString();
							parameter.Value = new Guid(sc[i - 1]);
							parameter.DbType = DbType.Guid;
							command.Parameters.Add(parameter);
						}
					}
					else if (dsFolder != null)
					{
						for (int i = 1; i < dsFolder.Tables[0].Rows.Count + 1; i++)
						{
							var parameter = DADataFactory.CreateParameter();
							parameter.ParameterName = "param" + i.ToString();
							// The folder id is taken by position from the second column of each
							// row in dsFolder's first table, so that column must hold GUID text.
							// For example, two rows give @param1 and @param2 from column index 1
							// of rows 0 and 1.
							parameter.Value = new Guid(dsFolder.Tables[0].Rows[i - 1].ItemArray[1].ToString());
							parameter.DbType = DbType.Guid;
							command.Parameters.Add(parameter);
						}
					}
					var adapter = DADataFactory.CreateAdapter(command);
					DADataFactory.CreateCommandBuilder(adapter);
					DADataFactory.SetTransactionCommands(adapter, t.Transaction);
					switch (statement)
					{
						case SqlEnum.Select:
							dataSet = new DataSet();
							DADataFactory.Fill(adapter, dataSet, tableName.ToString());
							break;
						case SqlEnum.Update:
							dataSet = new DataSet();
							DADataFactory.Update(adapter, ds, tableName.ToString());
							break;
					}

					if ((t.InstantCommit))
					{
						t.Commit();
					}
				}
				catch (Exception ex)
				{
					if ((t.InstantCommit))
					{
						t.Rollback();
					}

					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return dataSet;
		}

		/// <summary>
		/// Reads forms by FormId with the same numbered OR chain as the other filters. A null or
		/// empty sc reads every form, and each entry must be GUID text.
		/// </summary>
		public static DataSet SelectForms(SqlEnum statement, DataSet ds, StringCollection sc)
		{
			var tableName = DATablesEnum.beltelioAssist_templateForms.ToString();
			var sql = "SELECT * FROM " + tableName;

			if (sc != null)
			{
				for (int i = 1; i < sc.Count + 1; i++)
				{
					if (i == 1)
					{
						sql = sql + " where FormId = @param1";
					}
					else
					{
						sql = sql + " or FormId = @param" + i.ToString();
					}
				}
			}

			DataSet dataSet = null;
			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
					if (sc != null)
					{
						for (int i = 1; i < sc.Count + 1; i++)
						{
							var parameter = DADataFactory.CreateParameter();
							parameter.ParameterName = "param" + i.ToString();
							parameter.Value = new Guid(sc[i - 1]);
							parameter.DbType = DbType.Guid;
							command.Parameters.Add(parameter);
						}
					}
					var adapter = DADataFactory.CreateAdapter(command);
					DADataFactory.CreateCommandBuilder(adapter);
					DADataFactory.SetTransactionCommands(adapter, t.Transaction);
					switch (statement)
					{
						case SqlEnum.Select:
							dataSet = new DataSet();
							DADataFactory.Fill(adapter, dataSet, tableName.ToString());
							break;
						case SqlEnum.Update:
							dataSet = new DataSet();
							DADataFactory.Update(adapter, ds, tableName.ToString());
							break;
					}

					if ((t.InstantCommit))
					{
						t.Commit();
					}
				}
				catch (Exception ex)
				{
					if ((t.InstantCommit))
					{
						t.Rollback();
					}

					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return dataSet;
		}

		/// <summary>
		/// Builds the forms table through ODBC with its own connection to the default server, outside
		/// SolletorTransaction, so the default ServerInfo must be an ODBC one.
		/// </summary>
		public static void CreateFormTable()
		{
			// The cast throws InvalidCastException when the factory returns a connection that is
			// not ODBC.
			var conn = (OdbcConnection)DADataFactory.CreateConnection();
			conn.Open();
			var command = new OdbcCommand("CREATE TABLE beltelioAssist_forms "+
					"(FormId GUID NOT NULL," +
					"FormName NVARCHAR(40) NOT NULL, " +
					"FormHeadline NVARCHAR(40)," +
					 "CONSTRAINT \"$SQL$PRIMARYKEY$INDEX#\" PRIMARY KEY(FormId));", conn);

			try
			{
				command.ExecuteNonQuery();
			}
			catch (OdbcException ex)
			{
				// An OdbcException from the CREATE TABLE is only written to the console and not
				// rethrown, so the caller cannot tell whether the table exists; the connection is
				// still closed below.
				Console.WriteLine(ex);
			}
			conn.Close();
		}

		/// <summary>
		/// Uses FillSchema to return only the column structure and primary key of
		/// beltelioAssist_forms, with no rows. The table name is a literal that matches the table
		/// CreateFormTable builds, not a DATablesEnum value.
		/// </summary>
		public static DataSet SelectFormSchema()
		{
			var tableName = "beltelioAssist_forms";
			var sql = "Select * from " + tableName;

			DataSet dataSet = null;
			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var adapter = DADataFactory.CreateAdapter(DADataFactory.CreateCommand(sql, t.Connection, t.Transaction));
					DADataFactory.CreateCommandBuilder(adapter);
					DADataFactory.SetTransactionCommands(adapter, t.Transaction);
					dataSet = new DataSet();
					DADataFactory.FillSchema(adapter, dataSet, tableName.ToString());
					if ((t.InstantCommit))
					{
						t.Commit();
					}
				}
				catch (Exception ex)
				{
					if ((t.InstantCommit))
					{
						t.Rollback();
					}

					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return dataSet;
		}

		/// <summary>
		/// Reads or saves the whole convert mapping table without any filter: Select returns all
		/// rows, and Update writes the table of that name from ds.
		/// </summary>
		public static DataSet SelectAllConvertMapping(SqlEnum statement, DataSet ds)
		{
			var tableName = DATablesEnum.beltelioAssist_convertMapping.ToString();
			var sql = "Select * from " + tableName;

			DataSet dataSet = null;
			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var adapter = DADataFactory.CreateAdapter(DADataFactory.CreateCommand(sql, t.Connection, t.Transaction));
					DADataFactory.CreateCommandBuilder(adapter);
					DADataFactory.SetTransactionCommands(adapter, t.Transaction);
					switch (statement)
					{
						case SqlEnum.Select:
							dataSet = new DataSet();
							DADataFactory.Fill(adapter, dataSet, tableName.ToString());
							break;
						case SqlEnum.Update:
							dataSet = new DataSet();
							DADataFactory.Update(adapter, ds, tableName.ToString());
							break;
					}

					if ((t.InstantCommit))
					{
						t.Commit();
					}
				}
				catch (Exception ex)
				{
					if ((t.InstantCommit))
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
