/*
 * Holds the fixed text each module writes into its input and parameter files. Constants with
 * "head" in their name begin with "!" and mark sections; the others are labels placed after a
 * value on a data line. The PLQ Par_ strings are the ones PLQPar.Save writes.
 */
namespace PELVAZO.Src.Module.SNP
{
    /// <summary>
    /// Text of the SNP module. Head lines start with "!" so that the readers skip them.
    /// </summary>
    public static class SNP
    {
        /// <summary>
        /// Being const, these strings are copied into each calling assembly at compile time, so a
        /// change takes effect only where callers are rebuilt.
        /// </summary>
        public const string Input_head = "! SNP genotypes of a pure-line population";
        public const string Input_headMarkerTypesOfParents = "! Marker types of the parents";
        public const string Input_headMarkerTypesOfProgenies = "! Marker types of the progenies";
        /// <summary>
        /// Same text as PLM.Input_headAnchor; the label says 0 stands for no anchor.
        /// </summary>
        public const string Input_headAnchor = "! Anchor information (0 = none)";
        /// <summary>
        /// These five labels match PLM's word for word.
        /// </summary>
        public const string Input_mappingPopulationType = "Population type";
        public const string Input_mappingFunction = "Mapping function";
        public const string Input_markerSpaceType = "Marker space type";
        public const string Input_markersNumbers = "Number of markers";
        public const string Input_populationSize = "Population size";
    }
}

namespace PELVAZO.Src.Module.PLM
{
    /// <summary>
    /// Text of the PLM module. Head lines start with "!" so that the readers skip them.
    /// </summary>
    public static class PLM
    {
        /// <summary>
        /// PLM's marker-type head has the same text as PLQ.Input_headGenotype.
        /// </summary>
        public const string Input_head = "! Genotypes of a pure-line population for linkage mapping";
        public const string Input_headMarkerType = "! Marker types (founder codes)";
        public const string Input_headAnchor = "! Anchor information (0 = none)";
        public const string Input_mappingPopulationType = "Population type";
        public const string Input_mappingFunction = "Mapping function";
        public const string Input_markerSpaceType = "Marker space type";
        public const string Input_markersNumbers = "Number of markers";
        public const string Input_populationSize = "Population size";

        /// <summary>
        /// The PLM parameter text has four "!" sections: grouping, ordering, rippling and output.
        /// </summary>
        public const string Par_headGrouping = "! Grouping";
        /// <summary>
        /// The label lists five items for one line: a flag, a data type, then LOD, REC and DIS.
        /// </summary>
        public const string Par_isByThreshold = "By threshold: flag, data type, LOD, REC, DIS";
        public const string Par_isByGroupNo = "By group number: flag, data type, groups";
        public const string Par_isByAnchor = "By anchor: flag";
        public const string Par_headOrdering = "! Ordering";
        public const string Par_isSeriation = "Seriation: flag, data type";
        public const string Par_iskOptimality = "k-Optimality: flag, data type, initial order, neighbours, improvement";
        public const string Par_isAnchorOrder = "Anchor order: flag, data type";
        public const string Par_isInputOrder = "Input order: flag";
        public const string Par_headRippling = "! Rippling";
        public const string Par_windowSize = "Window size";
        public const string Par_criterion = "Criterion";
        public const string Par_headOutput = "! Output";
        public const string Par_isLODmatrit = "LOD matrix";
        public const string Par_isRecombinationmatrix = "Recombination matrix";
        public const string Par_isPairwiseDistance = "Pairwise distance matrix";
        public const string Par_isInputFiles = "Input files for QTL mapping";
    }
}

namespace PELVAZO.Src.Module.PLQ
{
    /// <summary>
    /// Text of the PLQ module. Head lines start with "!" so that the readers skip them.
    /// </summary>
    public static class PLQ
    {
        /// <summary>
        /// PLQ's Input_ texts, unlike its Par_ texts, are not used by PLQPar.
        /// </summary>
        public const string Input_head = "! QTL mapping in a pure-line population";
        public const string Input_headLinkageMap = "! Linkage map";
        public const string Input_headLinkageMap1 = "! Chromosomes: name, number of markers";
        public const string Input_headLinkageMap2 = "! Markers: name, chromosome, position";
        public const string Input_headGenotype = "! Marker types (founder codes)";
        public const string Input_headPhenotypic = "! Phenotypes";
        public const string Input_mappingPopulationType = "Population type";
        public const string Input_mappingFunction = "Mapping function";
        public const string Input_markerSpaceType = "Marker space type";
        public const string Input_markerSpaceUnit = "Marker space unit";
        public const string Input_numberOfChromsomes = "Number of chromosomes";
        public const string Input_populationSize = "Population size";
        public const string Input_numberOftraits = "Number of traits";

        /// <summary>
        /// PLQPar.Save writes these three heads in this order, each followed by the three labels
        /// below. Without the leading "!", a head would be read as a data line and Convert.ToInt16
        /// would throw on its first word, "Single".
        /// </summary>
        public const string Par_headSMA = "! Single marker analysis";
        public const string Par_headIMADD = "! Interval mapping";
        public const string Par_headICIMADD = "! Inclusive composite interval mapping";
        /// <summary>
        /// Labels follow the value on the same line, so their wording can change freely;
        /// PLQPar.Read keeps only the first token.
        /// </summary>
        public const string Par_indicator = "Indicator (1 = run)";
        /// <summary>
        /// The step unit is cM, as the label states; PLQPar defaults every step to 1.0.
        /// </summary>
        public const string Par_step = "Scanning step (cM)";
        /// <summary>
        /// PLQPar defaults each threshold to 2.5 and reports it through GetThreshold.
        /// </summary>
        public const string Par_threshold = "LOD threshold";
    }
}

namespace PELVAZO.Src.Module.BIN
{
    /// <summary>
    /// Text of the BIN module. Head lines start with "!" so that the readers skip them.
    /// </summary>
    public static class BIN
    {
        public const string Par_head = "! Deleting and binning markers";
        public const string Par_missingRate = "Missing rate (%)";
        public const string Par_pValues = "Distortion p-value";
        public const string Par_anchorInfo = "Anchor information";
        public const string Par_missingMarkers = "Missing markers";
        public const string Par_deleteMethod = "Delete method";
    }
}
