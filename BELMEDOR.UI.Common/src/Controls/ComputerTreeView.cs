/*
 * A Windows Forms tree control that shows up to four computer views (grouping, network
 * neighborhood, Active Directory and IP network) built from the entries of a shared group
 * container, and lets the user check, rename, create, copy by drag and drop, and delete entries.
 * Each view has one root node. ResetAllViews clears every root, then rebuilds the ones the parent
 * reports as selected. Nodes are added recursively from group entries, with filtering by license,
 * feature or machine flags. Container change events only set a dirty flag, which RefreshTree later
 * applies. In live view, children are loaded from the container on demand when a node is selected
 * or expanded.
 */
namespace BELMEDOR.UI.Common.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;

	using BELMEDOR.Grouping;
	using BELMEDOR.Grouping.Exception;
	using BELMEDOR.UI.Base.Tree;
	using BELMEDOR.Share.Exception;

	/// <summary>
	/// Summary description for ComputerTreeView.
	/// </summary>
	public class ComputerTreeView : TreeViewEx
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Gates every drag handler. Host code sets it through AllowDrag.
		/// </summary>
		protected bool _allowDrag = false;
		/// <summary>
		/// Starts true so the first RefreshTree call builds every view. ResetAllViews clears it and
		/// nothing in this class sets it again.
		/// </summary>
		protected bool _requiresReset = true;
		/// <summary>
		/// Set by the three group container event handlers. UpdateView clears it after it has
		/// walked the existing nodes.
		/// </summary>
		protected bool _requiresViewUpdate = false;
		/// <summary>
		/// Set through MarkIPNetForRest. RefreshTree consumes it by clearing and rebuilding the IP
		/// network root.
		/// </summary>
		protected bool _bIpNetRefresh=false;
		protected bool _computersLoaded = false;
		/// <summary>
		/// True from the start of an item drag until the drop completes or the drag leaves the
		/// control.
		/// </summary>
		protected bool _isDragDrop = false;

		/// <summary>
		/// Each value's ordinal is cast to an ImageList index in SetNodeIcon, so the order of these
		/// values must match the order of the images in the resource stream.
		/// </summary>
		public enum ImageType {LicensedComputer, UnlicensedComputer, Grouping, NetworkNeighborhood, Domain, ActiveDirectory, IPNetwork};


		/// <summary>
		/// Re-entrancy guard for ComputerTreeView_AfterCheck. It is raised while check states are
		/// changed in code, so that every programmatic check does not run the full handler again.
		/// </summary>
		protected bool _disableAfterCheck = false;
		/// <summary>
		/// Live view loads children from the container on demand and keeps every machine. Non-live
		/// view filters machines by license or flags and drops entries whose feature is disabled.
		/// </summary>
		protected bool _isLiveView;
		/// <summary>
		/// True while a root or a node's children are being loaded. AfterCheck and AfterExpand
		/// ignore their events while it is set, and AfterSelect ignores most of them.
		/// </summary>
		protected bool _loadingRootNode = false;
		protected ImageList _imageList1;
		/// <summary>
		/// The node currently highlighted under the pointer, shared by MouseMove and DragOver so
		/// that only one node carries the hover color.
		/// </summary>
		protected ComputerTreeNode _mouseOverNode;
		/// <summary>
		/// When true, UpdateTreeNode checks machine nodes whose entries are selected under
		/// _selectionNumber and enabled for the feature.
		/// </summary>
		protected bool _loadCheckState = true;


		// current view type being displayed or populated
		protected ComputerViewType _currentComputerViewType;
		/// <summary>
		/// Supplies the group container, feature, selection number and which of the four views are
		/// selected.
		/// </summary>
		protected IComputerTreeViewParent _computerTreeViewParent;
		protected GroupContainer _groupContainer;
		/// <summary>
		/// The feature passed to the container's license, enable and save calls.
		/// </summary>
		protected int _featureNumber;
		/// <summary>
		/// The selection slot passed to SetSelected and IsSelected, so several selections can be
		/// kept in the same container.
		/// </summary>
		protected int _selectionNumber = 0;
		/// <summary>
		/// Bit mask a machine must fully contain to be shown when _machineFilterMode is on in
		/// non-live view.
		/// </summary>
		protected int _machineFlags = 0;
		protected bool _machineFilterMode = false;

		// tree roots
		protected ComputerTreeNode _groupingRootNode;
		/// <summary>
		/// Each root field is null while its view is hidden. ShowTree only builds a root when its
		/// field is null, and ClearRootNode nulls it again.
		/// </summary>
		protected ComputerTreeNode _netNbHoodRootNode;
		protected ComputerTreeNode _activeDirRootNode;
		protected ComputerTreeNode _ipNetworkRootNode;

		// top most node in tree, may be one of the root nodes above,
		// if no more than one new...
		protected ComputerTreeNode _topMostNode;

		/// <summary>
		/// Subtracted from the drop or hover point's Y coordinate before hit testing. At zero it
		/// leaves the point unchanged.
		/// </summary>
		private static int mNodeOffset = 0;

		/// <summary>
		/// The delegates are kept in fields so the same instance can be detached and attached again
		/// around bulk node changes.
		/// </summary>
		private TreeViewEventHandler _afterCheckTreeViewEventHandler;
		private TreeViewEventHandler _afterSelectTreeViewEventHandler;

		/// <summary>
		/// Kept so Dispose can unsubscribe from the group container.
		/// </summary>
		private GroupContainerChangeEvent _groupContainerChangeEventHandler;
		private MachineDataStoreChangeEvent _groupMachineDataStoreChangeEventHandler;
		private GroupDataStoreChangeEvent _groupDataStoreChangeEventHandler;

		/// <summary>
		/// Raised at the end of a user check change, after the selection has been written to the
		/// group container.
		/// </summary>
		public event System.EventHandler ComputerSelectionChanged;

		/// <summary>
		/// Sorted is set before InitializeComponent. MyInitialization then reads the parent's
		/// container, feature and selection, so the parent must already have these ready.
		/// </summary>
		public ComputerTreeView(IComputerTreeViewParent parent, bool isLiveView)
		{
			_computerTreeViewParent = parent;
			_isLiveView = isLiveView;
			// if user selects to display tree sorted, allow it
			Sorted =  true;
			InitializeComponent();
			MyInitialization();


		}


		/// <summary>
		/// Creates the 16x16 image list from the embedded resource stream. ImageType indexes into
		/// it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ComputerTreeView));
			this._imageList1 = new System.Windows.Forms.ImageList(this.components);
			this._imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this._imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList1.ImageStream")));
			this._imageList1.TransparentColor = System.Drawing.Color.Transparent;




		}

		/// <summary>
		/// Wires the control's own UI events and the three group container events, then calls the
		/// base Initialize last, after all properties are set.
		/// </summary>
		void MyInitialization()
		{
			_groupContainer = _computerTreeViewParent.GroupContainer;
			_featureNumber  = _computerTreeViewParent.Feature;
			_selectionNumber = _computerTreeViewParent.SelectionNumber;

			// Tree Properties



			BorderStyle = System.Windows.Forms.BorderStyle.None;
			// Check boxes drive selection: each user check becomes a SetSelected call on the group
			// container in ComputerTreeView_AfterCheck.
			CheckBoxes = true;
			Dock = System.Windows.Forms.DockStyle.Fill;
			Font = UIManager.Font.Normal;
			Height =  ItemHeight + UIManager.Measurement.WorkAreaPaddingBottom;

			ImageList = _imageList1;
			ItemHeight = UIManager.Measurement.TreeNodeHeight;
			ShowLines = true;
			ShowPlusMinus = true;
			ShowRootLines = true;

			// AfterCheck uses a stored delegate because AddToTree and UpdateView detach and
			// reattach this exact instance.
			_afterCheckTreeViewEventHandler = new TreeViewEventHandler(ComputerTreeView_AfterCheck);
			AfterCheck += this._afterCheckTreeViewEventHandler;

			// Stored so DeleteSelectedNode can detach it while a node is removed.
			_afterSelectTreeViewEventHandler = new TreeViewEventHandler(ComputerTreeView_AfterSelect);
			AfterSelect += _afterSelectTreeViewEventHandler;


			this.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.ComputerTreeView_AfterExpand);
			this.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ComputerTreeView_AfterLabelEdit);
			this.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ComputerTreeView_BeforeLabelEdit);
			this.Click += new System.EventHandler(this.ComputerTreeView_Click);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ComputerTreeView_DragDrop);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.ComputerTreeView_DragOver);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ComputerTreeView_DragEnter);
			this.DragLeave += new System.EventHandler(this.ComputerTreeView_DragLeave);
			this.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ComputerTreeView_ItemDrag);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ComputerTreeView_MouseMove);

			// Add group container event change handler
			_groupContainerChangeEventHandler = new GroupContainerChangeEvent(ComputerTreeView_EventGroupContainerChange);
			((BaseGroupContainer)_groupContainer).eGroupContainerChange += _groupContainerChangeEventHandler;
			// All three container events only mark the view dirty. The tree is not touched until
			// RefreshTree or UpdateView runs.
			_groupDataStoreChangeEventHandler = new GroupDataStoreChangeEvent(ComputerTreeView_EventGroupDataStoreChange);
			((BaseGroupContainer)_groupContainer).eGroupDataStoreChange += _groupDataStoreChangeEventHandler;
			_groupMachineDataStoreChangeEventHandler = new MachineDataStoreChangeEvent(ComputerTreeView_EventMachineDataStoreChange);
			((BaseGroupContainer)_groupContainer).eMachineDataStoreChange += _groupMachineDataStoreChangeEventHandler;

			LabelEdit = true;
			Initialize();
		}

		/// <summary>
		/// Write-only. Setting it to true makes the next RefreshTree clear and rebuild the IP
		/// network view.
		/// </summary>
		public bool MarkIPNetForRest
		{
			set
			{
				this._bIpNetRefresh = value;
			}
		}

		/// <summary>
		/// Changing the mask rebuilds every view at once, because _AddToTree applies the mask only
		/// while nodes are created.
		/// </summary>
		public int MachineFlags
		{
			get {return _machineFlags;}
			set
			{
				_machineFlags = value;
				ResetAllViews();
			}
		}

		/// <summary>
		/// Switches non-live machine filtering between the flag mask and the license check, and
		/// rebuilds all views.
		/// </summary>
		public bool MachineFilterMode
		{
			get {return _machineFilterMode;}
			set
			{
				_machineFilterMode = value;
				ResetAllViews();
			}
		}

		/// <summary>
		/// Setting this suppresses the AfterCheck handler. Callers that set it must clear it again,
		/// or checks stop updating the selection.
		/// </summary>
		public bool DisableAfterCheck
		{
			get {return _disableAfterCheck;}
			set {_disableAfterCheck = value;}

		}

		public bool AllowDrag
		{
			get {return _allowDrag;}
			set {_allowDrag = value;}
		}

		public int Feature
		{
			get {return _featureNumber;}
			set {_featureNumber = value;}
		}

		public bool LoadCheckState
		{
			get {return _loadCheckState;}
			set {_loadCheckState = value;}
		}

		public int SelectionNumber
		{
			get {return _selectionNumber;}
			set {_selectionNumber = value;}
		}

		/// <summary>
		/// Paints the grandparent's background instead of this control's, so the tree blends into
		/// its container. It requires Parent and Parent.Parent to be set.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			InvokePaintBackground(Parent.Parent, pevent);
		}

		/// <summary>
		/// A null label means the edit was cancelled without a change. Any other rejection cancels
		/// the edit, shows a warning and calls BeginEdit again, so the user stays in the editor
		/// until the name is valid.
		/// </summary>
		private void ComputerTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{

			if ((e.Label == null) || (!LabelEdit))
			{
				return;
			}
			else if (e.Label.Length > 0)
			{
				// Names containing '@', ',' or '!' are rejected.
				if (e.Label.IndexOfAny(new char[]{'@', ',', '!'}) == -1)
				{
					int i = 0;
					// Counts siblings other than the edited node that already show the new text.
					// For example, with siblings "A" and "B", renaming "B" to "A" gives i = 1 and
					// the edit is refused.
					foreach (ComputerTreeNode siblingNode in e.Node.Parent.Nodes)
					{
						if (siblingNode.Text == e.Label && siblingNode != e.Node)
						{
							i++;
						}
					}

					if (i > 0)
					{
						e.CancelEdit = true;
						MessageBox.Show(LocalizableResources.GetString("string.SameNameAlreadyUsed"),"Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						e.Node.BeginEdit();
						return;
					}

					ComputerTreeNode node = e.Node as ComputerTreeNode;
					// The parent entry can hold a child with that name that is not shown in the
					// tree, for instance one _AddToTree filtered out. In that case the node is
					// rebound to the existing entry and its own entry is disposed, instead of
					// renaming it.
					GroupEntry entry = node.GroupEntry.Parent.GetChild(e.Label);

					if (entry == null)
					{
						_groupContainer.RenameGroup(node.GroupEntry, e.Label );
					}
					else
					{
						node.GroupEntry.Dispose();
						node.GroupEntry = entry;
					}

					e.Node.EndEdit(false);
				}
				else
				{
					e.CancelEdit = true;
					MessageBox.Show(LocalizableResources.GetString("string.InvalidCharInNodeName"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Node.BeginEdit();
				}
			}
			else
			{
				e.CancelEdit = true;
				MessageBox.Show(LocalizableResources.GetString("string.NodeNameCannotBeBlank") );
				e.Node.BeginEdit();
			}
		}

		// start drag
		private void ComputerTreeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{

			// A drag starts only when AllowDrag is on. Items that are not ComputerTreeNode start
			// with effect None, so no drop target accepts them.
			if (!AllowDrag)
			{
				return;
			}

			if (sender == null)
			{
				return;
			}

			_isDragDrop = true;

			ComputerTreeNode itemNode = e.Item as ComputerTreeNode;

			if (itemNode == null)
			{
				DoDragDrop(e.Item, DragDropEffects.None);
				return;
			}

			// Selecting the dragged node first makes the selection match what is being dragged.
			itemNode.TreeView.SelectedNode = itemNode;
			DoDragDrop(e.Item, DragDropEffects.Copy);


		}

		// drag enter
		private void ComputerTreeView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{

			if (!AllowDrag)
			{
				return;
			}

			// Offers Copy, which the drop handler requires before it does anything.
			e.Effect = DragDropEffects.Copy;

		}

		// This "copies" the node here
		private void ComputerTreeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A drop needs both AllowDrag and AllowDrop. Every early return inside the try still
			// reaches finally, so EndUpdate always balances BeginUpdate and _isDragDrop is reset.
			if (!AllowDrag || !AllowDrop)
			{
				return;
			}

			ComputerTreeView treeView = sender as ComputerTreeView;

			if (sender == null)
			{
				return;
			}


			try
			{
				//should disable for batch update of tree window
				treeView.BeginUpdate();

				if (e.Effect != DragDropEffects.Copy)
				{
					return;
				}


				// look at dragging node
				ComputerTreeNode dragNode  = e.Data.GetData(typeof(ComputerTreeNode)) as ComputerTreeNode;

				if (dragNode == null)
				{
					return;
				}


				//offset from client coords to tree nodes client coords
				Point mousePosition = PointToClient( new Point(e.X, e.Y) );
				// Hit-tests the drop point, converted from screen to client coordinates.
				ComputerTreeNode targetNode = treeView.GetNodeAt( mousePosition.X, mousePosition.Y - mNodeOffset) as ComputerTreeNode;

				if (targetNode == null)
				{
					return;
				}

				// target node is parent node
				if (targetNode.GroupEntry == dragNode.GroupEntry)
				{
					return;
				}

				// dragged node is target node, ignore
				if (targetNode == dragNode)
				{
					return;
				}

				// it's not a group
				if (!targetNode.GroupEntry.IsGroupType(GroupTypeEnum.GROUPING))
				{
					return;
				}

				// computer select
				if (targetNode.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE))
				{
					targetNode = (ComputerTreeNode)targetNode.Parent;
				}

				// already an entry
				GroupEntry dragChildEntry = targetNode.GroupEntry.GetChild(dragNode.GroupEntry.Name);

				//drag child exists? no overwrite
				if (dragChildEntry != null) // if exists in friendly state, dont integrate it 
				{
					if (dragChildEntry.IsEnabled(_featureNumber))
					{
						return;
					}    
				}
				else // create it, if it does not exist
				{
					dragChildEntry = _groupContainer.CopyGroup(dragNode.GroupEntry, targetNode.GroupEntry, true, GroupSourceEnum.ALL) ;
					if (dragChildEntry == null)
					{
						return;
					}
				}

				//update only of this feature
				_groupContainer.SetForSave(dragChildEntry, _featureNumber, true, false);    

				AddToTree(dragChildEntry, targetNode.Nodes);
				
				// process the drag/drop on the target node
				targetNode.Expand();

			}
			catch (InvalidGroupOperationException exception)
			{
				ErrorMessageBox.Show(ErrorLevel.Warning, exception.ToString());
			}
			catch (Exception exception)
			{
				ErrorMessageBox.Show(ErrorLevel.Warning, exception.ToString());
			}
			finally
			{
				treeView.EndUpdate();
				_isDragDrop = false;
			}
		}


		// drag over
		private void ComputerTreeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Hover feedback during a drag: the node under the pointer is expanded so the user can
			// drop into collapsed groups, and the previous hover node's background is reset to
			// white.
			if (!AllowDrop)
			{
				return;
			}

			ComputerTreeView treeView = sender as ComputerTreeView;

			if (sender == null)
			{
				return;
			}

			//offset from client coords to tree nodes client coords
			Point mousePosition = PointToClient( new Point(e.X, e.Y) );
			ComputerTreeNode targetNode = treeView.GetNodeAt( mousePosition.X, mousePosition.Y - mNodeOffset) as ComputerTreeNode;


			// restore other Node
			if (targetNode != _mouseOverNode)
			{
				if (_mouseOverNode != null)
				{
					_mouseOverNode.BackColor = Color.White;				
				}

				if (targetNode != null)
				{
					_mouseOverNode = targetNode;
				}

				if (targetNode != null && !targetNode.IsExpanded) 
				{
					targetNode.Expand();
				}

			}
		}

		/// <summary>
		/// Applies pending changes in order of cost: a full reset takes precedence over a view
		/// update, so at most one of them runs per call. The IP network flag is handled on top of
		/// either.
		/// </summary>
		public void RefreshTree()
		{
			if (RequiresReset)
			{
				ResetAllViews();
			}
			else if (RequiresViewUpdate)
			{
				UpdateView();
			}

			if(_bIpNetRefresh)
			{
				_bIpNetRefresh = false;
				// Clearing first makes ProcessTree(..., true) find a null root and rebuild it from
				// the container.
				ProcessTree(ComputerViewType.IPNetwork, false);
				ProcessTree(ComputerViewType.IPNetwork, true);
			}
		}

		// only one node at a time is highlighted
		private void ComputerTreeView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Hover highlighting changes the text color only while drag or drop is enabled.
			// _mouseOverNode changes only when the pointer is over a node.
			if ((!AllowDrop) && (!AllowDrag))
			{
				return;
			}

			ComputerTreeView treeView = sender as ComputerTreeView;

			if (sender == null)
			{
				return;
			}

			ComputerTreeNode NodeOver = treeView.GetNodeAt(e.X, e.Y) as ComputerTreeNode;

			if (NodeOver != _mouseOverNode)
			{
				// restore Normal color

				if (_mouseOverNode != null)
				{
					_mouseOverNode.ForeColor = UIManager.Color.NormalText;
				}
				
				// highlight this node
				if (NodeOver != null)
				{
					NodeOver.ForeColor = UIManager.Color.GridHeaderText;
					_mouseOverNode = NodeOver;

				}
			}

		}

		void ComputerTreeView_Click(object sender, EventArgs e)
		{
		}


		private void ComputerTreeView_DragLeave(object sender, EventArgs e)
		{
			if ((!AllowDrop) && (!AllowDrag))
			{
				return;
			}

			_isDragDrop = false;
		}

		/// <summary>
		/// Resets one node's background to white.
		/// </summary>
		private void SetNormalColor(ComputerTreeNode node)
		{
			node.BackColor = Color.White;
		}

		/// <summary>
		/// In live view, selecting a node loads and expands its children. While a load is running,
		/// _loadingRootNode stops nested selections from loading again, except in the network
		/// neighborhood view.
		/// </summary>
		private void ComputerTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{

			if (_isLiveView)
			{
				if ((!_loadingRootNode) || (_currentComputerViewType == ComputerViewType.NetworkNeighborhood))
				{
					try
					{
						ComputerTreeNode node = e.Node as ComputerTreeNode;
						this.Cursor = Cursors.WaitCursor;
						// Setting _loadingRootNode during the load makes AfterCheck and
						// AfterExpand ignore events raised by the nodes being added.
						_loadingRootNode = true;
						ShowNodeChildren(node, true);
						_loadingRootNode = false;
						this.Cursor = Cursors.Default;
					}
					catch (Exception exception)
					{
						MessageBox.Show(exception.ToString() );
					}
				}
			}
		}

		private void ComputerTreeView_AfterExpand(object sender, TreeViewEventArgs e)
		{
			// A user expand in live view selects the node. This raises AfterSelect, which loads
			// the node's children.
			if ((e.Action == TreeViewAction.Expand) && (_isLiveView) && (! _loadingRootNode))
			{
				SelectedNode = e.Node;
			}
		}

		/// <summary>
		/// Roots that are null are skipped inside SetNodeCheckState.
		/// </summary>
		private void SetCheckStateForAllNodes(bool bCheck)
		{
			SetNodeCheckState(_groupingRootNode, bCheck);
			SetNodeCheckState(_netNbHoodRootNode, bCheck);
			SetNodeCheckState(_activeDirRootNode, bCheck);
			SetNodeCheckState(_ipNetworkRootNode, bCheck);
		}

		/// <summary>
		/// Collapses depth first, so the whole subtree, not just the node, is closed.
		/// </summary>
		private void CollapseEachNode(TreeNode node)
		{
			if (node == null)
			{
				return;
			}
			foreach (TreeNode childNode in node.Nodes)
			{
				CollapseEachNode(childNode);
			}
			node.Collapse();
		}

		/// <summary>
		/// First loads every non-machine descendant, then expands the node according to the current
		/// view, then repeats for each child. The catch sits inside the recursion, so a subtree
		/// that raises UnauthorizedAccessException stops only its own branch and its siblings are
		/// still processed.
		/// </summary>
		private void LoadAndExpandNode(TreeNode node)
		{
			if (node == null)
			{
				return;
			}
			if (node.Nodes == null)
			{
				return;
			}

			try
			{
				ComputerTreeNode groupNode = node as ComputerTreeNode;
				ExpandNode(groupNode, false);

				ExpandNode(groupNode);

				foreach (TreeNode childNode in node.Nodes)
				{
					LoadAndExpandNode(childNode);
				}

			}
			catch(UnauthorizedAccessException)
			{

			}
		}


		/// <summary>
		/// Loads and expands all four roots inside one BeginUpdate and EndUpdate pair, so the
		/// control redraws once.
		/// </summary>
		public void ExpandAllNodes()
		{

			this.Cursor = Cursors.WaitCursor;
			BeginUpdate();

			LoadAndExpandNode(_groupingRootNode);
			LoadAndExpandNode(_netNbHoodRootNode);
			LoadAndExpandNode(_activeDirRootNode);
			LoadAndExpandNode(_ipNetworkRootNode);


			EndUpdate();
			this.Cursor = Cursors.Default;

		}

		public void SelectAllNodes()
		{
			this.Cursor = Cursors.WaitCursor;
			BeginUpdate();

			// Expanding first loads every live child, so the check that follows reaches all nodes
			// and not only those loaded so far. DisableAfterCheck keeps each programmatic check
			// from running the AfterCheck handler.
			ExpandAllNodes();
			DisableAfterCheck = true;
			SetCheckStateForAllNodes(true);
			DisableAfterCheck = false;

			EndUpdate();
			this.Cursor = Cursors.Default;

		}

		public void ClearAllNodes()
		{
			this.Cursor = Cursors.WaitCursor;
			BeginUpdate();

			// eliminating issue copying top level node incorrectly
			DisableAfterCheck = true;
			SetCheckStateForAllNodes(false);
			DisableAfterCheck = false;

			EndUpdate();
			this.Cursor = Cursors.Default;

		}


		/// <summary>
		/// Collapses each subtree of every visible root.
		/// </summary>
		public void CollapseAllNodes()
		{
			this.Cursor = Cursors.WaitCursor;
			BeginUpdate();

			CollapseEachNode(_groupingRootNode);
			CollapseEachNode(_netNbHoodRootNode);
			CollapseEachNode(_activeDirRootNode);
			CollapseEachNode(_ipNetworkRootNode);

			EndUpdate();
			this.Cursor = Cursors.Default;

		}



		/// <summary>
		/// For non-machine nodes, loads children from the container (live view only) and recurses
		/// into non-machine children. Machines are leaves here. When checkState is true, the node
		/// and its whole subtree are checked at the end, after loading, so new children are
		/// included. With false, it only loads and never unchecks.
		/// </summary>
		private void ExpandNode(ComputerTreeNode node, bool checkState)
		{

			if (node == null)
			{
				return;
			}

			if (!node.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				this.Cursor = Cursors.WaitCursor;
				ShowNodeChildren(node, false);
				this.Cursor = Cursors.Default;
			}

			foreach (TreeNode childNode in node.Nodes) 
			{
				ComputerTreeNode computerNode = childNode as ComputerTreeNode;

				if (!computerNode.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE))
				{
					ExpandNode(computerNode, checkState);
				}
			}

			if (checkState)
				SetNodeCheckState(node, checkState);
		}

		// resets selected status in Machine Object
		private void ComputerTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (_loadingRootNode)
			{
				return;
			}

			if (DisableAfterCheck)
			{
				return;
			}

			BeginUpdate();
			DisableAfterCheck = true;

			ComputerTreeNode node = e.Node as ComputerTreeNode;

			// EMPTY_STATE deselects the entry. Any other state, including a partial one, selects
			// it in the current selection slot.
			if (GetNodeState(node) == NodeState.EMPTY_STATE)
			{
				_groupContainer.SetSelected(node.GroupEntry, _selectionNumber, false);
			}
			else
			{
				_groupContainer.SetSelected(node.GroupEntry, _selectionNumber, true);

			}

			// no children, will never clear...
			if (node.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				if (GetNodeState(node) == NodeState.EMPTY_STATE)
				{
					SetNodeCheckState(e.Node, false);
				}
				else
				{
					SetNodeCheckState(e.Node, true);
				}
			}

			// if not a computer, initialize selection
			// select all children, if parent selected
			if (!node.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				this.Cursor = Cursors.WaitCursor;

				if (IsNodeChecked(node))
				{
					// A checked domain is loaded recursively, which fills it with machines before
					// they are checked. For other groups, each direct child is loaded and checked.
					if (node.GroupEntry.IsGroupType(GroupTypeEnum.DOMAIN))
					{
						ComputerTreeNode domainTreeNode = node;
						ExpandNode(domainTreeNode, true);
					}
					else
					{
						foreach (TreeNode childNode in node.Nodes) 
						{
							ComputerTreeNode computerNode = childNode as ComputerTreeNode;
							ExpandNode(computerNode, true);
						}
					}
				}            

				// Applies the node's final checked value to the node and all descendants, which
				// also unchecks a whole subtree when the parent is cleared.
				SetNodeCheckState(node, IsNodeChecked(node));
				this.Cursor = Cursors.Default;

			}

			RefreshCheckBox(sender, e);
			EndUpdate();

			// tell host that selection has changed
			if (ComputerSelectionChanged != null)
			{
				this.ComputerSelectionChanged(sender, e);
			}

			DisableAfterCheck = false;
		}


		/// <summary>
		/// True when any visible root is in a state other than EMPTY_STATE, meaning at least one
		/// descendant is checked. A null root is skipped.
		/// </summary>
		public bool IsMachineSelected()
		{

			//if grouping is selected then check
			if (_groupingRootNode != null)
			{
				if (GetNodeState( _groupingRootNode) != NodeState.EMPTY_STATE)
				{
					return true;
				}
			}
			//if network is selected then check
			if (_netNbHoodRootNode != null)
			{
				if (GetNodeState( _netNbHoodRootNode) != NodeState.EMPTY_STATE) 
				{
					return true;
				}
			}
			//if AD is selected then check
			if( _activeDirRootNode != null)
			{
				if (GetNodeState( _activeDirRootNode) != NodeState.EMPTY_STATE)
				{
					return true;
				}
			}
			// if IP network is selected then check
			if( _ipNetworkRootNode != null)
			{
				if (GetNodeState( _ipNetworkRootNode) != NodeState.EMPTY_STATE)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Decides which nodes can be renamed. Detected machines are blocked, while groupings,
		/// manually created entries and IP networks marked not to refresh are allowed. Roots are
		/// always blocked: CancelEdit is set for them first, and later returns leave it set.
		/// </summary>
		private void ComputerTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
		
			// parent node........................................
			ComputerTreeNode node = e.Node as ComputerTreeNode;
			if (node == null) 
				return;

			GroupEntry nodeEntry = node.GroupEntry;

			// live net & AD, renaming not allowed
			if (!nodeEntry.IsGroupState(GroupStateEnum.ORIGIN_MANUAL) && nodeEntry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				e.CancelEdit = true;
				return;
			}
			

			// root node.....................................
			if (nodeEntry.IsGroupType(GroupTypeEnum.ROOT))
				e.CancelEdit = true;
			
			// grouping sub-node.....................................
			if (nodeEntry.IsGroupType(GroupTypeEnum.GROUPING) || nodeEntry.IsGroupState(GroupStateEnum.ORIGIN_MANUAL))
				return;
			// custom IP network sub-node, edit allowed........
			if (nodeEntry.IsGroupType(GroupTypeEnum.IP_NETWORK) && nodeEntry.IsGroupType(GroupTypeEnum.DO_NOT_REFRESH))
				return;

			// cancel, node changes not reflected otherwise
			e.CancelEdit = true;

		}


		/// <summary>
		/// Container events only mark the view dirty. The tree is brought up to date by RefreshTree
		/// or UpdateView.
		/// </summary>
		private void ComputerTreeView_EventGroupContainerChange(object sender, GroupEventArgs e)
		{
			_requiresViewUpdate = true;
		}

		private void ComputerTreeView_EventMachineDataStoreChange(object sender, EventArgs e)
		{
			_requiresViewUpdate = true;
		}

		private void ComputerTreeView_EventGroupDataStoreChange(object sender, EventArgs e)
		{
			_requiresViewUpdate = true;
		}

		/// <summary>
		/// Adds a new group under the selected node, or under the selected machine's parent, or
		/// under TopNode when nothing is selected. It then expands the parent and opens the new
		/// node for renaming. The name gets a numeric suffix from GetNewNodeName when the default
		/// is taken.
		/// </summary>
		public void CreateNewGrouping()
		{
			ComputerTreeNode parentNode;
			
			if(SelectedNode != null)
			{
				parentNode = (ComputerTreeNode)SelectedNode;
				if(parentNode.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE))
					parentNode = (ComputerTreeNode)parentNode.Parent;
			}
			else
			{
				parentNode = (ComputerTreeNode)TopNode;			
			}
			try
			{
				
				string newNodeName = GetNewNodeName(LocalizableResources.GetString("string.DefaultNewGroupName"), 
					parentNode);
				GroupEntry entry = _groupContainer.NewGroup(newNodeName, parentNode.GroupEntry);
				_groupContainer.SetForSave(entry, _featureNumber, true, false);

				ComputerTreeNode newNode = AddToTree(entry, parentNode.Nodes);
				if (!parentNode.IsExpanded)
				{
					parentNode.Expand();
				}
				newNode.BeginEdit();
			}
			catch (Exception ex)
			{
				ex = ex;
			}
		}

		/// <summary>
		/// Adds a domain under the network node found by GetParentNetworkNode. It does nothing when
		/// the selection is outside the network neighborhood view.
		/// </summary>
		public void CreateNewDomain()
		{
			try
			{
				ComputerTreeNode parentNode = GetParentNetworkNode();
				
				if (parentNode == null)
				{
					return;
				}
				
				string newNodeName = GetNewNodeName(LocalizableResources.GetString("string.DefaultNewDomainName"), 
					parentNode);
				GroupEntry entry = _groupContainer.AddDomain(newNodeName, parentNode.GroupEntry);

				ComputerTreeNode newNode = AddToTree(entry, parentNode.Nodes);
				if (!parentNode.IsExpanded)
				{
					parentNode.Expand();
				}
				newNode.BeginEdit();
			}
			catch (Exception ex)
			{
				ex = ex;
			}
		}


		/// <summary>
		/// Maps the selection to the network-level node that holds domains. A machine maps to its
		/// grandparent, a domain to its parent, and any other non-root network node to itself. The
		/// root and nodes outside the network neighborhood give null.
		/// </summary>
		private ComputerTreeNode GetParentNetworkNode()
		{
			if (_netNbHoodRootNode == null)
			{
				return null;
			}

			ComputerTreeNode node = SelectedNode as ComputerTreeNode ; 

			//selecte node must exist
			if (node == null)
			{
				return null;
			}

			// selected node must be member of network, so it is placed below network

			if (!node.GroupEntry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD))
			{
				return null;
			}
			else if (node.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				return (ComputerTreeNode)node.Parent.Parent;
			}
			else if (node.GroupEntry.IsGroupType(GroupTypeEnum.DOMAIN))
			{
				return (ComputerTreeNode)node.Parent;
			}
			else if (!node.GroupEntry.IsGroupType(GroupTypeEnum.ROOT))
			{
				return node;			
			}
			return null;
		}

		/// <summary>
		/// Adds a machine under the domain found by GetParentDomainNode, so it only works with a
		/// domain or one of its machines selected.
		/// </summary>
		public void CreateNewComputer()
		{
			try
			{
				ComputerTreeNode parentNode = GetParentDomainNode();
				
				if (parentNode == null)
				{
					return;
				}

				string newNodeName = GetNewNodeName(LocalizableResources.GetString("string.DefaultNewComputerName"), 
					parentNode);
				GroupEntry entry = _groupContainer.AddMachine(newNodeName, parentNode.GroupEntry);

				ComputerTreeNode newNode = AddToTree(entry, parentNode.Nodes);
				if (!parentNode.IsExpanded)
				{
					parentNode.Expand();
				}
				newNode.BeginEdit();
			}
			catch (Exception ex)
			{
				ex = ex;
			}
		}

		/// <summary>
		/// A selected machine maps to its parent domain and a selected domain to itself. Everything
		/// else gives null.
		/// </summary>
		private ComputerTreeNode GetParentDomainNode()
		{
			if (_netNbHoodRootNode == null)
			{
				return null;
			}

			ComputerTreeNode node = SelectedNode as ComputerTreeNode ; 

			if (node == null)
			{
				return null;
			}

			// must be below domain

			if (!node.GroupEntry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD))
			{
				return null;
			}
			if (node.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				return (ComputerTreeNode)node.Parent;
			}
			if (node.GroupEntry.IsGroupType(GroupTypeEnum.DOMAIN))
			{
				return node;
			}

			return null;
		}

		/// <summary>
		/// Tries the base name, then base + "1", base + "2", and so on. If base through base + "99"
		/// are all taken, i reaches 100, a message is shown and an empty string is returned. When
		/// the parent has no children list, the base name is used unchanged.
		/// </summary>
		private string GetNewNodeName(string defaultNewNodeName, ComputerTreeNode parentNode)
		{
			string newNodeName = defaultNewNodeName;

			int i = 0;

			if (parentNode.GroupEntry.Children != null)
			{
				for (i = 0; i < 100; i++)
				{
					if (parentNode.GroupEntry.Children.Find(newNodeName) == null)
					{
						break;
					}

					newNodeName = defaultNewNodeName + (i+1);
				}              
			}

			if (i >= 100)
			{
				MessageBox.Show(LocalizableResources.GetString("string.TooManySameNameGroup") );
				return "";
			}

			return newNodeName;
		}

		public bool IsAnySelected()
		{
			return IsMachineSelected();
		}

		/// <summary>
		/// Skips null nodes and nodes whose entry is null, then applies the state recursively.
		/// </summary>
		private void SetNodeCheckState(TreeNode node, bool checkState)
		{
		
			if (node == null) 
				return;

			
			GroupEntry entry = ((ComputerTreeNode)node).GroupEntry;

			if (entry == null)
				return;

			_SetNodeCheckState(node, checkState);
		}

		/// <summary>
		/// Sets the check box through SelectNode, then recurses into every child, so a whole
		/// subtree is always checked or unchecked together. In live view, checking a machine that
		/// is not yet licensed for the feature also marks it for saving and updates its icon.
		/// </summary>
		private void _SetNodeCheckState(TreeNode node, bool checkState)
		{
			GroupEntry entry = ((ComputerTreeNode)node).GroupEntry;
			if (entry == null)
				return;

			// if tree is check entire selection is check, cannot partial select, must desel all
			SelectNode(node, checkState);

			// In Licensing State, if entry was Detected, was already licensed
			// soequire state must be set to false....
			if (_isLiveView && entry.IsGroupType(GroupTypeEnum.MACHINE) && !_groupContainer.IsAlreadyLicensed(entry, _featureNumber))
			{
				_groupContainer.SetForSave(entry, _featureNumber, checkState, false);
				SetNodeIcon((ComputerTreeNode)node, entry);
			}

			// make the checkbox getting checked/unchecked for child node
			foreach (TreeNode childNode in node.Nodes)
			{
				_SetNodeCheckState(childNode, checkState);
			}
		}

		public bool RequiresReset
		{
			get {return _requiresReset;}
		}

		public bool RequiresViewUpdate
		{
			get {return _requiresViewUpdate;}
		}

		/// <summary>
		/// Same as ResetAllViews.
		/// </summary>
		public void ResetLiveViewSelection()
		{
			ResetAllViews();
		}

		/// <summary>
		/// Clears all four roots before rebuilding any, so each root is inserted at its position
		/// from the rebuilt set rather than next to stale roots.
		/// </summary>
		public void ResetAllViews()
		{
			_requiresReset = false;

			ClearTree(ComputerViewType.Grouping);
			ClearTree(ComputerViewType.NetworkNeighborhood);
			ClearTree(ComputerViewType.ActiveDirectory);
			ClearTree(ComputerViewType.IPNetwork);

			ResetView(ComputerViewType.Grouping);
			ResetView(ComputerViewType.NetworkNeighborhood);
			ResetView(ComputerViewType.ActiveDirectory);
			ResetView(ComputerViewType.IPNetwork);
		}

		/// <summary>
		/// Walks the existing nodes with AfterCheck detached, because UpdateTreeNode changes check
		/// states in code.
		/// </summary>
		public void UpdateView()
		{
			BeginUpdate();
			// update nodes/remove nodes
			AfterCheck -= _afterCheckTreeViewEventHandler;
			UpdateView(Nodes);
			_requiresViewUpdate = false;
			AfterCheck += _afterCheckTreeViewEventHandler;
			EndUpdate();
		}

		// may remove nodes from view..
		private void UpdateView(TreeNodeCollection nodes)
		{
			// Iterates backwards because nodes of deleted entries are removed from the collection
			// during the loop.
			for (int i = nodes.Count - 1; i >= 0; i = i - 1)
			{
				ComputerTreeNode node = (ComputerTreeNode)nodes[i];

				if (node != null && node.GroupEntry != null)
				{
					if (!node.GroupEntry.IsGroupState(GroupStateEnum.DELETE) )
					{
						UpdateTreeNode(node, node.GroupEntry);
						UpdateView(node.Nodes);
					}
					else
					{
						// The entry reference is cleared before the node is removed.
						node.GroupEntry = null;
						node.Remove();
					}
				}
			}
		}

		/// <summary>
		/// Records the view type first. ShowRootNode and the one-argument ExpandNode read
		/// _currentComputerViewType to choose how to load and expand.
		/// </summary>
		public void ResetView(ComputerViewType viewType)
		{
			_currentComputerViewType = viewType;

			if (viewType == ComputerViewType.Grouping)
			{
				ProcessTree(viewType, _computerTreeViewParent.IsGroupingViewSelected);
			}
			else if (viewType == ComputerViewType.NetworkNeighborhood)
			{
				ProcessTree(viewType, _computerTreeViewParent.IsNetworkNeighborhoodViewSelected);
			}
			else if (viewType == ComputerViewType.ActiveDirectory)
			{
				ProcessTree(viewType, _computerTreeViewParent.IsActiveDirectoryViewSelected);
			}
			else if (viewType == ComputerViewType.IPNetwork)
			{
				ProcessTree(viewType, _computerTreeViewParent.IsIPNetworkViewSelected);
			}
		}


		/// <summary>
		/// Shows the view when the parent has it selected and clears it otherwise.
		/// </summary>
		private void ProcessTree(ComputerViewType viewType, bool isViewSelected)
		{
			if (isViewSelected)
			{
				ShowTree(viewType);
			}
			else
			{
				ClearTree(viewType);
			}

		}

		/// <summary>
		/// Builds a root only when its field is null, so calling it again for a visible view has no
		/// effect. The container's Add* call supplies the root entry.
		/// </summary>
		public void ShowTree(ComputerViewType viewType)
		{
			try
			{
				switch (viewType)
				{
					case ComputerViewType.Grouping:
						if (_groupingRootNode == null)
						{
							_groupingRootNode = ShowRootNode (_groupContainer.AddGrouping() );
						}
						break;
					case ComputerViewType.NetworkNeighborhood: 
						if (_netNbHoodRootNode == null)
						{
							_netNbHoodRootNode = ShowRootNode (_groupContainer.AddNetworkNeighborhood());
						}						
						break;
					case ComputerViewType.ActiveDirectory:
						if (_activeDirRootNode == null)
						{
							_activeDirRootNode = ShowRootNode (_groupContainer.AddActiveDirectory());
						}						
						break;
					case ComputerViewType.IPNetwork:
						if (_ipNetworkRootNode == null)
						{
							_ipNetworkRootNode = ShowRootNode(_groupContainer.AddIPNetwork());
						}
						break;
					default:

						break;

				}
			}
			catch (Exception exception)
			{
				exception = exception;
			}
		}		


		/// <summary>
		/// Loads the entry from the container, adds it and its subtree to the top level, and
		/// expands it. For the network neighborhood view, it also loads the first child's children.
		/// _loadingRootNode is held for the whole build, and finally clears it and ends the update
		/// even if loading fails.
		/// </summary>
		private ComputerTreeNode ShowRootNode(GroupEntry entry)
		{
			ComputerTreeNode rootNode = null;
			try
			{
				_groupContainer.Load(entry,true, false, LoadTypeEnum.LOAD_ALL);
				_loadingRootNode = true;

				BeginUpdate();
				rootNode = AddToTree(entry, Nodes);
				if (rootNode != null)
				{
					if( _currentComputerViewType == ComputerViewType.NetworkNeighborhood )
					{
						ShowNodeChildren((ComputerTreeNode)rootNode.FirstNode, true);
					}				
					ExpandNode(rootNode);
				}
				
			}
			catch (Exception exception)
			{
				exception = exception;
			}
			finally
			{
				EndUpdate();
				_loadingRootNode = false;
			}

			return rootNode;
		}




		/// <summary>
		/// Does nothing outside live view. It reloads when the entry has not yet loaded its
		/// children from live data or the node has no child nodes, and it rebuilds the child nodes
		/// from scratch so they match the container.
		/// </summary>
		private void ShowNodeChildren(ComputerTreeNode node, bool ShowExpandedNode)
		{


			if (node == null)
			{
				return;
			}

			if (!_isLiveView)
			{
				return;
			}

			try
			{

				if ((!node.GroupEntry.IsGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_LIVE)) ||
					(node.Nodes.Count == 0))
				{

					// no children known, so must force and find out...
					_groupContainer.Load(node.GroupEntry,true, false, LoadTypeEnum.LOAD_ALL);

					BeginUpdate();
					node.Nodes.Clear();
					AddToTree(node.GroupEntry.Children, node.Nodes);
					EndUpdate();

				}

				// Ensure that it is expanded
				if (ShowExpandedNode)
				{
					if (!node.IsExpanded)
					{
						node.Expand();
					}
				}


			}
			catch (Exception exception)
			{
				exception = exception;
			}
		}

		/// <summary>
		/// The expansion depends on the view being built, not on the node. Non-live and grouping
		/// views expand the whole subtree. The network neighborhood view expands the node and its
		/// first child. Other live views expand only one level.
		/// </summary>
		private void ExpandNode(ComputerTreeNode node)
		{
			if (node == null)
			{
				return;
			}

			if ((!_isLiveView) || (_currentComputerViewType == ComputerViewType.Grouping))
			{
				if (!node.IsExpanded)
				{
					node.ExpandAll();
				}
			}
			else
			{
				if (_currentComputerViewType == ComputerViewType.NetworkNeighborhood)
				{
					if (!node.IsExpanded)
					{
						node.Expand();										
					}

					if (node.FirstNode != null && !node.FirstNode.IsExpanded)
							node.FirstNode.Expand();
				}
				else
				{
					node.Expand();
				}
			}
		}


		/// <summary>
		/// Detaches AfterCheck around the batch, so check states set while building do not run the
		/// selection logic.
		/// </summary>
		private void AddToTree(GroupEntries entries, TreeNodeCollection nodes)
		{
			if (entries == null)
			{
				return;
			}

			AfterCheck -= _afterCheckTreeViewEventHandler;

			foreach (GroupEntry entry in entries) 
			{
				_AddToTree(entry, nodes);
			}


			AfterCheck += _afterCheckTreeViewEventHandler ; 


		}


		/// <summary>
		/// Single-entry form. It also detaches AfterCheck and returns the created node, or null
		/// when the entry is filtered out.
		/// </summary>
		private ComputerTreeNode AddToTree(GroupEntry entry, TreeNodeCollection nodes)
		{
			AfterCheck -= _afterCheckTreeViewEventHandler;

			ComputerTreeNode rootNode = _AddToTree(entry, nodes);

			AfterCheck +=  _afterCheckTreeViewEventHandler ; 

			return rootNode;

		}


		/// <summary>
		/// Creates a node for an entry and, recursively, its children. Null and system entries are
		/// skipped. So are non-root groupings disabled for the feature and, in non-live view,
		/// machines that fail the filter.
		/// </summary>
		private ComputerTreeNode _AddToTree(GroupEntry entry, TreeNodeCollection nodes)
		{
			if (entry == null)
			{
				return null;
			}

			if (entry.IsGroupType(GroupTypeEnum.SYSTEM))
			{
				return null;
			}

			if ( (!_isLiveView) && (entry.IsGroupType(GroupTypeEnum.MACHINE)))
			{
				if (_machineFilterMode)
				{
					// All bits of the mask must be present. For example, with mask 5, machine
					// flags 7 pass and flags 4 fail. A mask of 0 lets every machine through.
					if ((entry.Machine.Flags & _machineFlags) != _machineFlags)
					{
						return null;
					}
				}
				else
				{
					if (!_groupContainer.IsAlreadyLicensed(entry, _featureNumber))
					{
						return null;
					}
				}
			}
			
			// if disabled at this level, then don't add it
			if (entry.IsGroupType(GroupTypeEnum.GROUPING) && 
				!entry.IsGroupType(GroupTypeEnum.ROOT) && 
				(!_groupContainer.IsEnabledFeature(entry, _featureNumber)))
				return null;

			// Roots are placed in a fixed order no matter which is built first: grouping, then
			// network neighborhood, then Active Directory, with other roots appended. For example,
			// with grouping shown and the network view hidden, Active Directory goes to index 1.
			ComputerTreeNode rootNode = new ComputerTreeNode(entry);


			// put discovery node in correct place in grouping or netNbhood view
			if (entry.IsGroupType(GroupTypeEnum.ROOT))
			{
				if (entry.IsGroupType(GroupTypeEnum.GROUPING))
				{
					nodes.Insert(0, rootNode);
				}
				else if (entry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD))
				{
					if (_groupingRootNode == null)
					{
						nodes.Insert(0, rootNode);
					}
					else
					{
						nodes.Insert(1, rootNode);
					}

				}
				else if (entry.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY))
				{
					if ((_groupingRootNode == null) && (_netNbHoodRootNode == null))
					{
						nodes.Insert(0, rootNode);
					}
					else if((_groupingRootNode == null && _netNbHoodRootNode != null) || 
						(_groupingRootNode != null && _netNbHoodRootNode == null))
					{
						nodes.Insert(1, rootNode);
					}
					else
					{
						nodes.Insert(2, rootNode);
					}
				}
				else
				{
					nodes.Add(rootNode);
				}
			}
			else
			{
				nodes.Add(rootNode);
			}


			// UpdateTreeNode can remove the node in non-live view. Children are only added when it
			// survives.
			rootNode = UpdateTreeNode(rootNode, entry);

			if (rootNode != null)
			{
				foreach(GroupEntry childNode in entry.Children) 
				{
					_AddToTree(childNode, rootNode.Nodes);
				}
			}
			return rootNode;

		}

		/// <summary>
		/// Refreshes the icon and, when _loadCheckState is on, the machine's check from the stored
		/// selection. In non-live view, it removes non-root nodes whose feature is disabled and
		/// returns null for them.
		/// </summary>
		private ComputerTreeNode UpdateTreeNode(ComputerTreeNode node, GroupEntry entry)
		{
			SetNodeIcon(node, entry);
			bool isFeatureEnabled = _groupContainer.IsEnabledFeature(entry, _featureNumber);

			if (_loadCheckState)
			{
				// live view forces selection of past selection
				if (entry.IsGroupType(GroupTypeEnum.MACHINE))
				{
					bool nodeIsSelected = entry.IsSelected(_selectionNumber) && (isFeatureEnabled);
					SetNodeCheckState(node, nodeIsSelected);
				}
			}

			if (!_isLiveView)
			{
				if (!entry.IsGroupType(GroupTypeEnum.ROOT) && !isFeatureEnabled)
				{
					node.GroupEntry = null;
					node.Remove();
					return null;
				}
			}
			return node;
		}


		/// <summary>
		/// Machines show the licensed or unlicensed icon according to whether the feature is
		/// enabled. Other types are tested in order, so the first matching type sets the icon. The
		/// selected icon always matches the normal icon.
		/// </summary>
		private void SetNodeIcon(ComputerTreeNode node, GroupEntry entry)
		{
			if (entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				node.ImageIndex = (_groupContainer.IsEnabledFeature(entry, _featureNumber)) ? 
					((int)ImageType.LicensedComputer) : 
					((int) ImageType.UnlicensedComputer);
			}
			else if (entry.IsGroupType(GroupTypeEnum.GROUPING))
			{
				node.ImageIndex = (int)ImageType.Grouping;
			}				
			else if (entry.IsGroupType(GroupTypeEnum.DOMAIN))
			{
				node.ImageIndex = (int)ImageType.Domain;
			}
			else if (entry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD))
			{
				node.ImageIndex = (int)ImageType.NetworkNeighborhood;
			}
			else if (entry.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY))
			{
				node.ImageIndex = (int)ImageType.ActiveDirectory;
			}
			else if (entry.IsGroupType(GroupTypeEnum.IP_NETWORK))
			{
				node.ImageIndex = (int)ImageType.IPNetwork;
			}

			node.SelectedImageIndex = node.ImageIndex;

		}

		/// <summary>
		/// Removes one view's root from the tree inside an update block. The other roots are left
		/// as they are.
		/// </summary>
		public void ClearTree(ComputerViewType viewType)
		{
			BeginUpdate();
			if (viewType == ComputerViewType.Grouping)
			{
				ClearRootNode(ref _groupingRootNode);
			}
			else if (viewType == ComputerViewType.NetworkNeighborhood)
			{
				ClearRootNode(ref _netNbHoodRootNode);
			}
			else if (viewType == ComputerViewType.ActiveDirectory)
			{
				ClearRootNode(ref _activeDirRootNode);
			}
			else if (viewType == ComputerViewType.IPNetwork)
			{
				ClearRootNode(ref _ipNetworkRootNode);
			}
			EndUpdate();
		}

		/// <summary>
		/// Passed by ref so that the root field itself is nulled, which lets ShowTree rebuild it
		/// later.
		/// </summary>
		private void ClearRootNode(ref ComputerTreeNode rootNode)
		{
			if (rootNode != null)
			{
				rootNode.GroupEntry = null;
				rootNode.Remove();
				rootNode = null;		
			}
		}

		/// <summary>
		/// Asks for confirmation, then deletes the selected node. It relies on SelectedNode being a
		/// ComputerTreeNode.
		/// </summary>
		public void DeleteSelectedGrouping()
		{
			DialogResult dr = MessageBox.Show(LocalizableResources.GetString("string.DeleteSelectedGrouping.ConfirmText"), 
				LocalizableResources.GetString("string.DeleteSelectedGrouping.ConfirmTitle"), 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			
			if (dr == DialogResult.No)
			{
				return;
			}

			DeleteSelectedNode((ComputerTreeNode)SelectedNode);
		}

		/// <summary>
		/// Asks once, then removes checked nodes under every visible root.
		/// </summary>
		public void DeleteCheckedNodes()
		{
			DialogResult dr = MessageBox.Show(LocalizableResources.GetString("string.DeleteCheckedNodes.ConfirmText"), 
				LocalizableResources.GetString("string.DeleteCheckedNodes.ConfirmTitle"), MessageBoxButtons.YesNo); 

			if (dr == DialogResult.No)
			{
				return;
			}

			DeleteCheckedNode(_groupingRootNode);
			DeleteCheckedNode(_netNbHoodRootNode);
			DeleteCheckedNode(_activeDirRootNode);
			DeleteCheckedNode(_ipNetworkRootNode);
		}

		private void DeleteSelectedNode(ComputerTreeNode node)
		{
			if (node != null)
			{
				try
				{
					_groupContainer.SetForSave(node.GroupEntry, _featureNumber, false, false);
					// AfterSelect is detached while the node is removed, so the selection change
					// caused by the removal does not load another node's children.
					AfterSelect -= _afterSelectTreeViewEventHandler;
					_groupContainer.RemoveGroup(node.GroupEntry, _featureNumber);
					node.Remove();
					AfterSelect += _afterSelectTreeViewEventHandler;

				}
				catch (Exception exception)
				{
					MessageBox.Show(exception.ToString() );
				}

			}
		}


		/// <summary>
		/// A fully checked non-root node is marked for saving and removed along with its subtree.
		/// Otherwise, its children are visited from last to first, so removals do not shift the
		/// indices still to be visited. Roots are never removed, but their children are checked.
		/// </summary>
		private void DeleteCheckedNode(ComputerTreeNode node)
		{

			if (node == null)
			{
				return;
			}

			try
			{
				if ((GetNodeState(node) == NodeState.CHECKED_STATE) && (!node.GroupEntry.IsGroupType(GroupTypeEnum.ROOT)))
				{
					_groupContainer.SetForSave(node.GroupEntry, _featureNumber, false, true);
					node.GroupEntry = null;
					node.Remove();
				}
				else
				{
					int count = node.Nodes.Count;

					for (int i = count - 1; i >= 0; i--)
					{
						DeleteCheckedNode((ComputerTreeNode)node.Nodes[i]);
					}
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.ToString() );
			}
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Besides the designer components, it unsubscribes from the three group container
			// events, so that the container no longer holds a reference to this disposed control.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

				
				((BaseGroupContainer)_groupContainer).eGroupContainerChange -= _groupContainerChangeEventHandler;
				((BaseGroupContainer)_groupContainer).eGroupDataStoreChange -= _groupDataStoreChangeEventHandler;
				((BaseGroupContainer)_groupContainer).eMachineDataStoreChange -= _groupMachineDataStoreChangeEventHandler;



			}
			base.Dispose( disposing );
		}

	}
}
