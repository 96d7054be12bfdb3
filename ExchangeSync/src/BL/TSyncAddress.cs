/*
 * Pushes address rows from a SOLLETOR database into a user's Exchange contacts folder through the
 * EWS managed API. Synchronize is the entry point: it builds the shared property set once, has
 * GetSOLLETORAdressen load the rows of one table into the account's dsKontakte, and passes each
 * row to GetContactInfo. GetContactInfo looks for the matching contact by the SOLLETORDataSetID
 * extended property and then refreshes it, leaves it alone, or has CreateExchangeAdresse save a
 * new one. Both writing paths end in RefreshExchangeAdresse, which copies the row's fields onto
 * the contact and updates it on the server. The methods share the current account, one ItemView
 * and a success flag that the method-level catch blocks clear, and Synchronize returns that flag.
 */
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;
using ExchangeSync.BL;

namespace ExchangeSync.BL
{
    /// <summary>
    /// One instance can serve several accounts and tables in turn: Init runs once, while
    /// currentUser, debugAdressen and syncActiveOptionDetail are set again at the start of every
    /// Synchronize call.
    /// </summary>
    public class TSyncAddress
    {
        /// <summary>
        /// Turns on the per-row and already-in-sync Information log entries; Synchronize recomputes
        /// it for each call.
        /// </summary>
        private bool debugAdressen = false;
        /// <summary>
        /// Shared by the search in GetContactInfo and the Load in RefreshExchangeAdresse, so its
        /// PropertySet must hold the Body again whenever a contact is loaded.
        /// </summary>
        private ItemView contactView;
        private BLLogger syncLogger;
        private BLSyncExchangeWork syncWorker;
        /// <summary>
        /// Name of the employment table inside the DataSet returned by DAArbeitsverhaeltnisse,
        /// taken from the name of the TableNames member.
        /// </summary>
        private string employmentTable;
        /// <summary>
        /// Zero-based index of the row being processed; it is -1 until the first Synchronize loop
        /// and keeps its final loop value afterwards.
        /// </summary>
        private int currentSOLLETORAdresseIndex;
        /// <summary>
        /// Value from GetSyncActiveOptionDetail: 1 or 3 allow new contacts to be created, 2 or 3
        /// allow the Memo column to be written into the contact body.
        /// </summary>
        private int syncActiveOptionDetail;
        /// <summary>
        /// Set to true by Synchronize before loading and returned at the end of the pass.
        /// </summary>
        private bool syncAdresseSuccess;
        /// <summary>
        /// Guards Init so the property set is built only once per instance.
        /// </summary>
        private bool isInitialized;
        private SyncAccount currentUser;

        public TSyncAddress()
        {
            // A page size of 1 means each FindItems call in GetContactInfo returns at most one
            // contact.
            contactView = new ItemView(1);
            syncLogger = new BLLogger();
            syncWorker = new BLSyncExchangeWork();
            employmentTable = TableNames.Arbeitsverhaeltnisse.ToString();
            currentSOLLETORAdresseIndex = -1;
            syncAdresseSuccess = true;
            isInitialized = false;
            // Replaced by the account passed to Synchronize, which every other method then reads.
            currentUser = new SyncAccount();
        }

        /// <summary>
        /// Creates a contact for a row with no match. It is saved first, carrying only the row's
        /// AutoRel GUID in brace format and the application ID, because the Load and Update in
        /// RefreshExchangeAdresse need an item that already exists on the server; isNew makes the
        /// refresh log the creation text.
        /// </summary>
        private void CreateExchangeAdresse(DataRow solletorAdresse)
        {
            try
            {
                Contact ec = new Contact(BLRAGSync.WebService.EWSRR);
                ec.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorAdresse["AutoRel"]).ToString("B"));
                ec.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);

