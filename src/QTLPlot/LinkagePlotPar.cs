/*
 * Holds the settings for a linkage map plot: which parts to show (names, fill, LOD profile, QTLs,
 * marker names and positions), sizes and spacing, and one FormPlot style per drawn element.
 * SetDefaultData resets every option and rebuilds the style list, GetFormPlot finds a style by its
 * PlotFormType name and applies the shared gray setting, and SetColorChromosome recolors the
 * styles from one palette index. ReadData and WriteData hand the same settings file path to every
 * style.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
namespace QTLPlot {
    public class LinkagePlotPar : BasePlotPar
    {
        public bool isChromosomeName;

        public bool isFillChromosome;
        public bool isLOD;
        public bool isQTL;

        public bool isMarkerPositionName;
        public NameDirection dirMarkerPositionName;
        public bool isMarkerName;
        public NameDirection dirMarkerName;
        public bool isQTLName;
        public SpaceType spaceType;
        public float barWidth;

        public float sizeWidth;
        public float sizeLength;
        public float sizeLOD;
        public int space;

        public LinkagePlotPar()
        {
            // The base constructor runs first; SetDefaultData then sets dirMarkerName to Right
            // again, along with every other option.
            dirMarkerName = NameDirection.Right;
            SetDefaultData();
        }

        public override void SetDefaultData()
        {
            // ToString is not overridden, so the name is the full type name and the path ends in
            // \QTLPlot\QTLPlot.LinkagePlotPar.config.
            plotParPath = GetParPath(this.ToString());
            formPlots = new List<FormPlot>();
            isSelected = false;
            isGray = false;
            colorGray = Color.Black;
            isShowPointValues = false;

            mapMethod = PELVAZOMethod.NONE;

            isChromosomeName = true;
            isFillChromosome = true;
            isLOD = false;
            isQTL = false;

            isQTLName = false;
            isMarkerPositionName = false;
            dirMarkerPositionName = NameDirection.Left;

            isMarkerName = false;
            dirMarkerName = NameDirection.Right;
            isTrait = new List<bool>();
            spaceType = SpaceType.Positions;
            barWidth = 20F;
            sizeWidth = 2.0F;
            sizeLength = 2F;
            sizeLOD = 5;
            space = 10;

            // The list holds one style per PlotFormType listed, 17 in all, each named by its enum
            // text; GetFormPlot and SetColorChromosome depend on these names being present.
            this.formPlots.Clear();
            this.formPlots.Add(new FormPlot(PlotFormType.ChromosomeName.ToString(), FormType.String));
            this.formPlots.Add(new FormPlot(PlotFormType.Chromosome.ToString(), FormType.Fill));
            this.formPlots.Add(new FormPlot(PlotFormType.ShortArm.ToString(), FormType.Fill));
            this.formPlots.Add(new FormPlot(PlotFormType.Centromere.ToString(), FormType.Fill));
            this.formPlots.Add(new FormPlot(PlotFormType.LongArm.ToString(), FormType.Fill));
            this.formPlots.Add(new FormPlot(PlotFormType.MarkerCalibrator.ToString(), FormType.Line));
            this.formPlots.Add(new FormPlot(PlotFormType.MarkerNameLine.ToString(), FormType.Line));
            this.formPlots.Add(new FormPlot(PlotFormType.MarkerName.ToString(), FormType.String));
            this.formPlots.Add(new FormPlot(PlotFormType.MarkerPositionLine.ToString(), FormType.Line));
            this.formPlots.Add(new FormPlot(PlotFormType.MarkerPositionText.ToString(), FormType.String));
            this.formPlots.Add(new FormPlot(PlotFormType.LODProfile.ToString(), FormType.Line));
            this.formPlots.Add(new FormPlot(PlotFormType.LODAxis.ToString(), FormType.Line));
            this.formPlots.Add(new FormPlot(PlotFormType.LODAxisTitle.ToString(), FormType.String));
            this.formPlots.Add(new FormPlot(PlotFormType.QTLCalibrator.ToString(), FormType.Fill));
            this.formPlots.Add(new FormPlot(PlotFormType.QTLNameLine.ToString(), FormType.Line));
            this.formPlots.Add(new FormPlot(PlotFormType.QTLName.ToString(), FormType.String));
            this.formPlots.Add(new FormPlot(PlotFormType.Background.ToString(), FormType.Fill));
            // A reset saves the defaults only where no settings are saved yet, so the constructor's
            // reset keeps a user's saved settings.
            if (!File.Exists(plotParPath)) this.WriteData();
        }

        public override void ReadData()
        {
            for (int s = 0; s < formPlots.Count; s++)
            {
                formPlots[s].ReadData(plotParPath);
            }
        }

        public override void WriteData()
        {
            for (int s = 0; s < formPlots.Count; s++)
            {
                formPlots[s].WriteData(plotParPath);
            }
        }

        /// <summary>
        /// Scans the whole list, so when two styles share a name the last one is returned; an
        /// unknown type gives null.
        /// </summary>
        public override FormPlot GetFormPlot(PlotFormType type)
        {
            FormPlot formPlot = null;
            for (int s = 0; s < formPlots.Count; s++)
            {
                if (formPlots[s].formName == type.ToString())
                {
                    formPlot = formPlots[s];

                    // Every style except Background gets the plot's gray setting, so in gray mode
                    // the background keeps its own white fill and orange border.
                    if (formPlots[s].formName != PlotFormType.Background.ToString())
                    {
                        // Gray settings are copied on each lookup, so a change to isGray or
                        // colorGray reaches a style only when it is fetched again.
                        formPlot.IsGray = isGray;
                        formPlot.CGray = colorGray;
                    }
                    
                }
            }
            return formPlot;
        }

        public void SetColorChromosome(int colorID)
        {
            // Recolors all 16 styles except Background; each lookup returns null if SetDefaultData
            // has not added that style, and the call on null then throws.
            this.GetFormPlot(PlotFormType.Centromere).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.Chromosome).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.LongArm).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.ShortArm).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.QTLCalibrator).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.MarkerCalibrator).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.LODProfile).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.LODAxis).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.MarkerNameLine).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.MarkerPositionLine).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.QTLNameLine).SetColorChromosome(colorID);

            // Text styles take the darker line shade as their font color.
            this.GetFormPlot(PlotFormType.ChromosomeName).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.LODAxisTitle).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.MarkerName).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.MarkerPositionText).SetColorChromosome(colorID);
            this.GetFormPlot(PlotFormType.QTLName).SetColorChromosome(colorID);
        }
    }
}
