/*
 * An event payload carrying one status message string. The string is set once in the constructor
 * and read through the Messsge property.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// 项目文件状态信息参数
    /// </summary>
    public class ProjectFileStateMessageEventArgs:EventArgs
    {
        private string messsge;
        
        public string Messsge
        {
            get { return messsge; }
        }

        public ProjectFileStateMessageEventArgs(string message1)
        {
            messsge = message1;
        }
    }
}
