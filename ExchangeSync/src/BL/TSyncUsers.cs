/*
 * Loads the users to be synchronised into a DataSet through DAOutlookSyncro and carries the
 * display metadata for that table. ShowColumns lists the ten column names to show, and
 * ColumnLabels holds their German captions in the same order, so index 6 pairs "syncerrcounter"
 * with "(F)". The three entry ID strings are plain holders that start empty.
 */
using Shared.BL.SOLLETOR;

using Shared.DA.Common;
using Shared.DA.Evviren;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ExchangeSync.BL
{
    public class TSyncUsers
    {
        #region Properties
        public string AssignmentEntryID
        {
            get { return assignmentEntryID; }
            set { assignmentEntryID = value; }
        }
        public string CalendarEntryID
        {
            get { return calendarEntryID; }
            set { calendarEntryID = value; }
        }
        public String[] ColumnLabels
        {
            get { return columnLabels; }
        }
        public string ContaktsEntryID
        {
            get { return contaktsEntryID; }
            set { contaktsEntryID = value; }
        }

        /// <summary>
        /// ist die Liste der Namen die Verfügbar sind, und Angezeigt werden sollen
        /// </summary>
        public List<string> ShowColumns
        {
            get { return showColumns; }
        }


        public DataSet SyncUserDataSet
        {
            get { return syncUserDataSet; }
        }
        #endregion Properties
        #region Fields
        /// <summary>
        /// Null until LoadSyncUsers succeeds.
        /// </summary>
        DataSet syncUserDataSet = null;
        private List<string> showColumns = new List<string>()
            {
                "person",
                "email",
                "kalenderfolder",
                "jobfolder",
                "kontaktfolder",
                "syncinterval",
                "syncerrcounter",
                "syncerror",
                "lastsync",
                "syncnow"
            };
        string calendarEntryID = "";
        string assignmentEntryID = "";
        string contaktsEntryID = "";
        /// <summary>
        /// Must stay the same length and order as showColumns, because captions are matched to
        /// columns by position.
        /// </summary>
        private String[] columnLabels = new String[] 
            {
                "Person", 
                "Postfach", 
                "Kalender Ordner", 
                "Aufgaben Ordner", 
                "Kontakt Ordner", 
                "Intervall [m]", 
                "(F)", 
                "Fehler/Hinweis", 
                "Letzte Synchronisierung", 
                "Synchronisierung anstossen"
            };
        #endregion Fields
        public TSyncUsers() : base() 
        {
            
        }

        /// <summary>
        /// Any exception is swallowed and reported only as false; the previous DataSet, or null, is
        /// kept because the assignment never happens.
        /// </summary>
        public bool LoadSyncUsers(bool ShowOutlookAccounts = false)
        {
            bool isOk = true;
            try
            {
                // Selects all rows with no filter value and passes ShowOutlookAccounts through
                // unchanged.
                syncUserDataSet = DAOutlookSyncro.Select(SqlEnum.ALL, null, ShowOutlookAccounts);
            }
            catch
            {
                isOk = false;
            }
            return isOk;
        }
    }
}
