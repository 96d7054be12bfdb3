/*
 * Runs the process as a Windows service that hosts the shared sync worker. It first sets the
 * global application info, and any exception that escapes Main has only its message appended to a
 * text file.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.ServiceProcess;

using ExchangeSync.BL;
using Shared.BL.SOLLETOR;

using BrataVel.Shared;

namespace BrataVel.Exchange
{
	internal static class Program
	{
		static void Main()
		{
			try
			{
				// Angaben zur Anwendung: Optionen und aktive Benutzer gelten für das Produkt "SOLLETOR Sync"
				GlobalVar.AppInfo = new ApplicationInfo { ProduktName = "SOLLETOR Sync", ProduktID = 1, Title = "SOLLETOR SyncX", ExePath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') };
				ServiceBase.Run(new ServiceBase[] { new BrataVelBase( BLSyncWorkerInstance.Worker ) });
			}
			catch (System.Exception err)
			{
				// The relative path resolves against the process working directory, not against
				// the executable folder stored in ExePath.
				var writer = new StreamWriter("error.txt", true);
				writer.WriteLine(err.Message);
				writer.Close();
			}
		}
	}
}
