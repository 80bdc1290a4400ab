/*
 * An event payload naming the type of file to create from the tree view. It can be built only
 * inside this assembly.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// 项目树状结构的新建文件的事件参数
    /// </summary>
    public class ProjectTreeviewNewFileEventArgs : EventArgs
    {
        private string Type;

        public string Type1
        {
            get { return Type; }
        }
        internal ProjectTreeviewNewFileEventArgs(string type)
        {
            Type = type;
        }
    }
}
