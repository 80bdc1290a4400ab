/*
 * An event payload with a path, a type string and an is_being flag, used when setting parameters.
 * Path and type default to empty strings, and the flag defaults to false.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// 设置参数的事件参数
    /// </summary>
    public class ProjectFileSetParametersEventArgs:EventArgs
    {
        private string path = string.Empty;
        private string type = string.Empty;
        private bool is_being;

        public bool Is_being
        {
            get { return is_being; }
        }
        public string Path
        {
            get { return path; }
        }
        public string Type
        {
            get { return type; }
        }
        
        /// <summary>
        /// This two-argument constructor leaves Is_being false. Use the three-argument form when a
        /// handler needs the flag set to true.
        /// </summary>
        public ProjectFileSetParametersEventArgs(string path1, string type1)
        {
            path = path1;
            type = type1;
        }
        public ProjectFileSetParametersEventArgs(string path1, string type1,bool is_being1)
        {
            path = path1;
            type = type1;
            is_being = is_being1;
        }
    }
}
