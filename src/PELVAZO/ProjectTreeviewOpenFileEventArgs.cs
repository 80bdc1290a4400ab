/*
 * An event payload for opening a file from the tree view: a path and an integer type code. Both
 * are set once in the public constructor and exposed read-only.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// 项目树打开文件的事件参数
    /// </summary>
   public class ProjectTreeviewOpenFileEventArgs:EventArgs
    {
        private string path;
        private int Type;

        public string Path
        {
            get { return path; }
        }
        public int Type1
        {
            get { return Type; }
        }

        public ProjectTreeviewOpenFileEventArgs(string path1,int type)
        {
            path = path1;
            Type = type;
        }
    }
}
