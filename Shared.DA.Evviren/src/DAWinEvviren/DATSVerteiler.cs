using System;
using System.Data;

using Shared.DA.DataFactory;
using Shared.Bl.Common;
using Shared.DA.Common;

namespace Shared.DA.Evviren.DAWinEvviren
{
    /// <summary>
    /// Zugriffsklasse für die <b>WinEVVIREN</b> Tabelle <b>TSVerteiler</b>.
    /// </summary>
    public class DATSVerteiler
    {
        /// <summary>
        /// One value for all callers of this class; setting ServerInfo changes the server for every
        /// later Select.
        /// </summary>
        private static ServerInfo serverInfo;
        /// <summary>Getter für die zentrale Serverinfo-Klasse                        </summary>
        public static ServerInfo ServerInfo { get { return serverInfo; } set { serverInfo = value; } }


        /// <summary>
        /// static constructor
        /// </summary>
        static DATSVerteiler()
        {
            // Falls back to the WinEVVIREN server info on first use of the class.
            if (serverInfo == null) serverInfo = DAServerInfo.WinEvvirenServerInfo;

        } // static constructor

        /// <summary>
        /// Mit diesem generischen Schnittstellen-Ast können alle Selects Updates durchgeführt werden.
        /// Voraussetzung: Nur ein Primärschlüsselfeld vorhanden.
        /// </summary>
        /// <returns>resultierendes Ergebnisdataset</returns>
        public static System.Data.DataSet Select(SqlEnum statement, System.Data.DataSet ds, string UserOID)
        {
            // The SQL table name comes from the enum member's name; renaming the member changes
            // the table read.
            string TableName = DAWinEvvirenTables.TSVerteiler.ToString(); ;
            string statementString = "Select * from " + TableName;
            // With a null or empty UserOID no WHERE clause is added and the whole table is read.
            if (!string.IsNullOrEmpty(UserOID)) statementString += " where FK_Id IN ( @p )";
            System.Data.DataSet result = null;

            using (SolletorTransaction myTransaction = new SolletorTransaction(true))
            {
                try
                {
                    System.Data.IDbCommand SelCmd;

                    // individualisierte Konstrukte durch Factory erstellen lassen
                    SelCmd = DADataFactory.CreateIndividualCommand(serverInfo,
                        statementString,
                        myTransaction.Connection,
                        myTransaction.Transaction);

                    if (!string.IsNullOrEmpty(UserOID))
                    {
                        System.Data.IDbDataParameter idParam = Shared.DA.DataFactory.DADataFactory.CreateIndividualParameter(serverInfo);
                        
                        idParam.ParameterName = "@p";
                        // Text that is not a GUID throws FormatException here, which the catch
                        // wraps in a SolletorException.
                        idParam.Value = new System.Guid(UserOID);
                        idParam.DbType = System.Data.DbType.Guid;
                        SelCmd.Parameters.Add(idParam);
                    } // if (!string.IsNullOrEmpty (UserOID))

                    // individuellen Adapter erzeugen lassen
                    IDbDataAdapter myAdapter =
                        (IDbDataAdapter)Shared.DA.DataFactory.DADataFactory.
                        CreateIndividualAdapter(serverInfo, SelCmd);

                    // Update?
                    if (statement == SqlEnum.Delta)
                    {
                        // Only Delta needs a command builder; Predefined fills through the select
                        // command alone.
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, myAdapter);
                    } // if (statement == SqlEnum.Delta)
                    DADataFactory.SetTransactionCommands(myAdapter, myTransaction.Transaction);

                    // Statements other than Predefined and Delta touch no data, leave result null
                    // and still reach the commit.
                    switch (statement)
                    {
                        case SqlEnum.Predefined:
                            result = new System.Data.DataSet();
                            DADataFactory.IndividualFill(serverInfo, myAdapter, result, TableName.ToString());
                            break;

                        case SqlEnum.Delta:
                            result = new System.Data.DataSet();
                            // Changes are written from ds; the caller gets back a new, empty
                            // DataSet.
                            DADataFactory.IndividualUpdate(serverInfo, myAdapter, ds, TableName.ToString());
                            break;
                    } // switch ()

                    // Transaktion committen, falls globale Transaktionslogik bei Instanzierung von SolletorTransaction nichts
                    // anderes festgelegt hat
                    if (myTransaction.InstantCommit)
                    {
                        myTransaction.Commit();

                    } // if (myTransaction.InstantCommit)
                } // try
                catch (Exception ex)
                {
                    // If InstantCommit is false, this method neither commits nor rolls back; that
                    // stays with the enclosing transaction logic.
                    if (myTransaction.InstantCommit)
                    {
                        myTransaction.Rollback();

                    } // if (myTransaction.InstantCommit)

                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                } // catch
            } // using
            return (result);
        } // public static DataSet Select

    } // public class DATSVerteiler
} // namespace Shared.DA.Evviren.DAWinEvviren
