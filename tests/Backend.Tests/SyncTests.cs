/*
 * Drives single TSyncHelper runs on SyncSetup accounts and checks both directions of the sync. It
 * covers appointments, recurring series with deleted and moved occurrences, tasks, deadlines,
 * contacts from addresses and law firms, the account's bookkeeping after success and connection
 * errors, and the quiet time. A test inserts rows in the application's tables or items in the
 * file: mailbox, marks the account due with SyncNow, runs the job once and compares the other
 * side. Application edits meant to count as newer get a LastChangeDate one or two seconds ahead,
 * and Exchange edits wait just over a second, because changes are compared to the second.
 */
using System;
using System.Data;
using System.Linq;
using ExchangeSync.BL;
using Microsoft.Exchange.WebServices.Data;
using Xunit;
using Task = Microsoft.Exchange.WebServices.Data.Task;

namespace Backend.Tests
{
    /// <summary>The jobs of one service run (TSyncHelper) for one account with a file: mailbox.</summary>
    [Collection("Database")]
    public class SyncTests
    {
        /// <summary>
        /// 30 December 1899, the OLE Automation base date, is the date part of the time-only
        /// StartTime and EndTime of TerminSerie; 9:00 is written as Zero.AddHours(9).
        /// </summary>
        private static readonly DateTime Zero = new DateTime(1899, 12, 30);

        [Fact]
        public void AppointmentsGoBothWays()
        {
            using (SyncSetup s = new SyncSetup())
            {
                Guid termin = Guid.NewGuid();
                DateTime day = DateTime.Today.AddDays(2);
                // Beginn 10:00 with Dauer 90 minutes must arrive as 10:00 to 11:30, which is
                // day.AddHours(11.5) below.
                SyncSetup.Sql("insert into Termine (AutoRel, Person, Datum, Beginn, Dauer, EndeDatum, Stichwort, Ort, LastChangeDate) values (@p0, @p1, @p2, '10:00', 90, @p2, 'Besprechung Meier', 'Raum 1', now())",
                    termin, s.Person, day);
                // SyncNow is still set by the setup, so this first run processes the account
                // without a SyncNow call.
                s.Run();
                Appointment app = (Appointment)s.Items("IPF.Appointment").Single();
                Assert.Equal(("Besprechung Meier", "Raum 1", day.AddHours(10), day.AddHours(11.5)), (app.Subject, app.Location, app.Start, app.End));
                // The Exchange item carries the record's AutoRel in braced "B" form, and the row
                // gets a non-empty OLLinkID back.
                Assert.Equal(termin.ToString("B"), SyncSetup.Ext(app, BLRAGSync.SOLLETORDataSetID));
                Assert.NotEqual(string.Empty, s.Row("select OLLinkID from Termine where AutoRel = @p0", termin)[0].ToString());

                // The other direction: the item is made directly in the mailbox. SyncNow is needed
                // again because the first run cleared the flag.
                new Appointment(s.Mailbox) { Subject = "Mandant Schulz", Start = day.AddHours(14), End = day.AddHours(15) }.Save(s.Folder("IPF.Appointment"), SendInvitationsMode.SendToNone);
                s.SyncNow();
                s.Run();
                DataRow row = s.Row("select * from Termine where Person = @p0 and Stichwort = 'Mandant Schulz'", s.Person);
                // 14:00 to 15:00 in Exchange must become Beginn "14:00" with Dauer 60 on the same
                // day.
                Assert.Equal((day, "14:00", 60), ((DateTime)row["Datum"], row["Beginn"], row["Dauer"]));
            }
        }

