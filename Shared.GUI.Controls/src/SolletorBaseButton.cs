/*
 * Button that paints its own caption: the Text setter keeps the string aside, and OnPaint draws it
 * horizontally centred near the bottom.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Shared.GUI.Controls
{
    public class SOLLETORBaseButton : Button
    {
        private string tmpText;

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Emptying the base text stops the base painting from drawing the caption twice.
                base.Text = string.Empty;
                tmpText = value;
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            SizeF textsize = pevent.Graphics.MeasureString(tmpText, this.Font);
            // For a 100-pixel-wide client area and 40-pixel-wide text, x = 30 + 1 = 31.
            float x = (this.ClientRectangle.Width - textsize.Width)/2 + 1 /*Border*/;
            float y = this.ClientRectangle.Height + Margin.Bottom - Padding.Top - textsize.Height;
            using (Pen p = new Pen(this.ForeColor))
            {
                pevent.Graphics.DrawString(tmpText, this.Font, p.Brush, new PointF(x, y));
            }
        }
    }
}
