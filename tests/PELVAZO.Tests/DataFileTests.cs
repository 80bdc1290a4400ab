/*
 * Each test gets its own temporary project folder, made by the constructor and removed by Dispose,
 * which also closes every file the test opened. Import is the only path into the data-file
 * classes: it picks the class from the type string, initialises it on the project folder and loads
 * one file. The tests then check what loading fills in: names, anchors, counts, statistics and
 * error codes. Records turns a written file into comparable lines, so a text import and a workbook
 * import of the same data can be checked against each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace PELVAZO.Tests
{
    /// <summary>
    /// Imports of the data files through their classes and the built kernel stand-in. Loading moves
    /// the process's current directory, so these share the "Kernel" collection and run one at a time.
    /// </summary>
    [Collection("Kernel")]
    public class DataFileTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps the folders apart; xUnit makes one instance per test, so
        /// each test starts in an empty folder.
        /// </summary>
        private readonly string project = Path.Combine(Path.GetTempPath(), "datafiles-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled by Import before loading starts, so Dispose closes a file even when its load
        /// fails part way.
        /// </summary>
        private readonly List<FileBase> opened = new List<FileBase>();

        public DataFileTests()
        {
            Directory.CreateDirectory(project);
        }

        public void Dispose()
        {
            foreach (FileBase f in opened)
            {
                f.CloseFortran();
            }
            // Loading moves the current directory, and it may still be inside the project folder.
            // Stepping out first lets the recursive delete remove that folder.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(project, true);
        }

        private static string DataPath(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DataFiles", name);
        }

        private FileBase Import(string type, string path)
        {
            // Any type other than "snp" or "plm" gets a PLQFile, so the header test's "plq" case
            // reaches PLQFile this way.
            FileBase f = type == "snp" ? new SNPFile() : type == "plm" ? (FileBase)new PLMFile() : new PLQFile();
            opened.Add(f);
            f.Initialization(1, project, type);
            f.OpenFile(path);
            return f;
        }

        /// <summary>The data lines of a file; header lines (the first count) by their value only.</summary>
        private static List<string> Records(string path, int head)
        {
            // Surrounding blanks are trimmed, and empty lines and lines starting with "!" are
            // dropped before any line is counted as header.
            List<string> lines = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l != string.Empty && !l.StartsWith("!")).ToList();
            // The first head lines keep only their text before the first space, so "3  Number of
            // markers" becomes "3". Later lines have runs of spaces and tabs collapsed to one
            // space, so "S1\t0  1" becomes "S1 0 1".
            return lines.Select((l, i) => i < head ? l.Split(' ')[0] : string.Join(" ", l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))).ToList();
        }

        [Fact]
        public void SnpImportGivesNamesAnchorsAndMissingRates()
        {
            SNPFile f = (SNPFile)Import("snp", DataPath("good.snp"));

            Assert.Equal(0, f.errorNum);
            Assert.Equal(new[] { "S1", "S2", "S3" }, f.markerNames);
            Assert.Equal(new[] { 0, 2, 0 }, f.anchorInfo);
            // Missing rates are percentages of the population of 4: one missing call gives 25 and
            // two give 50.
            Assert.Equal(new[] { 0f, 50f, 25f }, f.missingRate);
            Assert.Equal(4, f.populationSize);
            Assert.Contains("No error found", f.message);

            // The dataset folder names the same file as the file itself.
            string file = f.inputFilePath;
            // Setting the path from the dataset folder must give back the same file name and input
            // path.
            f.GetPath(f.folderFile);
            Assert.Equal("good.snp", f.fileName);
            Assert.Equal(file, f.inputFilePath);
        }

        [Fact]
        public void PlmImportGivesFounderCountsCategoriesAndChiSquare()
        {
            PLMFile f = (PLMFile)Import("plm", DataPath("good.plm"));

            Assert.Equal(0, f.errorNum);
            Assert.Equal(new[] { "M1", "M2", "M3", "M4" }, f.markerNames);
            Assert.Equal(new[] { 1, 1, 0, 2 }, f.anchor);
            // M2 is A A A A B B - 0: four A, two B, two missing in the slot after D.
            Assert.Equal(new[] { 4, 2, 0, 0, 2 }, new[] { f.N1[1], f.N2[1], f.N3[1], f.N4[1], f.N5[1] });
            Assert.Equal(new[] { 0, 0, 3, 3, 2 }, new[] { f.N1[3], f.N2[3], f.N3[3], f.N4[3], f.N5[3] });
            Assert.Equal(new[] { 1234, 12, 1, 34 }, f.category);
            // GetCategory maps each digit to a founder letter, so category 34 reads "CD".
            Assert.Equal("CD", f.GetCategory(f.category[3]));
            // Six non-missing lines over four founders: (2.5² + 0.5² + 1.5² + 1.5²) / 1.5.
            Assert.Equal(7.3333, f.chiValue[1], 3);
            // With 3 degrees of freedom, a chi-square of 7.333 gives p of about 0.062. Both values
            // are compared after rounding to 3 decimal places.
            Assert.Equal(0.0620, f.pValue[1], 3);
            Assert.Equal(new[] { 0f, 24f }, new[] { f.chiValue[0], f.chiValue[2] });
            Assert.Equal(1f, f.pValue[0]);
        }

        [Fact]
        public void PlqImportGivesChromosomes()
        {
            PLQFile f = (PLQFile)Import("plq", DataPath("good.plq"));

            Assert.Equal(0, f.errorNum);
            List<ChrData> chrs = f.GetChromosomes();
            Assert.Equal(new[] { "Chr1", "Chr2" }, chrs.Select(c => c.ChrName));
            Assert.Equal(new[] { "M3", "M4" }, chrs[1].MarkerNames);
            // Marker ids keep counting across chromosomes: Chr2's markers are the third and fourth
            // in the file.
            Assert.Equal(new[] { 3, 4 }, chrs[1].MarkerId);
            Assert.Equal(new[] { 0, 12.5 }, chrs[0].Dis);
            Assert.Equal(1, f.numberOfTraits);
        }

        [Theory]
        [InlineData("snp", "3  Number of markers", "4  Number of markers")]
        [InlineData("plm", "4  Number of markers", "5  Number of markers")]
        [InlineData("plq", "1  Number of traits", "2  Number of traits")]
        public void HeaderCountDisagreeingWithRecordsStopsTheLoad(string type, string line, string wrong)
        {
            string bad = Path.Combine(project, "bad." + type);
            // Raising a header count by one makes it disagree with the records that follow.
            File.WriteAllText(bad, File.ReadAllText(DataPath("good." + type)).Replace(line, wrong));

            FileBase f = Import(type, bad);

            // An errorNum of 100 or more is what these tests treat as a stopped load; the workbook
            // test accepts anything below 100.
            Assert.True(f.errorNum >= 100);
            Assert.Contains("ErrorCode:103. Line ", f.message);
        }

        [Theory]
        [InlineData("snp", 5)]
        [InlineData("plm", 5)]
        [InlineData("plq", 7)]
        public void WorkbookWrittenFromAFileImportsToTheSameHeaderAndRecords(string type, int head)
        {
            // The head argument is how many header lines Records compares by value alone: 5 for
            // SNP and PLM, 7 for PLQ.
            FileBase f = Import(type, DataPath("good." + type));
            IWorkbook book = new XSSFWorkbook();
            f.WriteExcel(ref book);
            // Missing values left as empty cells, as users often do.
            for (int s = 0; s < book.NumberOfSheets; s++)
            {
                foreach (IRow row in book.GetSheetAt(s))
                {
                    // ToList copies the matching cells first, because removing cells while
                    // enumerating row.Cells would change the collection under the loop.
                    foreach (ICell cell in row.Cells.Where(c => c.ToString() == "-").ToList())
                    {
                        row.RemoveCell(cell);
                    }
                }
            }
            // An upper-case extension, as Windows users often have.
            string xlsx = Path.Combine(project, "ROUND.XLSX");
            using (FileStream stream = new FileStream(xlsx, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }

            FileBase g = Import(type, xlsx);

            Assert.True(g.errorNum < 100, g.message);
            // Each import's filePath names the text file it produced. Equal records mean the
            // workbook survived the missing cells and the upper-case extension.
            Assert.Equal(Records(f.filePath, head), Records(g.filePath, head));
        }

        [Fact]
        public void ParametersSaveThenReadGiveTheSameValues()
        {
            string par = Path.Combine(project, "X.par");
            // A hand-edited line of blanks before the values is no data line.
            Action blank = () => File.WriteAllText(par, " \t\n" + File.ReadAllText(par));
            PLMPar plm = new PLMPar { inputFilePARPathAbs = par, groupingMethod = 2, groupNumber = 7, valueOfThresholdREC = 0.25, orderingMethod = 3, anchorOrderDataType = 1, windowSize = 8, isLODmatrix = true, isInputFiles = false };
            plm.Save();
            blank();
            PLMPar plmRead = new PLMPar { inputFilePARPathAbs = par };
            plmRead.Read();

            PLQPar plq = new PLQPar(4, 6) { inputFilePARPathAbs = par, SMAIndicator = false, IMADDIndicator = true, IMADDStep = 0.5, ICIMADDThreshold = 3.25 };
            plq.Save();
            blank();
            // Both PLQPar objects are built with the same constructor arguments, so any difference
            // after Read comes from the file.
            PLQPar plqRead = new PLQPar(4, 6) { inputFilePARPathAbs = par };
            plqRead.Read();

            BINPar bin = new BINPar { inputFilePARPathAbs = par, missingRate = 20, pValues = 0.01, anchorInfo = 1, missingMarkers = 2, deleteMethod = 1 };
            bin.Save();
            blank();
            BINPar binRead = new BINPar { inputFilePARPathAbs = par };
            binRead.Read();

            foreach (object[] pair in new[] { new object[] { plm, plmRead }, new object[] { plq, plqRead }, new object[] { bin, binRead } })
            {
                // GetFields returns only public fields, so properties are not compared.
                foreach (FieldInfo field in pair[0].GetType().GetFields())
                {
                    Assert.Equal(field.GetValue(pair[0]), field.GetValue(pair[1]));
                }
            }
        }
    }
}