        [Fact]
        public void DeletedAppointmentsAreDeletedOnTheOtherSide()
        {
            using (SyncSetup s = new SyncSetup())
            {
                // "not found in Exchange" option: an appointment deleted in Exchange is deleted in the application
                SyncSetup.Sql("update OutlookSyncro set TerminNFOption = 1 where AutoRel = @p0", s.Account);
                // Two appointments: the first is deleted in Exchange after the first run, the
                // second in the application.
                Guid inExchange = Guid.NewGuid(), inApp = Guid.NewGuid();
                foreach (Guid id in new[] { inExchange, inApp })
                    SyncSetup.Sql("insert into Termine (AutoRel, Person, Datum, Beginn, Dauer, EndeDatum, Stichwort, LastChangeDate) values (@p0, @p1, @p2, '10:00', 60, @p2, @p3, now())",
                        id, s.Person, DateTime.Today.AddDays(2), id.ToString());
                s.Run();
                s.Items("IPF.Appointment").Single(i => i.Subject == inExchange.ToString()).Delete(DeleteMode.MoveToDeletedItems);
                // LastChangeDate two seconds ahead makes the deletion in the application newer
                // than the first run.
                SyncSetup.Sql("update Termine set Geloescht = 1, LastChangeDate = @p1 where AutoRel = @p0", inApp, DateTime.Now.AddSeconds(2));
                s.SyncNow();
                s.Run();
                // Both deletions must arrive: no item remains in Exchange, the row deleted there
                // is marked Geloescht, and the account records no error.
                Assert.Empty(s.Items("IPF.Appointment"));
                Assert.True((bool)s.Row("select Geloescht from Termine where AutoRel = @p0", inExchange)[0]);
                Assert.Equal("", s.Row("select SyncError from OutlookSyncro where AutoRel = @p0", s.Account)[0]);
            }
        }

        [Fact]
        public void SeriesAndTheirExceptionsGoBothWays()
        {
            using (SyncSetup s = new SyncSetup())
            {
                // a weekly series of four in the database, the third one deleted
                Guid master = Guid.NewGuid(), serie = Guid.NewGuid();
                DateTime day = DateTime.Today.AddDays(7);
                // DayOfWeekMask holds one bit per weekday, counted from Sunday as 0; a day falling
                // on a Wednesday (3) gives 1 << 3 = 8. Four occurrences with NoEndDate 0, and
                // RecurrenceType 1 is expected to come out as a weekly pattern.
                SyncSetup.Sql("insert into TerminSerie (AutoRel, TerminLink, Person, RecurrenceType, PatternInterval, DayOfWeekMask, Occurrences, NoEndDate, PatternStartDate, PatternEndDate, StartTime, EndTime, Duration, LastChangeDate) "
                    + "values (@p0, @p1, @p2, 1, 1, @p3, 4, 0, @p4, @p5, @p6, @p7, 60, now())", serie, master, s.Person, 1 << (int)day.DayOfWeek, day, Zero, Zero.AddHours(9), Zero.AddHours(10));
                SyncSetup.Sql("insert into Termine (AutoRel, Person, Datum, Beginn, Dauer, EndeDatum, Stichwort, TerminSerieLink, LastChangeDate) values (@p0, @p1, @p2, '09:00', 60, @p3, 'Jour fixe', @p4, now())",
                    master, s.Person, day, day.AddHours(10), serie);
                // A deleted exception with no appointment of its own (TerminLink empty) on the
                // third occurrence, 14 days after the first; it must come out as a deleted
                // occurrence at 09:00.
                SyncSetup.Sql("insert into TerminAusnahmen (AutoRel, TerminLink, TerminSerieLink, OriginalDate, Deleted, LastChangeDate) values (@p0, @p1, @p2, @p3, 1, now())", Guid.NewGuid(), Guid.Empty, serie, day.AddDays(14));
                s.Run();
                // Items comes from FindItems, which does not load the recurrence, so the item is
                // bound again by its id.
                Appointment app = Appointment.Bind(s.Mailbox, s.Items("IPF.Appointment").Single().Id);
                Recurrence.WeeklyPattern pattern = Assert.IsType<Recurrence.WeeklyPattern>(app.Recurrence);
                Assert.Equal((day, 4, day.DayOfWeek.ToString()), (pattern.StartDate, pattern.NumberOfOccurrences, pattern.DaysOfTheWeek.ToString()));
                Assert.Equal(day.AddDays(14).AddHours(9), app.DeletedOccurrences.Single().OriginalStart);

                // a series made in Exchange: the second one moved, the third one deleted
                DateTime start = day.AddDays(1).AddHours(8);
                Appointment ex = new Appointment(s.Mailbox) { Subject = "Kanzleirunde", Start = start, End = start.AddHours(1) };
                Recurrence.WeeklyPattern weekly = new Recurrence.WeeklyPattern { StartDate = start.Date, Interval = 1, NumberOfOccurrences = 3 };
                // The cast relies on both enums counting Sunday as 0 through Saturday as 6.
                weekly.DaysOfTheWeek.Add((DayOfTheWeek)(int)start.DayOfWeek);
                ex.Recurrence = weekly;
                ex.Save(s.Folder("IPF.Appointment"), SendInvitationsMode.SendToNone);
                PropertySet all = new PropertySet(BasePropertySet.FirstClassProperties);
                // Occurrence 2 is the second meeting; moving it by three hours turns 08:00 into
                // 11:00.
                Appointment moved = Appointment.BindToOccurrence(s.Mailbox, ex.Id, 2, all);
                moved.Start = moved.Start.AddHours(3);
                moved.End = moved.End.AddHours(3);
                moved.Update(ConflictResolutionMode.AlwaysOverwrite, SendInvitationsOrCancellationsMode.SendToNone);
                Appointment.BindToOccurrence(s.Mailbox, ex.Id, 3, all).Delete(DeleteMode.HardDelete, SendCancellationsMode.SendToNone);
                s.SyncNow();
                s.Run();
                // The series made in Exchange is the person's series other than the one inserted
                // above.
                DataRow serieRow = s.Row("select * from TerminSerie where Person = @p0 and AutoRel <> @p1", s.Person, serie);
                Assert.Equal((1, 3, start.Date), ((int)serieRow["RecurrenceType"], (int)serieRow["Occurrences"], (DateTime)serieRow["PatternStartDate"]));
                DataTable exceptions = SyncSetup.Query("select a.Deleted, a.OriginalDate, t.Beginn from TerminAusnahmen a left join Termine t on t.AutoRel = a.TerminLink where a.TerminSerieLink = @p0 order by a.OriginalDate", serieRow["AutoRel"]);
                // Rows are ordered by OriginalDate. The moved occurrence a week after the start is
                // not deleted and links an appointment at 11:00. The deleted one two weeks after
                // the start has no appointment, so the left join gives an empty Beginn.
                Assert.Equal(new[] { "False " + start.Date.AddDays(7) + " 11:00", "True " + start.Date.AddDays(14) + " " },
                    exceptions.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1] + " " + r[2]));

