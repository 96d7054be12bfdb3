/*
 * Provides a labelled date entry where a TextBox lies over a DateTimePicker: the user types into
 * the box, and the picker holds the parsed value and supplies the formatted text. Pressing Return
 * or leaving the box runs Input_CalculateValue. It reads the text either as an absolute date with
 * missing parts taken from now, or as an offset such as "+3D" or "-2W" applied to the picker's
 * current value. Whenever the picker's text changes, Input_TextChanged copies it back into the
 * box. Focusing the picker brings it in front of the box, and closing its drop-down sends it back
 * again.
 */
namespace Shared.GUI.Controls;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class SOLLETORDateTimePicker : SOLLETORBaseLabel
{
    private IContainer components = null;
    private TextBox textBox1;
    private DateTimePicker dateTimePicker1;

    public DateTimePicker Picker => dateTimePicker1;

    public TextBox Input => textBox1;

    /// <summary>
    /// Suffix letters, whose index (0 to 3) picks the case in the offset switch: days, weeks,
    /// months or years.
    /// </summary>
    private List<string> Indicators = new List<string>();
    /// <summary>
    /// Leading sign characters. Only a leading "-" negates an offset.
    /// </summary>
    private List<string> Direction = new List<string>();

    public SOLLETORDateTimePicker()
        : base()
    {

        InitializeComponent();
        textBox1.Leave += Input_Leave;
        textBox1.KeyDown += Input_CalculateValue;
        textBox1.Resize += Input_FormatChanged;
        textBox1.EnabledChanged += SetPickerEnabled;

        dateTimePicker1.CloseUp += CloseUp;
        dateTimePicker1.FormatChanged += Input_FormatChanged;
        dateTimePicker1.TextChanged += Input_TextChanged;
        dateTimePicker1.Enter += ShowPicker;
        // This minimum pairs with Input_TextChanged, which shows "00.00.0000" when the value sits
        // on this date.
        dateTimePicker1.MinDate = new DateTime(1899, 12, 31, 0, 0, 0);

        this.Resize += Input_FormatChanged;
        this.Load += Input_FormatChanged;
        Indicators.Add("D");
        Indicators.Add("W");
        Indicators.Add("M");
        Indicators.Add("Y");
        Direction.Add("+");
        Direction.Add("-");
    }

    private void CloseUp(object sender, EventArgs e)
    {
        (sender as DateTimePicker).SendToBack();
    }

    private void ShowPicker(object sender, EventArgs e)
    {
        // The picker opens on the typed date if it parses, otherwise on the current moment.
        dateTimePicker1.Value = DateTime.TryParse(textBox1.Text, out var d) ? d : DateTime.Now;
        dateTimePicker1.BringToFront();
        dateTimePicker1.Show();
    }


    private void Input_Leave(object sender, EventArgs e)
    {
        // "0" and empty text are not errors. Anything else must parse with the current culture.
        // The calculation below starts the flag afresh and sets it again for text that it can read
        // neither as a date nor as an offset.
        HasError = textBox1.Text != "0" & !string.IsNullOrEmpty(textBox1.Text) ? !DateTime.TryParse(textBox1.Text, out var d) : false;
        // A simulated Return commits the text on leaving, exactly as pressing Return would.
        Input_CalculateValue(sender, new KeyEventArgs(Keys.Return));
    }

