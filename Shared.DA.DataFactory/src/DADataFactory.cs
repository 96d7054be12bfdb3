using System;
using System.Data;
using NexusDB.ADOProvider;

namespace Shared.DA.DataFactory
{
    /// <summary>
    /// Zentrale Datenbank-Fabrik 
    /// </summary>
    public sealed class DADataFactory
    {
        /// <summary>
        /// setzt die typ, den connectionstring und kennwort für Datenbank-Verbindungen
        /// </summary>
        public static ServerInfo ServerInfo
        {
            // Only stores the reference: there is no validation and no getter. Assigning a new
            // ServerInfo does not reset dbConflictOptionLoaded, so the parameterless
            // GetConflictOption keeps returning the value cached from an earlier ServerInfo until
            // ResetCacheVariables clears the flag. Because the field is static, the value is
            // shared by every caller of the default-path methods in the process.
            set { serverInfo = value; }
        }

        /// <summary>
        /// Returns the connection string of the default ServerInfo
        /// </summary>
        private static string GetConnectionString()
        {
            // CreateConnection calls this before it reads serverInfo.DBMS, so this is where the
            // default path first checks that a ServerInfo has been set.
            string connStr = "";
            // The descriptive exception is raised only on this path. The other default-path
            // methods read serverInfo.DBMS directly, so with no ServerInfo set they fail with a
            // NullReferenceException instead.
            if (serverInfo == null)
                throw new Exception("Default-ServerInfo vor erstem Datenbankaufruf nicht gesetzt!");

            // ConnectionString einlesen
            connStr = serverInfo.ConnectionString;
            // The string is returned exactly as ServerInfo holds it; a null or empty
            // ConnectionString is not checked here and goes straight to the provider constructor.
            return connStr;
        }
        /// <summary>
        /// gibt die Standard-ConflictOption zurück
        /// </summary>
        private static ConflictOption GetConflictOption()
        {
            // erstmalig Wert aus der ServerInfo einlesen und in Memory Variable übertragen
            if (!dbConflictOptionLoaded)
            {
                // The first call copies the ServerInfo value, cast to ConflictOption, into
                // dbConflictOption, and later calls return that copy without reading ServerInfo
                // again. This overload does not test serverInfo for null before reading it.
                dbConflictOption = (ConflictOption)serverInfo.ConflictOption;
                // Flag mitteilen, dass der Wert einmal eingelesen wurde
                dbConflictOptionLoaded = true;
            }

            // Example: a ServerInfo with option A is set and this runs, so A is cached. If a
            // second ServerInfo with option B is then assigned without ResetCacheVariables, this
            // still returns A, because the flag stays true.
            return dbConflictOption;
        }

        /// <summary>
        /// gibt die ConflictOption zurück
        /// </summary>
        private static ConflictOption GetConflictOption(ServerInfo individualServerInfo)
        {
            // Unlike the parameterless overload, this reads the given ServerInfo on every call and
            // caches nothing, so each command builder gets the current value of that particular
            // ServerInfo. A null argument throws NullReferenceException.
            return (ConflictOption) individualServerInfo.ConflictOption;
        }


        /// <summary>
        /// setzt alle statischen Variablen zurück, die beim ersten Zugriff ausgelesen werden (wie ServerInfo)
        /// sollte bei der Reinitialisierung der Factory gesetzt werden
        /// </summary>
        public static void ResetCacheVariables()
        {
            // After this, ServerInfo must be assigned again before any default-path method runs;
            // CreateConnection throws its descriptive exception until then.
            serverInfo = null;
            // Only the flag is cleared. dbConflictOption keeps its old value, but the next
            // parameterless GetConflictOption call overwrites it because the flag is false.
            dbConflictOptionLoaded = false;
        }

        /// <summary>
        /// CreateConnection - 
        /// Creates a new Connection instance from the connection string, 
        /// which is typed based on the default ServerInfo
        /// </summary>
        /// <returns>IDbConnection, specific to the type of Connection created</returns>
        public static IDbConnection CreateConnection()
        {
            IDbConnection Cnn;
            // Fetching the connection string first makes the null check in GetConnectionString run
            // before the switch below dereferences serverInfo.
            string connectionString = GetConnectionString();

            // create a Connection instance based on type specified
            switch (serverInfo.DBMS)
            {
                // Nexus uses its own ADO provider, SQLServer and MySQL use their native clients,
                // and ODBC uses OdbcConnection. Access, Oracle, IbmDB2, Paradox, FoxPro, AS400,
                // VisiualFoxPro, Excel and Csv all share OleDbConnection, so for those types the
                // Provider entry in the connection string alone decides which OLE DB driver is
                // loaded.
                case DatabaseType.Nexus:
                    Cnn = new NxConnection(connectionString);
                    break;
                case DatabaseType.Access:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.SQLServer:
                    Cnn = new System.Data.SqlClient.SqlConnection(connectionString);
                    break;
                // Oracle is reached through OleDb, not a native client, and it maps to the OleDb
                // classes in every switch of this class as well.
                case DatabaseType.Oracle:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.MySQL:
                    Cnn = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
                    break;
                case DatabaseType.IbmDB2:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.Paradox:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.FoxPro:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.AS400:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.VisiualFoxPro:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.Excel:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.ODBC:
                    Cnn = new System.Data.Odbc.OdbcConnection(connectionString);
                    break;
                // Csv maps to OleDb here and in every later method, so a Csv connection matches
                // the OleDb casts used when commands and adapters are built for it.
                case DatabaseType.Csv:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                default:
                    // default is SQL Server
                    Cnn = new System.Data.SqlClient.SqlConnection(connectionString);
                    break;
            }
            // The connection is returned unopened; the caller opens it, owns it and must dispose
            // it. Commands, adapters and schema calls for it must use the same DBMS, because those
            // methods cast to the provider class chosen here.
            return Cnn;
        }

