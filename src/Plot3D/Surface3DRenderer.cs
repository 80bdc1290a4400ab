/*
 * Draws a square grid of sample values on a GDI+ Graphics canvas as a color-filled surface in
 * perspective, with labelled axes. The constructor calls ReCalculateTransformationsCoeficients,
 * which stores the viewing-angle sines and cosines and the pixel scaling that Project uses.
 * RenderSurface reads Chrs, Poss, PointData, CPos, CPos0, Length and ZHigh, plus CNames and CNum
 * for labels. It builds an (n+1)x(n+1) grid of heights and projected corners, fills each nonzero
 * cell with a brush chosen by the cell's average height, and then draws the axes, ticks and
 * titles. GetScale picks the spacing of the z-axis ticks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Plot3D
{
    /// <summary>
    /// Draw simple 3d surface object
    /// </summary>
    public class Surface3DRenderer
    {
        /// <summary>
        /// 笔颜色
        /// </summary>
        private Color penColor = Color.Black;
        public Color PenColor
        {
            get { return penColor; }
            set { penColor = value; }
        }
       
        // transformation parameters
        private double screenDistance;
        /// <summary>
        /// sf and cf are the sine and cosine of the observer's horizontal angle, and st and ct of
        /// its angle from the z axis; all are set by ReCalculateTransformationsCoeficients.
        /// </summary>
        private double sf;
        private double cf;
        private double st;
        private double ct;
        /// <summary>
        /// R is the observer's distance from the origin; Project subtracts each point's depth along
        /// the view direction from it.
        /// </summary>
        private double R;
        /// <summary>
        /// A and C scale physical screen units to pixels, with C negative so that screen y grows
        /// upward; B and D are the pixel offsets of the origin.
        /// </summary>
        private double A;
        private double B;
        private double C;
        private double D;

        private bool isfunction;

        // bounds on x and y 
        private PointF startPoint = new PointF(0, 0);
        public PointF StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }
        private PointF endPoint = new PointF(+1, +1);
        public PointF EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; }
        }
        // color schema 
        private ColorSchema colorSchema = ColorSchema.Autumn;
        public ColorSchema ColorSchema
        {
            get { return colorSchema; }
            set { colorSchema = value; }
        }
        // function handle F = f(x,y)
        
        public bool Isfunction
        {
            get { return isfunction; }
            set { isfunction = value; }
        }
        private RendererFunction function=new RendererFunction(defaultFunction);
        public RendererFunction Function
        {
            get { return function; }
            set { function = value; }
        }

        //data
        private double[,] pointData;
        public double[,] PointData
        {
            get { return pointData; }
            set { pointData = value; }
        }
        /// <summary>
        /// Holds a 1-based group index for each sample, used as cPos[chrs[i] - 1] and cPos0[chrs[i]
        /// - 1]; its length n sets the grid size in RenderSurface.
        /// </summary>
        private int[] chrs;
        public int[] Chrs
        {
            get { return chrs; }
            set { chrs = value; }
        }
        /// <summary>
        /// Holds each sample's position inside its group; cPos0 of that group is subtracted from it
        /// before the group start cPos is added.
        /// </summary>
        private double[] poss;
        public double[] Poss
        {
            get { return poss; }
            set { poss = value; }
        }

        private List<string> cNames = new List<string>();
        public List<string> CNames
        {
            set { cNames = value; }
        }
        private List<double> cPos = new List<double>();
        public List<double> CPos
        {
            set { cPos = value; }
        }
        private List<double> cPos0 = new List<double>();
        public List<double> CPos0
        {
            set { cPos0 = value; }
        }
        /// <summary>
        /// Heights are PointData values times zHigh / 8; zHigh also divides length when the z-axis
        /// ticks are computed.
        /// </summary>
        private double zHigh = 1;
        public double ZHigh
        {
            get { return zHigh; }
            set { zHigh = value; }
        }
        private int cNum;
        public int CNum
        {
            get { return cNum; }
            set { cNum = value; }
        }
        /// <summary>
        /// Sets the extent of both horizontal axes; grid edges, axis lines and label offsets are
        /// all derived from it.
        /// </summary>
        private double length;
        public double Length
        {
            set { length = value; }
        }

        /// <summary>
        /// With 1 or 2 the z axis runs upward from 0 only; any other value draws a symmetric axis
        /// with negative ticks.
        /// </summary>
        private int isEPI = 1;
        public int IsEPI
        {
            get { return isEPI; }
            set { isEPI = value; }
        }

        private String title = String.Empty ;
        public String Title
        {
            get { return title; }
            set { title = value; }
        }
        private String xAxisTitle = String.Empty;
        public String XAxisTitle
        {
            get { return xAxisTitle; }
            set { xAxisTitle = value; }
        }
        private String yAxisTitle = String.Empty;
        public String YAxisTitle
        {
            get { return yAxisTitle; }
            set { yAxisTitle = value; }
        }
        private String zAxisTitle = String.Empty;
        public String ZAxisTitle
        {
            get { return zAxisTitle; }
            set { zAxisTitle = value; }
        }
        private bool isShowChromosome;
        public bool IsShowChromosome
        {
            get { return isShowChromosome; }
            set { isShowChromosome = value; }
        }
        private bool isShowPosition = true;
        public bool IsShowPosition
        {
            get { return isShowPosition; }
            set { isShowPosition = value; }
        }
        private bool isShowXGrid;
        public bool IsShowXGrid
        {
            get { return isShowXGrid; }
            set { isShowXGrid = value; }
        }
        private bool isShowYGrid;
        public bool IsShowYGrid
        {
            get { return isShowYGrid; }
            set { isShowYGrid = value; }
        }
        private int screenWidth;
        private int screenHeight;

        public Surface3DRenderer(double obsX, double obsY, double obsZ, int xs0, int ys0, int screenWidth, int screenHeight, double screenDistance, double screenWidthPhys, double screenHeightPhys)
        {

            ReCalculateTransformationsCoeficients(obsX, obsY, obsZ, xs0, ys0, screenWidth, screenHeight, screenDistance, screenWidthPhys, screenHeightPhys);
        }
        /// <summary>
        /// Example: an observer at (1, 0, 1) gives PL = 1 and R = √2, so sf = 0, cf = 1 and st = ct
        /// ≈ 0.707.
        /// </summary>
        public void ReCalculateTransformationsCoeficients(double obsX, double obsY, double obsZ, int xs0, int ys0, int screenWidth, int screenHeight, double screenDistance, double screenWidthPhys, double screenHeightPhys)
        {
            // A nonpositive physical size is replaced by the pixel count times 0.0257 / 72, so A
            // and C still come out finite.
            if (screenWidthPhys <= 0)
                screenWidthPhys = screenWidth * 0.0257 / 72;
            if (screenHeightPhys <= 0)
                screenHeightPhys = screenHeight * 0.0257 / 72;

            double R1 = obsX * obsX + obsY * obsY;
            double PL = Math.Sqrt(R1);
            R = Math.Sqrt(R1 + obsZ * obsZ);
            // An observer on the z axis has no horizontal direction, so a fixed sf = 0, cf = 1
            // avoids dividing by zero.
            if (PL != 0)
            {
                sf = obsY / PL;
                cf = obsX / PL;
            }
            else
            {
                sf = 0;
                cf = 1;
            }
            st = PL / R;
            ct = obsZ / R;
            A = screenWidth / screenWidthPhys;
            // Because A * screenWidthPhys equals screenWidth, B works out to xs0 + screenWidth / 2
            // and D to ys0 + screenHeight / 2: the viewport center.
            B = xs0 + A * screenWidthPhys / 2;
            C = -screenHeight / screenHeightPhys;
            D = ys0 - C * screenHeightPhys / 2;
            this.screenDistance = screenDistance;
            this.screenWidth = screenWidth;
            this.screenHeight = screenHeight;
        }
        /// <summary>
        /// Returns 3d projection of the 3d space 
        /// from the (0,0,0)
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="z">z</param>
        /// <returns>point 2d </returns>
        public PointF Project(double x, double y, double z)
        {
            // xe and ye are the point's coordinates in the viewing plane, and Q is its depth: R
            // minus the point's projection onto the direction toward the observer.
            double xe = -sf * x + cf * y;
            double ye = -cf * ct * x - sf * ct * y + st * z;
            double Q = -cf * st * x - sf * st * y - ct * z + R;
            // A point at depth zero would divide by zero, so a small depth is used in its place.
            if (Q == 0)
                Q = 0.01;
            // Applies the perspective divide, then the pixel mapping; the origin has xe = ye = 0
            // and Q = R, so it lands at (B, D).
            return new PointF((float)(A * xe * screenDistance / Q + B),
                              (float)(C * ye * screenDistance / Q + D));
        }

        /// <summary>
        /// Renders 3d surface in the Graphics canvas
        /// </summary>
        /// <param name="graphics">Graphics canvas</param>
        public void RenderSurface(Graphics graphics)
        {
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;           

            // solid color brushes
            SolidBrush[] solidBrushes = new SolidBrush[colorSchema.Length];
            // Creates one brush per schema color, in schema order, so a brush index is also a
            // color-schema index; all of them are disposed in the finally block.
            for (int i = 0; i < solidBrushes.Length; i++)
            {
                solidBrushes[i] = new SolidBrush(colorSchema[i]);
            }

            double z0, z1, z2, z3;
            PointF[] points = new PointF[4];
            
            //get z min max
            double xi = this.startPoint.X;
            double yi;
            double zMin = double.PositiveInfinity;
            double zMax = double.NegativeInfinity;

            // Rows 0..n-1 hold samples and row n is the far edge at length; column 0 is the edge
            // at 0 and columns 1..n hold samples, so every cell has four corners.
            double[,] zData = new double[chrs.Length + 1, chrs.Length + 1];
            PointF[,] pdata = new PointF[chrs.Length + 1, chrs.Length + 1];
            for (int iChr = 0; iChr < chrs.Length+1; iChr++)
            {
                for (int jChr = 0; jChr < chrs.Length+1; jChr++)
                {
                    double z = 0;
                    // Only sample cells get a height; the edge row and edge column keep z = 0, so
                    // zMin <= 0 <= zMax.
                    if (iChr < chrs.Length && jChr > 0)
                    {
                        // Rows of PointData are read in reverse: iChr 0 reads the last row. A
                        // value of 4 with zHigh 1 gives a height of 0.5.
                        z = this.pointData[(chrs.Length - 1) - iChr, jChr - 1]*zHigh/8;
                        // The position is the group start plus the sample's offset within the
                        // group; the second coordinate is mirrored as length minus that position.
                        xi = cPos[chrs[iChr] - 1] + poss[iChr] - cPos0[chrs[iChr] - 1];
                        yi = this.length - (cPos[chrs[jChr-1]-1] + poss[jChr - 1] - cPos0[chrs[jChr - 1]-1]);
                    }
                    else if (iChr == chrs.Length && jChr > 0)
                    {
                        xi = this.length;
                        yi = this.length - (cPos[chrs[jChr - 1]-1] + poss[jChr - 1] - cPos0[chrs[jChr - 1]-1]);
                    }
                    else if (iChr < chrs.Length && jChr == 0)
                    {
                        xi = cPos[chrs[iChr] - 1] + poss[iChr] - cPos0[chrs[iChr] - 1];
                        yi = 0;
                    }
                    else
                    {
                        xi = this.length;
                        yi = 0;
                    }
                    zData[iChr, jChr] = z;
                    // The value computed as xi is passed as Project's y argument, and yi as its x
                    // argument.
                    pdata[iChr, jChr] = Project(yi, xi, z);
                    if (zMin > z)
                        zMin = z;
                    if (zMax < z)
                        zMax = z;
                }

            }
            // colorOffset is the height covered by one color step; it stays 1 when all heights are
            // equal. Example: zMax 2, zMin 0 and 5 brushes give 0.5.
            double colorOffset = 1;

            if (zMax > zMin)
            {
                colorOffset = (zMax - zMin) / (solidBrushes.Length-1);
            }
            Pen pen = new Pen(penColor);
            Pen axisGridPen = new Pen(ColorTranslator.FromHtml("#7d7d7d"));
            axisGridPen.DashStyle = DashStyle.DashDotDot;

            SolidBrush solidBrush = new SolidBrush(Color.Black);
            try
            {
                double xR = length;
                double yR = length;
                // Tick spacing for the z axis, taken from the height range length / zHigh.
                double scaleLength = GetScale(length / zHigh);
                graphics.DrawLine(pen, this.Project(0, 0, 0), this.Project(xR, 0, 0));
                graphics.DrawLine(pen, this.Project(0, 0, 0), this.Project(0, yR, 0));


                // plot grid lines as polygons

                for (int i = 1; i < zData.GetLength(0) - 1; i++)
                {

                    // Cell (i, j) uses rows i and i+1 and columns j and j+1; i and j run from 1 up
                    // to the second-to-last index.
                    for (int j = 1; j < zData.GetLength(1) - 1; j++)
                    {
                        // transform function plane points to screen projection 
                        z0 = zData[i, j];
                        z1 = zData[i, j + 1];
                        z2 = zData[i + 1, j];
                        z3 = zData[i + 1, j + 1];

                        // The corners go around the cell in order, so the polygon does not cross
                        // itself.
                        points[0] =pdata[i,j];
                        points[1] =pdata[i,j+1];
                        points[2] =pdata[i+1,j+1];
                        points[3] =pdata[i+1,j];

                        // Cells whose four corners are all zero are neither filled nor gridded.
                        if (z0 != 0 || z1 != 0|| z2 != 0|| z3 != 0)
                        {
                            graphics.SmoothingMode = SmoothingMode.None;
                            // draw filled polygon
                            graphics.FillPolygon(solidBrushes[(int)((zMax - (z0 + z1 + z2 + z3) / 4) / colorOffset)], points);

                            graphics.SmoothingMode = SmoothingMode.HighSpeed;
                            // A dashed grid line is drawn along the cell's row edge when sample
                            // i-1 lies exactly at its group's cPos0 offset, which marks a group
                            // start.
                            if (isShowXGrid && (poss[i - 1] - cPos0[chrs[i - 1] - 1] == 0))
                            {
                                graphics.DrawLine(axisGridPen, points[0], points[3]);
                            }
                            if (isShowYGrid && (poss[j - 1] - cPos0[chrs[j - 1] - 1] == 0))
                            {
                                graphics.DrawLine(axisGridPen, points[0], points[1]);
                            }
                        }

                    }
                }

                graphics.DrawLine(pen, this.Project(xR, yR, 0), this.Project(xR, 0, 0));
                graphics.DrawString(xAxisTitle, new Font("Times New Roman", 10, FontStyle.Bold), solidBrush, this.Project(length +length / 4, length / 2, 0));
                //x
                for (int i = 0; i < this.cNum; i++)
                {
                    // Puts a tick at each group start cPos[i] along the side at xR, labelled with
                    // the numeric value.
                    double x = cPos[i];
                    String name = x.ToString().Trim();
                    graphics.DrawLine(pen, this.Project(xR, x, 0), this.Project(xR + xR / 50, x, 0));
                    if (isShowPosition)
                    {
                        graphics.DrawString(name, new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR + xR / 50 * 2, x, 0));
                    }
                }
                // Closing tick at the far end, labelled with length.
                graphics.DrawLine(pen, this.Project(xR, yR, 0), this.Project(xR + xR / 40, yR, 0));
                if (isShowPosition)
                {
                    graphics.DrawString(yR.ToString(), new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR + xR / 50 * 2, yR, 0));
                }
                if (isShowChromosome)
                {
                    for (int i = 0; i < this.cNum - 1; i++)
                    {
                        // Each group name is centered between its start and the next group's
                        // start; the last one is centered between its start and yR.
                        double x = (cPos[i] + cPos[i + 1]) / 2;
                        String name = cNames[i];

                        graphics.DrawString(name, new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR + xR / 50 * 3, x, 0));
                    }
                    graphics.DrawString(cNames[this.cNum - 1], new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR + xR / 50 * 3, (yR + cPos[this.cNum - 1]) / 2, 0));
                }

                //y
                graphics.DrawLine(pen, this.Project(xR, yR, 0), this.Project(0, yR, 0));
                graphics.DrawString(yAxisTitle, new Font("Times New Roman", 10, FontStyle.Bold), solidBrush, this.Project(length / 2, length + length / 8, 0));
                for (int i = 0; i < this.cNum; i++)
                {
                    double x = cPos[i];
                    String name = x.ToString().Trim();
                    // Along this axis positions are drawn as xR - x, mirroring the length -
                    // position mapping used for the grid.
                    graphics.DrawLine(pen, this.Project(xR - x, yR, 0), this.Project(xR - x, yR + yR / 50, 0));
                    if (isShowPosition)
                    {
                        graphics.DrawString(name, new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR - x, yR + yR / 50 * 2, 0));
                    }
                }

                // xR - xR is 0: the closing tick and label sit at the origin end of this axis.
                graphics.DrawLine(pen, this.Project(xR - xR, yR, 0), this.Project(xR - xR, yR + yR / 50, 0));
                if (isShowPosition)
                {
                    graphics.DrawString(yR.ToString(), new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR - xR, yR + yR / 50 * 2, 0));
                }
                if (isShowChromosome)
                {
                    for (int i = 0; i < this.cNum - 1; i++)
                    {
                        double x = (cPos[i] + cPos[i + 1]) / 2;
                        String name = cNames[i];
                        graphics.DrawString(name, new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR - x, yR + yR / 50 * 3, 0));
                    }
                    graphics.DrawString(cNames[this.cNum - 1], new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR - (xR + cPos[this.cNum - 1]) / 2, yR + yR / 50 * 3, 0));
                }


                //z
                if (isEPI == 1 || isEPI == 2)
                {
                    // The upward axis runs from 0 to length / 2.
                    graphics.DrawLine(pen, this.Project(xR, 0, 0), this.Project(xR, 0, length / 2));
                    graphics.DrawString(zAxisTitle.PadLeft(25), new Font("Times New Roman", 10, FontStyle.Bold), solidBrush, this.Project(length + length * 4 / 8, 0, length / 4));

                    // Example: length 100 and zHigh 1 give scaleLength 20 and lastTick floor(200 /
                    // 20) = 10; ticks sit at heights 5i. Convert.ToInt16 throws OverflowException
                    // above 32767.
                    for (int i = 0, lastTick = (Convert.ToInt16(Math.Floor(length * 2 / zHigh / scaleLength))); i <= lastTick; i++)
                    {
                        graphics.DrawLine(pen, this.Project(xR, 0, scaleLength * zHigh * i / 4), this.Project(xR + xR / 50, 0, scaleLength * zHigh * i / 4));

                        // Labels read length / zHigh * i, so with the example above they are 0,
                        // 100, 200 and so on; the 0 label is skipped.
                        double rh = length / zHigh * 4;
                        string str = (rh * i / 4).ToString();
                        if (rh * i / 4 != 0)
                        {
                            graphics.DrawString(str, new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR + xR / 50 * 4, 0, scaleLength * zHigh * i / 4));
                        }
                    }
                }
                else
                {
                    // The symmetric axis spans -length / 4 to length / 4, with lastTick
                    // floor(length / zHigh / scaleLength) tick pairs at mirrored heights.
                    graphics.DrawLine(pen, this.Project(xR, 0, -length / 4), this.Project(xR, 0, length / 4));
                    graphics.DrawString(zAxisTitle.PadLeft(25), new Font("Times New Roman", 10, FontStyle.Bold), solidBrush, this.Project(length + length * 4 / 8, 0, length / 32));
                    for (int i = 0, lastTick = (Convert.ToInt16(Math.Floor(length / zHigh / scaleLength))); i <= lastTick; i++)
                    {
                        graphics.DrawLine(pen, this.Project(xR, 0, scaleLength * zHigh * i / 4), this.Project(xR + xR / 50, 0, scaleLength * zHigh * i / 4));

                        graphics.DrawLine(pen, this.Project(xR, 0, -scaleLength * zHigh * i / 4), this.Project(xR + xR / 50, 0, -scaleLength * zHigh * i / 4));


                        double rh = length / zHigh * 4;
                        string strP = (rh * i / 4).ToString();
                        string strM = (-rh * i / 4).ToString();
                        // Only i = 0 fails this test, so the origin gets no label.
                        if (rh * i != 0)
                        {
                            graphics.DrawString(strP, new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR + xR / 50 * 4, 0, scaleLength * zHigh * i / 4));
                            graphics.DrawString(strM, new Font("Times New Roman", 8, FontStyle.Bold), solidBrush, this.Project(xR + xR / 50 * 4, 0, -scaleLength * zHigh * i / 4));
                        }
                    }
                }

                // The title is placed at screenWidth / 2 minus screenWidth / 60 per character for
                // half the text, using integer division, and at screenHeight / 8 from the top.
                graphics.DrawString(title, new Font("Times New Roman", 20, FontStyle.Bold), solidBrush, Convert.ToSingle(screenWidth/ 2 - screenWidth /60* title.Length / 2), Convert.ToSingle(screenHeight /8));
            }
            finally
            {
                // Runs even if drawing throws, so the pens and every brush created above are
                // released.
                if (pen != null) pen.Dispose();
                axisGridPen.Dispose();
                solidBrush.Dispose();
                for (int i = 0; i < solidBrushes.Length; i++)
                {
                    solidBrushes[i].Dispose();
                }
            }


        }

        /// <summary>
        /// GetScale
        /// </summary>
        /// <param name="length">length</param>
        /// <returns>scaleLength</returns>
        private double GetScale(double length)
        {
            // qL is the base-10 exponent and mL the mantissa in [1, 10). Examples: 2 gives qL 0,
            // mL 2, result 0.5; 450 gives qL 2, mL 4.5, result 100.
            double qL=Math.Floor(Math.Log10(length));
            double mL=length/Math.Pow(10,qL);
            double scaleLength=0;
            if(mL>=1&&mL<1.5)
            {
                scaleLength=0.2*Math.Pow(10,qL);
            }
            else if(mL>=1.5&&mL<3)
            {
                scaleLength=0.5*Math.Pow(10,qL);
            }
            else if(mL>=3&&mL<6)
            {
                scaleLength=1.0*Math.Pow(10,qL);
            }
            else if(mL>=6&&mL<10)
            {
                scaleLength=2.0*Math.Pow(10,qL);
            }
            else
            {
                // A mantissa outside [1, 10), for example from a nonpositive length, falls to the
                // same factor 1 as the 3 to 6 band.
                scaleLength = 1.0 * Math.Pow(10, qL);
            }
            return scaleLength;
        }
        /// <summary>
        /// return the function handle from the string 
        /// </summary>
        /// <param name="formula"> 
        /// formulas are series of mathematical expressions separated by a semicolon ; 
        /// the last expression is evaluated and returned as function result
        /// </param>
        /// <returns>function(double x, double y): double</returns>
        public static RendererFunction GetFunctionHandle(String formula)
        {
            // Compiles the formula with two variables; the returned delegate packs x and y into a
            // new array on each call.
            CompiledFunction func = FunctionCompiler.Compile(2, formula);
            return delegate(double x, double y)
                       {
                           return func(new double[] { x, y });
                       };
        }
        /// <summary>
        /// Set new function
        /// </summary>
        /// <param name="formula">formula</param>
        public void SetFunction(String formula)
        {
            // Replaces Function with a delegate compiled from the formula; compile errors come
            // from FunctionCompiler.Compile.
            function = GetFunctionHandle(formula);
        }
        /// <summary>
        /// Arithmetic-geometric mean iteration
        /// </summary>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        /// <returns>x</returns>
        private static double defaultFunction(double a, double b)
        {
            // Replaces x with the arithmetic mean and y with the geometric mean until they differ
            // by at most 0.1. Example: (1, 4) gives (2.5, 2), then (2.25, ≈2.236), and returns
            // 2.25.
            double x, y, swap;

            x = a;
            y = b;
            short k = 0;
            do
            {
                swap = (x + y) / 2;
                y = Math.Sqrt(x * y);
                x = swap;
                // k is tested before it is incremented, so the loop gives up and returns x on its
                // 1002nd pass.
                if (k++ > 1000)//loop control
                {
                    return x;
                }
            } while (Math.Abs(x - y) > 0.1);
            return x;
        }
    }

}
