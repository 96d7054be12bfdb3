namespace Shared.GUI.Controls;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Shared.GUI.Controls.Properties;

/// <summary>
/// A 50 by 50 toolbar button: image on top, caption at the bottom. The caption is the button's own
/// text, so an "&amp;" in it marks the Alt key, as the xrbBtnTypeList captions expect.
/// ButtonType looks up its xrbBtnTypeList entry by name (ButtonType.ToString() == BtnType.ID) and takes
/// the image key, the default caption, the minimum width and the font from it. The images are the
/// library's resources under the ImgKey names.
/// </summary>
[DefaultEvent("ButtonClicked")]
public class btnSingle : UserControl
{
    private static readonly xrbBtnTypeList typeList = new xrbBtnTypeList();
    private static ImageList images;

    private IContainer components = null;
    private Button button1;
    private string beschriftung = string.Empty;
    private xrbBtnTypeList.ButtonTypes buttonType = xrbBtnTypeList.ButtonTypes.Default;

    public btnSingle()
    {
        InitializeComponent();
        button1.ImageList = Images;
        button1.Click += new EventHandler(button1_Click);
    }

    [Description("Wird beim Klick auf den Button ausgelöst."), Category("Aktion"), Browsable(true)]
    public event EventHandler ButtonClicked;

    protected virtual void OnButtonClicked(EventArgs e)
    {
        if (ButtonClicked != null)
            ButtonClicked(this, e);
    }

    /// <summary>
    /// Exit types close their form themselves, as the forms give them no handler. ButtonExit does
    /// not: its form closes it in its own handler.
    /// </summary>
    private void button1_Click(object sender, EventArgs e)
    {
        OnButtonClicked(e);
        if (buttonType == xrbBtnTypeList.ButtonTypes.EXIT || buttonType == xrbBtnTypeList.ButtonTypes.Exit
            || buttonType == xrbBtnTypeList.ButtonTypes.exit || buttonType == xrbBtnTypeList.ButtonTypes.Abort)
        {
            Form form = FindForm();
            if (form != null)
                form.Close();
        }
    }

    #region "Publish Properties"
    [Browsable(false)]
    public Button Button => button1;

    [Description("Beschriftung des Buttons"), Category("Darstellung"), DefaultValue(typeof(string), ""), Browsable(true)]
    public string Beschriftung
    {
        get { return beschriftung; }
        set
        {
            beschriftung = value;
            button1.Text = value;
        }
    }

    [Description("Breite des Buttons"), Category("Darstellung"), DefaultValue(typeof(int), "50"), Browsable(true)]
    public int Breite { get { return Width; } set { Width = value; } }

    /// <summary>
    /// Default (-1) sets no image key, so an Image given directly stays. A caption set before keeps
    /// its text; the entry's text is only the default.
    /// </summary>
    [Description("Art des Buttons (Bild, Beschriftung, Mindestbreite)"), Category("Darstellung"), DefaultValue(typeof(xrbBtnTypeList.ButtonTypes), "Default"), Browsable(true)]
    public xrbBtnTypeList.ButtonTypes ButtonType
    {
        get { return buttonType; }
        set
        {
            buttonType = value;
            xrbBtnTypeList.BtnType typ = typeList.BtnTypeList.Find(t => t.ID == value.ToString());
            if (typ == null)
                return;
            if (!string.IsNullOrEmpty(typ.ImgKey))
                ImageKey = typ.ImgKey;
            if (string.IsNullOrEmpty(beschriftung))
                Beschriftung = typ.Text;
            if (Width < typ.BreiteMin)
                Width = typ.BreiteMin;
            Font = typ.ButtonFont;
        }
    }

    [Description("Bild des Buttons"), Category("Darstellung"), Browsable(true)]
    public Image Image { get { return button1.Image; } set { button1.Image = value; } }

    [Description("Schlüssel des Bildes in der Bildliste der Buttons"), Category("Darstellung"), DefaultValue(typeof(string), ""), Browsable(true)]
    public string ImageKey
    {
        get { return button1.ImageKey; }
        set
        {
            // Setting Image drops the image list from the button, so it is set again here.
            button1.ImageList = Images;
            button1.ImageKey = value;
        }
    }
    #endregion

    /// <summary>
    /// One list for all buttons: every ImgKey of xrbBtnTypeList plus the traffic lights that the
    /// check buttons switch to. A key without a resource is left out.
    /// </summary>
    private static ImageList Images
    {
        get
        {
            if (images == null)
            {
                images = new ImageList();
                images.ColorDepth = ColorDepth.Depth32Bit;
                images.ImageSize = new Size(32, 32);
                foreach (xrbBtnTypeList.BtnType typ in typeList.BtnTypeList)
                    AddImage(typ.ImgKey);
                AddImage("trafficlight_red");
                AddImage("trafficlight_green");
            }
            return images;
        }
    }

    private static void AddImage(string key)
    {
        if (string.IsNullOrEmpty(key) || images.Images.ContainsKey(key))
            return;
        Image img = Resources.ResourceManager.GetObject(key, Resources.Culture) as Image;
        if (img != null)
            images.Images.Add(key, img);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.button1 = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // button1
        // 
        this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.button1.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
        this.button1.Location = new System.Drawing.Point(0, 0);
        this.button1.Margin = new System.Windows.Forms.Padding(0);
        this.button1.Name = "button1";
        this.button1.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        this.button1.Size = new System.Drawing.Size(50, 50);
        this.button1.TabIndex = 0;
        this.button1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.button1.UseVisualStyleBackColor = true;
        // 
        // btnSingle
        // 
        this.Controls.Add(this.button1);
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "btnSingle";
        this.Size = new System.Drawing.Size(50, 50);
        this.ResumeLayout(false);
    }
}
