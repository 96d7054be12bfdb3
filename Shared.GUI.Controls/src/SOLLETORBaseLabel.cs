using System;
using Shared.BL.SOLLETOR;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using GlobalTypes = Shared.BL.SOLLETOR.GlobalTypes;

namespace Shared.GUI.Controls
{
  /// <summary>
  /// Caption control that draws a label and adopts the one child control added after it as its
  /// input. It marks mandatory fields and blinks the marker on an error.
  /// </summary>
  [DefaultProperty("LabelText")]
  public class SOLLETORBaseLabel : UserControl
  {
    public Type        InputType;
    public Color       MarkerBlinkColor = Color.Red;
    
    #region Unsichtbare Properties

    /// <summary>
    /// Empty until an input is adopted. Every access to the input is guarded by this check.
    /// </summary>
    private string                        inputName          = string.Empty;
    /// <summary>
    /// Counts timer ticks, not milliseconds.
    /// </summary>
    private int                           BlinkDuration;
    private Rectangle                     Marker;

    private IContainer                    components;
    private Timer                         BlinkRate;
    private ToolTip                       toolTip;
    private Label                         label;

    #endregion

    public SOLLETORBaseLabel()
    {
      InitializeComponent();
      label.Paint       += new PaintEventHandler(PaintBorderAndMarker);
      this.Enter        += new EventHandler(InputEnter);
      this.Leave        += new EventHandler(InputLeave);
      // Leave and Validating both run the check, so it can run twice on one focus change. This is
      // harmless because the result depends only on the current text. InputLeave is registered
      // first on Leave, so IsFocused is already false when the check runs.
      this.Leave        += new EventHandler(InputValidating);
      this.Validating   += new CancelEventHandler(InputValidating);
      this.FontChanged  += new EventHandler(GUIResize);
      this.Resize       += new EventHandler(GUIResize);
      label.MouseHover  += new EventHandler(ShowToolTip);
      label.Resize      += new EventHandler(GUIResize);
      // Hooked after InitializeComponent, so adding the label raises no InitInput.
      this.ControlAdded += new ControlEventHandler(InitInput);
    }

    #region Properties

    private int                           labelWidth         = 100;
    [Description("Name des Eingabeelements")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(string), "")]
    [Browsable(false), ReadOnly (true)]
    public string                         InputName
                                          {
                                            get { return      inputName; }
                                            set { inputName = value;   }
                                          }

    [Description("Breite des Labels")]
    [Category("Darstellung")]
    [DefaultValue(typeof(Int32), "100")]
    [Browsable(true)]
    public Int32                          LabelWidth
                                          {
                                            get { return      labelWidth; }
                                            set { labelWidth = value;
                                                  // 0 lets the label span the whole control width.
                                                  label.Width = labelWidth == 0 ? Width : labelWidth;
                                                  Refresh();
                                                }
                                          }

    private ContentAlignment              labelAlign         = ContentAlignment.MiddleLeft;
    [Description("Textausrichtung des Labels")]
    [Category("Darstellung")]
    [DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
    [Browsable(true)]
    public ContentAlignment               LabelAlign
                                          {
                                            get { return      labelAlign; }
                                            set { labelAlign = value;
                                                  label.TextAlign = labelAlign;
                                                  Refresh();
                                                }
                                          }

    [Description("Text des Labels")]
    [Category("Darstellung")]
    [DefaultValue(typeof(string), "")]
    [Browsable(true)]
    public string                         Caption
                                          {
                                            get { return label.Text; }
                                            set { label.Text = value;}
                                          }

    private string                        toolTipTitle       = string.Empty;
    [Description("Titel des ToolTips")]
    [Category("Darstellung")]
    [DefaultValue(typeof(string), "")]
    [Browsable(true)]
    public string                         ToolTipTitle
                                          {
                                            get { return toolTipTitle; }
                                            set { toolTipTitle = value;}
                                          }

    private string                        toolTipText       = string.Empty;
    [Description("Text des ToolTips")]
    [Category("Darstellung")]
    [DefaultValue(typeof(string), "")]
    [Browsable(true)]
    public string                         ToolTipText
                                          {
                                            get { return toolTipText; }
                                            set { toolTipText = value;}
                                          }

    private Color                         inputColor         = SystemColors.Window;
    [Description("Hintergrundfarbe für Eingabeelement")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(SystemColors), "Window")]
    [Browsable(true)]
    public Color                          InputColor
                                          {
                                            get { return      inputColor; }
                                            set { inputColor = value;
                                                  // Applied at once only after an input is adopted.
                                                  // Otherwise it is stored and used on the next Enter
                                                  // or validation.
                                                  if (!string.IsNullOrEmpty(inputName))
                                                    Controls[inputName].BackColor = inputColor;
                                                }
                                          }
    
