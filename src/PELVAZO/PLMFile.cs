/*
 * Loads a PLM input text file and converts it to and from Excel. LoadData first builds the output
 * paths next to the input file. It then calls PLMFINDNUMMARKERS and CHECKERRORPLM, reading the log
 * after each call and stopping once errorNum reaches 100. It decodes the marker names from a
 * character-code matrix, and GetData then re-reads the five header values. SaveData either copies
 * the source file or writes a workbook through WriteExcel; TransformExcelToTxt turns a workbook
 * back into text in the order GetDataOneLine reads. GetGridView and GetCategory display the
 * per-marker arrays, so they depend on LoadData having filled them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using PELVAZO;
using System.IO;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using PELVAZO.Properties;
using PELVAZO.Src.Module.PLM;

namespace PELVAZO 
{
    /// <summary>
    /// PLM的文件
    /// </summary>
    public class PLMFile : FileBase
    {
        public string targetFileAnchorPathAbs; // 图谱文件(锚点)地址
        public string targetFileGroupPathAbs; // 图谱文件(连锁群)地址
        public string targetFileLRDPathAbs; // lrd文件地址

        /// <summary>
        /// In GetGridView, values 1 and 2 select the 12-column layout and 3 and 4 the 16-column
        /// one; any other value leaves the grid with no columns or rows. Getcodom accepts a wider
        /// set of values.
        /// </summary>
        public int mappingPopulationType; // 定位群体的类型
        public int mappingFunction; // 定位群体方法
        public int markerSpaceType; // 标记空间的类型，0.分子标记; 1.数量性状基因定位
        /// <summary>
        /// PLMFINDNUMMARKERS sets this during LoadData, and then GetData overwrites it with the
        /// fourth header value. It sizes every per-marker array and is the count of anchor records
        /// that GetDataOneLine splits off.
        /// </summary>
        public int numberOfMarkers;
        public int populationSize; // 群体数量

        /// <summary>
        /// Init replaces this with an empty list, and LoadData only appends to it, one trimmed name
        /// per marker.
        /// </summary>
        public List<string> markerNames; // 分子标记的名字

        public int[] anchor; // 连锁群
        /// <summary>
        /// N1 to N9 hold one count per marker. GetGridView shows N1 to N5 as the size columns for
        /// population types 1 and 2, and all nine for types 3 and 4, with the last one always
        /// labelled Size(X).
        /// </summary>
        public int[] N1;
        public int[] N2;
        public int[] N3;
        public int[] N4;
        public int[] N5;
        public int[] N6;
        public int[] N7;
        public int[] N8;
        public int[] N9;
        /// <summary>
        /// The grid rounds chiValue to 2 decimals and pValue to 4.
        /// </summary>
        public float[] chiValue;
        public float[] pValue;
        /// <summary>
        /// Each entry is read as a string of decimal digits, which GetCategory turns into letters.
        /// </summary>
        public int[] category;
        public int numMar;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PLMFile():base()
        {
            // Init is virtual, so a derived override runs here, before the derived constructor's
            // own body has run.
            Init();
        }
        /// <summary>
        /// Resets the paths to empty strings, the codes and counts to zero and markerNames to a new
        /// list. The per-marker arrays are left untouched until LoadData reallocates them.
        /// </summary>
        public virtual void Init()
        {
            targetFileAnchorPathAbs = string.Empty;
            targetFileGroupPathAbs = string.Empty;
            targetFileLRDPathAbs = string.Empty;
            mappingPopulationType = 0;
            mappingFunction = 0;
            markerSpaceType = 0;
            numberOfMarkers = 0;
            populationSize = 0;

            markerNames = new List<string>();
        }
        public override void LoadData(string path)
        {
            // This must come before the path building below, which reads folderFile and then
            // filePath.
            GetPath(path);
            //设置生成anchor文件和group文件的地址
            targetFileAnchorPathAbs = Path.Combine(folderFile, Settings.Default.Project_anchorFileName);
            targetFileGroupPathAbs = Path.Combine(folderFile, Settings.Default.Project_groupFileName);
            // The LRD file name is the input name without its extension followed by the configured
            // LRD suffix, placed in the same folder as the anchor and group files.
            string tfile = Path.GetFileNameWithoutExtension(path) + Settings.Default.Project_LRDName;
            targetFileLRDPathAbs = Path.Combine(folderFile, tfile);

            //压缩数据
            int tfilenameLen = GetL(filePath);
            // The reset keeps a code left over from an earlier load from stopping this one. After
            // each call, a code of 100 or more ends the load.
            errorNum = 0;
            PLMFINDNUMMARKERS(tfilenameLen, filePath, ref numberOfMarkers, ref errorNum); // 获取分子标记的数量
            // The log is read before the error check, so its contents are picked up even when the
            // load stops here.
            ReadLOGFile();
            if (errorNum >= 100)
            {
                return;
            }
            //读取压缩后的数据
            int[,] tmarkerNames = new int[dataMarkerNameLen, numberOfMarkers];
            anchor = new int[numberOfMarkers];
            N1 = new int[numberOfMarkers];
            N2 = new int[numberOfMarkers];
            N3 = new int[numberOfMarkers];
            N4 = new int[numberOfMarkers];
            N5 = new int[numberOfMarkers];
            N6 = new int[numberOfMarkers];
            N7 = new int[numberOfMarkers];
            N8 = new int[numberOfMarkers];
            N9 = new int[numberOfMarkers];
            category = new int[numberOfMarkers];
            chiValue = new float[numberOfMarkers];
            pValue = new float[numberOfMarkers];
            // Every array passed here was just allocated with numberOfMarkers entries. The error
            // code comes back by ref and is checked the same way as after the first call.
            CHECKERRORPLM(tfilenameLen, filePath, numberOfMarkers, tmarkerNames,
                anchor, N1, N2, N3, N4, N5, N6, N7, N8, N9, category, chiValue, pValue, ref errorNum);
            ReadLOGFile();
            if (errorNum >= 100)
            {
                return;
            }
            // Each name is rebuilt from its column of codes, one byte per character, as ASCII, and
            // then trimmed. A name shorter than dataMarkerNameLen that is padded with spaces
            // therefore loses the padding.
            for (int i = 0; i < numberOfMarkers; i++)
            {
                string tName = string.Empty;
                for (int j = 0; j < dataMarkerNameLen; j++)
                {
                    int n = tmarkerNames[j, i];
                    tName += Encoding.ASCII.GetString(new byte[] { (byte)n });
                }
                markerNames.Add(tName.Trim());
            }
            // GetData re-reads the header and overwrites numberOfMarkers with the value in the
            // file. The arrays keep the size they were allocated with above.
            GetData(filePath);
        }
        public override void GetData(string path)
        {
            filePath = path;
            string[] defines = File.ReadAllLines(path);

            // n counts only meaningful lines: lines starting with "!" and blank lines are skipped.
            // The first five counted lines give, in order, the population type, function, marker
            // space type, marker count and population size, each taken from the first field.
            int n = 1;
            for (int i = 0; i < defines.Length; i++)
            {
                string temp = defines[i].Trim();
                string[] dataItemArr = temp.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                if (temp.IndexOf("!") != 0 && temp != string.Empty)
                {
                    if (n == 1)
                    {
                        // Convert.ToInt16 throws FormatException for a non-numeric field and
                        // OverflowException for a value outside the Int16 range, for example
                        // 40000.
                        mappingPopulationType = Convert.ToInt16(dataItemArr[0]);
                    }
                    if (n == 2)
                    {
                        mappingFunction = Convert.ToInt16(dataItemArr[0]);
                    }
                    if (n == 3)
                    {
                        markerSpaceType = Convert.ToInt16(dataItemArr[0]);
                    }
                    if (n == 4)
                    {
                        numberOfMarkers = Convert.ToInt16(dataItemArr[0]);
                    }
                    if (n == 5)
                    {
                        populationSize = Convert.ToInt16(dataItemArr[0]);
                    }
                    n++;
                }
            }
        }
        public override void SaveData()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.RestoreDirectory = true;
            sfd.AddExtension = false;
            sfd.Title = appName;
            // The dialog proposes the source file's own name and lets the filter decide which
            // extensions are offered.
            sfd.FileName = Path.GetFileName(filePath);

            // The dialog opens in the examples folder under the application directory when that
            // folder exists, and in the application directory otherwise.
            string startPath = Application.StartupPath + "\\" + Settings.Default.App_folderExamples;
            if (!Directory.Exists(startPath))
            {
                startPath = Application.StartupPath;
            }
            sfd.InitialDirectory = startPath;

            sfd.Filter = fileFilter;

            if (sfd.ShowDialog() == DialogResult.OK)//保存路径
            {
                string path = sfd.FileName;
                // The extension is everything after the last dot, lowercased, so "out.XLSX" gives
                // "xlsx". If there is no dot, LastIndexOf returns -1 and the whole path becomes
                // stype.
                string stype = path.Remove(0, path.LastIndexOf('.') + 1).ToLower();
                // A matching extension means a plain copy. The copy is skipped when both paths
                // name the same file ignoring case, because File.Copy onto the source itself would
                // throw.
                if (stype == fileType) // 保存的文件的格式和源文件相同，直接复制
                {
                    FileInfo sourceFile = new FileInfo(filePath);
                    FileInfo targetFile = new FileInfo(path);
                    if (!string.Equals(sourceFile.FullName, targetFile.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        File.Copy(filePath, path, true);
                    }
                    return;
                }

                //读取数据并写入excel文件
                IWorkbook workbook;
                // ".xlsx" gets an XSSF workbook and ".xls" an HSSF workbook. Any other extension
                // returns without writing anything.
                if (stype == "xlsx") // 2010版本
                {
                    workbook = new XSSFWorkbook();
                }
                else if (stype == "xls") // 2003版本
                {
                    workbook = new HSSFWorkbook();
                }
                else
                {
                    return;
                }
                WriteExcel(ref workbook);
                // FileMode.Create truncates an existing file at the chosen path before the
                // workbook is written.
                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                workbook.Write(fs);
                fs.Close();
                workbook.Close();
                GC.Collect();
            }
        }
        public override void ClearData(bool isAll) // 清理输出文件
        {
            // All five paths are rebuilt from folderFile and filePath, so this does not depend on
            // LoadData having run on this instance.
            inputFileLOGPathAbs = Path.Combine(folderFile, logName);
            inputFilePARPathAbs = Path.Combine(folderFile, parName);
            //设置生成anchor文件和group文件的地址
            targetFileAnchorPathAbs = Path.Combine(folderFile, Settings.Default.Project_anchorFileName);
            targetFileGroupPathAbs = Path.Combine(folderFile, Settings.Default.Project_groupFileName);
            string tfile = Path.GetFileNameWithoutExtension(filePath) + Settings.Default.Project_LRDName;
            targetFileLRDPathAbs = Path.Combine(folderFile, tfile);
            // The first failed deletion skips the remaining ones, and the bare catch swallows the
            // error, so the caller gets no report.
            try
            {
                if (File.Exists(inputFileLOGPathAbs))
                {
                    File.Delete(inputFileLOGPathAbs);
                }
                if (File.Exists(inputFilePARPathAbs))
                {
                    File.Delete(inputFilePARPathAbs);
                }
                if (File.Exists(targetFileAnchorPathAbs))
                {
                    File.Delete(targetFileAnchorPathAbs);
                }
                if (File.Exists(targetFileGroupPathAbs))
                {
                    File.Delete(targetFileGroupPathAbs);
                }
                // The LRD file is removed only when isAll is true; the log, parameter, anchor and
                // group files are removed in both cases.
                if (isAll && File.Exists(targetFileLRDPathAbs))
                {
                    File.Delete(targetFileLRDPathAbs);
                }
            }
            catch
            {
            }
        }
        public override void WriteExcel(ref IWorkbook workbook)
        {
            // The three sheets are created under the same setting names that TransformExcelToTxt
            // looks up, so these names must stay the same for round trips to work.
            ISheet generalInfoSheet = workbook.CreateSheet(Settings.Default.Data_nameGeneralInfo);
            WriteGeneralInfo(ref generalInfoSheet);

            ISheet genotypeSheet = workbook.CreateSheet(Settings.Default.Data_nameGenotype);
            ISheet anchorSheet = workbook.CreateSheet(Settings.Default.Data_nameAnchor);

            List<string> genotype = new List<string>();
            List<string> tanchor = new List<string>();
            // GetDataOneLine re-reads filePath from disk and splits the data records into genotype
            // and anchor lists.
            GetDataOneLine(ref genotype, ref tanchor);

            WriteGenotype(workbook, ref genotypeSheet, genotype, populationSize, true);
            WriteAnchor(ref anchorSheet, tanchor);
        }
        public override void TransformExcelToTxt()
        {
            IWorkbook workbook = GetWorkbook(sourcePath);
            if (workbook == null)
            {
                // Code 101 means the source workbook could not be opened, and nothing is written.
                SetErrorCode(101);
                return;
            }
            ISheet generalInfoSheet = workbook.GetSheet(Settings.Default.Data_nameGeneralInfo);
            ISheet genotypeSheet = workbook.GetSheet(Settings.Default.Data_nameGenotype);
            ISheet anchorSheet = workbook.GetSheet(Settings.Default.Data_nameAnchor);
            if (generalInfoSheet == null ||
                genotypeSheet == null ||
                anchorSheet == null
                )
            {
                // Code 102 means at least one of the three expected sheets is missing; the text
                // file is not created or overwritten.
                SetErrorCode(102);
                return;
            }
            // With append set to false, any existing file at filePath is overwritten in the system
            // default encoding. The finally block closes the writer even if a sheet write throws.
            StreamWriter sw = new StreamWriter(filePath, false, Encoding.Default);
            try
            {
                // The layout is a header, the general info, a blank line, the marker type header
                // with the genotype rows, then the anchor header with the anchor rows. This is the
                // order GetData and GetDataOneLine read back.
                sw.WriteLine(PLM.Input_head);

                WriteGeneralInfoSheet(ref sw, generalInfoSheet);
                sw.WriteLine();
                sw.WriteLine(PLM.Input_headMarkerType);
                WriteSheet(ref sw, genotypeSheet);
                sw.WriteLine();
                sw.WriteLine(PLM.Input_headAnchor);
                WriteSheet(ref sw, anchorSheet);
            }
            finally
            {
                sw.Close();
                sw.Dispose();
            }
        }

        //转换数据结构
        public override List<ChrData> GetChromosomes()
        {
            // Uses the "sum" result key, the same key GetFiguresClass checks, together with the
            // marker space type.
            return GetChr("sum", markerSpaceType);
        }


        /// <summary>
        /// 通过文件得到对应的Par类
        /// </summary>
        /// <returns></returns>
        public override ParBase GetParClass()
        {
            // The new parameter object gets this file's project, name and path fields, and Read is
            // called on it before it is returned.
            ParBase tpar = new PLMPar();
            tpar.projectPath = projectPath;
            tpar.inputFileType = fileType;
            tpar.fileName = fileName;

            tpar.inputFilePARName = parName;
            tpar.inputPathAbs = inputPathAbs;
            tpar.inputfilePathAbs = inputFilePathAbs;
            tpar.inputFilePARPathAbs = inputFilePARPathAbs;
            tpar.inputFileResultsPathAbs = inputFileResultsPathAbs;

            tpar.Read();
            return tpar;
        }

        /// <summary>
        /// 通过文件得到对应的Figures类
        /// </summary>
        /// <returns></returns>
        public override Figures GetFiguresClass()
        {
            Figures tfigure = new Figures();
            // The linkage map flag is set only when the results folder exists; it is then true
            // only if the "sum" result file also exists. Otherwise the Figures object is returned
            // as constructed.
            if (Directory.Exists(inputFileResultsPathAbs))
            {
                PLMPar tpar = (PLMPar)GetParClass(); //源头
                tfigure.figuresLinkageMap = File.Exists(GetResultPath("sum")); // 经过源头，对应
            }
            return tfigure;
        }
        /// <summary>
        /// No figure data class is provided for this file type, so callers get null for every
        /// method name and must handle it.
        /// </summary>
        public override FiguresBase GetFiguresDataClass(string method)
        {
            return null;
        }

        /// <summary>
        /// 得到分子标记的数据GridView
        /// </summary>
        /// <param name="data"></param>
        public void GetGridView(ref DataGridView data)
        {
            // Clearing first means that a population type outside 1 to 4 leaves an empty grid
            // rather than stale rows.
            data.Columns.Clear();
            data.Rows.Clear();
            if (mappingPopulationType == 1 || mappingPopulationType == 2) // F2
            {
                data.ColumnCount = 12;
                data.Columns[0].Name = "ID";
                data.Columns[0].Width = 40;
                data.Columns[1].Name = "Name";
                data.Columns[1].Width = 70;
                data.Columns[2].Name = "Anchor";
                data.Columns[2].Width = 70;
                data.Columns[3].Name = "Group/Chr";
                data.Columns[3].Width = 70;
                data.Columns[4].Name = "Size(A)";
                data.Columns[4].Width = 70;
                data.Columns[5].Name = "Size(B)";
                data.Columns[5].Width = 70;
                data.Columns[6].Name = "Size(C)";
                data.Columns[6].Width = 70;
                data.Columns[7].Name = "Size(D)";
                data.Columns[7].Width = 70;
                data.Columns[8].Name = "Size(X)";
                data.Columns[8].Width = 70;
                data.Columns[9].Name = "Chi-Square";
                data.Columns[9].Width = 72;
                data.Columns[10].Name = "Pr>ChiSq";
                data.Columns[10].Width = 70;
                data.Columns[11].Name = "Category";
                data.Columns[11].Width = 70;
                // The loop runs to numberOfMarkers, so markerNames and every array must have at
                // least that many entries. Otherwise indexing throws, for example when the header
                // count differs from the count used to allocate the arrays.
                for (int i = 0; i < numberOfMarkers; i++)
                {
                    object[] rowValues = new object[12];
                    rowValues[0] = i + 1;
                    rowValues[1] = markerNames[i];
                    rowValues[2] = anchor[i];
                    // The Anchor and Group/Chr columns both show anchor[i].
                    rowValues[3] = anchor[i];
                    rowValues[4] = N1[i];
                    rowValues[5] = N2[i];
                    rowValues[6] = N3[i];
                    rowValues[7] = N4[i];
                    rowValues[8] = N5[i];
                    // Midpoints round away from zero, so a chi value of 2.125 shows as 2.13 and a
                    // p value of 0.00005 shows as 0.0001.
                    rowValues[9] = Math.Round(chiValue[i], 2, MidpointRounding.AwayFromZero);
                    rowValues[10] = Math.Round(pValue[i], 4, MidpointRounding.AwayFromZero);
                    rowValues[11] = GetCategory(category[i]);
                    data.Rows.Add(rowValues);
                }
            }
            else if (mappingPopulationType == 3 || mappingPopulationType == 4) // Backcross
            {
                // The backcross layout adds four size columns, and every other column moves four
                // places to the right.
                data.ColumnCount = 16;
                data.Columns[0].Name = "ID";
                data.Columns[0].Width = 40;
                data.Columns[1].Name = "Name";
                data.Columns[1].Width = 70;
                data.Columns[2].Name = "Anchor";
                data.Columns[2].Width = 70;
                data.Columns[3].Name = "Group/Chr";
                data.Columns[3].Width = 70;
                data.Columns[4].Name = "Size(A)";
                data.Columns[4].Width = 70;
                data.Columns[5].Name = "Size(B)";
                data.Columns[5].Width = 70;
                data.Columns[6].Name = "Size(C)";
                data.Columns[6].Width = 70;
                data.Columns[7].Name = "Size(D)";
                data.Columns[7].Width = 70;
                data.Columns[8].Name = "Size(E)";
                data.Columns[8].Width = 70;
                data.Columns[9].Name = "Size(F)";
                data.Columns[9].Width = 70;
                data.Columns[10].Name = "Size(G)";
                data.Columns[10].Width = 70;
                data.Columns[11].Name = "Size(H)";
                data.Columns[11].Width = 70;
                data.Columns[12].Name = "Size(X)";
                data.Columns[12].Width = 70;
                data.Columns[13].Name = "Chi-Square";
                data.Columns[13].Width = 72;
                data.Columns[14].Name = "Pr>ChiSq";
                data.Columns[14].Width = 70;
                data.Columns[15].Name = "Category";
                data.Columns[15].Width = 70;
                for (int i = 0; i < numberOfMarkers; i++)
                {
                    object[] rowValues = new object[16];
                    rowValues[0] = i + 1;
                    rowValues[1] = markerNames[i];
                    rowValues[2] = anchor[i];
                    rowValues[3] = anchor[i];
                    rowValues[4] = N1[i];
                    rowValues[5] = N2[i];
                    rowValues[6] = N3[i];
                    rowValues[7] = N4[i];
                    rowValues[8] = N5[i];
                    rowValues[9] = N6[i];
                    rowValues[10] = N7[i];
                    rowValues[11] = N8[i];
                    rowValues[12] = N9[i];
                    rowValues[13] = Math.Round(chiValue[i], 2, MidpointRounding.AwayFromZero);
                    rowValues[14] = Math.Round(pValue[i], 4, MidpointRounding.AwayFromZero);
                    rowValues[15] = GetCategory(category[i]);
                    data.Rows.Add(rowValues);
                }
            }
        }

        /// <summary>
        /// 转换成A~H
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public string GetCategory(int category)
        {
            // Reads the decimal digits of category from left to right and maps 1 to 8 onto A to H,
            // dropping 0, 9 and a minus sign. For example, 135 gives "ACE" and 0 gives an empty
            // string.
            string cat = string.Empty;
            char[] cats = category.ToString().ToCharArray();
            for (int i = 0; i < cats.Length; i++)
            {
                if (cats[i].ToString() == "1")
                {
                    cat += "A";
                }
                else if (cats[i].ToString() == "2")
                {
                    cat += "B";
                }
                else if (cats[i].ToString() == "3")
                {
                    cat += "C";
                }
                else if (cats[i].ToString() == "4")
                {
                    cat += "D";
                }
                else if (cats[i].ToString() == "5")
                {
                    cat += "E";
                }
                else if (cats[i].ToString() == "6")
                {
                    cat += "F";
                }
                else if (cats[i].ToString() == "7")
                {
                    cat += "G";
                }
                else if (cats[i].ToString() == "8")
                {
                    cat += "H";
                }
            }
            return cat;
        }

        /// <summary>
        /// 写入基本信息
        /// </summary>
        /// <param name="sheet"></param>
        public void WriteGeneralInfo(ref ISheet sheet)
        {
            // Rows 0 to 4 hold the five header values in the order GetData reads them, written as
            // text in column 0, with a label in column 1.
            IRow row0 = sheet.CreateRow(0);
            row0.CreateCell(0).SetCellValue(mappingPopulationType.ToString());
            row0.CreateCell(1).SetCellValue(PLM.Input_mappingPopulationType);
            IRow row1 = sheet.CreateRow(1);
            row1.CreateCell(0).SetCellValue(mappingFunction.ToString());
            row1.CreateCell(1).SetCellValue(PLM.Input_mappingFunction);
            IRow row2 = sheet.CreateRow(2);
            row2.CreateCell(0).SetCellValue(markerSpaceType.ToString());
            row2.CreateCell(1).SetCellValue(PLM.Input_markerSpaceType);
            IRow row3 = sheet.CreateRow(3);
            row3.CreateCell(0).SetCellValue(numberOfMarkers.ToString());
            row3.CreateCell(1).SetCellValue(PLM.Input_markersNumbers);
            IRow row4 = sheet.CreateRow(4);
            row4.CreateCell(0).SetCellValue(populationSize.ToString());
            row4.CreateCell(1).SetCellValue(PLM.Input_populationSize);
        }

        /// <summary>
        /// 得到生成Excel的单行数据
        /// </summary>
        /// <param name="genotype"></param>
        /// <param name="anchor"></param>
        public void GetDataOneLine(
                            ref List<string> genotype,
                            ref List<string> anchor
            )
        {
            // Starting at 6 skips the five header lines, counted the same way as in GetData, so
            // records begin at the sixth line that is neither blank nor a comment.
            int lineSta = 6;
            int markersLines = numberOfMarkers;

            // The file is read again from disk, so the records reflect the file's current contents
            // rather than the values held in memory.
            string[] defines = File.ReadAllLines(filePath);

            List<string> dataSta = new List<string>();
            int n = 1;
            for (int i = 0; i < defines.Length; i++)
            {
                string temp = defines[i].Trim();
                if (temp.IndexOf("!") != 0 && temp != string.Empty)
                {
                    if (n >= lineSta) // 有效的行
                    {
                        string _temp = temp;
                        if (temp.Length > 64)
                        {
                            _temp.Remove(64);
                        }
                        string[] dataItemArr = _temp.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        // A line whose first field fails isMarkerType starts a new record. A line
                        // that passes is appended after a space to the previous record, or dropped
                        // when no record exists yet.
                        if (!isMarkerType(dataItemArr[0]))
                        {
                            dataSta.Add(temp);
                        }
                        else if (dataSta.Count > 0)
                        {
                            dataSta[dataSta.Count - 1] += " " + temp;
                        }
                    }
                    n++;
                }
            }
            // The last numberOfMarkers records are the anchor lines, and all earlier records are
            // genotype lines. For example, 12 records with 4 markers give genotype records 0 to 7
            // and anchor records 8 to 11. Fewer records than numberOfMarkers make GetRange throw.
            genotype = dataSta.GetRange(0, dataSta.Count - markersLines);
            anchor = dataSta.GetRange(dataSta.Count - markersLines, markersLines);
        }

        /// <summary>
        /// 转换数据格式
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string Getcodom(int data)
        {
            // Every listed population type maps 1 to "Codominant", 12 to "Dominant" and 10 to
            // "Recessive", and any other code to "NA". Unlisted types, such as 3 to 6, 11 and 12,
            // always give "NA".
            switch (mappingPopulationType)
            {
                case 1:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                case 2:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                case 7:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                case 8:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                case 9:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                case 10:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                case 13:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                case 14:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                case 15:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                case 16:
                    if (data == 1) return "Codominant";
                    else if (data == 12) return "Dominant";
                    else if (data == 10) return "Recessive";
                    else
                        return "NA";
                default:
                    return "NA";
            }
        }
    }
}
