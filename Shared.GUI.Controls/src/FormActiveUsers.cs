/*
 * Lists the active-user rows that BLAktiveUsers loads in a read-only grid and deletes the selected
 * ones. The constructor builds the controls, sets the product filter and loads. Refresh reloads,
 * and Delete deletes and saves each selected row before reloading. Each grid row carries its
 * AutoRel Guid in Tag, which is the only link between a listed row and the record that gets
 * deleted.
 */
namespace Shared.GUI.Forms;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Shared.BL.SOLLETOR;
using Shared.GUI.Controls;

/// <summary>
/// Lists the rows of the active-user table (BLAktiveUsers) and removes the selected ones, e.g. rows
/// left behind by a program that crashed. Opened as an MDI child of the administration program.
/// </summary>
public class FormActiveUsers : Form
{
    /// <summary>
    /// One instance keeps the filter and the loaded list across every reload and delete.
    /// </summary>
    private BLAktiveUsers blAktiveUsers = new BLAktiveUsers();

    private FlowLayoutPanel pnlButtons;
    private btnSingle btnExit;
    private btnSingle btnRefresh;
    private btnSingle btnDelete;
    private DataGridView dgvActiveUsers;

    /// <summary>
    /// produkt limits the list to that product's users; null lists all.
    /// </summary>
    public FormActiveUsers(string produkt)
    {
        InitializeComponent();
        // The filter must be set before the first load, because LoadActiveUsers reads it for each
        // row.
        blAktiveUsers.FilterByProdukt = produkt;
        LoadActiveUsers();
    }

