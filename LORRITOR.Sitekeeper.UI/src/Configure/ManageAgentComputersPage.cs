/*
 * Hosts a ManageAgentComputersControl as an app page for working with agent computers, and turns
 * its related-task clicks into tree changes or navigation to agent-management pages. The
 * constructor captures the shared group container and the feature and selection numbers before
 * MyInitialization, because the control is built from them; the finished control is also stored on
 * SKApp.ManageLicenseControl. On PageLoaded the page loads the IP network entry if needed, sets
 * the Active Directory task item, selects the three computer views and refreshes the tree. A
 * parent change subscribes to the parent app's AppChanged, which resets all tree views while the
 * control still exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.SKAPI;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

using BELMEDOR.Grouping;

namespace LORRITOR.Sitekeeper.UI.Configure
{
	/// <summary>
	/// Summary description for ManageAgentComputersPage.
	/// </summary>
	public class ManageAgentComputersPage : UuiAppPage
	{
		protected AppPageDialogPanel _pageDialogPanel;
		protected ManageAgentComputersControl _manageLicensedComputersControl;
		protected GroupContainer _groupContainer;
		protected int	_featureNumber ;
		protected int	_selectionNumber;


		public ManageAgentComputersPage() 
		{
			// These must be set before MyInitialization, which passes them to the control's
			// constructor. Selection number 6 matches the value reapplied on every related-task
			// click.
			_groupContainer = SKApp.GroupContainer;
			_featureNumber = 1;
			_selectionNumber = 6;
			MyInitialization();
		}
		private void MyInitialization()
		{
			this._pageDialogPanel = new AppPageDialogPanel();
			this._manageLicensedComputersControl = new ManageAgentComputersControl(_groupContainer, _featureNumber, _selectionNumber);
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
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.Configure.ManageLicensedComputers.DescriptionText");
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
			this.TitleText = LocalizableResources.GetString("string.ManageLicensedComputers");
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.SubscribeToEvents();
			// Stores the fully set up control on SKApp, making it reachable outside this page.
			SKApp.ManageLicenseControl = _manageLicensedComputersControl;

		}
		private void SubscribeToEvents()
		{
			this.PageLoaded += new System.EventHandler(this.OnPageLoaded);
			this._manageLicensedComputersControl.RelatedTaskItemClicked +=new EventHandler(OnRelatedTaskItemClicked);
		}
		private void UpdateComputerViewTaskItems()
		{
			try
			{
			
				// AddIPNetwork yields the IP network group entry. Its children are read from the
				// datastore only when they are not already loaded, so repeated page loads skip the
				// reload. Any failure here, including one in IsADAvailable, is reported in a
				// message box with the full exception text rather than thrown.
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
			// The control reference is dropped after base disposal, so parentApp_AppChanged, which
			// checks for null, does nothing if AppChanged fires later.
			if (disposing)
			{
				_manageLicensedComputersControl = null;
			}
		}

		private void OnPageLoaded(object sender, System.EventArgs e)
		{
			this.Refresh();
			this.UpdateComputerViewTaskItems();
			// The three views are selected in this order, so IPNetwork is the last one selected.
			_manageLicensedComputersControl.SelectComputerView(ComputerViewType.ActiveDirectory);
			_manageLicensedComputersControl.SelectComputerView(ComputerViewType.NetworkNeighborhood);
			_manageLicensedComputersControl.SelectComputerView(ComputerViewType.IPNetwork);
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
				parentApp.AppChanged +=new EventHandler(parentApp_AppChanged);
			}
		}

		private void OnRelatedTaskItemClicked(object sender, System.EventArgs e)
		{
			// The selection number is reapplied on every click, even when the sender is not a
			// RelatedTaskItem and the method returns at once.
			_manageLicensedComputersControl.ComputerTreeView.SelectionNumber = 6;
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
			// Either view item rebuilds all views under a wait cursor. Other item names skip this
			// and fall through to the agent actions below.
			if ((rti.Name == "InventoryView") || (rti.Name == "PushInstallView"))
			{
				this.Cursor = Cursors.WaitCursor;
				_manageLicensedComputersControl.ComputerTreeView.ResetAllViews();
				this.Cursor = Cursors.Default;
			}
			if (rti.Name == "InstallSKAgent")
			{
				PerformTaskItemClick("SKAgentManagement.SelectInstallMethod");
			}
			else if (rti.Name == "UninstallSKAgent")
			{
				PerformTaskItemClick("SKAgentManagement.UnInstallSpecifySharePage");
			}
			else if (rti.Name == "SetAsRemote")
			{
				// SetMachineType is passed true here and false for Setaslocal. Its return value is
				// stored in SKApp.AgentRequired before navigating to the remote-install page.
				bool bAgentRequired =  GroupHelper.SetMachineType(_manageLicensedComputersControl.ComputerTreeView,SKApp.GroupContainer,true);
				SKApp.AgentRequired = bAgentRequired;
				PerformTaskItemClick("SKAgentManagement.InstallRemoteMachine");

			}
			else if (rti.Name == "Setaslocal")
			{
				GroupHelper.SetMachineType(_manageLicensedComputersControl.ComputerTreeView,SKApp.GroupContainer,false);
				MessageBox.Show("Selected computer(s) set as Local Computer", "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else if (rti.Name == "MachinewWithoutAgent")
			{
				// The three filter items set MachineFlags to 0, 64 or 256 on the tree. A name
				// matching none of the branches only has the selection number reapplied.
				_manageLicensedComputersControl.ComputerTreeView.MachineFlags = 0;
			}
			else if (rti.Name == "MachinewWithAgent")
			{
				_manageLicensedComputersControl.ComputerTreeView.MachineFlags = 64;
			}
			else if (rti.Name == "RemoteMachines")
			{
				_manageLicensedComputersControl.ComputerTreeView.MachineFlags = 256;
			}
		}

		private void _pageDialogPanel_HelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Configuration.RemoveComputers"));
		}
	}
}
