namespace ExchangeSync.GUI.Administration.Properties
{
	using System.Drawing;
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// Strongly typed access to Properties/Resources.resx, in the form the resource designer writes.
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("ExchangeSync.GUI.Administration.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static Bitmap check { get { return (Bitmap)ResourceManager.GetObject("check", resourceCulture); } }
		internal static Bitmap forbidden { get { return (Bitmap)ResourceManager.GetObject("forbidden", resourceCulture); } }
		internal static Bitmap data_connection { get { return (Bitmap)ResourceManager.GetObject("data_connection", resourceCulture); } }
		internal static Bitmap preferences { get { return (Bitmap)ResourceManager.GetObject("preferences", resourceCulture); } }
		internal static Bitmap users3 { get { return (Bitmap)ResourceManager.GetObject("users3", resourceCulture); } }
		internal static Bitmap Delete16 { get { return (Bitmap)ResourceManager.GetObject("Delete16", resourceCulture); } }
		internal static Icon Exchange_Sync { get { return (Icon)ResourceManager.GetObject("Exchange_Sync", resourceCulture); } }
		internal static Icon Exchange_Sync_running { get { return (Icon)ResourceManager.GetObject("Exchange_Sync_running", resourceCulture); } }
		internal static Icon Exchange_Sync_stopped { get { return (Icon)ResourceManager.GetObject("Exchange_Sync_stopped", resourceCulture); } }
	}
}
