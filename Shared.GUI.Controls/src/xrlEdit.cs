using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using asgGlobalTypes = Shared.BL.SOLLETOR.GlobalTypes;
using asgGlobalVar = Shared.BL.SOLLETOR.GlobalVar;
using asgGlobalWork = Shared.BL.SOLLETOR.GlobalWork;

namespace Shared.GUI.Controls
{
    /// <summary>
    /// Composite input field: a label with a rounded frame and a marker dot on the left, a TextBox,
    /// and a square action button on the right. TextChange is the event the designer opens by
    /// default.
    /// </summary>
    [DefaultEvent("TextChange")]
    public class xrlEdit : UserControl
    {
        public xrlEdit()
        {
            InitializeComponent();
            // Applies the layout once after the designer has sized the parts. OnSizeChanged
            // ignores its arguments, so null is accepted.
            OnSizeChanged(null, null);
        }

        private bool inputError = false;
        [Description("Flag für fehlerhafte Angaben"),
            Category("_Valrarix.Flags"),
            DefaultValue(typeof(bool), "false"),
            Browsable(true)]
        public bool InputError
        {
            get => inputError;
            // Every text change clears InputError (edit_TextChanged), so set it after assigning
            // Value.
            set => inputError = SetInputError(value);
        }

        private bool SetInputError(bool GotError)
        {
            border.BorderColor = GotError ? ErrorHighlightColor : Color.Black;
            marker.FillColor = GotError ? ErrorHighlightColor : Color.Gray;
            return GotError;
        }

        // ActionButton

        private bool actionButtonEnabled = true;
        [Description("ActionButton verwenden"),
            Category("_Valrarix.ActionButton"),
            DefaultValue(typeof(bool), "true"),
            Browsable(true)]
        public bool ButtonEnabled
        {
            get => actionButtonEnabled;
            set
            {
                actionButtonEnabled = value;
                SetActionButtonEnabled(actionButtonEnabled);
            }
        }

        private bool SetActionButtonEnabled(bool isEnabled)
        {
            // The nested ButtonEnabled = false stops at once, because the inner call sees
            // ButtonEnabled false. The button is enabled only when both the enabled and visible
            // flags are true.
            if (!ButtonVisible && ButtonEnabled)
            {
                ButtonEnabled = false;
            }
            ActionButton.Enabled = (isEnabled && actionButtonVisible);
            return ActionButton.Enabled;
        }

        private asgGlobalTypes.ActionTypes actionButtonType = asgGlobalTypes.ActionTypes.SearchDialog;
        [Description("Art des ActionButton"),
            Category("_Valrarix.ActionButton"),
            DefaultValue(typeof(asgGlobalTypes.ActionTypes), "SearchDialog"),
            Browsable(true)]
        public asgGlobalTypes.ActionTypes ButtonType
        {
            get => actionButtonType;
            set => actionButtonType = SetActionButtonType(value);
        }

        private asgGlobalTypes.ActionTypes SetActionButtonType(asgGlobalTypes.ActionTypes isAType)
        {
            if (isAType == asgGlobalTypes.ActionTypes.None)
            {
                ActionButton.ImageKey = null;
                ButtonVisible = false;
            }
            else
            {
                // The image key is the enum member name, so an image shows only for members whose
                // name is also a key in imglActionButton.
                ActionButton.ImageKey = isAType.ToString();
                ButtonVisible = true;
                actionButtonVisible = true;
                // This must come after ButtonVisible = true, which disables the button; the other
                // order would leave it disabled. Only SearchDialog and KeyCache start enabled.
                // Mail, Phone and WebPage are enabled by edit_Leave once text is present.
                ButtonEnabled = (isAType == asgGlobalTypes.ActionTypes.SearchDialog || isAType == asgGlobalTypes.ActionTypes.KeyCache);
            }
            return isAType;
        }