    private void Input_CalculateValue(object sender, KeyEventArgs e)
    {
        HasError = false;
        // KeyDown fires before the character is inserted, so clearing here makes the typed sign
        // the first character of a fresh offset entry.
        if (e.KeyCode == Keys.Add | e.KeyValue == 187 & !e.Shift & e.KeyCode != Keys.Alt | e.KeyCode == Keys.Subtract | e.KeyValue == 189 & !e.Shift & e.KeyCode != Keys.Alt)
        {
            textBox1.Clear();
        }

        if (e.KeyCode == Keys.Return & textBox1.TextLength > 0)
        {
            // Text such as "00:00:00" is reduced to "0", which the absolute branch below turns
            // into the current moment.
            if (textBox1.Text.Length > 2 && textBox1.Text[2] == ':' & textBox1.Text[0] == '0')
            {
                textBox1.Text = "0";
            }

            // Compares the last character, upper-cased, with the suffixes and the first character
            // with the signs. If neither matches, the text is read as an absolute date.
            int indicatorPosition = Indicators.IndexOf(textBox1.Text.Substring(textBox1.TextLength - 1,1).ToUpper());
            int directionPosition = Direction.IndexOf(textBox1.Text.Substring(0, 1));
           

            if (indicatorPosition == -1 & directionPosition == -1)
            {
                if (textBox1.Text == "0")
                {
                    dateTimePicker1.Value = DateTime.Now;
                    textBox1.Text = dateTimePicker1.Text;
                    return;
                }

                string[] fullDate = null;
                string[] fullTime = null;

                int Day, Month, Year, hour, minute, second;
                // A space separates date and time. With no space, fullTime stays null, and the
                // catch below keeps the current hour, minute and second.
                if (textBox1.Text.IndexOf(' ') > -1)
                {
                    string[] splits = textBox1.Text.Split(' ');
                    fullDate = splits[0].Split('.');
                    fullTime = splits[1].Split(':');
                }
                else
                {
                    fullDate = textBox1.Text.Split('.');
                }

                // Each part the text leaves out defaults to now. For example, "3.4." gives day 3,
                // month 4, the current year and the current time, and "15" gives the 15th of the
                // current month.
                Day = DateTime.Now.Day;
                Month = DateTime.Now.Month;
                Year = DateTime.Now.Year;
                hour = DateTime.Now.Hour;
                minute = DateTime.Now.Minute;
                second = DateTime.Now.Second;
                var t = new TimeSpan(hour, minute, second);
                try
                {
                    hour = fullTime.Length > 0 ? Convert.ToInt32(fullTime[0]) : hour;
                    minute = fullTime.Length > 1 ? Convert.ToInt32(fullTime[1]) : minute;
                    second = fullTime.Length > 2 ? Convert.ToInt32(fullTime[2]) : second;
                    t = new TimeSpan(hour, minute, second);
                }
                catch
                {
                    hour = DateTime.Now.Hour;
                    minute = DateTime.Now.Minute;
                    second = DateTime.Now.Second;
                }
                try
                {
                    if (fullDate.Length > 2 && string.IsNullOrWhiteSpace(fullDate[2]) == false)
                    {
                        if (fullDate[2].IndexOf(' ') <= 2)
                        {
                            Year = Convert.ToInt32(fullDate[2]);
                        }

                        // Two-digit years are windowed: "24" becomes 2024 and "75" becomes 1975.
                        if (fullDate[2].Length <= 2)
                        {
                            Year += Year < 50 ? 2000 : 1900;
                        }
                    }

                    if (fullDate.Length > 1 && string.IsNullOrWhiteSpace(fullDate[1]) == false)
                    {
                        Month = Convert.ToInt32(fullDate[1]);
                    }
                    if (fullDate.Length > 0 && string.IsNullOrWhiteSpace(fullDate[0]) == false)
                    {
                        Day = Convert.ToInt32(fullDate[0]);
                    }
                }
                catch (FormatException) { dateTimePicker1.Value = new DateTime(Year, Month, Day, hour, minute, second); HasError = true; }
                finally { try { dateTimePicker1.Value = new DateTime(Year, Month, Day, hour, minute, second); } catch { HasError = true; } }

                textBox1.Text = dateTimePicker1.Text;
            }
            else
            {
                // Cuts the number out between the optional sign and the optional suffix. For
                // "+3D": start 1, end 2, so "3" is read. A lone "+" asks for one character past
                // the end, which throws and sets the flag.
                int length = (directionPosition > -1 ? 1 : 0);
                int length2 = textBox1.TextLength - (indicatorPosition > -1 ? 1 : 0);
                double Days;
                try
                {
                    Days = Convert.ToDouble(textBox1.Text.Substring(length, (length2 - length > 0 ? length2 - length : 1)));
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentOutOfRangeException)
                {
                    HasError = true;
                    return;
                }
                // Offsets are applied to the picker's current value, not to now. For example,
                // "-10" moves it ten days back.
                Days = Direction.IndexOf(textBox1.Text.Substring(0, 1)) == Direction.IndexOf("-") ? Days * -1 : Days;
                switch (indicatorPosition)
                {
                    case 0:
                    // With a sign but no suffix, the index is -1 and falls here, so the number
                    // counts as days.
                    default:
                        {
                            dateTimePicker1.Value = dateTimePicker1.Value.AddDays(Days);
                            break;
                        }

                    case 1:
                        {
                            Days *= 7;
                            dateTimePicker1.Value = dateTimePicker1.Value.AddDays(Days);
                            break;
                        }

                    case 2:
                        {
                            // Convert.ToInt32 rounds to the nearest integer, with ties going to
                            // the even one, so "1.5M" adds two months.
                            dateTimePicker1.Value = dateTimePicker1.Value.AddMonths(Convert.ToInt32(Days));
                            break;
                        }

                    case 3:
                        {
                            dateTimePicker1.Value = dateTimePicker1.Value.AddYears(Convert.ToInt32(Days));
                            break;
                        }
                }

                Text = dateTimePicker1.Text;
            }
        }
    }

