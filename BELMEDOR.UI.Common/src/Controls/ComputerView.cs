/*
 * A user control that stacks a computer tree view and a computer grid in the same fill-docked area
 * and shows one at a time by bringing it to the front. The constructor runs the designer setup,
 * then MyInitialization stores the group container, feature number and live-view flag and builds
 * the grid from them. The GroupContainer and RootEntry setters store the new value and raise their
 * change events with that value as the sender.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

using BELMEDOR;
using BELMEDOR.Grouping;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common.Controls.DataGrids;

namespace BELMEDOR.UI.Common.Controls
{
	public class ComputerView : System.Windows.Forms.UserControl
	{
		protected ComputerTreeView _treeView;
		protected BELMEDOR.UI.Common.Controls.DataGrids.ComputerGrid _gridView;
		protected BELMEDOR.Grouping.GroupContainer _groupContainer;
		protected BELMEDOR.Grouping.GroupEntry _rootEntry;
	
		#region protected members

		protected int _featureNumber = 0;
		protected bool _liveView = false;
			
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region public properties

		public ComputerTreeView TreeView
		{
			get 
			{
				return _treeView;
			}
		}

		public BELMEDOR.UI.Common.Controls.DataGrids.ComputerGrid GridView
		{
			get
			{
				return _gridView;
			}
		}

		public event EventHandler SessionChanged;
		public event EventHandler GroupContainerChanged;
		public event EventHandler RootEntryChanged;

		public GroupContainer GroupContainer
		{
			get
			{
				return _groupContainer;
			}
			// Raises GroupContainerChanged on every set, even when the value is unchanged, and the
			// new container is the sender. The grid keeps the container it was given at
			// construction.
			set
			{
				_groupContainer = value;

				if(GroupContainerChanged != null)
				{
					GroupContainerChanged(value, new EventArgs());
				}
			}
		}

		public GroupEntry RootEntry
		{
			get
			{
				return _rootEntry;
			}
			// Works like the GroupContainer setter: the event fires on every set, with the new
			// entry as the sender.
			set
			{
				_rootEntry = value;

				if(RootEntryChanged != null)
				{
					RootEntryChanged(value, new EventArgs());
				}
			}
		}

		#endregion

		public ComputerView(GroupContainer groupContainer, int featureNumber, bool liveView)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization(groupContainer, featureNumber, liveView);
		}

		#region public methods

		/// <summary>
		/// Both views are docked to fill this control, so the z-order alone decides which one is
		/// visible.
		/// </summary>
		public void ShowTreeView()
		{
			_treeView.BringToFront();
		}

		public void ShowGridView()
		{
			_gridView.BringToFront();
		}

		public void LoadData(bool loadComputers)
		{
		}

		public void DeleteSelectedGrouping()
		{
			_treeView.DeleteSelectedGrouping();
		}

		public void CreateNewGrouping()
		{
		}
		public void ResetComputerView()
		{
		}

		#endregion

		#region protected methods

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

		/// <summary>
		/// The fields are set before the grid is built because the grid's constructor takes them.
		/// Controls added later sit behind earlier ones in the z-order, so the tree view is on top
		/// until ShowGridView is called.
		/// </summary>
		protected void MyInitialization(GroupContainer groupContainer, int featureNumber, bool liveView)
		{
			_featureNumber = featureNumber;
			_groupContainer = groupContainer;
			_liveView = liveView;
			_gridView = new BELMEDOR.UI.Common.Controls.DataGrids.ComputerGrid(_groupContainer, _featureNumber, _liveView);

			_treeView.Dock = DockStyle.Fill;
			_gridView.Dock = DockStyle.Fill;

			Controls.Add(_treeView);
			Controls.Add(_gridView);

			Dock = DockStyle.Fill;
		}
		#endregion
	}	
}
