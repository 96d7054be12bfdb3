namespace Shared.GUI.Controls;

using System.Windows.Forms;

/// <summary>
/// Header panel of SOLLETORMdiChild (panelSOLLETORHeaderOld); it holds the header's FlowLayoutPanel.
/// </summary>
public class SOLLETORPanel2 : Panel
{
}
