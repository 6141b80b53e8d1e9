/*
 * Sets up the uninstall variant of the share-and-credentials page. It constructs the base in
 * uninstall mode and switches the header image to the uninstall image once a parent application
 * exists. Its two handlers set the shared agent manager's install flag to false when a manager is
 * attached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BELMEDOR.Grouping;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using LORRITOR.Sitekeeper.UI.SKAgentManagement;
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.UnInstallSKAgent
{
	/// <summary>
	/// Page to allow the user to enter in the Share and Credentials of the network share.
	/// </summary>	
    public class SpecifySharePage : Sitekeeper.UI.SKAgentManagement.SpecifySharePage
    {
		#region Constructor, Destructor, Initialization
		public SpecifySharePage() : base (false)
		{
		}
		#endregion //Constructor, Destructor, Initialization

		#region Overrides
		/// <summary>
		/// Runs the base handling first, then sets the uninstall header image only once ParentApp
		/// is non-null; before that the image stays as the base left it.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);

			if (base.ParentApp != null)
			{
				_pageWizardPanel.HeaderImage = ((Image)(LocalizableResources.GetObject("Image.SKApp.AgentUnInstallation")));
			}
		}
		#endregion //Overrides

		#region Public Methods
		#endregion //Public Methods

		#region Protected Members/Methods
		/// <summary>
		/// Sets the manager's install flag to false. The cast requires an agent-management
		/// AppPageManager; with no manager attached, nothing happens.
		/// </summary>
		protected void OnAppPageManagerChanged(object sender, EventArgs e)
		{
			if (_appPageManager != null)
			{
				((SKAgentManagement.AppPageManager)_appPageManager)._bInstall = false;
			}
			else
			{
				//
			//There is no AppPageManager.
			//
			}
		}


		/// <summary>
		/// Same effect as OnAppPageManagerChanged: it clears the manager's install flag when a
		/// manager is attached.
		/// </summary>
		protected void OnPageLoaded(object sender, EventArgs e)
		{
			if (_appPageManager != null)
			{
				((SKAgentManagement.AppPageManager)_appPageManager)._bInstall = false;
			}
			else
			{
				//
			//There is no AppPageManager.
			//
			}

		}
		#endregion //Protected Members/Methods

		#region Private Methods, Events, States
		#endregion //Private Methods, Events, States
    }
}
