using System;
using System.Windows.Forms;
using Shared.BL.SOLLETOR;

namespace ExchangeSync.GUI.Administration
{
    public partial class FormOptions : Form
    {
        private byte FRAGMask = 0;
        private string FSleepStart = "00:00";
        private string FSleepStop = "00:00";
        private int FDoW = 0;

        BL.BLSyncExchangeWork SyncWorker = new BL.BLSyncExchangeWork();
        readonly BLCrypt CryptWorker = new BLCrypt();

        public FormOptions()
        {
            InitializeComponent();
            this.Icon = GlobalVar.AppInfo.AppIcon;
            SyncWorker.LoadSolletorAppInfo();
            LoadSettings();
            // Checkboxen setzen / aktivieren
            this.cbSunday.Enabled = !BL.BLRAGSync.ServiceIsRunning & !BL.BLRAGSync.ServiceAccessDenied;
            this.cbMonday.Enabled = !BL.BLRAGSync.ServiceIsRunning & !BL.BLRAGSync.ServiceAccessDenied;
            this.cbTuesday.Enabled = !BL.BLRAGSync.ServiceIsRunning & !BL.BLRAGSync.ServiceAccessDenied;
            this.cbWednesday.Enabled = !BL.BLRAGSync.ServiceIsRunning & !BL.BLRAGSync.ServiceAccessDenied;
            this.cbThursday.Enabled = !BL.BLRAGSync.ServiceIsRunning & !BL.BLRAGSync.ServiceAccessDenied;
            this.cbFriday.Enabled = !BL.BLRAGSync.ServiceIsRunning & !BL.BLRAGSync.ServiceAccessDenied;
            this.cbSaturday.Enabled = !BL.BLRAGSync.ServiceIsRunning & !BL.BLRAGSync.ServiceAccessDenied;
            this.mtbSleepStart.Enabled = !BL.BLRAGSync.ServiceIsRunning & !BL.BLRAGSync.ServiceAccessDenied;
            this.mtbSleepStop.Enabled = !BL.BLRAGSync.ServiceIsRunning & !BL.BLRAGSync.ServiceAccessDenied;
            // The warning shows exactly when the edit controls above are disabled.
            this.lblServiceStateInfo.Visible = BL.BLRAGSync.ServiceIsRunning | BL.BLRAGSync.ServiceAccessDenied;
        }

        private void LoadSettings()
        {
            // Excludes holen
            string LDoW = GlobalWork.Options.GetOption("SleepDayOfWeek", "0");
            // FDoW must be set before the checkboxes below, because setting Checked raises
            // cbDays_CheckedStateChanged, whose SetStatus compares against FDoW. Non-numeric
            // stored text throws here.
            FDoW = string.IsNullOrEmpty(LDoW) ? 0 : Convert.ToInt32(LDoW);
            FSleepStart = GlobalWork.Options.GetOption("SleepStart", "00:00");
            FSleepStop = GlobalWork.Options.GetOption("SleepStop", "00:00");

            // Throws OverflowException if the stored value lies outside 0 to 255.
            byte LRAGMask = Convert.ToByte(FDoW);
            this.cbSunday.Checked = (LRAGMask & Convert.ToByte(BL.SOLLETORTage.Sonntag)) > 0;
            this.cbMonday.Checked = (LRAGMask & Convert.ToByte(BL.SOLLETORTage.Montag)) > 0;
            this.cbTuesday.Checked = (LRAGMask & Convert.ToByte(BL.SOLLETORTage.Dienstag)) > 0;
            this.cbWednesday.Checked = (LRAGMask & Convert.ToByte(BL.SOLLETORTage.Mittwoch)) > 0;
            this.cbThursday.Checked = (LRAGMask & Convert.ToByte(BL.SOLLETORTage.Donnerstag)) > 0;
            this.cbFriday.Checked = (LRAGMask & Convert.ToByte(BL.SOLLETORTage.Freitag)) > 0;
            this.cbSaturday.Checked = (LRAGMask & Convert.ToByte(BL.SOLLETORTage.Samstag)) > 0;
            // Mono raises CheckStateChanged only for clicks, not for Checked set above, so the mask
            // is built from the boxes once here as well.
            cbDays_CheckedStateChanged(null, null);

            // FSleepStart and FSleepStop are already loaded, so the TextChanged handlers raised
            // here compare against the loaded values.
            this.mtbSleepStart.Text = FSleepStart;
            this.mtbSleepStop.Text = FSleepStop;
        }