    private bool inputErrorHighLight = false;
    [Description("Hintergrundfarbe für Eingabefeld bei Fehler auf errorColor setzen")]
    [Category("Error Handling")]
    [DefaultValue(typeof(bool), "false")]
    [Browsable(true)]
    public bool InputErrorHighLight
    {
      get { return inputErrorHighLight; }
      set { inputErrorHighLight = value; }
    }

    private Color                         errorColor         = Color.Red;
    [Description("Farbe für Pflicht- und Fehlermarker")]
    [Category("Error Handling")]
    [DefaultValue(typeof(Color), "Red")]
    [Browsable(true)]
    public Color                          ErrorColor
                                          {
                                            get { return      errorColor; }
                                            set { errorColor = value;
                                                  Refresh();
                                                }
                                          }

    private bool                          hasError;
    [Description("Flag für Eingabefehler")]
    [Category("Error Handling")]
    [DefaultValue(typeof(Boolean), "false")]
    [Browsable(false)]
    public bool                           HasError
                                          {
                                            get { return hasError;  }
                                            set { hasError = value;
                                                  // Setting true starts the blink timer and setting
                                                  // false stops it. The tick count is reset, so every
                                                  // new error blinks for the full ErrorBlinkDuration.
                                                  BlinkRate.Enabled = HasError;
                                                  BlinkDuration     = 0;
                                                  Refresh();
                                                }
                                          }

    private string                        errorToolTipTitle  = "Eingabe fehlerhaft";
    [Description("Titel für den ToolTip der erscheint wenn das Eingabeelement einen Fehler generiert")]
    [Category("Error Handling")]
    [DefaultValue(typeof(string), "Eingabe fehlerhaft")]
    [Browsable(true)]
    public string                         ErrorToolTipTitle
                                          {
                                            get { return errorToolTipTitle; }
                                            set { errorToolTipTitle = value;}
                                          }

    private string                        errorToolTipText   = "Bei einem Pflichtfeld ist eine Eingabe zwingend erforderlich.";
    [Description("Text für den ToolTip der erscheint wenn das Eingabeelement einen Fehler generiert")]
    [Category("Error Handling")]
    [DefaultValue(typeof(string), "Bei einem Pflichtfeld ist eine Eingabe zwingend erforderlich.")]
    [Browsable(true)]
    public string                         ErrorToolTipText
                                          {
                                            get { return errorToolTipText; }
                                            set { errorToolTipText = value;}
                                          }

    private int                           errorBlinkDuration = 3000;    //Angabe in Millisekunden
    [Description("Dauer des blinkens bei Fehlermarker in Millisekunden")]
    [Category("Error Handling")]
    [DefaultValue(typeof(Int32), "3000")]
    [Browsable(true)]
    public Int32                          ErrorBlinkDuration
                                          {
                                            get { return errorBlinkDuration; }
                                            set { errorBlinkDuration = value;}
                                          }

    [Description("Blinkintervall des Fehlermarkers in Millisekunden.")]
    [Category("Error Handling")]
    [DefaultValue(typeof(Int32), "300")]
    [Browsable(true)]
    public Int32                          ErrorBlinkRate
                                          {
                                            // This is the timer interval itself. A Windows Forms
                                            // timer rejects values below 1.
                                            get { return      BlinkRate.Interval; }
                                            set { BlinkRate.Interval = value;     }
                                          }
    
