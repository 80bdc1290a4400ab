using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TorraVan
{
    /// <summary>
    /// The chromosome legend: a colour swatch and a name per chromosome, one row each. It starts in
    /// the top-left corner below the title band and can be dragged anywhere.
    /// </summary>
    internal class LegendObj : DrawBase
    {
        #region Default
        public struct DefaultLegendObj
        {
            public static float TextSize = 10.0f;

            public static int SwatchWidth = 24;
            public static int SwatchHeight = 12;
            public static int Gap = 6;
        }
        #endregion

        #region args
        List<Color> m_Colors;
        List<string> m_Names;

        Point m_Location;

        /// <summary>
        /// Swatch colours, in the order of the names; the control replaces the list when an arc's
        /// colour changes.
        /// </summary>
        public List<Color> Colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }
        #endregion

        #region init
        public LegendObj(List<Color> colors, List<string> names)
        {
            m_Colors = colors;
            m_Names = names;
            m_FontBase.Size = DefaultLegendObj.TextSize;

            InitData();
        }

        void InitData()
        {
            m_Location = new Point(DefaultLegendObj.Gap, (int)(m_Heigth * m_sizeTopH));
        }
        #endregion

        /// <summary>
        /// Each row is the swatch height plus the gap; the width fits the longest name.
        /// </summary>
        public override Rectangle GetBound()
        {
            int rowHeight = DefaultLegendObj.SwatchHeight + DefaultLegendObj.Gap;
            int textWidth = 0;
            using (Font font = m_FontBase.GetFont())
            {
                foreach (string name in m_Names)
                {
                    textWidth = Math.Max(textWidth, TextRenderer.MeasureText(name, font).Width);
                }
            }
            int width = DefaultLegendObj.SwatchWidth + textWidth + 3 * DefaultLegendObj.Gap;
            int height = m_Names.Count * rowHeight + DefaultLegendObj.Gap;
            return new Rectangle(m_Location, new Size(width, height));
        }

        public override void Draw(Graphics g)
        {
            Rectangle bound = GetBound();
            int rowHeight = DefaultLegendObj.SwatchHeight + DefaultLegendObj.Gap;

            using (Font font = m_FontBase.GetFont())
            using (Brush textBrush = m_FontBase.ForeFill.MakeBrush(bound))
            using (Pen p = m_Border.GetPen())
            {
                for (int i = 0; i < m_Names.Count && i < m_Colors.Count; i++)
                {
                    Rectangle swatch = new Rectangle(bound.X + DefaultLegendObj.Gap,
                        bound.Y + DefaultLegendObj.Gap + i * rowHeight,
                        DefaultLegendObj.SwatchWidth, DefaultLegendObj.SwatchHeight);
                    using (Brush b = new SolidBrush(m_Colors[i]))
                    {
                        g.FillRectangle(b, swatch);
                    }
                    g.DrawRectangle(p, swatch);

                    // The name is centred on the swatch row.
                    float y = swatch.Y + (swatch.Height - font.GetHeight(g)) / 2;
                    g.DrawString(m_Names[i], font, textBrush, swatch.Right + DefaultLegendObj.Gap, y);
                }
            }
        }

        public override bool Near(int x, int y)
        {
            return GetBound().Contains(x, y);
        }

        /// <summary>
        /// Dragging hands over the moved bounds; only their corner is kept, the size follows the
        /// names.
        /// </summary>
        public override void SetBound(Rectangle bound)
        {
            m_Location = bound.Location;
        }

        public override void DrawSelected(Graphics g)
        {
            if (!m_IsSelected)
                return;

            using (Pen p = BorderSelected.GetPen())
            {
                g.DrawRectangle(p, GetBound());
            }
        }

        /// <summary>
        /// A new size puts the legend back in its corner.
        /// </summary>
        public override void ResizeControl(int w, int h)
        {
            m_IsSelected = false;
            Resize(w, h);
            InitData();
        }

        /// <summary>
        /// The legend does not follow the ring; only the canvas corners are kept.
        /// </summary>
        public override void SetCanvsBound(Rectangle bound)
        {
            m_StartPointCanvs = new Point(bound.X, bound.Y);
            m_EndPointCanvs = new Point(bound.Right, bound.Bottom);
        }
    }
}