        private bool actionButtonVisible = true;
        [Description("ActionButton sichtbar"),
            Category("_Valrarix.ActionButton"),
            DefaultValue(typeof(bool), "true"),
            Browsable(true)]
        public bool ButtonVisible
        {
            get => actionButtonVisible;
            set
            {
                actionButtonVisible = value;
                SetActionButtonVisible(actionButtonVisible);
            }
        }

        private bool SetActionButtonVisible(bool isVisible)
        {
            ActionButton.Visible = isVisible;
            // Showing or hiding the button always disables it. Whoever calls this must set
            // ButtonEnabled afterwards, as SetActionButtonType does.
            ButtonEnabled = false;
            SetLabelBreite(Breite);
            return ActionButton.Visible;
        }

        private int Breite = 80;
        [Description("Breite des Labels"),
            Category("_Valrarix.Label"),
            DefaultValue(typeof(int), "80"),
            Browsable(true)]
        public int LabelBreite
        {
            get => Breite;
            set
            {
                Breite = value;
                SetLabelBreite(Breite);
            }
        }

        /// <summary>
        /// Example: Width 302, label 80, button 21 gives edit width 302-80-21-2 = 199, edit left 81
        /// and button left 281. The marker sits at 80-6-1 = 73. Without the button the edit is
        /// 302-80-2 = 220 wide.
        /// </summary>
        private int SetLabelBreite(int lblWidth)
        {
            if (ButtonVisible)
            {
                edit.Width = Width - lblWidth - ActionButton.Width - 2;
            }
            else
            {
                edit.Width = Width - lblWidth - 2;
            }

            border.Width = lblWidth;
            label.Width = lblWidth;
            edit.Left = border.Left + border.Width + 1;
            if (ButtonVisible)
            {
                ActionButton.Left = edit.Left + edit.Width + 1;
            }
            marker.Left = border.Width - marker.Width - 1;
            return lblWidth;
        }

        private string labelCaption = "Beschriftung";
        [Description("Beschriftung des Labels"),
            Category("_Valrarix.Label"),
            DefaultValue(typeof(string), "Beschriftung"),
            Browsable(true)]
        public string LabelCaption
        {
            get => labelCaption;
            set => labelCaption = SetLabelCaption(value);
        }

        private string SetLabelCaption(string lblCaption)
        {
            label.Text = lblCaption;
            label.SendToBack();
            return lblCaption;
        }

        private asgGlobalTypes.LabelTypes labelType = asgGlobalTypes.LabelTypes.Solid;
        [Description("Definiert ob ein Rahmen für das Label eines Eingabefeldes dargestellt werden soll. Bei Pflichtfeldern sind weitere Optionen möglich!"),
            Category("_Valrarix.Label"),
            DefaultValue(typeof(asgGlobalTypes.LabelTypes), "Solid"),
            Browsable(true)]
        public asgGlobalTypes.LabelTypes LabelSytle
        {
            get => labelType;
            set
            {
                labelType = value;
                SetLabelStyle();
            }
        }

        /// <summary>
        /// Dashed and every Required style force Pflichtfeld true. None and Solid leave it
        /// unchanged, and None leaves the marker as it was. The Pflichtfeld setter calls back here
        /// only when clearing, and Solid does not touch Pflichtfeld, so the two setters do not
        /// loop.
        /// </summary>
        private void SetLabelStyle()
        {
            switch (LabelSytle)
            {
                case asgGlobalTypes.LabelTypes.None:
                    border.BorderStyle = DashStyle.Custom;
                    break;
                case asgGlobalTypes.LabelTypes.Solid:
                    border.BorderStyle = DashStyle.Solid;
                    marker.Visible = false;
                    break;
                case asgGlobalTypes.LabelTypes.Dashed:
                    border.BorderStyle = DashStyle.Dash;
                    marker.Visible = false; Pflichtfeld = true;
                    break;
                case asgGlobalTypes.LabelTypes.Required:
                    border.BorderStyle = DashStyle.Custom;
                    marker.Visible = true; Pflichtfeld = true;
                    break;
                case asgGlobalTypes.LabelTypes.SolidRequired:
                    border.BorderStyle = DashStyle.Solid;
                    marker.Visible = true; Pflichtfeld = true;
                    break;
                case asgGlobalTypes.LabelTypes.DashedRequired:
                    border.BorderStyle = DashStyle.Dash;
                    marker.Visible = true; Pflichtfeld = true;
                    break;
            }

            label.SendToBack();
        }

