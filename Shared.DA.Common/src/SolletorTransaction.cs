using Shared.Bl.Common;
using Shared.DA.DataFactory;
using System;
using System.Data;

namespace Shared.DA.Common
{
    /// <summary>
    /// Wraps one connection and at most one transaction. Commit, Rollback and Dispose all release
    /// the connection, so each instance serves a single unit of work.
    /// </summary>
    public class SolletorTransaction : IDisposable
    {
        private bool isTransactionStartet;
        private IDbConnection connection;
        private IDbTransaction transaction;
        private bool instantCommit;
        private ServerInfo serverInfo;
        private bool individual;

        #region Private Konstruktoren

        #endregion

        #region Properties
        // Starten einer Transaktion bei get (Lazy Loading)
        public IDbTransaction Transaction
        {
            get
            {
                if (!isTransactionStartet)
                {
                    if (!individual)
                    {
                        // Reading Connection here opens it on demand, so the connection stays
                        // closed until a transaction is first needed.
                        transaction = Connection.BeginTransaction(DADataFactory.GetIsolationLevel());
                    }
                    else
                    {
                        // Individual instances take their isolation level from serverInfo, so it
                        // must be set before the first get.
                        transaction = Connection.BeginTransaction(DADataFactory.GetIndividualIsolationLevel(serverInfo));
                    }
                    // Set only after BeginTransaction returns, so a failed start leaves the flag
                    // false and the next get tries again.
                    isTransactionStartet = true;
                }
                return transaction;
            }
        }

        //Öffnen der DB Verbindung
        public IDbConnection Connection
        {
            get
            {
                // After Commit or Rollback the connection field is null, so this getter cannot be
                // used again on the same instance.
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                return connection;
            }
        }

        // Commit sofort bei Verlassen des "Dispose" Gültigkeitsbereich (damit kann man die Transaktion besonders gut in "using" packen)
        public bool InstantCommit
        {
            get { return instantCommit; }
            set { instantCommit = value; }
        }

        // wenn nicht zuvor ein individualConnection festgelegt wurde, kann der Serverinfo, auch nachträglich gesetzt werden - die Connection ist quasi ohne Serverinfos offen und kann bei Bedarf dann in die entsprechende Datenbank genutzt werden 
        public ServerInfo ServerInfo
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
        public SolletorTransaction()
        {
                connection = DADataFactory.CreateConnection();
        }
        public SolletorTransaction(IDbConnection individualConnection, ServerInfo individualServerInfo)
        {
            connection = individualConnection;
            serverInfo = individualServerInfo;
            individual = true;
        }
        public SolletorTransaction(IDbConnection individualConnection, ServerInfo individualServerInfo, bool instantCommit)
        {
            connection = individualConnection;
            this.instantCommit = instantCommit;
            serverInfo = individualServerInfo;
            individual = true;
        }
        public SolletorTransaction(ServerInfo individualServerInfo, bool instantCommit)
        {
            serverInfo = individualServerInfo;
            connection = DADataFactory.CreateIndividualConnection(individualServerInfo);
            this.instantCommit = instantCommit;
            individual = true;
        }
        public SolletorTransaction(bool instantCommit)
        {
            connection = DADataFactory.CreateConnection();
            this.instantCommit = instantCommit;
        }
        #endregion

        #region Public Methoden

        // Commit einer angelegten Transa.. // wird bei dispose ausgeführt (danke an "using" :) )
        public void Commit()
        {
            try
            {
                // A transaction that was never requested has nothing to commit. The connection is
                // still released below.
                if (isTransactionStartet && transaction != null)
                {
                    transaction.Commit();
                }
            }
            catch (System.Exception ex)
            {
                // The provider error is kept as the inner exception. The finally block has already
                // released the resources when this reaches the caller.
                SolletorException customException = new SolletorException("Fehler beim Commit der Transaktion", ex);
                throw customException;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                    // Freigeben der Ressourcen - ohne diese Resourcenfreigabe würde der IDbTransaction ewig bestehen bleiben ...
                    transaction = null;
                }
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                }
                // Reset so a repeated Commit or a later Dispose does not touch the released
                // transaction.
                isTransactionStartet = false;
            }
        }

        // Rollback einer angelegten Transa ..
        public void Rollback()
        {
            try
            {
                if (isTransactionStartet && transaction != null)
                {
                    transaction.Rollback();
                }

                if (connection != null) 
                { 
                    // Freigeben der Resourcen 
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                }
            }
            catch (System.Exception)
            {
                
            }
            finally
            {
                // Freigeben der Ressourcen - ohne diese Resourcenfreigabe würde der IDbTransaction ewig bestehen bleiben ...
                isTransactionStartet = false;
                transaction = null;
                connection = null;
            }
        }
        #endregion

        #region Interface IDisposable

        #region IDisposable Members
        private bool disposedValue = false; // Duplizierte Aufrufe ermitteln
        // Sauber für die IDisposable arbeiten
        // Zu beachten: Vor allem bei Umstellung auf .NET Core - SqlTransaction ist fest an Verbindung gebunden Connection => Transaction => Connection ...
        // Methode mit Parameter, DISPOSING braucht man für die UEbergabe des Schalters :)
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        // Neither Commit nor Rollback runs when the instance is disposed right
                        // after one of them, because both fields are already null then.
                        if (connection!=null && transaction!=null)

                        if (isTransactionStartet && instantCommit) //instantCommit TRUE dann Commit 
                        {
                            Commit(); // wenn true dann -> Commit
                        }
                        else  //Sonst Rollback 
                        {
                            Rollback(); // wenn false dann Rollback
                        }
                    }
                    finally
                    {
                        // Commit and Rollback normally leave these null already. This releases
                        // whatever remains if they failed before clearing them.
                        if (transaction != null)
                        {
                            transaction.Dispose();
                            // Freigeben der Ressourcen - ohne diese Resourcenfreigabe würde der IDbTransaction ewig bestehen bleiben ...
                            transaction = null;
                        }

                        if (connection != null)
                        {
                            connection.Close();
                            connection.Dispose();
                            connection = null;
                        }
                    }

                }
                // Set even when disposing is false, so a second Dispose call never repeats Commit
                // or Rollback.
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie oben in Dispose(bool disposing) Bereinigungscode ein.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion
    }
}
