/*
 * Holds the serializable data behind analysis-of-variance plots: AOVPoint is a labelled point,
 * AOVSize tracks plot bounds, the AOVLine classes group points for frequency, QQ and
 * principal-component plots by trait and other keys, and AOVSetting stores the lists a user picks
 * from and the selections made for each plot kind.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace PELVAZO
{
    /// <summary>
    /// Information of points is aov...
    /// </summary>
    [Serializable]
    public class AOVPoint
    {
        public double x;
        public double y;
        public string type;
        public string id;
        public string name;

        public AOVPoint()
        {
            x = 0.0;
            y = 0.0;
            type = string.Empty;
            id = string.Empty;
            name = string.Empty;
        }

        /// <summary>
        /// The shorter constructors fill the missing labels with empty strings, so type, id and
        /// name are not null right after construction.
        /// </summary>
        public AOVPoint(double x1, double y1)
        {
            x = x1;
            y = y1;
            type = string.Empty;
            id = string.Empty;
            name = string.Empty;
        }

        public AOVPoint(double x1, double y1, string type1)
        {
            x = x1;
            y = y1;
            type = type1;
            id = string.Empty;
            name = string.Empty;
        }

        public AOVPoint(double x1, double y1, string type1, string id1)
        {
            x = x1;
            y = y1;
            type = type1;
            id = id1;
            name = string.Empty;
        }
        public AOVPoint(double x1, double y1, string type1, string id1, string name1)
        {
            x = x1;
            y = y1;
            type = type1;
            id = id1;
            name = name1;
        }
    }

    /// <summary>
    /// The outline information used to save the point data...
    /// </summary>
    [Serializable]
    public class AOVSize
    {
        public double xMin;
        public double xMax;

        public double yMin;
        public double yMax;

        public double xMiddle;
        public double yMiddle;

        public AOVSize()
        {
            // Min bounds start at the largest double and max bounds at the smallest, so any finite
            // coordinate is at or inside them; the middles start at zero and are not derived here.
            xMin = double.MaxValue;
            xMax = double.MinValue;

            yMin = double.MaxValue;
            yMax = double.MinValue;

            xMiddle = 0;
            yMiddle = 0;
        }
    }

    /// <summary>
    /// Frequency distribution diagram data structure...
    /// </summary>
    [Serializable]
    public class AOVLineFRQ
    {
        public string trait;
        public string environment;
        public string block;

        /// <summary>
        /// Points for the trait, environment and block named above.
        /// </summary>
        public List<AOVPoint> data;

        public AOVLineFRQ()
        {
            trait = string.Empty;
            environment = string.Empty;
            block = string.Empty;
            data = new List<AOVPoint>();
        }
    }

    /// <summary>
    /// QQ Plot diagram data structure...
    /// </summary>
    [Serializable]
    public class AOVLineQQP
    {
        public string trait;
        public string environment;

        public List<AOVPoint> data;

        public AOVLineQQP()
        {
            trait = string.Empty;
            environment = string.Empty;
            data = new List<AOVPoint>();
        }
    }

    /// <summary>
    /// Principal Component Analysis Plot data structure...
    /// </summary>
    [Serializable]
    public class AOVLinePCA
    {
        public string trait;
        public string dataUsed;
        public string gtpOrEnv;
        public string name;

        /// <summary>
        /// Each row holds one point for the GGE view and one for the AMMI view; both start as
        /// points at the origin with empty labels, not null.
        /// </summary>
        public AOVPoint ggePoint;
        public AOVPoint ammiPoint;

        public AOVLinePCA()
        {
            trait = string.Empty;
            dataUsed = string.Empty;
            gtpOrEnv = string.Empty;
            name = string.Empty;
            ggePoint = new AOVPoint();
            ammiPoint = new AOVPoint();
        }
    }

    /// <summary>
    /// Data validation parameters...For the later port...
    /// </summary>
    [Serializable]
    public class AOVSetting
    {
        public int type;

        /// <summary>
        /// Choice lists come in groups per plot kind: FRQ has traits, environments and blocks, QQP
        /// has traits and environments, and PCA has traitsPCA, dataUseds and gtpOrEnvs.
        /// </summary>
        public List<string> traitsFRQ;
        public List<string> environmentsFRQ;
        public List<string> blocksFRQ;

        public List<string> traitsQQP;
        public List<string> environmentsQQP;

        public List<string> traitsPCA;
        public List<string> dataUseds;
        public List<string> gtpOrEnvs;

        /// <summary>
        /// Keep the picked entries for each plot kind, separate from the choice lists above.
        /// </summary>
        public List<string> selectionsFRQ;
        public List<string> selectionsQQP;
        public List<string> selectionsPCA;

        /// <summary>
        /// isAMMI starts false and isGGE true, so the GGE view is the default.
        /// </summary>
        public bool isAMMI;

        public bool isGGE = true;

        public AOVSetting()
        {
            type = 0;

            traitsFRQ = new List<string>();
            environmentsFRQ = new List<string>();
            blocksFRQ = new List<string>();

            traitsQQP = new List<string>();
            environmentsQQP = new List<string>();

            traitsPCA = new List<string>();
            dataUseds = new List<string>();
            gtpOrEnvs = new List<string>();

            selectionsFRQ = new List<string>();
            selectionsQQP = new List<string>();
            selectionsPCA = new List<string>();
        }

        public string GetSelectionText(string t1, string t2, string t3)
        {
            // Joins the three parts with single spaces and trims only the ends: ("A", "B", "")
            // gives "A B", but ("A", "", "C") gives "A  C" with two spaces inside.
            return (t1 + " " + t2 + " " + t3).Trim();
        }
    }
}
