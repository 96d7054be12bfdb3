/*
 * Reads rows from the XKunden table, either all of them or the one with a given AutoRel Guid, and
 * for Update writes a caller's DataSet back through DADataFactory. serverInfo comes from
 * DAServerInfo.SOLLETOR32ServerInfo in the static constructor and can be replaced through the
 * public property for all callers. Select opens its own SolletorTransaction and commits or rolls
 * back only when InstantCommit is set. TableHeaders holds the column-name constants.
 */
using System;
using System.Data;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DARAG32
{
    /// <summary>
    /// All members are static, so one serverInfo value serves every caller.
    /// </summary>
    public class DAXKunden
    {
        /// <summary>
        /// These are const strings, so another assembly sees a changed value only after it is
        /// recompiled.
        /// </summary>
        public struct TableHeaders
        {
            public const string Name = "Name1";
            public const string NameExt = "Name2";
            public const string Street = "Strasse";
            public const string ZipCode = "PLZ";
            public const string City = "Ort";
            public const string Country = "Land";
            public const string Phone1 = "Tel1";
            public const string Phone2 = "Tel2";
            public const string FAX = "Fax";
            public const string Cellhhone = "Funk";
            public const string EMail = "EMail";
            public const string Homepage = "URL";
        }
        /// <summary>
        /// Runs once, before any static member of DAXKunden is first used.
        /// </summary>
        static DAXKunden()
        {
            serverInfo = DAServerInfo.SOLLETOR32ServerInfo;
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.SOLLETOR32ServerInfo;
            }
        }

        private static Shared.DA.DataFactory.ServerInfo serverInfo;

        /// <summary>
        /// A new value applies to every later Select.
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

        /// <summary>
        /// Guid.Empty reads the whole table; any other Guid limits the select to that AutoRel.
        /// Update writes ds back and returns an empty DataSet. A statement value other than Select
        /// or Update returns null.
        /// </summary>
        public static System.Data.DataSet Select(Shared.DA.Common.SqlEnum statement, System.Data.DataSet ds,
                                                     System.Guid AutoRel)
        {
            string TableNameLabel = Shared.DA.Evviren.DARAG32.DASolletor32Tables.XKunden.ToString();
            string sqlStatement = "Select * from " + TableNameLabel;
            // This test is repeated before the parameter below; the two must change together.
            if (AutoRel != System.Guid.Empty)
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

                    if (AutoRel != System.Guid.Empty)
                    {
                        IDbDataParameter param1 = DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "AutoRel";
                        param1.Value = AutoRel;
                        param1.DbType = DbType.Guid;
                        cmd.Parameters.Add(param1);
                    }
                    IDbDataAdapter adapter = DataFactory.DADataFactory.CreateIndividualAdapter(ServerInfo, cmd);
                    // The command builder derives the write commands from the select, and only
                    // Update uses it.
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
                            // The changes come from ds under the XKunden table name; result stays
                            // empty.
                            DataFactory.DADataFactory.IndividualUpdate(ServerInfo, adapter, ds, TableNameLabel.ToString());
                            break;
                    }
                    // Without InstantCommit, this method calls neither Commit nor Rollback.
                    if (transaction.InstantCommit)
                        transaction.Commit();
                }
                catch (Exception ex)
                {
                    if (transaction.InstantCommit)
                        transaction.Rollback();
                    // Any failure comes out as SolletorException, with the cause kept as the inner
                    // exception.
                    throw new Shared.Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            return result;
        }
    }
}
