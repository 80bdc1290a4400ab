/*
 * Imports a data file of one type into a project folder and prepares the paths, log, parameter
 * file and native library copy for a calculation on it. Initialization reads application settings
 * and fixes the file type and project path. OpenFile then either copies a file of that type or has
 * a subclass convert an Excel workbook, and then calls ClearData and LoadData. GetPath derives the
 * relative and absolute paths that the log, parameter, result and threshold helpers read, copies
 * the library files and calls DoFortran; CloseFortran undoes the library part afterwards. Failure
 * is tracked in errorNum and message, where a code of 100 or more stops OpenFile and suppresses
 * WriteLOGFile.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PELVAZO
{
    /// <summary>
    /// Subclasses supply loading, saving, clearing and Excel conversion for one file type through
    /// the abstract methods. This base holds the shared path, error and message state that those
    /// methods and the helpers here read and write.
    /// </summary>
    public abstract class FileBase : DllFortran
    {
        /// <summary>
        /// 应用程序名称
        /// </summary>
        public string appName;
        /// <summary>
        /// 应用程序路径
        /// </summary>
        public string appPath;

        /// <summary>
        /// 标记数据中，列数，染色体
        /// </summary>
        public int dataChromosomeNameLen;
        /// <summary>
        /// 标记数据中，列数，标记
        /// </summary>
        public int dataMarkerNameLen;
        /// <summary>
        /// 数据分割字符
        /// </summary>
        public char[] separator;

        /// <summary>
        /// 文件输入输出类型，1-输入，0-输出
        /// </summary>
        public int fileInOutType;
        /// <summary>
        /// 项目保存路径
        /// </summary>
        public string projectPath;
        /// <summary>
        /// 文件类型
        /// </summary>
        public string fileType;
        /// <summary>
        /// 过程记录文件，文件类型.INF.txt
        /// </summary>
        public string logName;
        /// <summary>
        /// 参数文件，文件类型.PAR.txt
        /// </summary>
        public string parName;
        /// <summary>
        /// 结果存放文件夹,RESULT
        /// </summary>
        public string resultFolderName;
        /// <summary>
        /// 文件类型过滤器
        /// </summary>
        public string fileFilter;
        /// <summary>
        /// 原始文件路径
        /// </summary>
        public string sourcePath;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string fileName;
        /// <summary>
        /// 文件路径
        /// </summary>
        public string filePath;
        /// <summary>
        /// 文件类型文件夹路径，工程名/文件类型
        /// </summary>
        public string folderType;
        /// <summary>
        /// 工程文件
        /// </summary>
        public string folderFile;
        /// <summary>
        /// 错误编号
        /// </summary>
        public int errorNum;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string message;

        /// <summary>
        /// 相对路径_文件路径
        /// </summary>
        public string inputPath = string.Empty;
        /// <summary>
        /// 相对路径_文件
        /// </summary>
        public string inputFilePath = string.Empty;
        /// <summary>
        /// 相对路径_INF文件
        /// </summary>
        public string inputFileLOGPath = string.Empty;
        /// <summary>
        /// 相对路径_Par文件
        /// </summary>
        public string inputFilePARPath = string.Empty;
        /// <summary>
        /// 相对路径_Results文件夹
        /// </summary>
        public string inputFileResultsPath = string.Empty;
        /// <summary>
        /// 绝对路径_文件夹
        /// </summary>
        public string inputPathAbs = string.Empty;
        /// <summary>
        /// 绝对路径_Data.Txt
        /// </summary>
        public string inputFilePathAbs = string.Empty;
        /// <summary>
        /// 绝对路径_INF文件
        /// </summary>
        public string inputFileLOGPathAbs = string.Empty;
        /// <summary>
        /// 绝对路径_Par文件
        /// </summary>
        public string inputFilePARPathAbs = string.Empty;
        /// <summary>
        /// 绝对路径_Results文件夹
        /// </summary>
        public string inputFileResultsPathAbs = string.Empty;
        /// <summary>
        /// 绝对路径_IciMapping.Dll
        /// </summary>
        public string inputFileDllPathAbs = string.Empty;
        /// <summary>
        /// 绝对路径_IciMapping.Lib
        /// </summary>
        public string inputFileLibPathAbs = string.Empty;

        #region 构造函数
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public FileBase()
        {
            // Starts as an input object with an empty project path and file type, so every name
            // built from fileType here lacks the type part. The paths from OpenFile and GetPath
            // stay meaningless until Initialization is called again with real values.
            Initialization(1, string.Empty, string.Empty);
        }
        #endregion

        #region 公有方法
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="inouttype">文件输入输出类型，1-输入，0-输出</param> 
        /// <param name="proPath">工程文件路径</param>
        public void Initialization(int inouttype, string proPath, string filetype)
        {
            //应用程序名称
            appName = Properties.Settings.Default.APP_nameShort;
            //当前应用程序，执行文件所在的路径
            appPath = AppDomain.CurrentDomain.BaseDirectory;

            //标记数据中，列数，标记
            dataMarkerNameLen = Properties.Settings.Default.Data_numMarkerName;
            //标记数据中，列数，染色体
            dataChromosomeNameLen = Properties.Settings.Default.Data_numChromosomeName;
            //数据分割字符
            separator = new char[] { ' ', '\t', '\r', '\n' };

            // fileType must not be null because ToUpper is called on it. Path methods later depend
            // on projectPath, so both must be set before OpenFile or GetPath.
            fileInOutType = inouttype;
            projectPath = proPath;
            fileType = filetype;
            // For example, fileType "bip" gives logName "BIP." followed by the message suffix from
            // settings, and parName is built the same way with the parameters suffix.
            logName = fileType.ToUpper() + "." + Properties.Settings.Default.Project_suffixMessage;
            parName = fileType.ToUpper() + "." + Properties.Settings.Default.Project_suffixParameters;
            resultFolderName = Properties.Settings.Default.Project_folderResults;
            // This builds three entries in the label|pattern form of file dialog filters: the
            // program's own type, Excel .xls and Excel .xlsx, the three cases OpenFile accepts.
            fileFilter = appName + " File(*." + fileType + ")|*." + fileType + "|" + fileType.ToUpper() + "_File Excel_97-2003(*.xls)|*.xls|" + fileType.ToUpper() + "_File Excel_2007-2015(*.xlsx)|*.xlsx";
            // Per-file state is reset here, so one object can be re-initialized and reused for
            // another file.
            sourcePath = string.Empty;
            fileName = string.Empty;
            filePath = string.Empty;
            folderType = string.Empty;
            folderFile = string.Empty;
            // Zero means no error. OpenFile and WriteLOGFile treat any code of 100 or more as a
            // failure.
            errorNum = 0;
            message = string.Empty;
        }
        /// <summary>
        /// 基于类型文件/excel导入
        /// </summary>
        /// <param name="path">文件路径</param>
        public void OpenFile(string path)
        {
            //原始文件地址
            sourcePath = path;
            //文件后缀
            string pathend = Path.GetExtension(path).Remove(0, 1).ToLower();
            //文件名称
            string tempfilename = Path.GetFileNameWithoutExtension(path);

            // For example, path "C:\data\Pop1.xlsx" with fileType "bip" and projectPath "D:\Proj"
            // gives fileName "Pop1.bip" and filePath "D:\Proj\BIP\Pop1\Pop1.bip". It also gives
            // folderType "D:\Proj\BIP" and folderFile "D:\Proj\BIP\Pop1".
            fileName = tempfilename + "." + fileType;
            filePath = projectPath + @"\" + fileType.ToUpper() + @"\" + tempfilename + @"\" + tempfilename + "." + fileType;
            folderType = projectPath + @"\" + fileType.ToUpper();
            folderFile = projectPath + @"\" + fileType.ToUpper() + @"\" + tempfilename;
            //判断当前文件夹是否存在，如果不存在，则创建
            if (!Directory.Exists(folderType))
            {
                // The type folder and the dataset folder are both created before any copy, because
                // File.Copy and the Excel conversion write into folderFile.
                Directory.CreateDirectory(folderType);
            }
            //判断当前文件夹是否存在，如果不存在，则创建
            if (!Directory.Exists(folderFile))
            {
                Directory.CreateDirectory(folderFile);
            }
            // The comparison ignores case. When the chosen file already is the project copy,
            // nothing is copied or converted and ClearData is skipped; the copy is only reloaded.
            if (sourcePath.ToLower() != filePath.ToLower())
            {
                // pathend was lowered, so this matches only when fileType itself is lower case.
                if (pathend == fileType)//数据文件
                {
                    try
                    {
                        // Overwriting is allowed, so re-importing a file of the same name replaces
                        // the earlier project copy.
                        File.Copy(sourcePath, filePath, true);
                    }
                    catch
                    {
                        // On failure the method returns before ClearData and LoadData, so data
                        // already held by the object is left as it was.
                        message = "The file can't be copied.";
                        errorNum = 100;
                        return;
                    }
                }
                else if (pathend == "xls" || pathend == "xlsx")//excel文件
                {
                    //复制生成数据相关文件
                    try
                    {
                        //将excel文件转换为txt文件
                        TransformExcelToTxt();
                        // TransformExcelToTxt takes no arguments, so sourcePath and filePath are
                        // set above before it runs. It can report a problem through errorNum, for
                        // instance through SetErrorCode, and any code of 100 or more stops the
                        // import here.
                        if (errorNum >= 100)
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception text is stored as it is, without the "ErrorCode:" prefix
                        // that SetErrorCode adds.
                        message = ex.Message;
                        errorNum = 100;
                        return;
                    }
                }
                else
                {
                    // Any extension other than the file type, xls or xlsx ends here with code 100.
                    message = "Can not read this file";
                    errorNum = 100;
                    return;
                }
                // Old data is cleared only after a new copy or conversion has succeeded, and just
                // before the new file is loaded.
                this.ClearData(true);
            }
            // Loading always reads the project copy at filePath, never the original source file.
            this.LoadData(filePath);
        }

        /// <summary>
        /// 将要提交计算的相关文件拷贝到RESULT文件夹中
        /// </summary>
        /// <param name="path">文件或文件夹路径</param>
        public void GetPath(string path)
        {
            // This takes a file name or folder path and uses only its last component. The same
            // name derives the dataset folder, the file inside it and, with the type's extension,
            // fileName.
            string tempfilename = Path.GetFileNameWithoutExtension(path);//文件名称
            fileName = tempfilename + "." + fileType;
            //文件名称
            filePath = projectPath + @"\" + fileType.ToUpper() + @"\" + tempfilename + @"\" + tempfilename + "." + fileType;
            // These are the same absolute folders OpenFile builds, so GetPath can be called on a
            // dataset that already sits in the project.
            folderType = projectPath + @"\" + fileType.ToUpper();
            folderFile = projectPath + @"\" + fileType.ToUpper() + @"\" + tempfilename;

            // These paths are relative to projectPath and use the platform separator. For example,
            // fileType "bip" and name "Pop1" give inputPath "BIP\Pop1" and inputFilePath
            // "BIP\Pop1\Pop1.bip". The log, parameter and results entries are built the same way
            // under inputPath.
            inputPath = Path.Combine(fileType.ToUpper(), tempfilename);
            inputFilePath = Path.Combine(inputPath, fileName);
            inputFileLOGPath = Path.Combine(inputPath, logName);
            inputFilePARPath = Path.Combine(inputPath, parName);
            inputFileResultsPath = Path.Combine(inputPath, resultFolderName);

            // The absolute paths sit under folderFile, which is projectPath joined with inputPath.
            // Because of this, WriteLOGFile's Path.Combine(projectPath, inputFileLOGPath) points
            // to the same file as inputFileLOGPathAbs.
            inputFilePathAbs = filePath;
            inputFileLOGPathAbs = Path.Combine(folderFile, logName);
            inputFilePARPathAbs = Path.Combine(folderFile, parName);
            inputFileResultsPathAbs = Path.Combine(folderFile, resultFolderName);

            //判断当前文件夹是否存在，如果不存在，则创建
            if (!Directory.Exists(folderType))
            {
                // The dataset folder must exist before the library copy below is placed in it.
                Directory.CreateDirectory(folderType);
            }
            //判断当前文件夹是否存在，如果不存在，则创建
            if (!Directory.Exists(folderFile))
            {
                Directory.CreateDirectory(folderFile);
            }
            //DLL文件绝对路径
            inputFileDllPathAbs = Path.Combine(folderFile, Properties.Settings.Default.App_fortranDllName);
            //LIB文件绝对路
            inputFileLibPathAbs = Path.Combine(appPath, Properties.Settings.Default.App_fortranLibName);
            //判断是否复制文件
            if (!File.Exists(inputFileDllPathAbs))
            {
                // The library is copied into the dataset folder from fileDll, which is inherited
                // from DllFortran, and only when no copy is already there. CloseFortran deletes
                // this copy, so the next GetPath copies it again.
                File.Copy(fileDll, inputFileDllPathAbs, true);
            }
            if (!File.Exists(inputFileLibPathAbs))
            {
                // The second file goes to the application folder, not the dataset folder, and is
                // also copied only when absent. CloseFortran leaves this one in place.
                File.Copy(fileLib, inputFileLibPathAbs, true);
            }

            //生成dll的函数地址
            DoFortran(inputFileDllPathAbs);
        }

        /// <summary>
        /// 计算完毕、必须关闭DLL
        /// </summary>
        public void CloseFortran()
        {
            // Any failure is swallowed. If Close throws, the delete is skipped, the library copy
            // stays in the dataset folder, and nothing is reported through errorNum or message.
            try
            {
                // The library is closed first because the loaded copy is held open; deleting it
                // before Close would fail.
                this.dll.Close();
                //删除计算后的dll文件
                if (File.Exists(inputFileDllPathAbs))
                {
                    File.Delete(inputFileDllPathAbs);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 读取EXCEL工作簿
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>工作簿</returns>
        public IWorkbook GetWorkbook(string path)
        {
            // This stays null when the path contains neither extension, so callers must check the
            // result before using the workbook.
            IWorkbook workbook = null;
            // The workbook is built while the stream is open, and the using block closes the
            // stream before the method returns.
            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // ".xlsx" is tested first because ".xls" is also a substring of ".xlsx". The match
                // ignores case, and any other extension returns null.
                if (path.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    // IndexOf > 0 matches the text anywhere after the first character, so for
                    // example "a.xlsx.bak" also opens as an .xlsx workbook.
                    workbook = new XSSFWorkbook(fileStream);
                }
                else if (path.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    workbook = new HSSFWorkbook(fileStream);
                }
            }
            return workbook;
        }

        #region 私有方法
        /// <summary>
        /// 写入基本信息表
        /// </summary>
        /// <param name="sw">文件流</param>
        /// <param name="sheet">工作表</param>
        public void WriteGeneralInfoSheet(ref StreamWriter sw, ISheet sheet)
        {
            // LastRowNum is the zero-based index of the last row, which is why the loop runs with
            // <=.
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                // Row slots that were never created come back as null and are skipped.
                if (row != null)
                {
                    ICell cell0 = sheet.GetRow(i).GetCell(0);
                    ICell cell1 = sheet.GetRow(i).GetCell(1);
                    string tmp = string.Empty;
                    // Rows without a first cell write nothing. A missing second cell writes an
                    // empty value after the marker.
                    if (cell0 != null)
                    {
                        if (cell1 != null)
                        {
                            tmp = cell1.ToString();
                        }
                        // For example, cells "PopType" and "1" produce the line "PopType  !1",
                        // with the value after two spaces and "!".
                        sw.WriteLine(cell0.ToString() + "  !" + tmp);
                    }
                }
            }
        }
        /// <summary>
        /// 写入工作表
        /// </summary>
        /// <param name="sw">文件流</param>
        /// <param name="sheet">工作表</param>
        public void WriteSheet(ref StreamWriter sw, ISheet sheet)
        {
            // All rows are collected first and then written to the caller's writer in one call;
            // the writer stays open and remains the caller's to close.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                if (row != null)
                {
                    ICell cell0 = row.GetCell(0);
                    // A row whose first cell is missing or empty is dropped entirely, even if
                    // later cells have values.
                    if (cell0 != null && cell0.ToString() != string.Empty)
                    {
                        // row.Cells lists only the cells that exist, so the columns up to the last
                        // filled one are written by index, an empty cell among them as "-", which
                        // the readers take as missing; later values keep their columns.
                        List<string> values = new List<string>();
                        for (int j = 0; j < row.LastCellNum; j++)
                        {
                            ICell cell = row.GetCell(j);
                            values.Add(cell == null ? string.Empty : cell.ToString());
                        }
                        // For example, cells "M1", empty, "A", empty give values ["M1","","A",""].
                        // FindLastIndex returns 2, so filled is 3 and the written line is "M1 -
                        // A". The trailing empty cell is dropped.
                        int filled = values.FindLastIndex(v => v != string.Empty) + 1;
                        sb.AppendLine(string.Join(" ", values.Take(filled).Select(v => v == string.Empty ? "-" : v)));
                    }
                }
            }
            sw.Write(sb);
            sb.Clear();
        }

        #region 输出信息文件
        /// <summary>
        /// 设置错误代码
        /// </summary>
        /// <param name="num">错误代码</param>
        public void SetErrorCode(int num)
        {
            // Repeating the current code does nothing, so a message already extended by
            // AddErrorMessage is not reset.
            if (errorNum != num)
            {
                errorNum = num;
                // Codes below 100 only store the number and leave message unchanged. A code of 100
                // or more without a text below also keeps the old message.
                if (num >= 100)
                {
                    string tmp = "ErrorCode:" + num.ToString() + ". ";
                    if (num == 100)
                    {
                        // For example, SetErrorCode(102) sets message to "ErrorCode:102. Wrong
                        // sheet name. Please check it!".
                        message = tmp + "Wrong! Please check the file!";
                    }
                    else if (num == 101)
                    {
                        message = tmp + "Excel cannot be read. Please check it!";
                    }
                    else if (num == 102)
                    {
                        message = tmp + "Wrong sheet name. Please check it!";
                    }
                    else if (num == 103)
                    {
                        message = tmp + "General information(GeneralInfo) is error!";
                    }
                }
            }
        }
        /// <summary>
        /// 错误详细信息
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="rowID">行编号</param>
        /// <param name="lineID">列编号</param>
        public void AddErrorMessage(string sheetName, int rowID, int lineID)
        {
            // For example, ("Genotype", 3, 5) appends "Genotype-RowID:3-LineID:5" on a new line.
            // Each call adds one more line to message.
            string tmp = sheetName + "-RowID:" + rowID.ToString() + "-LineID:" + lineID.ToString();
            message = message + "\r\n" + tmp;
        }
        /// <summary>
        /// 写过程记录文件
        /// </summary>
        public void WriteLOGFile()
        {
            // The log is written only when no failure code is set, so a failed step leaves the
            // earlier log as it was.
            if (errorNum < 100)
            {
                try
                {
                    // GetPath must have run first. Until then inputFileLOGPath is empty, the
                    // target becomes projectPath itself, and the swallowed exception skips the
                    // write.
                    string filepath = Path.Combine(projectPath, inputFileLOGPath);
                    // The file is opened for appending in the system default encoding, and each
                    // message is preceded by a line break. ReadLOGFile reads the file back with
                    // the same encoding.
                    StreamWriter writeSW = new StreamWriter(filepath, true, Encoding.Default);
                    writeSW.WriteLine();
                    writeSW.Write(message);
                    writeSW.Close();
                    writeSW.Dispose();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// 读取过程记录文件
        /// </summary>
        public void ReadLOGFile()
        {
            if (File.Exists(inputFileLOGPathAbs) == true)
            {
                FileInfo FIO = new FileInfo(inputFileLOGPathAbs);
                // 5242880 is 5 × 1024 × 1024 bytes. A larger log is not loaded into message;
                // instead message gets a line that names the log file.
                if (FIO.Length < 5242880)
                {
                    // If the log file does not exist, message is left unchanged.
                    message = File.ReadAllText(inputFileLOGPathAbs, Encoding.Default);
                }
                else
                {
                    message = this.filePath + "read successfully!" + "\r\n" + "Please open the log information file-" + inputFileLOGPathAbs;
                }
            }
        }
        #endregion

        #region 获取参数文件
        /// <summary>
        /// 写参数文件(分析时自动生成)
        /// </summary>
        public void WritePARFile()
        {
            // Deleting and re-creating leaves a zero-length parameter file at inputFilePARPathAbs.
            // The dataset folder that GetPath creates must already exist.
            if (File.Exists(inputFilePARPathAbs))
            {
                File.Delete(inputFilePARPathAbs);
            }
            FileStream fileStream = File.Create(inputFilePARPathAbs);
            fileStream.Close();
        }
        #endregion

        /// <summary>
        /// 根据群体类型判断是否为显隐性
        /// </summary>
        /// <param name="popType">群体类型</param>
        /// <returns>true,显隐性;false,非显隐性</returns>
        public bool IsDom(int popType)
        {
            // Returns true for exactly the codes 7, 8, 13, 14, 15 and 16, and false for all
            // others.
            if (popType == 7 || popType == 8 || popType == 13 || popType == 14 || popType == 15 || popType == 16)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取结果文件路径
        /// </summary>
        /// <param name="type">结果文件后缀</param>
        /// <returns>结果文件路径</returns>
        public string GetResultPath(string type)
        {
            // For example, fileName "Pop1.bip" and type "TIC" give the results folder path
            // followed by "\Pop1.tic". fileName must contain a '.', which OpenFile and GetPath
            // always add, and the folder itself is not created here.
            return inputFileResultsPathAbs + "\\" + fileName.Remove(fileName.LastIndexOf('.')) + "." + type.ToLower();
        }

        /// <summary>
        /// 布尔型转为int型
        /// </summary>
        /// <param name="isdo">布尔型</param>
        /// <returns>int型</returns>
        public int GetIntBool(bool isdo)
        {
            if (isdo)
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// 获取字符串长度,汉字算两位
        /// </summary>
        /// <param name="c">字符串</param>
        /// <returns>字符串长度</returns>
        public int GetL(string c)
        {
            // Each character outside the range 0 to 255 is replaced by the two letters "OK", so it
            // counts twice. For example, "ab中" becomes "abOK", which has length 4.
            return Regex.Replace(c, "[^\\x00-\\xff]", "OK").Length;
        }
        /// <summary>
        /// 小数点后面保留4位有效数字并删除末尾0
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>string</returns>
        public string GetDoubleL(object obj)
        {
            // The number is rounded to four decimals and trailing zeros and a bare dot are
            // removed. For example, 3.14159 becomes "3.1416", 2.5 stays "2.5", and 5 becomes
            // "5.0000" and then "5". Text that does not convert is returned trimmed.
            string data = obj.ToString().Trim();
            int length = data.Length;
            int dotIndex = data.LastIndexOf('.');
            string RE = data;
            try
            {
                //转换为double类型，
                RE = Convert.ToDouble(obj).ToString("F4");
                RE = RE.TrimEnd(new char[] { '0' });
                RE = RE.TrimEnd(new char[] { '.' });
            }
            catch
            {
            }
            return RE;
        }
        /// <summary>
        /// 小数点后面保留4位有效数字并删除末尾0
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>string</returns>
        public string GetDoubleQ(object obj)
        {
            string data = obj.ToString().Trim();
            int length = data.Length;
            int dotIndex = data.LastIndexOf('.');
            // dotlen is the number of characters after the last '.'. For "0.123456" it is 6, which
            // is more than 4, so the result is "0.1235", while "12.5" has 1 and is returned as it
            // is. Without a dot, dotIndex is -1 and dotlen equals the length. So "1E-05" has
            // length 5 and is rewritten to "0".
            int dotlen = length - dotIndex - 1;
            string RE = data;
            try
            {
                if (dotlen > 4)
                {
                    //转换为double类型，
                    RE = Convert.ToDouble(obj).ToString("F4");
                    RE = RE.TrimEnd(new char[] { '0' });
                    RE = RE.TrimEnd(new char[] { '.' });
                }
            }
            catch
            {
            }
            return RE;
        }
        /// <summary>
        /// Takes the same steps as GetDoubleQ, so it returns the same string for the same input.
        /// </summary>
        public string GetDoubleP(object obj)
        {
            string data = obj.ToString().Trim();
            int length = data.Length;
            int dotIndex = data.LastIndexOf('.');
            int dotlen = length - dotIndex - 1;
            string RE = data;
            try
            {
                if (dotlen > 4)
                {
                    //转换为double类型，
                    RE = Convert.ToDouble(obj).ToString("F4");
                    RE = RE.TrimEnd(new char[] { '0' });
                    RE = RE.TrimEnd(new char[] { '.' });
                }
            }
            catch
            {
            }
            return RE;
        }
        /// <summary>
        /// 判断分子标记类型
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool isMarkerType(string text)
        {
            // The match is exact and case-sensitive with no trimming, so "a" or " A" with a space
            // returns false even though "A" returns true.
            if (text == "2" || text == "A" || text == "AA" || text == "1" || text == "H" || text == "AB" || text == "BA" || text == "0" || text == "B" || text == "BB" || text == "12" || text == "AH" || text == "HA" || text == "AX" || text == "XA" || text == "A*" || text == "*A" || text == "A_" || text == "_A" ||
                text == "D" || text == "10" || text == "BH" || text == "HB" || text == "BX" || text == "XB" || text == "B*" || text == "*B" || text == "B_" || text == "_B" ||
                text == "R" || text == "-1" ||
                text == "X" || text == "XX" || text == "*" || text == "**")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 判断是否为浮点数/整数
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool isDouble(string text)
        {
            double d = 0;
            // Parsing uses the current culture's number format and allows surrounding spaces, so
            // integers such as "12" also count as numbers.
            return double.TryParse(text, out d);
        }
        public void WriteFamily(ref ISheet sheet, List<Family> familys)
        {
            // One row per family, starting at row 0 with no header. This overwrites any rows
            // already at those indexes.
            for (int i = 0; i < familys.Count; i++)
            {
                IRow row = sheet.CreateRow(i);
                row.CreateCell(0).SetCellValue(familys[i].familyName);
                // The family size is stored as a numeric cell, while WriteChromosome and
                // WriteLinkageMap store their numbers as text.
                row.CreateCell(1).SetCellValue((double)familys[i].familySize);
            }
        }
        public void WriteChromosome(ref ISheet sheet, List<Chr> chromosomes)
        {
            for (int i = 0; i < chromosomes.Count; i++)
            {
                IRow row = sheet.CreateRow(i);
                row.CreateCell(0).SetCellValue(chromosomes[i].chrName);
                row.CreateCell(1).SetCellValue(chromosomes[i].markerNum.ToString());
            }
        }
        public void WriteLinkageMap(ref ISheet sheet, List<Marker> markers)
        {
            for (int i = 0; i < markers.Count; i++)
            {
                IRow row = sheet.CreateRow(i);
                row.CreateCell(0).SetCellValue(markers[i].markerName);
                row.CreateCell(1).SetCellValue(markers[i].chrID.ToString());
                row.CreateCell(2).SetCellValue(markers[i].positionOrInterval.ToString());
            }
        }
        /// <summary>
        /// 写入Genotype值
        /// </summary>
        /// <param name="workbook">工作簿</param>
        /// <param name="sheet">工作表</param>
        /// <param name="text">行元素</param>
        /// <param name="popNum">群体自交系数量</param>
        public void WriteGenotype(IWorkbook workbook, ref ISheet sheet, List<string> text, int popNum)
        {
            // This overload writes without the extra type column, so each row keeps at most popNum
            // + 1 cells.
            WriteGenotype(workbook, ref sheet, text, popNum, false);
        }
        /// <summary>
        /// 写入Genotype值
        /// </summary>
        /// <param name="workbook">工作簿</param>
        /// <param name="sheet">工作表</param>
        /// <param name="text">行元素</param>
        /// <param name="popNum">群体自交系数量</param>
        /// <param name="isTypeLine">包含line和类型的列</param>
        public void WriteGenotype(IWorkbook workbook, ref ISheet sheet, List<string> text, int popNum, bool isTypeLine)
        {
            // Null text leaves the sheet untouched.
            if (text == null)
            {
                return;
            }
            int rowCount = text.Count;//共有多少行
            //内容行的列数
            var temCount = popNum + 1;
            if (isTypeLine == true)
            {
                // The width is one leading column plus one per line of the population, and one
                // more when the type column is present.
                temCount = popNum + 2;
            }
            // An .xls sheet holds at most 256 columns, so for example popNum 300 with the old
            // format is cut from 301 to 256 columns. The check compares the runtime class name.
            if (workbook.GetType().Name == "HSSFWorkbook" && temCount > 256)
            {
                temCount = 256;
            }
            for (int i = 0; i < rowCount; i++)
            {
                IRow row = sheet.CreateRow(i);
                //一行有几列
                string[] tempText = text[i].Split(separator, StringSplitOptions.RemoveEmptyEntries); ;
                int Cols = temCount;//写入多少列
                // Short lines write only the tokens they have, and tokens past the width are
                // dropped. For example, popNum 3 and "M1 2 0 1 2" write "M1 2 0 1".
                if (Cols > tempText.Length)
                {
                    Cols = tempText.Length;
                }
                for (int j = 0; j < Cols; j++)
                {
                    row.CreateCell(j).SetCellValue(tempText[j]);
                }
            }
        }
        /// <summary>
        /// 写入Phenotype值
        /// </summary>
        /// <param name="workbook">工作簿</param>
        /// <param name="sheet">工作表</param>
        /// <param name="text">行元素</param>
        /// <param name="popNum">群体自交系数量</param>
        public void WritePhenotype(IWorkbook workbook, ref ISheet sheet, List<string> text, int popNum)
        {
            // Null text leaves the sheet untouched. Apart from the missing type-column option,
            // this follows the same steps as WriteGenotype.
            if (text == null)
            {
                return;
            }
            int rowCount = text.Count;//共有多少行
            //内容行的列数
            var temCount = popNum + 1;
            // Same 256-column limit for .xls workbooks as in WriteGenotype.
            if (workbook.GetType().Name == "HSSFWorkbook" && temCount > 256)
            {
                temCount = 256;
            }
            for (int i = 0; i < rowCount; i++)
            {
                IRow row = sheet.CreateRow(i);
                //一行有几列
                string[] tempText = text[i].Split(separator, StringSplitOptions.RemoveEmptyEntries); ;
                int Cols = temCount;//写入多少列
                if (Cols > tempText.Length)
                {
                    Cols = tempText.Length;
                }
                for (int j = 0; j < Cols; j++)
                {
                    row.CreateCell(j).SetCellValue(tempText[j]);
                }
            }
        }
        /// <summary>
        /// 写入观察能值，先行后列
        /// </summary>
        /// <param name="sheet">工作表</param>
        /// <param name="rowCount">行数</param>
        /// <param name="colCount">列数</param>
        public void WriteObservation(ref ISheet sheet, List<string> text, int rowCount, int colCount)
        {
            // Null text leaves the sheet untouched.
            if (text == null)
            {
                return;
            }
            // The rows written are capped by both rowCount and the lines available, and the
            // columns by both colCount and the tokens in each line. There is no .xls column cap
            // here.
            int Rows = rowCount;//写入多少行
            if (Rows > text.Count)
            {
                Rows = text.Count;
            }
            for (int i = 0; i < Rows; i++)
            {
                IRow row = sheet.CreateRow(i);
                //一行有几列
                string[] tempText = text[i].Split(separator, StringSplitOptions.RemoveEmptyEntries); ;
                int Cols = colCount;//写入多少列
                if (Cols > tempText.Length)
                {
                    Cols = tempText.Length;
                }
                for (int j = 0; j < Cols; j++)
                {
                    row.CreateCell(j).SetCellValue(tempText[j]);
                }
            }
        }
        /// <summary>
        /// 写入背景补偿区间
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="text"></param>
        public void WriteAnchor(ref ISheet sheet, List<string> text)
        {
            for (int i = 0; i < text.Count; i++)
            {
                // Only the first two tokens of each line are written; later tokens are ignored.
                string[] tmp = text[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                IRow row = sheet.CreateRow(i);
                row.CreateCell(0).SetCellValue(tmp[0]);
                row.CreateCell(1).SetCellValue(tmp[1]);
            }
        }
        /// <summary>
        /// 从结果文件中读取染色体及标记信息
        /// </summary>
        /// <param name="fileType">结果文件后缀</param>
        /// <param name="markerSpaceType">标记间距类型</param>
        /// <returns>染色体集合</returns>
        public List<ChrData> GetChr(string fileType, int markerSpaceType)
        {
            // The fileType parameter hides the field of the same name, so here it is the
            // result-file suffix passed in.
            string resultPath = GetResultPath(fileType);
            List<ChrData> chrList = new List<ChrData>();
            // A missing result file gives an empty list.
            if (File.Exists(resultPath))
            {
                string[] lines = File.ReadAllLines(resultPath);
                char[] splitChars = new char[] { ' ', '\t', '\r', '\n' };
                int chrCount = 0;//染色体数量
                int startLine = 1;//数据起始行
                int markerLines = 0;//标记行数
                //统计染色体数量与标记行数
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] items = lines[i].Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                    // Only lines with more than five tokens count as marker lines. chrCount
                    // becomes the highest chromosome number seen, not the number of distinct ones.
                    if (items.Length > 5)
                    {
                        try
                        {
                            // A counted line whose first token is not an integer still adds to
                            // markerLines but raises no chromosome number.
                            int chrID = Convert.ToInt32(items[0]);
                            if (chrID > chrCount)
                            {
                                chrCount = chrID;
                            }
                        }
                        catch
                        {
                        }
                        // This count sets how far the second loop scans from startLine.
                        markerLines++;
                    }
                }
                //逐条染色体读取标记
                for (int chr = 1; chr <= chrCount; chr++)
                {
                    // One entry is added for every number from 1 to chrCount, even with no lines.
                    // For example, numbers 1 and 3 give three entries, and the second one is
                    // empty.
                    ChrData chrData = new ChrData();
                    // Stepnum is fixed at 2 for every chromosome read here.
                    chrData.Stepnum = 2;
                    chrData.SpaceType = markerSpaceType;
                    int markerID = 0;
                    // The scan covers only the first markerLines lines after the header, so marker
                    // lines are expected to sit together right after it. A counted line whose first
                    // token is not an integer belongs to no chromosome and is passed over.
                    for (int line = startLine; line < startLine + markerLines; line++)
                    {
                        string[] items = lines[line].Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                        int chrID;
                        if (!int.TryParse(items[0], out chrID) || chrID != chr)
                        {
                            continue;
                        }
                        // Marker numbering restarts at 1 for each chromosome and counts only the
                        // lines accepted by this branch and the next.
                        if (items.Length >= 5)
                        {
                            markerID++;
                            // ChrName is overwritten on every matching line, so it ends up as the
                            // second token of the chromosome's last line.
                            chrData.ChrName = items[1];
                            chrData.MarkerId.Add(markerID);
                            chrData.MarkerNames.Add(items[2]);
                            //1-位置，其它-区间
                            double dis = markerSpaceType == 1 ? Convert.ToDouble(items[3]) : Convert.ToDouble(items[4]);
                            chrData.Dis.Add(dis);
                        }
                        else if (items.Length >= 2)
                        {
                            markerID++;
                            chrData.ChrName = items[1];
                            chrData.MarkerId.Add(markerID);
                            chrData.MarkerNames.Add("NULL");
                            chrData.Dis.Add(0);
                        }
                    }
                    chrList.Add(chrData);
                }
            }
            return chrList;
        }
        /// <summary>
        /// 获取QTL的LOD阈值
        /// </summary>
        /// <param name="method">方法名称</param>
        /// <returns>阈值，默认2.5</returns>
        public double GetThresholdQTL(string method)
        {
            // 2.5 is returned when the method name is not listed, when the result file is missing,
            // or when no Threshold line is found.
            double threshold = 2.5;
            string path = string.Empty;
            // Each method name maps to its own result suffix. An unknown name leaves path empty,
            // so File.Exists fails and the default is kept.
            switch (method)
            {
                case "SMA":
                    path = GetResultPath("tsm");
                    break;
                case "IMADD":
                    path = GetResultPath("tim");
                    break;
                case "ICIMADD":
                    path = GetResultPath("tic");
                    break;
                case "SGM":
                    path = GetResultPath("tsg");
                    break;
                case "IMEPI":
                    path = GetResultPath("time");
                    break;
                case "ICIMEPI":
                    path = GetResultPath("tice");
                    break;
            }
            if (File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path, Encoding.Default);
                if (lines.Length > 1)
                {
                    for (int i = 1; i < lines.Length; i++)
                    {
                        char[] splitChars = new char[] { ' ', '\t', '\r', '\n' };
                        string[] items = lines[i].Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                        // The fourth token of a line that starts with "Threshold" is used, and a
                        // later match replaces an earlier one. For example, "Threshold x y 3.12"
                        // gives 3.12.
                        if (items.Length >= 4 && items[0] == "Threshold")
                        {
                            threshold = Convert.ToDouble(items[3]);
                        }
                    }
                }
            }
            return threshold;
        }
        #endregion 私有方法

        #region 抽象方法
        /// <summary>
        /// 文件加载过程
        /// </summary>
        /// <param name="path">文件路径</param>
        public abstract void LoadData(string path);

        /// <summary>
        /// 文件获取数据的过程
        /// </summary>
        /// <param name="path">文件路径</param>
        public abstract void GetData(string path);

        /// <summary>
        /// 保存文件
        /// </summary>
        public abstract void SaveData();

        /// <summary>
        /// 清除数据
        /// </summary>
        /// <param name="isAll">是否全部清空</param>
        public abstract void ClearData(bool isAll);

        /// <summary>
        /// 保存Excel文件
        /// </summary>
        ///<param name="workbook">工作簿</param>
        public abstract void WriteExcel(ref IWorkbook workbook);

        /// <summary>
        /// 将excel文件转换为txt文件，用于数据的加载
        /// </summary>
        public abstract void TransformExcelToTxt();

        /// <summary>
        /// 获取文件的染色体集合
        /// </summary>
        /// <returns>染色体集合</returns>
        public abstract List<ChrData> GetChromosomes();

        /// <summary>
        /// 获取参数类
        /// </summary>
        /// <returns>参数类</returns>
        public abstract ParBase GetParClass();

        /// <summary>
        /// 获取作图类
        /// </summary>
        /// <returns>作图类</returns>
        public abstract Figures GetFiguresClass();

        /// <summary>
        /// 获取相应方法的作图数据类
        /// </summary>
        ///<param name="method">方法名称</param>
        /// <returns>作图数据类</returns>
        public abstract FiguresBase GetFiguresDataClass(string method);
        #endregion 抽象方法
        #endregion
    }
}
