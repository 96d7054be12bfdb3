/*
 * Reads and writes the GlbForderungen table as DataSets, each method in its own
 * SolletorTransaction, with commit and rollback guarded by InstantCommit except in the GIS
 * method's Select branch, which calls Commit directly. Select filters by one FK_Id Guid,
 * SelectByInsoAkteLink by a list of file links and a change date, and SelectAllIds returns only
 * AutoRel. SelectForGisByGreaterLastChangeDate joins claims to InsoAkte rows flagged GIS. It then
 * collects their distinct AdressLink values and merges the matching rows from
 * DAAdressen.SelectByAutoRels into the same result. Database errors leave as SolletorException.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAInsoEvviren
{
	public class DAGlaeubigerForderungen
	{
		/// <summary>
		/// One static connection target for all methods here, set from
		/// DAServerInfo.InsoEvvirenServerInfo and replaceable through the property.
		/// </summary>
		private static ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;

		public static ServerInfo ServerInfo
		{
			get { return serverInfo; }
			set { serverInfo = value; }
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
		{
			string tablename = DAInsoEvvirenTables.GlbForderungen.ToString();
			string sql = "Select * from " + tablename;
			// A UserOID that is not Guid text fails in the Guid constructor inside the try and is
			// rethrown as SolletorException.
			if (!string.IsNullOrEmpty(UserOID))
			{
				sql += " where FK_Id IN ( @param1 )";
			}
			DataSet retds = null;

			using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand idbCommand = DADataFactory.CreateIndividualCommand(serverInfo, sql, rt.Connection, rt.Transaction);
					if (!string.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
						param1.ParameterName = "param1";
						param1.Value = new Guid(UserOID);
						param1.DbType = System.Data.DbType.Guid;
						idbCommand.Parameters.Add(param1);
					}

					IDbDataAdapter dbda = DADataFactory.CreateIndividualAdapter(serverInfo, idbCommand);
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, dbda);
					}
					DADataFactory.SetTransactionCommands(dbda, rt.Transaction);

					switch (statement)
					{
					case SqlEnum.Select:
						retds = new DataSet();
						DADataFactory.IndividualFill(serverInfo, dbda, retds, tablename.ToString());
						break;
					case SqlEnum.Update:
						retds = new DataSet();
						DADataFactory.IndividualUpdate(serverInfo, dbda, ds, tablename.ToString());
						break;
					}
					if (rt.InstantCommit)
					{
						rt.Commit();
					}
				}
				catch (Exception exc)
				{
					if (rt.InstantCommit)
					{
						rt.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
				}
			}
			return retds;
		}

		public static DataSet SelectByInsoAkteLink(SqlEnum statement, DataSet ds, StringCollection sc, DateTime lastChangeDate)
		{
			string tablename = DAInsoEvvirenTables.GlbForderungen.ToString();
			// The fixed 1=1 lets each optional filter begin with and; with no links and
			// DateTime.MinValue the query stays "where 1=1" and reads every row.
			string sql = "Select * from " + tablename + " where 1=1 ";

			if ((sc != null) && (sc.Count > 0))
			{
				// Entries are parsed as Guids before the try, so bad text throws FormatException
				// unwrapped; the re-formatted Guid is what enters the GUID literal.
				sql += " and AkteLink IN (GUID'{" + new Guid(sc[0]).ToString() + "}'";
				for (int i = 1; i < sc.Count; i++)
				{
					sql += ",GUID'{" + new Guid(sc[i]).ToString() + "}'";
				}
				sql += ")";
			}
			if (lastChangeDate != DateTime.MinValue)
			{
				sql += " and LastchangeDate > @param1";
			}
			DataSet retds = null;
			using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand idbCommand = DADataFactory.CreateIndividualCommand(serverInfo, sql, rt.Connection, rt.Transaction);
					// A very large timeout, set on this query only among this class's methods.
					idbCommand.CommandTimeout = 1000000;
					if (lastChangeDate != DateTime.MinValue)
					{
						IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
						param1.ParameterName = "param1";
						param1.Value = lastChangeDate;
						param1.DbType = System.Data.DbType.DateTime;
						idbCommand.Parameters.Add(param1);
					}

					IDbDataAdapter dbda = DADataFactory.CreateIndividualAdapter(serverInfo, idbCommand);
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, dbda);
					}
					DADataFactory.SetTransactionCommands(dbda, rt.Transaction);

					switch (statement)
					{
					case SqlEnum.Select:
						retds = new DataSet();
						DADataFactory.IndividualFill(serverInfo, dbda, retds, tablename.ToString());
						break;
					case SqlEnum.Update:
						retds = new DataSet();
						DADataFactory.IndividualUpdate(serverInfo, dbda, ds, tablename.ToString());
						break;
					}
					if (rt.InstantCommit)
					{
						rt.Commit();
					}
				}
				catch (Exception exc)
				{
					if (rt.InstantCommit)
					{
						rt.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
				}
			}
			return retds;
		}

		/// <summary>
		/// Returns a DataSet with only the AutoRel column of every claim; there is no write path.
		/// </summary>
		public static DataSet SelectAllIds()
		{
			string tablename = DAInsoEvvirenTables.GlbForderungen.ToString();
			string sql = "Select AutoRel from " + tablename;

			DataSet retds = null;
			using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand idbCommand = DADataFactory.CreateIndividualCommand(serverInfo, sql, rt.Connection, rt.Transaction);
					IDbDataAdapter dbda = DADataFactory.CreateIndividualAdapter(serverInfo, idbCommand);
					DADataFactory.SetTransactionCommands(dbda, rt.Transaction);

					retds = new DataSet();
					DADataFactory.IndividualFill(serverInfo, dbda, retds, tablename.ToString());

					if (rt.InstantCommit)
					{
						rt.Commit();
					}
				}
				catch (Exception exc)
				{
					if (rt.InstantCommit)
					{
						rt.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
				}
			}
			return retds;
		}

		public static DataSet SelectForGisByGreaterLastChangeDate(SqlEnum statement, DataSet ds, DateTime LastSync)
		{
			string tablename = DAInsoEvvirenTables.GlbForderungen.ToString();
			string tablename2 = DAInsoEvvirenTables.InsoAkte.ToString();

			string sql = "Select * from " + tablename + " a";
			// A right join from claims a to files b, filtered on a.LastChangeDate > @p1 and b.GIS
			// = true; LastSync is bound even when it is DateTime.MinValue.
			sql += " right join  " + tablename2 + " b on a.AkteLink = b.AutoRel";
			sql += " where a.LastChangeDate > @p1";
			sql += " and b.GIS=true";

			DataSet retds = null;
			using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand idbCommand = DADataFactory.CreateIndividualCommand(serverInfo, sql, rt.Connection, rt.Transaction);
					IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
					param1.ParameterName = "p1";
					param1.Value = LastSync;
					param1.DbType = System.Data.DbType.DateTime;
					idbCommand.Parameters.Add(param1);

					IDbDataAdapter dbda = DADataFactory.CreateIndividualAdapter(serverInfo, idbCommand);
					if (statement == SqlEnum.Update)
					{
						DADataFactory.CreateIndividualCommandBuilder(serverInfo, dbda);
					}
					DADataFactory.SetTransactionCommands(dbda, rt.Transaction);

					switch (statement)
					{
					case SqlEnum.Select:
						retds = new DataSet();
						DADataFactory.IndividualFill(serverInfo, dbda, retds, tablename.ToString());

						// Commit is called here without the InstantCommit check, before the
						// addresses are read.
						rt.Commit();

						// Takes the first table of the fill and keeps distinct AdressLink values
						// as strings; rows with AdressLink X, X, Y give sc = {X, Y}.
						DataView dv = new DataView(retds.Tables[0]);
						DataTable dt = dv.ToTable(true, new string[] { "AdressLink" });

						StringCollection sc = new StringCollection();
						foreach (DataRow item in dt.Rows)
						{
							sc.Add(item[0].ToString());
						}
						// With no rows, Guid.Empty is added so SelectByAutoRels still receives one
						// entry and the merge below still runs.
						if (sc.Count == 0)
						{
							sc.Add(Guid.Empty.ToString());
						}

						// Passes DateTime.MinValue as the change date and merges the address rows
						// into retds beside the claim table; an exception from this call is caught
						// below and wrapped like any other.
						retds.Merge(DAAdressen.SelectByAutoRels(SqlEnum.Select, null, sc, DateTime.MinValue));

						break;
					case SqlEnum.Update:
						retds = new DataSet();
						DADataFactory.IndividualUpdate(serverInfo, dbda, ds, tablename.ToString());
						break;
					}
				}
				catch (Exception exc)
				{
					if (rt.InstantCommit)
					{
						rt.Rollback();
					}
					throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
				}
			}
			return retds;
		}
	}
}
