// Stand-in for the NexusDB ADO.NET provider (NexusDB.ADOProvider), which cannot be had here.
// It carries only the members Shared.DA.DataFactory (008) uses and hands every call on to
// MySql.Data against MariaDB. Translated NexusDB forms only:
//  - connection string: Database=<alias> is the MariaDB database of that name, Native=True is
//    dropped, Username= becomes User Id=;
//  - SQL text: ':name' parameter markers become '@name', GUID'{...}' literals become '...';
//    an 'Alias.Table' prefix (e.g. Fixdata.) works unchanged as database.table;
//  - parameter names '@name', ':name' and 'name' all bind to the marker of that name.
// Guid columns are CHAR(36) in MariaDB, read back as Guid by MySql.Data (OldGuids=false).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using MySql.Data.MySqlClient;

namespace NexusDB.ADOProvider
{
    public class NxConnection : DbConnection
    {
        private string connectionString = "";
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public NxConnection() { }
        public NxConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; Inner.ConnectionString = Translate(connectionString); }
        }

        private static string Translate(string nx)
        {
            DbConnectionStringBuilder src = new DbConnectionStringBuilder { ConnectionString = nx };
            MySqlConnectionStringBuilder dst = new MySqlConnectionStringBuilder();
            foreach (string key in src.Keys)
            {
                string value = Convert.ToString(src[key]);
                switch (key.ToLowerInvariant())
                {
                    case "native": break;
                    case "username": dst.UserID = value; break;
                    default: dst[key] = value; break;
                }
            }
            return dst.ConnectionString;
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new NxTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand() { return new NxCommand("", this); }

        // "Tables" lists the tables of the alias (the connection's database).
        public override DataTable GetSchema(string collectionName)
        {
            if (string.Equals(collectionName, "Tables", StringComparison.OrdinalIgnoreCase))
                return Inner.GetSchema(collectionName, new string[] { null, Inner.Database });
            return Inner.GetSchema(collectionName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class NxTransaction : DbTransaction
    {
        private readonly NxConnection connection;
        internal readonly MySqlTransaction Inner;

        internal NxTransaction(NxConnection connection, MySqlTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class NxCommand : DbCommand
    {
        private readonly NxParameterCollection parameters = new NxParameterCollection();
        private MySqlCommand inner;

        public NxCommand() { }
        public NxCommand(string commandText, NxConnection connection)
        {
            CommandText = commandText;
            DbConnection = connection;
        }
        public NxCommand(string commandText, NxConnection connection, NxTransaction transaction)
            : this(commandText, connection)
        {
            DbTransaction = transaction;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.None;
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { if (inner != null) inner.Cancel(); }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new NxParameter(); }

        public override int ExecuteNonQuery()
        {
            int result = Build().ExecuteNonQuery();
            CopyBack();
            return result;
        }

        public override object ExecuteScalar()
        {
            object result = Build().ExecuteScalar();
            CopyBack();
            return result;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Build().ExecuteReader(behavior);
        }

        // Frees the command (NexusDB name for Dispose).
        public void DisposeCMD() { Dispose(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && inner != null) { inner.Dispose(); inner = null; }
            base.Dispose(disposing);
        }

        // MySqlCommand for the current text, parameters, connection and transaction.
        private MySqlCommand Build()
        {
            if (inner != null) inner.Dispose();
            inner = new MySqlCommand(TranslateSql(CommandText),
                ((NxConnection)DbConnection).Inner,
                DbTransaction == null ? null : ((NxTransaction)DbTransaction).Inner);
            inner.CommandTimeout = CommandTimeout;
            inner.CommandType = CommandType;
            foreach (NxParameter p in parameters)
            {
                MySqlParameter m = new MySqlParameter();
                m.ParameterName = "@" + NxParameter.BareName(p.ParameterName);
                if (p.DbTypeSet) m.DbType = p.DbType;
                m.Direction = p.Direction;
                if (p.Size != 0) m.Size = p.Size;
                m.Value = p.Value ?? DBNull.Value;
                inner.Parameters.Add(m);
            }
            return inner;
        }

        private void CopyBack()
        {
            for (int i = 0; i < parameters.Count; i++)
                if (parameters[i].Direction != ParameterDirection.Input)
                    parameters[i].Value = inner.Parameters[i].Value;
        }

        // ':name' -> '@name' and GUID'{...}' -> '...', outside quoted text.
        internal static string TranslateSql(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            StringBuilder sb = new StringBuilder(sql.Length);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                bool afterWord = i > 0 && (char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_');
                if (!afterWord && i + 5 <= sql.Length && string.Compare(sql, i, "GUID'", 0, 5, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    int end = sql.IndexOf('\'', i + 5);
                    if (end < 0) end = sql.Length - 1;
                    sb.Append('\'').Append(sql.Substring(i + 5, end - i - 5).Trim('{', '}')).Append('\'');
                    i = end + 1;
                }
                else if (c == '\'' || c == '"' || c == '`')
                {
                    int end = sql.IndexOf(c, i + 1);
                    if (end < 0) end = sql.Length - 1;
                    sb.Append(sql, i, end - i + 1);
                    i = end + 1;
                }
                else if (c == ':' && !afterWord && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_'))
                {
                    sb.Append('@');
                    i++;
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }
    }

    public class NxParameter : DbParameter
    {
        private DbType dbType = DbType.String;
        internal bool DbTypeSet;

        public NxParameter() { }
        public NxParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public override DbType DbType
        {
            get { return dbType; }
            set { dbType = value; DbTypeSet = true; }
        }
        public override void ResetDbType() { dbType = DbType.String; DbTypeSet = false; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        // name without its marker ('@', ':' or '?')
        internal static string BareName(string name)
        {
            return (name ?? "").TrimStart('@', ':', '?');
        }
    }

    public class NxParameterCollection : DbParameterCollection
    {
        private readonly List<NxParameter> items = new List<NxParameter>();

        public new NxParameter this[int index] { get { return items[index]; } set { items[index] = value; } }

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }

        public override int Add(object value) { items.Add((NxParameter)value); return items.Count - 1; }
        public NxParameter Add(NxParameter value) { items.Add(value); return value; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as NxParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as NxParameter); }
        public override int IndexOf(string parameterName)
        {
            string bare = NxParameter.BareName(parameterName);
            return items.FindIndex(p => string.Equals(NxParameter.BareName(p.ParameterName), bare, StringComparison.OrdinalIgnoreCase));
        }
        public override void Insert(int index, object value) { items.Insert(index, (NxParameter)value); }
        public override void Remove(object value) { items.Remove(value as NxParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (NxParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (NxParameter)value; }
    }

    public class NxDataAdapter : DbDataAdapter, IDbDataAdapter
    {
        public NxDataAdapter() { }
        public NxDataAdapter(NxCommand selectCommand) { SelectCommand = selectCommand; }

        public new NxCommand SelectCommand { get; set; }
        public new NxCommand InsertCommand { get; set; }
        public new NxCommand UpdateCommand { get; set; }
        public new NxCommand DeleteCommand { get; set; }

        IDbCommand IDbDataAdapter.SelectCommand { get { return SelectCommand; } set { SelectCommand = (NxCommand)value; } }
        IDbCommand IDbDataAdapter.InsertCommand { get { return InsertCommand; } set { InsertCommand = (NxCommand)value; } }
        IDbCommand IDbDataAdapter.UpdateCommand { get { return UpdateCommand; } set { UpdateCommand = (NxCommand)value; } }
        IDbCommand IDbDataAdapter.DeleteCommand { get { return DeleteCommand; } set { DeleteCommand = (NxCommand)value; } }

        public event EventHandler<RowUpdatingEventArgs> RowUpdating;
        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            if (RowUpdating != null) RowUpdating(this, value);
        }
    }

    // Generates INSERT/UPDATE/DELETE from the adapter's select (key columns from the result schema).
    public class NxCommandBuilder : DbCommandBuilder
    {
        public NxCommandBuilder() { QuotePrefix = "`"; QuoteSuffix = "`"; }
        public NxCommandBuilder(NxDataAdapter adapter) : this() { DataAdapter = adapter; }

        public new NxCommand GetUpdateCommand() { return (NxCommand)base.GetUpdateCommand(); }
        public new NxCommand GetDeleteCommand() { return (NxCommand)base.GetDeleteCommand(); }
        public new NxCommand GetInsertCommand() { return (NxCommand)base.GetInsertCommand(); }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
        protected override string GetParameterName(int parameterOrdinal) { return "@p" + parameterOrdinal; }
        protected override string GetParameterName(string parameterName) { return "@" + parameterName; }
        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "@p" + parameterOrdinal; }

        private void Handler(object sender, RowUpdatingEventArgs e) { RowUpdatingHandler(e); }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            if (adapter == DataAdapter) ((NxDataAdapter)adapter).RowUpdating -= Handler;
            else ((NxDataAdapter)adapter).RowUpdating += Handler;
        }
    }
}
