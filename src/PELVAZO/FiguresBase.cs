/*
 * Serves as the base for figure readers: it holds the settings every subclass shares (paths, trait
 * and environment counts, separators, thresholds) and provides helpers that parse GB2312 text
 * result files into EPIRData grids and EPIQData locus pairs, build a fixed-column DataTable,
 * derive a result path and collect trait or environment names. Subclasses implement Read; the
 * helpers rely on traitNum, mappingOrSimulation and inputFileType being set first, since these
 * decide how many traits are scanned and which column layout is parsed. The file parsers treat the
 * first line as a header and swallow conversion errors, so malformed input yields fewer items or
 * zero cells rather than an exception.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PELVAZO
{
    /// <summary>
    /// 画图文件
    /// </summary>
    public abstract class FiguresBase
    {
        public string className = "FiguresBase";                        // 类名

        public string projectPath = string.Empty;                       // 项目路径
        public string inputFileType = string.Empty;                     // 输入文件类型
        public string fileName = string.Empty;                          // 输入文件名

        public string inputFilePARName = string.Empty;                  // 输入文件参数名
        public string methodName = string.Empty;                        // 作图方法名

        /// <summary>
        /// GetEPIQDataBIP treats 1 as the mapping layout with the trait id in column 0, and any
        /// other value as the simulation layout, which has an extra leading simulation column.
        /// </summary>
        public int mappingOrSimulation = 1;                             // 定位/模拟标识
        public int mappingPopulationType = 0;                           // 定位群体类型

        public bool isDominance = false;                                // 包含加性和显性

        public List<ChrData> linkage = new List<ChrData>();             // 连锁图数据

        /// <summary>
        /// Traits are numbered 1..traitNum in the loops of GetEPIRDataBIP, GetTraitName and
        /// GetTraitNameEPI; with 0 those loops run no times and return empty lists.
        /// </summary>
        public int traitNum = 0;                                        // 性状数
        public List<string> traitName;                                  // 性状名称

        /// <summary>
        /// Only GetEnvironmentName reads this, and only for the "csl" input type.
        /// </summary>
        public int environmentNum = 0;                                  // 环境数
        public List<string> environmentName;                            // 环境名称

        public List<string> familyName;                                 // 家系名称

        public double step = 1;                                         // 步长
        public bool isThreshold = false;                                // 是否显示显著水平线
        public double threshold = -1;                                   // 统计量显著性水平
        public double thresholdQTL = 2.5;                               // 统计量显著性水平

        public string inputPathAbs; 					                // 输入目录绝对路径
        public string inputfilePathAbs; 				                // 输入文件绝对路径
        public string inputFilePARPathAbs;                              // 输入参数文件绝对路径
        /// <summary>
        /// Used as the directory part by GetResultPath, joined with a backslash.
        /// </summary>
        public string inputFileResultsPathAbs;                          // 输出结果文件绝对路径
        /// <summary>
        /// Used with RemoveEmptyEntries, so runs of spaces, tabs, line breaks or '?' count as one
        /// break and no field can contain those characters.
        /// </summary>
        public char[] separator = { ' ', '\t', '\r', '\n', '?' };      // 分割符

        /// <summary>
        /// 对需要画图的文件进行读取
        /// </summary>
        public abstract void Read();

        /// <summary>
        /// 构造函数
        /// </summary>
        public FiguresBase()
        {
            // The name lists are created here so subclasses and callers can Add to them without
            // null checks.
            environmentName = new List<string>();
            familyName = new List<string>();
            traitName = new List<string>();
        }

        /// <summary>
        /// 获得结果文件路径
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns>结果文件路径</returns>
        public string GetResultPath(string type)
        {
            // Drops everything from the last '.' of fileName and appends the lower-cased type,
            // e.g. fileName "run.1.txt" with type "PNG" gives "<results dir>\run.1.png"; fileName
            // must contain a '.', since LastIndexOf returns -1 otherwise and Remove(-1) throws.
            return inputFileResultsPathAbs + "\\" + fileName.Remove(fileName.LastIndexOf('.')) + "." + type.ToLower();
        }

        /// <summary>
        /// 创建最终结果DataTable
        /// Create Final Results DataTable
        /// </summary>
        /// <param name="data">DataTable</param>
        public void GetDataTable(ref System.Data.DataTable data)
        {
            // 性状
            data.Columns.Add("TraitID", System.Type.GetType("System.Int32"));
            // Columns are appended to the caller's table, so call this once per table; adding a
            // name that already exists makes Columns.Add throw DuplicateNameException.
            // GetTraitName reads the trait id and name by position 0 and 1, which matches the
            // order set here.
            data.Columns.Add("TraitName", System.Type.GetType("System.String"));

            // 标记
            data.Columns.Add("MarkerID", System.Type.GetType("System.Int32"));
            data.Columns.Add("MarkerName", System.Type.GetType("System.String"));
            data.Columns.Add("Chromosome", System.Type.GetType("System.Int32"));
            data.Columns.Add("Position", System.Type.GetType("System.Double"));
            data.Columns.Add("LeftMarker", System.Type.GetType("System.String"));
            data.Columns.Add("RightMarker", System.Type.GetType("System.String"));

            // LOD
            data.Columns.Add("LOD", System.Type.GetType("System.String"));
            // The LOD values are kept as strings, not numbers, so sorting or comparing them in the
            // table is textual.
            data.Columns.Add("LODa", System.Type.GetType("System.String"));
            data.Columns.Add("LODae", System.Type.GetType("System.String"));

            // PVE
            data.Columns.Add("PVE", System.Type.GetType("System.String"));

            // 效应
            data.Columns.Add("EstA", System.Type.GetType("System.String"));
            data.Columns.Add("EstD", System.Type.GetType("System.String"));
            data.Columns.Add("FreqDiff", System.Type.GetType("System.String"));

            // 模拟次数
            data.Columns.Add("Simulation", System.Type.GetType("System.Int32"));

            // 环境
            data.Columns.Add("Environment", System.Type.GetType("System.Int32"));

            // 家系
            data.Columns.Add("Add1", System.Type.GetType("System.String"));
            // Eight generic string columns Add1..Add8 follow, grouped under the family heading.
            data.Columns.Add("Add2", System.Type.GetType("System.String"));
            data.Columns.Add("Add3", System.Type.GetType("System.String"));
            data.Columns.Add("Add4", System.Type.GetType("System.String"));
            data.Columns.Add("Add5", System.Type.GetType("System.String"));
            data.Columns.Add("Add6", System.Type.GetType("System.String"));
            data.Columns.Add("Add7", System.Type.GetType("System.String"));
            data.Columns.Add("Add8", System.Type.GetType("System.String"));

            data.Columns.Add("EffectF", System.Type.GetType("System.String"));
            data.Columns.Add("EffectM", System.Type.GetType("System.String"));
            data.Columns.Add("EffectFM", System.Type.GetType("System.String"));
        }

        /// <summary>
        /// 获得EPIRData,来源于BIP方法
        /// Get EPIRData From BIP
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>EPIRData</returns>
        public List<EPIRData> GetEPIRDataBIP(string path)
        {
            // Builds one EPIRData per trait id that parses fully; a missing file or a file with
            // only a header gives an empty list.
            List<EPIRData> epirData = new List<EPIRData>();
            if (File.Exists(path))
            {
                // Read as GB2312 so Chinese trait names decode; every line is loaded into memory
                // at once.
                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("GB2312"));
                if (lines.Length > 1)
                {
                    // Each trait rescans every line of the file, so the work grows with traitNum
                    // times the line count.
                    for (int traitIndex = 1; traitIndex <= traitNum; traitIndex++)
                    {
                        // 提取一条性状数据
                        List<string> linesRows = new List<string>();
                        for (int rowIndex = 1; rowIndex < lines.Length; rowIndex++)
                        {
                            try
                            {
                                // The trait id is read from the first 12 characters only, so the
                                // file must be fixed-width; e.g. "           2  Yield ..." gives "
                                // 2", which Convert.ToInt32 parses as 2 because surrounding spaces
                                // are allowed. Shorter lines make Remove throw, and those lines
                                // and non-numeric prefixes are skipped by the empty catch.
                                string linesRowString = lines[rowIndex].Remove(12);
                                if (Convert.ToInt32(linesRowString) == traitIndex)
                                {
                                    linesRows.Add(lines[rowIndex]);
                                }
                            }
                            catch
                            {
                            }
                        }
                        // One bad field in any row of this trait drops the whole trait, so the
                        // list can hold fewer than traitNum items and a list index need not equal
                        // traitID minus one. A trait with no rows still yields an item with empty
                        // arrays.
                        try
                        {
                            // Num of Row
                            int lineData = linesRows.Count;

                            // 一条性状数据内容
                            EPIRData item = new EPIRData();

                            // 赋值
                            item.traitID = traitIndex;
                            item.traitName = string.Empty;
                            item.lineData = lineData;
                            item.chromosomeID = new int[lineData];
                            item.position = new double[lineData];
                            // The grid is square, lineData by lineData: one row per locus of this
                            // trait, and each row's values fill the columns in file order.
                            item.data = new double[lineData, lineData];

                            // 循环读取每条数据
                            for (int rowIndex = 0; rowIndex < lineData; rowIndex++)
                            {
                                // 按“ ”分割
                                string[] eachData = linesRows[rowIndex].Split(separator, StringSplitOptions.RemoveEmptyEntries);

                                // 赋值
                                item.traitName = eachData[1];
                                item.chromosomeID[rowIndex] = Convert.ToInt32(eachData[2]);
                                item.position[rowIndex] = Convert.ToDouble(eachData[3]);

                                // Values start at column 4 after id, name, chromosome and
                                // position; a row with more than lineData values indexes past the
                                // grid, which throws and drops the trait.
                                for (int i = 0; i < eachData.Length - 4; i++)
                                {
                                    double d = Convert.ToDouble(eachData[i + 4]);

                                    // Rows are stored bottom-up: with lineData 3, file rows 0, 1,
                                    // 2 land in grid rows 2, 1, 0, while the column order is kept.
                                    item.data[lineData - 1 - rowIndex, i] = d;	// 倒序存储

                                    // The range widens with each value read, starting from the
                                    // item's initial dataMIN and dataMAX; cells never written stay
                                    // 0 and are not counted here.
                                    if (item.dataMIN > d)
                                    {
                                        item.dataMIN = d;
                                    }
                                    if (item.dataMAX < d)
                                    {
                                        item.dataMAX = d;
                                    }
                                }
                            }
                            epirData.Add(item);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return epirData;
        }

        /// <summary>
        /// 获得EPIRData,来源于MET方法
        /// Get EPIRData From MET
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>EPIRData</returns>
        public List<EPIRData> GetEPIRDataMET(string path)
        {
            // Reads a file holding a single trait with no trait columns, and returns a list with
            // at most one item.
            List<EPIRData> epirData = new List<EPIRData>();
            if (File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("GB2312"));
                if (lines.Length > 1)
                {
                    // Every line after the header is one locus, so the grid size is the line count
                    // minus one; e.g. 51 lines give a 50 by 50 grid.
                    int lineData = lines.Length - 1;     // Num of Row
                    EPIRData item = new EPIRData();
                    item.traitID = 1;
                    item.traitName = string.Empty;
                    item.lineData = lineData;
                    item.chromosomeID = new int[lineData];
                    item.position = new double[lineData];
                    item.data = new double[lineData, lineData];

                    for (int rowIndex = 0; rowIndex < lineData; rowIndex++)
                    {
                        string[] EPIRRow = lines[rowIndex + 1].Split(separator, StringSplitOptions.RemoveEmptyEntries);

                        try
                        {
                            // A bad chromosome or position leaves that entry at 0 but the row is
                            // still read, unlike the BIP reader, which drops the whole trait.
                            item.chromosomeID[rowIndex] = Convert.ToInt32(EPIRRow[0]);
                        }
                        catch
                        {
                        }
                        try
                        {
                            item.position[rowIndex] = Convert.ToDouble(EPIRRow[1]);
                        }
                        catch
                        {
                        }
                        // Columns 0 and 1 are chromosome and position, so the values start at
                        // column 2. Values past the grid's lineData columns are left out.
                        for (int i = 0; i < EPIRRow.Length - 2 && i < lineData; i++)
                        {
                            // An unparseable value is stored as 0.0 and, unlike an unwritten cell,
                            // is counted in dataMIN and dataMAX.
                            double d = 0.0d;
                            try
                            {
                                d = Convert.ToDouble(EPIRRow[i + 2]);
                            }
                            catch
                            {
                                d = 0.0d;
                            }

                            // Same bottom-up row order as GetEPIRDataBIP, so both readers give
                            // grids laid out alike.
                            item.data[lineData - 1 - rowIndex, i] = d;	// 倒序存储

                            if (item.dataMIN > d)
                            {
                                item.dataMIN = d;
                            }
                            if (item.dataMAX < d)
                            {
                                item.dataMAX = d;
                            }
                        }
                    }
                    epirData.Add(item);
                }
            }
            return epirData;
        }

        /// <summary>
        /// 获得EPIQData(位点数据)来源于BIP方法
        /// Get EPIQData(Locus Data) From BIP
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>EPIQData(位点数据)</returns>
        public List<EPIQData> GetEPIQDataBIP(string path)
        {
            // Parses one EPIQData per data line describing a pair of loci with their LOD; lines
            // that fail to parse are left out.
            List<EPIQData> epiqData = new List<EPIQData>();

            if (File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("GB2312"));

                if (lines.Length > 1)
                {
                    for (int i = 1; i < lines.Length; i++)    // Read for every line
                    {
                        string[] data = lines[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);

                        // Blank or separator-only lines split to nothing and are skipped.
                        if (data.Length > 0)
                        {
                            try
                            {
                                // The mapping layout needs 11 columns; a shorter row throws
                                // IndexOutOfRangeException, is caught, and is left out, while
                                // extra columns are ignored.
                                if (mappingOrSimulation == 1)
                                {
                                    EPIQData item = new EPIQData();
                                    item.traitID = Convert.ToInt32(data[0]);                        // 第一列(traitID)
                                    item.traitName = Convert.ToString(data[1]);                     // 第二列(traitName)
                                    item.chromosome1 = Convert.ToInt32(data[2]);                    // 第三列(chromosome1)
                                    // Positions pass through Convert.ToSingle, so they keep only
                                    // float precision.
                                    item.position1 = Convert.ToSingle(data[3]);                     // 第四列(position1)
                                    item.leftMarker1 = Convert.ToString(data[4]);                   // 第五列(leftMarker1)
                                    item.rightMarker1 = Convert.ToString(data[5]);                  // 第六列(rightMarker1)
                                    item.chromosome2 = Convert.ToInt32(data[6]);                    // 第七列(chromosome2)
                                    item.position2 = Convert.ToSingle(data[7]);                     // 第八列(position2)
                                    item.leftMarker2 = Convert.ToString(data[8]);                   // 第九列(leftMarker2)
                                    item.rightMarker2 = Convert.ToString(data[9]);                  // 第十列(rightMarker2)
                                    item.LOD = Convert.ToDouble(data[10]);                          // 第十一列(LOD)
                                    epiqData.Add(item);
                                }
                                else
                                {
                                    EPIQData item = new EPIQData();
                                    // In the simulation layout every other field sits one column
                                    // to the right of the mapping layout, so 12 columns are
                                    // needed.
                                    item.simulation = Convert.ToInt32(data[0]);                     // 第一列(simulation)
                                    item.traitID = Convert.ToInt32(data[1]);                        // 第二列(traitID)
                                    item.traitName = Convert.ToString(data[2]);                     // 第三列(traitName)
                                    item.chromosome1 = Convert.ToInt32(data[3]);                    // 第四列(chromosome1)
                                    item.position1 = Convert.ToSingle(data[4]);                     // 第五列(position1)
                                    item.leftMarker1 = Convert.ToString(data[5]);                   // 第六列(leftMarker1)
                                    item.rightMarker1 = Convert.ToString(data[6]);                  // 第七列(rightMarker1)
                                    item.chromosome2 = Convert.ToInt32(data[7]);                    // 第八列(chromosome2)
                                    item.position2 = Convert.ToSingle(data[8]);                     // 第九列(position2)
                                    item.leftMarker2 = Convert.ToString(data[9]);                   // 第十列(leftMarker2)
                                    item.rightMarker2 = Convert.ToString(data[10]);                  // 第十一列(rightMarker2)
                                    item.LOD = Convert.ToDouble(data[11]);                          // 第十二列(LOD)
                                    epiqData.Add(item);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            return epiqData;
        }

        /// <summary>
        /// 获得EPIQData(位点数据),来源于MET方法
        /// Get EPIQData(Locus Data) From MET
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>EPIQData(位点数据)</returns>
        public List<EPIQData> GetEPIQDataMET(string path)
        {
            // Parses the MET layout, which has no trait or simulation columns; every row is given
            // trait 1 and an empty name.
            List<EPIQData> epiqData = new List<EPIQData>();

            if (File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("GB2312"));

                if (lines.Length > 1)
                {
                    for (int i = 1; i < lines.Length; i++)    // Read for every line
                    {
                        string[] data = lines[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);

                        if (data.Length > 0)
                        {
                            try
                            {
                                EPIQData item = new EPIQData();
                                item.traitID = 1;                                               // 只有1个性状
                                item.traitName = string.Empty;
                                // Chromosomes, positions and markers of both loci occupy columns 0
                                // to 7, and LOD and LODae columns 8 and 9, so each row needs 10
                                // columns or it is dropped by the catch.
                                item.chromosome1 = Convert.ToInt32(data[0]);                    // 第一列(chromosome1)
                                item.position1 = Convert.ToSingle(data[1]);                     // 第二列(position1)
                                item.leftMarker1 = Convert.ToString(data[2]);                   // 第三列(leftMarker1)
                                item.rightMarker1 = Convert.ToString(data[3]);                  // 第四列(rightMarker1)
                                item.chromosome2 = Convert.ToInt32(data[4]);                    // 第五列(chromosome2)
                                item.position2 = Convert.ToSingle(data[5]);                     // 第六列(position2)
                                item.leftMarker2 = Convert.ToString(data[6]);                   // 第七列(leftMarker2)
                                item.rightMarker2 = Convert.ToString(data[7]);                  // 第八列(rightMarker2)
                                item.LOD = Convert.ToDouble(data[8]);                           // 第九列(LOD)
                                item.LODae = Convert.ToDouble(data[9]);                         // 第十列(LODae)
                                epiqData.Add(item);
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            return epiqData;
        }

        /// <summary>
        /// 获得性状名称缩略名列表
        /// Get Trait Name Abb List
        /// </summary>
        /// <param name="data">DataTable</param>
        /// <returns>性状名称缩略名列表</returns>
        public List<string> GetTraitName(System.Data.DataTable data)
        {
            // Returns trait names in trait-id order, starting from trait 1.
            List<string> traitNameStringList = new List<string>();

            // For the "csl" type the names are made up as "Trait1", "Trait2", ... and the table is
            // not read.
            if (inputFileType == "csl")
            {
                for (int row = 0; row < traitNum; row++)
                {
                    traitNameStringList.Add("Trait" + (row + 1).ToString());
                }
            }
            else
            {
                // Otherwise, for each id from 1 to traitNum the first row with that id in column 0
                // supplies the name from column 1.
                for (int traitN = 1; traitN <= traitNum; traitN++)
                {
                    int traitF = 0;
                    for (int row = 0; row < data.Rows.Count; row++)
                    {
                        string s = data.Rows[row].ItemArray[1].ToString().Trim();
                        // There is no try here, so a non-integer id in column 0 throws to the
                        // caller.
                        int traitID = Convert.ToInt32(data.Rows[row].ItemArray[0].ToString().Trim());
                        // traitF keeps only the first match; an id absent from the table adds
                        // nothing, so later names shift down and the list may be shorter than
                        // traitNum.
                        if ((traitN == traitID) && (traitF == 0))
                        {
                            traitNameStringList.Add(s);
                            traitF++;
                        }
                    }
                }
            }
            return traitNameStringList;
        }

        /// <summary>
        /// 获得环境名称缩略名列表
        /// Get Environment Name Abb List
        /// </summary>
        /// <returns>环境名称缩略名列表</returns>
        public List<string> GetEnvironmentName()
        {
            List<string> environmentNameStringList = new List<string>();

            // Only the "csl" type yields names, "Environment1", "Environment2", ...; any other
            // type returns an empty list.
            if (inputFileType == "csl")
            {
                for (int row = 0; row < environmentNum; row++)
                {
                    environmentNameStringList.Add("Environment" + (row + 1).ToString());
                }
            }
            return environmentNameStringList;
        }

        /// <summary>
        /// 获得性状名称缩略名列表——EPI图使用
        /// Get Trait Name Abb List
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>性状名称缩略名列表</returns>
        public List<string> GetTraitNameEPI(string path)
        {
            // Collects one name per trait id from an EPI result file, in id order; a missing file
            // gives an empty list.
            List<string> traitNameStringList = new List<string>();

            if (File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("GB2312"));

                for (int traitIndex = 1; traitIndex <= traitNum; traitIndex++)
                {
                    int traitFlag = 0;

                    for (int rowIndex = 1; rowIndex < lines.Length; rowIndex++)     // 每一个连锁图数据位点文件数据内容
                    {
                        string[] eachLineData;
                        // Only the first 32 characters are split, so the id and name must lie
                        // there; e.g. "    1  PH   3 ..." splits to "1", "PH", "3", and a name
                        // running past column 32 is cut.
                        if (lines[rowIndex].Length >= 32)
                        {
                            eachLineData = lines[rowIndex].Remove(32).Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        }
                        else
                        {
                            eachLineData = lines[rowIndex].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        }

                        // Lines with fewer than two fields cannot hold both id and name and are
                        // passed over.
                        if (eachLineData.Length >= 2)
                        {
                            try
                            {
                                int traitID = Convert.ToInt32(eachLineData[0]);
                                string traitName = eachLineData[1];
                                if ((traitIndex == traitID) && (traitFlag == 0))
                                {
                                    if (traitName != string.Empty)
                                    {
                                        traitNameStringList.Add(traitName);
                                    }
                                    // The flag is set on the first line with this id, so later
                                    // lines for the same trait never add a second name.
                                    traitFlag++;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            return traitNameStringList;
        }
    }
}
