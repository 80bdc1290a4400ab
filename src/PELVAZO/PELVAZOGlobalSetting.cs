using System;
using System.IO;
using System.Windows.Forms;

namespace PELVAZO
{
    public static class PELVAZOGlobalSetting
    {
        /// <summary>
        /// The kernel folder beside the program.
        /// </summary>
        public static string GetKernelPath()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(PELVAZOGlobalSetting).Assembly.Location), Properties.Settings.Default.App_folderKernel);
        }
    }

    public static class TypeSoftware
    {
        public const int SoftwareGAPL = 30;
    }

    /// <summary>
    /// The figures a data file offers.
    /// </summary>
    public class Figures
    {
        public bool figuresLinkageMap = false;
        public bool figuresSMA = false;
        public bool figuresIMADD = false;
        public bool figuresICIMADD = false;
    }
}
