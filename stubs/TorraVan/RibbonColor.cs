// Stand-in for RibbonColor, the colour helper of an outside ribbon control library: a colour
// given by alpha, hue, saturation and lightness, turned into RGB by GetColor.
using System;
using System.Drawing;

namespace TorraVan
{
    public class RibbonColor
    {
        int m_alpha;
        int m_hue;
        int m_saturation;
        int m_lightness;

        /// <summary>
        /// Alpha is 0 to 255, hue is in degrees, saturation and lightness are percentages.
        /// </summary>
        public RibbonColor(int alpha, int hue, int saturation, int lightness)
        {
            m_alpha = alpha;
            m_hue = hue;
            m_saturation = saturation;
            m_lightness = lightness;
        }

        /// <summary>
        /// The usual HSL to RGB conversion; e.g. hue 0, saturation 100 and lightness 50 give red.
        /// </summary>
        public Color GetColor()
        {
            double h = (m_hue % 360) / 60.0;
            double s = m_saturation / 100.0;
            double l = m_lightness / 100.0;

            double c = (1 - Math.Abs(2 * l - 1)) * s;
            double x = c * (1 - Math.Abs(h % 2 - 1));
            double m = l - c / 2;

            double r = 0, g = 0, b = 0;
            if (h < 1) { r = c; g = x; }
            else if (h < 2) { r = x; g = c; }
            else if (h < 3) { g = c; b = x; }
            else if (h < 4) { g = x; b = c; }
            else if (h < 5) { r = x; b = c; }
            else { r = c; b = x; }

            return Color.FromArgb(m_alpha, (int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255));
        }
    }
}
