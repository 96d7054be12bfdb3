/*
 * Converts item bodies between HTML text and ISO-8859-1 byte blobs, finds Exchange items by a
 * custom dataset id property, matches mailbox folders to the folder links stored for a user, and
 * decides which side's change wins during a sync with Exchange over EWS. Most Exchange calls go
 * through the shared BLRAGSync.WebService.EWSRR object. Several methods read or rebuild static
 * state in BLRAGSync, such as SOLLETORAppName, SOLLETORAppAdressArt and TerminClasses, so their
 * effects reach every other caller. GetSOLLETORSyncFolders must fill a user's stored folder ids
 * before GetExchangeFolders can match them, and LoadSolletorAppInfo sets the application name that
 * LoadSolletorAppClasses and GetIsOnlyBusinessAdress rely on. Most failures are logged through a
 * private logger and end as false, -1, an empty value or an unchanged value rather than an
 * exception.
 */
using ExchangeSync.BL;
using Microsoft.Exchange.WebServices.Data;
using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Shared.DA.Evviren;
using DARacsys = Shared.DA.Evviren.DARacsys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Instance state is limited to the logger, one INI reader and a few public fields. The rest of
    /// the state these methods use lives in static members of BLRAGSync, so calls made through any
    /// instance affect each other.
    /// </summary>
    public class BLSyncExchangeWork
    {
        #region properties

        /// <summary>
        /// Receives the errors and warnings logged by this class. Some calls pass the SyncAccount
        /// and others pass null when no user is at hand.
        /// </summary>
        private BLLogger syncLogger = new BLLogger();
        /// <summary>
        /// Set by CheckSOLLETORDataSetID_OldValue and reset by CheckSOLLETORDataSetID_ItemExists, so it only
        /// reflects the most recent of those two lookups.
        /// </summary>
        public bool OldAutoRelDetected = false;
        public string lmpidExchange = "SOLLETOR Sync";
        public int lmmidExchange = 1;

        /// <summary>
        /// Built from the executable path when the instance is created and used only by
        /// SetOutlookAccountsHidden. The other INI accessors open RacSys.ini under
        /// BLRAGSync.BinOption, a path built from a different setting.
        /// </summary>
        private BLSolletorIni racSysIni = new BLSolletorIni(GlobalVar.AppInfo.ExePath + "\\RacSys.ini");

        #endregion properties

        #region constructors/destructor

        public BLSyncExchangeWork() { }

        #endregion constructors/destructor

        #region methods

        /// <summary>
        /// Compares the value's text, lower-cased, with "true". Anything else, including "1" or
        /// "yes", gives false, and a null argument throws when ToString is called.
        /// </summary>
        public bool GetBoolean(object BoolValue)
        {

            return BoolValue.ToString().ToLower() == "true";

        }

        public void BlobToBody(MessageBody body, string BlobString)
        {
            // The en dash is replaced before the copy, so it reaches the per-byte conversion in
            // the other overload as a plain hyphen and not as its two raw UTF-16 bytes.
            BlobString = BlobString.Replace("–", "-");
            // Copies the raw UTF-16 code units, two bytes per char, into the array. On a
            // little-endian machine "Hi" becomes 48 00 69 00, and the zero bytes are later removed
            // as "\0" by the byte overload.
            byte[] bytes = new byte[BlobString.Length * 2];
            System.Buffer.BlockCopy(BlobString.ToCharArray(), 0, bytes, 0, bytes.Length);
            BlobToBody(body, bytes);
        }
        /// <summary>
        /// Maps each byte to the char with the same code, so the blob is read as Latin-1 code
        /// points and not decoded as UTF-8. An empty blob leaves the body untouched, including its
        /// BodyType.
        /// </summary>
        public void BlobToBody(MessageBody body, byte[] blob)
        {
            System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();
            if (blob.Length != 0)
            {
                body.BodyType = BodyType.HTML;
                string blobResult = string.Empty;
                for (int p = 0; p < blob.Length; p++)
                {
                    // Byte 11, the vertical tab control code, is dropped.
                    if (blob[p] == 11) continue;
                    // Each remaining byte becomes exactly one char in the range 0 to 255.
                    blobResult += Convert.ToChar(blob.GetValue(p)).ToString();
                }
                // NUL chars left over from UTF-16 input are removed, each carriage return becomes
                // an HTML line break, and line feeds are dropped. For example "a\r\nb" ends up as
                // "a<br>b".
                blobResult = blobResult.Replace("\0", "").Replace("\r", "<br>").Replace("\n", "").Replace("–", "-");
                // Collapses a scheme followed by four slashes back to the usual two.
                blobResult = blobResult.Replace("https:////", "https://").Replace("http:////", "http://");

                Console.WriteLine(blobResult);

                // Wraps the text in a minimal HTML document whose meta tag declares UTF-8.
                body.Text = "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><html>" + blobResult + "</html>";
            }
        }

        /// <summary>
        /// Works in the opposite direction from BlobToBody. It builds the stored text from an
        /// Exchange item: subjectSecondLine comes first as its own paragraph, then the HTML body
        /// stripped to text, with the appended Automatik Info section and the "@@@ " lines removed
        /// again. The result is ISO-8859-1 bytes with \r\n line breaks.
        /// </summary>
        public byte[] BodyToBlob(string subjectSecondLine, string bodyText, string[] AutomaticInfo)
        {
            string temp = string.Empty;

            // A non-empty second subject line is followed by one blank line before the body text.
            // A null subjectSecondLine throws at Trim.
            if (subjectSecondLine.Trim() != string.Empty)
            {
                temp = temp + subjectSecondLine.Trim() + "\r\n" + "\r\n";
            }

            if (bodyText != null)
            {
                temp = temp + this.StripHTML(bodyText.ToString());

                // remove automatik info
                if (AutomaticInfo != null)
                {
                    // The label holds the application name. It is searched for without its \r
                    // chars. Its first and last occurrences mark the start and end of the section
                    // that is cut out.
                    string labelAutomaticInfo = string.Format("\r\r" + "------------ {0} - Automatik Info ------------" + "\r", BLRAGSync.SOLLETORAppName);

                    int labelAutomaticInfoStart = temp.IndexOf(labelAutomaticInfo.Replace("\r", ""));
                    int labelAutomaticInfoEnd = temp.LastIndexOf(labelAutomaticInfo.Replace("\r", ""));

                    // Two separate occurrences are needed, because the end must lie after the
                    // start. A text with a single label is left as it is.
                    if (labelAutomaticInfoStart >= 0 & labelAutomaticInfoEnd > 0 & labelAutomaticInfoEnd > labelAutomaticInfoStart)
                    {
                        string TempBegin = temp.Substring(0, labelAutomaticInfoStart);

                        // Example: for "Note" + label + "info" + label + "Tail" the result is
                        // "NoteTail". When nothing follows the last label, only the text before
                        // the first label is kept.
                        if ((temp.Length > (labelAutomaticInfoEnd + labelAutomaticInfo.Replace("\r", "").Length)))
                            temp = (TempBegin + temp.Substring(labelAutomaticInfoEnd + labelAutomaticInfo.Replace("\r", "").Length));
                        else
                            temp = TempBegin;
                    }

                    // Each "@@@ " marker followed by an AutomaticInfo entry is removed. The
                    // variant preceded by "\r " goes first, so removing a marker line does not
                    // leave an extra break behind.
                    if (temp.Contains("@@@ "))
                    {
                        for (int i = 0; i < AutomaticInfo.Length; i++)
                        {
                            temp = temp.Replace("\r @@@ " + AutomaticInfo[i], "").Replace("@@@ " + AutomaticInfo[i], "");
                        }
                    }

                }


            }

            // Normalizes breaks to \r\n. A \r followed by a space becomes \r\n, then every \r
            // becomes \r\n, which turns an existing \r\n into \r\n\n. The last two steps remove
            // those extras. Example: "a\r b" becomes "a\r\nb", then "a\r\n\nb", then "a\r\nb".
            temp = temp.Replace("\r ", "\r\n"); ;
            temp = temp.Replace("\r", "\r\n");
            temp = temp.Replace("\r\n ", "\r\n");
            temp = temp.Replace("\r\n\n", "\r\n");

            temp = temp.Replace("https:////", "https://").Replace("http:////", "http://");

            // The text is encoded as UTF-8 and then converted to ISO-8859-1. Characters outside
            // Latin-1 are replaced by the encoding's replacement character '?' in the stored
            // bytes.
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            Encoding utf8 = System.Text.Encoding.UTF8;
            byte[] utfBytes = utf8.GetBytes(temp);
            byte[] isoBytes = System.Text.Encoding.Convert(utf8, iso, utfBytes);

            return isoBytes;
        }

        /// <summary>
        /// Looks for an item in the folder whose SOLLETORDataSetID matches the GUID in braced "B"
        /// format. Returns true when at least one item is found. NoSyncNeeded is only written when
        /// exactly one item matches; in every other case the caller's value is left unchanged.
        /// </summary>
        public bool CheckSOLLETORDataSetID_ItemExists(Guid solletorDataSetID, FolderId folderID, string solletorLastMod, ref bool NoSyncNeeded)
        {
            try
            {
                OldAutoRelDetected = false;

                // At most 10 matches are fetched. The checks below only need to tell zero, one and
                // more than one apart.
                ItemView ivItemView = new ItemView(10);
                ivItemView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
                ivItemView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);

                // The id is searched as text in braced "B" format, with lower-case hex digits. The
                // stored property must use the same text form for a match.
                FindItemsResults<Item> findResults = BLRAGSync.WebService.EWSRR.FindItems(folderID, new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, solletorDataSetID.ToString("B")), ivItemView);

                if (findResults.Items.Count == 1)
                {
                    // The comparison is between strings, so solletorLastMod must use the same text
                    // format as DateTime.ToString in the current culture.
                    NoSyncNeeded = (findResults.Items[0].LastModifiedTime.ToString() == solletorLastMod);
                }

                return findResults.Items.Count >= 1;
            }
            catch (ServiceResponseException serEx)
            {
                // ErrorItemNotFound is not logged. Every other service error is logged before the
                // method returns false.
                if (serEx.ErrorCode != ServiceError.ErrorItemNotFound)
                {
                    this.syncLogger.Log(null, "[CheckSOLLETORDataSetID_ItemExists]", serEx, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);
                }

                // bei diesem Fehler sollte der Datensatz erstellt werden!
                return false;
            }
            catch (Exception ex)
            {
                this.syncLogger.Log(null, "[CheckSOLLETORDataSetID_ItemExists]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);

                // bei diesem Fehler sollte der Datensatz erstellt werden!
                return false;
            }
        }

        /// <summary>
        /// Looks for an item tagged with an older numeric form of the record id. The part after the
        /// last '-' of OldAutoRel is parsed as an integer, written back through the ref parameter
        /// in normalized form, and searched for as the dataset id. Without a '-' the whole string
        /// is used. Example: "ABC-0042" becomes "42".
        /// </summary>
        public bool CheckSOLLETORDataSetID_OldValue(ref string OldAutoRel, FolderId folderID)
        {
            try
            {
                int intTemp = 0;

                OldAutoRel = OldAutoRel.Substring(OldAutoRel.ToString().LastIndexOf('-') + 1);
                // When the tail is not a number, the method returns false without searching.
                // OldAutoRel then holds only the trimmed tail, and OldAutoRelDetected keeps its
                // previous value.
                if (!int.TryParse(OldAutoRel, out intTemp)) return false;

                // Converting to an integer and back drops leading zeros and a plus sign, for
                // example "0042" becomes "42", so the search text matches a plainly written
                // number.
                OldAutoRel = Convert.ToInt32(OldAutoRel).ToString();

                ItemView ivItemView = new ItemView(10);
                ivItemView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
                ivItemView.PropertySet.Add(BLRAGSync.SOLLETORDataSetID);

                // Compares the dataset id property with the plain number string, not with the
                // braced GUID that CheckSOLLETORDataSetID_ItemExists searches for.
                FindItemsResults<Item> findResults = BLRAGSync.WebService.EWSRR.FindItems(folderID, new SearchFilter.IsEqualTo(BLRAGSync.SOLLETORDataSetID, OldAutoRel), ivItemView);

                // Set only after a successful search. The exception paths return false but leave
                // the previous value in place.
                OldAutoRelDetected = findResults.Items.Count >= 1;

                return OldAutoRelDetected;
            }
            catch (ServiceResponseException serEx)
            {
                if (serEx.ErrorCode != ServiceError.ErrorItemNotFound)
                {
                    this.syncLogger.Log(null, "[CheckSOLLETORDataSetID_OldValue]", serEx, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);
                }

                // bei diesem Fehler sollte der Datensatz erstellt werden!
                return false;
            }
            catch (Exception ex)
            {
                this.syncLogger.Log(null, "[CheckSOLLETORDataSetID_OldValue]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);

                // bei diesem Fehler sollte der Datensatz erstellt werden!
                return false;
            }
        }

        /// <summary>
        /// Asks the user to confirm. On yes, a row that is currently a sync entry only has
        /// SyncExchange switched off, and any other row is deleted. The data set is then saved
        /// through SaveSyncAccounts. Returns true only when the data set has pending changes,
        /// including any made before this call, and the save succeeds.
        /// </summary>
        public bool DeleteSyncAccount(Guid autoRel, DataSet syncUserList)
        {
            // The filter compares AutoRel with the GUID in its default hyphenated form inside
            // quotes. When no row matches, the [0] index below throws.
            DataRow[] refUserAccount = syncUserList.Tables[TableNames.OutlookSyncro.ToString()].Select(String.Format("{0}='{1}'", "AutoRel", autoRel.ToString()));
            Boolean saveSyncList = false;
            string keyValue = refUserAccount[0]["email"].ToString();
            // Falls back to the Person column when email is empty, so the dialog names the mailbox
            // either way.
            keyValue = String.IsNullOrEmpty(keyValue) ? refUserAccount[0]["Person"].ToString() : keyValue;
            bool IsSyncEntry = Shared.BL.SOLLETOR.GlobalWork.GetBoolean(refUserAccount[0]["SyncExchange"]);
            string MessageBoxText = $"Möchten Sie das Postfach \"{keyValue}\" wirklich {(IsSyncEntry ? " aus dem Synchronisationdienst" : " entgültig")} entfernen?";

            if (MessageBox.Show(MessageBoxText, "Postfach entfernen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (IsSyncEntry)
                    refUserAccount[0]["SyncExchange"] = false;
                else
                    refUserAccount[0].Delete();
            }

            // Pending changes are saved even if the user answered no, because the check looks at
            // the whole data set.
            if (syncUserList.HasChanges())
            {
                saveSyncList = this.SaveSyncAccounts(syncUserList);
            }

            return saveSyncList;

        }

        /// <summary>
        /// Decodes a base64 EWS id and writes its bytes as upper-case hex, two digits per byte. For
        /// example, bytes 0x0A 0xFF give "0AFF". Invalid base64, including null input, gives an
        /// empty string through the catch.
        /// </summary>
        public string EwsIDtoOLLinkID(string ewsId)
        {
            string olbId = string.Empty;

            try
            {
                byte[] binEntryId = Convert.FromBase64String(ewsId);
                // Append the result to the string
                foreach (byte binbyte in binEntryId)
                {
                    olbId += binbyte.ToString("X2");
                }
            }

            catch
            {
                olbId = string.Empty;
            }

            return olbId;
        }

        /// <summary>
        /// True only when actualUser is non-empty and equals the UpdateServiceDebugUser value in
        /// the Update section. A new INI reader is created on each call.
        /// </summary>
        public bool GetActDebugUser(string actualUser = "")
        {
            BLSolletorIni racsysIni = new BLSolletorIni(BLRAGSync.BinOption + "\\RacSys.ini");
            return ((racsysIni.GetValue(EnumIniSections.Update, EnumIniKeys.UpdateServiceDebugUser)).Equals(actualUser) && !string.IsNullOrEmpty(actualUser));
        }
        /// <summary>
        /// Same check as GetActDebugUser, against UpdateServiceSyncUser in the Dispo section.
        /// </summary>
        public bool GetActSyncUser(string actualUser = "")
        {
            BLSolletorIni racsysIni = new BLSolletorIni(BLRAGSync.BinOption + "\\RacSys.ini");
            return ((racsysIni.GetValue(EnumIniSections.Dispo, EnumIniKeys.UpdateServiceSyncUser)).Equals(actualUser) && !string.IsNullOrEmpty(actualUser));
        }
        /// <summary>
        /// The Zukunft/UpdateServiceSyncUser value holds a ';'-separated list of "autoRel,editor"
        /// pairs, with the GUID in its default hyphenated form. Returns the editor of the last pair
        /// that matches refAutoRel, or null when none matches. The empty piece after a trailing ';'
        /// does not match and is passed over.
        /// </summary>
        public string GetActEditUserLockBy(Guid refAutoRel)
        {
            BLSolletorIni racsysIni = new BLSolletorIni(BLRAGSync.BinOption + "\\RacSys.ini");
            string isLockedUser = null;
            string[] readINISection = null;
            readINISection = (racsysIni.GetValue(EnumIniSections.Zukunft, EnumIniKeys.UpdateServiceSyncUser)).Split(';');
            foreach (string readINISectionEntry in readINISection)
            {
                string[] readINISectionEntryParts = readINISectionEntry.Split(',');
                if (readINISectionEntryParts[0].Equals(refAutoRel.ToString())) isLockedUser = readINISectionEntryParts[1];
            }
            return isLockedUser;
        }

        /// <summary>
        /// Reads the OLHide flag through the shared BLSolletor.RacSysIni, not through the racSysIni
        /// field that SetOutlookAccountsHidden writes to.
        /// </summary>
        public bool GetOutlookAccountsHidden()
        {
            return Shared.BL.SOLLETOR.GlobalWork.GetBoolean(BLSolletor.RacSysIni.GetValue(EnumIniSections.Profil, EnumIniKeys.OLHide));
        }

        /// <summary>
        /// Fills the Exchange folder slots of the account by matching every calendar, task and
        /// contact folder in the mailbox against the folder links stored for the user.
        /// GetSOLLETORSyncFolders must run first, because a null stored id skips that category. Returns
        /// false when the mailbox cannot be read or when no category matches.
        /// </summary>
        public bool GetExchangeFolders(SyncAccount user, DataRow currentUser)
        {
            #region Get the SOLLETOR Syncfolders of the Exchange Mailbox
            // Up to 1000 folders come back in one page. The deep traversal from the mailbox root
            // includes nested folders.
            FolderView folderView = new FolderView(1000);
            //BasePropertySet Enumeration
            folderView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties);
            //We only need the display name of folder
            folderView.PropertySet.Add(FolderSchema.DisplayName);
            //Set Traversal enum value to Deep which means it will traverse
            //through all folders below the root
            folderView.Traversal = FolderTraversal.Deep;
            //Create Filter to get ***IPF ? Folders*** from Exchange
            //IPF ? describes Object type too is Appointment, Task, Contact
            Mailbox mailbox = new Mailbox(user.emailAddress);
            // The root id is stored on the account, so it addresses this user's mailbox and not
            // the mailbox of the service account.
            user.userRootId = new FolderId(WellKnownFolderName.Root, mailbox);
            // Combined with Or, so a folder matches when its class equals one of the three values
            // exactly. Classes with a further suffix do not match.
            SearchFilter.SearchFilterCollection searchCollection = new SearchFilter.SearchFilterCollection(LogicalOperator.Or);
            searchCollection.Add(new SearchFilter.IsEqualTo(FolderSchema.FolderClass, "IPF.Appointment"));
            searchCollection.Add(new SearchFilter.IsEqualTo(FolderSchema.FolderClass, "IPF.Task"));
            searchCollection.Add(new SearchFilter.IsEqualTo(FolderSchema.FolderClass, "IPF.Contact"));
            try
            {
                FindFoldersResults findFolderResults = BLRAGSync.WebService.EWSRR.FindFolders(user.userRootId, searchCollection, folderView);
                for (int c = 0; c < findFolderResults.Folders.Count; c++)
                {
                    string displayName = findFolderResults.Folders[c].DisplayName.ToString();
                    string exchangeID = findFolderResults.Folders[c].Id.ToString();
                    string solletorConnID = string.Empty;

                    // A folder whose display name is "SendItems" is recorded as the mail folder.
                    // This check is separate from the three category checks below.
                    if (displayName == "SendItems")
                    {
                        user.exMails.id = findFolderResults.Folders[c].Id;
                        user.exMails.name = displayName;
                        user.exMails.valid = true;
                    }

                    // solletorConnID is recomputed before each check because CheckIsSameFolderID
                    // shortens it through its ref parameter.
                    solletorConnID = EwsIDtoOLLinkID(exchangeID);
                    if ((user.solletorTermine.id != null) && this.CheckIsSameFolderID(ref solletorConnID, ((FolderId)user.solletorTermine.id).ToString()))
                    {
                        user.exAppointments.id = findFolderResults.Folders[c].Id;
                        user.exAppointments.name = displayName;
                        user.exAppointments.valid = true;
                        // sameLast records whether the stored LastKalenderEntryID equals the
                        // shortened link id of the matched folder. The same rule applies to tasks
                        // and contacts below.
                        user.exAppointments.sameLast = currentUser["LastKalenderEntryID"].ToString().Equals(solletorConnID);
                    }

                    solletorConnID = EwsIDtoOLLinkID(exchangeID);
                    if ((user.solletorJobs.id != null) && this.CheckIsSameFolderID(ref solletorConnID, ((FolderId)user.solletorJobs.id).ToString()))
                    {
                        user.exTasks.id = findFolderResults.Folders[c].Id;
                        user.exTasks.name = displayName;
                        user.exTasks.valid = true;
                        user.exTasks.sameLast = currentUser["LastJobEntryID"].ToString().Equals(solletorConnID);
                    }

                    solletorConnID = EwsIDtoOLLinkID(exchangeID);
                    if ((user.solletorAdressen.id != null) && this.CheckIsSameFolderID(ref solletorConnID, ((FolderId)user.solletorAdressen.id).ToString()))
                    {
                        user.exContacts.id = findFolderResults.Folders[c].Id;
                        user.exContacts.name = displayName;
                        user.exContacts.valid = true;
                        user.exContacts.sameLast = currentUser["LastKontaktEntryID"].ToString().Equals(solletorConnID);
                    }
                }
            }
            catch (Exception exgru)
            {
                if (!(!exgru.Equals(new ServiceValidationException()) && exgru != new ServiceRemoteException() && exgru != new ServiceRequestException()) || exgru == new ServiceVersionException())
                {
                    string exInfo = "[GetExchangeFolders]" + "\n"
                                  + "Bei Benutzer \"" + user.person + "\" - Postfach " + user.emailAddress + " trat folgender Fehler auf!" + "\n"
                                  + "Fehler: " + exgru.Message;

                    this.syncLogger.Log(user, exInfo, System.Diagnostics.EventLogEntryType.Warning);
                }
                else
                {
                    // Sets the user's error text. Returning false here skips the category check
                    // that follows.
                    user.lastBenutzerError = "Kein gültiges Postfach gefunden!";

                    string exInfo = "[GetExchangeFolders]" + "\n"
                                  + "Bei Benutzer \"" + user.person + "\" konnte das Postfach " + user.emailAddress + " nicht verifiziert werden!" + "\n"
                                  + "Fehler: " + exgru.Message;

                    this.syncLogger.Log(user, exInfo, System.Diagnostics.EventLogEntryType.Warning);

                    return false;
                }
            }

            if (!user.exAppointments.valid && !user.exTasks.valid && !user.exContacts.valid)
            {
                user.lastBenutzerError = "Keine gültige Referenz zu Exchange Ordner gefunden!";

                string exInfo = "[GetExchangeFolders]" + "\n"
                              + "Bei Benutzer \"" + user.person + "\" konnte keine gültige Referenz zu Exchange Ordnern ermittelt werden!";
                this.syncLogger.Log(user, exInfo, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }

            #endregion Get the SOLLETOR Syncfolders of the Exchange Mailbox

            return true;
        }

        /// <summary>
        /// Keeps only the last CheckFolderID.Length chars of the hex link id, at most 100, and
        /// compares them with the stored folder id. Example: a 140-char link checked against a
        /// 100-char id keeps its last 100 chars. The shortened value is written back through the
        /// ref parameter.
        /// </summary>
        public bool CheckIsSameFolderID(ref string OLLinkID, string CheckFolderID)
        {
            int linkPos;

            linkPos = OLLinkID.Length - CheckFolderID.Length;
            // linkPos equals the full length only when CheckFolderID is empty. In that case the
            // cut starts at position 86 instead.
            linkPos = linkPos == OLLinkID.Length ? 86 : linkPos;
            OLLinkID = OLLinkID.Substring(linkPos);
            if (OLLinkID.Length > 100) OLLinkID = OLLinkID.Substring(OLLinkID.Length - 100);

            return CheckFolderID.Equals(OLLinkID);
        }

        /// <summary>
        /// Fetches one appointment by item id from the folder. Before the search, the shared
        /// service is switched to impersonate the folder's mailbox by SMTP address, and that
        /// setting stays on BLRAGSync.WebService.EWSRR for later requests. Returns null when the
        /// search fails, finds nothing (the [0] index throws and is caught) or the item is not an
        /// Appointment.
        /// </summary>
        public Appointment GetEXException(ItemId exceptionID, FolderId folderID)
        {
            Appointment exception = null;
            try
            {
                ItemView itemView = new ItemView(10);
                itemView.PropertySet = new PropertySet(BasePropertySet.FirstClassProperties, ItemSchema.Id);

                BLRAGSync.WebService.EWSRR.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, folderID.Mailbox.Address);
                FindItemsResults<Item> findResults = BLRAGSync.WebService.EWSRR.FindItems(folderID, new SearchFilter.IsEqualTo(ItemSchema.Id, exceptionID), itemView);

                return (Appointment)findResults.Items[0];
            }
            catch (Exception ex)
            {
                this.syncLogger.Log(null, "[GetEXException]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);

                return exception;
            }
        }

        /// <summary>
        /// Returns the value of the first extended property whose definition equals property by the
        /// == operator, or -1 when none does. A value that is not a boxed double makes the cast
        /// throw; this is logged and -1 is returned.
        /// </summary>
        public double GetExtendedProperty(Item item, ExtendedPropertyDefinition property)
        {
            double result = -1;

            try
            {
                if (item.ExtendedProperties.Count > 0)
                {
                    foreach (ExtendedProperty extProp in item.ExtendedProperties)
                    {
                        if (extProp.PropertyDefinition == property)
                        {
                            result = (double)extProp.Value;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.syncLogger.Log(null, "[GetExtendedProperty.Int]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);
            }

            return result;
        }
        /// <summary>
        /// String variant. It returns currentValue when the item has no matching extended property.
        /// </summary>
        public string GetExtendedProperty(Item item, ExtendedPropertyDefinition property, string currentValue)
        {
            string result = currentValue;

            try
            {
                if (item.ExtendedProperties.Count > 0)
                {
                    foreach (ExtendedProperty extProp in item.ExtendedProperties)
                    {
                        if (extProp.PropertyDefinition == property)
                        {
                            result = extProp.Value.ToString();
                            // For the dataset id property, a value without '-' is treated as a
                            // short numeric id. It is left-padded with the start of the 36-char
                            // template so it becomes GUID-shaped. Example: "42" keeps the first 34
                            // template chars and appends "42". A value longer than 36 chars makes
                            // Substring throw, and the raw value is returned after logging.
                            if (property == BLRAGSync.SOLLETORDataSetID)
                            {
                                if (!result.Contains("-"))
                                {
                                    string placeholder = "546FEC10-D406-4E6E-808B-000000000000";
                                    result = placeholder.Substring(0, (placeholder.Length - result.Length)) + result;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.syncLogger.Log(null, "[GetExtendedProperty.String]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);
            }

            return result;
        }

        /// <summary>
        /// True for every SOLLETOR32 row, and for WinEVVIREN only when the row comes from the "Anwaelte"
        /// table. GetSolletorAppID runs twice here, and each call rebuilds SOLLETORAppAdressArt.
        /// </summary>
        public bool GetIsOnlyBusinessAdress(DataRow rowCheck)
        {
            bool result = false;

            result = (this.GetSolletorAppID(BLRAGSync.SOLLETORAppName) == BLSolletorApp.SOLLETOR32) | ((this.GetSolletorAppID(BLRAGSync.SOLLETORAppName) == BLSolletorApp.WinEVVIREN) & rowCheck.Table.TableName.Equals("Anwaelte", StringComparison.OrdinalIgnoreCase));

            return result;
        }

        /// <summary>
        /// Builds an item's link id. The folder id exF and the item id are both turned into hex,
        /// the position of solletorF in the folder hex is found, and the item hex is cut from that
        /// same position. Example: if solletorF starts at position 40, the first 40 hex chars of
        /// the item id are dropped.
        /// </summary>
        public string GetItemOLLinkID(string exF, string solletorF, string id)
        {
            string result = "";

            try
            {
                string tempFolderString = this.EwsIDtoOLLinkID(exF);
                int startPos = tempFolderString.IndexOf(solletorF);
                result = this.EwsIDtoOLLinkID(id);
                // If solletorF is not found, startPos is -1 and Substring throws. The error is logged
                // and the full hex id of the item is returned, because result was already
                // assigned.
                result = result.Substring(startPos);

                // Only the last 255 chars are kept.
                if (result.Length > 255) result = result.Substring(result.Length - 255);
            }
            catch (Exception ex)
            {
                this.syncLogger.Log(null, "[GetItemOLLinkID]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);
            }

            return result;
        }

        /// <summary>
        /// Builds the path BinOption\LogFiles\&lt;month folder&gt;\&lt;prefix&gt;&lt;user or
        /// application title&gt;.log. The prefix is "Debug - " when the user is the configured
        /// debug user or when DevDebug is neither 0 nor 10. Otherwise the prefix is empty.
        /// </summary>
        public string GetLogFileIdentifier(string currentUser, string currentDate = null)
        {
            string logIdentifier;

            logIdentifier = string.Empty;

            if (string.IsNullOrEmpty(currentDate))
            {
                System.DateTime checkDate = DateTime.Now;
                checkDate = checkDate.Date;
                // "MMMyyyy" gives the current culture's abbreviated month name followed by the
                // four-digit year, so the logs go into one folder per month.
                currentDate = checkDate.ToString("MMMyyyy");
            }

            if (!string.IsNullOrEmpty(currentUser))
            {
                logIdentifier = this.GetActDebugUser(currentUser) ? "Debug - " : "";
            }

            // This check overrides the per-user result. Any DevDebug value other than 0 or 10 puts
            // the prefix on every log, including the application log when no user is given.
            if (Array.IndexOf(new int[] { 0, 10 }, BLRAGSync.DevDebug) < 0)
            {
                logIdentifier = "Debug - ";
            }

            if (!string.IsNullOrEmpty(currentUser))
            {
                logIdentifier += currentUser;
            }
            else
            {
                logIdentifier += GlobalVar.AppInfo.Title;
            }

            logIdentifier = BLRAGSync.BinOption + "\\LogFiles\\" + currentDate + "\\" + logIdentifier + ".log";

            return logIdentifier;
        }

        /// <summary>
        /// Besides mapping the name, this resets the shared SOLLETORAppAdressArt list on every call. It
        /// also stores solletorAppName as the application name when none is set yet. The list always
        /// ends up with at least "Adressen".
        /// </summary>
        public BLSolletorApp GetSolletorAppID(string solletorAppName)
        {
            BLSolletorApp solletorAppID = BLSolletorApp.None;

            BLRAGSync.SOLLETORAppAdressArt.Clear();
            if (string.IsNullOrEmpty(BLRAGSync.SOLLETORAppName))
            {
                BLRAGSync.SOLLETORAppName = solletorAppName;
            }
            // The mapping uses the argument, not the stored name, so the stored name is kept when
            // the two differ. When both are empty, the result is None and only "Adressen" is added
            // below.
            if (!string.IsNullOrEmpty(BLRAGSync.SOLLETORAppName))
            {
                if (solletorAppName.Equals(BLSolletorApp.WinEVVIREN.ToString(), StringComparison.OrdinalIgnoreCase) ||
                    solletorAppName.Equals("WinEVVIREN / InsoEVVIREN", StringComparison.OrdinalIgnoreCase))
                {
                    // WinEVVIREN and the combined "WinEVVIREN / InsoEVVIREN" name both map to
                    // WinEVVIREN with two address types. Of the other names, only SOLLETOR32 adds
                    // types in its branch.
                    solletorAppID = BLSolletorApp.WinEVVIREN;

                    BLRAGSync.SOLLETORAppAdressArt.Add("Adressen");
                    BLRAGSync.SOLLETORAppAdressArt.Add("Kanzleien");
                }
                else if (solletorAppName.Equals(BLSolletorApp.InsoEVVIREN.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.InsoEVVIREN;
                }
                else if (solletorAppName.Equals(BLSolletorApp.DeskEVVIREN.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.DeskEVVIREN;
                }
                else if (solletorAppName.Equals(BLSolletorApp.myEVVIRENLeas.ToString(), StringComparison.OrdinalIgnoreCase) ||
                         solletorAppName.Equals("myEVVIREN Leas", StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.myEVVIRENLeas;
                }
                else if (solletorAppName.Equals(BLSolletorApp.myEVVIRENBau.ToString(), StringComparison.OrdinalIgnoreCase) ||
                         solletorAppName.Equals("myEVVIREN Bau", StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.myEVVIRENBau;
                }
                else if (solletorAppName.Equals(BLSolletorApp.myMACSSV.ToString(), StringComparison.OrdinalIgnoreCase) ||
                         solletorAppName.Equals("myEVVIREN SV", StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.myMACSSV;
                }
                else if (solletorAppName.Equals(BLSolletorApp.myMACSMED.ToString(), StringComparison.OrdinalIgnoreCase) ||
                         solletorAppName.Equals("myEVVIREN MED", StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.myMACSMED;
                }
                else if (solletorAppName.Equals(BLSolletorApp.SOLLETOR32.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.SOLLETOR32;

                    BLRAGSync.SOLLETORAppAdressArt.Add("Kunden");
                    BLRAGSync.SOLLETORAppAdressArt.Add("Interessenten");
                    BLRAGSync.SOLLETORAppAdressArt.Add("Händler");
                    BLRAGSync.SOLLETORAppAdressArt.Add("Adressen");
                }
            }
            if (BLRAGSync.SOLLETORAppAdressArt.Count == 0)
            {
                BLRAGSync.SOLLETORAppAdressArt.Add("Adressen");
            }

            return solletorAppID;
        }
        /// <summary>
        /// Same mapping as GetSolletorAppID, without touching the shared application name or the address
        /// type list.
        /// </summary>
        public BLSolletorApp GetOnlySolletorAppID(string solletorAppName)
        {
            BLSolletorApp solletorAppID = BLSolletorApp.None;

            // An empty or unknown name returns None. InsoEVVIREN on its own maps to InsoEVVIREN,
            // while the combined "WinEVVIREN / InsoEVVIREN" name maps to WinEVVIREN.
            if (!string.IsNullOrEmpty(solletorAppName))
            {
                if (solletorAppName.Equals(BLSolletorApp.WinEVVIREN.ToString(), StringComparison.OrdinalIgnoreCase) ||
                    solletorAppName.Equals("WinEVVIREN / InsoEVVIREN", StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.WinEVVIREN;
                }
                else if (solletorAppName.Equals(BLSolletorApp.InsoEVVIREN.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.InsoEVVIREN;
                }
                else if (solletorAppName.Equals(BLSolletorApp.DeskEVVIREN.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.DeskEVVIREN;
                }
                else if (solletorAppName.Equals(BLSolletorApp.myEVVIRENLeas.ToString(), StringComparison.OrdinalIgnoreCase) ||
                         solletorAppName.Equals("myEVVIREN Leas", StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.myEVVIRENLeas;
                }
                else if (solletorAppName.Equals(BLSolletorApp.myEVVIRENBau.ToString(), StringComparison.OrdinalIgnoreCase) ||
                         solletorAppName.Equals("myEVVIREN Bau", StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.myEVVIRENBau;
                }
                else if (solletorAppName.Equals(BLSolletorApp.myMACSSV.ToString(), StringComparison.OrdinalIgnoreCase) ||
                         solletorAppName.Equals("myEVVIREN SV", StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.myMACSSV;
                }
                else if (solletorAppName.Equals(BLSolletorApp.myMACSMED.ToString(), StringComparison.OrdinalIgnoreCase) ||
                         solletorAppName.Equals("myEVVIREN MED", StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.myMACSMED;
                }
                else if (solletorAppName.Equals(BLSolletorApp.SOLLETOR32.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    solletorAppID = BLSolletorApp.SOLLETOR32;
                }
            }

            return solletorAppID;
        }
        /// <summary>
        /// Copies the stored folder links for calendar, tasks and contacts from the user's row into
        /// the account. A category is marked valid only when its entry id is non-empty. Returns
        /// false, and sets lastBenutzerError, when none of the three is set.
        /// </summary>
        public bool GetSOLLETORSyncFolders(SyncAccount user, DataRow dataRow)
        {
            #region List of Synckategories of the SOLLETOR user
            // A DBNull value counts as empty, because its text is empty.
            if (dataRow["KalenderEntryID"].ToString() != String.Empty)
            {
                user.solletorTermine.id = dataRow["KalenderEntryID"].ToString();
                user.solletorTermine.name = dataRow["KalenderFolder"].ToString();
                user.solletorTermine.valid = true;
            }
            if (dataRow["JobEntryID"].ToString() != String.Empty)
            {
                user.solletorJobs.id = dataRow["JobEntryID"].ToString();
                user.solletorJobs.name = dataRow["JobFolder"].ToString();
                user.solletorJobs.valid = true;
            }
            if (dataRow["KontaktEntryID"].ToString() != String.Empty)
            {
                user.solletorAdressen.id = dataRow["KontaktEntryID"].ToString();
                user.solletorAdressen.name = dataRow["KontaktFolder"].ToString();
                user.solletorAdressen.valid = true;
            }
            if (!user.solletorTermine.valid && !user.solletorJobs.valid && !user.solletorAdressen.valid)
            {
                user.lastBenutzerError = "Keine Synchronisationsordner angegeben!";

                string exInfo = "[GetSOLLETORSyncFolders]" + "\n"
                              + "Bei Benutzer \"" + user.person + "\" konnte keine gültige Referenz zu Synchronisationsordner ermittelt werden!";
                // Logged without the account, unlike the warnings in GetExchangeFolders.
                this.syncLogger.Log(null, exInfo, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Reads one decimal digit of option by its position counted from the left. The digit at
        /// position 0 is reduced by one. Example: option 231 gives 1 at position 0, 3 at position 1
        /// and 1 at position 2. A position past the last digit gives 0.
        /// </summary>
        public int GetSyncActiveOptionDetail(int option, int position)
        {
            int result = 0;
            string tempString = option.ToString();

            if (tempString.Length > position)
            {
                try
                {
                    result = Convert.ToInt32(tempString[position].ToString());
                    if (position == 0)
                    {
                        result--;
                    }
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// Builds a short bracketed tag for log lines from the sync settings. Example: syncMode 0
        /// with notFoundOption and auchPrivate set and kontaktUebergabeModi -1 gives "(BIDRGP)".
        /// syncMode 1 with kontaktUebergabeModi 2 gives "(TXOXN)". An unknown syncMode shows as
        /// "??".
        /// </summary>
        public string GetSyncModeLogInfo(int syncMode, bool notFoundOption = false, bool auchPrivate = false, int kontaktUebergabeModi = -1)
        {
            string modeText;

            switch (syncMode)
            {
                case 2: modeText = "FX"; break;
                case 1: modeText = "TX"; break;
                case 0: modeText = "BI"; break;
                case 3: modeText = "OFF"; break;
                case 4: modeText = "ALLTX"; break;
                default: modeText = "??"; break;
            }

            // The DR or CX part is added only when no contact transfer mode is given, that is,
            // when it is -1.
            modeText += (kontaktUebergabeModi > -1 ? "" : (notFoundOption ? "DR" : "CX"));
            modeText += (auchPrivate ? "GP" : "");

            // Values below -1 fall to the default branch and append "??". The -1 case leaves the
            // text as it is.
            switch (Convert.ToInt32(kontaktUebergabeModi))
            {
                case 0: modeText += "OX"; break;
                case 1: modeText += "ALL"; break;
                case 2: modeText += "OXN"; break;
                case 3: modeText += "ALN"; break;
                case -1: modeText = modeText ?? ""; break;
                default: modeText += "??"; break;
            }

            return "(" + modeText + ")";
        }
        /// <summary>
        /// True for any text that Guid.TryParse accepts, in braced, hyphenated or plain-digit form,
        /// except Guid.Empty. Null or malformed input gives false.
        /// </summary>
        public bool IsValidDataSetID(string dataSetID)
        {
            Guid solletorAutoRelGuid;
            bool result = false;
            result = Guid.TryParse(dataSetID, out solletorAutoRelGuid);
            if (result)
            {
                result = !(solletorAutoRelGuid == Guid.Empty);
            }
            return result;
        }

        /// <summary>
        /// Decides which side's change is kept. Returns "nochanges", "SOLLETOR App", "Exchange" or
        /// "Error". Both times must be in "dd.MM.yyyy HH:mm:ss" format; a value that does not parse
        /// counts as DateTime.MinValue, so that side always looks older.
        /// </summary>
        public string LastModifier(SyncAccount syncUser, string lastModUser, object solletorGModTime, object olModTime)
        {
            string result = string.Empty;

            try
            {
                DateTime solletor32LastMod;
                DateTime exchange2LastMod;
                DateTime.TryParseExact(solletorGModTime.ToString(), "dd.MM.yyyy HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out solletor32LastMod);
                DateTime.TryParseExact(olModTime.ToString(), "dd.MM.yyyy HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out exchange2LastMod);

                int compareResult = DateTime.Compare(solletor32LastMod, exchange2LastMod);

                // Equal times give "nochanges", and this includes the case where neither value
                // parses.
                if (compareResult == 0)
                {
                    result = "nochanges";
                }
                // The application side is newer. It wins unless it is not set to win and Exchange
                // also changed after the last sync. Example: lastSync 10:00, Exchange 10:05,
                // application 10:10 and solletorAppWins false give "Exchange".
                if (compareResult > 0)
                {
                    bool haveChangesSOLLETORApp = DateTime.Compare(syncUser.lastSync, exchange2LastMod) < 0;

                    result = !syncUser.solletorAppWins && haveChangesSOLLETORApp ? "Exchange" : "SOLLETOR App";
                }
                // Exchange is newer. The application still wins only when it is set to win, it
                // changed after the last sync, and the last modifier is not this account's own
                // marker, which is "*" followed by the person.
                if (compareResult < 0)
                {
                    bool haveChangesExchange = lastModUser != "*" + syncUser.person && DateTime.Compare(syncUser.lastSync, solletor32LastMod) < 0;

                    result = syncUser.solletorAppWins && haveChangesExchange ? "SOLLETOR App" : "Exchange";
                }
            }
            catch (Exception ex)
            {
                result = "Error";

                this.syncLogger.Log(null, "[LastModifier]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);
            }

            return result;
        }

        /// <summary>
        /// Returns the AppName values from the applications table that appear in the fixed list, in
        /// table order, compared exactly and case-sensitively. On a database error a message box is
        /// shown and the names gathered so far are returned.
        /// </summary>
        public string[] LoadAllApps()
        {
            string[] result = new string[] { };
            List<string> listApps = new List<string> { "WinEVVIREN", "InsoEVVIREN", "DeskEVVIREN", "myEVVIREN Bau", "myEVVIREN SV", "myEVVIREN Leas", "myEVVIREN Med" };

            try
            {
                DataSet tempDataSet = DARacsys.DAApplications.SelectApplications(SqlEnum.Fill, null, null);
                for (int d = 0; d < tempDataSet.Tables[0].Rows.Count; d++)
                {
                    string tempAppRow = tempDataSet.Tables[0].Rows[d]["AppName"].ToString();
                    if (listApps.IndexOf(tempAppRow) > -1)
                    {
                        Array.Resize(ref result, result.Length + 1);
                        result[(result.Length - 1)] = tempAppRow;
                    }
                }
            }
            catch
            {
                MessageBox.Show("Verbindung zur Datenbank wurde unterbrochen!", "Datenbank - Verbindungsproblem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// The result always starts with one empty entry, followed by the LoginKurzel of each row
        /// whose IstGruppe is below 1. Example: rows with IstGruppe 0, 1 and 0 give "" and two
        /// logins. A database error shows a message box and returns what was gathered so far.
        /// </summary>
        public string[] LoadAllUser()
        {
            string[] result = new string[] { "" };

            try
            {
                DataSet tempDataSet = DARacsys.DABenutzer.SelectBenutzer(SqlEnum.Fill, null);
                for (int e = 0; e < tempDataSet.Tables[0].Rows.Count; e++)
                {
                    if (Convert.ToInt32(tempDataSet.Tables[0].Rows[e]["IstGruppe"]) < 1)
                    {
                        Array.Resize(ref result, result.Length + 1);
                        result[(result.Length - 1)] = tempDataSet.Tables[0].Rows[e]["LoginKurzel"].ToString();
                    }
                }
            }
            catch
            {
                MessageBox.Show("Verbindung zur Datenbank wurde unterbrochen!", "Datenbank - Verbindungsproblem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return result;
        }

        /// <summary>
        /// Loads the application name and data flag from the options and rebuilds the address type
        /// list through GetSolletorAppID. Errors are only written to the console.
        /// </summary>
        public void LoadSolletorAppInfo()
        {
            try
            {
                BLRAGSync.SOLLETORAppName = GlobalWork.Options.GetOption("SolletorAppName", BLRAGSync.SOLLETORAppName);
                // Called after the name is loaded, so the address type list that GetSolletorAppID
                // rebuilds matches that name.
                BLRAGSync.SOLLETORApplicationID = (int)GetSolletorAppID(BLRAGSync.SOLLETORAppName);
                BLRAGSync.SOLLETORAppUseData = GlobalWork.GetBoolean(GlobalWork.Options.GetOption("SolletorAppUseData"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds the appointment class table for WinEVVIREN, InsoEVVIREN and SOLLETOR32. It is read from
        /// the TerminKlassen table when that table exists, otherwise from Param.ini in the
        /// application's bin folder. Other applications end up with an empty table.
        /// </summary>
        public void LoadSolletorAppClasses()
        {
            try
            {
                // Cleared first. An exception part-way leaves a partly filled table, and the error
                // is only printed to the console.
                BLRAGSync.TerminClasses.Clear();
                int idxDB = -1;
                string descriptionDB = string.Empty;
                // Exact, case-sensitive name comparisons are used here, unlike the
                // case-insensitive mapping in GetSolletorAppID.
                if (BLRAGSync.SOLLETORAppName.Equals(BLSolletorApp.WinEVVIREN.ToString()) || BLRAGSync.SOLLETORAppName.Equals(BLSolletorApp.InsoEVVIREN.ToString()) || BLRAGSync.SOLLETORAppName.Equals("WinEVVIREN / InsoEVVIREN") ||
                    BLRAGSync.SOLLETORAppName.Equals(BLSolletorApp.SOLLETOR32.ToString()))   //for WM, IM and R32
                {
                    if (BLRAGSync.ExistTableTerminKlassen)
                    {
                        DataSet ds = new DataSet();
                        ds = DATerminKlassen.Select(SqlEnum.Fill);

                        foreach (DataRow dr in ds.Tables[TableNames.TerminKlassen.ToString()].Rows)
                        {
                            idxDB = Convert.ToInt32(dr["idxDB"].ToString());
                            descriptionDB = dr["Description"].ToString();
                            BLRAGSync.TerminClasses.Add(idxDB, descriptionDB);
                            if (BLRAGSync.DevDebug >= 10)
                            {
                                string logMessage = string.Format("DATerminKlassen{0}{1}[{2}]{0}Value: {3}", "\r", "BLRAGSync.TerminClasses", idxDB, descriptionDB);
                                syncLogger.Log(null, logMessage, EventLogEntryType.Information);
                            }
                        }
                    }
                    else
                    {
                        BLSystemSettings sysSet = new Shared.BL.SOLLETOR.BLSystemSettings();
                        string solletorAppName = BLRAGSync.SOLLETORAppName;
                        // The combined name is looked up as WinEVVIREN when the bin folder is
                        // resolved.
                        if (BLRAGSync.SOLLETORAppName.Equals("WinEVVIREN / InsoEVVIREN")) solletorAppName = BLSolletorApp.WinEVVIREN.ToString();
                        Shared.BL.SOLLETOR.BLSystemSettings.PlugInFolderCheck pfc;
                        pfc = sysSet.GetBinFolder(solletorAppName);
                        if (BLRAGSync.DevDebug >= 10)
                        {
                            syncLogger.Log(null, string.Format("Param.ini{0}Pfad: {1}{0}Exists: {2}", "\r", pfc.Folder, pfc.Exist), EventLogEntryType.Information);
                        }
                        if (pfc.Exist)
                        {
                            Shared.BL.Common.BLSolletorIniAccess paramIni = new Shared.BL.Common.BLSolletorIniAccess(pfc.Folder + "\\Param.ini");
                            // Fills indices 0 to 14. Indices 0 to 12 come from the keys
                            // ParamTerminName1 to ParamTerminName13 in the Termin section, index
                            // 13 is "Urlaub" and index 14 is "Krank". When the bin folder is not
                            // found, the table stays empty.
                            for (int i = 1; i <= 15; i++)
                            {
                                idxDB = i - 1;
                                descriptionDB = string.Empty;
                                switch (i)
                                {
                                    case 14:
                                        descriptionDB = "Urlaub";
                                        break;
                                    case 15:
                                        descriptionDB = "Krank";
                                        break;
                                    default:
                                        descriptionDB = paramIni.IniReadValue(EnumIniSections.Termin.ToString(), string.Format(EnumIniKeys.ParamTerminName.ToString() + "{0}", i));
                                        break;
                                }
                                BLRAGSync.TerminClasses.Add(idxDB, descriptionDB);
                                if (BLRAGSync.DevDebug >= 10)
                                {
                                    // This debug entry logs the 1-based key number i, not the
                                    // stored index.
                                    string logMessage = string.Format("Param.ini{0}{1}[{2}]{0}Value: {3}", "\r", "BLRAGSync.TerminClasses", i, descriptionDB);
                                    syncLogger.Log(null, logMessage, EventLogEntryType.Information);
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes the data set's pending changes back through DAOutlookSyncro in update mode. Any
        /// exception is swallowed and reported only as false.
        /// </summary>
        public bool SaveSyncAccounts(DataSet dsSyncUserList)
        {

            try
            {
                DAOutlookSyncro.Select(SqlEnum.Update, dsSyncUserList, false);
                return true;
            }
            catch
            {

                return false;
            }

        }

        /// <summary>
        /// Stores the flag as the text of the bool through the INI file under the executable path.
        /// </summary>
        public void SetOutlookAccountsHidden(bool HideOutlookAccounts = false)
        {
            racSysIni.SetValue(EnumIniSections.Profil, EnumIniKeys.OLHide, HideOutlookAccounts.ToString());
        }
        /// <summary>
        /// An empty name clears the debug user. GetActDebugUser then returns false for every user,
        /// because it needs a non-empty name.
        /// </summary>
        public void SetActDebugUser(string currentUser = "")
        {
            BLSolletorIni racsysIni = new BLSolletorIni(BLRAGSync.BinOption + "\\RacSys.ini");
            racsysIni.SetValue(EnumIniSections.Update, EnumIniKeys.UpdateServiceDebugUser, currentUser);
        }
        /// <summary>
        /// An empty name clears the sync user in the Dispo section, so GetActSyncUser returns false
        /// for everyone.
        /// </summary>
        public void SetActSyncUser(string currentUser = "")
        {
            BLSolletorIni racsysIni = new BLSolletorIni(BLRAGSync.BinOption + "\\RacSys.ini");
            racsysIni.SetValue(EnumIniSections.Dispo, EnumIniKeys.UpdateServiceSyncUser, currentUser);
        }
        /// <summary>
        /// Toggles an edit lock in the Zukunft list. An existing pair for this record and editor is
        /// removed; otherwise the pair is appended, unless Done is true. Example: "a,x;b,y;" with
        /// record a and editor x becomes "b,y;", and with editor z it becomes "a,x;b,y;a,z;".
        /// </summary>
        public void SetActEditUser(Guid refAutoRel, string actualEditor, bool Done = false)
        {
            BLSolletorIni racsysIni = new BLSolletorIni(BLRAGSync.BinOption + "\\RacSys.ini");
            string newSectionEntry = null;
            string[] readINISection = null;
            bool isDone = false;
            readINISection = (racsysIni.GetValue(EnumIniSections.Zukunft, EnumIniKeys.UpdateServiceSyncUser)).Split(';');
            foreach (string readINISectionEntry in readINISection)
            {
                if (!string.IsNullOrEmpty(readINISectionEntry))
                {
                    string[] readINISectionEntryParts = readINISectionEntry.Split(new char[] { ',' });
                    string addText = readINISectionEntry + ";";
                    // Only a pair matching both the record and the editor is removed. Pairs of
                    // other editors for the same record are kept, and GetActEditUserLockBy reports
                    // the last of them.
                    if (readINISectionEntryParts[0].Equals(refAutoRel.ToString()) && readINISectionEntryParts[1].Equals(actualEditor))
                    {
                        isDone = true;
                        addText = "";
                    }
                    newSectionEntry += addText;
                }
            }

            if (!isDone && !Done) newSectionEntry += String.Format("{0},{1};", refAutoRel, actualEditor);

            racsysIni.SetValue(EnumIniSections.Zukunft, EnumIniKeys.UpdateServiceSyncUser, newSectionEntry);
        }

        /// <summary>
        /// Turns HTML into plain text that uses \r for line breaks and \t for table cells. After an
        /// exception it logs the error and returns the source unchanged.
        /// </summary>
        public string StripHTML(string source)
        {
            try
            {
                string result = string.Empty;
                if (source.LastIndexOf("<body>\r\n") > 0)
                {
                    result = source.Substring(source.LastIndexOf("<body>\r\n") + 8);
                }

                if (result.LastIndexOf("<body>") > 0)
                {
                    result = result.Substring(result.LastIndexOf("<body>") + 6);
                }

                // Line breaks in the markup become spaces first, so the text's line structure
                // comes only from the tags converted below.
                result = source.Replace("\r", " ");
                result = result.Replace("\n", " ");
                result = result.Replace("\t", string.Empty);

                // Runs of spaces collapse into one.
                result = System.Text.RegularExpressions.Regex.Replace(result, @"( )+", " ");

                // Tag variants with spaces or attributes are normalized to a bare tag first, so
                // the third pattern can remove the whole block. With newlines already gone, the
                // greedy .* removes everything from the first opening tag to the last closing tag.
                result = System.Text.RegularExpressions.Regex.Replace(result, "<( )*head([^>])*>", "<head>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "(<( )*(/)( )*head( )*>)", "</head>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "(<head>).*(</head>)", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                result = System.Text.RegularExpressions.Regex.Replace(result, "<( )*script([^>])*>", "<script>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "(<( )*(/)( )*script( )*>)", "</script>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "(<script>).*(</script>)", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // remove styles
                result = System.Text.RegularExpressions.Regex.Replace(result, "<( )*style([^>])*>", "<style>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "(<( )*(/)( )*style( )*>)", "</style>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "(<style>).*(</style>)", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Table cells become a tab, br and li become one \r, and div, tr and p become two.
                result = System.Text.RegularExpressions.Regex.Replace(result, "<( )*td([^>])*>", "\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "<( )*br( )*>", "\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "<( )*li( )*>", "\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "<( )*div([^>])*>", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "<( )*tr([^>])*>", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "<( )*p([^>])*>", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Every remaining tag, including closing tags, is removed.
                result = System.Text.RegularExpressions.Regex.Replace(result, "<[^>]*>", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                result = System.Text.RegularExpressions.Regex.Replace(result, " ", " ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // The listed named entities are turned into text. After that, any other entity of
                // 2 to 6 chars between & and ; is removed, so &amp; and &quot; disappear instead
                // of becoming & and ".
                result = System.Text.RegularExpressions.Regex.Replace(result, "&bull;", " * ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "&lsaquo;", "<", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "&rsaquo;", ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "&trade;", "(tm)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "&frasl;", "/", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "&lt;", "<", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "&gt;", ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "&copy;", "(i)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "&reg;", "(r)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, "&#43;", "+", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&(.{2,6});", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                result = result.Replace("\n", "\r");

                // Spaces between breaks and tabs are squeezed out, and a run of tabs after a break
                // collapses to one tab.
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\r)( )+(\r)", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\t)( )+(\t)", "\t\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\t)( )+(\r)", "\t\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\r)( )+(\t)", "\r\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\r)(\t)+(\r)", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\r)(\t)+", "\r\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Runs of line breaks and tabs are shortened in repeated passes with patterns that
                // grow by one char per pass. The loop count depends on the current length of the
                // text.
                string temp = "\r\r\r";
                string tempt = "\t\t\t\t\t";
                for (int i = 0; i < result.Length; i++)
                {
                    result = result.Replace(temp, "\r\r");
                    result = result.Replace(tempt, "\t\t\t\t");
                    temp += "\r";
                    tempt += "\t";
                }

                // Leading and trailing whitespace, including \r, is trimmed. A text made only of
                // breaks and spaces ends up empty.
                result = result.Trim().TrimStart(new[] { '\r' });
                result = result.TrimEnd(new[] { '\r' });

                if (result.Replace("\r", string.Empty).Trim() == string.Empty)
                {
                    result = string.Empty;
                }

                return result.Trim();
            }
            catch (Exception ex)
            {
                syncLogger.Log(null, "[StripHTML]", ex, string.Empty, System.Diagnostics.EventLogEntryType.FailureAudit);

                return source;
            }
        }

        #region validate

        /// <summary>
        /// Result of ValidMailBoxAccess. access tells whether any effective rights were found, and
        /// error holds a message text that stays empty on success.
        /// </summary>
        public struct MailboxValidation
        {
            public bool access;
            public string error;
        }

        /// <summary>
        /// Binds the folder with the given connection, which does not have to be the shared
        /// BLRAGSync service. Any non-zero EffectiveRights value counts as access. Service errors
        /// are logged, with a separate text for access denied, while other exceptions only fill
        /// error.
        /// </summary>
        public MailboxValidation ValidMailBoxAccess(SyncAccount currentUser, FolderId folderID, BLServiceSettings CurrentEWSConnection)
        {
            MailboxValidation result;
            result.access = false;
            result.error = string.Empty;

            try
            {
                Microsoft.Exchange.WebServices.Data.Folder CurrentFolder = Microsoft.Exchange.WebServices.Data.Folder.Bind(CurrentEWSConnection.EWSRR, folderID);
                // EffectiveRights is a flags enum, and zero means the caller holds no rights on
                // the folder.
                result.access = (uint)CurrentFolder.EffectiveRights != 0;
            }
            catch (ServiceResponseException ex)
            {
                if (ex.ErrorCode == ServiceError.ErrorAccessDenied)
                {
                    result.error = "[ValidMailBoxAccess]" + "\n" +
                      "Auf das Postfach " + folderID.Mailbox.ToString() + " konnte nicht zugegriffen werden!" + "\n" + "Fehler: " + ex.Message;
                }
                else
                {
                    result.error = "[ValidMailBoxAccess]" + "\n" +
                      "Das Postfach " + folderID.Mailbox.ToString() + " konnte nicht verifiziert werden!" + "\n" + "Fehler: " + ex.Message;
                }

                syncLogger.Log(null, result.error, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                result.error = "[ValidMailBoxAccess]" + "\n" +
                      "Das Postfach " + folderID.Mailbox.ToString() + " konnte nicht verifiziert werden!" + "\n" + "Fehler: " + ex.Message;
            }
            return result;
        }
        #endregion validate
        #endregion methods
    }
}
