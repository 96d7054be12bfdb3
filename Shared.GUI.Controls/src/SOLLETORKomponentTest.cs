/*
 * A small user control that hosts one SOLLETORCheckBox; the constructor builds the layout by
 * calling the designer routine.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Shared.GUI.Controls
{
    public class SOLLETORKomponentTest : UserControl
    {
        public SOLLETORKomponentTest()
        {
            InitializeComponent();
        }

        #region Designer
        /// <summary>
        /// The designer routine creates and positions this field, and it stays null until the
        /// constructor has called that routine.
        /// </summary>
        private SOLLETORCheckBox solletorCheckBox1;

        // HINWEIS: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        // Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
        // Das Bearbeiten mit dem Code-Editor ist nicht möglich.
        private void InitializeComponent()
        {
            this.solletorCheckBox1 = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.SuspendLayout();
            // 
            // solletorCheckBox1
            // 
            this.solletorCheckBox1.AutoSize = true;
            this.solletorCheckBox1.Location = new System.Drawing.Point(6, 3);
            this.solletorCheckBox1.Name = "solletorCheckBox1";
            this.solletorCheckBox1.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.solletorCheckBox1.Size = new System.Drawing.Size(99, 17);
            this.solletorCheckBox1.TabIndex = 0;
            this.solletorCheckBox1.Text = "solletorCheckBox1";
            this.solletorCheckBox1.UseVisualStyleBackColor = true;
            // 
            // SOLLETORKomponentTest
            // 
            this.Controls.Add(this.solletorCheckBox1);
            this.Name = "SOLLETORKomponentTest";
            this.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.Size = new System.Drawing.Size(133, 36);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
