/*
 * Declares click callback delegates with several signatures and a COM interface exposed through
 * IUnknown only, so native callers bind to it by vtable slot and find it by its GUID.
 */
using System.Runtime.InteropServices;

namespace Shared.Interop.Delphi
{
    // Поліморфічні делегати для події OnClick
    public delegate void ClickEventHandler();
    public delegate void ClickEventHandlerBoolString(bool param1, string param2);
    public delegate void ClickEventHandlerLinkSender(string param1, string param2, string param3);
    public delegate void ClickEventHandlerPosition(int x, int y);
    public delegate void ClickEventHandlerSender(string sender);

    /// <summary>
    /// Інтерфейс для SOLLETORControlInterface
    /// </summary>
    [Guid("140B585B-3D90-4700-AC3D-EC2269DDDBEF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IControlInterface
    {
        /// <summary>
        /// Member order sets the vtable slot order seen by COM callers, so reordering or inserting
        /// members here changes which method a native caller reaches.
        /// </summary>
        void CreateControl(bool init);
        void ShowParented(uint hwndMdiClient, uint hwndOwnerCloseParent, uint hwndMainDlg);
        uint BackColor { set; get; }
        bool CreateControlRetVal(bool init);
    }
}