                // the moved one deleted in Exchange as well: its exception row is marked deleted
                System.Threading.Thread.Sleep(1100);
                // Bound again so ModifiedOccurrences reflects the moved occurrence saved above.
                ex = Appointment.Bind(s.Mailbox, ex.Id, all);
                // The single modified occurrence is the one moved to 11:00; it is now deleted as
                // well.
                Appointment.Bind(s.Mailbox, ex.ModifiedOccurrences.Single().ItemId).Delete(DeleteMode.HardDelete, SendCancellationsMode.SendToNone);
                s.SyncNow();
                s.Run();
                // The same exception row, keyed by its OriginalDate a week after the start, must
                // now read Deleted = True.
                Assert.Equal("True", s.Row("select Deleted from TerminAusnahmen where TerminSerieLink = @p0 and OriginalDate = @p1", serieRow["AutoRel"], start.Date.AddDays(7))[0].ToString());
            }
        }

        [Fact]
        public void AMonthlySeriesKeepsItsExceptionsOnTheNextSync()
        {
            using (SyncSetup s = new SyncSetup())
            {
                // A first run with an empty mailbox; the series made below is picked up by the
                // later run that SyncNow requests.
                s.Run();
                DateTime start = DateTime.Today.AddDays(3).AddHours(8);
                Appointment ex = new Appointment(s.Mailbox) { Subject = "Monatsabschluss", Start = start, End = start.AddHours(1) };
                // Monthly on the start's day of month, three times; RecurrenceType 2 is expected
                // for it below.
                ex.Recurrence = new Recurrence.MonthlyPattern { StartDate = start.Date, Interval = 1, DayOfMonth = start.Day, NumberOfOccurrences = 3 };
                ex.Save(s.Folder("IPF.Appointment"), SendInvitationsMode.SendToNone);
                PropertySet all = new PropertySet(BasePropertySet.FirstClassProperties);
                Appointment moved = Appointment.BindToOccurrence(s.Mailbox, ex.Id, 2, all);
                moved.Start = moved.Start.AddHours(3);
                moved.End = moved.End.AddHours(3);
                moved.Update(ConflictResolutionMode.AlwaysOverwrite, SendInvitationsOrCancellationsMode.SendToNone);
                s.SyncNow();
                s.Run();
                DataRow serieRow = s.Row("select * from TerminSerie where Person = @p0", s.Person);
                Assert.Equal(2, (int)serieRow["RecurrenceType"]);

                // the series changed in Exchange: the stored exception stays as it is
                System.Threading.Thread.Sleep(1100); // changes are compared to the second
                // Bound again to get the series' current change key before updating its subject.
                ex = Appointment.Bind(s.Mailbox, ex.Id, all);
                ex.Subject = "Monatsabschluss Kanzlei";
                ex.Update(ConflictResolutionMode.AlwaysOverwrite, SendInvitationsOrCancellationsMode.SendToNone);
                s.SyncNow();
                s.Run();
                DataTable exceptions = SyncSetup.Query("select a.Deleted, t.Geloescht from TerminAusnahmen a join Termine t on t.AutoRel = a.TerminLink where a.TerminSerieLink = @p0", serieRow["AutoRel"]);
                // Exactly one exception row must remain, with neither the exception nor its
                // appointment marked deleted.
                Assert.Equal("False False", exceptions.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).Single());
            }
        }

        [Fact]
        public void TasksGoBothWays()
        {
            using (SyncSetup s = new SyncSetup())
            {
                Guid job = Guid.NewGuid();
                DateTime due = DateTime.Today.AddDays(3);
                // Zeitpunkt and Frist both carry the due date; the task's DueDate is expected to
                // equal it.
                SyncSetup.Sql("insert into Jobs (AutoRel, FuerPerson, Kurzhinweis, Zeitpunkt, Frist, LastChangeDate) values (@p0, @p1, 'Akte anlegen', @p2, @p2, now())", job, s.Person, due);
                s.Run();
                Task task = (Task)s.Items("IPF.Task").Single();
                // A job's task carries 0 as SOLLETORMasterArt, as a double; the deadline test
                // expects 99 instead.
                Assert.Equal(("Akte anlegen", due, 0d), (task.Subject, task.DueDate, SyncSetup.Ext(task, BLRAGSync.SOLLETORMasterArt)));
                Assert.Equal(job.ToString("B"), SyncSetup.Ext(task, BLRAGSync.SOLLETORDataSetID));

                new Task(s.Mailbox) { Subject = "Rückruf Schulz", DueDate = due.AddDays(1) }.Save(s.Folder("IPF.Task"));
                s.SyncNow();
                s.Run();
                DataRow row = s.Row("select * from Jobs where FuerPerson = @p0 and Kurzhinweis = 'Rückruf Schulz'", s.Person);
                // A task created in Exchange arrives as a job with Zeitpunkt at the task's due
                // date and not done.
                Assert.Equal((due.AddDays(1), false), ((DateTime)row["Zeitpunkt"], (bool)row["erledigt"]));
            }
        }

        [Fact]
        public void DeadlinesBecomeExchangeTasks()
        {
            using (SyncSetup s = new SyncSetup())
            {
                Guid frist = Guid.NewGuid();
                DateTime vorfrist = DateTime.Today.AddDays(5), ablauf = DateTime.Today.AddDays(10);
                // FuerPerson and SBRA both get the person's code (@p1 twice); Dispose deletes
                // deadlines by SBRA.
                SyncSetup.Sql("insert into Fristen (AutoRel, FuerPerson, SBRA, Grund, VorFrist, Ablauf, LastChangeDate) values (@p0, @p1, @p1, 'Berufungsfrist', @p2, @p3, now())", frist, s.Person, vorfrist, ablauf);
                s.Run();
                Task task = (Task)s.Items("IPF.Task").Single();
                Assert.Contains("Berufungsfrist", task.Subject);
                // The pre-deadline becomes the task's start date and the expiry its due date.
                Assert.Equal((vorfrist, ablauf, 99d), (task.StartDate, task.DueDate, SyncSetup.Ext(task, BLRAGSync.SOLLETORMasterArt)));
                Assert.Equal(frist.ToString("B"), SyncSetup.Ext(task, BLRAGSync.SOLLETORDataSetID));

                // done in the application (a later edit): the task is completed
                SyncSetup.Sql("update Fristen set ErledigtVon = 'SEK', ErledigtAm = @p1, LastChangeDate = @p1, LastChangeUser = 'SEK' where AutoRel = @p0", frist, DateTime.Now.AddSeconds(2));
                s.SyncNow();
                s.Run();
                task = (Task)s.Items("IPF.Task").Single();
                // Marking the deadline done in the application completes the existing task instead
                // of creating a second one, since Single requires exactly one task.
                Assert.Equal((100d, true), (task.PercentComplete, task.IsComplete));
            }
        }

        [Fact]
        public void AddressesAndLawFirmsBecomeExchangeContacts()
        {
            using (SyncSetup s = new SyncSetup())
            {
                // Name1 carries the person's code so the contacts can be found by Surname and
                // Dispose deletes them by Name1.
                SyncSetup.Sql("insert into Adressen (AutoRel, Vorname, Name1, Strasse, PLZ, Ort, EMail, LastChangeDate) values (@p0, 'Max', @p1, 'Hauptstr. 1', '12345', 'Berlin', 'max@example.de', now())", Guid.NewGuid(), s.Person);
                SyncSetup.Sql("insert into Anwaelte (AutoRel, Name1, Strasse, PLZ, Ort, LastChangeDate) values (@p0, @p1, 'Weg 2', '54321', 'Bonn', now())", Guid.NewGuid(), s.Person);
                s.Run();
                // Ordering by GivenName puts the law firm, which has no given name, before "Max".
                // contacts[0] is the Anwaelte row with a business address, contacts[1] the address
                // with a home address and e-mail.
                Contact[] contacts = s.Items("IPF.Contact").Cast<Contact>().Where(c => c.Surname == s.Person).OrderBy(c => c.GivenName).ToArray();
                Assert.Equal(2, contacts.Length);
                Assert.Equal(("Weg 2", "Bonn"), (contacts[0].PhysicalAddresses[PhysicalAddressKey.Business].Street, contacts[0].PhysicalAddresses[PhysicalAddressKey.Business].City));
                Assert.Equal(("Max", "Berlin", "max@example.de"), (contacts[1].GivenName, contacts[1].PhysicalAddresses[PhysicalAddressKey.Home].City, contacts[1].EmailAddresses[EmailAddressKey.EmailAddress1].Address));
            }
        }

        [Fact]
        public void AccountBookkeepingAfterSuccessAndErrors()
        {
            using (SyncSetup s = new SyncSetup())
            {
                s.Run();
                DataRow row = s.Row("select * from OutlookSyncro where AutoRel = @p0", s.Account);
                DateTime lastSync = (DateTime)row["LastSync"];
                Assert.InRange(lastSync, DateTime.Now.AddSeconds(-10), DateTime.Now);
                // SyncInterval is 15, so NextSync must lie 15 minutes after LastSync, up to 15
                // minutes from now.
                Assert.InRange((DateTime)row["NextSync"], lastSync.AddMinutes(15), DateTime.Now.AddMinutes(15));
                // A successful run clears SyncNow and leaves no error count or text.
                Assert.Equal((false, 0, ""), ((bool)row["SyncNow"], (int)row["SyncErrCounter"], row["SyncError"]));

                // the Exchange connection fails: retry in 5 minutes, and the user asked for the sync, so he gets a message
                s.Option("EWSConnectionURL0", "file:///nicht/vorhanden/");
                // The URL now points to a folder that does not exist, so this run's connection to
                // Exchange fails.
                s.SyncNow();
                s.Run();
                row = s.Row("select * from OutlookSyncro where AutoRel = @p0", s.Account);
                // A failed run keeps the previous LastSync, clears SyncNow, counts one error and
                // names connection index 0 in the error text.
                Assert.Equal((lastSync, false, 1, "Fehler bei Exchange Web Service Verbindung (0)!"), ((DateTime)row["LastSync"], (bool)row["SyncNow"], (int)row["SyncErrCounter"], row["SyncError"]));
                // The retry is due about five minutes ahead; the 0.1-minute margins absorb the
                // run's own duration.
                Assert.InRange((DateTime)row["NextSync"], DateTime.Now.AddMinutes(4.9), DateTime.Now.AddMinutes(5.1));
                Assert.Contains("Fehler bei Exchange Web Service Verbindung", s.Row("select Nachricht from Nachrichten where Benutzer = @p0 and Absender = '*RSE'", s.Person)[0].ToString());

                // the next due run fails again: counted, no further message
                SyncSetup.Sql("update OutlookSyncro set NextSync = @p1 where AutoRel = @p0", s.Account, DateTime.Now.AddMinutes(-1));
                // The update above moved NextSync a minute into the past, so this run is due
                // without SyncNow.
                s.Run();
                Assert.Equal(2, (int)s.Row("select SyncErrCounter from OutlookSyncro where AutoRel = @p0", s.Account)[0]);
                // Still a single message: without SyncNow, the second failure is counted but not
                // reported to the user.
                Assert.Single(SyncSetup.Query("select * from Nachrichten where Benutzer = @p0", s.Person).Rows.Cast<DataRow>());
            }
        }

        [Fact]
        public void AChangedAppointmentMakesTheAccountDueBeforeItsInterval()
        {
            using (SyncSetup s = new SyncSetup())
            {
                s.Run();
                // LastChangeDate one second ahead makes the appointment newer than the first run,
                // while NextSync is still 15 minutes away and SyncNow is cleared.
                SyncSetup.Sql("insert into Termine (AutoRel, Person, Datum, Beginn, Dauer, EndeDatum, Stichwort, LastChangeDate) values (@p0, @p1, @p2, '08:00', 30, @p2, 'Neu', @p3)",
                    Guid.NewGuid(), s.Person, DateTime.Today.AddDays(1), DateTime.Now.AddSeconds(1));
                s.Run();
                // The appointment reached Exchange, so the change alone made the account due.
                Assert.Equal("Neu", s.Items("IPF.Appointment").Single().Subject);
            }
        }

        [Fact]
        public void NoRunDuringTheQuietTime()
        {
            using (SyncSetup s = new SyncSetup())
            {
                // All days, so the current weekday is inside the quiet time.
                s.Option("SleepDayOfWeek", ((int)SOLLETORTage.AlleTage).ToString());
                s.Option("SleepStart", DateTime.Now.AddHours(-1).ToString("HH:mm"));
                s.Option("SleepStop", DateTime.Now.AddHours(1).ToString("HH:mm"));
                // The run falls inside a window from an hour ago to an hour ahead, so the account
                // stays unsynced and SyncNow stays set.
                s.Run();
                Assert.True((bool)s.Row("select SyncNow from OutlookSyncro where AutoRel = @p0", s.Account)[0]);

                // one minute up to the full hour, already over: the run goes ahead
                s.Option("SleepStart", DateTime.Now.AddHours(-1).ToString("HH") + ":59");
                // Example at 14:20: SleepStart 13:59 and SleepStop 14:00, a window already over;
                // at 00:20 it is 23:59 to 00:00, also over.
                s.Option("SleepStop", DateTime.Now.ToString("HH") + ":00");
                BLRAGSync.InitFinished = false; // the quiet time is read at the start
                s.Run();
                // The run has gone ahead and cleared SyncNow.
                Assert.False((bool)s.Row("select SyncNow from OutlookSyncro where AutoRel = @p0", s.Account)[0]);
            }
        }
    }
}
