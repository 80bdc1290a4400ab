/*
 * Reads and writes a text parameter file of grouping, ordering, rippling and output settings for
 * the SkelMap linkage map module, keeping each setting in a public field. The constructor fills
 * the fields with defaults through GetDefault, so a later Read only overwrites what the file
 * supplies. Read matches data lines to fields purely by their position. Save writes the same
 * sequence of data lines, with a header line from PLM before each section, so Read and Save must
 * list the settings in the same order. The threshold and step queries from ParBase are answered
 * with fixed values.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PELVAZO.Src.Module.PLM;

namespace PELVAZO
{
    /// <summary>
    /// SkelMap连锁遗传图谱参数数据访问操作类
    /// </summary>
    public class PLMPar:ParBase
    {
        /// <summary>
        /// Selects the grouping method as 1, 2 or 3, matching the three grouping lines in the file,
        /// where the chosen line carries a 1 in its first column.
        /// </summary>
        public int groupingMethod;

        /// <summary>
        /// Settings used by grouping method 1. The three thresholds are parsed and written with the
        /// current culture's number format.
        /// </summary>
        public int byThresholdDataType;
        public double valueOfThresholdLOD;
        public double valueOfThresholdREC;
        public double valueOfThresholdDIS;
    
        public int byGroupDataType;
        public int groupNumber;

        /// <summary>
        /// Selects the ordering method from 1 to 4, matching the four ordering lines in the same
        /// order. The fields below hold the data type and options for each method.
        /// </summary>
        public int orderingMethod;

        public int seriationDataType;

        public int kOptimalityDataType;
        public int initialOrder;
        public int nearestNeighboringNumber;
        public int improvementAlgorithm;

        public int anchorOrderDataType;

        /// <summary>
        /// The two rippling settings each occupy a data line of their own, holding a single value.
        /// </summary>
        public int windowSize;
        public int rippleCriteria;

        /// <summary>
        /// Output switches, stored in the file as integers and converted with intBool and boolInt.
        /// </summary>
        public bool isLODmatrix;
        public bool isRecombination;
        public bool isDistancematrix;
        public bool isInputFiles;

        #region 公共函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public PLMPar()
        {
            // Defaults are loaded first, so any setting missing from the file, or never selected
            // by a flag, keeps its default value.
            GetDefault();
        }
        #endregion

        /// <summary>
        /// 读数据
        /// </summary>
        public override void Read()
        {
            // A missing file leaves every field at its current value. Nothing is reported to the
            // caller.
            if (!File.Exists(this.inputFilePARPathAbs)) return; 

            string[] sp = File.ReadAllLines(this.inputFilePARPathAbs);

            int line = 0;
            // ReadAllLines already strips line breaks, so in practice only spaces and tabs split
            // tokens.
            char[] charArrPARSep = new char[] { ' ', '\t' ,'\r', '\n'};
            for (int i = 0; i < sp.Length; i++)
            {
                // Splitting happens before the filter below, so comment and blank lines are split
                // too and then discarded.
                string[] sL = sp[i].Split(charArrPARSep, StringSplitOptions.RemoveEmptyEntries);
                // Only lines that are not blank and do not start with "!" count as data. They are
                // matched to fields purely by position in line, so one extra or missing data line
                // shifts every later field.
                if (sp[i].IndexOf("!") != 0 && sp[i].Trim() != (string.Empty))
                {
                    if (line == 0)
                    {
                        if (Convert.ToInt16(sL[0]) == 1) 
                        { 
                            this.groupingMethod = 1;
                        }
                        this.byThresholdDataType = Convert.ToInt16(sL[1]);
                        this.valueOfThresholdLOD = Convert.ToDouble(sL[2]);
                        this.valueOfThresholdREC = Convert.ToDouble(sL[3]);
                        this.valueOfThresholdDIS = Convert.ToDouble(sL[4]);
                    }
                    if (line == 1)
                    {
                        if (Convert.ToInt16(sL[0]) == 1) { this.groupingMethod = 2; }
                        this.byGroupDataType = Convert.ToInt16(sL[1]);
                        this.groupNumber = Convert.ToInt16(sL[2]);                      
                    }
                    if (line == 2)
                    {
                        if (Convert.ToInt16(sL[0]) == 1) { this.groupingMethod = 3; }
                    }
                    if (line == 3)//Seriation
                    {
                        if (Convert.ToInt16(sL[0]) == 1) { this.orderingMethod = 1; }
                        this.seriationDataType = Convert.ToInt16(sL[1]);
                    }
                    if (line == 4)//kOptimality
                    {
                        if (Convert.ToInt16(sL[0]) == 1) { this.orderingMethod = 2; }
                        this.kOptimalityDataType = Convert.ToInt16(sL[1]);
                        this.initialOrder = Convert.ToInt16(sL[2]);
                        this.nearestNeighboringNumber = Convert.ToInt16(sL[3]);
                        this.improvementAlgorithm = Convert.ToInt16(sL[4]);
                    }
                    if (line == 5)
                    {
                        if (Convert.ToInt16(sL[0]) == 1) { this.orderingMethod = 3; }
                        this.anchorOrderDataType = Convert.ToInt16(sL[1]);
                    }
                    if (line == 6)
                    {
                        if (Convert.ToInt16(sL[0]) == 1) { this.orderingMethod = 4; }
                    }
                    if (line == 7)
                    {
                        this.windowSize = Convert.ToInt16(sL[0]);
                    }
                    if (line == 8)
                    {
                        this.rippleCriteria = Convert.ToInt16(sL[0]);
                    }

                    if (line == 9)
                    {
                        this.isLODmatrix = intBool(Convert.ToInt16(sL[0]));
                    }
                    if (line == 10)
                    {
                        this.isRecombination = intBool(Convert.ToInt16(sL[0]));
                    }
                    if (line == 11)
                    {
                        this.isDistancematrix = intBool(Convert.ToInt16(sL[0]));
                    }
                    if (line == 12)
                    {
                        this.isInputFiles = intBool(Convert.ToInt16(sL[0]));
                    }
                    // Only data lines advance the counter, and any data lines after the thirteenth
                    // are ignored.
                    line++;
                }
            }
        }

        /// <summary>
        /// 保存到参数文件
        /// </summary>
        public override void Save()
        {
            // Save returns without writing when IsExists reports false for the path.
            if (!IsExists(this.inputFilePARPathAbs)) return;    //文件不存在

            int isByThreshold = 0;
            int isByGroup = 0;
            int isByAnchor = 0;
            // At most one grouping flag becomes 1. A groupingMethod outside 1 to 3 writes all
            // three flags as 0, and Read would then keep the previous method.
            if (this.groupingMethod == 1) { isByThreshold = 1; }
            if (this.groupingMethod == 2) { isByGroup = 1; }
            if (this.groupingMethod == 3) { isByAnchor = 1; }

            int isSeriation = 0;
            int isKOptimality = 0;
            int isAnchorOrder = 0;
            int isInputOrder = 0;
            // Same one-hot encoding for the four ordering lines. An orderingMethod outside 1 to 4
            // writes all four flags as 0.
            if (this.orderingMethod == 1) { isSeriation = 1; }
            if (this.orderingMethod == 2) { isKOptimality = 1; }
            if (this.orderingMethod == 3) { isAnchorOrder = 1; }
            if (this.orderingMethod == 4) { isInputOrder = 1; }

            // Passing false overwrites the whole file rather than appending, using the system
            // default ANSI encoding.
            StreamWriter sw = new StreamWriter(this.inputFilePARPathAbs, false, Encoding.Default);
            // Each value is right-aligned in a 10-character column, and empty columns are filled
            // with this pad. This keeps the trailing label in the sixth column: a threshold line
            // with values 1, 2, 3, 0.3 and 50 fills five columns plus one pad. PadLeft never
            // truncates, so a wider value shifts the label, which Read tolerates because it splits
            // on whitespace.
            string pad = string.Empty.PadLeft(10, ' ');//空格间隔            

            // The header lines are written between the sections. Read skips them only if they are
            // blank or begin with "!", otherwise the data line positions it counts would shift.
            sw.WriteLine( PLM.Par_headGrouping);//组分析方法的选择（一行）
            //方法一（1行）
            sw.WriteLine(isByThreshold.ToString().PadLeft(10, ' ')
                + this.byThresholdDataType.ToString().PadLeft(10, ' ')
                + this.valueOfThresholdLOD.ToString().PadLeft(10, ' ')
                + this.valueOfThresholdREC.ToString().PadLeft(10, ' ')
                + this.valueOfThresholdDIS.ToString().PadLeft(10, ' ')
                + pad + PLM.Par_isByThreshold);
            //方法二（1行）          
            sw.WriteLine(isByGroup.ToString().PadLeft(10, ' ')
                + this.byGroupDataType.ToString().PadLeft(10, ' ')
                + this.groupNumber.ToString().PadLeft(10,' ')
                + pad + pad + pad +PLM.Par_isByGroupNo);           
            //方法三（1行）           
            sw.WriteLine(isByAnchor.ToString().PadLeft(10, ' ')           
                +pad+pad+pad+pad+pad + PLM.Par_isByAnchor);

            sw.WriteLine(PLM.Par_headOrdering);//标准查测序方法的选择（一行）
            //Seriation（一行）
            sw.WriteLine(isSeriation.ToString().PadLeft(10, ' ')
                + this.seriationDataType.ToString().PadLeft(10, ' ')
                + pad + pad + pad + pad + PLM.Par_isSeriation);
            //k-Optimality（一行）
            sw.WriteLine(isKOptimality.ToString().PadLeft(10, ' ')
                + this.kOptimalityDataType.ToString().PadLeft(10, ' ')
                + this.initialOrder.ToString().PadLeft(10, ' ')
                + this.nearestNeighboringNumber.ToString().PadLeft(10, ' ')
                + this.improvementAlgorithm.ToString().PadLeft(10, ' ')
                + pad + PLM.Par_iskOptimality);
            //AnchorOrder（一行）
            sw.WriteLine(isAnchorOrder.ToString().PadLeft(10, ' ')
                + this.anchorOrderDataType.ToString().PadLeft(10, ' ')
                + pad + pad + pad + pad + PLM.Par_isAnchorOrder);
            //Input（一行）
            sw.WriteLine(isInputOrder.ToString().PadLeft(10, ' ')
                + pad + pad + pad + pad + pad + PLM.Par_isInputOrder);

            sw.WriteLine(PLM.Par_headRippling);//转排序（一行）
            //Rippling（两行）
            sw.WriteLine(this.windowSize.ToString().PadLeft(10, ' ')
                + pad + pad + pad + pad + pad + PLM.Par_windowSize);
            sw.WriteLine(this.rippleCriteria.ToString().PadLeft(10, ' ')
                + pad + pad + pad + pad + pad + PLM.Par_criterion);

            sw.WriteLine(PLM.Par_headOutput);//输出（一行）
            sw.WriteLine(boolInt(this.isLODmatrix).ToString().PadLeft(10, ' ')
                + pad + pad + pad + pad + pad + PLM.Par_isLODmatrit);
            sw.WriteLine(boolInt(this.isRecombination).ToString().PadLeft(10, ' ')
                + pad + pad + pad + pad + pad + PLM.Par_isRecombinationmatrix);
            sw.WriteLine(boolInt(this.isDistancematrix).ToString().PadLeft(10, ' ')
                + pad + pad + pad + pad + pad + PLM.Par_isPairwiseDistance);
            sw.WriteLine(boolInt(this.isInputFiles).ToString().PadLeft(10, ' ')
                + pad + pad + pad + pad + pad + PLM.Par_isInputFiles);

            // Close flushes the buffered text to disk. Until this point the file may be only
            // partly written.
            sw.Close();
            sw.Dispose();
        }

        /// <summary>
        /// 取得默认参数
        /// </summary>
        public override void GetDefault()
        {
            // The defaults are threshold grouping (method 1) and k-optimality ordering (method 2),
            // with only the input files switch turned on among the outputs.
            groupingMethod = 1;
            byThresholdDataType = 2;
            valueOfThresholdLOD = 3;
            valueOfThresholdREC = 0.3;
            valueOfThresholdDIS = 50;
            byGroupDataType = 2;
            groupNumber = 1;
            orderingMethod = 2;
            seriationDataType = 2;
            kOptimalityDataType = 2;
            initialOrder = 1;
            nearestNeighboringNumber = 10;
            improvementAlgorithm = 3;
            anchorOrderDataType = 2;

            windowSize = 5;
            rippleCriteria = 2;
            
            isLODmatrix = false;
            isRecombination = false;
            isDistancematrix = false;
            isInputFiles = true;
        }

        /// <summary>
        /// 不需要阈值
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        public override bool IsThreshold(string method)
        {
            // Returns false whatever method is passed. The method argument is ignored.
            return false;
        }

        /// <summary>
        /// 不需要阈值
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        public override double GetThreshold(string method)
        {
            // Returns -1 for every method, so callers receive no threshold from this module.
            return -1;
        }

        /// <summary>
        /// 不需要步长
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        public override double GetStep(string method)
        {
            // Returns -1 for every method, just as GetThreshold does.
            return -1;
        }
    }
}
