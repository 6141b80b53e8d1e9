namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.UninstallSoftware
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using BELMEDOR.CommHandler;
	using BELMEDOR.UI.Common;
	using BELMEDOR.UI.Common.Controls;
	using BELMEDOR.UI.Common.Controls.DataGrids;

	using LORRITOR.Sitekeeper.SKAPI;
	/// <summary>
	/// Subclass of the UninstallSoftware version of the 
	/// AddNewSoftwarePage class.
	/// </summary>
	public class AddNewSoftwarePage : SoftwareDeployment.AddEditSoftwarePage
	{
		public AddNewSoftwarePage() : base(false, true){;}
	}
	/// <summary>
	/// Subclass of the UninstallSoftware version of the
	/// AddRemoveComputersPage class.
	/// </summary>
	public class AddRemoveComputersPage : BELMEDOR.UI.Common.AppPages.AddRemoveComputersPage
	{		
		/// <summary>
		/// The 2 passed here matches the PermissionManager argument used on the share pages, but
		/// its meaning is set in the base class.
		/// </summary>
		public AddRemoveComputersPage():base(SKApp.GroupContainer, 2)
		{
			this.addRemoveComputersControl.RelatedTaskItemClicked	+= new EventHandler(OnRelatedTaskItemClicked);			
		}


		/// <summary>
		/// The header image is set once the page is attached to an app, likely because the base
		/// resets it at that point.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);

			if(ParentApp != null)
			{
				this.pageDialogPanel.HeaderImage	= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
			}
		}

		/// <summary>
		/// Passes the task items to the derived classes
		/// </summary>
		/// <param name="sender">contains the sender object</param>
		/// <param name="e">contains the event arguments</param>
		private void OnRelatedTaskItemClicked(object sender, System.EventArgs e)
		{		
			RelatedTaskItem relatedTaskItem = sender as RelatedTaskItem;
			if (null == relatedTaskItem)
				return;
			// Only the permissions link is sent on; other related-task names are ignored.
			switch (relatedTaskItem.Name)
			{
				case "SpecifyPermissions":
				{
					// Goes to the uninstall-path permissions page, not the shared install one.
					this.PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers.AddRemoveComputers.SpecifyPermissions");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Subclass UninstallSoftware version of AppPageManager
	/// </summary>
	public class AppPageManager : SoftwareDeployment.AppPageManager
	{
		/// <summary>
		/// false selects uninstall mode in the shared page manager.
		/// </summary>
		public AppPageManager() : base(false) {;}
	}/// <summary>
	/// Subclass UninstallSoftware version of EditSoftwarePage
	/// </summary> 
	public class EditSoftwarePage : SoftwareDeployment.AddEditSoftwarePage
	{
		/// <summary>
		/// The second argument is false for edit and true for add (see AddNewSoftwarePage).
		/// </summary>
		public EditSoftwarePage() : base(false, false){;}
		
	}
	/// <summary>
	/// Subclass of the UninstallSoftware version of the ManageGroupsPage
	/// </summary>
	public class ManageGroupsPage : BELMEDOR.UI.Common.AppPages.ManageGroupsPage
	{
		public ManageGroupsPage() : base(SKApp.GroupContainer, 2, 4)
		{}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);

			if(ParentApp != null)
			{
				this._pageDialogPanel.HeaderImage		= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
			}
		}
	}
	/// <summary>
	/// Subclass of the UnInstallSoftware version of the 
	/// SelectComputersPage
	/// </summary>
	public class SelectComputersPage : SoftwareDeployment.SelectComputersPage
	{
		/// <summary>
		/// The 4 matches the last argument of ManageGroupsPage and is passed through as is.
		/// </summary>
		public SelectComputersPage() : base(false, 4)
		{
			pageWizardPanel.HeaderImage	= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
		}
	}

	/// <summary>
	/// Subclass of the UninstallSoftware version of the
	/// SelectOptionsPage class
	/// </summary> 
	public class SelectOptionsPage : SoftwareDeployment.SelectOptionsPage
	{
		public SelectOptionsPage(): base(false)
		{
			this._pageWizardPanel.HeaderImage	= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
		}
	}

	/// <summary>
	/// Subclass of the UninstallSoftware version of the
	/// SelectSchedulePage class
	/// </summary>
	public class SelectSchedulePage : SoftwareDeployment.SelectSchedulePage
	{
		public SelectSchedulePage() : base(false)
		{
			this._pageWizardPanel.HeaderImage	= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
		}
	}
	/// <summary>
	/// Subclass of the UninstallSoftware version of the
	/// SelectSoftwarePage class
	/// </summary>
	public class SelectSoftwarePage : SoftwareDeployment.SelectSoftwarePage
	{
		public SelectSoftwarePage() : base(false)
		{
			this._pageWizardPanel.HeaderImage	= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
		}
	}

	/// <summary>
	/// Subclass of the UnInstallSoftware version of the 
	/// SpecifyPermissionsDialogPage class
	/// </summary>
	public class SpecifyPermissionsDialogPage : SoftwareDeployment.SpecifyPermissionsDialogPage
	{
		public SpecifyPermissionsDialogPage() : base(false) 
		{
			this._pageDialogPanel.HeaderImage	= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
		}
	}

	/// <summary>
	/// Subclass of the UnInstallSoftware version of the 
	/// SpecifyPermissions Page class
	/// </summary>
	public class SpecifyPermissionsPage : SoftwareDeployment.SpecifyPermissionsPage
	{
		public SpecifyPermissionsPage() : base(false) 
		{
			this._pageWizardPanel.HeaderImage	= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
		}
	}

	/// <summary>
	/// Subclass of the UnInstallSoftware version of the 
	/// SpecifyShareDialogPage class
	/// </summary>
	public class SpecifyShareDialogPage : SoftwareDeployment.SpecifyShareDialogPage
	{
		public SpecifyShareDialogPage() : base(false) 
		{
			// The dialog page sets its uninstall header in the constructor; the wizard page below
			// waits for OnParentChanged.
			this._pageDialogPanel.HeaderImage	= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
		}
	}

	/// <summary>
	/// Subclass of the UnInstallSoftware version of the 
	/// SpecifySharePage class
	/// </summary>
	public class SpecifySharePage : SoftwareDeployment.SpecifySharePage
	{
		public SpecifySharePage() : base(false) 
		{
		}

		/// <summary>
		/// The header is set after the base call so the uninstall image wins over whatever the base
		/// sets.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);

			if(ParentApp != null)
			{
				this._pageWizardPanel.HeaderImage	= (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
			}
		}
	}
}
//
namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	/// <summary>
	/// Common derived classes for test to master testing
	/// </summary>
	public class AddIPAddressPage : BELMEDOR.UI.Common.AppPages.AddIPAddressPage
	{
		public AddIPAddressPage() : base(SKApp.GroupContainer, 1)
		{}

		/// <summary>
		/// Only calls the base; left as a hook for derived behaviour.
		/// </summary>
		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged (e);
		}
	}

}
