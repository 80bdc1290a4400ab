/*
 * An event payload with one flag reporting a tree view change. It can be built only inside this
 * assembly, through the internal constructor.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// 项目树状结构变化事件参数
    /// </summary>
    public class ProjectTreeviewChangeEventArgs : EventArgs
    {
        private bool Project_Change_bool;

        public bool Project_Change_bool1
        {
            get { return Project_Change_bool; }
        }
        internal ProjectTreeviewChangeEventArgs(bool Project_Change_Bool)
        {
            Project_Change_bool = Project_Change_Bool;
        }
    }
}
