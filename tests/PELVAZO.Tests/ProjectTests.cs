/*
 * Tests of the project model. A Project creates its folder and its .gpl file, copies input files
 * into type and name folders, and keeps lists of relative file and folder paths. The tests check
 * how removing, deleting and renaming change those lists and the disk. They also check that the
 * .gpl file read back gives the same lists. SearchFolder's relative paths and FileProject's
 * handling of a missing file are tested separately. Each test uses its own temporary folder, which
 * Dispose deletes if it exists.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace PELVAZO.Tests
{
    public class ProjectTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prj" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private static Project Create(string path, string name)
        {
            Project project = new Project(path, name);
            // Each event gets an empty handler. The tests check files and lists, not
            // notifications.
            project.event_add_path_folder += delegate { };
            project.event_add_path_file += delegate { };
            project.event_del_path_folder += delegate { };
            project.event_del_path_file += delegate { };
            project.even_project_change_EventArgs += delegate { };
            project.even_project_close_file_EventArgs += delegate { };
            return project;
        }

        private Project NewProject()
        {
            Project project = Create(folder, "demo");
            // The "new_project" command is what writes demo.gpl into the folder.
            project.project_event("new_project");
            return project;
        }

        private string AddInput(Project project, string name = "case1")
        {
            // The source has a random name and is deleted once added, which shows the project
            // keeps its own copy under the given name.
            string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".snp");
            File.WriteAllText(source, "data");
            project.project_add_input_file(source, name + ".snp", "snp");
            File.Delete(source);
            // This is the relative path the project lists for the file, written with backslashes
            // under the SNP type folder.
            return "SNP\\" + name + "\\" + name + ".snp";
        }

        [Fact]
        public void NewProjectWritesItsFileAndOpenReadsTheSameLists()
        {
            Project project = NewProject();
            AddInput(project);

            Assert.True(File.Exists(Path.Combine(folder, "demo.gpl")));
            Project opened = Create(folder, "demo");
            opened.project_event("open_project");
            Assert.True(opened.isOpenningProject);
            // The reopened list holds the project file first, then the added input.
            Assert.Equal(new object[] { "demo.gpl", "SNP\\case1\\case1.snp" }, opened.Project_file_paths.ToArray());
            Assert.Equal(project.Project_folder_paths.ToArray(), opened.Project_folder_paths.ToArray());
        }

        [Fact]
        public void AddInputFileCopiesIntoTypeAndNameFolders()
        {
            Project project = NewProject();
            string path = AddInput(project);

            Assert.Equal("data", File.ReadAllText(Path.Combine(folder, "SNP", "case1", "case1.snp")));
            // The type folder is listed before its name subfolder.
            Assert.Equal(new object[] { "SNP", "SNP\\case1" }, project.Project_folder_paths.ToArray());
            Assert.Contains(path, project.Project_file_paths.ToArray());
        }

        [Fact]
        public void RemoveUnlistsAndKeepsDiskWhileDeleteRemovesFromDisk()
        {
            Project project = NewProject();
            string path = AddInput(project);
            // Siblings whose names start alike, and a parameters file listed after them.
            string[] siblings = { AddInput(project, "case10"), AddInput(project, "case2") };
            // The parameters file is listed after both siblings.
            project.project_add_parameters_file(path, "snp");

            project.project_remove_input_file(path);
            Assert.DoesNotContain(path, project.Project_file_paths.ToArray());
            Assert.DoesNotContain("SNP\\case1", project.Project_folder_paths.ToArray());
            // The trailing separator matters because "SNP\case10\..." also starts with
            // "SNP\case1". Only case1's own entries must be gone.
            Assert.DoesNotContain(project.Project_file_paths.ToArray(), p => p.ToString().StartsWith("SNP\\case1\\"));
            Assert.Equal(new object[] { "SNP", "SNP\\case10", "SNP\\case2" }, project.Project_folder_paths.ToArray());
            // Only the project file and the two siblings stay listed, in that order.
            Assert.Equal(new object[] { "demo.gpl" }.Concat(siblings), project.Project_file_paths.ToArray());
            // Removing only unlists: the copied file is still on disk.
            Assert.True(File.Exists(Path.Combine(folder, "SNP", "case1", "case1.snp")));

            path = AddInput(project);
            project.project_delete_input_file(path);
            Assert.DoesNotContain(path, project.Project_file_paths.ToArray());
            // Deleting removes the file's whole name folder from disk.
            Assert.False(Directory.Exists(Path.Combine(folder, "SNP", "case1")));
        }

        [Fact]
        public void RenameLeavesOneProjectFileUnderTheNewName()
        {
            Project project = NewProject();
            // Setting Project_name renames the project on disk as well as in memory.
            project.Project_name = "renamed";

            Assert.Equal("renamed", project.Project_name);
            // Exactly one .gpl file remains, under the new name.
            Assert.Equal(new[] { "renamed.gpl" }, Array.ConvertAll(Directory.GetFiles(folder, "*.gpl"), Path.GetFileName));
            Project opened = Create(folder, "renamed");
            opened.project_event("open_project");
            Assert.Contains("renamed.gpl", opened.Project_file_paths.ToArray());
        }

        [Fact]
        public void SearchGivesPathsRelativeToAFolderWrittenWithATrailingSeparator()
        {
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "a.txt"), "data");
            // The folder is passed with a trailing separator. The results must still be relative,
            // with no leading separator.
            SearchFolder search = new SearchFolder(folder + Path.DirectorySeparatorChar, true);
            search.Searching();

            Assert.Equal(new object[] { "sub" }, search.Directories1.ToArray());
            Assert.Equal(new object[] { Path.Combine("sub", "a.txt") }, search.Files1.ToArray());
        }

        [Fact]
        public void MissingProjectFileReadsFalseWithEmptyLists()
        {
            FileProject file = new FileProject(Path.Combine(folder, "missing.gpl"));
            // Read returns false for a missing file and leaves both lists empty rather than null.
            Assert.False(file.Read());
            Assert.Empty(file.File_paths);
            Assert.Empty(file.Folder_paths);
        }
    }
}
