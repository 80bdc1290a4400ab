/*
 * Describes the drawing style of one plot element: line, fill and text colors with their alpha
 * values, and the pens, brushes and colors built from them. The constructor applies defaults keyed
 * on the element's name; SetColor and SetColorChromosome then recolor every slot at once. Every
 * color handed out passes through GetColor, which applies the element's alpha and, when gray mode
 * is on, swaps in the gray color, so gray and alpha changes take effect on the next pen, brush or
 * color request.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace QTLPlot
{
    public class FormPlot
    {
        private bool isGray;
        private Color cGray = Color.Black;
        public bool IsGray
        {
            get { return isGray; }
            set { isGray = value; }
        }
        public Color CGray
        {
            get { return cGray; }
            set { cGray = value; }
        }

        public string formName;
        public FormType formType;

        /// <summary>
        /// Alpha values are applied by GetColor on top of the base colors, and each base color's
        /// own alpha is discarded.
        /// </summary>
        public int lineAlpha; //0-255
        /// <summary>
        /// Solid styles use cL (and cF for fills); gradient styles use the cL1 and cL2 pair (cF1
        /// and cF2).
        /// </summary>
        public LineType lineType;
        public Color cL; //[L]
        public Color cL1; //[L1]
        public Color cL2; //[L2]
        public DashStyle lineDashStyle;
        public float lineWidth;

        public int fillAlpha; //0-255
        public FillType fillType;
        public Color cF; //[F]
        public Color cF1; //[F1]
        public Color cF2; //[F2]

        public int fontAlpha; //0-255
        public FontsType fontsType;
        public Color cFont; //[TextColorType]
        public Font font; //[font]

        public FormPlot(string name, FormType type)
        {
            formName = name;
            formType = type;
            // formName must be set before this call, because the defaults branch on it.
            SetDefaultData();
        }

        public void SetDefaultData()
        {
            lineType = LineType.Solid;
            cL = Color.FromArgb(56, 93, 138);
            cL1 = cL;
            cL2 = cL;
            lineAlpha = 255;
            lineWidth = 2F;
            lineDashStyle = DashStyle.Solid;


            fillType = FillType.Solid;
            cF = Color.FromArgb(79, 129, 189);
            cF1 = cF;
            cF2 = cF;
            fillAlpha = 255;

            fontsType = FontsType.Solid;
            // Font size is given in pixels rather than points.
            font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            cFont = Color.FromArgb(56, 93, 138);
            fontAlpha = 255;

            // Names are compared with PlotFormType names as strings, so a FormPlot built with
            // another name keeps only the general defaults.
            if (formName == PlotFormType.ChromosomeName.ToString())
            {
                // Disposes the size 12 font just made before replacing it, so its GDI handle is
                // released.
                font.Dispose();
                font = new Font("Arial", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            }
            if (formName == PlotFormType.Background.ToString())
            {
                // The background gets a white fill and an orange dash-dot-dot border in place of
                // the blue defaults.
                cF = Color.White;
                cF1 = cF;
                cF2 = cF;

                cL = Color.FromArgb(247, 150, 70);
                cL1 = cL;
                cL2 = cL;
                lineDashStyle = DashStyle.DashDotDot;
            }

            if (formName == PlotFormType.MarkerCalibrator.ToString())
            {
                lineWidth = 1F;
            }
        }

        public void SetColor(Color c)
        {
            // Copies one color to every fill, line and text slot, so the two ends of every
            // gradient pair become equal.
            cF = c;
            cF1 = cF;
            cF2 = cF;
            cL = c;
            cL1 = cL;
            cL2 = cL;

            cFont = c;
        }

        public void SetColorChromosome(int colorID)
        {
            // Any colorID outside 0 to 5 keeps these default Color values, whose R, G and B are
            // all zero, so GetColor turns them into black at the set alpha.
            Color cF0 = new Color();
            Color cL0 = new Color();

            if (colorID == 0)
            {
                cF0 = Color.FromArgb(84, 84, 212);
                cL0 = Color.FromArgb(26, 3, 197);
            }
            else if (colorID == 1)
            {
                cF0 = Color.FromArgb(92, 254, 107);
                cL0 = Color.FromArgb(0, 172, 0);
            }
            else if (colorID == 2)
            {
                cF0 = Color.FromArgb(254, 63, 48);
                cL0 = Color.FromArgb(222, 5, 0);
               
            }
            else if (colorID == 3)
            {
                cF0 = Color.FromArgb(242, 254, 130);
                cL0 = Color.FromArgb(198, 203, 1);
            }
            else if (colorID == 4)
            {
                cF0 = Color.FromArgb(255, 115, 233);
                cL0 = Color.FromArgb(190, 2, 177);
            }
            else if (colorID == 5)
            {
                cF0 = Color.FromArgb(147, 233, 255);
                cL0 = Color.FromArgb(0, 168, 176);

            }

            // Fill slots take the lighter shade of the chosen pair, and line and text slots take
            // the darker shade.
            cF = cF0;
            cF1 = cF0;
            cF2 = cF0;

            cL = cL0;
            cL1 = cL0;
            cL2 = cL0;

            cFont = cL0;
        }


        public void ReadData(string path)
        {
            if (File.Exists(path))
            {

            }
        }

        public void WriteData(string path)
        {

        }

        /// <summary>
        /// Get the brush used for filling.
        /// </summary>
        public Brush GetFillBrush(Rectangle rectangle)
        {
            // Solid uses cF; Horizontal, Vertical and both center-fade types use the cF1 and cF2
            // pair; any other fillType returns null, so the caller gets no brush.
            if (fillType == FillType.Solid)
            {
                RectangleBrushes.Solid solid = new RectangleBrushes.Solid(GetColor(cF, fillAlpha));
                return solid.Get(rectangle);
            }
            else if (fillType == FillType.Horizontal)
            {
                RectangleBrushes.Horizontal horizontal = new RectangleBrushes.Horizontal(GetColor(cF1, fillAlpha), GetColor(cF2, fillAlpha));
                return horizontal.Get(rectangle);
            }
            else if (fillType == FillType.Vertical)
            {
                RectangleBrushes.Vertical vertical = new RectangleBrushes.Vertical(GetColor(cF1, fillAlpha), GetColor(cF2, fillAlpha));
                return vertical.Get(rectangle);
            }
            else if (fillType == FillType.HorizontalCenterFade)
            {
                RectangleBrushes.HorizontalCenterFade horizontalCenterFade = new RectangleBrushes.HorizontalCenterFade(GetColor(cF1, fillAlpha), GetColor(cF2, fillAlpha));
                return horizontalCenterFade.Get(rectangle);
            }
            else if(fillType == FillType.VerticalCenterFade)
            {
                RectangleBrushes.VerticalCenterFade verticalCenterFade = new RectangleBrushes.VerticalCenterFade(GetColor(cF1, fillAlpha), GetColor(cF2, fillAlpha));
                return verticalCenterFade.Get(rectangle);
            }
            return null;


        }

        /// <summary>
        /// Get the pen used to outline.
        /// </summary>
        public Pen GetBorderPen()
        {
            Pen pen = null;
            // Without a rectangle no gradient can be built, so non-solid line types fall back to
            // the first gradient color cL1.
            if (lineType == LineType.Solid)
            {
                pen = new Pen(GetColor(cL, lineAlpha), lineWidth);
            }
            else
            {
                pen = new Pen(GetColor(cL1, lineAlpha), lineWidth);
            }
            // Each call creates a new Pen that the caller owns.
            return SetPen(pen, lineDashStyle);
        }
        /// <summary>
        /// Get the pen used to outline. (with Rectangle) 
        /// </summary>
        public Pen GetBorderPen(Rectangle rectangle)
        {
            // This pen is kept only when lineType matches none of the branches below. Each branch
            // disposes it and replaces it with a brush-based pen.
            Pen pen = GetBorderPen();
            if (lineType == LineType.Solid)
            {
                RectangleBrushes.Solid solid = new RectangleBrushes.Solid(GetColor(cL, lineAlpha));
                pen.Dispose();
                pen = new Pen(solid.Get(rectangle), lineWidth);
            }
            else if (lineType == LineType.Horizontal)
            {
                // Horizontal and Vertical build their brush from cL1 and cL2, while Solid uses cL
                // alone.
                RectangleBrushes.Horizontal horizontal = new RectangleBrushes.Horizontal(GetColor(cL1, lineAlpha), GetColor(cL2, lineAlpha));
                pen.Dispose();
                pen = new Pen(horizontal.Get(rectangle), lineWidth);
            }
            else if (lineType == LineType.Vertical)
            {
                RectangleBrushes.Vertical vertical = new RectangleBrushes.Vertical(GetColor(cL1, lineAlpha), GetColor(cL2, lineAlpha));
                pen.Dispose();
                pen = new Pen(vertical.Get(rectangle), lineWidth);
            }

            // The dash style is applied again because the one set by the first call went with the
            // disposed pen.
            return SetPen(pen, lineDashStyle);
        }

        /// <summary>
        /// Get the brush used to fill fonts.
        /// </summary>
        public Brush GetFontBrush(Rectangle rectangle)
        {
            // Font brush and font color use cFont whatever fontsType holds.
            RectangleBrushes.Solid solid = new RectangleBrushes.Solid(GetColor(cFont, fontAlpha));
            return solid.Get(rectangle);
        }

        public Color GetFontColor()
        {
            return GetColor(cFont, fontAlpha);
        }

        public Color GetLineColor()
        {
            return GetColor(cL, lineAlpha);
        }

        public Color GetFillColor()
        {
            if (fillType == FillType.Solid)
            {
                return GetColor(cF, fillAlpha);
            }
            else
            {
                // Non-solid fills report their first gradient color, cF1.
                return GetColor(cF1, fillAlpha);
            }
        }

        private Pen SetPen(Pen p, DashStyle dashStyle)
        {
            if (p != null)
            {
                p.DashStyle = dashStyle;
            }
            return p;
        }

        /// <summary>
        /// Example: with alpha 128, gray mode on and cGray black, any input gives ARGB (128, 0, 0,
        /// 0); with gray off, red (255, 0, 0) gives (128, 255, 0, 0).
        /// </summary>
        private Color GetColor(Color c, int alpha)
        {
            if (isGray)
            {
                c = cGray;
            }
            return Color.FromArgb(alpha, c.R, c.G, c.B);
        }
    }


}