    private bool                          isPflicht;
    [Description("Zugehöriges Eingabeelement ist ein Pflichtfeld")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(Boolean), "false")]
    [Browsable(true)]
    public bool                           IsMandatory
                                          {
                                            get { return      isPflicht;  }
                                            set { isPflicht = value;
                                                  Refresh();
                                                }
                                          }

    private bool                          validateOnLeave;
    [Description("Validierung wird beim verlassen das Eingabeelements angestossen.")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(Boolean), "false")]
    [Browsable(true)]
    public bool                           ValidateOnLeave
                                          {
                                            get { return      validateOnLeave; }
                                            set { validateOnLeave = value;
                                                }
                                          }

    private Boolean                       isFocused;
    [Description("Wenn das dazugehörige Eingabeelement den Focus erhält, wird der Rahmen in Rot angezeigt.")]
    [Category("Verhalten")]
    [DefaultValue(typeof(Boolean), "false")]
    [Browsable(false)]
    public Boolean                        IsFocused
                                          {
                                            get { return      isFocused; }
                                            set { isFocused = value;
                                                  Refresh();
                                                }
                                          }

    private Int32                         markerSize         = 6;
    [Description("Maximal Größe des Markers für Pflichtfeld und Fehlermarkierung.\nBei 0 wird ein drittel der Labelhöhe verwendet.\nIn beiden fällen beträgt der minimalwert 6 Pixel, maximal sind 15 Pixel möglich.")]
    [Category("Darstellung")]
    [DefaultValue(typeof(Int32), "6")]
    [Browsable(true)]
    public Int32                          MarkerSize
                                          {
                                            get { return      markerSize; }
                                            // Values 1..5 become 6 and values above 15 become 15.
                                            // Zero is kept, because paint then derives the size
                                            // from the height. For example 3 becomes 6, 20 becomes
                                            // 15, and 0 stays 0.
                                            set { markerSize = ((value > 0) & (value < 6) ? 6 : (value > 15) ? 15 : value); 
                                                  Refresh();
                                                }
                                          }

    private GlobalTypes.ControlStyle      controlStyle       = GlobalTypes.ControlStyle.Smooth;
    [Description("Gibt an, wie der Rahmen des Labels bzw. Buttons gezeichnet werden sollen.")]
    [Category("Darstellung")]
    [DefaultValue(typeof(GlobalTypes.ControlStyle), "Smooth")]
    [Browsable(true)]
    public GlobalTypes.ControlStyle       ControlStyle
                                          {
                                            get { return      controlStyle; }
                                            set { controlStyle = value; 
                                                  Refresh();
                                                  OnStyleChanged(null);
                                                }
                                          }

    [Description("Gibt an, wie der Rahmen des Eingabeelement gezeichnet werden soll.")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(BorderStyle), "Fixed3D")]
    [Browsable(true)]
    public BorderStyle                    BorderStyle
                                          {
                                            get { return GetInputBorderStyle(); }
                                            set { SetInputBorderStyle(value);   }
                                          }

    [Description("Gibt an, ob das Eingabeelement bearbeitbar ist.")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(Boolean), "true")]
    [Browsable(true)]
    public bool                           Enabled
                                          {
                                            get { return      GetInputEnabled(); }
                                            set { SetInputEnabled(value);        }
                                          }

    private bool                          isLabelBorderVisible = true;

    [Description("Gibt an, ob das Eingabeelement bearbeitbar ist.")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(Boolean), "true")]
    [Browsable(true)]
    public bool                           IsLabelBorderVisible
                                          {
                                            get { return isLabelBorderVisible; }
                                            set { isLabelBorderVisible = value; }
                                          }
    
    #endregion
    
    #region Events

    public delegate void InputOnTextChange        (object sender, System.EventArgs            e);
    [Description("Wenn der Text im Eingabeelement sich ändert.")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(Boolean), "")]
    [Browsable(true)]
    public event         InputOnTextChange        TextChanged;
    protected virtual void                        OnTextChanged      (object sender, System.EventArgs            e)
                                                  { if (TextChanged != null) TextChanged(sender, e); }

    public delegate void InputOnKeyUp             (object sender, System.Windows.Forms.KeyEventArgs           e);
    [Category("Taste")]
    [Browsable(true)]
    public event         InputOnKeyUp             KeyUp;
    protected virtual void                        OnKeyUp            (object sender, System.Windows.Forms.KeyEventArgs           e)
                                                  { if (KeyUp != null) KeyUp(sender, e); }

    public delegate void InputOnKeyDown           (object sender, System.Windows.Forms.KeyEventArgs           e);
    [Category("Taste")]
    [Browsable(true)]
    public event         InputOnKeyDown           KeyDown;
    protected virtual void                        OnKeyDown          (object sender, System.Windows.Forms.KeyEventArgs           e)
                                                  { if (KeyDown != null) KeyDown(sender, e); }

    public delegate void InputOnKeyPress          (object sender, System.Windows.Forms.KeyPressEventArgs      e);
    [Category("Taste")]
    [Browsable(true)]
    public event         InputOnKeyPress          KeyPress;
    protected virtual void                        OnKeyPress         (object sender, System.Windows.Forms.KeyPressEventArgs      e)
                                                  { if (KeyPress != null) KeyPress(sender, e); }

    public delegate void InputOnPreviewKeyPress   (object sender, System.Windows.Forms.PreviewKeyDownEventArgs e);
    [Category("Taste")]
    [Browsable(true)]
    public event         InputOnPreviewKeyPress   PreviewKeyDown;
    protected virtual void                        OnPreviewKeyDown   (object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
                                                  { if (PreviewKeyDown != null) PreviewKeyDown(sender, e); }

    [Description("Text des Eingabeelements")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(string), "")]
    [Browsable(false)]
    public override string                        Text
                                                  {
                                                    get { return GetInputText(); }
                                                    set { SetInputText(value); }
                                                  }

    [Description("Text des Eingabeelements")]
    [Category("Eingabeelement")]
    [DefaultValue(typeof(string), "")]
    [Browsable(true)]
    [Bindable(true)]   //Für Datasource
    public string                                 Value
                                                  {
                                                    get { return GetInputText(); }
                                                    set { SetInputText(value); }
                                                  }
    #endregion

    #region Funktionen für Property-Zugriffe

    private BorderStyle GetInputBorderStyle()
    {
      BorderStyle rc = BorderStyle.None;
      if (!string.IsNullOrEmpty(inputName))
      {
        // Matches the exact type only. Derived types, or no adopted input, give BorderStyle.None.
        if (InputType == new MaskedTextBox().GetType())       rc = ((MaskedTextBox)(Controls[inputName])).BorderStyle;
        if (InputType == new NumericUpDown().GetType())       rc = ((NumericUpDown)(Controls[inputName])).BorderStyle;
        if (InputType == new TextBox().GetType())             rc = ((TextBox)      (Controls[inputName])).BorderStyle;
      }
      return rc;
    }
    private void SetInputBorderStyle(BorderStyle value)
    {
      if (!string.IsNullOrEmpty(inputName))
      {
        if (Controls[inputName].GetType() == new MaskedTextBox().GetType())  ((MaskedTextBox)(Controls[inputName])).BorderStyle = value;
        if (Controls[inputName].GetType() == new NumericUpDown().GetType())  ((NumericUpDown)(Controls[inputName])).BorderStyle = value;
        if (Controls[inputName].GetType() == new TextBox().GetType())        ((TextBox)      (Controls[inputName])).BorderStyle = value;

        // The input is first stretched to full height. Controls that keep a smaller height, such
        // as a single-line box, are then centred vertically. Height 30 with a 23 pixel box gives
        // Top 3.
        Controls[inputName].Top = 0;
        Controls[inputName].Height = Height;
        if (Controls[inputName].Height < this.Height)
        {
          Controls[inputName].Top = (Height - Controls[inputName].Height) / 2; 
        }
      }
    }

    private Boolean GetInputEnabled()
    {
      // Without an adopted input this reports true.
      return string.IsNullOrEmpty(inputName) || Controls[inputName].Enabled; 
    }
    private void SetInputEnabled(Boolean value)
    {
      if (!string.IsNullOrEmpty(inputName))
        Controls[inputName].Enabled = value;
      // Disabling clears the error and stops the blinking. Enabling does not re-run the check.
      if (!value) HasError = false;
    }

    private string GetInputText()
    {
      if (!string.IsNullOrEmpty(inputName))
        return Controls[inputName].Text; 
      return string.Empty;
    }
    private void SetInputText(string value)
    {
      if (!string.IsNullOrEmpty(inputName))
        Controls[inputName].Text = value; 
    }

    #endregion

    #region Implementationen für Events

    private void GUIResize(object sender, EventArgs e)
    {
      // The input starts at the labelWidth field, not at the label's actual width, and fills the
      // rest of the control.
      label.Width     = LabelWidth == 0 ? this.Width : LabelWidth;
      label.Height    = this.Height;
      if (!string.IsNullOrEmpty(inputName))
      {
        Controls[inputName].Height  = this.Height;              //Eingabeelement
        Controls[inputName].Left    = labelWidth;
        Controls[inputName].Width   = this.Width - labelWidth;
      }
      Refresh();
    }

    private void InitInput(object sender, ControlEventArgs e)
    {
      //Eventlöse für Eingabeelemente generischer weiterleiten
      if ((Controls.Count > 1) & (inputName == string.Empty))
      {
        // The label is Controls[0], so the first control added after it becomes the input. Once
        // inputName is set, later additions are ignored.
        if (string.IsNullOrEmpty(Controls[1].Name))
          Controls[1].Name              = "input";
        inputName                       = Controls[1].Name;
        InputType                       = Controls[inputName].GetType();
        // These forwarders raise this control's events with the input as sender, not this control.
        Controls[inputName].TextChanged += new System.EventHandler(OnTextChanged);
        Controls[inputName].KeyUp       += OnKeyUp;
        Controls[inputName].KeyDown     += OnKeyDown;
        Controls[inputName].KeyPress    += OnKeyPress;
        Controls[inputName].PreviewKeyDown += OnPreviewKeyDown;
      }
    }

    private void BlinkRate_Tick(object sender, EventArgs e)
    {
      BlinkDuration++;
      // Toggles between ErrorColor and gray. Any color other than ErrorColor switches to
      // ErrorColor.
      MarkerBlinkColor    = MarkerBlinkColor != ErrorColor ? ErrorColor : Color.Gray;
      // The timer keeps running while the elapsed ticks times the interval is under
      // ErrorBlinkDuration, or while the marker is currently gray. Blinking therefore always stops
      // on ErrorColor. With 300 ms and 3000 ms it stops after tick 10, because 10 * 300 is not
      // below 3000 and the even tick shows ErrorColor.
      BlinkRate.Enabled   = ((BlinkDuration) * (ErrorBlinkRate) < (ErrorBlinkDuration)) || //laufzeit zu kurz
                            (MarkerBlinkColor != ErrorColor);                              //Es wird gerade geblingt
      Refresh();
    }

    private void PaintBorderAndMarker(object sender, PaintEventArgs e)
    {
      // The frame takes ErrorColor only while focused and enabled.
      Pen     borderPen  = new Pen(isFocused & Enabled ? errorColor : Color.Black);
      Pen     markerPen  = new Pen(Color.Black);
      // While there is an error the marker shows the blinking color. A mandatory field without an
      // error shows gray.
      Brush   markerBrush = hasError ? new SolidBrush(MarkerBlinkColor) : Brushes.Gray;
      Rectangle borderRectangle = new Rectangle();
      // -1 because DrawRectangle draws one pixel past Width and Height.
      borderRectangle.Width     = label.Width - 1;
      borderRectangle.Height    = label.Height - 1;
      borderRectangle.Y         = 0;
      borderRectangle.X         = 0;

      // A nonzero MarkerSize is used as is. Zero means a third of the control height, clamped to
      // 6..15. Height 21 gives 7, height 60 gives 20, which becomes 15.
      Marker.Height   =  markerSize != 0 ? markerSize : (this.Height / 3) < 6 ? 6 : (this.Height / 3) > 15 ? 15 : (this.Height / 3); 
      Marker.Width    = Marker.Height;
      Marker.Y        = 0;
      // DrawRectangle covers Width + 1 pixels. The -1 puts the marker's right edge on the label's
      // last pixel column, in the top right corner.
      Marker.X        = label.Width - (Marker.Width + 1);

      // One pixel right of and below the frame origin and one pixel smaller, so the fill covers
      // exactly the interior and the frame stays visible.
      Rectangle markerBrushRect = new Rectangle();     //Format muss abweichen, sonst wird er nicht gefüllt
      markerBrushRect.Y      = 1;             
      markerBrushRect.X      = Marker.X + 1;
      markerBrushRect.Width  = Marker.Width - 1;
      markerBrushRect.Height = Marker.Height - 1;

      // && binds tighter than ||, so NormalBorder always gets a full frame. The other styles get
      // one only when focused, enabled and IsLabelBorderVisible. Smooth draws its lines only when
      // no frame was drawn.
      if ((controlStyle == GlobalTypes.ControlStyle.NormalBorder) ||         //Für diese BorderStyles
           isFocused && Enabled && isLabelBorderVisible)                         //oder im Focus/Enabled
      {
        e.Graphics.DrawRectangle(borderPen, borderRectangle);                 //dann einen normalen Rahmen zeichnen
      }
      else if (controlStyle == GlobalTypes.ControlStyle.Smooth)
      {//für diesen Rahmentypen benötigen wir ein weißen unteren Rand 
        // For Smooth, a white line one pixel above the bottom and a gray line on the bottom row.
        // Both stop short of the marker width.
        e.Graphics.DrawLine(new Pen(Color.White), new Point(0                  , borderRectangle.Height -1), new Point(borderRectangle.Width - Marker.Width, borderRectangle.Height - 1));

        //Schatten
        e.Graphics.DrawLine(new Pen(Color.Gray),  new Point(0                  , borderRectangle.Height   ), new Point(borderRectangle.Width- Marker.Width, borderRectangle.Height   ));
      }
      
      //Marker (Frame and  Drop-Brush) rechts Oben
      if (IsMandatory || hasError)
      {
        e.Graphics.DrawRectangle(markerPen, Marker);  //Frame
        e.Graphics.FillRectangle(markerBrush, markerBrushRect);   //Drop-Brush
      }
    }

    public virtual void InputValidating(object sender, EventArgs e)
    {
      //validate Pflichtfeld
      if ((!string.IsNullOrEmpty(inputName)) & validateOnLeave)
      {
        // Only a mandatory field whose text is empty or whitespace is an error. A field that is
        // not mandatory always clears the error.
        HasError = (IsMandatory && (Controls[inputName].Text.Trim() == string.Empty));
        // Without an error, or with highlighting off, the background returns to InputColor.
        Controls[inputName].BackColor = (HasError && inputErrorHighLight) ? errorColor : inputColor;
      }
    }

    private void InputEnter(object sender, EventArgs e)
    {
      // Entering hides the tooltip and restores the normal background while editing. HasError
      // stays set, so the marker keeps showing the error.
      IsFocused = true;
      toolTip.Active = false;
      if (!string.IsNullOrEmpty(inputName))
        Controls[inputName].BackColor = inputColor;
    }
    private void InputLeave(object sender, EventArgs e)
    {
      IsFocused = false;
    }

    private void ShowToolTip(object sender, EventArgs e)
    {
      // Overrides the balloon style set at initialisation on every hover. Title and text follow
      // HasError.
      toolTip.IsBalloon = false;
      toolTip.ToolTipTitle = HasError ? errorToolTipTitle : toolTipTitle;
      toolTip.SetToolTip(label, (HasError ? errorToolTipText : toolTipText));
      toolTip.Active = true;
      toolTip.Show(toolTip.GetToolTip(label), label);  
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      // components owns the timer and the tooltip.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.label = new System.Windows.Forms.Label();
      this.BlinkRate = new System.Windows.Forms.Timer(this.components);
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // label
      // 
      this.label.Location = new System.Drawing.Point(0, 0);
      this.label.Name = "label";
      this.label.Size = new System.Drawing.Size(100, 21);
      this.label.TabIndex = 0;
      this.label.Text = "Beschriftung";
      this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BlinkRate
      // 
      this.BlinkRate.Interval = 300;
      this.BlinkRate.Tick += new System.EventHandler(this.BlinkRate_Tick);
      // 
      // toolTip
      // 
      this.toolTip.IsBalloon = true;
      // 
      // SOLLETORBaseLabel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.label);
      this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "SOLLETORBaseLabel";
      this.Size = new System.Drawing.Size(200, 21);
      this.ResumeLayout(false);
    }
  }
}
