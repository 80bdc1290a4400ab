/*
 * Keeps a project's folder and file lists, as backslash-separated paths relative to the project
 * directory, in step with the disk and with a project file named after the project. Public methods
 * add input files, parameter files and results, or remove entries from the lists alone or delete
 * them from disk as well. They work through the Add_Del_Rename helpers, which change the disk
 * first, then update the ArrayLists, rewrite the project file in most cases and raise events so
 * views can follow. Opening reads the lists from the project file and then scans the directory,
 * keeping unlisted folders and files in two side lists from which add_file can list them again.
 * project_event chooses creating, opening or saving by a command string.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace PELVAZO
{
    public class Project : ProjectBase
    {
        /// <summary>
        /// Together these locate the project file at project_path\project_name.project_suffix,
        /// which most list changes rewrite at once.
        /// </summary>
        private string project_path;
        private string project_name;

        /// <summary>
        /// Entries carry no leading separator, e.g. INP\pump, and are inserted so that each entry
        /// follows the entries sharing its parent path (see add_path_folder).
        /// </summary>
        private ArrayList project_folder_paths;
        private ArrayList project_file_paths;

        /// <summary>
        /// Filled only by search_remove_path, with disk entries the lists do not hold; add_file
        /// draws on them to list such entries again.
        /// </summary>
        private ArrayList project_folder_paths_remove;
        private ArrayList project_file_paths_remove;

        private bool Project_change = false;
        public string Project_path
        {
            get
            {
                return project_path;
            }
        }
        public string Project_name
        {
            set
            {
                // The name changes first, so the renamed list is written to the new project file;
                // a refused rename leaves the old file in place and takes the old name back.
                string path = project_path + "\\" + project_name + "." + project_suffix, oldName = project_name;
                project_name = value;
                this.rename_file(path, value);
                if (File.Exists(path)) project_name = oldName;
            }
            get
            {
                return project_name;
            }
        }
        public ArrayList Project_folder_paths
        {
            get
            {
                return project_folder_paths;
            }
        }
        public ArrayList Project_file_paths
        {
            get
            {
                return project_file_paths;
            }
        }

        public bool Project_Change
        {
            get
            {
                return Project_change;
            }
            // Handlers run before the field is stored, so reading Project_Change inside them still
            // gives the old value; assigning the current value raises nothing.
            set
            {
                if (value != Project_change)
                {
                    ProjectChangeEventArgs e = new ProjectChangeEventArgs(value);
                    even_project_change_EventArgs(this, e);
                }
                Project_change = value;
            }
        }

        /// <summary>
        /// The add and delete events carry the relative path that changed; for a deleted folder
        /// only the folder itself is reported, not the entries removed beneath it.
        /// </summary>
        public delegate void ProjectEventHandler(Project project, ProjectEventArgs e);
        public event ProjectEventHandler event_add_path_folder;
        public event ProjectEventHandler event_add_path_file;
        public event ProjectEventHandler event_del_path_folder;
        public event ProjectEventHandler event_del_path_file;

        public delegate void Project_ChangeEventHandler(Project project, ProjectChangeEventArgs e);
        public event Project_ChangeEventHandler even_project_change_EventArgs;

        /// <summary>
        /// Raised once for each file entry that is about to leave the list, with its file name and
        /// the text after its last dot.
        /// </summary>
        public delegate void Project_close_fileEventHandler(Project project, ProjectColseFileEventArgs e);
        public event Project_close_fileEventHandler even_project_close_file_EventArgs;

        private string recentPath = String.Empty;
        /// <summary>
        /// Set true after every write of the project file, and set to the result of
        /// FileProject.Read when a project is opened.
        /// </summary>
        public bool isOpenningProject = true;
        //建構Project
        public Project(string Project_Path, string Project_Name)
        {
            // Only stores the location and creates empty lists; the disk is first touched when
            // project_event or another method runs.
            this.project_path = Project_Path;
            this.project_name = Project_Name;

            this.project_folder_paths = new ArrayList();
            this.project_file_paths = new ArrayList();

            this.project_folder_paths_remove = new ArrayList();
            this.project_file_paths_remove = new ArrayList();
        }
        //project_event
        public void project_event(string event_project)
        {
            // Commands are matched exactly, case included; an unknown command leaves -1, and the
            // switch then does nothing.
            int event_cason = -1;
            string[] cason = new string[] { "new_project", "open_project", "save_project" };

            for (int i = 0; i < cason.LongLength; i++)
            {
                if (cason[i] == event_project)
                {
                    event_cason = i;
                }
            }

            switch (event_cason)
            {
                case 0:
                    this.New_project();
                    break;
                case 1:
                    this.Open_project();
                    break;
                case 2:
                    this.Save_project();
                    break;
            }
        }
        //New_project
        private void New_project()
        {
            // The project root is created but gets no list entry, while the project file's own
            // name goes in as a top-level file entry; add_path_file appends such an entry without
            // writing, so the Save_project call writes the lists out.
            this.add_new_folder(project_path);
            this.add_new_file(project_path + "\\" + project_name + "." + project_suffix);
            this.Save_project();
        }
        //Open_project
        private void Open_project()
        {
            // Reading replaces both lists, and the scan afterwards records which disk entries the
            // project file does not list.
            this.File_Read_Project(project_path + "\\" + project_name + "." + project_suffix);
            this.search_remove_path();
        }
        //Save_project
        private void Save_project()
        {
            this.File_Write_Project(project_path + "\\" + project_name + "." + project_suffix);
            // Clears the flag only after the write returns, raising the change event if the flag
            // was set.
            Project_Change = false;
        }

        //project_add_input_file
        public void project_add_input_file(string path, string name, string type_name)
        {
            // For name pump.inp and type_name inp the file is copied to
            // project_path\INP\pump\pump.inp, with INP and INP\pump listed as folders. name must
            // contain a dot, or Remove(-1) throws.
            string project_folder_path = type_name.ToUpper();
            string project_folder_file = name.Remove(name.LastIndexOf('.'));
            if (!this.project_folder_paths.Contains(project_folder_path))
            {
                this.add_new_folder(project_path + "\\" + project_folder_path);
            }
            if (!this.project_folder_paths.Contains(project_folder_path + "\\" + project_folder_file))
            {
                this.add_new_folder(project_path + "\\" + project_folder_path + "\\" + project_folder_file);
            }
            this.add_file(path, project_path + "\\" + project_folder_path + "\\" + project_folder_file + "\\" + name);
        }

        //project_remove_input_file
        public void project_remove_input_file(string path)
        {
            // Unlisting also drops the parent folder and every entry under it without touching the
            // disk, and the rescan then puts those entries in the side lists. path must hold a
            // backslash, or Remove(-1) throws.
            if (project_file_paths.Contains(path))
            {
                this.del_path_file(path);
                this.del_path_folder(path.Remove(path.LastIndexOf("\\")));
                this.search_remove_path();
            }
        }

        //project_delete_input_file
        public void project_delete_input_file(string path)
        {
            if (project_file_paths.Contains(path))
            {
                this.del_path_file(path);
                this.del_path_folder(path.Remove(path.LastIndexOf("\\")));
            }
            // The disk check uses the path as given, so the parent folder is deleted even when the
            // file was not listed; the unlisting inside del_folder then finds nothing left to
            // remove.
            if (File.Exists(project_path + "\\" + path))
            {
                this.del_folder(project_path + "\\" + path.Remove(path.LastIndexOf("\\")));
            }
        }

        //project_remove_folder
        public void project_remove_folder(string path)
        {
            // Only the lists change; the folder stays on disk and the rescan records it in the
            // side list.
            if (project_folder_paths.Contains(path) )
            {
                this.del_path_folder(path);
                this.search_remove_path();
            }
        }
        //project_delete_folder
        public void project_delete_folder(string path)
        {
            // A folder present on disk is deleted with its contents and unlisted; one missing from
            // disk is only unlisted.
            if (Directory.Exists(project_path + "\\" + path))
            {
                // 關閉檔案
                del_folder(project_path + "\\" + path);
            }
            else if (project_folder_paths.Contains(path))
            {
                del_path_folder(path);
                search_remove_path();
            }
        }

        //project_add_parameters_file
        public void project_add_parameters_file(string path, string type)
        {
            // For path INP\pump\pump.inp the folder part is INP\pump and the file part is inp,
            // giving project_path\INP\pump\INP with project_parameters_file_suffix appended.
            string parameters_folder_path = path.Remove(path.LastIndexOf("\\"));
            string parameters_file_path = path.Remove(0, path.LastIndexOf(".") + 1);
            string parameters_path = project_path + "\\" + parameters_folder_path + "\\" + parameters_file_path.ToUpper() + "." + project_parameters_file_suffix;
            if (!this.project_folder_paths.Contains(parameters_folder_path))
            { this.add_new_folder(project_path + "\\" + parameters_folder_path); }
            this.add_new_file(parameters_path);

            // The entry is added first and the file is then recreated empty, so an existing
            // parameters file loses its contents.
            if (File.Exists(parameters_path))
                File.Delete(parameters_path);
            FileStream fs = File.Create(parameters_path);
            fs.Close();
        }

        //project_add_results
        public void project_add_results(string path, string pathSource, string outputName)
        {
            // path is an input file's relative path; the results folder sits beside that file, and
            // add_new_folder creates and lists it whichever branch runs below.
            string path_results = project_path + "\\" + path.Remove(path.LastIndexOf("\\")) + "\\" + folder_results;
            string sourcePath = Path.Combine(pathSource, outputName);
            string targetPath = Path.Combine(path_results, outputName);
            string targetName = Path.Combine(project_path, path);

            string nameInput = Path.GetFileNameWithoutExtension(targetName).ToLower();
            string nameOutput = Path.GetFileNameWithoutExtension(sourcePath).ToLower();

            this.add_new_folder(path_results);
            
            // Names are compared without extensions and case: for input pump, the outputs pump.out
            // and pumpec.dat are copied into the results folder and listed. Otherwise, an output
            // name found anywhere inside file_input_suffix has its text appended to a file of the
            // same name in the input's folder; any other output goes to the simulation subfolder.
            if (nameInput == nameOutput || nameInput + "ec" == nameOutput)
            {
                //一般simulate
                this.add_file(sourcePath, targetPath);

            }
            else if (file_input_suffix.IndexOf(nameOutput.ToLower()) >= 0)
            {
                //intput setting
                if (Directory.Exists(project_path + "\\" + path.Remove(path.LastIndexOf("\\"))))
                {
                    //不是刪除 cleanup dialog
                    fileMessageWrite(sourcePath, project_path + "\\" + path.Remove(path.LastIndexOf("\\")) + "\\" + outputName);
                }
            }
            else
            {
                //dae and out
                string path_reslutsOut = project_path + "\\" + path.Remove(path.LastIndexOf("\\")) + "\\" + folder_results + "\\" + folder_Simulation_Result;

                // Files in this subfolder are never put in the lists.
                if (!Directory.Exists(path_reslutsOut))
                    Directory.CreateDirectory(path_reslutsOut);

                // When the source already is the results folder the file is moved rather than
                // copied; the comparison is an exact string match, so a different spelling of the
                // same folder copies.
                if (pathSource == path_results)
                    File.Move(sourcePath, path_reslutsOut + "\\" + outputName);
                else File.Copy(sourcePath, path_reslutsOut + "\\" + outputName, true);
            }
        }

        //project_delete_result_file
        public void project_delete_result_file(string path)
        {
            // A file on disk is deleted and unlisted; a listed file missing from disk is only
            // unlisted.
            if (File.Exists(project_path + "\\" + path))
            {
                //close file
                this.del_file(project_path + "\\" + path);
            }
            else if (project_file_paths.Contains(path))
            {
                //close file
                this.del_path_file(path);
            }
        }
        //project_remove_error_filefolder
        public void project_remove_error_filefolder(string path)
        {
            // The path is tried both as a folder and as a file, since the caller need not know
            // which it is; each check falls back to unlisting when nothing exists on disk.
            if (Directory.Exists(project_path + "\\" + path))
            {
                //close file
                this.del_folder(project_path + "\\" + path);
            }
            else if (project_folder_paths.Contains(path))
            {
                //close file
                this.del_path_folder(path);
            }
            if (File.Exists(project_path + "\\" + path))
            {
                //close file
                this.del_file(project_path + "\\" + path);
            }
            else if (project_file_paths.Contains(path))
            {
                //close file
                this.del_path_file(path);
            }
        }
        #region File

        //fileProject_Write
        private void File_Write_Project(string path)
        {
            // FileProject receives the live lists, not copies made here.
            FileProject File_Project = new FileProject(path);
            File_Project.File_paths = project_file_paths;
            File_Project.Folder_paths = project_folder_paths;

            File_Project.Write();
            isOpenningProject = true;
        }
        //fileProject_Read
        private void File_Read_Project(string path)
        {
            FileProject File_Project = new FileProject(path);
            // The fields are reassigned to FileProject's lists, so a list fetched earlier through
            // Project_file_paths or Project_folder_paths may not be the one in use afterwards.
            isOpenningProject = File_Project.Read();
            project_file_paths = File_Project.File_paths;
            project_folder_paths = File_Project.Folder_paths;
        }

        //fileMessage_Write
        private void fileMessageWrite(string spath, string tpath)
        {
            // A missing source writes nothing; otherwise a blank line and then the whole source
            // text are appended, and the target is created if absent.
            if (File.Exists(spath))
            {
                using (StreamWriter sw = new StreamWriter(tpath, true, Encoding.Default))
                {
                    sw.WriteLine();
                    sw.Write(File.ReadAllText(spath));
                }
            }
        }
        #endregion

        #region Add_Del_Rename
        //add_new_folder
        private void add_new_folder(string path)
        {
            // The root gets no entry, since removing project_path and a separator from itself
            // would leave no relative path.
            if (path == project_path)
            {
                Directory.CreateDirectory(path);
            }
            else if (Directory.Exists(path))
            {
                // A folder already on disk is only listed; every path other than the root must
                // start with project_path and one separator.
                string relative_path = path.Remove(0, project_path.Length + 1);
                add_path_folder(relative_path);
            }
            else
            {
                Directory.CreateDirectory(path);
                string relative_path = path.Remove(0, project_path.Length + 1);
                add_path_folder(relative_path);
            }
        }
        //add_new_file
        private void add_new_file(string path)
        {
            // Only lists the file; nothing is created on disk here.
            string relative_path = path.Remove(0, project_path.Length + 1);
            add_path_file(relative_path);
        }

        //add_file
        private void add_file(string oldpath, string newpath)
        {
            // Path.Combine joins with '/' under Mono; the list keeps backslashes.
            string relative_path = newpath.Remove(0, project_path.Length + 1).Replace('/', '\\');
            // For the relative path INP\pump\RES\x.out this gives INP\pump\RES\, with the trailing
            // backslash.
            string relative_folder = relative_path.Remove(relative_path.LastIndexOf("\\")) + "\\";
            // When source and target are the same file, nothing is copied; instead unlisted
            // entries around it are listed again.
            if (oldpath.ToLower() == newpath.ToLower())
            { 
                search_remove_path();
                for (int i = 0; i < project_folder_paths_remove.Count; i++)
                {
                    // Matching is by substring, so any unlisted entry containing the folder path
                    // anywhere qualifies; a folder entry such as INP\pump\RES itself lacks the
                    // trailing backslash and does not match, only entries beneath it.
                    if (project_folder_paths_remove[i].ToString().IndexOf(relative_folder) >= 0)
                    {
                        this.add_path_folder(project_folder_paths_remove[i].ToString());

                    }
                }
                for (int i = 0; i < project_file_paths_remove.Count; i++)
                {
                    if (project_file_paths_remove[i].ToString().IndexOf(relative_folder) >= 0)
                    {
                        this.add_path_file(project_file_paths_remove[i].ToString());

                    }
                }
            }
            else
            {
                // A failed copy adds no entry.
                try
                {
                    // The target's directory is created when absent, and an existing target file
                    // is overwritten.
                    if (!Directory.Exists(Path.GetDirectoryName(newpath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(newpath));
                    }
                    File.Copy(oldpath, newpath, true);
                }
                catch
                { return; }
            }
            // Reached for both branches; add_path_file ignores the path if it is already listed.
            this.add_path_file(relative_path);
        }

        //del_folder
        private void del_folder(string path)
        {
            if (Directory.Exists(path))
            {
                try
                {
                    // A failed delete is shown, and the entries stay with the folder.
                    Directory.Delete(path, true);
                }
                catch (Exception excep)
                {
                    MessageBox.Show(excep.Message);
                    return;
                }

                // The entries go only after a successful delete.
                string relative_path = path.Remove(0, project_path.Length + 1);
                del_path_folder(relative_path);
            }
        }

        //del_file
        private void del_file(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch (Exception excep)
                {
                    MessageBox.Show(excep.Message);
                }
                // A failed delete is shown, but the entry is still removed.
                string relative_path = path.Remove(0, project_path.Length + 1);
                del_path_file(relative_path);
            }
        }
        //rename_file
        private void rename_file(string path, string newname)
        {

            if (File.Exists(path))
            {
                // Keeps the directory and extension: ...\old.x with newname new becomes ...\new.x.
                string newpath = path.Remove(path.LastIndexOf("\\") + 1) + newname + path.Remove(0, path.LastIndexOf("."));
                if (File.Exists(newpath))
                {
                    DialogResult dr = MessageBox.Show("Can not use the same file name!", "PELVAZO", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // With only an OK button the dialog always returns OK, so an existing target
                    // always stops the rename.
                    if (dr == DialogResult.OK) { return; }
                }
                File.Move(path, newpath);

                // The list entry is found under the old relative path and replaced in place.
                string relative_path = path.Remove(0, project_path.Length + 1);
                rename_path_file(relative_path, newname);
            }
        }
        //add_path_folder
        private void add_path_folder(string path)
        {
            // Duplicates are ignored without any write or event.
            if (project_folder_paths.Contains(path))
            {
                return;
            }

            int project_folder_paths_Count = project_folder_paths.Count;
            // Top-level folders are appended at the end.
            if (path.IndexOf("\\") == -1)
            {
                project_folder_paths.Add(path);
            }
            else
            {
                string parent_path = path.Remove(path.LastIndexOf("\\"));
                int z = 0;

                // The new folder goes after the last existing entry containing its parent path.
                // For [INP, INP\a, OUT] and INP\b the parent INP matches entries 0 and 1, so it is
                // inserted at index 2, giving [INP, INP\a, INP\b, OUT].
                for (int i = 0; i < project_folder_paths_Count; i++)
                {
                    if (project_folder_paths[i].ToString().IndexOf(parent_path) > -1)
                    {
                        z = i;
                    }
                }
                project_folder_paths.Insert(z + 1, path);
            }
            // Each folder added rewrites the project file and raises the change and add events, so
            // adding several folders writes several times.
            this.File_Write_Project(project_path + "\\" + project_name + "." + project_suffix);
            this.Project_Change = true;
            ProjectEventArgs e = new ProjectEventArgs(path);
            event_add_path_folder(this, e);
            
        }
        //add_path_file
        private void add_path_file(string path)
        {
            if (project_file_paths.Contains(path))
            {
                return;
            }
            int project_file_paths_Count = project_file_paths.Count;
            // A top-level file is appended only: no write, no change flag, no event.
            if (path.IndexOf("\\") == -1)
            {
                project_file_paths.Add(path);
            }
            else if (path.Split('\\').Length == 2)
            {
                // A file one folder deep goes after the last entry containing its folder path.
                string parent_path = path.Remove(path.LastIndexOf("\\"));
                int z = 0;

                for (int i = 0; i < project_file_paths_Count; i++)
                {
                    if (project_file_paths[i].ToString().IndexOf(parent_path) > -1)
                    {
                        z = i;
                    }
                }
                project_file_paths.Insert(z + 1, path);
                this.File_Write_Project(project_path + "\\" + project_name + "." + project_suffix);
                
                this.Project_Change = true;
                ProjectEventArgs e = new ProjectEventArgs(path);
                event_add_path_file(this, e);
            }
            else if (path.Split('\\').Length >= 3)
            {
                // Deeper files are placed by their grandparent path, so INP\pump\RES\x.out goes
                // after the last entry containing INP\pump.
                string parent_path = path.Remove(path.LastIndexOf("\\"));
                string grandparent_path = parent_path.Remove(parent_path.LastIndexOf("\\"));
                int z = 0;

                for (int i = 0; i < project_file_paths_Count; i++)
                {
                    if (project_file_paths[i].ToString().IndexOf(grandparent_path) > -1)
                    {
                        z = i;
                    }
                }
                project_file_paths.Insert(z + 1, path);
                this.File_Write_Project(project_path + "\\" + project_name + "." + project_suffix);
                
                this.Project_Change = true;
                ProjectEventArgs e = new ProjectEventArgs(path);
                event_add_path_file(this, e);
            }
        }

        //del_path_folder
        private void del_path_folder(string path)
        {
            // Removes the folder's entry and every folder and file entry below it, that is,
            // starting with its path and a backslash, wherever the entry stands in the lists.
            if (project_folder_paths.Contains(path))
            {
                for (int i = 0; i < project_folder_paths.Count; i++)
                {
                    if (project_folder_paths[i].ToString() == path || project_folder_paths[i].ToString().StartsWith(path + "\\"))
                    {
                        // Stepping i back after RemoveAt keeps the entry that moved into slot i
                        // from being skipped.
                        project_folder_paths.RemoveAt(i--);
                    }
                }
                // Each file is announced for closing, by file name and extension, before its entry
                // leaves the list.
                for (int i = 0; i < project_file_paths.Count; i++)
                {
                    string file_path = project_file_paths[i].ToString();
                    if (file_path.StartsWith(path + "\\"))
                    {
                        ProjectColseFileEventArgs project_close_file = new ProjectColseFileEventArgs(Path.GetFileName(file_path), file_path.Remove(0, file_path.LastIndexOf(".") + 1));
                        even_project_close_file_EventArgs(this, project_close_file);
                        project_file_paths.RemoveAt(i--);
                    }
                }
                // The rewrite and the single folder event come after both lists are pruned.
                this.File_Write_Project(project_path + "\\" + project_name + "." + project_suffix);
                this.Project_Change = true;
                ProjectEventArgs e = new ProjectEventArgs(path);
                event_del_path_folder(this, e);
            }
        }

        //del_path_file
        private void del_path_file(string path)
        {
            if (project_file_paths.Contains(path))
            {
                int z = 0;
                // Duplicates are kept out by add_path_file, so the scan finds the one matching
                // index.
                for (int i = 0; i < project_file_paths.Count; i++)
                {
                    if (project_file_paths[i].ToString() == path)
                    {
                        z = i;
                    }
                }
                // Handlers see the close event while the entry is still in the list.
                string file_path = project_file_paths[z].ToString();
                ProjectColseFileEventArgs project_close_file = new ProjectColseFileEventArgs(Path.GetFileName(file_path), file_path.Remove(0, file_path.LastIndexOf(".") + 1));
                even_project_close_file_EventArgs(this, project_close_file);

                project_file_paths.RemoveAt(z);
                this.File_Write_Project(project_path + "\\" + project_name + "." + project_suffix);
                
                this.Project_Change = true;
                ProjectEventArgs e = new ProjectEventArgs(path);
                event_del_path_file(this, e);
            }
        }

        //rename_path_folder
        private void rename_path_folder(string path, string newname)
        {
            if (project_folder_paths.Contains(path))
            {
                int z = 0;
                for (int i = 0; i < project_folder_paths.Count; i++)
                {
                    if (project_folder_paths[i].ToString() == path)
                    {
                        z = i;
                    }
                }
                // Only this entry is replaced, in its old position; entries beneath it keep the
                // old prefix, and no add or delete event is raised.
                string newpath = path.Remove(path.LastIndexOf("\\") + 1) + newname;
                project_folder_paths.RemoveAt(z);
                project_folder_paths.Insert(z, newpath);
                this.File_Write_Project(project_path + "\\" + project_name + "." + project_suffix);
                this.Project_Change = true;

            }
        }

        //rename_path_file
        private void rename_path_file(string path, string newname)
        {

            if (project_file_paths.Contains(path))
            {
                int z = 0;
                for (int i = 0; i < project_file_paths.Count; i++)
                {
                    if (project_file_paths[i].ToString() == path)
                    {
                        z = i;
                    }
                }
                // For a top-level entry LastIndexOf returns -1 and Remove(0) leaves nothing, so
                // old.x with newname new becomes new.x; the extension is always kept.
                string newpath = path.Remove(path.LastIndexOf("\\") + 1) + newname + path.Remove(0, path.LastIndexOf("."));
                project_file_paths.RemoveAt(z);
                project_file_paths.Insert(z, newpath);
                this.File_Write_Project(project_path + "\\" + project_name + "." + project_suffix);
                
                this.Project_Change = true;

            }
        }
        #endregion

        #region Search_File
        //search_project
        private void search_project(string path_project, ref ArrayList folder, ref ArrayList file)
        {
            // The cleared lists are then swapped for the ones SearchFolder fills, and through ref
            // the caller's variables point to those.
            folder.Clear();
            file.Clear();
            SearchFolder searchFolder = new SearchFolder(path_project, true);
            searchFolder.Searching();
            folder = searchFolder.Directories1;
            file = searchFolder.Files1;
        }

        //search_remove_path
        private void search_remove_path()
        {
            this.project_folder_paths_remove.Clear();
            this.project_file_paths_remove.Clear();
            ArrayList folder = new ArrayList();
            ArrayList file = new ArrayList();
            this.search_project(project_path, ref folder, ref file);
            // Disk entries are compared directly with list entries, so both must use the same
            // relative form. Folders up to three levels deep, such as INP\pump\RES, are kept;
            // deeper ones are left out.
            for (int i = 0; i < folder.Count; i++)
            {
                if (!project_folder_paths.Contains(folder[i]))
                {
                    if (folder[i].ToString().Split('\\').Length <= 3)
                    {
                        this.project_folder_paths_remove.Add(folder[i]);
                    }
                }
            }
            for (int i = 0; i < file.Count; i++)
            {
                if (!project_file_paths.Contains(file[i]))
                {
                    // Files up to four segments are kept, so INP\pump\RES\x.out qualifies, but a
                    // file one level deeper does not.
                    if (file[i].ToString().Split('\\').Length <= 4)
                    {
                        this.project_file_paths_remove.Add(file[i]);

                    }
                }
            }
        }
        #endregion
    }
}
