using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Shared.GUI.Controls
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Labelled numeric input whose limits and step are stored only in the inner NumericUpDown.
	/// </summary>
	public class SOLLETORNumericUpDown : Shared.GUI.Controls.SOLLETORBaseLabel
	{
		internal System.Windows.Forms.NumericUpDown numericUpDown1;

		private System.ComponentModel.IContainer components;

		public SOLLETORNumericUpDown():base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.numericUpDown1.Maximum = 995;
		}

		/// <summary>
		/// Setting a maximum below MinValue lowers MinValue to it, e.g. MaxValue 10 with MinValue
		/// 20 gives MinValue 10; the current value is clamped into the range.
		/// </summary>
		[Description("Gibt den Maximalwert an."), Category("Eingabeelement"), DefaultValue(typeof(decimal), "995"), Browsable(true)]
		public decimal MaxValue
		{
			get
			{
				return this.numericUpDown1.Maximum;
			}
			set
			{
				this.numericUpDown1.Maximum = value;
			}
		}

		[Description("Gibt den Minimalwert an."), Category("Eingabeelement"), DefaultValue(typeof(decimal), "0"), Browsable(true)]
		public decimal MinValue
		{
			get
			{
				return this.numericUpDown1.Minimum;
			}
			set
			{
				this.numericUpDown1.Minimum = value;
			}
		}

		/// <summary>
		/// A negative step throws ArgumentOutOfRangeException from NumericUpDown.
		/// </summary>
		[Description("Gibt die Schrittweite, um die verringert bzw. vergrößert wird, an."), Category("Eingabeelement"), DefaultValue(typeof(decimal), "1"), Browsable(true)]
		public decimal Step
		{
			get
			{
				return this.numericUpDown1.Increment;
			}
			set
			{
				this.numericUpDown1.Increment = value;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.SuspendLayout();
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(100, 0);
			this.numericUpDown1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(100, 21);
			this.numericUpDown1.TabIndex = 1;
			this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// SOLLETORNumericUpDown
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Controls.Add(this.numericUpDown1);
			this.Name = "SOLLETORNumericUpDown";
			this.Value = "0";
			this.Controls.SetChildIndex(this.numericUpDown1, 0);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.ResumeLayout(false);

		}

	}
}
