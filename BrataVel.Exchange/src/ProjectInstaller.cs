/*
 * Sets the service name, display name and description on the installer inherited from the shared
 * base class, by overriding Init.
 */
using System.ComponentModel;
using System.Configuration.Install;

using BrataVel.Shared;

namespace BrataVel.Exchange
{
	[RunInstaller(true)]
	public class ProjectInstaller : ProjectInstallerBase
	{
		protected override void Init()
		{
			serviceInstaller1.Description = "Syncdienst EVVIREN - Exchange";
			serviceInstaller1.DisplayName = "Valrarix AG Exchange Sync";
			serviceInstaller1.ServiceName = "RennoNex";
		}
	}
}
