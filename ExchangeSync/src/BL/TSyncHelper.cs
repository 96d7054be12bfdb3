/*
 * Runs one scheduled pass of an Exchange Web Services synchronization service as a Quartz job.
 * Execute performs one-time initialization into the shared BLRAGSync and GlobalWork state, does
 * nothing inside a configured quiet window found by CheckSleepTime, and otherwise calls
 * GetSyncUsers. GetSyncUsers first lets SetSyncNeeded pull NextSync forward for people with
 * changed Termine, Jobs or Fristen. It then takes the first due OutlookSyncro row, syncs
 * appointments, tasks, Fristen and contacts, and writes timing, folder and error state back to
 * that row. Interrupt, tied to the run's cancellation token, sets StopService so a stopped pass
 * does not advance the schedule.
 */
using Microsoft.Exchange.WebServices.Data;
using ExchangeSync.DA;
using Quartz;
using Shared.BL;
using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;
using Shared.DA.Evviren.DAInsoEvviren;
using Shared.DA.Evviren.DAWinEvviren;
using DARAG32 = Shared.DA.Evviren.DARAG32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Resources;
using System.Threading;
using System.Windows.Forms.VisualStyles;

namespace ExchangeSync.BL
{
    /// <summary>
    /// DisallowConcurrentExecution makes the Quartz scheduler hold back a second run of this job
    /// definition while one is still executing, so one job's passes do not overlap on the instance
    /// fields or on the static BLRAGSync state.
    /// </summary>
    [DisallowConcurrentExecution]
    public class TSyncHelper : IJob
    {
        #region "   Konstanten  "

        // SyncErrors -> Stufe 0-2 gestaffelt nach Schwere
        private const int SE_NOERROR = 0;       // 0: Keine Fehler
        private const int SE_INFORMATION = 1;   // 1: Information im Programm-Ablauf aufgetreten
        private const int SE_CRITICAL = 2;      // 2: Fehler bei SyncExchange

        #endregion

        #region "   LocalVars   "

        /// <summary>
        /// _syncWorker carries the person being synced between the SetActSyncUser calls at the
        /// start and end of GetSyncUsers. It also supplies the lock, app ID, folder and option
        /// lookups used throughout the pass.
        /// </summary>
        private BLSyncExchangeWork _syncWorker = new BLSyncExchangeWork();
        /// <summary>
        /// Used only to pass the alternative login through Krypt when a connection does not use
        /// impersonation.
        /// </summary>
        private BLCrypt _cryptWorker = new BLCrypt( );
        /// <summary>
        /// Every log call in this class goes through this instance; start and end of a sync are
        /// logged twice, once with the account and once with a null account.
        /// </summary>
        private BLLogger SyncLogger = new BLLogger();

        /// <summary>
        /// Holds the rows returned by SelectNextSyncUser. It is a field so the edited first row can
        /// be written back with DAOutlookSyncro.Select at the end of the same pass; each pass
        /// replaces it.
        /// </summary>
        private DataSet _dsBenutzer;

        #endregion

        #region "   Subs"

        /// <summary>
        /// Returns true when the current local time lies inside the configured quiet window on a
        /// flagged day, and logs that window. Any parsing or conversion failure yields false, so a
        /// malformed setting does not suppress syncing.
        /// </summary>
        public bool CheckSleepTime(  )
        {
            bool retvalue = false;
			try
			{
				// SleepDOW is a bit mask of SOLLETORTage flags; zero means no quiet days and the check
				// always returns false. Convert.ToByte throws for values above 255, which the
				// catch turns into false.
				byte cOKTage = Convert.ToByte( BLRAGSync.SleepDOW );
				if (BLRAGSync.SleepDOW > 0)
                {
					DateTime pSleepStart = new DateTime();
					// SleepStart and SleepStop are read as "HH:mm". A value without a colon makes
					// index 1 throw, and the empty catch below turns that into false.
					int nSleepStartHour = Convert.ToInt32( BLRAGSync.SleepStart.Split( new char[] { ':' } )[ 0 ] );
					int nSleepStartMinute = Convert.ToInt32( BLRAGSync.SleepStart.Split( new char[] { ':' } )[ 1 ] );
					int nSleepStopHour = Convert.ToInt32( BLRAGSync.SleepStop.Split( new char[] { ':' } )[ 0 ] );
					int nSleepStopMinute = Convert.ToInt32( BLRAGSync.SleepStop.Split( new char[] { ':' } )[ 1 ] );
					// Duration is split into hours and minutes; the minute part may be negative,
					// e.g. 22:50 to 23:10 gives 60 + (10 - 50) = 20 minutes, as AddMinutes
					// uses the total.
					int nSleepTimeInMinutesHour = ( nSleepStopHour - nSleepStartHour ) * 60;
					int nSleepTimeInMinutesMinute = nSleepStopMinute - nSleepStartMinute;
					// The colon-free forms compare times as integers, e.g. "22:00" becomes 2200
					// and "06:00" becomes 600, so 600 - 2200 < 0 marks a window that ends on the
					// next day. Equal start and stop give a duration of zero and thus an empty
					// window.
					int nSleepStartValue = Convert.ToInt32( BLRAGSync.SleepStart.Replace( ":", "") );
					int nSleepStopValue = Convert.ToInt32( BLRAGSync.SleepStop.Replace( ":", "" ) );
					bool bSleepStopTomorrow = ( nSleepStopValue - nSleepStartValue ) < 0;

					byte cDOW = 0;
					// The previous day's flag matters because a window that began yesterday
					// evening can still be running this morning.
					switch ( DateTime.Now.AddDays( -1 ).DayOfWeek )
					{
						case DayOfWeek.Sunday:
							cDOW = Convert.ToByte( SOLLETORTage.Sonntag );
							break;
						case DayOfWeek.Monday:
							cDOW = Convert.ToByte( SOLLETORTage.Montag );
							break;
						case DayOfWeek.Tuesday:
							cDOW = Convert.ToByte( SOLLETORTage.Dienstag );
							break;
						case DayOfWeek.Wednesday:
							cDOW = Convert.ToByte( SOLLETORTage.Mittwoch );
							break;
						case DayOfWeek.Thursday:
							cDOW = Convert.ToByte( SOLLETORTage.Donnerstag );
							break;
						case DayOfWeek.Friday:
							cDOW = Convert.ToByte( SOLLETORTage.Freitag );
							break;
						case DayOfWeek.Saturday:
							cDOW = Convert.ToByte( SOLLETORTage.Samstag );
							break;
					}
					bool bSleepYesterday = ( cOKTage & cDOW ) > 0;

					byte cTDOW = 0;
					switch ( DateTime.Now.DayOfWeek )
					{
						case DayOfWeek.Sunday:
							cTDOW = Convert.ToByte( SOLLETORTage.Sonntag );
							break;
						case DayOfWeek.Monday:
							cTDOW = Convert.ToByte( SOLLETORTage.Montag );
							break;
						case DayOfWeek.Tuesday:
							cTDOW = Convert.ToByte( SOLLETORTage.Dienstag );
							break;
						case DayOfWeek.Wednesday:
							cTDOW = Convert.ToByte( SOLLETORTage.Mittwoch );
							break;
						case DayOfWeek.Thursday:
							cTDOW = Convert.ToByte( SOLLETORTage.Donnerstag );
							break;
						case DayOfWeek.Friday:
							cTDOW = Convert.ToByte( SOLLETORTage.Freitag );
							break;
						case DayOfWeek.Saturday:
							cTDOW = Convert.ToByte( SOLLETORTage.Samstag );
							break;
					}
					// A window counts only if the day it starts on is flagged; bSleepToday covers
					// windows that start today.
					bool bSleepToday = ( cOKTage & cTDOW ) > 0;

					// Worked case, window 22:00 to 06:00, Monday flagged, now Tuesday 03:00: the
					// start is anchored to Monday 22:00 and the stop becomes Tuesday 06:00. The
					// window has not ended, and 03:00 lies inside it, so the method returns true.
					if ( bSleepYesterday )
                    {
						DateTime pYesterday = DateTime.Now.AddDays( -1 );
						pSleepStart = new DateTime( pYesterday.Year, pYesterday.Month, pYesterday.Day, nSleepStartHour, nSleepStartMinute, 0 );
                    }
                    else
					{
						pSleepStart = new DateTime( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, nSleepStartHour, nSleepStartMinute, 0 );
					}
					DateTime pSleepStop = pSleepStart;
					if ( bSleepStopTomorrow )
                    {
						// The stop day is derived from the anchored start, not from today, so a
						// start anchored on yesterday gives a stop of today.
						DateTime pNextDay = pSleepStart.AddDays( 1 );
						pSleepStop = new DateTime( pNextDay.Year, pNextDay.Month, pNextDay.Day, nSleepStopHour, nSleepStopMinute, 0 );
                    }
                    else
                    {
						// Same-day windows add the total minutes to the start, e.g. 12:00 to 13:30
						// gives 60 + 30 = 90 minutes, so the stop is 13:30.
						pSleepStop = pSleepStart.AddMinutes( nSleepTimeInMinutesHour + nSleepTimeInMinutesMinute );
					}

					// Once the anchored window is over, both ends shift one day forward and the
					// yesterday flag is dropped, so only today's flag can still apply. Continuing
					// the worked case at Tuesday 07:00: the window becomes Tuesday 22:00 to
					// Wednesday 06:00, and 07:00 is outside it.
					if ( pSleepStop < DateTime.Now )
                    {
						pSleepStart = pSleepStart.AddDays( 1 );
						pSleepStop = pSleepStop.AddDays( 1 );
						bSleepYesterday = false;
                    }

					// Without either flag the window is ignored, even when the clock lies inside
					// it.
					if ( bSleepYesterday|| bSleepToday )
					{
						// The interval is half-open: the start minute is quiet, the stop minute is
						// not. DateTime.Now already has local kind, so ToLocalTime leaves the
						// value unchanged.
						if ( DateTime.Now.ToLocalTime() >= pSleepStart && DateTime.Now.ToLocalTime() < pSleepStop )
						{
							retvalue = true;
							SyncLogger.Log( null, "Keine synchronisation während der Ausschlusszeit von " + pSleepStart.ToString( "dd:MM:yyyy HH:mm:ss" ) + " Uhr bis " + pSleepStop.ToString( "dd:MM:yyyy HH:mm:ss" ) + " Uhr.", EventLogEntryType.Information );
						}
                    }
				}
			}
			catch
			{
			}
			return retvalue;
        }

