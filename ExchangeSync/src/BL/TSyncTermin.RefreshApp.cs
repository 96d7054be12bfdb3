/*
 * Copies calendar data between Exchange Web Services appointments and SOLLETOR appointment rows
 * held as ADO.NET DataRows. RefreshSOLLETORAppTermin writes an Exchange appointment's times,
 * flags, reminder, sensitivity, link id and change stamps into a row, and DeleteSolletorAppTermin
 * marks a row as deleted; both log through syncLogger and, on failure, clear the shared
 * syncTerminSuccess flag instead of rethrowing. In the other direction, HandleSOLLETORSerienTermin
 * loads the series row named by TerminSerieLink and lets one of the SetPattern methods build the
 * EWS Recurrence for the Exchange item. CleanOccurrencesBySOLLETOR compares the series' deleted
 * and modified occurrences with the SOLLETOR exception rows, and clears and uploads the Exchange
 * recurrence when they differ. Instance fields such as isSerie, terminSerieLink and
 * isDeletedOccurrence are state shared with the rest of the partial class, and the refresh path
 * resets them when a series turns into a single appointment.
 */
using Microsoft.Exchange.WebServices.Data;
using Shared.DA.Common;
using Shared.DA.Evviren;
using System;
using System.Data;
using System.Diagnostics;

namespace ExchangeSync.BL
{
    #region TSyncTermin

    public partial class TSyncTermin
    {
        #region RefreshSOLLETORAppTermin

