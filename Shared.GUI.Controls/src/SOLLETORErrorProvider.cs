namespace Shared.GUI.Controls;
using Shared.BL.SOLLETOR;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Shared.GUI.Controls.Properties;

/// <summary>
/// Shows errors on the input child of a SOLLETORBaseLabel and mirrors them in that control's HasError
/// and tooltip.
/// </summary>
public class SOLLETORErrorProvider : ErrorProvider
{
    private Icon _defaultIcon;

    public SOLLETORErrorProvider(IContainer components)
        : base(components)
    {
        // The transparent default icon keeps the provider's own icon invisible, so the error is
        // signalled through the control's HasError.
        base.Icon = Resources.IconTransparent;
        _defaultIcon = Icon;
    }

    /// <summary>
    /// Setzt ein ErrorHandling bei einem Inputfeldern in einem SOLLETORBaseLabel
    /// </summary>
    /// <param name="control">Referenz auf das Control</param>
    /// <param name="value">ErrorText der angezeigt wird</param>
    public void SetError(Control control, string value)
    {
        SetError(control, value, string.Empty, _defaultIcon, false, false);        
    }

    public void SetError(Control control, string value, bool showErrorText)
    {
        this.SetError(control, value, string.Empty, _defaultIcon, showErrorText, false);
    }

    /// <summary>
    /// Setzt ein ErrorHandling bei einem Inputfeldern in einem SOLLETORBaseLabel
    /// </summary>
    /// <param name="control">Referenz auf das Control</param>
    /// <param name="value">ErrorText der angezeigt wird</param>
    /// <param name="icon"> Errroricon für das Control</param>
    public void SetError(Control control, string value, Icon icon)
    {
        this.SetError(control, value, string.Empty, icon,false, false);
    }

    /// <summary>
    /// Setzt ein ErrorHandling bei einem Inputfeldern in einem SOLLETORBaseLabel
    /// </summary>
    /// <param name="control">Referenz auf das Control</param>
    /// <param name="value"> ErrorText der angezeigt wird</param> 
    /// <param name="header"> Header des ErrorTextes bei dem ErrorToolTip</param> 
    public void SetError(Control control, string value, string header)
    {
        this.SetError(control, value, string.Empty, _defaultIcon, false, false);
    }

    public void SetError(Control control, string value, string header, Icon icon, bool ShowErrorText = false, bool ShowErrorIcon = false)
    {
        try
        {
            // The control must be a SOLLETORBaseLabel whose InputName names its input child. Any other
            // control ends in the catch and gets the error directly.
            Control control2 = ((SOLLETORBaseLabel)control).Controls[((SOLLETORBaseLabel)control).InputName];
            // Icon belongs to the whole provider, so replacing it changes the icon for every
            // control that uses this provider.
            if (ShowErrorIcon) { Icon = BLGuiDraw.MakeIcon(icon.ToBitmap(),Icon.Height, true); }
            SetIconPadding(control2, 10);
            RightToLeft = true;
            ((SOLLETORBaseLabel)control).ErrorBlinkRate = BlinkRate;
            if (ShowErrorText)
            {
                ((SOLLETORBaseLabel)control).ErrorToolTipTitle = header;
                ((SOLLETORBaseLabel)control).ErrorToolTipText = value; 
            }
            ((SOLLETORBaseLabel)control).HasError = value != string.Empty;
            base.SetError(control2, value);
        }
        catch
        {
            base.SetError(control, value);
        }
    }

    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLLETORErrorProvider));
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // SOLLETORErrorProvider
            // 
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }
}
