/*
 * Shows a left-docked panel with a localized title strip and a top-to-bottom stack of related task
 * items and separator lines inside its InnerPanel. Every control added to InnerPanel goes through
 * the ControlAdded handler, which adds its height to taskItemsTotalHeight. OnPaintBackground uses
 * that total to split the background into the area holding items and the empty area below it. The
 * parent overload of AddTaskItem also links a new item into a parent item's ChildTaskItems.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Summary description for RelatedTaskNavigator.
	/// </summary>
	public class RelatedTaskNavigator : PanelBase
	{
        /// <summary>
        /// Running sum of the heights of the controls added to InnerPanel, kept by
        /// InnerPanel_ControlAdded. OnPaintBackground uses it to find where the item area ends. It
        /// starts at zero and is only ever increased.
        /// </summary>
        protected int taskItemsTotalHeight = 0;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RelatedTaskNavigator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Hooks InnerPanel.ControlAdded before callers add anything, so every item and line
			// added later is counted in taskItemsTotalHeight.
			MyInitialization();
		}

        /// <summary>
        /// Adds a horizontal separator styled from UIManager measurements and colours, placed below
        /// whatever was added before it.
        /// </summary>
        public LinePanel AddLine()
        {
            LinePanel newLine = new LinePanel();
            newLine.Dock = DockStyle.Top;
            newLine.DockPadding.Left = UIManager.Measurement.TaskBarPaddingLeft;
            newLine.DockPadding.Right = UIManager.Measurement.TaskBarPaddingRight;
            newLine.ForeColor = UIManager.Color.TaskItemLine;
            newLine.Height = UIManager.Measurement.TaskItemLinePanelHeight;
            newLine.LineWidth = UIManager.Measurement.TaskItemLineWidth;
            InnerPanel.Controls.Add(newLine);
            // Top-docked controls are laid out from the back of the z-order forward, so bringing
            // the new control to the front docks it last, below all earlier ones. Without this
            // call, each new control would appear above the previous ones.
            newLine.BringToFront();

            return newLine;
        }

        /// <summary>
        /// Creates the item through the two-argument overload and then links it both ways: child to
        /// parent, and parent's ChildTaskItems to child. parentTaskItem must not be null, because
        /// its ChildTaskItems is read.
        /// </summary>
        public RelatedTaskItem AddTaskItem(RelatedTaskItem parentTaskItem, string taskItemText, string linkedType)
        {
            RelatedTaskItem newTaskItem = this.AddTaskItem(taskItemText, linkedType);
            newTaskItem.ParentTaskItem = parentTaskItem;
            parentTaskItem.ChildTaskItems.Add(newTaskItem);

            return newTaskItem;
        }

        public RelatedTaskItem AddTaskItem(string taskItemText, string linkedType)
        {
            RelatedTaskItem newTaskItem = new RelatedTaskItem();
            newTaskItem.Dock = DockStyle.Top;
            newTaskItem.LinkedType = linkedType;
            newTaskItem.Text = taskItemText;
            InnerPanel.Controls.Add(newTaskItem);
            newTaskItem.BringToFront();

            return newTaskItem;
        }

        /// <summary>
        /// Finds the first RelatedTaskItem whose Name equals taskItemName, clicks it and returns
        /// it, or returns null when none matches. Matching is on Name, not on the displayed Text.
        /// </summary>
        public RelatedTaskItem PerformTaskItemClick(string taskItemName)
        {
            foreach (Control control in this.InnerPanel.Controls)
            {
                if (control is RelatedTaskItem && control.Name == taskItemName)
                {
                    ((RelatedTaskItem)control).PerformClick();
                    return (RelatedTaskItem)control;
                }
            }

            return null;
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

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, this.Width, this.TitleHeight);
            // Only the title strip, from y 0 to TitleHeight, is painted here; the rest of the
            // panel is painted in OnPaintBackground.
            UIManager.DrawBackground(this, g, UIManager.PartType.RelatedTaskNavigatorTitle, UIManager.StateType.None, rect);
            UIManager.DrawText(g, UIManager.PartType.TaskBarTitle, UIManager.StateType.None, this.TitleText, this.TitleTextFont,  this.TitleTextColor, ContentAlignment.MiddleLeft, rect);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Height taken by the title, the inner padding and all added controls. For example,
            // TitleHeight 24, paddings 4 and 4, and two items of 20 each give 72: the item
            // background spans y 0 to 72, and the navigator-panel background fills from 72 to the
            // bottom.
            int panelHeight = TitleHeight + InnerPanel.DockPadding.Top + InnerPanel.DockPadding.Bottom + taskItemsTotalHeight;
            UIManager.DrawBackground(this, e.Graphics, UIManager.PartType.RelatedTaskItem, UIManager.StateType.None, new Rectangle(0, 0, this.Width, panelHeight));
            UIManager.DrawBackground(this, e.Graphics, UIManager.PartType.RelatedTaskNavigatorPanel, UIManager.StateType.None, new Rectangle(0, panelHeight, this.Width, this.Height - panelHeight));
        }

        private void MyInitialization()
        {
            this.AllowPanelResize = false;
            this.Dock = DockStyle.Left;

	        InnerPanel.AutoScroll = true;
	        InnerPanel.DockPadding.Top = UIManager.Measurement.TaskBarPaddingTop;
            InnerPanel.DockPadding.Bottom = UIManager.Measurement.TaskBarPaddingBottom;
            this.TitleHeight = UIManager.Measurement.RelatedTaskNavigatorTitleHeight;
            this.TitleTextFont = UIManager.Font.TaskBarTitle;
            this.TitleTextColor = UIManager.Color.TaskItemText;
            this.TitleText = LocalizableResources.GetString("string.RelatedTasks");
            this.Width = UIManager.Measurement.RelatedTaskNavigatorWidth;

            InnerPanel.ControlAdded += new ControlEventHandler(InnerPanel_ControlAdded);
        }

        private void InnerPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            taskItemsTotalHeight += e.Control.Height;
        }
	}
}
