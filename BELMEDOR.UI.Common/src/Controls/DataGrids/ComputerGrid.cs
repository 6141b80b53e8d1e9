/*
 * Sets up a five-column grid of computers, keeping a group container, a feature number and a live
 * or summary flag. The constructor lays out headers and widths, then builds quick filters through
 * PrepareGridData. PopulateGridData fills every row and merges adjacent equal group names in
 * column 1.
 */
using System;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	public class ComputerGrid : GridControl
	{
		#region global variables
		protected BELMEDOR.Grouping.GroupContainer _groupContainer = null;

		protected BELMEDOR.Grouping.GroupEntry _rootEntry = null;

		protected int _featureNumber = 0;

		// Using this flag to distinguish if this grid is used for a dynamic/live or summary view.
		protected bool _liveView = false;
		#endregion

		#region properties
		public BELMEDOR.Grouping.GroupContainer GroupContainer
		{
			get
			{
				return this._groupContainer;
			}
			set
			{
				this._groupContainer = value;
				// The event passes the new value, not the grid, as sender, and it fires even when
				// the value is unchanged.
				if (this.GroupContainerChanged != null)
					GroupContainerChanged(value, new EventArgs());
			}
		}

		public BELMEDOR.Grouping.GroupEntry RootEntry
		{
			get
			{
				return this._rootEntry;
			}
			set
			{
				this._rootEntry = value;
				if (this.RootEntryChanged != null)
					RootEntryChanged(value, new EventArgs());
			}
		}
		#endregion

		#region events
		public event EventHandler GroupContainerChanged;

		public event EventHandler RootEntryChanged;
		#endregion

		public ComputerGrid(BELMEDOR.Grouping.GroupContainer groupContainer, int featureNumber, bool liveView)
		{
			MyInitializeComponent(groupContainer, featureNumber, liveView);
			this.PrepareGridData();
		}

		#region common management methods
		private void MyInitializeComponent(BELMEDOR.Grouping.GroupContainer groupContainer, int featureNumber, bool liveView)
		{
			_featureNumber = featureNumber;
			this._groupContainer = groupContainer;
			this._liveView = liveView;

			// Table layout data
			this.ColCount = 5;
			this.RowCount = 16;

			this.ColWidths[0] = 0;  // hidden first column

			this[0, 1].Text = "Group";
			this.ColWidths[1] = 100;

			this[0, 2].Text = "Machine";
			this.ColWidths[2] = 120;

			this[0, 3].Text = "Path";
			this.ColWidths[3] = 200;

			this[0, 4].Text = "Operating System";
			this.ColWidths[4] = 160;

			this[0, 5].Text = "Type";
			this.ColWidths[5] = 100;
		}

		protected void PopulateGridData()
		{
			Random		random = new Random();
			int groupCounter = 0;
			
			string[] group = {"Accounting", "Design", "Sales", "Support"};
			string[] os = {"Windows XP", "Windows 2000", "Windows 98", "Windows Me"};
			string[] type = {"Local", "Remote"};

			this.Enabled = false;
			this.BeginUpdate();

			int rowCounter;
			for (rowCounter=1; rowCounter<=this.RowCount; rowCounter++)
			{
				this[rowCounter, 1].Text = group[groupCounter];
				// The increment comes after the assignment, so rows 1-4 get Accounting, 5-8
				// Design, 9-12 Sales and 13-16 Support.
				if (rowCounter % 4 == 0)
				{
					groupCounter ++;
					groupCounter %= 4;
				}

				// Numbers machines 1 to 4 within each group; for example, row 6 gives Design2.
				this[rowCounter, 2].Text = this[rowCounter, 1].Text + ((rowCounter-1) % 4 + 1);
				this[rowCounter, 3].Text = this[rowCounter, 1].Text.ToLower() + "lab.corp.example";

				this[rowCounter, 4].Text = os[random.Next(4)];
				this[rowCounter, 5].Text = type[random.Next(2)];
			}

			// Merges each run of equal group cells; while dataArray is smaller than RowCount ×
			// ColCount, the merge compares cell texts instead.
			SetCellCovering(1);

			this.EndUpdate();
			this.Enabled = true;
			this.Refresh();
		}
		#endregion

	}
}
