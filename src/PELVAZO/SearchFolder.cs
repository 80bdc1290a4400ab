/*
 * Lists the files under a directory, either its top level or, when isSub is set, recursively
 * through every subfolder. It collects full paths and raises eventSearchedFile for each file and
 * eventSearchedDirectory for each subfolder. Searching clears all four lists, fills the full-path
 * lists, then derives the relative lists from them, so the relative lists are valid only after
 * Searching returns. An error while listing a folder is shown in a message box, and that folder's
 * remaining entries are skipped. The rest of the search and the relative-path step still run.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PELVAZO
{
    /// <summary>
    /// 搜索文件
    /// </summary>
    public class SearchFolder
    {
        public delegate void SearchFolderEventHandler(SearchFolder sf, SearchFolderEventArgs e);

        private string dir = string.Empty;
        private bool isSub;

        /// <summary>
        /// Holds the full paths found by the last search. These are cleared at the start of every
        /// Searching call.
        /// </summary>
        private ArrayList SearchedDirectories;
        private ArrayList SearchedFiles;
        /// <summary>
        /// Holds the same entries as the two lists above, relative to dir, in the same order.
        /// </summary>
        private ArrayList Directories;
        private ArrayList Files;

        public string Dir
        {
            get { return dir; }
            set { dir = value; }
        }
        public bool IsSub
        {
            get { return isSub; }
            set { isSub = value; }
        }
        public ArrayList SearchedDirectories1
        {
            get { return SearchedDirectories; }
        }
        public ArrayList SearchedFiles1
        {
            get { return SearchedFiles; }
        }
        public ArrayList Directories1
        {
            get { return Directories; }
        }
        public ArrayList Files1
        {
            get { return Files; }
        }

        /// <summary>
        /// 搜索文件事件
        /// </summary>
        public event SearchFolderEventHandler eventSearchedFile;
        /// <summary>
        /// 搜索文件夹事件
        /// </summary>
        public event SearchFolderEventHandler eventSearchedDirectory;

        /// <summary>
        /// Only stores the settings and creates empty lists; no disk access happens until Searching
        /// is called.
        /// </summary>
        public SearchFolder(string dir1, bool isSub1)
        {
            dir = dir1;
            isSub = isSub1;

            SearchedDirectories = new ArrayList();
            SearchedFiles = new ArrayList();
            Directories = new ArrayList();
            Files = new ArrayList();
        }
        /// <summary>
        /// Fills full paths first, then builds paths relative to dir by removing dir's full path
        /// plus one separator. For example, dir "C:\a" and file "C:\a\b.txt" give "b.txt".
        /// A trailing separator on dir, as on a drive root, is not counted twice.
        /// </summary>
        public void Searching()
        {
            SearchedDirectories.Clear();
            SearchedFiles.Clear();
            Directories.Clear();
            Files.Clear();
            // In top-level mode, no directories are recorded and eventSearchedDirectory never
            // fires, so Directories stays empty.
            if (!isSub)
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(dir);
                try
                {
                    foreach (System.IO.FileInfo sfi in di.GetFiles("*.*"))
                    {
                        SearchedFiles.Add(sfi.FullName);
                        if (eventSearchedFile != null)
                        {
                            SearchFolderEventArgs e = new SearchFolderEventArgs(sfi.FullName, true);
                            eventSearchedFile(this, e);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // After the message is shown, Searching still builds relative paths from
                    // whatever files were found before the error.
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                FindFile(dir);
            }
            {
                int dirLen = new System.IO.DirectoryInfo(dir).FullName.TrimEnd(System.IO.Path.DirectorySeparatorChar).Length;
                for (int i = 0; i < SearchedDirectories.Count; i++)
                {
                    Directories.Add(SearchedDirectories[i].ToString().Remove(0, dirLen + 1));
                }
                for (int i = 0; i < SearchedFiles.Count; i++)
                {
                    Files.Add(SearchedFiles[i].ToString().Remove(0, dirLen + 1));
                }
            }
        }
        /// <summary>
        /// A folder's files are recorded before its subfolders. Each subfolder is added, fully
        /// searched and only then announced, so its directory event fires after the events for
        /// everything inside it.
        /// </summary>
        private void FindFile(string dir)
        {
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(dir);
            try
            {
                //存放搜索到的文件
                foreach (System.IO.FileInfo sfi in di.GetFiles("*.*"))
                {
                    SearchedFiles.Add(sfi.FullName);
                    if (eventSearchedFile != null)
                    {
                        SearchFolderEventArgs e = new SearchFolderEventArgs(sfi.FullName, true);
                        eventSearchedFile(this, e);
                    }
                }
                //存放搜索到的文件夹
                foreach (System.IO.DirectoryInfo sdi in di.GetDirectories())
                {
                    SearchedDirectories.Add(sdi.FullName);
                    // The recursive call catches its own errors, so one unreadable subfolder does
                    // not stop its sibling folders from being searched.
                    FindFile(sdi.FullName);
                    if (eventSearchedDirectory != null)
                    {
                        SearchFolderEventArgs e = new SearchFolderEventArgs(sdi.FullName, false);
                        eventSearchedDirectory(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
