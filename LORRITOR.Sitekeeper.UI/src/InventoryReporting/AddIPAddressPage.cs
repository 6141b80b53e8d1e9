using System;
using System.Windows.Forms;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.AppPages;
namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	#region AddIPAddressPage

	/// <summary>
	/// Description of AddIPAddressPage.
	/// </summary>
	public class AddIPAddressPage : BELMEDOR.UI.Common.AppPages.AddIPAddressPage
	{
		#region Constructors

		
		/// <summary>
		/// Constructor for AddIPAddressPage.
		/// </summary>
		public AddIPAddressPage() : base( SKApp.GroupContainer, 1 )
		{
			// Wire up specific events
			_pageDialogPanel.HelpButtonClicked += new EventHandler( _pageDialogPanel_HelpButtonClicked );
		}
		#endregion // Constructors


		#region Methods - Public, Protected and Private

		#region Methods - Public - Window handling events

		/// <summary>
		/// Raises the ParentChanged event.
		/// </summary>
		/// <param name="e">
		/// An EventArgs containing event data.
		/// </param>
		/// <see cref="Control.ParentChanged"/>
		protected override void OnParentChanged( EventArgs e )
		{
			// The help handler is hooked onto _pageDialogPanel from the base class; the base
			// constructor must have created it before this constructor runs.
			base.OnParentChanged( e );
		}
		#endregion Methods - Public - Window handling events
	
		#region Help button clicked event handler

		/// <summary>
		/// Called when the Help button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Object that sent the event.
		/// </param>
		/// <param name="e">
		/// Arguments for the event.
		/// </param>
		private void _pageDialogPanel_HelpButtonClicked(object sender, EventArgs e)
		{
				// The help topic differs from the other pages, so this page has its own handler.
				Help.ShowHelp( this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.Add.IP") );
		}
		#endregion _pageDialogPanel_HelpButtonClicked( sender, e )

		#endregion Methods - Public, Protected and Private

	}
	#endregion AddIPAddressPage

}
