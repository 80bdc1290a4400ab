/*
 * Holds the settings of a drawn line (width, dash style, dash lengths, colour) and turns them into
 * a GDI+ Pen on request.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace TorraVan
{
    //默认绘制的Pen对象的颜色属性
    public class LineBase
    {
        /// <summary>
        /// Shared static defaults. Changing them affects only LineBase objects constructed
        /// afterwards.
        /// </summary>
        public struct Default
        {
            public static float Width = 1.0F;
            public static DashStyle Style = DashStyle.Solid;
            public static float DashOn = 1.0F;
            public static float DashOff = 1.0F;
            public static Color Color = Color.Black;
        }

        //数据成员
        internal float m_width;
        internal DashStyle m_style;
        internal float m_dashOn;
        internal float m_dashOff;
        internal Color m_color;

        //填充成员属性函数
        [Browsable(false)]
        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }
        //描述直线样式的Style属性
        [Browsable(false)]
        public DashStyle Style
        {
            get { return m_style; }
            set { m_style = value; }
        }
        //虚线的风格，如果等于0的话，会变成实线
        [Browsable(false)]
        public float DashOn
        {
            get { return m_dashOn; }
            set { m_dashOn = value; }
        }
        //虚线的风格，如果等于0的话，会变成实线
        [Browsable(false)]
        public float DashOff
        {
            get { return m_dashOff; }
            set { m_dashOff = value; }
        }
        //线条宽度成员定义
        [Browsable(false)]
        public float Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        // 缺省构造方法
        public LineBase() : this(Color.Empty) { }
        //以颜色为参数的构造方法
        public LineBase(Color color)
        {
            m_width = Default.Width;
            m_style = Default.Style;

            m_dashOn = Default.DashOn;
            m_dashOff = Default.DashOff;

            // Color.Empty stands for "no colour given", so the parameterless constructor gives a
            // black line.
            m_color = color.IsEmpty ? Default.Color : color;
        }
        //构造赋值函数
        public LineBase(LineBase rhs)
        {
            // The copy constructor reads every field of rhs, so rhs must not be null.
            m_width = rhs.m_width;
            m_style = rhs.m_style;
            m_dashOn = rhs.m_dashOn;
            m_dashOff = rhs.m_dashOff;
            m_color = rhs.m_color;
        }
        //生成画笔的函数  
        public Pen GetPen()
        {
            Pen pen = new Pen(m_color, m_width);
            pen.DashStyle = m_style;
            // DashOn and DashOff matter only for DashStyle.Custom. The built-in styles use their
            // own patterns.
            if (pen.DashStyle == DashStyle.Custom)
            {
                // GDI+ scales dash lengths by the pen width, so width 2 with pattern {1,1} gives
                // 2-pixel dashes and 2-pixel gaps.
                if (m_dashOff > 0.0000000001 && m_dashOn > 0.0000000001)
                {
                    float[] pattern = new float[2];
                    pattern[0] = m_dashOn;
                    pattern[1] = m_dashOff;
                    pen.DashPattern = pattern;
                }
                else
                {
                    pen.DashStyle = DashStyle.Solid;
                }
            }
            return pen;
        }
    }
}
