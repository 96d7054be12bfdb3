namespace Shared.GUI.Controls.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Properties/Resources.resx, in the form the resource designer writes.
    /// Other entries (btnSingle's images) are read through ResourceManager by name.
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
                    resourceMan = new ResourceManager("Shared.GUI.Controls.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// A fully transparent 16 by 16 icon.
        /// </summary>
        internal static System.Drawing.Icon IconTransparent
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IconTransparent", resourceCulture); }
        }
    }
}
