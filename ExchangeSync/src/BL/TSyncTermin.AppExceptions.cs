/*
 * Reconciles the stored exceptions of a recurring SOLLETOR appointment with the occurrences of its
 * Exchange series. The exception rows for the series link are loaded first. Each row's TerminLink
 * is remapped to the AutoRel of the appointment found by predecessor link, when exactly one is
 * found. Exchange occurrences are then walked by index up to the last exception date, and each
 * occurrence whose original date matches an exception is deleted or refreshed. Once enough
 * occurrences have been deleted, the SOLLETOR master is deleted too, using the class state shared
 * by the partial class (termineView, syncWorker, syncLogger, currentUser, noOccurencesExists).
 */
using System;
using System.Diagnostics;
using System.Data;
using Microsoft.Exchange.WebServices.Data;
using Shared.DA.Common;
using Shared.DA.Evviren;
using System.DirectoryServices;
using Shared.DA.DataFactory;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Klasse TSyncTermin, stellt alle benötigten Funktionen für einen Terminabgleich                                                      
    /// zwischen dem Exchange-/Outlook- und RetterApp-Programm zur Verfügung.                                                               
    /// </summary>
    public partial class TSyncTermin
    {
        /// <summary>
        /// Handle SOLLETOR-Ausnahmen
        /// </summary>
        bool HandleSOLLETORAusnahmen(DataRow solletorTermin, Appointment exTermin, bool CheckRecurrence = false)
        {
            // If TerminSerieLink is missing or unparsable, TryParse leaves AutoRel as Guid.Empty,
            // so the early return below treats the appointment as not part of a series.
            Guid AutoRel;
            Guid.TryParse(solletorTermin["TerminSerieLink"].ToString(), out AutoRel);
            // Non-series appointments and appointments that are themselves exceptions need no
            // occurrence handling and report success.
            if (AutoRel == Guid.Empty || syncWorker.GetBoolean(solletorTermin["TerminSerieAusnahme"])) return true;

            bool bResult = false;
            DateTime dexAusnahme = new DateTime();
            DateTime dtLastOriginalDate = new DateTime();
            Appointment termin = null;

            // PropertySet anlehnen ...
            CalendarView cvAusnahmen = new CalendarView(new DateTime(), new DateTime());
            // This assigns the same PropertySet instance, not a copy, so the two properties added
            // below also become part of termineView's set.
            cvAusnahmen.PropertySet = termineView.PropertySet;
            cvAusnahmen.PropertySet.Add(AppointmentSchema.OriginalStart);
            cvAusnahmen.PropertySet.Add(AppointmentSchema.AppointmentType);

            // Ausnahmen der Terminserie laden ...
            DataSet dsAusnahmen = new DataSet();
            // The rows for this series are loaded only from the current-year data.
            dsAusnahmen = DATerminAusnahmen.SelectBySerialAppointmentLink(SqlEnum.CurrentYear, null, AutoRel);

            //  ... Exchange-Termin laden ...
            TryLoadAppointment(exTermin);
            //  ... prüfe bestehende Ausnahmen an Hand von SOLLETOR und lösche bzw. aktualisiere diese ...
            if (CheckRecurrence)
            {
                // Returns false when cleaning by SOLLETOR has already taken care of the occurrences, so
                // they are not processed a second time.
                if (CleanOccurrencesBySOLLETOR(solletorTermin, exTermin, dsAusnahmen))
                    return false;
            }

            try
            {
                // BindToOccurrence uses 1-based occurrence indexes, so the walk starts at the
                // first occurrence.
                int itemIndex = 1;
                int iDeleteCount = 0;
                bool bHandleOccurences = true;

                StringList zdates = new StringList();
                // zdates, bAusnahmen and the table rows are parallel: index i in each refers to
                // the same exception row.
                bool[] bAusnahmen = new bool[dsAusnahmen.Tables[tableTerminAusnahmen].Rows.Count];

                Guid tmpAppLink = Guid.Empty;
                for (int i = 0; i < dsAusnahmen.Tables[tableTerminAusnahmen].Rows.Count; i++)
                {
                    zdates.Add(dsAusnahmen.Tables[tableTerminAusnahmen].Rows[i]["OriginalDate"].ToString());
                    // When TerminLink is not a valid Guid, tmpAppLink is Guid.Empty and the
                    // predecessor lookup runs with that value.
                    Guid.TryParse(dsAusnahmen.Tables[tableTerminAusnahmen].Rows[i]["TerminLink"].ToString(), out tmpAppLink);
                    
                    DataSet dsTermQuery = DATermine.SelectByPredecessorLink(SqlEnum.CurrentYear, null, tmpAppLink);
                    if (dsTermQuery != null)
                    {
                        Guid tmpAutoRel = Guid.Empty;
                        // The remap happens only for a unique successor and only in the in-memory
                        // DataSet; the changed TerminLink is read later when the linked SOLLETOR
                        // appointment is looked up.
                        if (dsTermQuery.Tables[tableTermine].Rows.Count == 1)
                        {
                            Guid.TryParse(dsTermQuery.Tables[tableTermine].Rows[0]["AutoRel"].ToString(), out tmpAutoRel);
                            if (tmpAutoRel != Guid.Empty)
                            {
                                dsAusnahmen.Tables[tableTerminAusnahmen].Rows[i].BeginEdit();
                                dsAusnahmen.Tables[tableTerminAusnahmen].Rows[i]["TerminLink"] = tmpAutoRel;
                                dsAusnahmen.Tables[tableTerminAusnahmen].Rows[i].EndEdit();
                            }
                        }
                    }

                    bAusnahmen[i] = syncWorker.GetBoolean(dsAusnahmen.Tables[tableTerminAusnahmen].Rows[i]["Deleted"]);
                    if (debugTermine)
                    {
                        string hashNo = dsAusnahmen.Tables[tableTerminAusnahmen].Rows[i]["AutoRel"].ToString();
                        string objOwner = currentUser.person;
                        string debugMsg = "TerminSerieAusnahme-Info Nr. " + (i + 1).ToString() + "\n" +
                                          "\t\tAutoRel: " + hashNo + "\n" +
                                          "\t\tOriginalDate: " + dsAusnahmen.Tables[tableTerminAusnahmen].Rows[i]["OriginalDate"].ToString() + "\n\n";
                        syncLogger.Log(currentUser, debugMsg, EventLogEntryType.Information);
                    }
                }

                //  Letzter der vorhandenen SOLLETOR-Ausnahmetermine wird als letztes Datum gewählt ... mit Stichtagstag wird der Zeitwert nachfolgend entfernt
                if (zdates.Count > 0)
                    dtLastOriginalDate = Convert.ToDateTime(zdates[zdates.Count - 1]);
                else
                    return bHandleOccurences;
                
                // dtLastOriginalDate holds the date of the last exception row in query order;
                // occurrences after that date end the walk.
                int iLimit = 0;
                // iLimit caps the walk at 1000 iterations, which is the only bound for series
                // whose NumberOfOccurrences is null when no error or late date stops it.
                while (bHandleOccurences && iLimit < 1000 )
                {
                    iLimit += 1;
                    try
                    {
                        // The occurrence is bound with the view's properties and then reloaded
                        // with cvAusnahmen's set so OriginalStart is available for the date
                        // comparison.
                        termin = Appointment.BindToOccurrence(BLRAGSync.WebService.EWSRR, exTermin.Id, itemIndex, termineView.PropertySet);
                        termin.Load(cvAusnahmen.PropertySet);

                        // Abbruch, wenn Termin nach letztem SOLLETOR-Ausnahmetermin liegt
                        bHandleOccurences = (termin.OriginalStart.Date <= dtLastOriginalDate.Date);

                        // Each occurrence is compared against every exception by date only; an
                        // occurrence originally starting at 09:00 matches an exception stored for
                        // 14:00 on the same day.
                        for (int zdNum = 0; zdNum < zdates.Count;  zdNum++ )
                        {
                            // The stored value went through ToString, so it is parsed back with
                            // the current culture.
                            dexAusnahme = Convert.ToDateTime(zdates[zdNum]);
                            
                            // An occurrence is deleted when the stored exception is marked
                            // deleted. Otherwise the linked SOLLETOR appointment decides whether it is
                            // deleted or refreshed.
                            if (termin.OriginalStart.Date == dexAusnahme.Date)
                                if (bAusnahmen[zdNum])
                                {
                                    // ... da ursprüngliches Datum gelöscht wurde, auch in EX löschen!
                                    if (debugTermine)
                                    {
                                        string exSubject = (string.IsNullOrEmpty(exTermin.Subject)) ? string.Empty : exTermin.Subject.ToString();
                                        string debugMsg = "Exchange Terminserien Element löschen\n" +
                                                          "\t\tStichwort: " + exSubject + "\n" +
                                                          "\t\tDatum: " + termin.OriginalStart.Date.ToString() + "\n\n";
                                        syncLogger.Log(currentUser, debugMsg, EventLogEntryType.SuccessAudit);
                                    }
                                    // Only deletions in this branch count toward iDeleteCount,
                                    // which later decides whether the master is removed.
                                    termin.Delete(DeleteMode.MoveToDeletedItems);
                                    iDeleteCount += 1;
                                }
                                else
                                {
                                    // Ausnahmetermin im SOLLETOR prüfen
                                    Guid rel = (Guid)dsAusnahmen.Tables[tableTerminAusnahmen].Rows[zdNum]["TerminLink"];
                                    DataSet dsAexTermin = new DataSet();
                                    dsAexTermin = DATermine.Select(SqlEnum.CurrentYear, null, rel);

                                    if (dsAexTermin.Tables[tableTermine].Rows.Count == 1)
                                    {
                                        var dr = dsAexTermin.Tables[tableTermine].Rows[0];
                                        if (syncWorker.GetBoolean(dr["Geloescht"]) || bAusnahmen[zdNum])
                                        {
                                            // This deletion sends no cancellations and is not
                                            // counted in iDeleteCount.
                                            termin.Delete(DeleteMode.MoveToDeletedItems, SendCancellationsMode.SendToNone);
                                        }
                                        else
                                        {
                                            //  ... sonstigen Ausnahmeänderungen erfassen
                                            RefreshExchangeTermin(dr, termin);
                                        }
                                    }
                                }
                        }
                        // Reached only when an occurrence was bound and processed without an
                        // exception.
                        bResult = true;
                    }
                    catch (ServiceResponseException srEx)
                    {
                        // For these error codes the whole recurrence is dropped from the Exchange
                        // master and saved. The method returns false without checking the master
                        // for deletion.
                        if (srEx.ErrorCode == (ServiceError)48 || (int)srEx.ErrorCode == 249)
                        {
                            SetStartTimeZone(exTermin);
                            exTermin.Load();
                            exTermin.Recurrence = null;
                            TryUpdateAppointment(exTermin);

                            return false;
                        }
                        else if (srEx.ErrorCode == (ServiceError)47)
                        {
                            // This code ends the walk and still counts as success.
                            bHandleOccurences = false;
                            bResult = true;
                        }
                        else if (srEx.ErrorCode == (ServiceError)22)
                        {
                            // This code returns false immediately, skipping the master-deletion
                            // check.
                            return false;
                        }
                        else
                        {
                            // Any other service error ends the walk and is logged with the
                            // SOLLETOR AutoRel and the error code; bResult keeps the value it had.
                            bHandleOccurences = false;
                            var dr = solletorTermin;
                            string autorel = dr["AutoRel"].ToString();
                            string erremsg = srEx.ErrorCode.ToString();
                            string logmsg = "[HandleSOLLETORAusnahmen-ServiceResponseException (" + autorel + " - " + erremsg + ")]";
                            syncLogger.Log(currentUser, logmsg, EventLogEntryType.Error);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other failure also ends the walk and is logged with the Exchange
                        // item id; bResult is left as it was.
                        bHandleOccurences = false;
                        var dr = solletorTermin;
                        string autorel = dr["AutoRel"].ToString();
                        string logmsg = "[HandleSOLLETORAusnahmen-Exception (" + autorel + ")]";
                        syncLogger.Log(currentUser, logmsg, ex, exTermin.Id.ToString(), EventLogEntryType.Error);
                    }

                    // The index advances even after a caught error, and the deletion check below
                    // still runs for that iteration.
                    itemIndex += 1;

                    //  Prüfung, ob Serienmasterelement gelöscht werden kann ...
                    if (iDeleteCount > 0)
                    {
                        // For a numbered series the master counts as empty once deletions reach
                        // the occurrence count, e.g. 4 of 4 occurrences deleted.
                        if (exTermin.Recurrence.NumberOfOccurrences != null)
                            noOccurencesExists = (iDeleteCount >= (int)exTermin.Recurrence.NumberOfOccurrences);

                        if (exTermin.Recurrence.NumberOfOccurrences == null)
                        {
                            // Without a count in Exchange, the SOLLETOR series row supplies
                            // Occurrences, unless NoEndDate is set, in which case the flag is not
                            // changed here.
                            DataSet ds = new DataSet();
                            ds = DATerminSerie.SelectByAutoRel(SqlEnum.CurrentYear, null, AutoRel);
                            if (ds.Tables[tableTerminSerie].Rows.Count == 1)
                            {
                                var dr = ds.Tables[tableTerminSerie].Rows[0];
                                if (!syncWorker.GetBoolean(dr["NoEndDate"]))
                                    noOccurencesExists = (iDeleteCount >= (Int32)dr["Occurrences"]);
                            }
                        }

                        // A master that is already marked deleted in SOLLETOR is not deleted again.
                        if (noOccurencesExists && !syncWorker.GetBoolean(solletorTermin["Geloescht"]))
                        {
                            // noOccurencesExists is a class field, so a value left by an earlier
                            // call also counts here when neither branch above reassigns it.
                            syncLogger.Log(currentUser, "Keine Serienterminelemente mehr vorhanden, Serienmaster wird gelöscht!", EventLogEntryType.Information);
                            DeleteSolletorAppTermin(solletorTermin, null);
                        }
                    }

                    // With a fixed count the walk stops once the index passes it, e.g. with 3
                    // occurrences after index 3.
                    if (exTermin.Recurrence.NumberOfOccurrences != null)
                        if (itemIndex > exTermin.Recurrence.NumberOfOccurrences)
                            break;
                }// ... while - loop
            }
            catch (Exception ex)
            {
                // Failures outside the occurrence loop, such as a missing table, only go to the
                // console; the method then returns bResult as set so far.
                Console.WriteLine("Keine Ausnahmen mehr vorhanden\n" + ex.Message);
            }

            // True when at least one occurrence was processed or the walk ended on code 47; an
            // empty exception list already returned true earlier.
            return bResult;
        }
    }
}
