/*
 * Stores five parameters for a processing step and moves them to and from a plain-text parameter
 * file. The constructor fills the defaults. Read then overwrites, in a fixed order, as many values
 * as the file supplies. Save writes a header line and one "value label" line per parameter, so the
 * value is the first field that Read takes from each data line. The threshold and step queries
 * ignore their method argument and return fixed values.
 */
using System;
using System.Text;
using System.IO;

namespace PELVAZO
{
    public class BINPar:ParBase
    {
        public double missingRate;
        public double pValues;
        public int anchorInfo;
        public int missingMarkers;
        public int deleteMethod;

        public BINPar()
        {
            GetDefault();
        }
        //读参数
        public override void Read()
        {
            if (File.Exists(this.inputFilePARPathAbs))
            {
                string[] datalist = File.ReadAllLines(this.inputFilePARPathAbs);
                int pCount = 0;
                char[] splitchar = { ' ', '\t', '\r', '\n' };
                for (int i = 0; i < datalist.Length; i++)
                {
                    // The split runs before the skip test, but the empty array from a blank line
                    // is never indexed because the test below rejects that line first.
                    string[] fields = datalist[i].Split(splitchar, StringSplitOptions.RemoveEmptyEntries);
                    // Lines starting with "!" and empty or blank lines are skipped, so only data
                    // lines advance pCount.
                    if (datalist[i].IndexOf("!") != 0 && datalist[i].Trim() != string.Empty)
                    {
                        if (pCount == 0)
                        {
                            this.missingRate = Convert.ToDouble(fields[0]);
                        }
                        if (pCount == 1)
                        {
                            this.pValues = Convert.ToDouble(fields[0]);
                        }
                        if (pCount == 2)
                        {
                            // Convert.ToInt16 limits these integer fields to -32768..32767, and
                            // values outside that range throw OverflowException.
                            this.anchorInfo = Convert.ToInt16(fields[0]);
                        }
                        if (pCount == 3)
                        {
                            this.missingMarkers = Convert.ToInt16(fields[0]);
                        }
                        if (pCount == 4)
                        {
                            this.deleteMethod = Convert.ToInt16(fields[0]);
                        }
                        pCount++;
                    }
                }
            }
        }
        //保存参数
        public override void Save()
        {
            // Nothing is written unless IsExists returns true for the path. The file is then
            // overwritten, not appended.
            if (IsExists(this.inputFilePARPathAbs))
            {
                StreamWriter writer = new StreamWriter(this.inputFilePARPathAbs, false, Encoding.Default);//打开文件
                string space = " ";
                writer.WriteLine(PELVAZO.Src.Module.BIN.BIN.Par_head);
                // PadRight(10) left-aligns each value in a 10-character column before its label.
                // For example, 100.0 prints as "100" followed by seven spaces.
                writer.WriteLine(this.missingRate.ToString().PadRight(10) + space + PELVAZO.Src.Module.BIN.BIN.Par_missingRate);
                writer.WriteLine(this.pValues.ToString().PadRight(10) + space + PELVAZO.Src.Module.BIN.BIN.Par_pValues);
                writer.WriteLine(this.anchorInfo.ToString().PadRight(10) + space + PELVAZO.Src.Module.BIN.BIN.Par_anchorInfo);
                writer.WriteLine(this.missingMarkers.ToString().PadRight(10) + space + PELVAZO.Src.Module.BIN.BIN.Par_missingMarkers);
                writer.WriteLine(this.deleteMethod.ToString().PadRight(10) + space + PELVAZO.Src.Module.BIN.BIN.Par_deleteMethod);
                writer.Close();//关闭文件
                writer.Dispose();
            }
        }
        /// <summary>
        /// The defaults are missingRate 100.0, pValues 0.0, anchorInfo 0, missingMarkers 0 and
        /// deleteMethod 1.
        /// </summary>
        public override void GetDefault()
        {
            this.missingRate = 100.0;
            this.pValues = 0.0;
            this.anchorInfo = 0;
            this.missingMarkers = 0;
            this.deleteMethod = 1;
        }

        /// <summary>
        /// Whatever method name is passed, this class reports no threshold, and GetThreshold and
        /// GetStep both return -1.0.
        /// </summary>
        public override bool IsThreshold(string method)
        {
            return false;
        }
        public override double GetThreshold(string method)
        {
            return -1.0;
        }
        public override double GetStep(string method)
        {
            return -1.0;
        }
    }
}
