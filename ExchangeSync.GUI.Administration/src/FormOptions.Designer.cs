namespace ExchangeSync.GUI.Administration
{
    partial class FormOptions
    {
        /// <summary>
        ///  Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        ///  Erforderliche Methode für die Designerunterstützung.
        ///  Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlAccountButtons = new System.Windows.Forms.Panel();
            this.lblServiceStateInfo = new System.Windows.Forms.Label();
            this.btnExit = new Shared.GUI.Controls.btnSingle();
            this.btnCancel = new Shared.GUI.Controls.btnSingle();
            this.btnSave = new Shared.GUI.Controls.btnSingle();
            this.cbMonday = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.cbTuesday = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.cbSunday = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.cbSaturday = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.cbFriday = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.cbThursday = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.cbWednesday = new Shared.GUI.Controls.SOLLETORCheckBox();
            this.mtbSleepStart = new Shared.GUI.Controls.SOLLETORMaskedTextBox();
            this.mtbSleepStop = new Shared.GUI.Controls.SOLLETORMaskedTextBox();
            this.tabOptions = new System.Windows.Forms.TabControl();
            this.tabTimes = new System.Windows.Forms.TabPage();
            this.pnlAccountButtons.SuspendLayout();
            this.tabOptions.SuspendLayout();
            this.tabTimes.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlAccountButtons
            // 
            this.pnlAccountButtons.Controls.Add(this.btnExit);
            this.pnlAccountButtons.Controls.Add(this.btnCancel);
            this.pnlAccountButtons.Controls.Add(this.btnSave);
            this.pnlAccountButtons.Controls.Add(this.lblServiceStateInfo);
            this.pnlAccountButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlAccountButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlAccountButtons.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAccountButtons.Name = "pnlAccountButtons";
            this.pnlAccountButtons.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.pnlAccountButtons.Size = new System.Drawing.Size(286, 53);
            this.pnlAccountButtons.TabIndex = 1;
            // 
            // lblServiceStateInfo
            // 
            this.lblServiceStateInfo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblServiceStateInfo.ForeColor = System.Drawing.Color.Red;
            this.lblServiceStateInfo.Location = new System.Drawing.Point(70, 12);
            this.lblServiceStateInfo.Name = "lblServiceStateInfo";
            this.lblServiceStateInfo.Size = new System.Drawing.Size(169, 32);
            this.lblServiceStateInfo.TabIndex = 15;
            this.lblServiceStateInfo.Text = "Änderungen sind nur bei gestopptem Dienst möglich!";
            this.lblServiceStateInfo.Visible = false;
            // 
            // btnExit
            // 
            this.btnExit.Beschriftung = "EXIT";
            this.btnExit.Breite = 60;
            this.btnExit.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Exit;
            this.btnExit.Font = new System.Drawing.Font("Arial", 13.5F);
            this.btnExit.ForeColor = System.Drawing.Color.Red;
            this.btnExit.Location = new System.Drawing.Point(1, 1);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnExit.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(60, 50);
            this.btnExit.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Beschriftung = "Abbruch";
            this.btnCancel.Breite = 55;
            this.btnCancel.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Cancel;
            this.btnCancel.Enabled = false;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(110, 1);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnCancel.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(55, 50);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.Beschriftung = "OK";
            this.btnSave.ButtonType = Shared.GUI.Controls.xrbBtnTypeList.ButtonTypes.Ok;
            this.btnSave.Enabled = false;
            this.btnSave.Font = new System.Drawing.Font("Arial", 7F);
            this.btnSave.ForeColor = System.Drawing.Color.Black;
            this.btnSave.Location = new System.Drawing.Point(60, 1);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.MaximumSize = new System.Drawing.Size(125, 50);
            this.btnSave.MinimumSize = new System.Drawing.Size(50, 50);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(50, 50);
            this.btnSave.TabIndex = 5;
            this.btnSave.Visible = false;
            // 
            // cbMonday
            // 
            this.cbMonday.Location = new System.Drawing.Point(6, 4);
            this.cbMonday.Name = "cbMonday";
            this.cbMonday.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.cbMonday.Size = new System.Drawing.Size(110, 21);
            this.cbMonday.TabIndex = 4;
            this.cbMonday.Text = "Montag";
            this.cbMonday.UseVisualStyleBackColor = true;
            this.cbMonday.CheckStateChanged += new System.EventHandler(this.cbDays_CheckedStateChanged);
            // 
            // cbTuesday
            // 
            this.cbTuesday.Location = new System.Drawing.Point(6, 25);
            this.cbTuesday.Name = "cbTuesday";
            this.cbTuesday.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.cbTuesday.Size = new System.Drawing.Size(110, 21);
            this.cbTuesday.TabIndex = 5;
            this.cbTuesday.Text = "Dienstag";
            this.cbTuesday.UseVisualStyleBackColor = true;
            this.cbTuesday.CheckStateChanged += new System.EventHandler(this.cbDays_CheckedStateChanged);
            // 
            // cbSunday
            // 
            this.cbSunday.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Background2;
            this.cbSunday.Location = new System.Drawing.Point(6, 130);
            this.cbSunday.Name = "cbSunday";
            this.cbSunday.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.cbSunday.Size = new System.Drawing.Size(110, 21);
            this.cbSunday.TabIndex = 6;
            this.cbSunday.Text = "Sonntag";
            this.cbSunday.UseVisualStyleBackColor = true;
            this.cbSunday.CheckStateChanged += new System.EventHandler(this.cbDays_CheckedStateChanged);
            // 
            // cbSaturday
            // 
            this.cbSaturday.Location = new System.Drawing.Point(6, 109);
            this.cbSaturday.Name = "cbSaturday";
            this.cbSaturday.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.cbSaturday.Size = new System.Drawing.Size(110, 21);
            this.cbSaturday.TabIndex = 7;
            this.cbSaturday.Text = "Samstag";
            this.cbSaturday.UseVisualStyleBackColor = true;
            this.cbSaturday.CheckStateChanged += new System.EventHandler(this.cbDays_CheckedStateChanged);
            // 
            // cbFriday
            // 
            this.cbFriday.Location = new System.Drawing.Point(6, 88);
            this.cbFriday.Name = "cbFriday";
            this.cbFriday.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.cbFriday.Size = new System.Drawing.Size(110, 21);
            this.cbFriday.TabIndex = 8;
            this.cbFriday.Text = "Freitag";
            this.cbFriday.UseVisualStyleBackColor = true;
            this.cbFriday.CheckStateChanged += new System.EventHandler(this.cbDays_CheckedStateChanged);
            // 
            // cbThursday
            // 
            this.cbThursday.Location = new System.Drawing.Point(6, 67);
            this.cbThursday.Name = "cbThursday";
            this.cbThursday.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.cbThursday.Size = new System.Drawing.Size(110, 21);
            this.cbThursday.TabIndex = 9;
            this.cbThursday.Text = "Donnerstag";
            this.cbThursday.UseVisualStyleBackColor = true;
            this.cbThursday.CheckStateChanged += new System.EventHandler(this.cbDays_CheckedStateChanged);
            // 
            // cbWednesday
            // 
            this.cbWednesday.Location = new System.Drawing.Point(6, 46);
            this.cbWednesday.Name = "cbWednesday";
            this.cbWednesday.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.cbWednesday.Size = new System.Drawing.Size(110, 21);
            this.cbWednesday.TabIndex = 10;
            this.cbWednesday.Text = "Mittwoch";
            this.cbWednesday.UseVisualStyleBackColor = true;
            this.cbWednesday.CheckStateChanged += new System.EventHandler(this.cbDays_CheckedStateChanged);
            // 
            // mtbSleepStart
            // 
            this.mtbSleepStart.Caption = "anhalten";
            this.mtbSleepStart.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.mtbSleepStart.InputColor = System.Drawing.SystemColors.Window;
            this.mtbSleepStart.LabelWidth = 60;
            this.mtbSleepStart.Location = new System.Drawing.Point(159, 4);
            this.mtbSleepStart.Margin = new System.Windows.Forms.Padding(0);
            this.mtbSleepStart.Mask = "90:00";
            this.mtbSleepStart.MaxLength = 32767;
            this.mtbSleepStart.Name = "mtbSleepStart";
            this.mtbSleepStart.Size = new System.Drawing.Size(110, 21);
            this.mtbSleepStart.TabIndex = 13;
            this.mtbSleepStart.Value = "  :";
            this.mtbSleepStart.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SleepStartStop_TextChanged);
            this.mtbSleepStart.Validating += new System.ComponentModel.CancelEventHandler(this.mtbSleepStart_Validating);
            // 
            // mtbSleepStop
            // 
            this.mtbSleepStop.Caption = "fortfahren";
            this.mtbSleepStop.ControlStyle = Shared.BL.SOLLETOR.GlobalTypes.ControlStyle.Background2;
            this.mtbSleepStop.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.mtbSleepStop.InputColor = System.Drawing.SystemColors.Window;
            this.mtbSleepStop.LabelWidth = 60;
            this.mtbSleepStop.Location = new System.Drawing.Point(159, 25);
            this.mtbSleepStop.Margin = new System.Windows.Forms.Padding(0);
            this.mtbSleepStop.Mask = "90:00";
            this.mtbSleepStop.MaxLength = 32767;
            this.mtbSleepStop.Name = "mtbSleepStop";
            this.mtbSleepStop.Size = new System.Drawing.Size(110, 21);
            this.mtbSleepStop.TabIndex = 14;
            this.mtbSleepStop.Value = "  :";
            this.mtbSleepStop.TextChanged += new Shared.GUI.Controls.SOLLETORBaseLabel.InputOnTextChange(this.SleepStartStop_TextChanged);
            this.mtbSleepStop.Validating += new System.ComponentModel.CancelEventHandler(this.mtbSleepStart_Validating);
            // 
            // tabOptions
            // 
            this.tabOptions.Controls.Add(this.tabTimes);
            this.tabOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabOptions.Location = new System.Drawing.Point(0, 53);
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.SelectedIndex = 0;
            this.tabOptions.Size = new System.Drawing.Size(286, 185);
            this.tabOptions.TabIndex = 15;
            // 
            // tabTimes
            // 
            this.tabTimes.Controls.Add(this.cbSaturday);
            this.tabTimes.Controls.Add(this.mtbSleepStop);
            this.tabTimes.Controls.Add(this.cbMonday);
            this.tabTimes.Controls.Add(this.mtbSleepStart);
            this.tabTimes.Controls.Add(this.cbTuesday);
            this.tabTimes.Controls.Add(this.cbWednesday);
            this.tabTimes.Controls.Add(this.cbSunday);
            this.tabTimes.Controls.Add(this.cbThursday);
            this.tabTimes.Controls.Add(this.cbFriday);
            this.tabTimes.Location = new System.Drawing.Point(4, 24);
            this.tabTimes.Name = "tabTimes";
            this.tabTimes.Padding = new System.Windows.Forms.Padding(3);
            this.tabTimes.Size = new System.Drawing.Size(278, 157);
            this.tabTimes.TabIndex = 0;
            this.tabTimes.Text = "Ausschlusszeiten";
            this.tabTimes.UseVisualStyleBackColor = true;
            // 
            // FormOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(286, 238);
            this.Controls.Add(this.tabOptions);
            this.Controls.Add(this.pnlAccountButtons);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ausschlusszeiten";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormOptions_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormOptions_HelpRequested);
            this.pnlAccountButtons.ResumeLayout(false);
            this.tabOptions.ResumeLayout(false);
            this.tabTimes.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Panel pnlAccountButtons;
        private Shared.GUI.Controls.btnSingle btnExit;
        private Shared.GUI.Controls.btnSingle btnCancel;
        private Shared.GUI.Controls.btnSingle btnSave;
        private Shared.GUI.Controls.SOLLETORCheckBox cbMonday;
        private Shared.GUI.Controls.SOLLETORCheckBox cbTuesday;
        private Shared.GUI.Controls.SOLLETORCheckBox cbSunday;
        private Shared.GUI.Controls.SOLLETORCheckBox cbSaturday;
        private Shared.GUI.Controls.SOLLETORCheckBox cbFriday;
        private Shared.GUI.Controls.SOLLETORCheckBox cbThursday;
        private Shared.GUI.Controls.SOLLETORCheckBox cbWednesday;
        private Shared.GUI.Controls.SOLLETORMaskedTextBox mtbSleepStart;
        private Shared.GUI.Controls.SOLLETORMaskedTextBox mtbSleepStop;
        private System.Windows.Forms.TabControl tabOptions;
        private System.Windows.Forms.TabPage tabTimes;
        private System.Windows.Forms.Label lblServiceStateInfo;
    }
}
