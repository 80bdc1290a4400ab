/*
 * Tests that drive PLMControlFile, the linkage-map editor, through the Group, Order, Ripple and
 * Output stages of RunningData on a copy of two.plm. xUnit creates a new instance for each test,
 * so the constructor gives every test its own temporary folder and freshly opened PLMFile, and
 * Dispose closes it and deletes the folder. NewControl builds each editor the same way, data then
 * parameters, and records every EventOut into the events, messages and outFiles lists that the
 * assertions read. The menu tests reach the editor's private tree and handlers through reflection
 * in Click. The shared "Kernel" collection keeps these tests from running in parallel with each
 * other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PELVAZO.Tests
{
    /// <summary>
    /// The linkage-map editor as the main window drives it, on two.plm: markers A1-A2-A3-A4 and
    /// B1-B2-B3-B4 (each next pair differs in one line of 12, the sets in every line), shuffled.
    /// </summary>
    [Collection("Kernel")]
    public class LinkageMapTests : IDisposable
    {
        /// <summary>
        /// A GUID suffix gives every test instance a separate folder.
        /// </summary>
        private readonly string projectDir = Path.Combine(Path.GetTempPath(), "LinkageMap" + Guid.NewGuid().ToString("N"));
        private PLMFile plmFile;
        /// <summary>
        /// Event types in the order raised. Type 1 events also add their message to messages, and
        /// type 3 events add their file name to outFiles.
        /// </summary>
        private readonly List<int> events = new List<int>();
        private readonly List<string> messages = new List<string>();
        private readonly List<string> outFiles = new List<string>();

        public LinkageMapTests()
        {
            Directory.CreateDirectory(projectDir);
            string copy = Path.Combine(projectDir, "two.plm");
            // The shipped file is copied first, so output written during a test lands in the
            // temporary folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "LinkageMap", "two.plm"), copy);
            Open(copy);
        }

        private void Open(string path)
        {
            plmFile = new PLMFile();
            plmFile.Initialization(1, projectDir, "plm");
            plmFile.OpenFile(path);
            // Any errorNum below 100 counts as a successful open. On failure, the kernel's message
            // becomes the assertion text.
            Assert.True(plmFile.errorNum < 100, plmFile.message);
        }

        public void Dispose()
        {
            plmFile.CloseFortran();
            Directory.Delete(projectDir, true);
        }

        private PLMControlFile NewControl()
        {
            PLMControlFile control = new PLMControlFile();
            control.EventOut += delegate (object sender, EventArgs e)
            {
                ControlFileBase c = (ControlFileBase)sender;
                events.Add(c.outEventType);
                if (c.outEventType == 1) messages.Add(c.outEventMessage);
                if (c.outEventType == 3) outFiles.Add(c.outEventFileName);
            };
            // Data is set before the parameters, which come from the same PLMFile.
            control.Setdata(plmFile);
            control.SetPar(plmFile.GetParClass());
            return control;
        }

        private static string Names(ChrData chr)
        {
            return string.Join(" ", chr.MarkerNames);
        }

        /// <summary>Each group is its chain in order, either way, with strictly increasing positions.</summary>
        private static void AssertOrdered(PLMControlFile control)
        {
            foreach (ChrData chr in control.linkageMap.chromosomes)
            {
                // The group's set letter is taken from its first marker. For example, "B3" gives
                // "B".
                string set = chr.MarkerNames[0].Substring(0, 1);
                // For the set "A" this gives "A1 A2 A3 A4". The reversed chain is accepted too.
                string chain = string.Join(" ", Enumerable.Range(1, 4).Select(i => set + i));
                Assert.Contains(Names(chr), new[] { chain, string.Join(" ", Enumerable.Reverse(chain.Split(' '))) });
                Assert.Equal(4, chr.Dis.Count);
                // Each position must be greater than the one before it, so equal neighbours fail.
                for (int i = 1; i < chr.Dis.Count; i++) Assert.True(chr.Dis[i] > chr.Dis[i - 1]);
            }
        }

        [Fact]
        public void GroupingFindsTheTwoLinkedSets()
        {
            PLMControlFile control = NewControl();
            control.RunningData("Group");
            // Names are sorted inside each group because grouping alone does not fix the order of
            // markers.
            Assert.Equal(new[] { "A1 A2 A3 A4", "B1 B2 B3 B4" },
                control.linkageMap.chromosomes.Select(c => string.Join(" ", c.MarkerNames.OrderBy(n => n))));
            Assert.Empty(control.linkageMap.unlinkedMarkers);
            Assert.Equal("Grouping completed!", messages.Last());
        }

        [Fact]
        public void OrderingAndRipplingGiveIncreasingPositions()
        {
            PLMControlFile control = NewControl();
            control.RunningData("Group");
            control.RunningData("Order");
            AssertOrdered(control);
            // genomeStatus moves to 2 after Order and to 3 after Ripple.
            Assert.Equal(2, control.genomeStatus);
            control.RunningData("Ripple");
            AssertOrdered(control);
            Assert.Equal(3, control.genomeStatus);
            // After rippling, every group must report a Stepnum of 3.
            Assert.All(control.linkageMap.chromosomes, c => Assert.Equal(3, c.Stepnum));
        }

        [Fact]
        public void OutputBeforeOrderingIsRefused()
        {
            PLMControlFile control = NewControl();
            control.RunningData("Group");
            control.RunningData("Output");
            Assert.Equal("Output file fail.Please order all groups!", messages.Last());
            // A refused Output raises no type 3 event and does not create the results folder.
            Assert.DoesNotContain(3, events);
            Assert.False(Directory.Exists(plmFile.inputFileResultsPathAbs));
        }

        [Fact]
        public void OutputWritesTheResultFilesAndItsPlqLoads()
        {
            PLMControlFile control = NewControl();
            control.RunningData("Group");
            control.RunningData("Order");
            PLMPar par = (PLMPar)plmFile.GetParClass();
            // The LOD-matrix option adds two.lod to the output. The changed parameters only reach
            // the editor through SetPar again.
            par.isLODmatrix = true;
            control.SetPar(par);
            // Longer than the 19 characters a name has in the kernel's call.
            control.linkageMap.chromosomes.Last().ChrName = "LinkageGroupOfTheBMarkers";
            control.RunningData("Output");

            // The exact order of the file events is checked as well as the set of files.
            Assert.Equal(new[] { "two.sum", "two.mtp", "two.err", "twoEC.plm", "two.lod", "two.plq" }, outFiles);
            Assert.All(outFiles, f => Assert.True(File.Exists(Path.Combine(plmFile.inputFileResultsPathAbs, f)), f));
            // Results go only to the results folder, not to the project file's own folder.
            Assert.False(File.Exists(Path.Combine(plmFile.folderFile, "two.sum")));
            List<ChrData> map = plmFile.GetChromosomes();
            Assert.Equal(control.linkageMap.chromosomes.Select(Names), map.Select(Names));
            // The last position read back must match the editor's value to 3 decimal places.
            Assert.Equal(control.linkageMap.chromosomes[1].Dis.Last(), map[1].Dis.Last(), 3);
            // Only the first 19 characters of the long name come back.
            Assert.Equal("LinkageGroupOfTheBM", map[1].ChrName);
            // A closing line that is no marker line leaves the map as it is.
            File.AppendAllText(Path.Combine(plmFile.inputFileResultsPathAbs, "two.sum"), "Total of the map: 2 chromosomes 8 markers\n");
            Assert.Equal(map.Select(Names), plmFile.GetChromosomes().Select(Names));

            PLQFile plq = new PLQFile();
            plq.Initialization(1, projectDir, "plq");
            plq.OpenFile(Path.Combine(plmFile.inputFileResultsPathAbs, "two.plq"));
            Assert.True(plq.errorNum < 100, plq.message);
            // The written .plq opens without error and holds the same marker order as the .sum
            // map. It has no traits.
            Assert.Equal(map.Select(Names), plq.GetChromosomes().Select(Names));
            Assert.Equal(0, plq.numberOfTraits);
        }

        [Fact]
        public void SpaceTypeOneDistancesAreIntervalsThatGiveTheSumPositions()
        {
            string one = Path.Combine(projectDir, "one.plm");
            // A copy whose header line has space type 1 instead of 2 is written and opened in
            // place of two.plm.
            File.WriteAllText(one, File.ReadAllText(Path.Combine(projectDir, "two.plm")).Replace("2     Marker space type", "1     Marker space type"));
            plmFile.CloseFortran();
            Open(one);
            Assert.Equal(1, plmFile.markerSpaceType);
            PLMControlFile control = NewControl();
            control.RunningData("Group");
            control.RunningData("Order");
            control.RunningData("Output");
            List<ChrData> chrs = control.linkageMap.chromosomes;
            // The header line is skipped. Each .sum row is keyed by its first column, the group
            // number as text ("1", "2"), and its fifth column gives that marker's position. The
            // lookup therefore lists each group's positions in file order.
            ILookup<string, double> sum = File.ReadAllLines(Path.Combine(plmFile.inputFileResultsPathAbs, "one.sum")).Skip(1)
                .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .ToLookup(items => items[0], items => Convert.ToDouble(items[4]));
            for (int i = 0; i < chrs.Count; i++)
            {
                // As the editor's Linkage Map item does before it plots a group.
                chrs[i].SpaceType = plmFile.markerSpaceType;
                // GetMarkerPos must turn the group's type-1 distances into the same positions as
                // the .sum file, within 0.001.
                Assert.Equal(sum[(i + 1).ToString()], chrs[i].GetMarkerPos(), new DoubleComparer());
            }
            List<double> before = chrs[0].GetMarkerPos();
            Click(control, "invertMarkersToolStripMenuItem1_Click", tree => tree.Nodes[0]);
            List<double> after = chrs[0].GetMarkerPos();
            // Inverting reverses the group and measures from the new first marker. Positions 0,
            // 10, 25 become 0, 15, 25.
            Assert.Equal(before.Select(p => before.Last() - p).Reverse(), after, new DoubleComparer());
            // Split to Two cuts before the largest interval, the first of equal ones here.
            Click(control, "toolStripMenuItem1_Click", tree => tree.Nodes[0]);
            chrs[1].SpaceType = plmFile.markerSpaceType;
            // The new second group holds every marker after the first, shifted so it starts at 0.
            // With 0, 15, 25 it would be 0, 10.
            Assert.Equal(after.Skip(1).Select(p => p - after[1]), chrs[1].GetMarkerPos(), new DoubleComparer());
        }

        /// <summary>Selects a node of the editor's tree and runs a menu item's handler on it.</summary>
        private static void Click(PLMControlFile control, string handler, Func<TreeView, TreeNode> node)
        {
            // treeView1 and the handlers are private, so reflection reaches them. The node is
            // selected before the handler runs.
            TreeView tree = (TreeView)typeof(PLMControlFile).GetField("treeView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
            tree.SelectedNode = node(tree);
            // Handlers are invoked with a null sender and empty event arguments.
            typeof(PLMControlFile).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, EventArgs.Empty });
        }

        private class DoubleComparer : IEqualityComparer<double>
        {
            /// <summary>
            /// Doubles within 0.001 of each other count as equal.
            /// </summary>
            public bool Equals(double x, double y) { return Math.Abs(x - y) < 1e-3; }
            /// <summary>
            /// A constant hash keeps equal values from being separated by differing hash codes,
            /// which a real hash of the exact value could do under this tolerant Equals.
            /// </summary>
            public int GetHashCode(double x) { return 0; }
        }

        [Fact]
        public void GroupMarkerMoveMovesTheMarkerWhereAsked()
        {
            PLMControlFile control = NewControl();
            control.RunningData("Group");
            control.RunningData("Order");
            List<ChrData> chrs = control.linkageMap.chromosomes;
            // A1 (ID 3) to the end of group 2, then to its best place in group 1.
            control.linkageMap.GroupMarkerMove(3, 2, 3);
            Assert.Equal("A1", chrs[1].MarkerNames.Last());
            // Group 1 keeps 3 of its 4 markers, and group 2 now holds 5 positions.
            Assert.Equal(3, chrs[0].MarkerId.Count);
            // The marker appended at the end is placed beyond the previous last position.
            Assert.True(chrs[1].Dis[4] > chrs[1].Dis[3]);
            control.linkageMap.GroupMarkerMove(3, 1, 4);
            // After the move back, both groups again pass the ordered-chain check.
            AssertOrdered(control);
        }

        [Theory]
        [InlineData("upToolStripMenuItem1_Click")]
        [InlineData("downToolStripMenuItem1_Click")]
        public void GroupedStageMenuMovesKeepNamesWithTheirMarkers(string handler)
        {
            PLMControlFile control = NewControl();
            control.RunningData("Group");
            // The handler runs on the second marker of the first group after grouping only.
            Click(control, handler, tree => tree.Nodes[0].Nodes[1]);
            ChrData chr = control.linkageMap.chromosomes[0];
            // IDs are 1-based, so ID n names the marker at index n - 1 of the file's list. Every
            // ID must still sit beside its own name after the move.
            Assert.Equal(chr.MarkerId.Select(id => plmFile.markerNames[id - 1]), chr.MarkerNames);
        }

        [Fact]
        public void SaveStateThenANewControlRestoresTheGroups()
        {
            PLMControlFile control = NewControl();
            control.RunningData("Group");
            control.RunningData("Order");
            // SaveState writes the ordered state before a second editor is built on the same
            // PLMFile.
            control.SaveState();

            PLMControlFile restored = NewControl();
            // The new editor starts at stage 2 with the same groups in the same order, and
            // positions equal to 6 decimal places.
            Assert.Equal(2, restored.genomeStatus);
            Assert.Equal(control.linkageMap.chromosomes.Select(Names), restored.linkageMap.chromosomes.Select(Names));
            Assert.Equal(control.linkageMap.chromosomes[0].Dis.Last(), restored.linkageMap.chromosomes[0].Dis.Last(), 6);
        }
    }
}
