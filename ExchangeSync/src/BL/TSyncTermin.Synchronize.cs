using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

using Microsoft.Exchange.WebServices.Data;
using Shared.DA.Common;
using Shared.DA.Evviren;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Synchronisiert die Termine (mit Serien und Ausnahmen) eines SyncAccount mit dem Kalenderordner
    /// seines Postfachs. terminSyncModeOption: 0 beide Richtungen, 1 nur nach Exchange, 2 nur aus
    /// Exchange. Ein fehlgeschlagener Schritt setzt syncTerminSuccess auf false, der Lauf geht weiter.
    /// </summary>
    public partial class TSyncTermin
    {
        #region Konstanten

        private const string APPOINTMENT_SINGLEPOSTFIX = "Termin";
        private const string APPOINTMENT_SERIALPOSTFIX = "Terminserie";
        private const string APPOINTMENT_EXCEPTIONPOSTFIX = "Terminserienausnahme";
        private const string APPOINTMENT_OCCURRENCEPOSTFIX = "Terminserienelement";

        #endregion

        #region Felder

        /// <summary>
        /// termineView: Suche und Bindung einzelner Vorkommen; termineDetailView: vollständiges Laden
        /// eines Termins (mit Body, Serie und Zeitzone).
        /// </summary>
        private ItemView termineView = new ItemView(1000);
        private ItemView termineDetailView = new ItemView(1);
        private bool isInitialized = false;

        private SyncAccount currentUser = new SyncAccount();
        private BLSyncExchangeWork syncWorker = new BLSyncExchangeWork();
        private BLLogger syncLogger = new BLLogger();

        private bool debugTermine = false;
        private bool syncTerminSuccess = true;
        private bool isSerie = false;
        private bool noOccurencesExists = false;
        /// <summary>
        /// Nach dem ersten Speichern wird nur noch neu gelesen, wenn Exchange Änderungen meldet.
        /// </summary>
        private bool isSecondRun = false;

        private string logInfo = string.Empty;
        private string tableTermine = TableNames.Termine.ToString();
        private string tableTerminAusnahmen = TableNames.TerminAusnahmen.ToString();
        private string tableTerminSerie = TableNames.TerminSerie.ToString();

        /// <summary>
        /// Index der Zeile, die Synchronize bearbeitet; SetSOLLETORTerminChanges setzt ihn nach dem
        /// Speichern auf -1.
        /// </summary>
        private int currentSOLLETORAppointmentIndex = -1;
        /// <summary>Serie, zu der gerade Termine angelegt werden</summary>
        private Guid terminSerieLink = Guid.Empty;
        /// <summary>Klasse des Serienmasters für dessen Ausnahmetermine</summary>
        private int terminMasterKlasse = 0;
        /// <summary>gesetzt, solange eine gelöschte Serienausnahme angelegt wird</summary>
        private DeletedOccurrenceInfo isDeletedOccurrence = null;

        /// <summary>Ids der seit der letzten Synchronisation geänderten Exchange-Termine</summary>
        private StringList existEXTermine = new StringList();

        /// <summary>Sperrzeiten vor und nach dem Termin ("HH:mm")</summary>
        private ExtendedPropertyDefinition sperreVorher = new ExtendedPropertyDefinition(BLRAGSync.SOLLETORPropertySetId, "SperreVorher", MapiPropertyType.String);
        private ExtendedPropertyDefinition sperreNachher = new ExtendedPropertyDefinition(BLRAGSync.SOLLETORPropertySetId, "SperreNachher", MapiPropertyType.String);

        #endregion

        public SyncAccount CurrentUser
        {
            get { return currentUser; }
            set { currentUser = value; }
        }

        private void Init()
        {
            // Extended Properties werden nur geliefert, wenn sie ausdrücklich angefordert sind.
            termineView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
            termineView.PropertySet.Add(ItemSchema.ItemClass);
            termineView.PropertySet.Add(ItemSchema.LastModifiedTime);
            termineView.PropertySet.Add(AppointmentSchema.Start);
            termineView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);
            termineView.PropertySet.Add(BLRAGSync.SOLLETORAppID);
            termineView.PropertySet.Add(BLRAGSync.SOLLETORMasterArt);

            termineDetailView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
            termineDetailView.PropertySet.Add(ItemSchema.Body);
            termineDetailView.PropertySet.Add(AppointmentSchema.AppointmentType);
            termineDetailView.PropertySet.Add(AppointmentSchema.StartTimeZone);
            termineDetailView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);
            termineDetailView.PropertySet.Add(BLRAGSync.SOLLETORAppID);
            termineDetailView.PropertySet.Add(BLRAGSync.SOLLETORMasterArt);
            termineDetailView.PropertySet.Add(sperreVorher);
            termineDetailView.PropertySet.Add(sperreNachher);

            isInitialized = true;
        }

        /// <summary>
        /// Sammelt die OLLinkIDs der Exchange-Termine, die seit lastSync angelegt oder geändert wurden,
        /// damit GetSOLLETORTermine auch deren Zeilen lädt, und merkt sich ihre Ids in existEXTermine.
        /// Bei einem Fehler wird die Liste geleert.
        /// </summary>
        private List<string> CheckExchangeTerminChanges()
        {
            List<string> items = new List<string>();
            try
            {
                SearchFilter.SearchFilterCollection changeFilter = new SearchFilter.SearchFilterCollection(LogicalOperator.And);
                changeFilter.Add(new SearchFilter.IsGreaterThanOrEqualTo(ItemSchema.LastModifiedTime, currentUser.lastSync));
                changeFilter.Add(new SearchFilter.IsEqualTo(ItemSchema.ItemClass, "IPM.Appointment"));

                FindItemsResults<Item> findResults = BLRAGSync.WebService.EWSRR.FindItems(currentUser.exAppointments.id, changeFilter, termineView);
                foreach (Item item in findResults)
                {
                    existEXTermine.Add(item.Id.ToString());
                    string itemLinkID = syncWorker.GetItemOLLinkID(currentUser.exAppointments.id.ToString(), currentUser.solletorTermine.id.ToString(), item.Id.ToString());
                    if (itemLinkID != string.Empty)
                    {
                        items.Add(itemLinkID);
                    }
                }
                if (debugTermine && findResults.TotalCount > 0)
                {
                    syncLogger.Log(currentUser, findResults.TotalCount.ToString() + " geänderte/r Exchange Termin/e für " + currentUser.person + " gefunden", EventLogEntryType.Information);
                }
            }
            catch (Exception ex)
            {
                syncLogger.Log(currentUser, "[CheckExchangeTerminChanges]", ex, string.Empty, EventLogEntryType.FailureAudit);
                items.Clear();
                existEXTermine = new StringList();
                syncTerminSuccess = false;
            }
            return items;
        }

        /// <summary>
        /// Verknüpft die Serienausnahmen (TerminAusnahmen) der geladenen Terminserien mit ihren
        /// Ausnahmeterminen, damit HandleSOLLETORAusnahmen die Vorkommen in Exchange anpassen kann.
        /// </summary>
        private void CheckSOLLETORAusnahmenLinks()
        {
            DataTable termine = currentUser.dsTermine.Tables[tableTermine];
            foreach (DataRow ausnahmeTermin in termine.Select("TerminSerieAusnahme = true and Geloescht = false"))
            {
                SetExceptionAppoinmentLink(ausnahmeTermin);
            }

            foreach (DataRow serienTermin in termine.Select("TerminSerieAusnahme = false and Geloescht = false"))
            {
                if (!syncWorker.IsValidDataSetID(serienTermin["TerminSerieLink"].ToString()))
                {
                    continue;
                }
                try
                {
                    DataSet dsAusnahmen = DATerminAusnahmen.SelectBySerialAppointmentLink(SqlEnum.Select, null, (Guid)serienTermin["TerminSerieLink"]);
                    foreach (DataRow ausnahme in dsAusnahmen.Tables[tableTerminAusnahmen].Rows)
                    {
                        if (syncWorker.GetBoolean(ausnahme["Deleted"]) || syncWorker.IsValidDataSetID(ausnahme["TerminLink"].ToString()))
                        {
                            continue;
                        }
                        DataRow linkedTermin = GetLinkedTermin(ausnahme);
                        if (linkedTermin != null)
                        {
                            ausnahme.BeginEdit();
                            ausnahme["TerminLink"] = linkedTermin["AutoRel"];
                            ausnahme.EndEdit();
                        }
                        else
                        {
                            GetAusnahmeTerminLinkID(ausnahme);
                        }
                    }
                    if (dsAusnahmen.HasChanges())
                    {
                        DATerminAusnahmen.Select(SqlEnum.Update, dsAusnahmen, Guid.Empty);
                    }
                }
                catch (Exception ex)
                {
                    syncLogger.Log(currentUser, "[CheckSOLLETORAusnahmenLinks]", ex, serienTermin["AutoRel"].ToString(), EventLogEntryType.FailureAudit);
                    syncTerminSuccess = false;
                }
            }
        }

        /// <summary>
        /// Ein Lauf für ein Konto: geänderte Zeilen und Exchange-Termine laden, neue Exchange-Termine
        /// in der Datenbank anlegen, die Serienausnahmen verknüpfen und jede Zeile abgleichen. Nach
        /// dem Speichern der letzten Zeile wird einmal neu gelesen und erneut abgeglichen (zweiter
        /// Durchlauf). Liefert false, wenn ein Schritt fehlgeschlagen ist.
        /// </summary>
        public bool Synchronize(SyncAccount syncUser)
        {
            if (!isInitialized)
            {
                Init();
            }
            currentUser = syncUser;
            // DevDebug 4 und 14 oder der Debug-Benutzer schalten das ausführliche Protokoll ein.
            debugTermine = Array.IndexOf(new int[] { 4, 14 }, BLRAGSync.DevDebug) > -1 || syncWorker.GetActDebugUser(currentUser.person);

            try
            {
                syncTerminSuccess = true;
                isSecondRun = false;

                // Hier beginnt der Weg in die Synchronisierung
                GetSOLLETORTermine();
                if (currentUser.dsTermine == null)
                {
                    return syncTerminSuccess;
                }

                // Exchange-Termine, die seit der letzten Synchronisation neu sind, in SOLLETOR anlegen
                foreach (string exchangeID in new List<string>(existEXTermine))
                {
                    CreateInvalidAppointmentsInSOLLETOR(exchangeID);
                    if (BLRAGSync.StopService)
                    {
                        break;
                    }
                }
                CheckSOLLETORAusnahmenLinks();

                currentSOLLETORAppointmentIndex = 0;
                // Die Zeilenzahl wird bei jedem Schritt neu gelesen, da Zeilen hinzukommen und nach
                // dem Speichern der ganze Satz neu gelesen wird.
                while (!BLRAGSync.StopService && currentUser.dsTermine != null && currentSOLLETORAppointmentIndex < currentUser.dsTermine.Tables[tableTermine].Rows.Count)
                {
                    DataRow solletorTermin = currentUser.dsTermine.Tables[tableTermine].Rows[currentSOLLETORAppointmentIndex];
                    if (solletorTermin.RowState != DataRowState.Deleted)
                    {
                        if (debugTermine)
                        {
                            string debugMessage = "prüfe " + (currentSOLLETORAppointmentIndex + 1).ToString() + "/" + currentUser.dsTermine.Tables[tableTermine].Rows.Count.ToString() +
                                " für " + currentUser.person + (isSecondRun ? " (2. Durchlauf)" : string.Empty) +
                                "\n\t\tAutoRel: " + solletorTermin["AutoRel"].ToString() + "\n\t\tDatum: " + solletorTermin["Datum"].ToString() +
                                "\n\t\tStichwort: " + solletorTermin["Stichwort"].ToString() + "\n\n";
                            syncLogger.Log(currentUser, debugMessage, EventLogEntryType.Information);
                        }
                        GetAppointmentInfo(solletorTermin, currentSOLLETORAppointmentIndex + 1);
                    }
                    SetSOLLETORTerminChanges();
                    if (currentSOLLETORAppointmentIndex == -1)
                    {
                        // gespeichert und neu gelesen: höchstens ein weiterer Durchlauf
                        if (isSecondRun)
                        {
                            break;
                        }
                        isSecondRun = true;
                    }
                    currentSOLLETORAppointmentIndex++;
                }

                // Bei einem Abbruch (Dienst wird beendet) die bisher bearbeiteten Zeilen speichern
                if (currentUser.dsTermine != null && currentUser.dsTermine.HasChanges())
                {
                    currentSOLLETORAppointmentIndex = currentUser.dsTermine.Tables[tableTermine].Rows.Count;
                    SetSOLLETORTerminChanges();
                }
            }
            catch (Exception ex)
            {
                syncLogger.Log(currentUser, "[Termine.Synchronize]", ex, null, EventLogEntryType.FailureAudit);
                syncTerminSuccess = false;
            }
            return syncTerminSuccess;
        }
    }
}
