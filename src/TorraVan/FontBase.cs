/*
 * Holds font and paint settings and draws text by turning it into a GraphicsPath, so the glyphs
 * can be filled, outlined and rotated like shapes. Each instance starts from the static values in
 * Default, and SetFont and GetFont move family, size and style to and from a Font. The two Drow
 * overloads lay text out in a rectangle or from a point, scale the em size by scaleSize and rotate
 * the path by angle degrees. They then paint the background, glyph fill and border in that order,
 * as the three flags allow.
 */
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
    public class FontBase
    {
        #region Default
        /// <summary>
        /// Static defaults read by the constructor, so changing them affects only FontBase objects
        /// created afterwards. Text starts black and filled, centred both ways, with no background
        /// or border.
        /// </summary>
        public struct Default
        {
            public static float Size = 12.0f;
            public static string Family = "Arial";
            public static FontStyle fontStyle = FontStyle.Regular;
            public static Color FillColor = Color.Black;
            public static StringAlignment StringAlignment = StringAlignment.Center;
            public static StringFormatFlags StringFormatFlags = StringFormatFlags.FitBlackBox;

            public static bool IsBackColor = false;
            public static bool IsForeColor = true;
            public static bool IsBorder = false;
        }
        #endregion

        #region args

        float m_size;
        string m_family;
        FontStyle m_FontStyle;

        Fill m_backFill;
        Fill m_foreFill;

        Border m_border;

        bool m_isBackColor;
        bool m_isForeColor;
        bool m_isBorder;

        StringAlignment m_stringAlignment;
        StringFormatFlags m_stringFormatFlags;


        public float Size
        {
            get { return m_size; }
            set { m_size = value; }
        }
        public string Family
        {
            get { return m_family; }
            set { m_family = value; }
        }
        public FontStyle FontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }
        public Fill BackFill
        {
            get { return m_backFill; }
            set { m_backFill = value; }
        }
        public Fill ForeFill
        {
            get { return m_foreFill; }
            set { m_foreFill = value; }
        }

        public Border Border
        {
            get { return m_border; }
            set { m_border = value; }
        }

        public bool IsBackColor
        {
            get { return m_isBackColor; }
            set { m_isBackColor = value; }
        }
        public bool IsForeColor
        {
            get { return m_isForeColor; }
            set { m_isForeColor = value; }
        }
        public bool IsBorder
        {
            get { return m_isBorder; }
            set { m_isBorder = value; }
        }
        public StringAlignment StringAlignment
        {
            get { return m_stringAlignment; }
            set { m_stringAlignment = value; }
        }
        public StringFormatFlags StringFormatFlags
        {
            get { return m_stringFormatFlags; }
            set { m_stringFormatFlags = value; }
        }
        #endregion |args|

        #region init

        public FontBase()
        {
            m_size = Default.Size;
            m_family = Default.Family;
            m_FontStyle = Default.fontStyle;

            m_backFill = new Fill();
            m_foreFill = new Fill(Default.FillColor);

            m_border = new Border();

            m_isBackColor = Default.IsBackColor;
            m_isForeColor = Default.IsForeColor;
            m_isBorder = Default.IsBorder;

            m_stringAlignment = Default.StringAlignment;
            m_stringFormatFlags = Default.StringFormatFlags;
        }
        #endregion |init|

        #region function

        /// <summary>
        /// Copies only family, size and style from font; fills, border and alignment stay as they
        /// are.
        /// </summary>
        public void SetFont(Font font)
        {
            m_size = font.Size;
            m_family = font.FontFamily.Name;
            m_FontStyle = font.Style;
        }

        /// <summary>
        /// Each call returns a new Font, which the caller must dispose.
        /// </summary>
        public Font GetFont()
        {
            return new Font(m_family, m_size, m_FontStyle);
        }

        public void Drow(Graphics g, Rectangle rect, string text, float scaleSize, float angle)
        {
            GraphicsPath gPath = new GraphicsPath();
            // The same alignment value is used for both axes, so the default Center centres text
            // horizontally and vertically in rect.
            StringFormat format = new StringFormat(m_stringFormatFlags);
            format.LineAlignment = m_stringAlignment;
            format.Alignment = m_stringAlignment;
            FontFamily family = new FontFamily(m_family);
            // The em height passed is m_size times scaleSize: size 12 at scale 1.5 gives 18.
            gPath.AddString(text, family, (int)m_FontStyle, scaleSize * m_size, rect, format);

            Matrix m = new Matrix();
            // Rotation is about the rectangle's centre, so the text turns in place; ArcObj passes
            // angle 0, which leaves it unrotated.
            Point center = new Point((rect.X + rect.Right) / 2, (rect.Y + rect.Bottom) / 2);
            m.RotateAt(angle, center);
            gPath.Transform(m);

            if (m_isBackColor)
            {
                // The background covers the whole layout rectangle, not just the text.
                using (Brush b = m_backFill.MakeBrush(rect))
                {
                    g.FillRectangle(b, rect);
                }
            }
            if (m_isForeColor)
            {
                using (Brush b = m_foreFill.MakeBrush(rect))
                {
                    g.FillPath(b, gPath);
                }
            }
            if (m_isBorder)
            {
                using (Pen p = m_border.GetPen())
                {
                    g.DrawPath(p, gPath);
                }
            }

            // The matrix, path, format and family made here are disposed at the end; brushes and
            // pens are released by their using blocks.
            m.Dispose();
            gPath.ClearMarkers();
            gPath.Dispose();
            format.Dispose();
            family.Dispose();
        }

        public void Drow(Graphics g, Point pt, string text, float scaleSize, float angle)
        {
            GraphicsPath gPath = new GraphicsPath();
            StringFormat format = new StringFormat(m_stringFormatFlags);
            format.LineAlignment = m_stringAlignment;
            format.Alignment = m_stringAlignment;
            // This overload passes the GetStyleNumber value as the style instead of casting
            // m_FontStyle.
            int type = GetStyleNumber();
            FontFamily family = new FontFamily(m_family);
            gPath.AddString(text, family, type, scaleSize * m_size, pt, format);

            Matrix m = new Matrix();
            // This overload turns the text about the anchor point pt instead of a rectangle
            // centre.
            m.RotateAt(angle, pt);
            gPath.Transform(m);

            if (m_isBackColor)
            {
                // The background follows the rotated path's bounds, so it grows to enclose tilted
                // text.
                using (Brush b = m_backFill.MakeBrush(gPath.GetBounds()))
                {
                    g.FillRectangle(b, gPath.GetBounds());
                }
            }
            if (m_isForeColor)
            {
                using (Brush b = m_foreFill.MakeBrush(gPath.GetBounds()))
                {
                    g.FillPath(b, gPath);
                }
            }
            if (m_isBorder)
            {
                using (Pen p = m_border.GetPen())
                {
                    g.DrawPath(p, gPath);
                }
            }

            m.Dispose();
            gPath.ClearMarkers();
            gPath.Dispose();
            format.Dispose();
            family.Dispose();
        }

        /// <summary>
        /// Maps a single FontStyle flag to the style number AddString takes, its FontStyle value.
        /// Combined flags such as Bold | Italic reach the last branch and keep their value.
        /// </summary>
        int GetStyleNumber()
        {
            if (this.m_FontStyle == FontStyle.Bold)
                return 1;
            else if (this.m_FontStyle == FontStyle.Italic)
                return 2;
            else if (this.m_FontStyle == FontStyle.Regular)
                return 0;
            else if (this.m_FontStyle == FontStyle.Strikeout)
                return 8;
            else if (this.m_FontStyle == FontStyle.Underline)
                return 4;
            else
                return (int)this.m_FontStyle;
        }
        #endregion |function|
    }
}
