using System;
using System.Drawing;

namespace TorraVan
{
    /// <summary>
    /// A locus on the ring: a dot in the chromosome's colour where a chord meets the inner edge,
    /// with its position written just outside the ring.
    /// </summary>
    internal class MarkPointObj : DrawBase
    {
        #region Default
        public struct DefaultMarkPointObj
        {
            public static bool IsDrowText = true;
            public static float TextSize = 10.0f;

            // Radius of the dot, and the gap between the ring and the centre of the text.
            public static int Radius = 4;
            public static int TextGap = 16;
        }
        #endregion

        #region args
        float m_Angle;
        int m_Radius;

        Point m_Center;
        Point m_TextCenter;
        #endregion

        #region init
        /// <summary>
        /// The angle is an offset from m_StartAngle, turned the same way as ArcObj and LineObj turn
        /// theirs, so the dot lands on the chord's end.
        /// </summary>
        public MarkPointObj(float angle, Color color, string text, string topText)
        {
            m_Angle = angle;
            if (m_IsCW)
            {
                m_Angle += m_StartAngle;
            }
            else
            {
                m_Angle = -(m_Angle - m_StartAngle);
            }
            m_ForeFill = new Fill(color);

            m_Text = text;
            m_TopText = topText;
            m_IsDrowText = DefaultMarkPointObj.IsDrowText;
            m_FontBase.Size = DefaultMarkPointObj.TextSize;
            m_Radius = DefaultMarkPointObj.Radius;

            InitData();
        }

        /// <summary>
        /// The dot sits on the inner edge of the ring, where LineObj ends its chords, and the text
        /// on a circle TextGap outside the outer edge.
        /// </summary>
        void InitData()
        {
            double angle = m_Angle * Math.PI / 180;
            double r1 = Math.Abs(m_EndPointCanvs.X - m_StartPointCanvs.X) / 2;
            double r2 = r1 * m_RingSize / 100;
            double r3 = r1 + DefaultMarkPointObj.TextGap * m_ScaleSize;

            double X = (m_StartPointCanvs.X + m_EndPointCanvs.X) / 2;
            double Y = (m_StartPointCanvs.Y + m_EndPointCanvs.Y) / 2;
            m_Center = new Point((int)(X + Math.Cos(angle) * r2), (int)(Y + Math.Sin(angle) * r2));
            m_TextCenter = new Point((int)(X + Math.Cos(angle) * r3), (int)(Y + Math.Sin(angle) * r3));
        }
        #endregion

        Rectangle GetDot()
        {
            return new Rectangle(m_Center.X - m_Radius, m_Center.Y - m_Radius, 2 * m_Radius, 2 * m_Radius);
        }

        /// <summary>
        /// Covers the dot and the text, so a repaint of either area draws both again.
        /// </summary>
        public override Rectangle GetBound()
        {
            Rectangle text = new Rectangle(m_TextCenter, Size.Empty);
            text.Inflate((int)(2 * m_FontBase.Size * m_ScaleSize), (int)(m_FontBase.Size * m_ScaleSize));
            return Rectangle.Union(GetDot(), text);
        }

        public override void Draw(Graphics g)
        {
            Rectangle dot = GetDot();
            if (m_IsForeColor)
            {
                using (Brush b = m_ForeFill.MakeBrush(dot))
                {
                    g.FillEllipse(b, dot);
                }
            }
            if (m_IsBorder)
            {
                using (Pen p = m_Border.GetPen())
                {
                    g.DrawEllipse(p, dot);
                }
            }
            if (m_IsDrowText)
            {
                m_FontBase.Drow(g, m_TextCenter, m_Text, m_ScaleSize, 0);
            }
        }

        public override bool Near(int x, int y)
        {
            Rectangle dot = GetDot();
            dot.Inflate(m_HalfGrab, m_HalfGrab);
            return dot.Contains(x, y);
        }

        /// <summary>
        /// Puts the dot at the centre of bound; the next InitData puts it back on the ring.
        /// </summary>
        public override void SetBound(Rectangle bound)
        {
            m_Center = new Point((bound.Left + bound.Right) / 2, (bound.Top + bound.Bottom) / 2);
        }

        public override void DrawSelected(Graphics g)
        {
            if (!m_IsSelected)
                return;

            Rectangle dot = GetDot();
            dot.Inflate(m_HalfGrab, m_HalfGrab);
            using (Pen p = BorderSelected.GetPen())
            {
                g.DrawEllipse(p, dot);
            }
        }

        /// <summary>
        /// Like ArcObj, resizing drops the selection and scales the text further by the change of
        /// the canvas width across this call.
        /// </summary>
        public override void ResizeControl(int w, int h)
        {
            m_IsSelected = false;
            float oldWidth = m_EndPointCanvs.X - m_StartPointCanvs.X;
            Resize(w, h);
            float newWidth = m_EndPointCanvs.X - m_StartPointCanvs.X;
            if (oldWidth != 0 && newWidth != 0)
                m_ScaleSize *= newWidth / oldWidth;
            InitData();
        }

        public override void SetCanvsBound(Rectangle bound)
        {
            m_StartPointCanvs = new Point(bound.X, bound.Y);
            m_EndPointCanvs = new Point(bound.Right, bound.Bottom);
            InitData();
        }
    }
}
