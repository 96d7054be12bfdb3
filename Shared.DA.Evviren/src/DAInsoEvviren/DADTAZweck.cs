/*
 * Reads or writes the DTAZweck table as a DataSet through one method, Select, which runs inside
 * its own SolletorTransaction. The statement argument picks the path. Select fills a new DataSet,
 * limited to rows whose FK_Id equals the given Guid when one is passed. Update sends the caller's
 * DataSet back through the same query. Any error is rolled back when InstantCommit is set and is
 * rethrown as SolletorException with the original as inner exception.
 */
using System;
using System.Data;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAInsoEvviren
{
	public class DADTAZweck
	{
		/// <summary>
		/// Set once from DAServerInfo.InsoEvvirenServerInfo; the setter replaces it for every later
		/// call on this class.
		/// </summary>
		private static ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;

		public static ServerInfo ServerInfo
		{
			get { return serverInfo; }
			set { serverInfo = value; }
		}

		public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
		{
			string tablename = DAInsoEvvirenTables.DTAZweck.ToString();
			string sql = "Select * from " + tablename;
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

					// Update returns a new empty DataSet, not the saved rows, and a statement
					// other than Select or Update leaves retds null while still committing.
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
