/*
 * Reads rows of the Fristen table into DataSets, and writes a caller's changed DataSet back,
 * through DADataFactory on the static serverInfo. Each method first builds its SQL text, appending
 * WHERE clauses and named placeholders from its arguments. It then creates the command, adds
 * parameters whose names match those placeholders, wraps the command in an adapter and runs one
 * fill or update inside a SolletorTransaction. Commit and rollback are issued only when the
 * transaction reports InstantCommit. SelectPersonByLastChangeDate merges distinct SBRA values into
 * a caller's list instead of returning a DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections.Specialized;
using Shared.DA.Common;
using Shared.Bl.Common;
using System.Data.SqlClient;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{

    /// <summary>
    /// Data access for the Fristen table; every method opens its own SolletorTransaction on serverInfo
    /// and wraps any failure in a SolletorException.
    /// </summary>
    public class DAFristen
    {

        #region constant
        /// <summary>
        /// Each constant holds a column name of the Fristen table. The SQL in this class spells
        /// SBRA, ErledigtVon, Status and AktenArt out literally, so changing ExecutivePerson,
        /// DoneBy, State or DocumentType here does not change those queries.
        /// </summary>
        public struct TableHeaders
        {
            /// <summary>constante</summary>
            public const string AutoFlag = "AutoFlag";
            /// <summary>constante</summary>
            public const string AtendOf = "Ablauf";
            /// <summary>constante</summary>
            public const string DocumentType = "AktenArt";
            /// <summary>constante</summary>
            public const string DocumentLink = "AktenLink";
            /// <summary>constante</summary>
            public const string DoneBy = "ErledigtVon";
            /// <summary>constante</summary>
            public const string DoneAt = "ErledigtAm";
            /// <summary>constante</summary>
            public const string ExecutivePerson = "SBRA";
            /// <summary>constante</summary>
            public const string ExecutiveStaff = "SBPersonal"; 
            /// <summary>constante</summary>
            public const string Ident = "Ident";
            /// <summary>constante</summary>
            public const string PreTimeLimit = "VorFrist";
            /// <summary>constante</summary>
            public const string ProofedBy = "GeprueftVon";
            /// <summary>constante</summary>
            public const string ProofedAt = "GeprueftAm";
            /// <summary>constante</summary>
            public const string Reason = "Grund";
            /// <summary>constante</summary>
            public const string State = "Status";
            /// <summary>constante</summary>
            public const string Thing = "Sache";
            /// <summary>constante</summary>
            public const string ThingKey = "SacheKey";
        }
        #endregion
        /// <summary>the serverinfo of the data server</summary>
        private static ServerInfo serverInfo;
        /// <summary>the serverinfo of the data server</summary>
        public static ServerInfo ServerInfo
        {
            get { return DAFristen.serverInfo; }
            // The field is static, so setting it redirects every later call of every method in
            // this class, replacing the value taken in the static constructor.
            set { DAFristen.serverInfo = value; }
        }

        /// <summary>
        /// static constructor
        /// </summary>
        static DAFristen()
        {
            // Taken once when the class is first touched; a later change to
            // DAServerInfo.SolletorSharedServerInfo is not picked up unless the ServerInfo setter is
            // used.
            serverInfo = DAServerInfo.SolletorSharedServerInfo;

            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }
        }




        /// <summary>
        /// Runs a Select or Update against the whole table or, when Person is not null, only the
        /// rows whose FuerPerson equals Person. For Select it returns a new DataSet filled under
        /// the table name. For Update it writes the changes held in ds and returns an empty
        /// DataSet. For any other SqlEnum value it runs nothing and returns null.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string Person)
        {
            DataSet retVal = null;

            // The enum member name serves both as the table name in the SQL and as the DataTable
            // name used for fill and update, so the result is read from Tables under that same
            // name.
            string tablename = DASolletorSharedTables.Fristen.ToString();

            string sSql = "Select * from " + tablename;
            // A null Person gives the unfiltered query; any other Person adds the filter and its
            // parameter below.
            if (Person != null)
            {
                sSql = sSql + " where FuerPerson = @FuerPerson";
            }



            #region Init transaction and commands/adapters
            // The using block disposes the transaction on every exit, including the rethrow in the
            // catch below.
            using (SolletorTransaction solletorTransaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {

                    IDbCommand aCommand = DADataFactory.CreateIndividualCommand(serverInfo, sSql, solletorTransaction.Connection,
                                                                   solletorTransaction.Transaction);

                    // The parameter is added only for a non-null Person; it must match the
                    // @FuerPerson placeholder set in the SQL above.
                    if (Person != null)
                    {
                        IDbDataParameter aSqlParameter = DADataFactory.CreateIndividualParameter(serverInfo);
                        aSqlParameter.ParameterName = "FuerPerson";
                        aSqlParameter.Value = Person;
                        aSqlParameter.DbType = DbType.String;
                        aCommand.Parameters.Add(aSqlParameter);
                    }

                    IDbDataAdapter dataAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, aCommand);

                    // The command builder is created only for Update, where ds is written back; a
                    // Select needs just the select command held by the adapter.
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataAdapter);
                    }

                    DADataFactory.SetTransactionCommands(dataAdapter, solletorTransaction.Transaction);

                    #endregion


                    switch (statement)
                    {
                        case SqlEnum.Select:
                            {

                                retVal = new DataSet();

                                DADataFactory.IndividualFill(serverInfo, dataAdapter, retVal, tablename.ToString());


                                break;
                            }

                        case SqlEnum.Update:
                            {


                                // Update returns this empty DataSet, not ds; the written rows stay
                                // in the caller's ds, which is updated under the table name.
                                retVal = new DataSet();

                                DADataFactory.IndividualUpdate(serverInfo, dataAdapter, ds, tablename.ToString());

                                break;
                            }

                        // Any other SqlEnum value runs no statement, leaves retVal null and still
                        // reaches the commit check below.
                        default:
                            break;

                    }

                    // When InstantCommit is false, this method neither commits nor rolls back; the
                    // transaction is only disposed at the end of the using block.
                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Commit();
                    }


                }
                catch (Exception exc)
                {

                    // Rollback follows the same InstantCommit rule as the commit, then the
                    // original exception is kept as the inner exception of the SolletorException.
                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Rollback();
                    }

                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
                }


            }

            return retVal;
        }


        /// <summary>
        /// Reads rows for one SBRA value that either have an empty ErledigtVon and Status 0, or a
        /// LastChangeDate at or after lastSync, plus rows whose AutoRel is listed in openFrist. The
        /// Select, Update and null-return behaviour match Select above; the WHERE clause and its
        /// AutoRel list are built only for Select.
        /// </summary>
        public static DataSet SelectByPersonAndChange(SqlEnum statement, DataSet ds, string Person, DateTime lastSync, List<string> openFrist)
        {
            string sSql;
            string tablename;

            DASolletorSharedTables tableType = DASolletorSharedTables.Fristen;
            tablename = tableType.ToString();

            sSql = "Select * from " + tablename;
            if (statement == SqlEnum.Select)
            { 
                sSql = sSql + " where SBRA = @SBRA and ((ErledigtVon =  '' and Status=0) or LastChangeDate>= @LastChangeDate) ";

                int I = 0;
                // openFrist must not be null: for Select its Count is read here, before the
                // transaction exists, so a null list throws a NullReferenceException that is not
                // wrapped in a SolletorException.
                if (openFrist.Count > 0)
                {
                    // Because AND binds tighter than OR in SQL, the appended OR is not bound by
                    // the SBRA test: a row whose AutoRel is listed is returned whatever its SBRA,
                    // ErledigtVon, Status or LastChangeDate.
                    sSql = sSql + " or AutoRel in (";
                    // Placeholders are numbered from 1 with commas only between them; with three
                    // ids this adds or AutoRel in (@AutoRel1,@AutoRel2,@AutoRel3). The parameter
                    // loop below must number in the same order so each placeholder gets its value.
                    foreach (string sOid in openFrist)
                    {
                        I = I + 1;
                        sSql = sSql + "@AutoRel" + I.ToString();
                        if (I < openFrist.Count)
                        {
                            sSql = sSql + ",";
                        }
                    }
                    sSql = sSql + ")";
                }
            }


            DataSet retVal = null;
            #region Init transaction and commands/adapters
            using (SolletorTransaction solletorTransaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {

                    IDbCommand aCommand = DADataFactory.CreateIndividualCommand(serverInfo, sSql, solletorTransaction.Connection,
                                                                   solletorTransaction.Transaction);


                    // The SBRA and LastChangeDate parameters are added for every statement type,
                    // matching the two placeholders the Select text carries.
                    IDbDataParameter aSqlParameter = DADataFactory.CreateIndividualParameter(serverInfo);
                    aSqlParameter.ParameterName = "SBRA";
                    aSqlParameter.Value = Person;
                    aSqlParameter.DbType = DbType.String;
                    aCommand.Parameters.Add(aSqlParameter);

                    IDbDataParameter aSqlParameter3 = DADataFactory.CreateIndividualParameter(serverInfo);
                    aSqlParameter3.ParameterName = "LastChangeDate";
                    aSqlParameter3.Value = lastSync;
                    aSqlParameter3.DbType = DbType.DateTime;
                    aCommand.Parameters.Add(aSqlParameter3);

                    if (openFrist.Count > 0) {
                        // Restarts the counter at 1 so the names AutoRel1, AutoRel2 and so on line
                        // up with the placeholders built before the transaction.
                        int I = 0;
                        foreach (string sOid in openFrist)
                        {
                            I = I + 1;
                            IDbDataParameter aSqlParameter4 = DADataFactory.CreateIndividualParameter(serverInfo);
                            aSqlParameter4.ParameterName = "AutoRel" + I.ToString();
                            // Each openFrist entry must be a Guid string; a bad one throws inside
                            // the try, so the transaction rolls back when InstantCommit is set and
                            // a SolletorException is raised.
                            aSqlParameter4.Value = new Guid(sOid);
                            aSqlParameter4.DbType = DbType.Guid;
                            aCommand.Parameters.Add(aSqlParameter4);
                        }
                    }

                    IDbDataAdapter dataAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, aCommand);

                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataAdapter);
                    }

                    DADataFactory.SetTransactionCommands(dataAdapter, solletorTransaction.Transaction);

                    #endregion


                    switch (statement)
                    {
                        case SqlEnum.Select:
                            {

                                retVal = new DataSet();

                                DADataFactory.IndividualFill(serverInfo, dataAdapter, retVal, tablename.ToString());


                                break;
                            }

                        case SqlEnum.Update:
                            {


                                retVal = new DataSet();

                                DADataFactory.IndividualUpdate(serverInfo, dataAdapter, ds, tablename.ToString());

                                break;
                            }

                        default:
                            break;

                    }

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Commit();
                    }


                }
                catch (Exception exc)
                {

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Rollback();
                    }

                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
                }


            }

            // Holds the filled DataSet for Select, an empty one for Update, or null for any other
            // statement.
            return retVal;
        }

        /// <summary>
        /// Collects the distinct SBRA values of rows changed at or after CheckDate and appends each
        /// one not already in CheckUsers. No DataSet is returned; the list passed by ref is the
        /// result, and entries it already holds are kept.
        /// </summary>
        public static void SelectPersonByLastChangeDate(SqlEnum statement, DateTime CheckDate, ref List<string> CheckUsers)
        {
            string tablename = DASolletorSharedTables.Fristen.ToString();

            // GROUP BY SBRA yields one row per distinct value, and the two SBRA tests drop empty
            // and null values, so only non-empty values reach the loop below.
            string sSql = "Select SBRA from " + tablename + " where LastChangeDate >= @LastChangeDate and SBRA <> '' and not SBRA is Null Group By SBRA;";

            DataSet retVal = null;
            #region Init transaction and commands/adapters
            using (SolletorTransaction solletorTransaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {

                    IDbCommand aCommand = DADataFactory.CreateIndividualCommand(serverInfo, sSql, solletorTransaction.Connection,
                                                                   solletorTransaction.Transaction);

                    IDbDataParameter aSqlParameter3 = DADataFactory.CreateIndividualParameter(serverInfo);
                    aSqlParameter3.ParameterName = "LastChangeDate";
                    aSqlParameter3.Value = CheckDate;
                    aSqlParameter3.DbType = DbType.DateTime;
                    aCommand.Parameters.Add(aSqlParameter3);

                    IDbDataAdapter dataAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, aCommand);

                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataAdapter);
                    }

                    DADataFactory.SetTransactionCommands(dataAdapter, solletorTransaction.Transaction);



                    // Only Select fills retVal; any other statement leaves it null.
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            {

                                retVal = new DataSet();

                                DADataFactory.IndividualFill(serverInfo, dataAdapter, retVal, tablename.ToString());


                                break;
                            }

                        default:
                            break;

                    }

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Commit();
                    }
                }
                catch (Exception exc)
                {

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Rollback();
                    }

                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
                }


            }
            #endregion
            // Precondition: statement must be Select, otherwise retVal is null here, outside the
            // try, and this line throws a NullReferenceException that is not wrapped in a
            // SolletorException.
            foreach (DataRow row in retVal.Tables[tablename].Rows)
            {
                // IndexOf keeps the list free of new duplicates: with CheckUsers holding A and
                // rows A and B, only B is added, giving A, B.
                if (CheckUsers.IndexOf(row["SBRA"].ToString()) < 0)
                    CheckUsers.Add(row["SBRA"].ToString());
            }

        }

        /// <summary>
        /// Reads rows limited by up to two optional filters joined by AND: AktenArt 2 with
        /// AktenLink among the Guids in sc, and LastchangeDate strictly after lastChangeDate. A
        /// null or empty sc drops the link filter, DateTime.MinValue drops the date filter, and
        /// with both dropped the whole table is read.
        /// </summary>
        public static DataSet SelectByInsoAkteLink(SqlEnum statement, DataSet ds, StringCollection sc, DateTime lastChangeDate)
        {
            string tablename = DASolletorSharedTables.Fristen.ToString();
            string sSql = "Select * from " + tablename;

            if (sc != null && sc.Count > 0)
            {
                // The Guids are written into the SQL text rather than passed as parameters. Each
                // sc entry is parsed as a Guid first, before the transaction exists, so a bad
                // string throws a FormatException not wrapped in a SolletorException. With two
                // entries the clause reads AktenLink IN ( GUID'{x}',GUID'{y}') with x and y the
                // parsed Guids.
                sSql = sSql + " where AktenArt = 2 and AktenLink IN ( GUID'{" + new Guid(sc[0]).ToString() + "}'";

                for (int I = 1; I < sc.Count; I++)
                {
                    sSql = sSql + ",GUID'{" + new Guid(sc[I]).ToString() + "}'";
                }
                sSql += ")";
            }
            // DateTime.MinValue means no date filter; this test must match the one that adds
            // param1 inside the try, so the placeholder and its parameter appear together or not
            // at all.
            if (lastChangeDate != DateTime.MinValue)
            {
                // The date test opens the WHERE clause when no link filter was written, otherwise
                // it is joined with and.
                if (sc == null || sc.Count == 0)
                {
                    sSql = sSql + " where LastchangeDate > @param1";
                }
                else
                {
                    sSql = sSql + " and LastchangeDate > @param1";
                }
            }

            DataSet retVal = null;

            using (SolletorTransaction solletorTransaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {

                    IDbCommand aCommand = DADataFactory.CreateIndividualCommand(serverInfo, sSql, solletorTransaction.Connection, solletorTransaction.Transaction);
                    // CommandTimeout is in seconds, so this allows over eleven days before the
                    // command times out.
                    aCommand.CommandTimeout = 1000000;

                    if (lastChangeDate != DateTime.MinValue)
                    {
                        IDbDataParameter aSqlParameter = DADataFactory.CreateIndividualParameter(serverInfo);
                        aSqlParameter.ParameterName = "param1";
                        aSqlParameter.Value = lastChangeDate;
                        aSqlParameter.DbType = DbType.DateTime;
                        aCommand.Parameters.Add(aSqlParameter);
                    }


                    IDbDataAdapter dataAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, aCommand);

                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataAdapter);
                    }

                    DADataFactory.SetTransactionCommands(dataAdapter, solletorTransaction.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Select:
                            {
                                retVal = new DataSet();

                                DADataFactory.IndividualFill(serverInfo, dataAdapter, retVal, tablename.ToString());

                                break;
                            }

                        case SqlEnum.Update:
                            {
                                retVal = new DataSet();

                                // Update writes ds back and returns an empty DataSet, as in Select
                                // above.
                                DADataFactory.IndividualUpdate(serverInfo, dataAdapter, ds, tablename.ToString());
                                break;
                            }
                        default:
                            break;
                    }
                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Commit();
                    }


                }
                catch (Exception exc)
                {

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Rollback();
                    }

                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
                }


            }

            return retVal;
        }

        /// <summary>
        /// Reads only the AutoRel column of every row of the table into a new DataSet under the
        /// table name. It takes no statement argument, adds no parameters and creates no command
        /// builder, so it can only read.
        /// </summary>
        public static DataSet SelectAllIds() 
        { 
            string tablename = DASolletorSharedTables.Fristen.ToString();

            string sSql = "Select AutoRel from " + tablename;

            DataSet retVal = null;
            #region Init transaction and commands/adapters
            using (SolletorTransaction solletorTransaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {

                    IDbCommand aCommand = DADataFactory.CreateIndividualCommand(serverInfo, sSql, solletorTransaction.Connection,
                                                                   solletorTransaction.Transaction);

                    IDbDataAdapter dataAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, aCommand);


                    DADataFactory.SetTransactionCommands(dataAdapter, solletorTransaction.Transaction);

                                // The fill runs unconditionally, so retVal is a filled DataSet
                                // whenever no exception is raised.
                                retVal = new DataSet();

                                DADataFactory.IndividualFill(serverInfo, dataAdapter, retVal, tablename.ToString()); 

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Commit();
                    }


                }
                catch (Exception exc)
                {

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Rollback();
                    }

                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
                }


            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Reads or writes the rows whose LastChangeDate is strictly after LastSync and whose
        /// AktenArt is 2; unlike SelectByPersonAndChange, a row changed exactly at LastSync is not
        /// returned.
        /// </summary>
        public static DataSet SelectByGreaterLastChangeDate(SqlEnum statement, DataSet ds, DateTime LastSync)
        {
            string tablename = DASolletorSharedTables.Fristen.ToString();

            string sSql = "Select * from " + tablename;

            // nur Akten
            sSql = sSql + " where LastChangeDate > @LastChangeDate";
            sSql = sSql + " and AktenArt = 2";

            DataSet retVal = null;
            
            using (SolletorTransaction solletorTransaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {

                    IDbCommand aCommand = DADataFactory.CreateIndividualCommand(serverInfo, sSql, solletorTransaction.Connection,
                                                                   solletorTransaction.Transaction);
                    // The same long timeout as SelectByInsoAkteLink, in seconds.
                    aCommand.CommandTimeout = 1000000;

                    // Added for every statement type, since the LastChangeDate placeholder is
                    // always in the SQL.
                    IDbDataParameter aSqlParameter = DADataFactory.CreateIndividualParameter(serverInfo);
                    aSqlParameter.ParameterName = "LastChangeDate";
                    aSqlParameter.Value = LastSync;
                    aSqlParameter.DbType = DbType.DateTime;
                    aCommand.Parameters.Add(aSqlParameter);

                    IDbDataAdapter dataAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, aCommand);

                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataAdapter);
                    }

                    DADataFactory.SetTransactionCommands(dataAdapter, solletorTransaction.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Select:
                            {

                                retVal = new DataSet();

                                DADataFactory.IndividualFill(serverInfo, dataAdapter, retVal, tablename.ToString());


                                break;
                            }

                        case SqlEnum.Update:
                            {


                                retVal = new DataSet();

                                // Update writes the caller's ds under the table name and returns
                                // the empty DataSet from the line above.
                                DADataFactory.IndividualUpdate(serverInfo, dataAdapter, ds, tablename.ToString());

                                break;
                            }

                        default:
                            break;

                    }

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Commit();
                    }


                }
                catch (Exception exc)
                {

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Rollback();
                    }

                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
                }


            }

            return retVal;
        }

    }



}
