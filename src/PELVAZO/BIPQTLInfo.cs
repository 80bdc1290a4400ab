/*
 * Holds one record's QTL details: an ID, a QTL count, two string lists, an indicator that starts
 * at 1, and heritability and phenotypic value that start at zero.
 */
using System.Collections.Generic;
namespace PELVAZO
{
    public class BIPQTLInfo
    {
        public int ID;
        public int numQTL;
        public List<string> qtlData;
        public List<string> qtlArray;
        public int indicator;
        public double heritabilty;
        public double phenotypicValue;

        public BIPQTLInfo()
        {
            qtlData = new List<string>();
            qtlArray = new List<string>();
            indicator = 1;
            heritabilty = 0.0;
            phenotypicValue = 0.0;
        }
    }
}
