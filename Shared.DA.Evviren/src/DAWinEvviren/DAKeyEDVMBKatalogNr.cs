using System;
using System.Data;
using System.Linq;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;


namespace Shared.DA.Evviren.DAWinEvviren
{
	/// <summary>
	/// Summary Description for DAKeyEDVMBKatalogNr.
	/// </summary>
	public class DAKeyEDVMBKatalogNr
	{
		/// <summary>
		/// Runs once before the first use of the class and sets the server info only if nothing has
		/// been assigned yet.
		/// </summary>
		static DAKeyEDVMBKatalogNr()
		{
			if ((ServerInfo == null))
			{
				ServerInfo = DAServerInfo.WinEvvirenServerInfo;
			}
		}

		private static ServerInfo serverInfo;

		/// <summary>
		/// Static and shared by every caller; assigning it switches the target server for all later
		/// calls.
		/// </summary>
		public static ServerInfo ServerInfo
		{
			get { return serverInfo; }
			set { serverInfo = value; }
		}

		/// <summary>
		/// Reads the whole table with Select, or writes the rows of ds back with Update. A non-null
		/// UserOID adds a filter on FK_Id.
		/// </summary>
		public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
		{
			string dsName = DAWinEvvirenTables.KeyEDVMBKatalogNr.ToString();
			string sSql = "Select * from " + dsName;
			if (!String.IsNullOrEmpty(UserOID))
				sSql += " where FK_Id IN ( @param1 )";

			DataSet ds1 = null;
			// Each call runs inside its own SolletorTransaction, which is disposed when the block ends.
			using (SolletorTransaction rt = new SolletorTransaction(true))
			{
				try
				{
					IDbCommand cmd = DADataFactory.CreateIndividualCommand(ServerInfo, sSql, rt.Connection, rt.Transaction);
					//set the search parameter
					if (!String.IsNullOrEmpty(UserOID))
					{
						IDbDataParameter p = DADataFactory.CreateIndividualParameter(ServerInfo);
						p.ParameterName = "param1";
						// A UserOID that is not in Guid form throws here and is rethrown below as
						// a SolletorException.
						p.Value = new Guid(UserOID);
						p.DbType = DbType.Guid;
						cmd.Parameters.Add(p);
					}
					//creates the adapter which will utilize the command
					IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(ServerInfo, cmd);

					if (statement == SqlEnum.Update)
					{
						// The command builder is created only for Update, because it derives the
						// write commands from the select command.
						DADataFactory.CreateIndividualCommandBuilder(ServerInfo, adapter);
					}

					// Runs after the builder so that the generated commands also use this
					// transaction.
					DADataFactory.SetTransactionCommands(adapter, rt.Transaction);

					switch (statement)
					{
						case SqlEnum.Select:
							#region -----------------------------------
							ds1 = new DataSet();
							//fills the dataset
							DADataFactory.IndividualFill(ServerInfo, adapter, ds1, dsName.ToString());
							#endregion
							break;
						case SqlEnum.Update:
							#region -----------------------------------
							ds1 = new DataSet();
							DADataFactory.IndividualUpdate(ServerInfo, adapter, ds, dsName.ToString());
							#endregion
							break;
					}

					// Commits only when the transaction is set to commit instantly; otherwise the
					// commit is left to its owner.
					if ((rt.InstantCommit))
					{
						rt.Commit();
					}
				}
				catch (Exception ex)
				{
					// Rolls back only under the same InstantCommit rule as the commit above.
					if ((rt.InstantCommit))
					{
						rt.Rollback();
					}
					Exception newEx = new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
					throw newEx;
				}
			}
			// On Update this is a new, empty DataSet; the rows that were written came from ds.
			return ds1;
		}
	}
}
