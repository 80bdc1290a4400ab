/*
 * Reads a PLQ text input into seven header values, a chromosome list and a marker list, and
 * converts it to and from an Excel workbook with general info, chromosome, linkage map, genotype
 * and phenotype sheets. LoadData runs CHECKERRORPLQ and ReadLOGFile, stops when errorNum reaches
 * 100, and otherwise parses the file with GetData. Genotype and phenotype records are not kept in
 * memory; GetDataOneLine re-reads them from filePath whenever a workbook is written. The parsed
 * fields then feed GetChromosomes, the PLQPar object from GetParClass and the figure objects,
 * which also copy their paths from base class fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using PELVAZO.Src.Module.PLQ;

namespace PELVAZO
{
    /// <summary>
    /// Holds the parsed header, chromosomes and markers of one PLQ file; paths, error state and the
    /// Excel helpers come from FileBase.
    /// </summary>
    public class PLQFile : FileBase
    {
        //info
        public int numInfo = 7;
        /// <summary>
        /// Header values, in the order they appear as the first seven data lines; each is parsed
        /// with Convert.ToInt16, so a value above 32767 throws OverflowException.
        /// </summary>
        public int mappingPopulationType;
        public int mappingFunction;
        public int markerSpaceType;
        public int markerSpaceUnit;
        public int numberOfChromosomes;
        public int populationSize;
        public int numberOfTraits;

        /// <summary>
        /// Filled by GetData in file order; a marker's chrID is a 1-based position in chromosomes,
        /// which GetChromosomes relies on.
        /// </summary>
        public List<Chr> chromosomes;
        public List<Marker> markers;

        public PLQFile()
        {
            Init();
        }

        #region Load
        /// <summary>
        /// Resets every header count to zero and replaces both lists; GetData only appends, so Init
        /// must run before parsing a second file into the same object.
        /// </summary>
        public void Init()
        {
            mappingPopulationType = 0;
            mappingFunction = 0;
            markerSpaceType = 0;
            markerSpaceUnit = 0;
            numberOfChromosomes = 0;
            populationSize = 0;
            numberOfTraits = 0;
            chromosomes = new List<Chr>();
            markers = new List<Marker>();
        }

        //读取项目文件
        public override void LoadData(string path)
        {
            GetPath(path);
            int filePathLen = GetL(filePath);

            // errorNum is passed by ref so CHECKERRORPLQ can set it; a value of 100 or more
            // returns before CloseFortran and GetData run, leaving the fields as they were.
            errorNum = 0;
            CHECKERRORPLQ(filePathLen, filePath, ref errorNum);
            ReadLOGFile();
            if (errorNum >= 100)
            {
                return;
            }
            CloseFortran();

            GetData(filePath);
        }

        //读取PLQ文件
        public override void GetData(string path)
        {
            filePath = path;
            string[] strs = File.ReadAllLines(path);
            // i_info counts only data lines, starting at 1: lines that are blank after trimming or
            // start with "!" are skipped and do not advance it. i_chr and i_mk are 1-based
            // counters of chromosomes and markers read so far.
            int i_info = 1;
            int i_chr = 1;
            int i_mk = 1;
            int markerCount = 0;
            for (int i = 0; i < strs.Length; i++)
            {
                string line = strs[i];
                #region checked line
                line = line.Trim();
                char[] delimiters = new char[] { ' ', '\t', '\r', '\n' };
                string[] strtemp = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                // Only a "!" in the first position marks a comment; a line with "!" later on is
                // still parsed as data.
                if (line.IndexOf("!") != 0 && line != string.Empty)
                {
                    #region read info
                    if (i_info == 1)
                    {
                        mappingPopulationType = Convert.ToInt16(strtemp[0]);
                    }
                    if (i_info == 2)
                    {
                        mappingFunction = Convert.ToInt16(strtemp[0]);
                    }
                    if (i_info == 3)
                    {
                        markerSpaceType = Convert.ToInt16(strtemp[0]);
                    }
                    if (i_info == 4)
                    {
                        markerSpaceUnit = Convert.ToInt16(strtemp[0]);
                    }
                    if (i_info == 5)
                    {
                        numberOfChromosomes = Convert.ToInt16(strtemp[0]);
                    }
                    if (i_info == 6)
                    {
                        populationSize = Convert.ToInt16(strtemp[0]);
                    }
                    if (i_info == 7)
                    {
                        numberOfTraits = Convert.ToInt16(strtemp[0]);
                    }
                    #endregion
                    if (i_info > numInfo)
                    {
                        #region read chromosome
                        // markerCount is summed while the chromosome lines are read, so it is
                        // complete before the first marker line is reached.
                        if (i_chr <= numberOfChromosomes)
                        {
                            Chr chr = new Chr();
                            chr.chrName = strtemp[0];
                            // A chromosome line needs at least two tokens and a marker line at
                            // least three, otherwise indexing strtemp throws.
                            chr.markerNum = Convert.ToInt16(strtemp[1]);
                            chromosomes.Add(chr);
                            markerCount += chr.markerNum;
                            i_chr++;
                        }
                        #endregion
                        if (i_info > (numInfo + numberOfChromosomes))
                        {
                            #region read linkagemap
                            if (i_mk <= markerCount)
                            {
                                Marker marker = new Marker();
                                marker.markerName = strtemp[0];
                                marker.chrID = Convert.ToInt16(strtemp[1]);
                                marker.positionOrInterval = Convert.ToDouble(strtemp[2]);
                                markers.Add(marker);
                                i_mk++;
                            }
                            #endregion
                            if (i_info > (numInfo + numberOfChromosomes + markerCount))
                            {
                                // Setting i past the end stops the for loop at the first data line
                                // after the markers.
                                i = strs.Length;
                            }
                        }
                    }
                    i_info++;
                }
                #endregion
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// 保存项目文件
        /// </summary>
        public override void SaveData()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.RestoreDirectory = true;
            sfd.AddExtension = false;
            sfd.Title = appName;
            sfd.FileName = (Path.GetFileName(filePath));
            // Opens the dialog in the examples folder under the startup path when it exists, and
            // in the startup folder otherwise.
            String floderInitalPath = (Application.StartupPath + "\\" + Properties.Settings.Default.App_folderExamples);
            if (!Directory.Exists(floderInitalPath))
            {
                floderInitalPath = (Application.StartupPath);
            }
            sfd.InitialDirectory = floderInitalPath;
            sfd.Filter = fileFilter;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                string savePath = sfd.FileName;
                // Takes the text after the last dot, lower-cased; with no dot LastIndexOf gives
                // -1, so the whole lower-cased path becomes saveType and matches no branch.
                string saveType = savePath.Remove(0, savePath.LastIndexOf(".") + 1).ToLower();

                // Saving under the file's own type copies the source file unchanged, and skips the
                // copy when both paths name the same file, compared without regard to case.
                if (saveType == fileType)
                {
                    FileInfo sourceFile = new FileInfo(filePath);
                    FileInfo targetFile = new FileInfo(savePath);
                    if (!string.Equals(sourceFile.FullName, targetFile.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        File.Copy(filePath, savePath, true);
                    }
                }
                else
                {
                    IWorkbook wb;
                    if (saveType == "xlsx")
                    {
                        wb = new XSSFWorkbook();
                    }
                    else if (saveType == "xls")
                    {
                        wb = new HSSFWorkbook();
                    }
                    else
                    {
                        // Any extension other than the file type, xlsx or xls returns without
                        // writing anything.
                        return;
                    }
                    WriteExcel(ref wb);
                    FileStream fs = new FileStream(savePath, FileMode.Create, FileAccess.Write);
                    wb.Write(fs);
                    fs.Close();
                    wb.Close();
                    GC.Collect();
                }
            }
        }
        #endregion

        #region Clear
        /// <summary>
        /// 清除日志文件
        /// </summary>
        public override void ClearData(bool isAll)
        {
            // Deletes the log file in folderFile, whatever isAll is.
            inputFileLOGPathAbs = Path.Combine(folderFile, logName);
            if (File.Exists(inputFileLOGPathAbs))
            {
                File.Delete(inputFileLOGPathAbs);
            }
        }
        #endregion

        #region Excel
        /// <summary>
        /// write plq file to excel
        /// </summary>
        public override void WriteExcel(ref IWorkbook workbook)
        {
            // Sheets are created in this order, and the genotype and phenotype sheets stay empty
            // if GetDataOneLine does not find exactly one record per marker and trait.
            ISheet generalInfoSheet = workbook.CreateSheet(Properties.Settings.Default.Data_nameGeneralInfo);
            WriteGeneralInfo(ref generalInfoSheet);

            ISheet chrSheet = workbook.CreateSheet(Properties.Settings.Default.Data_nameChromosome);
            WriteChromosome(ref chrSheet, chromosomes);

            ISheet mkSheet = workbook.CreateSheet(Properties.Settings.Default.Data_nameLinkageMap);
            WriteLinkageMap(ref mkSheet, markers);

            ISheet genotypeSheet = workbook.CreateSheet(Properties.Settings.Default.Data_nameGenotype);
            ISheet phenotypeSheet = workbook.CreateSheet(Properties.Settings.Default.Data_namePhenotype);

            List<String> alleles = new List<String>();
            List<String> phenotypes = new List<String>();
            GetDataOneLine(ref alleles, ref phenotypes);
            WriteGenotype(workbook, ref genotypeSheet, alleles, populationSize, true);
            WritePhenotype(workbook, ref phenotypeSheet, phenotypes, populationSize);
        }

        /// <summary>
        /// transform excel to txt for plq
        /// </summary>
        public override void TransformExcelToTxt()
        {
            IWorkbook book = GetWorkbook(sourcePath);
            if (book == null)
            {
                // Error 101 means no workbook was read from sourcePath; 102 below means one of the
                // five named sheets is missing. Both return before filePath is opened, so the
                // existing text file is left untouched.
                SetErrorCode(101);
                return;
            }
            ISheet generalInfoSheet = book.GetSheet(Properties.Settings.Default.Data_nameGeneralInfo);
            ISheet chrSheet = book.GetSheet(Properties.Settings.Default.Data_nameChromosome);
            ISheet linkageMapSheet = book.GetSheet(Properties.Settings.Default.Data_nameLinkageMap);
            ISheet genotypeSheet = book.GetSheet(Properties.Settings.Default.Data_nameGenotype);
            ISheet phenotypeSheet = book.GetSheet(Properties.Settings.Default.Data_namePhenotype);
            if (generalInfoSheet == null || chrSheet == null || linkageMapSheet == null || genotypeSheet == null || phenotypeSheet == null)
            {
                SetErrorCode(102);
                return;
            }
            // Overwrites filePath (append is false) in the system default encoding; the finally
            // block closes the writer even when writing a sheet throws.
            StreamWriter sw = new StreamWriter(filePath, false, System.Text.Encoding.Default);
            try
            {
                // Sections are written in the same order GetData and GetDataOneLine read them:
                // general info, chromosome table, marker table, genotype and phenotype, each after
                // its PLQ header text.
                sw.WriteLine(PLQ.Input_head);
                WriteGeneralInfoSheet(ref sw, generalInfoSheet);
                sw.WriteLine();
                sw.WriteLine(PLQ.Input_headLinkageMap);
                sw.WriteLine(PLQ.Input_headLinkageMap1);
                WriteSheet(ref sw, chrSheet);
                sw.WriteLine(PLQ.Input_headLinkageMap2);
                WriteSheet(ref sw, linkageMapSheet);
                sw.WriteLine();
                sw.WriteLine(PLQ.Input_headGenotype);
                WriteSheet(ref sw, genotypeSheet);
                sw.WriteLine();
                sw.WriteLine(PLQ.Input_headPhenotypic);
                WriteSheet(ref sw, phenotypeSheet);
            }
            finally
            {
                sw.Close();
                sw.Dispose();
            }
        }
        #endregion

        #region Data Mining
        /// <summary>
        /// get ChrData list 
        /// </summary>
        /// <returns>linkage map</returns>
        public override List<ChrData> GetChromosomes()
        {
            // Builds one ChrData per chromosome, taking the chromosome's 1-based position as its
            // ID. Example: markers with chrID 1, 1, 2 give chromosome 1 MarkerId 1 and 2, and
            // chromosome 2 MarkerId 3, where MarkerId is the marker's 1-based index in markers.
            List<ChrData> linkage = new List<ChrData>();
            for (int i = 1; i <= this.chromosomes.Count; i++)
            {
                ChrData chr = new ChrData();
                for (int j = 0; j < this.markers.Count; j++)
                {
                    // Name and space fields are set only inside this match, so a chromosome with
                    // no markers is still added but without them set here.
                    if (this.markers[j].chrID == i)
                    {
                        chr.SpaceType = this.markerSpaceType;
                        chr.SpaceUnit = this.markerSpaceUnit;
                        chr.ChrName = this.chromosomes[i - 1].chrName;
                        chr.MarkerId.Add((j + 1));
                        chr.MarkerNames.Add(this.markers[j].markerName);
                        chr.Dis.Add(this.markers[j].positionOrInterval);
                    }
                }
                linkage.Add(chr);
            }
            return linkage;
        }

        public override ParBase GetParClass()
        {
            // Each call builds a new PLQPar sized by marker count and population size, copies the
            // project paths into it and calls Read, so the returned values reflect the parameter
            // file at call time.
            ParBase par = new PLQPar(markers.Count, populationSize);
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
            Figures figures = new Figures();
            // The linkage map figure is always offered; the result figures are checked only when
            // the results folder exists.
            figures.figuresLinkageMap = true;
            if (Directory.Exists(inputFileResultsPathAbs))
            {
                PLQPar par = (PLQPar)GetParClass();
                // A method's figure is enabled only when its indicator is set in the parameter
                // file and its result file exists.
                if (par.SMAIndicator)
                {
                    figures.figuresSMA = File.Exists(GetResultPath("rsm"));
                }
                if (par.IMADDIndicator)
                {
                    figures.figuresIMADD = File.Exists(GetResultPath("rim"));
                }
                if (par.ICIMADDIndicator)
                {
                    figures.figuresICIMADD = File.Exists(GetResultPath("ric"));
                }
            }
            return figures;
        }

        public override FiguresBase GetFiguresDataClass(string method)
        {
            FiguresBase bmd;
            // Additive and single-marker methods get 2D figures, the epistasis methods 3D figures
            // and the IMEPIQ pair ring figures; any other name falls back to 2D.
            if (method == "ICIMADD" || method == "IMADD" || method == "SMA" || method == "SGM")
            {
                bmd = new Figures2D();
            }
            else if (method == "ICIMEPI" || method == "IMEPI")
            {
                bmd = new Figures3D();
            }
            else if (method == "ICIMEPIQ" || method == "IMEPIQ")
            {
                bmd = new FiguresRing();
            }
            else
            {
                bmd = new Figures2D();
            }

            bmd.projectPath = projectPath;
            bmd.inputFileType = fileType;
            bmd.fileName = fileName;
            bmd.inputFilePARName = parName;
            bmd.inputPathAbs = inputPathAbs;
            bmd.inputfilePathAbs = inputFilePathAbs;
            bmd.inputFilePARPathAbs = inputFilePARPathAbs;
            bmd.inputFileResultsPathAbs = inputFileResultsPathAbs;
            bmd.methodName = method;
            bmd.mappingOrSimulation = 1;

            bmd.mappingPopulationType = mappingPopulationType;
            bmd.isDominance = IsDom(mappingPopulationType);

            bmd.linkage = GetChromosomes();
            bmd.traitNum = numberOfTraits;

            // Threshold, step and, when a threshold applies, thresholdQTL must be set before Read,
            // which is called last once every field is filled.
            ParBase par = GetParClass();
            bmd.isThreshold = par.IsThreshold(method);
            bmd.threshold = par.GetThreshold(method);
            bmd.step = par.GetStep(method);
            if (bmd.isThreshold)
            {
                bmd.thresholdQTL = GetThresholdQTL(method);
            }
            bmd.Read();

            return bmd;
        }
        #endregion

        #region Inner
        /// <summary>
        /// write general information to worksheet in excel
        /// </summary>
        /// <param name="sheet">worksheet</param>
        public void WriteGeneralInfo(ref ISheet sheet)
        {
            // Writes one row per header value, value in column 0 as text and its PLQ label in
            // column 1, in the same order GetData reads them.
            IRow info0 = sheet.CreateRow(0);
            info0.CreateCell(0).SetCellValue(mappingPopulationType.ToString());
            info0.CreateCell(1).SetCellValue(PLQ.Input_mappingPopulationType);
            IRow info1 = sheet.CreateRow(1);
            info1.CreateCell(0).SetCellValue(mappingFunction.ToString());
            info1.CreateCell(1).SetCellValue(PLQ.Input_mappingFunction);
            IRow info2 = sheet.CreateRow(2);
            info2.CreateCell(0).SetCellValue(markerSpaceType.ToString());
            info2.CreateCell(1).SetCellValue(PLQ.Input_markerSpaceType);
            IRow info3 = sheet.CreateRow(3);
            info3.CreateCell(0).SetCellValue(markerSpaceUnit.ToString());
            info3.CreateCell(1).SetCellValue(PLQ.Input_markerSpaceUnit);
            IRow info4 = sheet.CreateRow(4);
            info4.CreateCell(0).SetCellValue(numberOfChromosomes.ToString());
            info4.CreateCell(1).SetCellValue(PLQ.Input_numberOfChromsomes);
            IRow info5 = sheet.CreateRow(5);
            info5.CreateCell(0).SetCellValue(populationSize.ToString());
            info5.CreateCell(1).SetCellValue(PLQ.Input_populationSize);
            IRow info6 = sheet.CreateRow(6);
            info6.CreateCell(0).SetCellValue(numberOfTraits.ToString());
            info6.CreateCell(1).SetCellValue(PLQ.Input_numberOftraits);
        }

        /// <summary>
        /// get one lines
        /// </summary>
        /// <param name="genotype">genotype lines</param>
        /// <param name="phenotype">phenotype lines</param>
        public void GetDataOneLine(ref List<String> genotype, ref List<String> phenotype)
        {
            // lid is the 1-based index of the first data line after the header, chromosome and
            // marker lines, counted over loaded items: 7 + 2 chromosomes + 3 markers + 1 gives 13.
            int lid = this.numInfo + this.chromosomes.Count + this.markers.Count + 1;
            int loci = this.markers.Count;
            string[] strs = File.ReadAllLines(filePath);
            List<String> fits = new List<string>();
            int line_index = 1;
            for (int i = 0; i < strs.Length; i++)
            {
                string line = strs[i];
                #region checked line
                line = line.Trim();
                if (line.IndexOf("!") != 0 && line != string.Empty)
                {
                    if (line_index >= lid)
                    {
                        string tline = line;
                        if (line.Length > 64)
                        {
                            tline.Remove(64);
                        }
                        string[] strtemps = tline.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        // A line whose first token isMarkerType rejects starts a new record; a
                        // line it accepts is appended with a space to the last record, so a record
                        // spread over several lines is joined. Such lines before any record are
                        // dropped.
                        if (!this.isMarkerType(strtemps[0]))
                        {
                            fits.Add(line);
                        }
                        else if (fits.Count > 0)
                        {
                            int index = fits.Count - 1;
                            fits[index] = fits[index] + " " + line;
                        }
                    }
                    line_index++;
                }
                #endregion
            }

            // Records are split only when their count equals markers plus traits: the first loci
            // records are genotypes, the rest phenotypes. Otherwise both lists stay as the caller
            // passed them.
            if (fits.Count == (loci + this.numberOfTraits))
            {
                genotype = fits.GetRange(0, loci);
                phenotype = fits.GetRange(loci, this.numberOfTraits);
            }
        }
        #endregion
    }
}
