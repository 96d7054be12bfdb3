/*
 * Reads the Geschaeftsstellen table into a DataSet, or writes a caller's DataSet back, through
 * DADataFactory on the static serverInfo. Select optionally limits rows to one FK_Id given as a
 * Guid string. It then follows the same build, transaction, fill or update, and InstantCommit
 * steps as DAFristen.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.Bl.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren
{
    public class DAGeschaeftsstellen
    {
        #region constant
        /// <summary>
        /// Each constant holds a column name of this table, for code that reads the filled rows by
        /// name.
        /// </summary>
        public struct TableHeaders
        {
            /// <summary>constante</summary>
            public const string Zname = "Kurzname";
            /// <summary>constante</summary> 
            public const string Lname = "Langname";
        }

        public struct TableHeadersLoc
        {

            /// <summary>constante</summary>
            public const string Lg1 = "Fristen_Linie1_Aus";
            /// <summary>constante</summary> 
            public const string Lg2 = "Fristen_Linie2_Aus";
            /// <summary>constante</summary> 
            public const string Lg3 = "Fristen_Linie3_Aus";
            /// <summary>constante</summary>
            public const string Termine_Lg1 = "Termine_Linie1_Aus";
            /// <summary>constante</summary>
            public const string Termine_Lg2 = "Termine_Linie2_Aus";
            /// <summary>constante</summary>
            public const string Termine_Lg3 = "Termine_Linie3_Aus";
        }
        #endregion

        /// <summary>the serverinfo of the data server</summary>
        private static ServerInfo serverInfo;
        /// <summary>the serverinfo of the data server</summary>
        public static ServerInfo ServerInfo
        {
            get { return DAGeschaeftsstellen.serverInfo; }
            // Static, so a set changes the server for every later Select in this class.
            set { DAGeschaeftsstellen.serverInfo = value; }
        }

        /// <summary>
        /// static constructor
        /// </summary>
        static DAGeschaeftsstellen()
        {
            serverInfo = DAServerInfo.SolletorSharedServerInfo;

            if (serverInfo == null)
            {
                serverInfo = DAServerInfo.SolletorSharedServerInfo;
            }
        }




        /// <summary>
        /// Returns a new DataSet filled under the table name for Select, an empty DataSet after
        /// writing ds for Update, or null for any other SqlEnum value. A non-empty UserOID limits
        /// rows to those whose FK_Id equals that Guid.
        /// </summary>
        public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
        {
            DataSet retVal = null;

            string tablename = DASolletorSharedTables.Geschaeftsstellen.ToString();

            string sSql = "Select * from " + tablename;
            // The SQL holds placeholder @p, matching the parameter added below; an empty
            // UserOID adds no filter.
            if (!String.IsNullOrEmpty(UserOID))
            {
                // IN with one placeholder compares FK_Id to a single value, the same as an
                // equality test.
                sSql = sSql + " where FK_Id IN ( @p )";
            }



            #region Init transaction and commands/adapters
            // The using block disposes the transaction on every exit, including the rethrow below.
            using (SolletorTransaction solletorTransaction = new SolletorTransaction(serverInfo, true))
            {
                try
                {
                   
                    IDbCommand aCommand = DADataFactory.CreateIndividualCommand(serverInfo, sSql, solletorTransaction.Connection,
                                                                   solletorTransaction.Transaction );

                    // UserOID must be a valid Guid string, otherwise the Guid constructor throws
                    // and the error comes back as a SolletorException.
                    if (!String.IsNullOrEmpty(UserOID))
                    {
                        IDbDataParameter aSqlParameter = DADataFactory.CreateIndividualParameter(serverInfo);
                        aSqlParameter.ParameterName = "@p";
                        aSqlParameter.Value = new Guid(UserOID);
                        aSqlParameter.DbType = DbType.Guid;
                        aCommand.Parameters.Add(aSqlParameter);
                    }

                    IDbDataAdapter dataAdapter = DADataFactory.CreateIndividualAdapter(serverInfo, aCommand);

                    // The command builder is created only for Update, where ds is written back
                    // through the adapter.
                    if (statement == SqlEnum.Update)
                    {
                        DADataFactory.CreateIndividualCommandBuilder(serverInfo, dataAdapter);
                    }

                    DADataFactory.SetTransactionCommands(dataAdapter, solletorTransaction.Transaction);

                    #endregion


                    switch (statement)
                    {
                        case SqlEnum.Select:
                            {

                                retVal = new DataSet();

                                DADataFactory.IndividualFill(serverInfo, dataAdapter, retVal, tablename.ToString());


                                break;
                            }

                        case SqlEnum.Update:
                            {


                                // Update returns this empty DataSet; the written rows stay in the
                                // caller's ds.
                                retVal = new DataSet();

                                DADataFactory.IndividualUpdate(serverInfo, dataAdapter, ds, tablename.ToString());

                                break;
                            }

                        default:
                            break;

                    }

                    // Commit, and the rollback in the catch, run only when InstantCommit is set;
                    // otherwise the transaction is just disposed when the using block ends.
                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Commit();
                    }


                }
                catch (Exception exc)
                {

                    if (solletorTransaction.InstantCommit)
                    {
                        solletorTransaction.Rollback();
                    }

                    // The original exception travels as the inner exception.
                    throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", exc);
                }


            }

            return retVal;
        }
    }
}