        /// <summary>
        /// Aktualisiert einen SOLLETOR Termin mit den Daten die während der Synchronisation von Exchange kommen
        /// </summary>
        /// <param name="solletorTermin"></param>
        /// <param name="exTermin"></param>
        public void RefreshSOLLETORAppTermin(DataRow solletorTermin, Appointment exTermin)
        {
            // A null Exchange appointment leaves the row untouched and does not change
            // syncTerminSuccess.
            if (exTermin == null) { return; }

            //Da ich die Property IsRecurring über den Cast bekommen wird die Instance Id beim laden nicht mit hochgezogen somit habe ich die Serie GUID nicht.
            //Ich muss den Termin/Serien Termin erneut laden dann erhalte ich auch die Instance Id.
            try
            {
                //Terminserie Daten erhalten
                TryLoadAppointment(exTermin);

                // BeginEdit buffers every assignment below until EndEdit commits them together;
                // the outer catch calls neither EndEdit nor CancelEdit.
                solletorTermin.BeginEdit();
                // Datum keeps only the day, with the time zeroed, and Beginn keeps the clock time,
                // so a start at 14:30 gives Beginn "14:30" and Datum that day at 00:00:00.
                solletorTermin["Datum"] = exTermin.Start.ToString("yyyy-MM-dd 00:00:00");
                solletorTermin["Beginn"] = exTermin.Start.ToString("HH:mm");
                // Convert.ToInt32 rounds half to even, so 90.5 minutes is stored as "90" and 91.5
                // as "92"; the value is written as a string.
                solletorTermin["Dauer"] = Convert.ToInt32(exTermin.Duration.TotalMinutes).ToString();
                // Unlike Datum, EndeDatum keeps the full end timestamp including the time.
                solletorTermin["EndeDatum"] = exTermin.End.ToString("yyyy-MM-dd HH:mm:ss");
                solletorTermin["AllDayEvent"] = exTermin.IsAllDayEvent;
                // These optional columns are written only when the row's table has them, so tables
                // without these columns still refresh without error.
                if (solletorTermin.Table.Columns.Contains("MoreDayEvent"))
                {
                    // True when start and end fall on different calendar dates, so an event whose
                    // End is midnight of the following day counts as a multi-day event here.
                    solletorTermin["MoreDayEvent"] = !exTermin.Start.Date.Equals(exTermin.End.Date);
                }
                if (solletorTermin.Table.Columns.Contains("IsMeeting"))
                {
                    solletorTermin["IsMeeting"] = exTermin.IsMeeting;
                }
                // Both helpers run inside the same edit, so their changes are committed together
                // with the fields above at EndEdit.
                SetMeetingResponse(solletorTermin, exTermin, false);
                SetSOLLETORAutomaticValues(solletorTermin, exTermin);
                // This inner try covers only the reminder properties; a failure here is printed to
                // the console and the rest of the refresh still runs.
                try
                {
                    if (syncWorker.GetBoolean(exTermin.IsReminderSet))
                    {
                        solletorTermin["ReminderSet"] = true;
                        solletorTermin["ReminderMinutesBeforeStart"] = exTermin.ReminderMinutesBeforeStart;
                        // The stored reminder time is the due time minus the lead time: a
                        // ReminderDueBy of 10:00 with 15 minutes gives 09:45.
                        solletorTermin["ReminderDateTime"] = exTermin.ReminderDueBy.AddMinutes(-exTermin.ReminderMinutesBeforeStart);
                    }
                    else if (syncWorker.GetBoolean(solletorTermin["ReminderSet"]))
                    {
                        // The reminder is cleared only when Exchange has none and the row still
                        // has one: the minutes are reset to 0 and the date is set to the same text
                        // that the SetPattern methods test for as an empty date.
                        solletorTermin["ReminderSet"] = false;
                        solletorTermin["ReminderMinutesBeforeStart"] = 0;
                        solletorTermin["ReminderDateTime"] = "30.12.1899 00:00:00";
                    }
                }
                catch (Exception exc) { Console.WriteLine("Obiger fehler \"Microsoft.Exchange.WebServices.Data.ServiceObjectPropertyException\" kann Ignoriert werden!"); Console.WriteLine("Grund ist: " + exc.Message); }
                // The row was part of a series (shared flag isSerie), but the Exchange item is now
                // Single, so the SOLLETOR series is deleted, the link is cleared on the row and in
                // the shared fields, and an information entry is logged.
                if (isSerie && exTermin.AppointmentType.Equals(AppointmentType.Single))
                {
                    // The cast requires TerminSerieLink to hold a Guid; a DBNull value would throw
                    // and land in the outer catch.
                    DeleteSolletorAppSerie((Guid)solletorTermin["TerminSerieLink"], false);
                    solletorTermin["TerminSerieLink"] = Guid.Empty;
                    terminSerieLink = Guid.Empty;
                    isSerie = false;

                    String msg = "Terminserie wurde zu Termin (Serie wurde in Outlook entfernt) \n" +
                        "\t\tTermin\n" +
                        "\t\tAutoRel: " + solletorTermin["AutoRel"] + "\n" +
                        "\t\tStichwort: " + solletorTermin["Stichwort"] + "\n" +
                        "\t\tDatum: " + GetTerminStart(solletorTermin["Datum"], solletorTermin["Beginn"]) + "\n\n";
                    syncLogger.Log(currentUser, msg, EventLogEntryType.Information);
                }
                // For a recurring master with a non-empty AutoRel, the shared isDeletedOccurrence
                // field picks the branch: when it is null the series is handled and its link is
                // written back, otherwise the next block marks the row deleted.
                if (exTermin.AppointmentType.Equals(AppointmentType.RecurringMaster) && (Guid)solletorTermin["AutoRel"] != Guid.Empty && isDeletedOccurrence == null)
                {
                    solletorTermin["TerminSerieLink"] = HandleEXTerminSerie(solletorTermin, exTermin);
                }
                if (exTermin.AppointmentType.Equals(AppointmentType.RecurringMaster) && (Guid)solletorTermin["AutoRel"] != Guid.Empty && isDeletedOccurrence != null)
                {
                    solletorTermin["Geloescht"] = true;
                }

                // An exception occurrence is always written as not deleted, overriding any
                // Geloescht value the row had before.
                if (exTermin.AppointmentType.Equals(AppointmentType.Exception))
                {
                    solletorTermin["Geloescht"] = false;
                }

                // The lock values sperreVorher and sperreNachher are read as extended properties
                // of the Exchange item, with the row's current text passed as the third argument.
                solletorTermin["SperreVorher"] = syncWorker.GetExtendedProperty(exTermin, sperreVorher, solletorTermin["SperreVorher"].ToString());
                solletorTermin["SperreNachher"] = syncWorker.GetExtendedProperty(exTermin, sperreNachher, solletorTermin["SperreNachher"].ToString());
                // Only Sensitivity.Private gives true; Normal, Personal and Confidential all store
                // false.
                solletorTermin["IsPrivate"] = (exTermin.Sensitivity == Sensitivity.Private);
                // The link id is built from the Exchange folder id, the SOLLETOR table id and the
                // Exchange item id.
                String exID = syncWorker.GetItemOLLinkID(currentUser.exAppointments.id.ToString(), currentUser.solletorTermine.id.ToString(), exTermin.Id.ToString());
                solletorTermin["OLLinkID"] = exID;

                // The old change stamps are captured before they are overwritten, so the log entry
                // below reports the values from before this refresh.
                String oldLastChangeUser = solletorTermin["LastChangeUser"].ToString();
                String oldLastChangeDate = solletorTermin["LastChangeDate"].ToString();

                // The change date comes from Exchange's LastModifiedTime, not from the local
                // clock, and the change user is set to the sync person.
                solletorTermin["LastChangeDate"] = exTermin.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss");

                solletorTermin["LastChangeUser"] = currentUser.personSync.ToString();

                // Commits every buffered change made since BeginEdit as one edit.
                solletorTermin.EndEdit();

                // Eintrag im Event-Log
                String AppSerInfo = GetAppointmentSerialInfo(solletorTermin);

                String msgInfo = "SOLLETOR App " + AppSerInfo + " aktualisiert\n" +
                    "\t\tAutoRel: " + solletorTermin["AutoRel"] + "\n" +
                    "\t\tStichwort: " + solletorTermin["Stichwort"] + "\n" +
                    "\t\tDatum: " + GetTerminStart(solletorTermin["Datum"], solletorTermin["Beginn"]) + "\n" +
                    "\t\tLastChangeUser: " + oldLastChangeUser + "\n" +
                    "\t\tLastChangeDate: " + oldLastChangeDate + "\n\n";
                // A successful refresh is logged as SuccessAudit with the AutoRel, keyword, start
                // and the previous change stamps.
                syncLogger.Log(currentUser, msgInfo, EventLogEntryType.SuccessAudit);
            }
            catch (Exception ex)
            {
                // Any failure inside the outer try is logged as FailureAudit and reported to the
                // caller only through syncTerminSuccess.
                syncLogger.Log(currentUser, "[RefreshSOLLETORAppTermin]", ex, String.Empty, EventLogEntryType.FailureAudit);
                syncTerminSuccess = false;
            }
        }

