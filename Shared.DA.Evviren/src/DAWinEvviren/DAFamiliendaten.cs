/*
 * Reads or writes the rows of the Familiendaten table, optionally restricted to one FK_Id. Select
 * composes the query text, ties a command and adapter to a SolletorTransaction, and then either
 * fills a new DataSet or writes the caller's changed DataSet back through the adapter. The
 * transaction is committed or rolled back here only when it reports InstantCommit.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;

namespace Shared.DA.Evviren.DAWinEvviren
{
  /// <summary>
  /// Summary description for DAFamiliendaten.
  /// </summary>
  public class DAFamiliendaten
  {
    /// <summary>
    /// Shared by every Select call; the setter changes it for all later calls.
    /// </summary>
    private static ServerInfo serverInfo;
    public static ServerInfo ServerInfo
    {
      get {return serverInfo;}
      set {serverInfo = value;}
    } 
    /// <summary>
    /// Runs once before the class is first used and takes the default from
    /// DAServerInfo.WinEvvirenServerInfo.
    /// </summary>
    static DAFamiliendaten()
    {
      if (serverInfo == null) 
      {
        serverInfo = DAServerInfo.WinEvvirenServerInfo;
      }
    } 

    public static DataSet Select(SqlEnum statement, DataSet ds, string UserOID) 
    {
      string WinEvvirenFamiliendaten = DAWinEvvirenTables.Familiendaten.ToString();
      string selectCommandText = "Select * from " + WinEvvirenFamiliendaten; 
      // IN with one parameter matches rows whose FK_Id equals that one Guid; null or "" drops the
      // filter and reads the whole table.
      if (!string.IsNullOrEmpty(UserOID)) 
      {
        selectCommandText = selectCommandText + " where FK_Id IN ( @param1 )";
      }

      DataSet dataset = null;
      // Everything below runs on tx.Connection inside tx.Transaction; the using disposes tx
      // whether Select returns or throws.
      using (SolletorTransaction  tx = new SolletorTransaction(true))
      {
        try 
        {
          IDbCommand selectCommand = DADataFactory.CreateIndividualCommand(serverInfo, selectCommandText, tx.Connection, tx.Transaction); 
          if (!string.IsNullOrEmpty(UserOID)) 
          {
            IDbDataParameter parameter = DADataFactory.CreateIndividualParameter(serverInfo); 
            parameter.ParameterName ="param1";
            // A string that is not a Guid throws FormatException here, which the catch below
            // rethrows as SolletorException.
            parameter.Value = new Guid(UserOID);
            parameter.DbType = DbType.Guid;
            selectCommand.Parameters.Add(parameter);
          }
          IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, selectCommand); 
          // The command builder is created only for Update; a plain read needs just the select
          // command.
          if (statement == SqlEnum.Update)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, adapter); 
          }
          DADataFactory.SetTransactionCommands(adapter, tx.Transaction);

          switch (statement)
          {
            case SqlEnum.Select: 
              dataset = new DataSet();
              DADataFactory.IndividualFill(serverInfo, adapter, dataset, WinEvvirenFamiliendaten.ToString());
              break;
            // Writes the changes held in ds and returns a new, empty DataSet; a statement other
            // than Select or Update returns null.
            case SqlEnum.Update : 
              dataset = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, adapter, ds, WinEvvirenFamiliendaten.ToString());
              break;
          }
          // Without InstantCommit, this method neither commits nor rolls back.
          if (tx.InstantCommit) 
          {
            tx.Commit();
          }
          return dataset;
        }
        catch (Exception e)
        {
          if (tx.InstantCommit) 
          {
            tx.Rollback();
          }
          // Every failure leaves as a SolletorException with the cause inside.
          throw new Shared.Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt",e);
        }
      } // end of using
    }
  }
} 
