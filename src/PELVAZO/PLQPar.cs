/*
 * Holds the QTL scan settings of a PLQ parameter file: the constructor loads defaults, Read
 * overwrites them from the file and Save writes them back. Read takes values by their order among
 * data lines, and Save writes three blocks in that same order, each a "!" head line followed by
 * indicator, step and threshold, so a saved file reads back into the same fields. The Get methods
 * look a value up by method name.
 */
using System;
using System.IO;
using System.Text;
using PELVAZO.Src.Module.PLQ;

namespace PELVAZO
{
    /// <summary>
    /// QTL mapping parameters of a PLQ file: for SMA, IMADD and ICIMADD an indicator, a scanning
    /// step and a LOD threshold, read and saved by line position as PLMPar does.
    /// </summary>
    public class PLQPar : ParBase
    {
        public int numMarkers;
        public int populationSize;

        public bool SMAIndicator;
        public double SMAStep;
        public double SMAThreshold;
        public bool IMADDIndicator;
        public double IMADDStep;
        public double IMADDThreshold;
        public bool ICIMADDIndicator;
        public double ICIMADDStep;
        public double ICIMADDThreshold;

        /// <summary>
        /// numMarkers and populationSize are only stored here; the scan fields start from
        /// GetDefault.
        /// </summary>
        public PLQPar(int numMarkers, int populationSize)
        {
            this.numMarkers = numMarkers;
            this.populationSize = populationSize;
            GetDefault();
        }

        public override void Read()
        {
            // With no file, the fields keep what they held, which after construction are the
            // defaults.
            if (!File.Exists(this.inputFilePARPathAbs)) return;

            string[] sp = File.ReadAllLines(this.inputFilePARPathAbs);
            int line = 0;
            char[] charArrPARSep = new char[] { ' ', '\t', '\r', '\n' };
            for (int i = 0; i < sp.Length; i++)
            {
                // Lines with "!" in the first column and blank lines are skipped and do not
                // advance line.
                if (sp[i].IndexOf("!") != 0 && sp[i].Trim() != (string.Empty))
                {
                    // Only the first token is used, so the label Save writes after each value is
                    // ignored; e.g. "       2.5 LOD threshold" gives 2.5.
                    string[] sL = sp[i].Split(charArrPARSep, StringSplitOptions.RemoveEmptyEntries);
                    switch (line)
                    {
                        case 0: this.SMAIndicator = intBool(Convert.ToInt16(sL[0])); break;
                        case 1: this.SMAStep = Convert.ToDouble(sL[0]); break;
                        case 2: this.SMAThreshold = Convert.ToDouble(sL[0]); break;
                        case 3: this.IMADDIndicator = intBool(Convert.ToInt16(sL[0])); break;
                        case 4: this.IMADDStep = Convert.ToDouble(sL[0]); break;
                        case 5: this.IMADDThreshold = Convert.ToDouble(sL[0]); break;
                        case 6: this.ICIMADDIndicator = intBool(Convert.ToInt16(sL[0])); break;
                        case 7: this.ICIMADDStep = Convert.ToDouble(sL[0]); break;
                        case 8: this.ICIMADDThreshold = Convert.ToDouble(sL[0]); break;
                    }
                    // Data lines past the ninth are counted but change nothing; with fewer than
                    // nine, the later fields keep their values.
                    line++;
                }
            }
        }

        public override void Save()
        {
            if (!IsExists(this.inputFilePARPathAbs)) return;

            StreamWriter sw = new StreamWriter(this.inputFilePARPathAbs, false, Encoding.Default);
            WriteMethod(sw, PLQ.Par_headSMA, SMAIndicator, SMAStep, SMAThreshold);
            WriteMethod(sw, PLQ.Par_headIMADD, IMADDIndicator, IMADDStep, IMADDThreshold);
            WriteMethod(sw, PLQ.Par_headICIMADD, ICIMADDIndicator, ICIMADDStep, ICIMADDThreshold);
            sw.Close();
            sw.Dispose();
        }

        private void WriteMethod(StreamWriter sw, string head, bool indicator, double step, double threshold)
        {
            sw.WriteLine(head);
            // Values are right-aligned in ten characters before their label; indicators are
            // written through boolInt and read back with intBool.
            sw.WriteLine(boolInt(indicator).ToString().PadLeft(10, ' ') + " " + PLQ.Par_indicator);
            sw.WriteLine(step.ToString().PadLeft(10, ' ') + " " + PLQ.Par_step);
            sw.WriteLine(threshold.ToString().PadLeft(10, ' ') + " " + PLQ.Par_threshold);
        }

        public override void GetDefault()
        {
            SMAIndicator = true;
            SMAStep = 1.0;
            SMAThreshold = 2.5;
            IMADDIndicator = false;
            IMADDStep = 1.0;
            IMADDThreshold = 2.5;
            ICIMADDIndicator = true;
            ICIMADDStep = 1.0;
            ICIMADDThreshold = 2.5;
        }

        /// <summary>
        /// Names are matched case-sensitively; GetThreshold and GetStep return -1 for any other
        /// name.
        /// </summary>
        public override bool IsThreshold(string method)
        {
            return method == "SMA" || method == "IMADD" || method == "ICIMADD";
        }

        public override double GetThreshold(string method)
        {
            switch (method)
            {
                case "SMA": return SMAThreshold;
                case "IMADD": return IMADDThreshold;
                case "ICIMADD": return ICIMADDThreshold;
            }
            return -1;
        }

        public override double GetStep(string method)
        {
            switch (method)
            {
                case "SMA": return SMAStep;
                case "IMADD": return IMADDStep;
                case "ICIMADD": return ICIMADDStep;
            }
            return -1;
        }
    }
}