                ec.Save(this.currentUser.exContacts.id);
                RefreshExchangeAdresse(solletorAdresse, ec, true);
            }
            catch (Exception ex)
            {
                // A failure here only clears the success flag; Synchronize goes on with the next
                // row.
                syncLogger.Log(currentUser, "[CreateExchangeAdresse]", ex, string.Empty, EventLogEntryType.FailureAudit);
                syncAdresseSuccess = false;
            }
        }

        /// <summary>
        /// Decides for one row whether its Exchange contact is skipped, refreshed or created.
        /// datensatzNr is the 1-based row number and, like itemNr, appears only in the error
        /// report.
        /// </summary>
        private void GetContactInfo(DataRow solletorAdresse, int datensatzNr)
        {
            int itemNr = 0;
            bool synch = false;
            try
            {
                // The body is dropped from the shared view before the search, and it stays out
                // until the line after FindItems adds it back, or the finally below.
                contactView.PropertySet.Remove(ItemSchema.Body);
                Microsoft.Exchange.WebServices.Data.SearchFilter.SearchFilterCollection sfCollection = new Microsoft.Exchange.WebServices.Data.SearchFilter.SearchFilterCollection(LogicalOperator.Or);
                sfCollection.Add(new Microsoft.Exchange.WebServices.Data.SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorAdresse["AutoRel"]).ToString("B")));

                // synch is set through ref by this check. When the check returns false, the folder
                // is also asked for an older reference value, and if one exists it is added to the
                // Or filter so the search finds a contact under either ID.
                if (!syncWorker.CheckSOLLETORDataSetID_ItemExists((Guid)solletorAdresse["AutoRel"], this.currentUser.exContacts.id, solletorAdresse["LastChangeDate"].ToString(), ref synch))
                {
                    string oldReference = solletorAdresse["AutoRel"].ToString();
                    if (syncWorker.CheckSOLLETORDataSetID_OldValue(ref oldReference, this.currentUser.exContacts.id))
                    {
                        sfCollection.Add(new Microsoft.Exchange.WebServices.Data.SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, oldReference));
                    }
                }
                // When synch is true nothing is searched or written; at most a debug message is
                // logged.
                if (synch)
                {
                    string nolog = "Ist Syncron!\n";
                    if (debugAdressen)
                    {
                        syncLogger.Log(user: this.currentUser, msg: nolog, messageType: EventLogEntryType.Information);
                    }
                }
                else
                {
                    FindItemsResults<Microsoft.Exchange.WebServices.Data.Item> contacts;
                    contacts = BLRAGSync.WebService.EWSRR.FindItems(this.currentUser.exContacts.id, sfCollection, contactView);
                    // Body goes back into the shared set right after the search so that
                    // LoadPropertiesForItems below and the Load in RefreshExchangeAdresse also
                    // fetch the body.
                    contactView.PropertySet.Add(ItemSchema.Body);

                    bool isUpdate = contacts.TotalCount > 0;
                    bool relMatch = false;
                    Guid ecId = Guid.Empty;
                    string linkId = string.Empty;

                    if (contacts.Items.Count >= 1)
                    {
                        // Fetches the whole property set, body and extended properties included,
                        // for the found items in one request.
                        BLRAGSync.WebService.EWSRR.LoadPropertiesForItems(contacts.Items, contactView.PropertySet);
                    }

                    foreach (Item item in contacts.Items)
                    {
                        itemNr = itemNr + 1;
                        linkId = syncWorker.GetItemOLLinkID(
                            exF: this.currentUser.exContacts.id.ToString(),
                            solletorF: this.currentUser.solletorAdressen.id.ToString(),
                            id: item.Id.ToString());
                        // A contact without the DataSetID property yields Guid.Empty, which
                        // matches no row whose AutoRel is a non-empty GUID. The stored
                        // brace-format text is parsed back into a Guid so that both sides are
                        // compared in the same default string format.
                        ecId = new System.Guid(syncWorker.GetExtendedProperty(item, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));
                        // A contact found only through the old reference carries a different GUID,
                        // so relMatch stays false for it.
                        relMatch = solletorAdresse["AutoRel"].ToString() == ecId.ToString();

                        if (relMatch)
                        {
                            // The first matching contact decides the outcome. "SOLLETOR App" and
                            // "nochanges" both end the method, and any other result leaves the
                            // loop running so that a later duplicate can still match.
                            switch (syncWorker.LastModifier(currentUser, solletorAdresse["LastChangeUser"].ToString(), solletorAdresse["LastChangeDate"], item.LastModifiedTime))
                            {
                                case "SOLLETOR App":
                                    RefreshExchangeAdresse(solletorAdresse, (Contact)item);
                                    return;

                                case "nochanges":
                                    if (syncWorker.OldAutoRelDetected)
                                        RefreshExchangeAdresse(solletorAdresse, (Contact)item);
                                    return;

                                default:
                                    break;
                            }
                        }
                    }
                    // Reached when no contact matched. A matching contact whose LastModifier
                    // result fell to the default case leaves relMatch true, so it is neither
                    // refreshed nor replaced.
                    if (!relMatch)
                    {
                        // A contact is created only when the option detail is 1 or 3, or the
                        // account's kontaktSyncModeOption is 4 or higher. Example: detail 2 with
                        // mode 0 creates nothing, while detail 2 with mode 5 creates the contact.
                        // With no search hit ecId is still Guid.Empty, so the first condition
                        // holds.
                        if (ecId.ToString() != solletorAdresse["AutoRel"].ToString() &
                            ((syncActiveOptionDetail == 1 | syncActiveOptionDetail == 3) | currentUser.kontaktSyncModeOption >= 4)
                            )
                            CreateExchangeAdresse(solletorAdresse);
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                // The report names the user, the 1-based row number and how many found items the
                // loop had reached when the exception occurred.
                string reportInfo =
                    "Fehler trat bei Benutzer "
                    + currentUser.person
                    + " auf:\n" +
                    "Datensatz: "
                    +
                    datensatzNr.ToString()
                    + "\n"
                    + "Item:"
                    + itemNr.ToString()
                    ;
                syncLogger.Log(currentUser, "[GetContactInfo]", exc, reportInfo, EventLogEntryType.FailureAudit);
                syncAdresseSuccess = false;
            }
            finally
            {
                // Restores the body in the shared view on every exit, including the early returns
                // and an exception thrown before FindItems.
                contactView.PropertySet.Add(ItemSchema.Body);
            }
        }

        /// <summary>
        /// Holt Adressen aus SOLLETOR
        /// </summary>
        public void GetSOLLETORAdressen(BLSolletorApp SOLLETORAppID, ServerInfo srcServer, TableNames table)
        {
            // Sync modes 4 and higher use DateTime.MinValue, so every row counts as changed; lower
            // modes read only rows changed since the account's lastSync.
            DateTime sinceDate = this.currentUser.kontaktSyncModeOption >= 4 ? DateTime.MinValue : this.currentUser.lastSync;
            try
            {
                string tableName = table.ToString();
                string sinceString = sinceDate.ToString("yyyy-MM-dd HH:mm:ss");
                // The SOLLETOR32 tables have no change query, so the whole table is read and each row
                // is checked against Exchange. Other tables load nothing and leave dsKontakte as it
                // was.
                if (SOLLETORAppID == BLSolletorApp.SOLLETOR32)
                {
                    switch (table)
                    {
                        case TableNames.SOLLETORKunden:
                            currentUser.dsKontakte = Shared.DA.Evviren.DARAG32.DARAGKunden.Select(SqlEnum.Standard, null, Guid.Empty);
                            break;
                        case TableNames.Interessenten:
                            currentUser.dsKontakte = Shared.DA.Evviren.DARAG32.DAInteressenten.Select(SqlEnum.Standard, null, Guid.Empty);
                            break;
                        case TableNames.Haendler:
                            currentUser.dsKontakte = Shared.DA.Evviren.DARAG32.DAHaendler.Select(SqlEnum.Standard, null, Guid.Empty);
                            break;
                        case TableNames.Adressen:
                            currentUser.dsKontakte = Shared.DA.Evviren.DARAG32.DAAdressen.Select(SqlEnum.Standard, null, Guid.Empty);
                            break;
                    }
                }
                else if (SOLLETORAppID == BLSolletorApp.WinEVVIREN | SOLLETORAppID == BLSolletorApp.InsoEVVIREN)
                {
                    // Tables other than Anwaelte (Kanzleien) and Adressen load nothing here and also
                    // leave dsKontakte unchanged.
                    switch (table)
                    {
                        case TableNames.Anwaelte:
                            currentUser.dsKontakte = DAAnwaelte.SelectByChange(SqlEnum.Standard, null, sinceDate);
                            break;

                        case TableNames.Adressen:
                            currentUser.dsKontakte = DAAdressen.SelectByChange(SqlEnum.Standard, null, sinceDate);
                            break;
                    }
                }
                else
                {
                    // Any application other than SOLLETOR32, WinEVVIREN and InsoEVVIREN reads
                    // changed rows from Adressen, whatever table was passed.
                    currentUser.dsKontakte = DAAdressen.SelectByChange(SqlEnum.Standard, null, sinceDate);
                }
            }
            catch (Exception ex)
            {
                // A load failure clears the success flag; Synchronize still goes on to inspect
                // dsKontakte, which then holds whatever it held before.
                syncLogger.Log(user: currentUser, msg: "[GetSOLLETORAdressen]", ex: ex, reference: null, messageType: EventLogEntryType.FailureAudit);
                syncAdresseSuccess = false;
            }
        }

        private void Init()
        {
            // Builds the property set used for both FindItems and Load. The three SOLLETOR extended
            // properties have to be included, or the ID comparison in GetContactInfo would see no
            // value.
            contactView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
            contactView.PropertySet.Add(ItemSchema.Id);
            contactView.PropertySet.Add(ItemSchema.DateTimeCreated);
            contactView.PropertySet.Add(ItemSchema.LastModifiedTime);
            contactView.PropertySet.Add(ContactSchema.DisplayName);
            contactView.PropertySet.Add(ContactSchema.JobTitle);
            contactView.PropertySet.Add(ContactSchema.GivenName);
            contactView.PropertySet.Add(ContactSchema.Surname);
            contactView.PropertySet.Add(ContactSchema.EmailAddress1);
            contactView.PropertySet.Add(ContactSchema.OtherAddressStreet);
            contactView.PropertySet.Add(ContactSchema.OtherAddressPostalCode);
            contactView.PropertySet.Add(ContactSchema.OtherAddressCity);
            contactView.PropertySet.Add(ContactSchema.OtherAddressCountryOrRegion);
            contactView.PropertySet.Add(ContactSchema.BusinessAddressStreet);
            contactView.PropertySet.Add(ContactSchema.BusinessAddressPostalCode);
            contactView.PropertySet.Add(ContactSchema.BusinessAddressCity);
            contactView.PropertySet.Add(ContactSchema.BusinessAddressCountryOrRegion);
            contactView.PropertySet.Add(ContactSchema.BusinessFax);
            contactView.PropertySet.Add(ContactSchema.BusinessPhone);
            contactView.PropertySet.Add(ContactSchema.BusinessHomePage);
            contactView.PropertySet.Add(ContactSchema.HomeAddressStreet);
            contactView.PropertySet.Add(ContactSchema.HomeAddressPostalCode);
            contactView.PropertySet.Add(ContactSchema.HomeAddressCity);
            contactView.PropertySet.Add(ContactSchema.HomeAddressCountryOrRegion);
            contactView.PropertySet.Add(ContactSchema.HomePhone);
            contactView.PropertySet.Add(ContactSchema.MobilePhone);
            contactView.PropertySet.Add(ContactSchema.FileAs);
            contactView.PropertySet.Add(ItemSchema.Categories);
            // RefreshExchangeAdresse relies on this entry being present when it loads a contact,
            // because its Memo branch passes the loaded Body to BlobToBody.
            contactView.PropertySet.Add(ItemSchema.Body);
            contactView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);
            contactView.PropertySet.Add(BLRAGSync.SOLLETORAppID);
            contactView.PropertySet.Add(BLRAGSync.SOLLETORMasterArt);
            // Set last, so an exception while building the set leaves the flag false and Init runs
            // again on the next Synchronize.
            isInitialized = true;
        }

        /// <summary>
        /// Copies one row's fields onto an Exchange contact and writes it back. Most fields are
        /// written only when the source value is non-empty, so an empty column never clears a value
        /// already on the contact; DisplayName and the DataSetID property are always set. Called by
        /// GetContactInfo for existing contacts and by CreateExchangeAdresse with isNew true.
        /// </summary>
        private void RefreshExchangeAdresse(DataRow solletorAdresse, Contact exAdresse, bool isNew = false)
        {
            // richtext holds the Suchbegriff and is passed as the reference text of each error log
            // below.
            string richtext = string.Empty;
            if (!String.IsNullOrEmpty(solletorAdresse["Suchbegriff"].ToString()))
            {
                richtext = solletorAdresse["Suchbegriff"].ToString();
            }
            try
            {
                DataSet dsEmployment = new DataSet();
                DataRow drEmployment = null;
                // Decides whether the row's own address goes into the Business or the Home address
                // slot.
                bool useBusinessAdress = syncWorker.GetIsOnlyBusinessAdress(solletorAdresse);
                // Any error while reading employment data is swallowed, and the contact is then
                // refreshed from the address row alone.
                try
                {
                    if (BLRAGSync.ExistTableArbeitsverhaeltnisse)
                    {
                        dsEmployment = DAArbeitsverhaeltnisse.SelectByAdressLink(
                            statement: SqlEnum.Standard,
                            ds: null,
                            AdressLink: solletorAdresse["AutoRel"].ToString()
                            );

                        // Employment data is used only when exactly one employment row links to
                        // this address; zero or several rows leave drEmployment null.
                        if (dsEmployment.Tables[employmentTable].Rows.Count == 1)
                        {
                            drEmployment = dsEmployment.Tables[employmentTable].Rows[0];
                        }
                    }
                }
                catch { }

                // Loads the current server values first so the Contains checks on
                // PhysicalAddresses and Categories below see what the contact already has.
                exAdresse.Load(contactView.PropertySet);
                // Optional columns are probed with Columns.IndexOf because rows come from tables
                // with different schemas; columns read without such a check must exist in every
                // table passed in.
                if (solletorAdresse.Table.Columns.IndexOf("Vorname") > -1)
                {
                    // Example: AnredeA empty, Vorname "Anna", Name1 "Berg" gives " Anna Berg",
                    // which Trim turns into "Anna Berg".
                    exAdresse.DisplayName = (solletorAdresse["AnredeA"].ToString() + " " + solletorAdresse["Vorname"].ToString() + " " + solletorAdresse["Name1"].ToString()).Trim();
                }
                else
                {
                    exAdresse.DisplayName = (solletorAdresse["AnredeA"].ToString() + " " + solletorAdresse["Name1"].ToString()).Trim();
                }

                if (!string.IsNullOrEmpty(solletorAdresse["Suchbegriff"].ToString()))
                {
                    exAdresse.FileAs = solletorAdresse["Suchbegriff"].ToString();
                }

                if (solletorAdresse.Table.Columns.IndexOf("Vorname") > -1)
                {
                    if (!string.IsNullOrEmpty(solletorAdresse["Vorname"].ToString()))
                        exAdresse.GivenName = solletorAdresse["Vorname"].ToString();
                }

                if (!string.IsNullOrEmpty(solletorAdresse["Name1"].ToString()))
                {
                    exAdresse.Surname = solletorAdresse["Name1"].ToString();
                }

                if (solletorAdresse.Table.Columns.IndexOf("Titel") > -1)
                {
                    if (!string.IsNullOrEmpty(solletorAdresse["Titel"].ToString()))
                        exAdresse.Profession = solletorAdresse["Titel"].ToString();
                }

                if (!string.IsNullOrEmpty(solletorAdresse["Tel1"].ToString()))
                {
                    exAdresse.PhoneNumbers[PhoneNumberKey.BusinessPhone] = solletorAdresse["Tel1"].ToString();
                }

                if (!string.IsNullOrEmpty(solletorAdresse["FAX"].ToString()))
                {
                    exAdresse.PhoneNumbers[PhoneNumberKey.BusinessFax] = solletorAdresse["FAX"].ToString();
                }

                if (solletorAdresse.Table.Columns.IndexOf("TelP") > -1)
                {
                    if (!String.IsNullOrEmpty(solletorAdresse["TelP"].ToString()))
                        exAdresse.PhoneNumbers[PhoneNumberKey.HomePhone] = solletorAdresse["TelP"].ToString();
                }

                // When both TelP and Tel2 are filled, Tel2 is written last and ends up as the
                // HomePhone.
                if (solletorAdresse.Table.Columns.IndexOf("Tel2") > -1)
                {
                    if (!String.IsNullOrEmpty(solletorAdresse["Tel2"].ToString()))
                        exAdresse.PhoneNumbers[PhoneNumberKey.HomePhone] = solletorAdresse["Tel2"].ToString();
                }

                if (!string.IsNullOrEmpty(solletorAdresse["Funk"].ToString()))
                {
                    exAdresse.PhoneNumbers[PhoneNumberKey.MobilePhone] = solletorAdresse["Funk"].ToString();
                }

                if (!string.IsNullOrEmpty(solletorAdresse["EMail"].ToString().Trim()))
                {
                    exAdresse.EmailAddresses[EmailAddressKey.EmailAddress1] = solletorAdresse["EMail"].ToString().Trim();
                }

                if (solletorAdresse.Table.Columns.IndexOf("URLAdresse") > -1)
                {
                    if (!string.IsNullOrEmpty(solletorAdresse["URLAdresse"].ToString()))
                    {
                        exAdresse.BusinessHomePage = solletorAdresse["URLAdresse"].ToString();
                    }
                }

                if (solletorAdresse.Table.Columns.IndexOf("WebAdresse") > -1)
                {
                    if (!string.IsNullOrEmpty(solletorAdresse["WebAdresse"].ToString()))
                    {
                        exAdresse.BusinessHomePage = solletorAdresse["WebAdresse"].ToString();
                    }
                }

                // URLAdresse, WebAdresse and URL all target BusinessHomePage; the last non-empty
                // one in that order wins.
                if (solletorAdresse.Table.Columns.IndexOf("URL") > -1)
                {
                    if (!string.IsNullOrEmpty(solletorAdresse["URL"].ToString()))
                    {
                        exAdresse.BusinessHomePage = solletorAdresse["URL"].ToString();
                    }
                }

                // The birthday is copied only when the column exists, is not empty and does not
                // print as the fixed text compared here; that text comparison depends on the
                // culture used by ToString.
                if (
                        solletorAdresse.Table.Columns.IndexOf("SozDat_Geburtstag") > -1
                    &&  !string.IsNullOrEmpty(solletorAdresse["SozDat_Geburtstag"].ToString())
                    &&  solletorAdresse["SozDat_Geburtstag"].ToString() != "30.12.1899 00:00:00"
                    )
                {
                    // A birthday at 00:00 is moved to 12:00 on the same day; any other time of day
                    // is kept.
                    exAdresse.Birthday = (DateTime)solletorAdresse["SozDat_Geburtstag"];
                    if (exAdresse.Birthday.Value.Hour == 0)
                        exAdresse.Birthday = exAdresse.Birthday.Value.AddHours(12);
                }

                try
                {
                    // The postal address index is chosen in up to three steps that can override
                    // each other: Business when useBusinessAdress is set, then Home when Strasse
                    // and Ort equal IXStrasse and IXOrt ignoring case, then Business again when
                    // the employment address equals IXStrasse and IXOrt.
                    if (useBusinessAdress)
                    {
                        // The entry is created only if absent, so fields that are empty in the row
                        // keep the values already on the contact.
                        if (!exAdresse.PhysicalAddresses.Contains(PhysicalAddressKey.Business))
                        {
                            PhysicalAddressEntry paeHome = new PhysicalAddressEntry();
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Business] = paeHome;
                        }
                        if (!string.IsNullOrEmpty(solletorAdresse["Strasse"].ToString()))
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Business].Street = solletorAdresse["Strasse"].ToString();
                        if (!string.IsNullOrEmpty(solletorAdresse["PLZ"].ToString()))
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Business].PostalCode = solletorAdresse["PLZ"].ToString();
                        if (!string.IsNullOrEmpty(solletorAdresse["Ort"].ToString()))
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Business].City = solletorAdresse["Ort"].ToString();

                        exAdresse.PostalAddressIndex = PhysicalAddressIndex.Business;
                    }
                    else
                    {
                        if (!exAdresse.PhysicalAddresses.Contains(PhysicalAddressKey.Home))
                        {
                            PhysicalAddressEntry paeBusi = new PhysicalAddressEntry();
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Home] = paeBusi;
                        }
                        if (!string.IsNullOrEmpty(solletorAdresse["Strasse"].ToString()))
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Home].Street = solletorAdresse["Strasse"].ToString();
                        if (!string.IsNullOrEmpty(solletorAdresse["PLZ"].ToString()))
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Home].PostalCode = solletorAdresse["PLZ"].ToString();
                        if (!string.IsNullOrEmpty(solletorAdresse["Ort"].ToString()))
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Home].City = solletorAdresse["Ort"].ToString();
                    }
                    if (
                            solletorAdresse.Table.Columns.IndexOf("IXStrasse") > -1
                        &&  solletorAdresse.Table.Columns.IndexOf("IXOrt") > -1
                        )
                    {
                        // Example: Strasse "abc" and IXStrasse "ABC" with equal Ort values match
                        // after ToUpper, so the postal address becomes Home even when the row's
                        // address went into the Business slot.
                        if (
                                solletorAdresse["Strasse"].ToString().ToUpper() == solletorAdresse["IXStrasse"].ToString().ToUpper()
                            &&  solletorAdresse["Ort"].ToString().ToUpper() == solletorAdresse["IXOrt"].ToString().ToUpper()
                            )
                        {
                            exAdresse.PostalAddressIndex = PhysicalAddressIndex.Home;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Address errors are logged without clearing the success flag, and the refresh
                    // goes on to employment data and the update.
                    syncLogger.Log(currentUser, "[PhysicalAddresses.Home]", exc, richtext, EventLogEntryType.FailureAudit);
                }

                // Employment data fills the company name, the Business address and the
                // BusinessPhone2, OtherFax and EmailAddress2 keys, so it leaves BusinessPhone,
                // BusinessFax and EmailAddress1 from the address row alone; its address does
                // replace what the address row put into the Business slot when useBusinessAdress
                // was set.
                if (drEmployment != null)
                {
                    if (!String.IsNullOrEmpty(drEmployment["Name1"].ToString()))
                    {
                        // Example: Name1 "Alpha" with an empty Name2 gives "Alpha ", trimmed to
                        // "Alpha".
                        exAdresse.CompanyName = (drEmployment["Name1"].ToString() + " " + drEmployment["Name2"].ToString()).Trim();
                    }

                    try
                    {
                        if (!exAdresse.PhysicalAddresses.Contains(PhysicalAddressKey.Business))
                        {
                            PhysicalAddressEntry paeBusi = new PhysicalAddressEntry();
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Business] = paeBusi;
                        }
                        if (!string.IsNullOrEmpty(drEmployment["Strasse"].ToString()))
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Business].Street = drEmployment["Strasse"].ToString();
                        if (!string.IsNullOrEmpty(drEmployment["PLZ"].ToString()))
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Business].PostalCode = drEmployment["PLZ"].ToString();
                        if (!string.IsNullOrEmpty(drEmployment["Ort"].ToString()))
                            exAdresse.PhysicalAddresses[PhysicalAddressKey.Business].City = drEmployment["Ort"].ToString();
                        // An exception anywhere in this block is logged under
                        // [PhysicalAddresses.Business]; fields already set above it stay set.
                        if (
                                drEmployment["Strasse"].ToString().ToUpper() == solletorAdresse["IXStrasse"].ToString().ToUpper()
                            && drEmployment["Ort"].ToString().ToUpper() == solletorAdresse["IXOrt"].ToString().ToUpper()
                            )
                        {
                            exAdresse.PostalAddressIndex = PhysicalAddressIndex.Business;
                        }
                    }
                    catch (Exception exc)
                    {
                        syncLogger.Log(currentUser, "[PhysicalAddresses.Business]", exc, richtext, EventLogEntryType.FailureAudit);
                    }
                    if (!String.IsNullOrEmpty(drEmployment["Tel"].ToString()))
                    {
                        exAdresse.PhoneNumbers[PhoneNumberKey.BusinessPhone2] = drEmployment["Tel"].ToString();
                    }

                    if (!String.IsNullOrEmpty(drEmployment["FAX"].ToString()))
                    {
                        exAdresse.PhoneNumbers[PhoneNumberKey.OtherFax] = drEmployment["FAX"].ToString();
                    }

                    if (!String.IsNullOrEmpty(drEmployment["EMail"].ToString().Trim()))
                    {
                        exAdresse.EmailAddresses[EmailAddressKey.EmailAddress2] = drEmployment["EMail"].ToString().Trim();
                    }
                }

                // Memo is written only for detail values 2 or 3; with 3 the same account also gets
                // new contacts created in GetContactInfo.
                if (syncActiveOptionDetail == 2 | syncActiveOptionDetail == 3)
                {
                    if (solletorAdresse.Table.Columns.IndexOf("Memo") > -1)
                    {
                        if (!String.IsNullOrEmpty(solletorAdresse["Memo"].ToString()))
                        {
                            syncWorker.BlobToBody(exAdresse.Body, solletorAdresse["Memo"].ToString());
                        }
                    }
                }

                // The first letter of MatchCode picks a main category: M, G and D map to the three
                // fixed names, and any other letter leaves tagMain empty. Example: "M17" adds the
                // categories "M17" and "Mandant", each only if not already present.
                if (solletorAdresse.Table.Columns.IndexOf("MatchCode") > -1)
                {
                    string tagMain = string.Empty;
                    string tagSub = solletorAdresse["MatchCode"].ToString();
                    if (tagSub.Length > 0)
                    {
                        switch (tagSub.ToCharArray()[0])
                        {
                            case 'M':
                                tagMain = "Mandant";
                                break;

                            case 'G':
                                tagMain = "Gegner";
                                break;

                            case 'D':
                                tagMain = "Drittbeteiligte";
                                break;

                            default:
                                break;
                        }
                        if (!exAdresse.Categories.Contains(tagSub)) exAdresse.Categories.Add(tagSub);
                        if (!exAdresse.Categories.Contains(tagMain)) exAdresse.Categories.Add(tagMain);
                    }
                }

                // Rewritten on each refresh so the contact keeps the row's AutoRel in brace
                // format, the form that GetContactInfo searches for and parses.
                exAdresse.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorAdresse["AutoRel"]).ToString("B"));
                // AlwaysOverwrite sends the changes even if the contact was modified on the server
                // after the Load above.
                exAdresse.Update(ConflictResolutionMode.AlwaysOverwrite);
                // The log entry names the contact through FileAs, which holds the Suchbegriff when
                // the row's Suchbegriff was not empty.
                if (isNew)
                {
                    string nolog =
                    "Exchange Adresse angelegt\n" +
                    "\t\t" + "Suchbegriff: " + exAdresse.FileAs.ToString() + "\n" +
                    "\n";
                    syncLogger.Log(user: this.currentUser, msg: nolog, messageType: EventLogEntryType.SuccessAudit);
                }
                else
                {
                    string nolog =
                    "Exchange Adresse anpassen " + "\n" +
                    "\t\t" + "Suchbegriff: " + exAdresse.FileAs.ToString() + "\n" +
                    "\n";
                    syncLogger.Log(user: this.currentUser, msg: nolog, messageType: EventLogEntryType.SuccessAudit);
                }
            }
            catch (Exception exc)
            {
                // Any other error, including a failed Update, clears the success flag; a contact
                // just saved by CreateExchangeAdresse then keeps only the two properties set
                // there.
                syncLogger.Log(currentUser, "[RefreshExchangeAdresse]", exc, richtext, EventLogEntryType.FailureAudit);
                syncAdresseSuccess = false;
            }
        }

        /// <summary>
        /// Runs one pass for one account and one table and returns false if any method-level catch
        /// fired during it. Init must run before the first search so the shared view has its
        /// property set, and currentUser must be set before GetSOLLETORAdressen, which reads its
        /// sync mode and lastSync.
        /// </summary>
        public Boolean Synchronize(
            BLSolletorApp SOLLETORAppID,
            SyncAccount syncUser,
            Shared.DA.DataFactory.ServerInfo srcServer,
            Shared.DA.Common.TableNames table
            )
        {
            if (!isInitialized)
            {
                Init();
            }
            currentUser = syncUser;

            // Debug logging is on when the global DevDebug value is 6 or 16, or when the account's
            // person is a debug user.
            if (Array.IndexOf(new int[] { 6, 16 }, BLRAGSync.DevDebug) > -1 || syncWorker.GetActDebugUser(this.currentUser.person))
            {
                debugAdressen = true;
            }
            else
            {
                debugAdressen = false;
            }

            // Read once per pass; GetContactInfo and RefreshExchangeAdresse use it for every row.
            syncActiveOptionDetail = syncWorker.GetSyncActiveOptionDetail(currentUser.KontaktSyncActiveOption, 0);

            try
            {
                syncAdresseSuccess = true;
                GetSOLLETORAdressen(SOLLETORAppID, srcServer, table);
                // With an empty DataSet no row is processed and the flag is returned as it stands.
                if (currentUser.dsKontakte.Tables.Count > 0)
                {
                    // The table is looked up by the enum member's name, so the loaded DataSet must
                    // name its table that way; an empty table returns true at once.
                    if (currentUser.dsKontakte.Tables[table.ToString()].Rows.Count <= 0)
                    {
                        return true;
                    }
                    DataRow solletorAdresse = null;
                    // Rows are processed strictly in DataSet order, and each GetContactInfo call
                    // handles its own errors, so one failing row does not stop the loop.
                    for (currentSOLLETORAdresseIndex = 0; currentSOLLETORAdresseIndex < currentUser.dsKontakte.Tables[table.ToString()].Rows.Count; currentSOLLETORAdresseIndex++)
                    {
                        solletorAdresse = currentUser.dsKontakte.Tables[table.ToString()].Rows[currentSOLLETORAdresseIndex];
                        if (this.debugAdressen)
                        {
                            string iCount = Convert.ToString(currentSOLLETORAdresseIndex + 1);
                            string rowCount = currentUser.dsKontakte.Tables[table.ToString()].Rows.Count.ToString();
                            string protocolLog =
                                "prüfe " + iCount + "/" + rowCount
                                + " für " + this.currentUser.person + "\n" +
                                "\t\t" + "Tabelle: " + table.ToString() + "\n" +
                                "\t\t" + "AutoRel: " + solletorAdresse["AutoRel"].ToString() + "\n" +
                                "\t\t" + "Suchbegriff: " + solletorAdresse["Suchbegriff"]?.ToString() + "\n" +
                                "\n";
                            syncLogger.Log(
                                user: this.currentUser,
                                msg: protocolLog,
                                messageType: EventLogEntryType.Information
                                );
                        }
                        GetContactInfo(solletorAdresse, currentSOLLETORAdresseIndex + 1);
                        // StopService is checked after each row, so a stop request lets the
                        // current row finish and skips the rest; the returned flag then reflects
                        // only the rows processed.
                        if (BLRAGSync.StopService)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                syncLogger.Log(user: currentUser,
                               msg: "[Adressen.Synchronize]",
                               ex: exc,
                               reference: null,
                               messageType: EventLogEntryType.FailureAudit);
                syncAdresseSuccess = false;
            }
            return syncAdresseSuccess;
        }
    }
}
