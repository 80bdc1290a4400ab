/*
 * Tests that the linkage-map figure code reads scan results and draws them where they belong.
 * ReadFigures loads the scan tables in Data/LinkageMapFigure through a configured Figures2D, and
 * the reading tests check the LOD values, the peaks and the table columns it fills. The drawing
 * tests build ChrData groups and open a FormPlotLinkageMap. They give each plot element a distinct
 * pure colour and render it to a Bitmap. RowCenters then finds the rows each colour occupies, so
 * tick, QTL-mark and profile positions can be compared as pixel rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using QTLPlot;
using Xunit;

namespace PELVAZO.Tests
{
    public class LinkageMapFigureTests
    {
        /// <summary>
        /// Resolved from the test assembly's own location, so the data files are found beside the
        /// built tests whatever the working directory is.
        /// </summary>
        private static readonly string DataPath = Path.Combine(Path.GetDirectoryName(new Uri(typeof(LinkageMapFigureTests).Assembly.CodeBase).LocalPath), "Data", "LinkageMapFigure");

        /// <summary>
        /// A Figures2D as PLQFile.GetFiguresDataClass sets it up, reading Data/LinkageMapFigure/map.*.
        /// </summary>
        private static Figures2D ReadFigures(string method, int populationType)
        {
            Figures2D figures = new Figures2D();
            figures.inputFileType = "plq";
            figures.fileName = "map.plq";
            figures.inputFileResultsPathAbs = DataPath;
            figures.methodName = method;
            figures.mappingPopulationType = populationType;
            figures.traitNum = 1;
            figures.isThreshold = true;
            figures.thresholdQTL = 3;
            // Every field above is set before Read is called.
            figures.Read();
            return figures;
        }

        private static ChrData Chromosome(string name, string[] markers, double[] positions)
        {
            ChrData chr = new ChrData();
            chr.ChrName = name;
            chr.MarkerNames.AddRange(markers);
            chr.Dis.AddRange(positions);
            return chr;
        }

        /// <summary>
        /// Centres of the runs of rows that hold a pixel matching colour in columns [x0, x1).
        /// </summary>
        private static List<double> RowCenters(Bitmap bitmap, Func<Color, bool> colour, int x0, int x1)
        {
            List<double> centers = new List<double>();
            int runStart = -1;
            // The loop runs one row past the bottom, to y == Height. On that pass the inner loop's
            // y < Height guard reads no pixel, so hit stays false and a run touching the last row
            // is still closed and recorded.
            for (int y = 0; y <= bitmap.Height; y++)
            {
                bool hit = false;
                // The loop stops at the first matching pixel in the row, because one is enough to
                // count the row as hit.
                for (int x = x0; y < bitmap.Height && x < x1 && !hit; x++)
                {
                    hit = colour(bitmap.GetPixel(x, y));
                }
                if (hit && runStart < 0)
                {
                    runStart = y;
                }
                if (!hit && runStart >= 0)
                {
                    // A run's centre is the mean of its first and last rows. Rows 10 to 12 give
                    // 11, and rows 10 to 13 give 11.5.
                    centers.Add((runStart + y - 1) / 2.0);
                    runStart = -1;
                }
            }
            return centers;
        }

        /// <summary>
        /// The thresholds accept only strongly saturated pixels, so blended edge pixels of another
        /// colour are not counted. Color.Red, Color.Blue and Color.Lime each pass exactly one of
        /// these three checks.
        /// </summary>
        private static bool IsRed(Color c) { return c.R > 200 && c.G < 60 && c.B < 60; }
        private static bool IsBlue(Color c) { return c.B > 200 && c.R < 60 && c.G < 60; }
        private static bool IsGreen(Color c) { return c.G > 200 && c.R < 60 && c.B < 60; }

        [Fact]
        public void ChromosomeTicksFollowMarkerPositions()
        {
            ChrData chr = Chromosome("Chr1", new[] { "a", "b", "c" }, new[] { 0.0, 10.0, 40.0 });
            using (FormPlotLinkageMap form = new FormPlotLinkageMap(chr))
            {
                FormPlot ticks = form.linkagePlotPar.GetFormPlot(PlotFormType.MarkerCalibrator);
                // A pure colour and a three-pixel width make each tick a solid run of rows that
                // RowCenters can find.
                ticks.SetColor(Color.Red);
                ticks.lineWidth = 3;
                using (Bitmap bitmap = form.GetBitmap())
                {
                    List<double> rows = RowCenters(bitmap, IsRed, 0, bitmap.Width);
                    // Three markers give three separate tick runs.
                    Assert.Equal(3, rows.Count);
                    // 10 and 30 map units apart, at the same scale.
                    Assert.InRange(rows[2] - rows[1] - 3 * (rows[1] - rows[0]), -2, 2);
                    // Ten map units must span 10 × sizeLength pixels, give or take one. With
                    // sizeLength 2, the first gap must be 19 to 21 rows.
                    Assert.InRange(rows[1] - rows[0], 10 * form.linkagePlotPar.sizeLength - 1, 10 * form.linkagePlotPar.sizeLength + 1);
                }
            }
        }

        [Fact]
        public void SingleMarkerAnalysisScanAndPeaksAreRead()
        {
            Figures2D figures = ReadFigures("SMA", 1);
            // 4.2 is the highest LOD in the scan the assertions below read.
            Assert.Equal(4.2, figures.GetMaxLod());

            double[] position = null;
            List<double[]> lod = null;
            figures.GetLOD(1, ref position, ref lod, 1);
            Assert.Equal(new[] { 0.0, 20.0, 50.0 }, position);
            Assert.Equal(new[] { 0.5, 4.2, 1.1 }, lod[0]);

            List<double[]> qtlPosition = null;
            List<double[]> qtlLOD = null;
            // ReadFigures sets a threshold of 3, and only the 4.2 value of this scan is above it.
            // A single peak at 20 is expected.
            figures.GetQTL(1, ref qtlPosition, ref qtlLOD, 1);
            Assert.Equal(new[] { 20.0 }, qtlPosition[0]);
            Assert.Equal(new[] { 4.2 }, qtlLOD[0]);
            figures.GetQTL(2, ref qtlPosition, ref qtlLOD, 1);
            // The lists come back non-null, but the first one is empty.
            Assert.Empty(qtlPosition[0]);
        }

        [Fact]
        public void MapWithScanDrawsProfileAndQTLMarkAtItsPosition()
        {
            // Chr1's marker positions 0, 20 and 50 equal the scan positions read from the data, so
            // the QTL at 20 falls on m2.
            List<ChrData> chrs = new List<ChrData> {
                Chromosome("Chr1", new[] { "m1", "m2", "m3" }, new[] { 0.0, 20.0, 50.0 }),
                Chromosome("Chr2", new[] { "m4", "m5" }, new[] { 0.0, 30.0 }) };
            using (FormPlotLinkageMap form = new FormPlotLinkageMap(chrs, ReadFigures("SMA", 1)))
            {
                LinkagePlotPar par = form.linkagePlotPar;
                par.GetFormPlot(PlotFormType.MarkerCalibrator).SetColor(Color.Blue);
                par.GetFormPlot(PlotFormType.MarkerCalibrator).lineWidth = 3;
                par.GetFormPlot(PlotFormType.QTLCalibrator).SetColor(Color.Red);
                par.GetFormPlot(PlotFormType.LODProfile).SetColor(Color.Lime);
                using (Bitmap bitmap = form.GetBitmap())
                {
                    List<double> qtlRows = RowCenters(bitmap, IsRed, 0, bitmap.Width);
                    // Exactly one red run means a single QTL mark was drawn.
                    Assert.Single(qtlRows);
                    int qtlX = 0;
                    // This scans columns from the left until one holds red. It ends because the
                    // single red run was just found. qtlX is the mark's leftmost column.
                    while (RowCenters(bitmap, IsRed, qtlX, qtlX + 1).Count == 0)
                    {
                        qtlX++;
                    }
                    // Chr1's ticks lie left of its QTL mark, which stands level with m2 at 20.
                    List<double> tickRows = RowCenters(bitmap, IsBlue, 0, qtlX);
                    Assert.Equal(3, tickRows.Count);
                    // The mark's centre must lie within 1.5 rows of m2's tick centre.
                    Assert.InRange(qtlRows[0] - tickRows[1], -1.5, 1.5);
                    // The lime LOD profile must appear somewhere from the QTL mark's column
                    // rightward.
                    Assert.NotEmpty(RowCenters(bitmap, IsGreen, qtlX, bitmap.Width));
                }
            }
        }

        [Theory]
        [InlineData("IMADD")]
        [InlineData("ICIMADD")]
        public void IntervalReadersTakeAdd5ToAdd8FromTheirOwnColumns(string method)
        {
            Figures2D figures = ReadFigures(method, 3);
            // Both tables dataR and dataQ are checked for the same first-row values.
            foreach (System.Data.DataTable table in new[] { figures.dataR, figures.dataQ })
            {
                // Add4 is included with Add5 to Add8, so its value is checked next to theirs in
                // the same row.
                Assert.Equal(new object[] { "a4", "a5", "a6", "a7", "a8" },
                    new[] { table.Rows[0]["Add4"], table.Rows[0]["Add5"], table.Rows[0]["Add6"], table.Rows[0]["Add7"], table.Rows[0]["Add8"] });
            }
        }
    }
}
