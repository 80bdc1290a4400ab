using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Text;
using System.Threading;
using PELVAZO;

namespace TorraVan
{
    /// <summary>
    /// TorraVan Control
    /// </summary>
    public class TorraVanControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem saveImageAsToolStripMenuItem;
        private ToolStripMenuItem pageSetupToolStripMenuItem;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripMenuItem showToolStripMenuItem;
        private ToolStripMenuItem enableEditToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem settingToolStripMenuItem;
        private ToolStripMenuItem repaintToolStripMenuItem;

        public struct Default
        {
            /// <summary>
            /// Whether to show point value
            /// </summary>
            public static bool IsShowPointValue = false;

            public static bool IsEnableEdit = false;

            /// <summary>
            /// Whether ot show Legend
            /// </summary>
            public static bool IsShowLegend = true;

            /// <summary>
            /// LodValue
            /// </summary>
            public static float LODValue = 2.5f;

            /// <summary>
            /// Color of the ring
            /// </summary>
            public static ColorRingType ColorType = ColorRingType.HSL;

            public static bool TID = false;
        }

        private bool m_isShowPointValue;
        private bool m_isEnableEdit;
        private bool m_isShowLegend;
        private List<bool> m_Trait;
        private List<string> m_Traits;
        private float m_LODValue;
        private ColorRingType m_ColorType;
        private List<System.Drawing.Color> m_Colors;
        private List<System.Drawing.Color> m_TraitColors;

        private DrawList m_drawList;
        private PrintDocument m_PrintDocument;

        public bool IsShowPointValue
        {
            get { return m_isShowPointValue; }
            set { m_isShowPointValue = value; }
        }

        public bool IsEnableEdit
        {
            get { return m_isEnableEdit; }
            set { m_isEnableEdit = value; }
        }

        public bool IsShowLegend
        {
            get { return m_isShowLegend; }
            set { m_isShowLegend = value; }
        }

        public List<bool> Trait
        {
            get { return m_Trait; }
            set { m_Trait = value; }
        }

        public float LODValue
        {
            get { return m_LODValue; }
            set { m_LODValue = value; }
        }

        public ColorRingType ColorType
        {
            get { return m_ColorType; }
            set { m_ColorType = value; }
        }

        public List<Color> Colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        public DrawList DrawList
        {
            get { return m_drawList; }
            set { m_drawList = value; }
        }

        private int m_TraitNum = 1;
        private int m_TraitID = 1;

        private int m_id = -1;
        private DrawBase m_curDraw;
        private Rectangle m_curBound;
        private Rectangle m_lastBound;

        private FiguresRing m_FiguresRing;

        private Point m_StartPoint;
        private FormChangStyle m_ChangStyle;

        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public DrawBase CurDraw
        {
            get { return m_curDraw; }
            set { m_curDraw = value; }
        }

        public Rectangle CurBound
        {
            get { return m_curBound; }
            set { m_curBound = value; }
        }

        public Rectangle LastBound
        {
            get { return m_lastBound; }
            set { m_lastBound = value; }
        }

        public List<string> Traits
        {
            get { return m_Traits; }
            set { m_Traits = value; }
        }

        public int TraitNum
        {
            get { return m_TraitNum; }
            set { m_TraitNum = value; }
        }

        public int TraitID
        {
            get { return m_TraitID; }
            set { m_TraitID = value; }
        }

        public TorraVanControl()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = Color.White;
            m_ColorType = Default.ColorType;
            m_Colors = new List<Color>();
            m_TraitColors = new List<Color>();

