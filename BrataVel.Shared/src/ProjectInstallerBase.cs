using System.Collections.Generic;

using System.ComponentModel;
using System.Diagnostics;
using System.Configuration.Install;
using System.ServiceProcess;


namespace BrataVel.Shared
{
    [RunInstaller(true)]
    public abstract class ProjectInstallerBase : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Diese Methode muss den ServicenNamen definieren
        /// </summary>
        protected abstract void Init();

        EventLogInstaller solletorEventLogInstaller;

        public ProjectInstallerBase()
        {
            InitializeComponent();
            // Init must run after InitializeComponent, which creates serviceInstaller1, and before
            // ServiceName is read below for the event source.
            Init();
            EventLogInstaller e = null;
            // ServiceInstaller brings its own event log installer. Only the first one found is
            // removed, so the source is registered once, in the shared log.
            foreach (Installer i in serviceInstaller1.Installers)
            {
                if (i is EventLogInstaller)
                {
                    e = (EventLogInstaller)i;
                    break;
                }
            }
            if (e != null)
            {
                // Wenn ein Eventlog.Installer vorhanden ist, wird er durch einen Valrarix geloggt Installer ersetzt
                serviceInstaller1.Installers.Remove(e);
            }
            solletorEventLogInstaller = new EventLogInstaller();
            // The source equals the service name, matching what BrataVelBase sets on EventLog.
            // If they differ, writing entries fails at run time.
            solletorEventLogInstaller.Source = serviceInstaller1.ServiceName;
            solletorEventLogInstaller.Log = "Valrarix AG";
            serviceInstaller1.Installers.Add(solletorEventLogInstaller);
        }

        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected ServiceProcessInstaller serviceProcessInstaller1;
        protected ServiceInstaller serviceInstaller1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();

            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.Description = "Beschreibung Dienst";
            this.serviceInstaller1.DisplayName = "Displayname ";
            this.serviceInstaller1.ServiceName = "ServiceName";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.serviceInstaller1.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.serviceInstaller1_AfterInstall);
            // 
            // ProjectInstallerBase
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

        }

        #endregion

    }


}
