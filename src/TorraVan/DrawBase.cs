using System;
using System.Drawing;

namespace TorraVan
{
    /// <summary>
    /// Base of every shape on the ring. The ring is drawn in a square canvas, given by its two
    /// corners, centred below a title band at the top of the control.
    /// </summary>
    public abstract class DrawBase
    {
        #region Default
        /// <summary>
        /// The control sets Width and Heigth to its size before it creates the shapes, and every
        /// shape reads them once, in the constructor.
        /// </summary>
        public struct Default
        {
            public static int Width = 600;
            public static int Heigth = 600;

            public static int HalfGrab = 3;
        }
        #endregion

        #region args
        // ArcObj adds m_StartAngle when it is built, and its hit test compares the stored angles
        // with 0 to 360 clockwise, so the ring runs clockwise from 0.
        protected bool m_IsCW;
        protected float m_StartAngle;

        protected Fill m_ForeFill;
        protected Fill m_BackFill;
        protected Border m_Border;

        protected bool m_IsBackColor;
        protected bool m_IsForeColor;
        protected bool m_IsBorder;

        protected string m_Text;
        protected string m_TopText;
        protected bool m_IsDrowText;
        protected int m_TextLength;

        // Top-left and bottom-right corners of the ring's square canvas.
        protected Point m_StartPointCanvs;
        protected Point m_EndPointCanvs;

        // Inner radius of the ring as a percentage of the outer radius.
        protected float m_RingSize;

        protected FontBase m_FontBase;
        protected float m_ScaleSize;

        protected int m_HalfGrab;
        protected bool m_IsSelected;

        // Size of the control, and the share of its height kept for the title.
        protected int m_Width;
        protected int m_Heigth;
        protected float m_sizeTopH;

        BorderSelected m_BorderSelected;

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; }
        }

        /// <summary>
        /// The fore fill; changing its Color recolours the shape.
        /// </summary>
        public Fill ForeColor
        {
            get { return m_ForeFill; }
        }

        public string TopText
        {
            get { return m_TopText; }
        }

        public BorderSelected BorderSelected
        {
            get { return m_BorderSelected; }
        }
        #endregion

        #region init
        public DrawBase()
        {
            m_IsCW = true;
            m_StartAngle = 0;

            m_ForeFill = new Fill();
            m_BackFill = new Fill();
            m_Border = new Border();

            m_IsBackColor = false;
            m_IsForeColor = true;
            m_IsBorder = true;

            m_Text = string.Empty;
            m_TopText = string.Empty;
            m_IsDrowText = false;
            m_TextLength = 0;

            m_RingSize = 88;

            m_FontBase = new FontBase();
            m_ScaleSize = 1.0f;

            m_HalfGrab = Default.HalfGrab;
            m_IsSelected = false;

            m_sizeTopH = 0.1f;
            m_BorderSelected = new BorderSelected();

            Resize(Default.Width, Default.Heigth);
        }
        #endregion

        #region function
        public abstract Rectangle GetBound();

        public abstract void Draw(Graphics g);

        public abstract bool Near(int x, int y);

        public abstract void SetBound(Rectangle bound);

        public abstract void DrawSelected(Graphics g);

        public abstract void ResizeControl(int w, int h);

        public abstract void SetCanvsBound(Rectangle bound);

        /// <summary>
        /// Takes the new control size and puts the canvas back in the middle of the space below
        /// the title band. Its side is 70 percent of that space's smaller side, leaving room for
        /// the labels around the ring; e.g. 600 by 600 gives a band of 60 and a side of 378.
        /// </summary>
        public void Resize(int w, int h)
        {
            m_Width = w;
            m_Heigth = h;

            int top = (int)(h * m_sizeTopH);
            int side = (int)(Math.Min(w, h - top) * 0.7);
            int x = (w - side) / 2;
            int y = top + (h - top - side) / 2;

            m_StartPointCanvs = new Point(x, y);
            m_EndPointCanvs = new Point(x + side, y + side);
        }
        #endregion
    }
}
