using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using Shared.Interop.Delphi;
using Shared.Bl.Common;
using Shared.BL.SOLLETOR;

namespace Shared.GUI.Controls
{
	/// <summary>
	/// Base form for child screens: exit header, key navigation, close checks and a saved position.
	/// </summary>
	public class SOLLETORMdiChild : System.Windows.Forms.Form
	{
		private Shared.Interop.Delphi.SOLLETORKeyNavigate solletorKeyNav;

		private System.ComponentModel.IContainer components;

		protected SOLLETORPanel2 panelSOLLETORHeaderOld;
		protected SOLLETORButtonExit buttonExitSOLLETORHeader;
		protected System.Windows.Forms.Panel panelSOLLETORContent;

		string _applicationName= "";
		bool closeHelper=true;
		protected System.Windows.Forms.ToolTip toolTipSOLLETOR;
		protected SOLLETORErrorProvider errorProviderSOLLETOR;
		public System.Windows.Forms.FlowLayoutPanel panelSOLLETORHeader;
		private IntPtr _mdiClientHandle = IntPtr.Zero;

		public SOLLETORKeyNavigate SolletorKeyNav
		{
			get{return solletorKeyNav;}
		}
		public string ApplicationName
		{
			set{_applicationName=value;}
		}
		public bool CloseHelper
		{
			set{closeHelper=value;}
		}

	
		public SOLLETORMdiChild()
		{
			
			this.Font=new Font("Arial", (float)9);
			this.Icon=IconRoutines.HostIcon;

			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true); 

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			solletorKeyNav=new SOLLETORKeyNavigate(this);
		}

		protected virtual void RegisterInteropEvents()
		{
			return;
		}


