using Shared.Interop.Delphi;
using System.Windows.Forms;

namespace Shared.GUI.Controls
{
    public class SOLLETORNativeControl : NativeWindow
    {

        SOLLETORKeyNavigate solletorKey;
        public SOLLETORNativeControl(SOLLETORKeyNavigate solletorKeyNav)
            : base()
        { solletorKey = solletorKeyNav; }

        protected override void WndProc(ref Message m)
        {
            // Messages that SOLLETORKeyNavigate reports as handled never reach default window
            // processing.
            if (!solletorKey.ProcessCmdKey(ref m)) { base.WndProc(ref m); }
        }
    }
}
