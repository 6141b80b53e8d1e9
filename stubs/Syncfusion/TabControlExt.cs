// Stand-in for the Syncfusion Windows Forms libraries (a paid product not available here):
// TabControlExt and TabPageExt, a tab control that draws its own tab strip through overridable
// hooks (DrawItem, Draw3DBorder, DrawPanelBackground, AdjustTabPanelBounds). Written on plain
// System.Windows.Forms: the pages are child panels, the selected one is visible, a click on a tab
// selects it. A page added to another tab control leaves this one (a control has one parent).
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A page of a TabControlExt; its Text is the tab's caption.
	/// </summary>
	public class TabPageExt : Panel
	{
		public TabPageExt()
		{
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (Parent != null)
			{
				Parent.Invalidate();
			}
		}
	}

	/// <summary>
	/// The pages of a TabControlExt, in the order they were added.
	/// </summary>
	public class TabPageExtCollection
	{
		private TabControlExt _owner;
		private ArrayList _pages = new ArrayList();

		internal TabPageExtCollection(TabControlExt owner)
		{
			_owner = owner;
		}

		internal ArrayList List
		{
			get { return _pages; }
		}

		public void Add(TabPageExt page)
		{
			_owner.Controls.Add(page);
		}

		public int Count
		{
			get { return _pages.Count; }
		}
	}

	/// <summary>
	/// Tab shape with raised 3D borders; only named as the TabStyle type.
	/// </summary>
	public class TabRenderer3D
	{
	}

	public delegate void DrawTabEventHandler(object sender, DrawTabEventArgs e);

	/// <summary>
	/// Drawing of one tab; the handler chooses which parts to draw.
	/// </summary>
	public class DrawTabEventArgs : EventArgs
	{
		private Graphics _graphics;
		private Rectangle _bounds;
		private TabPageExt _page;
		private bool _selected;
		private Font _font;

		internal DrawTabEventArgs(Graphics graphics, Rectangle bounds, TabPageExt page, bool selected, Font font)
		{
			_graphics = graphics;
			_bounds = bounds;
			_page = page;
			_selected = selected;
			_font = font;
		}

		public void DrawBackground()
		{
			Color color = _selected ? _page.BackColor : SystemColors.Control;
			using (SolidBrush brush = new SolidBrush(color))
			{
				_graphics.FillRectangle(brush, _bounds);
			}
		}

		public void DrawInterior()
		{
			TextRenderer.DrawText(_graphics, _page.Text, _font, _bounds, _page.ForeColor,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
		}

		public void DrawBorders()
		{
			// Raised edges on the left, top and right; the bottom stays open to the page.
			int left = _bounds.Left;
			int top = _bounds.Top;
			int right = _bounds.Right - 1;
			int bottom = _bounds.Bottom - 1;
			_graphics.DrawLine(SystemPens.ControlLightLight, left, bottom, left, top);
			_graphics.DrawLine(SystemPens.ControlLightLight, left, top, right, top);
			_graphics.DrawLine(SystemPens.ControlDark, right, top, right, bottom);
			if (!_selected)
			{
				_graphics.DrawLine(SystemPens.ControlDark, left, bottom, right, bottom);
			}
		}
	}

	/// <summary>
	/// A tab control with a strip of tabs above a panel that shows the selected page.
	/// </summary>
	public class TabControlExt : Control
	{
		private const int TabPadding = 16;

		private TabPageExtCollection _tabPages;
		private TabPageExt _selectedTab = null;
		private BorderStyle _borderStyle = BorderStyle.Fixed3D;
		private Color _fixedSingleBorderColor = SystemColors.ControlDark;

		public event DrawTabEventHandler DrawItem;

		public TabControlExt()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			_tabPages = new TabPageExtCollection(this);
		}

		#region Properties

		public TabPageExtCollection TabPages
		{
			get { return _tabPages; }
		}

		public TabPageExt SelectedTab
		{
			get { return _selectedTab; }
			set
			{
				if (value != null && !_tabPages.List.Contains(value))
				{
					return;
				}
				_selectedTab = value;
				foreach (TabPageExt page in _tabPages.List)
				{
					page.Visible = (page == _selectedTab);
				}
				Invalidate();
			}
		}

		public int TabCount
		{
			get { return _tabPages.Count; }
		}

		public BorderStyle BorderStyle
		{
			set { _borderStyle = value; Invalidate(); }
		}

		public Type TabStyle
		{
			set { }
		}

		public bool ThemesEnabled
		{
			set { }
		}

		public Color FixedSingleBorderColor
		{
			set { _fixedSingleBorderColor = value; Invalidate(); }
		}

		#endregion

		#region Layout

		private int TabHeight
		{
			get { return Font.Height + 8; }
		}

		private Rectangle GetTabBounds(int index)
		{
			int x = 2;
			Rectangle bounds = Rectangle.Empty;
			for (int i = 0; i <= index; i++)
			{
				TabPageExt page = (TabPageExt)_tabPages.List[i];
				int width = TextRenderer.MeasureText(page.Text, Font).Width + TabPadding;
				bounds = new Rectangle(x, 2, width, TabHeight);
				x += width;
			}
			return bounds;
		}

		/// <summary>
		/// The area below the tabs, inside the control's border.
		/// </summary>
		private RectangleF PanelBounds
		{
			get
			{
				int border = (_borderStyle == BorderStyle.None) ? 0 : 1;
				int top = 2 + TabHeight;
				return new RectangleF(border, top, Math.Max(0, Width - 2 * border), Math.Max(0, Height - top - border));
			}
		}

		/// <summary>
		/// The bounds a page gets inside the panel area: inside the panel's 3D border.
		/// </summary>
		protected virtual RectangleF AdjustTabPanelBounds(RectangleF tabPanelBounds)
		{
			RectangleF bounds = tabPanelBounds;
			bounds.Inflate(-2, -2);
			return bounds;
		}

		private void LayoutPages()
		{
			Rectangle bounds = Rectangle.Round(AdjustTabPanelBounds(PanelBounds));
			foreach (TabPageExt page in _tabPages.List)
			{
				page.Bounds = bounds;
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			LayoutPages();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			LayoutPages();
		}

		#endregion

		#region Pages

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			TabPageExt page = e.Control as TabPageExt;
			if (page == null)
			{
				return;
			}
			_tabPages.List.Add(page);
			LayoutPages();
			if (_selectedTab == null)
			{
				SelectedTab = page;
			}
			else
			{
				page.Visible = false;
				Invalidate();
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			TabPageExt page = e.Control as TabPageExt;
			if (page == null || !_tabPages.List.Contains(page))
			{
				return;
			}
			int index = _tabPages.List.IndexOf(page);
			_tabPages.List.Remove(page);
			// The page leaves visible, as it will show wherever it goes next.
			if (!page.IsDisposed && !page.Disposing)
			{
				page.Visible = true;
			}
			if (page == _selectedTab)
			{
				_selectedTab = null;
				if (_tabPages.List.Count > 0)
				{
					SelectedTab = (TabPageExt)_tabPages.List[Math.Min(index, _tabPages.List.Count - 1)];
				}
			}
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			for (int i = 0; i < _tabPages.List.Count; i++)
			{
				if (GetTabBounds(i).Contains(e.X, e.Y))
				{
					SelectedTab = (TabPageExt)_tabPages.List[i];
					return;
				}
			}
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Frames the panel area below the tabs.
		/// </summary>
		protected virtual void Draw3DBorder(Graphics g, RectangleF borderBounds)
		{
			ControlPaint.DrawBorder3D(g, Rectangle.Round(borderBounds), Border3DStyle.Raised);
		}

		/// <summary>
		/// Fills the panel area below the tabs.
		/// </summary>
		protected virtual void DrawPanelBackground(Graphics g)
		{
			g.FillRectangle(SystemBrushes.Control, PanelBounds);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			using (SolidBrush brush = new SolidBrush(BackColor))
			{
				g.FillRectangle(brush, ClientRectangle);
			}
			DrawPanelBackground(g);
			for (int i = 0; i < _tabPages.List.Count; i++)
			{
				TabPageExt page = (TabPageExt)_tabPages.List[i];
				DrawTabEventArgs args = new DrawTabEventArgs(g, GetTabBounds(i), page, page == _selectedTab, Font);
				if (DrawItem != null)
				{
					DrawItem(this, args);
				}
				else
				{
					args.DrawBackground();
					args.DrawInterior();
					args.DrawBorders();
				}
			}
			Draw3DBorder(g, PanelBounds);
			if (_borderStyle == BorderStyle.FixedSingle)
			{
				ControlPaint.DrawBorder(g, ClientRectangle, _fixedSingleBorderColor, ButtonBorderStyle.Solid);
			}
			else if (_borderStyle == BorderStyle.Fixed3D)
			{
				ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
			}
		}

		#endregion
	}
}
