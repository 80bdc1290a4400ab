/*
 * Binds named routines from one native library to typed delegate fields, so the rest of the
 * program can call them like methods: map grouping, ordering and rippling, marker and group edits,
 * per-format counting, checking and output, and a two-point recombination tool. The constructor
 * only builds file paths; DoFortran must run before any delegate field is used, because every
 * delegate field is null until it assigns them. DoFortran changes the working directory, records
 * the path, creates one DllInvoke over it, then looks up each routine by name and casts the result
 * to the matching delegate type. All delegates come from the DllInvoke instance stored in dll.
 */
namespace PELVAZO
{
    public class DllFortran
    {
        /// <summary>
        /// ErrorCode is passed by ref so the native routine can write a status back that the caller
        /// reads after the call. The int[] arguments are passed as existing arrays, so the caller
        /// must allocate them at the needed length beforehand; the callee cannot resize them.
        /// </summary>
        public delegate void doDll1_1(int Software, int Method, int ByWhat, float ValueTH, int NumMarkers, int[] Anchor, int[] Group, ref int ErrorCode); public doDll1_1 MAPGROUPING;
        /// <summary>
        /// GenomeStatus and ErrorCode are the only scalar values this routine can hand back by ref;
        /// all other results can only come back through the arrays the caller supplies.
        /// </summary>
        public delegate void doDll1_2(int Software, int Method, int ByWhat, int InitialOption, int NumInitials, int OptMethod, int NumMarkers, int NumGroups, int[] GroupSize, int[] GroupStatus, ref int GenomeStatus, int[] Anchor, int[] Group, int[] Order, float[] Position, ref int ErrorCode); public doDll1_2 MAPORDERINGALL;
        public delegate void doDll1_3(int Software, int Method, int ByWhat, int InitialOption, int NumInitials, int OptMethod, int MarkersPerGroup, int[] AnchorPerGroup, int[] OrderPerGroup, float[] PositionPerGroup, ref int ErrorCode); public doDll1_3 MAPORDERING;
        public delegate void doDll1_4(int Software, int ByWhat, int WindowSize, int NumMarkers, int NumGroups, int[] GroupSize, int[] GroupStatus, ref int GenomeStatus, int[] Group, int[] Order, float[] Position, ref int ErrorCode); public doDll1_4 MAPRIPPLINGALL;
        public delegate void doDll1_5(int Software, int ByWhat, int WindowSize, int MarkersPerGroup, int[] OrderPerGroup, float[] PositionPerGroup, ref int ErrorCode); public doDll1_5 MAPRIPPLING;
        /// <summary>
        /// Holds the loaded library handle wrapper; it is replaced on every DoFortran call, and all
        /// delegate fields are rebound from the new instance.
        /// </summary>
        public DllInvoke dll;

        /// <summary>
        /// Built once by the constructor from the kernel folder and an application setting;
        /// DoFortran() without arguments loads from this path.
        /// </summary>
        public string fileDll = string.Empty;
        /// <summary>
        /// Built from the same kernel folder and a second setting in the constructor; nothing else
        /// in this class reads it.
        /// </summary>
        public string fileLib = string.Empty;
        /// <summary>
        /// Kernel folder taken from the global setting in the constructor; both file paths are
        /// combined onto it.
        /// </summary>
        public string folderPathEXE;
        /// <summary>
        /// Stays empty until DoFortran(path) runs, then holds the exact path passed in, set before
        /// the library is opened.
        /// </summary>
        public string fortranDllPath = string.Empty;

        /// <summary>
        /// NumGroups is by ref, so the routine can change the group count it was given; Group must
        /// already have room for NumMarkers entries.
        /// </summary>
        public delegate void doDll2_0(int NumMarkers, ref int NumGroups, int[] Group); public doDll2_0 MAPGROUPCHECK;
        public delegate void doDll2_1(int OriginalMarkerID, int TargetAnchor, int NumGroups, int NumMarkers, int[] Anchor); public doDll2_1 MAPANCHORMARKER;
        public delegate void doDll2_2(int MarkerID, int TargetGroup, int MoveOption, int NumGroups, int NumMarkers, ref int NumMapped, ref int NumUnlinked, ref int NumDeleted, int[] GroupSize, int[] GroupStatus, int[] Group, int[] Order, float[] Position); public doDll2_2 MAPGROUPMARKERMOVE;
        public delegate void doDll2_3(int GroupID, int MoveOption, int NumGroups, int NumMarkers, int[] GroupSize, int[] GroupStatus, int[] Group, int[] Order, float[] Position); public doDll2_3 MAPGROUPMOVE;
        public delegate void doDll2_4(int MarkersPerGroup, int[] OrderPerGroup, float[] PositionPerGroup); public doDll2_4 MAPGROUPREVERSE;

