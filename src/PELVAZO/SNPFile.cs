/*
 * Loads a marker data text file and moves it between text, Excel workbook and grid views. LoadData
 * first runs two external routines that count markers and check the file, reading the log after
 * each, then decodes marker names and re-reads the header values. SaveData either copies the text
 * file or builds a four-sheet workbook through WriteExcel, and TransformExcelToTxt rebuilds the
 * text file from such a workbook. numberOfMarkers is shared state: it sizes anchorInfo,
 * missingRate, the three record blocks in GetDataOneLine and the grid rows, so LoadData has to run
 * before the other readers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using NPOI.SS.UserModel;

using PELVAZO.Src.Module.SNP;

namespace PELVAZO
{
    public class SNPFile:FileBase
    {
        /// <summary>
        /// The five header values, in file order. LoadData, GetData and GetHeadParameter each set
        /// them from the leading numbers of the file.
        /// </summary>
        public int mappingPopulationType;
        public int mappingFunction;
        public int markerSpaceType;
        public int numberOfMarkers;
        public int populationSize;

        public List<string> markerNames;
        public List<MarkerParent> markerParents;

        /// <summary>
        /// Per-marker results filled by CHECKERRORSNP in LoadData. Index i matches markerNames[i]
        /// and grid row i.
        /// </summary>
        public int[] anchorInfo;
        public float[] missingRate;

        public SNPFile()
        {
            Init();
        }

        /// <summary>
        /// Resets the header values and creates new name and parent lists, but leaves anchorInfo
        /// and missingRate as they are.
        /// </summary>
        public virtual void Init()
        {
            mappingPopulationType = 0;
            mappingFunction = 0;
            markerSpaceType = 0;
            numberOfMarkers = 0;
            populationSize = 0;

            markerNames = new List<string>();
            markerParents = new List<MarkerParent>();

        }

        public override void LoadData(string path)
        {
            GetPath(path);

            int filePathLen = GetL(filePath);

            // errorNum is cleared so that only codes from this load count. After each external
            // call, ReadLOGFile runs and a code of 100 or more stops loading, while lower codes
            // let it continue.
            errorNum = 0;
            SNPFINDNUMMARKERS(TypeSoftware.SoftwareGAPL, filePathLen, filePath,
                              ref numberOfMarkers, ref errorNum);
            ReadLOGFile();
            if (errorNum >= 100) return;

            // This can overwrite the marker count from SNPFINDNUMMARKERS with the header's fourth
            // value, and the arrays below are sized with whichever count is left.
            GetHeadParameter(path);
            int[,] markerNameCodes = new int[dataMarkerNameLen, numberOfMarkers];
            anchorInfo = new int[numberOfMarkers];
            missingRate = new float[numberOfMarkers];


            CHECKERRORSNP(TypeSoftware.SoftwareGAPL, filePathLen, filePath, numberOfMarkers,
                          markerNameCodes, anchorInfo, missingRate, ref errorNum);
            ReadLOGFile();
            if (errorNum >= 100) return;

            // markerNameCodes[j, i] holds character j of marker i. Each code is cast to a byte and
            // decoded as ASCII, and the padded result is trimmed. For example, codes 65, 66, 32,
            // 32 give "AB  " and then "AB".
            for (int i = 0; i < numberOfMarkers; i++)
            {
                string mName = string.Empty;
                for (int j = 0; j < dataMarkerNameLen; j++)
                {
                    int tempAscii = markerNameCodes[j, i];
                    mName = mName + System.Text.Encoding.ASCII.GetString(new byte[] { (byte)tempAscii });
                }
                markerNames.Add(mName.Trim());
            }

            CloseFortran();

            GetData(filePath);
        }

        public override void GetData(string path)
        {
            // Only non-empty lines that do not begin with '!' advance the counter, so the first
            // five of them set the header fields. Convert.ToInt16 throws OverflowException for
            // values above 32767.
            filePath = path;
            string[] lines = File.ReadAllLines(path);

            int line = 1;

            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                string[] values = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                if (text.IndexOf("!") != 0 && text != String.Empty)
                {
                    if (line == 1)
                       mappingPopulationType=Convert.ToInt16(values[0]);

                    if (line == 2)
                        mappingFunction = Convert.ToInt16(values[0]);
                
                    if (line == 3)
                        markerSpaceType = Convert.ToInt16(values[0]);

                    if (line == 4)
                        numberOfMarkers = Convert.ToInt16(values[0]);                 
                
                    if (line == 5)
                        populationSize = Convert.ToInt16(values[0]);


                    line++;                   

                }
            }
        }
        public override void SaveData()
        {
            SaveFileDialog saveDlg = new SaveFileDialog();
            saveDlg.RestoreDirectory = true;
            saveDlg.AddExtension = false;
            saveDlg.Title = appName;
            saveDlg.FileName = Path.GetFileName(filePath);
            // The dialog opens in the examples folder under the startup path, or in the startup
            // path itself if that folder does not exist.
            string initFolder = System.Windows.Forms.Application.StartupPath + "\\"
                                          + Properties.Settings.Default.App_folderExamples;
            if (!Directory.Exists(initFolder))
            {
                initFolder = System.Windows.Forms.Application.StartupPath;
            }
            saveDlg.InitialDirectory = initFolder;
            saveDlg.Filter = fileFilter;

            if (saveDlg.ShowDialog() == DialogResult.OK)
            {
                string path = saveDlg.FileName;

                // The extension is the text after the last dot, in lower case. A name with no dot
                // has LastIndexOf equal to -1, so the whole path becomes the extension and falls
                // through to the "return" branch below.
                string fileEx = path.Remove(0, path.LastIndexOf(".") + 1).ToLower();
                if (fileEx == fileType)
                {
                    System.IO.FileInfo sourceFile = new System.IO.FileInfo(filePath);
                    System.IO.FileInfo targetFile = new System.IO.FileInfo(path);
                    // Full paths are compared without regard to case, so saving over the loaded
                    // file skips File.Copy, which would otherwise try to copy a file onto itself.
                    if (!string.Equals(sourceFile.FullName, targetFile.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        System.IO.File.Copy(filePath, path, true);
                    }
                    return;
                }
                else
                {
                    IWorkbook workbook;
                    // The workbook format follows the extension. Any extension other than the text
                    // type, xlsx or xls writes nothing.
                    if (fileEx == "xlsx")
                    {
                        workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                    }
                    else if (fileEx == "xls")
                    {
                        workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                    }
                    else
                    {
                        return;
                    }
                    WriteExcel(ref workbook);
                    FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);
                    workbook.Write(stream);
                    stream.Close();
                    workbook.Close();
                    GC.Collect();
                }
            }
        }
        public override void ClearData(bool isAll)
        {
            // Deletes the log file in the file's folder if it exists.
            inputFileLOGPathAbs = Path.Combine(folderFile, logName);
            if (File.Exists(inputFileLOGPathAbs))
            {
                File.Delete(inputFileLOGPathAbs);
            }
        }
        public override void WriteExcel(ref IWorkbook workbook)
        {
            // Sheet names come from the settings, and TransformExcelToTxt looks up the same names.
            // The workbook must keep all four sheets for it to convert back.
            ISheet generalInfoSheet = workbook.CreateSheet(Properties.Settings.Default.Data_nameGeneralInfo);
            WriteGeneralInfo(ref generalInfoSheet);

            ISheet parentSheet = workbook.CreateSheet(Properties.Settings.Default.Data_nameParent);
            ISheet genotypeSheet = workbook.CreateSheet(Properties.Settings.Default.Data_nameGenotype);
            ISheet anchorSheet = workbook.CreateSheet(Properties.Settings.Default.Data_nameAnchor);

            List<string> parentLines = new List<string>();
            List<string> genotypeLines = new List<string>();
            List<string> anchorLines = new List<string>();

            GetDataOneLine(ref parentLines, ref genotypeLines, ref anchorLines);

            WriteParent(ref parentSheet, parentLines);
            WriteGenotype(workbook, ref genotypeSheet, genotypeLines, populationSize,true);
            WriteAnchor(ref anchorSheet, anchorLines);

        }

        public override void TransformExcelToTxt()
        {
            // Error 101 means the workbook at sourcePath could not be opened, and 102 means one of
            // the four named sheets is absent. Both return before filePath is touched.
            IWorkbook book = GetWorkbook(sourcePath);
            if (book == null)
            {
                SetErrorCode(101);
                return;
            }

            ISheet generalInfoSheet = book.GetSheet(Properties.Settings.Default.Data_nameGeneralInfo);
            ISheet parentSheet = book.GetSheet(Properties.Settings.Default.Data_nameParent);
            ISheet genotypeSheet = book.GetSheet(Properties.Settings.Default.Data_nameGenotype);
            ISheet anchorSheet = book.GetSheet(Properties.Settings.Default.Data_nameAnchor);

            if (generalInfoSheet == null || parentSheet == null || genotypeSheet == null || anchorSheet == null)
            {
                SetErrorCode(102);
                return;
            }

            // Overwrites filePath in the system default encoding. A section header is written
            // before each sheet, and the finally block closes the writer even if a sheet write
            // throws.
            StreamWriter writeFile = new StreamWriter(filePath, false, System.Text.Encoding.Default);
            try
            {
                writeFile.WriteLine(SNP.Input_head);

                WriteGeneralInfoSheet(ref writeFile, generalInfoSheet);

                writeFile.WriteLine(SNP.Input_headMarkerTypesOfParents);
                WriteSheet(ref writeFile, parentSheet);

                writeFile.WriteLine(SNP.Input_headMarkerTypesOfProgenies);
                WriteSheet(ref writeFile, genotypeSheet);


                writeFile.WriteLine(SNP.Input_headAnchor);
                WriteSheet(ref writeFile, anchorSheet);
            }
            finally
            {
                writeFile.Close();
                writeFile.Dispose();
            }
        }
        public override List<ChrData> GetChromosomes()
        {
            return null;
        }

        /// <summary>
        /// Copies the project and path fields into a new parameter object and calls Read before
        /// returning it.
        /// </summary>
        public override ParBase GetParClass()
        {
            ParBase par = new BINPar();
            par.projectPath = projectPath;

            par.inputFileType = fileType;
            par.fileName = fileName;
            par.inputFilePARName = parName;

            par.inputPathAbs = inputPathAbs;
            par.inputfilePathAbs = inputFilePathAbs;
            par.inputFilePARPathAbs = inputFilePARPathAbs;
            par.inputFileResultsPathAbs = inputFileResultsPathAbs;

            par.Read();

            return par;
        }
        public override Figures GetFiguresClass()
        {
            return new Figures();
        }

        public override FiguresBase GetFiguresDataClass(string method)
        {
            return null;
        }

        #region other method
        public void GetHeadParameter(string path)
        {
            string[] lines = File.ReadAllLines(path);
            List<int> num = new List<int>();

            // Collects the first five lines that are not comments and whose first token parses as
            // an integer. The catch skips lines that do not parse, and setting i to lines.Length
            // ends the loop after the fifth value. The fields change only if all five were found.
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                if (text.IndexOf('!') != 0 && text != string.Empty)
                {
                    try
                    {
                        num.Add(Convert.ToInt32(lines[i].Split(separator, StringSplitOptions.RemoveEmptyEntries)[0]));
                        if (num.Count >= 5) i = lines.Length;
                    }
                    catch { }
                }
            }
            if (num.Count == 5)
            {
                mappingPopulationType = num[0];
                mappingFunction= num[1];
                markerSpaceType = num[2];
                numberOfMarkers = num[3];
                populationSize = num[4];

            }
        }
        public void WriteGeneralInfo(ref ISheet sheet)
        { 

            // Each row holds a value as text in column 0 and its label in column 1, in the same
            // order as the header values in the text file.
            IRow row0 = sheet.CreateRow(0);
            row0.CreateCell(0).SetCellValue(mappingPopulationType.ToString());
            row0.CreateCell(1).SetCellValue(SNP.Input_mappingPopulationType);

            IRow row1 = sheet.CreateRow(1);
            row1.CreateCell(0).SetCellValue(mappingFunction.ToString());
            row1.CreateCell(1).SetCellValue(SNP.Input_mappingFunction);

            IRow row2 = sheet.CreateRow(2);
            row2.CreateCell(0).SetCellValue(markerSpaceType.ToString());
            row2.CreateCell(1).SetCellValue(SNP.Input_markerSpaceType);

            IRow row3 = sheet.CreateRow(3);
            row3.CreateCell(0).SetCellValue(numberOfMarkers.ToString());
            row3.CreateCell(1).SetCellValue(SNP.Input_markersNumbers);

            IRow row4 = sheet.CreateRow(4);
            row4.CreateCell(0).SetCellValue(populationSize.ToString());
            row4.CreateCell(1).SetCellValue(SNP.Input_populationSize);         
        }

        public void GetDataOneLine(ref List<string> parent, ref List<string> genotype,ref List<string> anchor)
        {
            string[] lines = File.ReadAllLines(filePath);

            // Records start at the sixth counted line, after the five header values.
            int head = 6;
            int markerNum = numberOfMarkers;
            List<string> markerType = new List<string>();

            int line = 1;

            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                if (text.IndexOf("!") != 0 && text != string.Empty)
                {
                    if (line >= head)
                    {
                        string s1 = text;
                        if (text.Length>20)
                        {
                            s1.Remove(20);
                        }
                        string[] values = s1.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                        // A line whose first token fails isMarkerType starts a new record, and a
                        // line that passes it is appended with a space to the previous record. In
                        // this way one marker's record can span several lines. A passing line that
                        // comes before any record is dropped.
                        if (!isMarkerType(values[0]))
                        {
                            markerType.Add(text);
                        }
                        else
                        {
                            if (markerType.Count > 0)
                            {
                                int lastIndex = markerType.Count - 1;
                                markerType[lastIndex] = markerType[lastIndex] + " " + text;
                            }
                        }

                    }


                    line++;
                }
               
            }


            // Records form three consecutive blocks of numberOfMarkers each. With 3 markers,
            // records 0 to 2 are parents, 3 to 5 are genotypes and 6 to 8 are anchors. GetRange
            // throws if there are fewer than 9 records.
            parent = markerType.GetRange(0, markerNum);
            genotype = markerType.GetRange(markerNum, markerNum);
            anchor = markerType.GetRange(markerNum * 2, markerNum);

        }
        public void WriteParent(ref ISheet sheet, List<string> text)
        {
            if (text == null) return;

            // Row i holds record i, with one text cell for each token.
            for (int i = 0; i < text.Count; i++)
            {
                IRow dataRow = sheet.CreateRow(i);
                string[] values = text[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < values.Length; j++)
                {
                    dataRow.CreateCell(j).SetCellValue(values[j]);
                }
            }
        }
        public void GetGridView(ref DataGridView data)
        {

            data.Columns.Clear();
            data.Rows.Clear();
            // Only the first four columns are filled here. ChiSquare, DistortP and Deleted stay
            // empty until GetResultData. The Double value type on column 3 makes it sort as a
            // number.
            data.ColumnCount = 7;
            data.Columns[0].Name = "MarkerID";
            data.Columns[0].Width = 80;

            data.Columns[1].Name = "MarkerName";
            data.Columns[1].Width = 80;

            data.Columns[2].Name = "AnchorInfo";
            data.Columns[2].Width = 80;

            data.Columns[3].Name = "Missing(%)";


            data.Columns[3].Width = 80;

            data.Columns[4].Name = "ChiSquare";
            data.Columns[4].Width = 80;

            data.Columns[5].Name = "DistortP";
            data.Columns[5].Width = 80;

            data.Columns[6].Name = "Deleted";
            data.Columns[6].Width = 80;

            data.Columns[3].ValueType = Type.GetType("System.Double");


            // markerNames must hold numberOfMarkers entries, because that index is not guarded.
            // For the two arrays, an index out of range or a value outside the Int16 range falls
            // back to 0.
            for (int i = 0; i < numberOfMarkers; i++)
            {
                object[] rowValues = new object[data.ColumnCount];
                rowValues[0] = i + 1;
                rowValues[1] = markerNames[i];

                try { rowValues[2] = Convert.ToInt16(anchorInfo[i]); } catch { rowValues[2] = 0; }
                try { rowValues[3] = Convert.ToDouble(missingRate[i]); } catch { rowValues[3] = 0; }
                data.Rows.Add(rowValues);
            }

        }
        public void GetResultData(ref DataGridView data)
        {

            string resultPath;
            resultPath = GetResultPath("sum");
            if (!File.Exists(resultPath))
            {
                return;
            }
            string[] lines = File.ReadAllLines(resultPath);
            if (lines.Length <= 1) return;

            for (int i = 1; i < lines.Length; i++)
            {
                string[] values = lines[i].Trim().Split(separator, StringSplitOptions.RemoveEmptyEntries);

                try { data.Rows[i - 1].Cells[3].Value = Convert.ToDouble(values[3]); } catch { data.Rows[i - 1].Cells[3].Value = 0; }
                try { data.Rows[i - 1].Cells[4].Value = Convert.ToDouble(values[4]); } catch { data.Rows[i - 1].Cells[4].Value = 0; }
                try { data.Rows[i - 1].Cells[5].Value = Convert.ToDouble(values[5]); } catch { data.Rows[i - 1].Cells[5].Value = 0; }
                try { data.Rows[i - 1].Cells[6].Value = Convert.ToInt16(values[6]); } catch { data.Rows[i - 1].Cells[6].Value = 0; }
            }

        }

        #endregion

        #region marker parents
         /// <summary>
         /// Holds a pair of parent strings, both empty by default.
         /// </summary>
         public class MarkerParent
        {
            public string P1 = string.Empty;
            public string P2 = string.Empty;


        }
        #endregion
    }
}
