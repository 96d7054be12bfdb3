using System;

using System.ServiceProcess;
using System.Diagnostics;

namespace BrataVel.Shared
{
    /// <summary>
    /// Basisklasse für Valrarix Dienste, i.e. von 'System.ServiceProcess.ServiceBase' abgelitteten Klassen
    /// </summary>
    public class BrataVelBase : ServiceBase
    {
        ServiceWorker worker;

        global::Shared.BL.SOLLETOR.BLAktiveUsers ActiveUsers = new global::Shared.BL.SOLLETOR.BLAktiveUsers();


        /// <summary>
        /// All start work happens here, not in OnStart: creating the service object starts the
        /// scheduler, runs Init and signs in.
        /// </summary>
        public BrataVelBase( ServiceWorker worker)
        {
            // This is set before the worker starts, so sign-in and jobs see this value.
            global::Shared.BL.SOLLETOR.GlobalVar.LoggedUserInfo.Kuerzel = "*RSE";
            this.worker = worker;
            InitializeComponent();
            ServiceName = worker.ServiceName;
            try
            {
                // Log and source must match the installer. Writing fails if the source was never
                // registered.
                EventLog.Log = "Valrarix AG";
                EventLog.Source = ServiceName;
                worker.EvtLog = EventLog;


                // The scheduler is already running when Init registers jobs, so they are scheduled
                // right away.
                worker.StartAsync();
                worker.Init();
                ActiveUsers.LogIn();

            }
            catch (Exception ex)
            {
                // Das Event-Log kann ausfallen wenn die Eventsource nicht angelegt ist. Da es eine Admin Operation ist
                // kann das bei 1st run passieren und wird hier ignoriert
                try { EventLog.WriteEntry(ex.ToString(), EventLogEntryType.Error); }
                catch (Exception) { }
            }

        }

        protected override void OnStop()
        {
            try
            {
                EventLog.WriteEntry("Dienst wurde beendet", EventLogEntryType.Information);
                // OnStop blocks until Shutdown(true) has waited for the running job to finish.
                ActiveUsers.LogOut();
                worker.Shutdown();
            }
            catch (Exception ex)
            {
                try { EventLog.WriteEntry(ex.ToString(), EventLogEntryType.Error); }
                catch (Exception) { }
            }
            
            base.OnStop();
        }

        /// <summary>
        /// Pause only puts the scheduler on standby. A running job continues and the user stays
        /// signed in.
        /// </summary>
        protected override void OnPause()
        {
            EventLog.WriteEntry("Dienst wurde gestoppt", EventLogEntryType.Information);

            worker.Stop();
            base.OnPause();
        }
        protected override void OnContinue()
        {
            EventLog.WriteEntry("Dienst wurde fortgeführt", EventLogEntryType.Information);

            worker.StartAsync();
            base.OnContinue();
        }
        /// <summary>
        /// This only signs out. The scheduler is not shut down here.
        /// </summary>
        protected override void OnShutdown()
        {
            try
            {
                EventLog.WriteEntry("Dienst wurde beendet", EventLogEntryType.Information);
                ActiveUsers.LogOut();
            }
            catch (Exception ex)
            {
                try { EventLog.WriteEntry(ex.ToString(), EventLogEntryType.Error); }
                catch (Exception) { }
            }
            base.OnShutdown();
        }




        /// <summary>
        /// With AutoLog off, ServiceBase writes no start or stop entries of its own; this class
        /// writes them itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoLog = false;
            // OnPause/OnContinue and OnShutdown are only called when the service accepts them.
            this.CanPauseAndContinue = true;
            this.CanShutdown = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
    }


}
