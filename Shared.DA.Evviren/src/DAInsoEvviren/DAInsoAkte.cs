/*
 * Reads rows of the InsoAkte table in four ways: by one AutoRel key, by the gis flag with an
 * optional change-date cutoff, as a list of AutoRel and GIS values only, and, in
 * SelectForGisWithChilds, together with rows of related tables that other classes fetch and that
 * are merged into one DataSet. Every method uses the class-wide serverInfo, runs inside a
 * SolletorTransaction and rethrows any failure as a SolletorException. Only Select passes a
 * caller's DataSet to IndividualUpdate; both GIS methods do nothing for Update and return null. In
 * the GIS methods DateTime.MinValue and Guid.Empty mean that no filter is applied.
 */
namespace Shared.DA.Evviren.DAInsoEvviren
{
	#region usings

	using System;
	using System.Data;
	using System.Collections.Specialized;
    using Shared.DA.DataFactory;
	using Shared.Bl.Common;
    using Shared.DA.Common;

	#endregion /* usings */

	public class DAInsoAkte
	{
        #region TableHeaders
        /// <summary>
        /// Holds header text as compile-time constants, so callers can refer to it without an
        /// instance.
        /// </summary>
        public struct TableHeaders
        {
            public const string Searchterm = "Suchbegriff";
        }
        #endregion

		#region Fields

        /// <summary>
        /// One value shared by every method of this class in the process; it starts as the
        /// InsoEvviren server setting and can be replaced through ServerInfo.
        /// </summary>
        static ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;

		#endregion /* Fields */

		#region Properties

        /// <summary>
        /// Setting this redirects all later calls of every method in this class, from any caller,
        /// to the given server.
        /// </summary>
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

		#endregion /* Properties */

        #region Selects

        /// <summary>
        ///  Liest die Daten aus der Datenbank oder schreibt Sie
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, Guid AutoRel)
        {
            string stmt = DAInsoEvvirenTables.InsoAkte.ToString();

            stmt = "Select * from " + stmt;

            // The where clause is always appended, so a successful read returns at most the rows
            // whose AutoRel equals the given key.
            stmt += " where AutoRel = @AutoRel";

            DataSet newDs = null;

            using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand dbCommand = DADataFactory.CreateIndividualCommand(serverInfo, stmt, rt.Connection, rt.Transaction);

                    if (AutoRel != Guid.Empty)
                    {   IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName    = "AutoRel";
                        param1.Value            = AutoRel;
                        param1.DbType           = DbType.Guid;
                        dbCommand.Parameters.Add(param1);
                    }

                    IDbDataAdapter dbAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, dbCommand);

                    // The command builder is created only for Update; a read leaves the adapter as
                    // it was created.
                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder (serverInfo, dbAdapter);

