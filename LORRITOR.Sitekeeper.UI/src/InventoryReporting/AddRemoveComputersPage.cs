using System;
using System.Windows.Forms;
using LORRITOR.Sitekeeper.SKAPI;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.AppPages;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	#region AddRemoveComputersPage

	/// <summary>
	/// Description of AddRemoveComputersPage.
	/// </summary>
	public class AddRemoveComputersPage : BELMEDOR.UI.Common.AppPages.AddRemoveComputersPage
	{
		#region Constructors

		/// <summary>
		/// Constructor for AddRemoveComputersPage.
		/// </summary>
		public AddRemoveComputersPage() : base( SKApp.GroupContainer, 1 )
		{
			this.addRemoveComputersControl.RelatedTaskItemClicked +=new EventHandler( addRemoveComputersControl_RelatedTaskItemClicked );
		}
		#endregion // Constructors

		#region Methods - Public, Protected and Private

		#region Methods - Public - Window handling events

		/// <summary>
		/// Raises the ParentChanged event. 
		/// Setting the Image here .
		/// </summary>
		/// <param name="e">
		/// An EventArgs containing event data.
		/// </param>
		/// <remarks>
		/// Since Theme loading isn't complete in the constructor, do the Image stuff here.
		/// </remarks>
		protected override void OnParentChanged( EventArgs e )
		{
			// Run base class method
			base.OnParentChanged( e );

			// Get Image
			if ( ParentApp != null )
			{			
				// The image is set here because themes are not loaded yet in the constructor; a
				// parent change with no ParentApp leaves the old image.
				this.pageDialogPanel.HeaderImage = ( System.Drawing.Image ) ( ParentApp.GetObject ( "Image.SKApp.AddRemoveComputer" ) );
			}
		}

		/// <summary>
		/// The Specify Permission Task Item Click event handling method
		/// </summary>
		/// <param name="sender">
		/// The sender of the event
		/// </param>
		/// <param name="e">
		/// The EventArgs containing the Event Information
		/// </param>
		private void addRemoveComputersControl_RelatedTaskItemClicked(object sender, EventArgs e)
		{
			BELMEDOR.UI.Common.Controls.RelatedTaskItem relatedTaskItem = sender as BELMEDOR.UI.Common.Controls.RelatedTaskItem;
			// Task items of another type are ignored.
			if ( relatedTaskItem == null )
			{
				return;
			}
						
			// Switch on the Task Item name
			if ( relatedTaskItem.Name == "SpecifyPermissions" )
			{
				// Only the SpecifyPermissions task is handled here; other task names fall through
				// without effect.
				PerformTaskItemClick ( "InventoryReporting.CreateReport.SelectComputers.AddRemoveComputers.SpecifyPermissions" );				
			}
		}		
		#endregion // Methods - Public - Window handling events

		#endregion Methods - Public, Protected and Private

	}
	#endregion AddRemoveComputersPage
}