    private void Input_TextChanged(object sender, EventArgs e)
    {
        // The text box always shows the picker's formatted text, whatever was typed.
        if (textBox1.Text != dateTimePicker1.Text)
        {
            textBox1.Text = dateTimePicker1.Text;
        }

        if (Text == dateTimePicker1.MinDate.Date.ToShortDateString())
        {
            Text = "00.00.0000";
        }
    }

    private void Input_FormatChanged(object sender, EventArgs e)
    {
        // The picker fills the width after the label. The text box is kept narrower so the
        // picker's drop-down button stays uncovered at its right edge.
        int wi = Width - LabelWidth;
        dateTimePicker1.Width = wi;
        dateTimePicker1.Left = textBox1.Left;
        if (SystemInformation.IsComboBoxAnimationEnabled == false)
        {
            textBox1.Width = dateTimePicker1.Width - (SystemInformation.VerticalScrollBarWidth + 1);
        }
        else
        {
            // The button margin depends on the format: 16 pixels for Long, 34 for every other
            // format.
            int w = dateTimePicker1.Format != DateTimePickerFormat.Long ? 34 : 16;
            if (textBox1.Width != dateTimePicker1.Width - w)
            {
                textBox1.Width = wi - w;
            }
        }
    }

    private void SetPickerEnabled(object sender, EventArgs e)
    {
        // Disabling the text box also disables the picker, so the picker cannot be opened while
        // the box is disabled.
        dateTimePicker1.Enabled = textBox1.Enabled;
    }
    [Description("Gibt an, wie das Datum angezeigt werden soll."), Category("Eingabeelement"), DefaultValue(typeof(DateTimePickerFormat), "Short"), Browsable(true)]
    public DateTimePickerFormat DateTimePickerFormat
    {
        get  { return dateTimePicker1.Format;} 
        set { dateTimePicker1.Format = value;}
    }

    [Description("Gibt das Custom Format an, in welchen wie das Datum angezeigt werden soll."), Category("Eingabeelement"), DefaultValue(typeof(string), "dd.MM.yyyy HH:mm:ss"), Browsable(true)]
    public string CustomFormat
    {
        get {  return dateTimePicker1.CustomFormat;}
        set { dateTimePicker1.CustomFormat = value;}
    }

    [Description("Enthält den Wert des DateTime Pickers"), Category("Eingabeelement"), DefaultValue(typeof(string), "1899-12-31 00:00:00"), Browsable(true)]
    public string Value
    {
        // Reading and writing go through the picker's Text, so a value set here appears formatted
        // in the text box by way of Input_TextChanged.
        get {return dateTimePicker1.Text; }
        set {dateTimePicker1.Text = value;}
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Both controls are placed at the same spot after the label. The final SetChildIndex puts the
    /// text box on top, and the picker's TabStop is false, so tabbing lands on the box.
    /// </summary>
    private void InitializeComponent()
    {
        this.textBox1 = new System.Windows.Forms.TextBox();
        this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
        this.SuspendLayout();
        // 
        // textBox1
        // 
        this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.textBox1.Location = new System.Drawing.Point(100, 0);
        this.textBox1.Margin = new System.Windows.Forms.Padding(0);
        this.textBox1.Name = "textBox1";
        this.textBox1.Size = new System.Drawing.Size(66, 21);
        this.textBox1.TabIndex = 1;
        // 
        // dateTimePicker1
        // 
        this.dateTimePicker1.CustomFormat = "dd.MM.yyyy HH:mm:ss";
        this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        this.dateTimePicker1.Location = new System.Drawing.Point(100, 0);
        this.dateTimePicker1.Margin = new System.Windows.Forms.Padding(0);
        this.dateTimePicker1.Name = "dateTimePicker1";
        this.dateTimePicker1.Size = new System.Drawing.Size(100, 21);
        this.dateTimePicker1.TabIndex = 2;
        this.dateTimePicker1.TabStop = false;
        // 
        // SOLLETORDateTimePicker
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.Controls.Add(this.textBox1);
        this.Controls.Add(this.dateTimePicker1);
        this.ErrorToolTipText = "Ein ungültige Datum bzw. Zeit wurde erkannt! Datum wurde auf den heutigen Tag gesetzt.";
        this.Name = "SOLLETORDateTimePicker";
        this.Controls.SetChildIndex(this.dateTimePicker1, 0);
        this.Controls.SetChildIndex(this.textBox1, 0);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
