/*
 * An event payload with a found path and, for files, the name alone.
 */
using System;
using System.Collections.Generic;

namespace PELVAZO
{
    /// <summary>
    /// 搜索目录后的事件参数
    /// </summary>
    public class SearchFolderEventArgs:EventArgs
    {
        private string _path=string.Empty;
        private string _FileName = string.Empty;

        public string Path
        {
            get { return _path; }
        }
        public string FileName
        {
            get { return _FileName; }
        }
        public SearchFolderEventArgs(string path, bool isFile)
        {
            _path = path;
            if (isFile)
            {
                // The file name is the text after the last backslash, so "C:\a\b.txt" gives
                // "b.txt". A path without a backslash is kept whole because LastIndexOf returns
                // -1. For directories, FileName stays empty.
                _FileName = path.Remove(0, path.LastIndexOf("\\") + 1);
            }           
        }
    }
}
