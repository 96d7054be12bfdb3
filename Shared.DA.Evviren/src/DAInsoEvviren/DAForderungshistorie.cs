/*
 * Reads and writes the GlbForderungshistorie table as DataSets, each method opening its own
 * SolletorTransaction and committing or rolling back only when InstantCommit is set. Select
 * filters by one FK_Id Guid, SelectByForderLink by a list of claim links and a change date, and
 * SelectAllIds returns only the AutoRel column. SelectForGisByGreaterLastChangeDate reaches
 * through GlbForderungen to InsoAkte to keep history rows of files flagged GIS that changed after
 * a sync time. The methods taking a SqlEnum return a new empty DataSet for Update and write the
 * caller's DataSet through the same query, and database errors are rethrown as SolletorException.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAInsoEvviren
{
	public class DAForderungshistorie
	{
		/// <summary>
		/// Shared by every method of this class and set from DAServerInfo.InsoEvvirenServerInfo;
		/// replacing it through the property redirects all of them.
		/// </summary>
		private static ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;

		public static ServerInfo ServerInfo
		{
			get { return serverInfo; }
			set { serverInfo = value; }
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
		{
			string tablename = DAInsoEvvirenTables.GlbForderungshistorie.ToString();
			string sql = "Select * from " + tablename;
			// An empty UserOID selects the whole table; otherwise a single Guid is bound, so the
			// IN list has exactly one member.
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

		/// <summary>
		/// Filters by the claim links in sc and by rows changed strictly after lastChangeDate. A
		/// null or empty sc drops the link filter, and DateTime.MinValue drops the date filter.
		/// Each sc entry is parsed before the try block, so a value that is not a Guid throws
		/// FormatException, not SolletorException.
		/// </summary>
		public static DataSet SelectByForderLink(SqlEnum statement, DataSet ds, StringCollection sc, DateTime lastChangeDate)
		{
			string tablename = DAInsoEvvirenTables.GlbForderungshistorie.ToString();
			string sql = "Select * from " + tablename;

			if ((sc != null) && (sc.Count > 0))
			{
				// Each entry is parsed and re-formatted as a Guid, so only Guid text is placed in
				// the literal list; sc = {A, B} gives " where ForderLink IN (
				// GUID'{A}',GUID'{B}')".
				sql += " where ForderLink IN ( GUID'{" + new Guid(sc[0]).ToString() + "}'";
				for (int i = 1; i < sc.Count; i++)
				{
					sql += ",GUID'{" + new Guid(sc[i]).ToString() + "}'";
				}
				sql += ")";
			}

			if (lastChangeDate != DateTime.MinValue)
			{
				// The date clause starts with where or and, depending on whether the link list
				// above already added a where.
				if ((sc == null) || (sc.Count == 0))
				{
					sql += " where LastchangeDate > @param1";
				}
				else
				{
					// Example: sc = {A} with a date gives "... IN ( GUID'{A}') and LastchangeDate
					// > @param1", and @param1 is bound below only in that case.
					sql += " and LastchangeDate > @param1";
				}
			}

			DataSet retds = null;
			using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand idbCommand = DADataFactory.CreateIndividualCommand(serverInfo, sql, rt.Connection, rt.Transaction);
					// Sets a very large command timeout on this query; Select, SelectAllIds and
					// the GIS query leave CommandTimeout unchanged.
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
					// Rollback runs only under InstantCommit, and the caught exception is kept as
					// the inner exception.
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
		/// Returns a DataSet holding only the AutoRel column of every history row, with no
		/// statement choice and no write path.
		/// </summary>
		public static DataSet SelectAllIds()
		{
			string tablename = DAInsoEvvirenTables.GlbForderungshistorie.ToString();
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
			string tablename = DAInsoEvvirenTables.GlbForderungshistorie.ToString();
			string tablename2 = DAInsoEvvirenTables.GlbForderungen.ToString();
			string tablename3 = DAInsoEvvirenTables.InsoAkte.ToString();

			// History rows a join their claim b through ForderLink = b.AutoRel, and the claim
			// joins its file c through AkteLink = c.AutoRel. Only files with GIS true and history
			// rows changed strictly after LastSync are kept. The columns of all three tables are
			// filled under the history table's name.
			string sql = "Select * from " + tablename + " a";
			sql += " join " + tablename2 + " b on a.ForderLink=b.AutoRel";
			sql += " join " + tablename3 + " c on b.AkteLink=c.AutoRel where c.GIS=true";
			sql += " and a.LastChangeDate > @LastChangeDate";

			DataSet retds = null;
			using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
			{
				try
				{
					IDbCommand idbCommand = DADataFactory.CreateIndividualCommand(serverInfo, sql, rt.Connection, rt.Transaction);
					// LastSync is always bound, even DateTime.MinValue, under the name
					// LastChangeDate that the SQL placeholder uses.
					IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
					param1.ParameterName = "LastChangeDate";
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
	}
}
