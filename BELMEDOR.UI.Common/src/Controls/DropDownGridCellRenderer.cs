/*
 * Renders a drop-down-grid cell whose drop-down shows the grid and title panel held by its
 * DropDownGridCellModel, rather than ones the renderer creates itself. Because both come from the
 * model, every cell that shares one model shows the same grid and panel instances.
 */
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	public class DropDownGridCellRenderer : GridDropDownGridCellRenderer
	{
		private GridControlBase grid;
		private Panel panel;

		public DropDownGridCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
			: base(grid, cellModel)
		{
			// Disables typing in the cell and uses a combo-box style button to open the drop-down.
			this.DisableTextBox = true;
			this.DropDownButton = new GridCellComboBoxButton(this);
			this.grid = null;
		}

		/// <summary>
		/// The model's grid is fetched before the base call, because CreateInnerControl hands back
		/// this field instead of building a grid.
		/// </summary>
		protected override void OnInitialize(int rowIndex, int colIndex)
		{
			this.grid = ((DropDownGridCellModel)this.Model).EmbeddedGrid;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			base.OnInitialize(rowIndex, colIndex);
			this.grid.BringToFront();
		}

		protected override void InitializeDropDownContainer()
		{
			base.InitializeDropDownContainer();
			this.panel = ((DropDownGridCellModel)this.Model).ButtonPanel;
			this.panel.BackColor = UIManager.Color.AppPageWizardTitle;
			this.panel.Dock = DockStyle.Top;
			this.panel.Height = UIManager.Measurement.AppPageWizardTitleHeight;
			this.DropDownContainer.Controls.Add(this.panel);
			this.DropDownContainer.IgnoreDialogKey = false;
		}

		protected override System.Windows.Forms.Control CreateInnerControl(out GridControlBase grid)
		{
			grid = this.grid;
			grid.Dock = System.Windows.Forms.DockStyle.Fill;
			grid.CausesValidation = false;
			this.grid.BringToFront();
			return grid;
		}
	}
}
