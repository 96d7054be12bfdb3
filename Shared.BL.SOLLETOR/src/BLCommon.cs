using System.Collections.Generic;
using System.Windows.Forms;

namespace Shared.BL.Common
{
    public static class BLCommon
    {
        /// <summary>
        /// Liefert alle Controls der Liste samt aller darin verschachtelten Controls.
        /// </summary>
        public static IEnumerable<Control> GetAllControls(Control.ControlCollection controls)
        {
            foreach (Control ctrl in controls)
            {
                yield return ctrl;
                foreach (Control child in GetAllControls(ctrl.Controls))
                    yield return child;
            }
        }
    }
}