        [Description("Gewichtung der Zeichen"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(CharacterCasing), "CharacterCasing.Normal"),
            Browsable(true)]
        public CharacterCasing CharacterCasing
        {
            get => edit.CharacterCasing;
            set => edit.CharacterCasing = value;
        }

        private Color pflichtFeldErrorColor = Color.Red;
        [Description("Farbe des Pflichtfeldes wenn es als Fehlerhaft erkannt wird"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(Color), "Color.Red"),
            Browsable(true)]
        public Color ErrorHighlightColor
        {
            get => pflichtFeldErrorColor;
            // Controls do not take the new colour at once. It shows on the next InputError change,
            // or when a required field is left empty.
            set => pflichtFeldErrorColor = asgGlobalWork.CompareUsedColors(value, edit.ForeColor, ErrorHighlightColor);
        }

        private int helpID = -1;
        [Description("Hilfe Index für Eingabefeld"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(int), "-1"),
            Browsable(true)]
        public int HelpID
        {
            get => helpID;
            set => helpID = value;
        }

        private Color pflichtFeldColor = Color.White;
        [Description("Farbe des Eingabefeld wenn als Pflichtfeld definiert und es nicht den Fokus hat"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(Color), "Color.White"),
            Browsable(true)]
        public Color HighlightColor
        {
            get => pflichtFeldColor;
            set
            {
                pflichtFeldColor = asgGlobalWork.CompareUsedColors(value, edit.ForeColor, HighlightColor);
                SetPflichtFeldHighlighter();
            }
        }

        private void SetPflichtFeldHighlighter()
        {
            // The edit takes HighlightColor only when the field is required. Otherwise it stays
            // white.
            if (!pflichtFeld && pflichtFeldColor != Color.White)
            {
                edit.BackColor = Color.White;
                return;
            }

            edit.BackColor = pflichtFeldColor;
        }

        [Description("maximale Anzahl der Zeichen"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(int), "0"),
            Browsable(true)]
        public int MaxInputLength
        {
            get => edit.MaxLength;
            set => edit.MaxLength = value;
        }

        [Description("Anzeige bei Passwortfeld"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(char), ""),
            Browsable(true)]
        public char PasswortChar
        {
            get => edit.PasswordChar;
            set => edit.PasswordChar = value;
        }

        private bool pflichtFeld = false;
        [Description("Eingabe ist Pflicht"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(bool), "false"),
            Browsable(true)]
        public bool Pflichtfeld
        {
            get => pflichtFeld;
            set
            {
                pflichtFeld = value;
                SetPflichtFeldStyle();
            }
        }

        /// <summary>
        /// Clearing Pflichtfeld turns Dashed and every Required style into Solid and hides the
        /// marker. Setting it only applies the highlight colour.
        /// </summary>
        private void SetPflichtFeldStyle()
        {
            edit.BackColor = pflichtFeldColor;
            if (!pflichtFeld)
            {
                edit.BackColor = Color.White;
                if (labelType == asgGlobalTypes.LabelTypes.Solid && border.BorderStyle != DashStyle.Solid)
                {
                    LabelSytle = asgGlobalTypes.LabelTypes.Solid;
                }

                if (labelType == asgGlobalTypes.LabelTypes.None && border.BorderStyle != DashStyle.Custom)
                {
                    LabelSytle = asgGlobalTypes.LabelTypes.None;
                }

                if (labelType != asgGlobalTypes.LabelTypes.None && labelType != asgGlobalTypes.LabelTypes.Solid)
                {
                    LabelSytle = asgGlobalTypes.LabelTypes.Solid;
                }
            }
        }

