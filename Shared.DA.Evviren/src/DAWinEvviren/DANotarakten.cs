/*
 * Reads or saves rows of the Notarakten table that belong to one AutoRel Guid, through a static
 * Select method. Unlike the string-filtered sibling classes, the WHERE clause on AutoRel is always
 * part of the query. The Guid is bound as a typed parameter and is not parsed from text. The
 * transaction is created with the static serverInfo, and the command and adapter share its
 * connection and transaction. TableHeaders holds field names under English member names. Commit
 * and rollback run here only when the transaction reports InstantCommit.
 */
using System;
using System.Data;

using Shared.DA.DataFactory;
using Shared.DA.Common;
using Shared.Bl.Common;

namespace Shared.DA.Evviren.DAWinEvviren
{
   public class DANotarakten
   {
      /// <summary>
      /// Constants that give the field names NotariatNr, RegisterNr, Sache and Referat English
      /// member names.
      /// </summary>
      public struct TableHeaders
      {
         public const string NotaryNr = "NotariatNr";
         public const string RegisterNumber = "RegisterNr";
         public const string Subject = "Sache";
         public const string Department = "Referat";
      }

      /// <summary>
      /// Runs once before the class is first used and sets the WinEvviren server as the default.
      /// </summary>
      static DANotarakten()
      {
         serverInfo = DAServerInfo.WinEvvirenServerInfo;

         if (serverInfo == null) 
         {
            serverInfo = DAServerInfo.WinEvvirenServerInfo;
         }
      }

      private static ServerInfo serverInfo;
      /// <summary>
      /// Shared by all callers, so assigning it changes the server for every later Notarakten call.
      /// </summary>
      public static ServerInfo ServerInfo
      {
         get{return serverInfo;}
         set{serverInfo = value;}
      }

      /// <summary>
      /// Liest oder ändert den Datenbestand der Tabelle Notarakten, gefiltert nach AutoRel.
      /// Wenn der erste Parameter SqlEnum.Select ist, werden die Datensätze gelesen.
      /// Wenn der erste Parameter SqlEnum.Update ist, werden Änderungen in der
      /// Datenbank gespeichert.
      /// </summary>
      public static DataSet Select(SqlEnum statement, DataSet ds, Guid AutoRel)
      {
         string tableName = DAWinEvvirenTables.Notarakten.ToString();
         string selectCommand = "Select * from " + tableName;
         // The enum name makes this "Select * from Notarakten where AutoRel = @AutoRel" on every
         // call.
         selectCommand = selectCommand + " where AutoRel = @AutoRel";
         DataSet dsResult = null;

         // The transaction receives serverInfo, the same value the command and adapter below are
         // built with.
         using (SolletorTransaction manager = new SolletorTransaction(serverInfo, true))
         {
            // Any failure is rolled back when this call owns the transaction, and is rethrown as
            // SolletorException.
            try
            {
               IDbCommand idbCommand = DADataFactory.CreateIndividualCommand(serverInfo, selectCommand, manager.Connection, manager.Transaction);

               // The Guid is bound as it is with DbType.Guid, so no string conversion can fail
               // here.
               if(AutoRel != Guid.Empty)
               {
                  IDbDataParameter pOid = DADataFactory.CreateIndividualParameter(ServerInfo);
                  pOid.ParameterName = "AutoRel";
                  pOid.Value = AutoRel;
                  pOid.DbType = DbType.Guid;
                  idbCommand.Parameters.Add(pOid);
               }

               IDbDataAdapter idbDataAdapter = DADataFactory.CreateIndividualAdapter(ServerInfo, idbCommand);

               if(statement == SqlEnum.Update)
               {
                  // The builder is needed only for Update, where it derives write commands from
                  // the SELECT.
                  DADataFactory.CreateIndividualCommandBuilder(ServerInfo, idbDataAdapter); 
               }
               DADataFactory.SetTransactionCommands(idbDataAdapter, manager.Transaction);

               // A statement that is neither Select nor Update runs no case, and the method
               // returns null.
               switch (statement) 
               {
                  case SqlEnum.Select:
                     dsResult = new DataSet();
                     DADataFactory.IndividualFill(ServerInfo, idbDataAdapter, dsResult, tableName.ToString());
                     break;
                  case SqlEnum.Update:
                     // An Update returns this empty DataSet, because the changed rows are written
                     // from ds.
                     dsResult = new DataSet();
                     DADataFactory.IndividualUpdate(ServerInfo, idbDataAdapter, ds, tableName.ToString());
                     break;
               }

               // If InstantCommit is false, this method neither commits nor rolls back.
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
