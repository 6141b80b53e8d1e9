/*
 * Hosts a ComputerTreeView in a task panel and lets the user pick network views through three
 * toggle items nested under a network view parent item: neighborhood, Active Directory and IP
 * address. Each toggle click flips its item and rolls the flip back if it would leave none of the
 * three selected; otherwise it resets the tree to that item's view type and brings the tree to the
 * front. Every toggle click then raises RelatedTaskItemClicked, even when the flip was rolled
 * back. The view flags this control reports as the tree view's parent read these items' Selected
 * states.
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
	/// Panel for selecting computers from the network views.
	/// </summary>
	public class SelectNetworkComputersControl : AppPageContentTaskPanel, IComputerTreeViewParent
	{
		#region Event declarations

		public event System.EventHandler ComputerSelectionChanged;
		public event System.EventHandler RelatedTaskItemClicked;
		#endregion

		#region fields and properties
		/// <summary>
		/// Parent item only; the three toggles are added under it, and it has no click handler of
		/// its own.
		/// </summary>
		protected RelatedTaskItem _networkViewTaskItem;
		protected RelatedTaskItem _netNbHoodViewTaskItem;
		protected RelatedTaskItem _activeDirViewTaskItem;
		protected RelatedTaskItem _ipNetworkViewTaskItem;

		protected ComputerTreeView _networkTreeView;

		protected GroupContainer _groupContainer;
		protected int _featureNumber;
		protected int _selectionNumber;

		public GroupContainer GroupContainer
		{
			get {return _groupContainer;}
		}
		public ComputerTreeView ComputerTreeView
		{
			get {return _networkTreeView;}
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
		public bool IsLiveViewSelected	{get {return true;} }
		public bool IsGroupingViewSelected {get {return false;} }
		/// <summary>
		/// These getters dereference task items created in MyInitialization, so reading them before
		/// that point throws NullReferenceException; they report the current toggle state, unlike
		/// the two constant flags above.
		/// </summary>
		public bool IsNetworkNeighborhoodViewSelected  {get {return _netNbHoodViewTaskItem.Selected;} }
		public bool IsActiveDirectoryViewSelected  {get {return _activeDirViewTaskItem.Selected;} }
		public bool IsIPNetworkViewSelected  {get {return _ipNetworkViewTaskItem.Selected;} }
		#endregion


		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The fields are set before MyInitialization, which hands this control to the
		/// ComputerTreeView constructor as its parent.
		/// </summary>
		public SelectNetworkComputersControl(GroupContainer groupContainer, int featureNumber, int selectionNumber)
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
			// Built before the task items exist; only the constant IsLiveViewSelected is read at
			// this point.
			_networkTreeView = new ComputerTreeView(this, IsLiveViewSelected);

			this.SuspendLayout();
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.InnerPanel.Controls.Add(_networkTreeView);
			_contentPanel.TitleText = LocalizableResources.GetString("string.NetworkView");

			_networkViewTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.NetworkView"), "");

			_netNbHoodViewTaskItem = _relatedTaskNavigator.AddTaskItem(_networkViewTaskItem, LocalizableResources.GetString("string.DomainView"), "");
			_netNbHoodViewTaskItem.IsExclusive = false;
			_netNbHoodViewTaskItem.Click += new EventHandler(_netNbHoodViewTaskItem_Click);

			_activeDirViewTaskItem = _relatedTaskNavigator.AddTaskItem(_networkViewTaskItem, LocalizableResources.GetString("string.ActiveDirView"), "");
			_activeDirViewTaskItem.IsExclusive = false;
			_activeDirViewTaskItem.Click +=new EventHandler(_activeDirViewTaskItem_Click);
			
			_ipNetworkViewTaskItem = _relatedTaskNavigator.AddTaskItem(_networkViewTaskItem, LocalizableResources.GetString("string.IPAddressView"), "");
			_ipNetworkViewTaskItem.IsExclusive = false;
			_ipNetworkViewTaskItem.Click += new EventHandler(_ipNetworkViewTaskItem_Click);

			this.ResumeLayout();
			// Runs last, after ResumeLayout and after all three toggles exist, since the click
			// path it starts reads the Selected state of all three.
			_netNbHoodViewTaskItem.PerformClick();
		}







		#region Event handling functions

		private void _netNbHoodViewTaskItem_Click(object sender, EventArgs e)
		{
			ProcessComputerViewTaskItemClick(ComputerViewType.NetworkNeighborhood, _netNbHoodViewTaskItem);
			RelatedTaskItem_Click(sender, e);
		}

		private void _activeDirViewTaskItem_Click(object sender, EventArgs e)
		{
			ProcessComputerViewTaskItemClick(ComputerViewType.ActiveDirectory, _activeDirViewTaskItem);
			RelatedTaskItem_Click(sender, e);
		}

		private void _ipNetworkViewTaskItem_Click(object sender, EventArgs e)
		{
			ProcessComputerViewTaskItemClick(ComputerViewType.IPNetwork, _ipNetworkViewTaskItem);
			RelatedTaskItem_Click(sender, e);
		}

		/// <summary>
		/// Flips first and then checks, so the check sees the state this click would produce.
		/// </summary>
		private void ProcessComputerViewTaskItemClick(ComputerViewType computerViewType, RelatedTaskItem taskItem)
		{
			taskItem.Selected = !taskItem.Selected;
			// Keeps at least one view selected: if only the neighborhood item is on and it is
			// clicked, it flips to off and all three read false, so it is flipped back on and the
			// method returns without touching the tree view.
			if (!_netNbHoodViewTaskItem.Selected && !_activeDirViewTaskItem.Selected && !_ipNetworkViewTaskItem.Selected)
			{
				taskItem.Selected = !taskItem.Selected;
				return;
			}
			// Reached whether the click turned the item on or off; with neighborhood and Active
			// Directory both on, clicking Active Directory turns it off yet still resets the view
			// to ActiveDirectory.
			this.ComputerTreeView.ResetView(computerViewType);
			this.ComputerTreeView.BringToFront();
		}

		/// <summary>
		/// Shared by all three toggle handlers and called after ProcessComputerViewTaskItemClick,
		/// including when the flip was rolled back.
		/// </summary>
		private void RelatedTaskItem_Click(object sender, EventArgs e)
		{
			if (RelatedTaskItemClicked != null)
			{
				RelatedTaskItemClicked(sender, e);
			}
		}



		#endregion
	}
}