        private bool readOnly = false;
        [Description("Flag für nur lesen Eigenschaft"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(bool), "false"),
            Browsable(true)]
        public bool ReadOnly
        {
            get => readOnly;
            set
            {
                readOnly = value;
                edit.ReadOnly = ReadOnly;
            }
        }

        [Description("Inhalt des Eingabefeldes"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(string), ""),
            Browsable(true)]
        public string Value
        {
            get => edit.Text;
            set => edit.Text = value;
        }

        /// <summary>
        /// True only between edit_Enter and edit_Leave, and only when the frame was Custom on
        /// entry.
        /// </summary>
        private bool IsTempBorder = false;
        private void edit_Enter(object sender, EventArgs e)
        {
            border.BorderColor = Color.Red;
            // Custom is the frameless style here. It is drawn solid while focused, and
            // IsTempBorder tells edit_Leave to switch it back.
            if (border.BorderStyle == DashStyle.Custom)
            {
                border.BorderStyle = DashStyle.Solid;
                IsTempBorder = true;
            }
            marker.FillColor = Color.Gray;
            // The focus colours are fixed and ignore HighlightColor and ErrorHighlightColor.
            // edit_Leave sets the resting colours again.
            edit.BackColor = Color.FromArgb(253, 255, 219);
        }
        private void edit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 && ButtonVisible)
            {
                ActionButton.PerformClick();
            }
            if (e.KeyCode == Keys.F4)
            {
                OnOnF4();
            }
            // A HelpID of -1, the default, means no help topic. The id is passed as text as a
            // topic id into the application's help file.
            if (e.KeyCode == Keys.F1 && HelpID >= 0)
            {
                Help.ShowHelp(this, asgGlobalVar.AppInfo.HelpFile, HelpNavigator.TopicId, HelpID.ToString());
            }
            // AcceptsReturn and AcceptsTab let the TextBox receive these keys. Return is handled
            // as Tab, and both move to the next tab stop, wrapping at the end. Parent must not be
            // null.
            if (e.KeyCode == Keys.Return)
            {
                edit_KeyDown(sender, new KeyEventArgs(Keys.Tab));
            }

