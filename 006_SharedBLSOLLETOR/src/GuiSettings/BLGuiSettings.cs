using System.Drawing;
using System.Windows.Forms;

namespace Shared.BL.SOLLETOR.GuiSettings
{
    public class BLGuiSettings
    {
        /// <summary>
        /// Compares the two colours as signed ARGB integers, which is not a perceptual contrast
        /// measure. For example, with a background of -16777216 and a foreground of -1, the value
        /// is 1 minus 16777216, which is negative, so the default colour is chosen and a message is
        /// shown.
        /// </summary>
        public static Color CompareUsedColors(Color Background, Color Foreground, Color DefaultColor)
        {
            if ((Foreground.ToArgb() * -1 - Background.ToArgb() * -1) <= 2000000)
            {
                MessageBox.Show(@"Die gewählte Farbe hat zu wenig Kontrast zur Schrift!", "Farbfehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DefaultColor;
            }
            return Background;
        }
    }
}
