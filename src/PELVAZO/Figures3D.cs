/*
 * Loads the result tables for the 3D figures into six EPIRData lists. The inherited inputFileType
 * ("bip" or "met") picks the reader, and methodName ("ICIMEPI" or "IMEPI") picks the file suffixes
 * passed to GetResultPath. The constructor starts every list empty, and Read then replaces lists
 * with what GetEPIRDataBIP or GetEPIRDataMET return. The inherited settings must be filled in
 * before Read is called; any other combination of the two strings leaves all lists and traitName
 * as they were.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELVAZO
{
    public class Figures3D : FiguresBase
    {
        public List<EPIRData> dataLOD;
        /// <summary>
        /// Only the "met" input with the ICIMEPI method fills this list; every other branch leaves
        /// its previous contents in place, which is empty after construction.
        /// </summary>
        public List<EPIRData> dataLODae;
        public List<EPIRData> dataAA;
        public List<EPIRData> dataAD;
        public List<EPIRData> dataDA;
        public List<EPIRData> dataDD;

        /// <summary>
        /// Starting every list empty means a figure built without calling Read, or after a Read
        /// that matched no branch, sees empty lists rather than null.
        /// </summary>
        public Figures3D()
            : base()
        {
            this.dataLOD = new List<EPIRData>();
            this.dataLODae = new List<EPIRData>();
            this.dataAA = new List<EPIRData>();
            this.dataAD = new List<EPIRData>();
            this.dataDA = new List<EPIRData>();
            this.dataDD = new List<EPIRData>();
        }

        public override void Read()
        {
            if (this.inputFileType == "bip")
            {
                if (this.methodName == "ICIMEPI")
                {
                    this.dataLOD = this.GetEPIRDataBIP(this.GetResultPath("icld"));
                    this.dataAA = this.GetEPIRDataBIP(this.GetResultPath("icaa"));
                    // The AD, DA and DD lists are read only when isDominance is set; otherwise
                    // they keep whatever they held before Read, so they may still hold data from
                    // an earlier dominance read.
                    if (this.isDominance)
                    {
                        this.dataAD = this.GetEPIRDataBIP(this.GetResultPath("icad"));
                        this.dataDA = this.GetEPIRDataBIP(this.GetResultPath("icda"));
                        this.dataDD = this.GetEPIRDataBIP(this.GetResultPath("icdd"));
                    }
                    // The trait name comes from the same result file as dataLOD, read a second
                    // time by GetTraitNameEPI.
                    this.traitName = this.GetTraitNameEPI(this.GetResultPath("icld"));
                }
                else if (this.methodName == "IMEPI")
                {
                    this.dataLOD = this.GetEPIRDataBIP(this.GetResultPath("imld"));
                    this.dataAA = this.GetEPIRDataBIP(this.GetResultPath("imaa"));
                    if (this.isDominance)
                    {
                        this.dataAD = this.GetEPIRDataBIP(this.GetResultPath("imad"));
                        this.dataDA = this.GetEPIRDataBIP(this.GetResultPath("imda"));
                        this.dataDD = this.GetEPIRDataBIP(this.GetResultPath("imdd"));
                    }
                    this.traitName = this.GetTraitNameEPI(this.GetResultPath("imld"));
                }
            }
            else if (this.inputFileType == "met")
            {
                if (this.methodName == "ICIMEPI")
                {
                    this.dataLOD = this.GetEPIRDataMET(this.GetResultPath("icld"));
                    this.dataLODae = this.GetEPIRDataMET(this.GetResultPath("iclm"));
                    this.dataAA = this.GetEPIRDataMET(this.GetResultPath("icaa"));
                    if (this.isDominance)
                    {
                        this.dataAD = this.GetEPIRDataMET(this.GetResultPath("icad"));
                        this.dataDA = this.GetEPIRDataMET(this.GetResultPath("icda"));
                        this.dataDD = this.GetEPIRDataMET(this.GetResultPath("icdd"));
                    }
                    this.traitName = this.GetTraitNameEPI(this.GetResultPath("icld"));
                }
                else if (this.methodName == "IMEPI")
                {
                    this.dataLOD = this.GetEPIRDataMET(this.GetResultPath("imld"));
                    this.dataAA = this.GetEPIRDataMET(this.GetResultPath("imaa"));
                    if (this.isDominance)
                    {
                        this.dataAD = this.GetEPIRDataMET(this.GetResultPath("imad"));
                        this.dataDA = this.GetEPIRDataMET(this.GetResultPath("imda"));
                        this.dataDD = this.GetEPIRDataMET(this.GetResultPath("imdd"));
                    }
                    this.traitName = this.GetTraitNameEPI(this.GetResultPath("imld"));
                }
            }
        }
    }
}
