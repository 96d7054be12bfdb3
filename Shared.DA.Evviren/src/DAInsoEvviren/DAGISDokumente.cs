/*
 * Reads and writes rows of the GISDokumente table through DADataFactory. Each query runs inside
 * its own SolletorTransaction, opened on the static serverInfo that every method shares.
 * SelectByInsoAkteLink filters by a list of InsoAkteLink Guids and an optional change date,
 * SelectAllIds reads only the AutoRel column, and SelectForGisByGreaterLastChangeDate keeps rows
 * whose InsoAkte row has GIS set. The methods taking a SqlEnum follow one path: build the SQL
 * text, bind its parameters, create an adapter, attach a command builder only for Update, give the
 * adapter the transaction, then fill a new DataSet or write the caller's DataSet back. On any
 * exception the transaction is rolled back when InstantCommit is set, and the error is rethrown as
 * SolletorException.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAInsoEvviren
{
    /// <summary>
    /// Data access for the GISDokumente table in the InsoEvviren database.
    /// </summary>
    public class DAGISDokumente
    {
        /// <summary>
        /// Reads and replaces the static serverInfo field. A new value takes effect for every later
        /// call of any method in this class, because each one opens its transaction and creates its
        /// command, parameters and adapter from it.
        /// </summary>
        public static Shared.DA.DataFactory.ServerInfo ServerInfo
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
        /// Set once from DAServerInfo.InsoEvvirenServerInfo when the type is initialized; the public
        /// setter replaces it for all callers.
        /// </summary>
        private static Shared.DA.DataFactory.ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;

        /// <summary>
        /// Returns rows whose InsoAkteLink is one of the Guid strings in sc and, unless
        /// lastChangeDate is DateTime.MinValue, whose LastchangeDate is later than it. A null or
        /// empty sc together with DateTime.MinValue selects the whole table. With Update the query
        /// only shapes the adapter so the caller's ds can be written back. A statement other than
        /// Select or Update leaves the result null.
        /// </summary>
        public static System.Data.DataSet SelectByInsoAkteLink(Shared.DA.Common.SqlEnum statement, System.Data.DataSet ds,
                                                     StringCollection sc, DateTime lastChangeDate)
        {
            // The enum member's name serves both as the table name in the SQL text and as the
            // DataTable name used for fill and update.
            string TableNameLabel = Shared.DA.Evviren.DAInsoEvviren.DAInsoEvvirenTables.GISDokumente.ToString();
            string sqlStatement = "Select * from " + TableNameLabel;
            // Adds one placeholder per entry, numbered from 0; for three entries the clause reads
            // where InsoAkteLink IN (@InsoAkteLink0,@InsoAkteLink1,@InsoAkteLink2). The parameter
            // loop below must produce the same names in the same count.
            if (sc != null && sc.Count > 0)
            {
                sqlStatement += " where InsoAkteLink IN (@InsoAkteLink0";
                for (int i = 1; i < sc.Count; i++)
                {
                    sqlStatement += ",@InsoAkteLink" + i;

                }

                sqlStatement += ")";
            }

            // DateTime.MinValue means no date filter. The keyword depends on whether an IN clause
            // was added: with sc empty the text becomes Select * from GISDokumente where
            // LastchangeDate > @param1, otherwise and is appended after the closing parenthesis.
            if (lastChangeDate != DateTime.MinValue)
            {
                if (sc == null || sc.Count == 0)
                {
                    sqlStatement += " where LastchangeDate > @param1";
                }
                else
                {
                    sqlStatement += " and LastchangeDate > @param1";
                }
            }
            System.Data.DataSet result = null;

            // The using block disposes the transaction on every exit, whether after the commit or
            // after the rethrow.
            using (Shared.DA.Common.SolletorTransaction transaction = new Shared.DA.Common.SolletorTransaction(serverInfo,
                                                                                                     true))
            {
                try
                {
                    // Because the command is bound to the transaction's connection and
                    // transaction, the select runs inside the transaction opened above.
                    IDbCommand cmd = DataFactory.DADataFactory.CreateIndividualCommand(ServerInfo, sqlStatement,
                                                                                       transaction.Connection,
                                                                                       transaction.Transaction);
                    cmd.CommandTimeout = 1000000;
                    // An empty collection adds no parameters here, which matches the SQL text,
                    // since that text then has no IN clause.
                    if (sc != null)
                    {
                        // Each entry must parse as a Guid; otherwise new Guid throws and the call
                        // ends in a SolletorException after rollback.
                        for (int i = 0; i < sc.Count; i++)
                        {
                            IDbDataParameter linkParam = DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                            linkParam.ParameterName = "InsoAkteLink" + i;
                            linkParam.Value = new Guid(sc[i]);
                            linkParam.DbType = DbType.Guid;
                            cmd.Parameters.Add(linkParam);
                        }
                    }
                    // Added under the same condition that put @param1 into the SQL text, so the
                    // text and the parameter list always agree.
                    if (lastChangeDate != DateTime.MinValue)
                    {
                        IDbDataParameter param1 = DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "param1";
                        param1.Value = lastChangeDate;
                        param1.DbType = DbType.DateTime;
                        cmd.Parameters.Add(param1);
                    }
                    IDbDataAdapter adapter = DataFactory.DADataFactory.CreateIndividualAdapter(ServerInfo, cmd);
                    // Only Update needs the command builder, which derives the write commands from
                    // this select; Select only reads.
                    if (statement == Shared.DA.Common.SqlEnum.Update)
                    {
                        DataFactory.DADataFactory.CreateIndividualCommandBuilder(ServerInfo, adapter);
                    }
                    DataFactory.DADataFactory.SetTransactionCommands(adapter, transaction.Transaction);
                    switch (statement)
                    {
                        case Shared.DA.Common.SqlEnum.Select:
                            result = new DataSet();
                            DataFactory.DADataFactory.IndividualFill(ServerInfo, adapter, result, TableNameLabel.ToString());
                            break;
                        // The rows written come from the caller's ds under the table name. result
                        // is a new DataSet that nothing fills, so for Update the return value
                        // carries no rows.
                        case Shared.DA.Common.SqlEnum.Update:
                            result = new DataSet();
                            DataFactory.DADataFactory.IndividualUpdate(ServerInfo, adapter, ds, TableNameLabel.ToString());
                            break;
                    }
                    // Commit, and Rollback in the catch, are called only when InstantCommit is
                    // set; otherwise this method calls neither.
                    if (transaction.InstantCommit)
                        transaction.Commit();
                }
                catch (Exception ex)
                {
                    if (transaction.InstantCommit)
                        transaction.Rollback();
                    // Every failure is rewrapped the same way, including an entry in sc that is
                    // not a Guid, and the original stays as the inner exception.
                    throw new Shared.Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads only the AutoRel column of every row into a table named GISDokumente. There is no
        /// filter, command builder or write path, so when the method returns normally the result is
        /// a filled DataSet and never null.
        /// </summary>
        public static System.Data.DataSet SelectAllIds()
        {
            string TableNameLabel = Shared.DA.Evviren.DAInsoEvviren.DAInsoEvvirenTables.GISDokumente.ToString();
            string sqlStatement = "Select AutoRel from " + TableNameLabel;

            System.Data.DataSet result = null;

            using (Shared.DA.Common.SolletorTransaction transaction = new Shared.DA.Common.SolletorTransaction(serverInfo,
                                                                                                     true))
            {
                try
                {
                    IDbCommand cmd = DataFactory.DADataFactory.CreateIndividualCommand(ServerInfo, sqlStatement,
                                                                                       transaction.Connection,
                                                                                       transaction.Transaction);
                    IDbDataAdapter adapter = DataFactory.DADataFactory.CreateIndividualAdapter(ServerInfo, cmd);
                    DataFactory.DADataFactory.SetTransactionCommands(adapter, transaction.Transaction);
                    result = new DataSet();
                    DataFactory.DADataFactory.IndividualFill(ServerInfo, adapter, result, TableNameLabel.ToString());
                    // Follows the same rule as the other methods: it commits only when
                    // InstantCommit is set.
                    if (transaction.InstantCommit)
                        transaction.Commit();
                }
                catch (Exception ex)
                {
                    if (transaction.InstantCommit)
                        transaction.Rollback();
                    throw new Shared.Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            return result;
        }
        /// <summary>
        /// Returns GISDokumente rows changed after LastSync whose InsoAkteLink matches the AutoRel
        /// of an InsoAkte row with GIS = true. LastSync is always bound, so unlike
        /// SelectByInsoAkteLink, DateTime.MinValue does not turn the filter off; it matches every
        /// row with a LastChangeDate later than that minimum. For Select the rows come from a join
        /// of both tables. For Update the query becomes a single-table select with a subquery, and
        /// the caller's ds is written back.
        /// </summary>
        public static System.Data.DataSet SelectForGisByGreaterLastChangeDate(Shared.DA.Common.SqlEnum statement, System.Data.DataSet ds,
                                                 DateTime LastSync)
        {
            string TableNameLabelDocs = Shared.DA.Evviren.DAInsoEvviren.DAInsoEvvirenTables.GISDokumente.ToString();
            string TableNameLabelHead = Shared.DA.Evviren.DAInsoEvviren.DAInsoEvvirenTables.InsoAkte.ToString();
            // The aliases a and b tell the two tables apart. Select * over the join brings the
            // columns of both tables into the one DataTable that is filled.
            string sqlStatement = "Select * from " + TableNameLabelDocs+" a";
            sqlStatement += " join " + TableNameLabelHead + " b on a.InsoAkteLink=b.AutoRel";
            sqlStatement += " where b.GIS=true ";
            sqlStatement += " and a.LastChangeDate > @LastChangeDate";
            // Replaces the whole text built above while keeping the @LastChangeDate placeholder
            // and the GIS condition.
            if (statement == Shared.DA.Common.SqlEnum.Update)
            {
                sqlStatement = "Select * from " + TableNameLabelDocs + " a where a.LastChangeDate > @LastChangeDate";
                sqlStatement += " and a.InsoAkteLink IN (Select b.AutoRel from " + TableNameLabelHead + " b where b.GIS=true)";
            }
            System.Data.DataSet result = null;

            using (Shared.DA.Common.SolletorTransaction transaction = new Shared.DA.Common.SolletorTransaction(serverInfo,
                                                                                                     true))
            {
                try
                {
                    IDbCommand cmd = DataFactory.DADataFactory.CreateIndividualCommand(ServerInfo, sqlStatement,
                                                                                       transaction.Connection,
                                                                                       transaction.Transaction);            
                        // Bound without a condition because both SQL variants contain
                        // @LastChangeDate.
                        IDbDataParameter param1 = DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "LastChangeDate";
                        param1.Value = LastSync;
                        param1.DbType = DbType.DateTime;
                        cmd.Parameters.Add(param1);
                    
                    IDbDataAdapter adapter = DataFactory.DADataFactory.CreateIndividualAdapter(ServerInfo, cmd);
                    // For updates the select reads only GISDokumente, so the command builder can
                    // derive the write commands from a single-table query.
                    if (statement == Shared.DA.Common.SqlEnum.Update)
                    {
                        DataFactory.DADataFactory.CreateIndividualCommandBuilder(ServerInfo, adapter);
                    }
                    DataFactory.DADataFactory.SetTransactionCommands(adapter, transaction.Transaction);
                    switch (statement)
                    {
                        case Shared.DA.Common.SqlEnum.Select:
                            result = new DataSet();
                            // The joined rows are filled under the GISDokumente table name, not
                            // under InsoAkte.
                            DataFactory.DADataFactory.IndividualFill(ServerInfo, adapter, result, TableNameLabelDocs.ToString());
                            break;
                        case Shared.DA.Common.SqlEnum.Update:
                            result = new DataSet();
                            // As in SelectByInsoAkteLink, result stays an empty DataSet, and the
                            // rows written come from ds.
                            DataFactory.DADataFactory.IndividualUpdate(ServerInfo, adapter, ds, TableNameLabelDocs.ToString());
                            break;
                    }
                    if (transaction.InstantCommit)
                        transaction.Commit();
                }
                catch (Exception ex)
                {
                    if (transaction.InstantCommit)
                        transaction.Rollback();
                    throw new Shared.Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            // This is null only when statement was neither Select nor Update.
            return result;
        }
    }
}
