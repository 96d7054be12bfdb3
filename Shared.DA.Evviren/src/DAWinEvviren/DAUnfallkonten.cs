using System;
using System.Data;

using Shared.DA.DataFactory;
using Shared.Bl.Common;
using Shared.DA.Common;

namespace Shared.DA.Evviren.DAWinEvviren
{
    /// <summary>
    /// Zugriffsklasse für die <b>WinEVVIREN</b> Tabelle <b>Unfallkonten</b>.
    /// </summary>
    public class DAUnfallkonten
    {
        /// <summary>
        /// One value shared by all callers; assigning ServerInfo switches the server for every
        /// later Select.
        /// </summary>
        private static ServerInfo serverInfo;
        /// <summary>Getter für die zentrale Serverinfo-Klasse                        </summary>
        public static ServerInfo ServerInfo { get { return serverInfo; } set { serverInfo = value; } }


        /// <summary>
        /// static constructor
        /// </summary>
        static DAUnfallkonten()
        {
            // Falls back to the WinEVVIREN server info when the class is first used.
            if (serverInfo == null) serverInfo = DAServerInfo.WinEvvirenServerInfo;

        } // static constructor

        /// <summary>
        /// Mit diesem generischen Schnittstellen-Ast können alle Selects Updates durchgeführt werden.
        /// Voraussetzung: Nur ein Primärschlüsselfeld vorhanden.
        /// </summary>
        /// <returns>resultierendes Ergebnisdataset</returns>
        public static System.Data.DataSet Select(SqlEnum statement, System.Data.DataSet ds, string UserOID)
        {
            // The SQL table name is the enum member's name, so renaming it changes the table
            // queried.
            string TableName = DAWinEvvirenTables.Unfallkonten.ToString(); ;
            string statementString = "Select * from " + TableName;
            // A null or empty UserOID means no WHERE clause and every row is read.
            if (!string.IsNullOrEmpty(UserOID)) statementString += " where FK_Id IN ( @param1 )";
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

                        idParam.ParameterName = "param1";
                        // Throws FormatException when UserOID is not GUID text; the catch turns
                        // this into a SolletorException.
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
                        // Only Delta needs a command builder; Predefined reads through the select
                        // command alone.
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, myAdapter);
                    } // if (statement == SqlEnum.Delta)
                    DADataFactory.SetTransactionCommands(myAdapter, myTransaction.Transaction);

                    // Other statement values do no database work and return null, but still reach
                    // the commit.
                    switch (statement)
                    {
                        case SqlEnum.Predefined:
                            result = new System.Data.DataSet();
                            DADataFactory.IndividualFill(serverInfo, myAdapter, result, TableName.ToString());
                            break;

                        case SqlEnum.Delta:
                            result = new System.Data.DataSet();
                            // Rows are written from ds; the caller receives a new, empty DataSet.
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
                    // If InstantCommit is false there is no commit or rollback here; the enclosing
                    // transaction logic handles it.
                    if (myTransaction.InstantCommit)
                    {
                        myTransaction.Rollback();

                    } // if (myTransaction.InstantCommit)

                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
                } // catch
            } // using
            return (result);
        } // public static DataSet Select

    } // public class DAUnfallkonten
} // namespace Shared.DA.Evviren.DAWinEvviren
