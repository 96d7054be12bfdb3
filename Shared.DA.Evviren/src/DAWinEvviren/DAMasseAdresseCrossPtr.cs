using System;
using System.Data;

using Shared.DA.DataFactory;
using Shared.DA.Common;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DAWinEvviren
{
   /// <summary>
   /// Data access for the MasseAdresseCrossPtr table. All members are static, so ServerInfo is
   /// shared by every caller in the process.
   /// </summary>
   public class DAMasseAdresseCrossPtr
   {
      /// <summary>
      /// The default is WinEvvirenServerInfo. A value assigned to ServerInfo later replaces it for
      /// all callers.
      /// </summary>
      static DAMasseAdresseCrossPtr()
      {
         if (serverInfo == null) 
         {
            serverInfo = DAServerInfo.WinEvvirenServerInfo;
         }
      }

      private static ServerInfo serverInfo;
      public static ServerInfo ServerInfo
      {
         get{return serverInfo;}
         set{serverInfo = value;}
      }

      /// <summary>
      /// Liest oder ändert den Datenbestand der Tabelle MasseAdresseCrossPtr.
      /// Wenn der erste Parameter SqlEnum.Select ist, werden alle Datensätze gelesen.
      /// Wenn der erste Parameter SqlEnum.Update ist, werden Änderungen in der
      /// Datenbank gespeichert.
      /// </summary>
      public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID)
      {
         string tableName = DAWinEvvirenTables.MasseAdresseCrossPtr.ToString();
         string selectCommand = "Select * from " + tableName;
         if(!string.IsNullOrEmpty(UserOID))
         {
            // A null or empty UserOID adds no filter, so every row of the table is read.
            selectCommand = selectCommand + " where FK_Id IN ( @param1 )";
         }
         DataSet dsResult = null;

         using (SolletorTransaction manager = new SolletorTransaction(true))
         {
            // A failure anywhere here, including a UserOID that is not a valid Guid, ends in the
            // catch block and is rethrown as SolletorException.
            try
            {
               IDbCommand idbCommand = DADataFactory.CreateIndividualCommand(ServerInfo, selectCommand, manager.Connection, manager.Transaction);

               if(!string.IsNullOrEmpty(UserOID))
               {
                  IDbDataParameter pOid = DADataFactory.CreateIndividualParameter(ServerInfo);
                  pOid.ParameterName = "param1";
                  // new Guid throws FormatException for a string that is not in Guid format.
                  pOid.Value = new Guid(UserOID);
                  pOid.DbType = DbType.Guid;
                  idbCommand.Parameters.Add(pOid);
               }

               IDbDataAdapter idbDataAdapter = DADataFactory.CreateIndividualAdapter(ServerInfo, idbCommand);

               // The command builder is only needed to generate insert, update and delete commands
               // for saving.
               if(statement == SqlEnum.Update)
               {
                  DADataFactory.CreateIndividualCommandBuilder(ServerInfo, idbDataAdapter); 
               }
               // This must run after the builder so that the generated commands also enlist in the
               // open transaction.
               DADataFactory.SetTransactionCommands(idbDataAdapter, manager.Transaction);

               switch (statement) 
               {
                  case SqlEnum.Select:
                     dsResult = new DataSet();
                     DADataFactory.IndividualFill(ServerInfo, idbDataAdapter, dsResult, tableName.ToString());
                     break;
                  case SqlEnum.Update:
                     // For Update the returned DataSet stays empty. The changes are taken from ds,
                     // and any other statement value returns null.
                     dsResult = new DataSet();
                     DADataFactory.IndividualUpdate(ServerInfo, idbDataAdapter, ds, tableName.ToString());
                     break;
               }

               // Without InstantCommit the surrounding transaction owns commit and rollback, and
               // nothing is committed here.
               if (manager.InstantCommit)
               {
                  manager.Commit();
               }
            }
            catch (Exception ex) 
            {
               if (manager.InstantCommit)
               {
                  manager.Rollback();
               }

               throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
            }
         }
         return dsResult;
      }
   }
}
