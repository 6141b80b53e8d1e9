/*
 * Adapts the shared add/remove-computers page to the software-install wizard. It is bound to the
 * application's group container and to support groups, shows its own header image once it has a
 * parent application, and sends the "SpecifyPermissions" related link to the install wizard's
 * permissions step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BELMEDOR.UI.Common.AppPages;

using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.Grouping;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	/// <summary>
	/// Summary description for AddRemoveComputersPage.
	/// </summary>
	public class AddRemoveComputersPage : BELMEDOR.UI.Common.AppPages.AddRemoveComputersPage
	{				
		#region Constructor, Destructor, Initialization

		/// <summary>
		/// The base is tied to SKApp's group container and the support group type, and the
		/// related-link click is hooked as soon as the base has built its control.
		/// </summary>
		public AddRemoveComputersPage () : base ( SKApp.GroupContainer, GroupType.SupportGroup ) 
		{
			addRemoveComputersControl.RelatedTaskItemClicked += new EventHandler(OnRelatedTaskItemClicked);
		}
		#endregion //Constructor, Destructor, Initialization

		#region Overrides
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);

			if (ParentApp != null)
			{
				// The image is read only when ParentApp is set, since ParentApp is the resource
				// source here.
				pageDialogPanel.HeaderImage = (Image) ParentApp.GetObject("Image.SKApp.AddRemoveComputer");
			}
		}
		#endregion //Overrides

        private void OnRelatedTaskItemClicked(object sender, EventArgs e)
        {
            // get the task item that was clicked by the user
            RelatedTaskItem taskItem=sender as RelatedTaskItem;
            if(taskItem==null)
                return;
			
            // Only the "SpecifyPermissions" link is handled; clicks from other links, or from a
            // sender that is not a RelatedTaskItem, are ignored.
            if (taskItem.Name=="SpecifyPermissions")
            {
					this.PerformTaskItemClick ("SoftwareDeployment.InstallSoftware.SelectComputers.AddRemoveComputers.SpecifyPermissions");
            }


 
        }

	}
}