        /// <summary>
        /// Sets NextSync to now on the OutlookSyncro rows of the persons returned by the three
        /// change queries, so SelectNextSyncUser can pick them up ahead of their interval. Each
        /// query fails on its own, adding a note to checkError instead of aborting the others.
        /// </summary>
        public void SetSyncNeeded()
        {
            try
            {
                string checkError = string.Empty;

                List<string> checkTerminUsers = new List<string>();
                List<string> checkJobUsers = new List<string>();
                List<string> checkFristenUsers = new List<string>();

                try
                {
                    // Each query receives the current heartbeat and fills its list by ref.
                    DATermine.SelectPersonByLastChangeDate(SqlEnum.Mandant, Shared.BL.SOLLETOR.GlobalVar.HeartBeat, ref checkTerminUsers );
                }
                catch ( Exception )
                {
                    // The count logged is whatever the list held when the query threw, which may
                    // be zero or a partial fill.
                    checkError += "\r\tCheckTerminUsers: " + checkTerminUsers.Count.ToString();
                }
                try
                {
                    DAJobs.SelectPersonByLastChangeDate(SqlEnum.Mandant, Shared.BL.SOLLETOR.GlobalVar.HeartBeat, ref checkJobUsers);
                }
                catch ( Exception )
                {
                    checkError += "\r\tCheckJobUsers: " + checkJobUsers.Count.ToString();
                }
                try
                {
                    // Fristen are queried only when their table was found; otherwise
                    // checkFristenUsers stays empty and its update block below is skipped.
                    if (BLRAGSync.ExistTableFristen)
                    {
                        DAFristen.SelectPersonByLastChangeDate(SqlEnum.Mandant, Shared.BL.SOLLETOR.GlobalVar.HeartBeat, ref checkFristenUsers);
                    }
                }
                catch ( Exception )
                {
                    checkError += "\r\tCheckFristenUsers: " + checkFristenUsers.Count.ToString();
                }

                if (!string.IsNullOrEmpty(checkError))
                {
                    // One warning collects the heartbeat and a note for each failed query.
                    SyncLogger.Log(null, "[SetSyncNeeded]\rHeartBeat: " + Shared.BL.SOLLETOR.GlobalVar.HeartBeat.ToString() + checkError, EventLogEntryType.Warning);
                }

                // An empty list skips the load entirely. The same load, mark and write-back
                // sequence repeats for the job and Fristen lists, so a person in two lists is
                // loaded and marked twice.
                if (checkTerminUsers.Count > 0)
                {
                    DataSet dsActUsers = null;
                    // The first call returns the rows edited below. The second call, made only
                    // when HasChanges is true, hands the edited DataSet back with the same person
                    // list.
                    dsActUsers = DAOutlookSyncro.SelectSyncNeeded( SqlEnum.Mandant, null, checkTerminUsers);
                    foreach (DataRow drUser in dsActUsers.Tables[ ( DASolletorSharedTables.OutlookSyncro ).ToString() ].Rows)
                    {
                        // Rows whose TerminSyncModeOption is 3 keep their NextSync. A DBNull in
                        // this column fails the cast and ends the method in the outer catch.
                        if ((int)drUser["TerminSyncModeOption"] != 3)
                        {
                            drUser.BeginEdit();
                            drUser["NextSync"] = DateTime.Now.ToLocalTime();
                            drUser.EndEdit();
                        }
                    }
                    // HasChanges is false when no rows came back or every row had option 3, and
                    // then nothing is written.
                    if (dsActUsers.HasChanges())
                    {
                        DAOutlookSyncro.SelectSyncNeeded( SqlEnum.Scheme, dsActUsers, checkTerminUsers);
                    }
                }

                if (checkJobUsers.Count > 0)
                {
                    DataSet dsActUsers = null;
                    dsActUsers = DAOutlookSyncro.SelectSyncNeeded( SqlEnum.Mandant, null, checkJobUsers);
                    foreach (DataRow drUser in dsActUsers.Tables[ ( DASolletorSharedTables.OutlookSyncro ).ToString() ].Rows)
                    {
                        if ((int)drUser["JobSyncModeOption"] != 3)
                        {
                            drUser.BeginEdit();
                            drUser["NextSync"] = DateTime.Now.ToLocalTime();
                            drUser.EndEdit();
                        }
                    }
                    if (dsActUsers.HasChanges())
                    {
                        DAOutlookSyncro.SelectSyncNeeded( SqlEnum.Scheme, dsActUsers, checkJobUsers);
                    }
                }

                if (checkFristenUsers.Count > 0)
                {
                    DataSet dsActUsers = null;
                    dsActUsers = DAOutlookSyncro.SelectSyncNeeded( SqlEnum.Mandant, null, checkFristenUsers);
                    foreach (DataRow drUser in dsActUsers.Tables[ ( DASolletorSharedTables.OutlookSyncro ).ToString() ].Rows)
                    {
                        if ((int)drUser["JobSyncModeOption"] != 3)
                        {
                            drUser.BeginEdit();
                            drUser["NextSync"] = DateTime.Now.ToLocalTime();
                            drUser.EndEdit();
                        }
                    }
                    if (dsActUsers.HasChanges())
                    {
                        DAOutlookSyncro.SelectSyncNeeded( SqlEnum.Scheme, dsActUsers, checkFristenUsers);
                    }
                }
            }

            catch (Exception ex)
            {
                // This catch ends the whole method, so a failure while marking the Termine users
                // leaves the job and Fristen lists unmarked. It logs the heartbeat that was used
                // for the queries.
                SyncLogger.Log(null, "[SetSyncNeeded]", ex, Shared.BL.SOLLETOR.GlobalVar.HeartBeat.ToString(), EventLogEntryType.FailureAudit);
            }
        }