            if (e.KeyCode == Keys.Tab)
            {
                Parent.SelectNextControl(edit, true, true, true, true);
            }
        }
        private void edit_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void edit_Leave(object sender, EventArgs e)
        {
            if (IsTempBorder)
            {
                border.BorderStyle = DashStyle.Custom;
                IsTempBorder = false;
            }
            border.BorderColor = Color.Black;
            edit.BackColor = Pflichtfeld ? pflichtFeldColor : Color.White;
            // Text made only of whitespace counts as empty. The marker always takes the error
            // colour. The background does so only when the global HighlightErrors setting is on.
            if (edit.Text.Trim().Length == 0 && Pflichtfeld)
            {
                marker.FillColor = pflichtFeldErrorColor;
                edit.BackColor = (Pflichtfeld && asgGlobalVar.DisplaySettings.Inputs.HighlightErrors) ? pflichtFeldErrorColor : Color.White;

                // Only a required field disables these buttons when empty. A filled field of any
                // kind enables them below.
                if (ButtonType == asgGlobalTypes.ActionTypes.Mail || ButtonType == asgGlobalTypes.ActionTypes.Phone || ButtonType == asgGlobalTypes.ActionTypes.WebPage)
                {
                    ButtonEnabled = false;
                }
            }

            if (edit.Text.Trim().Length != 0)
            {
                if (ButtonType == asgGlobalTypes.ActionTypes.Mail || ButtonType == asgGlobalTypes.ActionTypes.Phone || ButtonType == asgGlobalTypes.ActionTypes.WebPage)
                {
                    ButtonEnabled = true;
                }
            }
        }
        /// <summary>
        /// Wired to size and font changes of the control, the edit and the frame, so the layout
        /// follows every change. The button stays square at the edit height, and the label and
        /// frame are 2 px shorter.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            SetLabelBreite(Breite);
            label.Height = edit.Height - 2;
            border.Height = label.Height;
            ActionButton.Height = edit.Height;
            ActionButton.Width = ActionButton.Height;
        }
        [Description("ActionButton OnClick"),
            Category("_Valrarix.ActionButton"),
            DefaultValue(typeof(bool), ""),
            Browsable(true)]
        public event ActionButtonClickedHandler ActionButtonClicked;
        public delegate void ActionButtonClickedHandler();
        protected virtual void OnActionButtonClicked()
        {
            if (ActionButtonClicked != null)
            {
                ActionButtonClicked();
            }
        }
        private void ActionButton_Click(object sender, EventArgs e)
        {
            OnActionButtonClicked();
        }
        [Description("F4 Taste für Sonderfunktion"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(bool), ""),
            Browsable(true)]
        public event EditOnF4Handler OnF4;
        public delegate void EditOnF4Handler();

        protected virtual void OnOnF4()
        {
            if (OnF4 != null)
            {
                OnF4();
            }
        }
        [Description("Ereignis das ausgelöst wird, wenn der Inhalt des Eingabefelds sich ändert"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(bool), ""),
            Browsable(true)]
        public event EventHandler TextChange;
        public delegate void EditTextChange();
        protected virtual void OnTextChange(object sender, EventArgs e)
        {
            if (TextChange != null)
            {
                TextChange(sender, e);
            }
        }
        private void edit_TextChanged(object sender, EventArgs e)
        {
            InputError = false;
            OnTextChange(sender, e);
            label.SendToBack();
        }
        [Description("Ereignis das ausgelöst wird, wenn eine Taste losgelassen wird während das Eingabefeld den Fokus hat"),
            Category("_Valrarix.Edit"),
            DefaultValue(typeof(bool), ""),
            Browsable(true)]
        public event KeyEventHandler EditKeyUp;
        public delegate void EditKeyUpHandler();
        /// <summary>
        /// With no subscriber the empty edit_KeyUp runs, so a key-up nobody handles does nothing.
        /// </summary>
        protected virtual void OnEditKeyUp(object sender, KeyEventArgs e)
        {
            if (EditKeyUp != null)
            {
                EditKeyUp(sender, e);
            }
            else
            {
                edit_KeyUp(sender, e);
            }
        }
        private void SOLLETOREdit_KeyUp(object sender, KeyEventArgs e)
        {
            OnEditKeyUp(sender, e);
        }

        private void xreEdit_Paint(object sender, PaintEventArgs e)
        {
            // Keeps the label at the bottom of the z-order, under the frame and marker shapes.
            // This is repeated on caption, style, text, paint and enabled changes.
            label.SendToBack();
        }

        private void xreEdit_EnabledChanged(object sender, EventArgs e)
        {
            label.SendToBack();
        }
        private void edit_Layout(object sender, LayoutEventArgs e)
        {
        }
        /// <summary>
        /// The TextBox height follows its font, so the whole control takes the edit's height.
        /// </summary>
        private void edit_ClientSizeChanged(object sender, EventArgs e)
        {
            Height = edit.Height;
        }
        private System.ComponentModel.IContainer components;
        private Microsoft.VisualBasic.PowerPacks.ShapeContainer scBorderAndMarker;

        private Microsoft.VisualBasic.PowerPacks.RectangleShape border;
        private Label label;
        public Button ActionButton;
        private ImageList imglActionButton;
        private Microsoft.VisualBasic.PowerPacks.OvalShape marker;
        public TextBox edit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Hinweis: Die folgende Prozedur ist für den Windows Form-Designer erforderlich
        // Sie kann mit dem Windows Form-Designer modifiziert werden.  
        // Verwenden Sie nicht den Code-Editor zur Bearbeitung.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xrlEdit));
            label = new Label();
            scBorderAndMarker = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            marker = new Microsoft.VisualBasic.PowerPacks.OvalShape();
            border = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
            imglActionButton = new ImageList(components);
            edit = new TextBox();
            ActionButton = new Button();
            SuspendLayout();
            label.BackColor = Color.Transparent;
            label.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label.Location = new Point(1, 1);
            label.Margin = new Padding(0);
            label.Name = "label";
            label.Size = new Size(80, 21);
            label.TabIndex = 0;
            label.Text = "Beschriftung";
            label.TextAlign = ContentAlignment.MiddleLeft;
            scBorderAndMarker.Location = new Point(0, 0);
            scBorderAndMarker.Margin = new Padding(0);
            scBorderAndMarker.Name = "scBorderAndMarker";
            scBorderAndMarker.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] { marker, border });
            scBorderAndMarker.Size = new Size(302, 21);
            scBorderAndMarker.TabIndex = 0;
            scBorderAndMarker.TabStop = false;
            marker.FillColor = Color.Gray;
            marker.FillStyle = Microsoft.VisualBasic.PowerPacks.FillStyle.Solid;
            marker.Location = new Point(74, 0);
            marker.Name = "marker";
            marker.Size = new Size(6, 6);
            marker.Visible = false;
            border.CornerRadius = 3;
            border.Location = new Point(0, 0);
            border.Name = "border";
            border.Size = new Size(80, 20);
            border.SizeChanged += new EventHandler(OnSizeChanged);
            imglActionButton.ImageStream = (ImageListStreamer)resources.GetObject("imglActionButton.ImageStream");
            imglActionButton.TransparentColor = Color.Transparent;
            imglActionButton.Images.SetKeyName(0, "SearchDialog");
            imglActionButton.Images.SetKeyName(1, "KeyCache");
            imglActionButton.Images.SetKeyName(2, "Mail");
            imglActionButton.Images.SetKeyName(3, "WebPage");
            imglActionButton.Images.SetKeyName(4, "Phone");
            edit.AcceptsReturn = true;
            edit.AcceptsTab = true;
            edit.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            edit.Location = new Point(81, 0);
            edit.Margin = new Padding(0);
            edit.Name = "edit";
            edit.Size = new Size(200, 21);
            edit.TabIndex = 1;
            edit.ClientSizeChanged += new EventHandler(edit_ClientSizeChanged);
            edit.FontChanged += new EventHandler(OnSizeChanged);
            edit.SizeChanged += new EventHandler(OnSizeChanged);
            edit.TextChanged += new EventHandler(edit_TextChanged);
            edit.Enter += new EventHandler(edit_Enter);
            edit.KeyDown += new KeyEventHandler(edit_KeyDown);
            edit.KeyUp += new KeyEventHandler(OnEditKeyUp);
            edit.Layout += new LayoutEventHandler(edit_Layout);
            edit.Leave += new EventHandler(edit_Leave);
            edit.Resize += new EventHandler(OnSizeChanged);
            ActionButton.BackgroundImageLayout = ImageLayout.Zoom;
            ActionButton.ImageIndex = 0;
            ActionButton.ImageList = imglActionButton;
            ActionButton.Location = new Point(281, 0);
            ActionButton.Margin = new Padding(0);
            ActionButton.Name = "ActionButton";
            ActionButton.Size = new Size(21, 21);
            ActionButton.TabIndex = 0;
            ActionButton.TabStop = false;
            ActionButton.UseVisualStyleBackColor = true;
            ActionButton.Click += new EventHandler(ActionButton_Click);
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(ActionButton);
            Controls.Add(scBorderAndMarker);
            Controls.Add(label);
            Controls.Add(edit);
            Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Margin = new Padding(0);
            MinimumSize = new Size(0, 21);
            Name = "xrlEdit";
            Size = new Size(302, 21);
            EnabledChanged += new EventHandler(xreEdit_EnabledChanged);
            SizeChanged += new EventHandler(OnSizeChanged);
            Paint += new PaintEventHandler(xreEdit_Paint);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
