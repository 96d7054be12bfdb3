/*
 * Reconciles appointments between an Exchange mailbox, reached through EWS, and the SOLLETOR
 * database for the current user. GetSOLLETORTermine loads the changed SOLLETOR rows into
 * currentUser.dsTermine. GetAppointmentInfo takes one of those rows, asks RequestItemInfo for a
 * sync action and hands off to the matching create, refresh or delete method on either side.
 * SetSOLLETORTerminChanges runs once the row index has reached the last row; it re-reads and
 * reloads the dataset and resets the index. CreateInvalidAppointmentsInSOLLETOR handles a single
 * Exchange item that may have no SOLLETOR counterpart. Failures are logged and clear
 * syncTerminSuccess instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;

using Shared.DA.Evviren;
using Shared.DA.Common;
using Microsoft.Exchange.WebServices.Data;
using System.Threading;
namespace ExchangeSync.BL
{
    public partial class TSyncTermin
    {
        #region Intern

        /// <summary>
        /// Takes an Exchange item id in compare. Returns true only when the item starts no earlier
        /// than 14 days before today and matches no SOLLETOR appointment by link id, by subject and
        /// date, or by dataset id. In ExchangeOneWay mode it still returns true but creates
        /// nothing. Any exception, including a failed bind, gives false and also sets
        /// syncTerminSuccess to false.
        /// </summary>
        private Boolean CreateInvalidAppointmentsInSOLLETOR(string compare)
        {
            //----------------------
            Boolean checkVal = false;
            //----------------------
            try
            {
                Appointment checkApp;
                // Only the id, the three SOLLETOR extended properties and the start are loaded, to keep
                // the first bind small; subject and body come later from TryLoadAppointment.
                ItemView view = new ItemView(1);
                // IdOnly as the base set keeps the other default properties out of this first
                // request.
                view.PropertySet = new PropertySet(BasePropertySet.IdOnly);
                view.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);
                view.PropertySet.Add(BLRAGSync.SOLLETORAppID);
                view.PropertySet.Add(BLRAGSync.SOLLETORMasterArt);
                view.PropertySet.Add(AppointmentSchema.Start);
                // When the id cannot be bound, the exception is caught by the outer handler,
                // logged, and the method returns false.
                checkApp = Appointment.Bind(
                    BLRAGSync.WebService.EWSRR, compare, view.PropertySet);
                // The cut-off is midnight of today minus 14 days. If today is the 20th, an item
                // starting on the 6th at 00:00 passes and one from the 5th is skipped with false.
                if (checkApp != null && checkApp.Start >= DateTime.Now.Date.AddDays(-14))
                {
                    // The link id is resolved from the Exchange folder id, the SOLLETOR
                    // appointment store id and the item's own id.
                    string olLinkID = syncWorker.GetItemOLLinkID(
                        currentUser.exAppointments.id.ToString(), currentUser.solletorTermine.id.ToString(), checkApp.Id.ToString());

                    // Termin in SOLLETOR holen!
                    if (CheckSOLLETORTerminExistsByOLLinkID(olLinkID, true))
                    {
                        if (debugTermine)
                        {
                            string msg = "Termin ist in SOLLETOR App bereits vorhanden.\n\t\tOLLinkID: " + olLinkID;
                            syncLogger.Log(currentUser, msg, EventLogEntryType.Information);
                        }
                        // manchmal wird die Änderung falsch interpretiert
                        // dann gehts immer wieder hin und her
                        // hier sollte die Id abgeglichen werden um eine Schleife zu vermeiden
                        Guid SOLLETORAppointmentID = Guid.Empty;

                        try
                        {
                            // Guid.Empty in "B" format is the fallback; a value that is not a
                            // valid Guid makes the constructor throw, the catch swallows it and
                            // the id stays empty.
                            SOLLETORAppointmentID = new Guid(
                                  syncWorker.GetExtendedProperty(checkApp, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));
                        }
                        catch (Exception)
                        {
                            // ok kann sein wenn der User die Kategorie verstellt hat!
                        }

                        // When the Exchange item lacks a SOLLETOR dataset id, it is written back from
                        // the matching database row, so later passes match by id and the change no
                        // longer swings back and forth.
                        if (SOLLETORAppointmentID == Guid.Empty)
                        {
                            try
                            {
                                // Single quotes are doubled because DataTable.Select uses them as
                                // string delimiters. Only the first non-exception row is used, and
                                // when none matches, indexing [0] throws into the silent catch, so
                                // nothing is written.
                                DataRow solletorTerminRow = currentUser.dsTermine.Tables[tableTermine].Select("OLLinkID='" + (olLinkID ?? String.Empty).Replace("'", "''") + "' and TerminserieAusnahme=false")[0];
                                // The remaining properties are loaded before the dataset id is
                                // written to the item.
                                TryLoadAppointment(checkApp);
                                SetSOLLETORDataSetID(solletorTerminRow, checkApp);
                            }
                            catch
                            { }
                        }

                        // checkVal is still false here, since an existing match means nothing was
                        // created.
                        return checkVal;
                    }
                    else
                    {
                        // Termin in SOLLETOR holen!
                        TryLoadAppointment(checkApp);
                        // With no subject the duplicate and dataset-id checks are skipped and the
                        // item goes on to creation.
                        if (checkApp.Subject != null)
                        {
                            string subject = checkApp.Subject.ToString();
                            bool isDuplicate = this.CheckSOLLETORTerminExistsByDuplicate(subject, checkApp.Start.Date);
                            // Unlike the earlier parse, this one has no local catch, so a
                            // malformed value ends in the outer handler and returns false.
                            Guid SOLLETORAppointmentID = new Guid(
                                  syncWorker.GetExtendedProperty(checkApp, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));
                            // The AutoRel lookup runs only for a non-empty id; an empty id never
                            // counts as a match.
                            bool isSOLLETORAppTerminByAutoRel = SOLLETORAppointmentID == Guid.Empty ? false : CheckSOLLETORTerminExistsByAutoRel(SOLLETORAppointmentID);
                            if (isDuplicate || isSOLLETORAppTerminByAutoRel)
                            {
                                if (debugTermine)
                                {
                                    string msg = "Termin (Duplikatscheck) ist in SOLLETOR App bereits vorhanden.\n\t\tStichwort: " + checkApp.Subject.ToString() + "\n\t\tDatum: " + checkApp.Start.Date.ToString();
                                    syncLogger.Log(currentUser, msg, EventLogEntryType.Information);
                                }
                                return checkVal;
                            }
                        }
                        if (currentUser.terminSyncModeOption != (int)SyncTerminModeOption.ExchangeOneWay)
                        {
                            if (debugTermine)
                            {
                                string msg = "Termin ist in SOLLETOR App noch nicht vorhanden.\n" +
                                             "OLLinkID: " + olLinkID;
                                syncLogger.Log(currentUser, msg, EventLogEntryType.Information);
                            }

                            // Termin aktualisieren da er sich durch anzeige der Kategorien geändert haben könnte!
                            checkApp = Appointment.Bind(BLRAGSync.WebService.EWSRR, compare);
                            // The series link from earlier processing is reset before the new
                            // SOLLETOR appointment is created.
                            this.terminSerieLink = Guid.Empty;
                            CreateSOLLETORAppTermin(null, checkApp, "CreateInvalidAppointmentsInSOLLETOR");
                        }
                        checkVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception reaches the log instead of the caller, so one bad item does not
                // stop the rest of the sync.
                syncLogger.Log(currentUser, "[CreateInvalidAppointmentsInSOLLETOR]", ex, String.Empty, EventLogEntryType.FailureAudit);
                checkVal = false;
                this.syncTerminSuccess = false;
            }

            return checkVal;
        }
        #endregion

        /// <summary>
        /// Get Appointments from SOLLETOR.
        /// </summary>
        public void GetSOLLETORTermine()
        {
            try
            {
                // get changed exchange appointments
                List<String> changedAppointments = new List<string>();
                string person = currentUser.person;
                // A fresh list is created for every pass before Exchange changes are checked.
                this.existEXTermine = new Microsoft.Exchange.WebServices.Data.StringList();
                changedAppointments = CheckExchangeTerminChanges();

                // sync termine
                currentUser.dsTermine = null;
                // The first run always loads. On a second run the load happens only when at least
                // one Exchange change was found; otherwise dsTermine stays null and callers must
                // allow for that.
                if (!this.isSecondRun || (this.isSecondRun && changedAppointments.Count > 0))
                {
                    // Selects this person's rows changed since lastSync, together with those tied
                    // to the changed Exchange appointments.
                    currentUser.dsTermine = DATermine.SelectByPersonAndChanged(
                        SqlEnum.NonTransactional, null, currentUser.person, currentUser.lastSync, changedAppointments);
                    if (debugTermine)
                    {
                        // The count is read only for the debug message.
                        int count = currentUser.dsTermine.Tables[this.tableTermine].Rows.Count;
                        string msg = count.ToString() + " zu synchronisierende/r Termin/e für " + person + " gefunden";
                        syncLogger.Log(currentUser, msg, EventLogEntryType.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure dsTermine may be left null, because it was cleared before the load.
                syncLogger.Log(currentUser, "[GetSOLLETORTermine]", ex, null, EventLogEntryType.FailureAudit);
                syncTerminSuccess = false;
            }
        }

        /// <summary>
        /// Setzt die Änderungen lokal gelöschter Items
        /// in der SOLLETOR Datenbank
        /// </summary>
        public void SetSOLLETORTerminChanges()
        {
      
            // Needs dsTermine to be set, since HasChanges is called outside the try. Acts only
            // after the last row: with 5 rows the index must be 4 or more, and with 0 rows the
            // threshold is -1, so an index of -1 qualifies.
            if (currentUser.dsTermine.HasChanges() && currentSOLLETORAppointmentIndex >= currentUser.dsTermine.Tables[this.tableTermine].Rows.Count - 1)
            {
                try
                {
                    // One retry after a one-second pause; a second failure falls through to the
                    // outer catch and is logged.
                    try
                    {
                        DATermine.SelectByPerson(SqlEnum.Transactional,currentUser.dsTermine, currentUser.person.ToString());
                    }
                    catch
                    {
                        Thread.Sleep(1000);
                        DATermine.SelectByPerson(SqlEnum.Transactional, currentUser.dsTermine, currentUser.person.ToString());
                    }
                    // The reload replaces the dataset, so row objects taken from the old one no
                    // longer belong to it.
                    GetSOLLETORTermine();                        // reselect und setze alle SOLLETORTermin-Datasets auf not modified

                    // Resetting to -1 keeps the condition above from firing again until the rows
                    // have been walked once more.
                    currentSOLLETORAppointmentIndex = -1;        // selsect termine mit neuen changekeys bzw. seriemasterids etc..
                }
                catch (Exception ex)
                {
                    syncLogger.Log(currentUser, "[SetSOLLETORTerminChanges]", ex, null, EventLogEntryType.FailureAudit);
                    this.syncTerminSuccess = false;
                    // The stack of this call is logged, cut to at most 380 characters so one log
                    // entry stays short.
                    StackTrace st = new StackTrace();
                    var maxLen = st.ToString().Length;
                    if (maxLen > 380)
                        maxLen = 380;
                    syncLogger.Log(currentUser, st.ToString().Substring(0, maxLen));
                }
            }
        }

        /// <summary>
        /// Vergleicht alle Termine des aktuellen dsTermine Rows im RAGBL und
        /// legt sie am entsprechenden Ort im Item-Store entweder neu an/löschte sie
        /// oder aktualisiert die Modifications in _solletorTermin
        /// </summary>
        /// <param name="solletorTermin">Die Terminzeile im SOLLETOR</param>
        public void GetAppointmentInfo(DataRow solletorTermin, int solletorTerminNr)
        {
            // Each row starts without a series link, so a link left from the previous row cannot
            // carry over.
            if(this.terminSerieLink != Guid.Empty)
                this.terminSerieLink = Guid.Empty;

            // RequestItemInfo decides the action and supplies the matching Exchange appointment
            // and SOLLETOR item; any action without a case here does nothing.
            BLRAGSync.TSyncItemInfo itemInfo = this.RequestItemInfo(solletorTermin, solletorTerminNr);
            switch (itemInfo.syncAction)
            {
                case BLRAGSync.SyncActions.CreateSOLLETOR:
                    this.CreateSOLLETORAppTermin(
                        itemInfo.solletorItem, itemInfo.exchangeAppointment, "GetAppointmentInfo");
                    break;
                case BLRAGSync.SyncActions.RefreshSOLLETOR:
                    // The dataset id is written first, so the refresh runs on an item that already
                    // carries it.
                    if (itemInfo.setDataSetID)
                    {
                        this.SetSOLLETORDataSetID(solletorTermin, itemInfo.exchangeAppointment);
                    }
                    this.RefreshSOLLETORAppTermin(solletorTermin, itemInfo.exchangeAppointment);
                    break;
                case BLRAGSync.SyncActions.DeleteSOLLETOR:
                    this.DeleteSolletorAppTermin(solletorTermin, itemInfo.exchangeAppointment);
                    break;
                case BLRAGSync.SyncActions.CreateExchange:
                    // Creation in Exchange needs only the row, as there is no Exchange item yet.
                    this.CreateExchangeTermin(solletorTermin);
                    break;
                case BLRAGSync.SyncActions.RefreshExchange:
                    // Same ordering as the SOLLETOR refresh: the id is set before the Exchange
                    // item is updated.
                    if (itemInfo.setDataSetID)
                    {
                        this.SetSOLLETORDataSetID(solletorTermin, itemInfo.exchangeAppointment);
                    }
                    this.RefreshExchangeTermin(solletorTermin, itemInfo.exchangeAppointment);
                    break;
                case BLRAGSync.SyncActions.DeleteExchange:
                    // In SOLLETOR one-way mode Exchange entries are never deleted, even when the action
                    // asks for it.
                    if (currentUser.terminSyncModeOption != (int)SyncTerminModeOption.SOLLETOROneWay)
                    {
                        this.DeleteExchangeTermin(solletorTermin, itemInfo.exchangeAppointment);
                    }
                    break;
            }
        }
    }
}
