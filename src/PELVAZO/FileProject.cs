using System;
using System.Collections;
using System.IO;

namespace PELVAZO
{
    /// <summary>
    /// The project file: a line "[Folders]", the folder paths one a line, a line "[Files]", then
    /// the file paths one a line, each list in its order.
    /// </summary>
    public class FileProject
    {
        private const string headFolders = "[Folders]";
        private const string headFiles = "[Files]";
        private string path;
        private ArrayList file_paths = new ArrayList();
        private ArrayList folder_paths = new ArrayList();

        public FileProject(string path)
        {
            this.path = path;
        }
        public ArrayList File_paths
        {
            get { return file_paths; }
            set { file_paths = value ?? new ArrayList(); }
        }
        public ArrayList Folder_paths
        {
            get { return folder_paths; }
            set { folder_paths = value ?? new ArrayList(); }
        }

        public void Write()
        {
            using (StreamWriter sw = new StreamWriter(path, false))
            {
                sw.WriteLine(headFolders);
                foreach (object folder in folder_paths) sw.WriteLine(folder);
                sw.WriteLine(headFiles);
                foreach (object file in file_paths) sw.WriteLine(file);
            }
        }

        /// <summary>
        /// Reads both lists; false, with both lists empty, when the file is missing or not a
        /// project file.
        /// </summary>
        public bool Read()
        {
            folder_paths = new ArrayList();
            file_paths = new ArrayList();
            try
            {
                string[] lines = File.ReadAllLines(path);
                if (lines.Length == 0 || lines[0] != headFolders) return false;
                ArrayList list = folder_paths;
                for (int i = 1; i < lines.Length; i++)
                {
                    if (lines[i] == headFiles) list = file_paths;
                    else if (lines[i].Length > 0) list.Add(lines[i]);
                }
                return true;
            }
            catch (Exception)
            {
                folder_paths.Clear();
                file_paths.Clear();
                return false;
            }
        }
    }
}
