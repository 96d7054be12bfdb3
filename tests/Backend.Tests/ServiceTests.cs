/*
 * Builds the service object on a SyncSetup account and checks it end to end. Without calling
 * OnStart, the test waits for the sync job to clear SyncNow, set LastSync and write the heartbeat
 * row. It then invokes the protected pause, continue and stop handlers by reflection and checks
 * the scheduler's standby and shutdown state and the removed heartbeat.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using BrataVel.Shared;
using ExchangeSync.BL;
using Shared.BL.SOLLETOR;
using Xunit;

namespace Backend.Tests
{
    [Collection("Database")]
    public class ServiceTests
    {
        /// <summary>
        /// The service object as 002 Program hands it to ServiceBase.Run: its start runs the sync job on the
        /// scheduler; pause, continue and stop go through the handlers mono-service calls.
        /// </summary>
        [Fact]
        public void ServiceRunsTheSyncJobUntilItStops()
        {
            using (SyncSetup s = new SyncSetup())
            {
                // The SQL names AktiveBenutzer, so SyncSetup sends it to the Racsys database.
                Func<int> heartbeat = () => SyncSetup.Query("select * from AktiveBenutzer where Kuerzel = '*RSE' and Produkt = @p0", GlobalVar.AppInfo.ProduktName).Rows.Count;
                BrataVelBase service = new BrataVelBase(BLSyncWorkerInstance.Worker);
                Action<string> call = name => typeof(BrataVelBase).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
                Assert.Equal(BLSyncWorkerInstance.ServiceName, service.ServiceName);

                Stopwatch wait = Stopwatch.StartNew();
                // Polls every 200 ms for at most 30 seconds; on timeout the loop just ends and the
                // LastSync assertion reports the failure.
                while ((bool)s.Row("select SyncNow from OutlookSyncro where AutoRel = @p0", s.Account)[0] && wait.Elapsed.TotalSeconds < 30)
                    Thread.Sleep(200);
                Assert.NotEqual(DBNull.Value, s.Row("select LastSync from OutlookSyncro where AutoRel = @p0", s.Account)[0]);
                Assert.NotEqual(0, heartbeat());

                call("OnPause");
                Assert.True(BLSyncWorkerInstance.Worker.Scheduler.InStandbyMode);
                call("OnContinue");
                Assert.False(BLSyncWorkerInstance.Worker.Scheduler.InStandbyMode);
                call("OnStop");
                Assert.True(BLSyncWorkerInstance.Worker.Scheduler.IsShutdown);
                // Stopping must also remove the heartbeat row, not only shut the scheduler down.
                Assert.Equal(0, heartbeat());
            }
        }
    }
}
