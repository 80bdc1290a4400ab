/*
 * Loads tabular result files written for one analysis method and input type into two DataTables,
 * then answers plotting queries from them. Read picks a private reader from inputFileType and
 * methodName. Each reader opens up to two files whose paths come from GetResultPath with a
 * method-specific code, skips the header line, splits every remaining line on separator and copies
 * fixed field positions into named columns. Rows from the first file of each pair go to dataR,
 * which GetMaxLod, GetTraitData and GetLOD scan; rows from the second go to dataQ, which only
 * GetQTL reads. The query methods return meaningful data only after Read has run, and they find
 * columns by name rather than by position.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Data;
using System.Web;
using System.Collections.Generic;

namespace PELVAZO {
    public class Figures2D : FiguresBase { 
        /// <summary>
        /// Holds per-position rows from the first result file of each pair (codes rsm, rim, ric,
        /// rsg). It is filled by Read and queried by GetMaxLod, GetTraitData and GetLOD. Its
        /// columns come from GetDataTable, and the readers assign by column name, so any name a
        /// reader writes that the table lacks makes the DataRow indexer throw.
        /// </summary>
        public DataTable dataR;
        /// <summary>
        /// Holds rows from the second result file of each pair (codes qsm, qim, qic, qsg). It is
        /// filled by Read and read back only by GetQTL, which returns them per trait for one
        /// chromosome.
        /// </summary>
        public DataTable dataQ;

        #region Constructors
        /// <summary>
        /// Creates both tables empty and lets GetDataTable shape them before any reader appends
        /// rows. Both tables go through the same call, so they differ only in what the readers
        /// later put into them.
        /// </summary>
        public Figures2D() {
            this.dataR = new DataTable();
            this.dataQ = new DataTable();
            // Passed by ref, so GetDataTable may replace the table object as well as add columns;
            // the fields are used only after these calls.
            this.GetDataTable(ref this.dataR);
            this.GetDataTable(ref this.dataQ);
        }
        #endregion

        #region Accessors


        /// <summary>
        /// Fills dataR and dataQ from the result files for the current input type, then derives
        /// traitName and environmentName. Rows are only appended: nothing in this class clears the
        /// tables, so calling Read twice on one instance adds each file's rows again. An
        /// inputFileType that matches no branch leaves both tables as they were, and the name
        /// lookups still run.
        /// </summary>
        public override void Read() {
            // These are exact, case-sensitive string comparisons. Each reader then branches on
            // methodName, and a method that a reader does not list loads nothing.
            if (this.inputFileType == "bip") {
                this.ReadBIP();
            } else if (this.inputFileType == "csl") {
                this.ReadCSL();
            } else if (this.inputFileType == "met") {
                this.ReadMET();
            } else if (this.inputFileType == "nam") {
                this.ReadNAM();
            } else if (this.inputFileType == "sdl") {
                this.ReadSDL();
            } else if (this.inputFileType == "cdq") {
                this.ReadCDQ();
            } else if (this.inputFileType == "plq") {
                this.ReadPLQ();
            }
            // Runs after the reader so the trait name can be taken from the rows just loaded. If
            // no file was found, dataR is empty when GetTraitName sees it.
            this.traitName = this.GetTraitName(this.dataR);
            this.environmentName = this.GetEnvironmentName();
        }

        /// <summary>
        /// Returns the maximum LOD over every chromosome; the empty list selects the unfiltered
        /// branch of the overload below.
        /// </summary>
        public double GetMaxLod() {
            return this.GetMaxLod(new List<bool>());
        }

        /// <summary>
        /// Returns the largest LOD in dataR, optionally limited to chromosomes whose flag is true
        /// in ch, where ch[k] stands for chromosome k+1. Rows whose values fail to convert, or
        /// whose chromosome has no flag, are silently skipped, and the result never drops below 0.
        /// Example: ch = {false, true} and rows (chr 1, LOD 5.2), (chr 2, LOD 3.1), (chr 3, LOD
        /// 9.0) give 3.1, because the chromosome 3 row throws on ch[2] and is skipped.
        /// </summary>
        public double GetMaxLod(List<bool> ch) {
            // Starting at 0 serves both as the floor and as the answer when no row qualifies, for
            // instance an empty table or one with only negative LODs.
            double maxLOD = 0;
            int LODCol = -1;
            int chrCol = -1;
            // A missing column leaves its index at -1. ItemArray[-1] then throws inside the try
            // below, so every row is skipped and the method returns 0.
            for (int i = 0; i < this.dataR.Columns.Count; i++) {
                if (this.dataR.Columns[i].ColumnName == "LOD") {
                    LODCol = i;
                }
                if (this.dataR.Columns[i].ColumnName == "Chromosome") {
                    chrCol = i;
                }
            }
            // Each row is handled inside its own try, so one bad row does not stop the scan.
            for (int i = 0; i < this.dataR.Rows.Count; i++) {
                // A non-empty ch turns on filtering; an empty list, as passed by the parameterless
                // overload, means all chromosomes.
                if (ch.Count > 0) {
                    try {
                        // Chromosome numbers are taken as 1-based, so chromosome 1 maps to ch[0].
                        // A value of 0, a negative number or one past ch.Count makes the list
                        // indexer throw, and the catch drops that row.
                        int chrID = Convert.ToInt32(this.dataR.Rows[i].ItemArray[chrCol]);
                        // Only chromosomes flagged true contribute; a false flag leaves maxLOD
                        // unchanged.
                        if (ch[chrID - 1] == true) {
                            double tmpLOD = Convert.ToDouble(this.dataR.Rows[i].ItemArray[LODCol]);
                            if (maxLOD < tmpLOD) {
                                maxLOD = tmpLOD;
                            }
                        }
                    } catch {
                    }
                } else {
                    // Unfiltered path: only the LOD conversion can fail here, and that includes
                    // DBNull or text in the LOD column.
                    try {
                        double tmpLOD = Convert.ToDouble(this.dataR.Rows[i].ItemArray[LODCol]);
                        if (maxLOD < tmpLOD) {
                            maxLOD = tmpLOD;
                        }
                    } catch {
                    }
                }
            }
            // Callers get a plain number with no sign of how many rows were skipped.
            return maxLOD;
        }

        /// <summary>
        /// Builds the list of trait names ordered by TraitID, from 1 up to the largest ID found in
        /// dataR, taking each name from the first row with that ID. IDs with no rows leave no
        /// placeholder: IDs {1, 3} yield two names, and index 1 then holds trait 3. List index i
        /// matches TraitID i+1 only when IDs run without gaps from 1. TraitIDs below 1 are never
        /// looked up.
        /// </summary>
        public List<string> GetTraitData() {
            List<string> traitList = new List<string>();
            int traitIDCol = -1;
            int traitNameCol = -1;
            // Uses the same name-based column lookup as GetMaxLod; the index stays -1 if a column
            // is absent.
            for (int i = 0; i < this.dataR.Columns.Count; ++i) {
                if (this.dataR.Columns[i].ColumnName == "TraitID") {
                    traitIDCol = i;
                }
                if (this.dataR.Columns[i].ColumnName == "TraitName") {
                    traitNameCol = i;
                }
            }
            // Holds the largest TraitID seen. Rows whose ID does not convert are ignored, and if
            // no row converts it stays 0, so the list comes back empty.
            int traitNum = 0;
            // An empty table skips this loop and the method returns an empty list.
            for (int i = 0; i < this.dataR.Rows.Count; ++i) {
                try {
                    int traitID = Convert.ToInt32(this.dataR.Rows[i].ItemArray[traitIDCol]);
                    if (traitNum < traitID) {
                        traitNum = traitID;
                    }
                } catch {
                }
            }

            // Walks every ID up to the maximum, so each trait costs one Select however many rows
            // it has.
            for (int traitID = 1; traitID <= traitNum; ++traitID) {
                string rowText = "TraitID = " + Convert.ToString(traitID);
                // Uses DataTable.Select with a filter expression. The ID is written into the text,
                // so the comparison follows the TraitID column's data type.
                DataRow[] rows = this.dataR.Select(rowText);
                if (rows.Length > 0) {
                    // Only the first matching row supplies the name. This line sits outside any
                    // try, so a missing TraitName column makes the method throw.
                    string traitName = rows[0].ItemArray[traitNameCol].ToString();
                    traitList.Add(traitName);
                }
            }
            return traitList;
        }

        /// <summary>
        /// For one chromosome, returns in Position the positions of trait 1's rows, and in LOD one
        /// array per trait 1..traitNum holding that trait's LOD values in row order. Every trait is
        /// matched against trait 1's positions, so LOD[k] lines up with Position only when all
        /// traits have the same rows in the same order on that chromosome. Values that fail to
        /// convert stay 0. Example: chrID 2 and traitNum 2, with 3 rows per trait, give a Position
        /// of length 3 and two LOD arrays of length 3.
        /// </summary>
        public void GetLOD(int chrID, ref double[] Position, ref List<double[]> LOD, int traitNum) {
            // LOD is always replaced by a fresh list. Position is replaced only when traitNum is
            // at least 1; otherwise the caller's array comes back unchanged.
            LOD = new List<double[]>();
            int PositionCol = -1;
            int LODCol = -1;
            for (int i = 0; i < this.dataR.Columns.Count; ++i) {
                if (this.dataR.Columns[i].ColumnName == "Position") {
                    PositionCol = i;
                }
                if (this.dataR.Columns[i].ColumnName == "LOD") {
                    LODCol = i;
                }
            }
            // First narrows dataR to the requested chromosome, so the per-trait Selects below
            // search only those rows.
            string rowText = "Chromosome = " + Convert.ToString(chrID);
            DataRow[] rows = this.dataR.Select(rowText);
            // Clone copies the schema without rows. The selected rows are added back by value
            // through ItemArray, so the temporary table can be queried with Select while dataR
            // stays untouched.
            DataTable tTable = this.dataR.Clone();
            for (int i = 0; i < rows.Length; i++) {
                tTable.Rows.Add(rows[i].ItemArray);
            }
            // Traits are taken by number from 1, not from the IDs present. An ID with no rows on
            // this chromosome still adds an empty array, so LOD always holds traitNum entries in
            // ID order.
            for (int traitID = 1; traitID <= traitNum; ++traitID) {
                rowText = "TraitID = " + Convert.ToString(traitID);
                rows = tTable.Select(rowText);
                // Positions come only from trait 1. If trait 1 has no rows on this chromosome,
                // Position is empty while later traits' LOD arrays may not be.
                if (traitID == 1) {
                    Position = new double[rows.Length];
                    for (int i = 0; i < rows.Length; ++i) {
                        try {
                            Position[i] = Convert.ToDouble(rows[i].ItemArray[PositionCol]);
                        } catch {
                        }
                    }
                }
                // Sized from this trait's own row count, which may differ from Position's length
                // when traits cover different rows.
                double[] rLOD = new double[rows.Length];
                for (int i = 0; i < rows.Length; ++i) {
                    try {
                        rLOD[i] = Convert.ToDouble(rows[i].ItemArray[LODCol]);
                    } catch {
                    }
                }
                LOD.Add(rLOD);
            }
        }

        /// <summary>
        /// For one chromosome, returns from dataQ one Position array and one LOD array per trait
        /// 1..traitNum, each pair of equal length and in the same row order. Unlike GetLOD, every
        /// trait keeps its own positions. Both lists are always replaced, and with traitNum below 1
        /// they come back empty.
        /// </summary>
        public void GetQTL(int chrID, ref List<double[]> Position, ref List<double[]> LOD, int traitNum) {
            Position = new List<double[]>();
            LOD = new List<double[]>();
            int PositionCol = -1;
            int LODCol = -1;
            for (int i = 0; i < this.dataQ.Columns.Count; ++i) {
                if (this.dataQ.Columns[i].ColumnName == "Position") {
                    PositionCol = i;
                }
                if (this.dataQ.Columns[i].ColumnName == "LOD") {
                    LODCol = i;
                }
            }
            // Uses the same two-step filter as GetLOD: chromosome first into a clone, then one
            // Select per trait.
            string rowText = "Chromosome = " + Convert.ToString(chrID);
            DataRow[] rows = this.dataQ.Select(rowText);
            DataTable tTable = this.dataQ.Clone();
            for (int i = 0; i < rows.Length; i++) {
                tTable.Rows.Add(rows[i].ItemArray);
            }
            // Loops up to traitNum as given by the caller, not over the IDs in dataQ. An ID with
            // no rows on this chromosome yields two empty arrays.
            for (int traitID = 1; traitID <= traitNum; ++traitID) {
                rowText = "TraitID = " + Convert.ToString(traitID);
                rows = tTable.Select(rowText);
                // Allocated together so index i in both arrays refers to the same row. An empty
                // selection gives two empty arrays rather than skipping the trait.
                double[] qPosition = new double[rows.Length];
                double[] qLOD = new double[rows.Length];
                for (int i = 0; i < rows.Length; ++i) {
                    // Position and LOD share one try. If the position fails to convert, the LOD is
                    // never read and both stay 0; if only the LOD fails, the position is kept with
                    // a LOD of 0.
                    try {
                        qPosition[i] = Convert.ToDouble(rows[i].ItemArray[PositionCol]);
                        qLOD[i] = Convert.ToDouble(rows[i].ItemArray[LODCol]);
                    } catch {
                    }
                }
                // Added in step so that Position[k] and LOD[k] both belong to trait k+1.
                Position.Add(qPosition);
                LOD.Add(qLOD);
            }
        }

        #region Algorithms
        /// <summary>
        /// Reader for the bip input type. For each supported method it loads the per-position file
        /// into dataR and the QTL file into dataQ, each only if it exists, so a missing file leaves
        /// that table empty without error. Field positions depend on the method and, for the QTL
        /// file, on mappingOrSimulation. Any value other than 1 selects the simulation layout,
        /// where a leading Simulation field shifts every later field one place right.
        /// </summary>
        private void ReadBIP() {
            // SMA files are per-marker. Their fields are trait ID, trait name, chromosome,
            // position, marker name, LOD, PVE and the additive estimate, plus a dominance estimate
            // in field 8 when dominance is on.
            if (this.methodName == "SMA") {
                string resultRealPath = this.GetResultPath("rsm");
                if (File.Exists(resultRealPath)) {
                    // Encoding.Default decodes with the platform's default encoding, and the whole
                    // file is read into memory at once.
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    // Starts at 1 to skip the header line. i also becomes MarkerID below, so
                    // marker IDs are line numbers within this file, with the first data line
                    // counted as 1.
                    for (int i = 1; i < lines.Length; i++) {
                        // RemoveEmptyEntries treats a run of separators as one, so columns padded
                        // with repeated separators still split correctly. It also means an empty
                        // field vanishes and shifts every later field left.
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        // Blank lines split to nothing and are skipped. A non-blank line with
                        // fewer fields than the indices read below throws
                        // IndexOutOfRangeException, which leaves Read and keeps the rows added so
                        // far.
                        if (s.Length > 0) {
                            // NewRow gives a detached row with this table's schema. It joins the
                            // table only at Rows.Add, so a throw while filling leaves no
                            // half-filled row behind.
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            // Taken from the loop counter, not from the file; for example, the
                            // third data line (i = 3) gets MarkerID 3.
                            r["MarkerID"] = i;
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            r["PVE"] = s[6];
                            r["EstA"] = s[7];
                            // EstD is read only for mapping runs with dominance on. Otherwise the
                            // column stays unset and field 8 is ignored even if it is present.
                            if (this.mappingOrSimulation == 1 && this.isDominance) {
                                r["EstD"] = s[8];
                            }
                            // Fields are assigned as strings. For typed columns the DataTable
                            // converts them, so a non-numeric value in a numeric column throws at
                            // its assignment.
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                // This file is opened whether or not the first file existed; the two files are
                // read independently.
                string resultPath = this.GetResultPath("qsm");
                if (File.Exists(resultPath) == true) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            // The mapping layout matches the per-marker file; the else branch is
                            // the simulation layout, which has one extra field at the front.
                            if (this.mappingOrSimulation == 1) {
                                r["TraitID"] = s[0];
                                r["TraitName"] = s[1];
                                r["Chromosome"] = s[2];
                                r["Position"] = s[3];
                                r["MarkerID"] = i;
                                r["MarkerName"] = s[4];
                                r["LOD"] = s[5];
                                r["PVE"] = s[6];
                                r["EstA"] = s[7];
                                if (this.mappingOrSimulation == 1 && this.isDominance) {
                                    r["EstD"] = s[8];
                                }
                            } else {
                                // In the simulation layout, field 0 is the run number, so trait ID
                                // moves to field 1 and LOD to field 6. No EstD is read in this
                                // layout, even with dominance on.
                                r["Simulation"] = s[0];
                                r["TraitID"] = s[1];
                                r["TraitName"] = s[2];
                                r["Chromosome"] = s[3];
                                r["Position"] = s[4];
                                r["MarkerID"] = i;
                                r["MarkerName"] = s[5];
                                r["LOD"] = s[6];
                                r["PVE"] = s[7];
                                r["EstA"] = s[8];
                            }
                            // One dataQ row is added per non-blank line, with no check for
                            // duplicate rows.
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "IMADD") {
                // IMADD per-position rows skip fields 4 and 5, which the QTL reader below stores
                // as LeftMarker and RightMarker. LOD starts at field 6, and EstD, with dominance
                // on, is read from field 9.
                string resultRealPath = this.GetResultPath("rim");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            // Field 6, not 4: the two skipped fields sit between Position and LOD.
                            r["LOD"] = s[6];
                            r["PVE"] = s[7];
                            r["EstA"] = s[8];
                            if (this.mappingOrSimulation == 1 && this.isDominance) {
                                r["EstD"] = s[9];
                            }
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                string resultPath = this.GetResultPath("qim");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            if (this.mappingOrSimulation == 1) {
                                r["TraitID"] = s[0];
                                r["TraitName"] = s[1];
                                r["Chromosome"] = s[2];
                                r["Position"] = s[3];
                                // Interval layouts carry LeftMarker and RightMarker in fields 4
                                // and 5. Unlike the per-marker layouts, no MarkerID is set.
                                r["LeftMarker"] = s[4];
                                r["RightMarker"] = s[5];
                                r["LOD"] = s[6];
                                r["PVE"] = s[7];
                                r["EstA"] = s[8];
                                if (this.mappingOrSimulation == 1 && this.isDominance) {
                                    r["EstD"] = s[9];
                                }
                            } else {
                                // In the simulation interval layout every field shifts right by
                                // one, so LOD is field 7 and EstA is field 9.
                                r["Simulation"] = s[0];
                                r["TraitID"] = s[1];
                                r["TraitName"] = s[2];
                                r["Chromosome"] = s[3];
                                r["Position"] = s[4];
                                r["LeftMarker"] = s[5];
                                r["RightMarker"] = s[6];
                                r["LOD"] = s[7];
                                r["PVE"] = s[8];
                                r["EstA"] = s[9];
                            }
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "ICIMADD") {
                // ICIMADD files use the same field layout as IMADD for this input type; only the
                // path codes differ (ric and qic).
                string resultRealPath = this.GetResultPath("ric");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            // As in the IMADD branch, fields 4 and 5 are not copied into dataR.
                            r["LOD"] = s[6];
                            r["PVE"] = s[7];
                            r["EstA"] = s[8];
                            if (this.mappingOrSimulation == 1 && this.isDominance) {
                                r["EstD"] = s[9];
                            }
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                // The mapping and simulation layouts for the QTL file match those of the IMADD
                // branch above.
                string resultPath = this.GetResultPath("qic");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            if (this.mappingOrSimulation == 1) {
                                r["TraitID"] = s[0];
                                r["TraitName"] = s[1];
                                r["Chromosome"] = s[2];
                                r["Position"] = s[3];
                                r["LeftMarker"] = s[4];
                                r["RightMarker"] = s[5];
                                r["LOD"] = s[6];
                                r["PVE"] = s[7];
                                r["EstA"] = s[8];
                                if (this.mappingOrSimulation == 1 && this.isDominance) {
                                    r["EstD"] = s[9];
                                }
                            } else {
                                r["Simulation"] = s[0];
                                r["TraitID"] = s[1];
                                r["TraitName"] = s[2];
                                r["Chromosome"] = s[3];
                                r["Position"] = s[4];
                                r["LeftMarker"] = s[5];
                                r["RightMarker"] = s[6];
                                r["LOD"] = s[7];
                                r["PVE"] = s[8];
                                r["EstA"] = s[9];
                            }
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "SGM") {
                // SGM files carry a FreqDiff value in field 6 instead of PVE and effect estimates.
                // They use the per-marker layout, with MarkerID taken from the line number.
                string resultRealPath = this.GetResultPath("rsg");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["MarkerID"] = i;
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            r["FreqDiff"] = s[6];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                string resultPath = this.GetResultPath("qsg");
                if (File.Exists(resultPath) == true) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            // Neither layout reads a dominance estimate here; the simulation
                            // layout shifts FreqDiff to field 7.
                            if (this.mappingOrSimulation == 1) {
                                r["TraitID"] = s[0];
                                r["TraitName"] = s[1];
                                r["Chromosome"] = s[2];
                                r["Position"] = s[3];
                                r["MarkerID"] = i;
                                r["MarkerName"] = s[4];
                                r["LOD"] = s[5];
                                r["FreqDiff"] = s[6];
                            } else {
                                // MarkerID is still the line number in the simulation layout, so
                                // it counts lines across all simulation runs in the file, not
                                // markers within one run.
                                r["Simulation"] = s[0];
                                r["TraitID"] = s[1];
                                r["TraitName"] = s[2];
                                r["Chromosome"] = s[3];
                                r["Position"] = s[4];
                                r["MarkerID"] = i;
                                r["MarkerName"] = s[5];
                                r["LOD"] = s[6];
                                r["FreqDiff"] = s[7];
                            }
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reader for the csl input type. Chromosome and Position are never assigned here; rows are
        /// identified by trait, environment and marker. Both methods use one field layout for both
        /// of their files.
        /// </summary>
        private void ReadCSL() {
            if (this.methodName == "SMA") {
                string resultRealPath = this.GetResultPath("rsm");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            // An environment field of Mean is stored as environment 0. Any other
                            // text is copied as given, so 2 stays 2.
                            if (s[2] == "Mean") {
                                r["Environment"] = 0;
                            } else {
                                r["Environment"] = s[2];
                            }
                            // Unlike the bip reader, MarkerID comes from field 3 of the file
                            // rather than from the line number.
                            r["MarkerID"] = s[3];
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            r["PVE"] = s[6];
                            r["EstA"] = s[7];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                // The QTL file uses exactly the same field positions as the per-marker file above,
                // including the Mean rule.
                string resultPath = this.GetResultPath("qsm");
                if (File.Exists(resultPath) == true) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            if (s[2] == "Mean") {
                                r["Environment"] = 0;
                            } else {
                                r["Environment"] = s[2];
                            }
                            r["MarkerID"] = s[3];
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            r["PVE"] = s[6];
                            r["EstA"] = s[7];
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "ICIMADD") {
                // For csl, ICIMADD output is read with the same layout as SMA, including the rule
                // that Mean becomes environment 0.
                string resultRealPath = this.GetResultPath("ric");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            if (s[2] == "Mean") {
                                r["Environment"] = 0;
                            } else {
                                r["Environment"] = s[2];
                            }
                            r["MarkerID"] = s[3];
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            r["PVE"] = s[6];
                            r["EstA"] = s[7];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                // Same layout again; only the file code differs.
                string resultPath = this.GetResultPath("qic");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            if (s[2] == "Mean") {
                                r["Environment"] = 0;
                            } else {
                                r["Environment"] = s[2];
                            }
                            r["MarkerID"] = s[3];
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            r["PVE"] = s[6];
                            r["EstA"] = s[7];
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reader for the met input type. Every row gets TraitID 1 and an empty TraitName, and
        /// fields begin with chromosome rather than trait. As a result, GetTraitData returns a
        /// single empty name for this input. Dominance depends only on isDominance here, with no
        /// check of mappingOrSimulation.
        /// </summary>
        private void ReadMET() {
            if (this.methodName == "IMADD") {
                string resultRealPath = this.GetResultPath("rim");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            // Fixed at 1 so that the per-trait queries, which loop TraitID from 1,
                            // find these rows.
                            r["TraitID"] = 1;
                            r["TraitName"] = string.Empty;
                            r["Chromosome"] = s[0];
                            r["Position"] = s[1];
                            // Field 4 fills LOD, and fields 5 and 6 fill LODa and LODae. In this
                            // file fields 2 and 3 are skipped, and in both files fields 7 to 9 are
                            // skipped.
                            r["LOD"] = s[4];
                            r["LODa"] = s[5];
                            r["LODae"] = s[6];
                            // EstA sits at field 10, after the three unread fields 7 to 9.
                            r["EstA"] = s[10];
                            // With dominance on, field 11 must exist or the line throws.
                            if (this.isDominance) {
                                r["EstD"] = s[11];
                            }
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                // The QTL file has the same layout, except that fields 2 and 3 fill the
                // flanking-marker columns.
                string resultPath = this.GetResultPath("qim");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = 1;
                            r["TraitName"] = string.Empty;
                            r["Chromosome"] = s[0];
                            r["Position"] = s[1];
                            r["LeftMarker"] = s[2];
                            r["RightMarker"] = s[3];
                            r["LOD"] = s[4];
                            r["LODa"] = s[5];
                            r["LODae"] = s[6];
                            r["EstA"] = s[10];
                            if (this.isDominance) {
                                r["EstD"] = s[11];
                            }
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "ICIMADD") {
                // ICIMADD uses the met IMADD layout unchanged; only the path codes differ.
                string resultRealPath = this.GetResultPath("ric");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = 1;
                            r["TraitName"] = string.Empty;
                            r["Chromosome"] = s[0];
                            r["Position"] = s[1];
                            r["LOD"] = s[4];
                            r["LODa"] = s[5];
                            r["LODae"] = s[6];
                            r["EstA"] = s[10];
                            if (this.isDominance) {
                                r["EstD"] = s[11];
                            }
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                string resultPath = this.GetResultPath("qic");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = 1;
                            r["TraitName"] = string.Empty;
                            r["Chromosome"] = s[0];
                            r["Position"] = s[1];
                            r["LeftMarker"] = s[2];
                            r["RightMarker"] = s[3];
                            r["LOD"] = s[4];
                            r["LODa"] = s[5];
                            r["LODae"] = s[6];
                            r["EstA"] = s[10];
                            if (this.isDominance) {
                                r["EstD"] = s[11];
                            }
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reader for the nam input type. Only identifiers, location and LOD are loaded; no effect
        /// estimates are copied from either file. The per-position file skips fields 4 and 5, which
        /// the QTL file stores as LeftMarker and RightMarker.
        /// </summary>
        private void ReadNAM() {
            if (this.methodName == "IMADD") {
                string resultRealPath = this.GetResultPath("rim");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            // LOD is field 6 in both files, and any fields after it are ignored.
                            r["LOD"] = s[6];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                string resultPath = this.GetResultPath("qim");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "ICIMADD") {
                // The ICIMADD branch has the same layout as IMADD for nam; only the path codes
                // differ.
                string resultRealPath = this.GetResultPath("ric");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LOD"] = s[6];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                string resultPath = this.GetResultPath("qic");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reader for the sdl input type. Rows are single-trait, with TraitID 1 and an empty
        /// TraitName, and only location and LOD are loaded. Unlike the other readers, the IMADD
        /// branch also stores LeftMarker and RightMarker in dataR. This reader has branches only
        /// for SMA and IMADD.
        /// </summary>
        private void ReadSDL() {
            if (this.methodName == "SMA") {
                string resultRealPath = this.GetResultPath("rsm");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            // The empty literal here and string.Empty in the IMADD branch store
                            // the same value.
                            r["TraitID"] = 1;
                            r["TraitName"] = "";
                            // The sdl SMA layout puts the marker first: MarkerID and MarkerName in
                            // fields 0 and 1, then chromosome, position and LOD in fields 2 to 4.
                            r["MarkerID"] = s[0];
                            r["MarkerName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];

                            r["LOD"] = s[4];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                // The QTL file has the identical layout, and MarkerID again comes from the file
                // rather than the line number.
                string resultPath = this.GetResultPath("qsm");
                if (File.Exists(resultPath) == true) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = 1;
                            r["TraitName"] = "";
                            r["MarkerID"] = s[0];
                            r["MarkerName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];

                            r["LOD"] = s[4];
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "IMADD") {
                // For sdl IMADD, chromosome and position come first, flanking markers in fields 2
                // and 3, and LOD in field 4; nothing after it is read.
                string resultRealPath = this.GetResultPath("rim");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = 1;
                            r["TraitName"] = string.Empty;
                            r["Chromosome"] = s[0];
                            r["Position"] = s[1];
                            r["LeftMarker"] = s[2];
                            r["RightMarker"] = s[3];
                            r["LOD"] = s[4];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                string resultPath = this.GetResultPath("qim");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = 1;
                            r["TraitName"] = string.Empty;
                            r["Chromosome"] = s[0];
                            r["Position"] = s[1];
                            r["LeftMarker"] = s[2];
                            r["RightMarker"] = s[3];
                            r["LOD"] = s[4];
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reader for the cdq input type. Instead of PVE and additive or dominance estimates, it
        /// stores three effect values, EffectF, EffectM and EffectFM. In the SMA layout these
        /// follow LOD after one unread field, in fields 7 to 9. The interval layouts shift them one
        /// more place, to fields 8 to 10, because of the flanking-marker columns.
        /// </summary>
        private void ReadCDQ() {
            if (this.methodName == "SMA") {
                string resultRealPath = this.GetResultPath("rsm");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["MarkerID"] = i;
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            // Field 6 is skipped, and a line must have at least ten fields or it
                            // throws.
                            r["EffectF"] = s[7];
                            r["EffectM"] = s[8];
                            r["EffectFM"] = s[9];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                // The QTL file is read with the same per-marker layout as the file above.
                string resultPath = this.GetResultPath("qsm");
                if (File.Exists(resultPath) == true) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            // MarkerID is again the line number within this file.
                            r["MarkerID"] = i;
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            r["EffectF"] = s[7];
                            r["EffectM"] = s[8];
                            r["EffectFM"] = s[9];
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "IMADD") {
                // IMADD and ICIMADD share one layout here: fields 4 and 5 become flanking markers
                // in both files, field 7 is skipped, and the three effects come from fields 8 to
                // 10.
                string resultRealPath = this.GetResultPath("rim");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            // Field 7 is not copied, and a line needs eleven fields.
                            r["EffectF"] = s[8];
                            r["EffectM"] = s[9];
                            r["EffectFM"] = s[10];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                string resultPath = this.GetResultPath("qim");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            r["EffectF"] = s[8];
                            r["EffectM"] = s[9];
                            r["EffectFM"] = s[10];
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "ICIMADD") {
                // The ICIMADD branch uses the identical field mapping to IMADD above, with the ric
                // and qic path codes.
                string resultRealPath = this.GetResultPath("ric");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            r["EffectF"] = s[8];
                            r["EffectM"] = s[9];
                            r["EffectFM"] = s[10];
                            this.dataR.Rows.Add(r);
                        }
                    }
                }
                // Both files in this branch use the same layout, so each dataQ row has the same
                // columns filled as a dataR row.
                string resultPath = this.GetResultPath("qic");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            r["EffectF"] = s[8];
                            r["EffectM"] = s[9];
                            r["EffectFM"] = s[10];
                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reader for the plq input type. Effects go into Add1 to Add4, and also into Add5 to Add8
        /// when mappingPopulationType is 3 or 4; for any other type those columns stay unset. Each
        /// branch reads both files with one layout per method, and a line shorter than the highest
        /// field index read throws.
        /// </summary>
        private void ReadPLQ() {
            if (this.methodName == "SMA") {
                string resultRealPath = this.GetResultPath("rsm");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["MarkerID"] = i;
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            // Effects start at field 7, after the unread field 6, so four effects
                            // fill fields 7 to 10.
                            r["Add1"] = s[7];
                            r["Add2"] = s[8];
                            r["Add3"] = s[9];
                            r["Add4"] = s[10];
                            // Population types 3 and 4 carry eight effect fields, so a line then
                            // needs fifteen fields (indices 0 to 14) instead of eleven.
                            if (this.mappingPopulationType == 3 || this.mappingPopulationType == 4) {
                                r["Add5"] = s[11];
                                r["Add6"] = s[12];
                                r["Add7"] = s[13];
                                r["Add8"] = s[14];
                            }

                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                string resultPath = this.GetResultPath("qsm");
                if (File.Exists(resultPath) == true) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            // MarkerID is the line number in this file, as in the other per-marker
                            // SMA readers.
                            r["MarkerID"] = i;
                            r["MarkerName"] = s[4];
                            r["LOD"] = s[5];
                            r["Add1"] = s[7];
                            r["Add2"] = s[8];
                            r["Add3"] = s[9];
                            r["Add4"] = s[10];
                            if (this.mappingPopulationType == 3 || this.mappingPopulationType == 4) {
                                r["Add5"] = s[11];
                                r["Add6"] = s[12];
                                r["Add7"] = s[13];
                                r["Add8"] = s[14];
                            }

                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "IMADD") {
                // In this reader the IMADD per-position file keeps LeftMarker and RightMarker in
                // dataR, unlike the bip and nam interval readers.
                string resultRealPath = this.GetResultPath("rim");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            // In interval output the effects start at s[8] because of the
                            // flanking-marker columns, so the first four end at s[11].
                            r["Add1"] = s[8];
                            r["Add2"] = s[9];
                            r["Add3"] = s[10];
                            r["Add4"] = s[11];
                            // With eight effects, fields 12 to 15 must also exist, so such lines
                            // have at least sixteen fields.
                            if (this.mappingPopulationType == 3 || this.mappingPopulationType == 4) {
                                r["Add5"] = s[12];
                                r["Add6"] = s[13];
                                r["Add7"] = s[14];
                                r["Add8"] = s[15];
                            }

                            this.dataR.Rows.Add(r);
                        }
                    }
                }

                // The QTL file uses the same positions as the per-position file above.
                string resultPath = this.GetResultPath("qim");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            r["Add1"] = s[8];
                            r["Add2"] = s[9];
                            r["Add3"] = s[10];
                            r["Add4"] = s[11];
                            // The same population-type rule applies to the QTL rows, so the extra
                            // effect columns are filled in both tables or in neither.
                            if (this.mappingPopulationType == 3 || this.mappingPopulationType == 4) {
                                r["Add5"] = s[12];
                                r["Add6"] = s[13];
                                r["Add7"] = s[14];
                                r["Add8"] = s[15];
                            }

                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            } else if (this.methodName == "ICIMADD") {
                // ICIMADD repeats the plq IMADD layout exactly; only the file codes differ.
                string resultRealPath = this.GetResultPath("ric");
                if (File.Exists(resultRealPath)) {
                    string[] lines = File.ReadAllLines(resultRealPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataR.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            r["Add1"] = s[8];
                            r["Add2"] = s[9];
                            r["Add3"] = s[10];
                            r["Add4"] = s[11];
                            if (this.mappingPopulationType == 3 || this.mappingPopulationType == 4) {
                                r["Add5"] = s[12];
                                r["Add6"] = s[13];
                                r["Add7"] = s[14];
                                r["Add8"] = s[15];
                            }

                            this.dataR.Rows.Add(r);
                        }
                    }
                }
                // This is the last file the plq reader opens; after it returns, Read derives the
                // trait and environment names from dataR.
                string resultPath = this.GetResultPath("qic");
                if (File.Exists(resultPath)) {
                    string[] lines = File.ReadAllLines(resultPath, Encoding.Default);
                    for (int i = 1; i < lines.Length; i++) {
                        string[] s = lines[i].Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
                        if (s.Length > 0) {
                            DataRow r = this.dataQ.NewRow();
                            r["TraitID"] = s[0];
                            r["TraitName"] = s[1];
                            r["Chromosome"] = s[2];
                            r["Position"] = s[3];
                            r["LeftMarker"] = s[4];
                            r["RightMarker"] = s[5];
                            r["LOD"] = s[6];
                            r["Add1"] = s[8];
                            r["Add2"] = s[9];
                            r["Add3"] = s[10];
                            r["Add4"] = s[11];
                            if (this.mappingPopulationType == 3 || this.mappingPopulationType == 4) {
                                r["Add5"] = s[12];
                                r["Add6"] = s[13];
                                r["Add7"] = s[14];
                                r["Add8"] = s[15];
                            }

                            this.dataQ.Rows.Add(r);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