        /// <summary>
        /// The file name goes in together with a separate length argument, and the marker count
        /// comes back by ref; that count has the same meaning as the NumMarkers input the matching
        /// check delegate takes by value alongside its arrays, so a caller can size those arrays
        /// from it.
        /// </summary>
        public delegate void doDllSNP1(int Software, int InputFileL, string InputFileName, ref int NumMarkers, ref int ErrorCode); public doDllSNP1 SNPFINDNUMMARKERS;
        /// <summary>
        /// MarkerNameInt is a two-dimensional array; .NET stores its elements contiguously in
        /// row-major order, so its shape must agree with what the native side expects for
        /// NumMarkers rows.
        /// </summary>
        public delegate void doDllSNP2(int Software, int InputFileLen, string InputFileName, int NumMarkers, int[,] MarkerNameInt, int[] Anchor, float[] MissingRate, ref int ErrorCodeDLL); public doDllSNP2 CHECKERRORSNP;

        public delegate void doDllBIN1(int Software, int InputFileL, string InputFileName, ref int NumMarkers, ref int ErrorCode); public doDllBIN1 BINFINDNUMMARKERS;
        public delegate void doDllBIN2(int Software, int InputFileLen, string InputFileName, int NumMarkers, int[,] MarkerNameInt, int[] Anchor, float[] MissingRate, ref int ErrorCodeDLL); public doDllBIN2 CHECKERRORBIN;

        public delegate void doDllCDM1(int InputFileL, string InputFileName, ref int NumMarkers, ref int ErrorCodeDLL); public doDllCDM1 CDMFINDNUMMARKERS;
        /// <summary>
        /// Besides the name and anchor arrays, this takes twelve count arrays plus category, chi
        /// and p-value arrays, all of which must be allocated before the call.
        /// </summary>
        public delegate void doDllCDM2(int CDMFileLen, string CDMFileName, int NumMarkers, int[,] MarkerNameInt, int[] Anchor, int[] N1, int[] N2, int[] N3, int[] N4, int[] N5, int[] N6, int[] N7, int[] N8, int[] N9, int[] N10, int[] N11, int[] N12, int[] MarkerCategory, float[] ChiValue, float[] PValue, ref int ErrorCodeDLL); public doDllCDM2 CHECKERRORCDM;
        public delegate void doDllCDM3(int CDMFileLen, string CDMFileName, ref int ErrorCodeDLL); public doDllCDM3 CDMALLBYDEFAULT;
        public delegate void doDllCDM4(int CDMFileLen, string CDMFileName, int NumMarkers, int[] Anchor, int[] Group, int NumMapped, int NumUnlinked, int NumDeleted, int NumGroups, int[] AllChromNameInt, int[] GroupSize, int[] Order, float[] Position, int OutputLOD, int OutputREC, int OutputDIS); public doDllCDM4 CDMOUTPUT;

        /// <summary>
        /// Returns two space settings, the map count and the marker count by ref; CHECKERRORCMP
        /// then takes NumMaps and NumMarkers by value together with a two-dimensional Order array.
        /// </summary>
        public delegate void doDllCMP1(int CMPFileLen, string CMPFileName, ref int SpaceType, ref int SpaceUnit, ref int NumMaps, ref int NumMarkers, ref int ErrorCodeDLL); public doDllCMP1 CMPFINDNUMMARKERS;
        public delegate void doDllCMP2(int CMPFileLen, string CMPFileName, int NumMaps, int NumMarkers, int[,] MarkerNameInt, int[] Anchor, int[,] Order, ref int ErrorCodeDLL); public doDllCMP2 CHECKERRORCMP;
        public delegate void doDllCMP3(int CMPFileLen, string CMPFileName, ref int ErrorCodeDLL); public doDllCMP3 CMPALLBYDEFAULT;
        public delegate void doDllCMP4(int CMPFileLen, string CMPFileName, int NumMarkers, int[] Group, int NumMapped, int NumUnlinked, int NumDeleted, int NumGroups, int[] AllChromNameInt, int[] GroupSize, int[] Order, float[] Position, int OutputDIS); public doDllCMP4 CMPOUTPUT;

