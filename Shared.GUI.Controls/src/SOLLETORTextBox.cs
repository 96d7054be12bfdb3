/*
 * Puts a designer-built TextBox at x 100 inside the labelled base control and reaches it through
 * the Input field. SelectAll and the published properties all act on that box.
 */
namespace Shared.GUI.Controls;

using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// A labelled wrapper around a TextBox, as SOLLETORMaskedTextBox is around a MaskedTextBox. The
/// published properties forward directly to the inner box.
/// </summary>
public class SOLLETORTextBox : SOLLETORBaseLabel
{
    /// <summary>
    /// Input is null until the constructor assigns it, so every member that uses it works only
    /// after construction.
    /// </summary>
    private TextBox Input;
    private IContainer components = null;
    private TextBox textBox1;

    public SOLLETORTextBox()
        : base()
    {

        InitializeComponent();
        // Input aliases the designer field, so it must be assigned after InitializeComponent.
        Input = textBox1;

    }
    public void SelectAll()
    {
        Input.SelectAll();
    }

    #region "Publish Properties"
    [Description("Gibt die maximale Anzahl der Zeichen an."), Category("Eingabeelement"), Browsable(true)]
    public int MaxLength { get { return Input.MaxLength; } set { Input.MaxLength = (int) value; } }
    [Description("Gibt das Zeichen an das bei Passwortfeld als Platzhalter dient."), Category("Eingabeelement"), DefaultValue(typeof(char), ""), Browsable(true)]
    public char PasswordChar { get { return Input.PasswordChar; } set { Input.PasswordChar = (char) value; } }
    [Description("Gibt an, ob das Eingabeelement nur lesbar ist."), Category("Eingabeelement"), DefaultValue(typeof(bool), "false"), Browsable(true)]
    public bool ReadOnly { get { return Input.ReadOnly; } set { Input.ReadOnly = value; } }
    #endregion

    /// <summary>
    /// The container is disposed first, then the base, which as a Control also disposes its child
    /// controls, textBox1 among them.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The box is 100 wide and 21 high at x 100. SetChildIndex with 0 puts it first in z-order,
    /// above any control the base added.
    /// </summary>
    private void InitializeComponent()
    {
        this.textBox1 = new System.Windows.Forms.TextBox();
        this.SuspendLayout();
        // 
        // textBox1
        // 
        this.textBox1.Location = new System.Drawing.Point(100, 0);
        this.textBox1.Margin = new System.Windows.Forms.Padding(0);
        this.textBox1.Name = "textBox1";
        this.textBox1.Size = new System.Drawing.Size(100, 21);
        this.textBox1.TabIndex = 1;
        // 
        // SOLLETORTextBox
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.Controls.Add(this.textBox1);
        this.Name = "SOLLETORTextBox";
        this.Controls.SetChildIndex(this.textBox1, 0);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
