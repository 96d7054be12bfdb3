/*
 * Reads rows of the TerminAusnahmen table into a new DataSet, or writes a caller's DataSet back to
 * it, filtered by AutoRel, TerminLink or TerminSerieLink depending on the method. All three
 * methods follow the same sequence: build the SQL text, open a SolletorTransaction on the shared
 * ServerInfo, bind the Guid parameter, create an adapter, attach a command builder only for
 * Update, bind the transaction to the adapter, then fill or update. Commit and rollback happen
 * here only when the transaction reports InstantCommit. Any failure is rethrown as a
 * SolletorException carrying the original exception.
 */
using System;
using System.Data;

using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.Bl.Common;

namespace Shared.DA.Evviren
{
	/// <summary>
	/// Zusammenfassung für DATerminAusnahmen.
	/// </summary>
	public class DATerminAusnahmen
	{
        /// <summary>
        /// Shared by all three methods and read on each call, so assigning ServerInfo redirects
        /// every later call.
        /// </summary>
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
        /// Column names of TerminAusnahmen. AppointmentLink serves both as the column and as the
        /// parameter name in SelectByAppointmentLink.
        /// </summary>
        public struct TableHeaders
        {
            public const string AppointmentLink = "TerminLink";
            public const string SerialAppointmentLink = "TerminSerieLink";
            public const string Deleted_EN = "Deleted";
            public const string OriginalDate = "OriginalDate";
        }



		/// <summary>
		/// Konstruktor
		/// </summary>
        static DATerminAusnahmen()
		{
			// Runs once before the class is first used and supplies the default shared ServerInfo.
			if (serverInfo == null)
			{
				serverInfo = DAServerInfo.SolletorSharedServerInfo;
			}
		}

		#region Select

        /// <summary>
        /// For Select, an empty AutoRel returns every row, and any other value returns only the
        /// rows with that AutoRel, both ordered by TerminSerieLink. For Update the query stays
        /// unfiltered, yet a non-empty AutoRel is still bound as a parameter. Returns a filled
        /// DataSet for Select, an empty new DataSet for Update, and null for other statement
        /// values.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, Guid AutoRel)
		{
            string table = DASolletorSharedTables.TerminAusnahmen.ToString();
			string query = "Select * from " + table;

            if (statement == SqlEnum.Select)
            {
                if (AutoRel != Guid.Empty)
                {
                    query += " where AutoRel = @AutoRel";
                }

                // The ordering is appended after the optional where clause, so it applies in both
                // cases. For example, the text becomes 'Select * from <table> Order By
                // TerminSerieLink ASC' when AutoRel is Guid.Empty.
                query += " Order By TerminSerieLink ASC";
            }

			DataSet resultSet = null;
			using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, query, transaction.Connection, transaction.Transaction);

                    if (AutoRel != Guid.Empty)
					{
                        IDbDataParameter AutoRelParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        AutoRelParam.ParameterName = "AutoRel";
                        AutoRelParam.Value = AutoRel;
                        AutoRelParam.DbType = DbType.Guid;

                        command.Parameters.Add(AutoRelParam);
					}

					IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, command);
					// Only the Update path attaches a command builder to the adapter before
					// IndividualUpdate writes ds.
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
							// The DataSet returned for Update is new and empty; the changes travel
							// in ds.
							resultSet = new DataSet();
							DADataFactory.IndividualUpdate(serverInfo, adapter, ds, table.ToString());
							break;
						default:
							break;
					}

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
        }//Select

        /// <summary>
        ///  Selects all serial dates from the excluded serial appointments by the original appointment foreign key.
        /// </summary>
        public static DataSet SelectByAppointmentLink(SqlEnum statement, DataSet ds, Guid appointmentLink)
		{
            // Unlike Select, the filter applies even for Guid.Empty. For Select the text becomes '
            // where TerminLink=@TerminLink', matching the parameter name set below. The filter and
            // its parameter are both added only for Select, so Update uses the bare table query.
            string table = DASolletorSharedTables.TerminAusnahmen.ToString();
			string query = "Select * from " + table;

			if (statement == SqlEnum.Select)
			{
                query += string.Format(" where {0}=@{1}", TableHeaders.AppointmentLink, TableHeaders.AppointmentLink);
			}

			DataSet resultSet = null;
			using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, query, transaction.Connection, transaction.Transaction);

					// Must match the condition above, so the parameter exists exactly when the
					// query text references @TerminLink.
					if (statement == SqlEnum.Select)
					{
                        IDbDataParameter appointmentLinkParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        appointmentLinkParam.ParameterName = TableHeaders.AppointmentLink;
                        appointmentLinkParam.Value = appointmentLink;
                        appointmentLinkParam.DbType = DbType.Guid;

                        command.Parameters.Add(appointmentLinkParam);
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
        }//SelectByAppointmentLink

        /// <summary>
        /// The filter depends on TerminSerieLink alone, not on statement, so Update also runs with
        /// a where clause when TerminSerieLink is set. Guid.Empty returns all rows without
        /// ordering, while a set link orders the rows by OriginalDate.
        /// </summary>
        public static DataSet SelectBySerialAppointmentLink(SqlEnum statement, DataSet ds, Guid TerminSerieLink)
        {
            string table = DASolletorSharedTables.TerminAusnahmen.ToString();
            string query = "Select * from " + table;

            if (TerminSerieLink != Guid.Empty)
            {
                query += " where TerminSerieLink  = @TerminSerieLink order by OriginalDate";
            }

            DataSet resultSet = null;
            using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand command = DADataFactory.CreateIndividualCommand(serverInfo, query, transaction.Connection, transaction.Transaction);

                    if (TerminSerieLink != Guid.Empty)
                    {
                        IDbDataParameter appointmentLinkParam = DADataFactory.CreateIndividualParameter(serverInfo);
                        // Bound without the @ prefix, as in the other methods, while the query
                        // text uses @TerminSerieLink.
                        appointmentLinkParam.ParameterName = "TerminSerieLink";
                        appointmentLinkParam.Value = TerminSerieLink;
                        appointmentLinkParam.DbType = DbType.Guid;

                        command.Parameters.Add(appointmentLinkParam);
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
            // Null only when statement is neither Select nor Update.
            return resultSet;
        }//SelectBySerialAppointmentLink
		#endregion
	} // class DATerminAusnahmen
} // namespace Shared.DA.Evviren