        public delegate void doDllGSP1(int GSPFileLen, string GSPFileName, ref int NumTraits, ref int ErrorFound); public doDllGSP1 GSPFINDNUMTRAITS;
        /// <summary>
        /// NumTraits is passed by value here with a two-dimensional TraitNameInt array, while
        /// GSPFINDNUMTRAITS returns a trait count by ref, and SizeBP comes back by ref.
        /// </summary>
        public delegate void doDllGSP2(int GSPFileLen, string GSPFileName, int NumTraits, int[,] TraitNameInt, ref int SizeBP, ref int ErrorFound); public doDllGSP2 GSPFINDTRAITNAME;

        public delegate void doDllMAP1(int MAPFileLen, string MAPFileName, ref int NumMarkers, ref int ErrorCode); public doDllMAP1 MAPFINDNUMMARKERS;
        public delegate void doDllMAP2(int MAPFileLen, string MAPFileName, int NumMarkers, int[,] MarkerNameInt, int[] Anchor, int[] IN1, int[] IN2, int[] IN3, int[] IN4, int[] MarkerCategory, float[] ChiValue, float[] PValue, ref int ErrorCode); public doDllMAP2 CHECKERRORMAP;
        public delegate void doDllMAP3(int MAPFileLen, string MAPFile, ref int ErrorCode); public doDllMAP3 MAPALLBYDEFAULT;
        /// <summary>
        /// Compared with the CDM and PLM output delegates, this one takes one more output option
        /// flag after the LOD, REC and DIS flags.
        /// </summary>
        public delegate void doDllMAP4(int MAPFileLen, string MAPFileName, int NumMarkers, int[] Anchor, int[] Group, int NumMapped, int NumUnlinked, int NumDeleted, int NumGroups, int[] AllChromNameInt, int[] GroupSize, int[] Order, float[] Position, int OutputLOD, int OutputREC, int OutputDIS, int OutputSDLBIPMET); public doDllMAP4 MAPOUTPUT;

        public delegate void doDllPLM1(int PLMFileLen, string PLMFileName, ref int NumMarkers, ref int ErrorCode); public doDllPLM1 PLMFINDNUMMARKERS;
        public delegate void doDllPLM2(int PLMFileLen, string PLMFileName, int NumMarkers, int[,] MarkerNameInt, int[] Anchor, int[] N1, int[] N2, int[] N3, int[] N4, int[] N5, int[] N6, int[] N7, int[] N8, int[] N9, int[] MarkerCategory, float[] ChiValue, float[] PValue, ref int ErrorCode); public doDllPLM2 CHECKERRORPLM;
        public delegate void doDllPLM3(int PLMFileLen, string PLMFile, ref int ErrorCode); public doDllPLM3 PLMALLBYDEFAULT;
        public delegate void doDllPLM4(int PLMFileLen, string PLMFileName, int NumMarkers, int[] Anchor, int[] Group, int NumMapped, int NumUnlinked, int NumDeleted, int NumGroups, int[] AllChromNameInt, int[] GroupSize, int[] Order, float[] Position, int OutputLOD, int OutputREC, int OutputDIS); public doDllPLM4 PLMOUTPUT;

        /// <summary>
        /// These eight check delegates share one shape: a file name with its length in, and only an
        /// error code back by ref.
        /// </summary>
        public delegate void doDllAOV1(int InputFileLength, string InputFileName, ref int ErrorCode); public doDllAOV1 CHECKERRORAOV;
        public delegate void doDllBIP1(int InputFileLength, string InputFileName, ref int ErrorCode); public doDllBIP1 CHECKERRORBIP;
        public delegate void doDllCSL1(int InputFileLength, string InputFileName, ref int ErrorCode); public doDllCSL1 CHECKERRORCSL;
        public delegate void doDllMET1(int InputFileLength, string InputFileName, ref int ErrorCode); public doDllMET1 CHECKERRORMET;
        public delegate void doDllNAM1(int InputFileLength, string InputFileName, ref int ErrorCode); public doDllNAM1 CHECKERRORNAM;
        public delegate void doDllSDL1(int InputFileLength, string InputFileName, ref int ErrorCode); public doDllSDL1 CHECKERRORSDL;
        public delegate void doDllCDQ1(int InputFileLength, string InputFileName, ref int ErrorCode); public doDllCDQ1 CHECKERRORCDQ;
        public delegate void doDllPLQ1(int InputFileLength, string InputFileName, ref int ErrorCode); public doDllPLQ1 CHECKERRORPLQ;

