/*
 * Base for plot settings: it holds the shared display options and the list of FormPlot styles,
 * while each subclass supplies defaults, reading, writing and lookup of a style by PlotFormType.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QTLPlot
{
    public abstract class BasePlotPar
    {
        public string plotParPath;
        public List<FormPlot> formPlots;
        public bool isSelected;
        public bool isAlignByCen;
        public float posCen;
        public bool isGray;
        public Color colorGray;
        public bool isShowPointValues;
        public PELVAZOMethod mapMethod;

        /// <summary>
        /// Per-trait and per-environment visibility flags start empty.
        /// </summary>
        public List<bool> isTrait;
        public List<bool> isShowEnvironment;
        public abstract void SetDefaultData();

        public abstract void ReadData();

        public abstract void WriteData();

        public abstract FormPlot GetFormPlot(PlotFormType type);

        /// <summary>
        /// For the name Linkage the path is the startup folder followed by \QTLPlot\Linkage.config.
        /// </summary>
        public string GetParPath(string name)
        {
            // The settings lie in the QTLPlot folder beside the executable.
            return Application.StartupPath + "\\QTLPlot\\" + name + ".config";
        }


        public BasePlotPar()
        {
            formPlots = new List<FormPlot>();
            isSelected = false;
            isAlignByCen = false;
            posCen = 0F;
            isGray = false;
            colorGray = Color.Black;
            isShowPointValues = false;
            // No mapping method is chosen until a caller sets one.
            mapMethod = PELVAZOMethod.NONE;
            isTrait = new List<bool>();
            isShowEnvironment = new List<bool>();
        }
    }
}