            m_isShowPointValue = Default.IsShowPointValue;
            m_isEnableEdit = Default.IsEnableEdit;
            m_isShowLegend = Default.IsShowLegend;
            m_LODValue = Default.LODValue;
            m_Trait = new List<bool>();
            m_Traits = new List<string>();
            m_TraitNum = 0;
        }

        public void GetObjsData(FiguresBase data)
        {
            m_FiguresRing = (FiguresRing)data;

            m_LODValue = (float)m_FiguresRing.threshold;
            m_TraitNum = m_FiguresRing.traitNum;

            m_Trait = new List<bool>();
            for (int i = 0; i < m_FiguresRing.traitNum; i++)
            {
                m_Trait.Add(true);
            }
            m_Traits = m_FiguresRing.traitName;
            if (m_Traits.Count == 0)
                m_Traits.Add(string.Empty);

            m_TraitColors = GetTraitColor(m_TraitNum);
        }

        public void Draw()
        {
            InitObjs();
        }

        public void ClearData()
        {
            m_drawList.Clear();
            this.Invalidate();
        }

        private void Init()
        {
            m_drawList = new DrawList(this);

            DrawBase.Default.Width = this.Width;
            DrawBase.Default.Heigth = this.Height;
            if (this.Height == 0)
            {
                DrawBase.Default.Heigth = 600;
            }
            if (this.Width == 0)
            {
                DrawBase.Default.Width = 600;
            }
        }

        public void InitObjs()
        {
            if (m_drawList != null)
            {
                m_drawList.Clear();
                //init obj
                if (m_FiguresRing != null)
                {
                    //Background
                    BackgroundObj backgroundObj = new BackgroundObj();
                    m_drawList.Add(backgroundObj);

                    int linkageNum = m_FiguresRing.linkage.Count;
                    int type = 1;

                    if (linkageNum > 0)
                    {
                        type = m_FiguresRing.linkage[0].SpaceType;
                    }

                    List<Color> colors = GetlinkageColor(linkageNum);

                    List<string> chrName = new List<string>();
                    chrName.Clear();

                    for (int i = 0; i < linkageNum; i++)
                    {
                        chrName.Add(m_FiguresRing.linkage[i].ChrName);
                    }

                    List<double> lengths = new List<double>();

                    for (int i = 0; i < linkageNum; i++)
                    {
                        int markNum = m_FiguresRing.linkage[i].MarkerId.Count;

                        if (type == 1)
                        {
                            double length = 0;
                            for (int j = 0; j < markNum; j++)
                            {
                                length += m_FiguresRing.linkage[i].Dis[j];
                            }

                            lengths.Add(length);
                        }
                        else if (type == 2)
                        {
                            double length = 0;
                            for (int j = 0; j < markNum; j++)
                            {
                                length = m_FiguresRing.linkage[i].Dis[j];
                            }

                            lengths.Add(length);
                        }
                    }

                    List<float> arcAngles = new List<float>();
                    arcAngles.Add(0);
                    double total = 0;
                    for (int i = 0; i < lengths.Count; i++)
                    {
                        total += lengths[i];
                    }

                    double sum = 0;
                    for (int i = 0; i < lengths.Count; i++)
                    {
                        arcAngles.Add((float)((lengths[i] + sum) * 360 / total));
                        sum = lengths[i] + sum;
                    }

                    for (int i = 0; i < lengths.Count; i++)
                    {
                        ArcObj arcObj = new ArcObj(arcAngles[i], arcAngles[i + 1],
                            colors[i], lengths[i].ToString(), m_FiguresRing.linkage[i].ChrName);
                        m_drawList.Add(arcObj);
                    }

                    for (int i = 0; i < m_FiguresRing.dataQ.Count; i++)
                    {
                        int chromosome1 = m_FiguresRing.dataQ[i].chromosome1;
                        float position1 = m_FiguresRing.dataQ[i].position1;
                        int chromosome2 = m_FiguresRing.dataQ[i].chromosome2;
                        float position2 = m_FiguresRing.dataQ[i].position2;
                        int traitID = m_FiguresRing.dataQ[i].traitID;
                        string traitName = m_FiguresRing.dataQ[i].traitName;
                        string marker1Name = m_FiguresRing.dataQ[i].leftMarker1;
                        string marker2Name = m_FiguresRing.dataQ[i].rightMarker1;
                        string marker3Name = m_FiguresRing.dataQ[i].leftMarker2;
                        string marker4Name = m_FiguresRing.dataQ[i].rightMarker2;
                        double LOD = m_FiguresRing.dataQ[i].LOD;

                        double start = 0;
                        double end = 0;
                        for (int j = 0; j < lengths.Count; j++)
                        {
                            if (chromosome1 > j + 1)
                            {
                                start += lengths[j];
                            }
                            if (chromosome2 > j + 1)
                            {
                                end += lengths[j];
                            }

                        }
                        float startPosition = (float)((start + position1) * 360 / total);
                        float endPosition = (float)((end + position2) * 360 / total);

                        if (this.m_Trait[traitID - 1] && LOD >= m_LODValue)
                        {
                            LineObj line = new LineObj(m_TraitColors[traitID - 1],
                              startPosition, endPosition, LOD.ToString(),
                              "Trait" + traitID.ToString() + ": " + traitName + ";LOD: " + LOD.ToString());
                            m_drawList.Add(line);

                            MarkPointObj markPoint1 = new MarkPointObj(startPosition, colors[chromosome1 - 1], position1.ToString(),
                                m_FiguresRing.linkage[chromosome1 - 1].ChrName + "; Left Marker: " + marker1Name + " Right Marker: " + marker2Name);
                            MarkPointObj markPoint2 = new MarkPointObj(endPosition, colors[chromosome2 - 1], position2.ToString(),
                                m_FiguresRing.linkage[chromosome2 - 1].ChrName + "; Left Marker: " + marker3Name + " Right Marker: " + marker4Name);
                            m_drawList.Add(markPoint1);
                            m_drawList.Add(markPoint2);
                        }
                    }

                    //LEGEND
                    if (m_isShowLegend)
                    {
                        LegendObj legend = new LegendObj(colors, chrName);
                        m_drawList.Add(legend);
                    }

                    //TITLE
                    TitleObj title = new TitleObj(GetTitle(), GetTitle());
                    m_drawList.Add(title);
                }

                this.Invalidate();
            }
        }

        /// <summary>
        /// Change legend Color
        /// </summary>
        public void ChangeLegendColor()
        {
            List<Color> colors = new List<Color>();
            foreach (DrawBase drawObj in m_drawList)
            {
                if (drawObj.ToString().Contains(DrawObjType.ArcObj.ToString()))
                {
                    colors.Add(drawObj.ForeColor.Color);
                }
            }

            foreach (DrawBase drawObj in m_drawList)
            {
                if (drawObj.ToString().Contains(DrawObjType.LegendObj.ToString()))
                {
                    LegendObj legendObj = (LegendObj)drawObj;
                    if (legendObj.Colors.Count == colors.Count)
                    {
                        legendObj.Colors = colors;
                    }
                }
            }
        }

        private string GetTitle()
        {
            if (m_TraitID == 0)
            {
                string str = "All Traits";
                for (int i = 0; i < m_Trait.Count; i++)
                {
                    if (!m_Trait[i])
                        str = string.Empty;
                }
                return str;
            }
            else
                return m_Traits[m_TraitID - 1];
        }

        private List<System.Drawing.Color> GetlinkageColor(int linkageNum)
        {
            if (m_Colors.Count == m_FiguresRing.linkage.Count)
                return m_Colors;

            m_Colors.Clear();

            if (m_ColorType == ColorRingType.HSL)
            {
                for (int i = 0; i < linkageNum; i++)
                {
                    double h = 355 - 355 / linkageNum * i;
                    double s = 90;
                    double l = 90;

                    RibbonColor rc = new RibbonColor(255, (int)Convert.ToUInt16(h),
                        (int)Convert.ToUInt16(s), (int)Convert.ToUInt16(l));
                    m_Colors.Add(rc.GetColor());
                }
            }
            else if (m_ColorType == ColorRingType.RGB1)
            {
                for (int i = 0; i < linkageNum; i++)
                {
                    int R = 250 - 250 / linkageNum * i;
                    int G = 250 / linkageNum * i;
                    int B = 250 / linkageNum * i;

                    m_Colors.Add(Color.FromArgb(R, G, B));
                }
            }

            return m_Colors;
        }

        private List<System.Drawing.Color> GetTraitColor(int traitNum)
        {
            List<System.Drawing.Color> colors = new List<Color>();

            if (m_ColorType == ColorRingType.HSL)
            {
                for (int i = 0; i < traitNum; i++)
                {
                    double h = 355 - 355 / traitNum * i;
                    double s = 90;
                    double l = 90;

                    RibbonColor rc = new RibbonColor(255, (int)Convert.ToUInt16(h),
                        (int)Convert.ToUInt16(s), (int)Convert.ToUInt16(l));
                    colors.Add(rc.GetColor());
                }
            }
            else if (m_ColorType == ColorRingType.RGB1)
            {
                for (int i = 0; i < traitNum; i++)
                {
                    int R = 250 - 250 / traitNum * i;
                    int G = 250 / traitNum * i;
                    int B = 250 / traitNum * i;

                    colors.Add(System.Drawing.Color.FromArgb(R, G, B));
                }
            }

            return colors;
        }

        /// <summary>
        /// Move Object
        /// </summary>
        private void MoveObj(MouseEventArgs e)
        {
            Rectangle r = m_curBound;
            r.Offset(e.X - m_StartPoint.X, e.Y - m_StartPoint.Y);

            if (m_curDraw.ToString().Contains(DrawObjType.BackgroundObj.ToString()))
            {
                m_curDraw.SetBound(r);

                foreach (DrawBase draw in m_drawList)
                {
                    if (!draw.ToString().Contains(DrawObjType.LegendObj.ToString()))
                    {
                        draw.SetCanvsBound(r);
                    }
                }

                this.Invalidate();

                m_lastBound = r;

            }
            else if (m_curDraw.ToString().Contains(DrawObjType.ArcObj.ToString()))
            {

            }
            else if (m_curDraw.ToString().Contains(DrawObjType.LineObj.ToString()))
            {

            }
            else if (m_curDraw.ToString().Contains(DrawObjType.MarkPointObj.ToString()))
            {


            }
            else
            {
                m_curDraw.SetBound(r);

                Rectangle old = m_lastBound;
                Rectangle newer = r;

                old.Inflate(DrawBase.Default.HalfGrab + 3, DrawBase.Default.HalfGrab + 3);
                newer.Inflate(DrawBase.Default.HalfGrab + 3, DrawBase.Default.HalfGrab + 3);
                using (Region reg = new Region(old))
                {
                    reg.Union(newer);

                    this.Invalidate(reg);
                }

                m_lastBound = r;
            }
        }

        /// <summary>
        /// Delete Object
        /// </summary>
        private void deleteObj()
        {
            if (m_curDraw.ToString().Contains(DrawObjType.ArcObj.ToString()))
            {
            }
            else
            {
                Rectangle r = m_curDraw.GetBound();

                m_drawList.Remove(m_curDraw);
                m_curDraw = null;

                r.Inflate(DrawBase.Default.HalfGrab + 3, DrawBase.Default.HalfGrab + 3);

                this.Invalidate(r);
            }
        }

        /// <summary>
        /// copy
        /// </summary>
        public void copy()
        {
            Thread thread = new Thread(new ThreadStart(ClipboardCopyThread));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            MessageBox.Show("Image copied to clipboard");
        }

        /// <summary>
        /// Save Image
        /// </summary>
        public void SaveImage()
        {
            SaveFileDialog svdImage = new SaveFileDialog();
            svdImage.Filter = "Emf Format (*.emf)|*.emf|PNG Format (*.png)|*.png|Gif Format (*.gif)|*.gif|Jpeg Format (*.jpg)|*.jpg|Tiff Format (*.tif)|*.tif|Bmp Format (*.bmp)|*.bmp";
            svdImage.FileName = string.Empty;

            if (m_FiguresRing != null)
            {
                svdImage.FileName = m_FiguresRing.inputFileType.ToUpper();
            }

            if (DialogResult.OK == svdImage.ShowDialog())
            {
                if (svdImage.FilterIndex == 1)
                {
                    SaveEmfFile(svdImage.FileName);
                    return;
                }

                ImageFormat imageFormat = ImageFormat.Png;
                if (svdImage.FilterIndex == 2)
                    imageFormat = ImageFormat.Png;
                else if (svdImage.FilterIndex == 3)
                    imageFormat = ImageFormat.Gif;
                else if (svdImage.FilterIndex == 4)
                    imageFormat = ImageFormat.Jpeg;
                else if (svdImage.FilterIndex == 5)
                    imageFormat = ImageFormat.Tiff;
                else if (svdImage.FilterIndex == 6)
                    imageFormat = ImageFormat.Bmp;

                System.IO.Stream str = svdImage.OpenFile();
                if (str != null)
                {
                    using (str)
                    using (Image img = this.GetImage())
                    {
                        img.Save(str, imageFormat);
                    }
                }
            }
        }

        /// <summary>
        /// Save Emf file
        /// </summary>
        /// <param name="fileName"></param>
        private void SaveEmfFile(string fileName)
        {
            using (Graphics g = this.CreateGraphics())
            {
                IntPtr hdc = g.GetHdc();
                Metafile mf = new Metafile(hdc, EmfType.EmfPlusOnly);

                using (Graphics frmg = Graphics.FromImage(mf))
                {
                    Rectangle rec = new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height); 
                    frmg.SetClip(rec);
                    frmg.SmoothingMode = SmoothingMode.HighQuality;
                    frmg.PixelOffsetMode = PixelOffsetMode.HighSpeed;

                    Pen backPen = new Pen(this.BackColor);
                
                    frmg.Clear(this.BackColor);

                    frmg.DrawRectangle(backPen, rec);

                    m_drawList.Draw(frmg);
                }

                TorraVanControl.ClipboardMetafileHelper.SaveEnhMetafileToFile(mf, fileName);
                mf.Dispose();
                g.ReleaseHdc(hdc);
                g.Dispose();
            }
        }

        /// <summary>
        /// Page Set up
        /// </summary>
        public void PageSetup()
        {
            PrintDocument pd = this.GetPrintImage();

            try
            {
                if (pd != null)
                {
                    PageSetupDialog psd = new PageSetupDialog();
                    psd.Document = pd;

                    if (psd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        pd.PrinterSettings = psd.PrinterSettings;
                        pd.DefaultPageSettings = psd.PageSettings;
                    }
                }
            }
            catch (Exception em)
            {
                System.Windows.Forms.MessageBox.Show(em.Message);
            }
        }

        /// <summary>
        /// Print image
        /// </summary>
        public void PrintImage()
        {
            try
            {
                PrintDocument pd = this.GetPrintImage();
                if (pd != null)
                {
                    PrintDialog dialog = new PrintDialog();
                    dialog.Document = pd;
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        pd.Print();
                    }
                }
            }
            catch (Exception em)
            {
                System.Windows.Forms.MessageBox.Show(em.Message);
            }
        }

        private class ClipboardMetafileHelper
        {
            [DllImport("user32.dll")]
            static extern bool OpenClipboard(IntPtr hWndNewOwner);

            [DllImport("user32.dll")]
            static extern bool EmptyClipboard();

            [DllImport("user32.dll")]
            static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

            [DllImport("user32.dll")]
            static extern bool CloseClipboard();

            [DllImport("gdi32.dll")]
            static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, System.Text.StringBuilder hNULL);

            [DllImport("gdi32.dll")]
            static extern bool DeleteEnhMetaFile(IntPtr hemf);
            internal static bool SaveEnhMetafileToFile(Metafile mf, string fileName)
            {
                bool rc = false;

                IntPtr hEmf = mf.GetHenhmetafile();
                if (!(hEmf.Equals(new IntPtr(0))))
                {
                    StringBuilder sb = new StringBuilder(fileName);

                    IntPtr mH = CopyEnhMetaFile(hEmf, sb);
                    rc = !mH.Equals(IntPtr.Zero);
                    if (rc) DeleteEnhMetaFile(mH);

                    DeleteEnhMetaFile(hEmf);
                }

                return rc;
            }
            internal static bool SaveEnhMetafileToFile(Metafile mf)
            {
                bool rc = false;
                IntPtr hEmf = mf.GetHenhmetafile();
                if (!(hEmf.Equals(new IntPtr(0))))
                {
                    SaveFileDialog svdImage = new SaveFileDialog();
                    svdImage.Filter = "Extended Metafile (*.emf)|*.emf";
                    svdImage.DefaultExt = ".emf";

                    if (svdImage.ShowDialog() == DialogResult.OK)
                    {
                        StringBuilder sb = new StringBuilder(svdImage.FileName);

                        IntPtr mH = CopyEnhMetaFile(hEmf, sb);
                        rc = !mH.Equals(IntPtr.Zero);
                        if (rc) DeleteEnhMetaFile(mH);
                    }

                    DeleteEnhMetaFile(hEmf);
                }

                return rc;
            }

            internal static bool PutEnhMetafileOnClipboard(IntPtr hWnd, Metafile mf)
            {
                bool bResult = false;

                IntPtr hEmf = mf.GetHenhmetafile();
                if (!(hEmf.Equals(new IntPtr(0))))
                {
                    IntPtr hEmfClipboard = CopyEnhMetaFile(hEmf, null);

                    if (!(hEmfClipboard.Equals(new IntPtr(0))))
                    {
                        if (OpenClipboard(hWnd))
                        {
                            if (EmptyClipboard())
                            {
                                IntPtr hRes = SetClipboardData(14 /*CF_ENHMETAFILE*/, hEmfClipboard);
                                bResult = hRes.Equals(hEmfClipboard);

                                CloseClipboard();
                            }
                        }
                    }

                    DeleteEnhMetaFile(hEmf);
                }

                return bResult;
            }
        }

        private void ClipboardCopyThread()
        {
            Clipboard.SetDataObject(this.GetImage(), true);
        }

        /// <summary>
        /// Get Image
        /// </summary>
        private Image GetImage()
        {
            Bitmap bitmap = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighSpeed;

                g.Clear(this.BackColor);

                m_drawList.Draw(g);
            }
            return bitmap;
        }

        /// <summary>
        /// Get print image
        /// </summary>
        private PrintDocument GetPrintImage()
        {
            // One document is kept, so that Page Setup's settings reach the later print.
            if (m_PrintDocument == null)
            {
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
                m_PrintDocument = pd;
            }
            return m_PrintDocument;
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            Image image = this.GetImage();

            //（image.Width / image.Height）>（e.MarginBounds.Width/e.MarginBounds.Height）
            //means chart's width/image's width > chart's height/image's height
            //So we solve the problem that when it is bigger Components can't be scale down

            int x = e.MarginBounds.X;
            int y = e.MarginBounds.Y;
            int width = image.Width;
            int height = image.Height;
            if (((float)image.Width / e.MarginBounds.Width) > ((float)image.Height / e.MarginBounds.Height))
            {
                width = e.MarginBounds.Width;
                height = image.Height * e.MarginBounds.Width / image.Width;
            }
            else
            {
                height = e.MarginBounds.Height;
                width = image.Width * e.MarginBounds.Height / image.Height;
            }

            Rectangle dis = new Rectangle(x, y, width, height);
            e.Graphics.DrawImage(image, dis, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            image.Dispose();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.Init();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rect = e.ClipRectangle; //repaint area
            BufferedGraphicsContext gcontext = BufferedGraphicsManager.Current;
            BufferedGraphics bufg = gcontext.Allocate(e.Graphics, this.ClientRectangle); //whole control: under Mono the buffer starts at the area's corner
            Graphics g = bufg.Graphics;

            g.SmoothingMode = SmoothingMode.HighQuality;
            g.PixelOffsetMode = PixelOffsetMode.HighSpeed;

            g.Clear(this.BackColor);

            m_drawList.Draw(g, rect);

            bufg.Render(e.Graphics);

            g.Dispose();
            bufg.Dispose();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (m_drawList != null)
            {
                int width = this.Width;
                int heigth = this.Height;
                if (this.Height == 0)
                {
                    heigth = 600;
                }
                if (this.Width == 0)
                {
                    width = 600;
                }

                m_drawList.ResizeControls(width, heigth);

                this.Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            m_StartPoint = e.Location;

            m_drawList.SelectedOne();

            if (m_isEnableEdit)
            {
                m_curDraw = m_drawList.GetNear(e.X, e.Y, ref m_id);
                if (m_curDraw != null)
                {
                    m_drawList.SelectedOne(e.X, e.Y);
                    m_curBound = m_curDraw.GetBound();
                }
            }
            else
            {
                m_curDraw = null;
            }

            if (m_ChangStyle != null)
            {
                m_ChangStyle.RefreshView();
            }

            this.Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int find = -1;
            if (m_isEnableEdit)
            {
                if (m_drawList.GetNear(e.X, e.Y, ref find) != null)
                {
                    DrawBase tempDraw = m_drawList.GetNear(e.X, e.Y, ref find);
                    if (tempDraw.ToString().Contains(DrawObjType.LegendObj.ToString()))
                    {
                        this.Cursor = Cursors.SizeAll;
                    }
                    else if (tempDraw.ToString().Contains(DrawObjType.BackgroundObj.ToString()))
                    {
                        this.Cursor = Cursors.SizeAll;
                    }
                    else
                    {
                        this.Cursor = Cursors.Hand;
                    }
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                this.Cursor = Cursors.Default;
            }

            if (m_isShowPointValue)
            {
                DrawBase draw = m_drawList.GetNear(e.X, e.Y, ref find);
                if (draw != null)
                {
                    toolTip1.SetToolTip(this, draw.TopText);
                    toolTip1.Active = true;
                }
                else
                {
                    toolTip1.Active = false;
                }
            }
            else
            {
                toolTip1.Active = false;
            }

            if (this.Capture && m_isEnableEdit)
            {
                if (m_curDraw != null)
                {
                    MoveObj(e);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Delete && m_isEnableEdit)
            {
                if (m_curDraw != null)
                {
                    deleteObj();
                }
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        #region Event

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            copy();
        }

        private void saveImageAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveImage();
        }

        private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PageSetup();
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintImage();
        }

        private void showToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (showToolStripMenuItem.Checked)
            {
                m_isShowPointValue = true;
            }
            else
            {
                m_isShowPointValue = false;
            }
        }

        private void enableEditToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (enableEditToolStripMenuItem.Checked)
            {
                m_isEnableEdit = true;

                settingToolStripMenuItem.Enabled = true;
                repaintToolStripMenuItem.Enabled = true;
            }
            else
            {
                m_isEnableEdit = false;

                settingToolStripMenuItem.Enabled = false;
                repaintToolStripMenuItem.Enabled = false;

                m_drawList.SelectedOne();
            }
        }

        private void settingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_isEnableEdit)
            {
                if ((this.FindForm()) != null)
                {
                    m_ChangStyle = new FormChangStyle(this);
                    m_ChangStyle.Show(this.FindForm());
                }
            }
        }

        private void repaintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Init();
            InitObjs();
        }
        #endregion

        #region Code Generated by the Designer -- Do Not Edit

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.showToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.repaintToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{
            this.copyToolStripMenuItem, this.saveImageAsToolStripMenuItem, this.pageSetupToolStripMenuItem, 
            this.printToolStripMenuItem, this.toolStripSeparator1, this.showToolStripMenuItem, 
            this.enableEditToolStripMenuItem, this.settingToolStripMenuItem, this.repaintToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(173, 208);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // saveImageAsToolStripMenuItem
            // 
            this.saveImageAsToolStripMenuItem.Name = "saveImageAsToolStripMenuItem";
            this.saveImageAsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.saveImageAsToolStripMenuItem.Text = "Save Image As...";
            this.saveImageAsToolStripMenuItem.Click += new System.EventHandler(this.saveImageAsToolStripMenuItem_Click);
            // 
            // pageSetupToolStripMenuItem
            // 
            this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            this.pageSetupToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.pageSetupToolStripMenuItem.Text = "Page Setup...";
            this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.pageSetupToolStripMenuItem_Click);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.printToolStripMenuItem.Text = "Print...";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(169, 6);
            // 
            // showToolStripMenuItem
            // 
            this.showToolStripMenuItem.CheckOnClick = true;
            this.showToolStripMenuItem.Name = "showToolStripMenuItem";
            this.showToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.showToolStripMenuItem.Text = "Show Point Values";
            this.showToolStripMenuItem.CheckedChanged += new System.EventHandler(this.showToolStripMenuItem_CheckedChanged);
            // 
            // enableEditToolStripMenuItem
            // 
            this.enableEditToolStripMenuItem.CheckOnClick = true;
            this.enableEditToolStripMenuItem.Name = "enableEditToolStripMenuItem";
            this.enableEditToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.enableEditToolStripMenuItem.Text = "Edit";
            this.enableEditToolStripMenuItem.CheckedChanged += new System.EventHandler(this.enableEditToolStripMenuItem_CheckedChanged);
            // 
            // settingToolStripMenuItem
            // 
            this.settingToolStripMenuItem.Enabled = false;
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            this.settingToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.settingToolStripMenuItem.Text = "Changing Styles";
            this.settingToolStripMenuItem.Click += new System.EventHandler(this.settingToolStripMenuItem_Click);
            // 
            // repaintToolStripMenuItem
            // 
            this.repaintToolStripMenuItem.Enabled = false;
            this.repaintToolStripMenuItem.Name = "repaintToolStripMenuItem";
            this.repaintToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.repaintToolStripMenuItem.Text = "Repaint";
            this.repaintToolStripMenuItem.Click += new System.EventHandler(this.repaintToolStripMenuItem_Click);
            // 
            // TorraVanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Font = new System.Drawing.Font("Arial", 9F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "TorraVanControl";
            this.Size = new System.Drawing.Size(581, 474);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
