/*
 * A self-painted label for one entry of a related-task list. It can point to a navigator, a parent
 * item and child items, carry a linked object and a type string, and show a tooltip. When
 * Selected, it draws a radio-style marker if IsExclusive is true and a check marker otherwise.
 * Child items indent their text, hovering switches to the selected font, and a disabled item uses
 * the disabled text colour. Its background is painted by the control two levels up, so the item
 * blends with that container.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using BELMEDOR;

namespace BELMEDOR.UI.Common.Controls
{
	public class RelatedTaskItem : Label
	{
		#region variables

		protected RelatedTaskNavigator parentRelatedTaskNavigator;
		protected RelatedTaskItem parentTaskItem;
		/// <summary>
		/// Created in MyInitialization; the property hands out this same list, so callers add
		/// children to it directly.
		/// </summary>
		protected ArrayList childTaskItems;
		protected object linkedObject;
		protected string linkedType;
		protected bool selected = false;
		/// <summary>
		/// True by default, so a selected item shows the radio marker unless this flag is cleared.
		/// </summary>
		protected bool isExclusive = true;

		//to track if mouse is over visible part of task item
		protected bool isMouseOverTaskItem = false;
		protected ToolTip toolTip;

		/// <summary>
		/// Shared by all instances and loaded from resources by the first item constructed.
		/// </summary>
		protected static Image checkImage = null;
		protected static Image radioCheckImage = null;

		#endregion

		#region properties

        public RelatedTaskNavigator ParentRelatedTaskNavigator
        {
            get
            {
				return parentRelatedTaskNavigator;
            }
            set
            {
				parentRelatedTaskNavigator = value;
            }
        }

		public RelatedTaskItem ParentTaskItem
		{
			get
			{
				return parentTaskItem;
			}
			set
			{
				parentTaskItem = value;
			}
		}

		public ArrayList ChildTaskItems
		{
			get
			{
				return childTaskItems;
			}
		}

		public object LinkedObject
		{
			get
			{
				return linkedObject;
			}
			set
			{
				linkedObject = value;
			}
		}

		public string LinkedType
		{
			get
			{
				return linkedType;
			}
            set
            {
				linkedType = value;
            }
		}

		public bool Selected
		{
			get
			{
				return selected;
			}
			// Repaints only when the value actually changes.
			set
			{
				if (selected != value)
				{
					selected = value;

					//repaint
					this.Invalidate();
				}
			}
		}

		public bool IsExclusive
		{
			get
			{
				return isExclusive;
			}
			set
			{
				isExclusive = value;
			}
		}

		public string ToolTip
		{
			get
			{
				return toolTip.GetToolTip(this);
			}
			set
			{
				toolTip.SetToolTip(this, value);
			}
		}
		#endregion

		#region constructor and initialization

		/// <summary>
		/// With these styles, the control draws itself, double-buffered, through its OnPaint and
		/// OnPaintBackground overrides.
		/// </summary>
		public RelatedTaskItem()
		{
			//this class handles painting
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();
		}

		#endregion

		#region UI interface

		/// <summary>
		/// Raises Click through OnClick, so TaskItem_Click and any other Click handlers run just as
		/// they would for a mouse click.
		/// </summary>
		public void PerformClick()
		{
			this.OnClick(new EventArgs());
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		#region protected methods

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

		private void MyInitialization()
		{
			ResourceManager resources;

			resources = new System.Resources.ResourceManager(typeof(RelatedTaskItem));

			//initialie nested tasks
			childTaskItems = new ArrayList();

			//initialize tool tip
			toolTip = new System.Windows.Forms.ToolTip();

			//initialize graphics
			if (checkImage == null)
			{
				// The resource is stored as an icon and converted once to a bitmap. A missing
				// resource, or one of another type, makes this line throw.
				checkImage = ((System.Drawing.Icon)(resources.GetObject("icon.Check"))).ToBitmap();
			}
			if (radioCheckImage == null)
			{
				radioCheckImage = ((System.Drawing.Icon)(resources.GetObject("icon.RadioCheck"))).ToBitmap();
			}

			//initialize its own properties
			this.Dock = DockStyle.Top;
			this.Height = UIManager.Measurement.TaskItemHeight;
			this.Font = UIManager.Font.TaskItem;
			this.ForeColor = UIManager.Color.TaskItemText;
			this.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			//event handlers
			this.MouseEnter += new EventHandler(this.TaskItem_MouseEnter);
			this.MouseLeave += new EventHandler(this.TaskItem_MouseLeave);
			this.Click += new EventHandler(this.TaskItem_Click);
		}

		#endregion

		#region overrides

		/// <summary>
		/// The 16-pixel marker is centred horizontally in a band twice TaskBarPaddingRight wide and
		/// centred vertically in the item. For example, with a padding of 12 and a height of 24, it
		/// lands at (4, 4). The marker is drawn against the full client area, before a child item's
		/// text rectangle is moved right.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			Rectangle paintRectangle = new Rectangle(this.ClientRectangle.Location, this.ClientRectangle.Size);
			Image checkMarker = null;
			int checkMarkerSize = 0;

			if (Selected == true)
			{
				checkMarkerSize = 16;
				if (isExclusive == true)
				{
					checkMarker = radioCheckImage;
				}
				else
				{
					checkMarker = checkImage;
				}

				graphics.DrawImage(checkMarker, 
					(UIManager.Measurement.TaskBarPaddingRight * 2 - checkMarkerSize) / 2, 
					(paintRectangle.Height - checkMarkerSize) / 2,
					checkMarkerSize, 
					checkMarkerSize); 
			}

			//adjust painting rectangle if item is a child
			if (parentTaskItem != null)
			{
				// X is set to the padding rather than offset by it, and the width shrinks by the
				// same amount, so the text still ends at the right edge.
				paintRectangle.X = UIManager.Measurement.TaskBarPaddingLeft;
				paintRectangle.Width -= UIManager.Measurement.TaskBarPaddingLeft;
			}
			
			// The hover font is chosen at paint time from the flag that the mouse handlers set.
			if (isMouseOverTaskItem == true)
			{
				Font = UIManager.Font.TaskItemSelected;
			}
			else
			{
				Font = UIManager.Font.TaskItem;
			}

			//paint
			Color paintColor;
			if (Enabled == true)
			{
				paintColor = ForeColor;
			}
			else
			{
				paintColor = UIManager.Color.NormalDisabledText;
			}
			UIManager.DrawText(
				graphics,
				UIManager.PartType.RelatedTaskItem,
				UIManager.StateType.None,
				Text,
				Font,
				paintColor,
				TextAlign,
				paintRectangle);
		}

		/// <summary>
		/// Needs both a parent and a grandparent at paint time; the grandparent's background is
		/// painted into this item.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//make label paint with the color of the parent (total several levels up)
			InvokePaintBackground(this.Parent.Parent, e);
		}

		/// <summary>
		/// Invalidating makes OnPaint pick the font for the new hover state.
		/// </summary>
		protected virtual void TaskItem_MouseEnter(object sender, EventArgs e)
		{
			isMouseOverTaskItem = true;
			this.Invalidate();
		}

		protected virtual void TaskItem_MouseLeave(object sender, EventArgs e)
		{
			isMouseOverTaskItem = false;
			this.Invalidate();
		}

		protected virtual void TaskItem_Click(object sender, EventArgs e)
		{
			ProcessTaskItemOnClick();
		}

		#endregion overrides

		#region event handlers

		private void ProcessTaskItemOnClick()
		{
		}

		#endregion
	}
}
