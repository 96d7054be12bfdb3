/*
 * Reads and saves rows of the attachment and stored-file tables as DataSets. Each method builds
 * its SQL, opens a SolletorTransaction, creates an adapter through DADataFactory and binds it to
 * that transaction. A Select call fills a new DataSet, while an Update call pushes the pending
 * changes in a caller's DataSet back through the same select. The two schema methods cache their
 * result in static fields, so once a call succeeds the later calls for that table no longer reach
 * the database.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.BELTELIOAssist
{
	/// <summary>
	/// Static data-access methods for the attachment and stored-file tables; each read or save
	/// opens its own SolletorTransaction.
	/// </summary>
	public class DAAttachment
	{
		/// <summary>
		/// Cached attachment schema. The same instance goes to every caller of
		/// SelectAttachmentsSchema, so a change one caller makes to it is seen by all later
		/// callers.
		/// </summary>
		private static DataSet dsAttachmentSchema;
		/// <summary>
		/// Cached files schema with FileId set as primary key, shared among callers in the same way
		/// as the attachment schema.
		/// </summary>
		private static DataSet dsFilesSchema;

		/// <summary>
		/// With Select, returns a new DataSet of the attachments whose FK_Id equals parentId; with
		/// Update, saves ds and returns an empty DataSet. Any other statement value matches neither
		/// case, so null is returned.
		/// </summary>
		public static DataSet SelectAttachmentsByParentFK(SqlEnum statement, DataSet ds,
			Guid parentId)
		{
			var tableName = DATablesEnum.beltelioAssist_editAttachment.ToString();
			var sql = "Select * from " + tableName;
			// The IN list holds only the single parameter, so this matches exactly one parent id.
			sql += " where FK_Id IN ( @p )";

			DataSet dataSet = null;

			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
					var parameter = DADataFactory.CreateParameter();
					parameter.ParameterName = "p";
					parameter.Value = parentId;
					parameter.DbType = DbType.Guid;
					command.Parameters.Add(parameter);
					var adapter = DADataFactory.CreateAdapter(command);
					// The command builder is created only for Update, because a Select here needs
					// no generated insert, update or delete commands.
					if ((statement == SqlEnum.Update))
					{
						DADataFactory.CreateCommandBuilder(adapter);
					}

					DADataFactory.SetTransactionCommands(adapter, t.Transaction);
					switch (statement)
					{
						case SqlEnum.Select:
							dataSet = new DataSet();
							DADataFactory.Fill(adapter, dataSet, tableName.ToString());
							// Replaces whatever constraints Fill produced with a primary key named
							// pk_sid on the first column of each table, whichever column that is.
							// Duplicate values in that column make this throw, and the error is
							// wrapped below.
							foreach (DataTable dataTable in dataSet.Tables)
							{
								dataSet.Tables[dataTable.TableName].Constraints.Clear();
								dataSet.Tables[dataTable.TableName].Constraints.Add("pk_sid", dataTable.Columns[0], true);
							}
							break;
						case SqlEnum.Update:
							dataSet = new DataSet();
							// Writes the pending changes of the table in ds that carries this
							// table's name, using the builder's commands. The DataSet returned is
							// new and empty, not the saved data.
							DADataFactory.Update(adapter, ds, tableName.ToString());
							break;
					}

					// This method commits or rolls back only when InstantCommit is set; otherwise
					// it does neither.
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

					// Every database failure reaches callers as a SolletorException carrying the
					// original exception as its inner exception.
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
				}
			}

			return dataSet;
		}

		/// <summary>
		/// Same Select/Update split as SelectAttachmentsByParentFK, but over the whole table
		/// without a filter, and the command builder is always created.
		/// </summary>
		public static DataSet SelectAllAttachments(SqlEnum statement, DataSet ds)
		{
			var tableName = DATablesEnum.beltelioAssist_editAttachment.ToString();
			var sql = "Select * from " + tableName;
			DataSet dataSet = null;

			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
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
		/// The first successful call loads column definitions only, with no rows, through
		/// FillSchema. Later calls return the cached DataSet without opening a transaction.
		/// </summary>
		public static DataSet SelectAttachmentsSchema()
		{
			if (((dsAttachmentSchema == null)))
			{
				var tableName = DATablesEnum.beltelioAssist_editAttachment.ToString();
				var sql = "Select * from " + tableName;

				using (var t = new SolletorTransaction(true))
				{
					try
					{
						var adapter = DADataFactory.CreateAdapter(DADataFactory.CreateCommand(sql, t.Connection, t.Transaction));
						DADataFactory.SetTransactionCommands(adapter, t.Transaction);
						// The cache field is set only after FillSchema completes. If FillSchema
						// throws, the cache stays null and a later call reloads the schema.
						var schema = new DataSet();
						DADataFactory.FillSchema(adapter, schema, tableName);
						dsAttachmentSchema = schema;
						if ((t.InstantCommit))
						{
							t.Commit();
						}
					}
					catch (Exception exception)
					{
						if ((t.InstantCommit))
						{
							t.Rollback();
						}

						throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exception);
					}
				}
			}

			return dsAttachmentSchema;
		}

		/// <summary>
		/// Selects the stored-file rows whose FileId equals id. For Update the builder's commands
		/// save whatever changed rows ds holds, because the where clause of the select does not
		/// limit them.
		/// </summary>
		public static DataSet SelectFileById(SqlEnum statement, DataSet ds, Guid id)
		{
			var tableName = DATablesEnum.beltelioAssist_files.ToString();
			var sql = "Select * from " + tableName;
			sql += " where FileId = @p";
			DataSet dataSet = null;

			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
					var parameter = DADataFactory.CreateParameter();
					parameter.ParameterName = "p";
					parameter.Value = id;
					parameter.DbType = DbType.Guid;
					command.Parameters.Add(parameter);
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
		/// Unfiltered counterpart of SelectFileById for the files table.
		/// </summary>
		public static DataSet SelectAllFiles(SqlEnum statement, DataSet ds)
		{
			var tableName = DATablesEnum.beltelioAssist_files.ToString();
			var sql = "Select * from " + tableName;
			DataSet dataSet = null;

			using (var t = new SolletorTransaction(true))
			{
				try
				{
					var command = DADataFactory.CreateCommand(sql, t.Connection, t.Transaction);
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

		public static DataSet SelectFilesSchema()
		{
			if (((dsFilesSchema == null)))
			{
				var tableName = DATablesEnum.beltelioAssist_files.ToString();
				var sql = "Select * from " + tableName;

				using (var t = new SolletorTransaction(true))
				{
					try
					{
						var adapter = DADataFactory.CreateAdapter(DADataFactory.CreateCommand(sql, t.Connection, t.Transaction));
						DADataFactory.SetTransactionCommands(adapter, t.Transaction);
						var schema = new DataSet();
						DADataFactory.FillSchema(adapter, schema, tableName);
						// FileId is made the primary key explicitly, so rows built from this
						// schema can be found with Rows.Find and duplicate FileIds are rejected.
						schema.Tables[tableName].PrimaryKey = new DataColumn[] { schema.Tables[tableName].Columns["FileId"] };
						dsFilesSchema = schema;
						if ((t.InstantCommit))
						{
							t.Commit();
						}
					}
					catch (Exception exception)
					{
						if ((t.InstantCommit))
						{
							t.Rollback();
						}

						throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exception);
					}
				}
			}

			return dsFilesSchema;
		}
	}
}