        /// <summary>
        /// Syncs a single person, the first row returned by SelectNextSyncUser, and returns how
        /// many due rows that query found, not whether the sync succeeded. err collects the outcome
        /// on the SE_ scale and decides logging, schedule, error counter and notification at the
        /// end.
        /// </summary>
        public int GetSyncUsers()
        {
            int retValue = 0;
            int err = 0;
            TimeSpan ts = new TimeSpan(0);
            TSyncTermin syncTermine = new TSyncTermin();
            TSyncAufgabe syncAufgaben = new TSyncAufgabe();
            TSyncFrist syncFristen = new TSyncFrist();
            TSyncAddress syncKontakte = new TSyncAddress();
            SyncAccount syncAccount = null;
            string infoText = string.Empty;
            string utbName = TableNames.OutlookSyncro.ToString();
            DataRow drBenutzer = null;

            // The short name "*RSE" set here is also the sender of the error message sent below.
            Shared.BL.SOLLETOR.GlobalVar.LoggedUserInfo.Kuerzel = "*RSE";

            //LogIn
            BLRAGSync.ActiveUsers.LogIn();

            try
            {
                string startUser = null;

                // HeartBeat is DateTime.MinValue until a pass finishes, so the first pass after
                // start marks no users; each later pass queries against the end of the previous
                // one.
                if (Shared.BL.SOLLETOR.GlobalVar.HeartBeat != DateTime.MinValue)
                    SetSyncNeeded();

                // startUser is always null here, so the query is not narrowed to a starting
                // person.
                _dsBenutzer = DAOutlookSyncro.SelectNextSyncUser( SqlEnum.Mandant, null, startUser);

                if (_dsBenutzer != null)
                {
                    // retValue stays 0 when the query returns null or no tables, which skips all
                    // work below but still advances HeartBeat.
                    if (_dsBenutzer.Tables.Count > 0)
                    {
                        retValue = _dsBenutzer.Tables[utbName].Rows.Count;
                        _dsBenutzer.Tables[utbName].DefaultView.Sort = "LastSync";
                    }
                }
                if (retValue > 0)
                {
                    // Only the first row is synced per pass; the remaining due rows wait for later
                    // runs of the job.
                    drBenutzer = _dsBenutzer.Tables[utbName].Rows[0];
                    syncAccount = new SyncAccount();
                    syncAccount.person = drBenutzer["Person"].ToString();
                    // personSync is "*" plus at most four leading characters, e.g. "MUELLER" gives
                    // "*MUEL" and "AB" gives "*AB"; Math.Min keeps Substring in range for short
                    // names.
                    syncAccount.personSync = "*" + syncAccount.person.Substring(0, Math.Min(4, syncAccount.person.Length));
                    syncAccount.emailAddress = drBenutzer["eMail"].ToString();
                    syncAccount.lastBenutzerError = string.Empty;

                    // The active person is cleared again after the try block, also when an
                    // exception ends the pass.
                    _syncWorker.SetActSyncUser(syncAccount.person);

                    //Lock Info abplpollen
                    string LockInfo = _syncWorker.GetActEditUserLockBy(new Guid(drBenutzer[ "AutoRel" ].ToString()));
                    // A lock by another editor sets err to 1, which is SE_INFORMATION. The
                    // settings below are still read and the connection is still tried, but the
                    // sync block is skipped and the row receives the lock message, the error
                    // counter and a delayed NextSync.
                    if (!string.IsNullOrEmpty(LockInfo))
                    {
                        syncAccount.lastBenutzerError = string.Format("Synchronisationskonto wird derzeit von {0} bearbeitet!", LockInfo);
                        err = 1;
                    }

                    // A missing address is critical and skips both the settings read and the whole
                    // sync, going straight to the write-back of the row.
                    if (syncAccount.emailAddress == string.Empty)
                    {
                        syncAccount.lastBenutzerError = "Keine E-Mail Adresse angegeben!";
                        SyncLogger.Log(null, "[GetSyncUsers]Bei Benutzer \"" + syncAccount.person + "\" konnte keine E-Mail-Adresse ermittelt werden,\nSynchronisationsintervall für diesen Benutzer wird auf 0 gesetzt!");
                        err = SE_CRITICAL;
                    }
                    else
                    {
                        // ToString of DBNull is empty, so a null LastSync becomes
                        // DateTime.MinValue instead of failing the cast.
                        if (drBenutzer["LastSync"].ToString() != string.Empty)
                        {
                            syncAccount.lastSync = (DateTime)drBenutzer["LastSync"];
                        }
                        else
                        {
                            syncAccount.lastSync = DateTime.MinValue;
                        }
                        syncAccount.syncInterval = (int)drBenutzer["SyncInterval"];
                        syncAccount.terminNFOption = drBenutzer["TerminNFOption"].Equals(true);
                        // An empty mode column falls back to 1; the task and contact modes below
                        // use the same default.
                        syncAccount.terminSyncModeOption = !string.IsNullOrEmpty(drBenutzer["TerminSyncModeOption"].ToString()) ? (int)drBenutzer["TerminSyncModeOption"] : 1;
                        syncAccount.auchPrivateTermine = drBenutzer["AuchPrivateTermine"].Equals(true);

                        syncAccount.aufgabeNFOption = drBenutzer["AufgabeNFOption"].Equals(true);
                        syncAccount.aufgabeSyncModeOption = !string.IsNullOrEmpty(drBenutzer["JobSyncModeOption"].ToString()) ? (int)drBenutzer["JobSyncModeOption"] : 1;
                        syncAccount.aufgabenNurUnerledigte = drBenutzer["JobDone"].Equals(true);
                        syncAccount.noFristenSync = GlobalWork.GetBoolean(drBenutzer["NoFristenSync"]);

                        syncAccount.kontaktSyncModeOption = !string.IsNullOrEmpty(drBenutzer["KontaktSyncModeOption"].ToString()) ? (int)drBenutzer["KontaktSyncModeOption"] : 1;
                        // The active-source setting is read as text and parsed, with an empty
                        // value becoming 11; single sources are later queried from it through
                        // GetSyncActiveOptionDetail.
                        syncAccount.KontaktSyncActiveOption = Convert.ToInt32(!string.IsNullOrEmpty(drBenutzer["SyncActiveOption"].ToString()) ? drBenutzer["SyncActiveOption"].ToString() : "11");
                        syncAccount.kontaktEMailAdresseHolen = drBenutzer["EmailAdressenHolen"].Equals(true);

                        // Contact sync needs an app ID of zero or more unless DevDebug is 10 or
                        // higher; the single | evaluates both sides.
                        syncAccount.syncKontakteAvailable = (int)_syncWorker.GetSolletorAppID(BLRAGSync.SOLLETORAppName) > -1 | BLRAGSync.DevDebug >= 10;

                        // DevDebug levels 10 and 11 only add console output and beeps as progress
                        // markers.
                        if (BLRAGSync.DevDebug >= 10)
                        {
                            Console.Write("_");
                            if (BLRAGSync.DevDebug >= 11)
                            {
                                Console.Beep(300, 250);
                            }
                        }

                        #region "   ConnectionID"

                        try
                        {
                            // Credentials are set only when a connection index is stored and that
                            // connection's EWSUseImpersonate option, defaulting to "true", reads
                            // false; then the row's alternative user and the login passed through
                            // Krypt are used. Any exception here is swallowed, leaving the
                            // account's connection fields as they were.
                            if (!string.IsNullOrEmpty(drBenutzer["EWSConnectionIndex"].ToString()))
                            {
                                syncAccount.ewsConnectionID = (int)drBenutzer["EWSConnectionIndex"];
                                if (!GlobalWork.GetBoolean(GlobalWork.Options.GetOption("EWSUseImpersonate" + syncAccount.ewsConnectionID.ToString(), "true")))
                                {
                                    syncAccount.ewsUserPassword = _cryptWorker.Krypt(drBenutzer["altEXSLogin"].ToString());
                                    syncAccount.ewsUsername = drBenutzer["altEXSUser"].ToString();
                                }
                            }
                        }
                        catch { }

                        #endregion

                        // BLRAGSync.WebService is shared static state, so each pass overwrites the
                        // previous person's credentials and mailbox before GetValues connects.
                        BLRAGSync.WebService.EWSUserName = syncAccount.ewsUsername;
                        BLRAGSync.WebService.EWSUserPassword = syncAccount.ewsUserPassword;
                        BLRAGSync.WebService.TuMail = syncAccount.emailAddress;
                        BLRAGSync.WebService.GetValues(syncAccount.ewsConnectionID, false, true);
                        // The service's own connection error is logged only in impersonation mode;
                        // the row always receives the generic message with the connection index.
                        if (!BLRAGSync.WebService.ConnectionSuccessed)
                        {
                            err = SE_CRITICAL;
                            if (BLRAGSync.WebService.UseImpersonate)
                                SyncLogger.Log(null, BLRAGSync.WebService.ConnectionError);
                            syncAccount.lastBenutzerError = "Fehler bei Exchange Web Service Verbindung (" + syncAccount.ewsConnectionID.ToString() + ")!";
                        }

                        // Only a clean state so far enters the sync. Earlier lock, address or
                        // connection errors go straight to the closing log, whose duration text is
                        // then empty.
                        if (err == SE_NOERROR)
                        {
                            if (BLRAGSync.DevDebug >= 10)
                            {
                                Console.WriteLine("\nSynchronisation startet!\n");
                                if (BLRAGSync.DevDebug >= 11)
                                {
                                    Console.Beep(600, 300);
                                }
                            }
                            Stopwatch swTime = new Stopwatch();
                            swTime.Start();
                            SyncLogger.Log(syncAccount, "Synchronisation für " + syncAccount.person + " um " + System.DateTime.Now + " gestartet");
                            SyncLogger.Log(null, "Synchronisation für " + syncAccount.person + " um " + System.DateTime.Now + " gestartet");

                            if (BLRAGSync.DevDebug >= 1)
                            {
                                SyncLogger.Log(syncAccount, "Ermitteln der eingestellten Ordner für " + syncAccount.person + " in SOLLETOR App und...");
                            }
                            try
                            {
                                // Folders configured in the source app are resolved first, and
                                // Exchange folders are looked up only when that succeeded. A false
                                // result or an exception from either counts as SE_INFORMATION.
                                err = _syncWorker.GetSOLLETORSyncFolders(syncAccount, drBenutzer) ? SE_NOERROR : SE_INFORMATION;
                            }
                            catch
                            {
                                err = SE_INFORMATION;
                            }

                            if (BLRAGSync.DevDebug >= 1)
                            {
                                SyncLogger.Log(syncAccount, "... Prüfung der Erreichbarkeit für " + syncAccount.person + " unter Exchange");
                            }
                            if (err == SE_NOERROR)
                            {
                                try
                                {
                                    err = _syncWorker.GetExchangeFolders(syncAccount, drBenutzer) ? SE_NOERROR : SE_INFORMATION;
                                }
                                catch
                                {
                                    err = SE_INFORMATION;
                                }
                            }
                            // Termine synchronisieren 
                            if (syncAccount.exAppointments.valid && syncAccount.terminSyncModeOption != (int)TODOSyncMode.Deaktiviert)
                            {
                                    // The category is logged whenever its folder is valid and its
                                    // mode is active, but Synchronize runs only while err is still
                                    // SE_NOERROR, so one failed category skips all later ones.
                                    syncAccount.logSyncMode = _syncWorker.GetSyncModeLogInfo(syncAccount.terminSyncModeOption, syncAccount.terminNFOption, syncAccount.auchPrivateTermine);
                                    SyncLogger.Log(syncAccount, "Sychronisieren der Termine für " + syncAccount.person);
                                    if (err == SE_NOERROR)
                                    {
                                        try
                                        {
                                            err = syncTermine.Synchronize(syncAccount) ? SE_NOERROR : SE_INFORMATION;
                                        }
                                        catch
                                        {
                                            err = SE_INFORMATION;
                                        }
                                        if (err != SE_NOERROR)
                                        {
                                            syncAccount.lastBenutzerError = "Fehler bei Synchronisation von Terminen aufgetreten!";
                                        }
                                    }
                            }
                            else if (!syncAccount.exAppointments.valid && (syncAccount.terminSyncModeOption != (int)TODOSyncMode.Deaktiviert))
                            {
                                // An active mode with an unreachable folder is critical and
                                // overwrites lastBenutzerError from any earlier step; tasks and
                                // contacts follow the same rule.
                                err = SE_CRITICAL;
                                syncAccount.lastBenutzerError = "Synchronisationsordner für Termine konnte nicht erreicht werden!";
                            }

                            // Aufgaben synchronisieren 
                            if (syncAccount.exTasks.valid && syncAccount.aufgabeSyncModeOption != (int)TODOSyncMode.Deaktiviert)
                            {
                                    // Tasks have no private-entries switch, so false is passed for
                                    // that flag.
                                    syncAccount.logSyncMode = _syncWorker.GetSyncModeLogInfo(syncAccount.aufgabeSyncModeOption, syncAccount.aufgabeNFOption, false);
                                    SyncLogger.Log(syncAccount, "Sychronisieren der Aufgaben für " + syncAccount.person);
                                    if (err == SE_NOERROR)
                                    {
                                        try
                                        {
                                            err = syncAufgaben.Synchronize(syncAccount) ? SE_NOERROR : SE_INFORMATION;
                                        }
                                        catch
                                        {
                                            err = SE_INFORMATION;
                                        }
                                        if (err != SE_NOERROR)
                                        {
                                            syncAccount.lastBenutzerError = "Fehler bei Synchronisation von Aufgaben aufgetreten!";
                                        }
                                    }
                            }
                            else if (!syncAccount.exTasks.valid && (syncAccount.aufgabeSyncModeOption != (int)TODOSyncMode.Deaktiviert))
                            {
                                err = SE_CRITICAL;
                                syncAccount.lastBenutzerError = "Synchronisationsordner für Aufgaben konnte nicht erreicht werden!";
                            }

                            // Fristen synchronisieren
                            if (syncAccount.exTasks.valid && (syncAccount.aufgabeSyncModeOption == (int)TODOSyncMode.Einweg || syncAccount.aufgabeSyncModeOption == (int)TODOSyncMode.Zweiweg) && !syncAccount.noFristenSync && BLRAGSync.ExistTableFristen)
                            {
                                // Fristen run only with a valid task folder, a task mode of Einweg
                                // or Zweiweg, the person's NoFristenSync flag off and the Fristen
                                // table present. They have no unreachable-folder branch of their
                                // own, and they are logged under the fixed tag "(CX)".
                                syncAccount.logSyncMode = "(CX)";
                                SyncLogger.Log(syncAccount, "Schreiben der Fristen in Exchange für " + syncAccount.person);
                                if (err == SE_NOERROR)
                                {
                                    try
                                    {
                                        err = syncFristen.Synchronize(syncAccount) ? SE_NOERROR : SE_INFORMATION;
                                    }
                                    catch
                                    {
                                        err = SE_INFORMATION;
                                    }
                                    if (err != SE_NOERROR)
                                    {
                                        syncAccount.lastBenutzerError = "Fehler bei Schreiben der Fristen aufgetreten!";
                                    }
                                }
                            }

                            // Kontakte synchronisieren
                            if (syncAccount.exContacts.valid && syncAccount.kontaktSyncModeOption != (int)TODOSyncMode.Deaktiviert && syncAccount.syncKontakteAvailable)
                            {
                                    // The contact log info adds option detail 0 of the
                                    // active-source setting.
                                    syncAccount.logSyncMode = _syncWorker.GetSyncModeLogInfo(syncAccount.kontaktSyncModeOption, false, false, _syncWorker.GetSyncActiveOptionDetail(syncAccount.KontaktSyncActiveOption, 0));
                                    SyncLogger.Log(syncAccount, "Sychronisieren der Kontakte (nur aus SOLLETOR App in Exchange) für " + syncAccount.person);
                                    if (err == SE_NOERROR)
                                    {
                                        ServerInfo syncSOLLETORServerInfo = BLRAGSync.SOLLETORApp;
                                        // The app ID chooses the source tables for Exchange
                                        // contacts. One ID runs up to four tables, two IDs share a
                                        // branch with two tables, and any other ID syncs
                                        // TableNames.Adressen alone.
                                        BLSolletorApp solletorAppID = _syncWorker.GetSolletorAppID(BLRAGSync.SOLLETORAppName);
                                        // A failing contact source stops the remaining ones, so
                                        // err keeps the failure.
                                        if (solletorAppID == BLSolletorApp.SOLLETOR32)
                                        {
                                            // Each source runs only when GetSyncActiveOptionDetail
                                            // reports its flag in KontaktSyncActiveOption; every
                                            // source after the first also requires err to be
                                            // clean.
                                            if (_syncWorker.GetSyncActiveOptionDetail(syncAccount.KontaktSyncActiveOption, (int)SyncActiveOptions.Kunden) > 0)
                                            {
                                                try
                                                {
                                                    err = syncKontakte.Synchronize(solletorAppID, syncAccount, syncSOLLETORServerInfo, TableNames.SOLLETORKunden) ? SE_NOERROR : SE_INFORMATION;
                                                }
                                                catch
                                                {
                                                    err = SE_INFORMATION;
                                                }
                                                if (err != SE_NOERROR)
                                                {
                                                    syncAccount.lastBenutzerError = "Fehler bei Synchronisation von Kunden aufgetreten!";
                                                }
                                            }
                                            if (err == SE_NOERROR && _syncWorker.GetSyncActiveOptionDetail(syncAccount.KontaktSyncActiveOption, (int)SyncActiveOptions.Interessenten) > 0)
                                            {
                                                try
                                                {
                                                    err = syncKontakte.Synchronize(solletorAppID, syncAccount, syncSOLLETORServerInfo, TableNames.Interessenten) ? SE_NOERROR : SE_INFORMATION;
                                                }
                                                catch
                                                {
                                                    err = SE_INFORMATION;
                                                }
                                                if (err != SE_NOERROR)
                                                {
                                                    syncAccount.lastBenutzerError = "Fehler bei Synchronisation von Interessenten aufgetreten!";
                                                }
                                            }
                                            if (err == SE_NOERROR && _syncWorker.GetSyncActiveOptionDetail(syncAccount.KontaktSyncActiveOption, (int)SyncActiveOptions.Haendler) > 0)
                                            {
                                                try
                                                {
                                                    err = syncKontakte.Synchronize(solletorAppID, syncAccount, syncSOLLETORServerInfo, TableNames.Haendler) ? SE_NOERROR : SE_INFORMATION;
                                                }
                                                catch
                                                {
                                                    err = SE_INFORMATION;
                                                }
                                                if (err != SE_NOERROR)
                                                {
                                                    syncAccount.lastBenutzerError = "Fehler bei Synchronisation von Händlern aufgetreten!";
                                                }
                                            }
                                            if (err == SE_NOERROR && _syncWorker.GetSyncActiveOptionDetail(syncAccount.KontaktSyncActiveOption, (int)SyncActiveOptions.Adressen) > 0)
                                            {
                                                try
                                                {
                                                    err = syncKontakte.Synchronize(solletorAppID, syncAccount, syncSOLLETORServerInfo, TableNames.Adressen) ? SE_NOERROR : SE_INFORMATION;
                                                }
                                                catch
                                                {
                                                    err = SE_INFORMATION;
                                                }
                                                if (err != SE_NOERROR)
                                                {
                                                    syncAccount.lastBenutzerError = "Fehler bei Synchronisation von Adressen aufgetreten!";
                                                }
                                            }
                                        }
                                        else if (solletorAppID == BLSolletorApp.WinEVVIREN | solletorAppID == BLSolletorApp.InsoEVVIREN)
                                        {
                                            // InsoEVVIREN
                                            if (_syncWorker.GetSyncActiveOptionDetail(syncAccount.KontaktSyncActiveOption, (int)SyncActiveOptions.Kontakt) > 0)
                                            {
                                                try
                                                {
                                                    // This branch uses TableNames.Adressen gated by the
                                                    // Kontakt flag and TableNames.Anwaelte gated by the
                                                    // HKontakt flag; both failures share one message.
                                                    err = syncKontakte.Synchronize(solletorAppID, syncAccount, syncSOLLETORServerInfo, TableNames.Adressen) ? SE_NOERROR : SE_INFORMATION;
                                                }
                                                catch
                                                {
                                                    err = SE_INFORMATION;
                                                }
                                                if (err != SE_NOERROR)
                                                {
                                                    syncAccount.lastBenutzerError = "Fehler bei Synchronisation von Kontakten aufgetreten!";
                                                }
                                            }
                                            if (err == SE_NOERROR && _syncWorker.GetSyncActiveOptionDetail(syncAccount.KontaktSyncActiveOption, (int)SyncActiveOptions.HKontakt) > 0)
                                            {
                                                try
                                                {
                                                    err = syncKontakte.Synchronize(solletorAppID, syncAccount, syncSOLLETORServerInfo, TableNames.Anwaelte) ? SE_NOERROR : SE_INFORMATION;
                                                }
                                                catch
                                                {
                                                    err = SE_INFORMATION;
                                                }
                                                if (err != SE_NOERROR)
                                                {
                                                    syncAccount.lastBenutzerError = "Fehler bei Synchronisation von Kontakten aufgetreten!";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                // Here the source flags are not consulted, and
                                                // Adressen is synced directly.
                                                err = syncKontakte.Synchronize(solletorAppID, syncAccount, syncSOLLETORServerInfo, TableNames.Adressen) ? SE_NOERROR : SE_INFORMATION;
                                            }
                                            catch
                                            {
                                                err = SE_INFORMATION;
                                            }
                                            if (err != SE_NOERROR)
                                            {
                                                syncAccount.lastBenutzerError = "Fehler bei Synchronisation von Kontakten aufgetreten!";
                                            }
                                        }
                                    }
                            }
                            else if (!syncAccount.exContacts.valid && (syncAccount.kontaktSyncModeOption != (int)TODOSyncMode.Deaktiviert))
                            {
                                // The same rule as for appointments and tasks: an active contact
                                // mode with an unreachable folder is critical.
                                err = SE_CRITICAL;
                                syncAccount.lastBenutzerError = "Synchronisationsordner für Kontakte konnte nicht erreicht werden!";
                            }

                            // Synchronisationsdauer ermitteln und in Datatabelle ablegen
                            syncAccount.logSyncMode = string.Empty;

                            // Elapsed covers the folder lookups and all categories, not the
                            // connection set-up that ran before the stopwatch started.
                            swTime.Stop();
                            ts = swTime.Elapsed;

                            string xString = new string('*', 100);
                            // Durations of a second or more print as hours:minutes:seconds, e.g.
                            // 75.4 s gives 00:01:15; shorter ones print milliseconds, e.g. 0.35 s
                            // gives 350. ts.Hours leaves out whole days.
                            if (ts.TotalSeconds >= 1)
                            {
                                infoText = String.Format("\t\tDauer der Synchronisation: {0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
                            }
                            else
                            {
                                infoText = String.Format("\t\tDauer der Synchronisation: {0:00} Millisekunden", ts.Milliseconds);
                            }
                            // The duration text is framed by two lines of 100 asterisks for the
                            // end-of-sync log entries.
                            infoText = "\n" + xString + "\n" + infoText + "\n" + xString + "\n";
                        }
                        // Both outcomes are logged twice, once against the account and once with a
                        // null account; only the account entry of an abort is marked as a warning.
                        if (err == SE_NOERROR)
                        {
                            SyncLogger.Log(syncAccount, "Synchronisation für " + syncAccount.person + " um " + System.DateTime.Now + " beendet" + infoText);
                            SyncLogger.Log(null, "Synchronisation für " + syncAccount.person + " um " + System.DateTime.Now + " beendet" + infoText);
                        }
                        else
                        {
                            SyncLogger.Log(syncAccount, "Synchronisation für " + syncAccount.person + " um " + System.DateTime.Now + " abgebrochen\n" + syncAccount.lastBenutzerError + infoText, EventLogEntryType.Warning);
                            SyncLogger.Log(null, "Synchronisation für " + syncAccount.person + " um " + System.DateTime.Now + " abgebrochen\n" + syncAccount.lastBenutzerError + infoText);
                        }
                    }
                    drBenutzer.BeginEdit();
                    // A contact mode of 4 or more is stored back reduced by 4, e.g. 6 is saved as
                    // "2", so the next pass reads the reduced value.
                    if (syncAccount.kontaktSyncModeOption >= 4)
                    {
                        drBenutzer["KontaktSyncModeOption"] = ( syncAccount.kontaktSyncModeOption - 4 ).ToString();
                    }
                    if (err == SE_NOERROR)
                    {
                        if (!BLRAGSync.StopService)
                        {
                            // LastSync is the start of the sync, now minus elapsed, and NextSync
                            // is now plus the interval. E.g. finishing at 10:00:30 after 30 s with
                            // interval 15 gives LastSync 10:00:00 and NextSync 10:15:30. Neither
                            // changes on error or while the service is stopping.
                            drBenutzer["LastSync"] = DateTime.Now.AddTicks(ts.Ticks * -1).ToString("dd.MM.yyyy HH:mm:ss");
                            drBenutzer["NextSync"] = DateTime.Now.AddMinutes(syncAccount.syncInterval).ToString("dd.MM.yyyy HH:mm:ss");
                        }
                    }
                    // Folder columns are updated only for categories whose Exchange folder
                    // resolved as valid.
                    if (syncAccount.exAppointments.valid)
                    {
                        // Names compare ordinally, so a change of letter case alone counts as a
                        // new folder. With sameLast the new name is also mirrored into
                        // LastKalenderFolder. Without it, the three Last columns copy the current
                        // ones, whose folder name already holds the new value.
                        if (!syncAccount.exAppointments.name.Equals(drBenutzer["KalenderFolder"].ToString(), StringComparison.Ordinal))
                        {
                            drBenutzer["KalenderFolder"] = syncAccount.exAppointments.name;
                            if (syncAccount.exAppointments.sameLast)
                                drBenutzer["LastKalenderFolder"] = syncAccount.exAppointments.name;
                        }
                        if (!syncAccount.exAppointments.sameLast)
                        {
                            drBenutzer["LastKalenderFolder"] = drBenutzer["KalenderFolder"];
                            drBenutzer["LastKalenderStoreID"] = drBenutzer["KalenderStoreID"];
                            drBenutzer["LastKalenderEntryID"] = drBenutzer["KalenderEntryID"];
                        }
                    }
                    if (syncAccount.exTasks.valid)
                    {
                        // Same folder bookkeeping as for appointments, on the task columns.
                        if (!syncAccount.exTasks.name.Equals(drBenutzer["JobFolder"].ToString(), StringComparison.Ordinal))
                        {
                            drBenutzer["JobFolder"] = syncAccount.exTasks.name;
                            if (syncAccount.exTasks.sameLast)
                                drBenutzer["LastJobFolder"] = syncAccount.exTasks.name;
                        }
                        if (!syncAccount.exTasks.sameLast)
                        {
                            drBenutzer["LastJobFolder"] = drBenutzer["JobFolder"];
                            drBenutzer["LastJobStoreID"] = drBenutzer["JobStoreID"];
                            drBenutzer["LastJobEntryID"] = drBenutzer["JobEntryID"];
                        }
                    }
                    if (syncAccount.exContacts.valid)
                    {
                        // Same folder bookkeeping as for appointments, on the contact columns.
                        if (!syncAccount.exContacts.name.Equals(drBenutzer["KontaktFolder"].ToString(), StringComparison.Ordinal))
                        {
                            drBenutzer["KontaktFolder"] = syncAccount.exContacts.name;
                            if (syncAccount.exContacts.sameLast)
                                drBenutzer["LastKontaktFolder"] = syncAccount.exContacts.name;
                        }
                        if (!syncAccount.exContacts.sameLast)
                        {
                            drBenutzer["LastKontaktFolder"] = drBenutzer["KontaktFolder"];
                            drBenutzer["LastKontaktStoreID"] = drBenutzer["KontaktStoreID"];
                            drBenutzer["LastKontaktEntryID"] = drBenutzer["KontaktEntryID"];
                        }
                    }

                    // Fehler melden, wenn vorhanden; NextSync abhängig
                    // vom Fehlerzähler verzögern { Math.Min(5 * (counter/10 +1),60) }
                    bool syncErrorSuperImportant = false;
                    // The delay grows by 5 minutes for every 10 consecutive errors and is capped
                    // at 60: counts 1 to 9 give 5, 25 gives 15, 115 gives 60, and 200 would give
                    // 105 but is held at 60. The schedule update above ran only without error, so
                    // this NextSync is the only one written here.
                    if (err > 0)
                    {
                        int iErrCount;
                        // A missing or unparsable counter restarts at 1.
                        if (int.TryParse(drBenutzer["SyncErrCounter"].ToString(), out iErrCount))
                        {
                            iErrCount++;
                        }
                        else
                        {
                            iErrCount = 1;
                        }
                        int iDelayMinutes = 5 * ((iErrCount / 10) + 1);
                        iDelayMinutes = Math.Min(iDelayMinutes, 60);    // jede Stunde nachfragen
                        drBenutzer["NextSync"] = DateTime.Now.AddMinutes(iDelayMinutes);

                        // This is computed before SyncError is overwritten. A notification is
                        // wanted when SyncNow was set, or when the error text changed and the
                        // count is a multiple of 10 above 1, e.g. the 20th consecutive error with
                        // a new message.
                        syncErrorSuperImportant = _syncWorker.GetBoolean(drBenutzer["SyncNow"]) || (!drBenutzer["SyncError"].ToString().Equals(syncAccount.lastBenutzerError) && (iErrCount > 1 && (iErrCount % 10) == 0));

                        drBenutzer["SyncError"] = syncAccount.lastBenutzerError;
                        try
                        {
                            // A failure to set the counter column is ignored, so the rest of the
                            // row is still saved.
                            drBenutzer["SyncErrCounter"] = iErrCount;
                        }
                        catch
                        {
                            // für nächstes Upgrade in EVVIREN-Datenbank....
                        }
                    }
                    else
                    {
                        // A clean pass clears both the error text and the counter, so the next
                        // error starts again at a 5-minute delay.
                        drBenutzer["SyncError"] = string.Empty;
                        try
                        {
                            drBenutzer["SyncErrCounter"] = 0;
                        }
                        catch
                        {
                            // für nächstes Upgrade in EVVIREN-Datenbank....
                        }
                    }

                    drBenutzer["SyncError"] = (err > SE_NOERROR) ? syncAccount.lastBenutzerError : string.Empty;
                    // SyncExchange is set and SyncNow cleared on every path, so a manual sync
                    // request is used up even when the pass fails.
                    drBenutzer["SyncExchange"] = true;
                    drBenutzer["SyncNow"] = false;
                    drBenutzer.EndEdit();

                    if (_dsBenutzer.HasChanges())
                    {
                        // Only SE_CRITICAL reaches the person as an internal message, and only
                        // when flagged important above and the person is not a debug user.
                        if (err > SE_INFORMATION && syncErrorSuperImportant && !_syncWorker.GetActDebugUser(syncAccount.person))
                        {
                            BLSystemMessage ibMessage = new BLSystemMessage();
                            ibMessage.Msg.Message = "SOLLETOR SyncX - Fehler:" + Environment.NewLine + syncAccount.lastBenutzerError + Environment.NewLine + "Sollte dieser Fehler erneut auftreten, so verständigen Sie bitte Ihren Administrator!";
                            if (ibMessage.Msg.Message.Length > 200)
                            {
                                // Messages longer than 200 characters are cut to 197 plus "...",
                                // giving exactly 200.
                                ibMessage.Msg.Message = ibMessage.Msg.Message.Remove(197) + "...";
                            }
                            SyncLogger.Log(syncAccount, ibMessage.Msg.Message, EventLogEntryType.Error);
                            ibMessage.Msg.Sender = "*RSE";
                            ibMessage.Msg.InfoArt = (int)InfoArt.SyncError;
                            ibMessage.Msg.Reciever = syncAccount.person;
                            ibMessage.SendInternalMessage(ibMessage.Msg);
                        }
                        // All edits of this pass, including schedule, folder and error columns,
                        // are written back in one call with the DataSet kept in _dsBenutzer.
                        DAOutlookSyncro.Select(SqlEnum.Scheme, _dsBenutzer, false);
                    }
                }
            }
            catch (Exception ex)
            {
                string lastUserError = string.Empty;
                if (syncAccount != null)
                {
                    lastUserError = syncAccount.lastBenutzerError; ;
                }
                // An exception raised before the write-back leaves the row unsaved, so its
                // NextSync and error columns stay as they were; the log carries the last
                // per-person error text.
                SyncLogger.Log(null, "[GetSyncUsers]", ex, "\n" + lastUserError, EventLogEntryType.FailureAudit);
            }

            // Runs after both the try and the catch, so the active person is cleared whatever the
            // outcome.
            _syncWorker.SetActSyncUser("");

            syncAccount = null;
            drBenutzer = null;
            syncTermine = null;
            syncAufgaben = null;
            syncFristen = null;
            syncKontakte = null;

            // The heartbeat advances after every pass, also a failed one, and becomes the
            // reference for the next SetSyncNeeded query.
            Shared.BL.SOLLETOR.GlobalVar.HeartBeat = DateTime.Now.ToLocalTime();
            return retValue;
        }

        /// <summary>
        /// Registered in Execute on the run's cancellation token. It logs the active users out and
        /// sets StopService, which keeps a running GetSyncUsers from advancing LastSync and
        /// NextSync; nothing in this class resets StopService.
        /// </summary>
        public void Interrupt()
        {
            BLRAGSync.ActiveUsers.LogOut();

            BLRAGSync.StopService = true;
            SyncLogger.Log(null, "Dienst wurde gestoppt", EventLogEntryType.Information);
        }

        /// <summary>
        /// One scheduled run initializes once, then either rests in the quiet window, reports an
        /// unreachable configuration database, or syncs one person. All work is synchronous, and
        /// the returned task is already complete.
        /// </summary>
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            bool tableIsOK = true;
            // Quartz 3 meldet Unterbrechung und Shutdown über das Token des Laufs
            CancellationTokenRegistration interruptRegistration = context.CancellationToken.Register(Interrupt);

            // Initialization runs while InitFinished is false and the "bin" option can be read, so
            // a failed options lookup postpones it to a later run.
            if (!BLRAGSync.InitFinished && !String.IsNullOrEmpty(GlobalWork.Options.GetOption("bin")))
            {
                GlobalWork.Init();
                BLRAGSync.GetSleepTimes();
                BLRAGSync.DevDebug = Convert.ToInt32(GlobalWork.Options.GetOption( "DevDebug", "0" ) );
                BLRAGSync.InHouse = Convert.ToInt32( GlobalWork.Options.GetOption( "InHouse", "0" ) );

                BLRAGSync.BinOption = GlobalWork.Options.GetOption("bin", GlobalVar.AppInfo.ExePath);
                _syncWorker.LoadSolletorAppInfo();
                GlobalWork.GetServerSetting(BLRAGSync.SOLLETORApp);
                GlobalWork.GetServerSetting(BLRAGSync.SOLLETORAppSecond);

                // The app ID decides which server info the data layer uses; the combined name
                // string also assigns the second server to the other app.
                switch (_syncWorker.GetSolletorAppID(BLRAGSync.SOLLETORAppName))
                {
                    case BLSolletorApp.WinEVVIREN:
                        DAServerInfo.WinEvvirenServerInfo = BLRAGSync.SOLLETORApp;
                        if (BLRAGSync.SOLLETORAppName.Equals("WinEVVIREN / InsoEVVIREN"))
                        {
                            DAServerInfo.InsoEvvirenServerInfo = BLRAGSync.SOLLETORAppSecond;
                        }
                        break;
                    case BLSolletorApp.InsoEVVIREN:
                        DAServerInfo.InsoEvvirenServerInfo = BLRAGSync.SOLLETORApp;
                        break;
                    case BLSolletorApp.SOLLETOR32:
                        DAServerInfo.SOLLETOR32ServerInfo = BLRAGSync.SOLLETORApp;
                        break;
                }

                // SolletorSyncExchange-Tabellen überprüfen
                BLRAGSync.CheckTableExists( DAServerInfo.SolletorSharedServerInfo, DASolletorSharedTables.BeTb.ToString( ), ref tableIsOK );
                BLRAGSync.CheckTableExists( DAServerInfo.SolletorSharedServerInfo, DASolletorSharedTables.OutlookSyncro.ToString( ), ref tableIsOK );

                _syncWorker.LoadSolletorAppClasses();
                // The non-short-circuit & evaluates both operands; app tables are checked only
                // when the app uses data and has a name. Inside, && binds tighter than ||, so the
                // combined-name tests skip the UseData test that this outer guard already ensures.
                if (BLRAGSync.SOLLETORAppUseData & !string.IsNullOrEmpty(BLRAGSync.SOLLETORAppName))
                {
                    // SOLLETORAdama-Tabellen überprüfen
                    if (BLRAGSync.SOLLETORAppUseData && BLRAGSync.SOLLETORAppName.Equals(BLSolletorApp.WinEVVIREN.ToString()) ||
                        BLRAGSync.SOLLETORAppName.Equals("WinEVVIREN / InsoEVVIREN"))
                    {
                        BLRAGSync.CheckTableExists(DAServerInfo.WinEvvirenServerInfo, DAWinEvvirenTables.Termine.ToString(), ref tableIsOK);
                    }
                    if (BLRAGSync.SOLLETORAppUseData && BLRAGSync.SOLLETORAppName.Equals(BLSolletorApp.InsoEVVIREN.ToString()) ||
                        BLRAGSync.SOLLETORAppName.Equals("WinEVVIREN / InsoEVVIREN"))
                    {
                        BLRAGSync.CheckTableExists(DAServerInfo.InsoEvvirenServerInfo, DAInsoEvvirenTables.Outlook.ToString(), ref tableIsOK);
                        BLRAGSync.CheckTableExists(DAServerInfo.SolletorSharedServerInfo, DASolletorSharedTables.P.ToString(), ref tableIsOK);
                    }

                    // SOLLETOR32-Tabellen überprüfen
                    if (BLRAGSync.SOLLETORAppUseData && BLRAGSync.SOLLETORAppName.Equals(BLSolletorApp.SOLLETOR32.ToString()))
                    {
                        BLRAGSync.CheckTableExists(DAServerInfo.SOLLETOR32ServerInfo, DARAG32.DASolletor32Tables.K.ToString(), ref tableIsOK);
                        BLRAGSync.CheckTableExists(DAServerInfo.SOLLETOR32ServerInfo, DARAG32.DASolletor32Tables.Kx.ToString(), ref tableIsOK);
                        BLRAGSync.CheckTableExists(DAServerInfo.SOLLETOR32ServerInfo, DARAG32.DASolletor32Tables.I.ToString(), ref tableIsOK);
                        BLRAGSync.CheckTableExists(DAServerInfo.SOLLETOR32ServerInfo, DARAG32.DASolletor32Tables.Ix.ToString(), ref tableIsOK);
                        BLRAGSync.CheckTableExists(DAServerInfo.SOLLETOR32ServerInfo, DARAG32.DASolletor32Tables.H.ToString(), ref tableIsOK);
                        BLRAGSync.CheckTableExists(DAServerInfo.SOLLETOR32ServerInfo, DARAG32.DASolletor32Tables.Hx.ToString(), ref tableIsOK);
                    }
                }
                // Set after all checks, so the block does not repeat on later runs until the
                // unreachable-database branch clears the flag.
                BLRAGSync.InitFinished = true;

                SyncLogger.Log(null, "SOLLETOR SyncX Re-/Initialisierung abgeschlossen.", EventLogEntryType.Information);
            }

            // In the quiet window the run does nothing, not even the options check; CheckSleepTime
            // has already logged the window.
            if (CheckSleepTime( ) )
            {
                // ein wenig Zeit lassen.....
            }
            else if (String.IsNullOrEmpty(GlobalWork.Options.GetOption("bin")))
            {
                // Resetting InitFinished makes a later run repeat initialization once the options
                // can be read again.
                SyncLogger.Log(null, "Datenbank RacSys nicht erreichbar", EventLogEntryType.Warning);
                BLRAGSync.InitFinished = false;
            }
            else
            {
                // The long-subject check runs only while LongSubjectSupported has no value, so it
                // is not repeated once a result is stored.
                if (!BLRAGSync.LongSubjectSupported.HasValue)
                {
                    BLRAGSync.CheckLongSubjectSupported( );
                }

                GetSyncUsers();
            }
            // Disposing the registration stops a later cancellation of this token from calling
            // Interrupt after the run has ended.
            interruptRegistration.Dispose();
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion


    }
}
