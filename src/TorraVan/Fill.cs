using System.Drawing;

namespace TorraVan
{
    /// <summary>
    /// A solid fill colour that hands out brushes.
    /// </summary>
    public class Fill
    {
        Color m_color;

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        /// <summary>
        /// A fill made without a colour is white, the colour of the canvas.
        /// </summary>
        public Fill() : this(Color.White) { }

        public Fill(Color color)
        {
            m_color = color;
        }

        /// <summary>
        /// Returns a new solid brush; the area is not used, and the caller must dispose the brush.
        /// </summary>
        public Brush MakeBrush(RectangleF rect)
        {
            return new SolidBrush(m_color);
        }

        /// <summary>
        /// Same as the rectangle overload, for shapes that keep two corners.
        /// </summary>
        public Brush MakeBrush(Point start, Point end)
        {
            return new SolidBrush(m_color);
        }
    }
}
