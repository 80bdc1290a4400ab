/*
 * Abstract base for parameter sets: it holds project, file and result path strings, and subclasses
 * supply reading, saving, defaults and per-method step and threshold lookups. It also has helpers
 * that turn bools into 0/1 flags and back, and that check whether a path's folder exists.
 */
using System.IO;

namespace PELVAZO
{
    public abstract class ParBase
    {
        public string className;

        public string projectPath;
        public string inputFileType;
        public string fileName;
        public string inputFilePARName;
        public string inputPathAbs;
        public string inputfilePathAbs;
        public string inputFilePARPathAbs;
        public string inputFileResultsPathAbs;

        public abstract void Read();
        public abstract void Save();

        public abstract void GetDefault();

        public abstract double GetStep(string method);

        public abstract bool IsThreshold(string method);
        public abstract double GetThreshold(string method);
        /// <summary>
        /// Starts every path and name empty rather than null.
        /// </summary>
        public ParBase()
        {
            this.className = "ParBase";

            this.projectPath = string.Empty;
            this.inputFileType = string.Empty;
            this.fileName = string.Empty;
            this.inputFilePARName = string.Empty;
            this.inputPathAbs = string.Empty;
            this.inputfilePathAbs = string.Empty;
            this.inputFilePARPathAbs = string.Empty;
            this.inputFileResultsPathAbs = string.Empty;
        }

        /// <summary>
        /// The inverse of intBool for valid flags: true gives 1 and false gives 0.
        /// </summary>
        public int boolInt(bool isTrue)
        {
            if (isTrue)
                return 1;
            else
                return 0;
        }
        /// <summary>
        /// Only 1 maps to true; 0 and any other value, such as 2 or -1, give false.
        /// </summary>
        public bool intBool(int num)
        {
            if (num == 1)
                return true;
            else if (num == 0)
                return false;
            else
                return false;
        }
       

        /// <summary>
        /// Tests the folder that would hold path, not the file itself: "C:\data\a.par" checks
        /// "C:\data". Any exception from a malformed path gives false.
        /// </summary>
        public bool IsExists(string path)
        {
            try
            {
                string dirPath = Path.GetDirectoryName(path);
                return Directory.Exists(dirPath);//if existss return true
            }
            catch
            {
                return false;
            }
        }
    }
}