        /// <summary>
        /// N is the only array input; all seven results come back through separate ref floats, so a
        /// caller reads them from its own variables after the call.
        /// </summary>
        public delegate void doDllTOOL1(int PopulationType, int TwoMarkerCodomID, float[] N, ref float RecomFreq, ref float STD, ref float LOD, ref float Pvalue, ref float Haldane, ref float Kosambi); public doDllTOOL1 TOOLTWOPOINTREC;

        /// <summary>
        /// Only computes paths; no library is loaded here, so every delegate field is still null
        /// when construction ends.
        /// </summary>
        public DllFortran()
        {
            folderPathEXE = PELVAZOGlobalSetting.GetKernelPath();
            // Path.Combine returns the second part unchanged if the setting holds an absolute
            // path; otherwise, for a kernel folder "kernel" and a setting "lib.dll", the result is
            // "kernel" joined with "lib.dll" by the platform separator.
            fileDll = System.IO.Path.Combine(folderPathEXE, PELVAZO.Properties.Settings.Default.App_fortranDllName);
            fileLib = System.IO.Path.Combine(folderPathEXE, PELVAZO.Properties.Settings.Default.App_fortranLibName);
        }
        /// <summary>
        /// Loads from fileDll, the path the constructor built.
        /// </summary>
        public void DoFortran()
        {
            DoFortran(fileDll);
        }
        /// <summary>
        /// Changing the current directory affects how every relative path in the whole process
        /// resolves from now on, not only this library. If path has no folder part,
        /// GetDirectoryName yields no usable folder and the call throws before any field changes.
        /// </summary>
        public void DoFortran(string path)
        {
            System.IO.Directory.SetCurrentDirectory(System.IO.Path.GetDirectoryName(path));
            // Set before the library is opened, so if DllInvoke construction throws, this field
            // already names the path that failed while dll and the delegates keep their earlier
            // values.
            fortranDllPath = path;

            // Each call makes a new DllInvoke; calling DoFortran again rebinds every delegate
            // field below to the new instance.
            dll = new DllInvoke(path);
            {
                // The string passed, not the field name, selects the routine; the cast throws
                // InvalidCastException if the returned object is not of the requested delegate
                // type, and leaves the field null if null comes back.
                MAPGROUPING = (doDll1_1)dll.Invoke("MAPGrouping", typeof(doDll1_1));
                MAPORDERINGALL = (doDll1_2)dll.Invoke("MAPOrderingAll", typeof(doDll1_2));
                MAPORDERING = (doDll1_3)dll.Invoke("MAPOrdering", typeof(doDll1_3));
                MAPRIPPLINGALL = (doDll1_4)dll.Invoke("MAPRipplingAll", typeof(doDll1_4));
                MAPRIPPLING = (doDll1_5)dll.Invoke("MAPRippling", typeof(doDll1_5));
            }
            {
                // This lookup spells the prefix "Map" while its neighbours use "MAP", so the
                // requested names are not derived from the field names and each must be kept in
                // step with the library's export one by one.
                MAPGROUPCHECK = (doDll2_0)dll.Invoke("MapGroupCheck", typeof(doDll2_0));
                MAPANCHORMARKER = (doDll2_1)dll.Invoke("MAPAnchorMarker", typeof(doDll2_1));
                MAPGROUPMARKERMOVE = (doDll2_2)dll.Invoke("MAPGroupMarkerMove", typeof(doDll2_2));
                MAPGROUPMOVE = (doDll2_3)dll.Invoke("MAPGroupMove", typeof(doDll2_3));
                MAPGROUPREVERSE = (doDll2_4)dll.Invoke("MAPGroupReverse", typeof(doDll2_4));
            }
            {
                // The bare brace blocks only group the lookups by file kind; they declare no
                // locals, so they change neither scope nor order.
                SNPFINDNUMMARKERS = (doDllSNP1)dll.Invoke("SNPFindNumMarkers", typeof(doDllSNP1));
                CHECKERRORSNP = (doDllSNP2)dll.Invoke("CheckErrorSNP", typeof(doDllSNP2));
            }
            {
                BINFINDNUMMARKERS = (doDllBIN1)dll.Invoke("BINFindNumMarkers", typeof(doDllBIN1));
                CHECKERRORBIN = (doDllBIN2)dll.Invoke("CheckErrorBIN", typeof(doDllBIN2));
            }
            {
                CDMFINDNUMMARKERS = (doDllCDM1)dll.Invoke("CDMFindNumMarkers", typeof(doDllCDM1));
                CHECKERRORCDM = (doDllCDM2)dll.Invoke("CheckErrorCDM", typeof(doDllCDM2));
                CDMALLBYDEFAULT = (doDllCDM3)dll.Invoke("CDMAllByDefault", typeof(doDllCDM3));
                CDMOUTPUT = (doDllCDM4)dll.Invoke("CDMOutput", typeof(doDllCDM4));
            }
            {
                CMPFINDNUMMARKERS = (doDllCMP1)dll.Invoke("CMPFindNumMarkers", typeof(doDllCMP1));
                CHECKERRORCMP = (doDllCMP2)dll.Invoke("CheckErrorCMP", typeof(doDllCMP2));
                CMPALLBYDEFAULT = (doDllCMP3)dll.Invoke("CMPAllByDefault", typeof(doDllCMP3));
                CMPOUTPUT = (doDllCMP4)dll.Invoke("CMPOutput", typeof(doDllCMP4));
            }
            {
                GSPFINDNUMTRAITS = (doDllGSP1)dll.Invoke("GSPFindNumTraits", typeof(doDllGSP1));
                GSPFINDTRAITNAME = (doDllGSP2)dll.Invoke("GSPFindTraitName", typeof(doDllGSP2));
            }
            {
                MAPFINDNUMMARKERS = (doDllMAP1)dll.Invoke("MAPFindNumMarkers", typeof(doDllMAP1));
                CHECKERRORMAP = (doDllMAP2)dll.Invoke("CheckErrorMAP", typeof(doDllMAP2));
                MAPALLBYDEFAULT = (doDllMAP3)dll.Invoke("MAPAllByDefault", typeof(doDllMAP3));
                MAPOUTPUT = (doDllMAP4)dll.Invoke("MAPOutput", typeof(doDllMAP4));
            }
            {
                PLMFINDNUMMARKERS = (doDllPLM1)dll.Invoke("PLMFindNumMarkers", typeof(doDllPLM1));
                CHECKERRORPLM = (doDllPLM2)dll.Invoke("CheckErrorPLM", typeof(doDllPLM2));
                PLMALLBYDEFAULT = (doDllPLM3)dll.Invoke("PLMAllByDefault", typeof(doDllPLM3));
                PLMOUTPUT = (doDllPLM4)dll.Invoke("PLMOutput", typeof(doDllPLM4));
            }
            {
                // Lookups run one after another, so if one throws, every field after it keeps its
                // previous value or stays null.
                CHECKERRORAOV = (doDllAOV1)dll.Invoke("CheckErrorAOV", typeof(doDllAOV1));
                CHECKERRORBIP = (doDllBIP1)dll.Invoke("CheckErrorBIP", typeof(doDllBIP1));
                CHECKERRORCSL = (doDllCSL1)dll.Invoke("CheckErrorCSL", typeof(doDllCSL1));
                CHECKERRORMET = (doDllMET1)dll.Invoke("CheckErrorMET", typeof(doDllMET1));
                CHECKERRORNAM = (doDllNAM1)dll.Invoke("CheckErrorNAM", typeof(doDllNAM1));
                CHECKERRORSDL = (doDllSDL1)dll.Invoke("CheckErrorSDL", typeof(doDllSDL1));
                CHECKERRORCDQ = (doDllCDQ1)dll.Invoke("CheckErrorCDQ", typeof(doDllCDQ1));
                CHECKERRORPLQ = (doDllPLQ1)dll.Invoke("CheckErrorPLQ", typeof(doDllPLQ1));
            }
            {
                // The last binding; after this line returns, every delegate field of the class has
                // been assigned from the current dll.
                TOOLTWOPOINTREC = (doDllTOOL1)dll.Invoke("ToolTwoPointREC", typeof(doDllTOOL1));
            }
        }
    }
}
