/*
 * Stacks a groups tree over a network computers tree, both built from the same GroupContainer,
 * feature number and selection number, with a one-pixel splitter between them. MyInitialization
 * runs from the constructor after the fields are stored, and it sets the editing options of each
 * tree, docks them and wires the events. Task item clicks from the groups tree are forwarded
 * through RelatedTaskItemClicked, and a ShowNetworkView item also toggles the lower tree. Each
 * resize keeps the lower tree at half the height of the panel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Microsoft.Win32;
using BELMEDOR.Grouping;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	public class ManageGroupsControl: Panel
	{
		protected SelectGroupsControl _selectGroupsControl;
		protected SelectNetworkComputersControl _selectNetworkComputersControl;

		protected Splitter _viewSplitter;

		protected GroupContainer _groupContainer;

		public event EventHandler ComputerSelectionChanged;
		public event EventHandler	RelatedTaskItemClicked;

		protected int	_featureNumber = 0;
		protected int	_selectionNumber = 0;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The three arguments are stored before MyInitialization because it passes them to both
		/// child controls.
		/// </summary>
		public ManageGroupsControl(GroupContainer groupContainer, int featureNumber, int selectionNumber)
		{
			_groupContainer	= groupContainer;
			_featureNumber	= featureNumber;
			_selectionNumber	= selectionNumber;
			
			InitializeComponent();

			MyInitialization();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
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

		#region Initialization

		private void MyInitialization()
		{
			_selectGroupsControl				= new SelectGroupsControl(_groupContainer, _featureNumber, _selectionNumber);
			_selectNetworkComputersControl			= new SelectNetworkComputersControl(_groupContainer, _featureNumber, _selectionNumber);

			_viewSplitter			= new Splitter();

			this.SuspendLayout();

			//
			// General Computers Tree
			//
			_selectGroupsControl.ComputerTreeView.AllowDrag						= true;
			// The groups tree accepts drops and label edits, while the network tree below only
			// acts as a drag source.
			_selectGroupsControl.ComputerTreeView.AllowDrop						= true;
			_selectGroupsControl.ComputerTreeView.LabelEdit						= true;
			_selectGroupsControl.ComputerTreeView.CheckBoxes					= false;
			_selectGroupsControl.ComputerTreeView.ShowRootLines					= false;

			_selectGroupsControl.Dock	=	DockStyle.Fill;

			_selectGroupsControl.RelatedTaskItemClicked += new EventHandler(RelatedTaskItem_Click);

 		   	//
			// Network Computers Tree
			//
			_selectNetworkComputersControl.ComputerTreeView.AllowDrag				= true;
			_selectNetworkComputersControl.ComputerTreeView.AllowDrop				= false;
			_selectNetworkComputersControl.ComputerTreeView.LabelEdit				= false;
			_selectNetworkComputersControl.ComputerTreeView.CheckBoxes				= false;
			_selectNetworkComputersControl.Dock			= DockStyle.Bottom;
			// At construction this uses the default panel height; OnResize works it out again
			// whenever the panel changes size.
			_selectNetworkComputersControl.Height		= this.Height/2;

			//
			// Splitter at the bottom
			//
			_viewSplitter.BackColor				= Color.White;
			_viewSplitter.Dock					= DockStyle.Bottom;
			_viewSplitter.Height				= 1;
			_viewSplitter.Width					= 1;

			// The Fill control is added first because WinForms docks from the end of the
			// collection, so the bottom tree and the splitter claim their space before the groups
			// tree fills the rest.
			this.Controls.Add(_selectGroupsControl);
			this.Controls.Add(_viewSplitter);
			this.Controls.Add(_selectNetworkComputersControl);

			//
			// Event Handlers
			//
			ComputerSelectionChanged			+= new EventHandler(ManageGroupsControl_ComputerSelectionChanged);
			
            // A height set by dragging the splitter is replaced by half the panel height on the
            // next resize.
            this.Resize							+= new EventHandler(OnResize);

			this.ResumeLayout();
		}

		#endregion
		
		#region Event Handling

		private void RelatedTaskItem_Click(object sender, EventArgs e)
		{
			RelatedTaskItem task = sender as RelatedTaskItem;
			
			if(task == null)
				return;

			// For the ShowNetworkView item, the item's Selected state becomes the visibility of
			// the lower tree; all items are then forwarded.
			if(task.Name == "ShowNetworkView")
                _selectNetworkComputersControl.Visible = task.Selected;
			
			if(RelatedTaskItemClicked != null)
				RelatedTaskItemClicked(sender, e);
		}

		private void ManageGroupsControl_ComputerSelectionChanged(object sender, EventArgs e)
		{

		}

		private void OnResize(object sender, System.EventArgs e)
		{
			
			// For example, a panel 601 pixels high gives the network tree 300 pixels, because
			// integer division drops the remainder.
			_selectNetworkComputersControl.Height = this.Height/2;

		}

		#endregion
	}
}
