/*
 * Hosts a ComputerTreeView in grouping view inside a task panel, with three related-task items
 * beside it: create a group, delete the selected group, and toggle the network view item. The
 * constructor stores the group container and the two numbers before it builds the UI, because
 * MyInitialization passes this control to the tree view as its parent. Each task-item click first
 * acts on the tree view, or on its own selection, and then raises RelatedTaskItemClicked to the
 * owning page. A change of tree selection only updates whether deletion is enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;

using BELMEDOR.Grouping;
using BELMEDOR.UI.Common;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Panel for selecting computer groups.
	/// </summary>
	public class SelectGroupsControl : AppPageContentTaskPanel, IComputerTreeViewParent
	{
		#region Event declarations

		public event System.EventHandler ComputerSelectionChanged;
		public event System.EventHandler RelatedTaskItemClicked;
		#endregion

		#region fields and properties
		/// <summary>
		/// Created in MyInitialization in this order, with a separator line between each pair; the
		/// Name strings set there tell the items apart.
		/// </summary>
		protected RelatedTaskItem _newGroupTaskItem;
		protected RelatedTaskItem _deleteSelectedTaskItem;
		protected RelatedTaskItem _showNetworkViewTaskItem;

		protected ComputerTreeView _groupTreeView;

		/// <summary>
		/// Supplied by the caller and only exposed through the GroupContainer property in this
		/// class.
		/// </summary>
		protected GroupContainer _groupContainer;
		protected int _featureNumber;
		protected int _selectionNumber;

		public GroupContainer GroupContainer
		{
			get {return _groupContainer;}
		}
		public ComputerTreeView ComputerTreeView
		{
			get {return _groupTreeView;}
		}
		public int Feature
		{
			get {return _featureNumber;}
			set {_featureNumber = value;}
		}
		public int SelectionNumber
		{
			get {return _selectionNumber;}
			set {_selectionNumber = value;}
		}
		/// <summary>
		/// Fixed answers: this panel always reports the live and grouping views as selected and the
		/// three network views as not, whatever state any task item is in.
		/// </summary>
		public bool IsLiveViewSelected	{get {return true;} }
		public bool IsGroupingViewSelected {get {return true;} }
		public bool IsNetworkNeighborhoodViewSelected  {get {return false;} }
		public bool IsActiveDirectoryViewSelected  {get {return false;} }
		public bool IsIPNetworkViewSelected  {get {return false;} }
		#endregion


		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The fields are assigned before MyInitialization because it passes this control to the
		/// ComputerTreeView constructor, so the parent's properties already hold the caller's
		/// values.
		/// </summary>
		public SelectGroupsControl(GroupContainer groupContainer, int featureNumber, int selectionNumber)
		{
			_groupContainer = groupContainer;
			_featureNumber = featureNumber;
			_selectionNumber = selectionNumber;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			MyInitialization();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private void MyInitialization()
		{
			// The tree view is built before layout is suspended and added to the content panel
			// below; IsLiveViewSelected is always true here.
			_groupTreeView = new ComputerTreeView(this, IsLiveViewSelected);

			this.SuspendLayout();
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.InnerPanel.Controls.Add(_groupTreeView);
			_contentPanel.TitleText = LocalizableResources.GetString("string.ComputerView");
			_groupTreeView.AfterSelect += new TreeViewEventHandler(_groupTreeView_AfterSelect);

			_newGroupTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.NewGroup"), "");
			_newGroupTaskItem.Name = "NewGroup";
			_newGroupTaskItem.Click += new EventHandler(_newGroupTaskItem_Click);

			_relatedTaskNavigator.AddLine();

			_deleteSelectedTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.DeleteSelected"), "");
			_deleteSelectedTaskItem.Name = "DeleteGroup";
			_deleteSelectedTaskItem.Click += new EventHandler(_deleteSelectedTaskItem_Click);

			_relatedTaskNavigator.AddLine();

			_showNetworkViewTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ShowNetworkView"), "");
			_showNetworkViewTaskItem.Name = "ShowNetworkView";
			_showNetworkViewTaskItem.IsExclusive = false;
			_showNetworkViewTaskItem.Click += new EventHandler(_showNetworkViewTaskItem_Click);


			this.ResumeLayout();
			// The view is reset only after ResumeLayout; the Nodes[0] access below assumes the
			// grouping view has at least one root node, otherwise the indexer throws.
			_groupTreeView.ResetView(ComputerViewType.Grouping);
			// Starts the network-view toggle in the on state; each later click flips it.
			_showNetworkViewTaskItem.Selected = true;
			_groupTreeView.SelectedNode = _groupTreeView.Nodes[0];
			// Forced off after the first node is selected, so deletion starts disabled whatever
			// the AfterSelect handler decided.
			_deleteSelectedTaskItem.Enabled = false;
		}

        #region Event handling functions

        /// <summary>
        /// Event handling function for clicking New Grouping.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _newGroupTaskItem_Click(object sender, EventArgs e)
        {
            // The tree view makes the change; the event is raised only after this call returns.
            _groupTreeView.CreateNewGrouping();

            if (RelatedTaskItemClicked != null)
            {
                RelatedTaskItemClicked(sender, e);
            }
        }

        /// <summary>
        /// Event handling function for clicking Delete Selected Grouping
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _deleteSelectedTaskItem_Click(object sender, EventArgs e)
        {
            _groupTreeView.DeleteSelectedGrouping();
            if (RelatedTaskItemClicked != null)
            {
                RelatedTaskItemClicked(sender, e);
            }
        }

        /// <summary>
        /// Event handling function for clicking Show Network View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _showNetworkViewTaskItem_Click(object sender, EventArgs e)
        {
            // Flips the toggle that initialization switched on: the first click turns it off, the
            // next turns it back on; no tree view call is made here.
            _showNetworkViewTaskItem.Selected = !_showNetworkViewTaskItem.Selected;
            // this refreshes the selection state of computers
            if (RelatedTaskItemClicked != null)
            {
                RelatedTaskItemClicked(sender, e);
            }
        }



        /// <summary>
        /// Event handling function for AfterSelect event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _groupTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Enabled exactly when the selected node differs from TopNode; for example, just after
            // initialization Nodes[0] is selected, and if that node is also TopNode, deletion
            // stays disabled.
            _deleteSelectedTaskItem.Enabled = ((_groupTreeView.SelectedNode == _groupTreeView.TopNode) ? false : true);
        }
        #endregion

    }
}
