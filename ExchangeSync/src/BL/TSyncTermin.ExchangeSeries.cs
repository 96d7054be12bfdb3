/*
 * Copies the recurrence of an Exchange appointment into a series row of the local TerminSerie
 * table, and keeps the local exception rows in line with the occurrences Exchange reports as
 * deleted or modified. HandleEXTerminSerie loads or creates the series row keyed by the shared
 * terminSerieLink field and fills it from the appointment's pattern. When the pattern kind
 * changes, it first wipes stored exceptions through DeleteSOLLETORAusnahmen, and it calls
 * HandleEXAusnahmen before the row is saved. CleanOccurrencesByExchange works the other way: it
 * drops local exception rows that Exchange no longer lists. When a modified one goes, it also
 * clears the caller's linked appointment rows.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Microsoft.Exchange.WebServices.Data;
using Shared.DA.Common;
using Shared.DA.Evviren;

namespace ExchangeSync.BL
{
    public partial class TSyncTermin
    {
        //Methoden, Variablen und Eigenschaften

        private Guid HandleEXTerminSerie(DataRow solletorTermin, Appointment exTermin)
        {
            // Returns the series key read from the appointment row's TerminSerieLink, and leaves
            // it in the terminSerieLink field for other members. After any exception both the
            // field and the return value become Guid.Empty.
            var interval = 1;
            try
            {
                var dsSolletorTerminSerieUpdate = new DataSet();
                DataRow drSolletorTerminSerieData;
                var bMod = false;
                // Fallback pattern end for series whose Exchange pattern has no end date. It is
                // built by GetTerminEnde from the same base date string used for the stored times
                // of day, with a "00:00" argument.
                var maxEnddatum = GetTerminEnde("30.12.1899 00:00:00", "00:00");
                // new Guid throws on text that is not a GUID, including the empty text of a
                // DBNull. That exception ends in the catch block below, so the method returns
                // Guid.Empty.
                terminSerieLink = new Guid(solletorTermin["TerminSerieLink"].ToString());
                // The loaded dataset also serves as the container for the later update, so a new
                // row has to be created from its table to share the schema.
                dsSolletorTerminSerieUpdate = DATerminSerie.SelectByAutoRel(SqlEnum.SELECT_NORMAL, null, terminSerieLink);

                // Exactly one stored row means update in place. Any other count, including zero,
                // leads to building a new row.
                bMod = (dsSolletorTerminSerieUpdate.Tables[tableTerminSerie].Rows.Count == 1);

                if (bMod)
                {
                    drSolletorTerminSerieData = dsSolletorTerminSerieUpdate.Tables[tableTerminSerie].Rows[0];
                }
                else
                {
                    drSolletorTerminSerieData = dsSolletorTerminSerieUpdate.Tables[tableTerminSerie].NewRow();
                }

                drSolletorTerminSerieData.BeginEdit();
                // CurrentUser is cleared on every save of the series row, whether new or updated.
                drSolletorTerminSerieData["CurrentUser"] = string.Empty;

                if (!bMod)
                {
                    // Creation fields are written only for a new row, so an update keeps the
                    // original creator and creation time.
                    drSolletorTerminSerieData["AutoRel"] = terminSerieLink;
                    drSolletorTerminSerieData["StandortID"] = solletorTermin["StandortID"];
                    drSolletorTerminSerieData["CreateDate"] = exTermin.DateTimeCreated.ToString("yyyy-MM-dd HH:mm:ss");
                    drSolletorTerminSerieData["CreateUser"] = currentUser.personSync.ToString();
                    // TerminLink points back to the source appointment only when its AutoRel
                    // passes IsValidDataSetID. Otherwise Guid.Empty is stored.
                    if (syncWorker.IsValidDataSetID(solletorTermin["AutoRel"].ToString()))
                    {
                        drSolletorTerminSerieData["TerminLink"] = solletorTermin["AutoRel"];
                    }
                    else
                    {
                        drSolletorTerminSerieData["TerminLink"] = Guid.Empty;
                    }
                }

                drSolletorTerminSerieData["LastChangeDate"] = exTermin.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss");
                drSolletorTerminSerieData["LastChangeUser"] = currentUser.personSync.ToString();

                // Person takes the synced user's person, while the Create and LastChange user
                // columns take personSync. Geloescht is reset to false on every sync, so a series
                // flagged as deleted locally is revived here.
                drSolletorTerminSerieData["Person"] = currentUser.person.ToString();
                drSolletorTerminSerieData["Geloescht"] = false;
                // Only the HH:mm part of the Exchange start is passed on, paired with the fixed
                // base date string. The series row therefore stores a time of day, while the
                // pattern's own start date goes to PatternStartDate.
                drSolletorTerminSerieData["StartTime"] = GetTerminStart("30.12.1899 00:00:00", exTermin.Start.ToString("HH:mm"));
                // EndTime is derived from the StartTime just stored and the duration in whole
                // minutes through GetTerminEnde. It is then cut to HH:mm and anchored on the same
                // base date as StartTime.
                drSolletorTerminSerieData["EndTime"] = GetTerminStart("30.12.1899 00:00:00",GetTerminEnde(drSolletorTerminSerieData["StartTime"], Convert.ToInt32(exTermin.Duration.TotalMinutes).ToString()).ToString("HH:mm"));
                // Convert.ToInt32 rounds TotalMinutes to the nearest whole minute, with ties going
                // to the even value.
                drSolletorTerminSerieData["Duration"] = Convert.ToInt32(exTermin.Duration.TotalMinutes);

                // The pattern kind is read from the runtime type name. The EWS pattern classes are
                // nested in Recurrence, so their names carry a '+' before the class name.
                // Searching with the '+' keeps "+MonthlyPattern" from matching
                // RelativeMonthlyPattern, and likewise for the yearly pair. A type matching none
                // of the six leaves the pattern columns as they were, and a null Recurrence throws
                // into the catch block.
                if ((exTermin.Recurrence).GetType().ToString().Contains("+DailyPattern"))
                {
                    // Check whether all occurreces must be deleted!
                    if (drSolletorTerminSerieData["RecurrenceType"].ToString() != SOLLETORRecurrenceTypes.Daily.ToString("d"))
                    {
                        // The stored type is compared as text with the enum's numeric form. When
                        // they differ, the stored exceptions are removed and saved immediately,
                        // before the new pattern is written. This deletion stays even if the
                        // series save later fails.
                        DeleteSOLLETORAusnahmen(solletorTermin);
                    }

                    drSolletorTerminSerieData["RecurrenceType"] = SOLLETORRecurrenceTypes.Daily;
                    Recurrence.DailyPattern daily = new Recurrence.DailyPattern();
                    daily = (Recurrence.DailyPattern)exTermin.Recurrence;
                    drSolletorTerminSerieData["PatternStartDate"] = daily.StartDate;
                    interval = daily.Interval;
                    try
                    {
                        // If assigning PatternInterval throws, the interval goes into the Interval
                        // column instead, but only for an existing row, so a new row then keeps no
                        // interval. Every pattern block below repeats this rule.
                        drSolletorTerminSerieData["PatternInterval"] = daily.Interval;
                    }
                    catch
                    {
                        if (bMod)
                            drSolletorTerminSerieData["Interval"] = daily.Interval;
                    }
                    // The Exchange end date is used only when the pattern has an end and the date
                    // is set. A count-limited or open-ended series gets maxEnddatum, and NoEndDate
                    // and Occurrences below tell those two apart.
                    drSolletorTerminSerieData["PatternEndDate"] = (daily.HasEnd & daily.EndDate.HasValue) ? daily.EndDate : maxEnddatum;
                }

                if ((exTermin.Recurrence).GetType().ToString().Contains("+WeeklyPattern"))
                {
                    // Check whether all occurreces must be deleted!
                    if (drSolletorTerminSerieData["RecurrenceType"].ToString() != SOLLETORRecurrenceTypes.Weekly.ToString("d"))
                    {
                        DeleteSOLLETORAusnahmen(solletorTermin);
                    }

                    drSolletorTerminSerieData["RecurrenceType"] = SOLLETORRecurrenceTypes.Weekly;
                    Recurrence.WeeklyPattern weekly = new Recurrence.WeeklyPattern();
                    weekly = (Recurrence.WeeklyPattern)exTermin.Recurrence;
                    drSolletorTerminSerieData["PatternStartDate"] = weekly.StartDate;

                    Byte patternmask = (Byte)0;
                    // Weekend adds Sunday and Saturday, Weekday adds Monday to Friday, and Day
                    // adds all seven. Each block adds its flag at most once, so the sum equals a
                    // bitwise OR as long as the SOLLETORTage values are distinct bits.
                    if ((weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Sunday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Weekend.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Day.ToString())))
                    {
                        // string.Contains is ordinal and case-sensitive, so the name Day does not
                        // match inside Sunday or Weekday. An empty day collection leaves the mask
                        // at 0.
                        patternmask = (Byte)(patternmask + Convert.ToByte(SOLLETORTage.Sonntag));
                    }

                    if ((weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Monday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Weekday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Day.ToString())))
                    {
                        patternmask = (Byte)(patternmask + Convert.ToByte(SOLLETORTage.Montag));
                    }

                    if ((weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Tuesday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Weekday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Day.ToString())))
                    {
                        patternmask = (Byte)(patternmask + Convert.ToByte(SOLLETORTage.Dienstag));
                    }

                    if ((weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Wednesday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Weekday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Day.ToString())))
                    {
                        patternmask = (Byte)(patternmask + Convert.ToByte(SOLLETORTage.Mittwoch));
                    }

                    if ((weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Thursday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Weekday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Day.ToString())))
                    {
                        patternmask = (Byte)(patternmask + Convert.ToByte(SOLLETORTage.Donnerstag));
                    }

                    if ((weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Friday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Weekday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Day.ToString())))
                    {
                        patternmask = (Byte)(patternmask + Convert.ToByte(SOLLETORTage.Freitag));
                    }

                    if ((weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Saturday.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Weekend.ToString()))
                        || (weekly.DaysOfTheWeek.ToString().Contains(DayOfTheWeek.Day.ToString())))
                    {
                        patternmask = (Byte)(patternmask + Convert.ToByte(SOLLETORTage.Samstag));
                    }

                    // Example: a series on Monday, Wednesday and Friday stores the sum of the
                    // Montag, Mittwoch and Freitag flags, each counted once.
                    drSolletorTerminSerieData["DayOfWeekMask"] = patternmask;
                    interval = weekly.Interval;
                    try
                    {
                        drSolletorTerminSerieData["PatternInterval"] = weekly.Interval;
                    }
                    catch
                    {
                        if (bMod)
                            drSolletorTerminSerieData["Interval"] = weekly.Interval;
                    }
                    drSolletorTerminSerieData["PatternEndDate"] = (weekly.HasEnd & weekly.EndDate.HasValue) ? weekly.EndDate : maxEnddatum;
                }

                if ((exTermin.Recurrence).GetType().ToString().Contains("+MonthlyPattern"))
                {
                    // Check whether all occurreces must be deleted!
                    if (drSolletorTerminSerieData["RecurrenceType"].ToString() != SOLLETORRecurrenceTypes.Monthly.ToString("d"))
                    {
                        DeleteSOLLETORAusnahmen(solletorTermin);
                    }

                    drSolletorTerminSerieData["RecurrenceType"] = SOLLETORRecurrenceTypes.Monthly;

                    Recurrence.MonthlyPattern monthly = new Recurrence.MonthlyPattern();
                    monthly = (Recurrence.MonthlyPattern)exTermin.Recurrence;
                    drSolletorTerminSerieData["PatternStartDate"] = monthly.StartDate;
                    // Monthly patterns store the fixed day of the month. Instance and MonthOfYear
                    // are not written in this branch.
                    drSolletorTerminSerieData["DayOfMonth"] = monthly.DayOfMonth;
                    interval = monthly.Interval;
                    try
                    {
                        drSolletorTerminSerieData["PatternInterval"] = monthly.Interval;
                    }
                    catch
                    {
                        if (bMod)
                            drSolletorTerminSerieData["Interval"] = monthly.Interval;
                    }
                    drSolletorTerminSerieData["PatternEndDate"] = (monthly.HasEnd & monthly.EndDate.HasValue) ? monthly.EndDate : maxEnddatum;
                }

                if ((exTermin.Recurrence).GetType().ToString().Contains("+RelativeMonthlyPattern"))
                {
                    // Check whether all occurreces must be deleted!
                    if (drSolletorTerminSerieData["RecurrenceType"].ToString() != SOLLETORRecurrenceTypes.MonthNt.ToString("d"))
                    {
                        DeleteSOLLETORAusnahmen(solletorTermin);
                    }

                    drSolletorTerminSerieData["RecurrenceType"] = SOLLETORRecurrenceTypes.MonthNt;

                    Recurrence.RelativeMonthlyPattern relmonthly = new Recurrence.RelativeMonthlyPattern();
                    relmonthly = (Recurrence.RelativeMonthlyPattern)exTermin.Recurrence;
                    drSolletorTerminSerieData["PatternStartDate"] = relmonthly.StartDate;
                    // EWS numbers DayOfTheWeekIndex from First as 0 to Last as 4, so adding one
                    // stores First as 1 and Last as 5.
                    drSolletorTerminSerieData["Instance"] = (((int)relmonthly.DayOfTheWeekIndex) + 1);
                    // Unlike the weekly sum, a single flag is stored. Single days map to their own
                    // SOLLETORTage value, and the grouped values map to Wochentag, Wochenende and
                    // AlleTage. Without a default branch, an unlisted value leaves DayOfWeekMask
                    // unchanged.
                    switch (relmonthly.DayOfTheWeek)
                    {
                        case DayOfTheWeek.Sunday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Sonntag;
                            break;
                        case DayOfTheWeek.Monday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Montag;
                            break;
                        case DayOfTheWeek.Tuesday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Dienstag;
                            break;
                        case DayOfTheWeek.Wednesday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Mittwoch;
                            break;
                        case DayOfTheWeek.Thursday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Donnerstag;
                            break;
                        case DayOfTheWeek.Friday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Freitag;
                            break;
                        case DayOfTheWeek.Weekday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Wochentag;
                            break;
                        case DayOfTheWeek.Saturday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Samstag;
                            break;
                        case DayOfTheWeek.Weekend:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Wochenende;
                            break;
                        case DayOfTheWeek.Day:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.AlleTage;
                            break;
                    }
                    interval = relmonthly.Interval;
                    try
                    {
                        drSolletorTerminSerieData["PatternInterval"] = relmonthly.Interval;
                    }
                    catch
                    {
                        if (bMod)
                            drSolletorTerminSerieData["Interval"] = relmonthly.Interval;
                    }
                    drSolletorTerminSerieData["PatternEndDate"] = (relmonthly.HasEnd & relmonthly.EndDate.HasValue) ? relmonthly.EndDate : maxEnddatum;
                }

                if ((exTermin.Recurrence).GetType().ToString().Contains("+YearlyPattern"))
                {
                    // Check whether all occurreces must be deleted!
                    if (drSolletorTerminSerieData["RecurrenceType"].ToString() != SOLLETORRecurrenceTypes.Yearly.ToString("d"))
                    {
                        DeleteSOLLETORAusnahmen(solletorTermin);
                    }

                    drSolletorTerminSerieData["RecurrenceType"] = SOLLETORRecurrenceTypes.Yearly;
                    Recurrence.YearlyPattern yearly = new Recurrence.YearlyPattern();
                    yearly = (Recurrence.YearlyPattern)exTermin.Recurrence;
                    drSolletorTerminSerieData["PatternStartDate"] = yearly.StartDate;
                    drSolletorTerminSerieData["DayOfMonth"] = yearly.DayOfMonth;
                    // MonthOfYear takes the numeric value of the EWS Month enum.
                    drSolletorTerminSerieData["MonthOfYear"] = ((int)yearly.Month);
                    // No interval is read from the yearly pattern, so yearly series always store
                    // an interval of 1.
                    interval = 1;
                    try
                    {
                        drSolletorTerminSerieData["PatternInterval"] = 1;
                    }
                    catch
                    {
                        if (bMod)
                            drSolletorTerminSerieData["Interval"] = 1;
                    }
                    drSolletorTerminSerieData["PatternEndDate"] = (yearly.HasEnd & yearly.EndDate.HasValue) ? yearly.EndDate : maxEnddatum;
                }

                if ((exTermin.Recurrence).GetType().ToString().Contains("+RelativeYearlyPattern"))
                {
                    // Check whether all occurreces must be deleted!
                    if (drSolletorTerminSerieData["RecurrenceType"].ToString() != SOLLETORRecurrenceTypes.YearNth.ToString("d"))
                    {
                        DeleteSOLLETORAusnahmen(solletorTermin);
                    }

                    drSolletorTerminSerieData["RecurrenceType"] = SOLLETORRecurrenceTypes.YearNth;

                    Recurrence.RelativeYearlyPattern relyearly = new Recurrence.RelativeYearlyPattern();
                    relyearly = (Recurrence.RelativeYearlyPattern)exTermin.Recurrence;
                    drSolletorTerminSerieData["PatternStartDate"] = relyearly.StartDate;
                    // Same mapping as the relative monthly branch: First becomes 1 and Last
                    // becomes 5.
                    drSolletorTerminSerieData["Instance"] = (((int)relyearly.DayOfTheWeekIndex) + 1);
                    switch (relyearly.DayOfTheWeek)
                    {
                        case DayOfTheWeek.Sunday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Sonntag;
                            break;
                        case DayOfTheWeek.Monday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Montag;
                            break;
                        case DayOfTheWeek.Tuesday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Dienstag;
                            break;
                        case DayOfTheWeek.Wednesday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Mittwoch;
                            break;
                        case DayOfTheWeek.Thursday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Donnerstag;
                            break;
                        case DayOfTheWeek.Friday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Freitag;
                            break;
                        case DayOfTheWeek.Weekday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Wochentag;
                            break;
                        case DayOfTheWeek.Saturday:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Samstag;
                            break;
                        case DayOfTheWeek.Weekend:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.Wochenende;
                            break;
                        case DayOfTheWeek.Day:
                            drSolletorTerminSerieData["DayOfWeekMask"] = SOLLETORTage.AlleTage;
                            break;
                    }
                    drSolletorTerminSerieData["MonthOfYear"] = ((int)relyearly.Month);
                    interval = 1;
                    try
                    {
                        drSolletorTerminSerieData["PatternInterval"] = 1;
                    }
                    catch
                    {
                        if (bMod)
                            drSolletorTerminSerieData["Interval"] = 1;
                    }
                    drSolletorTerminSerieData["PatternEndDate"] = (relyearly.HasEnd & relyearly.EndDate.HasValue) ? relyearly.EndDate : maxEnddatum;
                }

                // NoEndDate is true only when Exchange gives neither an end date nor an occurrence
                // count. Example: a series limited to 5 occurrences without an end date stores
                // NoEndDate false, Occurrences 5 and PatternEndDate maxEnddatum.
                drSolletorTerminSerieData["NoEndDate"] = (!exTermin.Recurrence.EndDate.HasValue & !exTermin.Recurrence.NumberOfOccurrences.HasValue);
                // Without an occurrence count from Exchange, Occurrences defaults to 10.
                drSolletorTerminSerieData["Occurrences"] = (exTermin.Recurrence.NumberOfOccurrences.HasValue) ? exTermin.Recurrence.NumberOfOccurrences : 10;
                drSolletorTerminSerieData["Regenerate"] = false;

                //Nachschauen ob es Ausnahmetermine gibt
                if (isDeletedOccurrence == null)
                {
                    // Exceptions are synchronized only while the isDeletedOccurrence field is
                    // null, and this runs before the series row is saved.
                    HandleEXAusnahmen(solletorTermin, exTermin);
                }

                if (!bMod)
                {
                    // A new row joins the table only now, after every column has been filled.
                    dsSolletorTerminSerieUpdate.Tables[tableTerminSerie].Rows.Add(drSolletorTerminSerieData);
                }

                drSolletorTerminSerieData.EndEdit();
                if (dsSolletorTerminSerieUpdate.HasChanges())
                {
                    // The same data-access method, called with SELECT_UPDATE and the loaded
                    // dataset, writes the pending insert or update.
                    DATerminSerie.SelectByAutoRel(SqlEnum.SELECT_UPDATE, dsSolletorTerminSerieUpdate, Guid.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged as FailureAudit, marks the whole appointment sync as
                // failed and makes the method return Guid.Empty.
                syncLogger.Log(currentUser, "[HandleEXTerminSerie]", ex, string.Empty, EventLogEntryType.FailureAudit);
                syncTerminSuccess = false;
                terminSerieLink = Guid.Empty;
            }
            return terminSerieLink;
        }

        /// <summary>
        /// Removes every stored exception of the appointment's series from the TerminAusnahmen
        /// table and saves that at once. It then flags the series' already downloaded exception
        /// appointments in the user's in-memory dsTermine as Geloescht, without saving dsTermine
        /// here.
        /// </summary>
        private void DeleteSOLLETORAusnahmen(DataRow solletorTermin)
        {
            var dsSolletorTerminAusnahmenUpdate = new DataSet();
            // Loads through Select with Guid.Empty and narrows to the series afterwards in memory
            // with DataTable.Select.
            dsSolletorTerminAusnahmenUpdate = DATerminAusnahmen.Select(SqlEnum.SELECT_NORMAL, null, Guid.Empty);

            // The filter compares TerminSerieLink with the key text in quotes, as in
            // TerminSerieLink='<key>'.
            var strFilter = string.Format("{0}='{1}'", "TerminSerieLink", solletorTermin["TerminSerieLink"].ToString());
            var drSolletorTerminAusnahmeData = dsSolletorTerminAusnahmenUpdate.Tables[tableTerminAusnahmen].Select(strFilter);
            foreach (var dr in drSolletorTerminAusnahmeData)
            {
                // Delete only marks a loaded row as Deleted. The rows leave the database with the
                // SELECT_UPDATE call that follows.
                dr.Delete();
            }
            DATerminAusnahmen.Select(SqlEnum.SELECT_UPDATE, dsSolletorTerminAusnahmenUpdate, Guid.Empty);

            //Werden dadurch auch bereits runtergeladene Ausnahme-Tremine aus der Admin-DS entfernt.
            strFilter = string.Format("{0}='{1}' and {2}=true ", "TerminSerieLink", solletorTermin["TerminSerieLink"], "TerminSerieAusnahme");
            // Only rows flagged TerminSerieAusnahme are touched, so regular appointments that
            // share the series link stay.
            drSolletorTerminAusnahmeData = currentUser.dsTermine.Tables[tableTermine].Select(strFilter);

            foreach (var dr in drSolletorTerminAusnahmeData)
            {
                // This flag is set only in memory. Persisting it is left to whoever later saves
                // dsTermine.
                dr["Geloescht"] = true;
            }
        }

        /// <summary>
        /// Legt per Referenz die zu löschenden Zeilen in dsSolletorTermin fest
        /// </summary>
        /// <param name="solletorTermin"></param>
        /// <param name="exTermin"></param>
        /// <param name="dsRefAusnahmeTermine"></param>
        private void CleanOccurrencesByExchange(DataRow solletorTermin, Appointment exTermin, DataSet dsRefAusnahmeTermine)
        {
            //Ausnahmetemine aus SOLLETOR herauslöschen, falls es diese in Exchange nicht mehr gibt;
            //und dazugehörige Einträge in Termin-Tabelle löschen, falls dadurch die RecurrenceExceptionTermine nicht mehr vorhanden sind.

            var EXSerialLink = Guid.Empty;

            // Runs only when TerminSerieLink parses to a non-empty GUID. Otherwise nothing is
            // loaded, deleted or saved, not even dsRefAusnahmeTermine.
            if ((Guid.TryParse(solletorTermin["TerminSerieLink"].ToString(), out EXSerialLink)) & (EXSerialLink != Guid.Empty))
            {
                var dsSolletorAusnahmeTerminUpdate = new DataSet();
                dsSolletorAusnahmeTerminUpdate = DATerminAusnahmen.SelectBySerialAppointmentLink(SqlEnum.SELECT_NORMAL, null, EXSerialLink);

                // The series' exception rows are split by their Deleted flag, and each group is
                // matched against the matching Exchange collection below.
                var deletedTable = dsSolletorAusnahmeTerminUpdate.Tables[tableTerminAusnahmen].Select("Deleted=true");
                var modifiedTable = dsSolletorAusnahmeTerminUpdate.Tables[tableTerminAusnahmen].Select("Deleted=false");

                // Null occurrence collections from Exchange count as zero, so the loops can test
                // counts instead of nulls.
                var bExDelOccCount = (exTermin.DeletedOccurrences != null) ? exTermin.DeletedOccurrences.Count : 0;
                var bExModOccCount = (exTermin.ModifiedOccurrences != null) ? exTermin.ModifiedOccurrences.Count : 0;
                var bDelete = false;
                // bCleanUsed starts true only if Exchange reports no exceptions at all while local
                // rows of both kinds exist. It is also raised later whenever a modified row is
                // removed.
                var bCleanUsed = bExDelOccCount == 0 && bExModOccCount == 0 && deletedTable.Length != 0 && modifiedTable.Length != 0;

                foreach (var drFlag in deletedTable)
                {
                    // A deleted-occurrence row is removed when Exchange lists no deleted
                    // occurrences, or none whose OriginalStart date equals its OriginalDate.
                    // Equals matches only a DateTime at exactly that midnight. Example: with local
                    // rows for dates A and B and Exchange deleting only A, row B is removed and
                    // row A kept.
                    bDelete = bExDelOccCount == 0;
                    if (bDelete == false)
                    {
                        bDelete = true;
                        foreach (var occInfo in exTermin.DeletedOccurrences)
                        {
                            if (drFlag["OriginalDate"].Equals(occInfo.OriginalStart.Date))
                            {
                                bDelete = false;
                                break;
                            }
                        }
                    }
                    if (bDelete)
                        drFlag.Delete();
                }

                foreach (var drFlag in modifiedTable)
                {
                    // A modified row is kept when Exchange still lists a modified occurrence with
                    // its date. Failing that, it is also kept when Exchange lists a deleted
                    // occurrence with its date. Otherwise it is removed and bCleanUsed is set.
                    // Example: with local rows X, Y and Z, where Exchange modified X and deleted
                    // Y, X and Y stay and Z goes.
                    bDelete = false;
                    bDelete = bExModOccCount == 0;
                    if (bDelete == false)
                    {
                        bDelete = true;
                        foreach (var occInfo in exTermin.ModifiedOccurrences)
                        {
                            if (drFlag["OriginalDate"].Equals(occInfo.OriginalStart.Date))
                            {
                                bDelete = false;
                                break;
                            }
                        }
                    }
                    // The second search covers an occurrence that Exchange now reports as deleted
                    // rather than modified.
                    if ((bDelete) && (bExDelOccCount > 0))
                    {
                        foreach (var occInfo in exTermin.DeletedOccurrences)
                        {
                            if (drFlag["OriginalDate"].Equals(occInfo.OriginalStart.Date))
                            {
                                bDelete = false;
                                break;
                            }
                        }
                    }
                    if (bDelete)
                    {
                        bCleanUsed = true;
                        drFlag.Delete();
                    }
                }

                // When cleaning is triggered, every row of the caller's Termine table in
                // dsRefAusnahmeTermine is marked deleted, not only the rows for the removed dates.
                // Which rows that dataset holds depends on the caller.
                if (bCleanUsed)
                {
                    foreach (DataRow dr in dsRefAusnahmeTermine.Tables[tableTermine].Rows)
                    {
                        dr.Delete();
                    }
                }

                // Appointment rows are written before the exception rows, and each dataset is
                // saved only if it has pending changes.
                if (dsRefAusnahmeTermine.HasChanges())
                {
                    DATermine.Select(SqlEnum.SELECT_UPDATE, dsRefAusnahmeTermine, Guid.Empty);
                }

                if (dsSolletorAusnahmeTerminUpdate.HasChanges())
                {
                    DATerminAusnahmen.Select(SqlEnum.SELECT_UPDATE, dsSolletorAusnahmeTerminUpdate, Guid.Empty);
                }
            }
        }
    }
};
