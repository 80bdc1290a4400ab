/*
 * Carries a numeric file type code and a target path for a save-as event.
 */
using System;

namespace PELVAZO
{
   public class FileSaveAsEventArgs:EventArgs
    {
        public int fileType;
        public string filePath;
        
        internal FileSaveAsEventArgs(int type,string path) {
            fileType = type;
            filePath = path;
        }
    }
}
