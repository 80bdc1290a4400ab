/*
 * Defines the saved map records (chromosomes, markers, families, anchors) and ChrData, which
 * describes one chromosome's markers for drawing. ChrData keeps marker distances in dis, read
 * either as running intervals or as absolute positions depending on spaceType. GetMarkerPos,
 * GetLength and StartPos0 turn that list into positions, a span and a start point, and
 * IsCentromere checks the centromere against the first and last of those positions.
 */
using System;
using System.Collections.Generic;

namespace PELVAZO
{
   
    /// <summary>
    /// Saved information about Chromosome in PELVAZO.
    /// </summary>
    public class Chr
    {
        public string chrName;
        public int markerNum;
        public float centromerePos;

        public Chr()
        {
            chrName= string.Empty;
            markerNum = 0;
            centromerePos = 0.0F;
        }
    }

    /// <summary>
    /// Saved information about Marker in PELVAZO.
    /// </summary>
    public class Marker
    {
        public string markerName;
        public int chrID;
        public double positionOrInterval;

        public Marker()
        {
            markerName = string.Empty;
            chrID = 0;
            positionOrInterval = 0.0;
        }
    }

    /// <summary>
    /// Saved information about GeneticMap in PELVAZO.
    /// </summary>
    public class Family
    {
        public string familyName;
        public int familySize;

        public Family()
        {
            familyName = string.Empty;
            familySize = 0;
        }
    }

    /// <summary>
    /// Saved information about CooresPondenceCharacter in PELVAZO.
    /// </summary>
    public class Anchor
    {
        public string anchorName;
        public int anchorID;
        public Anchor()
        {
            anchorName = string.Empty;
            anchorID = 0;
        }
    }

    /// <summary>
    /// Chromosome information in uniSAMorMST.
    /// </summary>
    public class ChrData
    {
        private int stepnum;
        /// <summary>
        /// 1 means dis holds intervals to be summed; any other value, including the default 2,
        /// means dis already holds positions.
        /// </summary>
        private int spaceType;
        private int spaceUnit;
        private string chrName;
        private List<int> markerId;
        private List<string> markerNames;
        private List<double> dis;
        private string attribute;

        public ChrData()
        {
            stepnum = 0;
            spaceType = 2;
            spaceUnit = 1;
            chrName = string.Empty;
            markerId = new List<int>();
            markerNames = new List<string>();
            dis = new List<double>();
            attribute = string.Empty;
        }

        public int Stepnum
        {
            get { return stepnum; }
            set { stepnum = value; }
        }
        public int SpaceType
        {
            get { return spaceType; }
            set { spaceType = value; }
        }
        public int SpaceUnit
        {
            get { return spaceUnit; }
            set { spaceUnit = value; }
        }
        public string ChrName
        {
            get { return chrName; }
            set { chrName = value; }
        }
        public List<string> MarkerNames
        {
            get { return markerNames; }
            set { markerNames = value; }
        }
        public List<int> MarkerId
        {
            get { return markerId; }
            set { markerId = value; }
        }
        public List<double> Dis
        {
            get { return dis; }
            set { dis = value; }
        }
        public string Attribute
        {
            get { return attribute; }
            set { attribute = value; }
        }

        /// <summary>
        /// The default -1000 lies below any first marker position at or above -1000, so
        /// IsCentromere gives false until a real position is set.
        /// </summary>
        private double centromerePos = -1000.0;

        public double CentromerePos
        {
            get { return centromerePos; }
            set { centromerePos = value; }
        }
        /// <summary>
        /// ID is the index of the chromosome in the return chrData... 
        /// </summary>
        private int id;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Is the centromere in this chromosome?
        /// </summary>
        public bool IsCentromere()
        {
            // Compares against the first and last positions only, so it assumes they are the ends
            // of the range; an empty chromosome gives false.
            List<double> posList = this.GetMarkerPos();
            if (posList.Count > 0)
            {
                if (centromerePos >= posList[0] && centromerePos <= posList[posList.Count-1])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        public List<double> GetMarkerPos()
        {
            // Example: dis {0, 5, 3} gives positions {0, 5, 8}; the first entry is the start and
            // each later entry is the step from the previous marker.
            if (spaceType == 1)
            {
                List<double> pos = new List<double>();
                double disSum = 0;
                for (int i = 0; i < dis.Count; i++)
                {
                    disSum = disSum + dis[i];
                    pos.Add(disSum);
                }
                return pos;
            }
            else
            {
                // Returns the dis list itself, not a copy, so a caller that changes the result
                // changes this chromosome.
                return dis;
            }
        }

        public double GetLength()
        {
            double value = 0;
            if (dis.Count > 0)
            {
                if (spaceType == 1)
                {
                    // Starts at 1 because dis[0] is the start position, not an interval; for {0,
                    // 5, 3} this gives 8, the same as last minus first of GetMarkerPos.
                    for (int i = 1; i < dis.Count; i++)
                    {
                        value = value + dis[i];
                    }

                }
                else
                {
                    // For positions {2, 7, 15} the length is 15 - 2 = 13.
                    value = dis[dis.Count - 1] - (dis[0]);
                }
            }
            return value;
        }

        public double StartPos0()
        {
            double value = 0;
            if (dis.Count > 0)
            {
                // dis[0] is the first position in both modes, because summing intervals begins
                // with it; an empty list gives 0.
                value = dis[0];
            }
            return value;
        }
    }
}
