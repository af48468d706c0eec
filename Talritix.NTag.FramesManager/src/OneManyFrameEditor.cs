/*
 * Edits a one-to-many frame as a two-level tree: each top-level node is one item shown by its key,
 * and its child nodes are that item's names. OnActivate casts the frame, asks the subclass for its
 * config, rebuilds the icons and menu captions, then reloads the tree, which clears the designer's
 * sample nodes. Each node's Tag holds a NodeData that links it to its item. Every edit, delete or
 * insert changes that item or the frame directly and then calls SendChange, so the host hears of
 * each change as it happens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Talritix.NTag;

namespace Talritix.NTag.FramesManager
{
	public class OneManyFrameEditor : FrameEditorBase
	{
		private TreeView treeCtl;
		private TableLayoutPanel laypanOneMany;
		private ImageList imagesCtl;
		private Panel panelTop;
		private Label labelTitle;
		private Panel panelBottom;
		private Label labelInfo;
		private ContextMenuStrip treeMenu;
		private ToolStripMenuItem menuParentEdit;
		private ToolStripMenuItem menuParentDelete;
		private ToolStripMenuItem menuParentNew;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem menuChildEdit;
		private ToolStripMenuItem menuChildDelete;
		private ToolStripMenuItem menuChildNew;

		/// <summary>
		/// Owns the context menu and the designer's image list, so disposing it releases both.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Node2");
			System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Node3");
			System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Node0", new System.Windows.Forms.TreeNode[] { treeNode1, treeNode2 });
			System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Node4");
			System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Node5");
			System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Node6");
			System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Node1", new System.Windows.Forms.TreeNode[] { treeNode4, treeNode5, treeNode6 });
			this.treeCtl = new System.Windows.Forms.TreeView();
			this.treeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuParentEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuParentDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuParentNew = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuChildEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuChildDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuChildNew = new System.Windows.Forms.ToolStripMenuItem();
			this.laypanOneMany = new System.Windows.Forms.TableLayoutPanel();
			this.panelTop = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.imagesCtl = new System.Windows.Forms.ImageList(this.components);
			this.labelInfo = new System.Windows.Forms.Label();
			this.treeMenu.SuspendLayout();
			this.laypanOneMany.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeCtl
			// 
			this.treeCtl.ContextMenuStrip = this.treeMenu;
			this.treeCtl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeCtl.HideSelection = false;
			this.treeCtl.LabelEdit = true;
			this.treeCtl.Location = new System.Drawing.Point(8, 43);
			this.treeCtl.Name = "treeCtl";
			treeNode1.Name = "Node2";
			treeNode1.Text = "Node2";
			treeNode2.Name = "Node3";
			treeNode2.Text = "Node3";
			treeNode3.Name = "Node0";
			treeNode3.Text = "Node0";
			treeNode4.Name = "Node4";
			treeNode4.Text = "Node4";
			treeNode5.Name = "Node5";
			treeNode5.Text = "Node5";
			treeNode6.Name = "Node6";
			treeNode6.Text = "Node6";
			treeNode7.Name = "Node1";
			treeNode7.Text = "Node1";
			this.treeCtl.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { treeNode3, treeNode7 });
			this.treeCtl.Size = new System.Drawing.Size(530, 452);
			this.treeCtl.TabIndex = 0;
			this.treeCtl.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeCtl_AfterCollapse);
			this.treeCtl.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeCtl_AfterLabelEdit);
			this.treeCtl.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeCtl_AfterSelect);
			this.treeCtl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeCtl_KeyDown);
			this.treeCtl.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeCtl_AfterExpand);
			// 
			// treeMenu
			// 
			this.treeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuParentEdit,
            this.menuParentDelete,
            this.menuParentNew,
            this.toolStripSeparator1,
            this.menuChildEdit,
            this.menuChildDelete,
            this.menuChildNew});
			this.treeMenu.Name = "treeMenu";
			this.treeMenu.Size = new System.Drawing.Size(141, 142);
			this.treeMenu.Opening += new System.ComponentModel.CancelEventHandler(this.treeMenu_Opening);
			// 
			// menuParentEdit
			// 
			this.menuParentEdit.Name = "menuParentEdit";
			this.menuParentEdit.Size = new System.Drawing.Size(140, 22);
			this.menuParentEdit.Text = "&Edit Parent";
			this.menuParentEdit.Click += new System.EventHandler(this.menuParentEdit_Click);
			// 
			// menuParentDelete
			// 
			this.menuParentDelete.Name = "menuParentDelete";
			this.menuParentDelete.Size = new System.Drawing.Size(140, 22);
			this.menuParentDelete.Text = "&Delete Parent";
			this.menuParentDelete.Click += new System.EventHandler(this.menuParentDelete_Click);
			// 
			// menuParentNew
			// 
			this.menuParentNew.Name = "menuParentNew";
			this.menuParentNew.Size = new System.Drawing.Size(140, 22);
			this.menuParentNew.Text = "&New Parent";
			this.menuParentNew.Click += new System.EventHandler(this.menuParentNew_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(137, 6);
			// 
			// menuChildEdit
			// 
			this.menuChildEdit.Name = "menuChildEdit";
			this.menuChildEdit.Size = new System.Drawing.Size(140, 22);
			this.menuChildEdit.Text = "E&dit Child";
			this.menuChildEdit.Click += new System.EventHandler(this.menuChildEdit_Click);
			// 
			// menuChildDelete
			// 
			this.menuChildDelete.Name = "menuChildDelete";
			this.menuChildDelete.Size = new System.Drawing.Size(140, 22);
			this.menuChildDelete.Text = "De&lete Child";
			this.menuChildDelete.Click += new System.EventHandler(this.menuChildDelete_Click);
			// 
			// menuChildNew
			// 
			this.menuChildNew.Name = "menuChildNew";
			this.menuChildNew.Size = new System.Drawing.Size(140, 22);
			this.menuChildNew.Text = "Ne&w Child";
			this.menuChildNew.Click += new System.EventHandler(this.menuChildNew_Click);
			// 
			// laypanOneMany
			// 
			this.laypanOneMany.ColumnCount = 1;
			this.laypanOneMany.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.laypanOneMany.Controls.Add(this.panelTop, 0, 0);
			this.laypanOneMany.Controls.Add(this.treeCtl, 0, 1);
			this.laypanOneMany.Controls.Add(this.panelBottom, 0, 2);
			this.laypanOneMany.Dock = System.Windows.Forms.DockStyle.Fill;
			this.laypanOneMany.Location = new System.Drawing.Point(0, 0);
			this.laypanOneMany.Name = "laypanOneMany";
			this.laypanOneMany.Padding = new System.Windows.Forms.Padding(5);
			this.laypanOneMany.RowCount = 3;
			this.laypanOneMany.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.laypanOneMany.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.laypanOneMany.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.laypanOneMany.Size = new System.Drawing.Size(546, 538);
			this.laypanOneMany.TabIndex = 2;
			// 
			// panelTop
			// 
			this.panelTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelTop.Controls.Add(this.labelTitle);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTop.Location = new System.Drawing.Point(8, 8);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(530, 29);
			this.panelTop.TabIndex = 2;
			// 
			// labelTitle
			// 
			this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right));
			this.labelTitle.Location = new System.Drawing.Point(5, 3);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(520, 20);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "Title";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft; 
			// 
			// panelBottom
			// 
			this.panelBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelBottom.Controls.Add(this.labelInfo);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBottom.Location = new System.Drawing.Point(8, 501);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(530, 29);
			this.panelBottom.TabIndex = 1;
			// 
			// imagesCtl
			// 
			this.imagesCtl.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imagesCtl.ImageSize = new System.Drawing.Size(32, 32);
			this.imagesCtl.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// labelInfo
			// 
			this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right));
			this.labelInfo.Location = new System.Drawing.Point(4, 3);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(520, 20);
			this.labelInfo.TabIndex = 1;
			this.labelInfo.Text = "Info";
			this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			// 
			// OneManyFrameEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.laypanOneMany);
			this.Name = "OneManyFrameEditor";
			this.Size = new System.Drawing.Size(546, 538);
			this.treeMenu.ResumeLayout(false);
			this.laypanOneMany.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
			
		/// <summary>
		/// Numbers new entries within one activation and is shared by parents and children, so a
		/// new parent then a new child gives "New Instrument 1" and "New Musician 2".
		/// </summary>
		private int newseq = 0;

		private OneManyFrameBase omframe;
		private OneManyConfig config;

		/// <summary>
		/// A child's NodeData holds its parent's item, because the name itself lives only in the
		/// node's Text.
		/// </summary>
		private class NodeData
		{
			public NodeType type;
			public OneManyItem item;
			
			public NodeData(NodeType type, OneManyItem item) { this.type = type; this.item = item; }

		}

		private enum NodeType
		{
			Undefined,
			Parent,
			Child,
		}

		/// <summary>
		/// Order must match the order in which OnActivate adds the icons to the image list.
		/// </summary>
		private enum PicIndex
		{
			ParentClosed,
			ParentOpen,
			Child,
		}

		public OneManyFrameEditor() 
		{
			InitializeComponent();
		}

		protected override void OnActivate(IMetaFrame frame)
		{
			this.newseq = 0;
			// The cast fails for any frame that is not a OneManyFrameBase.
			this.omframe = (OneManyFrameBase)frame;
						
			config = GetConfig();
			labelTitle.Text = config.title;
			// The image list is rebuilt on each activation from the current config's icons, in
			// PicIndex order; the previous list is disposed first.
			imagesCtl.Dispose();
			imagesCtl = new ImageList();
			imagesCtl.ImageSize = new System.Drawing.Size(32, 32);
			imagesCtl.Images.Add(config.parentIconClosed.ToBitmap());
			imagesCtl.Images.Add(config.parentIconOpen.ToBitmap());
			imagesCtl.Images.Add(config.childIcon.ToBitmap());
			treeCtl.ImageList = imagesCtl;

			menuParentEdit.Text   = string.Format("&Edit {0}",   config.parentName);
			menuParentDelete.Text = string.Format("&Delete {0}", config.parentName);
			menuParentNew.Text    = string.Format("&New {0}",    config.parentName);
			
			menuChildEdit.Text   = string.Format("E&dit {0}",   config.childName);
			menuChildDelete.Text = string.Format("De&lete {0}", config.childName);
			menuChildNew.Text    = string.Format("Ne&w {0}",    config.childName);

			LoadTree();
			SendChange();
			SetControls();
		}

		protected override void OnDeactivate()
		{
		}

		/// <summary>
		/// Parent nodes get no image index, so the tree view's default image is used until an
		/// expand or collapse sets one.
		/// </summary>
		private void LoadTree()
		{
			treeCtl.Nodes.Clear();
			OneManyItem[] items = omframe.Items;
			
			for (int i = 0; i < items.Length; ++i)
			{
				OneManyItem item = items[i];
				
				TreeNode node = new TreeNode(item.Key);
				node.Tag = new NodeData(NodeType.Parent, item);
				treeCtl.Nodes.Add(node);

				string[] names = item.GetNames();
				for (int n = 0; n < names.Length; ++n)
				{
					TreeNode sub = new TreeNode(names[n], (int)PicIndex.Child, (int)PicIndex.Child); // image, imageselected
					sub.Tag = new NodeData(NodeType.Child, item);
					node.Nodes.Add(sub);
				}
				
				node.Expand();
			}
		}

		/// <summary>
		/// OnActivate reads this result without a check, so a subclass must override it and return
		/// a filled config.
		/// </summary>
		protected virtual OneManyConfig GetConfig()
		{
			return null;
		}
	
		private void treeCtl_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			// Insert adds a child to the selected item, or to the selected name's item; with
			// nothing selected it does nothing.
			case Keys.Insert:
				if (treeCtl.SelectedNode != null)
				{
					NodeData data = (NodeData)treeCtl.SelectedNode.Tag;
					if (data.type == NodeType.Parent || data.type == NodeType.Child)
					{
						menuChildNew_Click(sender, e);
					}
				}
				break;

			case Keys.Delete:
				if (treeCtl.SelectedNode != null)
				{
					NodeData data = (NodeData)treeCtl.SelectedNode.Tag;
					if (data.type == NodeType.Parent) menuParentDelete_Click(sender, e);
					else if (data.type == NodeType.Child) menuChildDelete_Click(sender, e);
				}
				break;

			case Keys.F2:
				if (treeCtl.SelectedNode != null) treeCtl.SelectedNode.BeginEdit(); 
				break;
			}
		}

		private void SendChange()
		{
			SendFrameChanged();
		}

		/// <summary>
		/// Rewrites the hint line at the bottom to match what the keys would do for the current
		/// selection.
		/// </summary>
		private void SetControls()
		{
			if (treeCtl.SelectedNode == null) 
			{
				labelInfo.Text = string.Format("Press Insert to create a new {0}", config.parentName);
			}
			else
			{
				NodeData data = (NodeData)treeCtl.SelectedNode.Tag;
				if (data.type == NodeType.Parent) 
				{
					labelInfo.Text
						= string.Format("Delete (delete {0}) - Insert (add new {1}) - F2 (Edit {0})",
						config.parentName, config.childName);
				}
				if (data.type == NodeType.Child) 
				{
					labelInfo.Text
						= string.Format("Delete (delete {0}) - Insert (add new {0}) - F2 (Edit {0})",
						config.childName);
				}
			}
		}

		/// <summary>
		/// Only parent nodes switch icons; child nodes keep the Child image.
		/// </summary>
		private void treeCtl_AfterExpand(object sender, TreeViewEventArgs e)
		{
			NodeData data = (NodeData)e.Node.Tag;
			if (data.type == NodeType.Parent) 
				e.Node.ImageIndex = e.Node.SelectedImageIndex = (int)PicIndex.ParentOpen;
		}

		private void treeCtl_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			NodeData data = (NodeData)e.Node.Tag;
			if (data.type == NodeType.Parent) 
				e.Node.ImageIndex = e.Node.SelectedImageIndex = (int)PicIndex.ParentClosed;
		}

		private void treeCtl_AfterSelect(object sender, TreeViewEventArgs e)
		{
			SetControls();
		}

		private void treeCtl_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Label is null when the edit ends without a new text, and an empty name is refused,
			// so the node keeps its old text.
			if (string.IsNullOrEmpty(e.Label)) 
			{
				e.CancelEdit = true;
				return;
			}
			
			NodeData data = (NodeData)e.Node.Tag;
			
			if (data.type == NodeType.Parent) 
			{
				// Renaming a parent only changes its item's key; its children stay linked through
				// the same item.
				data.item.Key = e.Label;
				SendChange();
			}
			if (data.type == NodeType.Child) 
			{
				// e.Node.Text still holds the old name during this event, so the old name is
				// removed before the new one is added. A name the item already holds is refused
				// and the old name stays.
				data.item.RemoveName(e.Node.Text);
				if (!data.item.AddName(e.Label))
				{
					data.item.AddName(e.Node.Text);
					e.CancelEdit = true;
					return;
				}
				SendChange();
			}
		}

		private void treeMenu_Opening(object sender, CancelEventArgs e)
		{
			// "New parent" is always enabled. The edit and delete entries follow the type of the
			// selected node, and "new child" needs a selection of either type.
			bool parent = false;
			bool child = false;

			if (treeCtl.SelectedNode != null)
			{
				NodeData data = (NodeData)treeCtl.SelectedNode.Tag;
				parent = (data.type == NodeType.Parent);
				child  = (data.type == NodeType.Child);
			}
			
			menuParentEdit.Enabled = parent;
			menuParentDelete.Enabled = parent;
			menuParentNew.Enabled = true;

			menuChildEdit.Enabled = child;
			menuChildDelete.Enabled = child;
			menuChildNew.Enabled = parent || child;
		}

		/// <summary>
		/// Reached only through the menu, which enables this entry only when a parent is selected.
		/// </summary>
		private void menuParentEdit_Click(object sender, EventArgs e)
		{
			treeCtl.SelectedNode.BeginEdit();
		}

		private void menuParentDelete_Click(object sender, EventArgs e)
		{
			string msg = string.Format("Do you want to delete the {0} '{1}'?", 
				config.parentName, treeCtl.SelectedNode.Text);

			// The second button, No, is the default, so pressing Enter keeps the item.
			if (MessageBox.Show(this, msg, Application.ProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

			NodeData data = (NodeData)treeCtl.SelectedNode.Tag;
			omframe.RemoveItem(data.item);
			treeCtl.SelectedNode.Remove();
			SendChange();
		}

		private void menuParentNew_Click(object sender, EventArgs e)
		{
			string text = string.Format("New {0} {1}", config.parentName, ++newseq);

			// The new item starts with no names. Selecting it and opening the label editor lets
			// the user type the real key right away, which AfterLabelEdit then saves.
			OneManyItem item = omframe.CreateNewItem(text, new string[0]);
			SendChange();

			TreeNode node = new TreeNode(text);
			node.Tag = new NodeData(NodeType.Parent, item);
			treeCtl.Nodes.Add(node);
			node.Expand();

			treeCtl.SelectedNode = node;
			treeCtl.SelectedNode.BeginEdit();
		}

		private void menuChildEdit_Click(object sender, EventArgs e)
		{
			treeCtl.SelectedNode.BeginEdit();
		}

		private void menuChildDelete_Click(object sender, EventArgs e)
		{
			string msg = string.Format("Do you want to delete the {0} '{1}'?", 
				config.childName, treeCtl.SelectedNode.Text);
			
			if (MessageBox.Show(this, msg, Application.ProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

			NodeData data = (NodeData)treeCtl.SelectedNode.Tag;
			// The node's text is the only link to the name, so the item loses exactly the name
			// that is shown.
			data.item.RemoveName(treeCtl.SelectedNode.Text);

			treeCtl.SelectedNode.Remove();
			SendChange();
		}
		
		private void menuChildNew_Click(object sender, EventArgs e)
		{
			string text = string.Format("New {0} {1}", config.childName, ++newseq);

			NodeData data = (NodeData)treeCtl.SelectedNode.Tag;
			// New names always go one level down: if a child is selected, the name goes under its
			// parent. For example, with a name under "Guitar" selected and newseq at 2, "New
			// Musician 3" is added to Guitar's item.
			TreeNode node = (data.type == NodeType.Parent) ? treeCtl.SelectedNode : treeCtl.SelectedNode.Parent;
			OneManyItem item = data.item;
			item.AddName(text);
			SendChange();
			
			TreeNode newnode = new TreeNode(text);
			newnode.Tag = new NodeData(NodeType.Child, item);
			newnode.ImageIndex = (int)PicIndex.Child;
			newnode.SelectedImageIndex = (int)PicIndex.Child;
			node.Nodes.Add(newnode);
			newnode.Expand();

			treeCtl.SelectedNode = newnode;
			treeCtl.SelectedNode.BeginEdit();
		}
	}
}