        #endregion RefreshSOLLETORAppTermin

        #region DeleteSolletorAppTermin

        /// <summary>
        /// Löscht einen SOLLETOR-Termin/SolleTor-Serie
        /// </summary>
        /// <param name="solletorTermin"></param>
        /// <param name="exTermin"></param>
        public void DeleteSolletorAppTermin(DataRow solletorTermin, Appointment exTermin)
        {
            // A null row returns at once, without logging and without changing syncTerminSuccess.
            if (solletorTermin == null) { return; }
            try
            {
                // The previous stamps are read before the edit so that the log message shows who
                // changed the row last, before this deletion.
                String oldLastChangeUser = solletorTermin["LastChangeUser"].ToString();
                String oldLastChangeDate = solletorTermin["LastChangeDate"].ToString();

                solletorTermin.BeginEdit();

                solletorTermin["Geloescht"] = true;

                // With an Exchange item the deletion time is its LastModifiedTime; without one,
                // for example when the item is already gone, the local clock is used.
                if (exTermin != null)
                {
                    solletorTermin["LastChangeDate"] = exTermin.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    solletorTermin["LastChangeDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }

                solletorTermin["LastChangeUser"] = currentUser.personSync.ToString();

                solletorTermin.EndEdit();

                // When the shared isSerie flag is set, the linked series is deleted as well,
                // passing true where the refresh path passes false.
                if (isSerie)
                {
                    DeleteSolletorAppSerie((Guid)solletorTermin["TerminSerieLink"], true);
                }

                // The series info is read after the row was marked deleted and committed, so it
                // reflects the row's new state.
                String AppSerInfo = GetAppointmentSerialInfo(solletorTermin);

                // Eintrag im Event-Log
                String msgInfo = "SOLLETOR App " + AppSerInfo + " gelöscht\n" +
                    "\t\tAutoRel: " + solletorTermin["AutoRel"] + "\n" +
                    "\t\tStichwort: " + solletorTermin["Stichwort"] + "\n" +
                    "\t\tDatum: " + GetTerminStart(solletorTermin["Datum"], solletorTermin["Beginn"]) + "\n" +
                    "\t\tLastChangeUser: " + oldLastChangeUser + "\n" +
                    "\t\tLastChangeDate: " + oldLastChangeDate + "\n\n";

                syncLogger.Log(currentUser, msgInfo, EventLogEntryType.SuccessAudit);
            }
            catch (Exception ex)
            {
                // A failure is logged as FailureAudit and only clears syncTerminSuccess; changes
                // already committed by EndEdit stay in the row.
                syncLogger.Log(currentUser, "[DeleteSolletorAppTermin]", ex, String.Empty, EventLogEntryType.FailureAudit);
                syncTerminSuccess = false;
            }
        }
        #endregion DeleteSolletorAppTermin

        #region HandleSOLLETORSerienTermin

        /// <summary>
        /// Puts the SOLLETOR recurrence onto the Exchange appointment. It returns unchanged when
        /// the row has no series link or is flagged as a series exception, then loads the series by
        /// AutoRel and sets exTermin.Recurrence from the pattern picked by RecurrenceType. Nothing
        /// is saved to Exchange here, and a failing pattern build is printed and clears
        /// syncTerminSuccess.
        /// </summary>
        private void HandleSOLLETORSerienTermin(DataRow solletorTermin, Appointment exTermin)
        {
            if ((Guid)solletorTermin["TerminSerieLink"] == Guid.Empty || syncWorker.GetBoolean(solletorTermin["TerminSerieAusnahme"])) { return; }

            //Termindaten der Serie holen
            DataRow drTerminSerie = null;
            Guid AutoRel = (Guid)solletorTermin["TerminSerieLink"];
            DataSet dsTerminSerie = new DataSet();
            dsTerminSerie = DATerminSerie.SelectByAutoRel(SqlEnum.MSSQL, null, AutoRel);
            // Only exactly one matching series row is used; zero or several rows leave
            // drTerminSerie null, and the appointment keeps its recurrence.
            if (dsTerminSerie.Tables[tableTerminSerie].Rows.Count == 1)
            {
                drTerminSerie = dsTerminSerie.Tables[tableTerminSerie].Rows[0];
            }

            // Serie erhalten

            if (drTerminSerie != null)
            {
                try
                {
                    // A RecurrenceType value that matches none of the cases leaves the existing
                    // Recurrence untouched.
                    switch ((SOLLETORRecurrenceTypes)drTerminSerie["RecurrenceType"])
                    {
                        case SOLLETORRecurrenceTypes.Daily:
                            exTermin.Recurrence = SetPatternDaily(drTerminSerie);
                            break;

                        case SOLLETORRecurrenceTypes.Weekly:
                            exTermin.Recurrence = SetPatternWeekly(drTerminSerie);
                            break;

                        case SOLLETORRecurrenceTypes.Monthly:
                            exTermin.Recurrence = SetPatternMonthly(drTerminSerie);
                            break;

                        case SOLLETORRecurrenceTypes.MonthNt:
                            exTermin.Recurrence = SetPatternMonthNth(drTerminSerie);
                            break;

                        case SOLLETORRecurrenceTypes.Yearly:
                            exTermin.Recurrence = SetPatternYearly(drTerminSerie);
                            break;

                        case SOLLETORRecurrenceTypes.YearNth:
                            exTermin.Recurrence = SetPatternYearNth(drTerminSerie);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Folgender Fehler ist augtreten:\n" + ex);
                    syncTerminSuccess = false;
                }
            }
        }

        #endregion HandleSOLLETORSerienTermin

        #region Recurrence

        /// <summary>
        /// Setzt die Daten für die Wiederholungen Serien Termin
        /// </summary>
        /// <param name="solletorTerminSerie"></param>
        /// <returns></returns>
        private Recurrence.DailyPattern SetPatternDaily(DataRow solletorTerminSerie)
        {
            // Builds a daily pattern from the series row; the casts require PatternStartDate to be
            // a DateTime and the interval column to hold an int.
            Recurrence.DailyPattern dp = new Recurrence.DailyPattern();
            dp.StartDate = (DateTime)solletorTerminSerie["PatternStartDate"];

            // PatternInterval is tried first; if that cast throws, because the column is missing
            // or holds something other than an int, the column named Interval is used instead.
            try
            {
                dp.Interval = (int)solletorTerminSerie["PatternInterval"];
            }
            catch
            {
                dp.Interval = (int)solletorTerminSerie["Interval"];
            }

            // With NoEndDate set, neither end is assigned and the series has no end. Otherwise a
            // real PatternEndDate becomes EndDate, and the marker text means the count in
            // Occurrences ends the series instead.
            if (!syncWorker.GetBoolean(solletorTerminSerie["NoEndDate"]))
            {
                if (!solletorTerminSerie["PatternEndDate"].ToString().Equals("30.12.1899 00:00:00"))
                {
                    dp.EndDate = (DateTime)solletorTerminSerie["PatternEndDate"];
                }
                else
                {
                    dp.NumberOfOccurrences = (int)solletorTerminSerie["Occurrences"];
                }
            }

            return dp;
        }

        /// <summary>
        /// Builds a weekly pattern with the same start, interval and end rules as the daily one,
        /// plus the days of the week taken from DayOfWeekMask.
        /// </summary>
        private Recurrence.WeeklyPattern SetPatternWeekly(DataRow solletorTerminSerie)
        {
            Recurrence.WeeklyPattern wp = new Recurrence.WeeklyPattern();
            wp.StartDate = (DateTime)solletorTerminSerie["PatternStartDate"];
            //in Outlook kann der Interval nicht auf 0 sein
            try
            {
                // An interval of zero or less is skipped, so the pattern keeps its default
                // interval instead of getting a value that the comment above rules out.
                if ((int)solletorTerminSerie["PatternInterval"] > 0)
                {
                    wp.Interval = (int)solletorTerminSerie["PatternInterval"];
                }
            }
            catch
            {
                if ((int)solletorTerminSerie["Interval"] > 0)
                {
                    wp.Interval = (int)solletorTerminSerie["Interval"];
                }
            }

            if (!syncWorker.GetBoolean(solletorTerminSerie["NoEndDate"]))
            {
                if (!solletorTerminSerie["PatternEndDate"].ToString().Equals("30.12.1899 00:00:00"))
                {
                    wp.EndDate = (DateTime)solletorTerminSerie["PatternEndDate"];
                }
                else
                {
                    wp.NumberOfOccurrences = (int)solletorTerminSerie["Occurrences"];
                }
            }

            // The day list is cleared first, so only the days derived from the mask below are in
            // the pattern.
            wp.DaysOfTheWeek.Clear();
            // The mask is parsed from its string form into a byte, so a value above 255 or a
            // non-numeric text throws here.
            SOLLETORTage solletorTage = (SOLLETORTage)Convert.ToByte(solletorTerminSerie["DayOfWeekMask"].ToString());

            // Each day is added when the mask holds every bit of AlleTage, every bit of its group
            // (Wochenende for Sunday and Saturday, Wochentag for Monday to Friday), or its own
            // bit. A mask equal to Wochentag therefore adds Monday to Friday; the
            // non-short-circuit | evaluates all three tests.
            if (((solletorTage & SOLLETORTage.AlleTage) == SOLLETORTage.AlleTage) | ((solletorTage & SOLLETORTage.Wochenende) == SOLLETORTage.Wochenende) | ((solletorTage & SOLLETORTage.Sonntag) == SOLLETORTage.Sonntag))
            {
                wp.DaysOfTheWeek.Add(DayOfTheWeek.Sunday);
            }
            if (((solletorTage & SOLLETORTage.AlleTage) == SOLLETORTage.AlleTage) | ((solletorTage & SOLLETORTage.Wochentag) == SOLLETORTage.Wochentag) | ((solletorTage & SOLLETORTage.Montag) == SOLLETORTage.Montag))
            {
                wp.DaysOfTheWeek.Add(DayOfTheWeek.Monday);
            }
            if (((solletorTage & SOLLETORTage.AlleTage) == SOLLETORTage.AlleTage) | ((solletorTage & SOLLETORTage.Wochentag) == SOLLETORTage.Wochentag) | ((solletorTage & SOLLETORTage.Dienstag) == SOLLETORTage.Dienstag))
            {
                wp.DaysOfTheWeek.Add(DayOfTheWeek.Tuesday);
            }
            if (((solletorTage & SOLLETORTage.AlleTage) == SOLLETORTage.AlleTage) | ((solletorTage & SOLLETORTage.Wochentag) == SOLLETORTage.Wochentag) | ((solletorTage & SOLLETORTage.Mittwoch) == SOLLETORTage.Mittwoch))
            {
                wp.DaysOfTheWeek.Add(DayOfTheWeek.Wednesday);
            }
            if (((solletorTage & SOLLETORTage.AlleTage) == SOLLETORTage.AlleTage) | ((solletorTage & SOLLETORTage.Wochentag) == SOLLETORTage.Wochentag) | ((solletorTage & SOLLETORTage.Donnerstag) == SOLLETORTage.Donnerstag))
            {
                wp.DaysOfTheWeek.Add(DayOfTheWeek.Thursday);
            }
            if (((solletorTage & SOLLETORTage.AlleTage) == SOLLETORTage.AlleTage) | ((solletorTage & SOLLETORTage.Wochentag) == SOLLETORTage.Wochentag) | ((solletorTage & SOLLETORTage.Freitag) == SOLLETORTage.Freitag))
            {
                wp.DaysOfTheWeek.Add(DayOfTheWeek.Friday);
            }
            if (((solletorTage & SOLLETORTage.AlleTage) == SOLLETORTage.AlleTage) | ((solletorTage & SOLLETORTage.Wochenende) == SOLLETORTage.Wochenende) | ((solletorTage & SOLLETORTage.Samstag) == SOLLETORTage.Samstag))
            {
                wp.DaysOfTheWeek.Add(DayOfTheWeek.Saturday);
            }

            return wp;
        }

        /// <summary>
        /// Builds a pattern for a fixed day of the month, with the same start, interval and end
        /// rules as the daily pattern.
        /// </summary>
        private Recurrence.MonthlyPattern SetPatternMonthly(DataRow solletorTerminSerie)
        {
            Recurrence.MonthlyPattern mp = new Recurrence.MonthlyPattern();
            mp.StartDate = (DateTime)solletorTerminSerie["PatternStartDate"];
            try
            {
                mp.Interval = (int)solletorTerminSerie["PatternInterval"];
            }
            catch
            {
                mp.Interval = (int)solletorTerminSerie["Interval"];
            }

            if (!syncWorker.GetBoolean(solletorTerminSerie["NoEndDate"]))
            {
                if (!solletorTerminSerie["PatternEndDate"].ToString().Equals("30.12.1899 00:00:00"))
                {
                    mp.EndDate = (DateTime)solletorTerminSerie["PatternEndDate"];
                }
                else
                {
                    mp.NumberOfOccurrences = (int)solletorTerminSerie["Occurrences"];
                }
            }

            // DayOfMonth must hold a boxed int, or the cast throws and the caller records the
            // failure.
            mp.DayOfMonth = (int)solletorTerminSerie["DayOfMonth"];

            return mp;
        }

        /// <summary>
        /// Builds a pattern such as "the second Tuesday every month", with the same start, interval
        /// and end rules as the daily pattern.
        /// </summary>
        private Recurrence.RelativeMonthlyPattern SetPatternMonthNth(DataRow solletorTerminSerie)
        {
            Recurrence.RelativeMonthlyPattern rmp = new Recurrence.RelativeMonthlyPattern();
            rmp.StartDate = (DateTime)solletorTerminSerie["PatternStartDate"];
            try
            {
                rmp.Interval = (int)solletorTerminSerie["PatternInterval"];
            }
            catch
            {
                rmp.Interval = (int)solletorTerminSerie["Interval"];
            }

            if (!syncWorker.GetBoolean(solletorTerminSerie["NoEndDate"]))
            {
                if (!solletorTerminSerie["PatternEndDate"].ToString().Equals("30.12.1899 00:00:00"))
                {
                    rmp.EndDate = (DateTime)solletorTerminSerie["PatternEndDate"];
                }
                else
                {
                    rmp.NumberOfOccurrences = (int)solletorTerminSerie["Occurrences"];
                }
            }

            // Unlike the weekly case, the mask is matched as one exact value: a combination equal
            // to none of the listed SOLLETORTage values leaves DayOfTheWeek unset.
            Int32 solletorTage = Convert.ToInt32(solletorTerminSerie["DayOfWeekMask"].ToString());
            switch ((SOLLETORTage)solletorTage)
            {
                case SOLLETORTage.Sonntag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Sunday;
                    break;

                case SOLLETORTage.Montag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Monday;
                    break;

                case SOLLETORTage.Dienstag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Tuesday;
                    break;

                case SOLLETORTage.Mittwoch:
                    rmp.DayOfTheWeek = DayOfTheWeek.Wednesday;
                    break;

                case SOLLETORTage.Donnerstag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Thursday;
                    break;

                case SOLLETORTage.Freitag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Friday;
                    break;

                // The group values map to the EWS group days, so Wochentag means any weekday and
                // AlleTage means any day.
                case SOLLETORTage.Wochentag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Weekday;
                    break;

                case SOLLETORTage.Samstag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Saturday;
                    break;

                case SOLLETORTage.Wochenende:
                    rmp.DayOfTheWeek = DayOfTheWeek.WeekendDay;
                    break;

                case SOLLETORTage.AlleTage:
                    rmp.DayOfTheWeek = DayOfTheWeek.Day;
                    break;
            }

            //Das Prefix bei SOLLETOR Instant ist ein -1 zum Outlook
            rmp.DayOfTheWeekIndex = (DayOfTheWeekIndex)((int)solletorTerminSerie["Instance"] - 1);
            // The index set just above turns Instance 1 into 0, DayOfTheWeekIndex.First, and
            // Instance 5 into 4, DayOfTheWeekIndex.Last.
            return rmp;
        }

        /// <summary>
        /// Builds a yearly pattern for a fixed month and day; no interval is read, because a yearly
        /// pattern has no interval property.
        /// </summary>
        private Recurrence.YearlyPattern SetPatternYearly(DataRow solletorTerminSerie)
        {
            Recurrence.YearlyPattern ryp = new Recurrence.YearlyPattern();
            ryp.StartDate = (DateTime)solletorTerminSerie["PatternStartDate"];

            if (!syncWorker.GetBoolean(solletorTerminSerie["NoEndDate"]))
            {
                if (!solletorTerminSerie["PatternEndDate"].ToString().Equals("30.12.1899 00:00:00"))
                {
                    ryp.EndDate = (DateTime)solletorTerminSerie["PatternEndDate"];
                }
                else
                {
                    ryp.NumberOfOccurrences = (int)solletorTerminSerie["Occurrences"];
                }
            }
            // Together with Month below, this fixes a date such as the 15th of the month in
            // MonthOfYear every year.
            ryp.DayOfMonth = (int)solletorTerminSerie["DayOfMonth"];

            // MonthOfYear is unboxed directly to the EWS Month enum, so it must hold a boxed int
            // that follows Month's numbering, in which January is 1.
            Microsoft.Exchange.WebServices.Data.Month month = (Microsoft.Exchange.WebServices.Data.Month)solletorTerminSerie["MonthOfYear"];
            ryp.Month = month;

            return ryp;
        }

        /// <summary>
        /// Builds a relative yearly pattern such as "the last Friday in March", with the same end
        /// rules as the yearly pattern.
        /// </summary>
        private Recurrence.RelativeYearlyPattern SetPatternYearNth(DataRow solletorTerminSerie)
        {
            Recurrence.RelativeYearlyPattern rmp = new Recurrence.RelativeYearlyPattern();
            rmp.StartDate = (DateTime)solletorTerminSerie["PatternStartDate"];

            if (!syncWorker.GetBoolean(solletorTerminSerie["NoEndDate"]))
            {
                if (!solletorTerminSerie["PatternEndDate"].ToString().Equals("30.12.1899 00:00:00"))
                {
                    rmp.EndDate = (DateTime)solletorTerminSerie["PatternEndDate"];
                }
                else
                {
                    rmp.NumberOfOccurrences = (int)solletorTerminSerie["Occurrences"];
                }
            }

            // The mask is matched as one exact value here too; a combination not listed leaves
            // DayOfTheWeek unset.
            Int32 solletorTage = Convert.ToInt32(solletorTerminSerie["DayOfWeekMask"].ToString());
            switch ((SOLLETORTage)solletorTage)
            {
                case SOLLETORTage.Sonntag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Sunday;
                    break;

                case SOLLETORTage.Montag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Monday;
                    break;

                case SOLLETORTage.Dienstag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Tuesday;
                    break;

                case SOLLETORTage.Mittwoch:
                    rmp.DayOfTheWeek = DayOfTheWeek.Wednesday;
                    break;

                case SOLLETORTage.Donnerstag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Thursday;
                    break;

                case SOLLETORTage.Freitag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Friday;
                    break;

                case SOLLETORTage.Wochentag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Weekday;
                    break;

                case SOLLETORTage.Samstag:
                    rmp.DayOfTheWeek = DayOfTheWeek.Saturday;
                    break;

                case SOLLETORTage.Wochenende:
                    rmp.DayOfTheWeek = DayOfTheWeek.WeekendDay;
                    break;

                case SOLLETORTage.AlleTage:
                    rmp.DayOfTheWeek = DayOfTheWeek.Day;
                    break;
            }

            //Das Prefix bei SOLLETOR Instant ist ein -1 zum Outlook
            rmp.DayOfTheWeekIndex = (DayOfTheWeekIndex)((int)solletorTerminSerie["Instance"] - 1);

            // The same unboxing rule as in the yearly pattern applies; the month is set after the
            // weekday and index, which do not depend on it.
            Microsoft.Exchange.WebServices.Data.Month month = (Microsoft.Exchange.WebServices.Data.Month)solletorTerminSerie["MonthOfYear"];
            rmp.Month = month;

            return rmp;
        }

        #endregion Recurrence

        /// <summary>
        /// Prüft den SOLLETOR Termin-Serien Date Namens: DeletedOccurrences und ModifiedOccurrences auf Gleichheit mit EX
        /// Sonst von SOLLETOR zu EX kopieren und upload to Exchange!
        /// </summary>
        /// <param name="solletorTermin"></param>
        /// <param name="exTermin"></param>
        /// <param name="dsTerminAusnahmen"></param>
        /// <returns></returns>
        private Boolean CleanOccurrencesBySOLLETOR(DataRow solletorTermin, Appointment exTermin, DataSet dsTerminAusnahmen)
        {
            //Ergebnis Variable
            Boolean update2SOLLETOR = false;

            //Anzahl der DeletedOccurrences und ModifiedOccurrences
            Int32 exDeletedOccs = (exTermin.DeletedOccurrences != null) ? exTermin.DeletedOccurrences.Count : 0;
            // A missing collection counts as zero occurrences, so the totals below can be added
            // without null checks.
            Int32 exModifiedOccs = (exTermin.ModifiedOccurrences != null) ? exTermin.ModifiedOccurrences.Count : 0;

            //Anzahl der SOLLETOR Gelöscht und nicht Gelöscht Termine
            Int32 solletorDeletedOccs = dsTerminAusnahmen.Tables[tableTerminAusnahmen].Select("Deleted=true").Length;
            // The exception rows are counted by their Deleted flag, which the lookups below also
            // use to tell deletions from modifications.
            Int32 solletorModifiedOccs = dsTerminAusnahmen.Tables[tableTerminAusnahmen].Select("Deleted=false").Length;

            //Anzahl aus EX und SOLLETOR sind gleich null dann konnte der Termin Exception nicht vergliechen werden
            if ((exDeletedOccs + exModifiedOccs).Equals(0) && dsTerminAusnahmen.Tables[tableTerminAusnahmen].Rows.Count.Equals(0)) { return update2SOLLETOR; }

            //Wenn EX DeletedOcc vorhanden ist
            if (exDeletedOccs > 0)
            {
                //Ex in der SOLLETOR Datenbak vorhanden
                foreach (DeletedOccurrenceInfo item in exTermin.DeletedOccurrences)
                {
                    // Each Exchange deletion needs a row with Deleted=true whose OriginalDate
                    // matches the OriginalStart text; the first deletion without such a row sets
                    // the result and ends the loop.
                    String findThis = "Deleted=true and OriginalDate='" + item.OriginalStart.ToString() + "'";
                    // The lookup depends on DateTime.ToString() producing text that the DataTable
                    // filter can compare with the OriginalDate column.
                    if (dsTerminAusnahmen.Tables[tableTerminAusnahmen].Select(findThis).Length < 1)
                    {
                        update2SOLLETOR = true;
                        break;
                    }
                }
            }

            // Modified occurrences are checked only when every deletion was found, so at most one
            // mismatch is needed to decide the result.
            if (!update2SOLLETOR)
            {
                //Wenn EX Modified vorhanden ist
                if (exModifiedOccs > 0)
                {
                    //Ex in der SOLLETOR Datenbak vorhanden
                    foreach (OccurrenceInfo item in exTermin.ModifiedOccurrences)
                    {
                        // Each modified occurrence needs a non-deleted row with the same
                        // OriginalDate.
                        String findThis = "Deleted=false and OriginalDate='" + item.OriginalStart.ToString() + "'";
                        if (dsTerminAusnahmen.Tables[tableTerminAusnahmen].Select(findThis).Length < 1)
                        {
                            update2SOLLETOR = true;
                            break;
                        }
                    }
                }
            }

            //Notwendig da Modified abweichungen nicht nachgezogen werden
            if (update2SOLLETOR)
            {
                // On a mismatch the recurrence on the Exchange item is set to null and the item is
                // uploaded, so the exceptions can be rebuilt from SOLLETOR.
                exTermin.Recurrence = null;
                TryUpdateAppointment(exTermin);
            }

            // True only when some Exchange occurrence had no matching row; extra SOLLETOR
            // exception rows without an Exchange counterpart alone still return false.
            return update2SOLLETOR;
        }
    }

    #endregion TSyncTermin
}
