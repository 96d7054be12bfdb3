/*
 * Extends the WinForms check box with a custom border and a small square marker painted in its
 * top-right corner. Property setters store their value and call Refresh, so each change repaints
 * at once. PaintBorderAndMarker is attached to the Paint event in the constructor and reads the
 * shared fields on every paint to choose the border drawing, the marker size and the marker fill.
 * The marker appears only while the box is mandatory or has an error.
 */
using Shared.BL.SOLLETOR;
using GlobalTypes = Shared.BL.SOLLETOR.GlobalTypes;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Windows.Forms;

namespace Shared.GUI.Controls
{
    public class SOLLETORCheckBox : CheckBox
    {
        #region private Steuerelementattribute
        private Color MarkerBlinkColor = Color.Red;
        /// <summary>
        /// Recomputed on every paint from markerSize and the control height, so it only holds the
        /// geometry of the last paint; it is the outline, while the fill uses a rectangle one pixel
        /// inside it.
        /// </summary>
        private Rectangle Marker;
        private GlobalTypes.ControlStyle controlStyle = GlobalTypes.ControlStyle.Smooth;
        private Color errorColor = Color.Red;
        private bool isPflicht = false;
        private bool hasError = false;
        /// <summary>
        /// 0 means the marker side is derived from the control height at paint time.
        /// </summary>
        private int markerSize = 6;
        private int errorBlinkDuration = 3000;
        public int errorBlinkRate = 300;
        #endregion

        #region Public Properties

        #region Eingabeelement

        [
            Description("Zugehöriges Eingabeelement ist ein Pflichtfeld"),
            Category("Eingabeelement"),
            DefaultValue(typeof(bool), "false"),
            Browsable(true)
        ]
        public bool IsMandatory
        {
            set
            {
                isPflicht = value;
                Refresh();
            }
            get
            {
                return isPflicht;
            }
        }
        #endregion
        #region Darstellung
        [
            Description("Gibt an, wie der Rahmen des Labels bzw. Buttons gezeichnet werden sollen."),
            Category("Darstellung"),
            DefaultValue(typeof(GlobalTypes.ControlStyle), "Smooth"),
            Browsable(true)
        ]
        public GlobalTypes.ControlStyle ControlStyle
        {
            set
            {
                this.controlStyle = value;
                this.Refresh();
                // Refresh runs before StyleChanged is raised with null event arguments, so
                // handlers of that event see the control already repainted.
                this.OnStyleChanged(null);
            }
            get
            {
                return this.controlStyle;
            }
        }
        [
            Description("Maximal Größe des Markers für Pflichtfeld und Fehlermarkierung.\nBei 0 wird ein drittel der Labelhöhe verwendet.\nIn beiden fällen beträgt der minimalwert 6 Pixel, maximal sind 15 Pixel möglich."),
            Category("Darstellung"),
            DefaultValue(typeof(int), "6"),
            Browsable(true)
        ]
        public int MarkerSize
        {
            set
            {
                // Values 1 to 5 become 6 and values above 15 become 15, so 3 stores 6 and 20
                // stores 15; 0 is kept and means auto-size in the paint handler.
                markerSize = value > 0 && value < 6 ? 6 : value > 15 ? 15 : value;
                Refresh();
            }
            get
            {
                return markerSize;
            }
        }
        #endregion
        #region Error Handling
        [
            Description("Farbe für Pflicht- und Fehlermarker"),
            Category("Error Handling"),
            DefaultValue(typeof(Color), "Red"),
            Browsable(true)
        ]
        public Color ErrorColor
        {
            set
            {
                errorColor = value;
                this.Refresh();
            }
            get
            {
                return errorColor;
            }
        }

        [
            Description("Flag für Eingabefehler"),
            Category("Error Handling"),
            DefaultValue(typeof(bool), "false"),
            Browsable(true)
        ]
        public bool HasError 
        {
            set
            {
                hasError = value;
                Refresh();
            }
            get
            {
                return hasError;
            }
        }

