// Stand-in for the Syncfusion Windows Forms libraries (a paid product not available here):
// Syncfusion.Windows.Forms.Tools.XPMenus, the bar manager that gives the shell its menu bar and
// its navigation tool bar. Written on plain System.Windows.Forms: every Bar becomes a MenuStrip
// (the first bar of the manager, the form's main menu) or a ToolStrip (the others) docked at the
// top of the manager's form, and every place a BarItem stands on gets its own ToolStripItem that
// follows the item's text, tooltip, image, checked, visible and enabled state and raises its Click.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// Bar look flags. The console only passes numbers (26 for the menu bar, 312 for the tool bar);
	/// which bar becomes the menu is decided by its place in the manager instead.
	/// </summary>
	[Flags]
	public enum BarStyle
	{
	}

	/// <summary>
	/// How an item is painted. The console names Flat and passes 2 and 3; tool bar buttons show
	/// image and text whatever the value.
	/// </summary>
	public enum PaintStyle
	{
		Flat = 0
	}

	/// <summary>
	/// Something that holds a BarItems list and shows the items on screen.
	/// </summary>
	internal interface IBarItemsOwner
	{
		void ItemInserted(int index, BarItem item);
	}

	#region BarItem

	/// <summary>
	/// A menu entry or tool bar button.
	/// </summary>
	public class BarItem : Component
	{
		private string _text = "";
		private string _tooltip = "";
		private bool _enabled = true;
		private bool _visible = true;
		private bool _checked = false;
		private ImageList _imageList = null;
		private int _imageIndex = -1;
		private PaintStyle _paintStyle = PaintStyle.Flat;
		// The ToolStripItems that show this item, one per place it stands on.
		private ArrayList _stripItems = new ArrayList();

		public event EventHandler Click;

		public BarItem()
		{
		}

		public string Text
		{
			set { _text = (value == null) ? "" : value; Update(); }
		}

		public string Tooltip
		{
			set { _tooltip = (value == null) ? "" : value; Update(); }
		}

		public string ID
		{
			set { }
		}

		public int CategoryIndex
		{
			set { }
		}

		public bool Enabled
		{
			set { _enabled = value; Update(); }
		}

		public bool Visible
		{
			set { _visible = value; Update(); }
		}

		public bool Checked
		{
			set { _checked = value; Update(); }
		}

		public bool Customizable
		{
			set { }
		}

		public ImageList ImageList
		{
			set { _imageList = value; Update(); }
		}

		public int ImageIndex
		{
			set { _imageIndex = value; Update(); }
		}

		public PaintStyle PaintStyle
		{
			set { _paintStyle = value; }
		}

		internal ArrayList StripItems
		{
			get { return _stripItems; }
		}

		/// <summary>
		/// Makes the ToolStripItem that shows this item in a menu (inMenu) or on a tool bar.
		/// </summary>
		internal virtual ToolStripItem CreateStripItem(bool inMenu, BarManager manager)
		{
			ToolStripItem stripItem;
			if (inMenu)
			{
				stripItem = new ToolStripMenuItem();
			}
			else
			{
				stripItem = new ToolStripButton();
			}
			Attach(stripItem, inMenu, manager);
			return stripItem;
		}

		protected void Attach(ToolStripItem stripItem, bool inMenu, BarManager manager)
		{
			// The manager's image list is kept with the strip item; menus show no images. Tool bar
			// buttons show image and text, with large icons the image above the text at the list's
			// own size (Mono scales a fitted image to 16 pixels).
			stripItem.Tag = inMenu ? null : manager;
			if (!inMenu && manager.LargeImageListShown != null)
			{
				stripItem.TextImageRelation = TextImageRelation.ImageAboveText;
				stripItem.ImageScaling = ToolStripItemImageScaling.None;
			}
			stripItem.Click += new EventHandler(OnStripItemClick);
			_stripItems.Add(stripItem);
			Apply(stripItem);
		}

		private void Update()
		{
			foreach (ToolStripItem stripItem in _stripItems)
			{
				Apply(stripItem);
			}
		}

		private void Apply(ToolStripItem stripItem)
		{
			stripItem.Text = _text;
			stripItem.ToolTipText = _tooltip;
			stripItem.Enabled = _enabled;
			stripItem.Visible = _visible;
			ToolStripButton button = stripItem as ToolStripButton;
			if (button != null)
			{
				button.Checked = _checked;
			}
			ToolStripMenuItem menuItem = stripItem as ToolStripMenuItem;
			if (menuItem != null)
			{
				menuItem.Checked = _checked;
			}

			BarManager manager = stripItem.Tag as BarManager;
			ImageList images = _imageList;
			if (images == null && manager != null)
			{
				images = manager.ToolBarImageList;
			}
			if (manager != null && images != null && _imageIndex >= 0 && _imageIndex < images.Images.Count)
			{
				stripItem.Image = images.Images[_imageIndex];
			}
			else
			{
				stripItem.Image = null;
			}
		}

		private void OnStripItemClick(object sender, EventArgs e)
		{
			if (Click != null)
			{
				Click(this, e);
			}
		}
	}

	#endregion

	#region ParentBarItem

	/// <summary>
	/// An item that opens a drop-down with more items (the shell's File and Help menus).
	/// </summary>
	public class ParentBarItem : BarItem, IBarItemsOwner
	{
		private BarItems _items;

		public ParentBarItem()
		{
			_items = new BarItems(this);
		}

		public BarItems Items
		{
			get { return _items; }
		}

		public bool UsePartialMenus
		{
			set { }
		}

		internal override ToolStripItem CreateStripItem(bool inMenu, BarManager manager)
		{
			ToolStripDropDownItem stripItem;
			if (inMenu)
			{
				stripItem = new ToolStripMenuItem();
			}
			else
			{
				stripItem = new ToolStripDropDownButton();
			}
			Attach(stripItem, inMenu, manager);
			// The manager travels with the drop-down for items inserted later.
			stripItem.DropDown.Tag = manager;
			foreach (BarItem child in _items.List)
			{
				stripItem.DropDownItems.Add(child.CreateStripItem(true, manager));
			}
			return stripItem;
		}

		void IBarItemsOwner.ItemInserted(int index, BarItem item)
		{
			foreach (ToolStripDropDownItem stripItem in StripItems)
			{
				stripItem.DropDownItems.Insert(index, item.CreateStripItem(true, stripItem.DropDown.Tag as BarManager));
			}
		}
	}

	#endregion

	#region BarItems

	/// <summary>
	/// The items of a bar, a parent item or a manager, in order.
	/// </summary>
	public class BarItems
	{
		private ArrayList _list = new ArrayList();
		private IBarItemsOwner _owner;

		internal BarItems(IBarItemsOwner owner)
		{
			_owner = owner;
		}

		internal ArrayList List
		{
			get { return _list; }
		}

		public void Add(BarItem item)
		{
			Insert(_list.Count, item);
		}

		public void AddRange(BarItem[] items)
		{
			foreach (BarItem item in items)
			{
				Add(item);
			}
		}

		public void Insert(int index, BarItem item)
		{
			_list.Insert(index, item);
			if (_owner != null)
			{
				_owner.ItemInserted(index, item);
			}
		}
	}

	#endregion

	#region Bar

	/// <summary>
	/// A menu bar or tool bar of a BarManager.
	/// </summary>
	public class Bar : IBarItemsOwner
	{
		private BarManager _manager;
		private string _barName;
		private BarItems _items;
		private ToolStrip _strip = null;

		public Bar(BarManager manager, string barName)
		{
			_manager = manager;
			_barName = barName;
			_items = new BarItems(this);
		}

		public string BarName
		{
			set { _barName = value; }
		}

		public BarStyle BarStyle
		{
			set { }
		}

		public bool AllowCustomizing
		{
			set { }
		}

		public BarItems Items
		{
			get { return _items; }
		}

		public BarManager Manager
		{
			set { _manager = value; }
		}

		internal bool IsShown
		{
			get { return _strip != null; }
		}

		/// <summary>
		/// Makes the strip that shows the bar: a MenuStrip for the main menu, else a ToolStrip.
		/// </summary>
		internal ToolStrip CreateStrip(bool asMenu)
		{
			if (asMenu)
			{
				_strip = new MenuStrip();
			}
			else
			{
				_strip = new ToolStrip();
				_strip.GripStyle = ToolStripGripStyle.Hidden;
				ImageList images = _manager.ToolBarImageList;
				if (images != null)
				{
					_strip.ImageScalingSize = images.ImageSize;
				}
			}
			_strip.Name = _barName;
			_strip.ShowItemToolTips = true;
			_strip.Dock = DockStyle.Top;
			foreach (BarItem item in _items.List)
			{
				_strip.Items.Add(item.CreateStripItem(asMenu, _manager));
			}
			ImageList large = _manager.LargeImageListShown;
			if (!asMenu && large != null)
			{
				// Mono keeps a tool strip 25 pixels high whatever its items need: the strip is made
				// as high as a button with a large image above a line of text.
				ToolStripButton probe = new ToolStripButton("X", new Bitmap(large.ImageSize.Width, large.ImageSize.Height));
				probe.TextImageRelation = TextImageRelation.ImageAboveText;
				probe.ImageScaling = ToolStripItemImageScaling.None;
				_strip.AutoSize = false;
				_strip.Height = probe.GetPreferredSize(Size.Empty).Height + probe.Margin.Vertical + _strip.Padding.Vertical;
			}
			return _strip;
		}

		void IBarItemsOwner.ItemInserted(int index, BarItem item)
		{
			if (_strip != null)
			{
				_strip.Items.Insert(index, item.CreateStripItem(_strip is MenuStrip, _manager));
			}
		}
	}

	/// <summary>
	/// The bars of a manager.
	/// </summary>
	public class BarCollection
	{
		private ArrayList _list = new ArrayList();
		private BarManager _manager;

		internal BarCollection(BarManager manager)
		{
			_manager = manager;
		}

		internal ArrayList List
		{
			get { return _list; }
		}

		public void Add(Bar bar)
		{
			_list.Add(bar);
			_manager.ShowBars();
		}
	}

	#endregion

	#region BarManager

	/// <summary>
	/// Holds the bars and items of a form and puts the bars on it once initialisation ends.
	/// </summary>
	public class BarManager : Component, ISupportInitialize
	{
		private Form _form = null;
		private BarCollection _bars;
		private BarItems _items;
		private StringCollection _categories = new StringCollection();
		private ArrayList _categoriesToIgnore = new ArrayList();
		private ImageList _imageList = null;
		private ImageList _largeImageList = null;
		private bool _largeIcons = false;
		private bool _initializing = false;

		internal BarManager()
		{
			_bars = new BarCollection(this);
			_items = new BarItems(null);
		}

		public void BeginInit()
		{
			_initializing = true;
		}

		public void EndInit()
		{
			_initializing = false;
			ShowBars();
		}

		public BarCollection Bars
		{
			get { return _bars; }
		}

		public BarItems Items
		{
			get { return _items; }
		}

		public StringCollection Categories
		{
			get { return _categories; }
		}

		public ArrayList CategoriesToIgnoreInCustDialog
		{
			get { return _categoriesToIgnore; }
		}

		/// <summary>
		/// Saved bar positions; bars here always dock at the top, so the data is not read.
		/// </summary>
		public MemoryStream BarPositionInfo
		{
			set { }
		}

		public Form Form
		{
			set { _form = value; ShowBars(); }
		}

		public ImageList ImageList
		{
			set { _imageList = value; }
		}

		public ImageList LargeImageList
		{
			set { _largeImageList = value; }
		}

		public bool LargeIcons
		{
			set { _largeIcons = value; }
		}

		public bool AllowUserRenaming
		{
			set { }
		}

		public bool AutoLoadToolBarPositions
		{
			set { }
		}

		public bool AutoPersistCustomization
		{
			set { }
		}

		public string CurrentBaseFormType
		{
			set { }
		}

		public bool EnableCustomizing
		{
			set { }
		}

		public bool ResetCustomization
		{
			set { }
		}

		public bool ShowItemsInCustomizationDialog
		{
			set { }
		}

		public bool ThemesEnabled
		{
			set { }
		}

		public bool UsePartialMenus
		{
			set { }
		}

		/// <summary>
		/// The images of tool bar buttons that have no image list of their own.
		/// </summary>
		internal ImageList ToolBarImageList
		{
			get { return (_largeIcons && _largeImageList != null) ? _largeImageList : _imageList; }
		}

		internal ImageList LargeImageListShown
		{
			get { return _largeIcons ? _largeImageList : null; }
		}

		/// <summary>
		/// Puts the bars not yet shown on the form, unless initialisation is still going on. The
		/// first bar is the form's main menu. Bars are added last to first because the control
		/// added last is docked first, so the menu ends up above the tool bars.
		/// </summary>
		internal void ShowBars()
		{
			if (_initializing || _form == null)
			{
				return;
			}
			for (int i = _bars.List.Count - 1; i >= 0; i--)
			{
				Bar bar = (Bar)_bars.List[i];
				if (bar.IsShown)
				{
					continue;
				}
				ToolStrip strip = bar.CreateStrip(i == 0);
				_form.Controls.Add(strip);
				if (i == 0)
				{
					_form.MainMenuStrip = (MenuStrip)strip;
				}
			}
		}
	}

	/// <summary>
	/// The bar manager of a main window.
	/// </summary>
	public class MainFrameBarManager : BarManager
	{
		public MainFrameBarManager(IContainer container, Form form)
		{
			if (container != null)
			{
				container.Add(this);
			}
			Form = form;
		}
	}

	#endregion
}
