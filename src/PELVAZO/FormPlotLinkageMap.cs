using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using QTLPlot;

namespace PELVAZO
{
    /// <summary>
    /// Linkage-map figure. Each chromosome is a vertical bar with a tick at every marker position,
    /// the marker names and positions beside it and, when a LOD scan is given, the LOD profile of
    /// each trait to its right with the LOD axis, the threshold line and the QTL marks. What is
    /// drawn and how comes from linkagePlotPar: sizeLength is pixels per map unit along the bar,
    /// sizeWidth times barWidth the length of the lines out to the names, sizeLOD times barWidth
    /// the width of one LOD profile, and space the margin and the gaps.
    /// </summary>
    public class FormPlotLinkageMap : Form
    {
        public LinkagePlotPar linkagePlotPar;

        private List<ChrData> chrs;
        private Figures2D lod;

        private PictureBox pictureBox;
        private ContextMenuStrip contextMenuStripPlot;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem saveAsPNGToolStripMenuItem;

        /// <summary>
        /// One chromosome, without LOD profiles.
        /// </summary>
        public FormPlotLinkageMap(ChrData chr)
            : this(new List<ChrData> { chr }, null)
        {
        }

        /// <summary>
        /// All chromosomes side by side. lod may be null, and then only the map is drawn; its
        /// chromosome numbers count from 1 in the order of chrs.
        /// </summary>
        public FormPlotLinkageMap(List<ChrData> chrs, Figures2D lod)
        {
            this.chrs = chrs;
            this.lod = lod;

            linkagePlotPar = new LinkagePlotPar();
            linkagePlotPar.isMarkerName = true;
            linkagePlotPar.isMarkerPositionName = true;
            if (lod != null)
            {
                linkagePlotPar.isLOD = true;
                linkagePlotPar.isQTL = true;
                linkagePlotPar.isQTLName = true;
                for (int t = 0; t < lod.traitNum; t++)
                {
                    linkagePlotPar.isTrait.Add(true);
                }
            }

            InitializeComponent();
            if (lod != null)
            {
                this.Text = "Linkage Map - " + lod.methodName;
            }
        }

        private void InitializeComponent()
        {
            this.pictureBox = new PictureBox();
            this.contextMenuStripPlot = new ContextMenuStrip();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.saveAsPNGToolStripMenuItem = new ToolStripMenuItem();
            // 
            // contextMenuStripPlot
            // 
            this.contextMenuStripPlot.Items.AddRange(new ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.saveAsPNGToolStripMenuItem});
            this.contextMenuStripPlot.Name = "contextMenuStripPlot";
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // saveAsPNGToolStripMenuItem
            // 
            this.saveAsPNGToolStripMenuItem.Name = "saveAsPNGToolStripMenuItem";
            this.saveAsPNGToolStripMenuItem.Text = "Save as PNG...";
            this.saveAsPNGToolStripMenuItem.Click += new System.EventHandler(this.saveAsPNGToolStripMenuItem_Click);
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox.ContextMenuStrip = this.contextMenuStripPlot;
            // 
            // FormPlotLinkageMap
            // 
            this.AutoScroll = true;
            this.BackColor = Color.White;
            this.Controls.Add(this.pictureBox);
            this.Name = "FormPlotLinkageMap";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Linkage Map";
            this.Load += new System.EventHandler(this.FormPlotLinkageMap_Load);
        }

        private void FormPlotLinkageMap_Load(object sender, EventArgs e)
        {
            // Drawn on load, so settings changed after construction are used. The window takes the
            // picture's size up to the working area, and scrolls beyond it.
            this.pictureBox.Image = GetBitmap();
            Rectangle area = Screen.FromControl(this).WorkingArea;
            this.ClientSize = new Size(Math.Min(this.pictureBox.Width, area.Width * 9 / 10), Math.Min(this.pictureBox.Height, area.Height * 9 / 10));
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.SetImage(this.pictureBox.Image);
        }

