/*
 * Reads and writes rows of the shared Jobs table through static methods. Each method opens its own
 * SolletorTransaction on the class-wide serverInfo, builds a SQL string, attaches typed parameters
 * and wraps the command in a DADataFactory adapter. SqlEnum.Select fills a new DataSet whose table
 * is named after the DASolletorSharedTables member. SqlEnum.Update writes the caller's DataSet
 * back through a command builder. Commit and rollback are issued only when the transaction reports
 * InstantCommit. SelectPersonByLastChangeDate differs from the others: it merges person names into
 * a list owned by the caller instead of returning rows.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Shared.Bl.Common;

using Shared.DA.Common;

using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{
    public class DAJobs
    {
        #region Attribute

        /// <summary>
        /// Static, so every method and every caller of this class uses the same server info.
        /// Assigning ServerInfo changes the target of all later calls.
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
        /// Runs once before the class is first used and copies the default shared server info. A
        /// later assignment to ServerInfo replaces it.
        /// </summary>
        static DAJobs()
        {
            serverInfo = DAServerInfo.SolletorSharedServerInfo;
            if (serverInfo == null)
            {
                // der Server ist "null"
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }
        }

        #endregion Constructors

        #region Struct TableHeaders

        /// <summary>
        /// Maps English member names to the stored column names of the Jobs table. The SQL strings
        /// below write FuerPerson, erledigt and OLLinkID out literally rather than using these
        /// constants, so renaming a constant does not change those queries.
        /// </summary>
        public struct TableHeaders
        {
            public const string Assignment = "Aufgabe";
            public const string Deadline = "Frist";
            public const string Done = "erledigt";
            public const string DoneBy = "ErledigtVon";
            public const string FinishedAt = "ErledigtAm";

            public const string ForPerson = "FuerPerson";
            public const string MasterApp = "MasterApp";
            public const string OLLinkID = "OLLinkID";
            public const string PointOfTime = "Zeitpunkt";
            public const string PoppedUp = "PoppedUp";
            public const string Popup = "PopUp";
            public const string PopupTime = "PopUpTime";

            public const string Progress = "Fortschritt";
            public const string KindOfJob = "Art";

            public const string Priority = "Prioritaet";
            public const string Private = "Privat";

            //Adresse
            public const string Adress = "AdressBezeichnung";
            public const string Contact = "AdressAnsprechpartner";
            public const string Phone = "AdressRufnummer";
            public const string QuickjobDate1 = "QuickJobDate1";
            public const string QuickjobDate2 = "QuickJobDate2";
            public const string Response = "Ruckmeldung";
            public const string Readed = "gelesen";
            public const string ShortTip = "Kurzhinweis";
            public const string State = "Status";

            public const string KindOfDoc = "DokArt";

            public const string AddOn1_Link = "AddOn1_Link";
            public const string AddOn2_Link = "AddOn2_Link";
            public const string AddOn1_Art = "AddOn1_Art";
            public const string AddOn2_Art = "AddOn2_Art";
        }

        #endregion Struct TableHeaders

        #region Public Methods

        /// <summary>
        /// Returns every Jobs row, or only the rows whose AutoRel equals the argument; Guid.Empty
        /// means no filter. In Update mode it saves ds instead. Unlike the other Jobs methods, the
        /// AutoRel filter is also added in Update mode, so the adapter given to the command builder
        /// carries the filtered statement.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, Guid AutoRel)
        {
            var tableName = DASolletorSharedTables.Jobs.ToString();
            var statementString = "Select * from " + tableName;
            if (AutoRel != Guid.Empty)
            {
                statementString = statementString + " where AutoRel = @AutoRel";
            }

            DataSet return_value = null;
            // The using block disposes the transaction on every path, including the rethrow below.
            using (var trans = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    var command =
                        DADataFactory.CreateIndividualCommand(
                            serverInfo,
                            statementString, trans.Connection, trans.Transaction);
                    // Uses the same test as the where clause above, so the @AutoRel placeholder
                    // and its parameter are either both present or both absent.
                    if (AutoRel != Guid.Empty)
                    {
                        var param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "AutoRel";
                        param1.Value = AutoRel;
                        param1.DbType = DbType.Guid;
                        command.Parameters.Add(param1);
                    }

                    var adapt = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    // Only Update mode attaches a command builder. Filling needs nothing beyond
                    // the select command.
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapt);
                    }

                    DADataFactory.SetTransactionCommands(adapt, trans.Transaction);
                    // A SqlEnum value other than Select or Update runs no query and leaves
                    // return_value null. It still commits when InstantCommit is set.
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
                            // rows remain in ds.
                            return_value = new DataSet();
                            DADataFactory.IndividualUpdate(
                                serverInfo,
                                adapt, ds, tableName);
                            break;
                    }
                    // When InstantCommit is false, this method neither commits nor rolls back,
                    // here or in the catch block.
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
                    // Every failure is wrapped in SolletorException, with the original kept as the
                    // inner exception.
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }

            return return_value;
        }

        /// <summary>
        /// In Select mode, returns the jobs whose FuerPerson equals Person and that match at least
        /// one condition: LastChangeDate at or after lastSync, OLLinkID in exchangeChanges, or
        /// erledigt false. In Update mode the statement has no where clause, and ds is saved.
        /// </summary>
        public static DataSet SelectByPersonAndChange(SqlEnum statement, DataSet ds, string Person, DateTime lastSync, List<string> exchangeChanges)
        {
            var tableName = DASolletorSharedTables.Jobs.ToString();
            var statementString = "Select * from " + tableName;

            if (statement == SqlEnum.Select)
            {
                statementString = statementString + " where FuerPerson = @FuerPerson and (LastChangeDate >=  @LastChangeDate ";
                // exchangeChanges must not be null. Its Count is read here, outside the try, so in
                // Select mode a null list throws a NullReferenceException that is not wrapped in
                // SolletorException.
                if (exchangeChanges.Count > 0)
                {
                    // Adds one numbered placeholder per list entry. For example, two entries give
                    // " or OLLinkID in (@OLLinkID1,@OLLinkID2)". An empty list adds no IN clause
                    // at all.
                    int x = 0;
                    statementString = statementString + " or OLLinkID in (";
                    foreach (string guid in exchangeChanges)
                    {
                        x++;
                        statementString = statementString + "@OLLinkID" + x.ToString();
                        if (x < exchangeChanges.Count)
                        {
                            statementString = statementString + ",";
                        }
                    }
                    statementString = statementString + ")";
                }
                // Closes the parenthesis opened after the person filter, so the statement reads
                // FuerPerson = @FuerPerson and (... or ... or ...). The person filter therefore
                // applies to every alternative.
                statementString = statementString + " or ((OLLinkID= ''";
                statementString = statementString + " or OLLinkID is null)";
                statementString = statementString + " and erledigt = false)";
                statementString = statementString + " or erledigt  = false)";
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
                    // The person and date parameters are added in both modes; only the Select
                    // statement refers to them.
                    var param2 = DADataFactory.CreateIndividualParameter(serverInfo);
                    param2.ParameterName = "FuerPerson";
                    param2.Value = Person;
                    param2.DbType = DbType.String;
                    command.Parameters.Add(param2);

                    var param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                    param1.ParameterName = "LastChangeDate";
                    param1.Value = lastSync;
                    param1.DbType = DbType.DateTime;
                    command.Parameters.Add(param1);

                    // Counts from 1 in the same list order as the placeholder loop above, so
                    // @OLLinkIDn receives the nth entry. Duplicate entries only repeat a value
                    // inside the IN list.
                    if (exchangeChanges.Count > 0)
                    {
                        int x = 0;
                        foreach (string guid in exchangeChanges)
                        {
                            x++;
                            IDbDataParameter param3 = DADataFactory.CreateIndividualParameter(serverInfo);

                            param3.ParameterName = "OLLinkID" + x.ToString();
                            param3.Value = guid;
                            param3.DbType = DbType.String;
                            command.Parameters.Add(param3);
                        }
                    }

                    var adapt = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapt);
                    }

                    DADataFactory.SetTransactionCommands(adapt, trans.Transaction);
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            return_value = new DataSet();
                            DADataFactory.IndividualFill(
                                serverInfo,
                                adapt, return_value, tableName);
                            break;

                        case SqlEnum.Update:
                            return_value = new DataSet();
                            DADataFactory.IndividualUpdate(
                                serverInfo,
                                adapt, ds, tableName);
                            break;
                    }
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
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }

            return return_value;
        }

        /// <summary>
        /// In Select mode, returns the jobs that are not yet erledigt and are linked to the given
        /// OLLinkID. In Update mode the statement is unfiltered, and ds is saved to the table.
        /// </summary>
        public static DataSet SelectByOLLinkID(SqlEnum statement, DataSet ds, string OLLinkID)
        {
            var tableName = DASolletorSharedTables.Jobs.ToString();
            var statementString = "Select * from " + tableName;

            if (statement == SqlEnum.Select)
            {
                statementString = statementString + " where OLLinkID = @OLLinkID";
                statementString = statementString + " and erledigt = false";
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
                    // Added in both modes; only the Select statement contains the @OLLinkID
                    // placeholder.
                    var param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                    param1.ParameterName = "OLLinkID";
                    param1.Value = OLLinkID;
                    param1.DbType = DbType.String;
                    command.Parameters.Add(param1);

                    var adapt = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapt);
                    }

                    DADataFactory.SetTransactionCommands(adapt, trans.Transaction);
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            return_value = new DataSet();
                            DADataFactory.IndividualFill(
                                serverInfo,
                                adapt, return_value, tableName);
                            break;

                        case SqlEnum.Update:
                            return_value = new DataSet();
                            DADataFactory.IndividualUpdate(
                                serverInfo,
                                adapt, ds, tableName);
                            break;
                    }
                    // As in the other methods, the commit depends on InstantCommit, and the
                    // returned DataSet is empty after an update.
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
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }

            return return_value;
        }

        /// <summary>
        /// Adds to CheckUsers every non-empty, non-null FuerPerson that has a Jobs row changed at
        /// or after CheckDate. The list's existing entries and their order are kept. Group By
        /// returns each name only once, and names already in the list are skipped, so repeated
        /// calls create no duplicates.
        /// </summary>
        public static void SelectPersonByLastChangeDate(SqlEnum statement, DateTime CheckDate, ref List<string> CheckUsers)
        {
            var tableName = DASolletorSharedTables.Jobs.ToString();
            var statementString = "Select FuerPerson from " + tableName + " where LastChangeDate >= @LastChangeDate and FuerPerson <> '' and not FuerPerson is Null Group By FuerPerson;";

            DataSet return_value = null;
            using (var trans = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    var command =
                        DADataFactory.CreateIndividualCommand(
                            serverInfo,
                            statementString, trans.Connection, trans.Transaction);
                    var param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                    param1.ParameterName = "LastChangeDate";
                    param1.Value = CheckDate;
                    param1.DbType = DbType.DateTime;
                    command.Parameters.Add(param1);

                    var adapt = DADataFactory.CreateIndividualAdapter(serverInfo, command);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapt);
                    }

                    DADataFactory.SetTransactionCommands(adapt, trans.Transaction);
                    // Callers pass SqlEnum.Select. Only this branch fills return_value, which the
                    // loop after the using block reads.
                    if (statement == SqlEnum.Select)
                    {
                        return_value = new DataSet();
                        DADataFactory.IndividualFill(
                            serverInfo,
                            adapt, return_value, tableName);
                    }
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
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            // Runs after the transaction is disposed and looks up the table by the same name given
            // to IndividualFill. IndexOf compares strings case-sensitively, so "a" and "A" become
            // separate entries. Example: CheckUsers ["A"] with result rows "A" and "B" ends as
            // ["A", "B"].
            foreach (DataRow r in return_value.Tables[tableName].Rows)
            {
                if (CheckUsers.IndexOf(r["FuerPerson"].ToString()) < 0)
                {
                    CheckUsers.Add(r["FuerPerson"].ToString());
                }
            }
        }
        #endregion Public Methods
    }
}
