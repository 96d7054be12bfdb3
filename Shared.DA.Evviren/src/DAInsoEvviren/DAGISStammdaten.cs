/*
 * Reads GISStammdaten rows, either all of them or the one with a given AutoRel, and for Update
 * writes a caller's DataSet back to that table through DADataFactory. The single method opens a
 * SolletorTransaction on the static serverInfo. It builds the SQL text and its optional parameter
 * under the same condition and attaches a command builder only for Update. It commits or rolls
 * back only when InstantCommit is set, and any failure surfaces as SolletorException.
 */
using System;
using System.Data;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DAInsoEvviren
{
    /// <summary>
    /// Data access for the GISStammdaten table in the InsoEvviren database.
    /// </summary>
    public class DAGISStammdaten
    {
        /// <summary>
        /// Because the field is static, a new value affects every later call; Select reads it for
        /// the transaction, the parameter and the adapter.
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
        /// Set from DAServerInfo.InsoEvvirenServerInfo when the type is initialized; the setter
        /// replaces it for all callers.
        /// </summary>
        private static Shared.DA.DataFactory.ServerInfo serverInfo = DAServerInfo.InsoEvvirenServerInfo;

        /// <summary>
        /// AutoRel is the row key given as text, and null or empty reads the whole table. For
        /// Update the query only defines what the command builder works from, the changes come from
        /// the caller's ds, and the returned DataSet is empty. A statement value other than Select
        /// or Update returns null.
        /// </summary>
        public static System.Data.DataSet Select(Shared.DA.Common.SqlEnum statement, System.Data.DataSet ds,
                                                     string AutoRel)
        {
            string TableNameLabel = Shared.DA.Evviren.DAInsoEvviren.DAInsoEvvirenTables.GISStammdaten.ToString();
            string sqlStatement = "Select * from " + TableNameLabel;
            // The same IsNullOrEmpty test guards the parameter below, so the placeholder and its
            // value always appear together. A string of spaces passes this test and then fails in
            // the conversion.
            if (!string.IsNullOrEmpty(AutoRel))
            {
                sqlStatement += " where AutoRel = @AutoRel";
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

                    if (!string.IsNullOrEmpty(AutoRel))
                    {
                        IDbDataParameter param1 = DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "AutoRel";
                        // The text must parse as an unsigned 32-bit number; for example "42"
                        // works, while "-1" or a non-number throws and ends in a SolletorException
                        // after rollback.
                        param1.Value = Convert.ToUInt32(AutoRel);
                        param1.DbType = DbType.UInt32;
                        cmd.Parameters.Add(param1);
                    }
                    IDbDataAdapter adapter = DataFactory.DADataFactory.CreateIndividualAdapter(ServerInfo, cmd);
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
                        case Shared.DA.Common.SqlEnum.Update:
                            result = new DataSet();
                            DataFactory.DADataFactory.IndividualUpdate(ServerInfo, adapter, ds, TableNameLabel.ToString());
                            break;
                    }
                    // Without InstantCommit, neither Commit nor Rollback is called here.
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
            // For Select this holds one table named GISStammdaten, with no rows when no AutoRel
            // matches.
            return result;
        }
    }
}
