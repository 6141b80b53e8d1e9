/*
 * Adapts the shared group-management page to the software-install wizard. It is bound to the
 * application's group container with support and temporary group types, and it shows the
 * manage-groups header image once a parent application exists.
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
	/// Page to manage the computer groups.
	/// </summary>
    public class ManageGroupsPage : BELMEDOR.UI.Common.AppPages.ManageGroupsPage
    {
		/// <summary>
		/// The page works on SKApp's group container and is given both support and temporary group
		/// types.
		/// </summary>
		public ManageGroupsPage():base(SKApp.GroupContainer, GroupType.SupportGroup, GroupType.TemporaryGroup) 
		{
        }

		#region Overrides
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);

			if (base.ParentApp != null)
			{
                // Set only after the base handling, and only when ParentApp is non-null, because
                // the image is read from it.
                _pageDialogPanel.HeaderImage = (Image) ParentApp.GetObject("Image.SKApp.ManageGroups");
			}
		}
		#endregion //Overrides
    }
}
