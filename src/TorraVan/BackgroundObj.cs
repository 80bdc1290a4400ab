using System.Drawing;

namespace TorraVan
{
    /// <summary>
    /// The white canvas under the ring. Its hit area is the whole canvas, so dragging it moves
    /// the ring; the control then hands the new canvas to every other shape but the legend.
    /// </summary>
    internal class BackgroundObj : DrawBase
    {
        public BackgroundObj()
        {
            m_ForeFill = new Fill(Color.White);
        }

        public override Rectangle GetBound()
        {
            return Rectangle.FromLTRB(m_StartPointCanvs.X, m_StartPointCanvs.Y, m_EndPointCanvs.X, m_EndPointCanvs.Y);
        }

        public override void Draw(Graphics g)
        {
            if (m_IsForeColor)
            {
                using (Brush b = m_ForeFill.MakeBrush(m_StartPointCanvs, m_EndPointCanvs))
                {
                    g.FillRectangle(b, GetBound());
                }
            }
        }

        public override bool Near(int x, int y)
        {
            return GetBound().Contains(x, y);
        }

        public override void SetBound(Rectangle bound)
        {
            SetCanvsBound(bound);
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

        public override void ResizeControl(int w, int h)
        {
            m_IsSelected = false;
            Resize(w, h);
        }

        public override void SetCanvsBound(Rectangle bound)
        {
            m_StartPointCanvs = new Point(bound.X, bound.Y);
            m_EndPointCanvs = new Point(bound.Right, bound.Bottom);
        }
    }
}
