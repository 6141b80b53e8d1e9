/*
 * Hosts a ManageLicensedComputersControl as an app page for removing computers from the license.
 * The constructor captures the shared group container and the feature and selection numbers the
 * control is built from, then MyInitialization lays out the panel and wires events. Whenever the
 * tree's computer selection changes, and once on page load, UpdateControls decides whether the
 * remove-license task item is usable. Related-task clicks either reset the tree for another
 * feature or navigate to agent-management pages by key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LORRITOR.Sitekeeper.ManagedInterface;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

using BELMEDOR.Grouping;

namespace LORRITOR.Sitekeeper.UI.Configure
{
	/// <summary>
	/// Summary description for ManageLicensedComputersPage.
	/// </summary>
	public class ManageLicensedComputersPage : UuiAppPage
	{
		protected AppPageDialogPanel _pageDialogPanel;
		protected ManageLicensedComputersControl _manageLicensedComputersControl;
		protected GroupContainer _groupContainer;
		protected int	_featureNumber ;
		protected int	_selectionNumber;


		public ManageLicensedComputersPage() 
		{
			_groupContainer = SKApp.GroupContainer;
			_featureNumber = 1;
			// Selection number 5 is passed to the control's constructor and reapplied on every
			// related-task click.
			_selectionNumber = 5;
			MyInitialization();
		}
		private void MyInitialization()
		{
			this._pageDialogPanel = new AppPageDialogPanel();
			this._manageLicensedComputersControl = new ManageLicensedComputersControl(_groupContainer, _featureNumber, _selectionNumber);
			this._pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _manageLicensedComputersControl
			// 
			this._manageLicensedComputersControl.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// _pageDialogPanel
			// 
			this._pageDialogPanel.OkButtonVisible = false;
			this._pageDialogPanel.CancelButtonVisible = false;
			this._pageDialogPanel.DrawTopPanelSeparator = false;
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.Configure.RemoveLicensedComputers.DescriptionText");
			this._pageDialogPanel.InnerPanel.Controls.Add(_manageLicensedComputersControl);
			this._pageDialogPanel.HeaderImage = LocalizableResources.GetImage("Image.SKApp.License");
			this._pageDialogPanel.HelpButtonClicked += new System.EventHandler(this._pageDialogPanel_HelpButtonClicked);
			this._manageLicensedComputersControl.BringToFront();
			// 
			// InnerPanel
			// 
			this.InnerPanel.Controls.Add(this._pageDialogPanel);
			// 
			// _titleText
			// 
			this.TitleText = LocalizableResources.GetString("string.RemoveLicensedComputers");
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.SubscribeToEvents();
		}
		private void SubscribeToEvents()
		{
			this.PageLoaded += new System.EventHandler(this.OnPageLoaded);
			_manageLicensedComputersControl.RelatedTaskItemClicked +=new EventHandler(OnRelatedTaskItemClicked);
			// The control's ComputerTreeView is dereferenced here, so it must already be created
			// by the control's constructor.
			_manageLicensedComputersControl.ComputerTreeView.ComputerSelectionChanged +=new EventHandler(ComputerTreeView_AfterSelect);
		}
		private void ComputerTreeView_AfterSelect(object sender, System.EventArgs e)
		{
			this.UpdateControls();
		}
		private void UpdateControls()
		{
			// The task item is enabled only when at least one computer is selected and the engine
			// is not active. With a selection but EngineActive true, the second assignment turns
			// it back off.
			bool bAnySelectedComputers = _manageLicensedComputersControl.ComputerTreeView.IsAnySelected();
			this._manageLicensedComputersControl.RemoveLicenseTaskItem.Enabled = bAnySelectedComputers;
			if (SKApp.SKSession.NewSystemStatus().EngineActive)
			{
				this._manageLicensedComputersControl.RemoveLicenseTaskItem.Enabled = false;
			}
		}
		private void UpdateComputerViewTaskItems()
		{
			try
			{
			
				// Children of the IP network entry are loaded from the datastore only when they
				// are not already loaded. Any failure, including one from IsADAvailable, goes to a
				// message box with the full exception text.
				GroupEntry ADEntry = _groupContainer.AddIPNetwork();
				if (!ADEntry.IsGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_DB))
				{
					_groupContainer.Load(ADEntry, false, false, LoadTypeEnum.LOAD_FROM_DATASTORE);
				}
				_manageLicensedComputersControl.ActiveDirectoryTaskItemEnabled = _groupContainer.IsADAvailable();
			}
			catch (Exception e)
			{
				MessageBox.Show(LocalizableResources.GetString("string.SystemError") + e.ToString());
			}
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// Nulling the control after base disposal makes parentApp_AppChanged return early
				// if the event fires later.
				_manageLicensedComputersControl = null;
			}
		}

		private void OnPageLoaded(object sender, System.EventArgs e)
		{
			this.Refresh();
			this.UpdateComputerViewTaskItems();
			_manageLicensedComputersControl.SelectComputerView(ComputerViewType.ActiveDirectory);
			_manageLicensedComputersControl.SelectComputerView(ComputerViewType.NetworkNeighborhood);
			_manageLicensedComputersControl.SelectComputerView(ComputerViewType.IPNetwork);
			// UpdateControls runs after the views are selected and before RefreshTree, so the task
			// item reflects the selection the page starts with.
			UpdateControls();
			_manageLicensedComputersControl.ComputerTreeView.RefreshTree();
			// As on Select Computers: Mono stacks the two trees' windows in the order they were
			// parented, so the licensed-only tree is moved back and to the front above the other.
			_manageLicensedComputersControl.ComputerTreeView.SendToBack();
			_manageLicensedComputersControl.ComputerTreeView.BringToFront();
		}
		private void parentApp_AppChanged(object sender, EventArgs e)
		{
			if (_manageLicensedComputersControl == null)
				return;
			if (_manageLicensedComputersControl.ComputerTreeView == null)
				return;
			_manageLicensedComputersControl.ComputerTreeView.ResetAllViews();
		}

		protected override void OnParentChanged(System.EventArgs e) 
		{
			if (ParentApp!=null)
			{
				// Subscription happens on parent change, since AppChanged belongs to the parent
				// app. The handler then resets all tree views.
				parentApp.AppChanged +=new EventHandler(parentApp_AppChanged);
			}
		}

		private void OnRelatedTaskItemClicked(object sender, System.EventArgs e)
		{
			_manageLicensedComputersControl.ComputerTreeView.SelectionNumber = 5;
			RelatedTaskItem rti = sender as RelatedTaskItem;
			if (rti == null)
				return;
			if (rti.Name == "InventoryView")
			{
				_manageLicensedComputersControl.ComputerTreeView.Feature = 1;
			}
			else if (rti.Name == "PushInstallView")
			{
				_manageLicensedComputersControl.ComputerTreeView.Feature = 2;
			}
			// Only the two view items rebuild the tree, under a wait cursor that is restored right
			// after ResetAllViews returns.
			if ((rti.Name == "InventoryView") || (rti.Name == "PushInstallView"))
			{
				this.Cursor = Cursors.WaitCursor;
				_manageLicensedComputersControl.ComputerTreeView.ResetAllViews();
				this.Cursor = Cursors.Default;
			}
			// The agent items navigate by page key. Unlike the agent computers page, SetAsRemote
			// here changes no machine type before navigating.
			if (rti.Name == "InstallSKAgent")
			{
				PerformTaskItemClick("SKAgentManagement.InstallSKAgent");
			}
			else if (rti.Name == "UninstallSKAgent")
			{
				PerformTaskItemClick("SKAgentManagement.UnInstallSKAgent");
			}
			else if (rti.Name == "SetAsRemote")
			{
				PerformTaskItemClick("SKAgentManagement.InstallRemoteMachine");
			}
		}

		private void _pageDialogPanel_HelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Configuration.RemoveComputers"));
		}
	}
}
