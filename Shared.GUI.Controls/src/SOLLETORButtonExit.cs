namespace Shared.GUI.Controls;

using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// A preset exit button with red 14.25pt Arial "EXIT" text on a 60 by 50 face.
/// </summary>
public class SOLLETORButtonExit : Button
{
    private IContainer components = null;


    public SOLLETORButtonExit() : base()
    {
        InitializeComponent();
       
    }


    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }


    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // button1
        // 
        this.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = System.Drawing.Color.Red;
        this.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.Location = new System.Drawing.Point(0, 0);
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "button1";
        this.Padding = new System.Windows.Forms.Padding(0, 4, 0, 3);
        this.Size = new System.Drawing.Size(60, 50);
        this.TabIndex = 0;
        this.Text = "EXIT";
        this.UseCompatibleTextRendering = true;
        this.UseVisualStyleBackColor = true;
        // 
        // BELTELIOButtonExit
        // 
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "BELTELIOButtonExit";
        this.Size = new System.Drawing.Size(60, 50);
        this.ResumeLayout(false);

    }
}
