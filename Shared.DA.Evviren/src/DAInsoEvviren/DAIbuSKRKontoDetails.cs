/*
 * Reads rows of one table, either all of them or only those whose FK_Id equals one GUID, and can
 * also write a caller's changed DataSet back to that table. Select builds the query text, opens a
 * SolletorTransaction on the class-wide server setting, adds the optional key as a parameter,
 * prepares a data adapter and then either fills a new DataSet or passes the changes in ds to
 * IndividualUpdate. Commit and rollback happen only when the transaction reports InstantCommit,
 * and any failure is rethrown as a SolletorException wrapping the original exception.
 */
namespace Shared.DA.Evviren.DAInsoEvviren
{
	#region usings

	using System;
	using System.Data;

	using Shared.Bl.Common;
    using Shared.DA.Common;
    using Shared.DA.DataFactory;

	#endregion /* usings */

	public class DAIbuSKRKontoDetails
	{
		#region Fields

        /// <summary>
        /// One value shared by every call of this class in the process; it starts as the
        /// InsoEvviren server setting and can be replaced through ServerInfo.
        /// </summary>
        static ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;

		#endregion /* Fields */

		#region Properties

        /// <summary>
        /// Setting this redirects all later Select calls of this class, from any caller, to the
        /// given server.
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


		#region Select Methoden

        /// <summary>
        ///  Liest die Daten aus der Datenbank oder schreibt Sie
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            string stmt = DAInsoEvvirenTables.IbuSKRKontoDetails.ToString();
            // A null or empty UserOID drops the filter and returns the whole table; any other
            // value makes the single IN entry match exactly one FK_Id.
            if (!string.IsNullOrEmpty(UserOID))
            {
                stmt = "Select * from " + stmt + " where FK_Id IN ( @param1 )";
            }
            else
            {
                stmt = "Select * from " + stmt;
            }

            DataSet newDs = null;

            using (SolletorTransaction rt = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand dbCommand = DADataFactory.CreateIndividualCommand(serverInfo, stmt, rt.Connection, rt.Transaction);

                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "param1";
                        // A value that is not a GUID makes this constructor throw FormatException.
                        // The catch below rethrows it as a SolletorException.
                        param1.Value = new Guid(UserOID);
                        param1.DbType = DbType.Guid;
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
                            DADataFactory.IndividualFill(serverInfo, dbAdapter, newDs, DAInsoEvvirenTables.IbuSKRKontoDetails.ToString());
                            break;
                        case SqlEnum.Update:
                            // The DataSet returned from this branch stays empty, because the
                            // changes are written from the caller's ds.
                            newDs = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, dbAdapter, ds, DAInsoEvvirenTables.IbuSKRKontoDetails.ToString());
                            break;
                    }

                    // Statement values other than Select and Update fall through the switch with
                    // newDs still null, and the method still commits and returns null.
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
