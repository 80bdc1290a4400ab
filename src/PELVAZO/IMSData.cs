using System.Collections.Generic;

namespace PELVAZO
{
    /// <summary>
    /// Chromosome information in the IMS.
    /// </summary>
    public class IChr
    {
        public string chrName;
        public int markerNums;

        public IChr()
        {
            chrName = string.Empty;
            markerNums = 0;
        }
    }

    /// <summary>
    /// Marker information in the IMS.
    /// </summary>
    public class IMarker
    {
        public string markerName;
        public int linkageID;
        public double positionOrInterval;
        public int markerID;

        public IMarker()
        {
            markerName = string.Empty;
            linkageID = 0;
            positionOrInterval = 0;
            markerID = 0;
        }
    }

    /// <summary>
    /// Integration matrix information in the IMS.
    /// </summary>
    public class ITmatrix
    {
        public string markerName;
        public int uniMAPID;
        public List<int> mapsID;

        public ITmatrix()
        {
            markerName = string.Empty;
            uniMAPID = 0;
            mapsID = new List<int>();
        }
    }
}
