namespace Shared.GUI.Controls;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A SOLLETORTextBox with a square action button at its right end, as xrlEdit has one. The text box
/// gives up the button's width; the button follows the text box's Enabled.
/// </summary>
[DefaultEvent("ActionButtonClicked")]
public class SOLLETORTextBoxWithButton : SOLLETORTextBox
{
    private Button ActionButton;

    public SOLLETORTextBoxWithButton()
        : base()
    {
        InitializeComponent();
        // The text box was adopted as input by the base, so the button added later stays a plain child.
        Control input = Controls[InputName];
        input.Resize += new EventHandler(LayoutButton);
        input.Move += new EventHandler(LayoutButton);
        input.EnabledChanged += new EventHandler(SetButtonEnabled);
        this.Resize += new EventHandler(LayoutButton);
        LayoutButton(this, EventArgs.Empty);
    }

    [Description("ActionButton OnClick"), Category("Eingabeelement"), Browsable(true)]
    public event ActionButtonClickedHandler ActionButtonClicked;
    public delegate void ActionButtonClickedHandler(object sender, EventArgs e);
    protected virtual void OnActionButtonClicked(EventArgs e)
    {
        if (ActionButtonClicked != null)
        {
            ActionButtonClicked(this, e);
        }
    }
    private void ActionButton_Click(object sender, EventArgs e)
    {
        OnActionButtonClicked(e);
    }

    [Description("Bild des ActionButtons"), Category("Eingabeelement"), Browsable(true)]
    public Image ButtonImage { get { return ActionButton.Image; } set { ActionButton.Image = value; } }

    /// <summary>
    /// The base stretches the input to Width - LabelWidth; this takes the button's width back off it.
    /// The second Resize that this raises finds no overlap and stops.
    /// </summary>
    private void LayoutButton(object sender, EventArgs e)
    {
        Control input = Controls[InputName];
        ActionButton.Top = 0;
        ActionButton.Height = Height;
        ActionButton.Width = Height;
        ActionButton.Left = Width - ActionButton.Width;
        if (input.Left + input.Width > ActionButton.Left)
            input.Width = Math.Max(0, ActionButton.Left - input.Left);
    }

    private void SetButtonEnabled(object sender, EventArgs e)
    {
        ActionButton.Enabled = Controls[InputName].Enabled;
    }

    private void InitializeComponent()
    {
        this.ActionButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // ActionButton
        // 
        this.ActionButton.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.ActionButton.Location = new System.Drawing.Point(179, 0);
        this.ActionButton.Margin = new System.Windows.Forms.Padding(0);
        this.ActionButton.Name = "ActionButton";
        this.ActionButton.Size = new System.Drawing.Size(21, 21);
        this.ActionButton.TabIndex = 2;
        this.ActionButton.TabStop = false;
        this.ActionButton.UseVisualStyleBackColor = true;
        this.ActionButton.Click += new System.EventHandler(this.ActionButton_Click);
        // 
        // SOLLETORTextBoxWithButton
        // 
        this.Controls.Add(this.ActionButton);
        this.Name = "SOLLETORTextBoxWithButton";
        this.ResumeLayout(false);
    }
}
