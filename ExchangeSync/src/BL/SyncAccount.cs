/*
 * Holds one user's Exchange sync settings and working data. It covers identity and EWS login
 * values, per-type sync options for appointments, tasks and contacts, and the Entrys collections
 * and DataSets that carry SOLLETOR and Exchange items during a run. The constructor gives every
 * string, flag, option and Entrys field a defined starting value, so none of them is null. The
 * four DataSets are the exception and stay null until something assigns them.
 */
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;
using ExchangeSync.BL;
using Shared.DA.Common.BrataVel;
using System;
using System.Data;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Shared.BL.Common;
using BrataVel.Shared;

namespace ExchangeSync.BL
{
    public class SyncAccount
    {
        public string person;
        public string personSync;
        public string emailAddress;
        public string logSyncMode;
        public bool syncExchange;
        public string ewsUserPassword;
        public string ewsUsername;
        public int ewsConnectionID;
        public DateTime lastSync;
        public int syncInterval;
        public bool solletorAppWins;
        public int terminSyncModeOption;
        public bool terminNFOption;
        public bool auchPrivateTermine;
        public int aufgabeSyncModeOption;
        public bool aufgabeNFOption;
        public bool aufgabenNurUnerledigte;
        public bool noFristenSync;
        public int kontaktSyncModeOption;
        public int KontaktSyncActiveOption;
        public bool kontaktEMailAdresseHolen;
        public bool syncKontakteAvailable;
        public string lastBenutzerError;
        public FolderId userRootId;
        public Entrys solletorTermine;
        public Entrys solletorJobs;
        public Entrys solletorAdressen;
        public Entrys exMails;
        public Entrys exAppointments;
        public Entrys exTasks;
        public Entrys exContacts;
        public DataSet dsJobs;
        public DataSet dsFristen;
        public DataSet dsTermine;
        public DataSet dsKontakte;

        #region SyncAccount
        public SyncAccount()
        {
            person = string.Empty;
            personSync = string.Empty;
            emailAddress = string.Empty;
            logSyncMode = string.Empty;
            syncExchange = false;
            ewsUserPassword = string.Empty;
            ewsUsername = string.Empty;
            ewsConnectionID = 0;
            // lastSync starts at the current UTC time, not at DateTime.MinValue.
            lastSync = DateTime.UtcNow;
            syncInterval = 0;
            // solletorAppWins starts true, and the appointment, task and contact sync mode options
            // all start at 1.
            solletorAppWins = true;
            terminSyncModeOption = 1;
            terminNFOption = false;
            auchPrivateTermine = false;
            aufgabeSyncModeOption = 1;
            aufgabeNFOption = false;
            aufgabenNurUnerledigte = false;
            noFristenSync = false;
            kontaktSyncModeOption = 1;
            KontaktSyncActiveOption = 11;
            kontaktEMailAdresseHolen = false;
            syncKontakteAvailable = false;
            lastBenutzerError = string.Empty;
            // Assigned from the string "0" through FolderId's implicit conversion from a string
            // id, so userRootId is never null after construction.
            userRootId = "0";
            solletorTermine = new Entrys();
            solletorJobs = new Entrys();
            solletorAdressen = new Entrys();
			exMails = new Entrys();
            exAppointments = new Entrys();
            exTasks = new Entrys();
            exContacts = new Entrys();
            // The four DataSets stay null until assigned, so code that reads them, such as the
            // lookups in TSyncTermin that use dsTermine, depends on their being loaded first.
            dsJobs = null;
            dsFristen = null;
            dsTermine = null;
            dsKontakte = null;
        }
        #endregion
    }
}
