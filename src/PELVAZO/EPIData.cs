/*
 * Declares two data holders for circle model results: EPIRData keeps one trait's scan matrix with
 * per-line chromosome IDs and positions, and EPIQData keeps one QTL as a pair of loci, each with
 * chromosome, position and flanking markers, plus two LOD scores.
 */
namespace PELVAZO
{
    /// <summary>
    /// Information of one trait after circle model genome scanning...
    /// </summary>
    public class EPIRData
    {
        public int traitID;
        public string traitName;
        public int lineData;
        public int[] chromosomeID;
        public double[] position;
        public double[,] data;

        public double dataMAX;
        public double dataMIN;

        public EPIRData()
        {
            traitID = 1;
            traitName = string.Empty;
            lineData = 0;
            // lineData is still 0 here, so chromosomeID, position and the data matrix start empty;
            // they must be replaced with new arrays once the line count is known.
            chromosomeID = new int[lineData];
            position = new double[lineData];
            data = new double[lineData, lineData];
            // Seeded with the lowest and highest doubles, so any finite value is at least dataMAX
            // and at most dataMIN.
            dataMAX = double.MinValue;
            dataMIN = double.MaxValue;
        }
    }
    /// <summary>
    /// Information of one qtl in the circle model mapping.
    /// </summary>
    public class EPIQData
    {
        //  used for circle model
        public int simulation;
        public int traitID;
        public string traitName;
        public int chromosome1;
        public float position1;
        public string leftMarker1;
        public string rightMarker1;
        public int chromosome2;
        public float position2;
        public string leftMarker2;
        public string rightMarker2;
        public double LOD;
        public double LODae;

        public EPIQData()
        {
            simulation = 0;
            traitID = 0;
            traitName = string.Empty;
            chromosome1 = 0;
            position1 = 0.0F;
            leftMarker1 = string.Empty;
            rightMarker1 = string.Empty;
            chromosome2 = 0;
            position2 = 0.0F;
            leftMarker2 = string.Empty;
            rightMarker2 = string.Empty;
            LOD = 0;
            LODae = 0;
        }
    }
}
