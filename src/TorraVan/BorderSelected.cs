/*
 * Supplies the pen settings for the outline of a selected shape: a 1.5-wide solid mid-grey line.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TorraVan
{
    //表示边框的默认属性
    public class BorderSelected : LineBase
    {
        /// <summary>
        /// These are static fields, so changing one affects borders constructed afterwards but not
        /// ones already built.
        /// </summary>
        public struct DefaultBorderSelected
        {
            public static float Width = 1.5f;
            public static DashStyle Style = DashStyle.Solid;
            public static float DashOn = 1.0F;
            public static float DashOff = 1.0F;
            public static Color Color = Color.FromArgb(150, 150, 150);
        }

        //表示边框类的构造函数，根据上面定义的属性给边框赋值
        public BorderSelected()
        {
            m_width = DefaultBorderSelected.Width;
            m_style = DefaultBorderSelected.Style;
            m_dashOn = DefaultBorderSelected.DashOn;
            m_dashOff = DefaultBorderSelected.DashOff;
            m_color = DefaultBorderSelected.Color;
        }
    }
}
