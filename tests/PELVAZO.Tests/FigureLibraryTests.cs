/*
 * The tests build two chromosomes and read the sample result files through each figure class, then
 * check both the parsed data and the drawn pixels. The ring control is checked for its object
 * counts and colours, and for giving the same picture whether it is resized in steps or at once.
 * Text drawing is checked for honouring its font style, the 3-D surface for its palette shading,
 * and the AOV reader for its points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Plot3D;
using TorraVan;
using Xunit;

namespace PELVAZO.Tests
{
    /// <summary>
    /// The figure library on the example's sample results (examples/Figures/Data, linked into
    /// Data/Figures): Sample.qice holds four pairs with LOD 6.12, 4.05, 2.50 and 1.80.
    /// </summary>
    public class FigureLibraryTests
    {
        /// <summary>
        /// The linkage covers Chr1 with markers at 0 to 60 and Chr2 with markers at 0 to 50. Ids
        /// restart at 1 in each chromosome, because they come from that chromosome's own MarkerId
        /// count. Read is called only after the linkage is complete.
        /// </summary>
        static FiguresBase Read(FiguresBase figures, string method)
        {
            figures.inputFileType = "bip";
            figures.fileName = "Sample.bip";
            figures.inputFileResultsPathAbs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Figures");
            figures.methodName = method;
            figures.traitNum = 1;
            // With threshold 2.5, the pairs at 6.12, 4.05 and 2.50 pass and 1.80 does not, which
            // gives the three chords counted below.
            figures.threshold = 2.5;
            double[][] positions = { new double[] { 0, 15, 30, 45, 60 }, new double[] { 0, 20, 40, 50 } };
            for (int c = 0; c < positions.Length; c++)
            {
                ChrData chr = new ChrData();
                chr.ChrName = "Chr" + (c + 1);
                foreach (double position in positions[c])
                {
                    chr.MarkerId.Add(chr.MarkerId.Count + 1);
                    chr.Dis.Add(position);
                }
                figures.linkage.Add(chr);
            }
            figures.Read();
            return figures;
        }

        /// <summary>
        /// Walks every pixel through GetPixel, fast enough for these small bitmaps.
        /// </summary>
        static int CountPixels(Bitmap bitmap, Func<Color, bool> match)
        {
            int count = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (match(bitmap.GetPixel(x, y)))
                        count++;
            return count;
        }

        [Fact]
        public void RingDrawsOneArcPerChromosomeAndOneChordPerPairAtOrAboveLOD()
        {
            FiguresRing figures = (FiguresRing)Read(new FiguresRing(), "ICIMEPIQ");
            using (Form form = new Form())
            {
                TorraVanControl ring = new TorraVanControl();
                ring.Size = new Size(400, 400);
                form.Controls.Add(ring);
                form.Show();
                ring.GetObjsData(figures);
                ring.Draw();

                Assert.Equal(2, ring.DrawList.Count(d => d.GetType().Name == "ArcObj"));
                Assert.Equal(3, ring.DrawList.Count(d => d.GetType().Name == "LineObj"));
                using (Bitmap bitmap = new Bitmap(400, 400))
                {
                    ring.DrawToBitmap(bitmap, new Rectangle(0, 0, 400, 400));
                    foreach (Color color in ring.Colors)
                    {
                        // Only exact ARGB matches count, so blended edge pixels are left out; each
                        // arc colour must fill more than 500 pixels.
                        Assert.True(CountPixels(bitmap, c => c.ToArgb() == color.ToArgb()) > 500);
                    }
                }
            }
        }

        [Fact]
        public void RingResizedInStepsDrawsAsRingResizedAtOnce()
        {
            FiguresRing figures = (FiguresRing)Read(new FiguresRing(), "ICIMEPIQ");
            Func<int[], Bitmap> draw = widths =>
            {
                using (Form form = new Form())
                {
                    TorraVanControl ring = new TorraVanControl();
                    ring.Size = new Size(300, 300);
                    // The form is made large enough for the ring's final 600-pixel size.
                    form.ClientSize = new Size(700, 700);
                    form.Controls.Add(ring);
                    form.Show();
                    ring.GetObjsData(figures);
                    ring.Draw();
                    foreach (int width in widths)
                    {
                        // Each size change rescales the text by new width over old width. The
                        // steps 400/300 × 500/400 × 600/500 multiply to 2, the same ratio as the
                        // single change 600/300.
                        ring.Size = new Size(width, width);
                    }
                    Bitmap bitmap = new Bitmap(600, 600);
                    ring.DrawToBitmap(bitmap, new Rectangle(0, 0, 600, 600));
                    // The bitmap outlives the form and is disposed by the caller's using blocks.
                    return bitmap;
                }
            };
            using (Bitmap steps = draw(new[] { 400, 500, 600 }))
            using (Bitmap once = draw(new[] { 600 }))
            {
                int differing = 0;
                for (int x = 0; x < 600; x++)
                    for (int y = 0; y < 600; y++)
                        if (steps.GetPixel(x, y).ToArgb() != once.GetPixel(x, y).ToArgb())
                            differing++;
                // Any pixel that differs means stepwise and direct resizing built different
                // figures.
                Assert.Equal(0, differing);
            }
        }

        [Fact]
        public void TextAtAPointTakesItsFontStyle()
        {
            Func<FontStyle, int> ink = style =>
            {
                FontBase font = new FontBase { FontStyle = style };
                using (Bitmap bitmap = new Bitmap(300, 100))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    font.Drow(g, new Point(150, 50), "WIMWIM", 2, 0);
                    // Pixels with red below 128 count as ink on the white background.
                    return CountPixels(bitmap, c => c.R < 128);
                }
            };
            // Bold must lay down at least 20% more ink than regular for the same text; the message
            // shows both counts.
            Assert.True(ink(FontStyle.Bold) > ink(FontStyle.Regular) * 1.2, ink(FontStyle.Bold) + " " + ink(FontStyle.Regular));
        }

        [Fact]
        public void SurfaceRendersTheSampleGrid()
        {
            Figures3D figures = (Figures3D)Read(new Figures3D(), "ICIMEPI");
            EPIRData lod = figures.dataLOD[0];
            Assert.Equal("Yield", figures.traitName[0]);
            Assert.Equal(13, lod.lineData);

            Surface3DRenderer renderer = new Surface3DRenderer(55, 330, 220, 111, -57, 400, 400, 0.3, 0, 0);
            renderer.PointData = lod.data;
            renderer.Chrs = lod.chromosomeID;
            renderer.Poss = lod.position;
            renderer.CNum = 2;
            List<string> names = new List<string> { "Chr1", "Chr2" };
            // Chr2 is offset by 60, the end of Chr1, so together they span the 110 given as
            // Length.
            List<double> offsets = new List<double> { 0, 60 };
            renderer.CNames = names;
            renderer.CPos = offsets;
            renderer.CPos0 = new List<double> { 0, 0 };
            // Given again, as a caller that draws anew does.
            renderer.CNames = names;
            renderer.CPos = offsets;
            renderer.Length = 110;
            renderer.ZHigh = 40;
            using (Bitmap bitmap = new Bitmap(400, 400))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    renderer.RenderSurface(g);
                }
                // The peaks take the red end of the palette, the flat part the yellow end.
                ColorSchema schema = renderer.ColorSchema;
                Func<int, int, int> shaded = (from, to) => CountPixels(bitmap,
                    c => Enumerable.Range(from, to - from).Any(i => schema[i].ToArgb() == c.ToArgb()));
                Assert.True(shaded(0, 8) > 100);
                // The first eight palette entries must cover more than 100 pixels and the last
                // four more than 1000.
                Assert.True(shaded(schema.Length - 4, schema.Length) > 1000);
            }
        }

        [Fact]
        public void AovReadsTheSamplePoints()
        {
            FiguresAOV aov = (FiguresAOV)Read(new FiguresAOV(), string.Empty);

            Assert.Equal(new[] { "E1", "E2" }, aov.frq.Select(l => l.environment));
            Assert.Equal(new[] { 1.0, 2, 3, 4, 5 }, aov.frq[0].data.Select(p => p.x));
            Assert.Equal(new[] { 2.0, 6, 9, 5, 1 }, aov.frq[0].data.Select(p => p.y));
            Assert.Equal(4, aov.frq[1].data.Count);
            // yMax is 9, the largest y among E1's points.
            Assert.Equal(9, aov.frqSize.yMax);

            Assert.Single(aov.qqp);
            Assert.Equal(new[] { -1.5, -0.5, 0.5, 1.5 }, aov.qqp[0].data.Select(p => p.x));
            // There is a single QQ plot, and its points keep their x and y values in file order.
            Assert.Equal(new[] { -1.4, -0.6, 0.4, 1.7 }, aov.qqp[0].data.Select(p => p.y));

            // The Score line is left out; GGE takes columns 5 and 6, AMMI columns 4 and 5.
            Assert.Equal(new[] { "G1", "G2", "E1" }, aov.pca.Select(l => l.name));
            Assert.Equal(1.2, aov.pca[0].ggePoint.x);
            Assert.Equal(-0.3, aov.pca[0].ggePoint.y);
            Assert.Equal(0.5, aov.pca[0].ammiPoint.x);
            Assert.Equal(1.2, aov.pca[0].ammiPoint.y);
        }
    }
}
