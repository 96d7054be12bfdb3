using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;

using System.Collections.Specialized;
using System.Diagnostics;


namespace BrataVel.Shared
{
    /// <summary>
    /// Basis Class for SOLLETOR Services
    /// </summary>
    public abstract class ServiceWorker
    {
        /// <summary>
        /// Derived workers register their jobs in Init. Each worker builds its scheduler from fixed
        /// properties.
        /// </summary>
        ISchedulerFactory schedFactory;
        IScheduler scheduler;

        bool debug = false;

        /// <summary>
        /// Diese Methode wird  nach der initalen Instatiierung des Worker -Instanz
        /// ausgeführt. Hier können Jobs registriert werden
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Scheduler of the worker
        /// </summary>
        public IScheduler Scheduler
        {
            get { return scheduler; }
        }

        /// <summary>
        /// Hiermit wird der interne Debug Modus ein oder ausgeschaltet
        /// </summary>
        public bool Debug
        {
            get { return debug; }
            set { debug = value; }
        }

        /// <summary>
        /// Eine Referenz auf ein  'System.Diagnostics' - Eventlog
        /// </summary>
        public EventLog EvtLog
        {
            set
            {
                evtLog = value;
            }
        }

        EventLog evtLog;

        /// <summary>
        /// Erzeugt einen Eintrag im internen Eventlog 
        /// </summary>
        /// <param name="message">Eventlog Message</param>
        /// <param name="tt"> EventLogEntryType</param>
        public void WriteLogEntry(string message, EventLogEntryType tt)
        {
            // When EvtLog was never set, for example outside the service host, messages go to the
            // console.
            if (evtLog != null)
            {
                evtLog.WriteEntry(message, tt);
            }
            else
            {
                System.Console.WriteLine(message);
            }
        }

        string serviceName;
        

        public string ServiceName
        {
            get
            {
               return serviceName;
            }

        }

        /// <summary>
        /// Erzeugt einen Eintrag im internen Eventlog 
        /// Der Eintrag erfolgt nur wenn Debug = true ist.
        /// </summary>
        /// <param name="message">Some eventlog Message</param>
        /// <param name="tt">EventLogEntryType</param>
        public void WriteLogEntryDebug(string message, EventLogEntryType tt)
        {  
            // Debug entries are dropped entirely unless Debug is true.
            if (debug)
            {
                if (evtLog != null)
                {
                    evtLog.WriteEntry(message, tt);
                }
                else
                {
                    System.Console.WriteLine(message);
                }
            }
        }


        /// <summary>
        /// Erzeugt eine Instanz der Klasse ServiceWorker
        /// </summary>
        /// <param name="serviceName"></param>
        public ServiceWorker(string serviceName)
        {
            this.serviceName = serviceName;
            // Sets the process-wide logging adapter, so Quartz logs to the console; the last
            // worker constructed wins.
            Common.Logging.LogManager.Adapter = new Common.Logging.Simple.ConsoleOutLoggerFactoryAdapter(new NameValueCollection { { "showDateTime", "true" } });
            // 86400000 ms is one day, so a trigger up to a day late still fires instead of
            // counting as misfired. With one thread, a long job delays all others. The fixed
            // instance name means a second worker in the same process gets the same scheduler from
            // the factory.
            NameValueCollection props = new NameValueCollection {
                { "quartz.scheduler.instanceName", "SolletorScheduler" },

                // NOTE: Because Quarz Scheduler de- and start jobs dynamically while services runs
                // we need to increase misfireInterval otherweise misfires are recognized wrongly
                // Default is 90 seconds wich lead to misfires
                { "quartz.jobStore.misfireThreshold", "86400000" },//24*60*60*1000

                // Set thread count to 1. No Jobs will run concurrently
                // Not if STATEFUL JobsDetails are used anyway
                { "quartz.threadPool.threadCount", "1" },
                { "quartz.threadPool.threadPriority", "Normal" },
                { "quartz.scheduler.interruptJobsOnShutdownWithWait", "true" },
                { "quartz.scheduler.interruptJobsOnShutdown", "true" }

                };

            schedFactory = new StdSchedulerFactory(props);

            // The scheduler is created in standby; no job runs before StartAsync.
            scheduler = schedFactory.GetScheduler().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Der ServiceWorker wird Starten. Alle Jobs, die in der Init()-Methode registriert wurden, 
        /// werden gemäß deren Definition ausgeführt.
        /// 
        /// </summary>
        public void StartAsync()
        {
            // This also resumes after Stop. After Shutdown it cannot be started again.
            scheduler.Start().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Die Ausführung der derzeit konfigurierten Jobs wir
        /// ausgesetzt. Durch den wieder aufruf von StartAsync() wird die 
        /// die Ausführung wieder aufgenommen
        /// </summary>
        public void Stop()
        {
            // No new triggers fire; a running job finishes. Missed triggers fire on resume if
            // within the misfire threshold.
            scheduler.Standby().GetAwaiter().GetResult();
        }


        /// Beendet den Scheduler und wartet auf die Beendigung aller 
        /// derzeit ausgeführten Jobs 
        public void Shutdown()
        {
            // The argument true makes this call wait until running jobs complete.
            scheduler.Shutdown(true).GetAwaiter().GetResult();
        }

        /// <summary>
        /// entfernt einen Job aus dem Scheduler
        /// </summary>
        /// <param name="key">TriggerKey des Jobs</param>
        public void Unschedule(TriggerKey key)
        {
            // Removes the trigger; a non-durable job left without triggers is deleted as well.
            scheduler.UnscheduleJob(key).GetAwaiter().GetResult();
        }



        /// <summary>
        /// Registers the assembly resolver once per process, for loading Quartz assemblies.
        /// </summary>
        static AssemblyDummy dummyLoader = new AssemblyDummy();

    }
}
