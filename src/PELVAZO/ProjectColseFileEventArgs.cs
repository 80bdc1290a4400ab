/*
 * Carries a file name and a file type for a close-file event. The type is lowercased on
 * construction, so handlers can compare it without regard to case.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// 项目关闭文件事件参数
    /// </summary>
    public class ProjectColseFileEventArgs:EventArgs
    {
        private string file_name;
        private string type;
        public string File_name
        {
            get { return file_name; }
        }
        public string Type
        {
            get { return type; }
        }
        internal ProjectColseFileEventArgs(string file_name1, string type1)
        {
            file_name = file_name1;
            // "TXT" is stored as "txt". A null type1 throws NullReferenceException here.
            type = type1.ToLower();
        }
    }
}
