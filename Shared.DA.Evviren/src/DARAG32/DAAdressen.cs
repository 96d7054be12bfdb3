/*
 * Reads rows from the Adressen table, either all of them or the one whose AutoRel matches a Guid,
 * and for Update writes a caller's DataSet back. The static constructor fills serverInfo from
 * DAServerInfo.SOLLETOR32ServerInfo before first use, and the public property can replace it
 * later. Select builds its transaction, command, parameter and adapter from that value. It commits
 * or rolls back only when InstantCommit is set. TableHeaders holds string constants for column
 * names, such as PLZ for ZipCode.
 */
using System;
using System.Data;
using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.DARAG32
{
    /// <summary>
    /// Data access for the Adressen table in the database described by
    /// DAServerInfo.SOLLETOR32ServerInfo; all members are static, so every caller shares the same server
    /// setting.
    /// </summary>
    public class DAAdressen
    {
        /// <summary>
        /// These are const strings, so code in another assembly that uses them sees a changed value
        /// only after it is recompiled.
        /// </summary>
        public struct TableHeaders
        {
            public const string Title = "Titel";
            public const string FirstName = "Vorname";
            public const string Name1 = "Name1";
            public const string Name2 = "Name2";
            public const string Name3 = "Name3";
            public const string Name4 = "Name4";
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
        /// Runs once, before the first access to any static member of DAAdressen.
        /// </summary>
        static DAAdressen()
        {
            // The null check that follows reads the same property again, so serverInfo stays null
            // here if SOLLETOR32ServerInfo is null at first use.
            serverInfo = DAServerInfo.SOLLETOR32ServerInfo;
            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.SOLLETOR32ServerInfo;
            }
        }

        private static Shared.DA.DataFactory.ServerInfo serverInfo;

        /// <summary>
        /// Setting this overwrites the value from the static constructor for every later Select.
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
        /// Guid.Empty reads the whole table; any other Guid limits the select to that AutoRel. For
        /// Update the caller's ds is written back with commands derived from this select, and an
        /// empty DataSet is returned. A statement value other than Select or Update returns null.
        /// </summary>
        public static System.Data.DataSet Select(Shared.DA.Common.SqlEnum statement, System.Data.DataSet ds,
                                                     System.Guid AutoRel)
        {
            string TableNameLabel = Shared.DA.Evviren.DARAG32.DASolletor32Tables.Adressen.ToString();
            string sqlStatement = "Select * from " + TableNameLabel;
            // This test must match the one before the parameter below, so the SQL never names
            // @AutoRel without a bound value.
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
                    // ServerInfo and serverInfo read the same field, so mixing the property and
                    // the field here changes nothing.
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
                    // The command builder is needed only for writing; a plain Select leaves the
                    // adapter without one.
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
                    // Commits only when InstantCommit is set; otherwise this method calls neither
                    // Commit nor Rollback.
                    if (transaction.InstantCommit)
                        transaction.Commit();
                }
                catch (Exception ex)
                {
                    if (transaction.InstantCommit)
                        transaction.Rollback();
                    // Every failure is wrapped in SolletorException; the inner exception keeps the
                    // cause.
                    throw new Shared.Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }
            }
            // For Select this holds one table named Adressen.
            return result;
        }
    }
}
