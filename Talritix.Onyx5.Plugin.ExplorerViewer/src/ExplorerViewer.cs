/*
 * Hosts an explorer-style viewer with a tree of scanned files on the left and a swappable detail
 * panel on the right. When results arrive, OnSetOpenResults rebuilds the tree with a root node, a
 * "Lead Artist" group, one node for each distinct lead artist and one child for each title. Each
 * of these nodes carries a NodeData object in its Tag. Selecting a node reads the type of that
 * object, shows the matching detail control through SetDetail and fills it from the node data and
 * the stored result set. A context menu switches the tree between 16- and 32-pixel image lists
 * that hold the same icons in the same order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.ComponentModel;

using Talritix.NTag;
using Talritix.Onyx5.UICommon;
using Talritix.Onyx5.Export;
using static Talritix.Onyx5.Export.OpenDS;

namespace Talritix.Onyx5.Plugin.ExplorerViewer
{
	[ViewerControl("Explorer",Description="An explorer style viewer of tags")]
    public class ExplorerViewer : ViewerBase
	{
		Talritix.NTag.ProcessorManager manager;

		private Panel panelExploreBack;
		private Panel panelExplore;
		private Panel panelList;
		private Splitter splitCtl;
		private ContextMenuStrip menuTree;
		private ToolStripMenuItem menuLargeico;
		private ToolStripMenuItem menuSmallico;
		private ImageList imglistTree16;
		private ImageList imglistTree32;
		private CommandProvider commander;
		private DetailSimple detailSimpleCtl;
		private DetailOneTitle detailOneTitleCtl;
		private DetailTitles detailTitlesCtl;
		private DetailBase[] baseCtls;

		private TreeNode rootNode;
		/// <summary>
		/// Maps each lead-artist name to the OpenIDs of its rows and is rebuilt every time the tree
		/// is filled.
		/// </summary>
		private Dictionary<string, List<int>> artistMap;

		private Talritix.Onyx5.UICommon.SizableToolButton btnExplorer;

		private ScanResultSet result;

		private Talritix.Onyx5.UICommon.ResxManager resman;


		public ExplorerViewer() 
		{
            // The resource manager is created first because PrepareImages and ApplyResources below
            // read icons and texts through it. Its base name is this type's namespace plus
            // ".explorer" in this assembly.
            resman = new ResxManager(this.GetType().Namespace + ".explorer", this.GetType().Assembly );
			InitializeComponent();
			// The array order fixes the indexes that SetDetail uses: 0 is the simple text panel, 1
			// the title list and 2 the single-title panel. All three fill panelList, so only the
			// visible one shows.
			baseCtls= new DetailBase[]{detailSimpleCtl, detailTitlesCtl, detailOneTitleCtl};
			for (int i=0;i<baseCtls.Length;i++)
				baseCtls[i].Dock=DockStyle.Fill;

			PrepareImages();

			artistMap = new Dictionary<string, List<int>>();

			// The toolbar button is built in code, and its icon, tooltip and command name are
			// resource keys. The ApplyResources call after them resolves the keys, so they must be
			// set first.
			btnExplorer=new Talritix.Onyx5.UICommon.SizableToolButton();
			btnExplorer.Name="toolBtnExplorer";
			commander.SetButtonIconKey(btnExplorer,"viewer_explorer");
			commander.SetButtonTipKey(btnExplorer,"tipExplorer");
			commander.SetCommandName(btnExplorer,"Explorer");

			commander.ApplyResources(resman);

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds each named icon to both image lists in the same order, so an index means the same
		/// picture at either size: 0 folder, 1 folder_open, 2 leadartist, 3 album, 4 lozenge, 5
		/// detail. The tree code refers to indexes 0 to 3 by number.
		/// </summary>
		void PrepareImages()
		{
			string [] images=new string[] {"folder","folder_open","leadartist","album","lozenge","detail"};

			for (int c=0;c<images.Length;c++)
			{
				imglistTree16.Images.Add(resman.GetIconSmall(images[c]).ToBitmap());
				imglistTree32.Images.Add(resman.GetIconMedium(images[c]).ToBitmap());
			}

		}

		public override string ViewerName 
		{ 
			get { return "Explorer"; } 
		}
		public override string ViewerMenuText 
		{ 
			get { return "&Explorer"; } 
		}
		public override string ViewerDescription 
		{ 
			get { return "A view of tags in explorer style"; } 
		}
		public override int ViewerSequence 
		{ 
			get { return 200; } 
		}

		public override Talritix.Onyx5.UICommon.SizableToolButton ViewerButton 
		{ 
			get { return btnExplorer; } 
		}

		/// <summary>
		/// Keeps the processor manager for later use; the other lifecycle overrides do nothing.
		/// </summary>
		protected override void OnStartup(ProcessorManager manager) 
		{
			this.manager=manager;
		}
		protected override void OnActivate(int activateSequence) 
		{
		}
		protected override void OnDeactivate() 
		{
		}
		protected override void OnShutdown() 
		{
		}

		/// <summary>
		/// Stores the result set before rebuilding the tree, because both the tree fill and later
		/// selections read it from this field.
		/// </summary>
		protected override void OnSetOpenResults(ScanResultSet result) 
		{
			this.result=result;
			LoadTreeFromResults();
		}

        /// <summary>
        /// Rebuilds the whole tree from the current result set between BeginUpdate and EndUpdate,
        /// so the control repaints only once. A null result or null scan set leaves only a root
        /// node with a message, and no node is selected.
        /// </summary>
        private void LoadTreeFromResults()
        {
            treeCtl.BeginUpdate();
            treeCtl.Nodes.Clear();

            rootNode=new TreeNode();
            NodeDataRoot nodeRoot=new NodeDataRoot(rootNode);
            rootNode.Tag=nodeRoot;

            treeCtl.Nodes.Add(rootNode);

            if (result==null || result.Scanset==null)
            {
                rootNode.Text="No results are loaded";
            }
            else
            {
                nodeRoot.Count=result.Scanset.tblOpen.Count;
                rootNode.Text=String.Format("{0} scanned files",result.Scanset.tblOpen.Count);

                // Index 2 is the leadartist icon loaded in PrepareImages.
                FillLeadArtistBranch("Lead Artist",2);

                // Expanding the root raises AfterExpand, which changes its icon to the open
                // folder. Selecting it raises AfterSelect, which shows the simple panel with the
                // file count.
                rootNode.Expand();
                treeCtl.SelectedNode=rootNode;
            }
            treeCtl.EndUpdate();
        }

        /// <summary>
        /// Adds a group node under the root, then groups every tblOpen row by lead artist and uses
        /// "(No Name)" when the tag is null. For example, rows with OpenIDs 1, 2 and 3 and artists
        /// A, B and A give the map A → [1, 3] and B → [2]. The group then gets child A with titles
        /// for 1 and 3, and child B with the title for 2. Artist nodes appear in sorted name order,
        /// and titles keep table row order within each artist.
        /// </summary>
        private void FillLeadArtistBranch(string groupTitle, int icoIndex)
        {
            TreeNode groupNode=new TreeNode();
            groupNode.Text=groupTitle;

            rootNode.Nodes.Add(groupNode);

            NodeDataGroup nodeGroup=new NodeDataGroup(groupNode);
            groupNode.Tag=nodeGroup;
            groupNode.ImageIndex=groupNode.SelectedImageIndex=0;

            nodeGroup.Title=groupTitle;

            // The map is a field reused across reloads, so it is emptied before the rows are
            // grouped again.
            artistMap.Clear();
            for (int i=0;i<result.Scanset.tblOpen.Rows.Count;i++)
            {
                tblOpenRow row=result.Scanset.tblOpen[i];
                string title=row.IsTagLeadArtistNull() ? "(No Name)" : row.TagLeadArtist;

                if (artistMap.ContainsKey(title))
                {
                    artistMap[title].Add(row.OpenID);
                }
                else
                {
                    // add new artist in the dictionary
                    List<int> openids = new List<int>();

                    openids.Add(row.OpenID);
                    artistMap.Add(title,openids);
                }
            }

            // get all artist names into a string array and sort it

            Dictionary<string, List<int>>.KeyCollection titleCol=artistMap.Keys;
            // The keys are copied to an array because dictionary key order is not defined; sorting
            // gives a predictable alphabetical list of artists.
            string [] titles=new string[titleCol.Count];
            titleCol.CopyTo(titles,0);
            Array.Sort<string>(titles);

            foreach (string title in titles)
            {
                // for an artist title get the open ids
                List<int> openIds = artistMap[title];

                TreeNode node=new TreeNode(title);

                NodeDataItem nodeItem=new NodeDataItem(node);
                nodeItem.Ids=openIds.ToArray();
                nodeItem.Title=title;
                node.Tag=nodeItem;
                node.ImageIndex=node.SelectedImageIndex=icoIndex;

                groupNode.Nodes.Add(node);

                // add a node for each title record of this artist
                foreach (int id in openIds)
                {
                    // The row is looked up again by OpenID, and the id came from this same table.
                    tblOpenRow row = result.Scanset.tblOpen.FindByOpenID(id);
                    string titleName=row.IsTagTitleNull() ? "(No Title)" : row.TagTitle;

                    TreeNode titleNode=new TreeNode(titleName);

                    NodeDataDetail nodeDetail=new NodeDataDetail(titleNode);
                    nodeDetail.ID=id;
                    nodeDetail.Title=titleName;
                    titleNode.Tag=nodeDetail;

                    // Title nodes use icon index 3 and keep it, because the expand and collapse
                    // handlers leave them alone.
                    titleNode.ImageIndex=titleNode.SelectedImageIndex=3;

                    node.Nodes.Add(titleNode);
                }
            }

        }

		/// <summary>
		/// Each time the menu opens, ticks the entry that matches the image list the tree uses now.
		/// </summary>
		private void menuTree_Opening(object sender, CancelEventArgs e)
		{
			menuLargeico.Checked=treeCtl.ImageList==imglistTree32;
			menuSmallico.Checked=treeCtl.ImageList==imglistTree16;
		}

		private void menuLargeico_Click(object sender, EventArgs e)
		{
			treeCtl.ImageList=imglistTree32;
		}

		private void menuSmallico_Click(object sender, EventArgs e)
		{
			treeCtl.ImageList=imglistTree16;
		}


		/// <summary>
		/// Chooses the detail panel from the type of the selected node. Every node built here
		/// carries a NodeDataBase in its Tag, and a node without one would fail the cast. Root and
		/// group nodes share the simple panel with different text, artist nodes fill the title list
		/// with all their OpenIDs, and title nodes only switch to the single-title panel.
		/// </summary>
		private void treeCtl_AfterSelect(object sender, TreeViewEventArgs e)
		{
			NodeDataBase nb=(NodeDataBase)e.Node.Tag;

			switch (nb.Type)
			{
				case NodeType.Root:
					SetDetail(0);
					NodeDataRoot nr=nb as NodeDataRoot;
					detailSimpleCtl.Information=string.Format("Scanned file count = {0}",nr.Count);
					break;

				case NodeType.Group:
					SetDetail(0);
					NodeDataGroup ng=nb as NodeDataGroup;
					detailSimpleCtl.Information=string.Format("Group Title = {0}",ng.Title);
					break;

				case NodeType.Item:
					SetDetail(1);
					NodeDataItem ni=nb as NodeDataItem;
					detailTitlesCtl.ListTitles(ni,result);
					break;

				case NodeType.Detail:
					SetDetail(2);
					NodeDataDetail nd=nb as NodeDataDetail;
					break;
			}

		}

		/// <summary>
		/// Shows only the panel at the given index in baseCtls and hides the others; an index
		/// outside 0–2 hides all of them.
		/// </summary>
		void SetDetail(int index)
		{
			for (int c=0;c<baseCtls.Length;c++)
				baseCtls[c].Visible=(c==index);
		}

		/// <summary>
		/// Root and group nodes show the open folder (index 1) while expanded and the closed folder
		/// (index 0) after collapse; artist and title nodes keep their own icons.
		/// </summary>
		private void treeCtl_AfterExpand(object sender, TreeViewEventArgs e)
		{
			NodeDataBase nb=(NodeDataBase)e.Node.Tag;
			if (nb.Type==NodeType.Root)
				e.Node.ImageIndex=e.Node.SelectedImageIndex=1;
			if (nb.Type==NodeType.Group)
				e.Node.ImageIndex=e.Node.SelectedImageIndex=1;
		}

		private void treeCtl_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			NodeDataBase nb=(NodeDataBase)e.Node.Tag;
			if (nb.Type==NodeType.Root)
				e.Node.ImageIndex=e.Node.SelectedImageIndex=0;
			if (nb.Type==NodeType.Group)
				e.Node.ImageIndex=e.Node.SelectedImageIndex=0;
		}


        private class NodeData
        {
            public TreeNode node;
            public NodeType type = NodeType.Undefined;

            public NodeData(NodeType type, TreeNode node)
            {
                this.type=type;
                this.node=node;
            }
        }


        #region Windows Form Designer generated code

        private System.Windows.Forms.TreeView treeCtl;
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelExploreBack = new System.Windows.Forms.Panel();
            this.panelList = new System.Windows.Forms.Panel();
            this.detailSimpleCtl = new Talritix.Onyx5.Plugin.ExplorerViewer.DetailSimple();
            this.splitCtl = new System.Windows.Forms.Splitter();
            this.panelExplore = new System.Windows.Forms.Panel();
            this.treeCtl = new System.Windows.Forms.TreeView();
            this.menuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuLargeico = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSmallico = new System.Windows.Forms.ToolStripMenuItem();
            this.imglistTree16 = new System.Windows.Forms.ImageList(this.components);
            this.imglistTree32 = new System.Windows.Forms.ImageList(this.components);
            this.commander = new Talritix.Onyx5.UICommon.CommandProvider();
            this.detailTitlesCtl = new Talritix.Onyx5.Plugin.ExplorerViewer.DetailTitles();
            this.detailOneTitleCtl = new Talritix.Onyx5.Plugin.ExplorerViewer.DetailOneTitle();
            this.panelExploreBack.SuspendLayout();
            this.panelList.SuspendLayout();
            this.panelExplore.SuspendLayout();
            this.menuTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelExploreBack
            // 
            this.panelExploreBack.Controls.Add(this.panelList);
            this.panelExploreBack.Controls.Add(this.splitCtl);
            this.panelExploreBack.Controls.Add(this.panelExplore);
            this.panelExploreBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelExploreBack.Location = new System.Drawing.Point(0, 0);
            this.panelExploreBack.Name = "panelExploreBack";
            this.panelExploreBack.Size = new System.Drawing.Size(753, 582);
            this.panelExploreBack.TabIndex = 1;
            // 
            // panelList
            // 
            this.panelList.Controls.Add(this.detailOneTitleCtl);
            this.panelList.Controls.Add(this.detailTitlesCtl);
            this.panelList.Controls.Add(this.detailSimpleCtl);
            this.panelList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelList.Location = new System.Drawing.Point(293, 0);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(460, 582);
            this.panelList.TabIndex = 2;
            // 
            // detailSimpleCtl
            // 
            this.detailSimpleCtl.Information = "information";
            this.detailSimpleCtl.Location = new System.Drawing.Point(20, 15);
            this.detailSimpleCtl.Name = "detailSimpleCtl";
            this.detailSimpleCtl.Size = new System.Drawing.Size(390, 175);
            this.detailSimpleCtl.TabIndex = 0;
            // 
            // splitCtl
            // 
            this.splitCtl.Location = new System.Drawing.Point(290, 0);
            this.splitCtl.Name = "splitCtl";
            this.splitCtl.Size = new System.Drawing.Size(3, 582);
            this.splitCtl.TabIndex = 1;
            this.splitCtl.TabStop = false;
            // 
            // panelExplore
            // 
            this.panelExplore.Controls.Add(this.treeCtl);
            this.panelExplore.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelExplore.Location = new System.Drawing.Point(0, 0);
            this.panelExplore.Name = "panelExplore";
            this.panelExplore.Size = new System.Drawing.Size(290, 582);
            this.panelExplore.TabIndex = 0;
            // 
            // treeCtl
            // 
            this.treeCtl.ContextMenuStrip = this.menuTree;
            this.treeCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeCtl.ImageIndex = 0;
            this.treeCtl.ImageList = this.imglistTree16;
            this.treeCtl.Location = new System.Drawing.Point(0, 0);
            this.treeCtl.Name = "treeCtl";
            this.treeCtl.SelectedImageIndex = 0;
            this.treeCtl.Size = new System.Drawing.Size(290, 582);
            this.treeCtl.TabIndex = 0;
            this.treeCtl.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeCtl_AfterCollapse);
            this.treeCtl.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeCtl_AfterSelect);
            this.treeCtl.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeCtl_AfterExpand);
            // 
            // menuTree
            // 
            this.menuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuLargeico,
            this.menuSmallico});
            this.menuTree.Name = "menuTree";
            this.menuTree.Size = new System.Drawing.Size(131, 48);
            this.menuTree.Opening += new System.ComponentModel.CancelEventHandler(this.menuTree_Opening);
            // 
            // menuLargeico
            // 
            this.commander.SetCommandName(this.menuLargeico, null);
            this.commander.SetMenuIconKey(this.menuLargeico, null);
            this.menuLargeico.Name = "menuLargeico";
            this.menuLargeico.Size = new System.Drawing.Size(130, 22);
            this.menuLargeico.Text = "&Large Icons";
            this.commander.SetTextKey(this.menuLargeico, null);
            this.menuLargeico.Click += new System.EventHandler(this.menuLargeico_Click);
            // 
            // menuSmallico
            // 
            this.commander.SetCommandName(this.menuSmallico, null);
            this.commander.SetMenuIconKey(this.menuSmallico, null);
            this.menuSmallico.Name = "menuSmallico";
            this.menuSmallico.Size = new System.Drawing.Size(130, 22);
            this.menuSmallico.Text = "&Small Icons";
            this.commander.SetTextKey(this.menuSmallico, null);
            this.menuSmallico.Click += new System.EventHandler(this.menuSmallico_Click);
            // 
            // imglistTree16
            // 
            this.imglistTree16.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imglistTree16.ImageSize = new System.Drawing.Size(16, 16);
            this.imglistTree16.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imglistTree32
            // 
            this.imglistTree32.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imglistTree32.ImageSize = new System.Drawing.Size(32, 32);
            this.imglistTree32.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // detailTitlesCtl
            // 
            this.detailTitlesCtl.Location = new System.Drawing.Point(25, 205);
            this.detailTitlesCtl.Name = "detailTitlesCtl";
            this.detailTitlesCtl.Size = new System.Drawing.Size(405, 190);
            this.detailTitlesCtl.TabIndex = 1;
            // 
            // detailOneTitleCtl
            // 
            this.detailOneTitleCtl.Location = new System.Drawing.Point(25, 405);
            this.detailOneTitleCtl.Name = "detailOneTitleCtl";
            this.detailOneTitleCtl.Size = new System.Drawing.Size(415, 165);
            this.detailOneTitleCtl.TabIndex = 2;
            // 
            // ExplorerViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelExploreBack);
            this.Name = "ExplorerViewer";
            this.Size = new System.Drawing.Size(753, 582);
            this.panelExploreBack.ResumeLayout(false);
            this.panelList.ResumeLayout(false);
            this.panelExplore.ResumeLayout(false);
            this.menuTree.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code
	}
}
