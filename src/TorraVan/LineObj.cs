/*
 * Draws a straight segment between two angles on a ring inside a circular canvas, with a numeric
 * label at its midpoint, and supports hit-testing and end-point handles. The constructor turns the
 * angles into ring positions through InitData. SetCanvsBound and ResizeControl repeat InitData
 * whenever the canvas changes. InitData keeps Start and End as the top-left and bottom-right
 * corners of the segment's bounding box, and m_PointJust records which diagonal of that box the
 * segment follows. Draw, Near and DrawSelected all rebuild the real end points from these three
 * values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;   
namespace TorraVan
{
    //表示用LineObj对象
    internal class LineObj : DrawBase
    { 
        //LineObj的初始化构造参数
        public struct DefaultLineObj
        {
            public static bool IsDrowText = true;
            public static int TextLength = 1;

            public static float Width = 2.0F;
            public static DashStyle Style = DashStyle.Dash;
            public static float DashOn = 1.0F;
            public static float DashOff = 1.0F;
            public static Color Color = Color.Red;
        }

        //线段起始角度
        private float m_SAngle;
        /// <summary>
        /// Setting SAngle, EAngle, Start or End only stores the value. Neither end point nor
        /// m_PointJust is recomputed until InitData runs again.
        /// </summary>
        public float SAngle
        {
            get { return m_SAngle; }
            set { m_SAngle = value; }
        }

        //线段终止角度
        private float m_EAngle;
        public float EAngle
        {
            get { return m_EAngle; }
            set { m_EAngle = value; }
        }

        //起始坐标
        private Point m_Start;
        public Point Start
        {
            get { return m_Start; }
            set { m_Start = value; }
        }

        //终止坐标
        private Point m_End;
        public Point End
        {
            get { return m_End; }
            set { m_End = value; }
        }


        //线段上下两点的连接关系
        private bool m_PointJust;

        //构造函数
        public LineObj(Color color, float sAngle, float eAngle, string text, string topText)
        {
            m_SAngle = sAngle;
            m_EAngle = eAngle;
            // Clockwise angles are shifted by m_StartAngle, and anticlockwise ones are mirrored
            // around it. With m_StartAngle 90 and sAngle 30, clockwise gives 120 and anticlockwise
            // gives -(30-90) = 60.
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

            m_Border = new Border();
            m_Border.Width = DefaultLineObj.Width;
            m_Border.Style = DefaultLineObj.Style;
            m_Border.DashOn = DefaultLineObj.DashOn;
            m_Border.DashOff = DefaultLineObj.DashOff;
            m_Border.Color = DefaultLineObj.Color;
            // The colour argument replaces the default red set just above.
            m_Border.Color = color;

            m_Text = text;
            m_TopText = topText;

            // Text drawing is on by default, with one decimal place.
            m_IsDrowText = DefaultLineObj.IsDrowText;
            m_TextLength = DefaultLineObj.TextLength;
            // 根据前面计算的角度，确定线段的左右两点.        
            InitData();         
        }

        //计算位置信息，确定线段上下方向和上下两点
        void InitData()
        {            
            //根据画布的大小与原点，计算对应的坐标
            double angleS = m_SAngle * Math.PI / 180;
            double angleE = m_EAngle * Math.PI / 180;
            // The radius is half the canvas width. For example, a 400-pixel-wide canvas with
            // RingSize 50 gives 200 and then 100.
            double radius = Math.Abs(m_EndPointCanvs.X - m_StartPointCanvs.X) / 2;
            double cutradius = radius * this.m_RingSize / 100;
            //计算圆心
            double cirCenterX = (m_StartPointCanvs.X + m_EndPointCanvs.X) / 2;
            // The centre also uses integer division, and only the canvas width sets the radius,
            // not the height.
            double cirCenterY = (m_StartPointCanvs.Y + m_EndPointCanvs.Y) / 2;

            // Screen Y grows downward, so angle 0 points right and 90 points straight down on the
            // canvas.
            int startX = (int)(cirCenterX + Math.Cos(angleS) * cutradius);
            int startY = (int)(cirCenterY + Math.Sin(angleS) * cutradius);
            int endX = (int)(cirCenterX + Math.Cos(angleE) * cutradius);
            int endY = (int)(cirCenterY + Math.Sin(angleE) * cutradius);
            // Points whose X and Y rise or fall together lie on the top-left to bottom-right
            // diagonal. Points where one rises as the other falls lie on the other diagonal.
            // Between them the four tests cover every ordering.
            if (startX <= endX && startY <= endY)
            {
                m_PointJust = true;
            }
            else if (startX >= endX && startY >= endY)
            {
                m_PointJust = true;
            }
            else if (startX >= endX && startY < endY)
            {
                m_PointJust = false;
            }
            else if (startX < endX && startY >= endY)
            {
                m_PointJust = false;
            }

            if (m_PointJust)
            {
                m_Start = new Point(startX, startY);
                m_End = new Point(endX, endY);
            }
            else
            {
                // Swapping the X values makes m_Start and m_End opposite box corners. For example,
                // a start of (50,10) and an end of (20,40) give m_PointJust false, m_Start (20,10)
                // and m_End (50,40).
                m_Start = new Point(endX, startY);
                m_End = new Point(startX, endY);
            }
        }


        //用于返回直线控件的包围区域
        public override Rectangle GetBound()
        {
            // Normalises the two corners into a rectangle with a non-negative width and height.
            int lx = m_Start.X < m_End.X ? m_Start.X : m_End.X;
            int ly = m_Start.Y < m_End.Y ? m_Start.Y : m_End.Y;
            int rx = m_Start.X < m_End.X ? m_End.X : m_Start.X;
            int ry = m_Start.Y < m_End.Y ? m_End.Y : m_Start.Y;
            return Rectangle.FromLTRB(lx, ly, rx, ry);
        }


        // 根据矩形区域绘制直线控件
        public override void Draw(Graphics g)
        {          
            Rectangle bound = GetBound();
            using (Pen p = m_Border.GetPen())
            {                
                //首先根据矩形区域绘制直线的边界
                if (m_PointJust)
                {
                    //绘制直线
                    g.DrawLine(p, new Point(bound.X, bound.Y), new Point(bound.Right, bound.Bottom));
                }
                else
                { 
                    //绘制直线
                    g.DrawLine(p, new Point(bound.Left, bound.Bottom), new Point(bound.Right, bound.Top));
                }       
            }
            //根据起始结束坐标确定绘制文本的中心点，绘制文本
            Point center = new Point((m_Start.X + m_End.X)/2,(m_Start.Y + m_End.Y)/2);      
            if (m_IsDrowText)
            {
                // m_Text must parse as a number. It is shown with m_TextLength decimals, so
                // "3.14159" with length 1 draws "3.1".
                m_FontBase.Drow(g, center, Convert.ToDouble(m_Text).ToString("F"+m_TextLength.ToString()), m_ScaleSize, 0);
            }           
        }

        // 判断直线控件的区域是否是点（x,y）附近的
        public override bool Near(int x, int y)
        {
            int xl,yl,xr,yr;

            if (m_PointJust)
            {
                xl = m_Start.X;
                yl = m_Start.Y;
                xr = m_End.X;
                yr = m_End.Y;
            }
            else
            {
                // This undoes the X swap from InitData, so (xl,yl) to (xr,yr) is the true segment:
                // (50,10) to (20,40) in the earlier example.
                xl = m_End.X;
                yl = m_Start.Y;
                xr = m_Start.X;
                yr = m_End.Y;
            }

            //如果是点则进行偏移处理
            if (xl == xr && yl == yr)
            {
                xr++;
                yr++;
            }

            //下面的计算公式，判断点(x,y)是否在直线(xl,yl,xr,yr)附近，原理：判断坐标点到线段的距离是否小于 m_HalfGrab
            //点到直线的距离公式：(A*x - B*y + C)/Sqrt(A*A + B*B)
            double delta;
            float A = yr - yl;
            float B = xr - xl;
            float C = B * yl - A * xl;
            // delta is the signed distance to the infinite line. For (0,0) to (10,0), A=0, B=10
            // and C=0, so the point (5,3) gives -30/10 = -3.
            delta = (A * x - B * y + C) / Math.Sqrt(A * A + B * B);

            if (delta >= -m_HalfGrab && delta <= m_HalfGrab)
            {
                //扩大范围，更加准确捕捉
                RectangleF rf = GetBound();
                rf.Inflate(m_HalfGrab, m_HalfGrab);
                return rf.Contains(x, y);
            }
            return false;
        }

        //进行线段的边界放大或者缩小
        public override void SetBound(Rectangle bound)
        { 
            // Only the corners change. m_PointJust is kept, so Draw uses the same diagonal within
            // the new box.
            m_Start = new Point(bound.X,bound.Y);
            m_End = new Point(bound.Right,bound.Bottom);
        }
      
        // 画出线段的起点和终点
        public override void DrawSelected(Graphics g)
        {
           
            if (m_IsSelected)
            {
                Rectangle start;
                Rectangle end;

                // The handles sit on the true end points, as in Near. Inflating a 1x1 rectangle by
                // m_HalfGrab gives a square 2*m_HalfGrab+1 pixels wide.
                if (m_PointJust)
                {
                    start = new Rectangle(m_Start.X, m_Start.Y, 1, 1);
                    start.Inflate(m_HalfGrab, m_HalfGrab);
                    end = new Rectangle(m_End.X - 1, m_End.Y - 1, 1, 1);
                    end.Inflate(m_HalfGrab, m_HalfGrab);
                }
                else
                {
                    start = new Rectangle(m_End.X - 1, m_Start.Y, 1, 1);
                    start.Inflate(m_HalfGrab, m_HalfGrab);
                    end = new Rectangle(m_Start.X, m_End.Y - 1, 1, 1);
                    end.Inflate(m_HalfGrab, m_HalfGrab); 
                }


                using (Pen p = BorderSelected.GetPen())
                {
                    // A new FillSelectedPoint gives the yellow handle fill on every call.
                    FillSelectedPoint fill = new FillSelectedPoint();
                    using (Brush b = fill.MakeBrush(start)) g.FillEllipse(b, start);
                    g.DrawEllipse(p, start);
                    using (Brush b = fill.MakeBrush(end)) g.FillEllipse(b, end);
                    g.DrawEllipse(p, end);
                }             
            }
        }


        //根据控制变化进行线段变化的处理
        //原型：线段对象随控件的改变而放大或者缩小
        public override void ResizeControl(int w,int h)
        {
            // Resizing drops the selection, so no handles are drawn until the line is selected
            // again.
            m_IsSelected = false;
            //如果画布的线段坐标差值为0，则无处理，否则确定比例
            float oldWidth = m_EndPointCanvs.X - m_StartPointCanvs.X;
            Resize(w, h); 
            // 根据绘制区域的矩形范围重新计算线段的上下两端
            InitData();
            float newWidth = m_EndPointCanvs.X - m_StartPointCanvs.X;

            // The text scale follows the change in canvas width, step after step. If either width
            // is zero, the previous scale is kept to avoid dividing by zero.
            if (oldWidth != 0 && newWidth != 0)
            {
                // For example, growing from 400 to 600 pixels multiplies the text scale by 1.5.
                m_ScaleSize *= newWidth / oldWidth;
            }   
        }

        //设置直线的矩形区域，根据矩形区域确定线段的两端、上下关系、位置信息
        public override void SetCanvsBound(Rectangle bound)
        { 
            // Stores the canvas corners and places the end points again. The text scale is left
            // unchanged.
            m_StartPointCanvs = new Point(bound.X,bound.Y);
            m_EndPointCanvs = new Point(bound.Right, bound.Bottom);
            InitData();  
        }
    }
}
