/*
 * Reads and writes the GlaeubigerUnterakten table through the DADataFactory helpers. Every method
 * builds its SQL text, opens a SolletorTransaction on the class-wide serverInfo, and creates a
 * command and an adapter bound to that transaction. It then either fills a new DataSet or writes
 * the caller's DataSet back through the adapter. The queries differ mainly in their WHERE clause,
 * except for one that joins InsoAkte rows marked GIS and also merges the referenced address rows
 * into its result. Failures inside each try block are rethrown as SolletorException, after a
 * rollback when InstantCommit is set.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using System.Data.SqlClient;

namespace Shared.DA.Evviren.DAInsoEvviren
{
	public class DAGlaeubigerUnterakten 
	{
		/// <summary>
		/// Every method in the class reads this field when it creates its transaction, command,
		/// parameter and adapter, so assigning ServerInfo redirects all later calls from any
		/// caller.
		/// </summary>
		private static DA.DataFactory.ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;
		public static DA.DataFactory.ServerInfo ServerInfo
		{
			get{return serverInfo;}
			set{serverInfo = value;}
		}

		/// <summary>
		/// With SELECT it returns a new DataSet filled from the table. With UPDATE it writes the
		/// changes held in ds and returns an empty new DataSet. Any other statement value leaves
		/// returnDs null, so the method returns null. The IN list holds a single parameter, so a
		/// given UserOID keeps only rows whose FK_Id equals it.
		/// </summary>
		public static System.Data.DataSet Select(Common.SqlEnum statement, System.Data.DataSet ds, string UserOID)
		{
			string tableName = DAInsoEvvirenTables.GlaeubigerUnterakten.ToString();
			string stmt = "Select * from " + tableName;
			// Filter and parameter added only for a non-empty UserOID.
			if(!string.IsNullOrEmpty(UserOID))
				stmt += " where FK_Id IN ( @param1 )";


			System.Data.DataSet returnDs=null;
			using(Common.SolletorTransaction trans = new Common.SolletorTransaction(serverInfo,true))
			{
				try
				{
					//create command
					System.Data.IDbCommand cmd = DataFactory.DADataFactory.CreateIndividualCommand(serverInfo,stmt,trans.Connection,trans.Transaction);
					System.Data.IDbDataAdapter da;

					if(!string.IsNullOrEmpty(UserOID))
					{
						//Parameter hinzufügen
						System.Data.IDbDataParameter param=DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
						param.ParameterName="param1";
						// new Guid throws FormatException for text that is not a GUID; because
						// this runs inside the try, the caller receives it wrapped in
						// SolletorException.
						param.Value= new System.Guid(UserOID);
						param.DbType = System.Data.DbType.Guid ;
						cmd.Parameters.Add(param);
					}
					da = DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo,cmd);

					// The command builder is created only for UPDATE, the one case where the
					// adapter writes rows back; a fill needs only the select command.
					if(statement == Common.SqlEnum.UPDATE)
					{
						DataFactory.DADataFactory.CreateIndividualCommandBuilder(serverInfo,da);
					}


					// This runs after the builder step, so it receives the adapter in the form
					// that the fill or update below will use.
					DataFactory.DADataFactory.SetTransactionCommands(da , trans.Transaction);
                    switch (statement)
					{
						case Common.SqlEnum.SELECT:
							returnDs = new System.Data.DataSet();
							DataFactory.DADataFactory.IndividualFill(serverInfo , da , returnDs , tableName.ToString());
							break;
						case Common.SqlEnum.UPDATE:
							returnDs = new System.Data.DataSet();
							DataFactory.DADataFactory.IndividualUpdate(serverInfo , da , ds , tableName.ToString());
							break;
					}

					// Commit here, and rollback in the catch, happen only when InstantCommit is
					// true; otherwise this method neither commits nor rolls back.
					if(trans.InstantCommit)
					{
						trans.Commit();
					}
				}
				catch (Exception e )
				{
					if(trans.InstantCommit)
					{
						trans.Rollback();
					}

					// Every failure surfaces as SolletorException with the original as inner exception.
					throw new Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt",e);
				}			
			}

			return returnDs;
		}	

		/// <summary>
		/// Zum Laden der Akten anhand des alten Subjekt-Links aus der InsoAkte.
		/// </summary>
		public static DataSet SelectByInsoAkteLink(Common.SqlEnum statement, DataSet ds, StringCollection sc, DateTime lastChangeDate)
		{
			string tableName = DAInsoEvvirenTables.GlaeubigerUnterakten.ToString();
			// Only these ten columns are read, so the filled table contains just these columns.
			string stmt = "Select a.AutoRel,a.CurrentUser,a.CreateDate,a.CreateUser,a.LastChangeDate,a.LastChangeUser,a.StandortID,a.InsoAkteLink,a.AdressLink,a.OLGA_PIN from " + tableName + " a";
			// DateTime.MinValue means no date filter; any other value keeps only rows changed
			// strictly after it.
			if(lastChangeDate != DateTime.MinValue)
				stmt += " where LastchangeDate > @param1";
			// A null or empty sc adds no key filter, so together with MinValue the whole table is
			// read. Example: a set date and sc = {g1, g2} give "where LastchangeDate > @param1 and
			// a.InsoAkteLink IN ( GUID'{g1}',GUID'{g2}')".
			if(sc != null && sc.Count > 0)
			{
				if(lastChangeDate != DateTime.MinValue)
					stmt +=" and ";
				else
					stmt +=" where ";
				// Each key is parsed with new Guid and written back in its standard form inside
				// braces. A malformed entry throws FormatException here, before the try block, so
				// the caller gets it unwrapped rather than as SolletorException.
				stmt += " a.InsoAkteLink IN ( " + "GUID'{" + new Guid(sc[0]).ToString() + "}'";
				for(int i=1;i<sc.Count;i++)
				{
					stmt += ",GUID'{" + new Guid(sc[i]).ToString() + "}'";
				}
				stmt += ")";
			}


			System.Data.DataSet returnDs=null;
			using(Common.SolletorTransaction trans = new Common.SolletorTransaction(serverInfo,true))
			{
				try
				{
					//create command
					System.Data.IDbCommand cmd = DataFactory.DADataFactory.CreateIndividualCommand(serverInfo,stmt,trans.Connection,trans.Transaction);
					// CommandTimeout counts seconds, so the query may run for up to 1,000,000
					// seconds, about 11.5 days.
					cmd.CommandTimeout = 1000000;
					System.Data.IDbDataAdapter da;

					// The parameter is added under the same condition that put @param1 into the
					// text, so the text and the parameter list stay in step.
					if(lastChangeDate != DateTime.MinValue)
					{
						//Parameter hinzufügen
						System.Data.IDbDataParameter param=DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
						param.ParameterName="param1";
						param.Value= lastChangeDate;
						param.DbType = System.Data.DbType.DateTime ;
						cmd.Parameters.Add(param);
					}
					da = DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo,cmd);

					if(statement == Common.SqlEnum.UPDATE)
					{
						DataFactory.DADataFactory.CreateIndividualCommandBuilder(serverInfo,da);
					}


					DataFactory.DADataFactory.SetTransactionCommands(da , trans.Transaction);
					switch (statement)
					{
						case Common.SqlEnum.SELECT:
							returnDs = new System.Data.DataSet();
							DataFactory.DADataFactory.IndividualFill(serverInfo , da , returnDs , tableName.ToString());
							break;
						case Common.SqlEnum.UPDATE:
							returnDs = new System.Data.DataSet();
							DataFactory.DADataFactory.IndividualUpdate(serverInfo , da , ds , tableName.ToString());
							break;
					}

					if(trans.InstantCommit)
					{
						trans.Commit();
					}
				}
				catch (Exception e )
				{
					if(trans.InstantCommit)
					{
						trans.Rollback();
					}

					throw new Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt",e);
				}			
			}

			return returnDs;
		}	

        /// <summary>
        /// Loads the rows changed after LastSync whose InsoAkte row has GIS true, then adds the
        /// address rows they reference to the same DataSet. With UPDATE it writes ds back and
        /// returns an empty DataSet.
        /// </summary>
        public static DataSet SelectForGisByGreaterLastChangeDate(Common.SqlEnum statement, DataSet ds , DateTime LastSync)
        {
            string tableName = DAInsoEvvirenTables.GlaeubigerUnterakten.ToString();
            string tableNameAkte = DAInsoEvvirenTables.InsoAkte.ToString();
            string stmt = "Select a.AutoRel,a.CurrentUser,a.CreateDate,a.CreateUser,a.LastChangeDate,a.LastChangeUser,a.StandortID,a.InsoAkteLink,a.AdressLink,a.OLGA_PIN from " + tableName + " a";
            // The join matches InsoAkteLink to InsoAkte.AutoRel. The where conditions require
            // a.LastChangeDate to be later than LastSync, so an InsoAkte row with no matching
            // GlaeubigerUnterakten row yields no result row.
            stmt += " right join " + " " + tableNameAkte + " b on a.InsoAkteLink = b.AutoRel";
            stmt += " where a.LastChangeDate > @p1";
            stmt += " and b.GIS=true";
            System.Data.DataSet returnDs = null;
            using (Common.SolletorTransaction trans = new Common.SolletorTransaction(serverInfo, true))
            {
                try
                {
                    //create command
                    System.Data.IDbCommand cmd = DataFactory.DADataFactory.CreateIndividualCommand(serverInfo, stmt, trans.Connection, trans.Transaction);
                    //Parameter hinzufügen
                    System.Data.IDbDataParameter param = DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                    // Unlike in the other methods, the parameter is always added, because @p1 is
                    // always part of the text.
                    param.ParameterName = "p1";
                    param.Value = LastSync;
                    param.DbType = System.Data.DbType.DateTime;
                    cmd.Parameters.Add(param);
                    System.Data.IDbDataAdapter da = DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo, cmd);

                    if (statement == Common.SqlEnum.UPDATE)
                    {
                        DataFactory.DADataFactory.CreateIndividualCommandBuilder(serverInfo, da);
                    }


                    DataFactory.DADataFactory.SetTransactionCommands(da, trans.Transaction);
                    switch (statement)
                    {
                        case Common.SqlEnum.SELECT:
                            returnDs = new System.Data.DataSet();
                            DataFactory.DADataFactory.IndividualFill(serverInfo, da, returnDs, tableName.ToString());
                            // The fill is committed before the address lookup starts, and this
                            // commit does not depend on InstantCommit.
                            trans.Commit();
                            //jetzt müssen noch die Adressen gefüllt werden
                            System.Data.DataView dv = new System.Data.DataView(returnDs.Tables[0]);
                            // ToTable with distinct set to true keeps one row per AdressLink
                            // value; links A, A, B give two rows and sc = {A, B}.
                            System.Data.DataTable dt = dv.ToTable(true, new string[] { "AdressLink" });
                            StringCollection sc = new StringCollection();
                            foreach(System.Data.DataRow dr in dt.Rows)
                            {
                                sc.Add(dr[0].ToString());
                            }
                            // With no matching rows the collection would be empty, so one
                            // Guid.Empty entry is added to give the address lookup at least one
                            // key.
                            if(sc.Count == 0)
                                sc.Add(Guid.Empty.ToString());
                            // Merge adds the address tables returned by DAAdressen to returnDs, so
                            // the caller gets both tables in one DataSet.
                            returnDs.Merge(Shared.DA.Evviren.DAAdressen.SelectByAutoRels(Common.SqlEnum.SELECT , null , sc ,DateTime.MinValue));
                            break;
                        case Common.SqlEnum.UPDATE:
                            returnDs = new System.Data.DataSet();
                            DataFactory.DADataFactory.IndividualUpdate(serverInfo, da, ds, tableName.ToString());
                            break;
                    }

                }
                catch (Exception e)
                {
                    if (trans.InstantCommit)
                    {
                        trans.Rollback();
                    }

                    throw new Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", e);
                }
            }

            return returnDs;
        }	

		/// <summary>
		/// Returns only the AutoRel column of every row, with no filter and no update path; commit
		/// and rollback follow the same InstantCommit rule as Select.
		/// </summary>
		public static DataSet SelectAllIds()
		{
			string tableName = DAInsoEvvirenTables.GlaeubigerUnterakten.ToString();
			string stmt = "Select AutoRel from " + tableName;

			System.Data.DataSet returnDs=null;
			using(Common.SolletorTransaction trans = new Common.SolletorTransaction(serverInfo,true))
			{
				try
				{
					//create command
					System.Data.IDbCommand cmd = DataFactory.DADataFactory.CreateIndividualCommand(serverInfo,stmt,trans.Connection,trans.Transaction);
					System.Data.IDbDataAdapter da = DataFactory.DADataFactory.CreateIndividualAdapter(serverInfo,cmd);

					DataFactory.DADataFactory.SetTransactionCommands(da , trans.Transaction);
					returnDs = new System.Data.DataSet();
					DataFactory.DADataFactory.IndividualFill(serverInfo , da , returnDs , tableName.ToString());

					if(trans.InstantCommit)
					{
						trans.Commit();
					}
				}
				catch (Exception e )
				{
					if(trans.InstantCommit)
					{
						trans.Rollback();
					}

					throw new Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt",e);
				}			
			}

			return returnDs;
		}
	}
}
