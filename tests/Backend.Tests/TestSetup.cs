/*
 * Sets the culture and shared global state that later database calls read, doing the one-time part
 * once per process.
 */
using System;
using System.Globalization;
using System.Threading;
using Shared.BL.SOLLETOR;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;

namespace Backend.Tests
{
    /// <summary>What a program's start sets before the first database call (RacSys.ini lies beside the tests).</summary>
    internal static class TestSetup
    {
        /// <summary>
        /// Set only after GlobalWork.Init returns, so a call that throws leaves it false and the
        /// next call tries again.
        /// </summary>
        private static bool done;

        public static void Init()
        {
            // Runs before the guard because each thread has its own culture, even after the
            // default below is set.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            if (done) return;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            GlobalVar.AppInfo = new ApplicationInfo { ProduktName = "SOLLETOR Sync Test", ProduktID = 4711, Title = "Tests", ExePath = AppDomain.CurrentDomain.BaseDirectory };
            GlobalVar.LoggedUserInfo = new LoggedUser { Kuerzel = "*TST", AnzeigeName = "Test", OID = Guid.NewGuid() };
            DADataFactory.ServerInfo = DAServerInfo.RacsysServerInfo;
            GlobalWork.Init();
            done = true;
        }
    }
}
