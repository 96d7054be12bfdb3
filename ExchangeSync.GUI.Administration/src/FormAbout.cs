/*
 * Builds a fixed-size info dialog and fills its labels in the constructor with the application
 * version, the licence owner read through BLLicence and the logged-in user's Kuerzel.
 * GlobalVar.AppInfo and GlobalVar.LoggedUserInfo must be set before the form is constructed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Shared.BL.SOLLETOR;

namespace ExchangeSync.GUI.Administration
{
	/// <summary>
	/// "Hilfe - zum Programm": Programm, Version, Lizenznehmer und angemeldeter Benutzer.
	/// </summary>
	public class FormAbout : Form
	{
		private Label lblTitle;
		private Label lblVersion;
		private Label lblLicence;
		private Label lblUser;
		private Button btnOk;

		public FormAbout()
		{
			InitializeComponent();
			Icon = GlobalVar.AppInfo.AppIcon;
			lblVersion.Text = string.Format("Version {0}", Application.ProductVersion);
			lblLicence.Text = string.Format(BLLicence.LI_OWNER_INFO, GetLicenceOwner());
			lblUser.Text = string.Format("Angemeldet: {0}", GlobalVar.LoggedUserInfo.Kuerzel);
		}

		private static string GetLicenceOwner()
		{
			try
			{
				BLLicence licence = new BLLicence();
				licence.LoadLicenceInfo();
				// Trim removes the separating space when Name1 or Name2 is empty. Any exception
				// while loading falls back to the LI_ERROR_NOLICENCE text, so the dialog still
				// opens.
				return (licence.Info.Name1 + " " + licence.Info.Name2).Trim();
			}
			catch
			{
				// ohne Zeile in LicenceInfo
				return BLLicence.LI_ERROR_NOLICENCE;
			}
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lblVersion = new Label();
			this.lblLicence = new Label();
			this.lblUser = new Label();
			this.btnOk = new Button();
			this.SuspendLayout();
			this.lblTitle.Font = new Font("Arial", 12F, FontStyle.Bold);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Size = new Size(376, 24);
			this.lblTitle.Text = "SOLLETOR SyncX - Administration Tool";
			this.lblVersion.Location = new Point(12, 44);
			this.lblVersion.Size = new Size(376, 18);
			this.lblLicence.Location = new Point(12, 66);
			this.lblLicence.Size = new Size(376, 18);
			this.lblUser.Location = new Point(12, 88);
			this.lblUser.Size = new Size(376, 18);
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(313, 116);
			this.btnOk.Size = new Size(75, 25);
			this.btnOk.Text = "OK";
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnOk;
			this.ClientSize = new Size(400, 153);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblLicence);
			this.Controls.Add(this.lblUser);
			this.Controls.Add(this.btnOk);
			this.Font = new Font("Arial", 9F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAbout";
			this.ShowInTaskbar = false;
			this.Text = "Info";
			this.ResumeLayout(false);
		}
	}
}
