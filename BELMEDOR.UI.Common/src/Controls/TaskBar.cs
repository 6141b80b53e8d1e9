/*
 * Shows a collapsible section with a title strip and a chevron, holding task items inside its
 * InnerPanel. Mouse handlers track hover and press on the title and invalidate only the title
 * strip. DrawResizeImage uses that state and IsExpanded to pick one of eight shared chevron
 * images. A title click can make this bar the navigator's selected bar and trigger a re-layout,
 * then clicks the remembered selected item or else the topmost item. The inner panel's Layout
 * handler stacks visible items from the highest index downward, and each TaskItem added gets this
 * bar as its ParentTaskBar.
 */
using System;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Summary description for TaskBar.
	/// </summary>
	public class TaskBar : PanelBase
	{
        /// <summary>
        /// Values are indices into chevronImages and must match the order in which MyInitialization
        /// loads the images: four Up states, then four Down states.
        /// </summary>
        protected enum ImageType
        {
            Up = 0,
            UpHover = 1,
            UpPressed = 2,
            UpDisabled = 3,
            Down = 4,
            DownHover = 5,
            DownPressed = 6,
            DownDisabled = 7,
        }

        protected TaskNavigator parentTaskNavigator;
        protected TaskItem selectedTaskItem;
        protected ToolTip toolTip;
        /// <summary>
        /// Static, so all task bars share one array; every TaskBar constructor reloads it and
        /// replaces it.
        /// </summary>
        protected static Image[] chevronImages;

        public TaskNavigator ParentTaskNavigator
        {
            // Looks only at the grandparent control and caches it once it is a TaskNavigator. A
            // null result is not cached, so the lookup is tried again on the next read, for
            // example after the bar has been placed in its navigator.
            get
            {
                if (parentTaskNavigator != null)
                    return parentTaskNavigator;
                
                // taskbar usually belongs to a task navigator
                Control container = this.Parent;
                if (container == null)
                    return null;
                container = container.Parent;
                if (container is TaskNavigator)
                {
                    parentTaskNavigator = (TaskNavigator)container;
                    return parentTaskNavigator;
                }
                else
                    return null;
            }
            set
            {
                parentTaskNavigator = value;
            }
        }

        /// <summary>
        /// Item that is clicked again when the title is clicked; TaskItem.Selected sets it when one
        /// of this bar's items becomes selected.
        /// </summary>
        public TaskItem SelectedTaskItem
        {
            get { return selectedTaskItem; }
            set { selectedTaskItem = value; }
        }

        public string ToolTip
        {
            get { return toolTip.GetToolTip(this); }
            set { toolTip.SetToolTip(this, value); }
        }

        /// <summary>
        /// Hover and press state for the title strip, which DrawResizeImage reads to choose the
        /// chevron.
        /// </summary>
        protected bool isMouseOverTitle = false;
        protected bool isMousePressed = false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TaskBar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            MyInitialization();
		}

        /// <summary>
        /// Switches the navigator's selection only when it already has a selected bar and that bar
        /// is another one. With no selected bar at all, selection and layout are left alone.
        /// ParentTaskNavigator must be non-null here.
        /// </summary>
        public void PerformTitleClick()
        {
            if (ParentTaskNavigator.SelectedTaskBar != this && ParentTaskNavigator.SelectedTaskBar != null)
            {
                ParentTaskNavigator.SelectedTaskBar = this;
                ParentTaskNavigator.PerformTaskBarLayout();
            }
            // Reopens the remembered item. Otherwise it clicks the control at the highest index,
            // which TaskBarInnerPanel_Layout places at the top, provided that control is a
            // TaskItem.
            if (selectedTaskItem != null)
            {
                selectedTaskItem.PerformClick();
            }
            else if (InnerPanel.Controls.Count > 0)
            {
                TaskItem lastTaskItem = InnerPanel.Controls[InnerPanel.Controls.Count - 1] as TaskItem;
                if (lastTaskItem != null)
                    lastTaskItem.PerformClick();
            }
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
		}
		#endregion

        private void MyInitialization()
        {
            toolTip = new ToolTip();

            // Images are looked up in this type's resources; a missing entry gives null, which
            // DrawResizeImage treats as nothing to draw.
            ResourceManager resources = new ResourceManager(typeof(TaskBar));
            chevronImages = new Image[]
            {
                (Image)resources.GetObject("image.UpNormal"),
                (Image)resources.GetObject("image.UpHover"),
                (Image)resources.GetObject("image.UpPressed"),
                (Image)resources.GetObject("image.UpDisabled"),

                (Image)resources.GetObject("image.DownNormal"),
                (Image)resources.GetObject("image.DownHover"),
                (Image)resources.GetObject("image.DownPressed"),
                (Image)resources.GetObject("image.DownDisabled"),
            };

            this.AllowDragResize = false;
            this.AllowPanelResize = false;
            
            this.Dock = DockStyle.Top;
            // The starting height is the title plus the inner padding, which is the bar with no
            // item rows.
            this.Height = UIManager.Measurement.TaskBarTitleHeight + UIManager.Measurement.TaskBarPaddingTop + UIManager.Measurement.TaskBarPaddingBottom;

            InnerPanel.AutoScroll = true;
            InnerPanel.DockPadding.Top = UIManager.Measurement.TaskBarPaddingTop;
            InnerPanel.DockPadding.Bottom = UIManager.Measurement.TaskBarPaddingBottom;
            this.PanelBackColor = Color.White;
            this.ShowResizeImage = false;
            this.TitleHeight = UIManager.Measurement.TaskBarTitleHeight;
            this.TitleNorgeVisible = false;
            this.TitleTextColor = UIManager.Color.TaskBarTitleText;
            this.TitleTextFont = UIManager.Font.TaskBarTitle;

            // The ControlAdded hook must be in place before items are added, so that each TaskItem
            // learns its bar. TaskBar_Layout forwards layout to the inner panel.
            InnerPanel.ControlAdded += new ControlEventHandler(TaskBarInnerPanel_ControlAdded);
            InnerPanel.Layout += new LayoutEventHandler(TaskBarInnerPanel_Layout);
            this.Layout += new LayoutEventHandler(TaskBar_Layout);
            this.MouseLeave += new EventHandler(TaskBar_MouseLeave);
            this.MouseMove +=new MouseEventHandler(TaskBar_MouseMove);
            this.MouseDown +=new MouseEventHandler(TaskBar_MouseDown);
            this.MouseUp +=new MouseEventHandler(TaskBar_MouseUp);
            this.TitleClicked +=new EventHandler(TaskBar_TitleClicked);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, this.Width, this.TitleHeight);
            UIManager.PartType partType;
            // An expanded bar paints its title background with the app-panel look and a collapsed
            // one with the task-bar-title look; the text style is the same in both cases.
            if (IsExpanded)
                partType = UIManager.PartType.AppPanel;
            else
                partType = UIManager.PartType.TaskBarTitle;
            UIManager.DrawBackground(this, g, partType, UIManager.StateType.None, rect);
            // Must run before DrawText, because it narrows rect by the chevron width so the title
            // text does not run under the chevron.
            DrawResizeImage(g, ref rect);
            UIManager.DrawText(g, UIManager.PartType.TaskBarTitle, UIManager.StateType.None, this.TitleText, this.TitleTextFont, this.TitleTextColor, ContentAlignment.MiddleLeft, rect);
        }

        protected virtual void DrawResizeImage(Graphics g, ref Rectangle rect)
        {
            ImageType imageType;
            // Disabled wins over hover and press, and press counts only while the title is
            // hovered. For example, expanded, enabled, hovered and not pressed gives UpHover,
            // index 1.
            if (IsExpanded)
            {
                if (!this.Enabled)
                    imageType = ImageType.UpDisabled;
                else if (isMouseOverTitle)
                {
                    if (isMousePressed)
                        imageType = ImageType.UpPressed;
                    else
                        imageType = ImageType.UpHover;
                }
                else
                    imageType = ImageType.Up;
            }
            else
            {
                if (!this.Enabled)
                    imageType = ImageType.DownDisabled;
                else if (isMouseOverTitle)
                {
                    if (isMousePressed)
                        imageType = ImageType.DownPressed;
                    else
                        imageType = ImageType.DownHover;
                }
                else
                    imageType = ImageType.Down;
            }

            Image chevronImage = chevronImages[(int)imageType];
            if (chevronImage == null)
                return; 	// no image to draw

            // Right-aligned, inset by TaskBarPaddingRight and centred vertically. With a 200-wide
            // title, padding 8 and a 16-pixel image, it is drawn at x 176 and rect.Width drops to
            // 184.
            g.DrawImage(chevronImage, rect.Width - UIManager.Measurement.TaskBarPaddingRight - chevronImage.Width, (rect.Height - chevronImage.Height) / 2);
            rect.Width -= chevronImage.Width;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
        }

        protected virtual void TaskBar_MouseMove(object sender, MouseEventArgs e)
        {
            bool oldIsMouseOverTitle = isMouseOverTitle;
            // The title counts as hovered while the pointer is at or above its bottom edge. Only a
            // change of state repaints the title, so moves within one area cause no redraw.
            isMouseOverTitle = (e.Y <= TitleHeight);
            if (isMouseOverTitle != oldIsMouseOverTitle)
            {
                this.Invalidate(new Rectangle(0, 0, this.Width, TitleHeight));
            }
        }

        protected virtual void TaskBar_MouseLeave(object sender, EventArgs e)
        {
            isMouseOverTitle = false;
            this.Invalidate(new Rectangle(0, 0, this.Width, TitleHeight));
        }

        private void TaskBar_MouseDown(object sender, MouseEventArgs e)
        {
            // Set by a press anywhere in the bar, but the chevron shows it only while
            // isMouseOverTitle is true.
            isMousePressed = true;
            this.Invalidate(new Rectangle(0, 0, this.Width, TitleHeight));
        }

        private void TaskBar_MouseUp(object sender, MouseEventArgs e)
        {
            isMousePressed = false;
            this.Invalidate(new Rectangle(0, 0, this.Width, TitleHeight));
        }

        private void TaskBarInnerPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            // Gives each added TaskItem a direct reference to this bar, so its ParentTaskBar
            // getter returns it without looking at parents.
            if (e.Control is TaskItem)
            {
                ((TaskItem)e.Control).ParentTaskBar = this;
            }
        }

        private void TaskBar_TitleClicked(object sender, EventArgs e)
        {
            this.PerformTitleClick();
        }

        private void TaskBarInnerPanel_Layout(object sender, LayoutEventArgs e)
        {
            // Stacks visible controls top-down starting from the highest index, matching the
            // reverse z-order rule of top docking; hidden items take no space. For example, items
            // of height 20 at indices 2, 1 and 0 with index 1 hidden get Top 0 for index 2 and Top
            // 20 for index 0.
            int taskItemTop = 0;
            for (int i = InnerPanel.Controls.Count - 1; i >= 0; i--)
            {
                Control control = InnerPanel.Controls[i];
                if (control.Visible)
                {
                    control.Top = taskItemTop;
                    taskItemTop += control.Height;
                }
            }
        }

        private void TaskBar_Layout(object sender, LayoutEventArgs e)
        {
            // Re-runs the inner panel's stacking whenever the bar itself is laid out, such as
            // after a resize.
            InnerPanel.PerformLayout();
        }
	}
}
