/*
 * Runs the main window: the open project as a tree of folder and file paths relative to the
 * project folder, at most one open data file with its view in the central panel, and a message box
 * below. The handlers share a small set of state fields (project, openFile, openFilePath,
 * openControl), which CloseDataFile and CloseProject reset together, and RefreshMenus then enables
 * the menus from that state. Opening a data file builds its FileBase by type through CreateFile
 * and shows a PLMControlFile, a grid or plain text; the control reports back through EventOut into
 * ControlEventOut. Project events redraw the tree, and the recent-project list is kept in user
 * settings, eight entries at most.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PELVAZO
{
    /// <summary>
    /// 主窗口: the open project as a tree, the open data file's view and a message panel.
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Null while no project is open; the tree, the title and the File menu all follow it.
        /// </summary>
        private Project project;
        private FileBase openFile;          // the open data file
        /// <summary>
        /// Uses the TYPE\name\name.type layout, e.g. PLM\Sample\Sample.plm; RemoveNode compares it
        /// with node tags to decide whether the open file must close first.
        /// </summary>
        private string openFilePath;        // its path relative to the project folder
        private ControlFileBase openControl; // the open file's own view, where it has one
        /// <summary>
        /// Result windows opened by ShowResult; each removes itself on close, and event 5 closes
        /// every one still open.
        /// </summary>
        private List<Form> resultViews = new List<Form>();

        private MenuStrip menuMain = new MenuStrip();
        private ToolStripMenuItem menuProject = new ToolStripMenuItem("&Project");
        private ToolStripMenuItem menuRecent = new ToolStripMenuItem("Recent Projects");
        private ToolStripMenuItem menuFile = new ToolStripMenuItem("&File");
        private ToolStripMenuItem menuRun = new ToolStripMenuItem("&Run");
        private ToolStripMenuItem menuFigure = new ToolStripMenuItem("F&igure");
        private ToolStripMenuItem menuHelp = new ToolStripMenuItem("&Help");
        private TreeView treeProject = new TreeView();
        private Panel panelView = new Panel();
        private TextBox textMessage = new TextBox();
        private ContextMenuStrip menuTree = new ContextMenuStrip();

        public FormMain()
        {
            this.Text = Properties.Settings.Default.APP_name + " " + Properties.Settings.Default.App_numberVersion;
            this.Size = new System.Drawing.Size(1000, 700);

            menuProject.DropDownItems.Add("&New...", null, delegate { NewProject(); });
            menuProject.DropDownItems.Add("&Open...", null, delegate { ChooseProject(); });
            menuProject.DropDownItems.Add("&Save", null, delegate { SaveProject(); });
            menuProject.DropDownItems.Add("&Rename...", null, delegate { RenameProject(); });
            menuProject.DropDownItems.Add("&Close", null, delegate { CloseProject(); });
            menuProject.DropDownItems.Add(new ToolStripSeparator());
            menuProject.DropDownItems.Add(menuRecent);
            menuProject.DropDownItems.Add(new ToolStripSeparator());
            menuProject.DropDownItems.Add("E&xit", null, delegate { Close(); });

            ToolStripMenuItem menuImport = new ToolStripMenuItem("&Import");
            // Only module types that CreateFile can build get an Import item; each delegate keeps
            // its own copy of the type.
            foreach (string type in Properties.Settings.Default.App_typeModule.Split(','))
            {
                string moduleType = type;
                // The object CreateFile builds here is used only for the null test and is then
                // discarded.
                if (CreateFile(moduleType) != null)
                    menuImport.DropDownItems.Add(moduleType.ToUpper() + " File...", null, delegate { ImportFile(moduleType); });
            }
            menuFile.DropDownItems.Add(menuImport);
            // RefreshMenus keeps this item disabled while no file is open, and the null check
            // covers the same case.
            menuFile.DropDownItems.Add("Save &As...", null, delegate { if (openFile != null) openFile.SaveData(); });
            menuFile.DropDownItems.Add("&Parameters...", null, delegate { EditParameters(); });

            menuRun.DropDownItems.Add("&Grouping", null, delegate { RunData("Group"); });
            menuRun.DropDownItems.Add("&Ordering", null, delegate { RunData("Order"); });
            menuRun.DropDownItems.Add("&Rippling", null, delegate { RunData("Ripple"); });
            menuRun.DropDownItems.Add("O&utput", null, delegate { RunData("Output"); });

            // RefreshMenus enables the Figure menu only while a file is open, so openFile is set
            // when these run. It also addresses the items by position, so Linkage Map must stay
            // first, followed by SMA, IMADD and ICIMADD in this order.
            menuFigure.DropDownItems.Add("&Linkage Map", null, delegate { new FormPlotLinkageMap(openFile.GetChromosomes(), null).Show(); });
            foreach (string method in new string[] { "SMA", "IMADD", "ICIMADD" })
            {
                string figureMethod = method;
                menuFigure.DropDownItems.Add(figureMethod, null, delegate
                {
                    // If GetFiguresDataClass returns something other than a Figures2D for these
                    // method names, the cast throws.
                    new FormPlotLinkageMap(openFile.GetChromosomes(), (Figures2D)openFile.GetFiguresDataClass(figureMethod)).Show();
                });
            }

            menuHelp.DropDownItems.Add("&Manual", null, delegate { OpenHelp.OpenManual(); });
            menuHelp.DropDownItems.Add("&Start Page", null, delegate { OpenHelp.OpenStartPage(); });
            menuHelp.DropDownItems.Add("How to &Cite", null, delegate { OpenHelp.OpenCite(); });
            ToolStripMenuItem menuTutorial = new ToolStripMenuItem("&Tutorial");
            // Unlike Import, a tutorial item is listed for every configured type, whether or not
            // CreateFile handles it.
            foreach (string type in Properties.Settings.Default.App_typeModule.Split(','))
            {
                string moduleType = type.ToUpper();
                menuTutorial.DropDownItems.Add(moduleType, null, delegate { OpenHelp.OpenTutorial(moduleType); });
            }
            menuHelp.DropDownItems.Add(menuTutorial);

            menuMain.Items.AddRange(new ToolStripItem[] { menuProject, menuFile, menuRun, menuFigure, menuHelp });

            menuTree.Items.Add("&Remove", null, delegate { RemoveNode(false); });
            menuTree.Items.Add("&Delete", null, delegate { RemoveNode(true); });
            treeProject.ContextMenuStrip = menuTree;
            treeProject.Dock = DockStyle.Left;
            treeProject.Width = 260;
            // A TreeView does not select a node on right-click by itself, so every click sets the
            // selection that RemoveNode reads from the context menu.
            treeProject.NodeMouseClick += delegate (object sender, TreeNodeMouseClickEventArgs e) { treeProject.SelectedNode = e.Node; };
            treeProject.NodeMouseDoubleClick += delegate (object sender, TreeNodeMouseClickEventArgs e) { OpenNode(e.Node); };

            textMessage.Multiline = true;
            textMessage.ReadOnly = true;
            textMessage.ScrollBars = ScrollBars.Both;
            textMessage.Dock = DockStyle.Bottom;
            textMessage.Height = 130;
            panelView.Dock = DockStyle.Fill;

            // Docked controls are laid out from the last added: the menu takes the top, the
            // message box the bottom with its splitter, the tree the left with its splitter, and
            // panelView, added first, fills what remains.
            this.Controls.Add(panelView);
            this.Controls.Add(new Splitter() { Dock = DockStyle.Left });
            this.Controls.Add(treeProject);
            this.Controls.Add(new Splitter() { Dock = DockStyle.Bottom });
            this.Controls.Add(textMessage);
            this.Controls.Add(menuMain);
            this.MainMenuStrip = menuMain;
            // Closing the window closes the open data file and drops the project; the project
            // itself is not saved here.
            this.FormClosing += delegate { CloseProject(); };

            RefreshRecent();
            RefreshMenus();
        }

        #region Project
        private void NewProject()
        {
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();
            folderDlg.Description = "Folder of the new project";
            // The folder and the name must both be given before the current project is closed, so
            // cancelling either dialog leaves it open.
            if (folderDlg.ShowDialog() != DialogResult.OK) return;
            string name = InputName("New Project", "Project name:", string.Empty);
            if (string.IsNullOrEmpty(name)) return;

            CloseProject();
            // The project gets a subfolder named after it: choosing folder Work and name Test
            // gives the project path Work\Test.
            project = CreateProject(Path.Combine(folderDlg.SelectedPath, name), name);
            project.project_event("new_project");
            AddRecent(ProjectFile());
            RefreshTree();
        }

        private void ChooseProject()
        {
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Filter = Properties.Settings.Default.APP_name + " Project(*." + Properties.Settings.Default.Project_suffixProject + ")|*." + Properties.Settings.Default.Project_suffixProject;
            if (openDlg.ShowDialog() == DialogResult.OK) OpenProject(openDlg.FileName);
        }

        private void OpenProject(string path)
        {
            CloseProject();
            // The project path is the folder holding the project file and the name is its file
            // name without extension, so ProjectFile rebuilds the same path: X\Test.ext gives path
            // X and name Test.
            Project opened = CreateProject(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
            opened.project_event("open_project");
            // CloseProject has already run, so after a failure no project is open and the failed
            // one is dropped.
            if (!opened.isOpenningProject)
            {
                MessageBox.Show("Can not open the project " + path, Properties.Settings.Default.APP_name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            project = opened;
            AddRecent(ProjectFile());
            RefreshTree();
        }

        /// <summary>
        /// Project raises its events without a null check, so every handler is attached first.
        /// </summary>
        private Project CreateProject(string path, string name)
        {
            // The handlers are attached before any project_event call, so every event raised while
            // opening has a listener.
            Project newProject = new Project(path, name);
            newProject.event_add_path_folder += delegate { RefreshTree(); };
            newProject.event_add_path_file += delegate { RefreshTree(); };
            newProject.event_del_path_folder += delegate { RefreshTree(); };
            newProject.event_del_path_file += delegate { RefreshTree(); };
            // The flag carried by the event decides whether the title shows an asterisk.
            newProject.even_project_change_EventArgs += delegate (Project p, ProjectChangeEventArgs e) { RefreshTitle(e.Project_Change_bool1); };
            newProject.even_project_close_file_EventArgs += delegate (Project p, ProjectColseFileEventArgs e)
            {
                // The open file is matched by its bare fileName, and only that file's view is torn
                // down.
                if (openFile != null && openFile.fileName == e.File_name) CloseDataFile();
            };
            return newProject;
        }

        private void SaveProject()
        {
            if (project == null) return;
            // The open view's SaveState runs before the project's save event.
            if (openControl != null) openControl.SaveState();
            project.project_event("save_project");
        }

        private void RenameProject()
        {
            if (project == null) return;
            string name = InputName("Rename Project", "Project name:", project.Project_name);
            // A cancelled, empty or unchanged name does nothing.
            if (string.IsNullOrEmpty(name) || name == project.Project_name) return;
            // The old file path must be taken before the rename, because ProjectFile is built from
            // Project_name; the recent list then swaps the old entry for the new one.
            string oldFile = ProjectFile();
            project.Project_name = name;
            RemoveRecent(oldFile);
            AddRecent(ProjectFile());
            RefreshTree();
        }

        private void CloseProject()
        {
            // Closes the data file and its view first; the tree and the title are then redrawn
            // with no project.
            CloseDataFile();
            project = null;
            RefreshTree();
            RefreshTitle(false);
        }

        private string ProjectFile()
        {
            return Path.Combine(project.Project_path, project.Project_name + "." + Properties.Settings.Default.Project_suffixProject);
        }

        private void RefreshTitle(bool changed)
        {
            // For example the title gets " - Test*" appended while project Test has unsaved
            // changes, and nothing while no project is open.
            this.Text = Properties.Settings.Default.APP_name + " " + Properties.Settings.Default.App_numberVersion
                + (project == null ? string.Empty : " - " + project.Project_name + (changed ? "*" : string.Empty));
        }
        #endregion

        #region Recent projects
        private List<string> GetRecent()
        {
            // The recent paths are stored as one setting joined by '|'; empty entries, such as
            // those from an empty setting, are dropped.
            List<string> recent = new List<string>(Properties.Settings.Default.User_recentProjects.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
            return recent;
        }

        private void SetRecent(List<string> recent)
        {
            // Keeps only the first eight paths, newest first, saves the settings at once and
            // rebuilds the menu.
            if (recent.Count > 8) recent.RemoveRange(8, recent.Count - 8);
            Properties.Settings.Default.User_recentProjects = string.Join("|", recent.ToArray());
            Properties.Settings.Default.Save();
            RefreshRecent();
        }

        private void AddRecent(string path)
        {
            List<string> recent = GetRecent();
            // Removing and then inserting moves an existing entry to the front instead of
            // duplicating it: adding C to [A, B, C] gives [C, A, B]. The comparison is
            // case-sensitive.
            recent.Remove(path);
            recent.Insert(0, path);
            SetRecent(recent);
        }

        private void RemoveRecent(string path)
        {
            List<string> recent = GetRecent();
            recent.Remove(path);
            SetRecent(recent);
        }

        private void RefreshRecent()
        {
            menuRecent.DropDownItems.Clear();
            foreach (string path in GetRecent())
            {
                // Each menu item's delegate keeps its own path.
                string recentPath = path;
                menuRecent.DropDownItems.Add(recentPath, null, delegate
                {
                    // A project file that no longer exists is reported and dropped from the list.
                    if (File.Exists(recentPath)) OpenProject(recentPath);
                    else { MessageBox.Show("Can not find " + recentPath); RemoveRecent(recentPath); }
                });
            }
            menuRecent.Enabled = menuRecent.DropDownItems.Count > 0;
        }
        #endregion

        #region Tree
        private void RefreshTree()
        {
            // Redrawing is suspended while all the nodes are rebuilt from the project's two lists.
            treeProject.BeginUpdate();
            treeProject.Nodes.Clear();
            if (project != null)
            {
                TreeNode root = treeProject.Nodes.Add(project.Project_name);
                // The root has an empty tag and no parent, which RemoveNode uses to refuse
                // removing it.
                root.Tag = string.Empty;
                Dictionary<string, TreeNode> folders = new Dictionary<string, TreeNode>();
                // Folders are added first and indexed by their full relative path so that
                // subfolders and files can find their parent node. A parent must come earlier in
                // the list, or its child lands under the root.
                foreach (object folder in project.Project_folder_paths)
                {
                    string path = folder.ToString();
                    // A node shows only the last path segment: PLM\Sample is shown as Sample under
                    // the node for PLM.
                    TreeNode node = ParentNode(root, folders, path).Nodes.Add(path.Substring(path.LastIndexOf('\\') + 1));
                    node.Name = "folder";
                    node.Tag = path;
                    folders[path] = node;
                }
                foreach (object file in project.Project_file_paths)
                {
                    string path = file.ToString();
                    // PLM\Sample\Sample.plm goes under the folder node PLM\Sample, or under the
                    // root if that folder is not listed.
                    TreeNode node = ParentNode(root, folders, path).Nodes.Add(path.Substring(path.LastIndexOf('\\') + 1));
                    node.Name = "file";
                    node.Tag = path;
                }
                treeProject.ExpandAll();
            }
            treeProject.EndUpdate();
            RefreshMenus();
        }

        /// <summary>
        /// The parent path is everything before the last backslash. A path with no backslash (index
        /// -1), with one only at the start (index 0), or whose parent is not indexed gets the root.
        /// </summary>
        private static TreeNode ParentNode(TreeNode root, Dictionary<string, TreeNode> folders, string path)
        {
            int index = path.LastIndexOf('\\');
            TreeNode parent;
            if (index > 0 && folders.TryGetValue(path.Remove(index), out parent)) return parent;
            return root;
        }

        private void OpenNode(TreeNode node)
        {
            // Only file nodes open: data files go to the main view, and other files that exist on
            // disk open in a window of their own. Anything else does nothing.
            if (node == null || node.Name != "file") return;
            string path = node.Tag.ToString();
            if (IsDataFile(path)) OpenDataFile(path);
            else if (File.Exists(project.Project_path + "\\" + path)) ShowResult(path);
        }

        /// <summary>
        /// A data file lies at TYPE\name\name.type, for a type that has a file class.
        /// </summary>
        private static bool IsDataFile(string path)
        {
            string[] parts = path.Split('\\');
            // PLM\Sample\Sample.plm has three parts, plm has a file class and the first segment
            // matches ignoring case, so it is true. PLM\Sample\Results\a.txt has four parts, so it
            // is false.
            return parts.Length == 3 && CreateFile(Path.GetExtension(path).TrimStart('.').ToLower()) != null
                && parts[0].ToLower() == Path.GetExtension(path).TrimStart('.').ToLower();
        }

        /// <summary>
        /// Remove takes the node out of the project only; Delete also removes it from disk.
        /// </summary>
        private void RemoveNode(bool delete)
        {
            TreeNode node = treeProject.SelectedNode;
            // The root has no parent and so cannot be removed.
            if (project == null || node == null || node.Parent == null) return;
            string path = node.Tag.ToString();
            if (delete && MessageBox.Show("Delete " + path + " from disk?", Properties.Settings.Default.APP_name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The open file is closed when its own node or any folder above it is removed. The
            // trailing backslash keeps PLM\Sam from matching PLM\Sample\Sample.plm.
            if (openFilePath != null && (openFilePath == path || openFilePath.StartsWith(path + "\\")))
                CloseDataFile();
            // Whether the node is a folder, a data file or another file decides which project call
            // handles it.
            if (node.Name == "folder")
            {
                if (delete) project.project_delete_folder(path);
                else project.project_remove_folder(path);
            }
            else if (IsDataFile(path))
            {
                if (delete) project.project_delete_input_file(path);
                else project.project_remove_input_file(path);
            }
            else
            {
                if (delete) project.project_delete_result_file(path);
                else project.project_remove_input_file(path);
            }
        }
        #endregion

        #region Data files
        /// <summary>
        /// The file class of a module type; null for a type no class handles.
        /// </summary>
        private static FileBase CreateFile(string type)
        {
            // Matching is case-sensitive, which is why IsDataFile and OpenDataFile lower-case the
            // extension first.
            switch (type)
            {
                case "snp": return new SNPFile();
                case "plm": return new PLMFile();
                case "plq": return new PLQFile();
            }
            return null;
        }

        private void ImportFile(string type)
        {
            if (project == null)
            {
                MessageBox.Show("Open or create a project first.");
                return;
            }
            FileBase file = CreateFile(type);
            // Initialised before the dialog so that its fileFilter is available for it.
            file.Initialization(1, project.Project_path, type);
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Filter = file.fileFilter;
            if (openDlg.ShowDialog() != DialogResult.OK) return;

            // The current file is closed only after the dialog is accepted, so cancelling keeps it
            // open.
            CloseDataFile();
            file.OpenFile(openDlg.FileName);
            // An errorNum of 100 or more rejects the file; lower values still open, and their
            // message is shown in the message box.
            if (file.errorNum >= 100)
            {
                ShowMessage(file.message);
                MessageBox.Show(file.message, Properties.Settings.Default.APP_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                file.CloseFortran();
                // After a failure the TYPE\name folder entry is removed from the project, e.g.
                // PLM\Sample for Sample.plm.
                project.project_remove_error_filefolder(type.ToUpper() + "\\" + Path.GetFileNameWithoutExtension(openDlg.FileName));
                return;
            }
            // The file is registered with the project before it is shown.
            project.project_add_input_file(file.filePath, file.fileName, type);
            // The view path is built in the TYPE\name\name.type form that IsDataFile expects, so
            // the tree and openFilePath agree.
            ShowDataFile(file, type.ToUpper() + "\\" + Path.GetFileNameWithoutExtension(file.fileName) + "\\" + file.fileName);
        }

        private void OpenDataFile(string path)
        {
            string type = Path.GetExtension(path).TrimStart('.').ToLower();
            // The current file closes before the new one opens, so if the new one fails no file is
            // left open.
            CloseDataFile();
            FileBase file = CreateFile(type);
            file.Initialization(1, project.Project_path, type);
            // Tree paths are relative, so the project path is joined with a backslash in front.
            file.OpenFile(project.Project_path + "\\" + path);
            if (file.errorNum >= 100)
            {
                ShowMessage(file.message);
                file.CloseFortran();
                return;
            }
            ShowDataFile(file, path);
        }

        private void ShowDataFile(FileBase file, string path)
        {
            // RunData, EditParameters and event 3 read openFile and openFilePath from here on.
            openFile = file;
            openFilePath = path;
            ShowMessage(file.message);
            if (file is PLMFile)
            {
                // The control raises EventOut without a null check, so the handler comes first.
                openControl = new PLMControlFile();
                openControl.EventOut += ControlEventOut;
                openControl.Setdata(file);
                ShowView(openControl);
            }
            else if (file is SNPFile)
            {
                // The SNPFile fills the grid through its ref parameters, and with
                // AllowUserToAddRows off no blank new row appears.
                DataGridView grid = new DataGridView();
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
                ((SNPFile)file).GetGridView(ref grid);
                ((SNPFile)file).GetResultData(ref grid);
                ShowView(grid);
            }
            else
            {
                // Files of other types show only their message text.
                ShowText(file.message);
            }
            RefreshMenus();
        }

        private void CloseDataFile()
        {
            // The view saves its state and closes before the file's native side is closed.
            if (openControl != null)
            {
                openControl.SaveState();
                openControl.CloseFile();
                openControl = null;
            }
            if (openFile != null)
            {
                openFile.CloseFortran();
                openFile = null;
                openFilePath = null;
            }
            // ShowView(null) disposes whatever view was shown.
            ShowView(null);
            RefreshMenus();
        }

        /// <summary>
        /// Shows the PAR file for editing; a dataset without one gets the defaults first.
        /// </summary>
        private void EditParameters()
        {
            if (openFile == null) return;
            ParBase par = openFile.GetParClass();
            // When the PAR file is missing, it is first registered with the project and the
            // parameter object is saved, so the text box below has a file to read.
            if (!File.Exists(openFile.inputFilePARPathAbs))
            {
                project.project_add_parameters_file(openFilePath, openFile.fileType);
                par.Save();
            }
            Form formPar = new Form();
            formPar.Text = "Parameters - " + openFile.fileName;
            formPar.Size = new System.Drawing.Size(760, 480);
            formPar.StartPosition = FormStartPosition.CenterParent;
            TextBox textPar = new TextBox() { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9) };
            textPar.Text = File.ReadAllText(openFile.inputFilePARPathAbs);
            formPar.Shown += delegate { textPar.Select(0, 0); };
            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button buttonCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button buttonOK = new Button() { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOK });
            formPar.Controls.Add(textPar);
            formPar.Controls.Add(buttons);
            formPar.CancelButton = buttonCancel;
            // Only OK writes the text back, exactly as edited, and reloads the parameters from it;
            // Cancel or closing the window leaves the file untouched.
            if (formPar.ShowDialog(this) == DialogResult.OK)
            {
                File.WriteAllText(openFile.inputFilePARPathAbs, textPar.Text);
                par.Read();
                RefreshMenus();
            }
        }

        private void RunData(string runType)
        {
            // Runs need a view of their own, which only PLM files get here. The parameters are
            // handed over just before each run, so edits made since the last run are used.
            if (openControl == null) return;
            openControl.SetPar(openFile.GetParClass());
            openControl.RunningData(runType);
        }

        /// <summary>
        /// What the open file's view reports: 1 a message, 2 a change, 3 a result file written,
        /// 4 the parameters wanted, 5 a result file about to be replaced.
        /// </summary>
        private void ControlEventOut(object sender, EventArgs e)
        {
            // The sender is the control that raised the event, and its outEvent fields hold the
            // report.
            ControlFileBase control = (ControlFileBase)sender;
            switch (control.outEventType)
            {
                case 1:
                    textMessage.AppendText(control.outEventMessage + Environment.NewLine);
                    // The Run menu is disabled while a run is going and enabled again when a
                    // message reports that it has stopped.
                    menuRun.Enabled = !control.outEventIsRunning;
                    break;
                case 2:
                    project.Project_Change = true;
                    break;
                case 3:
                    // The Results folder is named as Project names it, so the result is listed in
                    // place rather than copied onto itself.
                    project.project_add_results(openFilePath, project.Project_path + "\\" + openFilePath.Remove(openFilePath.LastIndexOf('\\')) + "\\" + openFile.resultFolderName, control.outEventFileName);
                    RefreshMenus();
                    break;
                case 4:
                    control.SetPar(openFile.GetParClass());
                    break;
                case 5:
                    // The list is copied first, because each Close raises FormClosed, which
                    // removes the view from resultViews.
                    foreach (Form view in resultViews.ToArray()) view.Close();
                    break;
            }
        }
        #endregion

        #region View
        private void ShowMessage(string message)
        {
            // Replaces the whole text, unlike event 1, which appends.
            textMessage.Text = message;
        }

        /// <summary>
        /// A result or other file of the project opens in a window of its own.
        /// </summary>
        private void ShowResult(string path)
        {
            Form view = new Form() { Text = path, Size = new System.Drawing.Size(700, 500) };
            TextBox textView = new TextBox() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            // The whole file is read at once. The window is owned by the main window, so it stays
            // above it and closes with it.
            textView.Text = File.ReadAllText(project.Project_path + "\\" + path);
            view.Controls.Add(textView);
            view.FormClosed += delegate { resultViews.Remove(view); };
            resultViews.Add(view);
            view.Show(this);
        }

        private void ShowText(string text)
        {
            TextBox textView = new TextBox() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            textView.Text = text;
            ShowView(textView);
        }

        private void ShowView(Control view)
        {
            // Every previous view is disposed, so a control passed in here belongs to the panel
            // from then on.
            foreach (Control control in panelView.Controls) control.Dispose();
            panelView.Controls.Clear();
            // Passing null just empties the panel.
            if (view == null) return;
            view.Dock = DockStyle.Fill;
            panelView.Controls.Add(view);
        }

        private void RefreshMenus()
        {
            menuFile.Enabled = project != null;
            // Import stays enabled whenever a project is open and is matched by its exact text;
            // every other File item needs an open file.
            foreach (ToolStripItem item in menuFile.DropDownItems)
            {
                if (item.Text != "&Import") item.Enabled = openFile != null;
            }
            menuRun.Enabled = openControl != null;
            // With no file open, a default Figures is used only for its flags, while the Figure
            // menu itself is disabled.
            Figures figures = openFile == null ? new Figures() : openFile.GetFiguresClass();
            menuFigure.Enabled = openFile != null;
            // The items are addressed by position, in the order the constructor added them.
            menuFigure.DropDownItems[0].Enabled = figures.figuresLinkageMap;
            menuFigure.DropDownItems[1].Enabled = figures.figuresSMA;
            menuFigure.DropDownItems[2].Enabled = figures.figuresIMADD;
            menuFigure.DropDownItems[3].Enabled = figures.figuresICIMADD;
        }
        #endregion

        /// <summary>
        /// A small dialog asking for one name.
        /// </summary>
        private string InputName(string title, string label, string value)
        {
            Form formInput = new Form() { Text = title, Size = new System.Drawing.Size(360, 140), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false };
            Label labelName = new Label() { Text = label, Location = new System.Drawing.Point(10, 12), AutoSize = true };
            TextBox textName = new TextBox() { Text = value, Location = new System.Drawing.Point(110, 10), Width = 220 };
            Button buttonOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(170, 60) };
            Button buttonCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(255, 60) };
            formInput.Controls.AddRange(new Control[] { labelName, textName, buttonOK, buttonCancel });
            formInput.AcceptButton = buttonOK;
            formInput.CancelButton = buttonCancel;
            // Returns the trimmed text on OK and null on Cancel or close; the callers treat an
            // empty name the same as a cancel.
            return formInput.ShowDialog(this) == DialogResult.OK ? textName.Text.Trim() : null;
        }
    }
}
