/*
 * Reads and writes rows of the Termine table through static methods. Each method opens its own
 * SolletorTransaction on the shared serverInfo, builds a SQL text with named placeholders, adds
 * matching parameters and runs a DADataFactory adapter inside that transaction. In methods that
 * take an SqlEnum, SELECT fills and returns a new DataSet whose table carries the Termine table
 * name. UPDATE instead writes the changes held in the caller's ds and returns a new, empty
 * DataSet. Several methods replace their filter with the never-true 1=2 for UPDATE, so the select
 * matches no rows but still names every column. Commit and rollback happen only when the
 * transaction reports InstantCommit, and failures inside the try blocks leave as a
 * SolletorException.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Shared.Bl.Common;
using Shared.DA.DataFactory;
using System.Collections.Specialized;
using Shared.BL.Common;
using Shared.DA.Common;

namespace Shared.DA.Evviren {
  /// <summary>
  /// Every member is static, so the class keeps no per-instance state. The only state its methods
  /// share is the serverInfo field, which each call reads at call time to build the transaction,
  /// command, parameters and adapter.
  /// </summary>
  public class DATermine {
    #region TableHeaders-Struktur
    /// <summary>Listet alle Feldnamen der Tabelle auf</summary>
    public struct TableHeaders {
      /// <summary>AddOn1_Link</summary>
      public const string AddOn1_Link = "AddOn1_Link";
      /// <summary>AddOn2_Link</summary>
      public const string AddOn2_Link = "AddOn2_Link";
      /// <summary>AddOn3_Link</summary>
      public const string AddOn3_Link = "AddOn3_Link";

      /// <summary>AddOn1_Art</summary>
      public const string AddOn1_Art = "AddOn1_Art";
      /// <summary>AddOn2_Art</summary>
      public const string AddOn2_Art = "AddOn2_Art";
      /// <summary>AddOn3_Art</summary>
      public const string AddOn3_Art = "AddOn3_Art";

      /// <summary>AllDayEvent</summary>
      public const string AllDayEvent = "AllDayEvent";    
      /// <summary>IdentIdx</summary>
      public const string IdentIdx = "Ident";
      /// <summary>AutomaticSubject</summary>
      public const string AutomaticSubject = "AutomatikBetreff";
      /// <summary>AutomaticBody</summary>
      public const string AutomaticBody = "AutomatikMemo";
      /// <summary>Begin</summary>
      public const string Begin = "Beginn";
      /// <summary>BlockingAfter</summary>
      public const string BlockingAfter = "SperreNachher";
      /// <summary>BlockingBefore</summary>
      public const string BlockingBefore = "SperreVorher";
      /// <summary>Class</summary>
      public const string Class = "Klasse";
      /// <summary>Date</summary>
      public const string Date = "Datum";
      /// <summary>Deleted_GER</summary>
      public const string Deleted_GER = "Geloescht";
      /// <summary>Duration_GER</summary>
      public const string Duration_GER = "Dauer";
      /// <summary>EndDate</summary>
      public const string EndDate = "EndeDatum";
      /// <summary>FollowerLink</summary>
      public const string FollowerLink = "NachfolgerLink";
      /// <summary>Keyword</summary>
      public const string Keyword = "Stichwort";
      /// <summary>IsPrivate</summary>
      public const string IsPrivate = "IsPrivate";
      /// <summary>Location</summary>
      public const string Location = "Ort";
      /// <summary>Memo</summary>
      public const string Memo = "Memo";
      /// <summary>MoreDayEvent</summary>
      public const string MoreDayEvent = "MoreDayEvent";
      /// <summary>OLLinkID</summary>
      public const string OLLinkID = "OLLinkID";
      /// <summary>PalmIsDeleted</summary>
      public const string PalmIsDeleted = "PalmIsDeleted";
      /// <summary>PalmIsModified</summary>
      public const string PalmIsModified = "PalmIsModified";
      /// <summary>PalmIsNew</summary>
      public const string PalmIsNew = "PalmIsNew";
      /// <summary>PalmIsSyncronized</summary>
      public const string PalmIsSyncronized = "PalmIsSynched";
      /// <summary>PalmRecID</summary>
      public const string PalmRecID = "PalmRecID";
      /// <summary>PalmRegisternumber</summary>
      public const string PalmRegisternumber = "PalmRegNr";
      /// <summary>ParticipantListOID</summary>
      public const string ParticipantListOID = "TeilnehmerListOID";
      /// <summary>PredecessorLink</summary>
      public const string PredecessorLink = "Vorgaengerlink";
      /// <summary>Person</summary>
      public const string Person = "Person";
      /// <summary>ReminderDateTime</summary>
      public const string ReminderDateTime = "ReminderDateTime";
      /// <summary>ReminderMinutesBeforeStart</summary>
      public const string ReminderMinutesBeforeStart = "ReminderMinutesBeforeStart";
      /// <summary>ReminderSet</summary>
      public const string ReminderSet = "ReminderSet";
      /// <summary>SerialAppointmentException</summary>
      public const string SerialAppointmentException = "TerminSerieAusnahme";
      /// <summary>SerialAppointmentLink</summary>
      public const string SerialAppointmentLink = "TerminSerieLink";
      /// <summary>AttendeeLink</summary>
      public const string AttendeeLink = "AttendeeLink";
      /// <summary>AttendeeIsRessource</summary>
      public const string AttendeeIsRessource = "AttendeeIsRessource";
      /// <summary>AttendeeState</summary>
      public const string AttendeeState = "AttendeeState";
      /// <summary>Partnername</summary>
      public const string PartnerName = "AdressAnsprechpartner";
      /// <summary>PartnerPhone</summary>
      public const string PartnerPhone = "AdressRufnummer";
      /// <summary>IsMeeting</summary>
      public const string IsMeeting = "IsMeeting";
    }
    #endregion

    /// <summary>
    /// Backing field for ServerInfo. The static constructor sets it, and the setter can replace it
    /// at any time. A replacement is seen by every later call from any caller, because all methods
    /// read this one field.
    /// </summary>
    private static ServerInfo serverInfo;
    /// <summary>
    /// Gets or replaces the server settings used by every query in the class. Setting it to another
    /// ServerInfo redirects all later calls, not just those of the caller that set it.
    /// </summary>
    public static ServerInfo ServerInfo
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
    /// <summary>
    /// Runs once, before the class is first used. This puts DAServerInfo.SolletorSharedServerInfo
    /// in place even when ServerInfo is never assigned. An assignment through the setter after that
    /// overrides it.
    /// </summary>
    static DATermine()
    {
      if (serverInfo == null)
      {
        serverInfo = DAServerInfo.SolletorSharedServerInfo;
      }
    }

    /// <summary>
    /// Returns the rows whose AutoRel equals the given key. With Guid.Empty the text becomes 1=2,
    /// giving a table with all columns and no rows. Here the filter follows the key, not the
    /// statement, so UPDATE with a real key runs the adapter over the keyed select rather than over
    /// 1=2.
    /// </summary>
    public static DataSet Select(SqlEnum statement, DataSet ds, Guid AutoRel)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      if (AutoRel != Guid.Empty)
      {
        SQL += " where AutoRel = @AutoRel";
      }
      else
      {
        SQL += " where 1=2";
      }

      DataSet dst = null;
      // The command, parameters and adapter below all bind to this transaction's connection and
      // transaction. The using block disposes the transaction after the commit or rollback inside
      // it has run.
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          // The parameter is added only when the SQL names @AutoRel. With Guid.Empty the 1=2 text
          // has no placeholder, and no parameter is created.
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);
          if (AutoRel != Guid.Empty)
          {
            IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
            custParam0.ParameterName = "AutoRel";
            custParam0.Value = AutoRel;
            custParam0.DbType = DbType.Guid;
            dcmd.Parameters.Add(custParam0);
          }

          // The adapter wraps the command just built, so its select text and parameters are the
          // ones above.
          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            // Only the UPDATE path attaches a command builder to the adapter. SELECT only reads
            // and gets no builder.
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          // Binds the adapter's commands to the open transaction, so the fill or update runs
          // inside it and takes part in the commit or rollback below.
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          // Any statement other than SELECT or UPDATE matches no case. Then dst stays null and
          // null is returned, while the transaction is still committed when InstantCommit is set.
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              // UPDATE writes the caller's ds, not dst. The returned DataSet is freshly created
              // and holds no tables, so the result of the write stays in ds.
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          // Commits only when InstantCommit is set. Otherwise no commit is issued here.
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          // Rolls back only a transaction it owns. Every error is passed on wrapped in a
          // SolletorException.
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }

      return dst;
    }

    /// <summary>
    /// Same flow as Select, keyed on OLLinkID as a string. Null or empty gives the 1=2 filter and
    /// an empty result. Any other value matches rows with exactly that OLLinkID, for SELECT and
    /// UPDATE alike.
    /// </summary>
    public static DataSet SelectByOLLinkID(SqlEnum statement, DataSet ds, String OLLinkID)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      if (!String.IsNullOrEmpty(OLLinkID))
      {
        SQL += " where OLLinkID = @OLLinkID";
      }
      else
      {
        SQL += " where 1=2";
      }

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);
          // The same IsNullOrEmpty test as above decides whether the placeholder exists. Keeping
          // both tests identical ensures @OLLinkID always has a parameter when the text names it.
          if (!String.IsNullOrEmpty(OLLinkID))
          {
            IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
            custParam0.ParameterName = "OLLinkID";
            custParam0.Value = OLLinkID;
            custParam0.DbType = DbType.String;
            dcmd.Parameters.Add(custParam0);
          }

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          // The original exception becomes the inner exception, so its message and stack trace
          // stay available to whoever catches the SolletorException.
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }


      return dst;

    }

    /// <summary>
    /// Returns rows that are not flagged in Geloescht (TableHeaders.Deleted_GER) and whose
    /// Stichwort, Person and Datum all equal the arguments. Datum is compared with eventDate as a
    /// full date-time value, so the same day with another time of day gives no match. For UPDATE
    /// the text is always 1=2.
    /// </summary>
    public static DataSet SelectDuplikate(SqlEnum statement, DataSet ds, String Keyword, String Person, DateTime eventDate)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      if (statement.Equals(SqlEnum.SELECT))
      {
        // Parameter names match the placeholders, and they are added below in the same order as
        // they appear here: Stichwort, Person, Datum.
        SQL += " where Stichwort = @Stichwort and Person = @Person and Datum = @Datum";
        SQL += " and Geloescht = false";
      }
      else
      {
        SQL += " where 1=2";
      }

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);
          // The three parameters are added only when Keyword is non-empty, while the SELECT text
          // always names all three. In SELECT mode a non-empty Keyword is therefore required for
          // every placeholder to get a value. Under UPDATE the parameters may still be added, but
          // the 1=2 text does not use them.
          if (!String.IsNullOrEmpty(Keyword))
          {
            IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
            custParam0.ParameterName = "Stichwort";
            custParam0.Value = Keyword;
            custParam0.DbType = DbType.String;
            dcmd.Parameters.Add(custParam0);

            IDbDataParameter custParam1 = DADataFactory.CreateIndividualParameter(serverInfo);
            custParam1.ParameterName = "Person";
            custParam1.Value = Person;
            custParam1.DbType = DbType.String;
            dcmd.Parameters.Add(custParam1);

            IDbDataParameter custParam2 = DADataFactory.CreateIndividualParameter(serverInfo);
            custParam2.ParameterName = "Datum";
            custParam2.Value = eventDate;
            custParam2.DbType = DbType.DateTime;
            dcmd.Parameters.Add(custParam2);
          }

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }


      return dst;

    }

    /// <summary>
    /// Returns every row for one Person. Only null turns into the 1=2 filter. An empty string still
    /// becomes a parameter and matches rows whose Person is empty. For UPDATE the text is always
    /// 1=2.
    /// </summary>
    public static DataSet SelectByPerson(SqlEnum statement, DataSet ds, String Person)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      if (statement == SqlEnum.SELECT)
      {
        if (Person != null)
        {
          SQL += " where Person = @Person";
        }
        else
        {
          SQL += " where 1=2";
        }
      }
      else
      {
        SQL += " where 1=2";
      }

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);
          // This test matches the one that built the text only for SELECT. Under UPDATE a non-null
          // Person still adds a parameter that the 1=2 text never names.
          if (Person != null)
          {
            IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
            custParam0.ParameterName = "Person";
            custParam0.Value = Person;
            custParam0.DbType = DbType.String;
            dcmd.Parameters.Add(custParam0);
          }

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }


      return dst;

    }

    /// <summary>
    /// Builds the selection of one Person's rows for a sync. A row qualifies if any of these holds:
    /// it changed at or after lastSync, deleted or not; it is not deleted and is dated from today
    /// to the same day a year ahead; it is not deleted and has a TerminSerieLink other than
    /// Guid.Empty; it has no OLLinkID and is dated today or later and not deleted; or it is not
    /// deleted and its OLLinkID is listed in exchangeChanges.
    /// </summary>
    public static DataSet SelectByPersonAndChanged(SqlEnum statement, DataSet ds, String Person, DateTime lastSync, List<string> exchangeChanges)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      if (statement == SqlEnum.SELECT)
      {
        // The parenthesis opened here groups all OR branches, so the Person filter applies to each
        // of them. Without it, the AND would bind only to the first branch, and other people's
        // rows would match the later ones.
        SQL += " where Person = @Person and (";
        SQL += " (LastChangeDate >= @LastChangeDate) or ";
        SQL += " (((Datum>= @VonDatum and Datum<= @BisDatum) or TerminSerieLink <> @TerminSerieLink) and Geloescht = false) or ";
        SQL += " ((OLLinkID='' or OLLinkID is Null) and Datum>= @Datum and Geloescht = false)";
        // A null exchangeChanges throws NullReferenceException here. This line is outside the try,
        // so that exception is not wrapped. An empty list adds no IN branch at all, which avoids
        // an empty IN ().
        if(exchangeChanges.Count>0)
        {
          int id=0;
          SQL += " or "; 
          SQL += " (OLLinkID in (";
          // Placeholders are numbered from 1, and a comma follows each one except the last. For
          // three entries the branch reads (OLLinkID in (@OLLinkID1,@OLLinkID2,@OLLinkID3) and
          // Geloescht = false).
          foreach(string chg in exchangeChanges)
          {
            id++;
            SQL += "@OLLinkID" + id.ToString();
            if (id < exchangeChanges.Count)
            {
              SQL += ",";
            }
          }
          SQL += ") and Geloescht = false)";
        }
        // Closes the group opened after Person. The trailing semicolon ends the statement.
        SQL += ");";
      }
      else
      {
        SQL += " where 1=2";
      }

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);

          // These parameters are added whatever the statement. Under UPDATE the 1=2 text names
          // none of them. They are added in the order their placeholders appear in the text.
          IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam0.ParameterName = "Person";
          custParam0.Value = Person;
          custParam0.DbType = DbType.String;
          dcmd.Parameters.Add(custParam0);

          IDbDataParameter custParam1 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam1.ParameterName = "LastChangeDate";
          custParam1.Value = lastSync;
          custParam1.DbType = DbType.DateTime;
          dcmd.Parameters.Add(custParam1);


          // VonDatum is midnight at the start of the current local date. BisDatum below is the
          // same midnight one calendar year later. Together they bound the date window inclusively
          // on both ends.
          IDbDataParameter custParam4 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam4.ParameterName = "VonDatum";
          custParam4.Value = DateTime.Now.Date.ToLocalTime();
          custParam4.DbType = DbType.DateTime;
          dcmd.Parameters.Add(custParam4);

          IDbDataParameter custParam4b = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam4b.ParameterName = "BisDatum";
          custParam4b.Value = DateTime.Now.Date.AddYears(1).ToLocalTime();
          custParam4b.DbType = DbType.DateTime;
          dcmd.Parameters.Add(custParam4b);

          // The value is Guid.Empty, so this branch matches rows whose TerminSerieLink holds any
          // other value.
          IDbDataParameter custParam5 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam5.ParameterName = "TerminSerieLink";
          custParam5.Value = Guid.Empty;
          custParam5.DbType = DbType.Guid;
          dcmd.Parameters.Add(custParam5);
          
          // Datum carries the same midnight as VonDatum, so the branch for rows without an
          // OLLinkID covers today and every later date, with no upper bound.
          IDbDataParameter custParam6 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam6.ParameterName = "Datum";
          custParam6.Value = DateTime.Now.Date.ToLocalTime();
          custParam6.DbType = DbType.DateTime;
          dcmd.Parameters.Add(custParam6);

          // Names come from the same counter as the SQL loop, so @OLLinkID1 carries the first list
          // entry, @OLLinkID2 the second, and so on. Both loops must keep the same start and
          // order. A null list reaches this line under UPDATE, inside the try, and leaves wrapped
          // in a SolletorException.
          if(exchangeChanges.Count>0)
          {
            int id=0;
            foreach(string chg in exchangeChanges)
            {
              id++;
              IDbDataParameter custParam7 = DADataFactory.CreateIndividualParameter(serverInfo);
              custParam7.ParameterName = "OLLinkID"+ id.ToString();
              custParam7.Value = chg;
              custParam7.DbType = DbType.String;
              dcmd.Parameters.Add(custParam7);
            }
          }

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }


      return dst;

    }

    /// <summary>
    /// Returns the exception rows of one series on one exact date, with the oldest LastChangeDate
    /// first. For UPDATE the text is 1=2, but both parameters are still added.
    /// </summary>
    public static DataSet SelectAusnahmeByDate(SqlEnum statement, DataSet ds, String TerminSerieLink, DateTime AusnahmeDatum)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      if (statement == SqlEnum.SELECT)
      {
        SQL += " where TerminSerieLink = @TerminSerieLink ";
        // Datum must equal AusnahmeDatum exactly, time of day included.
        SQL += " and TerminSerieAusnahme = true and Datum  = @Datum ";
        // Ascending order puts the most recently changed exception last in the filled table.
        SQL += " Order By LastChangeDate";
      }
      else
      {
        SQL += " where 1=2";
      }

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);

          IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam0.ParameterName = "TerminSerieLink";
          // The series link arrives as a string and is parsed here, inside the try, for SELECT and
          // UPDATE alike. A null or malformed string raises an exception that leaves wrapped in a
          // SolletorException.
          custParam0.Value = new Guid(TerminSerieLink);
          custParam0.DbType = DbType.Guid;
          dcmd.Parameters.Add(custParam0);

          IDbDataParameter custParam1 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam1.ParameterName = "Datum";
          custParam1.Value = AusnahmeDatum;
          custParam1.DbType = DbType.DateTime;
          dcmd.Parameters.Add(custParam1);

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }


      return dst;

    }

    /// <summary>
    /// Returns every exception row of one series, on any date and in no stated order. The parameter
    /// is added even under UPDATE, where the 1=2 text does not name it.
    /// </summary>
    public static DataSet SelectBySerialAppointmentLink(SqlEnum statement, DataSet ds, Guid TerminSerieLink)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      if (statement == SqlEnum.SELECT)
      {
        SQL += " where TerminSerieLink = @TerminSerieLink ";
        SQL += " and TerminSerieAusnahme = true";
      }
      else
      {
        SQL += " where 1=2";
      }

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);

          IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam0.ParameterName = "TerminSerieLink";
          custParam0.Value = TerminSerieLink;
          custParam0.DbType = DbType.Guid;
          dcmd.Parameters.Add(custParam0);

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }


      return dst;

    }

    /// <summary>
    /// Keyed like Select. Guid.Empty gives the 1=2 filter and no rows. Any other value returns rows
    /// whose Vorgaengerlink equals the argument, and the filter follows the key, not the statement.
    /// </summary>
    public static DataSet SelectByPredecessorLink(SqlEnum statement, DataSet ds, Guid PredecessorLink)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      if (PredecessorLink != Guid.Empty)
      {
        SQL += " where Vorgaengerlink = @Vorgaengerlink";
      }
      else
      {
        SQL += " where 1=2";
      }

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);
          if (PredecessorLink != Guid.Empty)
          {
            IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
            custParam0.ParameterName = "Vorgaengerlink";
            custParam0.Value = PredecessorLink;
            custParam0.DbType = DbType.Guid;
            dcmd.Parameters.Add(custParam0);
          }

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }


      return dst;

    }

    /// <summary>
    /// Returns rows whose NachfolgerLink is below zero. The text has no placeholders, so the
    /// command goes to the adapter without parameters. For UPDATE the text is 1=2.
    /// </summary>
    public static DataSet SelectByInvalidFollowerLinks(SqlEnum statement, DataSet ds)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      if (statement.Equals(SqlEnum.SELECT))
      {
        SQL += " where NachfolgerLink < 0";
      }
      else
      {
        SQL += " where 1=2";
      }

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);
          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }

      return dst;
    }

    /// <summary>
    /// Adds to CheckUsers each distinct, non-empty Person that has a row changed at or after
    /// CheckDate, skipping names already in the list. For example, a list holding "A" and rows for
    /// "A" and "B" ends as "A", "B". Nothing is returned and no rows are written.
    /// </summary>
    public static void SelectPersonByLastChangeDate(SqlEnum statement, DateTime CheckDate, ref List<string> CheckUsers)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select Person from " + tablename;
      // Group By yields one row per person. The two Person tests drop empty and null names before
      // grouping.
      SQL += " where LastChangeDate >= @LastChangeDate and Person <> '' and not Person is Null Group By Person;";

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);

          IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam0.ParameterName = "LastChangeDate";
          custParam0.Value = CheckDate;
          custParam0.DbType = DbType.DateTime;
          dcmd.Parameters.Add(custParam0);

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          // Only SELECT fills dst. For any other statement dst stays null, and the loop after the
          // using block throws NullReferenceException outside the try, so callers must pass
          // SELECT.
          if (statement == SqlEnum.SELECT)
          {
            dst = new DataSet();
            DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }

      // Runs after the transaction has been disposed, on rows already held in memory. The table is
      // looked up by tablename, the same name given to the fill. IndexOf compares
      // case-sensitively, so names that differ only in case are both added.
      foreach (DataRow dr in dst.Tables[tablename].Rows)
      {
        if (CheckUsers.IndexOf(dr["Person"].ToString()) < 0)
        {
          CheckUsers.Add(dr["Person"].ToString());
        }
      }

    }

    /// <summary>
    /// Returns rows whose AddOn1_Link is not Guid.Empty. The result can be narrowed to AddOn1_Art =
    /// 2 with a link listed in sc, and to rows changed strictly after lastChangeDate. A null or
    /// empty sc drops both the list filter and the Art filter. DateTime.MinValue drops the date
    /// filter.
    /// </summary>
    public static DataSet SelectByInsoAkteLink(SqlEnum statement, DataSet ds, StringCollection sc, DateTime lastChangeDate)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select * from " + tablename;
      // Guid.Empty is written into the text as a GUID literal, not as a parameter, so it takes no
      // place among the parameters added below.
      SQL += " where AddOn1_Link <> GUID'{"+Guid.Empty.ToString()+"}'";
      if(sc != null && sc.Count>0)
      {
        // The first placeholder is written here and the loop starts at 1, putting a comma before
        // each further name. For three entries the text reads AddOn1_Link IN
        // (@AddOn1_Link0,@AddOn1_Link1,@AddOn1_Link2).
        SQL += " and AddOn1_Art = 2 and AddOn1_Link IN (@AddOn1_Link0";
        for (Int32 i = 1; i < sc.Count; i++)
        {
          SQL += ",@AddOn1_Link" + i.ToString();
        }
        SQL += ")";
      }
      if(lastChangeDate != DateTime.MinValue)
      {
        // The date placeholder comes after the link list in the text, and its parameter is
        // likewise added after the link parameters.
        SQL += " and LastchangeDate > @param1";
      }

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);
          // CommandTimeout is counted in seconds, so 1000000 lets the query run for about 11.6
          // days before it is cut off.
          dcmd.CommandTimeout = 1000000;
          if (sc != null && sc.Count > 0)
          {
            // Indexes run from 0, matching the placeholder names written into the text. Each entry
            // is parsed into a Guid, and a malformed string leaves wrapped in a SolletorException.
            for (Int32 i = 0; i < sc.Count; i++)
            {
              IDbDataParameter linkParam = DADataFactory.CreateIndividualParameter(serverInfo);
              linkParam.ParameterName = "AddOn1_Link" + i.ToString();
              linkParam.Value = new Guid(sc[i]);
              linkParam.DbType = DbType.Guid;
              dcmd.Parameters.Add(linkParam);
            }
          }
          if (lastChangeDate != DateTime.MinValue)
          {
            IDbDataParameter custParam0 = DADataFactory.CreateIndividualParameter(serverInfo);
            custParam0.ParameterName = "param1";
            custParam0.Value = lastChangeDate;
            custParam0.DbType = DbType.DateTime;
            dcmd.Parameters.Add(custParam0);
          }

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }

      return dst; 
    }

    /// <summary>
    /// Reads only the AutoRel column of rows with AddOn1_Art = 2. It takes no SqlEnum and never
    /// attaches a command builder, so it always fills and returns a new DataSet.
    /// </summary>
    public static DataSet SelectAllIds()
    {
      string tablename = DASolletorSharedTables.Termine.ToString();
      string SQL = "Select AutoRel from " + tablename;
      SQL += " where AddOn1_Art = 2";

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          dst = new DataSet();
          DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }
      return dst; 
    }

    /// <summary>
    /// Returns rows changed strictly after LastSync that have AddOn1_Art = 2 and an AddOn1_Link
    /// other than Guid.Empty. It uses the same long timeout as SelectByInsoAkteLink.
    /// SelectPersonByLastChangeDate uses &gt;=, but here a row changed exactly at LastSync is left
    /// out.
    /// </summary>
    public static DataSet SelectByGreaterLastChangeDate(SqlEnum statement, DataSet ds, DateTime LastSync)
    {
      string tablename = DASolletorSharedTables.Termine.ToString();

      string SQL = "Select * from " + tablename + " a";
      SQL += " where LastChangeDate > @LastChangeDate";
      SQL += " and AddOn1_Art = 2";
      SQL += " and AddOn1_Link <> GUID'{" + Guid.Empty.ToString() + "}'";

      DataSet dst = null;
      using (SolletorTransaction transaction = new SolletorTransaction(serverInfo, true))
      {
        try
        {
          IDbCommand dcmd = DADataFactory.CreateIndividualCommand(serverInfo, SQL, transaction.Connection, transaction.Transaction);
          dcmd.CommandTimeout = 1000000;
         
          // The only parameter is added whatever the statement, because the text always names
          // @LastChangeDate. That holds for UPDATE as well, where the filter is not replaced by
          // 1=2.
          IDbDataParameter custParam1 = DADataFactory.CreateIndividualParameter(serverInfo);
          custParam1.ParameterName = "LastChangeDate";
          custParam1.Value = LastSync;
          custParam1.DbType = DbType.DateTime;
          dcmd.Parameters.Add(custParam1);

          IDbDataAdapter dad = DADataFactory.CreateIndividualAdapter(serverInfo, dcmd);
          if (statement == SqlEnum.UPDATE)
          {
            DADataFactory.CreateIndividualCommandBuilder(serverInfo, dad);
          }
          DADataFactory.SetTransactionCommands(dad, transaction.Transaction);
          switch (statement)
          {
            // The fill uses tablename, so callers find the rows under the plain table name in the
            // returned DataSet.
            case SqlEnum.SELECT:
              dst = new DataSet();
              DADataFactory.IndividualFill(serverInfo, dad, dst, tablename.ToString());
              break;
            case SqlEnum.UPDATE:
              dst = new DataSet();
              DADataFactory.IndividualUpdate(serverInfo, dad, ds, tablename.ToString());
              break;
          }
          if (transaction.InstantCommit)
          {
            transaction.Commit();
          }
        }
        catch (Exception ex)
        {
          if (transaction.InstantCommit)
          {
            transaction.Rollback();
          }
          throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex);
        }
      }
      return dst;
    }

  }
}
