/*
 * Shows one entry of a task bar as a clickable label; child entries form a tree, with an indent
 * per level. A click first expands the owning bar if needed. It then either expands the children
 * and clicks the last child, or selects the item and opens its linked app page. The first time,
 * the page named by LinkedType is loaded and cached; later clicks reload the cached page.
 * Selection is exclusive across the navigator, because the Selected setter clears the navigator's
 * previous item and records this one in both the navigator and the bar. Width follows the measured
 * text and level and is never less than the bar's width.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Summary description for TaskItem.
	/// </summary>
	public class TaskItem : System.Windows.Forms.Label
	{
        protected UuiApp parentApp;
		protected TaskNavigator parentTaskNavigator;
        protected TaskBar parentTaskBar;
        protected TaskItem parentTaskItem;
		/// <summary>
		/// Indent depth, starting at 1; it becomes the parent's level plus one when ParentTaskItem
		/// is assigned.
		/// </summary>
		protected int _taskLevel = 1;
		protected ArrayList childTaskItems;
		/// <summary>
		/// Position in the task bar's InnerPanel that this item is restored to when
		/// ExpandChildTaskItems shows it again.
		/// </summary>
		protected int _childIndex;
		protected AppPageManager _appPageManager;
		protected bool _autoExpandChildTaskItems = false;
		protected object linkedObject;
		protected string linkedType;
		protected bool selected = false;
		protected bool isMouseOverTaskItem = false;
		protected bool showPlusMinus = false;
        protected ToolTip toolTip;
        /// <summary>
        /// Static images are shared by every item and loaded only by an instance whose
        /// MyInitialization finds them still null.
        /// </summary>
        protected static Image arrowImage = null;
        protected static Image treeExpandImage = null;
        protected static Image treeCollapseImage = null;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public UuiApp ParentApp
        {
            // Taken from the navigator on first use and then cached; returns null while the item
            // has no navigator.
            get 
            {
                if (parentApp != null) 
                    return parentApp;

                if (ParentTaskNavigator != null) 
                {
                    parentApp = ParentTaskNavigator.ParentApp;
                    return parentApp;
                }
                
                return null;
            }
            set { parentApp = value; }
        }

		public TaskNavigator ParentTaskNavigator 
		{
			get 
			{
				// Walks up to four ancestors starting at Parent and caches the first TaskNavigator
				// found; it stops early at a null parent.
				if (parentTaskNavigator != null) return parentTaskNavigator;

				// taskbar usually belongs to a task navigator
				Control container = this.Parent;
				for (int i = 0; i < 4; i++)
				{
					if (container is TaskNavigator) 
					{
						parentTaskNavigator = (TaskNavigator)container;
						return parentTaskNavigator;
					}

					if (container == null) break;
					container = container.Parent;
				}

				return null;
			}
			set { parentTaskNavigator = value; }
		}

        public TaskBar ParentTaskBar 
        { 
            // Checks only the grandparent. TaskBar also sets this directly when the item is added
            // to its InnerPanel.
            get
            {
                if (parentTaskBar != null)
                    return parentTaskBar;

                Control container = this.Parent;
                if (container == null)
                    return null;
                container = container.Parent;
                if (container is TaskBar)
                {
                    parentTaskBar = (TaskBar)container;
                    return parentTaskBar;
                }

                return null;
            }
            set { parentTaskBar = value; }
        }

        public TaskItem ParentTaskItem 
        { 
            get { return parentTaskItem; }
            set
            {
                // Levels follow the tree: a top item stays at 1, its child gets 2 and a grandchild
                // gets 3. Assigning null leaves TaskLevel unchanged.
                parentTaskItem = value;
                if (parentTaskItem != null)
                    TaskLevel = parentTaskItem.TaskLevel + 1;
            }
        }
        
        public int ChildIndex
		{
			get { return _childIndex; }
			set { _childIndex = value; }
		}

		public AppPageManager AppPageManager
		{
			get { return _appPageManager; }
			set { _appPageManager = value; }
		}
    
        public int TaskLevel 
        {
			get { return _taskLevel; }
			set { _taskLevel = value; }
        }

		public ArrayList ChildTaskItems 
		{
			get { return childTaskItems; }
		}

		public object LinkedObject 
		{
			get { return linkedObject; }
			set { linkedObject = value; }
		}

		public string LinkedType 
		{
			get { return linkedType; }
			set { linkedType = value; }
		}

        /// <summary>
        /// Reads only the first child's visibility, so ChildTaskItems must not be empty.
        /// ProcessTaskItemOnClick checks Count before it reads this.
        /// </summary>
        public bool IsExpanded
        {
            get { return ((TaskItem)childTaskItems[0]).Visible;  }
        }

		public bool Selected 
		{
			get { return selected; }
			set
			{
				// On a change, scrolls the bar's InnerPanel horizontally to this item's indent and
				// repaints; for example, level 3 with padding 10 gives 20. A ParentTaskBar is
				// needed for this.
				if (selected != value) 
				{
					selected = value;

                    ParentTaskBar.InnerPanel.AutoScrollPosition = new Point(UIManager.Measurement.TaskBarPaddingLeft * (TaskLevel - 1), 0);
                    Invalidate();
				}

				// Runs on every assignment of true, even without a change. Clearing the previous
				// item goes through that item's own setter with false, which skips this block, so
				// the calls do not recurse.
				if (selected && ParentTaskNavigator != null) 
				{
					if (ParentTaskNavigator.SelectedTaskItem != null && ParentTaskNavigator.SelectedTaskItem != this)
						ParentTaskNavigator.SelectedTaskItem.Selected = false;
					ParentTaskNavigator.SelectedTaskItem = this;

                    if (ParentTaskBar != null)
                        ParentTaskBar.SelectedTaskItem = this;

					// Re-enables the item, which matters for children that ExpandChildTaskItems
					// disabled and that are then selected.
					Enabled=true;
				}
			}
		}

		public string ToolTip 
		{
			get { return toolTip.GetToolTip(this); }
			set { toolTip.SetToolTip(this, value); }
		}

        public bool AutoExpandChildTaskItems
        {
            get { return _autoExpandChildTaskItems; }
            set { _autoExpandChildTaskItems = value; }
        }

		public TaskItem()
		{
            // User-painted and double-buffered so the font swaps for hover and selection in
            // OnPaint do not flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            SetStyle(ControlStyles.UserPaint, true);
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			MyInitialization();
		}

        public void CollapseChildTaskItems()
        {
            if (ParentTaskBar == null)
                return;

            // Hides the children that are shown; does nothing when the item is not in a task bar.
            foreach (TaskItem taskItem in childTaskItems)
            {
                if (!taskItem.Visible)
                    continue;

                taskItem.Visible = false;
            }
        }

		public void ExpandChildTaskItems()
		{
            // By default the children are shown disabled.
            ExpandChildTaskItems(true);
        }

		public void ExpandChildTaskItems(bool disableChildren)
		{
            // Shows hidden children and moves each back to its stored ChildIndex so it reappears
            // at its place in the bar; children already visible keep their position. Every child
            // then gets Enabled set to the opposite of disableChildren.
            if (ParentTaskBar == null)
                return;

            foreach (TaskItem taskItem in childTaskItems)
            {
                if (!taskItem.Visible)
                {
                    taskItem.Visible = true;
                    ParentTaskBar.InnerPanel.Controls.SetChildIndex(taskItem, taskItem.ChildIndex);
                }

                taskItem.Enabled = !disableChildren;
            }
		}

		public void PerformClick()
		{
			// Raises Click directly, so the handler runs even while the item is disabled.
			this.OnClick(new System.EventArgs());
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
			components = new System.ComponentModel.Container();
		}
		#endregion

		private void MyInitialization()
		{
			// Creates the child list and the tooltip before anything reads them. The starting
			// width of 200 is replaced by UpdateWidth once Text is set.
			ResourceManager resources = new ResourceManager(typeof(TaskItem));
			childTaskItems = new ArrayList();
            toolTip = new ToolTip();

            if (arrowImage == null)
                arrowImage = (Image)resources.GetObject("image.Arrow");
            if (treeCollapseImage == null)
                treeCollapseImage = (Image)resources.GetObject("image.TreeCollapse");
            if (treeExpandImage == null)
                treeExpandImage = (Image)resources.GetObject("image.TreeExpand");

            this.Font = UIManager.Font.TaskItem;
			this.ForeColor = UIManager.Color.TaskItemText;
            this.Height = UIManager.Measurement.TaskItemHeight;
			this.Left = 0;
			this.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.Width = 200;

			this.Click += new System.EventHandler(TaskItem_Click);
			this.MouseEnter +=new EventHandler(TaskItem_MouseEnter);
            this.MouseLeave +=new EventHandler(TaskItem_MouseLeave);
			this.TextChanged +=new EventHandler(TaskItem_TextChanged);
			this.FontChanged += new EventHandler(TaskItem_FontChanged);
		}

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(this.ClientRectangle.Location, this.ClientRectangle.Size);
            // Hovered and selected items use the selected font. Changing Font here raises
            // FontChanged, which makes UpdateWidth measure the width again.
            if (Selected || isMouseOverTaskItem)
                this.Font = UIManager.Font.TaskItemSelected;
            else
                this.Font = UIManager.Font.TaskItem;

            // Indents the text by one TaskBarPaddingLeft per level below 1: level 1 starts at 0
            // and level 2 at one padding.
            rect.X = UIManager.Measurement.TaskBarPaddingLeft * (TaskLevel - 1);
            
            Color textColor;
            if (this.Enabled)
                textColor = this.ForeColor;
            else
                textColor = UIManager.Color.NormalDisabledText;

            UIManager.DrawText(g, UIManager.PartType.TaskItem, UIManager.StateType.None, Text, this.Font, textColor, this.TextAlign, rect);

            SizeF stringSize;
            if (Selected)
            {
                // Places the arrow after the measured text plus twice TaskBarPaddingRight, centred
                // vertically.
                stringSize = g.MeasureString(this.Text, this.Font);
                if (arrowImage != null)
                    g.DrawImage(arrowImage, rect.X + (int)stringSize.Width + UIManager.Measurement.TaskBarPaddingRight * 2, (rect.Height - arrowImage.Height) / 2);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
        }

		protected virtual void TaskItem_MouseEnter(object sender, System.EventArgs e)
		{
			isMouseOverTaskItem = true;
            this.Invalidate();
		}

		protected virtual void TaskItem_MouseLeave(object sender, System.EventArgs e)
		{
            isMouseOverTaskItem = false;
			// A selected item is not repainted, since it keeps the selected font whether or not it
			// is hovered.
			if (!Selected)
                this.Invalidate();
		}
    
        protected virtual void TaskItem_Click(object sender, System.EventArgs e)
        {
            this.ProcessTaskItemOnClick();

        }
        private void ProcessTaskItemOnClick()
        {
            // Opens the owning bar first; ParentTaskBar must be set for this.
            if (!ParentTaskBar.IsExpanded)
                ParentTaskBar.PerformTitleClick();

            // With AutoExpandChildTaskItems on, the click is passed to the last child in
            // ChildTaskItems, which runs through this same logic.
            if (childTaskItems.Count > 0 && this._autoExpandChildTaskItems)
            {
                if (!IsExpanded) // already? Don't do it again
                    ExpandChildTaskItems();

                ((TaskItem)childTaskItems[childTaskItems.Count - 1]).PerformClick();
            }
            else
            {
                if (LinkedObject == null)
                {
                    // Marks the selection and repaints the bar before the page loads, so the new
                    // selection shows during the wait.
                    Selected = true;
                    this.Parent.Refresh();
                    ParentApp.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    
                    // Loading needs a non-blank LinkedType; an item with a blank one is only
                    // selected.
                    if (LinkedType.Trim() != "" && ParentApp != null)
                    {
                        UuiAppPage uuiAppPage = null;
                        uuiAppPage = ParentApp.WorkArea.LoadAppPage(LinkedType);

                        if (uuiAppPage != null && LinkedObject == null)
                        {
                            // new stuff, so that the appPage will be kept after the app is
                            // stopped and restarted
                            if (this.AppPageManager != null)
                            {
                                // Pages are cached under their type name, and an existing entry is
                                // removed first so the new page replaces it.
                                if (this.AppPageManager.AppPages.Contains(uuiAppPage.GetType().Name))
                                    this.AppPageManager.AppPages.Remove(uuiAppPage.GetType().Name);
                                this.AppPageManager.AppPages.Add(uuiAppPage.GetType().Name, uuiAppPage); // cache the app page
                            }

                            // On later clicks LinkedObject is a UuiAppPage, so they take the
                            // LoadPage branch below instead of loading the page again.
                            LinkedObject = uuiAppPage; // save the reference for the next time

                            // link the pages together
                            uuiAppPage.LinkedTaskItem = this;
                            uuiAppPage.AppPageManager = this.AppPageManager;
                        }
                    }

                    ParentApp.Cursor = System.Windows.Forms.Cursors.Default;
                }
                else if (LinkedObject is UuiAppPage)
                {
                    Selected = true;
                    this.Parent.Refresh();
                    ParentApp.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    ((UuiAppPage)LinkedObject).LoadPage();
                    ParentApp.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void TaskItem_TextChanged(object sender, System.EventArgs e)
        {
            UpdateWidth();
        }

		private void TaskItem_VisibleChanged(object sender, System.EventArgs e)
		{
            if (ParentTaskBar == null)
                return;
            
            if (Visible)
                ((Control)ParentTaskBar).Height = ((Control)ParentTaskBar).Height + Height;
            else
                ((Control)ParentTaskBar).Height = ((Control)ParentTaskBar).Height - Height;
		}

        private void TaskItem_FontChanged(object sender, System.EventArgs e)
		{
            UpdateWidth();
        }

        private void UpdateWidth()
		{
            // Measured on a bitmap: CreateGraphics would create the handle before the item has a
            // parent, and Mono then leaves a hidden item's window outside the task bar.
            Bitmap bitmap = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(bitmap);
            Font font = null;
            // When selected, measures with the selected font the item is drawn with, so the wider
            // text still fits.
            if (Selected)
                font = UIManager.Font.TaskItemSelected;
            else
                font = UIManager.Font.TaskItem;
            SizeF size = g.MeasureString(this.Text, font);
            g.Dispose();
            bitmap.Dispose();
            // Text width plus indent and right padding; for example, text 100, left padding 10,
            // level 2 and right padding 8 give 136. The result is then raised to the bar's width,
            // or to TaskNavigatorWidth when the item is not in a bar, so items span the full bar.
            Width = (int)size.Width + UIManager.Measurement.TaskBarPaddingLeft * TaskLevel + UIManager.Measurement.TaskBarPaddingRight * 2;
            if (ParentTaskBar != null)
                Width = Math.Max(Width, ParentTaskBar.Width);
            else
                Width = Math.Max(Width, UIManager.Measurement.TaskNavigatorWidth);
        }
	}
}
