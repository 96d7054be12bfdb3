namespace Shared.GUI.Controls;

using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Icons taken from the running program.
/// </summary>
public static class IconRoutines
{
    private static Icon hostIcon;

    /// <summary>
    /// The icon of the host program's exe, read once. Null if the exe has none to give, which leaves
    /// a form on its default icon.
    /// </summary>
    public static Icon HostIcon
    {
        get
        {
            if (hostIcon == null)
            {
                try
                {
                    hostIcon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                }
                catch
                {
                    hostIcon = null;
                }
            }
            return hostIcon;
        }
    }
}