		/// <summary>
		/// Order matters: child forms are checked first, the question only if they allow closing,
		/// and the position is saved only when the close goes ahead. When closeHelper is false both
		/// checks are skipped.
		/// </summary>
		private void SOLLETORMdiChild_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				if (closeHelper) 
				{
					
					e.Cancel=CloseChildForms();
				if (!e.Cancel)
				{
					e.Cancel=CloseQuestion();
				}
				
				}
				if (!e.Cancel)
				{
					
					BLSolletorRegistry.WriteWindowPosition(_applicationName, this.Name, this.Location, this.MdiClientHandle);	
				}

			}
			catch(Exception ex)
			{
				throw new SolletorException(ex);
			}
		

		}

		/// <summary>
		/// Clears closeHelper before running the checks itself, so the FormClosing raised by
		/// Close() does not run them a second time.
		/// </summary>
		private void buttonExit1_Click(object sender, System.EventArgs e)
		{
			try
			{
			closeHelper=false;
			if (CloseChildForms())
			{
				closeHelper=true;
				return;
			}
			if (CloseQuestion())
			{
				closeHelper=true;
				return;
			}

			this.Close();
			}
			catch(Exception ex)
			{
				throw new SolletorException(ex);
			}
		}

		/// <summary>
		/// Return true to cancel closing; the default allows it.
		/// </summary>
		public virtual bool CloseChildForms()
		{
			return false;
		}

		/// <summary>
		/// Return true to cancel closing. This default also clears closeHelper.
		/// </summary>
		public virtual  bool CloseQuestion()
		{
			closeHelper=false;
			return false;
		}
		public  IntPtr MdiClientHandle
		{
			get {return _mdiClientHandle ;}
			set { _mdiClientHandle = value; }
		}


		/// <summary>
		/// Unhandled messages get MDI child default processing instead of plain window processing.
		/// </summary>
		protected override void DefWndProc(ref System.Windows.Forms.Message m)
		{
			m.Result=NativeWin32.DefMDIChildProcW(m.HWnd, m.Msg, m.WParam, m.LParam);
		}
		
		public void SetParent()
		{
			// With an MDI client, the styles become MDI child styles before the window is moved
			// into that client.
			if (MdiClientHandle != IntPtr.Zero)
			{
				// WS_CHILD | WS_VISIBLE | WS_CLIPSIBLINGS | WS_CLIPCHILDREN | WS_CAPTION | WS_SYSMENU | WS_SIZEBOX | WS_MINIMIZEBOX | WS_MAXIMIZEBOX
				NativeWin32.SetWindowLong(this.Handle, NativeWin32.GWL_STYLE, (IntPtr)0x56CF0000);

				// WS_EX_WINDOWEDGE | WS_EX_MDICHILD
				NativeWin32.SetWindowLong(this.Handle, NativeWin32.GWL_EXSTYLE, (IntPtr)0x140);
			
				// Read under the same application name and form name that FormClosing writes.
				this.Location=BLSolletorRegistry.ReadWindowPosition(_applicationName, this.Name, this.MdiClientHandle);	

				NativeWin32.SetParent(this.Handle, MdiClientHandle);

				this.Show();
			
			
			}
			else
			{
				this.Location=BLSolletorRegistry.ReadWindowPosition(_applicationName, this.Name, this.MdiClientHandle);	
				this.Show();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLLETORMdiChild));
			this.panelSOLLETORContent = new System.Windows.Forms.Panel();
			this.panelSOLLETORHeaderOld = new SOLLETORPanel2();
			this.panelSOLLETORHeader = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonExitSOLLETORHeader = new SOLLETORButtonExit();
			this.errorProviderSOLLETOR = new SOLLETORErrorProvider(this.components);
			this.panelSOLLETORHeaderOld.SuspendLayout();
			this.panelSOLLETORHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderSOLLETOR)).BeginInit();
			this.SuspendLayout();
			// 
			// panelSOLLETORContent
			// 
			this.panelSOLLETORContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSOLLETORContent.Location = new System.Drawing.Point(0, 53);
			this.panelSOLLETORContent.Margin = new System.Windows.Forms.Padding(0);
			this.panelSOLLETORContent.Name = "panelSOLLETORContent";
			this.panelSOLLETORContent.Size = new System.Drawing.Size(826, 446);
			this.panelSOLLETORContent.TabIndex = 28;
			// 
			// panelSOLLETORHeaderOld
			// 
			this.panelSOLLETORHeaderOld.Controls.Add(this.panelSOLLETORHeader);
			this.panelSOLLETORHeaderOld.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSOLLETORHeaderOld.Location = new System.Drawing.Point(0, 0);
			this.panelSOLLETORHeaderOld.Name = "panelSOLLETORHeaderOld";
			this.panelSOLLETORHeaderOld.Size = new System.Drawing.Size(826, 53);
			this.panelSOLLETORHeaderOld.TabIndex = 26;
			// 
			// panelSOLLETORHeader
			// 
			this.panelSOLLETORHeader.Controls.Add(this.buttonExitSOLLETORHeader);
			this.panelSOLLETORHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSOLLETORHeader.Location = new System.Drawing.Point(0, 0);
			this.panelSOLLETORHeader.Margin = new System.Windows.Forms.Padding(0);
			this.panelSOLLETORHeader.Name = "panelSOLLETORHeader";
			this.panelSOLLETORHeader.Size = new System.Drawing.Size(826, 53);
			this.panelSOLLETORHeader.TabIndex = 29;
			// 
			// buttonExitSOLLETORHeader
			// 
			this.buttonExitSOLLETORHeader.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonExitSOLLETORHeader.ForeColor = System.Drawing.Color.Red;
			this.buttonExitSOLLETORHeader.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonExitSOLLETORHeader.Location = new System.Drawing.Point(0, 0);
			this.buttonExitSOLLETORHeader.Margin = new System.Windows.Forms.Padding(0);
			this.buttonExitSOLLETORHeader.Name = "buttonExitSOLLETORHeader";
			this.buttonExitSOLLETORHeader.Padding = new System.Windows.Forms.Padding(0, 5, 0, 3);
			this.buttonExitSOLLETORHeader.Size = new System.Drawing.Size(58, 50);
			this.buttonExitSOLLETORHeader.TabIndex = 0;
			this.buttonExitSOLLETORHeader.Text = "EXIT";
			this.buttonExitSOLLETORHeader.UseCompatibleTextRendering = true;
			this.buttonExitSOLLETORHeader.UseVisualStyleBackColor = true;
			this.buttonExitSOLLETORHeader.Click += new System.EventHandler(this.buttonExit1_Click);
			// 
			// errorProviderSOLLETOR
			// 
			this.errorProviderSOLLETOR.ContainerControl = this;
			this.errorProviderSOLLETOR.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProviderSOLLETOR.Icon")));
			// 
			// SOLLETORMdiChild
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(826, 499);
			this.Controls.Add(this.panelSOLLETORContent);
			this.Controls.Add(this.panelSOLLETORHeaderOld);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(834, 526);
			this.Name = "SOLLETORMdiChild";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SOLLETORMdiChild_FormClosing);
			this.Load += new System.EventHandler(this.SOLLETORMdiChild_Load);
			this.panelSOLLETORHeaderOld.ResumeLayout(false);
			this.panelSOLLETORHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProviderSOLLETOR)).EndInit();
			this.ResumeLayout(false);

		}

		private void SOLLETORMdiChild_Load(object sender, System.EventArgs e)
		{
			// Reading ctrl.Handle creates the handle if needed; each handle is then subclassed for
			// key navigation.
			foreach(Control ctrl in Shared.BL.Common.BLCommon.GetAllControls(this.Controls))	
			{
				SOLLETORNativeControl nativeCtrl=new SOLLETORNativeControl(solletorKeyNav);
				nativeCtrl.AssignHandle(ctrl.Handle);
			}
			buttonExitSOLLETORHeader.Focus();
		}

	}}
