/*
 * Reads or writes the rows of the BuHaKonten table, optionally narrowed to one Jahr value. Select
 * builds the query text, binds a command and adapter to a SolletorTransaction made with the
 * class-wide serverInfo, then fills a new DataSet or sends the changes held in the caller's
 * DataSet back to the database.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;

	namespace Shared.DA.Evviren.DAWinEvviren
	{
  /// <summary>
  /// Summary description for WinEvvirenBuHaKonten.
  /// </summary>
  public class DABuHaKonten
  {
    /// <summary>
    /// Shared by every call of Select; a value set through the public setter applies to all later
    /// calls.
    /// </summary>
    private static ServerInfo serverInfo;
    public static ServerInfo ServerInfo
    {
      get {return serverInfo;}
      set {serverInfo = value;}
    } 
    /// <summary>
    /// Runs once before the class is first used and gives serverInfo its default from
    /// DAServerInfo.WinEvvirenServerInfo.
    /// </summary>
    static DABuHaKonten()
    {
      if (serverInfo == null) 
      {
        serverInfo = DAServerInfo.WinEvvirenServerInfo;
      }
    } 

    public static DataSet Select(SqlEnum statement, DataSet ds, string year) 
    {
      string WinEvvirenBuHaKonten = DAWinEvvirenTables.BuHaKonten.ToString();
      string selectCommandText = "Select * from " + WinEvvirenBuHaKonten; 
      // With year "2023" the text becomes the select plus " where Jahr = @p1 "; with null or ""
      // there is no filter and rows of every year are read.
      if ( !string.IsNullOrEmpty(year) ) 
      {
        selectCommandText = selectCommandText + " where Jahr = @p1 ";
      }

      DataSet dataset = null;
      using (SolletorTransaction  tx = new SolletorTransaction(serverInfo, true))
      {
        try 
        {
          IDbCommand selectCommand = DADataFactory.CreateIndividualCommand(serverInfo, selectCommandText, tx.Connection, tx.Transaction); 
          if ( ! string.IsNullOrEmpty(year)) 
          {
            IDbDataParameter parameter = DADataFactory.CreateIndividualParameter(serverInfo); 
            parameter.ParameterName ="p1";
            parameter.Value = year;
            parameter.DbType = DbType.String;
            selectCommand.Parameters.Add(parameter);
          }
          IDbDataAdapter adapter = DADataFactory.CreateIndividualAdapter(serverInfo, selectCommand); 
          // The command builder is made only for Update, since a plain read needs just the select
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
              DADataFactory.IndividualFill(serverInfo, adapter, dataset, WinEvvirenBuHaKonten.ToString());
              break;
            // Writes the changes in ds and returns a new, empty DataSet rather than ds; a
            // statement other than Select or Update reaches the commit with dataset still null.
            case SqlEnum.Update : 
              dataset = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, adapter, ds, WinEvvirenBuHaKonten.ToString());
              break;
          }
          // Commit and rollback happen here only when tx.InstantCommit is set; otherwise this
          // method leaves the transaction open.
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
          // Every failure, including a database error, leaves as a SolletorException with the cause
          // inside.
          throw new Shared.Bl.Common.SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt",e);
        }
      } // end of using
    }
  }
} 
