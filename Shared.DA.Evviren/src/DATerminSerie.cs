/*
 * Reads and writes the TerminSerie table, and holds the default connection settings for each
 * database alias. Each DATerminSerie method builds a Select on TerminSerie, optionally filtered by
 * one Guid column. It then opens its own SolletorTransaction on the class-wide serverInfo and
 * either fills a new DataSet or writes a caller's DataSet back through the same adapter.
 * DAServerInfo keeps one ServerInfo per alias in static fields filled by its static constructor.
 * DATerminSerie's static constructor reads the SolletorShared entry, so the first use of
 * DATerminSerie runs DAServerInfo's initialisation before that copy is taken.
 */
using System;
using System.Data;

using Shared.Bl.Common;
using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{


    /// <summary>
    /// Data access for the TerminSerie table. Every method opens its own SolletorTransaction on the
    /// static ServerInfo and wraps any failure in a SolletorException.
    /// </summary>
    public class DATerminSerie
    {
        /// <summary>
        /// Shared by every call of this class. All three methods pass it to the transaction,
        /// command, parameter and adapter factories, so replacing it redirects every later call.
        /// </summary>
        private static ServerInfo serverInfo;
        public static ServerInfo ServerInfo
        {
            get { return serverInfo; }
            set { serverInfo = value; }
        }

        /// <summary>
        /// This runs before first use. A value assigned through the ServerInfo setter later
        /// replaces the SolletorShared default.
        /// </summary>
        static DATerminSerie()
        {
            // Static fields start as null, so at this point the SolletorShared default is always
            // taken. Reading DAServerInfo here runs its static constructor first, which is what
            // fills that property.
            if (serverInfo == null)
            {
                //Hardcoded DB zugriff 
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }

        }

        #region Constants
        /// <summary>
        /// Column names of TerminSerie for callers that read the returned DataTable by name.
        /// AppointmentLink holds TerminLink, the same column that SelectByAppointmentLink filters
        /// on.
        /// </summary>
        public struct TableHeaders
        {
            public const string AppointmentLink = "TerminLink";
            public const string DayOfMonth = "DayOfMonth";
            public const string DayOfWeekMask = "DayOfWeekMask";
            public const string Deleted_GER = "Geloescht";
            public const string Duration_EN = "Duration";
            public const string EndTime = "EndTime";
            public const string Instance = "Instance";
            public const string Interval = "Interval";
            public const string MonthOfYear = "MonthOfYear";
            public const string NoEndDate = "NoEndDate";
            public const string Occurrences = "Occurrences";
            public const string PatternEndDate = "PatternEndDate";
            public const string PatternInterval = "PatternInterval";
            public const string PatternStartDate = "PatternStartDate";
            public const string Person = "Person";
            public const string RecurrenceType = "RecurrenceType";
            public const string Regenerate = "Regenerate";
            public const string StartTime = "StartTime";
        }
        #endregion //Constants

        #region Methods
        /// <summary>
        /// With UserOID null, no where clause is added and the whole table is read or written back.
        /// A UserOID that is not a Guid string makes the Guid constructor throw; that is caught
        /// below and rethrown as a SolletorException.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            string tableName = DASolletorSharedTables.TerminSerie.ToString();
            // Example: with a UserOID given, the text becomes Select * from TerminSerie where
            // FK_Id IN ( @p ). With a null or empty UserOID it stays unfiltered for both Select
            // and Update.
            string theSql = "Select * from " + tableName;
            if (!string.IsNullOrEmpty(UserOID))
            {
                theSql += " where FK_Id IN ( @p )";
            }
            DataSet dsResult = null;

            // The true argument and ta.InstantCommit decide whether this method ends the
            // transaction itself. When InstantCommit is false, this method neither commits nor
            // rolls back.
            using (SolletorTransaction ta = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand Cmd = DADataFactory.CreateIndividualCommand(serverInfo, theSql, ta.Connection, ta.Transaction);
                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "p";
                        // new Guid throws a FormatException for a string that is not a Guid. The
                        // catch below turns it into a SolletorException before any fill or update
                        // has run.
                        param1.Value = new Guid(UserOID);
                        param1.DbType = System.Data.DbType.Guid;
                        Cmd.Parameters.Add(param1);
                    }
                    IDbDataAdapter Da = DADataFactory.CreateIndividualAdapter(serverInfo, Cmd);
                    // Only Update gets a command builder. A plain Select works from the adapter's
                    // select command alone.
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, Da);
                    }
                    // Called after the builder step, with ta.Transaction, so the adapter is set up
                    // for the chosen statement before it is tied to the open transaction.
                    DADataFactory.SetTransactionCommands(Da, ta.Transaction);
                    // Only Select and Update are handled. Any other SqlEnum value matches neither
                    // case, so nothing is run, the transaction is still committed when
                    // InstantCommit is set, and null is returned.
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            dsResult = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, Da, dsResult, tableName.ToString());
                            break;
                        case SqlEnum.Update:
                            // The result for Update is a new empty DataSet. The rows written come
                            // from the caller's ds, so the return value carries no refreshed data.
                            dsResult = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, Da, ds, tableName.ToString());
                            break;
                    }
                    // Commit sits inside the try, so a failing commit is also caught and wrapped
                    // below.
                    if (ta.InstantCommit) { ta.Commit(); }
                }
                catch (Exception ex)
                {
                    // Every exception, including the Guid format error and failures from fill,
                    // update or commit, is rethrown as a SolletorException with the original as
                    // inner exception. Rollback runs only when InstantCommit is set.
                    if (ta.InstantCommit) { ta.Rollback(); }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }

            }
            return dsResult;
        }

        /// <summary>
        /// Filters on AutoRel only for Select with a non-empty AutoRel, so Guid.Empty means no
        /// filter. For Update, the command text is always the unfiltered Select on the whole table.
        /// </summary>
        public static DataSet SelectByAutoRel(SqlEnum statement, DataSet ds, Guid AutoRel)
        {
            string tableName = DASolletorSharedTables.TerminSerie.ToString();
            string theSql = "Select * from " + tableName;
            if (statement == SqlEnum.Select && AutoRel != Guid.Empty)
            {
                theSql += " where AutoRel = @AutoRel";
            }
            DataSet dsResult = null;
            using (SolletorTransaction ta = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand Cmd = DADataFactory.CreateIndividualCommand(serverInfo, theSql, ta.Connection, ta.Transaction);
                    if (AutoRel != Guid.Empty)
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = ":AutoRel";
                        param1.Value = AutoRel;
                        param1.DbType = System.Data.DbType.Guid;
                        Cmd.Parameters.Add(param1);
                    }
                    IDbDataAdapter Da = DADataFactory.CreateIndividualAdapter(serverInfo, Cmd);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, Da);
                    }
                    DADataFactory.SetTransactionCommands(Da, ta.Transaction);
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            dsResult = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, Da, dsResult, tableName.ToString());
                            break;
                        case SqlEnum.Update:
                            dsResult = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, Da, ds, tableName.ToString());
                            break;
                    }
                    if (ta.InstantCommit) { ta.Commit(); }
                }
                catch (Exception ex)
                {
                    if (ta.InstantCommit) { ta.Rollback(); }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }

            }
            return dsResult;
        }

        /// <summary>
        /// Same steps as SelectByAutoRel, but it filters on the TerminLink column. A Guid.Empty
        /// value or an Update statement leaves the command text unfiltered.
        /// </summary>
        public static DataSet SelectByAppointmentLink(SqlEnum statement, DataSet ds, Guid AppointmentLink)
        {
            string tableName = DASolletorSharedTables.TerminSerie.ToString();
            string theSql = "Select * from " + tableName;
            if (statement == SqlEnum.Select && AppointmentLink != Guid.Empty)
            {
                theSql += " where TerminLink = @TerminLink";
            }
            DataSet dsResult = null;
            using (SolletorTransaction ta = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                    IDbCommand Cmd = DADataFactory.CreateIndividualCommand(serverInfo, theSql, ta.Connection, ta.Transaction);
                    if (AppointmentLink != Guid.Empty)
                    {
                        IDbDataParameter param1 = DADataFactory.CreateIndividualParameter(serverInfo);
                        param1.ParameterName = "TerminLink";
                        param1.Value = AppointmentLink;
                        param1.DbType = System.Data.DbType.Guid;
                        Cmd.Parameters.Add(param1);
                    }
                    IDbDataAdapter Da = DADataFactory.CreateIndividualAdapter(serverInfo, Cmd);
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, Da);
                    }
                    DADataFactory.SetTransactionCommands(Da, ta.Transaction);
                    switch (statement)
                    {
                        case SqlEnum.Select:
                            dsResult = new DataSet();
                            DADataFactory.IndividualFill(serverInfo, Da, dsResult, tableName.ToString());
                            break;
                        case SqlEnum.Update:
                            dsResult = new DataSet();
                            DADataFactory.IndividualUpdate(serverInfo, Da, ds, tableName.ToString());
                            break;
                    }
                    if (ta.InstantCommit) { ta.Commit(); }
                }
                catch (Exception ex)
                {
                    if (ta.InstantCommit) { ta.Rollback(); }
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                }

            }
            return dsResult;
        }
        #endregion //Methods
    }
    /// <summary>
    /// Process-wide ServerInfo defaults, one per database alias. The data-access classes here copy
    /// one of these in their static constructors. A value set here after such a class has been
    /// initialised does not reach that class; its own ServerInfo setter has to be used instead.
    /// </summary>
    public class DAServerInfo
    {
        private static ServerInfo solletorSharedServerInfo;
        private static ServerInfo beltelioAssistServerInfo;
        private static ServerInfo racsysServerInfo;
        private static ServerInfo insoEvvirenServerInfo;
        private static ServerInfo winEvvirenServerInfo;
        private static ServerInfo solletor32ServerInfo;
        private static ServerInfo fixDataServerInfo;

        #region Properties
        public static ServerInfo SolletorSharedServerInfo
        {
            get { return solletorSharedServerInfo; }
            set { solletorSharedServerInfo = value; }
        }
        public static ServerInfo BeltelioAssistServerInfo
        {
            get { return beltelioAssistServerInfo; }
            set { beltelioAssistServerInfo = value; }
        }
        public static ServerInfo RacsysServerInfo
        {
            get { return racsysServerInfo; }
            set { racsysServerInfo = value; }
        }
        public static ServerInfo InsoEvvirenServerInfo
        {
            get { return insoEvvirenServerInfo; }
            set { insoEvvirenServerInfo = value; }
        }
        public static ServerInfo WinEvvirenServerInfo
        {
            get { return winEvvirenServerInfo; }
            set { winEvvirenServerInfo = value; }
        }
        public static ServerInfo SOLLETOR32ServerInfo
        {
            get { return solletor32ServerInfo; }
            set { solletor32ServerInfo = value; }
        }
        public static ServerInfo FixDataServerInfo
        {
            get { return fixDataServerInfo; }
            set { fixDataServerInfo = value; }
        }
        #endregion

        /// <summary>
        /// BELTELIOAssist, InsoEvviren, WinEvviren and SOLLETOR32 all use KeyIdentifier.App. RacSys, SolletorShared and
        /// FixData each have their own key.
        /// </summary>
        static DAServerInfo()
        {
            //Hardcoded DB zugriff 

            racsysServerInfo = new ServerInfo(DAAliasEnum.RacSys.ToString(), KeyIdentifier.RacSys);
            // Each ServerInfo pairs an alias name, which is the enum member name returned by
            // ToString, with a key identifier. SolletorShared is the entry DATerminSerie takes as
            // its default.
            solletorSharedServerInfo = new ServerInfo(DAAliasEnum.SolletorShared.ToString(), KeyIdentifier.SolletorShared);
            fixDataServerInfo = new ServerInfo(DAAliasEnum.FixData.ToString(), KeyIdentifier.FixData);
            // Each alias gets its own ServerInfo object even where the key is shared, so assigning
            // one property leaves the other aliases unchanged.
            beltelioAssistServerInfo = new ServerInfo(DAAliasEnum.BELTELIOAssist.ToString(), KeyIdentifier.App);
            insoEvvirenServerInfo = new ServerInfo(DAAliasEnum.InsoEvviren.ToString(), KeyIdentifier.App);
            winEvvirenServerInfo = new ServerInfo(DAAliasEnum.WinEvviren.ToString(), KeyIdentifier.App);
            solletor32ServerInfo = new ServerInfo(DAAliasEnum.SOLLETOR32.ToString(), KeyIdentifier.App);
        }
    }
}