        [
            Description("Dauer des blinkens bei Fehlermarker in Millisekunden"),
            Category("Error Handling"),
            DefaultValue(typeof(int), "3000"),
            Browsable(true)
        ]
        public int ErrorBlinkDuration
        {
            set
            {
                errorBlinkDuration = value;
            }
            get
            {
                return errorBlinkDuration;
            }
        }

        [
            Description("Blinkintervall des Fehlermarkers in Millisekunden."),
            Category("Error Handling"),
            DefaultValue(typeof(int), "300"),
            Browsable(true)
        ]
        public int ErrorBlinkRate
        {
            set 
            {
                errorBlinkRate = value;
            }
            get
            {
                return errorBlinkRate;
            }

        }
        #endregion

        #endregion

        #region Overrides
        private void PaintBorderAndMarker(object sender, PaintEventArgs e)
        {
            // The border turns errorColor while the box has focus and is black otherwise.
            Pen borderPen = new Pen(this.Focused ? errorColor : Color.Black);
            Pen markerBorderPen = new Pen(Color.Black);
            // Error markers are filled with MarkerBlinkColor and other markers with gray.
            Brush markerBrush = hasError ? new SolidBrush(MarkerBlinkColor) : Brushes.Gray;
            // Width and height are reduced by one because DrawRectangle covers one pixel more than
            // the given size, which keeps the right and bottom edges inside the control.
            Rectangle borderRect = new Rectangle()
            {
                Width = this.Width - 1,
                Height = this.Height - 1,
                Y = 0,
                X = 0
            };

            // Auto size is a third of the height clamped to 6..15: height 24 gives 8, height 12
            // gives 4 and so 6, and height 60 gives 20 and so 15.
            Marker.Height = markerSize != 0 ? markerSize : this.Height / 3 < 6 ? 6 : this.Height / 3 > 15 ? 15 : this.Height / 3;
            Marker.Width = Marker.Height;
            Marker.Y = 0;
            // Anchors the square to the top-right corner; with width 100 and size 8, X is 91 and
            // the outline spans pixels 91 to 99, the last column.
            Marker.X = this.Width - (Marker.Width + 1);
            // The fill starts one pixel right and down and is one pixel smaller, so with the
            // numbers above it covers 92..98 and leaves the black outline visible.
            Rectangle markerRect = new Rectangle()
            {
                Y = 1,
                X = Marker.X + 1,
                Width = Marker.Width - 1,
                Height = Marker.Height - 1
            };

            // Focus overrides the style, so a focused Smooth box also gets the full rectangle;
            // styles other than Flat and Smooth get no border when unfocused.
            if (controlStyle == GlobalTypes.ControlStyle.Flat || Focused)
            {
                e.Graphics.DrawRectangle(borderPen, borderRect);
            }
            else if(controlStyle == GlobalTypes.ControlStyle.Smooth)
            {
                // Smooth draws only a bottom edge: a white line at Height - 2 above a gray line at
                // Height - 1.
                e.Graphics.DrawLine(new Pen(Color.White), new Point(0,borderRect.Height - 1) , new Point(borderRect.Width, borderRect.Height - 1));
                e.Graphics.DrawLine(new Pen(Color.Gray), new Point(0, borderRect.Height), new Point(borderRect.Width, borderRect.Height));
            }
            
            // An error shows the marker even when the field is not mandatory.
            if (IsMandatory || hasError)
            {
                e.Graphics.DrawRectangle(markerBorderPen, Marker);
                e.Graphics.FillRectangle(markerBrush, markerRect);
            }
        }
        #endregion
        public SOLLETORCheckBox()
        {           
            InitializeComponent();
            // The handler runs on every Paint event and draws over what the base control has
            // painted.
            Paint += new PaintEventHandler(PaintBorderAndMarker);
        }
        /// <summary>
        /// Sets a 3-pixel left padding; the SuspendLayout/ResumeLayout(false) pair resumes layout
        /// without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            Padding = new Padding(3, 0, 0, 0);
            SuspendLayout();
            ResumeLayout(false);
        }
    }
}