                    DADataFactory.SetTransactionCommands(dbAdapter, rt.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Select:
                            // create the DataSet
                            newDs = new DataSet();
                            // fill the DataSet using our DataAdapter 
                            DADataFactory.IndividualFill(serverInfo, dbAdapter, newDs, DAInsoEvvirenTables.InsoAkte.ToString());
                            break;
                        case SqlEnum.Update:
                            // The DataSet returned from this branch stays empty, because the
                            // changes are written from the caller's ds.
                            newDs = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, dbAdapter, ds, DAInsoEvvirenTables.InsoAkte.ToString());
                            break;
                    }

                    if (rt.InstantCommit)
                    {
                        rt.Commit();
                    }
                }
                catch (Exception solletorEx)
                {
                    if (rt.InstantCommit)
                    {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", solletorEx);
                }
            }
            return newDs;
        }

        /// <summary>
        /// Select for Gis
        /// </summary>
        public static DataSet SelectForGisWithChilds(SqlEnum statement, DataSet ds, DateTime lastChangeDate, Guid autorel)
        {
            string stmt = DAInsoEvvirenTables.InsoAkte.ToString();

            // Only rows flagged gis=true are read; each optional condition below is joined with
            // "and". For example, a MinValue date and a set autorel give "... where gis=true and
            // AutoRel = @param2".
            stmt = "Select * from " + stmt + " where gis=true";

            // DateTime.MinValue means no cutoff; any other date keeps only rows changed strictly
            // after it.
            if (lastChangeDate != DateTime.MinValue)
            {
                stmt += " and LastchangeDate > @param1";
            }
            // Guid.Empty means no key filter; any other value limits the result to that one
            // InsoAkte row.
            if (autorel != Guid.Empty)
            {
                stmt += " and AutoRel = @param2";
            }

            DataSet newDs = null;

            using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand dbCommand = DADataFactory.CreateIndividualCommand(serverInfo, stmt, rt.Connection, rt.Transaction);
                    // IDbCommand.CommandTimeout is given in seconds, so 1,000,000 allows about
                    // 11.6 days before the command times out.
                    dbCommand.CommandTimeout = 1000000;
                    // The parameters are added under the same conditions as the text above, so
                    // every placeholder in the query has exactly one matching parameter.
                    if (lastChangeDate != DateTime.MinValue)
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "param1";
                        param1.Value = lastChangeDate;
                        param1.DbType = DbType.DateTime;
                        dbCommand.Parameters.Add(param1);
                    }

                    if (autorel != Guid.Empty)
                    {
                        IDbDataParameter param2 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param2.ParameterName = "param2";
                        param2.Value = autorel;
                        param2.DbType = DbType.Guid;
                        dbCommand.Parameters.Add(param2);
                    }


                    IDbDataAdapter dbAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, dbCommand);

                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, dbAdapter);

                    DADataFactory.SetTransactionCommands(dbAdapter, rt.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Select:
                            // create the DataSet
                            newDs = new DataSet();
                            // fill the DataSet using our DataAdapter 
                            DADataFactory.IndividualFill(serverInfo, dbAdapter, newDs, DAInsoEvvirenTables.InsoAkte.ToString());
                            // This commit runs without checking InstantCommit and before the
                            // related tables are read; those reads go through the Select methods
                            // of other classes.
                            rt.Commit();
                            //forderungen +historie dazu
                            StringCollection akten = new StringCollection();
                            //read and prepare
                            foreach (DataRow row in newDs.Tables[0].Rows)
                            {
                                // With "Select *" the first column is the first column of the
                                // InsoAkte table; these values are the links passed to every
                                // related read below.
                                akten.Add(row[0].ToString());
                            }

                            //read the forderungen
                            if (akten.Count != 0)
                            {
                                // Each related read uses the same akte list and change-date
                                // cutoff, and Merge adds its rows to newDs in call order.
                                newDs.Merge(DAGlaeubigerForderungen.SelectByInsoAkteLink(SqlEnum.Select, null, akten, lastChangeDate));
                                newDs.Merge(DATermine.SelectByInsoAkteLink(SqlEnum.Select, null, akten, lastChangeDate));
                                newDs.Merge(DAFristen.SelectByInsoAkteLink(SqlEnum.Select, null, akten, lastChangeDate));
                                newDs.Merge(DAGISDokumente.SelectByInsoAkteLink(SqlEnum.Select, null, akten, lastChangeDate));
                                newDs.Merge(DAGlaeubigerUnterakten.SelectByInsoAkteLink(SqlEnum.Select, null, akten, lastChangeDate));

                                //all ad
                                DataView forderdata = new DataView(newDs.Tables[1]);
                                // ToTable with true returns only distinct AdressLink values of
                                // this one table; values that also occur in table 5 are added a
                                // second time below.
                                DataTable uniqueForderungData = forderdata.ToTable(true, new String[] { "AdressLink" });
                                akten = new StringCollection();
                                foreach (DataRow liste in uniqueForderungData.Rows)
                                {
                                    akten.Add(liste[0].ToString());
                                }

                                DataView histdata = new DataView(newDs.Tables[5]);
                                foreach (DataRow liste in histdata.ToTable(true, new String[] { "AdressLink" }).Rows)
                                {
                                    akten.Add(liste[0].ToString());
                                }

                                // This extra entry keeps the list non-empty even when neither
                                // table held any AdressLink.
                                akten.Add(Guid.Empty.ToString());

                                // Address rows are read for every collected link and merged into
                                // the same result.
                                newDs.Merge(DAAdressen.SelectByAutoRels(SqlEnum.Select, null, akten, lastChangeDate));
                                //read the histories
                                akten = new StringCollection();
                                // The first column of table 1 supplies the keys for reading the
                                // history rows.
                                foreach (DataRow liste in newDs.Tables[1].Rows)
                                {
                                    akten.Add(liste[0].ToString());
                                }

                                akten.Add(Guid.Empty.ToString());
                                // The history rows for those keys are merged in last, after the
                                // address rows.
                                newDs.Merge(DAForderungshistorie.SelectByForderLink(SqlEnum.Select, null, akten, lastChangeDate));
                            }
                            break;
                        case SqlEnum.Update:
                            // Update writes nothing in this method; newDs stays null and null is
                            // returned.
                            break;
                    }
                }
                catch (Exception solletorEx)
                {
                    if (rt.InstantCommit)
                    {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", solletorEx);
                }
            }
            return newDs;
        }

        /// <summary>
        /// Select for Gis
        /// </summary>
        public static DataSet SelectForGis(SqlEnum statement, DataSet ds, DateTime lastChangeDate)
        {
            string stmt = DAInsoEvvirenTables.InsoAkte.ToString();

            stmt = "Select * from " + stmt + " where gis=true";

            if (lastChangeDate != DateTime.MinValue)
            {
                // DateTime.MinValue means no cutoff; any other date keeps only gis rows changed
                // strictly after it.
                stmt += " and LastchangeDate > @param1";
            }

            DataSet newDs = null;

            using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand dbCommand = DADataFactory.CreateIndividualCommand(serverInfo, stmt, rt.Connection, rt.Transaction);
                    // IDbCommand.CommandTimeout is in seconds, so this matches the long timeout of
                    // SelectForGisWithChilds.
                    dbCommand.CommandTimeout = 1000000;
                    if (lastChangeDate != DateTime.MinValue)
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "param1";
                        param1.Value = lastChangeDate;
                        param1.DbType = DbType.DateTime;
                        dbCommand.Parameters.Add(param1);
                    }

                    IDbDataAdapter dbAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, dbCommand);

                    if (statement == SqlEnum.Update)
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, dbAdapter);

                    DADataFactory.SetTransactionCommands(dbAdapter, rt.Transaction);

                    switch (statement)
                    {
                        case SqlEnum.Select:
                            // create the DataSet
                            newDs = new DataSet();
                            // fill the DataSet using our DataAdapter 
                            DADataFactory.IndividualFill(serverInfo, dbAdapter, newDs, DAInsoEvvirenTables.InsoAkte.ToString());
                            break;
                        case SqlEnum.Update:
                            // Update writes nothing in this method; newDs stays null and null is
                            // returned.
                            break;
                    }

                    if (rt.InstantCommit)
                    {
                        rt.Commit();
                    }
                }
                catch (Exception solletorEx)
                {
                    if (rt.InstantCommit)
                    {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", solletorEx);
                }
            }
            return newDs;
        }
        /// <summary>
        /// Selects All Ids from Table
        /// </summary>
        public static DataSet SelectAllIds()
        {
            string stmt = DAInsoEvvirenTables.InsoAkte.ToString();

            // Only these two columns are read, with no filter, so every row of the table is
            // returned.
            stmt = "Select AutoRel, GIS from " + stmt;

            DataSet newDs = null;

            using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand dbCommand = DADataFactory.CreateIndividualCommand(serverInfo, stmt, rt.Connection, rt.Transaction);

                    IDbDataAdapter dbAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, dbCommand);

                    // No command builder is created, because this method only reads.
                    DADataFactory.SetTransactionCommands(dbAdapter, rt.Transaction);

                
                    // create the DataSet
                    newDs = new DataSet();
                    // fill the DataSet using our DataAdapter 
                    DADataFactory.IndividualFill(serverInfo, dbAdapter, newDs, DAInsoEvvirenTables.InsoAkte.ToString());
                    
                    if (rt.InstantCommit)
                    {
                        rt.Commit();
                    }
                }
                catch (Exception solletorEx)
                {
                    if (rt.InstantCommit)
                    {
                        rt.Rollback();
                    }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", solletorEx);
                }
            }
            return newDs;
        }

        #endregion
	}
}
