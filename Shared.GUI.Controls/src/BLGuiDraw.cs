namespace Shared.GUI.Controls;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Drawing helpers for the controls.
/// </summary>
public static class BLGuiDraw
{
    /// <summary>
    /// Makes a square icon of size pixels from the bitmap. With keepAspect the picture keeps its
    /// proportions and is centred on a transparent square; without it the picture is stretched.
    /// </summary>
    public static Icon MakeIcon(Bitmap source, int size, bool keepAspect)
    {
        using (Bitmap square = new Bitmap(size, size))
        {
            using (Graphics g = Graphics.FromImage(square))
            {
                g.Clear(Color.Transparent);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                int w = size, h = size;
                if (keepAspect)
                {
                    float scale = Math.Min((float)size / source.Width, (float)size / source.Height);
                    w = Math.Max(1, (int)(source.Width * scale));
                    h = Math.Max(1, (int)(source.Height * scale));
                }
                g.DrawImage(source, (size - w) / 2, (size - h) / 2, w, h);
            }
            // FromHandle does not own the handle; the clone keeps the icon valid after square is gone.
            return (Icon)Icon.FromHandle(square.GetHicon()).Clone();
        }
    }
}
