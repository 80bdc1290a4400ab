/*
 * An event payload holding one file path. It is built only inside this assembly and read through
 * Filepath.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// 项目事件参数 
    /// </summary>
    public  class ProjectEventArgs:EventArgs
    {
        private string _filepath;

        public string Filepath
        {
            get { return _filepath; }
        }

        internal ProjectEventArgs(string filepath)
        {
            _filepath = filepath;
        }
    }
}
