using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.IO;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Left-docked panel that builds task bars and task items from an XML resource embedded next to
	/// the app type, and keeps exactly one task bar expanded.
	/// </summary>
	public class TaskNavigator : AppPanel
	{
		private const int MIN_EXPANDED_HEIGHT_TASKPANEL = 150;
		private const int MAX_EXPANDED_HEIGHT_TASKPANEL = 400;
		private TaskItem selectedTaskItem = null;
		private TaskBar selectedTaskBar = null;

		public TaskItem SelectedTaskItem
		{
			get
			{
				return this.selectedTaskItem;
			}
			set
			{
				this.selectedTaskItem = value;
			}
		}

		public TaskBar SelectedTaskBar
		{
			get
			{
				return this.selectedTaskBar;
			}
			set
			{
				this.selectedTaskBar = value;
			}
		}

		public TaskNavigator()
		{
			MyInitialization();
		}

		public TaskItem GetTaskItem(string taskItemName)
		{
			return GetTaskItem(this.InnerPanel, taskItemName);
		}

		public enum TaskConfigType
		{
			TaskNavigator,
			ConfigureApp
		}

		/// <summary>
		/// Collapses every task bar except the selected one, then expands the selected one to a
		/// height derived from its item count. If none is selected, the last task bar in the inner
		/// panel's control collection is chosen.
		/// </summary>
		public void PerformTaskBarLayout()
		{
			TaskBar lastTaskBarEncountered = null;
			int totalTaskBarPanelHeight = 0;

			this.SuspendLayout();

			// first collapse all the taskbars except for the chosen one
			foreach (Control ctrl in this.InnerPanel.Controls)
			{
				if (ctrl is TaskBar)  // if we are encountering the taskbar
				{
					lastTaskBarEncountered = (TaskBar)ctrl;  // keep track of the taskbar

					if (lastTaskBarEncountered != this.selectedTaskBar)
					{
						lastTaskBarEncountered.CollapsePanel();
					}

					// Collapsed bars count only their title height; other controls count their
					// full height. The sum is not used further here.
					totalTaskBarPanelHeight += lastTaskBarEncountered.TitleHeight;
				}
				else
				{
					totalTaskBarPanelHeight += ctrl.Height;
				}
			}

			// set the selected taskbar if it hasn't been set already
			if (this.selectedTaskBar == null && lastTaskBarEncountered != null)
				this.selectedTaskBar = lastTaskBarEncountered;

			// expand the chosen taskbar panel
			if (this.selectedTaskBar != null)
			{
				// calculate the panel height given the number of task items
				this.selectedTaskBar.PanelExpandedHeight = (int)(
					(this.selectedTaskBar.InnerPanel.Controls.Count * UIManager.Measurement.TaskItemHeight
					+ UIManager.Measurement.TaskBarTitleHeight + 8) * 0.8);

				if (MIN_EXPANDED_HEIGHT_TASKPANEL > this.selectedTaskBar.PanelExpandedHeight)
					this.selectedTaskBar.PanelExpandedHeight = MIN_EXPANDED_HEIGHT_TASKPANEL;

				this.selectedTaskBar.ExpandPanel();
			}

			this.ResumeLayout();

			this.Refresh();
		}

		/// <summary>
		/// Depth-first search by Name through this control and the inner panels of any task bars.
		/// The first match in collection order wins; null if none.
		/// </summary>
		public TaskItem GetTaskItem(System.Windows.Forms.Control parentControl, string taskItemName)
		{
			TaskItem ti1;

			foreach (Control childControl in parentControl.Controls)
			{
				if (childControl is TaskItem && childControl.Name == taskItemName)
				{
					return (TaskItem)childControl;
				}

				if (childControl is TaskBar)
				{
					ti1 = GetTaskItem(((TaskBar)childControl).InnerPanel, taskItemName);

					if (ti1 != null)
						return ti1;
				}
			}

			return null;
		}

		/// <summary>
		/// Index counts task items only, in the order they were created. BringToFront moves each
		/// new control to index 0, so walking the collections from the end visits the oldest
		/// control first. Returns null when the index is out of range.
		/// </summary>
		public TaskItem GetTaskItem(int taskItemIndex)
		{
			int i = 0;

			// get the index of the used control counts and treat the taskItemIndex as the index of
			// that count index other than the index of the child controls in the innerpanel
			for (int x = this.InnerPanel.Controls.Count - 1; x >= 0; x--)
			{
				if (this.InnerPanel.Controls[x] is TaskItem)
				{
					if (taskItemIndex == i++)
						return (TaskItem)this.InnerPanel.Controls[x];
				}

				if (this.InnerPanel.Controls[x] is TaskBar)
				{
					for (int y = ((TaskBar)this.InnerPanel.Controls[x]).InnerPanel.Controls.Count - 1; y >= 0; y--)
					{
						if (((TaskBar)this.InnerPanel.Controls[x]).InnerPanel.Controls[y] is TaskItem)
						{
							if (taskItemIndex == i++)
								return (TaskItem)((TaskBar)this.InnerPanel.Controls[x]).InnerPanel.Controls[y];
						}
					}
				}
			}

			return null;
		}
		
		public void InitializeTasks(UuiApp uuiApp)
		{
			InitializeTasks(uuiApp, TaskConfigType.TaskNavigator);
		}

		/// <summary>
		/// Reads the "&lt;full type name&gt;.config" resource from the app type's assembly. A null
		/// app or a missing resource leaves the navigator empty. Only an exception from the
		/// resource lookup is reported; XML load errors propagate.
		/// </summary>
		public void InitializeTasks(UuiApp uuiApp, TaskConfigType configType)
		{
			// if no UUIApp is specified then there are no tasks to initialzed
			if (uuiApp == null)
				return;
			
			// get the xml that defines the task items
			Type type = uuiApp.GetType();
			Stream stream;
			
			try
			{
				stream = type.Assembly.GetManifestResourceStream(type.FullName + ".config");
			}
			catch (Exception e)
			{
				ErrorMessageBox.Show(ErrorLevel.Critical, e.Message);
				return;
			}

			if (stream == null)
				return;

			XmlDocument doc = new XmlDocument();
			// No resolver, so the document cannot pull in external DTDs or entities.
			doc.XmlResolver = null;
			doc.Load(new StreamReader(stream));

			// select the appropriate configuration node to populate
			string configXPath = (configType == TaskConfigType.ConfigureApp)
				? "/configurations/configureApp/taskBar"
				: "/configurations/taskNavigator/taskBar"
				;

			XmlNodeList taskBarNodeList = doc.SelectNodes(configXPath);

			this.SuspendLayout();

			foreach (XmlNode taskBarNode in taskBarNodeList)
			{
				if (taskBarNode.Name == "taskBar")
				{
					// create a new task bar and read the task item config to the task bar
					CreateTaskBar(uuiApp, this.InnerPanel, taskBarNode);
				}
				else if (taskBarNode.Name == "taskItem")
				{
					// create a new task item that is directly linked to the task navigator
					CreateTaskItem(uuiApp, this.InnerPanel, null, taskBarNode, null);
				}
			}

			// Runs inside the outer suspend, so the layout is applied once on resume.
			PerformTaskBarLayout();

			this.ResumeLayout();
		}

		/// <summary>
		/// Adds a task bar titled from the node's resource strings and fills its inner panel from
		/// direct taskItem children. It starts expanded only when "collapse" is exactly "false",
		/// ignoring case; a missing attribute collapses it.
		/// </summary>
		public void CreateTaskBar(UuiApp uuiApp, Control parentControl, XmlNode node)
		{
			// create a new task bar and read the task item config to the task bar
			TaskBar taskBar = new TaskBar();
			taskBar.TitleText = uuiApp.GetString(GetNodeAttribute(node, "resourceName"));
			taskBar.ToolTip = uuiApp.GetString(GetNodeAttribute(node, "toolTipResourceName"));
			parentControl.Controls.Add(taskBar);
			taskBar.BringToFront();

			// make sure no paintings occur until all child panels are created
			taskBar.InnerPanel.SuspendLayout();

			// create all the task items based on the config settings
			foreach (XmlNode taskItemNode in node.SelectNodes("./taskItem"))
			{
				CreateTaskItem(uuiApp, taskBar.InnerPanel, null, taskItemNode, null);
			}

			// if the taskbar if set to collapsed then collapse it else expand
			if (GetNodeAttribute(node, "collapse").ToLower() == "false")
			{
				taskBar.ExpandPanel();
			}
			else
			{
				taskBar.CollapsePanel();
			}
			
			// give back painting capability
			taskBar.InnerPanel.ResumeLayout(false);

			// make the child controls recalibrate their Z-order which also updates the indices fro taskitem objects
			foreach (Control ctrl in taskBar.InnerPanel.Controls)
			{
				// ChildIndex caches each item's position after all siblings are added, so it must
				// run after the loop above.
				if (ctrl is TaskItem)
					((TaskItem)ctrl).ChildIndex = taskBar.InnerPanel.Controls.GetChildIndex(ctrl);
			}
		}

		/// <summary>
		/// Builds one item from its node, then recurses into nested taskItem nodes. Nested items go
		/// into the same parent control rather than a sub-container. A child inherits the parent's
		/// page manager unless it names its own type.
		/// </summary>
		public TaskItem CreateTaskItem(UuiApp uuiApp, Control parentControl, TaskItem parentTaskItem, XmlNode node, AppPageManager appPageManager)
		{
			TaskItem taskItem = new TaskItem();
			taskItem.LinkedType = GetNodeAttribute(node, "linkedType");
			taskItem.Name = GetNodeAttribute(node, "name");
			taskItem.ParentTaskItem = parentTaskItem;
			// Set only when parentControl is a task bar's inner panel; otherwise null.
			taskItem.ParentTaskBar = parentControl.Parent as TaskBar;
			taskItem.Text = uuiApp.GetString(GetNodeAttribute(node, "resourceName"));
			taskItem.ToolTip = uuiApp.GetString(GetNodeAttribute(node, "toolTipResourceName"));
			
			string catchType;
			catchType = GetNodeAttribute(node, "resourceName");
			if(catchType=="string.AboutSitekeeper")
				taskItem.LinkedType="LORRITOR.Sitekeeper.UI.Configure.AboutSitekeeperPage,SKUI";
			// make the task item invisible if "visible" is set to false in the config
			if (GetNodeAttribute(node, "visible").ToLower() == "false")
			{
				taskItem.Visible = false;
			}
			// if the control is direct child of a taskbar then initialize its visibility hidden
			else if (parentControl.Parent is TaskBar && null != parentTaskItem)
				taskItem.Visible = false;

			// make the task item disabled if "enabled" is set to false in the config
			if (GetNodeAttribute(node, "enabled").ToLower() == "false")
			{
				taskItem.Enabled = false;
			}
			// if the control is direct child of a taskbar then initialize its enability disabled
			else if (parentControl.Parent is TaskBar && null != parentTaskItem)
				taskItem.Enabled = false;
			
			// set the auto expand children flag
			if (GetNodeAttribute(node, "autoExpandChildren").ToLower() == "true")
			{
				taskItem.AutoExpandChildTaskItems = true;
			}
			else
			{
				taskItem.AutoExpandChildTaskItems = false;
			}
			
			// attach the appPageManager the parent will save a reference so when a task item is
			// clicked we can switch the page
			if (GetNodeAttribute(node, "appPageManagerType").ToLower() != "")
			{
				// Null when the type name cannot be resolved or constructed, leaving the item
				// without a page manager.
				appPageManager = (AppPageManager)GetObject(GetNodeAttribute(node, "appPageManagerType"));
				
				if (appPageManager != null)
				{
					appPageManager.LinkedTaskItem = taskItem;
					appPageManager.ParentApp = uuiApp;
				}
			}

			taskItem.AppPageManager = appPageManager;

			// decide if we need to add a line over the task item panel
			if (GetNodeAttribute(node, "addLineBefore").ToLower() == "true")
			{
				TaskItemLinePanel tip = new TaskItemLinePanel();
				parentControl.Controls.Add(tip);
				// The line panel is added before the item, so it sits just above it in z-order and
				// docking.
				tip.BringToFront();
			}

			parentControl.Controls.Add(taskItem);
			taskItem.BringToFront();

			// add child elements to the class
			if (parentTaskItem != null)
				parentTaskItem.ChildTaskItems.Insert(0,taskItem);
			
			// travel the tree down the node structure to process all task item children
			foreach (XmlNode node1 in node.SelectNodes("./taskItem"))
			{
				CreateTaskItem(uuiApp, parentControl, taskItem, node1, appPageManager);
			}

			return taskItem;
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			UIManager.DrawBackground(this, pevent.Graphics, UIManager.PartType.TaskBarTitle, UIManager.StateType.Default, this.DisplayRectangle);
		}

		private void MyInitialization()
		{
			this.Dock = DockStyle.Left;
			this.TabStop = false;
			this.Width = UIManager.Measurement.TaskNavigatorWidth;
			// ensure that all spawned controls added to the inner panel actually shows up in the 
			// taskitem reference array.  if an outside entity adds a control directly to the innerpanel then
			// the ControlAdded event will ensure it is registered.
			this.InnerPanel.ControlAdded += new ControlEventHandler(TaskNavigatorInnerPanel_ControlAdded);
			this.Resize +=new EventHandler(TaskNavigator_Resize);
		}

		private void TaskNavigatorInnerPanel_ControlAdded(object sender, ControlEventArgs e)
		{
			if (e.Control is TaskBar)
			{
				((TaskBar)e.Control).ParentTaskNavigator = this;
			}
			else if (e.Control is TaskItem)
			{
				((TaskItem)e.Control).ParentTaskNavigator = this;
			}
		}

		private void TaskNavigator_Resize(object sender, EventArgs e)
		{
			PerformTaskBarLayout();
		}

		private int GetVisibleChildControlCount(Control parentControl)
		{
			int i = 0;

			foreach (Control ctrl in parentControl.Controls)
			{
				if (ctrl.Visible == true)
					i++;
			}

			return i;
		}

		/// <summary>
		/// A missing attribute yields "" so callers can chain ToLower without a null check.
		/// </summary>
		private string GetNodeAttribute(XmlNode node, string resourceName)
		{
			if (node.Attributes[resourceName] != null)
				return node.Attributes[resourceName].Value;
			else
				return "";
		}

		/// <summary>
		/// Returns null if the type name does not resolve or construction throws; needs a public
		/// parameterless constructor.
		/// </summary>
		private object GetObject(string typeName)
		{
			Type type = Type.GetType(typeName);

			if (type == null) return null;

			try
			{
				return Activator.CreateInstance(type);
			}
			catch (Exception e)
			{
				e=e;
			}
			return null;
		}
	}
}