        /// <summary>
        /// Uses the same mapping as CreateConnection, but is driven only by the argument. It
        /// neither reads nor changes the static serverInfo, so it works when no default ServerInfo
        /// has been set. A null argument fails with NullReferenceException rather than the
        /// descriptive exception of the default path.
        /// </summary>
        public static IDbConnection CreateIndividualConnection(ServerInfo individualServerInfo)
        {
            // The null initializer is always overwritten, because every case, including default,
            // assigns a connection before the return.
            IDbConnection Cnn = null;
            string connectionString = individualServerInfo.ConnectionString;

            // create a Connection instance based on type specified
            switch (individualServerInfo.DBMS)
            {
                case DatabaseType.Nexus:
                    Cnn = new NxConnection(connectionString);
                    break;
                case DatabaseType.Access:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.SQLServer:
                    Cnn = new System.Data.SqlClient.SqlConnection(connectionString);
                    break;
                case DatabaseType.Oracle:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.MySQL:
                    Cnn = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
                    break;
                case DatabaseType.IbmDB2:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.Paradox:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.FoxPro:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.AS400:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.VisiualFoxPro:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.Excel:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                case DatabaseType.ODBC:
                    Cnn = new System.Data.Odbc.OdbcConnection(connectionString);
                    break;
                case DatabaseType.Csv:
                    Cnn = new System.Data.OleDb.OleDbConnection(connectionString);
                    break;
                default:
                    // default is SQL Server
                    Cnn = new System.Data.SqlClient.SqlConnection(connectionString);
                    break;
            }
            return Cnn;
        }

        /// <summary>
        /// CreateCommand - 
        /// Creates a new Command instance for the connection, 
        /// which is typed based on the default ServerInfo
        /// </summary>
        /// <param name="commandText">commandtext for the command</param>	
        /// <param name="cnn">Connection - the databaseconnection</param>	
        /// <returns>IDbCommand, specific to the type of Command created</returns>
        public static IDbCommand CreateCommand(string commandText, IDbConnection cnn)
        {
            // Passes the static serverInfo through unchanged. With none set, the switch in
            // CreateIndividualCommand dereferences null.
            return CreateIndividualCommand(serverInfo, commandText, cnn);
        }

