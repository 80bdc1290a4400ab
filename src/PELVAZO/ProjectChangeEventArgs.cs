/*
 * An event payload with one flag telling handlers whether the project changed. Only code inside
 * this assembly can build it, through the internal constructor.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// 项目发生变化的事件参数
    /// </summary>
    public class ProjectChangeEventArgs : EventArgs
    {
        private bool Project_Change_bool;
      
        public bool Project_Change_bool1
        {
            get { return Project_Change_bool; }
        }
        internal ProjectChangeEventArgs(bool Project_Change_Bool)
        {
            Project_Change_bool = Project_Change_Bool;
        }
    }
}
