/*
 * Holds static server settings for this area: the static constructor copies
 * DAServerInfo.RacsysServerInfo into both fields, and the ServerInfo property reads or replaces
 * the exposed one.
 */
namespace Shared.DA.Evviren.DARacsys
{
	public class DARacSys
	{

		#region Variables
		// Fields
		private static Shared.DA.DataFactory.ServerInfo serverInfoRacSys;
		#endregion Variables
	

		#region Properties
		
		private static Shared.DA.DataFactory.ServerInfo serverInfo;
		/// <summary>
		/// Gets/sets the cblServer configuration
		/// </summary>
		public static Shared.DA.DataFactory.ServerInfo ServerInfo
		{
			set {serverInfo = value;}
			get {return serverInfo;}
		}
		
		//---------- Constructors
		static DARacSys()
		{
			// serverInfoRacSys is set only here and has no accessor.
			serverInfoRacSys = DAServerInfo.RacsysServerInfo;
			serverInfo = DAServerInfo.RacsysServerInfo;
			if(serverInfo == null)
				serverInfo = DAServerInfo.RacsysServerInfo;
		}
		#endregion Properties
	}
}
