/*
 * Reads three tabular result files into row lists and keeps the data ranges the plots need. Read
 * calls GetFRQ, GetQQP and GetPCA in turn on paths from GetResultPath. A missing file, or one with
 * at most one line, is skipped silently. A row that fails to parse shows its line number and ends
 * that file's reading, keeping rows already added. GetSetting lists the distinct keys for
 * selection, and the GetPoint and GetSize methods look rows up again by those keys to give one
 * chart's points and bounds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace PELVAZO
{
    public class FiguresAOV : FiguresBase
    {
        public List<AOVLineFRQ> frq;
        public List<AOVLineQQP> qqp;
        public List<AOVLinePCA> pca;

        /// <summary>
        /// Running bounds over every point parsed, across all rows of a file; these are filled
        /// during Read, while the GetSize methods build fresh AOVSize values instead.
        /// </summary>
        public AOVSize frqSize;
        public AOVSize qqpSize;
        public AOVSize pcaSizegge;
        public AOVSize pcaSizeammi;

        public FiguresAOV()
            : base()
        {
            this.frq = new List<AOVLineFRQ>();
            this.qqp = new List<AOVLineQQP>();
            this.pca = new List<AOVLinePCA>();

            this.frqSize = new AOVSize();
            this.qqpSize = new AOVSize();
            this.pcaSizegge = new AOVSize();
            this.pcaSizeammi = new AOVSize();
        }

        public override void Read()
        {
            this.GetFRQ(this.GetResultPath("frq"));
            this.GetQQP(this.GetResultPath("qqp"));
            this.GetPCA(this.GetResultPath("pca"));
        }
        private void GetFRQ(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("GB2312"));
            if (lines.Length <= 1)
            {
                return;
            }
            for (int i = 2; i < lines.Length; i++)
            {
                if (i % 2 == 0)
                {
                    try
                    {
                        string[] lineX = lines[i - 1].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        string[] lineY = lines[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        AOVLineFRQ line = new AOVLineFRQ();
                        line.trait = lineY[0];
                        line.environment = lineY[1];
                        line.block = lineY[2];
                        // Values start at field 4, so field 3 of each line is skipped; the x line
                        // is indexed with the y line's positions, so an x line shorter than its y
                        // line throws and ends the read.
                        for (int j = 4; j < lineY.Length; j++)
                        {
                            AOVPoint pt = new AOVPoint();
                            pt.x = Convert.ToDouble(lineX[j]);
                            pt.y = Convert.ToDouble(lineY[j]);
                            line.data.Add(pt);
                            // Each point widens frqSize, which is the range across all FRQ rows
                            // rather than this row alone.
                            this.frqSize.xMin = Math.Min(this.frqSize.xMin, pt.x);
                            this.frqSize.xMax = Math.Max(this.frqSize.xMax, pt.x);
                            this.frqSize.yMin = Math.Min(this.frqSize.yMin, pt.y);
                            this.frqSize.yMax = Math.Max(this.frqSize.yMax, pt.y);
                        }
                        this.frq.Add(line);
                    }
                    catch
                    {
                        // Any index or parse error lands here; the message shows i + 1, the
                        // one-based number of the y line, and break stops the whole file, so later
                        // pairs are not read.
                        MessageBox.Show("Results file read error! Line:" + (i + 1).ToString());
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same line pairing as GetFRQ, but each y line holds only trait and environment
        /// before its values, which start at field 3; bounds go to qqpSize.
        /// </summary>
        private void GetQQP(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("GB2312"));
            if (lines.Length <= 1)
            {
                return;
            }
            for (int i = 2; i < lines.Length; i++)
            {
                if (i % 2 == 0)
                {
                    try
                    {
                        string[] lineY = lines[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        string[] lineX = lines[i - 1].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        AOVLineQQP line = new AOVLineQQP();
                        line.trait = lineY[0];
                        line.environment = lineY[1];
                        for (int j = 3; j < lineY.Length; j++)
                        {
                            AOVPoint pt = new AOVPoint();
                            pt.x = Convert.ToDouble(lineX[j]);
                            pt.y = Convert.ToDouble(lineY[j]);
                            line.data.Add(pt);
                            this.qqpSize.xMin = Math.Min(this.qqpSize.xMin, pt.x);
                            this.qqpSize.xMax = Math.Max(this.qqpSize.xMax, pt.x);
                            this.qqpSize.yMin = Math.Min(this.qqpSize.yMin, pt.y);
                            this.qqpSize.yMax = Math.Max(this.qqpSize.yMax, pt.y);
                        }
                        this.qqp.Add(line);
                    }
                    catch
                    {
                        MessageBox.Show("Results file read error! Line:" + (i + 1).ToString());
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Every line from index 1 is a row on its own, and rows whose third field is "Score" are
        /// skipped. Fields 0 to 3 give trait, dataUsed, gtpOrEnv and name, and each row yields two
        /// points that share those labels.
        /// </summary>
        private void GetPCA(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("GB2312"));
            if (lines.Length <= 1)
            {
                return;
            }
            for (int i = 1; i < lines.Length; i++)
            {
                try
                {
                    string[] line = lines[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    // A line with fewer than three fields throws on this index and, like a parse
                    // failure, ends reading with a message.
                    if (line[2] != "Score")
                    {
                        AOVLinePCA l = new AOVLinePCA();
                        l.trait = line[0];
                        l.dataUsed = line[1];
                        l.gtpOrEnv = line[2];
                        l.name = line[3];
                        // The gge point is read from fields 5 and 6, and the ammi point from
                        // fields 4 and 5.
                        l.ggePoint.x = Convert.ToDouble(line[5]);
                        l.ggePoint.y = Convert.ToDouble(line[6]);
                        l.ammiPoint.x = Convert.ToDouble(line[4]);
                        l.ammiPoint.y = Convert.ToDouble(line[5]);
                        // Both points carry dataUsed as type and gtpOrEnv as id, so a point list
                        // returned by GetPointPCA still holds these labels.
                        l.ggePoint.type = line[1];
                        l.ammiPoint.type = line[1];
                        l.ggePoint.id = line[2];
                        l.ammiPoint.id = line[2];
                        l.ggePoint.name = line[3];
                        l.ammiPoint.name = line[3];
                        this.pca.Add(l);
                        // Both bound sets are widened for every row, whatever its dataUsed value,
                        // whereas GetSizePCA filters by it.
                        this.pcaSizegge.xMin = Math.Min(this.pcaSizegge.xMin, l.ggePoint.x);
                        this.pcaSizegge.xMax = Math.Max(this.pcaSizegge.xMax, l.ggePoint.x);
                        this.pcaSizegge.yMin = Math.Min(this.pcaSizegge.yMin, l.ggePoint.y);
                        this.pcaSizegge.yMax = Math.Max(this.pcaSizegge.yMax, l.ggePoint.y);
                        this.pcaSizeammi.xMin = Math.Min(this.pcaSizeammi.xMin, l.ammiPoint.x);
                        this.pcaSizeammi.xMax = Math.Max(this.pcaSizeammi.xMax, l.ammiPoint.x);
                        this.pcaSizeammi.yMin = Math.Min(this.pcaSizeammi.yMin, l.ammiPoint.y);
                        this.pcaSizeammi.yMax = Math.Max(this.pcaSizeammi.yMax, l.ammiPoint.y);
                    }
                }
                catch
                {
                    MessageBox.Show("Results file read error! Line:" + (i + 1).ToString());
                    break;
                }
            }
        }

        /// <summary>
        /// Collects the distinct key values of each list in first-seen order. It then seeds each
        /// selection list with one default built from the first trait, environment and block found.
        /// An empty list contributes nothing, so its selections stay empty.
        /// </summary>
        public AOVSetting GetSetting()
        {
            AOVSetting s = new AOVSetting();
            if (this.frq.Count > 0)
            {
                for (int i = 0; i < this.frq.Count; i++)
                {
                    string trait = this.frq[i].trait;
                    string environment = this.frq[i].environment;
                    string block = this.frq[i].block;
                    // Values are compared exactly here, so "Block1" and "block1" count as two
                    // blocks, even though GetSizeFRQ matches blocks ignoring case.
                    if (!s.traitsFRQ.Contains(trait))
                    {
                        s.traitsFRQ.Add(trait);
                    }
                    if (!s.environmentsFRQ.Contains(environment))
                    {
                        s.environmentsFRQ.Add(environment);
                    }
                    if (!s.blocksFRQ.Contains(block))
                    {
                        s.blocksFRQ.Add(block);
                    }
                }
                string selectionText = s.GetSelectionText(s.traitsFRQ[0], s.environmentsFRQ[0], s.blocksFRQ[0]);
                s.selectionsFRQ.Add(selectionText);
            }
            if (this.qqp.Count > 0)
            {
                for (int i = 0; i < this.qqp.Count; i++)
                {
                    string trait = this.qqp[i].trait;
                    string environment = this.qqp[i].environment;
                    if (!s.traitsQQP.Contains(trait))
                    {
                        s.traitsQQP.Add(trait);
                    }
                    if (!s.environmentsQQP.Contains(environment))
                    {
                        s.environmentsQQP.Add(environment);
                    }
                }
                // QQP rows have no block and PCA rows are selected by trait alone, so the missing
                // parts are passed as empty strings.
                string selectionText = s.GetSelectionText(s.traitsQQP[0], s.environmentsQQP[0], string.Empty);
                s.selectionsQQP.Add(selectionText);
            }
            if (this.pca.Count > 0)
            {
                for (int i = 0; i < this.pca.Count; i++)
                {
                    string trait = this.pca[i].trait;
                    string dataUsed = this.pca[i].dataUsed;
                    string gtpOrEnv = this.pca[i].gtpOrEnv;
                    if (!s.traitsPCA.Contains(trait))
                    {
                        s.traitsPCA.Add(trait);
                    }
                    if (!s.dataUseds.Contains(dataUsed))
                    {
                        s.dataUseds.Add(dataUsed);
                    }
                    if (!s.gtpOrEnvs.Contains(gtpOrEnv))
                    {
                        s.gtpOrEnvs.Add(gtpOrEnv);
                    }
                }
                string selectionText = s.GetSelectionText(s.traitsPCA[0], string.Empty, string.Empty);
                s.selectionsPCA.Add(selectionText);
            }
            return s;
        }
        /// <summary>
        /// Splits the selection text on single spaces and matches its first three pieces exactly
        /// against trait, environment and block; fewer than three pieces throws. The loop does not
        /// stop at a match, so the last matching row wins. The row's own data list is returned, so
        /// changes to it change the stored row, and no match gives a new empty list.
        /// </summary>
        public List<AOVPoint> GetPointFRQ(string text)
        {
            List<AOVPoint> points = new List<AOVPoint>();
            string[] texts = text.Split(new char[] { ' ' });
            for (int i = 0; i < this.frq.Count; i++)
            {
                if (this.frq[i].trait == texts[0] && this.frq[i].environment == texts[1] && this.frq[i].block == texts[2])
                {
                    points = this.frq[i].data;
                }
            }
            return points;
        }
        /// <summary>
        /// Matches the first two space-separated pieces against trait and environment, with the
        /// same last-match and shared-list behaviour as GetPointFRQ.
        /// </summary>
        public List<AOVPoint> GetPointQQP(string text)
        {
            List<AOVPoint> points = new List<AOVPoint>();
            string[] texts = text.Split(new char[] { ' ' });
            for (int i = 0; i < this.qqp.Count; i++)
            {
                if (this.qqp[i].trait == texts[0] && this.qqp[i].environment == texts[1])
                {
                    points = this.qqp[i].data;
                }
            }
            return points;
        }
        /// <summary>
        /// For each row of the trait, the gge point is added before the ammi point when both flags
        /// are set, so the list alternates between the two kinds; with neither flag set it is
        /// empty.
        /// </summary>
        public List<AOVPoint> GetPointPCA(string traitName, AOVSetting setting)
        {
            List<AOVPoint> points = new List<AOVPoint>();
            for (int i = 0; i < this.pca.Count; i++)
            {
                if (this.pca[i].trait == traitName)
                {
                    if (setting.isGGE)
                    {
                        points.Add(this.pca[i].ggePoint);
                    }
                    if (setting.isAMMI)
                    {
                        points.Add(this.pca[i].ammiPoint);
                    }
                }
            }
            return points;
        }
        /// <summary>
        /// Besides the bounds, fills xMiddle and yMiddle with the mean of the points: for (1, 2)
        /// and (3, 6) they are 2 and 4. With an empty list both sums are 0 and the division gives
        /// NaN.
        /// </summary>
        public AOVSize GetSize(List<AOVPoint> data)
        {
            AOVSize s = new AOVSize();
            double xSum = 0;
            double ySum = 0;
            for (int i = 0; i < data.Count; i++)
            {
                s.xMin = Math.Min(s.xMin, data[i].x);
                s.xMax = Math.Max(s.xMax, data[i].x);
                s.yMin = Math.Min(s.yMin, data[i].y);
                s.yMax = Math.Max(s.yMax, data[i].y);
                xSum += data[i].x;
                ySum += data[i].y;
            }
            s.xMiddle = xSum / data.Count;
            s.yMiddle = ySum / data.Count;
            return s;
        }
        /// <summary>
        /// Gives one box covering every selected row, so several selections share a scale. Trait
        /// and environment must match exactly, while the block is trimmed and compared ignoring
        /// case.
        /// </summary>
        public AOVSize GetSizeFRQ(AOVSetting setting)
        {
            AOVSize s = new AOVSize();
            for (int j = 0; j < setting.selectionsFRQ.Count; j++)
            {
                string[] texts = setting.selectionsFRQ[j].Split(new char[] { ' ' });
                for (int i = 0; i < this.frq.Count; i++)
                {
                    if (this.frq[i].trait == texts[0] && this.frq[i].environment == texts[1] && this.frq[i].block.Trim().ToLower() == texts[2].Trim().ToLower())
                    {
                        for (int k = 0; k < this.frq[i].data.Count; k++)
                        {
                            s.xMin = Math.Min(s.xMin, this.frq[i].data[k].x);
                            s.xMax = Math.Max(s.xMax, this.frq[i].data[k].x);
                            s.yMin = Math.Min(s.yMin, this.frq[i].data[k].y);
                            s.yMax = Math.Max(s.yMax, this.frq[i].data[k].y);
                        }
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// A row counts when its trait and environment, joined by one space, equal a whole
        /// selection string.
        /// </summary>
        public AOVSize GetSizeQQP(AOVSetting setting)
        {
            AOVSize s = new AOVSize();
            for (int i = 0; i < this.qqp.Count; i++)
            {
                if (setting.selectionsQQP.Contains(this.qqp[i].trait + " " + this.qqp[i].environment))
                {
                    for (int j = 0; j < this.qqp[i].data.Count; j++)
                    {
                        s.xMin = Math.Min(s.xMin, this.qqp[i].data[j].x);
                        s.xMax = Math.Max(s.xMax, this.qqp[i].data[j].x);
                        s.yMin = Math.Min(s.yMin, this.qqp[i].data[j].y);
                        s.yMax = Math.Max(s.yMax, this.qqp[i].data[j].y);
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// Only rows whose dataUsed equals the argument count; the value "GGE" reads the gge
        /// points, and any other value reads the ammi points.
        /// </summary>
        public AOVSize GetSizePCA(AOVSetting setting, string dataUsed)
        {
            AOVSize s = new AOVSize();
            for (int i = 0; i < this.pca.Count; i++)
            {
                if (this.pca[i].dataUsed == dataUsed)
                {
                    if (dataUsed == "GGE")
                    {
                        s.xMin = Math.Min(s.xMin, this.pca[i].ggePoint.x);
                        s.xMax = Math.Max(s.xMax, this.pca[i].ggePoint.x);
                        s.yMin = Math.Min(s.yMin, this.pca[i].ggePoint.y);
                        s.yMax = Math.Max(s.yMax, this.pca[i].ggePoint.y);
                    }
                    else
                    {
                        s.xMin = Math.Min(s.xMin, this.pca[i].ammiPoint.x);
                        s.xMax = Math.Max(s.xMax, this.pca[i].ammiPoint.x);
                        s.yMin = Math.Min(s.yMin, this.pca[i].ammiPoint.y);
                        s.yMax = Math.Max(s.yMax, this.pca[i].ammiPoint.y);
                    }
                }
            }
            return s;
        }
    }
}
