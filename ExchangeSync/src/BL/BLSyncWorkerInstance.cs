using System;

using BrataVel.Shared;
using Quartz;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Der Worker des Dienstes, den Program an BrataVelBase übergibt.
    /// </summary>
    public static class BLSyncWorkerInstance
    {
        /// <summary>Name, unter dem ProjectInstaller den Dienst und die Ereignisquelle registriert</summary>
        public const string ServiceName = "RennoNex";

        public static readonly ServiceWorker Worker = new BLSyncWorker();
    }

    /// <summary>
    /// Plant TSyncHelper auf einem kurzen, sich wiederholenden Trigger: jeder Lauf synchronisiert
    /// das am längsten fällige Konto.
    /// </summary>
    public class BLSyncWorker : ServiceWorker
    {
        public const int SyncIntervalSeconds = 10;

        public BLSyncWorker()
            : base(BLSyncWorkerInstance.ServiceName)
        {
        }

        public override void Init()
        {
            IJobDetail job = JobBuilder.Create<TSyncHelper>()
                .WithIdentity("TSyncHelper", ServiceName)
                .Build();
            ITrigger trigger = TriggerBuilder.Create()
                .WithIdentity("TSyncHelperTrigger", ServiceName)
                .StartNow()
                .WithSimpleSchedule(x => x.WithIntervalInSeconds(SyncIntervalSeconds).RepeatForever())
                .Build();
            Scheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();
        }
    }
}
