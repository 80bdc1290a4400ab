using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PELVAZO;
using Plot3D;
using TorraVan;

namespace Figures
{
    /// <summary>
    /// The figure library on the sample results in Data (result files of a BIP population named
    /// Sample.bip): the ring plot of the epistatic QTL pairs, the two-locus LOD surface and the
    /// points of the AOV result files.
    /// </summary>
    public class FormFigures : Form
    {
        private TorraVanControl ring;
        private Panel surface;
        private ListBox points;

        private FiguresRing figuresRing;
        private Figures3D figures3D;

        public FormFigures()
        {
            figuresRing = (FiguresRing)ReadSample(new FiguresRing(), "ICIMEPIQ");
            figures3D = (Figures3D)ReadSample(new Figures3D(), "ICIMEPI");
            FiguresAOV figuresAOV = (FiguresAOV)ReadSample(new FiguresAOV(), string.Empty);

            Text = "Figures";
            ClientSize = new Size(1260, 860);

            // Docking lays out the last added control first: the ring takes the left side, the
            // list the bottom of the rest, and the surface what remains.
            surface = new Panel();
            surface.Dock = DockStyle.Fill;
            surface.BackColor = Color.White;
            surface.Paint += new PaintEventHandler(surface_Paint);
            surface.Resize += delegate { surface.Invalidate(); };
            Controls.Add(surface);

            points = new ListBox();
            points.Dock = DockStyle.Bottom;
            points.Height = 200;
            ListPoints(figuresAOV);
            Controls.Add(points);

            ring = new TorraVanControl();
            ring.Dock = DockStyle.Left;
            ring.Width = 620;
            Controls.Add(ring);
        }

        /// <summary>
        /// The ring builds its shapes on Load, so it gets its data once the window is shown.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ring.GetObjsData(figuresRing);
            ring.Draw();
        }

        /// <summary>
        /// The readers find their files as inputFileResultsPathAbs\Sample.&lt;type&gt;, e.g. Data\Sample.qice.
        /// The linkage map and the trait count come from the project in the program; here they are
        /// set by hand.
        /// </summary>
        public static FiguresBase ReadSample(FiguresBase figures, string method)
        {
            figures.inputFileType = "bip";
            figures.fileName = "Sample.bip";
            figures.inputFileResultsPathAbs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
            figures.methodName = method;
            figures.traitNum = 1;
            figures.threshold = 2.5;
            figures.linkage = Linkage();
            figures.Read();
            return figures;
        }

        /// <summary>
        /// Two chromosomes with marker positions in cM: 60 and 50 cM long.
        /// </summary>
        public static List<ChrData> Linkage()
        {
            List<ChrData> linkage = new List<ChrData>();
            double[][] positions = { new double[] { 0, 15, 30, 45, 60 }, new double[] { 0, 20, 40, 50 } };
            for (int c = 0; c < positions.Length; c++)
            {
                ChrData chr = new ChrData();
                chr.ChrName = "Chr" + (c + 1);
                for (int m = 0; m < positions[c].Length; m++)
                {
                    chr.MarkerId.Add(m + 1);
                    chr.MarkerNames.Add("M" + (c + 1) + "-" + (m + 1));
                    chr.Dis.Add(positions[c][m]);
                }
                linkage.Add(chr);
            }
            return linkage;
        }

        /// <summary>
        /// Sets up the renderer for one trait's grid: the chromosomes are laid end to end, each
        /// from its first scanned position, and the surface is centred in the given size.
        /// </summary>
        public static Surface3DRenderer CreateRenderer(EPIRData data, List<ChrData> linkage, Size size)
        {
            int cNum = linkage.Count;
            List<double> cPos = new List<double>();
            List<double> cPos0 = new List<double>();
            List<string> cNames = new List<string>();
            double length = 0;
            for (int c = 1; c <= cNum; c++)
            {
                double first = double.MaxValue;
                double last = double.MinValue;
                for (int i = 0; i < data.lineData; i++)
                {
                    if (data.chromosomeID[i] == c)
                    {
                        first = Math.Min(first, data.position[i]);
                        last = Math.Max(last, data.position[i]);
                    }
                }
                cPos.Add(length);
                cPos0.Add(first);
                cNames.Add(linkage[c - 1].ChrName);
                length += last - first;
            }

            // The observer looks at the origin from above the edges that carry the axis labels, so
            // the renderer draws the rows from back to front; the projected middle of the surface
            // is then moved to the middle of the panel.
            double obsX = 0.5 * length;
            double obsY = 3 * length;
            double obsZ = 2 * length;
            Surface3DRenderer renderer = new Surface3DRenderer(obsX, obsY, obsZ, 0, 0, size.Width, size.Height, 0.4, 0, 0);
            PointF middle = renderer.Project(length / 2, length / 2, length / 8);
            renderer.ReCalculateTransformationsCoeficients(obsX, obsY, obsZ, (int)(size.Width / 2 - middle.X), (int)(size.Height / 2 - middle.Y),
                size.Width, size.Height, 0.4, 0, 0);

            renderer.PointData = data.data;
            renderer.Chrs = data.chromosomeID;
            renderer.Poss = data.position;
            renderer.CNum = cNum;
            renderer.CNames = cNames;
            renderer.CPos = cPos;
            renderer.CPos0 = cPos0;
            renderer.Length = length;
            // Heights are value * ZHigh / 8; the highest value stands a third of the length.
            renderer.ZHigh = 8 * length / 3 / data.dataMAX;
            renderer.IsShowChromosome = true;
            renderer.IsShowXGrid = true;
            renderer.IsShowYGrid = true;
            renderer.Title = "LOD " + data.traitName;
            renderer.ZAxisTitle = "LOD";
            return renderer;
        }

        private void surface_Paint(object sender, PaintEventArgs e)
        {
            if (figures3D.dataLOD.Count == 0)
                return;

            CreateRenderer(figures3D.dataLOD[0], figures3D.linkage, surface.ClientSize).RenderSurface(e.Graphics);
        }

        private void ListPoints(FiguresAOV aov)
        {
            foreach (AOVLineFRQ line in aov.frq)
            {
                points.Items.Add("FRQ " + line.trait + " " + line.environment + " " + line.block + ": " + PointsText(line.data));
            }
            foreach (AOVLineQQP line in aov.qqp)
            {
                points.Items.Add("QQP " + line.trait + " " + line.environment + ": " + PointsText(line.data));
            }
            foreach (AOVLinePCA line in aov.pca)
            {
                points.Items.Add("PCA " + line.trait + " " + line.gtpOrEnv + " " + line.name + ": GGE " + PointsText(new List<AOVPoint> { line.ggePoint })
                    + " AMMI " + PointsText(new List<AOVPoint> { line.ammiPoint }));
            }
        }

        private static string PointsText(List<AOVPoint> data)
        {
            List<string> texts = new List<string>();
            foreach (AOVPoint pt in data)
            {
                texts.Add("(" + pt.x + ", " + pt.y + ")");
            }
            return string.Join(" ", texts);
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormFigures());
        }
    }
}
