using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Shared.GUI.Controls
{
    public partial class SOLLETORComboBox : Shared.GUI.Controls.SOLLETORBaseLabel
    {
        #region Variables
        private bool enableKeyDownEvent = true;

        /// <summary>
        /// Starts as an empty array so the getter never returns null before the first assignment.
        /// </summary>
        private string[] items = new string[0] { };
        #endregion

        #region Constructor
        public SOLLETORComboBox()
        {
            // Must run before the subscription below, because comboBox1 is created here.
            InitializeComponent();
            
            // In C# müssen Events explizit abonniert werden
            // --------------------------------------------------------------
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);

        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets EnableKeyDownEvent
        /// </summary>
        public bool EnableKeyDownEvent
        {
            get { return enableKeyDownEvent; }
            set { enableKeyDownEvent = value; }
        }


        /// <summary>
        /// Gets ComboBox
        /// </summary>
        public ComboBox ComboBox
        {
            get { return comboBox1; }
        }

        public bool FormattingEnabled
        {
            get { return comboBox1.FormattingEnabled; }
            set { comboBox1.FormattingEnabled = value; }
        }

        public ComboBoxStyle DropDownStyle
        {
            get { return comboBox1.DropDownStyle; }
            set { comboBox1.DropDownStyle = value; }
        }

        public object DataSource
        {
            get { return comboBox1.DataSource; }
            // While a DataSource is set, WinForms rejects changes to the Items collection, so the
            // Items setter and Add throw.
            set { comboBox1.DataSource = value; }
        }

        public string DisplayMember
        {
            get { return comboBox1.DisplayMember; }
            set { comboBox1.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return comboBox1.ValueMember; }
            set { comboBox1.ValueMember = value; }
        }

        public object SelectedValue
        {
            get { return comboBox1.SelectedValue; }
            set { comboBox1.SelectedValue = value; }
        }
        #endregion

        #region Methods
        public void Add(string s)
        {
            comboBox1.Items.Add(s);
        }

        public int IndexOf(string s)
        {
            // Returns -1 when the string is not in the list.
            return comboBox1.Items.IndexOf(s);
        }

        #endregion

        #region Custom Properties
        /// <summary>
        /// Surrogat für Standardeigenschaft Items der ComboBox
        /// </summary>
        [Description("Auswahlliste, nur bei Eingabeelement ComboBox verfügbar.")]
        [Category("Eingabeelement")]
        [DefaultValue(typeof(string[]), "")]
        [Browsable(true)]
        public string[] Items
        {
            get
            {
                // Returns the last assigned array only. Entries added through Add or through the
                // ComboBox property are not included.
                return items;
            }
            set
            {
                items = value;

                // Clearing first makes an assignment replace the entries rather than append to
                // them.
                comboBox1.Items.Clear();
                // Only the array reference is kept. Changing the array's elements later does not
                // update the list until the property is assigned again.
                foreach (string s in value)
                {
                    comboBox1.Items.Add(s);
                }
            }
        }


        /// <summary>
        /// Surogat für Standardeigenschaft SelectedIndex der ComboBox
        /// </summary>
        [Description("Index des ausgewählten Eintrags, nur bei Eingabeelement ComboBox verfügbar.")]
        [Category("Eingabeelement")]
        [DefaultValue(typeof(int), "-1")]
        [Browsable(true)]
        public int SelectedIndex
        {
            get { return comboBox1.SelectedIndex; }
            // -1 clears the selection. Any other value outside the list range throws
            // ArgumentOutOfRangeException.
            set { comboBox1.SelectedIndex = value; }
        }


        /// <summary>
        /// Surogat für Standardeigenschaft Sorted der ComboBox
        /// </summary>
        [Description("Sortierung der ComboBox")]
        [Category("Eingabeelement")]
        [DefaultValue(typeof(bool), "false")]
        [Browsable(true)]
        public Boolean Sorted
        {
            get
            {
                return comboBox1.Sorted;
            }
            set
            {
                // When true, the existing entries are sorted and Add inserts in sorted order.
                // IndexOf then returns sorted positions, not positions in the items array.
                comboBox1.Sorted = value;
            }
        }



        #endregion
        #region Delegates
        /// <summary>
        /// Delegate für Eingabeelement SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">Objekt, das das Ereignis ausgelöst hat</param>
        /// <param name="e">Die Ereignisdaten geben an, wenn der Wert des Eingabeelements sich ändert. Der Presenter wird in diesem Ereignis aufgerufen. Die eigene Referenz wird mit diesem Ereignis übergeben.</param>
        public delegate void InputOnSelectedIndexChanged(object sender, EventArgs e);
        #endregion

        #region Events
        /// <summary>
        /// Ereignis, SelectedIndexChanged.
        /// </summary>
        [Description("Wenn der Index des Eingabeelements sich ändert.")]
        [Category("Eingabeelement")]
        [DefaultValue(typeof(bool), "false")]
        [Browsable(true)]
        public event InputOnSelectedIndexChanged SelectedIndexChanged;

        /// <summary>
        /// Ereignis, SelectedIndexChanged ComboBox.
        /// </summary>
        /// <param name="sender">Objekt, das das Ereignis ausgelöst hat</param>
        /// <param name="e">Die Ereignisdaten geben an, wenn der Wert des Eingabeelements sich ändert. Der Presenter wird in
        /// diesem Ereignis aufgerufen. Die eigene Referenz wird mit diesem Ereignis übergeben.</param>
        protected virtual void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // The sender passed on is the inner comboBox1, not this control. With no subscribers,
            // nothing is raised.
            if (SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(sender, e);
            }
        }
        #endregion

        #region SOLLETORComboBox_KeyDown
        private void SOLLETORComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // When false, Tab and Enter get no focus handling here.
            if (enableKeyDownEvent)
            {
                switch (e.KeyCode)
                {
                    case Keys.Tab:
                        // The search starts at comboBox1, and Shift reverses the direction. The
                        // flags limit it to tab stops, include nested controls and wrap around at
                        // the end.
                        this.Parent.SelectNextControl(comboBox1, !e.Shift, true, true, true);
                        break;
                    case Keys.Enter:
                        // Re-enters this handler with a fresh Tab event that carries no Shift
                        // modifier, so Enter always moves focus forward, even when Shift is held.
                        SOLLETORComboBox_KeyDown(sender, new KeyEventArgs(Keys.Tab));
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