        private void saveAsPNGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "PNG (*.png)|*.png";
            saveFileDialog.FileName = this.Text + ".png";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.pictureBox.Image.Save(saveFileDialog.FileName, ImageFormat.Png);
            }
        }

        /// <summary>
        /// A new bitmap of the plot's size with the plot drawn in it.
        /// </summary>
        public Bitmap GetBitmap()
        {
            Size size;
            using (Bitmap measure = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(measure))
            {
                size = GetPlotSize(g);
            }
            Bitmap bitmap = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                DrawPlot(g, size);
            }
            return bitmap;
        }

        /// <summary>
        /// The size the plot needs, with text measured on g.
        /// </summary>
        public Size GetPlotSize(Graphics g)
        {
            SizeF size = Plot(g, false);
            return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
        }

        /// <summary>
        /// Draws the background over size and the plot on it, from the top left corner of g.
        /// </summary>
        public void DrawPlot(Graphics g, Size size)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            FormPlot background = linkagePlotPar.GetFormPlot(PlotFormType.Background);
            Rectangle rectangle = new Rectangle(0, 0, size.Width, size.Height);
            g.FillRectangle(background.GetFillBrush(rectangle), rectangle);
            // The outline is kept inside the picture.
            Pen pen = background.GetBorderPen(rectangle);
            g.DrawRectangle(pen, pen.Width / 2, pen.Width / 2, size.Width - pen.Width, size.Height - pen.Width);
            Plot(g, true);
        }

        /// <summary>
        /// Lays the chromosomes out from left to right, drawing them only when isDraw, and returns
        /// the size taken; measuring and drawing share this one path so they always agree.
        /// </summary>
        private SizeF Plot(Graphics g, bool isDraw)
        {
            LinkagePlotPar par = linkagePlotPar;
            FormPlot chrNamePlot = par.GetFormPlot(PlotFormType.ChromosomeName);
            float top = par.space;
            if (par.isChromosomeName)
            {
                top = top + chrNamePlot.font.GetHeight(g) + par.space;
            }
            float x = par.space;
            float bottom = top;

            // One LOD scale for every chromosome and trait, in whole steps, with room for the
            // threshold.
            bool isLOD = par.isLOD && lod != null;
            double lodMax = 0;
            double lodStep = 1;
            if (isLOD)
            {
                double maxLOD = lod.GetMaxLod();
                if (lod.isThreshold)
                {
                    maxLOD = Math.Max(maxLOD, lod.thresholdQTL);
                }
                lodStep = Math.Max(1, Math.Ceiling(maxLOD / 5));
                lodMax = Math.Max(1, Math.Ceiling(maxLOD / lodStep)) * lodStep;
            }

            for (int i = 0; i < chrs.Count; i++)
            {
                ChrData chr = chrs[i];
                List<double> pos = chr.GetMarkerPos();
                double start = chr.StartPos0();
                float barLength = (float)chr.GetLength() * par.sizeLength;

                float[] markerY = new float[pos.Count];
                string[] positionTexts = new string[pos.Count];
                for (int k = 0; k < pos.Count; k++)
                {
                    markerY[k] = top + (float)(pos[k] - start) * par.sizeLength;
                    positionTexts[k] = pos[k].ToString("0.0");
                }
                float textHeight = Math.Max(par.GetFormPlot(PlotFormType.MarkerName).font.GetHeight(g), par.GetFormPlot(PlotFormType.MarkerPositionText).font.GetHeight(g));
                float[] labelY = Spread(markerY, textHeight);
                string[] names = chr.MarkerNames.ToArray();

                // The bar's place depends on what is written on its left, so both sides are
                // measured first; the name over the bar may widen them.
                float leftWidth = PlotSide(g, false, NameDirection.Left, 0, markerY, labelY, names, positionTexts);
                float rightWidth = PlotSide(g, false, NameDirection.Right, 0, markerY, labelY, names, positionTexts);
                SizeF nameSize = new SizeF();
                if (par.isChromosomeName)
                {
                    nameSize = g.MeasureString(chr.ChrName, chrNamePlot.font);
                    leftWidth = Math.Max(leftWidth, (nameSize.Width - par.barWidth) / 2);
                    rightWidth = Math.Max(rightWidth, (nameSize.Width - par.barWidth) / 2);
                }
                float barLeft = x + leftWidth;
                float barRight = barLeft + par.barWidth;

                if (isDraw)
                {
                    DrawChromosome(g, chr, barLeft, top, barLength, start);
                    Pen tickPen = par.GetFormPlot(PlotFormType.MarkerCalibrator).GetBorderPen();
                    for (int k = 0; k < markerY.Length; k++)
                    {
                        g.DrawLine(tickPen, barLeft, markerY[k], barRight, markerY[k]);
                    }
                    PlotSide(g, true, NameDirection.Left, barLeft, markerY, labelY, names, positionTexts);
                    PlotSide(g, true, NameDirection.Right, barRight, markerY, labelY, names, positionTexts);
                    if (par.isChromosomeName)
                    {
                        RectangleF nameRectangle = new RectangleF(barLeft + (par.barWidth - nameSize.Width) / 2, par.space, nameSize.Width, nameSize.Height);
                        g.DrawString(chr.ChrName, chrNamePlot.font, chrNamePlot.GetFontBrush(Rectangle.Round(nameRectangle)), nameRectangle.Location);
                    }
                }

                float chrBottom = top + barLength;
                bottom = Math.Max(bottom, chrBottom);
                if (labelY.Length > 0)
                {
                    bottom = Math.Max(bottom, labelY[labelY.Length - 1] + textHeight / 2);
                }
                x = barRight + rightWidth + par.space;
                if (isLOD)
                {
                    x = PlotLOD(g, isDraw, i, x, top, chrBottom, start, lodMax, lodStep, ref bottom);
                }
                x = x + par.space;
            }
            return new SizeF(x, bottom + par.space);
        }

        /// <summary>
        /// The bar from the first to the last marker: short arm, centromere and long arm when the
        /// centromere lies on the chromosome, else one piece.
        /// </summary>
        private void DrawChromosome(Graphics g, ChrData chr, float barLeft, float top, float barLength, double start)
        {
            LinkagePlotPar par = linkagePlotPar;
            if (chr.IsCentromere())
            {
                float cenY = top + (float)(chr.CentromerePos - start) * par.sizeLength;
                DrawBarPart(g, PlotFormType.ShortArm, new RectangleF(barLeft, top, par.barWidth, cenY - top), false);
                DrawBarPart(g, PlotFormType.LongArm, new RectangleF(barLeft, cenY, par.barWidth, top + barLength - cenY), false);
                DrawBarPart(g, PlotFormType.Centromere, new RectangleF(barLeft, cenY - par.barWidth / 4, par.barWidth, par.barWidth / 2), true);
            }
            else
            {
                DrawBarPart(g, PlotFormType.Chromosome, new RectangleF(barLeft, top, par.barWidth, barLength), false);
            }
        }

        /// <summary>
        /// Fills (when isFillChromosome) and outlines one part of the bar. A part of no length, as
        /// for a chromosome of one marker or an arm with the centromere at its end, is not drawn.
        /// </summary>
        private void DrawBarPart(Graphics g, PlotFormType type, RectangleF rectangle, bool isEllipse)
        {
            FormPlot formPlot = linkagePlotPar.GetFormPlot(type);
            Rectangle r = Rectangle.Round(rectangle);
            if (r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            if (isEllipse)
            {
                if (linkagePlotPar.isFillChromosome)
                {
                    g.FillEllipse(formPlot.GetFillBrush(r), rectangle);
                }
                g.DrawEllipse(formPlot.GetBorderPen(r), rectangle);
            }
            else
            {
                if (linkagePlotPar.isFillChromosome)
                {
                    g.FillRectangle(formPlot.GetFillBrush(r), rectangle);
                }
                g.DrawRectangle(formPlot.GetBorderPen(r), rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            }
        }

        /// <summary>
        /// Marker names and positions on one side of the bar, from its edge x0, as far as they are
        /// shown on that side; when both are, the positions follow the names. Returns the width
        /// taken.
        /// </summary>
        private float PlotSide(Graphics g, bool isDraw, NameDirection dir, float x0, float[] markerY, float[] labelY, string[] names, string[] positionTexts)
        {
            LinkagePlotPar par = linkagePlotPar;
            float width = 0;
            float[] fromY = markerY;
            if (par.isMarkerName && par.dirMarkerName == dir)
            {
                width = PlotLabels(g, isDraw, dir, x0, fromY, labelY, names, par.GetFormPlot(PlotFormType.MarkerNameLine), par.GetFormPlot(PlotFormType.MarkerName));
                fromY = labelY;
            }
            if (par.isMarkerPositionName && par.dirMarkerPositionName == dir)
            {
                float x1 = dir == NameDirection.Left ? x0 - width : x0 + width;
                width = width + PlotLabels(g, isDraw, dir, x1, fromY, labelY, positionTexts, par.GetFormPlot(PlotFormType.MarkerPositionLine), par.GetFormPlot(PlotFormType.MarkerPositionText));
            }
            return width;
        }

        /// <summary>
        /// One column of texts on side dir of x0: a line from (x0, fromY) bends out to toY, where
        /// the text stands centred. Returns the width taken.
        /// </summary>
        private float PlotLabels(Graphics g, bool isDraw, NameDirection dir, float x0, float[] fromY, float[] toY, string[] texts, FormPlot linePlot, FormPlot textPlot)
        {
            float lineLength = linkagePlotPar.sizeWidth * linkagePlotPar.barWidth;
            float sign = dir == NameDirection.Left ? -1 : 1;
            float textWidth = 0;
            for (int k = 0; k < texts.Length; k++)
            {
                SizeF size = g.MeasureString(texts[k], textPlot.font);
                textWidth = Math.Max(textWidth, size.Width);
                if (isDraw)
                {
                    PointF[] line = new PointF[] {
                        new PointF(x0, fromY[k]),
                        new PointF(x0 + sign * lineLength / 4, fromY[k]),
                        new PointF(x0 + sign * lineLength * 3 / 4, toY[k]),
                        new PointF(x0 + sign * lineLength, toY[k]) };
                    g.DrawLines(linePlot.GetBorderPen(), line);
                    float textX = dir == NameDirection.Left ? x0 - lineLength - size.Width : x0 + lineLength;
                    RectangleF textRectangle = new RectangleF(textX, toY[k] - size.Height / 2, size.Width, size.Height);
                    g.DrawString(texts[k], textPlot.font, textPlot.GetFontBrush(Rectangle.Round(textRectangle)), textRectangle.Location);
                }
            }
            return lineLength + textWidth;
        }

        /// <summary>
        /// Text rows for ascending positions ys, height apart at least. Texts that would overlap
        /// are gathered into blocks, each centred on the mean of its own positions where it can
        /// be, but never starting above the first position.
        /// </summary>
        private float[] Spread(float[] ys, float height)
        {
            // For each block: its first index, its count, and the sum over its texts of the row
            // each would give the block's first text.
            List<int> firsts = new List<int>();
            List<int> counts = new List<int>();
            List<float> sums = new List<float>();
            Func<int, float> blockTop = b => Math.Max(ys[0], sums[b] / counts[b]);
            for (int k = 0; k < ys.Length; k++)
            {
                firsts.Add(k);
                counts.Add(1);
                sums.Add(ys[k]);
                int last = firsts.Count - 1;
                while (last > 0 && blockTop(last - 1) + counts[last - 1] * height > blockTop(last))
                {
                    sums[last - 1] = sums[last - 1] + sums[last] - counts[last] * (firsts[last] - firsts[last - 1]) * height;
                    counts[last - 1] = counts[last - 1] + counts[last];
                    firsts.RemoveAt(last);
                    counts.RemoveAt(last);
                    sums.RemoveAt(last);
                    last--;
                }
            }
            float[] rows = new float[ys.Length];
            for (int b = 0; b < firsts.Count; b++)
            {
                for (int k = 0; k < counts[b]; k++)
                {
                    rows[firsts[b] + k] = blockTop(b) + k * height;
                }
            }
            return rows;
        }

        /// <summary>
        /// The LOD profiles of chromosome chrIndex + 1, one per shown trait, from x on: the QTL
        /// marks, the profile with its axis below (LOD 0 on the left, lodMax on the right), the
        /// threshold line and the QTL names. Returns the x after them; bottom grows to what is
        /// drawn.
        /// </summary>
        private float PlotLOD(Graphics g, bool isDraw, int chrIndex, float x, float top, float chrBottom, double start, double lodMax, double lodStep, ref float bottom)
        {
            LinkagePlotPar par = linkagePlotPar;
            float lodWidth = par.sizeLOD * par.barWidth;
            float markWidth = par.barWidth / 2;
            FormPlot profilePlot = par.GetFormPlot(PlotFormType.LODProfile);
            FormPlot axisPlot = par.GetFormPlot(PlotFormType.LODAxis);
            FormPlot axisTitlePlot = par.GetFormPlot(PlotFormType.LODAxisTitle);
            FormPlot qtlPlot = par.GetFormPlot(PlotFormType.QTLCalibrator);

            double[] position = new double[0];
            List<double[]> lods = new List<double[]>();
            lod.GetLOD(chrIndex + 1, ref position, ref lods, lod.traitNum);
            List<double[]> qtlPosition = new List<double[]>();
            List<double[]> qtlLOD = new List<double[]>();
            if (par.isQTL)
            {
                lod.GetQTL(chrIndex + 1, ref qtlPosition, ref qtlLOD, lod.traitNum);
            }

            // The axis goes under the lower of the bar's end and the scan's end.
            float panelBottom = chrBottom;
            float[] profileY = new float[position.Length];
            for (int k = 0; k < position.Length; k++)
            {
                profileY[k] = top + (float)(position[k] - start) * par.sizeLength;
                panelBottom = Math.Max(panelBottom, profileY[k]);
            }
            float axisY = panelBottom + par.space;
            float tickLength = par.space / 2;
            float labelHeight = axisTitlePlot.font.GetHeight(g);
            bottom = Math.Max(bottom, axisY + tickLength + labelHeight * 2);

            for (int t = 0; t < lod.traitNum; t++)
            {
                if (!par.isTrait[t])
                {
                    continue;
                }
                string traitName = t < lod.traitName.Count ? lod.traitName[t] : (t + 1).ToString();
                if (par.isQTL)
                {
                    x = x + markWidth + par.space;
                }
                float x0 = x;
                Func<double, float> lodX = v => x0 + (float)(v / lodMax) * lodWidth;

                if (isDraw)
                {
                    RectangleF panel = new RectangleF(x0, top, lodWidth, axisY - top);
                    int count = Math.Min(position.Length, lods[t].Length);
                    if (count > 1)
                    {
                        PointF[] points = new PointF[count];
                        for (int k = 0; k < count; k++)
                        {
                            points[k] = new PointF(lodX(lods[t][k]), profileY[k]);
                        }
                        g.DrawLines(profilePlot.GetBorderPen(Rectangle.Round(panel)), points);
                    }

                    Pen axisPen = axisPlot.GetBorderPen();
                    g.DrawLine(axisPen, x0, top, x0, axisY);
                    g.DrawLine(axisPen, x0, axisY, x0 + lodWidth, axisY);
                    Brush axisBrush = axisTitlePlot.GetFontBrush(Rectangle.Round(panel));
                    for (double v = 0; v <= lodMax; v = v + lodStep)
                    {
                        g.DrawLine(axisPen, lodX(v), axisY, lodX(v), axisY + tickLength);
                        string tick = v.ToString();
                        SizeF tickSize = g.MeasureString(tick, axisTitlePlot.font);
                        g.DrawString(tick, axisTitlePlot.font, axisBrush, lodX(v) - tickSize.Width / 2, axisY + tickLength);
                    }
                    string title = "LOD (" + traitName + ")";
                    SizeF titleSize = g.MeasureString(title, axisTitlePlot.font);
                    g.DrawString(title, axisTitlePlot.font, axisBrush, x0 + (lodWidth - titleSize.Width) / 2, axisY + tickLength + labelHeight);

                    if (lod.isThreshold)
                    {
                        Pen thresholdPen = axisPlot.GetBorderPen();
                        thresholdPen.DashStyle = DashStyle.Dash;
                        g.DrawLine(thresholdPen, lodX(lod.thresholdQTL), top, lodX(lod.thresholdQTL), axisY);
                    }
                }
                x = x0 + lodWidth;

                if (par.isQTL && qtlPosition[t].Length > 0)
                {
                    // Peaks from top to bottom, so that their names can be spread like the
                    // markers'.
                    double[] peakPosition = (double[])qtlPosition[t].Clone();
                    double[] peakLOD = (double[])qtlLOD[t].Clone();
                    Array.Sort(peakPosition, peakLOD);
                    float[] peakY = new float[peakPosition.Length];
                    string[] peakNames = new string[peakPosition.Length];
                    for (int q = 0; q < peakPosition.Length; q++)
                    {
                        peakY[q] = top + (float)(peakPosition[q] - start) * par.sizeLength;
                        peakNames[q] = "q" + traitName + "-" + (chrIndex + 1).ToString() + "-" + (q + 1).ToString();
                        if (isDraw)
                        {
                            RectangleF mark = new RectangleF(x0 - par.space / 2 - markWidth, peakY[q] - markWidth / 4, markWidth, markWidth / 2);
                            g.FillRectangle(qtlPlot.GetFillBrush(Rectangle.Round(mark)), mark);
                        }
                    }
                    if (par.isQTLName)
                    {
                        FormPlot qtlNamePlot = par.GetFormPlot(PlotFormType.QTLName);
                        FormPlot qtlLinePlot = par.GetFormPlot(PlotFormType.QTLNameLine);
                        float[] nameY = Spread(peakY, qtlNamePlot.font.GetHeight(g));
                        if (isDraw)
                        {
                            // From each peak across to the right edge, where the line bends
                            // out to the name.
                            for (int q = 0; q < peakY.Length; q++)
                            {
                                g.DrawLine(qtlLinePlot.GetBorderPen(), lodX(peakLOD[q]), peakY[q], x, peakY[q]);
                            }
                        }
                        x = x + PlotLabels(g, isDraw, NameDirection.Right, x, peakY, nameY, peakNames, qtlLinePlot, qtlNamePlot);
                        bottom = Math.Max(bottom, nameY[nameY.Length - 1] + qtlNamePlot.font.GetHeight(g) / 2);
                    }
                }
                x = x + par.space;
            }
            return x;
        }
    }
}
