/*
 * A WinForms user control for editing how markers are assigned to anchors, unordered groups and
 * ordered chromosomes, all held in a PLMLinkage. A grid lists every marker with its anchor number
 * in column 2 and its group number in column 3. treeView1 shows anchors, groups or chromosomes,
 * and treeView2 keeps two fixed roots for unlinked and deleted markers. genomeStatus picks the
 * mode: 0 edits anchorID, 1 edits unordered groups, and 2 or more works on ordered chromosomes,
 * whose nodes carry their ChrData in Tag. Context-menu and drag handlers change linkageMap,
 * rebuild the affected nodes and grid columns, set isChangeAnchor or isChangeGroup, and mostly
 * raise EventOut with outEventType 2, while Setdata/RefreshData load through GetStatus and
 * SaveState writes the flagged files back. Top-level node order must match anchorID and
 * chromosomes index for index, since almost every handler looks data up by node position.
 */
namespace PELVAZO
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.IO;
    using System.Data;

    #endregion Using directives

    /// <summary>
    /// Every notification sets outEventType, outEventMessage and sometimes outEventIsRunning or
    /// outEventFileName, then invokes eventOut with empty EventArgs. Subscribers must therefore
    /// read those fields during the call, because the next notification overwrites them.
    /// </summary>
    public class PLMControlFile : ControlFileBase
    {
        #region Private Fields

        /// <summary>
        /// Container that owns the context menus created in InitializeComponent; Dispose releases
        /// it.
        /// </summary>
        private IContainer components;
        private SplitContainer splitContainer1;

        /// <summary>
        /// Menu attached to unordered group nodes (Stepnum 1 or less): Up, Down, Ordering, Unlink,
        /// Delete and New Group.
        /// </summary>
        private ContextMenuStrip contextMenuStripGroup;

        private GroupBox groupBox1;
        private DataGridView dataGridView1;

        private GroupBox groupBox2;
        private SplitContainer splitContainer2;
        private TreeView treeView1;
        /// <summary>
        /// Menu attached to marker nodes under unordered groups.
        /// </summary>
        private ContextMenuStrip contextMenuStripGroupMarker;
        /// <summary>
        /// Default menu of treeView1 itself; its single item creates an anchor or a group,
        /// depending on genomeStatus.
        /// </summary>
        private ContextMenuStrip contextMenuStripLinked;

        /// <summary>
        /// Backing delegate for EventOut, changed only through the compare-exchange loops in the
        /// accessors.
        /// </summary>
        private OutEventHandler eventOut;
        /// <summary>
        /// Holds mapFile, mapPar, anchorID, chromosomes, unlinkedMarkers and delMarkers. Marker ids
        /// in these lists are 1-based indexes into mapFile.markerNames, as the show methods read
        /// markers[id - 1].
        /// </summary>
        public PLMLinkage linkageMap;
        /// <summary>
        /// 0 means anchor editing, 1 means groups exist, and Ordering sets 2 once isOrdered holds.
        /// ReadFileGroup sets it to the smallest Stepnum it read. Most switches only separate 0
        /// from the rest, but MoveGroupMarker also separates 1 from 2 and above.
        /// </summary>
        public int genomeStatus;
        /// <summary>
        /// Set by every anchor edit; SaveAnchor writes the anchor file only while it is true.
        /// </summary>
        private bool isChangeAnchor;
        /// <summary>
        /// Set by group and chromosome edits and by expand or collapse after grouping; SaveGroup
        /// writes the group file only while it is true.
        /// </summary>
        private bool isChangeGroup;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// A lock-free add: Combine builds a new delegate, and the compare-exchange stores it only
        /// if eventOut is unchanged since it was read. Otherwise the loop retries with the newer
        /// value.
        /// </summary>
        public override event OutEventHandler EventOut
        {
            add
            {
                OutEventHandler handler = eventOut;
                OutEventHandler expected;
                do
                {
                    expected = handler;
                    OutEventHandler updated = (OutEventHandler)Delegate.Combine(expected, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref eventOut, updated, expected);
                }
                while (handler != expected);
            }
            // Same retry loop as add, with Delegate.Remove building the smaller delegate; removing
            // a handler that was never added leaves eventOut as it was.
            remove
            {
                OutEventHandler handler = eventOut;
                OutEventHandler expected;
                do
                {
                    expected = handler;
                    OutEventHandler updated = (OutEventHandler)Delegate.Remove(expected, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref eventOut, updated, expected);
                }
                while (handler != expected);
            }
        }

        #endregion Public Properties
        //窗体主线程
        Thread formThread;

        #region Private Methods

        /// <summary>
        /// Disposes the designer container, and with it the context menus registered there, before
        /// the base class disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: splitContainer1 puts the marker grid on the left and groupBox2 on the
        /// right, where splitContainer2 stacks treeView1 above treeView2. treeView2 gets exactly
        /// two roots, UnlinkedMarkers at index 0 and DeletedMarkers at index 1.
        /// showUnlinkedMarkers, showDelMarkers, SaveGroup and deleteToolStripMenuItem3_Click
        /// address those roots by index, and each root's Name is reused as the label before its
        /// [count]. Only treeView1, dataGridView1 and the UnlinkedMarkers root get a menu here; the
        /// show methods attach the other menus to each node they build.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("UnlinkedMarkers[0]");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("DeletedMarkers[0]");
            this.contextMenuStripDel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStripDataTable = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.moveToToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuStripLinked = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newGroupToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.treeView2 = new System.Windows.Forms.TreeView();
            this.contextMenuStripGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.upToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.orderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.unlinkToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripGroupMarker = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.upToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.downToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.moveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tryToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.unlinkToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripChromosome = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.upToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.downToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.invertMarkersToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.orderToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ripplingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.unlinkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteChromosomeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newChromosomeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.linkageMapToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripChrMarker = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.upToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.downToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.moveToToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tryToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.unlinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripAnchor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.upToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.downToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newGroupToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripAnchorMarker = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.moveToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripUnlinkedMarkers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.linkToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDeletedMarkers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.unlinkToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDel.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStripDataTable.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.contextMenuStripLinked.SuspendLayout();
            this.contextMenuStripGroup.SuspendLayout();
            this.contextMenuStripGroupMarker.SuspendLayout();
            this.contextMenuStripChromosome.SuspendLayout();
            this.contextMenuStripChrMarker.SuspendLayout();
            this.contextMenuStripAnchor.SuspendLayout();
            this.contextMenuStripAnchorMarker.SuspendLayout();
            this.contextMenuStripUnlinkedMarkers.SuspendLayout();
            this.contextMenuStripDeletedMarkers.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripDel
            // 
            this.contextMenuStripDel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem3});
            this.contextMenuStripDel.Name = "contextMenuStrip1";
            this.contextMenuStripDel.Size = new System.Drawing.Size(114, 26);
            // 
            // deleteToolStripMenuItem3
            // 
            this.deleteToolStripMenuItem3.Name = "deleteToolStripMenuItem3";
            this.deleteToolStripMenuItem3.Size = new System.Drawing.Size(113, 22);
            this.deleteToolStripMenuItem3.Text = "Delete";
            this.deleteToolStripMenuItem3.Click += new System.EventHandler(this.deleteToolStripMenuItem3_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Size = new System.Drawing.Size(759, 570);
            this.splitContainer1.SplitterDistance = 457;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dataGridView1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(457, 570);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Marker Information";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowDrop = true;
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStripDataTable;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(3, 18);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 40;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(451, 548);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(dataGridView1_CellMouseDown);


            // 
            // contextMenuStripDataTable
            // 
            this.contextMenuStripDataTable.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStripDataTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveToToolStripMenuItem1});
            this.contextMenuStripDataTable.Name = "contextMenuStripDataTable";
            this.contextMenuStripDataTable.Size = new System.Drawing.Size(126, 26);
            // 
            // moveToToolStripMenuItem1
            // 
            this.moveToToolStripMenuItem1.Name = "moveToToolStripMenuItem1";
            this.moveToToolStripMenuItem1.Size = new System.Drawing.Size(125, 22);
            this.moveToToolStripMenuItem1.Text = "Anchor to";
            this.moveToToolStripMenuItem1.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.moveToToolStripMenuItem1_DropDownItemClicked);
            this.moveToToolStripMenuItem1.MouseEnter += new System.EventHandler(this.moveToToolStripMenuItem1_MouseEnter);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.splitContainer2);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Size = new System.Drawing.Size(297, 570);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Group";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(3, 18);
            this.splitContainer2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.treeView2);
            this.splitContainer2.Size = new System.Drawing.Size(291, 548);
            this.splitContainer2.SplitterDistance = 373;
            this.splitContainer2.SplitterWidth = 5;
            this.splitContainer2.TabIndex = 0;
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.ContextMenuStrip = this.contextMenuStripLinked;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView1.HotTracking = true;
            this.treeView1.Indent = 35;
            this.treeView1.ItemHeight = 20;
            this.treeView1.LabelEdit = true;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.Size = new System.Drawing.Size(291, 373);
            this.treeView1.TabIndex = 0;
            this.treeView1.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_BeforeLabelEdit);
            this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
            this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
            this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
            this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            // 
            // contextMenuStripLinked
            // 
            this.contextMenuStripLinked.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStripLinked.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newGroupToolStripMenuItem1});
            this.contextMenuStripLinked.Name = "contextMenuStripLinked";
            this.contextMenuStripLinked.Size = new System.Drawing.Size(137, 26);
            this.contextMenuStripLinked.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripLinked_Opening);
            // 
            // newGroupToolStripMenuItem1
            // 
            this.newGroupToolStripMenuItem1.Name = "newGroupToolStripMenuItem1";
            this.newGroupToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.newGroupToolStripMenuItem1.Text = "New Group";
            this.newGroupToolStripMenuItem1.Click += new System.EventHandler(this.newGroupToolStripMenuItem1_Click);
            // 
            // treeView2
            // 
            this.treeView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView2.Location = new System.Drawing.Point(0, 0);
            this.treeView2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.treeView2.Name = "treeView2";
            treeNode1.ContextMenuStrip = this.contextMenuStripDel;
            treeNode1.Name = "UnlinkedMarkers";
            treeNode1.Text = "UnlinkedMarkers[0]";
            treeNode2.Name = "DeletedMarkers";
            treeNode2.Text = "DeletedMarkers[0]";
            this.treeView2.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            this.treeView2.Size = new System.Drawing.Size(291, 170);
            this.treeView2.TabIndex = 0;
            this.treeView2.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView2_AfterCollapse);
            this.treeView2.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView2_AfterExpand);
            this.treeView2.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView2_NodeMouseClick);
            this.treeView2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView2_MouseDown);
            // 
            // contextMenuStripGroup
            // 
            this.contextMenuStripGroup.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStripGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upToolStripMenuItem,
            this.downToolStripMenuItem,
            this.toolStripSeparator1,
            this.orderToolStripMenuItem,
            this.toolStripSeparator9,
            this.unlinkToolStripMenuItem2,
            this.removeToolStripMenuItem,
            this.newGroupToolStripMenuItem});
            this.contextMenuStripGroup.Name = "contextMenuStripGroup";
            this.contextMenuStripGroup.Size = new System.Drawing.Size(137, 148);
            // 
            // upToolStripMenuItem
            // 
            this.upToolStripMenuItem.Name = "upToolStripMenuItem";
            this.upToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.upToolStripMenuItem.Text = "Up";
            this.upToolStripMenuItem.Click += new System.EventHandler(this.upToolStripMenuItem_Click);
            // 
            // downToolStripMenuItem
            // 
            this.downToolStripMenuItem.Name = "downToolStripMenuItem";
            this.downToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.downToolStripMenuItem.Text = "Down";
            this.downToolStripMenuItem.Click += new System.EventHandler(this.downToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(133, 6);
            // 
            // orderToolStripMenuItem
            // 
            this.orderToolStripMenuItem.Name = "orderToolStripMenuItem";
            this.orderToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.orderToolStripMenuItem.Text = "Ordering";
            this.orderToolStripMenuItem.Click += new System.EventHandler(this.orderToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(133, 6);
            // 
            // unlinkToolStripMenuItem2
            // 
            this.unlinkToolStripMenuItem2.Name = "unlinkToolStripMenuItem2";
            this.unlinkToolStripMenuItem2.Size = new System.Drawing.Size(136, 22);
            this.unlinkToolStripMenuItem2.Text = "Unlink";
            this.unlinkToolStripMenuItem2.Click += new System.EventHandler(this.unlinkToolStripMenuItem2_Click);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.removeToolStripMenuItem.Text = "Delete";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // newGroupToolStripMenuItem
            // 
            this.newGroupToolStripMenuItem.Name = "newGroupToolStripMenuItem";
            this.newGroupToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.newGroupToolStripMenuItem.Text = "New Group";
            this.newGroupToolStripMenuItem.Click += new System.EventHandler(this.newGroupToolStripMenuItem_Click);
            // 
            // contextMenuStripGroupMarker
            // 
            this.contextMenuStripGroupMarker.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStripGroupMarker.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upToolStripMenuItem1,
            this.downToolStripMenuItem1,
            this.toolStripSeparator3,
            this.moveToolStripMenuItem,
            this.tryToolStripMenuItem1,
            this.toolStripSeparator10,
            this.unlinkToolStripMenuItem4,
            this.deleteToolStripMenuItem});
            this.contextMenuStripGroupMarker.Name = "contextMenuStripMarker";
            this.contextMenuStripGroupMarker.Size = new System.Drawing.Size(153, 170);
            // 
            // upToolStripMenuItem1
            // 
            this.upToolStripMenuItem1.Name = "upToolStripMenuItem1";
            this.upToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.upToolStripMenuItem1.Text = "Up";
            this.upToolStripMenuItem1.Click += new System.EventHandler(this.upToolStripMenuItem1_Click);
            // 
            // downToolStripMenuItem1
            // 
            this.downToolStripMenuItem1.Name = "downToolStripMenuItem1";
            this.downToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.downToolStripMenuItem1.Text = "Down";
            this.downToolStripMenuItem1.Click += new System.EventHandler(this.downToolStripMenuItem1_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(149, 6);
            // 
            // moveToolStripMenuItem
            // 
            this.moveToolStripMenuItem.Name = "moveToolStripMenuItem";
            this.moveToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.moveToolStripMenuItem.Text = "Move End to";
            this.moveToolStripMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.moveToolStripMenuItem_DropDownItemClicked);
            this.moveToolStripMenuItem.MouseEnter += new System.EventHandler(this.moveToolStripMenuItem_MouseEnter);
            // 
            // tryToolStripMenuItem1
            // 
            this.tryToolStripMenuItem1.Name = "tryToolStripMenuItem1";
            this.tryToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.tryToolStripMenuItem1.Text = "Try";
            this.tryToolStripMenuItem1.Visible = false;
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(149, 6);
            // 
            // unlinkToolStripMenuItem4
            // 
            this.unlinkToolStripMenuItem4.Name = "unlinkToolStripMenuItem4";
            this.unlinkToolStripMenuItem4.Size = new System.Drawing.Size(152, 22);
            this.unlinkToolStripMenuItem4.Text = "Unlink";
            this.unlinkToolStripMenuItem4.Click += new System.EventHandler(this.unlinkToolStripMenuItem4_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // contextMenuStripChromosome
            // 
            this.contextMenuStripChromosome.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStripChromosome.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upToolStripMenuItem2,
            this.downToolStripMenuItem2,
            this.invertMarkersToolStripMenuItem1,
            this.toolStripMenuItem1,
            this.renameToolStripMenuItem1,
            this.toolStripSeparator4,
            this.orderToolStripMenuItem1,
            this.ripplingToolStripMenuItem,
            this.toolStripSeparator5,
            this.unlinkToolStripMenuItem1,
            this.deleteChromosomeToolStripMenuItem,
            this.newChromosomeToolStripMenuItem,
            this.toolStripSeparator2,
            this.linkageMapToolStripMenuItem1});
            this.contextMenuStripChromosome.Name = "contextMenuStripGroup2";
            this.contextMenuStripChromosome.Size = new System.Drawing.Size(145, 264);
            // 
            // upToolStripMenuItem2
            // 
            this.upToolStripMenuItem2.Name = "upToolStripMenuItem2";
            this.upToolStripMenuItem2.Size = new System.Drawing.Size(144, 22);
            this.upToolStripMenuItem2.Text = "Up";
            this.upToolStripMenuItem2.Click += new System.EventHandler(this.upToolStripMenuItem2_Click);
            // 
            // downToolStripMenuItem2
            // 
            this.downToolStripMenuItem2.Name = "downToolStripMenuItem2";
            this.downToolStripMenuItem2.Size = new System.Drawing.Size(144, 22);
            this.downToolStripMenuItem2.Text = "Down";
            this.downToolStripMenuItem2.Click += new System.EventHandler(this.downToolStripMenuItem2_Click);
            // 
            // invertMarkersToolStripMenuItem1
            // 
            this.invertMarkersToolStripMenuItem1.Name = "invertMarkersToolStripMenuItem1";
            this.invertMarkersToolStripMenuItem1.Size = new System.Drawing.Size(144, 22);
            this.invertMarkersToolStripMenuItem1.Text = "Reverse";
            this.invertMarkersToolStripMenuItem1.Click += new System.EventHandler(this.invertMarkersToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(144, 22);
            this.toolStripMenuItem1.Text = "Split to Two";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // renameToolStripMenuItem1
            // 
            this.renameToolStripMenuItem1.Name = "renameToolStripMenuItem1";
            this.renameToolStripMenuItem1.Size = new System.Drawing.Size(144, 22);
            this.renameToolStripMenuItem1.Text = "Rename";
            this.renameToolStripMenuItem1.Click += new System.EventHandler(this.renameToolStripMenuItem1_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(141, 6);
            // 
            // orderToolStripMenuItem1
            // 
            this.orderToolStripMenuItem1.Name = "orderToolStripMenuItem1";
            this.orderToolStripMenuItem1.Size = new System.Drawing.Size(144, 22);
            this.orderToolStripMenuItem1.Text = "Ordering";
            this.orderToolStripMenuItem1.Click += new System.EventHandler(this.orderToolStripMenuItem1_Click);
            // 
            // ripplingToolStripMenuItem
            // 
            this.ripplingToolStripMenuItem.Name = "ripplingToolStripMenuItem";
            this.ripplingToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.ripplingToolStripMenuItem.Text = "Rippling";
            this.ripplingToolStripMenuItem.Click += new System.EventHandler(this.ripplingToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(141, 6);
            // 
            // unlinkToolStripMenuItem1
            // 
            this.unlinkToolStripMenuItem1.Name = "unlinkToolStripMenuItem1";
            this.unlinkToolStripMenuItem1.Size = new System.Drawing.Size(144, 22);
            this.unlinkToolStripMenuItem1.Text = "Unlink";
            this.unlinkToolStripMenuItem1.Click += new System.EventHandler(this.unlinkToolStripMenuItem1_Click);
            // 
            // deleteChromosomeToolStripMenuItem
            // 
            this.deleteChromosomeToolStripMenuItem.Name = "deleteChromosomeToolStripMenuItem";
            this.deleteChromosomeToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.deleteChromosomeToolStripMenuItem.Text = "Delete";
            this.deleteChromosomeToolStripMenuItem.Click += new System.EventHandler(this.deleteChromosomeToolStripMenuItem_Click);
            // 
            // newChromosomeToolStripMenuItem
            // 
            this.newChromosomeToolStripMenuItem.Name = "newChromosomeToolStripMenuItem";
            this.newChromosomeToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.newChromosomeToolStripMenuItem.Text = "New Group";
            this.newChromosomeToolStripMenuItem.Click += new System.EventHandler(this.newChromosomeToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(141, 6);
            // 
            // linkageMapToolStripMenuItem1
            // 
            this.linkageMapToolStripMenuItem1.Name = "linkageMapToolStripMenuItem1";
            this.linkageMapToolStripMenuItem1.Size = new System.Drawing.Size(144, 22);
            this.linkageMapToolStripMenuItem1.Text = "Linkage Map";
            this.linkageMapToolStripMenuItem1.Click += new System.EventHandler(this.linkageMapToolStripMenuItem1_Click);
            // 
            // contextMenuStripChrMarker
            // 
            this.contextMenuStripChrMarker.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStripChrMarker.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upToolStripMenuItem3,
            this.downToolStripMenuItem3,
            this.toolStripSeparator6,
            this.moveToToolStripMenuItem2,
            this.tryToolStripMenuItem2,
            this.toolStripSeparator11,
            this.unlinkToolStripMenuItem,
            this.deleteToolStripMenuItem2});
            this.contextMenuStripChrMarker.Name = "contextMenuStripMarker2";
            this.contextMenuStripChrMarker.Size = new System.Drawing.Size(141, 148);
            // 
            // upToolStripMenuItem3
            // 
            this.upToolStripMenuItem3.Name = "upToolStripMenuItem3";
            this.upToolStripMenuItem3.Size = new System.Drawing.Size(140, 22);
            this.upToolStripMenuItem3.Text = "Up";
            this.upToolStripMenuItem3.Click += new System.EventHandler(this.upToolStripMenuItem3_Click);
            // 
            // downToolStripMenuItem3
            // 
            this.downToolStripMenuItem3.Name = "downToolStripMenuItem3";
            this.downToolStripMenuItem3.Size = new System.Drawing.Size(140, 22);
            this.downToolStripMenuItem3.Text = "Down";
            this.downToolStripMenuItem3.Click += new System.EventHandler(this.downToolStripMenuItem3_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(137, 6);
            // 
            // moveToToolStripMenuItem2
            // 
            this.moveToToolStripMenuItem2.Name = "moveToToolStripMenuItem2";
            this.moveToToolStripMenuItem2.Size = new System.Drawing.Size(140, 22);
            this.moveToToolStripMenuItem2.Text = "Move End to";
            this.moveToToolStripMenuItem2.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.moveToToolStripMenuItem2_DropDownItemClicked);
            this.moveToToolStripMenuItem2.MouseEnter += new System.EventHandler(this.moveToToolStripMenuItem2_MouseEnter);
            // 
            // tryToolStripMenuItem2
            // 
            this.tryToolStripMenuItem2.Name = "tryToolStripMenuItem2";
            this.tryToolStripMenuItem2.Size = new System.Drawing.Size(140, 22);
            this.tryToolStripMenuItem2.Text = "Try";
            this.tryToolStripMenuItem2.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tryToolStripMenuItem2_DropDownItemClicked);
            this.tryToolStripMenuItem2.MouseEnter += new System.EventHandler(this.tryToolStripMenuItem2_MouseEnter);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(137, 6);
            // 
            // unlinkToolStripMenuItem
            // 
            this.unlinkToolStripMenuItem.Name = "unlinkToolStripMenuItem";
            this.unlinkToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.unlinkToolStripMenuItem.Text = "Unlink";
            this.unlinkToolStripMenuItem.Click += new System.EventHandler(this.unlinkToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem2
            // 
            this.deleteToolStripMenuItem2.Name = "deleteToolStripMenuItem2";
            this.deleteToolStripMenuItem2.Size = new System.Drawing.Size(140, 22);
            this.deleteToolStripMenuItem2.Text = "Delete";
            this.deleteToolStripMenuItem2.Click += new System.EventHandler(this.deleteToolStripMenuItem2_Click);
            // 
            // contextMenuStripAnchor
            // 
            this.contextMenuStripAnchor.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStripAnchor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upToolStripMenuItem4,
            this.downToolStripMenuItem4,
            this.toolStripSeparator7,
            this.deleteGroupToolStripMenuItem,
            this.newGroupToolStripMenuItem2});
            this.contextMenuStripAnchor.Name = "contextMenuStrip1";
            this.contextMenuStripAnchor.Size = new System.Drawing.Size(137, 98);
            // 
            // upToolStripMenuItem4
            // 
            this.upToolStripMenuItem4.Name = "upToolStripMenuItem4";
            this.upToolStripMenuItem4.Size = new System.Drawing.Size(136, 22);
            this.upToolStripMenuItem4.Text = "Up";
            this.upToolStripMenuItem4.Click += new System.EventHandler(this.upToolStripMenuItem4_Click);
            // 
            // downToolStripMenuItem4
            // 
            this.downToolStripMenuItem4.Name = "downToolStripMenuItem4";
            this.downToolStripMenuItem4.Size = new System.Drawing.Size(136, 22);
            this.downToolStripMenuItem4.Text = "Down";
            this.downToolStripMenuItem4.Click += new System.EventHandler(this.downToolStripMenuItem4_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(133, 6);
            // 
            // deleteGroupToolStripMenuItem
            // 
            this.deleteGroupToolStripMenuItem.Name = "deleteGroupToolStripMenuItem";
            this.deleteGroupToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.deleteGroupToolStripMenuItem.Text = "De-anchor";
            this.deleteGroupToolStripMenuItem.Click += new System.EventHandler(this.deleteGroupToolStripMenuItem_Click);
            // 
            // newGroupToolStripMenuItem2
            // 
            this.newGroupToolStripMenuItem2.Name = "newGroupToolStripMenuItem2";
            this.newGroupToolStripMenuItem2.Size = new System.Drawing.Size(136, 22);
            this.newGroupToolStripMenuItem2.Text = "New Group";
            this.newGroupToolStripMenuItem2.Click += new System.EventHandler(this.newGroupToolStripMenuItem2_Click);
            // 
            // contextMenuStripAnchorMarker
            // 
            this.contextMenuStripAnchorMarker.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStripAnchorMarker.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveToToolStripMenuItem,
            this.deleteToolStripMenuItem1});
            this.contextMenuStripAnchorMarker.Name = "contextMenuStripMarkerAnchor";
            this.contextMenuStripAnchorMarker.Size = new System.Drawing.Size(141, 48);
            // 
            // moveToToolStripMenuItem
            // 
            this.moveToToolStripMenuItem.Name = "moveToToolStripMenuItem";
            this.moveToToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.moveToToolStripMenuItem.Text = "Move End to";
            this.moveToToolStripMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.moveToToolStripMenuItem_DropDownItemClicked);
            this.moveToToolStripMenuItem.MouseEnter += new System.EventHandler(this.moveToToolStripMenuItem_MouseEnter);
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            this.deleteToolStripMenuItem1.Size = new System.Drawing.Size(140, 22);
            this.deleteToolStripMenuItem1.Text = "De-Anchor";
            this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.deleteToolStripMenuItem1_Click);
            // 
            // contextMenuStripUnlinkedMarkers
            // 
            this.contextMenuStripUnlinkedMarkers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.linkToToolStripMenuItem,
            this.tryToolStripMenuItem,
            this.toolStripSeparator8,
            this.deleteToolStripMenuItem4});
            this.contextMenuStripUnlinkedMarkers.Name = "contextMenuStripDel";
            this.contextMenuStripUnlinkedMarkers.Size = new System.Drawing.Size(152, 76);
            // 
            // linkToToolStripMenuItem
            // 
            this.linkToToolStripMenuItem.Name = "linkToToolStripMenuItem";
            this.linkToToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.linkToToolStripMenuItem.Text = "Move End to";
            this.linkToToolStripMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.linkToToolStripMenuItem_DropDownItemClicked);
            this.linkToToolStripMenuItem.MouseEnter += new System.EventHandler(this.linkToToolStripMenuItem_MouseEnter);
            // 
            // tryToolStripMenuItem
            // 
            this.tryToolStripMenuItem.Name = "tryToolStripMenuItem";
            this.tryToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.tryToolStripMenuItem.Text = "Try";
            this.tryToolStripMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tryToolStripMenuItem_DropDownItemClicked);
            this.tryToolStripMenuItem.MouseEnter += new System.EventHandler(this.tryToolStripMenuItem_MouseEnter);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(148, 6);
            // 
            // deleteToolStripMenuItem4
            // 
            this.deleteToolStripMenuItem4.Name = "deleteToolStripMenuItem4";
            this.deleteToolStripMenuItem4.Size = new System.Drawing.Size(151, 22);
            this.deleteToolStripMenuItem4.Text = "Delete";
            this.deleteToolStripMenuItem4.Click += new System.EventHandler(this.deleteToolStripMenuItem4_Click);
            // 
            // contextMenuStripDeletedMarkers
            // 
            this.contextMenuStripDeletedMarkers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripSeparator12,
            this.unlinkToolStripMenuItem3});
            this.contextMenuStripDeletedMarkers.Name = "contextMenuStripDel";
            this.contextMenuStripDeletedMarkers.Size = new System.Drawing.Size(152, 76);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(151, 22);
            this.toolStripMenuItem2.Text = "Move End to";
            this.toolStripMenuItem2.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripMenuItem2_DropDownItemClicked);
            this.toolStripMenuItem2.MouseEnter += new System.EventHandler(this.toolStripMenuItem2_MouseEnter);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(151, 22);
            this.toolStripMenuItem3.Text = "Try";
            this.toolStripMenuItem3.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripMenuItem3_DropDownItemClicked);
            this.toolStripMenuItem3.MouseEnter += new System.EventHandler(this.toolStripMenuItem3_MouseEnter);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(148, 6);
            // 
            // unlinkToolStripMenuItem3
            // 
            this.unlinkToolStripMenuItem3.Name = "unlinkToolStripMenuItem3";
            this.unlinkToolStripMenuItem3.Size = new System.Drawing.Size(151, 22);
            this.unlinkToolStripMenuItem3.Text = "Unlink";
            this.unlinkToolStripMenuItem3.Click += new System.EventHandler(this.unlinkToolStripMenuItem3_Click);
            // 
            // PLMControlFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "MAPControlFile";
            this.Size = new System.Drawing.Size(759, 570);
            this.contextMenuStripDel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStripDataTable.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.contextMenuStripLinked.ResumeLayout(false);
            this.contextMenuStripGroup.ResumeLayout(false);
            this.contextMenuStripGroupMarker.ResumeLayout(false);
            this.contextMenuStripChromosome.ResumeLayout(false);
            this.contextMenuStripChrMarker.ResumeLayout(false);
            this.contextMenuStripAnchor.ResumeLayout(false);
            this.contextMenuStripAnchorMarker.ResumeLayout(false);
            this.contextMenuStripUnlinkedMarkers.ResumeLayout(false);
            this.contextMenuStripDeletedMarkers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Adds one empty container to whatever the current mode edits: an anchor list when
        /// genomeStatus is 0, otherwise a ChrData with Stepnum 1. In both cases the number is the
        /// first free one, found by rescanning until a full pass changes nothing.
        /// </summary>
        private void addNewGroup()
        {
            switch (genomeStatus)
            {
                case 0:
                    List<int> grouplist = new List<int>();
                    // The list is appended at the end, like the node below, so the new anchor has
                    // the same index in anchorID and in treeView1.
                    this.linkageMap.anchorID.Add(grouplist);
                    TreeNode treenode = new TreeNode();
                    // Each pass bumps countind on every matching name, and a pass that leaves it
                    // unchanged proves the name is free. With nodes Anchor1, Anchor2, Anchor4 the
                    // first pass goes from 1 to 3, the second finds no Anchor3, so Anchor3 is
                    // used.
                    int countind = 1;
                    bool isNameFree = false;
                    while (!isNameFree)
                    {
                        int count = countind;
                        for (int i = 0; i < this.treeView1.Nodes.Count; i++)
                        {
                            if (("Anchor" + countind.ToString()) == this.treeView1.Nodes[i].Name)
                            {
                                countind = countind + 1;
                            }
                        }
                        if (countind != count)
                        {
                            isNameFree = false;
                        }
                        else
                        {
                            isNameFree = true;
                        }
                    }
                    treenode.Name = "Anchor" + countind.ToString();
                    // The count starts at [0]; later edits recompute it from the node's children.
                    treenode.Text = treenode.Name + "[0]";
                    treenode.ContextMenuStrip = this.contextMenuStripAnchor;
                    this.treeView1.Nodes.Add(treenode);
                    // No grid refresh is needed, because an empty anchor changes no marker's
                    // column 2.
                    this.isChangeAnchor = true;
                    break;
                default:
                    // Same free-number search, but against the ChrName values in chromosomes
                    // rather than against tree node names.
                    int cnum = 1;
                    bool isChrNameFree = false;
                    while (!isChrNameFree)
                    {
                        int numchr = cnum;
                        for (int i = 0; i < this.linkageMap.chromosomes.Count; i++)
                        {
                            if (("Chromosome" + cnum.ToString()) == this.linkageMap.chromosomes[i].ChrName)
                            {
                                cnum = cnum + 1;
                            }
                        }
                        if (cnum != numchr)
                        {
                            isChrNameFree = false;
                        }
                        else
                        {
                            isChrNameFree = true;
                        }
                    }

                    // Stepnum 1 marks the chromosome as unordered, so showChromosomes and
                    // showChromosomeOne later draw it as a group with the group menus.
                    ChrData chr = new ChrData();
                    chr.Stepnum = 1;
                    chr.ChrName = "Chromosome" + cnum.ToString();
                    this.linkageMap.chromosomes.Add(chr);

                    TreeNode treenode2 = new TreeNode();
                    treenode2.ContextMenuStrip = this.contextMenuStripGroup;
                    // The label uses the free number, not the position. With Chromosome1 and
                    // Chromosome3 present, the new one is Chromosome2, shown as Group2[0] in third
                    // place, until a rebuild relabels it by position.
                    treenode2.Name = cnum.ToString();
                    treenode2.Text = "Group" + cnum.ToString() + "[0]";
                    treenode2.ToolTipText = chr.Attribute;
                    this.treeView1.Nodes.Add(treenode2);
                    this.isChangeGroup = true;
                    // Adding a group always brings genomeStatus back to 1, even on a fully ordered
                    // map. This matches isOrdered, which is false while any Stepnum 1 chromosome
                    // exists.
                    this.genomeStatus = 1;
                    break;
            }

            // Raised in both modes, unlike the anchor edits further down, which only set
            // isChangeAnchor and raise no event.
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            // eventOut is invoked directly, so EventOut needs a subscriber before any handler here
            // runs.
            // Type 2 with an empty message follows every change to the trees.
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Item of treeView1's own menu; contextMenuStripLinked_Opening sets its label.
        /// </summary>
        private void newGroupToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            addNewGroup();
        }

        /// <summary>
        /// Relabels the single item each time the menu opens, so it reads New Anchor in anchor mode
        /// and New Group otherwise; both labels lead to addNewGroup.
        /// </summary>
        private void contextMenuStripLinked_Opening(object sender, CancelEventArgs e)
        {
            switch (genomeStatus)
            {
                case 0:
                    this.newGroupToolStripMenuItem1.Text = "New Anchor";
                    break;
                default:
                    this.newGroupToolStripMenuItem1.Text = "New Group";
                    break;
            }
        }

        /// <summary>
        /// Swaps the selected anchor with the one above in both anchorID and treeView1, then
        /// renames every anchor by position so names stay Anchor1..AnchorN. Moving Anchor3 up puts
        /// its list at index 1 and makes it Anchor2, and the grid then shows 2 for its markers.
        /// </summary>
        private void upToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            // Index 0 is already first. A marker selection gives -1 from IndexOf on the root
            // collection and also fails this test.
            if (index > 0)
            {
                List<int> grouplist = this.linkageMap.anchorID[index];
                this.linkageMap.anchorID.RemoveAt(index);
                this.linkageMap.anchorID.Insert(index - 1, grouplist);

                TreeNode treenode = this.treeView1.SelectedNode;
                // The same TreeNode object is removed and reinserted, so its marker children move
                // with it.
                this.treeView1.Nodes.RemoveAt(index);
                this.treeView1.Nodes.Insert(index - 1, treenode);

                // Names follow positions, and showALLMarkerTypeanchor writes position + 1 into
                // column 2, so the names and the grid agree after the swap.
                for (int i = 0; i < this.treeView1.Nodes.Count; i++)
                {
                    this.treeView1.Nodes[i].Name = "Anchor" + (i + 1).ToString();
                    this.treeView1.Nodes[i].Text = "Anchor" + (i + 1).ToString() + "[" + this.treeView1.Nodes[i].Nodes.Count + "]";
                }
                this.showALLMarkerTypeanchor(this.linkageMap.mapFile.markerNames, this.linkageMap.anchorID, ref this.dataGridView1);
                this.isChangeAnchor = true;
            }
        }

        /// <summary>
        /// Mirror of the anchor Up handler: swaps with the anchor below, and the last anchor fails
        /// the bound check.
        /// </summary>
        private void downToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            if (index < this.treeView1.Nodes.Count - 1)
            {
                List<int> grouplist = this.linkageMap.anchorID[index];
                this.linkageMap.anchorID.RemoveAt(index);
                this.linkageMap.anchorID.Insert(index + 1, grouplist);

                TreeNode treenode = this.treeView1.SelectedNode;
                this.treeView1.Nodes.RemoveAt(index);
                this.treeView1.Nodes.Insert(index + 1, treenode);

                for (int i = 0; i < this.treeView1.Nodes.Count; i++)
                {
                    this.treeView1.Nodes[i].Name = "Anchor" + (i + 1).ToString();
                    this.treeView1.Nodes[i].Text = "Anchor" + (i + 1).ToString() + "[" + this.treeView1.Nodes[i].Nodes.Count + "]";
                }
                this.showALLMarkerTypeanchor(this.linkageMap.mapFile.markerNames, this.linkageMap.anchorID, ref this.dataGridView1);
                this.isChangeAnchor = true;
            }
        }

        /// <summary>
        /// New Group item of the anchor menu, which only anchor nodes carry, so addNewGroup takes
        /// its anchor branch.
        /// </summary>
        private void newGroupToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            addNewGroup();
        }

        /// <summary>
        /// De-anchor removes the whole anchor: its list and node go, the rest are renamed by
        /// position, and its markers fall back to 0 with a white row in the grid.
        /// </summary>
        private void deleteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            this.linkageMap.anchorID.RemoveAt(index);
            this.treeView1.Nodes.RemoveAt(index);
            for (int i = 0; i < this.treeView1.Nodes.Count; i++)
            {
                this.treeView1.Nodes[i].Name = "Anchor" + (i + 1).ToString();
                this.treeView1.Nodes[i].Text = "Anchor" + (i + 1).ToString() + "[" + this.treeView1.Nodes[i].Nodes.Count + "]";
            }
            this.showALLMarkerTypeanchor(this.linkageMap.mapFile.markerNames, this.linkageMap.anchorID, ref this.dataGridView1);
            this.isChangeAnchor = true;
        }

        /// <summary>
        /// Lists anchor Names, not Texts, so entries read Anchor1, Anchor2 and so on. Item order
        /// equals node order, which the click handler relies on.
        /// </summary>
        private void moveToToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            this.moveToToolStripMenuItem.DropDownItems.Clear();
            int num = this.treeView1.Nodes.Count;
            for (int j = 0; j < num; j++)
            {
                this.moveToToolStripMenuItem.DropDownItems.Add(this.treeView1.Nodes[j].Name);
            }
        }

        /// <summary>
        /// Moves an anchored marker to the chosen anchor by id, since a marker node's Name holds
        /// its id. Removal is by value and the marker is appended, so choosing its own anchor moves
        /// it to the end. Both anchors are renamed by position and expanded.
        /// </summary>
        private void moveToToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int moveID = Convert.ToInt32(this.treeView1.SelectedNode.Name);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);

            // The clicked entry's position is the target anchor index, which holds because
            // MouseEnter rebuilt the list from the current nodes.
            int tagetgroup = this.moveToToolStripMenuItem.DropDownItems.IndexOf(e.ClickedItem);
            this.linkageMap.anchorID[movegroup].Remove(moveID);
            this.linkageMap.anchorID[tagetgroup].Add(moveID);

            TreeNode treenode = this.treeView1.SelectedNode;
            this.treeView1.Nodes[movegroup].Nodes.Remove(this.treeView1.SelectedNode);
            this.treeView1.Nodes[tagetgroup].Nodes.Add(treenode);

            this.treeView1.Nodes[movegroup].Name = "Anchor" + (movegroup + 1).ToString();
            this.treeView1.Nodes[movegroup].Text = this.treeView1.Nodes[movegroup].Name + "[" + this.treeView1.Nodes[movegroup].Nodes.Count + "]";
            this.treeView1.Nodes[movegroup].Expand();

            this.treeView1.Nodes[tagetgroup].Name = "Anchor" + (tagetgroup + 1).ToString();
            this.treeView1.Nodes[tagetgroup].Text = this.treeView1.Nodes[tagetgroup].Name + "[" + this.treeView1.Nodes[tagetgroup].Nodes.Count + "]";
            this.treeView1.Nodes[tagetgroup].Expand();

            this.showALLMarkerTypeanchor(this.linkageMap.mapFile.markerNames, this.linkageMap.anchorID, ref this.dataGridView1);
            this.isChangeAnchor = true;
        }

        /// <summary>
        /// De-anchors one marker by its position inside the anchor, relying on anchorID order
        /// matching child-node order. Only the count in the text changes; the anchor keeps its
        /// Name.
        /// </summary>
        private void deleteToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);

            int moveID = this.treeView1.Nodes[movegroup].Nodes.IndexOf(this.treeView1.SelectedNode);
            this.linkageMap.anchorID[movegroup].RemoveAt(moveID);
            this.treeView1.Nodes[movegroup].Nodes.RemoveAt(moveID);
            this.treeView1.Nodes[movegroup].Text = this.treeView1.Nodes[movegroup].Name + "[" + this.treeView1.Nodes[movegroup].Nodes.Count + "]";

            this.showALLMarkerTypeanchor(this.linkageMap.mapFile.markerNames, this.linkageMap.anchorID, ref this.dataGridView1);
            this.isChangeAnchor = true;
        }

        /// <summary>
        /// Up for an unordered group: swaps ChrData and node with the ones above. Only the two
        /// swapped entries are relabelled, and only while still unordered, so an ordered neighbour
        /// keeps its ChrName. Column 3 is rebuilt because group numbers are positions.
        /// </summary>
        private void upToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            if (index > 0)
            {
                ChrData chrdata = this.linkageMap.chromosomes[index];
                this.linkageMap.chromosomes.RemoveAt(index);
                this.linkageMap.chromosomes.Insert(index - 1, chrdata);

                TreeNode treenode = this.treeView1.SelectedNode;
                this.treeView1.Nodes.RemoveAt(index);
                this.treeView1.Nodes.Insert(index - 1, treenode);

                // After the swap, index - 1 holds the moved group and gets number index. For
                // example, moving from index 2 to 1 labels it Group2 and the group it passed
                // Group3.
                if (this.linkageMap.chromosomes[index - 1].Stepnum <= 1)
                {
                    this.treeView1.Nodes[index - 1].Name = "Group" + index.ToString();
                    this.treeView1.Nodes[index - 1].Text = this.treeView1.Nodes[index - 1].Name + "[" + this.treeView1.Nodes[index - 1].Nodes.Count + "]";
                }
                if (this.linkageMap.chromosomes[index].Stepnum <= 1)
                {
                    this.treeView1.Nodes[index].Name = "Group" + (index + 1).ToString();
                    this.treeView1.Nodes[index].Text = this.treeView1.Nodes[index].Name + "[" + this.treeView1.Nodes[index].Nodes.Count + "]";
                }

                this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
                this.isChangeGroup = true;
                this.outEventType = 2;
                this.outEventMessage = string.Empty;
                this.eventOut.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Down mirrors Up: the moved group lands at index + 1 and is labelled Group(index + 2),
        /// and the one it passed becomes Group(index + 1).
        /// </summary>
        private void downToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            if (index < this.treeView1.Nodes.Count - 1)
            {
                ChrData chrdata = this.linkageMap.chromosomes[index];
                this.linkageMap.chromosomes.RemoveAt(index);
                this.linkageMap.chromosomes.Insert(index + 1, chrdata);

                TreeNode treenode = this.treeView1.SelectedNode;
                this.treeView1.Nodes.RemoveAt(index);
                this.treeView1.Nodes.Insert(index + 1, treenode);

                if (this.linkageMap.chromosomes[index + 1].Stepnum <= 1)
                {
                    this.treeView1.Nodes[index + 1].Name = "Group" + (index + 2).ToString();
                    this.treeView1.Nodes[index + 1].Text = this.treeView1.Nodes[index + 1].Name + "[" + this.treeView1.Nodes[index + 1].Nodes.Count + "]";
                }
                if (this.linkageMap.chromosomes[index].Stepnum <= 1)
                {
                    this.treeView1.Nodes[index].Name = "Group" + (index + 1).ToString();
                    this.treeView1.Nodes[index].Text = this.treeView1.Nodes[index].Name + "[" + this.treeView1.Nodes[index].Nodes.Count + "]";
                }

                this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
                this.isChangeGroup = true;
                this.outEventType = 2;
                this.outEventMessage = string.Empty;
                this.eventOut.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// New Group item of the group menu.
        /// </summary>
        private void newGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            addNewGroup();
        }

        /// <summary>
        /// Unlinks a whole group: its marker ids are appended to unlinkedMarkers in group order,
        /// the ChrData and node are removed, and the remaining unordered groups are renumbered, so
        /// later groups move up one number.
        /// </summary>
        private void unlinkToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            ChrData chrdata = this.linkageMap.chromosomes[index];
            for (int i = 0; i < chrdata.MarkerId.Count; i++)
            {
                this.linkageMap.unlinkedMarkers.Add(chrdata.MarkerId[i]);
            }
            this.linkageMap.chromosomes.RemoveAt(index);
            this.treeView1.Nodes.RemoveAt(index);
            // The loop walks the tree nodes but reads chromosomes[i]; both lost the same index
            // above, so they are still aligned.
            for (int i = 0; i < this.treeView1.Nodes.Count; i++)
            {
                if (this.linkageMap.chromosomes[i].Stepnum <= 1)
                {
                    this.treeView1.Nodes[i].Name = "Group" + (i + 1).ToString();
                    this.treeView1.Nodes[i].Text = "Group" + (i + 1).ToString() + "[" + this.treeView1.Nodes[i].Nodes.Count + "]";
                }
            }
            // Rebuilds only the unlinked root of treeView2 and grid column 3; the deleted root is
            // untouched.
            this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Same as the group Unlink, but the group's markers go to delMarkers and the deleted root
        /// is rebuilt.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            ChrData chrdata = this.linkageMap.chromosomes[index];
            for (int i = 0; i < chrdata.MarkerId.Count; i++)
            {
                this.linkageMap.delMarkers.Add(chrdata.MarkerId[i]);
            }
            this.linkageMap.chromosomes.RemoveAt(index);
            this.treeView1.Nodes.RemoveAt(index);
            for (int i = 0; i < this.treeView1.Nodes.Count; i++)
            {
                if (this.linkageMap.chromosomes[i].Stepnum <= 1)
                {
                    this.treeView1.Nodes[i].Name = "Group" + (i + 1).ToString();
                    this.treeView1.Nodes[i].Text = "Group" + (i + 1).ToString() + "[" + this.treeView1.Nodes[i].Nodes.Count + "]";
                }
            }
            this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Orders only this group. Ordering raises its own start, type 2 and completion events, and
        /// this handler adds a second type 2 afterwards.
        /// </summary>
        private void orderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            this.Ordering(index);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Moves a marker up one place inside an unordered group. It edits the tree, MarkerId and
        /// MarkerNames directly, without calling linkageMap. Grid columns stay as they are, because
        /// the group number does not change.
        /// </summary>
        private void upToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            int moveID = this.treeView1.SelectedNode.Parent.Nodes.IndexOf(this.treeView1.SelectedNode);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            if (moveID > 0)
            {
                TreeNode treenode = this.treeView1.SelectedNode;
                this.treeView1.Nodes[movegroup].Nodes.RemoveAt(moveID);
                this.treeView1.Nodes[movegroup].Nodes.Insert(moveID - 1, treenode);

                int mid = this.linkageMap.chromosomes[movegroup].MarkerId[moveID];
                this.linkageMap.chromosomes[movegroup].MarkerId.RemoveAt(moveID);
                this.linkageMap.chromosomes[movegroup].MarkerId.Insert(moveID - 1, mid);
                // Reverse over two items swaps the names at moveID - 1 and moveID, keeping
                // MarkerNames aligned with MarkerId. For example, ids [5,8,2] with names [a,b,c]
                // and moveID 2 become ids [5,2,8] and names [a,c,b].
                this.linkageMap.chromosomes[movegroup].MarkerNames.Reverse(moveID - 1, 2);
                this.isChangeGroup = true;
                this.outEventType = 2;
                this.outEventMessage = string.Empty;
                this.eventOut.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Down for a marker in an unordered group; the last child fails the bound check.
        /// </summary>
        private void downToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            int moveID = this.treeView1.SelectedNode.Parent.Nodes.IndexOf(this.treeView1.SelectedNode);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            if (moveID < this.treeView1.Nodes[movegroup].Nodes.Count - 1)
            {
                TreeNode treenode = this.treeView1.SelectedNode;
                this.treeView1.Nodes[movegroup].Nodes.RemoveAt(moveID);
                this.treeView1.Nodes[movegroup].Nodes.Insert(moveID + 1, treenode);

                int mid = this.linkageMap.chromosomes[movegroup].MarkerId[moveID];
                this.linkageMap.chromosomes[movegroup].MarkerId.RemoveAt(moveID);
                this.linkageMap.chromosomes[movegroup].MarkerId.Insert(moveID + 1, mid);
                // Reverse(moveID, 2) swaps the name at moveID with the next one, matching the id
                // that moved to moveID + 1.
                this.linkageMap.chromosomes[movegroup].MarkerNames.Reverse(moveID, 2);
                this.isChangeGroup = true;
                this.outEventType = 2;
                this.outEventMessage = string.Empty;
                this.eventOut.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Lists every treeView1 node by its Text, so both groups and ordered chromosomes are
        /// offered; the item index is the chromosome index.
        /// </summary>
        private void moveToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            this.moveToolStripMenuItem.DropDownItems.Clear();
            int num = this.treeView1.Nodes.Count;
            for (int j = 0; j < num; j++)
            {
                this.moveToolStripMenuItem.DropDownItems.Add(this.treeView1.Nodes[j].Text);
            }
        }

        /// <summary>
        /// Handles Move End to for a group marker: GroupMarkerMove gets the marker id, the chosen
        /// chromosome's 1-based number and option 3, the same option every Move End to handler
        /// passes.
        /// </summary>
        private void moveToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int moveID = Convert.ToInt32(this.treeView1.SelectedNode.Name);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            int targegroup = this.moveToolStripMenuItem.DropDownItems.IndexOf(e.ClickedItem);
            int id, target, option;
            id = moveID;
            target = targegroup + 1;
            option = 3;
            this.linkageMap.GroupMarkerMove(id, target, option);

            // The target node is rebuilt first, and the source only when it differs, since a
            // single rebuild covers both when they are the same.
            this.showChromosomeOne(targegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            if (movegroup != targegroup)
            {
                this.showChromosomeOne(movegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            }

            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Unlinks one marker of an unordered group by its position. It removes the marker from
        /// MarkerId and MarkerNames together, so the two lists stay paired, then appends its id to
        /// unlinkedMarkers.
        /// </summary>
        private void unlinkToolStripMenuItem4_Click(object sender, EventArgs e)
        {

            int moveID = this.treeView1.SelectedNode.Parent.Nodes.IndexOf(this.treeView1.SelectedNode);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            int mid = this.linkageMap.chromosomes[movegroup].MarkerId[moveID];
            this.linkageMap.chromosomes[movegroup].MarkerId.RemoveAt(moveID);
            this.linkageMap.chromosomes[movegroup].MarkerNames.RemoveAt(moveID);
            this.linkageMap.unlinkedMarkers.Add(mid);
            this.treeView1.Nodes[movegroup].Nodes.RemoveAt(moveID);


            // showChromosomeOne rebuilds the children from data, which also refreshes the [count]
            // in the group's text.
            this.showChromosomeOne(movegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Same as the marker Unlink above, but the id goes to delMarkers and the deleted root is
        /// rebuilt.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int moveID = this.treeView1.SelectedNode.Parent.Nodes.IndexOf(this.treeView1.SelectedNode);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            int mid = this.linkageMap.chromosomes[movegroup].MarkerId[moveID];
            this.linkageMap.chromosomes[movegroup].MarkerId.RemoveAt(moveID);
            this.linkageMap.chromosomes[movegroup].MarkerNames.RemoveAt(moveID);
            this.linkageMap.delMarkers.Add(mid);
            this.treeView1.Nodes[movegroup].Nodes.RemoveAt(moveID);


            this.showChromosomeOne(movegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Up for an ordered chromosome. Remove finds the ChrData by reference instead of by
        /// position. The relabelling below touches only entries still unordered, so ordered
        /// neighbours keep their ChrName text.
        /// </summary>
        private void upToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            if (index > 0)
            {
                ChrData chrdata = this.linkageMap.chromosomes[index];
                this.linkageMap.chromosomes.Remove(chrdata);
                this.linkageMap.chromosomes.Insert(index - 1, chrdata);

                TreeNode treenode = this.treeView1.SelectedNode;
                this.treeView1.Nodes.RemoveAt(index);
                this.treeView1.Nodes.Insert(index - 1, treenode);

                if (this.linkageMap.chromosomes[index - 1].Stepnum <= 1)
                {
                    this.treeView1.Nodes[index - 1].Name = "Group" + index.ToString();
                    this.treeView1.Nodes[index - 1].Text = this.treeView1.Nodes[index - 1].Name + "[" + this.treeView1.Nodes[index - 1].Nodes.Count + "]";
                }
                if (this.linkageMap.chromosomes[index].Stepnum <= 1)
                {
                    this.treeView1.Nodes[index].Name = "Group" + (index + 1).ToString();
                    this.treeView1.Nodes[index].Text = this.treeView1.Nodes[index].Name + "[" + this.treeView1.Nodes[index].Nodes.Count + "]";
                }

                this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
                this.isChangeGroup = true;
                this.outEventType = 2;
                this.outEventMessage = string.Empty;
                this.eventOut.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Down for an ordered chromosome, mirroring upToolStripMenuItem2_Click.
        /// </summary>
        private void downToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            if (index < this.treeView1.Nodes.Count - 1)
            {
                ChrData chrdata = this.linkageMap.chromosomes[index];
                this.linkageMap.chromosomes.Remove(chrdata);
                this.linkageMap.chromosomes.Insert(index + 1, chrdata);

                TreeNode treenode = this.treeView1.SelectedNode;
                this.treeView1.Nodes.RemoveAt(index);
                this.treeView1.Nodes.Insert(index + 1, treenode);

                if (this.linkageMap.chromosomes[index + 1].Stepnum <= 1)
                {
                    this.treeView1.Nodes[index + 1].Name = "Group" + (index + 2).ToString();
                    this.treeView1.Nodes[index + 1].Text = this.treeView1.Nodes[index + 1].Name + "[" + this.treeView1.Nodes[index + 1].Nodes.Count + "]";
                }
                if (this.linkageMap.chromosomes[index].Stepnum <= 1)
                {
                    this.treeView1.Nodes[index].Name = "Group" + (index + 1).ToString();
                    this.treeView1.Nodes[index].Text = this.treeView1.Nodes[index].Name + "[" + this.treeView1.Nodes[index].Nodes.Count + "]";
                }

                this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
                this.isChangeGroup = true;
                this.outEventType = 2;
                this.outEventMessage = string.Empty;
                this.eventOut.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// New Group from the chromosome menu; addNewGroup adds an unordered chromosome and sets
        /// genomeStatus back to 1.
        /// </summary>
        private void newChromosomeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            addNewGroup();
        }

        /// <summary>
        /// Unlinks a whole ordered chromosome the same way unlinkToolStripMenuItem2_Click does for
        /// a group.
        /// </summary>
        private void unlinkToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            ChrData chrdata = this.linkageMap.chromosomes[index];
            for (int i = 0; i < chrdata.MarkerId.Count; i++)
            {
                this.linkageMap.unlinkedMarkers.Add(chrdata.MarkerId[i]);
            }
            this.linkageMap.chromosomes.RemoveAt(index);
            this.treeView1.Nodes.RemoveAt(index);
            for (int i = 0; i < this.treeView1.Nodes.Count; i++)
            {
                if (this.linkageMap.chromosomes[i].Stepnum <= 1)
                {
                    this.treeView1.Nodes[i].Name = "Group" + (i + 1).ToString();
                    this.treeView1.Nodes[i].Text = "Group" + (i + 1).ToString() + "[" + this.treeView1.Nodes[i].Nodes.Count + "]";
                }
            }
            this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Deletes a whole ordered chromosome, sending its markers to delMarkers.
        /// </summary>
        private void deleteChromosomeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            ChrData chrdata = this.linkageMap.chromosomes[index];
            for (int i = 0; i < chrdata.MarkerId.Count; i++)
            {
                this.linkageMap.delMarkers.Add(chrdata.MarkerId[i]);
            }
            this.linkageMap.chromosomes.RemoveAt(index);
            this.treeView1.Nodes.RemoveAt(index);
            for (int i = 0; i < this.treeView1.Nodes.Count; i++)
            {
                if (this.linkageMap.chromosomes[i].Stepnum <= 1)
                {
                    this.treeView1.Nodes[i].Name = "Group" + (i + 1).ToString();
                    this.treeView1.Nodes[i].Text = "Group" + (i + 1).ToString() + "[" + this.treeView1.Nodes[i].Nodes.Count + "]";
                }
            }
            this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Reorders one chromosome. Type 4 is raised before Ordering starts, ahead of Ordering's
        /// own events.
        /// </summary>
        private void orderToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.outEventType = 4;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            this.Ordering(index);
        }

        /// <summary>
        /// Ripples one chromosome after raising type 4. Rippling skips the work when that
        /// chromosome's Stepnum is 1 or less, but still raises all its events.
        /// </summary>
        private void ripplingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.outEventType = 4;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            this.Rippling(index);
        }

        /// <summary>
        /// Starts in-place editing. treeView1_BeforeLabelEdit cancels it unless the node is a
        /// top-level node with a Tag, and treeView1_AfterLabelEdit stores the new ChrName.
        /// </summary>
        private void renameToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.treeView1.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// Reverses the marker order of the chosen chromosome in linkageMap, then rebuilds and
        /// expands its node.
        /// </summary>
        private void invertMarkersToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            this.linkageMap.GroupReverse(index);
            this.showChromosomeOne(index, ref this.linkageMap.chromosomes, ref this.treeView1, true);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Opens a plot window for the chromosome at the selected node's position, after copying
        /// the map's marker space type into it.
        /// </summary>
        private void linkageMapToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ChrData chrdata = this.linkageMap.chromosomes[this.treeView1.SelectedNode.Index];
            chrdata.SpaceType = this.linkageMap.mapFile.markerSpaceType;
            // An empty chromosome gets one placeholder entry (id 1, name NULL, distance 0), so the
            // plot receives non-empty, aligned lists. The Clear calls also empty MarkerNames and
            // Dis in case they held entries while MarkerId did not. The entry is added to the
            // ChrData stored in chromosomes itself.
            if (chrdata.MarkerId.Count == 0)
            {
                chrdata.MarkerId.Clear();
                chrdata.MarkerNames.Clear();
                chrdata.Dis.Clear();
                chrdata.MarkerId.Add(1);
                chrdata.MarkerNames.Add("NULL");
                chrdata.Dis.Add(0.0);
            }
            // Show is modeless, so several plots can be open while the control stays usable.
            FormPlotLinkageMap formPlot = new FormPlotLinkageMap(chrdata);
            formPlot.Show();
        }

        /// <summary>
        /// Split to Two: cuts an ordered chromosome at its largest gap into two parts named with a
        /// and b suffixes. Both parts inherit the original's Stepnum, space settings and Attribute.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode);
            // The count comes from the node's children, which the show methods build one per
            // MarkerNames entry. With one marker or none there is nothing to split.
            int markerCount = this.treeView1.Nodes[index].Nodes.Count;
            if (markerCount <= 1)
            {
                return;
            }
            ChrData source = this.linkageMap.chromosomes[index];
            List<double> intervals = this.linkageMap.GetInterval(source.Dis);
            double maxInterval = 0.0;
            int splitAt = 0;
            // Strict less-than keeps the first of several equal largest gaps. splitAt indexes
            // intervals and becomes the first marker of the second part. If no interval is above
            // 0, splitAt stays 0, the first part is empty and the second gets every marker.
            for (int i = 0; i < intervals.Count; i++)
            {
                if (maxInterval < intervals[i])
                {
                    maxInterval = intervals[i];
                    splitAt = i;
                }
            }

            ChrData first = new ChrData();
            first.ChrName = source.ChrName + "a";
            first.SpaceType = source.SpaceType;
            first.SpaceUnit = source.SpaceUnit;
            first.Stepnum = source.Stepnum;
            first.Attribute = source.Attribute;
            // Markers 0 to splitAt - 1 keep their ids, names and distances unchanged.
            for (int i = 0; i < splitAt; i++)
            {
                first.MarkerId.Add(source.MarkerId[i]);
                first.MarkerNames.Add(source.MarkerNames[i]);
                first.Dis.Add(source.Dis[i]);
            }

            ChrData second = new ChrData();
            second.ChrName = source.ChrName + "b";
            second.SpaceType = source.SpaceType;
            second.SpaceUnit = source.SpaceUnit;
            second.Stepnum = source.Stepnum;
            second.Attribute = source.Attribute;
            // Distances in the second part are rebased to its first marker. For example, with Dis
            // 0, 10, 15, 40, 45 and splitAt 3, the first part keeps 0, 10, 15 and the second gets
            // 40, 45 shifted to 0, 5. With marker space type 1 Dis holds intervals, so only the
            // first one becomes 0: intervals 0, 10, 3, 2 split at the 10 give 0 and 0, 3, 2.
            double offset = source.Dis[splitAt];
            // Runs up to markerCount, so MarkerId, MarkerNames and Dis must each hold at least
            // that many entries.
            for (int i = splitAt; i < markerCount; i++)
            {
                second.MarkerId.Add(source.MarkerId[i]);
                second.MarkerNames.Add(source.MarkerNames[i]);
                second.Dis.Add(source.Dis[i] - (i > splitAt && this.linkageMap.mapFile.markerSpaceType == 1 ? 0 : offset));
            }

            // The two parts replace the original in place, so every later chromosome moves down
            // one index. showChromosomes then rebuilds the whole tree with every node collapsed.
            this.linkageMap.chromosomes.RemoveAt(index);
            this.linkageMap.chromosomes.Insert(index, first);
            this.linkageMap.chromosomes.Insert(index + 1, second);
            this.showChromosomes(ref this.linkageMap.chromosomes, ref this.treeView1);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Up for a marker of an ordered chromosome: GroupMarkerMove with option 1 and the 1-based
        /// chromosome number. The first marker is left alone.
        /// </summary>
        private void upToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            int moveID = this.treeView1.SelectedNode.Parent.Nodes.IndexOf(this.treeView1.SelectedNode);
            if (moveID > 0)
            {
                int mid = this.linkageMap.chromosomes[movegroup].MarkerId[moveID];
                this.linkageMap.GroupMarkerMove(mid, movegroup + 1, 1);
                this.showChromosomeOne(movegroup, ref this.linkageMap.chromosomes, ref this.treeView1, true);
                this.isChangeGroup = true;
                this.outEventType = 2;
                this.outEventMessage = string.Empty;
                this.eventOut.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Down through GroupMarkerMove option 2; this bound check uses MarkerId.Count, not the
        /// node's child count.
        /// </summary>
        private void downToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            int moveID = this.treeView1.SelectedNode.Parent.Nodes.IndexOf(this.treeView1.SelectedNode);
            if (moveID < this.linkageMap.chromosomes[movegroup].MarkerId.Count - 1)
            {
                int mid = this.linkageMap.chromosomes[movegroup].MarkerId[moveID];
                this.linkageMap.GroupMarkerMove(mid, movegroup + 1, 2);
                this.showChromosomeOne(movegroup, ref this.linkageMap.chromosomes, ref this.treeView1, true);
                this.isChangeGroup = true;
                this.outEventType = 2;
                this.outEventMessage = string.Empty;
                this.eventOut.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Lists all chromosomes by node Text for the Move End to submenu of ordered markers.
        /// </summary>
        private void moveToToolStripMenuItem2_MouseEnter(object sender, EventArgs e)
        {
            this.moveToToolStripMenuItem2.DropDownItems.Clear();
            int num = this.treeView1.Nodes.Count;
            for (int j = 0; j < num; j++)
            {
                this.moveToToolStripMenuItem2.DropDownItems.Add(this.treeView1.Nodes[j].Text);
            }
        }

        /// <summary>
        /// Handles Move End to for an ordered marker, found by the id in its node Name: option 3
        /// toward the chosen chromosome's 1-based number, then both nodes and column 3 are
        /// refreshed.
        /// </summary>
        private void moveToToolStripMenuItem2_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int moveID = Convert.ToInt32(this.treeView1.SelectedNode.Name);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            int targegroup = this.moveToToolStripMenuItem2.DropDownItems.IndexOf(e.ClickedItem);
            this.linkageMap.GroupMarkerMove(moveID, targegroup + 1, 3);

            this.showChromosomeOne(targegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            if (movegroup != targegroup)
            {
                this.showChromosomeOne(movegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            }

            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Try targets only ordered chromosomes. Every node still gets an item so item index equals
        /// node index, but items for nodes without a Tag are hidden instead of skipped.
        /// </summary>
        private void tryToolStripMenuItem2_MouseEnter(object sender, EventArgs e)
        {
            this.tryToolStripMenuItem2.DropDownItems.Clear();
            int num = this.treeView1.Nodes.Count;
            for (int j = 0; j < num; j++)
            {
                this.tryToolStripMenuItem2.DropDownItems.Add(this.treeView1.Nodes[j].Text);
                if (this.treeView1.Nodes[j].Tag == null)
                {
                    this.tryToolStripMenuItem2.DropDownItems[j].Visible = false;
                }
            }
        }

        /// <summary>
        /// Try calls GroupMarkerMove with option 4 toward the chosen ordered chromosome, then
        /// refreshes the same nodes and grid column as Move End to.
        /// </summary>
        private void tryToolStripMenuItem2_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int moveID = Convert.ToInt32(this.treeView1.SelectedNode.Name);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            int targegroup = this.tryToolStripMenuItem2.DropDownItems.IndexOf(e.ClickedItem);
            this.linkageMap.GroupMarkerMove(moveID, targegroup + 1, 4);

            this.showChromosomeOne(targegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            if (movegroup != targegroup)
            {
                this.showChromosomeOne(movegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            }

            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Unlinks an ordered marker by passing chromosomes.Count + 1 as the target, one past the
        /// last chromosome number, then rebuilds the unlinked root.
        /// </summary>
        private void unlinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int moveID = this.treeView1.SelectedNode.Parent.Nodes.IndexOf(this.treeView1.SelectedNode);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            int mid = this.linkageMap.chromosomes[movegroup].MarkerId[moveID];
            this.linkageMap.GroupMarkerMove(mid, this.linkageMap.chromosomes.Count + 1, 3);

            this.showChromosomeOne(movegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Deletes an ordered marker by passing chromosomes.Count + 2 as the target; with 4
        /// chromosomes that is 6, while Unlink passes 5.
        /// </summary>
        private void deleteToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            int moveID = this.treeView1.SelectedNode.Parent.Nodes.IndexOf(this.treeView1.SelectedNode);
            int movegroup = this.treeView1.Nodes.IndexOf(this.treeView1.SelectedNode.Parent);
            int mid = this.linkageMap.chromosomes[movegroup].MarkerId[moveID];
            this.linkageMap.GroupMarkerMove(mid, this.linkageMap.chromosomes.Count + 2, 3);

            this.showChromosomeOne(movegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Lists every chromosome as a destination for an unlinked marker.
        /// </summary>
        private void linkToToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            this.linkToToolStripMenuItem.DropDownItems.Clear();
            int num = this.treeView1.Nodes.Count;
            for (int j = 0; j < num; j++)
            {
                this.linkToToolStripMenuItem.DropDownItems.Add(this.treeView1.Nodes[j].Text);
            }
        }

        /// <summary>
        /// Moves the unlinked marker selected in treeView2, whose node Name is its id, into the
        /// chosen chromosome with option 3. It then rebuilds that chromosome and the unlinked root.
        /// </summary>
        private void linkToToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int moveID = Convert.ToInt32(this.treeView2.SelectedNode.Name);
            int targegroup = this.linkToToolStripMenuItem.DropDownItems.IndexOf(e.ClickedItem);
            this.linkageMap.GroupMarkerMove(moveID, targegroup + 1, 3);

            this.showChromosomeOne(targegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Same hidden-item scheme as tryToolStripMenuItem2_MouseEnter, for unlinked markers.
        /// </summary>
        private void tryToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            this.tryToolStripMenuItem.DropDownItems.Clear();
            int num = this.treeView1.Nodes.Count;
            for (int j = 0; j < num; j++)
            {
                this.tryToolStripMenuItem.DropDownItems.Add(this.treeView1.Nodes[j].Text);
                if (this.treeView1.Nodes[j].Tag == null)
                {
                    this.tryToolStripMenuItem.DropDownItems[j].Visible = false;
                }
            }
        }

        /// <summary>
        /// Try for an unlinked marker: option 4 toward the chosen ordered chromosome.
        /// </summary>
        private void tryToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int moveID = Convert.ToInt32(this.treeView2.SelectedNode.Name);
            int targegroup = this.tryToolStripMenuItem.DropDownItems.IndexOf(e.ClickedItem);
            this.linkageMap.GroupMarkerMove(moveID, targegroup + 1, 4);

            this.showChromosomeOne(targegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Moves one unlinked marker to delMarkers by id. List.Remove takes only the first match,
        /// so a duplicated id keeps one copy in unlinkedMarkers.
        /// </summary>
        private void deleteToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            int markerID = Convert.ToInt32(this.treeView2.SelectedNode.Name);
            this.linkageMap.unlinkedMarkers.Remove(markerID);
            this.linkageMap.delMarkers.Add(markerID);

            this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
            this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Destinations for a deleted marker; every chromosome is listed.
        /// </summary>
        private void toolStripMenuItem2_MouseEnter(object sender, EventArgs e)
        {
            this.toolStripMenuItem2.DropDownItems.Clear();
            int num = this.treeView1.Nodes.Count;
            for (int j = 0; j < num; j++)
            {
                this.toolStripMenuItem2.DropDownItems.Add(this.treeView1.Nodes[j].Text);
            }
        }

        /// <summary>
        /// Restores a deleted marker into a chromosome with option 3. Only the deleted root is
        /// rebuilt, not the unlinked one.
        /// </summary>
        private void toolStripMenuItem2_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int moveID = Convert.ToInt32(this.treeView2.SelectedNode.Name);
            int targegroup = this.toolStripMenuItem2.DropDownItems.IndexOf(e.ClickedItem);
            this.linkageMap.GroupMarkerMove(moveID, targegroup + 1, 3);

            this.showChromosomeOne(targegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Try targets for a deleted marker, hiding unordered chromosomes while keeping item index
        /// equal to node index.
        /// </summary>
        private void toolStripMenuItem3_MouseEnter(object sender, EventArgs e)
        {
            this.toolStripMenuItem3.DropDownItems.Clear();
            int num = this.treeView1.Nodes.Count;
            for (int j = 0; j < num; j++)
            {
                this.toolStripMenuItem3.DropDownItems.Add(this.treeView1.Nodes[j].Text);
                if (this.treeView1.Nodes[j].Tag == null)
                {
                    this.toolStripMenuItem3.DropDownItems[j].Visible = false;
                }
            }
        }

        /// <summary>
        /// Try for a deleted marker, with option 4.
        /// </summary>
        private void toolStripMenuItem3_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int moveID = Convert.ToInt32(this.treeView2.SelectedNode.Name);
            int targegroup = this.toolStripMenuItem3.DropDownItems.IndexOf(e.ClickedItem);
            this.linkageMap.GroupMarkerMove(moveID, targegroup + 1, 4);

            this.showChromosomeOne(targegroup, ref this.linkageMap.chromosomes, ref treeView1, true);
            this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Returns a deleted marker to the end of unlinkedMarkers and rebuilds both treeView2
        /// roots.
        /// </summary>
        private void unlinkToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            int markerID = Convert.ToInt32(this.treeView2.SelectedNode.Name);
            this.linkageMap.unlinkedMarkers.Add(markerID);
            this.linkageMap.delMarkers.Remove(markerID);

            this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
            this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }
        #endregion Private Methods

        #region Public Constructors

        private ContextMenuStrip contextMenuStripChromosome;
        private ContextMenuStrip contextMenuStripAnchor;
        private ContextMenuStrip contextMenuStripAnchorMarker;
        private ContextMenuStrip contextMenuStripDataTable;
        private ToolStripMenuItem upToolStripMenuItem;
        private ToolStripMenuItem downToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem newGroupToolStripMenuItem;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem moveToolStripMenuItem;
        private ToolStripMenuItem newGroupToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem upToolStripMenuItem1;
        private ToolStripMenuItem downToolStripMenuItem1;
        private ToolStripMenuItem orderToolStripMenuItem;
        private ToolStripMenuItem upToolStripMenuItem2;
        private ToolStripMenuItem downToolStripMenuItem2;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem orderToolStripMenuItem1;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem upToolStripMenuItem3;
        private ToolStripMenuItem downToolStripMenuItem3;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem renameToolStripMenuItem1;
        private ToolStripMenuItem invertMarkersToolStripMenuItem1;
        private ToolStripMenuItem linkageMapToolStripMenuItem1;
        private ToolStripMenuItem upToolStripMenuItem4;
        private ToolStripMenuItem downToolStripMenuItem4;
        private ToolStripMenuItem newGroupToolStripMenuItem2;
        private ToolStripMenuItem deleteGroupToolStripMenuItem;
        private ToolStripMenuItem moveToToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ToolStripMenuItem moveToToolStripMenuItem1;
        /// <summary>
        /// Lower tree; its two roots are fixed, and only their children are rebuilt.
        /// </summary>
        private TreeView treeView2;
        private ContextMenuStrip contextMenuStripUnlinkedMarkers;
        private ToolStripMenuItem linkToToolStripMenuItem;
        private ContextMenuStrip contextMenuStripChrMarker;
        private ToolStripMenuItem ripplingToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem newChromosomeToolStripMenuItem;
        private ToolStripMenuItem deleteChromosomeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem moveToToolStripMenuItem2;
        private ToolStripMenuItem deleteToolStripMenuItem2;
        private ToolStripMenuItem tryToolStripMenuItem;
        private ToolStripMenuItem tryToolStripMenuItem1;
        private ToolStripMenuItem tryToolStripMenuItem2;
        /// <summary>
        /// Attached only to the UnlinkedMarkers root; its single item deletes every unlinked
        /// marker.
        /// </summary>
        private ContextMenuStrip contextMenuStripDel;
        private ToolStripMenuItem deleteToolStripMenuItem3;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem unlinkToolStripMenuItem;
        private ToolStripMenuItem unlinkToolStripMenuItem1;
        private ToolStripMenuItem unlinkToolStripMenuItem2;
        private ToolStripMenuItem unlinkToolStripMenuItem4;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem deleteToolStripMenuItem4;
        private ContextMenuStrip contextMenuStripDeletedMarkers;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem unlinkToolStripMenuItem3;

        /// <summary>
        /// Nested parameterless delegate. Inside this class the plain name EventHandler means this
        /// delegate, so the wiring in InitializeComponent must spell out System.EventHandler to get
        /// the standard one.
        /// </summary>
        public delegate void EventHandler();
        #endregion Public Constructors
        /// <summary>
        /// Caption for the warning boxes, read from application settings when the control is
        /// created.
        /// </summary>
        private string appName = PELVAZO.Properties.Settings.Default.APP_name;
        /// <summary>
        /// Label text for the ShowformWait window.
        /// </summary>
        private string messageWait = string.Empty;
        /// <summary>
        /// ItemDrag is wired here, after InitializeComponent. A fresh PLMLinkage starts in anchor
        /// mode with no grid row picked.
        /// </summary>
        public PLMControlFile()
        {
            InitializeComponent();
            this.treeView1.ItemDrag += new ItemDragEventHandler(this.treeView1_ItemDrag);
            this.linkageMap = new PLMLinkage();
            this.genomeStatus = 0;
            this.isChangeAnchor = false;
            this.isChangeGroup = false;
            this.dataNumRow = -1;
        }
        #region Public Methods
        /// <summary>
        /// Accepts only a PLMFile; anything else makes the cast throw InvalidCastException.
        /// GetStatus then loads all state and views from that file.
        /// </summary>
        public override void Setdata(FileBase data)
        {
            this.linkageMap.mapFile = (PLMFile)data;
            this.GetStatus();
        }

        /// <summary>
        /// Returns the same PLMFile instance that Setdata stored.
        /// </summary>
        public override FileBase Getdata()
        {
            return this.linkageMap.mapFile;
        }

        /// <summary>
        /// Resets to anchor mode and reloads from the files through GetStatus. Both change flags
        /// are cleared without saving, so edits not yet written by SaveState are dropped.
        /// </summary>
        public override void RefreshData()
        {
            this.genomeStatus = 0;
            this.isChangeAnchor = false;
            this.isChangeGroup = false;
            this.dataNumRow = -1;
            this.linkageMap.ClearData();
            this.GetStatus();
        }

        /// <summary>
        /// Stores the parameters; Output reads their isLODmatrix, isRecombination, isDistancematrix
        /// and isInputFiles flags.
        /// </summary>
        public override void SetPar(ParBase parBase)
        {
            this.linkageMap.mapPar = (PLMPar)parBase;
        }

        /// <summary>
        /// Runs the one step named by runType; an unrecognised name does nothing. Order and Ripple
        /// pass -1, meaning all chromosomes, and need genomeStatus of at least 1.
        /// </summary>
        public override void RunningData(string runType)
        {
            try
            {
                switch (runType)
                {
                    case "Group":
                        // Grouping is allowed from any non-negative status, including on a map
                        // that is already ordered.
                        if (this.genomeStatus >= 0)
                        {
                            this.Grouping();
                        }
                        break;
                    case "Order":
                        if (this.genomeStatus >= 1)
                        {
                            this.Ordering(-1);
                        }
                        break;
                    case "Ripple":
                        if (this.genomeStatus >= 1)
                        {
                            this.Rippling(-1);
                        }
                        break;
                    case "Output"://判断是否已经Ordering
                        if (this.isOrdered())
                        {
                            this.Output();
                        }
                        else
                        {
                            // A type 1 message refuses output while no chromosome exists or any
                            // has Stepnum 1 or less.
                            this.outEventType = 1;
                            this.outEventMessage = "Output file fail.Please order all groups!";
                            this.eventOut.Invoke(this, new EventArgs());
                        }
                        break;
                }
            }
            catch
            {
                // Any exception from the chosen step ends here: a generic type 1 message goes out
                // with outEventIsRunning set back to false, and the same text is appended to the
                // log.
                this.outEventType = 1;
                this.outEventMessage = "PLM error!";
                this.outEventIsRunning = false;
                this.eventOut.Invoke(this, new EventArgs());
                this.AddLogFileMessage(this.outEventMessage);
                return;
            }
        }
        /// <summary>
        /// Shows a modal, topmost wait window labelled with messageWait; ShowDialog blocks the
        /// calling thread until the window closes.
        /// </summary>
        private void ShowformWait()
        {
            FormWait formWait = new FormWait();
            formWait.label1.Text = messageWait;
            formWait.TopMost = true;
            formWait.ShowDialog();
        }
        /// <summary>
        /// Writes anchors, then groups, and each writer checks its own flag. SaveAnchor reports
        /// errors in a message box, while exceptions from SaveGroup reach the caller. Neither
        /// writer clears its flag.
        /// </summary>
        public override void SaveState()
        {
            this.SaveAnchor();
            this.SaveGroup();
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        public override void CloseFile()
        {
            this.linkageMap.CloseDll();
        }
        #endregion Public Methods

        /// <summary>
        /// True when at least one top-level node carries a Tag, which the show methods set only for
        /// chromosomes with Stepnum above 1. It reads the tree, not the data, and gives false when
        /// there are no chromosomes.
        /// </summary>
        public bool isOrderOne()
        {
            if (this.linkageMap.chromosomes.Count == 0)
            {
                return false;
            }
            bool isorderone = false;
            for (int i = 0; i < this.treeView1.Nodes.Count; i++)
            {
                if (this.treeView1.Nodes[i].Tag != null)
                {
                    isorderone = true;
                }
            }
            return isorderone;
        }

        /// <summary>
        /// True only when chromosomes is non-empty and every entry has Stepnum above 1; for
        /// example, Stepnums 2, 3, 1 give false.
        /// </summary>
        public bool isOrdered()
        {
            if (this.linkageMap.chromosomes.Count == 0)
            {
                return false;
            }
            bool isordered = true;
            for (int i = 0; i < this.linkageMap.chromosomes.Count; i++)
            {
                if (this.linkageMap.chromosomes[i].Stepnum <= 1)
                {
                    isordered = false;
                }
            }
            return isordered;
        }
        #region private

        /// <summary>
        /// Loads everything for the current mapFile. It first sets up anchor mode from the grid and
        /// the anchor file. If the group file then reads back, it switches to chromosome mode with
        /// groups, unlinked and deleted markers, and the saved expand states.
        /// </summary>
        private void GetStatus()
        {
            this.linkageMap.GetData();
            // Anchor mode is the default; a successful ReadFileGroup below overwrites genomeStatus
            // with the smallest Stepnum it read.
            this.genomeStatus = 0;
            // The lower tree stays hidden until groups exist.
            splitContainer2.Panel2Collapsed = true;
            this.groupBox2.Text = "Anchor";
            // Grid rows come from mapFile; the show methods below only fill columns 2 and 3 and
            // the row colours.
            this.linkageMap.mapFile.GetGridView(ref this.dataGridView1);
            this.ReadFileAnchor();
            this.showALLMarkerTypeanchor(this.linkageMap.mapFile.markerNames, this.linkageMap.anchorID, ref this.dataGridView1);
            this.showAnchors(this.linkageMap.mapFile.markerNames, this.linkageMap.anchorID, ref this.treeView1);
            List<bool> isexpand = new List<bool>();
            bool isexpandUnlmarker = false;
            bool isexpandDelmarker = false;
            bool geted = this.ReadFileGroup(ref isexpand, ref isexpandUnlmarker, ref isexpandDelmarker);
            if (geted)
            {
                splitContainer2.Panel2Collapsed = false;
                this.groupBox2.Text = "Chromosome";
                this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
                // showChromosomes clears treeView1 and rebuilds it, replacing what showGroups just
                // built.
                this.showGroups(this.linkageMap.chromosomes, ref this.treeView1);
                this.showChromosomes(ref this.linkageMap.chromosomes, ref this.treeView1);
                // isexpand holds one entry per group row read, in chromosome order, so entry i
                // belongs to treeView1.Nodes[i].
                for (int i = 0; i < isexpand.Count; i++)
                {
                    if (isexpand[i])
                    {
                        this.treeView1.Nodes[i].Expand();
                    }
                }
                // showUnlinkedMarkers and showDelMarkers already expand both roots, so the saved
                // flags below can only expand them again, never collapse them.
                this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
                this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
                if (this.treeView2.Nodes.Count > 0)
                {
                    if (isexpandUnlmarker)
                    {
                        this.treeView2.Nodes[0].Expand();
                    }
                    if (isexpandDelmarker)
                    {
                        this.treeView2.Nodes[1].Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Runs linkageMap.Group, which may change genomeStatus through the ref, then rebuilds
        /// every view from the new chromosomes and switches the panel to chromosome mode.
        /// </summary>
        private void Grouping()
        {
            // Event order for long steps: a type 1 start message with outEventIsRunning true, type
            // 2 after the data changes, then a type 1 completion with outEventIsRunning false.
            // Every type 1 message is also logged.
            this.outEventType = 1;
            this.outEventMessage = "Start Grouping...";
            this.outEventIsRunning = true;
            this.eventOut.Invoke(this, new EventArgs());
            this.AddLogFileMessage(this.outEventMessage);
            this.linkageMap.Group(ref this.genomeStatus);

            // showGroups labels every new entry GroupN by position with the group menus, whatever
            // Stepnum Group produced.
            this.showGroups(this.linkageMap.chromosomes, ref this.treeView1);
            this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
            this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
            this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
            // Set to 1 after grouping, whatever value the ref call left.
            this.genomeStatus = 1;
            splitContainer2.Panel2Collapsed = false;
            this.groupBox2.Text = "Chromosome";
            this.isChangeGroup = true;
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
            this.outEventType = 1;
            this.outEventMessage = "Grouping completed!";
            this.outEventIsRunning = false;
            this.eventOut.Invoke(this, new EventArgs());
            this.AddLogFileMessage(this.outEventMessage);
        }

        /// <summary>
        /// A num below 0 orders every chromosome; otherwise only chromosome num is ordered. In the
        /// single case genomeStatus becomes 2 only when that order completes the map, and otherwise
        /// stays as it was.
        /// </summary>
        private void Ordering(int num)
        {
            this.outEventType = 1;
            this.outEventMessage = "Start Ordering...";
            this.outEventIsRunning = true;
            this.eventOut.Invoke(this, new EventArgs());
            this.AddLogFileMessage(this.outEventMessage);
            if (num < 0)
            {
                // CheckGroup runs first, so empty chromosomes and their nodes are gone before
                // OrderAll updates genomeStatus through the ref.
                this.CheckGroup();
                this.linkageMap.OrderAll(ref this.genomeStatus);
                // The whole tree is rebuilt, because any chromosome may now be drawn as ordered.
                this.showChromosomes(ref this.linkageMap.chromosomes, ref this.treeView1);
            }
            else
            {
                this.linkageMap.Order(num);
                if (this.isOrdered())
                {
                    this.genomeStatus = 2;
                }
                // Only the ordered chromosome's node is rebuilt and expanded; it gets a Tag if its
                // Stepnum is now above 1.
                this.showChromosomeOne(num, ref this.linkageMap.chromosomes, ref this.treeView1, true);
            }
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
            this.outEventType = 1;
            this.outEventMessage = "Ordering completed!";
            this.outEventIsRunning = false;
            this.eventOut.Invoke(this, new EventArgs());
            this.AddLogFileMessage(this.outEventMessage);
        }

        /// <summary>
        /// Ripples all chromosomes, after dropping empty ones, when num is below 0. A single
        /// chromosome is rippled only if already ordered; otherwise nothing changes, but all the
        /// events are still raised.
        /// </summary>
        private void Rippling(int num)
        {
            this.outEventType = 1;
            this.outEventMessage = "Start Rippling...";
            this.outEventIsRunning = true;
            this.eventOut.Invoke(this, new EventArgs());
            this.AddLogFileMessage(this.outEventMessage);
            if (num < 0)
            {
                this.CheckGroup();
                this.linkageMap.RipplingAll(ref this.genomeStatus);
                this.showChromosomes(ref this.linkageMap.chromosomes, ref this.treeView1);
            }
            else
            {
                if (this.linkageMap.chromosomes[num].Stepnum > 1)
                {
                    this.linkageMap.Rippling(num);
                    this.showChromosomeOne(num, ref this.linkageMap.chromosomes, ref this.treeView1, true);
                }
            }
            this.isChangeGroup = true;
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
            this.outEventType = 1;
            this.outEventMessage = "Rippling completed!";
            this.outEventIsRunning = false;
            this.eventOut.Invoke(this, new EventArgs());
            this.AddLogFileMessage(this.outEventMessage);
        }

        /// <summary>
        /// Makes sure both output folders exist, raises type 5, and lets linkageMap.Output write
        /// its files. Each expected file is then moved into the results folder by AddOutPutFile:
        /// the four fixed suffixes first, then the optional ones switched on in mapPar.
        /// </summary>
        private void Output()
        {
            this.outEventType = 1;
            this.outEventMessage = "Start output file!";
            this.outEventIsRunning = true;
            this.eventOut.Invoke(this, new EventArgs());
            this.AddLogFileMessage(this.outEventMessage);

            if (!Directory.Exists(linkageMap.mapFile.folderFile))
            {
                Directory.CreateDirectory(linkageMap.mapFile.folderFile);
            }
            if (!Directory.Exists(linkageMap.mapFile.inputFileResultsPathAbs))
            {
                Directory.CreateDirectory(linkageMap.mapFile.inputFileResultsPathAbs);
            }
            this.outEventType = 5;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
            this.linkageMap.Output();
            this.AddOutPutFile("sum");
            this.AddOutPutFile("mtp");
            this.AddOutPutFile("err");
            this.AddOutPutFile("EC");
            if (this.linkageMap.mapPar.isLODmatrix)
            {
                this.AddOutPutFile("lod");
            }
            if (this.linkageMap.mapPar.isRecombination)
            {
                this.AddOutPutFile("rec");
            }

            if (this.linkageMap.mapPar.isDistancematrix)
            {
                this.AddOutPutFile("dis");
            }
            if (this.linkageMap.mapPar.isInputFiles)
            {
                this.AddOutPutFile("plq");
            }
            this.outEventType = 2;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
            this.outEventType = 1;
            this.outEventMessage = "End output file!";
            this.outEventIsRunning = false;
            this.eventOut.Invoke(this, new EventArgs());
            this.AddLogFileMessage(this.outEventMessage);
        }

        /// <summary>
        /// Appends one line per call to the log file, opening and closing it each time so the file
        /// is not held open between messages. The line is the local time, @, the file name, a colon
        /// and the message, written in the system default encoding.
        /// </summary>
        private void AddLogFileMessage(string message)
        {
            StreamWriter sw = new StreamWriter(linkageMap.mapFile.inputFileLOGPathAbs, true, Encoding.Default);
            sw.WriteLine(DateTime.Now.ToString() + "@" + linkageMap.mapFile.fileName + ":" + message);
            sw.Close();
            sw.Dispose();
            sw = null;
        }

        /// <summary>
        /// Removes chromosomes that have no markers, together with the tree node at the same index.
        /// Stepping i back after a removal re-examines the entry that slid into its place: counts
        /// 3, 0, 0, 2 remove index 1 twice and leave 3, 2.
        /// </summary>
        private void CheckGroup()
        {
            for (int i = 0; i < this.linkageMap.chromosomes.Count; i++)
            {
                ChrData chrdata = this.linkageMap.chromosomes[i];
                if (chrdata.MarkerId.Count == 0)
                {
                    this.linkageMap.chromosomes.Remove(chrdata);
                    this.treeView1.Nodes.RemoveAt(i);
                    i = i - 1;
                }
            }
        }

        /// <summary>
        /// Builds the output name from the map file's base name: type sum gives name.sum, while EC
        /// gives nameEC.plm. The file moves from folderFile to the results folder, and an older
        /// copy there is deleted first because File.Move fails when the destination exists.
        /// </summary>
        private void AddOutPutFile(string type)
        {
            string fileName = Path.GetFileNameWithoutExtension(linkageMap.mapFile.filePath) + "." + type;
            if (type == "EC")
            {
                fileName = Path.GetFileNameWithoutExtension(linkageMap.mapFile.filePath) + type + ".plm";
            }
            string sourcePath = Path.Combine(linkageMap.mapFile.folderFile, fileName);
            string copyoutfile = Path.Combine(linkageMap.mapFile.inputFileResultsPathAbs, fileName);
            if (!Directory.Exists(linkageMap.mapFile.inputFileResultsPathAbs))
            {
                Directory.CreateDirectory(linkageMap.mapFile.inputFileResultsPathAbs);
            }
            if (File.Exists(sourcePath))
            {
                if (File.Exists(copyoutfile))
                {
                    File.Delete(copyoutfile);
                }
                File.Move(sourcePath, copyoutfile);
                if (File.Exists(sourcePath))
                {
                    File.Delete(sourcePath);
                }
            }
            // The type 3 event names the file even when no source file was found to move.
            this.outEventFileName = fileName;
            this.outEventType = 3;
            this.outEventMessage = string.Empty;
            this.eventOut.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Rewrites the anchor file with one line per marker, in markerNames order: the name padded
        /// to 35 characters, then the value GetAnchorInt gives that marker. ReadFileAnchor reads
        /// that value back as the second whitespace-separated field.
        /// </summary>
        private void SaveAnchor()
        {
            try
            {
                // A failure while writing anchors is shown, and the flag stays set.
                if (this.isChangeAnchor)
                {
                    if (File.Exists(linkageMap.mapFile.targetFileAnchorPathAbs))
                    {
                        File.Delete(linkageMap.mapFile.targetFileAnchorPathAbs);
                    }
                    // anchorlist is indexed by marker position and must hold at least
                    // markerNames.Count entries.
                    List<int> anchorlist = this.linkageMap.GetAnchorInt(this.linkageMap.anchorID, this.linkageMap.mapFile.markerNames.Count);
                    StreamWriter sw = new StreamWriter(this.linkageMap.mapFile.targetFileAnchorPathAbs, false, Encoding.Default);
                    for (int i = 0; i < this.linkageMap.mapFile.markerNames.Count; i++)
                    {
                        // For example, marker M7 with value 2 gives M7, 33 spaces, then 2.
                        sw.WriteLine(this.linkageMap.mapFile.markerNames[i].PadRight(35, ' ') + anchorlist[i].ToString());
                    }
                    sw.Close();
                    sw.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Anchors not saved: " + ex.Message, this.appName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Rewrites the group file in two sections. &lt;Group&gt; has one row per chromosome, then
        /// an unlinked row and a deleted row; &lt;Marker&gt; has one row per marker. ReadFileGroup
        /// relies on the unlinked and deleted rows being the last two lines before &lt;/Group&gt;.
        /// </summary>
        private void SaveGroup()
        {
            if (this.isChangeGroup)
            {
                if (File.Exists(linkageMap.mapFile.targetFileGroupPathAbs))
                {
                    File.Delete(linkageMap.mapFile.targetFileGroupPathAbs);
                }
                StreamWriter sw = new StreamWriter(this.linkageMap.mapFile.targetFileGroupPathAbs, false, Encoding.Default);
                sw.WriteLine("<" + "Group" + ">");
                for (int i = 0; i < this.linkageMap.chromosomes.Count; i++)
                {
                    int showstep = 0;
                    // The expanded state comes from the tree node at the same index, which is why
                    // expanding or collapsing marks groups as changed.
                    if (this.treeView1.Nodes[i].IsExpanded)
                    {
                        showstep = 1;
                    }
                    // Columns are the 1-based group number, Stepnum and the expanded flag (12 wide
                    // each), the name (20 wide), the marker count (12 wide), four spaces and
                    // Attribute. For example, expanded chromosome 1 named Chromosome1 with Stepnum
                    // 2 and 25 markers writes 1, 2, 1, Chromosome1, 25, then its Attribute.
                    sw.WriteLine((i + 1).ToString().PadLeft(12) +
                                this.linkageMap.chromosomes[i].Stepnum.ToString().PadLeft(12) +
                                showstep.ToString().PadLeft(12) +
                                this.linkageMap.chromosomes[i].ChrName.PadLeft(20) +
                                this.linkageMap.chromosomes[i].MarkerId.Count.ToString().PadLeft(12) +
                                "    " + this.linkageMap.chromosomes[i].Attribute);
                }
                int showstepu = 0, unlcout = 0;
                string unlname = string.Empty;

                if (this.treeView2.Nodes.Count > 0)
                {
                    if (this.treeView2.Nodes[0].IsExpanded)
                    {
                        showstepu = 1;
                    }
                    unlcout = this.treeView2.Nodes[0].Nodes.Count;
                    unlname = this.treeView2.Nodes[0].Name;
                }
                // Unlinked row: group 0, Stepnum 0, the root's expand flag, its Name and child
                // count, and null in the attribute column.
                sw.WriteLine(0.ToString().PadLeft(12) +
                            0.ToString().PadLeft(12) +
                            showstepu.ToString().PadLeft(12) +
                            unlname.PadLeft(20) +
                            unlcout.ToString().PadLeft(12) + "    null");
                int showstepd = 0, delcout = 0;
                string delname = string.Empty;

                if (this.treeView2.Nodes.Count > 0)
                {
                    if (this.treeView2.Nodes[1].IsExpanded)
                    {
                        showstepd = 1;
                    }
                    delcout = this.treeView2.Nodes[1].Nodes.Count;
                    delname = this.treeView2.Nodes[1].Name;
                }
                // Deleted row: group 0 but Stepnum -1, which tells it apart from the unlinked row.
                sw.WriteLine(0.ToString().PadLeft(12) +
                            (-1).ToString().PadLeft(12) +
                            showstepd.ToString().PadLeft(12) +
                            delname.PadLeft(20) +
                            delcout.ToString().PadLeft(12) + "    null");

                sw.WriteLine("</Group>");
                sw.WriteLine("<" + "Marker" + ">");
                for (int i = 0; i < this.linkageMap.chromosomes.Count; i++)
                {
                    for (int j = 0; j < this.linkageMap.chromosomes[i].MarkerId.Count; j++)
                    {
                        // ReadFileGroup fills Dis only for Stepnum above 1, so unordered groups
                        // write distance 0 here.
                        if (this.linkageMap.chromosomes[i].Stepnum <= 1)
                        {
                            sw.WriteLine((i + 1).ToString().PadLeft(12) +
                            this.linkageMap.chromosomes[i].MarkerId[j].ToString().PadLeft(12) +
                            0.ToString().PadLeft(20));
                        }
                        else
                        {
                            sw.WriteLine((i + 1).ToString().PadLeft(12) +
                            this.linkageMap.chromosomes[i].MarkerId[j].ToString().PadLeft(12) +
                            this.linkageMap.chromosomes[i].Dis[j].ToString().PadLeft(20));
                        }
                    }
                }
                // Unlinked markers carry group number 0 and deleted markers -1; ReadFileGroup
                // sorts marker rows by that sign.
                for (int i = 0; i < this.linkageMap.unlinkedMarkers.Count; i++)
                {
                    sw.WriteLine(0.ToString().PadLeft(12) +
                        this.linkageMap.unlinkedMarkers[i].ToString().PadLeft(12) +
                        0.ToString().PadLeft(20));
                }
                for (int i = 0; i < this.linkageMap.delMarkers.Count; i++)
                {
                    sw.WriteLine((-1).ToString().PadLeft(12) +
                        this.linkageMap.delMarkers[i].ToString().PadLeft(12) +
                        0.ToString().PadLeft(20));
                }
                sw.WriteLine("</Marker>");
                sw.Close();
                sw.Dispose();
            }
        }

        /// <summary>
        /// Reads the second whitespace-separated field of each non-blank line as an anchor value.
        /// The result replaces anchorID only if it has exactly one entry per element of
        /// mapFile.anchor; otherwise anchorID is left unchanged.
        /// </summary>
        private void ReadFileAnchor()
        {
            if (File.Exists(linkageMap.mapFile.targetFileAnchorPathAbs))
            {
                List<int> anchor = new List<int>();
                string[] lines = File.ReadAllLines(linkageMap.mapFile.targetFileAnchorPathAbs);
                for (int h = 0; h < lines.Length; h++)
                {
                    if (lines[h].Trim() != string.Empty)
                    {
                        char[] separator = { ' ', '\t', '\r', '\n' };
                        string[] items = lines[h].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        if (items.Length >= 2)
                        {
                            // A non-numeric second field makes Convert throw out of
                            // ReadFileAnchor.
                            anchor.Add(Convert.ToInt32(items[1]));
                        }
                    }
                }
                if (anchor.Count == this.linkageMap.mapFile.anchor.Length)
                {
                    this.linkageMap.anchorID.Clear();
                    this.linkageMap.anchorID = this.linkageMap.GetAnchorList(anchor);
                }
            }
        }

        /// <summary>
        /// Rebuilds chromosomes, unlinkedMarkers and delMarkers from the group file and returns
        /// true. It returns false when the file is absent or when any parse step throws. Section
        /// borders are found by line index first, then each section is parsed.
        /// </summary>
        private bool ReadFileGroup(ref List<bool> isexpand, ref bool isexpandU, ref bool isexpandD)
        {
            if (File.Exists(linkageMap.mapFile.targetFileGroupPathAbs))
            {
                try
                {
                    this.linkageMap.chromosomes.Clear();
                    this.linkageMap.unlinkedMarkers.Clear();
                    this.linkageMap.delMarkers.Clear();
                    isexpand.Clear();
                    // Starts at 3 and drops to the smallest Stepnum among the group rows, which
                    // becomes genomeStatus. Rows with Stepnum 1 and 2 give 1; with no group rows
                    // it stays 3.
                    int mingroup = 3;
                    string[] lines = File.ReadAllLines(linkageMap.mapFile.targetFileGroupPathAbs);
                    int gs = 0, ge = 0, ms = 0, me = 0;
                    // Records the last line index of each tag; a tag that never appears leaves its
                    // index at 0.
                    for (int k = 0; k < lines.Length; k++)
                    {
                        string item = lines[k].Trim();
                        if (item != string.Empty)
                        {
                            if (item == "<Group>")
                            {
                                gs = k;
                            }
                            if (item == "</Group>")
                            {
                                ge = k;
                            }
                            if (item == "<Marker>")
                            {
                                ms = k;
                            }
                            if (item == "</Marker>")
                            {
                                me = k;
                            }
                        }
                    }
                    // Starts at the <Group> line itself, which splits into one field and is
                    // skipped. It stops before the last two rows, which hold the unlinked and
                    // deleted entries.
                    for (int i = gs; i < ge - 2; i++)
                    {
                        string item = lines[i].Trim();
                        if (item != string.Empty)
                        {
                            char[] separator = { ' ', '\t', '\r', '\n' };
                            string[] items = item.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                            if (items.Length >= 5)
                            {
                                ChrData chrdata = new ChrData();
                                // Convert.ToInt16 limits Stepnum and the expand flag to
                                // -32768..32767; values outside that range throw into the catch.
                                chrdata.Stepnum = Convert.ToInt16(items[1]);
                                if (chrdata.Stepnum < mingroup)
                                {
                                    mingroup = chrdata.Stepnum;
                                }
                                // Because the line is split on whitespace, only the first token of
                                // the name and of the attribute is kept.
                                chrdata.ChrName = items[3];
                                if (items.Length >= 6)
                                {
                                    chrdata.Attribute = items[5];
                                }
                                this.linkageMap.chromosomes.Add(chrdata);
                                if (Convert.ToInt16(items[2]) == 1)
                                {
                                    isexpand.Add(true);
                                }
                                else
                                {
                                    isexpand.Add(false);
                                }
                            }
                        }
                    }
                    this.genomeStatus = mingroup;
                    // ge - 2 is the unlinked row; only its expand flag in the third field is used.
                    string fg = lines[ge - 2].Trim();
                    if (fg != string.Empty)
                    {
                        char[] separator = { ' ', '\t', '\r', '\n' };
                        string[] items = fg.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        if (items.Length >= 5)
                        {
                            if (Convert.ToInt16(items[2]) == 1)
                            {
                                isexpandU = true;
                            }
                            else
                            {
                                isexpandU = false;
                            }
                        }
                    }
                    // ge - 1 is the deleted row, read the same way.
                    string fd = lines[ge - 1].Trim();
                    if (fd != string.Empty)
                    {
                        char[] separator = { ' ', '\t', '\r', '\n' };
                        string[] items = fd.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        if (items.Length >= 5)
                        {
                            if (Convert.ToInt16(items[2]) == 1)
                            {
                                isexpandD = true;
                            }
                            else
                            {
                                isexpandD = false;
                            }
                        }
                    }
                    // Marker rows hold the group number, the 1-based marker id and the distance.
                    // The <Marker> line has one field and is skipped.
                    for (int j = ms; j < me; j++)
                    {
                        string item = lines[j].Trim();
                        if (item != string.Empty)
                        {
                            char[] separator = { ' ', '\t', '\r', '\n' };
                            string[] items = item.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                            if (items.Length >= 2)
                            {
                                // Marker ids also go through Int16, so ids above 32767 throw into
                                // the catch.
                                int gnum = Convert.ToInt16(items[0]);
                                int marknum = Convert.ToInt16(items[1]);
                                double dis = Convert.ToDouble(items[2]);
                                string markname = this.linkageMap.mapFile.markerNames[marknum - 1];
                                // Positive group numbers are 1-based chromosome indexes; 0 means
                                // unlinked and negative means deleted, matching what SaveGroup
                                // writes.
                                if (gnum > 0)
                                {
                                    this.linkageMap.chromosomes[gnum - 1].MarkerId.Add(marknum);
                                    this.linkageMap.chromosomes[gnum - 1].MarkerNames.Add(markname);
                                    // Distances are kept only for ordered chromosomes, so Dis
                                    // stays empty for groups.
                                    if (this.linkageMap.chromosomes[gnum - 1].Stepnum > 1)
                                    {
                                        this.linkageMap.chromosomes[gnum - 1].Dis.Add(dis);
                                    }
                                }
                                else if (gnum == 0)
                                {
                                    this.linkageMap.unlinkedMarkers.Add(marknum);
                                }
                                else if (gnum < 0)
                                {
                                    this.linkageMap.delMarkers.Add(marknum);
                                }
                            }
                        }
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Fills grid column 2 with each marker's 1-based anchor number and greys the row, or
        /// writes 0 with a white row when the marker is in no anchor. Column 0 holds the marker id.
        /// A marker present in several anchors shows the last one found; for example, marker 7 in
        /// anchorID[1] gets 2.
        /// </summary>
        private void showALLMarkerTypeanchor(List<string> markers, List<List<int>> anchor, ref DataGridView dataview)
        {
            for (int j = 0; j < dataview.Rows.Count; j++)
            {
                int natmark = Convert.ToInt16(dataview.Rows[j].Cells[0].Value);
                bool isFound = false;
                for (int i = 0; i < anchor.Count; i++)
                {
                    for (int j1 = 0; j1 < anchor[i].Count; j1++)
                    {
                        int anum = i + 1;
                        int anchmark = anchor[i][j1];
                        if (natmark == anchmark)
                        {
                            isFound = true;
                            dataview.Rows[j].Cells[2].Value = anum;
                            dataview.Rows[j].DefaultCellStyle.BackColor = Color.FromArgb(224, 224, 224);

                        }
                    }
                }
                if (!isFound)
                {
                    dataview.Rows[j].Cells[2].Value = 0;
                    dataview.Rows[j].DefaultCellStyle.BackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Same search over chromosomes, writing the 1-based chromosome index into column 3; row
        /// colours are left as they are.
        /// </summary>
        private void showALLMarkerType(List<string> markers, List<ChrData> chrs, ref DataGridView dataview)
        {
            for (int j = 0; j < dataview.Rows.Count; j++)
            {
                int natmark = Convert.ToInt16(dataview.Rows[j].Cells[0].Value);
                bool isFound = false;
                for (int i = 0; i < chrs.Count; i++)
                {
                    for (int j1 = 0; j1 < chrs[i].MarkerId.Count; j1++)
                    {
                        int anum = i + 1;
                        int anchmark = chrs[i].MarkerId[j1];
                        if (natmark == anchmark)
                        {
                            isFound = true;
                            dataview.Rows[j].Cells[3].Value = anum;
                        }
                    }
                }
                if (!isFound)
                {
                    dataview.Rows[j].Cells[3].Value = 0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from anchorID. Roots are named AnchorN by position and carry the
        /// anchor menu; children are named by marker id and show markers[id - 1]. Every root starts
        /// collapsed.
        /// </summary>
        private void showAnchors(List<string> markers, List<List<int>> groupAnchor, ref TreeView treeGroup)
        {
            treeGroup.Nodes.Clear();
            for (int i = 0; i < groupAnchor.Count; i++)
            {
                TreeNode treenode = new TreeNode();
                treenode.ContextMenuStrip = this.contextMenuStripAnchor;
                string namechr = "Anchor";
                treenode.Name = namechr + (i + 1).ToString();
                treenode.Text = namechr + (i + 1).ToString() + "[" + groupAnchor[i].Count + "]";
                for (int j = 0; j < groupAnchor[i].Count; j++)
                {
                    TreeNode treenodeMajor = new TreeNode();
                    treenodeMajor.ContextMenuStrip = this.contextMenuStripAnchorMarker;
                    int gatin = groupAnchor[i][j] - 1;
                    treenodeMajor.Text = markers[gatin];
                    treenodeMajor.Name = groupAnchor[i][j].ToString();
                    treenode.Nodes.Add(treenodeMajor);
                }
                treenode.Collapse();
                treeGroup.Nodes.Add(treenode);
            }
        }
        /// <summary>
        /// Rebuilds the tree with every chromosome drawn as an unordered group named GroupN by
        /// position, whatever its Stepnum, and with no Tag; children take their text from
        /// MarkerNames.
        /// </summary>
        private void showGroups(List<ChrData> chromosomes, ref TreeView treeGroup)
        {
            treeGroup.Nodes.Clear();
            for (int i = 0; i < chromosomes.Count; i++)
            {
                TreeNode treenode = new TreeNode();
                treenode.ContextMenuStrip = this.contextMenuStripGroup;
                string namechr = "Group";
                treenode.Name = namechr + (i + 1).ToString();
                treenode.Text = namechr + (i + 1).ToString() + "[" + chromosomes[i].MarkerId.Count + "]";
                treenode.ToolTipText = chromosomes[i].Attribute;
                for (int j = 0; j < chromosomes[i].MarkerId.Count; j++)
                {
                    TreeNode treenodeMajor = new TreeNode();
                    treenodeMajor.ContextMenuStrip = this.contextMenuStripGroupMarker;
                    treenodeMajor.Text = chromosomes[i].MarkerNames[j];
                    treenodeMajor.Name = chromosomes[i].MarkerId[j].ToString();
                    treenodeMajor.ToolTipText = treenodeMajor.Text;
                    treenode.Nodes.Add(treenodeMajor);
                }
                treenode.Collapse();
                treeGroup.Nodes.Add(treenode);
            }
        }

        /// <summary>
        /// Replaces the node at index id with a freshly built, collapsed group node. Unlike
        /// showGroups, its Name is just the number and its text is Group[count], without the
        /// number.
        /// </summary>
        private void showGroupsOne(int id, List<ChrData> chromosomes, ref TreeView treeGroup)
        {
            TreeNode treenode = new TreeNode();
            treenode.ContextMenuStrip = this.contextMenuStripGroup;
            treenode.Name = (id + 1).ToString();
            treenode.Text = "Group" + "[" + chromosomes[id].MarkerId.Count + "]";
            treenode.ToolTipText = chromosomes[id].Attribute;
            for (int j = 0; j < chromosomes[id].MarkerId.Count; j++)
            {
                TreeNode treenodeMajor = new TreeNode();
                treenodeMajor.ContextMenuStrip = this.contextMenuStripGroupMarker;
                treenodeMajor.Name = chromosomes[id].MarkerId[j].ToString();
                treenodeMajor.Text = chromosomes[id].MarkerNames[j];
                treenodeMajor.ToolTipText = treenodeMajor.Text;
                treenode.Nodes.Add(treenodeMajor);
            }
            treenode.Collapse();
            treeGroup.Nodes.RemoveAt(id);
            treeGroup.Nodes.Insert(id, treenode);
        }

        /// <summary>
        /// Rebuilds the tree from chromosomes, choosing a style per Stepnum. Stepnum 1 or less
        /// gives a group node labelled GroupN[count] with no Tag. Above 1 gives a chromosome node
        /// showing ChrName, with Tag set to the ChrData, and the Try menus, rename and isOrderOne
        /// all test that Tag.
        /// </summary>
        private void showChromosomes(ref List<ChrData> chromosomes, ref TreeView tree)
        {
            tree.Nodes.Clear();
            for (int i = 0; i < chromosomes.Count; i++)
            {
                ChrData chrdata = chromosomes[i];
                TreeNode treenode = new TreeNode();
                if (chrdata.Stepnum <= 1)
                {
                    treenode.ContextMenuStrip = this.contextMenuStripGroup;
                    treenode.Name = (i + 1).ToString();
                    treenode.Text = "Group" + (i + 1).ToString() + "[" + (chromosomes[i].MarkerId.Count) + "]";
                    treenode.ToolTipText = chrdata.Attribute;
                    for (int j = 0; j < chrdata.MarkerId.Count; j++)
                    {
                        TreeNode treenodeMajor = new TreeNode();
                        treenodeMajor.ContextMenuStrip = this.contextMenuStripGroupMarker;
                        treenodeMajor.Name = chrdata.MarkerId[j].ToString();
                        treenodeMajor.Text = chrdata.MarkerNames[j];
                        treenodeMajor.ToolTipText = treenodeMajor.Text;
                        treenode.Nodes.Add(treenodeMajor);
                    }
                }
                else if (chrdata.Stepnum > 1)
                {
                    treenode.ContextMenuStrip = this.contextMenuStripChromosome;
                    treenode.Name = (i + 1).ToString();
                    treenode.Text = chrdata.ChrName;
                    treenode.ToolTipText = chrdata.Attribute;
                    treenode.Tag = chrdata;
                    for (int j = 0; j < chrdata.MarkerNames.Count; j++)
                    {
                        TreeNode treenodeMajor = new TreeNode();
                        treenodeMajor.ContextMenuStrip = this.contextMenuStripChrMarker;
                        // Marker text is the name padded to 20, a space and the distance with two
                        // decimals: M5 at 12.5 shows M5, 19 spaces, then 12.50. Dis needs as many
                        // entries as MarkerNames.
                        treenodeMajor.Text = chrdata.MarkerNames[j].PadRight(20) + " " + chrdata.Dis[j].ToString("F2");
                        treenodeMajor.Name = chrdata.MarkerId[j].ToString();
                        treenodeMajor.ToolTipText = chrdata.MarkerNames[j];
                        treenode.Nodes.Add(treenodeMajor);
                    }
                }
                tree.Nodes.Add(treenode);
            }
        }

        /// <summary>
        /// Rebuilds one existing node in place from chromosomes[num], keeping the node object and
        /// its position. Tag is cleared first, so a chromosome that is no longer ordered loses the
        /// ordered mark; it is set again only when Stepnum is above 1.
        /// </summary>
        private void showChromosomeOne(int num, ref List<ChrData> chromosomes, ref TreeView tree, bool isExpand)
        {
            ChrData chrdata = chromosomes[num];
            TreeNode treenode = tree.Nodes[num];
            treenode.Nodes.Clear();
            treenode.Tag = null;
            if (chrdata.Stepnum <= 1)
            {
                treenode.ContextMenuStrip = this.contextMenuStripGroup;
                treenode.Name = (num + 1).ToString();
                treenode.Text = "Group" + (num + 1).ToString() + "[" + (chromosomes[num].MarkerId.Count) + "]";
                treenode.ToolTipText = chrdata.Attribute;
                for (int j = 0; j < chrdata.MarkerId.Count; j++)
                {
                    TreeNode treenodeMajor = new TreeNode();
                    treenodeMajor.ContextMenuStrip = this.contextMenuStripGroupMarker;
                    treenodeMajor.Name = chrdata.MarkerId[j].ToString();
                    treenodeMajor.Text = chrdata.MarkerNames[j];
                    treenodeMajor.ToolTipText = treenodeMajor.Text;
                    treenode.Nodes.Add(treenodeMajor);
                }
            }
            else if (chrdata.Stepnum > 1)
            {
                treenode.ContextMenuStrip = this.contextMenuStripChromosome;
                treenode.Name = (num + 1).ToString();
                treenode.Text = chrdata.ChrName;
                treenode.ToolTipText = chrdata.Attribute;
                treenode.Tag = chrdata;
                for (int j = 0; j < chrdata.MarkerNames.Count; j++)
                {
                    TreeNode treenodeMajor = new TreeNode();
                    treenodeMajor.ContextMenuStrip = this.contextMenuStripChrMarker;
                    treenodeMajor.Text = chrdata.MarkerNames[j].PadRight(20) + " " + chrdata.Dis[j].ToString("F2");
                    treenodeMajor.Name = chrdata.MarkerId[j].ToString();
                    treenodeMajor.ToolTipText = chrdata.MarkerNames[j];
                    treenode.Nodes.Add(treenodeMajor);
                }
            }
            if (isExpand)
            {
                treenode.Expand();
            }
        }

        /// <summary>
        /// Rebuilds the children of treeView2's first root from unlinkedMarkers, labels the root
        /// with its Name and child count, and expands it. Expanding can raise AfterExpand, which
        /// marks groups as changed once genomeStatus is above 0.
        /// </summary>
        private void showUnlinkedMarkers(List<string> markers, List<int> unlinkedMarkers, ref TreeView tree)
        {
            tree.Nodes[0].Nodes.Clear();
            for (int i = 0; i < unlinkedMarkers.Count; i++)
            {
                TreeNode treenode = new TreeNode();
                treenode.ContextMenuStrip = this.contextMenuStripUnlinkedMarkers;
                treenode.Name = unlinkedMarkers[i].ToString();
                treenode.Text = markers[unlinkedMarkers[i] - 1];
                tree.Nodes[0].Nodes.Add(treenode);
            }
            tree.Nodes[0].Text = tree.Nodes[0].Name + "[" + tree.Nodes[0].Nodes.Count + "]";
            tree.Nodes[0].Expand();
        }

        /// <summary>
        /// Same for the second root and delMarkers, with the deleted-marker menu on each child.
        /// </summary>
        private void showDelMarkers(List<string> markers, List<int> delmarkers, ref TreeView tree)
        {
            tree.Nodes[1].Nodes.Clear();
            for (int i = 0; i < delmarkers.Count; i++)
            {
                TreeNode treenode = new TreeNode();
                treenode.ContextMenuStrip = this.contextMenuStripDeletedMarkers;
                treenode.Name = delmarkers[i].ToString();
                treenode.Text = markers[delmarkers[i] - 1];
                tree.Nodes[1].Nodes.Add(treenode);
            }
            tree.Nodes[1].Text = tree.Nodes[1].Name + "[" + tree.Nodes[1].Nodes.Count + "]";
            tree.Nodes[1].Expand();
        }
        #endregion private

        /// <summary>
        /// Row index of the last mouse-down in the grid. It is -1 before any click, and a header
        /// click also gives -1, which the menu handlers reject.
        /// </summary>
        private int dataNumRow;

        /// <summary>
        /// Records the row and enables the Anchor to menu only in anchor mode; in other modes the
        /// grid shows no menu on right click.
        /// </summary>
        private void dataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            dataNumRow = e.RowIndex;
            switch (this.genomeStatus)
            {
                case 0: this.dataGridView1.ContextMenuStrip = this.contextMenuStripDataTable;
                    break;
                default: this.dataGridView1.ContextMenuStrip = null;
                    break;
            }
        }

        /// <summary>
        /// Fills Anchor to only when a row is picked, the mode is anchors and the marker's column 2
        /// is 0, meaning it is in no anchor; otherwise the submenu stays empty. One item per
        /// treeView1 node keeps item index equal to anchor index.
        /// </summary>
        private void moveToToolStripMenuItem1_MouseEnter(object sender, EventArgs e)
        {
            this.moveToToolStripMenuItem1.DropDownItems.Clear();
            if (dataNumRow >= 0)
            {
                switch (this.genomeStatus)
                {
                    case 0:
                        int Number = Convert.ToInt32(dataGridView1.Rows[dataNumRow].Cells[2].Value);
                        if (Number == 0)
                        {
                            int num = this.treeView1.Nodes.Count;
                            for (int j = 0; j < num; j++)
                            {
                                if (this.treeView1.Nodes[j].Tag != null)
                                {
                                    this.moveToToolStripMenuItem1.DropDownItems.Add(this.treeView1.Nodes[j].Text);
                                    // Nodes carrying a Tag are listed by Text but disabled.
                                    // DropDownItems[j] is the item just added, since exactly one
                                    // item is added per node.
                                    moveToToolStripMenuItem1.DropDownItems[j].Enabled = false;
                                }
                                else
                                {
                                    this.moveToToolStripMenuItem1.DropDownItems.Add(this.treeView1.Nodes[j].Name);
                                }
                            }
                        }
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// Adds the clicked grid marker to the chosen anchor: a new child named by marker id and
        /// showing column 1, the anchor renamed by position, and the id appended to anchorID so the
        /// list and the children keep the same order.
        /// </summary>
        private void moveToToolStripMenuItem1_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (dataNumRow >= 0)
            {
                switch (this.genomeStatus)
                {
                    case 0:
                        int moveID = Convert.ToInt16(dataGridView1.Rows[dataNumRow].Cells[0].Value);
                        int targegroup = this.moveToToolStripMenuItem1.DropDownItems.IndexOf(e.ClickedItem);
                        TreeNode treenode = new TreeNode();
                        treenode.ContextMenuStrip = this.contextMenuStripAnchorMarker;
                        treenode.Name = moveID.ToString();
                        treenode.Text = dataGridView1.Rows[dataNumRow].Cells[1].Value.ToString();
                        this.treeView1.Nodes[targegroup].Nodes.Add(treenode);
                        this.treeView1.Nodes[targegroup].Expand();
                        this.treeView1.Nodes[targegroup].Name = "Anchor" + (targegroup + 1).ToString();
                        this.treeView1.Nodes[targegroup].Text = this.treeView1.Nodes[targegroup].Name + "[" + this.treeView1.Nodes[targegroup].Nodes.Count + "]";
                        this.linkageMap.anchorID[targegroup].Add(moveID);

                        this.showALLMarkerTypeanchor(this.linkageMap.mapFile.markerNames, this.linkageMap.anchorID, ref this.dataGridView1);
                        this.isChangeAnchor = true;
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// Expansion is saved in the group file, so collapsing a node after grouping marks groups
        /// as changed; in anchor mode it is ignored.
        /// </summary>
        private void treeView1_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (this.genomeStatus > 0)
            {
                this.isChangeGroup = true;
            }
        }

        /// <summary>
        /// Same as AfterCollapse, for expansion.
        /// </summary>
        private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (this.genomeStatus > 0)
            {
                this.isChangeGroup = true;
            }
        }

        /// <summary>
        /// Applies a rename of an ordered chromosome; e.Label is null when the edit ended without a
        /// new label, and then nothing happens. The edited node is swapped for a clone at the same
        /// index, the name is checked, and finally the node text is reset from chromosomes. The
        /// tree therefore shows the stored name whether the rename was accepted or refused.
        /// </summary>
        private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                int index = this.treeView1.Nodes.IndexOf(e.Node);
                TreeNode treenode = (TreeNode)e.Node.Clone();
                string newlabel = e.Label.Trim();
                e.Node.EndEdit(true);
                e.Node.Remove();
                this.treeView1.Nodes.Insert(index, treenode);
                if (newlabel != string.Empty)
                {
                    // A name is refused if another ordered chromosome, meaning a node with a Tag,
                    // already uses it; unordered groups are not compared.
                    bool isrepeat = false;
                    for (int i = 0; i < this.linkageMap.chromosomes.Count; i++)
                    {
                        if (i != index)
                        {
                            if (this.treeView1.Nodes[i].Tag != null && newlabel == this.linkageMap.chromosomes[i].ChrName)
                            {
                                isrepeat = true;
                            }
                        }
                    }
                    if (isrepeat)
                    {
                        MessageBox.Show("Duplicated chromosome name!", this.appName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.CancelEdit = true;
                    }
                    else
                    {
                        this.linkageMap.chromosomes[index].ChrName = newlabel;
                        this.isChangeGroup = true;
                    }
                }
                else
                {
                    MessageBox.Show("Invalid chromosome name!", this.appName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.CancelEdit = true;
                }
                this.treeView1.Nodes[index].Text = this.linkageMap.chromosomes[index].ChrName;
                this.treeView1.Nodes[index].Tag = this.linkageMap.chromosomes[index];
            }
        }

        /// <summary>
        /// Allows editing only for top-level nodes that carry a Tag, that is, ordered chromosomes.
        /// Marker nodes are not found among the top-level Nodes, give -1 and are refused too.
        /// </summary>
        private void treeView1_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            int index = this.treeView1.Nodes.IndexOf(e.Node);
            if (index != -1)
            {
                if (this.treeView1.Nodes[index].Tag == null)
                {
                    e.CancelEdit = true;
                }
            }
            else
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Handles a marker dropped inside treeView1. Dropped on a marker (a node with a parent and
        /// no children), it goes into that marker's group at its position. Dropped on a root, it
        /// goes to the end of that root, passed as targeID -1. Drops on empty space do nothing.
        /// </summary>
        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode NewNode;//当前拖动的节点  
            NewNode = (TreeNode)(e.Data.GetData("System.Windows.Forms.TreeNode"));
            Point pt;//鼠标的位置  
            TreeNode DestinationNode;//鼠标松开节点  
            pt = ((TreeView)(sender)).PointToClient(new Point(e.X, e.Y));
            DestinationNode = this.treeView1.GetNodeAt(pt);
            if (DestinationNode != null)
            {
                TreeNode newnode;
                newnode = (TreeNode)NewNode.Clone();
                if (DestinationNode.Parent != null && DestinationNode.Nodes.Count == 0)
                {
                    this.MoveGroupMarker(NewNode.Parent.Index, DestinationNode.Parent.Index, NewNode.Index, DestinationNode.Index);
                }
                else
                {
                    this.MoveGroupMarker(NewNode.Parent.Index, DestinationNode.Index, NewNode.Index, -1);
                }
            }
        }

        /// <summary>
        /// Accepts only TreeNode payloads, as a move.
        /// </summary>
        private void treeView1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode"))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Selects the node under the pointer while dragging, so the current target is highlighted.
        /// </summary>
        private void treeView1_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode"))
            {
                e.Effect = DragDropEffects.Move;
                Point pt;//鼠标的位置  
                TreeNode DestinationNode;//鼠标松开节点  
                pt = ((TreeView)(sender)).PointToClient(new Point(e.X, e.Y));
                DestinationNode = this.treeView1.GetNodeAt(pt);
                this.treeView1.SelectedNode = DestinationNode;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Selects the node under the pointer for any button, so right-click menus act on that
        /// node, since every menu handler reads SelectedNode. Clicking empty space sets it to null.
        /// </summary>
        private void treeView1_MouseDown(object sender, MouseEventArgs e)
        {
            this.treeView1.SelectedNode = this.treeView1.GetNodeAt(e.X, e.Y);
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            this.treeView1.SelectedNode = e.Node;
        }

        /// <summary>
        /// Starts a drag only for level-1 nodes (markers under an anchor, group or chromosome) and
        /// only with the left button, so roots are never dragged. The level is read from
        /// SelectedNode, which treeView1_MouseDown has set to the node under the pointer.
        /// </summary>
        private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            int lv = this.treeView1.SelectedNode.Level;
            if (lv == 1 && e.Button == MouseButtons.Left)
            {
                this.DoDragDrop(e.Item, DragDropEffects.Move);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Moves the marker at moveID in movegroupID to position targeID in targegroupID, or to the
        /// end when targeID is -1. It works on anchorID in mode 0, on MarkerId in mode 1, and
        /// through GroupMarkerMove calls for 2 and above.
        /// </summary>
        private void MoveGroupMarker(int movegroupID, int targegroupID, int moveID, int targeID)
        {
            switch (this.genomeStatus)
            {
                case 0:
                    {
                        // The marker id and a clone of its node are taken before anything is
                        // removed.
                        int markerID = this.linkageMap.anchorID[movegroupID][moveID];
                        TreeNode treenodeMajor = (TreeNode)this.treeView1.Nodes[movegroupID].Nodes[moveID].Clone();
                        if (movegroupID == targegroupID)
                        {
                            if (targeID != -1)
                            {
                                // Dropping on an earlier position inserts at targeID. Dropping on
                                // a later one inserts at targeID - 1, because the removal shifts
                                // later items down one, so the marker lands before the target:
                                // [a,b,c,d] with a dropped on d becomes [b,c,a,d]. Dropping on
                                // itself changes nothing.
                                if (moveID > targeID)
                                {
                                    this.linkageMap.anchorID[movegroupID].RemoveAt(moveID);
                                    this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                    this.linkageMap.anchorID[targegroupID].Insert(targeID, markerID);
                                    this.treeView1.Nodes[targegroupID].Nodes.Insert(targeID, treenodeMajor);
                                    this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[targeID];
                                }
                                else if (moveID < targeID)
                                {
                                    this.linkageMap.anchorID[movegroupID].RemoveAt(moveID);
                                    this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                    this.linkageMap.anchorID[targegroupID].Insert(targeID - 1, markerID);
                                    this.treeView1.Nodes[targegroupID].Nodes.Insert(targeID - 1, treenodeMajor);
                                    this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[targeID - 1];
                                }
                            }
                            else
                            {
                                this.linkageMap.anchorID[movegroupID].RemoveAt(moveID);
                                this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                this.linkageMap.anchorID[targegroupID].Add(markerID);
                                this.treeView1.Nodes[targegroupID].Nodes.Add(treenodeMajor);
                                this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[this.treeView1.Nodes[targegroupID].Nodes.Count - 1];
                            }
                        }
                        else
                        {
                            // Between anchors no shift applies, so the marker is inserted at
                            // targeID and lands before the drop target.
                            if (targeID != -1)
                            {
                                this.linkageMap.anchorID[movegroupID].RemoveAt(moveID);
                                this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                this.linkageMap.anchorID[targegroupID].Insert(targeID, markerID);
                                this.treeView1.Nodes[targegroupID].Nodes.Insert(targeID, treenodeMajor);
                                this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[targeID];
                            }
                            else
                            {
                                this.linkageMap.anchorID[movegroupID].RemoveAt(moveID);
                                this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                this.linkageMap.anchorID[targegroupID].Add(markerID);
                                this.treeView1.Nodes[targegroupID].Nodes.Add(treenodeMajor);
                                this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[this.treeView1.Nodes[targegroupID].Nodes.Count - 1];
                            }
                        }
                        // Both anchors keep their names; only the counts in their text change.
                        this.treeView1.Nodes[movegroupID].Text = this.treeView1.Nodes[movegroupID].Name + "[" + this.treeView1.Nodes[movegroupID].Nodes.Count + "]";
                        this.treeView1.Nodes[targegroupID].Text = this.treeView1.Nodes[targegroupID].Name + "[" + this.treeView1.Nodes[targegroupID].Nodes.Count + "]";
                        this.treeView1.Nodes[movegroupID].Expand();
                        this.treeView1.Nodes[targegroupID].Expand();
                        this.showALLMarkerTypeanchor(this.linkageMap.mapFile.markerNames, this.linkageMap.anchorID, ref this.dataGridView1);
                        this.isChangeAnchor = true;
                    }
                    break;
                // Same moves on MarkerId for unordered groups; Dis is not touched.
                case 1:
                    {
                        int markerID = this.linkageMap.chromosomes[movegroupID].MarkerId[moveID];
                        TreeNode treenodeMajor = (TreeNode)this.treeView1.Nodes[movegroupID].Nodes[moveID].Clone();
                        if (movegroupID == targegroupID)
                        {
                            if (targeID != -1)
                            {
                                if (moveID > targeID)
                                {
                                    this.linkageMap.chromosomes[movegroupID].MarkerId.RemoveAt(moveID);
                                    this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                    this.linkageMap.chromosomes[targegroupID].MarkerId.Insert(targeID, markerID);
                                    this.treeView1.Nodes[targegroupID].Nodes.Insert(targeID, treenodeMajor);
                                    this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[targeID];
                                }
                                else if (moveID < targeID)
                                {
                                    this.linkageMap.chromosomes[movegroupID].MarkerId.RemoveAt(moveID);
                                    this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                    this.linkageMap.chromosomes[targegroupID].MarkerId.Insert(targeID - 1, markerID);
                                    this.treeView1.Nodes[targegroupID].Nodes.Insert(targeID - 1, treenodeMajor);
                                    this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[targeID - 1];
                                }
                            }
                            else
                            {
                                this.linkageMap.chromosomes[movegroupID].MarkerId.RemoveAt(moveID);
                                this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                this.linkageMap.chromosomes[targegroupID].MarkerId.Add(markerID);
                                this.treeView1.Nodes[targegroupID].Nodes.Add(treenodeMajor);
                                this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[this.treeView1.Nodes[targegroupID].Nodes.Count - 1];
                            }
                        }
                        else
                        {
                            if (targeID != -1)
                            {
                                this.linkageMap.chromosomes[movegroupID].MarkerId.RemoveAt(moveID);
                                this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                this.linkageMap.chromosomes[targegroupID].MarkerId.Insert(targeID, markerID);
                                this.treeView1.Nodes[targegroupID].Nodes.Insert(targeID, treenodeMajor);
                                this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[targeID];
                            }
                            else
                            {
                                this.linkageMap.chromosomes[movegroupID].MarkerId.RemoveAt(moveID);
                                this.treeView1.Nodes[movegroupID].Nodes.RemoveAt(moveID);

                                this.linkageMap.chromosomes[targegroupID].MarkerId.Add(markerID);
                                this.treeView1.Nodes[targegroupID].Nodes.Add(treenodeMajor);
                                this.treeView1.SelectedNode = this.treeView1.Nodes[targegroupID].Nodes[this.treeView1.Nodes[targegroupID].Nodes.Count - 1];
                            }
                        }
                        // MarkerNames follow MarkerId in both groups.
                        this.linkageMap.chromosomes[movegroupID].MarkerNames = this.linkageMap.chromosomes[movegroupID].MarkerId.ConvertAll(id => this.linkageMap.mapFile.markerNames[id - 1]);
                        this.linkageMap.chromosomes[targegroupID].MarkerNames = this.linkageMap.chromosomes[targegroupID].MarkerId.ConvertAll(id => this.linkageMap.mapFile.markerNames[id - 1]);
                        this.treeView1.Nodes[movegroupID].Text = this.treeView1.Nodes[movegroupID].Name + "[" + this.treeView1.Nodes[movegroupID].Nodes.Count + "]";
                        this.treeView1.Nodes[targegroupID].Text = this.treeView1.Nodes[targegroupID].Name + "[" + this.treeView1.Nodes[targegroupID].Nodes.Count + "]";
                        this.treeView1.Nodes[movegroupID].Expand();
                        this.treeView1.Nodes[targegroupID].Expand();
                        // Column 3 is refreshed because the marker may have changed group.
                        this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
                        this.isChangeGroup = true;
                    }
                    break;
                default:
                    // Ordered chromosomes change only through GroupMarkerMove, one call per step.
                    // Within a chromosome, option 1 or 2 repeats once per place: from 5 onto 2
                    // gives three option 1 calls, and from 2 onto 5 three option 2 calls. Dropping
                    // on the root gives Count - 1 - moveID option 2 calls.
                    if (this.genomeStatus >= 2)
                    {
                        int id = this.linkageMap.chromosomes[movegroupID].MarkerId[moveID];
                        int target = targegroupID;
                        int option;
                        if (movegroupID == targegroupID)
                        {
                            int times = 0;
                            option = 0;
                            if (targeID != -1)
                            {
                                if (moveID > targeID)
                                {
                                    times = moveID - targeID;
                                    option = 1;
                                }
                                else if (moveID < targeID)
                                {
                                    times = targeID - moveID;
                                    option = 2;
                                }
                            }
                            else
                            {
                                times = this.linkageMap.chromosomes[movegroupID].MarkerId.Count - 1 - moveID;
                                option = 2;
                            }
                            for (int i = 0; i < times; i++)
                            {
                                this.linkageMap.GroupMarkerMove(id, target + 1, option);
                            }
                            this.showChromosomeOne(targegroupID, ref this.linkageMap.chromosomes, ref treeView1, true);
                        }
                        else
                        {
                            // Between chromosomes, option 3 moves the marker once. For a drop on a
                            // marker, option 1 then runs Count - 1 - targeID times, with Count
                            // read after that first move: a target holding 6 markers before,
                            // dropped at index 2, gives 7 - 1 - 2 = 4 calls.
                            option = 3;
                            this.linkageMap.GroupMarkerMove(id, target + 1, option);
                            if (targeID != -1)
                            {
                                int times = 0;
                                option = 1;
                                times = this.linkageMap.chromosomes[targegroupID].MarkerId.Count - 1 - targeID;
                                for (int i = 0; i < times; i++)
                                {
                                    this.linkageMap.GroupMarkerMove(id, target + 1, option);
                                }
                            }
                            // Both nodes are rebuilt from data, the source first.
                            this.showChromosomeOne(movegroupID, ref this.linkageMap.chromosomes, ref treeView1, true);
                            this.showChromosomeOne(targegroupID, ref this.linkageMap.chromosomes, ref treeView1, true);
                        }
                        this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
                        this.isChangeGroup = true;
                    }
                    break;
            }
        }

        private void treeView2_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            this.treeView2.SelectedNode = e.Node;
        }

        /// <summary>
        /// The expand state of the unlinked and deleted roots is also saved in the group file, so
        /// changing it after grouping marks groups as changed.
        /// </summary>
        private void treeView2_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (this.genomeStatus > 0)
            {
                this.isChangeGroup = true;
            }
        }

        private void treeView2_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (this.genomeStatus > 0)
            {
                this.isChangeGroup = true;
            }
        }

        /// <summary>
        /// Same right-click selection as treeView1_MouseDown, for the lower tree.
        /// </summary>
        private void treeView2_MouseDown(object sender, MouseEventArgs e)
        {
            this.treeView2.SelectedNode = this.treeView2.GetNodeAt(e.X, e.Y);
        }

        /// <summary>
        /// Delete on the UnlinkedMarkers root moves every unlinked marker to delMarkers in their
        /// current order and empties the unlinked list. It acts only when that root, matched by
        /// Name, is the selected node.
        /// </summary>
        private void deleteToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            if (this.treeView2.SelectedNode.Name == this.treeView2.Nodes[0].Name)
            {
                List<int> unlmarker = new List<int>(this.linkageMap.unlinkedMarkers);
                this.linkageMap.delMarkers.AddRange(unlmarker);
                this.linkageMap.unlinkedMarkers.Clear();

                this.showUnlinkedMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.unlinkedMarkers, ref this.treeView2);
                this.showDelMarkers(this.linkageMap.mapFile.markerNames, this.linkageMap.delMarkers, ref this.treeView2);
                this.showALLMarkerType(this.linkageMap.mapFile.markerNames, this.linkageMap.chromosomes, ref this.dataGridView1);
                this.isChangeGroup = true;
                this.outEventType = 2;
                this.outEventMessage = string.Empty;
                this.eventOut.Invoke(this, new EventArgs());
            }
        }
    }
}
