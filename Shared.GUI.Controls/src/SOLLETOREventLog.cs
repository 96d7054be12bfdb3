/*
 * Subclass of EventLog whose constructor sets a fixed log name.
 */
using System.Diagnostics;

namespace Shared.GUI.Controls
{
    public class SOLLETOREventLog : EventLog
    {
        public SOLLETOREventLog()
        {
            Log = "Valrarix AG";
        }
    }
}
