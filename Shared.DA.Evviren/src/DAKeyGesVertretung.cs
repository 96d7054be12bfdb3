/*
 * Reads or writes the KeyGesVertretung table through one static Select that opens its own
 * SolletorTransaction on the class-wide serverInfo. A non-empty UserOID restricts the rows to
 * those whose FK_Id equals it; null or empty selects the whole table. SqlEnum.Select returns the
 * rows in a new DataSet whose table is named after the enum member. SqlEnum.Update saves the
 * caller's DataSet through a command builder.
 */
using System;
using System.Data;

using Shared.Bl.Common;

using Shared.DA.Common;

using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{
    public class DAKeyGesVertretung
    {
        #region Attribute

        /// <summary>
        /// Static, so every call uses it. Assigning ServerInfo redirects all later calls of this
        /// class.
        /// </summary>
        private static Shared.DA.DataFactory.ServerInfo serverInfo;

        public static Shared.DA.DataFactory.ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        #endregion Attribute

        #region Constructors

        /// <summary>
        /// Runs once before the class is first used and takes the default shared server info.
        /// </summary>
        static DAKeyGesVertretung()
        {
            serverInfo = DAServerInfo.SolletorSharedServerInfo;
            if (serverInfo == null)
            {
                // der Server ist "null"
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// UserOID must be a GUID string when given. The filter is applied in both modes, so in
        /// Update mode the builder receives the filtered select.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            var tableName = DASolletorSharedTables.KeyGesVertretung.ToString();
            var statementString = "Select * from " + tableName;

            if (!string.IsNullOrEmpty(UserOID))
            {
                // An IN list with a single parameter acts as FK_Id = @p.
                statementString = statementString + " where FK_Id IN ( @p )";
            }

            DataSet return_value = null;
            using (var trans = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    var command =
                        DADataFactory.CreateIndividualCommand(
                            serverInfo,
                            statementString, trans.Connection, trans.Transaction);
                    // Uses the same test as the where clause, so the placeholder and the parameter
                    // always come together. new Guid throws FormatException on text that is not a
                    // GUID.
                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        var param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "p";
                        param1.Value = new Guid(UserOID);
                        param1.DbType = DbType.Guid;
                        command.Parameters.Add(param1);
                    }

                    var adapt = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapt);
                    }

                    DADataFactory.SetTransactionCommands(adapt, trans.Transaction);
                    // A statement value other than Select or Update skips the database call and
                    // returns null.
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            return_value = new DataSet();
                            DADataFactory.IndividualFill(
                                serverInfo,
                                adapt, return_value, tableName);
                            break;

                        case SqlEnum.Update:
                            // After an update the caller receives a new, empty DataSet; the saved
                            // rows stay in ds.
                            return_value = new DataSet();
                            DADataFactory.IndividualUpdate(
                                serverInfo,
                                adapt, ds, tableName);
                            break;
                    }
                    // Commit, and rollback below, are issued only when InstantCommit is true;
                    // otherwise this method does neither.
                    if (trans.InstantCommit)
                    {
                        trans.Commit();
                    }
                }
                catch (Exception ex)
                {
                    if (trans.InstantCommit)
                    {
                        trans.Rollback();
                    }
                    // Any failure, including a malformed UserOID, surfaces as SolletorException with
                    // the original error inside.
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }

            return return_value;
        }

        #endregion Public Methods
    }
}