        /// <summary>
        /// CreateIndividualCommand - 
        /// Creates a new Command instance for the connection, 
        /// which is typed based on the given ServerInfo
        /// </summary>
        /// <param name="commandText">commandtext for the command</param>	
        /// <param name="cnn">Connection - the databaseconnection</param>	
        /// <returns>IDbCommand, specific to the type of Command created</returns>
        public static IDbCommand CreateIndividualCommand(ServerInfo individualServerInfo, string commandText, IDbConnection cnn)
        {
            IDbCommand Cmd;

            // create a Command instance based on type specified
            switch (individualServerInfo.DBMS)
            {
                // Each branch casts cnn to that provider's connection class, so cnn must come from
                // a connection of the same DBMS. For example, a SqlConnection passed with DBMS
                // Access throws InvalidCastException. A null cnn passes every cast, because C#
                // casts of null succeed, and yields a command with no connection.
                case DatabaseType.Nexus:
                    Cmd = new NxCommand(commandText, (NxConnection) cnn);
                    break;
                case DatabaseType.Access:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn);
                    break;
                case DatabaseType.Csv:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection)cnn);
                    break;
                case DatabaseType.SQLServer:
                    Cmd = new System.Data.SqlClient.SqlCommand(commandText, (System.Data.SqlClient.SqlConnection) cnn);
                    break;
                case DatabaseType.Oracle:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection)cnn);
                    break;
                case DatabaseType.MySQL:
                    Cmd = new MySql.Data.MySqlClient.MySqlCommand(commandText, (MySql.Data.MySqlClient.MySqlConnection) cnn);
                    break;
                case DatabaseType.IbmDB2:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn);
                    break;
                case DatabaseType.Paradox:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn);
                    break;
                case DatabaseType.FoxPro:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn);
                    break;
                case DatabaseType.AS400:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn);
                    break;
                case DatabaseType.VisiualFoxPro:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn);
                    break;
                case DatabaseType.Excel:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn);
                    break;
                case DatabaseType.ODBC:
                    Cmd = new System.Data.Odbc.OdbcCommand(commandText, (System.Data.Odbc.OdbcConnection) cnn);
                    break;
                default:
                    // default is SQL Server
                    Cmd = new System.Data.SqlClient.SqlCommand(commandText, (System.Data.SqlClient.SqlConnection) cnn);
                    break;
            }
            // The command carries no transaction. Use the four-argument overload when it must run
            // inside a transaction that is already open on cnn.
            return Cmd;
        }

        /// <summary>
        /// DataBaseStrukturErmitteln - 
        /// </summary>
        /// <param name="cnn">Connection - the databaseconnection</param>	
        /// <returns>DataTable</returns>
        public static DataTable GetSchema(IDbConnection cnn)
        {
            // Delegates with the static serverInfo, so the shape of the result depends on its DBMS
            // exactly as in GetSchemaIndividual.
            return GetSchemaIndividual(serverInfo, cnn);
        }
        /// <summary>
        /// DataBaseStrukturErmitteln für individuellen Server
        /// </summary>
        /// <param name="individualServerInfo">ServerInfo - the individual server</param>
        /// <param name="cnn">Connection - the databaseconnection</param>	
        /// <returns>DataTable</returns>
        public static DataTable GetSchemaIndividual(ServerInfo individualServerInfo, IDbConnection cnn)
        {
            // Every branch, including default, replaces this empty table, so it never reaches the
            // caller.
            DataTable dataTable = new DataTable();

            switch (individualServerInfo.DBMS)
            {
                // Nexus asks for the "Tables" metadata collection by name. All other branches call
                // the parameterless GetSchema, which in ADO.NET returns the list of available
                // metadata collections rather than table rows, so callers receive differently
                // shaped tables depending on DBMS. The connection has to be open for GetSchema.
                case DatabaseType.Nexus:
                    dataTable = ((NxConnection) cnn).GetSchema("Tables");
                    break;
                case DatabaseType.Access:
                    dataTable = ((System.Data.OleDb.OleDbConnection) cnn).GetSchema();
                    break;
                case DatabaseType.Csv:
                    dataTable = ((System.Data.OleDb.OleDbConnection)cnn).GetSchema();
                    break;
                case DatabaseType.SQLServer:
                    dataTable = ((System.Data.SqlClient.SqlConnection) cnn).GetSchema();
                    break;
                case DatabaseType.Oracle:
                    dataTable = ((System.Data.OleDb.OleDbConnection)cnn).GetSchema();
                    break;
                case DatabaseType.MySQL:
                    dataTable = ((MySql.Data.MySqlClient.MySqlConnection) cnn).GetSchema();
                    break;
                case DatabaseType.IbmDB2:
                    dataTable = ((System.Data.OleDb.OleDbConnection) cnn).GetSchema();
                    break;
                case DatabaseType.Paradox:
                    dataTable = ((System.Data.OleDb.OleDbConnection) cnn).GetSchema();
                    break;
                case DatabaseType.FoxPro:
                    dataTable = ((System.Data.OleDb.OleDbConnection) cnn).GetSchema();
                    break;
                case DatabaseType.AS400:
                    dataTable = ((System.Data.OleDb.OleDbConnection) cnn).GetSchema();
                    break;
                case DatabaseType.VisiualFoxPro:
                    dataTable = ((System.Data.OleDb.OleDbConnection) cnn).GetSchema();
                    break;
                case DatabaseType.Excel:
                    dataTable = ((System.Data.OleDb.OleDbConnection) cnn).GetSchema();
                    break;
                case DatabaseType.ODBC:
                    dataTable = ((System.Data.Odbc.OdbcConnection) cnn).GetSchema();
                    break;
                default:
                    // default is SQL Server
                    dataTable = ((System.Data.SqlClient.SqlConnection) cnn).GetSchema();
                    break;
            }
            return dataTable;
        }

        /// <summary>
        /// CreateCommand - 
        /// Creates a new Command instance for the connection and transaction, 
        /// which is typed based on the default ServerInfo
        /// </summary>
        /// <param name="commandText">commandtext for the command</param>	
        /// <param name="cnn">Connection - the databaseconnection</param>
        /// <param name="trans">Transaction - the databasetransaction</param>
        /// <returns>IDbCommand, specific to the type of Command created</returns>
        public static IDbCommand CreateCommand(string commandText, IDbConnection cnn, IDbTransaction trans)
        {
            // Delegates with the static serverInfo. An unlisted DBMS value there reaches the
            // throwing default of the transaction overload instead of a SqlCommand.
            return CreateIndividualCommand(serverInfo, commandText, cnn, trans);
        }

        /// <summary>
        /// CreateIndividualCommand - 
        /// Creates a new Command instance for the connection and transaction, 
        /// which is typed based on the given ServerInfo
        /// </summary>
        /// <param name="commandText">commandtext for the command</param>	
        /// <param name="cnn">Connection - the databaseconnection</param>
        /// <param name="trans">Transaction - the databasetransaction</param>
        /// <returns>IDbCommand, specific to the type of Command created</returns>
        public static IDbCommand CreateIndividualCommand(ServerInfo individualServerInfo, string commandText, IDbConnection cnn, IDbTransaction trans)
        {
            IDbCommand Cmd;

            // create a Command instance based on type specified
            switch (individualServerInfo.DBMS)
            {
                // Only the Nexus branch tests trans for null and picks the two-argument
                // constructor when there is none. Every other branch casts trans directly, which
                // succeeds for null in C#, so a null trans yields a command without a transaction.
                case DatabaseType.Nexus:
                    if (trans != null)
                        Cmd = new NexusDB.ADOProvider.NxCommand(commandText, (NxConnection) cnn, (NxTransaction) trans);
                    else
                        Cmd = new NxCommand(commandText, (NxConnection) cnn);
                    break;
                // A trans from another provider fails its cast with InvalidCastException, so the
                // transaction must have been begun on a connection of the same DBMS, normally cnn
                // itself.
                case DatabaseType.Access:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn,
                                                             (System.Data.OleDb.OleDbTransaction) trans);
                    break;
                case DatabaseType.SQLServer:
                    Cmd = new System.Data.SqlClient.SqlCommand(commandText, (System.Data.SqlClient.SqlConnection) cnn,
                                                               (System.Data.SqlClient.SqlTransaction) trans);
                    break;
                case DatabaseType.Oracle:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection)cnn,
                                                             (System.Data.OleDb.OleDbTransaction)trans);

                    break;
                case DatabaseType.MySQL:
                    Cmd = new MySql.Data.MySqlClient.MySqlCommand(commandText, (MySql.Data.MySqlClient.MySqlConnection) cnn, (MySql.Data.MySqlClient.MySqlTransaction) trans);
                    break;
                case DatabaseType.IbmDB2:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn,
                                                             (System.Data.OleDb.OleDbTransaction) trans);
                    break;
                case DatabaseType.Paradox:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn,
                                                             (System.Data.OleDb.OleDbTransaction) trans);
                    break;
                case DatabaseType.FoxPro:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn,
                                                             (System.Data.OleDb.OleDbTransaction) trans);
                    break;
                case DatabaseType.AS400:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn,
                                                             (System.Data.OleDb.OleDbTransaction) trans);
                    break;
                case DatabaseType.VisiualFoxPro:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn,
                                                             (System.Data.OleDb.OleDbTransaction) trans);
                    break;
                case DatabaseType.Excel:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn,
                                                             (System.Data.OleDb.OleDbTransaction) trans);
                    break;
                case DatabaseType.ODBC:
                    Cmd = new System.Data.Odbc.OdbcCommand(commandText, (System.Data.Odbc.OdbcConnection) cnn,
                                                           (System.Data.Odbc.OdbcTransaction) trans);
                    break;
                case DatabaseType.Csv:
                    Cmd = new System.Data.OleDb.OleDbCommand(commandText, (System.Data.OleDb.OleDbConnection) cnn,
                                                             (System.Data.OleDb.OleDbTransaction) trans);
                    break;
                default:
                    // Unlike the overload without a transaction, which falls back to SqlClient,
                    // any type not listed above is rejected here.
                    throw new Exception("DatenbankProvider wird nicht unterstützt");
            }
            // Example: with DBMS ODBC, an OdbcConnection and an OdbcTransaction begun on it, the
            // result is an OdbcCommand bound to both. With an unlisted DBMS value the method
            // throws before any command is created.
            return Cmd;
        }


        /// <summary>
        /// CreateAdapter - 
        /// Creates a new DataAdapter instance which is typed based on the default ServerInfo
        /// </summary>
        /// <param name="cmd">Command - the Command</param>	
        /// <returns>IDbDataAdapter, specific to the type of adapter created</returns>
        public static IDbDataAdapter CreateAdapter(IDbCommand cmd)
        {
            // Delegates with the static serverInfo. For Nexus and ODBC this also rewrites the
            // command text that the caller passed in.
            return CreateIndividualAdapter(serverInfo, cmd);
        }

        /// <summary>
        /// CreateAdapter - 
        /// Creates a new DataAdapter instance which is typed based on the given ServerInfo
        /// </summary>
        /// <param name="cmd">Command - the Command</param>	
        /// <returns>IDbDataAdapter, specific to the type of adapter created</returns>
        public static IDbDataAdapter CreateIndividualAdapter(ServerInfo individualServerInfo, IDbCommand cmd)
        {
            IDbDataAdapter Adpt;

            // create a Adapter instance based on type specified
            switch (individualServerInfo.DBMS)
            {
                // Each adapter constructor takes cmd as its SelectCommand, so the adapter and the
                // caller share one command object and any change made here is visible through the
                // caller's reference.
                case DatabaseType.Nexus:
                    // For Nexus the select text is rewritten right after construction so that
                    // every '@' becomes ':'. For example, 'WHERE ID = @id' turns into 'WHERE ID =
                    // :id'. The replacement is plain text over the whole statement, and parameter
                    // names in the Parameters collection are not changed.
                    Adpt = new NxDataAdapter((NxCommand) cmd);
                    ((NxDataAdapter) Adpt).SelectCommand.CommandText = ((NxDataAdapter) Adpt).SelectCommand.CommandText.Replace("@", ":");
                    break;
                case DatabaseType.Access:
                    Adpt = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand) cmd);
                    break;
                case DatabaseType.Csv:
                    Adpt = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand) cmd);
                    break;
                case DatabaseType.SQLServer:
                    Adpt = new System.Data.SqlClient.SqlDataAdapter((System.Data.SqlClient.SqlCommand) cmd);
                    break;
                case DatabaseType.Oracle:
                    Adpt = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand) cmd);
                    break;
                case DatabaseType.MySQL:
                    Adpt = new MySql.Data.MySqlClient.MySqlDataAdapter((MySql.Data.MySqlClient.MySqlCommand) cmd);
                    break;
                case DatabaseType.IbmDB2:
                    Adpt = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand) cmd);
                    break;
                case DatabaseType.Paradox:
                    Adpt = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand) cmd);
                    break;
                case DatabaseType.FoxPro:
                    Adpt = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand) cmd);
                    break;
                case DatabaseType.AS400:
                    Adpt = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand) cmd);
                    break;
                case DatabaseType.VisiualFoxPro:
                    Adpt = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand) cmd);
                    break;
                case DatabaseType.Excel:
                    Adpt = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand) cmd);
                    break;
                case DatabaseType.ODBC:
                    // ODBC gets the same '@' to ':' rewrite of the shared select text as Nexus.
                    // The MySQL rewrite to '?' happens later, in CreateIndividualCommandBuilder,
                    // not in this method.
                    Adpt = new System.Data.Odbc.OdbcDataAdapter((System.Data.Odbc.OdbcCommand) cmd);
                    ((System.Data.Odbc.OdbcDataAdapter) Adpt).SelectCommand.CommandText = ((System.Data.Odbc.OdbcDataAdapter) Adpt).SelectCommand.CommandText.Replace("@", ":");
                    break;
                default:
                    // default is SQL Server
                    Adpt = new System.Data.SqlClient.SqlDataAdapter((System.Data.SqlClient.SqlCommand) cmd);
                    break;
            }
            // All other branches leave the command text untouched. Running this twice on one
            // command gives the same text as running it once, since the second pass finds no '@'
            // left.
            return Adpt;
        }

        /// <summary>
        /// CreateParameter - 
        /// Creates a new Parameter instance which is typed based on the default ServerInfo
        /// </summary>
        /// <returns>IDbDataParameter, specific to the type of parameter created</returns>
        public static IDbDataParameter CreateParameter()
        {
            // Delegates with the static serverInfo, so the parameter class follows the default
            // DBMS.
            return CreateIndividualParameter(serverInfo);
        }

        /// <summary>
        /// CreateParameter - 
        /// Creates a new Parameter instance which is typed based on the given ServerInfo
        /// </summary>
        /// <returns>IDbDataParameter, specific to the type of parameter created</returns>
        public static IDbDataParameter CreateIndividualParameter(ServerInfo individualServerInfo)
        {
            IDbDataParameter Prm;

            // create a Parameter instance based on type specified
            switch (individualServerInfo.DBMS)
            {
                // Only the parameter class is chosen here. Name, type, value and direction keep
                // the provider defaults for the caller to set, and the parameter is not added to
                // any command.
                case DatabaseType.Nexus:
                    Prm = new NxParameter();
                    break;
                case DatabaseType.Access:
                    Prm = new System.Data.OleDb.OleDbParameter();
                    break;
                case DatabaseType.SQLServer:
                    Prm = new System.Data.SqlClient.SqlParameter();
                    break;
                case DatabaseType.Oracle:
                    Prm = new System.Data.OleDb.OleDbParameter();
                    break;
                case DatabaseType.MySQL:
                    Prm = new MySql.Data.MySqlClient.MySqlParameter();
                    break;
                case DatabaseType.IbmDB2:
                    Prm = new System.Data.OleDb.OleDbParameter();
                    break;
                case DatabaseType.Paradox:
                    Prm = new System.Data.OleDb.OleDbParameter();
                    break;
                case DatabaseType.FoxPro:
                    Prm = new System.Data.OleDb.OleDbParameter();
                    break;
                case DatabaseType.AS400:
                    Prm = new System.Data.OleDb.OleDbParameter();
                    break;
                case DatabaseType.VisiualFoxPro:
                    Prm = new System.Data.OleDb.OleDbParameter();
                    break;
                case DatabaseType.Excel:
                    Prm = new System.Data.OleDb.OleDbParameter();
                    break;
                case DatabaseType.ODBC:
                    Prm = new System.Data.Odbc.OdbcParameter();
                    break;
                case DatabaseType.Csv:
                    Prm = new System.Data.OleDb.OleDbParameter();
                    break;
                default:
                    // default is SQL Server
                    Prm = new System.Data.SqlClient.SqlParameter();
                    break;
            }
            // OleDb and ODBC bind parameters by position, so for the DBMS values mapped to them
            // the order in which parameters are added to a command decides which placeholder each
            // one fills.
            return Prm;
        }

        /// <summary>
        /// CreateCommandBuilder -
        /// Configuration of Adapter via its CommandBuilder
        /// </summary>
        /// <param name="dataAdapter">Adapter - the dataadapter</param>
        public static void CreateCommandBuilder(IDbDataAdapter dataAdapter)
        {
            // Delegates with the static serverInfo, so the adapter must be of the provider type
            // for the default DBMS.
            CreateIndividualCommandBuilder(serverInfo, dataAdapter);
        }

        /// <summary>
        /// CreateIndividualCommandBuilder -
        /// Configuration of Adapter via its CommandBuilder for individual Server
        /// </summary>
        /// <param name="individualServerInfo">ServerInfo - the individual server</param>
        /// <param name="dataAdapter">Adapter - the dataadapter</param>
        public static void CreateIndividualCommandBuilder(ServerInfo individualServerInfo, IDbDataAdapter dataAdapter)
        {
            // Derives the adapter's Update, Delete and Insert commands from its SelectCommand, so
            // that command must already be set and have a connection. The Get*Command calls read
            // the result schema of the select, and in ADO.NET they throw InvalidOperationException
            // for update and delete when that result has no key or unique column. For Nexus this
            // must run before Fill, which clears the SelectCommand.
            switch (individualServerInfo.DBMS)
            {
                // SetAllValues false makes the generated UPDATE statements set only the columns
                // that changed in a row. The conflict option comes from the given ServerInfo on
                // each call, not from the cached default.
                case DatabaseType.Nexus:
                    NxCommandBuilder NxBuilder = new NxCommandBuilder((NxDataAdapter) dataAdapter);
                    NxBuilder.SetAllValues = false;
                    NxBuilder.ConflictOption = GetConflictOption(individualServerInfo);
                    // The three commands are fetched once and stored on the adapter, so later
                    // Update calls run these fixed statements.
                    dataAdapter.UpdateCommand = NxBuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = NxBuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = NxBuilder.GetInsertCommand();
                    break;
                // Access and the other OleDb branches wrap table and column names in square
                // brackets, so a column named Order is emitted as [Order] in the generated SQL.
                case DatabaseType.Access:
                    System.Data.OleDb.OleDbCommandBuilder A95Builder = new System.Data.OleDb.OleDbCommandBuilder((System.Data.OleDb.OleDbDataAdapter) dataAdapter);
                    A95Builder.QuotePrefix = "[";
                    A95Builder.QuoteSuffix = "]";
                    A95Builder.SetAllValues = false;
                    A95Builder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = A95Builder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = A95Builder.GetDeleteCommand();
                    dataAdapter.InsertCommand = A95Builder.GetInsertCommand();
                    break;
                // Csv only sets quoting and SetAllValues. It sets no ConflictOption and copies no
                // generated commands onto the adapter, so the adapter's Update, Delete and Insert
                // properties keep whatever values they had before.
                case DatabaseType.Csv:
                    System.Data.OleDb.OleDbCommandBuilder CSVBuilder = new System.Data.OleDb.OleDbCommandBuilder((System.Data.OleDb.OleDbDataAdapter)dataAdapter);
                    CSVBuilder.QuotePrefix = "[";
                    CSVBuilder.QuoteSuffix = "]";
                    CSVBuilder.SetAllValues = false;
                    break;
                // The builder is configured first and attached through DataAdapter afterwards,
                // while the default branch passes the adapter to the constructor. Both branches
                // end by copying the three commands onto the adapter.
                case DatabaseType.SQLServer:
                    System.Data.SqlClient.SqlCommandBuilder MSBuilder = new System.Data.SqlClient.SqlCommandBuilder();
                    MSBuilder.SetAllValues = false;
                    MSBuilder.ConflictOption = GetConflictOption(individualServerInfo);
                    MSBuilder.DataAdapter = (System.Data.SqlClient.SqlDataAdapter) dataAdapter;
                    dataAdapter.UpdateCommand = MSBuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = MSBuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = MSBuilder.GetInsertCommand();
                    break;
                // Oracle, IbmDB2, Paradox, FoxPro, AS400, VisiualFoxPro and Excel repeat the
                // Access configuration on an OleDbCommandBuilder, with bracket quoting,
                // SetAllValues false and the per-server conflict option, and differ only in the
                // builder variable's name.
                case DatabaseType.Oracle:
                    System.Data.OleDb.OleDbCommandBuilder ORABuilder = new System.Data.OleDb.OleDbCommandBuilder((System.Data.OleDb.OleDbDataAdapter)dataAdapter);
                    ORABuilder.QuotePrefix = "[";
                    ORABuilder.QuoteSuffix = "]";
                    ORABuilder.SetAllValues = false;
                    ORABuilder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = ORABuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = ORABuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = ORABuilder.GetInsertCommand();
                    break;
                // MySQL sets neither SetAllValues nor ConflictOption, so its builder keeps the
                // provider defaults. The select text and parameter names are rewritten before the
                // builder exists, so the generated commands are derived from the rewritten select.
                // Example: 'WHERE ID = @id' with a parameter '@id' becomes 'WHERE ID = ?id' with
                // '?id'. Both changes land on the command object the caller still holds.
                case DatabaseType.MySQL:
                    // ansonsten gibt es einen Syntaxfehler bei der SQL die für Update/Insert/Delete generiert wird:
                    // der MySQL-Provider will, dass in SELECT-Anweisungen das ODBC-konforme Prefix '?' statt '@' genutzt wird
                    ((MySql.Data.MySqlClient.MySqlDataAdapter) dataAdapter).SelectCommand.CommandText = ((MySql.Data.MySqlClient.MySqlDataAdapter) dataAdapter).SelectCommand.CommandText.Replace("@", "?");
                    
                    // und auch die SQL-Parameter müssen mit '?'-Prefix statt '@' benannt werden!
                    foreach(MySql.Data.MySqlClient.MySqlParameter inParameter in ((MySql.Data.MySqlClient.MySqlDataAdapter) dataAdapter).SelectCommand.Parameters)
                        inParameter.ParameterName = inParameter.ParameterName.Replace("@", "?");

                    // As in the other branches that copy commands, the generated commands are
                    // fetched immediately and stored on the adapter.
                    MySql.Data.MySqlClient.MySqlCommandBuilder MySQLBuilder = new MySql.Data.MySqlClient.MySqlCommandBuilder((MySql.Data.MySqlClient.MySqlDataAdapter) dataAdapter);
                    dataAdapter.UpdateCommand = MySQLBuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = MySQLBuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = MySQLBuilder.GetInsertCommand();
                    break;
                case DatabaseType.IbmDB2:
                    System.Data.OleDb.OleDbCommandBuilder DB2Builder = new System.Data.OleDb.OleDbCommandBuilder((System.Data.OleDb.OleDbDataAdapter) dataAdapter);
                    DB2Builder.QuotePrefix = "[";
                    DB2Builder.QuoteSuffix = "]";
                    DB2Builder.SetAllValues = false;
                    DB2Builder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = DB2Builder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = DB2Builder.GetDeleteCommand();
                    dataAdapter.InsertCommand = DB2Builder.GetInsertCommand();
                    break;
                case DatabaseType.Paradox:
                    System.Data.OleDb.OleDbCommandBuilder PARABuilder = new System.Data.OleDb.OleDbCommandBuilder((System.Data.OleDb.OleDbDataAdapter) dataAdapter);
                    PARABuilder.QuotePrefix = "[";
                    PARABuilder.QuoteSuffix = "]";
                    PARABuilder.SetAllValues = false;
                    PARABuilder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = PARABuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = PARABuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = PARABuilder.GetInsertCommand();
                    break;
                case DatabaseType.FoxPro:
                    System.Data.OleDb.OleDbCommandBuilder FOXBuilder = new System.Data.OleDb.OleDbCommandBuilder((System.Data.OleDb.OleDbDataAdapter) dataAdapter);
                    FOXBuilder.QuotePrefix = "[";
                    FOXBuilder.QuoteSuffix = "]";
                    FOXBuilder.SetAllValues = false;
                    FOXBuilder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = FOXBuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = FOXBuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = FOXBuilder.GetInsertCommand();
                    break;
                case DatabaseType.AS400:
                    System.Data.OleDb.OleDbCommandBuilder AS400Builder = new System.Data.OleDb.OleDbCommandBuilder((System.Data.OleDb.OleDbDataAdapter) dataAdapter);
                    AS400Builder.QuotePrefix = "[";
                    AS400Builder.QuoteSuffix = "]";
                    AS400Builder.SetAllValues = false;
                    AS400Builder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = AS400Builder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = AS400Builder.GetDeleteCommand();
                    dataAdapter.InsertCommand = AS400Builder.GetInsertCommand();
                    break;
                case DatabaseType.VisiualFoxPro:
                    System.Data.OleDb.OleDbCommandBuilder VFPBuilder = new System.Data.OleDb.OleDbCommandBuilder((System.Data.OleDb.OleDbDataAdapter) dataAdapter);
                    VFPBuilder.QuotePrefix = "[";
                    VFPBuilder.QuoteSuffix = "]";
                    VFPBuilder.SetAllValues = false;
                    VFPBuilder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = VFPBuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = VFPBuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = VFPBuilder.GetInsertCommand();
                    break;
                case DatabaseType.Excel:
                    System.Data.OleDb.OleDbCommandBuilder ExcelBuilder = new System.Data.OleDb.OleDbCommandBuilder((System.Data.OleDb.OleDbDataAdapter) dataAdapter);
                    ExcelBuilder.QuotePrefix = "[";
                    ExcelBuilder.QuoteSuffix = "]";
                    ExcelBuilder.SetAllValues = false;
                    ExcelBuilder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = ExcelBuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = ExcelBuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = ExcelBuilder.GetInsertCommand();
                    break;
                // ODBC sets no quote characters. If the adapter came from CreateIndividualAdapter,
                // its select text already had '@' replaced by ':' before the commands are derived
                // here.
                case DatabaseType.ODBC:
                    System.Data.Odbc.OdbcCommandBuilder ODBCBuilder = new System.Data.Odbc.OdbcCommandBuilder((System.Data.Odbc.OdbcDataAdapter) dataAdapter);
                    ODBCBuilder.SetAllValues = false;
                    ODBCBuilder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = ODBCBuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = ODBCBuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = ODBCBuilder.GetInsertCommand();
                    break;
                default:
                    // default is SQL Server
                    System.Data.SqlClient.SqlCommandBuilder defaultBuilder = new System.Data.SqlClient.SqlCommandBuilder((System.Data.SqlClient.SqlDataAdapter) dataAdapter);
                    // These are the same settings as the SQLServer branch, so an unlisted DBMS
                    // value behaves like SQL Server here, provided the adapter really is a
                    // SqlDataAdapter.
                    defaultBuilder.SetAllValues = false;
                    defaultBuilder.ConflictOption = GetConflictOption(individualServerInfo);
                    dataAdapter.UpdateCommand = defaultBuilder.GetUpdateCommand();
                    dataAdapter.DeleteCommand = defaultBuilder.GetDeleteCommand();
                    dataAdapter.InsertCommand = defaultBuilder.GetInsertCommand();
                    break;
            }
        }

        /// <summary>
        /// Executes the Command and adds the resulting rowset to a in-memory Table, based on the
        /// DataAdapter type specified 
        /// </summary>
        /// <param name="dataAdapter">Adapter - the dataadapter</param>
        /// <param name="dataSet">Set - the dataset</param>	
        /// <param name="tableName">String - the tablename</param>	
        public static void Fill(IDbDataAdapter dataAdapter, DataSet dataSet, string tableName)
        {
            // Delegates with the static serverInfo. For Nexus this clears the adapter's
            // SelectCommand afterwards, as described in IndividualFill.
            IndividualFill(serverInfo, dataAdapter, dataSet, tableName);
        }
        /// <summary>
        /// Executes the Command and adds the resulting rowset to a in-memory Table, based on the
        /// DataAdapter type specified 
        /// </summary>
        /// <param name="dataAdapter">Adapter - the dataadapter</param>
        /// <param name="dataSet">Set - the dataset</param>	
        /// <param name="tableName">String - the tablename</param>	
        public static void IndividualFill(ServerInfo individualServerInfo, IDbDataAdapter dataAdapter, DataSet dataSet, string tableName)
        {
            // Fill runs the adapter's SelectCommand and loads the rows into the DataSet table
            // named tableName, creating that table if it is missing. In ADO.NET a closed
            // connection is opened for the fill and closed again, while an already open connection
            // is left open.
            switch (individualServerInfo.DBMS)
            {
                case DatabaseType.Nexus:
                    NexusDB.ADOProvider.NxDataAdapter NxAdapter = (NexusDB.ADOProvider.NxDataAdapter)dataAdapter;
                    // The fill itself matches the other branches; only the cleanup that follows is
                    // specific to Nexus.
                    NxAdapter.Fill(dataSet, tableName);
                    // After filling, the select command's transaction link and parameters are
                    // removed, DisposeCMD is called on it, and the adapter's SelectCommand is set
                    // to null. Because the adapter shares this command with the caller, the
                    // caller's command also loses its parameters and transaction.
                    NxAdapter.SelectCommand.Transaction = null;
                    NxAdapter.SelectCommand.Parameters.Clear();
                    NxAdapter.SelectCommand.DisposeCMD();
                    // From here on the adapter cannot fill or build commands again. For Nexus,
                    // CreateCommandBuilder and FillSchema must therefore come before Fill, and a
                    // second Fill needs a new SelectCommand. SetTransactionCommands skips the null
                    // SelectCommand.
                    NxAdapter.SelectCommand = null;
                    break;
                // All other branches only cast and fill, leaving SelectCommand, its parameters and
                // its transaction in place for reuse.
                case DatabaseType.Access:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.Csv:
                     ((System.Data.OleDb.OleDbDataAdapter)dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.SQLServer:
                    ((System.Data.SqlClient.SqlDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.Oracle:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.MySQL:
                    ((MySql.Data.MySqlClient.MySqlDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.IbmDB2:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.Paradox:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.FoxPro:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.AS400:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.VisiualFoxPro:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.Excel:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                case DatabaseType.ODBC:
                    ((System.Data.Odbc.OdbcDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
                default:
                    // default is SQL Server
                    ((System.Data.SqlClient.SqlDataAdapter) dataAdapter).Fill(dataSet, tableName);
                    break;
            }
        }
        /// <summary>
        /// Adds the schema of the Command's result to a in-memory Table, based on the
        /// DataAdapter type specified 
        /// </summary>
        /// <param name="dataAdapter">Adapter - the dataadapter</param>
        /// <param name="dataSet">Set - the dataset</param>	
        /// <param name="tableName">String - the tablename</param>	
        public static void FillSchema(IDbDataAdapter dataAdapter, DataSet dataSet, string tableName)
        {
            // Delegates with the static serverInfo, so the adapter must be of the provider type
            // for the default DBMS.
            IndividualFillSchema(serverInfo, dataAdapter, dataSet, tableName);
        }
        /// <summary>
        /// Adds the schema of the Command's result to a in-memory Table, based on the
        /// DataAdapter type specified 
        /// </summary>
        /// <param name="dataAdapter">Adapter - the dataadapter</param>
        /// <param name="dataSet">Set - the dataset</param>	
        /// <param name="tableName">String - the tablename</param>	
        public static void IndividualFillSchema(ServerInfo individualServerInfo, IDbDataAdapter dataAdapter, DataSet dataSet, string tableName)
        {
            // FillSchema with SchemaType.Mapped applies the adapter's table and column mappings.
            // It adds columns to the table named tableName, plus primary key and constraints where
            // the query reports them, without loading any rows.
            switch (individualServerInfo.DBMS)
            {
                // Unlike IndividualFill, the Nexus branch keeps its SelectCommand here, so
                // FillSchema followed by Fill works on the same adapter while Fill followed by
                // FillSchema does not.
                case DatabaseType.Nexus:
                    ((NexusDB.ADOProvider.NxDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);

                    break;
                case DatabaseType.Access:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.SQLServer:
                    ((System.Data.SqlClient.SqlDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.Oracle:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.MySQL:
                    ((MySql.Data.MySqlClient.MySqlDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.IbmDB2:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.Paradox:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.FoxPro:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.AS400:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.VisiualFoxPro:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.Excel:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.ODBC:
                    ((System.Data.Odbc.OdbcDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                case DatabaseType.Csv:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
                default:
                    // default is SQL Server
                    ((System.Data.SqlClient.SqlDataAdapter) dataAdapter).FillSchema(dataSet, SchemaType.Mapped, tableName);
                    break;
            }
        }

        /// <summary>
        /// POSTS DataTable changes to the underlying database.
        /// </summary>
        /// <param name="dataAdapter">Adapter - the dataadapter</param>
        /// <param name="dataSet">Set - the dataset</param>
        /// <param name="tableName">String - the tablename</param>
        public static void Update(IDbDataAdapter dataAdapter, DataSet dataSet, string tableName)
        {
            // Delegates with the static serverInfo. The adapter must have been built for that same
            // DBMS, or the cast in IndividualUpdate throws InvalidCastException.
            IndividualUpdate(serverInfo, dataAdapter, dataSet, tableName);
        }
        /// <summary>
        /// POSTS DataTable changes to the underlying database for the individual DataServer.
        /// </summary>
        /// <param name="dataAdapter">Adapter - the dataadapter</param>
        /// <param name="dataSet">Set - the dataset</param>
        /// <param name="tableName">String - the tablename</param>
        public static void IndividualUpdate(ServerInfo individualServerInfo, IDbDataAdapter dataAdapter, DataSet dataSet, string tableName)
        {
            // Update walks the changed rows of tableName and runs the adapter's InsertCommand,
            // UpdateCommand or DeleteCommand for each one, so those commands must already be set,
            // normally by CreateCommandBuilder. In ADO.NET, a command that affects zero rows
            // raises DBConcurrencyException. With CompareAllSearchableValues, for example, an
            // UPDATE whose WHERE clause still holds a value changed in the database since the read
            // matches no row and fails.
            switch (individualServerInfo.DBMS)
            {
                case DatabaseType.Nexus:
                    ((NexusDB.ADOProvider.NxDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.Access:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.SQLServer:
                    ((System.Data.SqlClient.SqlDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.Oracle:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.MySQL:
                    ((MySql.Data.MySqlClient.MySqlDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.IbmDB2:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.Paradox:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.FoxPro:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.AS400:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.VisiualFoxPro:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.Excel:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.ODBC:
                    ((System.Data.Odbc.OdbcDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                case DatabaseType.Csv:
                    ((System.Data.OleDb.OleDbDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
                default:
                    // default is SQL Server
                    ((System.Data.SqlClient.SqlDataAdapter) dataAdapter).Update(dataSet, tableName);
                    break;
            }
        }

        /// <summary>
        /// Sets the transaction of the date adapter commands
        /// </summary>
        /// <param name="dataAdapter">Adapter - the dataadapter</param>
        /// <param name="trans">Transaction - the databasetransaction</param>
        public static void SetTransactionCommands(IDbDataAdapter dataAdapter, IDbTransaction trans)
        {
            // Call this after CreateCommandBuilder and before Fill or Update, so that the select
            // and the generated commands all run inside trans. Null commands are skipped, which
            // covers a Nexus SelectCommand cleared by IndividualFill. Passing null for trans
            // detaches all four commands from any transaction.
            if (dataAdapter.UpdateCommand !=null)
                dataAdapter.UpdateCommand.Transaction = trans;

            if (dataAdapter.SelectCommand !=null)
                dataAdapter.SelectCommand.Transaction = trans;

            if (dataAdapter.InsertCommand !=null)
                dataAdapter.InsertCommand.Transaction = trans;

            if (dataAdapter.DeleteCommand !=null)
                dataAdapter.DeleteCommand.Transaction = trans;
        }

        /// <summary>
        /// returns the Isolation Level
        /// </summary>
        public static System.Data.IsolationLevel GetIsolationLevel()
        {
            // Delegates with the static serverInfo. The result is the same for every DBMS, but the
            // switch there still needs a non-null ServerInfo.
            return GetIndividualIsolationLevel(serverInfo);
        }
        /// <summary>
        /// Every branch, including default, returns ReadCommitted, so the result never depends on
        /// DBMS. Csv has no case and reaches the default. Because the switch still reads DBMS, a
        /// null ServerInfo throws NullReferenceException.
        /// </summary>
        public static System.Data.IsolationLevel GetIndividualIsolationLevel(ServerInfo individualServerInfo)
        {
            switch (individualServerInfo.DBMS)
            {
                case DatabaseType.Nexus:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.Access:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.SQLServer:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.Oracle:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.MySQL:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.IbmDB2:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.Paradox:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.FoxPro:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.AS400:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.VisiualFoxPro:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.Excel:
                    return System.Data.IsolationLevel.ReadCommitted;
                case DatabaseType.ODBC:
                    return System.Data.IsolationLevel.ReadCommitted;
                default:
                    return System.Data.IsolationLevel.ReadCommitted;
            }
        }
        #region Variablen
        /// <summary>
        /// This value holds until the parameterless GetConflictOption first reads serverInfo.
        /// CompareAllSearchableValues makes generated UPDATE and DELETE statements compare every
        /// searchable original value in their WHERE clause.
        /// </summary>
        private static ConflictOption dbConflictOption = ConflictOption.CompareAllSearchableValues;
        /// <summary>
        /// Set by the first parameterless GetConflictOption call and cleared only by
        /// ResetCacheVariables, not by assigning ServerInfo.
        /// </summary>
        private static bool dbConflictOptionLoaded = false;

        // internes BackUp der Serverinfo in einer statischen Variable 
        private static ServerInfo serverInfo = null;
        #endregion
    }
}
