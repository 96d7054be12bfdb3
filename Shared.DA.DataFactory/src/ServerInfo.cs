/*
 * Holds the settings for one database server and builds a connection string from them on first
 * read. That string is cached until Reset clears it or the setter replaces it. The constructor
 * sets defaults for a local Nexus server: localhost, port 16000, native mode on and stored
 * credentials. Turning native mode on checks that a connector assembly sits in the application
 * base directory. The two enums list database kinds and key identifiers that the class stores.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Shared.DA.DataFactory
{
    public class ServerInfo
    {
        #region Fields (10) 

        private string port;
        private string server;
        private KeyIdentifier keyIdentifier;
        private string user;
        private string pass;
        private DatabaseType dBMS;
        private string connectionString;
        /// <summary>
        /// System.Data.ConflictOption, which a command builder uses to decide how concurrent
        /// changes are detected; it defaults to OverwriteChanges.
        /// </summary>
        private ConflictOption conflictOption;
        private string defaultAlias;
        private bool nexusNative;

        #endregion Fields 

        #region Properties (10) 

        public string DefaultAlias
        {
            get { return this.defaultAlias; }
            set { this.defaultAlias = value; }
        }
        public string Port
        {
            get { return this.port; }
            set { this.port = value; }
        }
        public string Server
        {
            get { return this.server; }
            set { this.server = value; }
        }
        public KeyIdentifier KeyIdentifier
        {
            get { return this.keyIdentifier; }
            set { this.keyIdentifier = value; }
        }
        public DatabaseType DBMS
        {
            get { return this.dBMS; }
            set { this.dBMS = value; }
        }
        //
        // Zusammenfassung:
        //     Gibt die Zeichenfolge zum Herstellen einer Verbindung mit dem Server zurück.
        public string ConnectionString
        {
            get
            {
                // The string is built once, so later changes to Server, Port, DefaultAlias or the
                // credentials have no effect until Reset is called. For example, Server
                // "localhost", alias "Main", Port "16000" with native mode on gives
                // "Server=localhost;Database=Main;Port=16000;Native=True;", followed by the
                // credentials.
                if(string.IsNullOrEmpty(connectionString))
                {
                    connectionString = string.Format(
                         "Server={0};Database={1};Port={2};", Server, DefaultAlias, Port);
                    if(this.nexusNative)
                        connectionString += "Native=True;";

                    // Credentials are appended only when both user and password are non-empty; if
                    // either is missing, neither is written.
                    if(!string.IsNullOrEmpty(this.user) &&
                     !string.IsNullOrEmpty(this.pass))
                    {                  
                        connectionString += string.Format(
                             "Username={0};Password={1};", User, Pass);
                    }
                    return connectionString;
                }
                else
                    return connectionString;
            }
            // An assigned string is returned as it is, while assigning null or an empty string
            // makes the next read build the string again.
            set { connectionString = value; }
        }
        //
        // Zusammenfassung:
        //     Diese Eigenschaft liefert einen ConflictOption Wert, der die zu nutzende Konfliktoption angibt.
        public ConflictOption ConflictOption
        {
            get { return this.conflictOption; }
            set { this.conflictOption = value; }
        }
        //
        // Zusammenfassung:
        //     Zeichenfolge für den Benutzer
        public string User
        {
            get { return this.user; }
            set { this.user = value; }
        }
        //
        // Passwort
        public string Pass
        {
            get { return this.pass; }
            set { this.pass = value; }
        }

        public bool NexusNative
        {
            get { return nexusNative; }
            set
            {
                //Prüfen ob die Assembly existiert
                if(value == true && !File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdoServerConnectorV3.dll")))
                    throw new Exception("Diese Installation ist nicht vollständig. AdoServerConnectorV3.dll wurde nicht gefunden!");

                nexusNative = value;
            }
        }
        #endregion Properties 

        #region Constructors (1) 

        public ServerInfo(string defaultAlias, KeyIdentifier keyIdentifier)
        {
            this.defaultAlias = defaultAlias;

            this.dBMS = DatabaseType.Nexus;

            // The constructor goes through the property rather than the field, so creating a
            // ServerInfo throws when the connector assembly is missing.
            this.NexusNative = true;
            this.server = "localhost";
            this.keyIdentifier = keyIdentifier;
            this.port = "16000";
            this.conflictOption = ConflictOption.OverwriteChanges;
            this.User = "dbuser";
            this.Pass = "<password>";
        }

        #endregion Constructors 

        #region Methods (1) 

        // Public Methods (1) 

        //
        // Zusammenfassung:
        //     Setzt die zwischengespeicherte Verbindungszeichenfolge zurück, damit sie neu aufgebaut wird.
        public void Reset()
        {
            // The next read of ConnectionString rebuilds it from the current field values.
            this.connectionString = null;
        }

        #endregion Methods 
    }

    /// <summary>
    /// The constructor selects Nexus; the other values are only stored and returned by this class.
    /// </summary>
    public enum DatabaseType
    {
        NichtGeladen,
        Access,
        Csv,
        SQLServer,
        Oracle,
        MySQL,
        IbmDB2,
        Paradox,
        FoxPro,
        AS400,
        VisiualFoxPro,
        Excel,
        Nexus,
        ODBC
    }

    /// <summary>
    /// Stored and exposed through the KeyIdentifier property; nothing in this class reads it.
    /// </summary>
    public enum KeyIdentifier
    {
        App,
        SolletorApp,
        SecondSolletorApp,
        RacSys,
        SolletorShared,
        FixData
    }
}
