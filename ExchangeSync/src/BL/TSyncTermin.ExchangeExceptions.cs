/*
 * Reconciles the exceptions of an Exchange recurring appointment with the SOLLETOR series tables,
 * and provides helpers for series removal, appointment suffixes, time-zone-tolerant EWS load and
 * update, and file details. HandleEXAusnahmen walks the modified and then the deleted occurrences
 * of one Exchange series. It keys each occurrence by the day of its original start and keeps one
 * TerminAusnahmen record per day. It then uses syncWorker.LastModifier to decide whether the
 * SOLLETOR exception appointment or the Exchange side gets updated. Series context reaches the
 * create and refresh methods through the shared fields terminSerieLink, terminMasterKlasse and
 * isDeletedOccurrence. HandleEXAusnahmen and the two lookup methods log their errors through
 * syncLogger and clear syncTerminSuccess instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;
using BrataVel.Shared;
using Shared.BL.Common;
using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;
using DAWinEvviren = Shared.DA.Evviren.DAWinEvviren;
using DAInsoEvviren = Shared.DA.Evviren.DAInsoEvviren;

namespace ExchangeSync.BL
{
    public partial class TSyncTermin
    {

        #region Enums
        /// <summary>
        /// Explicit numeric codes for recurrence kinds; no member has the value 4, so casting 4
        /// gives an unnamed value.
        /// </summary>
        private enum SOLLETORRecurrenceTypes
        {
            Daily = 0,
            Weekly = 1,
            Monthly = 2,
            MonthNt = 3,
            Yearly = 5,
            YearNth = 6
        }

        #endregion


        #region Methods
        #region Appointment
        #region Appointment.Ausnahmen


        /// <summary>
        /// Works on two freshly read sets for the series: the exception records (dsAusnahmeSerie)
        /// and the series' appointment rows (dsAnhaengeMasterSerie). Edits to both are collected in
        /// memory and written back together after both loops.
        /// </summary>
        private void HandleEXAusnahmen(DataRow solletorTermin, Appointment exTermin)
        {
            int start = 0;
            Guid solletorTerminSerialLink;
            // Nothing happens unless TerminSerieLink parses to a non-empty Guid. Both operands of
            // & are evaluated, and a failed parse leaves the Guid empty, so the test fails either
            // way.
            if (Guid.TryParse(solletorTermin["TerminSerieLink"].ToString(), out solletorTerminSerialLink) & solletorTerminSerialLink != Guid.Empty)
            {
                DataSet dsAusnahmeSerie = DATerminAusnahmen.SelectBySerialAppointmentLink(SqlEnum.Local, null, solletorTerminSerialLink);

                DataRow[] foundExceptions = null;
                DataRow foundException = null;
                bool update = false;
                StringList occurrenceIDList = new StringList();

                DataSet dsAnhaengeMasterSerie = DATermine.SelectBySerialAppointmentLink(SqlEnum.Local, null, solletorTerminSerialLink);
                DataRow[] foundMasters = null;
                DataRow foundMaster = null;
                string filter = string.Empty;
                string originalDateFilter = string.Empty;
                // Read before the try block: the cast needs Klasse to hold a boxed int, otherwise
                // it throws straight to the caller without being logged.
                int masterKlasse = (int)solletorTermin["Klasse"];

                try
                {
                    // Runs on dsAnhaengeMasterSerie before any occurrence is matched, so the
                    // filters below see that set as this call leaves it.
                    CleanOccurrencesByExchange(solletorTermin, exTermin, dsAnhaengeMasterSerie);
                    if (exTermin.ModifiedOccurrences != null)
                    {
                        foreach (OccurrenceInfo occurrence in exTermin.ModifiedOccurrences)
                        {
                            start++;
                            update = false;

                            // Only the day of the original start is kept, as yyyy-MM-dd followed
                            // by 00:00:00. An occurrence that originally began at 14:30 therefore
                            // matches rows dated that day at any time, and two exceptions on one
                            // day share a key.
                            originalDateFilter = occurrence.OriginalStart.ToString("yyyy-MM-dd 00:00:00");

                            // Looks for the SOLLETOR exception appointment of this day: an
                            // exception row of this series whose NachfolgerLink is the empty Guid.
                            filter = "TerminSerieAusnahme = true And TerminSerieLink = '" + solletorTerminSerialLink + "'" + " and Datum ='" + originalDateFilter + "' and NachfolgerLink='" + Guid.Empty + "'";
                            foundMasters = dsAnhaengeMasterSerie.Tables[tableTermine].Select(filter);
                            // Exactly one match counts; zero or several hits are treated as no
                            // appointment, which leads to the create branch below.
                            foundMaster = foundMasters.Length == 1 ? foundMasters[0] : null;

                            filter = "TerminSerieLink = '" + solletorTerminSerialLink + "' and OriginalDate ='" + originalDateFilter + "'";


                            foundExceptions = dsAusnahmeSerie.Tables[tableTerminAusnahmen].Select(filter);
                            // An existing record is reused only if exactly one matches series and
                            // day; otherwise a new row is built and added after EndEdit.
                            update = foundExceptions.Length == 1;

                            if (update)
                                foundException = foundExceptions[0];
                            else
                                foundException = dsAusnahmeSerie.Tables[tableTerminAusnahmen].NewRow();

                            foundException.BeginEdit();

                            if (!update)
                            {
                                foundException["AutoRel"] = Guid.NewGuid();
                                foundException["CreateDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                foundException["CreateUser"] = currentUser.personSync.ToString();
                                // New records start unlinked; the Guid returned by
                                // CreateSOLLETORAppTermin below may replace this.
                                foundException["TerminLink"] = Guid.Empty;
                            }

                            foundException["CurrentUser"] = string.Empty;
                            foundException["LastChangeDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            foundException["LastChangeUser"] = currentUser.personSync.ToString();
                            foundException["StandortID"] = solletorTermin["StandortID"];
                            foundException["TerminSerieLink"] = solletorTermin["TerminSerieLink"];
                            foundException["Deleted"] = false;
                            foundException["OriginalDate"] = occurrence.OriginalStart.ToString("yyyy-MM-dd 00:00:00");

                            // Binds the occurrence itself through its ItemId, so its own fields
                            // and LastModifiedTime are used rather than those of the master.
                            Appointment exceptionTermin = Appointment.Bind(BLRAGSync.WebService.EWSRR, occurrence.ItemId);

                            if (solletorTerminSerialLink != Guid.Empty)
                            {
                                // These fields pass series context to CreateSOLLETORAppTermin and the
                                // refresh methods, and terminMasterKlasse is reset afterwards so
                                // later single appointments do not inherit it.
                                terminSerieLink = solletorTerminSerialLink;
                                terminMasterKlasse = masterKlasse;

                                if (foundMaster == null)
                                {
                                    // Mode option 1 suppresses every write from Exchange into
                                    // SOLLETOR here, while the Exchange-side refresh in the
                                    // SOLLETOR App case still runs.
                                    if (currentUser.terminSyncModeOption != 1)
                                        foundException["TerminLink"] = CreateSOLLETORAppTermin(foundMaster, exceptionTermin, "HandleEXAusnahmen");
                                }
                                else
                                {
                                    // LastModifier weighs the SOLLETOR row's last change user and
                                    // date against the Exchange modification time; only the
                                    // results Exchange and SOLLETOR App lead to any action.
                                    switch (syncWorker.LastModifier(currentUser, foundMaster["LastChangeUser"].ToString(), foundMaster["LastChangeDate"], exceptionTermin.LastModifiedTime))
                                    {
                                        case "Exchange":
                                            {
                                                if (currentUser.terminSyncModeOption != 1)
                                                    RefreshSOLLETORAppTermin(foundMaster, exceptionTermin);
                                                break;
                                            }
                                        case "SOLLETOR App":
                                            {
                                                RefreshExchangeTermin(foundMaster, exceptionTermin);
                                                break;
                                            }
                                        default:
                                            {
                                                break;
                                            }
                                    }
                                }
                                // Reset so appointments handled later outside this series do not
                                // carry its class; terminSerieLink stays as set.
                                terminMasterKlasse = 0;
                            }
                            foundException.EndEdit();
                            // New rows join the table only after editing; rows that were found are
                            // already in it.
                            if (!update)
                                dsAusnahmeSerie.Tables[tableTerminAusnahmen].Rows.Add(foundException);
                        }
                    }

                    // Deleted occurrences no longer exist in Exchange, so nothing is bound and the
                    // master exTermin is passed to the calls below instead.
                    if (exTermin.DeletedOccurrences != null)
                    {
                        foreach (DeletedOccurrenceInfo occurrence in exTermin.DeletedOccurrences)
                        {
                            start++;

                            update = false;

                            originalDateFilter = occurrence.OriginalStart.ToString("yyyy-MM-dd 00:00:00");
                            filter = "TerminSerieAusnahme = true And TerminSerieLink = '" + solletorTerminSerialLink + "'" + " and Datum ='" + originalDateFilter + "' and NachfolgerLink='" + Guid.Empty + "'";
                            foundMasters = dsAnhaengeMasterSerie.Tables[tableTermine].Select(filter);
                            foundMaster = foundMasters.Length == 1 ? foundMasters[0] : null;
                            filter = "TerminSerieLink = '" + solletorTerminSerialLink + "' and OriginalDate ='" + originalDateFilter + "'";

                            foundExceptions = dsAusnahmeSerie.Tables[tableTerminAusnahmen].Select(filter);
                            update = foundExceptions.Length == 1;
                            foundException = foundExceptions.Length == 1 ? foundExceptions[0] : dsAusnahmeSerie.Tables[tableTerminAusnahmen].NewRow();

                            foundException.BeginEdit();
                            if (!update)
                            {
                                foundException["AutoRel"] = Guid.NewGuid();
                                foundException["CreateDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                foundException["CreateUser"] = currentUser.personSync.ToString();
                            }

                            // A deleted day's record is always unlinked and flagged Deleted, even
                            // if an earlier run had linked it.
                            foundException["TerminLink"] = Guid.Empty;
                            foundException["CurrentUser"] = string.Empty;
                            foundException["LastChangeDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            foundException["LastChangeUser"] = currentUser.personSync.ToString();
                            foundException["StandortID"] = solletorTermin["StandortID"];
                            foundException["TerminSerieLink"] = solletorTermin["TerminSerieLink"];
                            foundException["Deleted"] = true;
                            foundException["OriginalDate"] = occurrence.OriginalStart.ToString("yyyy-MM-dd 00:00:00");

                            // Exposes the occurrence being deleted through a shared field during
                            // the create and refresh calls; it is cleared right after them.
                            isDeletedOccurrence = occurrence;

                            if (solletorTerminSerialLink != Guid.Empty)
                            {
                                terminSerieLink = solletorTerminSerialLink;
                                terminMasterKlasse = masterKlasse;

                                if (foundMaster == null)
                                {
                                    if (currentUser.terminSyncModeOption != 1)
                                        CreateSOLLETORAppTermin(foundMaster, exTermin, "HandleEXAusnahmen");
                                }
                                else
                                {
                                    switch (syncWorker.LastModifier(currentUser, foundMaster["LastChangeUser"].ToString(), foundMaster["LastChangeDate"], exTermin.LastModifiedTime))
                                    {
                                        case "Exchange":
                                            {
                                                // When Exchange changed last, the SOLLETOR exception
                                                // appointment is only flagged Geloescht in
                                                // dsAnhaengeMasterSerie; that flag is written back
                                                // after the loops.
                                                if (currentUser.terminSyncModeOption != 1)
                                                {
                                                    foundMaster.BeginEdit();
                                                    foundMaster["Geloescht"] = true;
                                                    foundMaster.EndEdit();
                                                }
                                                break;
                                            }
                                        case "SOLLETOR App":
                                            {
                                                RefreshExchangeTermin(foundMaster, exTermin);
                                                break;
                                            }
                                        default:
                                            {
                                                break;
                                            }
                                    }
                                }
                                terminMasterKlasse = 0;
                            }

                            isDeletedOccurrence = null;

                            foundException.EndEdit();

                            if (!update)
                                dsAusnahmeSerie.Tables[tableTerminAusnahmen].Rows.Add(foundException);
                        }
                    }

                    // Write-back happens only when rows were added or edited, and only after both
                    // loops finished without an exception.
                    if (dsAusnahmeSerie.HasChanges())
                        DATerminAusnahmen.Select(SqlEnum.SQL, dsAusnahmeSerie, Guid.Empty);

                    if (dsAnhaengeMasterSerie.HasChanges())
                        DATermine.Select(SqlEnum.SQL, dsAnhaengeMasterSerie, Guid.Empty);
                }
                catch (Exception svcEx)
                {
                    // A failure ends processing of the remaining occurrences and skips the
                    // write-back, so edits held in dsAusnahmeSerie and dsAnhaengeMasterSerie are
                    // not written.
                    syncLogger.Log(currentUser, "[HandleEXAusnahmen]", svcEx, string.Empty, EventLogEntryType.FailureAudit);
                    syncTerminSuccess = false;
                }
            }
        }

        #region Appointment.Ausnahme.Master

        /// <summary>
        /// Searches the in-memory currentUser.dsTermine for the single non-deleted exception
        /// appointment of the record's series on its original day. Zero or several matches give
        /// null. A DBNull OriginalDate fails in the cast, is logged, and also gives null.
        /// </summary>
        private DataRow GetLinkedTermin(DataRow ausnahme)
        {
            try
            {
                DateTime originalDate = ((DateTime)ausnahme["OriginalDate"]);
                string exFilter = "TerminSerieLink = '" + ausnahme["TerminSerieLink"]?.ToString() + "' and TerminSerieAusnahme = true and Datum ='" + originalDate.ToString("yyyy-MM-dd 00:00:00") + "' and Geloescht=false";
                var foundRows = currentUser.dsTermine.Tables[tableTermine].Select(exFilter);
                if (foundRows.Length == 1)
                    return foundRows[0];
                else
                    return null;
            }
            catch (Exception ex)
            {
                syncLogger.Log(currentUser, "[GetLinkedTermin]", ex, string.Empty, EventLogEntryType.FailureAudit);
                syncTerminSuccess = false;
                return null;
            }
        }

        /// <summary>
        /// Reads the series' appointments for the record's original date and copies an AutoRel into
        /// the record's TerminLink. With several rows, each non-deleted one is assigned in turn, so
        /// the last in Select order remains; if all are deleted, TerminLink is unchanged. A single
        /// row is used whether deleted or not, and with no rows nothing changes. The record is
        /// edited in memory only.
        /// </summary>
        private void GetAusnahmeTerminLinkID(DataRow ausnahme)
        {
            try
            {
                DataRow[] filteredMasters = null;
                DataSet masterSerie = DATermine.SelectAusnahmeByDate(SqlEnum.Local, null, ausnahme["TerminSerieLink"].ToString(), (DateTime)ausnahme["OriginalDate"]);
                if (masterSerie.Tables[tableTermine].Rows.Count > 1)
                {
                    filteredMasters = masterSerie.Tables[tableTermine].Select("Geloescht=false");
                    foreach (DataRow foundMaster in filteredMasters)
                    {
                        ausnahme.BeginEdit();
                        ausnahme["TerminLink"] = foundMaster["AutoRel"];
                        ausnahme.EndEdit();
                    }
                }
                else if (masterSerie.Tables[tableTermine].Rows.Count == 1)
                {
                    ausnahme.BeginEdit();
                    ausnahme["TerminLink"] = masterSerie.Tables[tableTermine].Rows[0]["AutoRel"];
                    ausnahme.EndEdit();
                }
            }
            catch (Exception ex)
            {
                syncLogger.Log(currentUser, "[GetAusnahmeTerminLinkID]", ex, string.Empty, EventLogEntryType.FailureAudit);
                syncTerminSuccess = false;
            }
        }
        #endregion
        #endregion
        #region Appointment.Serie
        /// <summary>
        /// Removes a series' master and exception records, then the series' rows in
        /// currentUser.dsTermine. With deleteMaster true, every row is flagged deleted and stamped
        /// with change date and user; with false, rows are marked through DataRow.Delete.
        /// Exceptions are not caught here.
        /// </summary>
        private void DeleteSolletorAppSerie(Guid serialAppointmentLink, bool deleteMaster = false)
        {
            DataSet dsTerminSerieAendern = DATerminSerie.SelectByAutoRel(SqlEnum.Local, null, serialAppointmentLink);
            foreach (DataRow rowSerieMaster in dsTerminSerieAendern.Tables[TableNames.TerminSerie.ToString()].Rows)
            {
                if (deleteMaster)
                {
                    rowSerieMaster.BeginEdit();
                    rowSerieMaster["Geloescht"] = true;
                    rowSerieMaster["LastChangeDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    rowSerieMaster["LastChangeUser"] = currentUser.personSync.ToString();
                    rowSerieMaster.EndEdit();
                }
                else
                {
                    rowSerieMaster.Delete();
                }
            }

            // The changed series set is handed back with SqlEnum.SQL only when something changed;
            // the exception set below follows the same pattern.
            if (dsTerminSerieAendern.HasChanges())
                DATerminSerie.SelectByAutoRel(SqlEnum.SQL, dsTerminSerieAendern, Guid.Empty);

            DataSet dsAusnahmeSerie = DATerminAusnahmen.SelectBySerialAppointmentLink(SqlEnum.Local, null, serialAppointmentLink);
            foreach (DataRow rowAusnahmeSerie in dsAusnahmeSerie.Tables[TableNames.TerminAusnahmen.ToString()].Rows)
            {
                if (deleteMaster)
                {
                    rowAusnahmeSerie.BeginEdit();
                    rowAusnahmeSerie["Deleted"] = true;
                    rowAusnahmeSerie["LastChangeDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    rowAusnahmeSerie["LastChangeUser"] = currentUser.personSync.ToString();
                    rowAusnahmeSerie.EndEdit();
                }
                else
                {
                    rowAusnahmeSerie.Delete();
                }
            }

            if (dsAusnahmeSerie.HasChanges())
                DATerminAusnahmen.SelectBySerialAppointmentLink(SqlEnum.SQL, dsAusnahmeSerie, Guid.Empty);

            // currentUser.dsTermine is only edited here; this method does not write it back.
            foreach (DataRow rowSerienAnhaengsel in currentUser.dsTermine.Tables[TableNames.Termine.ToString()].Rows)
            {
                // Because | binds tighter than &&, a row must belong to the series and either be
                // an exception or have deleteMaster set. So with deleteMaster every row of the
                // series is flagged, and without it only exception rows are deleted.
                if (rowSerienAnhaengsel["TerminSerieLink"].ToString().Equals(serialAppointmentLink.ToString())
                    && rowSerienAnhaengsel["TerminSerieAusnahme"].Equals(true) | deleteMaster)
                {
                    if (deleteMaster)
                    {
                        rowSerienAnhaengsel.BeginEdit();
                        rowSerienAnhaengsel["Geloescht"] = true;
                        rowSerienAnhaengsel["LastChangeDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        rowSerienAnhaengsel["LastChangeUser"] = currentUser.person.ToString();
                        rowSerienAnhaengsel.EndEdit();
                    }
                    else
                    {
                        rowSerienAnhaengsel.Delete();
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Returns the suffix for an appointment's kind: single when TerminSerieLink is not a valid
        /// ID, serial for a series member, and exception when TerminSerieAusnahme is also true. As
        /// side effects it sets the isSerie field and writes the empty Guid into an empty or DBNull
        /// TerminSerieLink.
        /// </summary>
        private string GetAppointmentSerialInfo(DataRow SolletorAppointment)
        {
            if (SolletorAppointment["TerminSerieLink"].ToString() == "")
                SolletorAppointment["TerminSerieLink"] = Guid.Empty;

            isSerie = syncWorker.IsValidDataSetID(SolletorAppointment["TerminSerieLink"].ToString());

            string appointmentPostfix = APPOINTMENT_SINGLEPOSTFIX;

            if (isSerie)
            {
                appointmentPostfix = APPOINTMENT_SERIALPOSTFIX;
                if (syncWorker.GetBoolean(SolletorAppointment["TerminSerieAusnahme"]))
                    appointmentPostfix = APPOINTMENT_EXCEPTIONPOSTFIX;
            }

            return appointmentPostfix;
        }
        /// <summary>
        /// Falls back to the machine's local time zone when Exchange supplied none, so later
        /// updates carry a start time zone.
        /// </summary>
        private void SetStartTimeZone(Appointment exTermin)
        {
            if (exTermin.StartTimeZone == null)
                exTermin.StartTimeZone = TimeZoneInfo.Local;
        }
        /// <summary>
        /// Loads with the shared detail property set. If that fails, it loads again without
        /// StartTimeZone and then puts the property back so later calls use the full set. The
        /// fallback sets no default time zone, and a failing retry propagates.
        /// </summary>
        private void TryLoadAppointment(Appointment exTermin)
        {
            try
            {
                exTermin.Load(termineDetailView.PropertySet);
                SetStartTimeZone(exTermin);
            }
            catch (Exception)
            {
                termineDetailView.PropertySet.Remove(AppointmentSchema.StartTimeZone);
                exTermin.Load(termineDetailView.PropertySet);
                termineDetailView.PropertySet.Add(AppointmentSchema.StartTimeZone);
            }
        }
        /// <summary>
        /// Tries an overwriting update first. On failure it retries with AutoResolve while
        /// StartTimeZone is out of the shared property set, then restores it. Neither attempt sends
        /// invitations or cancellations.
        /// </summary>
        private void TryUpdateAppointment(Appointment exTermin)
        {
            SetStartTimeZone(exTermin);
            try
            {
                exTermin.Update(ConflictResolutionMode.AlwaysOverwrite, SendInvitationsOrCancellationsMode.SendToNone);
            }
            catch (Exception)
            {
                termineDetailView.PropertySet.Remove(AppointmentSchema.StartTimeZone);
                exTermin.Update(ConflictResolutionMode.AutoResolve, SendInvitationsOrCancellationsMode.SendToNone);
                termineDetailView.PropertySet.Add(AppointmentSchema.StartTimeZone);
            }
        }

        /// <summary>
        /// Builds a file description into aktenDetails and returns whether it differs from the
        /// incoming value. Only rows with a positive numeric Ident, and only when
        /// SOLLETORApplicationID is 1 or 4, are examined; otherwise it returns false and leaves
        /// aktenDetails untouched.
        /// </summary>
        private bool GetAktenDetails(DataRow solletorTermin, Appointment exTermin, ref string aktenDetails)
        {
            int lSolletorTerminIdent;
            lSolletorTerminIdent = int.TryParse(solletorTermin["Ident"].ToString(), out lSolletorTerminIdent) ? lSolletorTerminIdent : 0;
            if (!(lSolletorTerminIdent <= 0) && (BLRAGSync.SOLLETORApplicationID == 1d || BLRAGSync.SOLLETORApplicationID == 4d))
            {
                string tempAkten = aktenDetails;
                int lAddOn1_Art;
                lAddOn1_Art = int.TryParse(solletorTermin["AddOn1_Art"].ToString(), out lAddOn1_Art) ? lAddOn1_Art : 0;
                try
                {
                    bool mitAkte = true;
                    DataSet dsAkten = new DataSet("AddOn1_Art");
                    // AddOn1_Art chooses the source: 0 reads DAAkten, 1 DANotarakten, 2
                    // DAInsoAkte, each only when its BLRAGSync flag is true; any other value means
                    // no file.
                    switch (lAddOn1_Art)
                    {
                        case 0:
                            mitAkte = BLRAGSync.SOLLETORAppUseData;
                            if (mitAkte)
                            {
                                dsAkten = DAWinEvviren.DAAkten.Select(SqlEnum.Local, null, (Guid)solletorTermin["AddOn1_Link"]);
                            }
                            break;
                        case 1:
                            mitAkte = BLRAGSync.ExistTableNotarAkten;
                            if (mitAkte)
                            {
                                dsAkten = DAWinEvviren.DANotarakten.Select(SqlEnum.Local, null, (Guid)solletorTermin["AddOn1_Link"]);
                            }
                            break;
                        case 2:
                            mitAkte = BLRAGSync.ExistTableInsoAkte;
                            if (mitAkte)
                            {
                                dsAkten = DAInsoEvviren.DAInsoAkte.Select(SqlEnum.Local, null, (Guid)solletorTermin["AddOn1_Link"]);
                            }
                            break;
                        default:
                            mitAkte = false;
                            break;
                    }

                    try
                    {
                        if (mitAkte)
                        {
                            // Exactly one file row is required; with none or several, aktenDetails
                            // keeps its incoming text and the method returns false.
                            if (dsAkten.Tables[0].Rows.Count == 1)
                            {
                                switch (lAddOn1_Art)
                                {
                                    case 1:
                                        string sacheNotar = dsAkten.Tables[0].Rows[0]["Sache"].ToString();
                                        string regSachenrNotar = dsAkten.Tables[0].Rows[0]["RegisterNr"].ToString();
                                        string notariatNrNotar = dsAkten.Tables[0].Rows[0]["NotariatNr"].ToString();
                                        string referatNotar = dsAkten.Tables[0].Rows[0]["Referat"].ToString();

                                        // With Sache A, RegisterNr B, NotariatNr C and Referat D,
                                        // the text becomes " - Sache: A RegNr: B Notariat: C
                                        // Referat: D".
                                        aktenDetails = " - Sache: " + sacheNotar + " RegNr: " + regSachenrNotar + " Notariat: " + notariatNrNotar + " Referat: " + referatNotar;
                                        break;
                                    case 2:
                                        string sacheInso = dsAkten.Tables[0].Rows[0]["Sache"].ToString();
                                        string suchbegriff = dsAkten.Tables[0].Rows[0]["Suchbegriff"].ToString();

                                        aktenDetails = " - Sache: " + sacheInso + " RegNr: " + suchbegriff;
                                        break;
                                    // Also reached for AddOn1_Art 0, since only the values 0, 1
                                    // and 2 get this far.
                                    default:
                                        string sache = dsAkten.Tables[0].Rows[0]["Sache"].ToString();
                                        string regSachenr = dsAkten.Tables[0].Rows[0]["RegNr"].ToString();
                                        string referat = dsAkten.Tables[0].Rows[0]["Referat"].ToString();

                                        aktenDetails = " - Sache: " + sache + " RegNr: " + regSachenr + " Referat: " + referat;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // When no file applies, the text is cleared, which counts as a change
                            // if it was not empty before.
                            aktenDetails = "";
                        }
                    }
                    catch (Exception eInner)
                    {
                        // Errors here and in the outer block, such as a non-Guid AddOn1_Link
                        // failing its cast, are only written to the console; whatever aktenDetails
                        // holds by then decides the result.
                        Console.WriteLine(eInner.Message);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                // Plain string comparison: true only when the text actually changed.
                return tempAkten!=aktenDetails;
            }

            return false;
        }

        #endregion
        #endregion

    }
}
