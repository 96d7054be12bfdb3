/*
 * Synchronizes appointments in both directions between Exchange items, handled through the EWS
 * managed API, and rows of the application's appointment table. RefreshExchangeTermin copies a row
 * onto an Exchange appointment, saves it, runs the series and exception helpers, and writes
 * Exchange's modification stamp back into the row. DeleteExchangeTermin declines or hard-deletes
 * the Exchange item. CreateSOLLETORAppTermin builds a new row from an Exchange item and, for a
 * changed item, marks the predecessor row deleted and links it to the new one. Instance fields
 * such as noOccurencesExists, terminSerieLink, isDeletedOccurrence and syncTerminSuccess carry
 * state between these methods and their helpers, and the SOLLETORDataSetID extended property on
 * the Exchange item holds the row's AutoRel key.
 */
using Microsoft.Exchange.WebServices.Data;
using Shared.DA.DataFactory;
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Contains all the Functions to Synchronice Exchange and Solletor App Appoitments.
    /// </summary>
    public partial class TSyncTermin
    {
        /// <summary>
        /// Updates the Exchange Appointment from the Solletor App appointment
        /// </summary>
        public void RefreshExchangeTermin(DataRow solletorTermin, Appointment exTermin)
        {
            // Any exception in the body is logged with the row's AutoRel, Stichwort and start, and
            // sets syncTerminSuccess to false; the caller never receives the exception.
            try
            {
                // Reset for each call. It is checked right after each HandleSOLLETORAusnahmen
                // call, and a true value there ends the method before the final log entry and
                // before the row's LastChange fields are written.
                this.noOccurencesExists = false;

                this.TryLoadAppointment(exTermin);

                // A null Subject becomes an empty string, so later string use of Subject does not
                // hit null.
                if (exTermin.Subject == null)
                    exTermin.Subject = string.Empty;

                // The start is built from the row's date column Datum and time column Beginn
                // through GetTerminStart.
                exTermin.Start = this.GetTerminStart(solletorTermin["Datum"], solletorTermin["Beginn"]);

                // The explicit end date is used unless the column holds the placeholder date text
                // or is empty. That placeholder is the same text CreateSOLLETORAppTermin writes
                // for new rows. In those cases the end is computed from Start and Dauer by
                // GetTerminEnde.
                if (solletorTermin["EndeDatum"].ToString().Equals("30.12.1899 00:00:00") || solletorTermin["EndeDatum"].ToString().Equals(string.Empty))
                    exTermin.End = this.GetTerminEnde(exTermin.Start, solletorTermin["Dauer"]);
                else
                    exTermin.End = (DateTime)solletorTermin["EndeDatum"];

                // A stored end earlier than the start is replaced by start plus Dauer, so this
                // path never sends a negative span to Exchange.
                if (exTermin.End < exTermin.Start)
                    exTermin.End = this.GetTerminEnde(exTermin.Start, solletorTermin["Dauer"]);

                exTermin.IsAllDayEvent = this.syncWorker.GetBoolean(solletorTermin["AllDayEvent"]);

                // The reminder is copied only when the row's flag is set. When the flag is false,
                // the Exchange item's existing reminder fields are left as they were.
                if (this.syncWorker.GetBoolean(solletorTermin["ReminderSet"]))
                {
                    exTermin.ReminderMinutesBeforeStart = (int)solletorTermin["ReminderMinutesBeforeStart"];
                    exTermin.ReminderDueBy = exTermin.Start;
                }

                string autoAdditionalBody = string.Empty;
                // SetEXAutomaticValues can fill autoAdditionalBody through the ref parameter; that
                // text is appended after the memo below.
                this.SetEXAutomaticValues(solletorTermin, exTermin, ref autoAdditionalBody);

                int memoData = 0;
                // Memo is expected to be a byte array. A DBNull or any other value makes the cast
                // throw, which leaves memoData at 0 and is treated as no memo.
                try { memoData = ((byte[])solletorTermin["Memo"]).Length; } catch (Exception) { }

                if (memoData > 0 || autoAdditionalBody != string.Empty)
                {
                    string memo = string.Empty;
                    // Each byte becomes one char with the same code, so bytes 72 and 105 give
                    // "Hi".
                    if (memoData > 0)
                        for (int i = 0; i < memoData; i++)
                            memo += Convert.ToChar(((byte[])solletorTermin["Memo"]).GetValue(i)).ToString();

                    // The memo text followed by the generated text is written into the body
                    // through BlobToBody.
                    this.syncWorker.BlobToBody(exTermin.Body, memo + autoAdditionalBody);
                }
                else
                {
                    // Body may noet be there, delte existing body by setting it to null
                    if (exTermin.Body != null)
                        exTermin.Body = null;
                }

                // Sensitivity is always overwritten: Private when the row's flag is set, Normal
                // otherwise. Clearing the flag in the row therefore clears it in Exchange too.
                if (this.syncWorker.GetBoolean(solletorTermin["IsPrivate"]))
                    exTermin.Sensitivity = Sensitivity.Private;
                else
                    exTermin.Sensitivity = Sensitivity.Normal;

                // When present, the row's AutoRel GUID is stored in braces format ("B") as
                // SOLLETORDataSetID. CreateSOLLETORAppTermin reads this property back.
                if (solletorTermin["AutoRel"].ToString() != string.Empty)
                    exTermin.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, ((Guid)solletorTermin["AutoRel"]).ToString("B"));

                // Tags the item with this application's identifier.
                exTermin.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);

                // The row's SperreVorher and SperreNachher values are stored as text in the
                // extended properties defined by the sperreVorher and sperreNachher fields.
                exTermin.SetExtendedProperty(this.sperreVorher, solletorTermin["SperreVorher"].ToString());
                exTermin.SetExtendedProperty(this.sperreNachher, solletorTermin["SperreNachher"].ToString());

                // SetMeetingResponse only resets the row's AttendeeState to 0 when the table has
                // that column.
                this.SetMeetingResponse(solletorTermin, exTermin, true);

                // The appointment is saved before the exception handling, so HandleSOLLETORAusnahmen
                // works on the updated master state on the server.
                this.TryUpdateAppointment(exTermin);

                // This is the first exception pass, with true. Its return value decides whether
                // the second pass, with false, runs after the second save.
                bool isSolletorMaster = this.HandleSOLLETORAusnahmen(solletorTermin, exTermin, true);

                // Returning here skips HandleSOLLETORSerienTermin, the recurrence removal, the
                // second save, the success log and the row's LastChange update.
                if (this.noOccurencesExists)
                    return;

                //--> Updates Master element
                if (exTermin.AppointmentType != AppointmentType.Occurrence)
                    this.HandleSOLLETORSerienTermin(solletorTermin, exTermin);

                // The row has no series link, or is marked as a series exception, while Exchange
                // still holds a recurring master. In that case the recurrence is removed, turning
                // the series into a single appointment, and an information entry is logged.
                // TerminSerieLink must hold a Guid for the cast; otherwise the catch below handles
                // the exception.
                if (((Guid)solletorTermin["TerminSerieLink"] == Guid.Empty || this.syncWorker.GetBoolean(solletorTermin["TerminSerieAusnahme"])) && exTermin.AppointmentType == AppointmentType.RecurringMaster)
                {
                    exTermin.Recurrence = null;
                    string logmessage = "Terminserie wurde zu Termin (Serie wurde in SOLLETOR App entfernt) \n" +
                                       "\t\tTermin" + "\n" +
                                       "\t\tAutoRel: " + solletorTermin["AutoRel"]?.ToString() + "\n" +
                                       "\t\tStichwort: " + solletorTermin["Stichwort"]?.ToString() + "\n" +
                                       "\t\tDatum: " + this.GetTerminStart(solletorTermin["Datum"], solletorTermin["Beginn"]).ToString() +
                                       "\n\n";
                    this.syncLogger.Log(this.currentUser, logmessage, EventLogEntryType.Information);
                }

                // This second save persists the Recurrence removal and any changes
                // HandleSOLLETORSerienTermin made to the master.
                this.TryUpdateAppointment(exTermin);

                // When the first pass did not report a master, a second pass runs against the
                // saved item. noOccurencesExists is checked again afterwards.
                if (!isSolletorMaster)
                {
                    this.HandleSOLLETORAusnahmen(solletorTermin, exTermin, false);

                    if (this.noOccurencesExists)
                        return;
                }

                //Load properties that have been defined.
                exTermin.Load();
                // After the full Load, Subject may be null again, so it is normalized before any
                // string use.
                if (exTermin.Subject == null)
                    exTermin.Subject = string.Empty;

                string date = exTermin.Start.ToString();
                string subject = exTermin.Subject.ToString();
                // Picks the log postfix from the appointment type; any type other than Exception,
                // RecurringMaster and Occurrence falls back to the single-appointment postfix.
                string appointmentType = APPOINTMENT_SINGLEPOSTFIX;
                if (exTermin.AppointmentType == AppointmentType.Exception)
                    appointmentType = APPOINTMENT_EXCEPTIONPOSTFIX;
                else if (exTermin.AppointmentType == AppointmentType.RecurringMaster)
                    appointmentType = APPOINTMENT_SERIALPOSTFIX;
                else if (exTermin.AppointmentType == AppointmentType.Occurrence)
                    appointmentType = APPOINTMENT_OCCURRENCEPOSTFIX;

                // The log names the last changer, falling back to the creator when LastChangeUser
                // is null or empty.
                string fromUser = solletorTermin["LastChangeUser"].ToString();
                if (string.IsNullOrEmpty(fromUser))
                    fromUser = solletorTermin["CreateUser"].ToString();

                string fromDate = solletorTermin["LastChangeDate"].ToString();

                string message =
                    "Exchange " + appointmentType + " angepasst" + "\n" +
                    "\t\tAutoRel: " + solletorTermin["AutoRel"]?.ToString() + "\n" +
                    "\t\tStichwort: " + solletorTermin["Stichwort"]?.ToString() + "\n" +
                    "\t\tDatum: " + this.GetTerminStart(solletorTermin["Datum"], solletorTermin["Beginn"]).ToString() + "\n" +
                    "\t\tLastChangeUser: " + fromUser + "\n" +
                    "\t\tLastChangeDate: " + fromDate +
                    "\n\n";

                this.syncLogger.Log(this.currentUser, message, EventLogEntryType.SuccessAudit);

                // Writes Exchange's LastModifiedTime, taken after the saves above, and the sync
                // user back into the row. The row's change stamp then matches the saved item in
                // "yyyy-MM-dd HH:mm:ss" form.
                solletorTermin.BeginEdit();
                solletorTermin["LastChangeDate"] = exTermin.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss");
                solletorTermin["LastChangeUser"] = this.currentUser.personSync.ToString();
                solletorTermin.EndEdit();
            }
            catch (Exception ex)
            {
                // Builds context for the failure log from the row's own values.
                string logmessage = "Fehler bei folgendem Termin aufgetreten:" + "\n" +
                                    "\t\tAutoRel: " + solletorTermin["AutoRel"]?.ToString() + "\n" +
                                    "\t\tStichwort: " + solletorTermin["Stichwort"]?.ToString() + "\n" +
                                    "\t\tDatum: " + this.GetTerminStart(solletorTermin["Datum"], solletorTermin["Beginn"]).ToString() +
                                    "\n\n";

                this.syncLogger.Log(this.currentUser, "[RefreshExchangeTermin]", ex, logmessage,
                    EventLogEntryType.FailureAudit);
                // The flag is only ever set to false in this file, never back to true.
                this.syncTerminSuccess = false;
            }
        }

        /// <summary>
        /// Deleted Exchange Termin after Selction from SOLLETOR App
        /// </summary>
        public void DeleteExchangeTermin(DataRow solletorTermin, Appointment exTermin)
        {
            // Exceptions are split: ServiceResponseException gets special handling, and anything
            // else is logged and clears syncTerminSuccess.
            try
            {
                if (exTermin.Subject == null)
                    exTermin.Subject = string.Empty;

                // The log uses the Exchange item's subject and start rather than the row's values.
                string date = exTermin.Start.ToString();
                string subject = exTermin.Subject.ToString();

                // GetAppointmentSerialInfo supplies the type wording for the log line.
                string appointmentType = this.GetAppointmentSerialInfo(solletorTermin);

                string fromUser = solletorTermin["LastChangeUser"].ToString();

                string fromDate = solletorTermin["LastChangeDate"].ToString();

                string message =
                    "Exchange " + appointmentType + " löschen" + "\n" +
                    "\t\tStichwort: " + subject + "\n" +
                    "\t\tDatum: " + date + "\n" +
                    "\t\tLastChangeUser: " + fromUser + "\n" +
                    "\t\tLastChangeDate: " + fromDate +
                    "\n\n";
                // The log entry is written before the delete, so it appears even when the delete
                // then fails.
                this.syncLogger.Log(this.currentUser, message, EventLogEntryType.SuccessAudit);

                // A meeting this mailbox did not organize is declined with a response sent, not
                // deleted. The organizer's meetings and plain appointments are hard-deleted, with
                // cancellations sent to all attendees.
                if (exTermin.IsMeeting && exTermin.MyResponseType != MeetingResponseType.Organizer)
                    exTermin.Decline(true);
                else
                    exTermin.Delete(DeleteMode.HardDelete, SendCancellationsMode.SendOnlyToAll);
            }
            catch (ServiceResponseException resx)
            {
                // When the server reports the item as not found, one more hard delete without
                // cancellations is tried and its ServiceResponseException is ignored. Other error
                // codes of this exception type end the method with no log entry and
                // syncTerminSuccess unchanged.
                if (resx.ErrorCode == ServiceError.ErrorItemNotFound)
                {
                    try { exTermin.Delete(DeleteMode.HardDelete, SendCancellationsMode.SendToNone); } catch (ServiceResponseException) { }
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged without extra context and marks the run as not
                // fully successful.
                this.syncLogger.Log(this.currentUser, "[DeleteExchangeTermin]", ex, string.Empty,
                    EventLogEntryType.FailureAudit);
                this.syncTerminSuccess = false;
            }
        }

        /// <summary>
        /// Copies subject, location and body from the Exchange item into the row. Along the way it
        /// removes the " | " fragments GenerateAutomaticInfo produced, so generated text does not
        /// flow back into the row's own fields.
        /// </summary>
        private void SetSOLLETORAutomaticValues(DataRow solletorTermin, Appointment exTermin)
        {
            string location = string.Empty;
            string subject = string.Empty;
            string[] automaticBodys = new string[0];

            if (exTermin.Subject == null)
                exTermin.Subject = string.Empty;

            // GenerateAutomaticInfo fills, through ref parameters, the generated subject and
            // location compared below and the list of generated fragments.
            this.GenerateAutomaticInfo(solletorTermin, exTermin, ref subject, ref location, ref automaticBodys, false);
            // SetSOLLETORClass runs on the row before the subject is copied.
            this.SetSOLLETORClass(solletorTermin, exTermin);

            string rawSubject = exTermin.Subject.ToString();
            string additionalRaw = string.Empty;

            System.Console.WriteLine(solletorTermin.Table.Columns["Stichwort"].DataType.FullName.ToString());

            // Each generated fragment is removed wherever it follows " | ". With the fragment
            // "Room A", the subject "Meeting | Room A" becomes "Meeting".
            for (int i = 0; i < automaticBodys.Length; i++)
            {
                if (rawSubject.Contains(" | " + automaticBodys[i]))
                    rawSubject = rawSubject.Replace(" | " + automaticBodys[i], "");
            }

            // Stichwort is written only when the stripped subject differs from the generated
            // subject.
            if (rawSubject != subject)
            {
                // Without long-subject support, the subject is cut to fit 50 characters. The
                // cut-off tail, prefixed with "...", is kept in additionalRaw and goes into the
                // memo below.
                if (rawSubject.Length > 50 && !(BLRAGSync.LongSubjectSupported == true))
                {
                    // The split index sps ends between 0 and 47, so head plus "..." is at most 50
                    // characters. Example: for a 60-character subject with spaces at 30 and 49,
                    // the first search gives 49, which is not below 48. The search from 40 then
                    // gives 30, so the head is characters 0–29 plus "..." and the tail is "..."
                    // plus characters 31–59. The character at sps is dropped in both cases.
                    int sps = rawSubject.LastIndexOf(' ', 50);
                    if (!(sps > 0))
                        sps = 50;
                    if (!(sps < 48))
                        sps = rawSubject.LastIndexOf(' ', 40);
                    if (!(sps < 48) || sps < 0)
                        sps = 47;

                    additionalRaw = "..." + rawSubject.Substring(sps + 1);
                    rawSubject = rawSubject.Substring(0, sps) + "...";
                }

                // Stores the stripped, and possibly shortened, subject.
                solletorTermin["Stichwort"] = rawSubject;
            }

            // The location is copied only when Exchange has one that differs from the generated
            // location; generated fragments are stripped the same way as for the subject.
            if (exTermin.Location != null & exTermin.Location != location)
            {
                string rawLocation = exTermin.Location.ToString();
                for (int i = 0; i < automaticBodys.Length; i++)
                {
                    if (rawLocation.Contains(" | " + automaticBodys[i]))
                        rawLocation = rawLocation.Replace(" | " + automaticBodys[i], "");
                }

                // Without long-subject support, the location is cut to its first 50 characters and
                // the rest is discarded. A warning entry records the full original location.
                if (rawLocation.Length > 50 && !(BLRAGSync.LongSubjectSupported == true))
                {
                    string logmessage = "Bei Termin " + rawSubject + " wurde der Ort auf 50 Zeichen begrenzt! " +
                                        "Originalort: " + exTermin.Location.ToString();
                    this.syncLogger.Log(this.currentUser, logmessage, EventLogEntryType.Warning);
                    rawLocation = rawLocation.Substring(0, 50);
                }

                solletorTermin["Ort"] = rawLocation;
            }

            // A null body text becomes empty, so BodyToBlob receives a string. The memo is built
            // from the subject overflow, the body text and the generated fragments.
            if (exTermin.Body.Text == null) exTermin.Body.Text = "";
            solletorTermin["Memo"] = this.syncWorker.BodyToBlob(additionalRaw, exTermin.Body.Text, automaticBodys);
        }

        public void SetMeetingResponse(DataRow solletorTermin, Appointment exTermin, bool ToOutlook)
        {
            // Tables without an AttendeeState column are left untouched.
            if (!solletorTermin.Table.Columns.Contains("AttendeeState")) return;

            solletorTermin["AttendeeState"] = 0;
        }

        /// <summary>
        /// Create appointment in Solletor App
        /// </summary>
        /// <param name="solletorVorgaengerTermin">exists if is change else is null</param>
        /// <param name="callFrom">Debug</param>
        /// <returns></returns>
        public Guid CreateSOLLETORAppTermin(DataRow solletorVorgaengerTermin, Appointment exTermin, string callFrom)
        {
            // Returns the new row's AutoRel, or Guid.Empty in three cases: the item is cancelled,
            // the item starts before the cutoff below, or an exception is logged and clears
            // syncTerminSuccess.
            try
            {
                // Refresh mainly for ItemID checking and extended properties access
                this.TryLoadAppointment(exTermin);
                
                if (exTermin.IsCancelled)
                    return System.Guid.Empty;
                // The cutoff is 14 days before the user's last sync. With lastSync at noon, an
                // item starting before noon fourteen days earlier produces no row.
                if(exTermin.Start < this.currentUser.lastSync.AddDays(-14))
                    return System.Guid.Empty;

                string logmessage = "Neuer SOLLETOR App Termin";
                string memo = "";
                Guid vorgaengerLink = Guid.Empty;
                // The new row's key is generated up front so it can be written into the
                // predecessor's NachfolgerLink, and into Exchange's link property, before the row
                // exists in the table.
                Guid autoRel = Guid.NewGuid();

                string olLinkId = string.Empty;

                // The row stays detached until Rows.Add near the end; an exception before that
                // leaves the table unchanged by this row.
                DataRow currentTermin = this.currentUser.dsTermine.Tables[this.tableTermine].NewRow();

                string lastChangeUser = "";
                string lastChangeDate = "";

                // The SOLLETORDataSetID extended property links the Exchange item to its application
                // row. It defaults to the empty GUID when the item has never been synced.
                Guid solletorDataSetID = new Guid(this.syncWorker.GetExtendedProperty(exTermin, BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B")));

                //*** DATA ROW INTIALIZE HERE
                currentTermin.BeginEdit();

                // With a predecessor, the Exchange item is a changed version of an existing row.
                // The item's link is reset to the empty GUID and saved, the old row is marked
                // Geloescht and pointed to autoRel, and its fixed columns are carried over to the
                // new row.
                if (solletorVorgaengerTermin != null)
                {
                    exTermin.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, Guid.Empty.ToString("B"));
                    exTermin.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);

                    this.TryUpdateAppointment(exTermin);
                    this.TryLoadAppointment(exTermin);

                    // AutoRel of the predecessor must hold a Guid for this cast.
                    vorgaengerLink = (Guid)solletorVorgaengerTermin["AutoRel"];

                    lastChangeUser = solletorVorgaengerTermin["LastChangeUser"].ToString();
                    lastChangeDate = solletorVorgaengerTermin["LastChangeDate"].ToString();

                    solletorVorgaengerTermin.BeginEdit();
                    solletorVorgaengerTermin["Geloescht"] = true;
                    // The predecessor is stamped with Exchange's modification time taken after the
                    // save above.
                    solletorVorgaengerTermin["LastChangeDate"] = exTermin.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss");
                    solletorVorgaengerTermin["LastChangeUser"] = this.currentUser.personSync.ToString();
                    solletorVorgaengerTermin["NachfolgerLink"] = autoRel;
                    solletorVorgaengerTermin.EndEdit();

                    currentTermin["StandortID"] = solletorVorgaengerTermin["StandortID"];
                    currentTermin["Klasse"] = solletorVorgaengerTermin["Klasse"];
                    currentTermin["SperreVorher"] = solletorVorgaengerTermin["SperreVorher"];
                    currentTermin["SperreNachher"] = solletorVorgaengerTermin["SperreNachher"];
                    currentTermin["AddOn1_Art"] = solletorVorgaengerTermin["AddOn1_Art"];
                    currentTermin["AddOn1_Link"] = solletorVorgaengerTermin["AddOn1_Link"];
                    currentTermin["AddOn2_Art"] = solletorVorgaengerTermin["AddOn2_Art"];
                    currentTermin["AddOn2_Link"] = solletorVorgaengerTermin["AddOn2_Link"];
                    // These columns are copied only when the table has them, so tables without
                    // them still work.
                    if (currentTermin.Table.Columns.Contains("AddOn3_Art")) currentTermin["AddOn3_Art"] = solletorVorgaengerTermin["AddOn3_Art"];
                    if (currentTermin.Table.Columns.Contains("AddOn3_Link")) currentTermin["AddOn3_Link"] = solletorVorgaengerTermin["AddOn3_Link"];
                    currentTermin["Ident"] = solletorVorgaengerTermin["Ident"];
                    currentTermin["AutomatikBetreff"] = solletorVorgaengerTermin["AutomatikBetreff"];
                    currentTermin["AutomatikMemo"] = solletorVorgaengerTermin["AutomatikMemo"];
                    if (currentTermin.Table.Columns.Contains("MoreDayEvent")) currentTermin["MoreDayEvent"] = solletorVorgaengerTermin["MoreDayEvent"];

                    if (currentTermin.Table.Columns.Contains("AttendeeLink")) currentTermin["AttendeeLink"] = solletorVorgaengerTermin["AttendeeLink"];
                    if (currentTermin.Table.Columns.Contains("AttendeeIsRessource")) currentTermin["AttendeeIsRessource"] = solletorVorgaengerTermin["AttendeeIsRessource"];
                    if (currentTermin.Table.Columns.Contains("AttendeeState")) currentTermin["AttendeeState"] = solletorVorgaengerTermin["AttendeeState"];
                    if (currentTermin.Table.Columns.Contains("IsMeeting")) currentTermin["IsMeeting"] = solletorVorgaengerTermin["IsMeeting"];


                    // Takes the series link from the terminSerieLink field.
                    currentTermin["TerminSerieLink"] = this.terminSerieLink != Guid.Empty ? this.terminSerieLink : Guid.Empty;

                    // If the predecessor was a regular series member, not an exception, the whole
                    // application series is deleted through DeleteSolletorAppSerie and an
                    // information entry is logged.
                    if (this.syncWorker.IsValidDataSetID(solletorVorgaengerTermin["TerminSerieLink"].ToString()) && !this.syncWorker.GetBoolean(solletorVorgaengerTermin["TerminSerieAusnahme"]))
                    {
                        this.DeleteSolletorAppSerie((Guid)solletorVorgaengerTermin["TerminSerieLink"], false);

                        string logmess = "Terminserie wurde zu Termin (Serie wurde in Outlook entfernt)";
                        this.syncLogger.Log(this.currentUser, logmess, EventLogEntryType.Information);
                    }
                }
                else
                {
                    // A never-linked item gets autoRel as its SOLLETORDataSetID and is saved and
                    // reloaded, so the item carries the new row's key.
                    if (solletorDataSetID == Guid.Empty)
                    {
                        exTermin.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, autoRel.ToString("B"));
                        exTermin.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);

                        this.TryUpdateAppointment(exTermin);
                        this.TryLoadAppointment(exTermin);
                    }

                    currentTermin["StandortID"] = Guid.Empty;
                    // Klasse comes from terminMasterKlasse when that is positive, otherwise 0.
                    // SetSOLLETORClass then overrides it when callFrom and Subject are both
                    // non-null.
                    currentTermin["Klasse"] = this.terminMasterKlasse > 0 ? this.terminMasterKlasse : 0;
                    if (callFrom != null && exTermin.Subject != null)
                    {
                        SetSOLLETORClass(currentTermin, exTermin);
                    }
                    // Defaults for a row with no predecessor: "00:00" block values, zero add-on
                    // kinds, empty links.
                    currentTermin["SperreVorher"] = "00:00";
                    currentTermin["SperreNachher"] = "00:00";
                    currentTermin["AddOn1_Art"] = 0;
                    currentTermin["AddOn1_Link"] = Guid.Empty;
                    currentTermin["AddOn2_Art"] = 0;
                    currentTermin["AddOn2_Link"] = Guid.Empty;
                    if (currentTermin.Table.Columns.Contains("AddOn3_Art")) currentTermin["AddOn3_Art"] = 0;
                    if (currentTermin.Table.Columns.Contains("AddOn3_Link")) currentTermin["AddOn3_Link"] = Guid.Empty;
                    currentTermin["Ident"] = 0;

                    // This placeholder end is overwritten by the Exchange end before EndEdit.
                    currentTermin["EndeDatum"] = "30.12.1899 00:00:00";

                    // A recurring master that is not being recorded as a deleted occurrence gets a
                    // fresh series GUID. HandleEXTerminSerie's result replaces it further down.
                    if (exTermin.AppointmentType == AppointmentType.RecurringMaster && this.isDeletedOccurrence == null)
                        currentTermin["TerminSerieLink"] = Guid.NewGuid();
                    else
                    {
                        currentTermin["TerminSerieLink"] = this.terminSerieLink != Guid.Empty
                            ? this.terminSerieLink
                            : Guid.Empty;
                    }

                    currentTermin["TerminSerieAusnahme"] = false;

                    currentTermin["TeilnehmerListOID"] = Guid.Empty;

                    //AlarmTime
                    currentTermin["ReminderSet"] = false;
                    // Reminder defaults, replaced below when Exchange reports a reminder.
                    currentTermin["ReminderMinutesBeforeStart"] = 0;
                    currentTermin["ReminderDateTime"] = "30.12.1899 00:00:00";
                }

                //General
                currentTermin["AutoRel"] = autoRel;
                currentTermin["CurrentUser"] = string.Empty;
                // The creation date comes from Exchange's DateTimeCreated, not from the current
                // time.
                currentTermin["CreateDate"] = exTermin.DateTimeCreated.ToString("yyyy-MM-dd HH:mm:ss");
                currentTermin["CreateUser"] = this.currentUser.personSync.ToString();

                // Covers an item that already held a valid link before this call, with no
                // predecessor and no series in progress. Its link is overwritten with the new
                // autoRel, so the item now points to the row created here.
                if (this.syncWorker.IsValidDataSetID(solletorDataSetID.ToString()) && solletorVorgaengerTermin == null && this.terminSerieLink == Guid.Empty)
                {
                    exTermin.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID, autoRel.ToString("B"));
                    exTermin.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);

                        this.TryUpdateAppointment(exTermin);
                        this.TryLoadAppointment(exTermin);                    
                }

                // IsMeeting is taken from Exchange when the column exists.
                if (currentTermin.Table.Columns.Contains("IsMeeting")) currentTermin["IsMeeting"] = exTermin.IsMeeting;
                this.SetMeetingResponse(currentTermin, exTermin, false);

                // Stamped after the last save in this method, so LastChangeDate matches the item's
                // stored modification time.
                currentTermin["LastChangeDate"] = exTermin.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss");
                currentTermin["LastChangeUser"] = this.currentUser.personSync.ToString();
                currentTermin["Person"] = this.currentUser.person.ToString();

                // Datum keeps only the date at midnight, Beginn the time as "HH:mm", and Dauer
                // whole minutes as text. An item from 09:30 to 11:00 gives Beginn "09:30" and
                // Dauer "90".
                currentTermin["Datum"] = exTermin.Start.ToString("yyyy-MM-dd 00:00:00");
                currentTermin["Vorgaengerlink"] = vorgaengerLink;

                currentTermin["NachfolgerLink"] = Guid.Empty;
                currentTermin["Geloescht"] = false;

                currentTermin["Beginn"] = exTermin.Start.ToString("HH:mm");
                currentTermin["Dauer"] = Convert.ToInt32(exTermin.Duration.TotalMinutes).ToString();
                currentTermin["EndeDatum"] = exTermin.End.ToString("yyyy-MM-dd HH:mm:ss");
                currentTermin["AllDayEvent"] = exTermin.IsAllDayEvent;
                currentTermin["KonvHlpGUID"] = Guid.Empty.ToString("B");

                // True when start and end fall on different calendar dates, as with 22:00 to 01:00
                // the next day. An item whose End is midnight of the following day also counts.
                if (currentTermin.Table.Columns.Contains("MoreDayEvent"))
                    currentTermin["MoreDayEvent"] = !exTermin.Start.Date.Equals(exTermin.End.Date);

                // Subject, location and memo are filled only now, from Exchange's text, with
                // generated fragments stripped.
                this.SetSOLLETORAutomaticValues(currentTermin, exTermin);

                currentTermin["IsPrivate"] = exTermin.Sensitivity == Sensitivity.Private;

                // The link id is derived from the Exchange folder id, the application folder id
                // and the item id through GetItemOLLinkID.
                olLinkId = this.syncWorker.GetItemOLLinkID(this.currentUser.exAppointments.id.ToString(), this.currentUser.solletorTermine.id.ToString(), exTermin.Id.ToString());

                currentTermin["OLLinkID"] = olLinkId;

                // Reading reminder properties can throw when they are not available. The error is
                // only written to the console, and the row keeps the values set earlier.
                try
                {
                    if (this.syncWorker.GetBoolean(exTermin.IsReminderSet))
                    {
                        currentTermin["ReminderSet"] = true;
                        currentTermin["ReminderMinutesBeforeStart"] = exTermin.ReminderMinutesBeforeStart;
                        // Stores the reminder moment itself: ReminderDueBy 10:00 with 15 minutes
                        // gives 09:45.
                        currentTermin["ReminderDateTime"] = exTermin.ReminderDueBy.AddMinutes(-exTermin.ReminderMinutesBeforeStart);
                    }
                }
                catch (Exception exset)
                {
                    System.Console.WriteLine("Obiger fehler \"Microsoft.Exchange.WebServices.Data.ServiceObjectPropertyException\" kann Ignoriert werden!");
                    System.Console.WriteLine("Grund ist: " + exset.Message);
                }

                // For a recurring master, the series link becomes the GUID returned by
                // HandleEXTerminSerie.
                if (exTermin.AppointmentType == AppointmentType.RecurringMaster && this.isDeletedOccurrence == null)
                    currentTermin["TerminSerieLink"] = this.HandleEXTerminSerie(currentTermin, exTermin);

                if (exTermin.AppointmentType == AppointmentType.RecurringMaster)
                    logmessage = "Neue SOLLETOR App Terminserie";

                // Exchange exception items are stored as series exceptions.
                if (exTermin.AppointmentType == AppointmentType.Exception)
                {
                    logmessage = "Neues SOLLETOR App Terminserien Element";
                    currentTermin["TerminSerieAusnahme"] = true;
                }

                // When isDeletedOccurrence is set, the row records a removed occurrence. Datum
                // comes from that occurrence's OriginalStart, and the row is flagged as both
                // exception and deleted; this log text wins over the ones above.
                if (this.isDeletedOccurrence != null)
                {
                    logmessage = "Neue SOLLETOR App Terminserien Ausnahme";
                    currentTermin["Datum"] = this.isDeletedOccurrence.OriginalStart.ToString("yyyy-MM-dd 00:00:00");
                    currentTermin["TerminSerieAusnahme"] = true;
                    currentTermin["Geloescht"] = true;
                }

                currentTermin.EndEdit();

                // Only here does the row join the table.
                this.currentUser.dsTermine.Tables[this.tableTermine].Rows.Add(currentTermin);

                // For a predecessor, the log names the old row and its last change instead of the
                // message chosen above.
                if (vorgaengerLink != System.Guid.Empty)
                {
                    logmessage = "SOLLETOR App Nachfolger für Termin " + vorgaengerLink.ToString();
                    memo = "\n\t\tLastChangeUser: " + lastChangeUser + "\n\t\tLastChangeDate: " + lastChangeDate;
                }

                string message = logmessage + " angelegt" + "\n" +
                                 "\t\tStichwort: " + currentTermin["Stichwort"].ToString() + "\n" +
                                 "\t\tDatum: " + currentTermin["Datum"].ToString() + memo +
                                 "\n\n";
                this.syncLogger.Log(this.currentUser, message, EventLogEntryType.SuccessAudit);

                // This is the autoRel generated at the start.
                return (Guid)currentTermin["AutoRel"];
            }
            catch (Exception ex)
            {
                // The failure log includes callFrom when given, and "0" or "1" for whether
                // exTermin was null.
                string msg1 = (callFrom != null) ? " - " + callFrom : "";
                string msg2 = (exTermin == null) ? "0" : "1";
                this.syncLogger.Log(this.currentUser, string.Format("[CreateSOLLETORAppTermin]{0}", msg1 + " " + msg2), ex, string.Empty, EventLogEntryType.FailureAudit);
                this.syncTerminSuccess = false;
                return System.Guid.Empty;
            }
        }
    }
}
