/*
 * Defines an empty Form subclass that only calls the base constructor.
 */
namespace Shared.GUI.Controls 
{
    public class SOLLETORDelphiParentWindow : System.Windows.Forms.Form 
    {
        public SOLLETORDelphiParentWindow() : base() { }
    }
}
