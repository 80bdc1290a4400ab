/*
 * Draws one ring segment (a slice of an annulus) on a canvas and hit-tests it. The constructor
 * turns the given angles into stored drawing angles using the base class's direction flag and
 * start angle. InitData then copies the canvas rectangle into Start and End, which every later
 * method reads as the outer ellipse's bounds. Draw builds a path from an outer arc and an inner
 * arc scaled by m_RingSize percent, then fills, outlines and optionally labels it, and
 * DrawSelected outlines the same shape and puts handles on its four corner points. ResizeControl
 * and SetCanvsBound change the canvas and re-run InitData, which overwrites any bounds set through
 * SetBound.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TorraVan
{
    internal class ArcObj : DrawBase
    {
        #region Default
        /// <summary>
        /// Static defaults that the constructor copies into each new arc, so changing them affects
        /// only arcs built afterwards. TextSizeW and TextSizeH multiply the ring thickness to size
        /// the label box, and TextLength is the number of decimals the label is formatted with.
        /// </summary>
        public struct DefaultArcObj
        {
            public static bool IsDrowText = false;

            public static float TextSizeW = 4.0f;
            public static float TextSizeH = 3.0f;

            public static int TextLength = 0;
        }
        #endregion

        #region args
        float m_TextSizeW;
        float m_TextSizeH;

        /// <summary>
        /// Opposite corners of the outer ellipse's bounding box; Draw and DrawSelected use Start as
        /// its top-left corner.
        /// </summary>
        Point m_Start;
        Point m_End;

        /// <summary>
        /// Drawing angles in degrees after the conversion in the constructor, passed straight to
        /// GraphicsPath.AddArc, which measures clockwise from the positive X axis.
        /// </summary>
        float m_SAngle;
        float m_EAngle;

        public float TextSizeW
        {
            get { return m_TextSizeW; }
            set { m_TextSizeW = value; }
        }
        public float TextSizeH
        {
            get { return m_TextSizeH; }
            set { m_TextSizeH = value; }
        }

        public Point Start
        {
            get { return m_Start; }
            set { m_Start = value; }
        }
        public Point End
        {
            get { return m_End; }
            set { m_End = value; }
        }

        public float SAngle
        {
            get { return m_SAngle; }
            set { m_SAngle = value; }
        }
        public float EAngle
        {
            get { return m_EAngle; }
            set { m_EAngle = value; }
        }
        #endregion

        #region init
        public ArcObj(float sAngle, float eAngle, Color foreColor, string text, string topText)
        {
            m_TextSizeW = DefaultArcObj.TextSizeW;
            m_TextSizeH = DefaultArcObj.TextSizeH;
            m_IsDrowText = DefaultArcObj.IsDrowText;
            m_TextLength = DefaultArcObj.TextLength;

            m_SAngle = sAngle;
            m_EAngle = eAngle;
            // The raw angles are offset by m_StartAngle: the clockwise branch adds it and the
            // other branch mirrors the angle around it. With sAngle 30 and m_StartAngle 90, the
            // clockwise branch stores 120 and the other stores -(30 - 90) = 60. Both values are
            // read from the base as they stand when this constructor runs.
            if (m_IsCW)
            {
                m_SAngle += m_StartAngle;
                m_EAngle += m_StartAngle;
            }
            else
            {
                m_SAngle = -(m_SAngle - m_StartAngle);
                m_EAngle = -(m_EAngle - m_StartAngle);
            }
            m_ForeFill = new Fill(foreColor);

            m_Text = text;
            m_TopText = topText;

            InitData();
        }
        /// <summary>
        /// Makes the arc's outer bounds equal the canvas rectangle.
        /// </summary>
        void InitData()
        {
            m_Start = m_StartPointCanvs;
            m_End = m_EndPointCanvs;
        }
        #endregion

        public override Rectangle GetBound()
        {
            // Orders the corners so the rectangle is valid whichever corner Start holds: Start
            // (50,10) and End (10,40) give left 10, top 10, right 50, bottom 40.
            int left = m_Start.X < m_End.X ? m_Start.X : m_End.X;
            int top = m_Start.Y < m_End.Y ? m_Start.Y : m_End.Y;
            int right = m_Start.X < m_End.X ? m_End.X : m_Start.X;
            int bottom = m_Start.Y < m_End.Y ? m_End.Y : m_Start.Y;

            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        public override void Draw(Graphics g)
        {
            float x1 = m_Start.X;
            float y1 = m_Start.Y;
            float w1 = Math.Abs(m_Start.X - m_End.X);
            float h1 = Math.Abs(m_Start.Y - m_End.Y);

            float x2, y2, w2, h2;
            // The inner ellipse is m_RingSize percent of the outer one and centred in it: w1 200
            // with m_RingSize 60 gives w2 120 and x2 = x1 + 40.
            w2 = w1 * m_RingSize / 100;
            h2 = h1 * m_RingSize / 100;
            x2 = m_Start.X + (w1 - w2) / 2;
            y2 = m_Start.Y + (h1 - h2) / 2;

            GraphicsPath gPath = new GraphicsPath();
            gPath.ClearMarkers();
            // The stored angles already hold m_StartAngle, as the hit test reads them.
            float st = m_SAngle;
            float et = m_EAngle;
            gPath.AddArc(x1, y1, w1, h1, st, et - st);
            // Reversing the outer arc makes it run from the end angle back to the start angle. The
            // line to the inner arc then joins the matching start points and CloseFigure joins the
            // end points, giving a closed ring segment instead of a crossed shape.
            gPath.Reverse();
            gPath.AddArc(x2, y2, w2, h2, st, et - st);
            gPath.CloseFigure();

            if (m_IsBackColor)
            {
                using (Brush b = m_BackFill.MakeBrush(m_Start, m_End))
                {
                    // The back fill covers the whole bounding rectangle, not only the ring.
                    g.FillRectangle(b, GetBound());
                }
            }
            if (m_IsForeColor)
            {
                using (Brush b = m_ForeFill.MakeBrush(m_Start, m_End))
                {
                    g.FillPath(b, gPath);
                }

            }
            if (m_IsBorder)
            {
                using (Pen p = m_Border.GetPen())
                {
                    g.DrawPath(p, gPath);
                }
            }

            if (m_IsDrowText)
            {
                // The label sits at the mid angle, halfway between the outer and inner radii, in a
                // box scaled from the ring thickness cr; the radii come from the canvas width, not
                // from Start and End. For a canvas 200 wide with m_RingSize 60: r1 is 100, r2 60,
                // r3 80 and cr 40, and the default sizes 4 and 3 give a 160 by 120 box centred on
                // that point.
                float angle = (st + et) / 2;
                double angleP = angle * Math.PI / 180;
                double r1 = Math.Abs(m_EndPointCanvs.X - m_StartPointCanvs.X) / 2;
                double r2 = r1 * m_RingSize / 100;
                double r3 = (r1 + r2) / 2;
                double cr = r1 - r2;

                double X = (m_StartPointCanvs.X + m_EndPointCanvs.X) / 2;
                double Y = (m_StartPointCanvs.Y + m_EndPointCanvs.Y) / 2;
                int textX = (int)(X + Math.Cos(angleP) * r3);
                int textY = (int)(Y + Math.Sin(angleP) * r3);
                double textW = cr * m_TextSizeW;
                double textH = cr * m_TextSizeH;
                int tx = (int)(textX - textW / 2);
                int ty = (int)(textY - textH / 2);
                Rectangle textRect = new Rectangle(tx, ty, (int)textW, (int)textH);
                m_FontBase.Drow(g, textRect, Convert.ToDouble(m_Text).ToString("F" + m_TextLength.ToString()), m_ScaleSize, 0);
            }
            gPath.Dispose();
        }

        public override bool Near(int x, int y)
        {
            float cx = (m_Start.X + m_End.X) / 2f;
            float cy = (m_Start.Y + m_End.Y) / 2f;
            float D = (float)Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy));
            // Both radii average the half width and half height using integer division; m_HalfGrab
            // widens the outer one and narrows the inner one so the edge is easier to hit. A 200
            // by 200 box with m_RingSize 60 and m_HalfGrab 3 gives OR 103 and IR 57.
            float OR = (Math.Abs(m_Start.X - m_End.X) + Math.Abs(m_Start.Y - m_End.Y)) / 2 / 2 + m_HalfGrab;
            float IR = (Math.Abs(m_Start.X - m_End.X) + Math.Abs(m_Start.Y - m_End.Y)) / 2 / 2 * m_RingSize / 100f - m_HalfGrab;

            if (D <= OR && D >= IR)
            {
                // Asin of |dy| / D gives 0 to 90 degrees, which the quadrant branches turn into 0
                // to 360 clockwise on a screen where Y grows downward. A point straight above the
                // centre gives 90, then 360 - 90 = 270. At the exact centre D is 0, SIN is NaN and
                // the range check fails, so the result is false.
                double SIN = Math.Abs((y - cy) / D);
                float A = (float)(Math.Asin(SIN) * 180 / Math.PI);
                if (SIN >= 0 && SIN <= 1)
                {
                    if (x >= cx && y >= cy)
                    {

                    }
                    else if (x < cx && y >= cy)
                    {
                        A = 180 - A;
                    }
                    else if (x < cx && y < cy)
                    {
                        A = 180 + A;
                    }
                    else if (x >= cx && y < cy)
                    {
                        A = 360 - A;
                    }
                    // A is compared with the range between m_SAngle and m_EAngle as stored, which
                    // runs backwards counterclockwise, with no wrap-around past 360.
                    if (A >= Math.Min(m_SAngle, m_EAngle) && A <= Math.Max(m_SAngle, m_EAngle))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override void SetBound(Rectangle bound)
        {
            // Only the arc's own bounds change; a later InitData call resets them to the canvas.
            m_Start = new Point(bound.X, bound.Y);
            m_End = new Point(bound.Right, bound.Bottom);
        }

        public override void DrawSelected(Graphics g)
        {
            if (!m_IsSelected)
                return;

            using (Pen pen = this.BorderSelected.GetPen())
            {
                float x1 = m_Start.X;
                float y1 = m_Start.Y;
                float w1 = Math.Abs(m_Start.X - m_End.X);
                float h1 = Math.Abs(m_Start.Y - m_End.Y);

                float x2, y2, w2, h2;
                w2 = w1 * m_RingSize / 100;
                h2 = h1 * m_RingSize / 100;
                x2 = m_Start.X + (w1 - w2) / 2;
                y2 = m_Start.Y + (h1 - h2) / 2;

                GraphicsPath gPath = new GraphicsPath();
                gPath.ClearMarkers();
                float st = m_SAngle;
                float et = m_EAngle;
                // One-pixel offsets move the selection outline off the ring's own border so both
                // stay visible.
                gPath.AddArc(x1 - 1, y1 - 1, w1 + 1, h1 + 1, st, et - st);
                gPath.Reverse();
                gPath.AddArc(x2 + 1, y2 + 1, w2 - 1, h2 - 1, st, et - st);
                gPath.CloseFigure();

                g.DrawPath(pen, gPath);

                //-----start,endfill sel rect
                GraphicsPath gp = new GraphicsPath();
                // Each arc is built alone so its first and last points mark the handle positions.
                // Each handle is a 1 by 1 rectangle inflated by m_HalfGrab on every side, so
                // m_HalfGrab 3 gives a 7 by 7 circle.
                gp.AddArc(x1 - 1, y1 - 1, w1 + 1, h1 + 1, st, et - st);
                Point s = new Point((int)gp.PathPoints[0].X, (int)gp.PathPoints[0].Y);
                Point e = new Point((int)gp.GetLastPoint().X, (int)gp.GetLastPoint().Y);
                Rectangle rtms = new Rectangle(s.X, s.Y, 1, 1);
                rtms.Inflate(m_HalfGrab, m_HalfGrab);
                Rectangle rtme = new Rectangle(e.X, e.Y, 1, 1);
                rtme.Inflate(m_HalfGrab, m_HalfGrab);

                GraphicsPath gr = new GraphicsPath();
                gr.AddArc(x2 + 1, y2 + 1, w2 - 1, h2 - 1, st, et - st);
                Point si = new Point((int)gr.PathPoints[0].X, (int)gr.PathPoints[0].Y);
                Point ei = new Point((int)gr.GetLastPoint().X, (int)gr.GetLastPoint().Y);
                Rectangle rtmsi = new Rectangle(si.X, si.Y, 1, 1);
                rtmsi.Inflate(m_HalfGrab, m_HalfGrab);
                Rectangle rtmei = new Rectangle(ei.X, ei.Y, 1, 1);
                rtmei.Inflate(m_HalfGrab, m_HalfGrab);

                FillSelectedPoint fsp = new FillSelectedPoint();
                using (Brush b = fsp.MakeBrush(rtms)) g.FillEllipse(b, rtms);
                g.DrawEllipse(pen, rtms);
                using (Brush b = fsp.MakeBrush(rtme)) g.FillEllipse(b, rtme);
                g.DrawEllipse(pen, rtme);

                using (Brush b = fsp.MakeBrush(rtmsi)) g.FillEllipse(b, rtmsi);
                g.DrawEllipse(pen, rtmsi);
                using (Brush b = fsp.MakeBrush(rtmei)) g.FillEllipse(b, rtmei);
                g.DrawEllipse(pen, rtmei);
                gPath.Dispose();
                gp.Dispose();
                gr.Dispose();
            }
        }

        /// <summary>
        /// Resizing drops the selection. m_ScaleSize is multiplied by the ratio of canvas widths
        /// across this call, so 200 to 300 gives 1.5 and a further 300 to 600 gives 3.
        /// </summary>
        public override void ResizeControl(int w, int h)
        {
            m_IsSelected = false;
            float oldWidth = m_EndPointCanvs.X - m_StartPointCanvs.X;
            this.Resize(w, h);
            this.InitData();
            float newWidth = m_EndPointCanvs.X - m_StartPointCanvs.X;
            // A zero width before or after leaves m_ScaleSize unchanged instead of dividing by
            // zero or scaling it to zero.
            if (oldWidth != 0 && newWidth != 0)
                m_ScaleSize *= newWidth / oldWidth;
        }

        /// <summary>
        /// Sets the canvas rectangle and then resets the arc's bounds to match it.
        /// </summary>
        public override void SetCanvsBound(Rectangle bound)
        {
            m_StartPointCanvs = new Point(bound.X, bound.Y);
            m_EndPointCanvs = new Point(bound.Right, bound.Bottom);
            this.InitData();
        }
    }
}
