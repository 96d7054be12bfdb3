/*
 * Decides, for one SOLLETOR appointment row, which sync action to take against the current user's
 * Exchange calendar folder, and returns a TSyncItemInfo holding that action, the matched Exchange
 * appointment and several match flags. RequestItemInfo first handles series exceptions and rows
 * whose follower is already linked, then asks syncWorker whether the row's AutoRel already exists
 * in Exchange. It then builds an EWS search from AutoRel, older id values and the Vorgaengerlink
 * chain, and runs FindItems on currentUser.exAppointments. Each hit is compared by data-set id and
 * link id, and the first rule that fits sets syncAction and returns; if no hit decides, rules
 * after the loop choose between creating in Exchange and deleting on the SOLLETOR side. The method
 * reads and writes instance state (isInitialized, isSerie, debugTermine, logInfo,
 * syncTerminSuccess) and in some branches writes back into the row itself.
 */
using System;
using System.Linq;
using System.Data;
using System.Diagnostics;
using Microsoft.Exchange.WebServices.Data;

namespace ExchangeSync.BL
{
    public partial class TSyncTermin
    {
        /// <summary>
        /// Many paths return rslt without setting syncAction, so the caller gets whatever default
        /// the TSyncItemInfo constructor gives; only the branches below that assign syncAction ask
        /// for real work. Any exception inside the try is logged and turns syncTerminSuccess off
        /// instead of propagating.
        /// </summary>
        public BLRAGSync.TSyncItemInfo RequestItemInfo(DataRow solletorTermin, int solletorTerminNr)
        {
            // Marker that is only ever written into the error messages; the loop updates it before
            // each risky step, so a logged failure shows the last stage reached. Its values are
            // just labels.
            int syntaxErrorPosition = 0;
            BLRAGSync.TSyncItemInfo rslt;
            // Prefixing "0" lets an empty Ident parse as 0, so "" becomes "0" and gives false,
            // while "12" becomes "012" and gives 12. This runs before the try block, so an
            // exception here is not handled by this method's catch. Ident rows override the
            // one-way sync modes further down.
            bool isIdent = Convert.ToInt32("0" + solletorTermin["Ident"].ToString()) > 0 && (BLRAGSync.SOLLETORApplicationID == 999 || BLRAGSync.SOLLETORApplicationID == 1 || BLRAGSync.SOLLETORApplicationID == 4);
            // logInfo is an instance field that the branches below build up, sometimes by
            // prepending to its old text, and log at the end of each loop pass, so it must start
            // empty for every row.
            logInfo = string.Empty;

            // Built before the try so that the catch path and the final return always have a
            // result object carrying the row.
            rslt = new BLRAGSync.TSyncItemInfo(solletorTermin);

            try
            {
                bool sameFollower;
                bool isValidDataSetID;
                bool foundSameFollower = false;
                SearchFilter.SearchFilterCollection filterSOLLETOR1;
                SearchFilter.SearchFilterCollection filterSOLLETOR2;
                ItemView exItemView;
                FindItemsResults<Item> exFileredItems;
                // Counts the Exchange hits examined; it only appears in the debug labels such as
                // "Step 3.1".
                int c = 0;

                // Init runs lazily on the first call; the later code relies on currentUser and
                // syncWorker being ready.
                if (!isInitialized)
                {
                    Init();
                }

                // Equals(true) on the boxed column value is true only when the column holds
                // boolean true, so DBNull or false go on to the normal search. Series exceptions
                // are never searched in Exchange: they get RefreshSOLLETOR when a follower link
                // exists and the untouched result otherwise.
                if (solletorTermin["TerminSerieAusnahme"].Equals(true))
                {
                    string msg = "Nachfolger: ";
                    if (CheckFollowerLink(solletorTermin) == true)
                    {
                        rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                        msg += "ja";
                    }
                    else
                    {
                        msg += "nein";
                    }


                    if (debugTermine == true)
                    {
                        string name, autorel, user, msgall;
                        name = solletorTermin["Stichwort"].ToString();
                        autorel = solletorTermin["AutoRel"].ToString();
                        user = currentUser.person;

                        msgall = "prüfe Nachfolger für TerminSerieAusnahme Nr. " + solletorTerminNr.ToString() +
                            ":\n\t\tAutoRel: " + autorel + "\n\t\tStichwort: " + name + "\n\t\t" + msg+ "\n\n";

                        syncLogger.Log(this.currentUser, msgall, EventLogEntryType.Information);
                    }

                    // Returns before any Exchange query, so nothing below runs for a series
                    // exception.
                    return rslt;
                }

                // srvName is used only in log texts from here on.
                string srvName = this.GetAppointmentSerialInfo(solletorTermin);

                // When the row already has a follower link, the follower's person is compared with
                // the row's Person. A match on a non-series row ends the call early. A mismatch is
                // only recorded, and it later changes how a deletion is handled.
                if (CheckFollowerLink(solletorTermin) == true)
                {
                    // Both sides are compared as objects through Equals, so the types that
                    // CheckFollowerPerson returns and the Person column holds must agree for a
                    // match to count.
                    if(solletorTermin["Person"].Equals(CheckFollowerPerson((Guid)solletorTermin["NachfolgerLink"], solletorTermin["Person"].ToString()))==true)
                    {
                        if (isSerie == false)
                        {
                            return rslt; // Termin sollte nicht dupliziert werden, da bereits im Exchange
                        }
                    }
                    else
                    {
                        //Der Termin hat einen anderen Nachfolger als der gefundene Termin
                        rslt.hasDifferentFollowerPerson = true;
                    }
                }

                // The debug log lines below only write messages; they never change rslt.
                if (debugTermine == true)
                {
                    string name, user, msg;
                    name = solletorTermin["Stichwort"].ToString();
                    user = currentUser.person;

                    msg = srvName + " : " + solletorTerminNr.ToString() +
                        " (" + name + ") für " + user;

                    syncLogger.Log(this.currentUser, msg, EventLogEntryType.Information);
                }

                //autorel
                isValidDataSetID = syncWorker.CheckSOLLETORDataSetID_ItemExists((Guid)solletorTermin["AutoRel"], currentUser.exAppointments.id, solletorTermin["LastChangeDate"].ToString(), ref foundSameFollower);
                // CheckSOLLETORDataSetID_ItemExists reports through the ref flag whether a
                // matching follower was found, and its return value, kept in isValidDataSetID,
                // decides below whether the search is widened. A found follower ends the call with
                // the result unchanged.
                if (foundSameFollower == true)
                {
                    if (debugTermine == true)
                    {
                        string msg;
                        msg = "Ist Syncron!\n";
                        syncLogger.Log(this.currentUser, msg, EventLogEntryType.Information);
                    }
                    return rslt; //same Nachfolger found, no search needed
                }

                // The view returns at most 1000 items per call, while TotalCount can report more.
                // The extended SOLLETOR properties are requested here so GetExtendedProperty can
                // read them from the hits in the loop.
                exItemView = new ItemView(1000);
                exItemView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
                exItemView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);
                exItemView.PropertySet.Add(BLRAGSync.SOLLETORAppID);
                exItemView.PropertySet.Add(BLRAGSync.SOLLETORMasterArt);
                exItemView.PropertySet.Add(ItemSchema.ItemClass);
                exItemView.PropertySet.Add(ItemSchema.Subject);

                // The query has this shape: filterSOLLETOR1 is an AND of date and class conditions
                // plus one OR group, filterSOLLETOR2, of accepted data-set ids. For example, with
                // AutoRel {A} and an old value X it becomes (DataSetID = {A} OR DataSetID = X) AND
                // ItemClass = "IPM.Appointment".
                filterSOLLETOR1 = new SearchFilter.SearchFilterCollection(LogicalOperator.And);
                filterSOLLETOR2 = new SearchFilter.SearchFilterCollection(LogicalOperator.Or);
                // The "B" format wraps the GUID in braces, so the match expects the extended
                // property to be stored in that braced form.
                filterSOLLETOR2.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorTermin["AutoRel"]).ToString("B")));
                // Reached when AutoRel is not yet known in Exchange.
                // CheckSOLLETORDataSetID_OldValue may replace ragdatasetid by ref with an older
                // stored value, which is then also accepted. Otherwise, items with the empty-GUID
                // id or with no data-set property at all become candidates, so appointments that
                // exist only in Exchange can be found.
                if (isValidDataSetID == false)
                {
                    string ragdatasetid;

                    ragdatasetid = solletorTermin["AutoRel"].ToString();
                    //check autorel
                    if (syncWorker.CheckSOLLETORDataSetID_OldValue(ref ragdatasetid, this.currentUser.exAppointments.id) == true)
                    {
                        filterSOLLETOR2.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, ragdatasetid));
                    }
                    else
                    {
                        filterSOLLETOR2.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));
                        filterSOLLETOR2.Add(new SearchFilter.Not(new SearchFilter.Exists(BLRAGSync.SOLLETORDataSetID)));
                    }
                }
                
                
                // The predecessor walk and the date limits run only when the syncWorker flag
                // OldAutoRelDetected is false and AutoRel was not found in Exchange.
                if (syncWorker.OldAutoRelDetected == false)
                {
                    if (isValidDataSetID == false)
                    {
                        if (syncWorker.IsValidDataSetID(solletorTermin["Vorgaengerlink"].ToString()) == true)
                        {
                            // The cast throws if Vorgaengerlink does not hold a Guid, and that
                            // exception lands in the outer catch.
                            Guid thisDataSET = (Guid)solletorTermin["Vorgaengerlink"];
                            string thisDataSETString = solletorTermin["Vorgaengerlink"].ToString();

                            //attach ragdatasetid/autorel's of exchange termins that have previous dataset id set
                            while (thisDataSET.Equals(Guid.Empty) == false)
                            {
                                // Walks back along the chain of predecessors. At each step it
                                // first checks whether an Exchange item carries this id, then
                                // whether an old stored value exists. The first hit adds one more
                                // OR alternative, marks hasPrimerItem and stops. Otherwise
                                // GetPrimerLink steps to the previous id, and any exception there
                                // ends the walk by setting the id to Guid.Empty, which is the
                                // loop's exit condition.
                                if (syncWorker.CheckSOLLETORDataSetID_ItemExists(thisDataSET, currentUser.exAppointments.id, "", ref foundSameFollower))
                                {
                                    filterSOLLETOR2.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, thisDataSET.ToString("B")));
                                    rslt.hasPrimerItem = true;
                                    break;
                                }
                                else
                                    if (syncWorker.CheckSOLLETORDataSetID_OldValue(ref thisDataSETString, this.currentUser.exAppointments.id) == true)
                                {
                                    filterSOLLETOR2.Add(new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, thisDataSETString));
                                    rslt.hasPrimerItem = true;
                                    break;
                                }
                                try
                                {
                                    thisDataSET = GetPrimerLink(thisDataSET);
                                }
                                catch
                                {
                                    thisDataSET = Guid.Empty;
                                }
                            }

                            // Non-series rows only consider appointments starting from 14 days
                            // before today: a run on the 20th searches starts on or after the 6th.
                            // Series rows instead require a start equal to the row's Datum.
                            if (isSerie == false)
                            {
                                filterSOLLETOR1.Add(new SearchFilter.IsGreaterThanOrEqualTo(AppointmentSchema.Start, DateTime.Now.Date.AddDays(-14)));
                            }
                            else
                            {
                                if (isValidDataSetID == false)
                                {
                                    DateTime startDate = (DateTime)solletorTermin["Datum"];
                                    filterSOLLETOR1.Add(new SearchFilter.IsEqualTo(AppointmentSchema.Start, startDate));
                                }
                            }
                        }
                    }
                }

                // The OR group is added as a single child, so its alternatives stay together and
                // the whole group is AND-ed with the other conditions.
                filterSOLLETOR1.Add(filterSOLLETOR2);
                // An exact ItemClass match, so items of any other class are excluded from the
                // search.
                filterSOLLETOR1.Add(new SearchFilter.IsEqualTo(ItemSchema.ItemClass, "IPM.Appointment")); //appointment and meeting

                // The first query uses the ID filter alone, plus the date limit when the
                // predecessor branch added one.
                exFileredItems = BLRAGSync.WebService.EWSRR.FindItems(currentUser.exAppointments.id, filterSOLLETOR1, exItemView);

                // More than 1000 hits means the ID filter alone was too broad. The search is
                // narrowed by subject words taken from Stichwort. Filters are added to filterSOLLETOR1,
                // so they are AND-ed onto the existing conditions.
                if (exFileredItems.TotalCount > 1000)
                {
                    //reduce point search to name
                    string stichwort = solletorTermin["Stichwort"].ToString();
                    // Normalizes the Stichwort into words. "Meier, Hans - Geburtstag." becomes
                    // "Meier  Hans Geburtstag ", which splits into Meier, "", Hans, Geburtstag and
                    // "". Only the non-empty words pass the length check below, and each must then
                    // occur in the Subject.
                    stichwort = stichwort.Replace(" - ", " ").Replace("\r\n", " ").Replace("./.", "").Replace(",", " ").Replace(".", " ");
                    // " von " is dropped only for Geburtstag entries; anywhere else a word like
                    // "von" passes the length check and is required in the subject.
                    if (stichwort.Contains("Geburtstag") == true)
                        stichwort = stichwort.Replace(" von ", " ");

                    foreach (string stichwortItem in stichwort.Split(' '))
                    {

                        // Words of one character or less are ignored, because each word adds a
                        // ContainsSubstring condition that every hit must meet.
                        if (stichwortItem.Trim().Length > 1)
                            filterSOLLETOR1.Add(new SearchFilter.ContainsSubstring(ItemSchema.Subject, stichwortItem));
                    }
                    // For series rows the narrowed search also pins the exact start date.
                    if (isSerie == true)
                    {
                        DateTime startDate = (DateTime)solletorTermin["Datum"];
                        filterSOLLETOR1.Add(new SearchFilter.IsEqualTo(AppointmentSchema.Start, startDate));
                    }

                    // If the narrowed query fails, the error is logged and exFileredItems keeps
                    // the first result, so the loop still runs over its first 1000 items.
                    try
                    {
                        exFileredItems = BLRAGSync.WebService.EWSRR.FindItems(currentUser.exAppointments.id, filterSOLLETOR1, exItemView);

                        // Too many hits are only logged; the loop still looks at just the page
                        // returned by the view.
                        if (exFileredItems.TotalCount > 1000)
                            syncLogger.Log(this.currentUser, "Mehr als 1000 Einträge gefunden!", System.Diagnostics.EventLogEntryType.FailureAudit);
                    }
                    catch (Exception ex)
                    {
                        string user = currentUser.person;
                        string msg = null;

                        msg = "[RequestItemInfo]\nFolgender Fehler trat bei Benutzer " + user + " auf:\n\tSOLLETOR Termin: " + solletorTerminNr.ToString() +
                            "\n\tSyntaxErrPos: " + syntaxErrorPosition.ToString() + "\n\tFehler: " + ex.Message;
                        syncLogger.Log(this.currentUser, msg, EventLogEntryType.FailureAudit);
                    }
                }
                // sameFollower is read by the rules after the loop, so it is reset before the hits
                // are examined.
                sameFollower = false;

                if (debugTermine == true)
                {
                    string items, msg;
                    items = exFileredItems.TotalCount.ToString();
                    msg = "In Exchange wurden " + items + " Elemente, die den Filterkriterien entsprechen, gefunden.\n";
                    syncLogger.Log(this.currentUser, msg, EventLogEntryType.Information);
                }

                // Each hit is cast to Appointment by the foreach; the ItemClass filter limits hits
                // to that class. The first rule that fits a hit returns; hits that match no rule
                // fall through to the next one.
                foreach (Microsoft.Exchange.WebServices.Data.Appointment app in exFileredItems.Items)
                {
                    c++;

                    // The empty-GUID default makes the Guid constructor get a parseable string
                    // when the property is missing, so such hits read as Guid.Empty.
                    rslt.exchangeSOLLETORDataSetID = new Guid(syncWorker.GetExtendedProperty(app, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));

                    if (isSerie == true)
                    {
                        // For series rows a hit is skipped when the row already has a link id, the
                        // hit carries a different valid data-set id and no predecessor matched.
                        // Such a hit is treated as another follower in the series, not as this
                        // row's appointment.
                        if (!String.IsNullOrEmpty(solletorTermin["OLLinkID"].ToString()) && !(syncWorker.IsValidDataSetID(rslt.exchangeSOLLETORDataSetID.ToString()) == false) && !solletorTermin["AutoRel"].ToString().Equals(rslt.exchangeSOLLETORDataSetID.ToString()) && rslt.hasPrimerItem == false)
                        {
                            //Is new Follower in Serie
                            continue;
                        }
                    }

                    // The link id is looked up from the two folder ids and the Exchange item id.
                    // It is the value compared with the row's OLLinkID.
                    rslt.exchangeLinkID = syncWorker.GetItemOLLinkID(this.currentUser.exAppointments.id.ToString(), currentUser.solletorTermine.id.ToString(), app.Id.ToString());
                    rslt.exchangeSOLLETORDataSetID = new Guid(syncWorker.GetExtendedProperty(app, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));

                    // Compares text forms: AutoRel's column value as a string against the default
                    // dashed form of the Guid read from Exchange.
                    rslt.sameDataSetID = (solletorTermin["AutoRel"].ToString() == rslt.exchangeSOLLETORDataSetID.ToString());
                    // A row with an empty OLLinkID never counts as the same link, even if the
                    // looked-up link is also empty.
                    rslt.sameLinkID = ((solletorTermin["OLLinkID"].ToString() != string.Empty) & (solletorTermin["OLLinkID"].ToString() == rslt.exchangeLinkID));

                    // Same follower means the same data-set id and either the same link or no link
                    // on the row yet. For example, equal ids and an empty OLLinkID give true, and
                    // setDataSetID is then set below.
                    sameFollower = (rslt.sameDataSetID & (rslt.sameLinkID | solletorTermin["OLLinkID"].ToString() == string.Empty));

                

                    if (sameFollower==true)
                    {
                        // Flags that the row had no OLLinkID although the ids matched.
                        rslt.setDataSetID = (solletorTermin["OLLinkID"].ToString() == string.Empty);

                        string lm;
                        // LastModifier compares the row's last change user and date with the
                        // Exchange modification time. Its result strings pick the branch here and
                        // in the switch below.
                        lm = syncWorker.LastModifier(currentUser, solletorTermin["LastChangeUser"].ToString(),solletorTermin["LastChangeDate"],app.LastModifiedTime);

                        if (lm == "nochanges")
                        {
                            if (debugTermine == true)
                            {
                                string sn, msg;
                                sn = srvName;
                                msg = sn + " ist synchron.\n\n";
                                syncLogger.Log(this.currentUser, msg, EventLogEntryType.Information);
                            }

                            // Even a synchronous pair is pushed to Exchange when an old AutoRel
                            // was detected, so the stored data-set id gets refreshed.
                            if (syncWorker.OldAutoRelDetected == true)
                            {
                                rslt.setDataSetID = true;
                                rslt.exchangeAppointment = app;
                                rslt.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                            }
                            return rslt;
                        }


                        if (debugTermine == true)
                        {
                            string maid;
                            string meolid;
                            string logMsg;
                            maid = rslt.exchangeSOLLETORDataSetID.ToString();
                            meolid = rslt.exchangeLinkID;
                            logMsg = "RequestItemInfo Step " + c.ToString() + ".1 - Treffer nicht synchron!:\n\t\tAutoRel: " + maid +
                                "\n\t\tOLLinkID:" + meolid + "\n\n";
                            syncLogger.Log(this.currentUser, logMsg, EventLogEntryType.Information);
                        }

                        rslt.exchangeAppointment = app;

                        if (debugTermine == true)
                        {
                            string solletorStichwort, solletorDatum, meolid, logMsg;

                            solletorStichwort = solletorTermin["Stichwort"].ToString();
                            solletorDatum = solletorTermin["Datum"].ToString();
                            meolid = rslt.exchangeLinkID;

                            logMsg = "100% Treffer\n\t\t" + "Stichwort: " + solletorStichwort + "\n\t\t"
                            + "Datum: " + solletorDatum + "\n\t\t"
                            + "OLLinkID: " + meolid + "\n\n";
                            syncLogger.Log(this.currentUser, logMsg, EventLogEntryType.Information);
                        }

                        // Meetings are checked before the deletion rule, so a meeting is never
                        // changed or deleted from the SOLLETOR side here; the row is refreshed
                        // from Exchange instead.
                        if (app.IsMeeting == true)
                        {
                            //Der SOLLETOR Termin wird in diesem Fall aus der Sync ausgeschlossen.
                            string logMsg = "Da Meeting Termine nur in Outlook verändert werden dürfen, werden die Änderungen aus SOLLETOR App ignoriert\n\t\t"
                                + "Folgender Termin durfte in Exchange nicht geändert werden!\n\t\t"
                                + "Stichwort: " + solletorTermin["Stichwort"].ToString() + "\n\t\t"
                                + "Datum: " + solletorTermin["Datum"].ToString() + "\n\t\t"
                                + "AutoRel: " + solletorTermin["AutoRel"].ToString() + "\n\n";
                            syncLogger.Log(this.currentUser, logMsg, EventLogEntryType.Information);
                            rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                            return rslt;
                        }


                        // A deleted row is acted on only when it has no follower or a different
                        // follower person. The branches below set syncAction without returning, so
                        // the old-AutoRel check after this block and later hits can still change
                        // the result.
                        if (syncWorker.GetBoolean(solletorTermin["Geloescht"]) == true)
                        {
                            if (((Guid)solletorTermin["NachfolgerLink"] == Guid.Empty) | rslt.hasDifferentFollowerPerson == true)
                            {
                                // In mode 2, which the log text describes as syncing only from
                                // Exchange, a deletion may not reach Exchange. For the same
                                // follower person the row's Geloescht is reset in memory and the
                                // row refreshed; with a different follower person nothing is done.
                                if (this.currentUser.terminSyncModeOption == 2)
                                {
                                    string errMsg = "Da nur VON Exchange synchronisiert wird, werden die Änderungen aus SOLLETOR App ignoriert\n\t\t"
                                        + "Folgender Termin durfte in Exchange nicht gelöscht werden!\n\t\t"
                                        + "Stichwort: " + solletorTermin["Stichwort"].ToString() + "\n\t\t"
                                        + "Datum: " + solletorTermin["Datum"].ToString() + "\n\t\t"
                                        + "AutoRel: " + solletorTermin["AutoRel"].ToString() + "\n\n";
                                    string msg;

                                    if (rslt.hasDifferentFollowerPerson == false)
                                    {
                                        solletorTermin["Geloescht"] = false;
                                        rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                                        msg = errMsg + "\t\tDie Terminlöschung wurde Rückgängig gemacht!";
                                    }
                                    else
                                    {
                                        rslt.syncAction = BLRAGSync.SyncActions.None;
                                        msg = errMsg + "\t\tDie Terminlöschung konnte NICHT Rückgängig gemacht werden, da ein anderer Benutzer im Nachfolger steht!";
                                    }

                                    syncLogger.Log(this.currentUser, msg, EventLogEntryType.FailureAudit);
                                }
                                else
                                {
                                    //return that termin has been deleted
                                    rslt.syncAction = BLRAGSync.SyncActions.DeleteExchange;
                                }
                            }
                        }
                        else
                        {
                            // LastModifier is asked again with the same arguments, and its result
                            // picks the direction. Results other than the three cases fall through
                            // to the end of the loop pass.
                            switch (syncWorker.LastModifier(currentUser, solletorTermin["LastChangeUser"].ToString(), solletorTermin["LastChangeDate"], app.LastModifiedTime))
                            {
                                case "SOLLETOR App":
                                    // SOLLETOR changed last. In mode 2 those changes are dropped
                                    // unless the row is an Ident row. Ident rows, and every other
                                    // mode, push the row to Exchange.
                                    if (this.currentUser.terminSyncModeOption == 2 && isIdent == false)
                                    {
                                        syncLogger.Log(this.currentUser, "Da nur VON Exchange synchronisiert wird, werden die Änderungen aus SOLLETOR App verworfen");
                                        rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                                    }
                                    else
                                    {
                                        if (isIdent == true)
                                            syncLogger.Log(this.currentUser, "Ident Termin \"" + solletorTermin["Stichwort"].ToString() + "\" erkannt - Änderungen aus Exchange werden verworfen!");
                                        rslt.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                                    }
                                    return rslt;

                                case "Exchange":
                                    // Exchange changed last. Outside mode 1, which the log
                                    // describes as syncing only to Exchange, and for non-Ident
                                    // rows, a change needing a follower creates a new SOLLETOR
                                    // row. Recurring masters and exceptions are only refreshed,
                                    // never created.
                                    if (this.currentUser.terminSyncModeOption != 1 && isIdent == false)
                                    {
                                        if (CheckFollowerNeeded(solletorTermin, app) == true && app.AppointmentType != AppointmentType.RecurringMaster && app.AppointmentType != AppointmentType.Exception)
                                        {
                                            // serien-änderung
                                            rslt.syncAction = BLRAGSync.SyncActions.CreateSOLLETOR;
                                        }
                                        else
                                        {
                                            //Ausnahmetermine kommen NICHT in SOLLETOR Termine
                                            rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                                        }
                                    }
                                    else
                                    {
                                        // Ident rows and mode 1 discard the Exchange change and
                                        // overwrite it from the row.
                                        if (isIdent == true)
                                            syncLogger.Log(this.currentUser, "Ident Termin \"" + solletorTermin["Stichwort"].ToString() + "\" erkannt - Änderungen aus Exchange werden verworfen!");
                                        else
                                            syncLogger.Log(this.currentUser, "Da nur NACH Exchange synchronisiert wird, werden die Änderungen aus Exchange verworfen");
                                        rslt.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                                    }
                                    return rslt;

                                case "nochanges":
                                    return rslt;
                            }
                        }
                    }
                    else
                    {
                        // No same-follower match. The rules below are tried in order; the first
                        // that fits assigns the hit and returns.
                        if (debugTermine == true)
                        {
                            string maid;
                            string meolid;
                            string user;
                            string logMsg;
                            maid = rslt.exchangeSOLLETORDataSetID.ToString();
                            meolid = rslt.exchangeLinkID;
                            user = currentUser.person;

                            logMsg = "RequestItemInfo Step " + c.ToString() + ".1 - Kein Treffer:\n\t\tAutoRel: " + maid +
                                "\n\t\tOLLinkID:" + meolid + "\n\n";
                            syncLogger.Log(this.currentUser, logMsg, EventLogEntryType.Information);
                        }

                        syntaxErrorPosition = 1160;
                        // Matches a hit with the same data-set id while the row has no OLLinkID.
                        // The link id is logged as to be filled in, and the row is refreshed from
                        // this appointment.
                        if (rslt.sameDataSetID == true && solletorTermin["OLLinkID"].ToString() == string.Empty)
                        {
                            syntaxErrorPosition = 1165;
                            string meolid;
                            meolid = rslt.exchangeLinkID;
                            logInfo = "SOLLETOR App " + srvName + " OLLinkID nachtragen:" + meolid;

                            if (debugTermine == true)
                            {
                                string maid, aid;
                                maid = rslt.exchangeSOLLETORDataSetID.ToString();
                                aid = solletorTermin["AutoRel"].ToString();

                                logInfo = "Wenn SOLLETOR App " + srvName + " noch keine OLLinkID besitzt...\nKein 100% Treffer bei\n\t\tSOLLETORDataSetID:"
                                    + maid + " ~ AutoRel:" + aid + "\n\t\t...OLLinkID nachtragen:" + logInfo;
                            }
                            syncLogger.Log(this.currentUser, logInfo, EventLogEntryType.Information);
                            rslt.exchangeAppointment = app;
                            rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                            sameFollower = true;
                            return rslt;
                        }

                        syntaxErrorPosition = 1197;
                        //If found exchange termin is the follower of ragtermin
                        if ((rslt.hasPrimerItem == true | rslt.sameLinkID == true) && syncWorker.IsValidDataSetID(solletorTermin["Vorgaengerlink"].ToString()) && syncWorker.IsValidDataSetID(solletorTermin["AutoRel"].ToString()))
                        {
                            syntaxErrorPosition = 1203;
                            if (CheckPrimerLink(rslt.exchangeSOLLETORDataSetID, solletorTermin) == true)
                            {
                                if (debugTermine == true)
                                {
                                    string maid, meolid, user;
                                    string logMsg;
                                    maid = rslt.exchangeSOLLETORDataSetID.ToString();
                                    meolid = rslt.exchangeLinkID;
                                    user = currentUser.person;
                                    logMsg = "RequestItemInfo Step " + c.ToString() + ".2:\n\t\t Ist Nachfolger zu AutoRel: "
                                        + solletorTermin["Vorgaengerlink"].ToString();
                                    syncLogger.Log(this.currentUser, logMsg, EventLogEntryType.Information);
                                }

                                rslt.exchangeAppointment = app;

                                // Mode 2 refreshes the row from Exchange; every other mode pushes
                                // to Exchange. Both set setDataSetID.
                                if (currentUser.terminSyncModeOption == 2)
                                {
                                    syncLogger.Log(this.currentUser, "Da nur VON Exchange synchronisiert wird, werden die Änderungen aus SOLLETOR App verworfen");
                                    rslt.setDataSetID = true;
                                    rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                                }
                                else
                                {
                                    rslt.setDataSetID = true;
                                    rslt.syncAction = BLRAGSync.SyncActions.RefreshExchange;
                                }

                                sameFollower = true;
                                return rslt; //same Nachfolger found, no search needed
                            }
                        }

                        syntaxErrorPosition = 1239;
                        // An Exchange item with the same link but no valid data-set id, for a row
                        // that is not deleted, is adopted: setDataSetID marks it and the row is
                        // refreshed from it.
                        if (!syncWorker.IsValidDataSetID(rslt.exchangeSOLLETORDataSetID.ToString()) && rslt.sameLinkID == true && !syncWorker.GetBoolean(solletorTermin["Geloescht"]))
                        {
                            //im Exchange gleicher Termin noch kein DatasetID
                            if (debugTermine == true)
                            {
                                string emolid, ragemolid;
                                emolid = rslt.exchangeLinkID;
                                ragemolid = solletorTermin["OLLinkID"].ToString();

                                logInfo = "Wenn Exchange Termin noch keine SOLLETORDataSetID besitzt, dann...\nKein 100% Treffer bei\n\t\tEXLinkId:" +
                                    emolid + "\n\t\tOLLinkID:" + ragemolid + "\n..." + logInfo;
                            }

                            syntaxErrorPosition = 1256;
                            rslt.exchangeAppointment = app;
                            rslt.setDataSetID = true;
                            rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                            return rslt;
                        }

                        //suche nach dupplicates for termin del
                        syntaxErrorPosition = 1267;
                        // A hit without a valid data-set id and with no SOLLETOR row found by its
                        // link id becomes a candidate for a new SOLLETOR row, except in mode 1. It
                        // is skipped when a row exists under the second lookup variant, when a
                        // duplicate exists by subject and date, or when it is private and the user
                        // excludes private appointments.
                        if (!syncWorker.IsValidDataSetID(rslt.exchangeSOLLETORDataSetID.ToString()))
                        {
                            syntaxErrorPosition = 1271;
                            if (CheckSOLLETORTerminExistsByOLLinkID(rslt.exchangeLinkID, false) == false && this.currentUser.terminSyncModeOption != 1)
                            {
                                syntaxErrorPosition = 1276;
                                if (CheckSOLLETORTerminExistsByOLLinkID(rslt.exchangeLinkID, true) == true)
                                    continue;

                                syntaxErrorPosition = 1283;
                                if (app.Subject != null)
                                {
                                    syntaxErrorPosition = 1287;
                                    if (CheckSOLLETORTerminExistsByDuplicate(app.Subject.ToString(), app.Start.Date) == true)
                                        continue;
                                }

                                syntaxErrorPosition = 1294;

                                if (this.currentUser.auchPrivateTermine == false && app.Sensitivity == Sensitivity.Private)
                                {
                                    continue;
                                }

                                if (this.currentUser.terminSyncModeOption != 1)
                                {
                                    // TryLoadAppointment is called before Start and IsCancelled
                                    // are read. Hits starting more than 14 days before the last
                                    // sync, or cancelled ones, are skipped: with lastSync on the
                                    // 20th, starts before the 6th are ignored.
                                    TryLoadAppointment(app);
                                    syntaxErrorPosition = 1305;
                                    if (app.Start < this.currentUser.lastSync.AddDays(-14) || app.IsCancelled==true)
                                    {
                                        continue;
                                    }
                                    if (debugTermine == true)
                                    {
                                        string mdsid, melid, user;
                                        string logMsg;
                                        mdsid = rslt.exchangeSOLLETORDataSetID.ToString();
                                        melid = rslt.exchangeLinkID;
                                        user = currentUser.person;
                                        logMsg = "RequestItemInfo Step " + c.ToString() + ".3: " + mdsid + " (" + melid +
                                            ") für " + user;
                                        syncLogger.Log(this.currentUser, logMsg, EventLogEntryType.Information);
                                    }

                                    syntaxErrorPosition = 1325;
                                    // Clearing hasPrimerItem and solletorItem makes the next search run
                                    // over all followers.
                                    rslt.hasPrimerItem = false; //es wird die Suche mit allen Nachfolgern gestartet
                                    // The SOLLETOR item reference is cleared so the created row is
                                    // not tied to the current one.
                                    rslt.solletorItem = null;
                                    rslt.exchangeAppointment = app;
                                    rslt.syncAction = BLRAGSync.SyncActions.CreateSOLLETOR;
                                    return rslt;

                                }
                            }
                        }

                        syntaxErrorPosition = 1335;
                        // A hit with a valid data-set id but another link, whose id matches no
                        // SOLLETOR row, becomes a new SOLLETOR row. In mode 1 the call still
                        // returns here without an action, so later hits are not examined.
                        if (rslt.sameLinkID == false && syncWorker.IsValidDataSetID(rslt.exchangeSOLLETORDataSetID.ToString()))
                        {
                            if (CheckSOLLETORTerminExistsByAutoRel(rslt.exchangeSOLLETORDataSetID) == false)
                            {
                                //Ex-Termin mit SOLLETORDataSetID, aber falscher OLLinkID und
                                //nicht in SOLLETOR-App

                                if (debugTermine == true)
                                {
                                    string mdsid, user, meolid;
                                    string logMsg;
                                    mdsid = rslt.exchangeSOLLETORDataSetID.ToString();
                                    meolid = rslt.exchangeLinkID;
                                    user = currentUser.person;
                                    logMsg = "RequestItemInfo Step " + c.ToString() + ".4: " + mdsid + " (" + meolid +
                                    ") für " + user;
                                    syncLogger.Log(this.currentUser, logMsg, EventLogEntryType.Information);
                                }

                                if (this.currentUser.terminSyncModeOption != 1)
                                {
                                    rslt.hasPrimerItem = false; //es wird die Suche mit allen Nachfolgern gestartet
                                    rslt.solletorItem = null;
                                    rslt.exchangeAppointment = app;
                                    rslt.syncAction = BLRAGSync.SyncActions.CreateSOLLETOR;
                                }
                                return rslt;
                            }
                        }

                        syntaxErrorPosition = 1460;
                        // Same link but a different data-set id, for a row that is not deleted and
                        // belongs to the current user, as when an item was copied in Exchange. The
                        // hit is adopted with setDataSetID and the row refreshed.
                        if (rslt.sameLinkID == true && rslt.sameDataSetID == false && syncWorker.GetBoolean(solletorTermin["Geloescht"]) == false)
                        {
                            if (rslt.exchangeSOLLETORDataSetID.Equals(solletorTermin["AutoRel"]) == false && solletorTermin["Person"].ToString() == currentUser.person.ToString())
                            {

                                if (debugTermine == true)
                                {
                                    string emolid, ragemolid;
                                    emolid = rslt.exchangeLinkID;
                                    ragemolid = solletorTermin["OLLinkID"].ToString();

                                    logInfo = "Wenn Exchange Termin eine falsche SOLLETORDataSetID besitzt (weil in Exchange kopiert), dann...\nKein 100% Treffer bei\n\t\tEXLinkId:" +
                                        emolid + "\n\t\tOLLinkID:" + ragemolid + "\n..." + logInfo;
                                }
                                rslt.exchangeAppointment = app;
                                rslt.setDataSetID = true;
                                rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                                return rslt;
                            }
                        }

                        // Same data-set id but the row holds another non-empty link id, for a row
                        // owned by the current user. The row's OLLinkID is overwritten in memory
                        // with the hit's link and the row is refreshed.
                        if (rslt.sameLinkID == false && rslt.sameDataSetID == true && solletorTermin["OLLinkID"].ToString() != string.Empty && syncWorker.GetBoolean(solletorTermin["Geloescht"]) == false)
                        {
                            if (rslt.exchangeSOLLETORDataSetID.Equals(solletorTermin["AutoRel"]) && solletorTermin["Person"].ToString() == currentUser.person.ToString())
                            {
                                if (debugTermine == true)
                                {
                                    string emolid, ragemolid;
                                    emolid = rslt.exchangeLinkID;
                                    ragemolid = solletorTermin["OLLinkID"].ToString();

                                    logInfo = "Wenn SOLLETOR Termin eine falsche OLLinkID besitzt (weil z.B. in Exchange kopiert), dann...\nKein 100% Treffer bei\n\t\tEXLinkId:" +
                                        emolid + "\n\t\tOLLinkID:" + ragemolid + "\n..." + logInfo;
                                    syncLogger.Log(this.currentUser, logInfo, EventLogEntryType.Information);
                                }

                                logInfo = "SOLLETOR App " + srvName + " OLLinkID korrigieren:\n\t\tNeue OLLinkID:" +
                                     rslt.exchangeLinkID;
                                syncLogger.Log(this.currentUser, logInfo, EventLogEntryType.Information);
                                // This writes straight into the DataRow passed in, so the caller
                                // sees the corrected link id.
                                solletorTermin["OLLinkID"] = rslt.exchangeLinkID;
                                rslt.exchangeAppointment = app;
                                rslt.syncAction = BLRAGSync.SyncActions.RefreshSOLLETOR;
                                return rslt;
                            }
                        }

                        // Same data-set id with a different link on a deleted row deletes the
                        // Exchange item.
                        if (rslt.sameLinkID == false && rslt.sameDataSetID == true && solletorTermin["OLLinkID"].ToString() != string.Empty && syncWorker.GetBoolean(solletorTermin["Geloescht"]) == true)
                        {
                            logInfo = "SOLLETOR App " + srvName + " wurde gelöscht, wird in Exchange ebenfalls gelöscht!";
                            syncLogger.Log(this.currentUser, logInfo, EventLogEntryType.Warning);

                            rslt.exchangeAppointment = app;
                            rslt.syncAction = BLRAGSync.SyncActions.DeleteExchange;
                             return rslt;
                        }
                    }

                    // Reached by any hit that no rule returned for, including the deletion branch
                    // above. With an old AutoRel detected, that hit is adopted and pushed to
                    // Exchange.
                    if (syncWorker.OldAutoRelDetected == true)
                    {
                        rslt.setDataSetID = true;
                        rslt.exchangeAppointment = app;
                        rslt.syncAction = BLRAGSync.SyncActions.RefreshExchange;

                        return rslt;
                    }

                    if (debugTermine == true)
                    {
                        // Logs whatever logInfo text the rules built for this hit, only when
                        // debugging is on.
                        if (logInfo.Length > 0)
                            syncLogger.Log(this.currentUser, logInfo, EventLogEntryType.Information);
                    }
                }

                // From here on no hit decided the row. rslt.sameDataSetID holds the last examined
                // hit's value, or the constructor's value when the search returned no hits.
                exFileredItems = null;

                if (debugTermine == true)
                {
                    string name, user, msg;
                    name = solletorTermin["Stichwort"].ToString();
                    user = currentUser.person;

                    msg = "Kein Termin in Exchange gefunden: " + solletorTerminNr.ToString() +
                        " (" + name + ") für " + user;
                    syncLogger.Log(this.currentUser, msg, EventLogEntryType.Information);
                }

                // A row that is not deleted, not a series exception and has no link id, whose
                // AutoRel was not found and that matched no hit, is new to Exchange. It is created
                // there unless the mode is 2, or the row is private and the user excludes private
                // appointments; the call returns either way.
                if (rslt.sameDataSetID == false && isValidDataSetID == false && sameFollower == false && syncWorker.GetBoolean(solletorTermin["Geloescht"]) == false && string.IsNullOrEmpty(solletorTermin["OLLinkID"].ToString()) && syncWorker.GetBoolean(solletorTermin["TerminSerieAusnahme"]) == false)
                {
                    if (this.currentUser.terminSyncModeOption != 2)
                    {
                        if (this.currentUser.auchPrivateTermine == true || syncWorker.GetBoolean(solletorTermin["IsPrivate"]) == false)
                        {
                            rslt.syncAction = BLRAGSync.SyncActions.CreateExchange;
                        }
                    }
                    return rslt;
                }


                if (isValidDataSetID == false && sameFollower == false && syncWorker.GetBoolean(solletorTermin["Geloescht"]) == false && solletorTermin["OLLinkID"].ToString() != string.Empty && syncWorker.IsValidDataSetID(solletorTermin["AutoRel"].ToString()) && syncWorker.GetBoolean(solletorTermin["TerminSerieAusnahme"]) == false)
                {
                    // A linked row with a valid AutoRel whose Exchange item was not found. The
                    // IsMeeting column is checked for existence first, because not every table has
                    // it; a meeting row is deleted on the SOLLETOR side.
                    if (solletorTermin.Table.Columns.Contains("IsMeeting") && syncWorker.GetBoolean(solletorTermin["IsMeeting"]) == true)
                    {
                        rslt.syncAction = BLRAGSync.SyncActions.DeleteSOLLETOR;
                    }
                    else
                        if (this.currentUser.terminSyncModeOption != 1)
                    {
                        // Outside mode 1: when terminNFOption and exAppointments.sameLast are both
                        // true, the row is deleted on the SOLLETOR side, since the outer condition
                        // already requires a link id. Otherwise the appointment is created again
                        // in Exchange.
                        if (!((this.currentUser.terminNFOption == true) & (this.currentUser.exAppointments.sameLast == true)))
                        {
                            rslt.syncAction = BLRAGSync.SyncActions.CreateExchange;
                        }
                        else if (this.currentUser.exAppointments.sameLast == true)
                        {
                            if (solletorTermin["OLLinkID"].ToString() != string.Empty)
                                rslt.syncAction = BLRAGSync.SyncActions.DeleteSOLLETOR;
                        }
                    }
                    else
                    {
                        // Mode 1 always recreates the missing appointment in Exchange.
                        rslt.syncAction = BLRAGSync.SyncActions.CreateExchange;
                    }
                    return rslt;
                }
            }
            catch (Exception ex)
            {
                // The log records the user, the row number and the last syntaxErrorPosition. rslt
                // is still returned with any fields set before the failure.
                string user = currentUser.person;
                string msg = null;

                msg = "[RequestItemInfo]\nFolgender Fehler trat bei Benutzer " + user + " auf:\n\tSOLLETOR Termin: " + solletorTerminNr.ToString() +
                    "\n\tSyntaxErrPos: " + syntaxErrorPosition.ToString() + "\n\tFehler: " + ex.Message;
                syncLogger.Log(this.currentUser, msg, EventLogEntryType.FailureAudit);

                // syncTerminSuccess is an instance flag, so one failed row marks the whole run for
                // this object as unsuccessful.
                syncTerminSuccess = false;
            }
            // Reached after the catch, or when none of the rules after the loop applied, such as a
            // deleted row with no match; syncAction then keeps whatever was last assigned.
            return rslt;
        }
    }
}
