using System;
using System.Drawing;
using System.Windows.Forms;

namespace Shared.BL.SOLLETOR.GuiSettings
{
    public class BLGuiSettings
    {
        /// <summary>
        /// Compares the two colours as signed ARGB integers, which is not a perceptual contrast
        /// measure. The absolute difference is used, so either colour may be the lighter one. For
        /// example, with a background of -16777216 and a foreground of -1, the difference is
        /// 16777215, which is above the limit, so the background is kept.
        /// </summary>
        public static Color CompareUsedColors(Color Background, Color Foreground, Color DefaultColor)
        {
            if (Math.Abs((long)Foreground.ToArgb() - Background.ToArgb()) <= 2000000)
            {
                MessageBox.Show(@"Die gewählte Farbe hat zu wenig Kontrast zur Schrift!", "Farbfehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DefaultColor;
            }
            return Background;
        }
    }
}
