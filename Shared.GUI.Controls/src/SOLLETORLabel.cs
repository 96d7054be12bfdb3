namespace Shared.GUI.Controls;
using Shared.BL.SOLLETOR.GlobalTypes;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System;

using System.Windows.Forms;

/// <summary>
/// A label that draws its own border and a square marker in its top-right corner for mandatory
/// fields and errors.
/// </summary>
public class SOLLETORLabel : Label
{
    #region "Variablen"

    private int BlinkDuration;
    private Timer BlinkRate;
    private Color MarkerBlinkColor = Color.Red;
    private bool isFocused = false;
    private bool isPflicht = false;
    private bool hasError = false;
    private string caption = "Beschriftung";
    private int markerSize = 6;
    private ControlStyle controlStyle = ControlStyle.Smooth;
    private Color errorColor = Color.Red;
    private int errorBlinkDuration = 3000;
    #endregion



    #region "Constructors"

    public SOLLETORLabel()
        : base()
    {
        Initialize();
    }

    #endregion

    #region "Methods"

    private void Initialize()
    {
        Font = new Font("Arial", 9, FontStyle.Regular, GraphicsUnit.Point, 0);
        Paint += PaintBorderAndMarker;
        TextAlign = ContentAlignment.MiddleLeft;
        AutoSize = false;

        BlinkRate = new Timer();
        BlinkRate.Interval = 300;
        BlinkRate.Tick += BlinkRate_Tick;
    }

    /// <summary>
    /// Zeichnen des Eingabefeld Rahmen und des Pflicht- bzw. Fehlermarkers.
    /// </summary>
    private void PaintBorderAndMarker(object sender, PaintEventArgs e)
    {
        SOLLETORLabel currentLabel = this;

        // Despite its name, this pen is red only while IsFocused is set; otherwise it is black.
        Pen RedPen = new Pen(currentLabel.IsFocused ? Color.Red : Color.Black);
        Pen BlackPen = new Pen(Color.Black);
        Brush MarkerBrush = currentLabel.HasError ? (Brush) new SolidBrush(currentLabel.MarkerBlinkColor) : Brushes.Gray;

        Rectangle borderRect = new Rectangle()
        {
            Width = currentLabel.Width - 1,
            Height = currentLabel.Height - 1,
            Y = 0,
            X = 0
        };

        // The marker side is MarkerSize when non-zero, otherwise a third of the height clamped to
        // 6 to 15. Height 21 gives 7, and height 60 gives 15. X places it flush with the right
        // edge.
        Rectangle markerFrameRect = new Rectangle()
        {
            Height = currentLabel.MarkerSize != 0 ? (int) currentLabel.MarkerSize : (currentLabel.Height / 3 < 6 ? 6 : (currentLabel.Height / 3 > 15 ? 15 : currentLabel.Height / 3)),
            Width = (currentLabel.MarkerSize != 0 ? (int) currentLabel.MarkerSize : (currentLabel.Height / 3 < 6 ? 6 : (currentLabel.Height / 3 > 15 ? 15 : currentLabel.Height / 3))),
            Y = 0,
            X = currentLabel.Width - ((currentLabel.MarkerSize != 0 ? (int)currentLabel.MarkerSize : (currentLabel.Height / 3 < 6 ? 6 : (currentLabel.Height / 3 > 15 ? 15 : currentLabel.Height / 3))) + 1)
        };

        // The fill is inset one pixel so the black frame stays visible.
        Rectangle MarkerRect = new Rectangle()
        {
            Y = 1,
            X = markerFrameRect.X + 1,
            Width = markerFrameRect.Width - 1,
            Height = markerFrameRect.Height - 1
        };

        // Ansi style or focus draws a full frame. Smooth style without focus draws only a white
        // line over a gray line at the bottom.
        if (currentLabel.ControlStyle == ControlStyle.Ansi || currentLabel.IsFocused)
        {
            e.Graphics.DrawRectangle(RedPen, borderRect);
        }
        else if (currentLabel.ControlStyle == ControlStyle.Smooth)
        {
            e.Graphics.DrawLine(new Pen(Color.White), new Point(0, borderRect.Height - 1), new Point(borderRect.Width, borderRect.Height - 1));
            e.Graphics.DrawLine(new Pen(Color.Gray), new Point(0, borderRect.Height), new Point(borderRect.Width, borderRect.Height));
        }

        // The marker appears only for mandatory fields or errors. Without an error it is gray.
        if (currentLabel.IsMandatory | currentLabel.HasError)
        {
            e.Graphics.DrawRectangle(BlackPen, markerFrameRect);
            e.Graphics.FillRectangle(MarkerBrush, MarkerRect);
        }
    }