    private void LoadActiveUsers()
    {
        // The grid is cleared first, so a reload never doubles rows.
        dgvActiveUsers.Rows.Clear();
        try
        {
            blAktiveUsers.LoadAktiveUsers();
        }
        catch (Exception ex)
        {
            // A failed load only shows the message; the loop below still lists whatever
            // ActiveUserList holds.
            MessageBox.Show("Die aktiven Benutzer konnten nicht geladen werden:\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        foreach (BLAktiveUsers.ActiveUser user in blAktiveUsers.ActiveUserList)
        {
            if (blAktiveUsers.FilterByProdukt != null && user.Produkt != blAktiveUsers.FilterByProdukt)
                continue;
            int i = dgvActiveUsers.Rows.Add(user.Kuerzel, user.DisplayName, user.Produkt, user.MAC, user.IPAdresse, user.LogonDate, user.NextHeartBeat);
            // The Guid stored here is what btnDelete_ButtonClicked casts back from Tag and passes
            // to DelActiveUser.
            dgvActiveUsers.Rows[i].Tag = user.AutoRel;
        }
        // The button is enabled whenever the grid has rows, so the handler still checks for an
        // empty selection.
        btnDelete.Enabled = dgvActiveUsers.Rows.Count > 0;
    }

    private void btnRefresh_ButtonClicked(object sender, EventArgs e)
    {
        LoadActiveUsers();
    }

    private void btnDelete_ButtonClicked(object sender, EventArgs e)
    {
        if (dgvActiveUsers.SelectedRows.Count == 0)
            return;
        if (MessageBox.Show(string.Format("{0} Anmeldung(en) aus der Liste der aktiven Benutzer entfernen?", dgvActiveUsers.SelectedRows.Count),
                            Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        List<Guid> ids = new List<Guid>();
        foreach (DataGridViewRow row in dgvActiveUsers.SelectedRows)
            ids.Add((Guid)row.Tag);
        // Saved one by one: DelActiveUser reads every row of the table, and a row marked deleted
        // but not yet saved can no longer be read.
        bool ok = true;
        foreach (Guid id in ids)
        {
            blAktiveUsers.DelActiveUser(id);
            // A failed save clears ok for good, but later ids are still tried: with three ids and
            // the second failing, ok goes true, false, false and one warning is shown.
            ok &= blAktiveUsers.SetActiveUsers();
        }
        if (!ok)
            MessageBox.Show("Nicht alle Anmeldungen konnten entfernt werden.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        // Reloading makes the grid show what the table now holds, including any rows that could
        // not be removed.
        LoadActiveUsers();
    }

    private void InitializeComponent()
    {
        this.pnlButtons = new System.Windows.Forms.FlowLayoutPanel();
        this.btnExit = new Shared.GUI.Controls.btnSingle();
        this.btnRefresh = new Shared.GUI.Controls.btnSingle();
        this.btnDelete = new Shared.GUI.Controls.btnSingle();
        this.dgvActiveUsers = new System.Windows.Forms.DataGridView();
        ((System.ComponentModel.ISupportInitialize)(this.dgvActiveUsers)).BeginInit();
        this.pnlButtons.SuspendLayout();
        this.SuspendLayout();
        // 
        // pnlButtons
        // 
        this.pnlButtons.Controls.Add(this.btnExit);
        this.pnlButtons.Controls.Add(this.btnRefresh);
        this.pnlButtons.Controls.Add(this.btnDelete);
        this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Top;
        this.pnlButtons.Name = "pnlButtons";
        this.pnlButtons.Size = new System.Drawing.Size(684, 53);
        this.pnlButtons.TabIndex = 0;
        // 
        // btnExit
        // 
        this.btnExit.Beschriftung = "EXIT";
        this.btnExit.Breite = 60;
        this.btnExit.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Exit;
        this.btnExit.Font = new System.Drawing.Font("Arial", 13.5F);
        this.btnExit.ForeColor = System.Drawing.Color.Red;
        this.btnExit.Margin = new System.Windows.Forms.Padding(1);
        this.btnExit.Name = "btnExit";
        this.btnExit.Size = new System.Drawing.Size(60, 50);
        this.btnExit.TabIndex = 0;
        // 
        // btnRefresh
        // 
        this.btnRefresh.Beschriftung = "Aktual.";
        this.btnRefresh.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Refresh;
        this.btnRefresh.Font = new System.Drawing.Font("Arial", 7F);
        this.btnRefresh.ForeColor = System.Drawing.Color.Black;
        this.btnRefresh.Margin = new System.Windows.Forms.Padding(1);
        this.btnRefresh.Name = "btnRefresh";
        this.btnRefresh.Size = new System.Drawing.Size(50, 50);
        this.btnRefresh.TabIndex = 1;
        this.btnRefresh.ButtonClicked += new System.EventHandler(this.btnRefresh_ButtonClicked);
        // 
        // btnDelete
        // 
        this.btnDelete.Beschriftung = "Entf.";
        this.btnDelete.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.EditDel;
        this.btnDelete.Font = new System.Drawing.Font("Arial", 7F);
        this.btnDelete.ForeColor = System.Drawing.Color.Black;
        this.btnDelete.Margin = new System.Windows.Forms.Padding(1);
        this.btnDelete.Name = "btnDelete";
        this.btnDelete.Size = new System.Drawing.Size(50, 50);
        this.btnDelete.TabIndex = 2;
        this.btnDelete.ButtonClicked += new System.EventHandler(this.btnDelete_ButtonClicked);
        // 
        // dgvActiveUsers
        // 
        this.dgvActiveUsers.AllowUserToAddRows = false;
        this.dgvActiveUsers.AllowUserToDeleteRows = false;
        this.dgvActiveUsers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.dgvActiveUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dgvActiveUsers.Columns.Add("Kuerzel", "Kürzel");
        this.dgvActiveUsers.Columns.Add("DisplayName", "Name");
        this.dgvActiveUsers.Columns.Add("Produkt", "Produkt");
        this.dgvActiveUsers.Columns.Add("MAC", "Station");
        this.dgvActiveUsers.Columns.Add("IPAdresse", "IP-Adresse");
        this.dgvActiveUsers.Columns.Add("LogonDate", "Angemeldet seit");
        this.dgvActiveUsers.Columns.Add("NextHeartBeat", "Nächstes Lebenszeichen");
        this.dgvActiveUsers.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dgvActiveUsers.MultiSelect = true;
        this.dgvActiveUsers.Name = "dgvActiveUsers";
        this.dgvActiveUsers.ReadOnly = true;
        this.dgvActiveUsers.RowHeadersVisible = false;
        this.dgvActiveUsers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.dgvActiveUsers.TabIndex = 1;
        // 
        // FormActiveUsers
        // 
        this.ClientSize = new System.Drawing.Size(684, 361);
        this.Controls.Add(this.dgvActiveUsers);
        this.Controls.Add(this.pnlButtons);
        this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.MinimumSize = new System.Drawing.Size(500, 250);
        this.Name = "FormActiveUsers";
        this.Text = "Aktive Benutzer";
        this.pnlButtons.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.dgvActiveUsers)).EndInit();
        this.ResumeLayout(false);
    }
}
