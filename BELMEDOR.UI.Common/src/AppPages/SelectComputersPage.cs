/*
 * Hosts a computer-selection control inside a wizard panel and keeps the page's completion state,
 * its Next and Action buttons and the shared group data in step with what the user picks. Each
 * change in the tree's selection recomputes whether any computer is chosen. When the page loads,
 * it refreshes the tree, makes sure the IP network group has its live children, and sets the
 * Active Directory task item from that source's availability. Next and Action both save the group
 * container. Once a parent app is set, its AppChanged event resets every computer view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.Grouping;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace BELMEDOR.UI.Common.AppPages
{
	/// <summary>
	/// Summary description for SelectComputersPage.
	/// </summary>
	public class SelectComputersPage : UuiAppPage
	{
		protected AppPageWizardPanel pageWizardPanel;
		protected SelectComputersControl selectComputers;
		/// <summary>
		/// Handed to the selection control in MyInitialization; the permissions task item and the
		/// IP network load also act on this container.
		/// </summary>
		protected GroupContainer _groupContainer = null;
		/// <summary>
		/// Both numbers are only passed through to SelectComputersControl; this page doesn't read
		/// them itself.
		/// </summary>
		protected int _featureNumber = 0;
		protected int _selectionNumber = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelectComputersPage(GroupContainer groupContainer, int featureNumber, int selectionNumber) 
		{
			// The three fields must be set before MyInitialization, which hands them to the
			// control's constructor.
			_groupContainer = groupContainer;
			_featureNumber = featureNumber;
			_selectionNumber = selectionNumber;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			MyInitialization();
		}

		public void ResetComputerViews()
		{
			// Clears only the live view selection, unlike the AppChanged handler, which resets all
			// views.
			selectComputers.ComputerTreeView.ResetLiveViewSelection();
		}

		public void ShowComputerView(ComputerViewType viewType)
		{
			selectComputers.SelectComputerView(viewType);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Cleared so that parentApp_AppChanged, which may still be hooked to the parent
				// app, returns early instead of touching a disposed control.
				selectComputers = null;
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Hooks the parent app's AppChanged so that an app change resets the tree views; nothing
		/// is hooked while ParentApp is null.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			if (ParentApp != null)
			{
				ParentApp.AppChanged += new EventHandler(parentApp_AppChanged);
			}
		}
	
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private void MyInitialization()
		{
			this.pageWizardPanel = new AppPageWizardPanel();
			this.selectComputers = new SelectComputersControl(_groupContainer, _featureNumber, _selectionNumber);
			this.pageWizardPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// selectComputers
			//
			this.selectComputers.Dock = System.Windows.Forms.DockStyle.Fill;
			// Every selection change re-runs UpdateControlState, the only place in this class that
			// enables Next after construction.
			this.selectComputers.ComputerTreeView.ComputerSelectionChanged += new System.EventHandler(OnComputerSelectionChanged);
			this.selectComputers.RelatedTaskItemClicked +=new EventHandler(selectComputers_RelatedTaskItemClicked);
			//
			// pageWizardPanel
			//
			this.pageWizardPanel.ActionButtonEnabled = false;
			this.pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.SelectComputers.DescriptionText");
			this.pageWizardPanel.HeaderText = LocalizableResources.GetString("string.SelectComputers.HeaderText");
			this.pageWizardPanel.InnerPanel.Controls.Add(this.selectComputers);
			// Starts disabled, like the Action button, until UpdateControlState sees a selection.
			this.pageWizardPanel.NextButtonEnabled = false;
			this.pageWizardPanel.DrawTopPanelSeparator = false;
			this.selectComputers.BringToFront();
			this.pageWizardPanel.ActionButtonClicked += new EventHandler(this.pageWizardPanel_ActionButtonClicked);
			this.pageWizardPanel.BackButtonClicked += new EventHandler(this.pageWizardPanel_BackButtonClicked);
			this.pageWizardPanel.NextButtonClicked += new EventHandler(this.pageWizardPanel_NextButtonClicked);			
			//
			// SelectComputersPage
			//
			this.InnerPanel.Controls.Add(this.pageWizardPanel);
			// Marked required and incomplete until UpdateControlState finds a selected computer.
			this.IsRequired = true;
			this.IsRequirementCompleted = false;
			this.TitleText = LocalizableResources.GetString("string.SelectComputers");
			this.ParentChanged += new EventHandler(SelectComputersPage_ParentChanged);
			this.PageLoaded += new EventHandler(SelectComputersPage_PageLoaded);
			this.pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void SelectComputersPage_ParentChanged(object sender, EventArgs e)
		{
			this.OnParentChanged(e);
		}

		private void OnComputerSelectionChanged(object sender, EventArgs e)
		{
			this.UpdateControlState();
		}

		private void UpdateControlState()
		{
			// Any selected computer completes the page: ticking one machine sets this true and
			// enables Next, and clearing the last one sets both back to false.
			IsRequirementCompleted = this.selectComputers.ComputerTreeView.IsAnySelected();
			pageWizardPanel.NextButtonEnabled = IsRequirementCompleted;
			// Without a page manager there is no overall state to read, so the Action button keeps
			// its current state.
			if(this._appPageManager != null)
			{
				pageWizardPanel.ActionButtonEnabled = this._appPageManager.AreAllRequirementsCompleted;
			}
		}

		private void selectComputers_RelatedTaskItemClicked(object sender, EventArgs e)
		{
			RelatedTaskItem item = sender as RelatedTaskItem;
			// Clicks whose sender is not a RelatedTaskItem are ignored and reach neither the save
			// nor the hook.
			if(item == null)
				return;

			// Before the subclass hook runs, the permissions item switches automatic permission
			// setting off in the shared data and saves the group container.
			if(item.Name == "SpecifyPermissions")
			{
				AppPageManager.ShareData["AutoPermissionSetting"] = false;
				_groupContainer.Save();
			}
			this.OnRelatedTaskItemClicked(item, e);
		}

		/// <summary>
		/// Empty hook for subclasses; it runs for every related task item, after the
		/// SpecifyPermissions handling.
		/// </summary>
		protected virtual void OnRelatedTaskItemClicked( RelatedTaskItem relatedTaskItem, EventArgs e )
		{
		}


		private void pageWizardPanel_BackButtonClicked(object sender, EventArgs e)
		{
		}

		private void pageWizardPanel_NextButtonClicked(object sender, EventArgs e)
		{
			// Saves the container exposed by the selection control; Action does the same, so
			// either button stores the selection.
			this.selectComputers.GroupContainer.Save();
		}

		private void pageWizardPanel_ActionButtonClicked(object sender, EventArgs e)
		{
			this.selectComputers.GroupContainer.Save();
		}

		private void SelectComputersPage_PageLoaded (object sender, EventArgs e)
		{
			// Recomputes button state from the current selection, then updates the task items and
			// redraws the tree.
			Refresh();
			UpdateControlState();
			UpdateComputerViewTaskItems();
			this.selectComputers.ComputerTreeView.RefreshTree();
			// Both trees made their windows before they had a parent, and Mono stacks such windows
			// in the order they were parented: moving the current tree back and to the front again
			// puts its window above the other tree's.
			this.selectComputers.ComputerTreeView.SendToBack();
			this.selectComputers.ComputerTreeView.BringToFront();
		}

		private void parentApp_AppChanged(object sender, EventArgs e )
		{
			// These two checks let an AppChanged that arrives after Dispose, or before the tree
			// exists, pass without effect.
			if (this.selectComputers == null)
			{
				return;
			}

			if (this.selectComputers.ComputerTreeView == null)
			{
				return;
			}

			this.selectComputers.ComputerTreeView.ResetAllViews();
		}

		private void UpdateComputerViewTaskItems()
		{
			try
			{
				// AddIPNetwork returns the IP network group entry, and its children are loaded
				// from the live source only while that state flag is unset, so loading the page
				// again doesn't reload the network.
				GroupEntry defaultCustomGroup  = _groupContainer.AddIPNetwork();
				
				if (!defaultCustomGroup.IsGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_LIVE))
				{
					_groupContainer.Load(defaultCustomGroup, false, false, LoadTypeEnum.LOAD_LIVE);
				}

				// Skipped when an earlier step throws, which leaves the Active Directory item as
				// it was.
				this.selectComputers.ActiveDirectoryTaskItemEnabled = _groupContainer.IsADAvailable();
			}
			catch (Exception ex)
			{
				// Errors are shown in a message box as the localized system-error text followed by
				// the exception text, and the page load continues.
				MessageBox.Show(LocalizableResources.GetString("string.SystemError")  + ex.ToString());
			}
		}
	}
}
