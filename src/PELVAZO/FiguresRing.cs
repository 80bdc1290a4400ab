/*
 * Loads the EPIQData list for the ring figure. The reader (BIP or MET) comes from inputFileType,
 * and the result-file suffix from methodName ("ICIMEPIQ" or "IMEPIQ"). Any other combination
 * leaves dataQ and traitName unchanged.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELVAZO
{
    public class FiguresRing : FiguresBase
    {
        public List<EPIQData> dataQ;

        public FiguresRing()
            : base()
        {
            this.dataQ = new List<EPIQData>();
        }

        public override void Read()
        {
            if (this.inputFileType == "bip")
            {
                if (this.methodName == "ICIMEPIQ")
                {
                    this.dataQ = this.GetEPIQDataBIP(this.GetResultPath("qice"));
                    // The trait name is taken from a different result file than the one dataQ
                    // comes from.
                    this.traitName = this.GetTraitNameEPI(this.GetResultPath("icld"));
                }
                else if (this.methodName == "IMEPIQ")
                {
                    this.dataQ = this.GetEPIQDataBIP(this.GetResultPath("qime"));
                    this.traitName = this.GetTraitNameEPI(this.GetResultPath("imld"));
                }
            }
            else if (this.inputFileType == "met")
            {
                // The met branches read only dataQ, so traitName keeps whatever value it held
                // before Read.
                if (this.methodName == "ICIMEPIQ")
                {
                    this.dataQ = this.GetEPIQDataMET(this.GetResultPath("qice"));
                }
                else if (this.methodName == "IMEPIQ")
                {
                    this.dataQ = this.GetEPIQDataMET(this.GetResultPath("qime"));
                }
            }
        }
    }
}
