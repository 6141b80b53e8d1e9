/*
 * Holds grid display options as plain read-write properties with no validation: quick filter,
 * column resizing, cell covering and sort direction. Every constructor chains to the four-argument
 * one. Options that are not passed get quick filter off, resizing allowed, no cell covering and
 * ascending sort, the same values held by the field initializers and the private default
 * constants.
 */
using System.ComponentModel;

using Syncfusion.Windows.Forms.Grid;

namespace BELMEDOR.UI.Common.Controls
{
	public class GridCustomData
	{
		public GridCustomData()
			: this(false, true, false, ListSortDirection.Ascending)
		{
		}

		public GridCustomData(bool useQuickFilter)
			: this(useQuickFilter, true, false, ListSortDirection.Ascending)
		{
		}

		public GridCustomData(bool useQuickFilter, bool allowColumnResize)
			: this(useQuickFilter, allowColumnResize, false, ListSortDirection.Ascending)
		{
		}

		public GridCustomData(bool useQuickFilter, bool allowColumnResize, bool setCellCovering)
			: this(useQuickFilter, allowColumnResize, setCellCovering, ListSortDirection.Ascending)
		{
		}

		/// <summary>
		/// Sets only the quick filter and the sort direction; resizing stays allowed and cell
		/// covering stays off.
		/// </summary>
		public GridCustomData(bool useQuickFilter, ListSortDirection sortType)
			: this(useQuickFilter, true, false, sortType)
		{
		}

		#region protected members

		protected bool _useQuickFilter = false;
		protected bool _allowColumnResize = true;
		protected bool _setCellCovering = false;
		protected ListSortDirection _sortType = ListSortDirection.Ascending;
			
		#endregion

		/// <summary>
		/// The field initializers run first, and this body then overwrites all four fields.
		/// </summary>
		public GridCustomData(bool useQuickFilter, bool allowColumnResize, bool setCellCovering, ListSortDirection sortType)
		{
			_useQuickFilter = useQuickFilter;
			_allowColumnResize = allowColumnResize;
			_setCellCovering = setCellCovering;
			_sortType = sortType;
		}

		#region public properties

		private const bool useQuickFilterDefault = false;

		public bool UseQuickFilter
		{
			get
			{
				return _useQuickFilter;
			}
			set
			{
				_useQuickFilter = value;
			}
		}

		private const bool allowColumnResizeDefault = true;

		public bool AllowColumnResize
		{
			get
			{
				return _allowColumnResize;
			}
			set
			{
				_allowColumnResize = value;
			}
		}

		private const bool setCellCoveringDefault = false;

		public bool SetCellCovering
		{
			get
			{
				return _setCellCovering;
			}
			set
			{
				_setCellCovering = value;
			}
		}

		private const ListSortDirection sortTypeDefault = ListSortDirection.Ascending;

		public ListSortDirection SortType
		{
			get
			{
				return _sortType;
			}
			set
			{
				_sortType = value;
			}
		}

		#endregion
	}
}