        private bool SaveExclusionOptions()
        {
            // &= does not short-circuit, so all three options are written even if one fails; the
            // result is false if any write failed.
            bool LIsOK = GlobalWork.Options.SetOption(100, FRAGMask.ToString(), "SleepDayOfWeek");
            LIsOK &= GlobalWork.Options.SetOption(100, mtbSleepStart.Text, "SleepStart");
            LIsOK &= GlobalWork.Options.SetOption(100, mtbSleepStop.Text, "SleepStop");
            return LIsOK;
        }

        private void cbDays_CheckedStateChanged(object sender, EventArgs e)
        {
            // Rebuilt from all seven boxes on every change, so the mask never depends on which box
            // fired.
            FRAGMask = 0;
            if (this.cbSunday.Checked) FRAGMask += Convert.ToByte(BL.SOLLETORTage.Sonntag);
            if (this.cbMonday.Checked) FRAGMask += Convert.ToByte(BL.SOLLETORTage.Montag);
            if (this.cbTuesday.Checked) FRAGMask += Convert.ToByte(BL.SOLLETORTage.Dienstag);
            if (this.cbWednesday.Checked) FRAGMask += Convert.ToByte(BL.SOLLETORTage.Mittwoch);
            if (this.cbThursday.Checked) FRAGMask += Convert.ToByte(BL.SOLLETORTage.Donnerstag);
            if (this.cbFriday.Checked) FRAGMask += Convert.ToByte(BL.SOLLETORTage.Freitag);
            if (this.cbSaturday.Checked) FRAGMask += Convert.ToByte(BL.SOLLETORTage.Samstag);
            SetStatus();
        }

        private void SleepStartStop_TextChanged(object sender, EventArgs e)
        {
            SetStatus();
        }

        private void SetStatus()
        {
            // Save and Cancel are enabled only while the mask or either time differs from the
            // loaded values; times compare case-insensitively.
            this.btnSave.Enabled = !(FRAGMask == Convert.ToByte(FDoW)) || !FSleepStart.Equals(this.mtbSleepStart.Text, StringComparison.OrdinalIgnoreCase) || !FSleepStop.Equals(this.mtbSleepStop.Text, StringComparison.OrdinalIgnoreCase);
            this.btnCancel.Enabled = this.btnSave.Enabled;
        }

        private void FormOptions_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(this, GlobalVar.AppInfo.HelpFile, HelpNavigator.TopicId, "150300");
        }

        private void mtbSleepStart_TextChanged(object sender, EventArgs e)
        {
            SetStatus();
        }

        /// <summary>
        /// Shared by both time boxes. A blank hour or minute counts as 0; an hour above 23 or a
        /// minute above 59 resets both to 00:00 with a beep. Example: " 7:05" becomes "07:05",
        /// "24:10" becomes "00:00".
        /// </summary>
        private void mtbSleepStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string[] LParts = ((Shared.GUI.Controls.SOLLETORMaskedTextBox)sender).Value.Split(':');
            uint LUhr = string.IsNullOrEmpty(LParts[0].Trim()) ? 0 : Convert.ToUInt32(LParts[0]);
            uint LMinute = string.IsNullOrEmpty(LParts[1].Trim()) ? 0 : Convert.ToUInt32(LParts[1]);
            if (LUhr > 23 || LMinute > 59)
            {
                LUhr = 0;
                LMinute = 0;
                Console.Beep(1000, 500);
            }
            ((Shared.GUI.Controls.SOLLETORMaskedTextBox)sender).Value = LUhr.ToString("00;(0)") + ":" + LMinute.ToString("00;(0)");
        }

        private void FormOptions_FormClosing(object sender, FormClosingEventArgs e)
        {
            string FormMessage = "Möchten Sie die Änderungen jetzt speichern?";
            // Asks only while there are unsaved changes.
            if (this.btnSave.Enabled)
            {
                this.Cursor = Cursors.WaitCursor;
                switch (MessageBox.Show(FormMessage, "Optionen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        // A failed save keeps the form open.
                        e.Cancel = !SaveExclusionOptions();
                        break;
                    case DialogResult.No:
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            // Outside the if, so the cursor is restored on every path.
            this.Cursor = Cursors.Default;
        }
    }
}