    private void BlinkRate_Tick(object sender, EventArgs e)
    {
        BlinkDuration++;
        MarkerBlinkColor = MarkerBlinkColor == ErrorColor ? Color.Gray : ErrorColor;
        // Blinking stops only once ticks times interval reaches the duration and the colour is
        // back on ErrorColor, so the marker always ends lit. With 300 ms and 3000 ms, it stops at
        // tick 10 in red.
        BlinkRate.Enabled = !(BlinkDuration * ErrorBlinkRate >= ErrorBlinkDuration) || !(MarkerBlinkColor == ErrorColor);
        Refresh();
    }

    #endregion

    #region "Publish Properties"

    [Description("Hier kann die Beschriftung des Labels gesetzt werden."), Category("Darstellung"), DefaultValue(typeof(string), "Beschriftung"), Browsable(true)]
    public string Caption
    {
        get
        {
            return Text;
        }
        set
        {
            Text = value;
            Refresh();
        }
    }

    [Description("Hier kann die Beschriftung des Labels gesetzt werden."), Category("Darstellung"), DefaultValue(typeof(string), "Beschriftung"), Browsable(false)]
    public override string Text { get { return caption; } set { caption = value; } }
    [Description("Wenn das dazugehörige Eingabeelement den Focus erhält, wird der Rahmen in Rot angezeigt."), Category("Verhalten"), DefaultValue(typeof(bool), "false"), Browsable(false)]
    public bool IsFocused { get { return isFocused; } set { isFocused = value; Refresh(); } }
    [Description("Zugehöriges Eingabeelement ist ein Pflichtfeld"), Category("Eingabeelement"), DefaultValue(typeof(bool), "false"), Browsable(true)]
    public bool IsMandatory { get { return isPflicht; } set { isPflicht = value; Refresh(); } }
    [Description("Maximal Größe des Markers für Pflichtfeld und Fehlermarkierung.\nBei 0 wird ein drittel der Labelhöhe verwendet.\nIn beiden fällen beträgt der minimalwert 6 Pixel, maximal sind 15 Pixel möglich."), Category("Darstellung"), DefaultValue(typeof(int), "6"), Browsable(true)]
    public int MarkerSize
    {
        set
        {
            // A value of 0 keeps automatic sizing. Values from 1 to 5 become 6, and values above
            // 15 become 15.
            markerSize = value > 0 & value < 6 ? 6 : value > 15 ? 15 : value;
            Refresh();
        }

        get
        {
            return markerSize;
        }
    }
    [Description("Gibt an, wie der Rahmen des Labels bzw. Buttons gezeichnet werden sollen."), Category("Darstellung"), DefaultValue(typeof(ControlStyle), "Smooth"), Browsable(true)]
    [MergableProperty(true)]
    public ControlStyle ControlStyle
    {
        get
        {
            return controlStyle;
        }
        set
        {
            controlStyle = value;
            Refresh();
            // Raises StyleChanged with null event args.
            OnStyleChanged(null);
        }
    }
    [Description("Flag für Eingabefehler"), Category("Error Handling"), DefaultValue(typeof(bool), "false"), Browsable(true)]
    public bool HasError { get { return hasError; } set { hasError = value; BlinkRate.Enabled = hasError; BlinkDuration = 0; Refresh(); } }
    [Description("Farbe für Pflicht- und Fehlermarker"), Category("Error Handling"), DefaultValue(typeof(Color), "Red"), Browsable(true)]
    public Color ErrorColor { get { return errorColor; } set { errorColor = value; Refresh(); } }
    [Description("Dauer des blinkens bei Fehlermarker in Millisekunden"), Category("Error Handling"), DefaultValue(typeof(int), "3000"), Browsable(true)]
    public int ErrorBlinkDuration { get { return errorBlinkDuration; } set { errorBlinkDuration = value; } }
    [Description("Blinkintervall des Fehlermarkers in Millisekunden."), Category("Error Handling"), DefaultValue(typeof(int), "300"), Browsable(true)]
    public int ErrorBlinkRate { get { return BlinkRate.Interval; } set { BlinkRate.Interval = value; } }

    #endregion
}
