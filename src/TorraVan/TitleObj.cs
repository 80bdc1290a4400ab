/*
 * Draws a title string whose font settings are copied from the static DefaultTitleObj fields when
 * each object is built. Draw centres the main text horizontally and in the middle of the top band.
 * Near reports no hit for any point. The canvas corners stored by SetCanvsBound give the width
 * that ResizeControl uses to rescale the title.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TorraVan
{
    class TitleObj : DrawBase
    {

        /// <summary>
        /// These static defaults are read only in the constructor, so changing them affects only
        /// titles created afterwards.
        /// </summary>
        public struct DefaultTitleObj
        {

            public static bool IsDrowText = true;


            public static float Size = 30;
            public static string Family = "Arial";
            public static FontStyle fontStyle = FontStyle.Bold;
            public static Color FillColor = Color.Black;
            public static StringAlignment StringAlignment = StringAlignment.Center;

            public static StringFormatFlags StringFormatFlags = StringFormatFlags.FitBlackBox;



            public static bool IsBackColor =false;
            public static bool IsForeColor = true;
            public static bool IsBorder = false;
        }
        public TitleObj(string text, string toptext)
        {
            m_IsDrowText = DefaultTitleObj.IsDrowText;
            m_FontBase.Size = DefaultTitleObj.Size;
            m_FontBase.Family = DefaultTitleObj.Family;
            m_FontBase.FontStyle = DefaultTitleObj.fontStyle;

            // Only the fore fill takes the default colour; the back fill and border use the
            // parameterless Fill and Border constructors.
            m_FontBase.BackFill = new Fill();
            m_FontBase.ForeFill = new Fill(DefaultTitleObj.FillColor);
            m_FontBase.Border = new Border();
            m_FontBase.IsBackColor = DefaultTitleObj.IsBackColor;
            m_FontBase.IsForeColor = DefaultTitleObj.IsForeColor;
            m_FontBase.IsBorder = DefaultTitleObj.IsBorder;

            m_Text = text;
            m_TopText = toptext;
        }
        #region 虚函数实现

        /// <summary>
        /// 得到坐标范围
        /// </summary>
        public override Rectangle GetBound()
        {
            // The bound always starts at the origin, whatever canvas points are stored.
            return new Rectangle(0, 0, m_Width, m_Heigth);
        }

        /// <summary>
        /// 在指定Graphics上的绘图函数
        /// </summary>
        public override void Draw(Graphics g)
        {
            // When text drawing is off, Draw returns before computing any position.
            if (m_IsDrowText == false) 
                return; 
            int CenterX = m_Width / 2;
            // The vertical centre is half the top band's height, truncated by the cast; for
            // example, a height of 200 and m_sizeTopH of 0.2 give 20.
            int CenterY = (int)(m_Heigth * m_sizeTopH / 2);
            Point p = new Point(CenterX, CenterY);
            
                m_FontBase.Drow(g, p, m_Text, 1.0f ,0f);
           
        }

        public override bool Near(int x, int y)
        {
            return false;
            
        }

        /// <summary>
        /// 绘制选中标记
        /// </summary>
        public override void DrawSelected(Graphics g)
        {
            
            }

            /// <summary>
            /// 设定坐标范围
            /// </summary>
            public override void SetBound(Rectangle bound)
        {
            
        }

            public override void SetCanvsBound(Rectangle bound)
            {
                // These corners are the points ResizeControl measures the canvas width from.
                m_StartPointCanvs = new Point(bound.X, bound.Y);
                m_EndPointCanvs = new Point(bound.Right, bound.Bottom);
            }
            /// <summary>
            /// 设置大小
            /// </summary>
            public override void ResizeControl(int w, int h)
        {
            m_IsSelected = false;

            // The width is read on both sides of Resize, so the ratio reflects what Resize
            // changed.
            float oldWidth = m_EndPointCanvs.X - m_StartPointCanvs.X;
            Resize(w, h);
            float newWidth = m_EndPointCanvs.X - m_StartPointCanvs.X;
            // The scale is only multiplied by the ratio when both widths are nonzero, so a collapsed
            // canvas keeps the previous scale and avoids dividing by zero. For example, 400 to 600
            // gives 1.5 times the previous scale.
            if (oldWidth != 0 && newWidth != 0)
            {
                m_ScaleSize *= newWidth / oldWidth;
            }
        }
        #endregion
    }
}
