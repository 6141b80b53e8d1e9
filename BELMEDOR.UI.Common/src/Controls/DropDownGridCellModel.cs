/*
 * A Syncfusion drop-down-grid cell model that owns the grid shown in the drop-down and a panel for
 * the drop-down's top strip. It gives its cells DropDownGridCellRenderer instances, which read
 * both objects from it.
 */
using System.Runtime.Serialization;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls 
{
	public class DropDownGridCellModel : GridDropDownGridCellModel 
	{
		private GridControlBase _embbeddedGrid;
		private Panel _buttonPanel;

		public GridControlBase EmbeddedGrid 
		{
			get 
			{
				// Created on first read, so this never returns null, even after null has been
				// assigned.
				if (_embbeddedGrid == null)
				{
					_embbeddedGrid = new GridControlBase();
				}
				return _embbeddedGrid;
			}
			set 
			{
				_embbeddedGrid = value;
			}
		}

		public Panel ButtonPanel 
		{
			get 
			{
				if (_buttonPanel == null)
				{
					_buttonPanel = new Panel();
				}
				return _buttonPanel;
			}
			set 
			{
				_buttonPanel = value;
			}
		}

		#region Constructors

		protected DropDownGridCellModel(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public DropDownGridCellModel(GridModel grid)
			: base(grid) 
		{
		}

		#endregion

		public override GridCellRendererBase CreateRenderer(GridControlBase control)
		{
			return new DropDownGridCellRenderer(control, this);
		}
	}
}
