/*
 * Shows the application's licenses in a grid built from the license info XML of a session
 * LsmClient, and keeps the shell's try/buy banner up to date. On page load InitializePage clears
 * and refills the grid, keeps the XML in _xmlData and calls UpdateTryBuy. Related task items are
 * told apart by name. Two of them open the purchase or updates URL with Process.Start.
 * "AddLicenses" inserts the bytes of a chosen license file, and "RemoveLicenses" removes the
 * license of the current row. Each of the last two creates its own LsmClient, reloads the grid
 * from it and deletes it from the session. The OK and Cancel handlers both call Close(false).
 */
using System;

using System.Windows.Forms;

using BELMEDOR.UI.Common;

using BELMEDOR.UI.Common.AppPages;

using BELMEDOR.UI.Common.Controls;

using BELMEDOR.UI.Common.Controls.AppPageComponents;

using System.Diagnostics;

using LORRITOR.Sitekeeper.SKAPI;

using LORRITOR.Sitekeeper.ManagedInterface;

using LORRITOR.TALBEZO.Licensing;

using System.IO;

using System.Xml;

using System.Text;


namespace LORRITOR.Sitekeeper.UI.Configure
{
	#region ViewLicensePage Used to create View License Detail Page

	/// <summary>
	/// Used to view and manage the licenses of the application
	/// </summary>
	public class ViewLicensePage : UuiAppPage
	{
		/// <summary>
		/// License XML from the last InitializePage; it is reset to empty first, and add or remove
		/// does not refresh it. GetPurchaseUrl reads it.
		/// </summary>
		protected string _xmlData;
		#region Local Variables
		protected AppPageDialogPanel	_pageDialogPanel;
		protected ViewLicenseControl	_viewLicenseControl;
		#endregion	
		#region Constructor
		/// <summary>
		/// Public constructor
		/// </summary>
		/// <remarks>
		/// Used by the Visual Designer
		/// </remarks>
		public ViewLicensePage()
		{
			MyInitialization();
		}
		#endregion	
		#region methods to handle my fields or child controls

		
		#region My Initialization for ViewLicense Page
		/// <summary>
		/// Creates the PageDialogPanel and the license control it contains
		/// </summary>
		private void MyInitialization()
		{
			_pageDialogPanel = new BELMEDOR.UI.Common.Controls.AppPageDialogPanel();
			_viewLicenseControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.ViewLicenseControl();
			_pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			_viewLicenseControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.Configure.ViewLicenses.DescriptionText");
			_pageDialogPanel.InnerPanel.Controls.Add( _viewLicenseControl );
			_pageDialogPanel.HeaderImage = LocalizableResources.GetImage("Image.SKApp.License");
			// Both buttons are hidden, although their click handlers are wired in
			// SubscribeToEvents.
			_pageDialogPanel.CancelButtonVisible = false;
			_pageDialogPanel.OkButtonVisible = false;
			_viewLicenseControl.BringToFront();
			this.InnerPanel.Controls.Add( _pageDialogPanel );
			this.TitleText = LocalizableResources.GetString("string.ManageSitekeeperLicenses");
			_pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);

			SubscribeToEvents();
		}

		/// <summary>
		/// Wire up page event handlers
		/// </summary>
		private void SubscribeToEvents()
		{
			// Wire up Default events
		
			//Page Events
			PageLoaded += new System.EventHandler(OnPageLoaded);

			//Button Panel Events
			_pageDialogPanel.OkButtonClicked += new EventHandler(OnOkButtonClicked);
			_pageDialogPanel.CancelButtonClicked += new EventHandler(OnCancelButtonClicked);

			_pageDialogPanel.HelpButtonClicked+=new EventHandler(_pageDialogPanel_HelpButtonClicked);

			_viewLicenseControl.RelatedTaskItemClicked+=new EventHandler(OnRelatedTaskItemClicked);
		}
		#endregion


		/// <summary>
		/// Clears teh Fields , Gets the Product information of the Sitekeeper application .
		/// </summary>
		protected void InitializePage()
		{
			try
			{
				_xmlData="";

				// Without a parent session the grid is left as it is and _xmlData stays empty.
				if ( ParentApp != null && ParentApp.Session != null )
				{					
					LsmClient licenseClient = SKApp.SKSession.NewLsmClient();
				
					// ClearAll comes before PopulateGridData so that a reload replaces the rows
					// instead of adding to them.
					_viewLicenseControl.ViewLicenseGrid.ClearAll();
					_viewLicenseControl.ViewLicenseGrid.PopulateGridData(licenseClient.LicenseInfoXML);
					_xmlData=licenseClient.LicenseInfoXML;

					UpdateTryBuy();

					//Dispose
					SKApp.SKSession.DeleteObject ( licenseClient );
				}
			}
			catch(Exception ex)
			{
				// Shows the full exception text, including the stack trace.
				MessageBox.Show(ex.ToString());
			}
		}

        /// <summary>
        /// GetBuyURL fills url and daysLeft through ref and returns the flag passed on as
        /// isLicensed.
        /// </summary>
        private void UpdateTryBuy()
		{
			string url = "";
			int daysLeft = 0;
			bool isLicensed = Helper.GetBuyURL( ref url, ref daysLeft, true);

			// FindForm returns the hosting form; if that form is not an IUuiShell, the banner is
			// left unchanged.
			IUuiShell uuiShell = this.FindForm() as IUuiShell;
				
			if ( uuiShell != null )
			{
				
				uuiShell.SetTryBuy( isLicensed, url, daysLeft, SKApp.BannerText);
			}
		}
		
		#endregion ( methods to handle my fields or child controls )
		#region Event Handling for my fields or child controls

		private void OnPageLoaded(object sender, EventArgs e)
		{
			
			InitializePage();
		}
		/// <summary>
		/// Handling OkButton click
		/// </summary>
		private void OnOkButtonClicked(object sender, EventArgs e)
		{
			Close(false);
		}

		/// <summary>
		/// Event Handler for Cancel Button click
		/// 
		/// </summary>
		private void OnCancelButtonClicked(object sender, EventArgs e)
		{
			Close(false);
		}

		private void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{
			RelatedTaskItem item = sender as RelatedTaskItem;
			// Names are compared case-sensitively with string.Equals.
			if(item.Name.Equals("PurchaseLicenses"))
			{
				string url = "";
				url = PreparePurchaseUrl();

				// Process.Start on a URL string opens it with the system's default handler.
				Process.Start(url);
			}
            else if(item.Name.Equals("CheckForUpdates"))
			{
				string url = "";
				url = GetUpdatesUrl();
				Process.Start(url);
			}
			else if(item.Name.Equals("AddLicenses"))
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				// Lists license files (*.skl) first, but any file can still be picked through "All
				// files".
				openFileDialog.Filter = "Sitekeeper license files (*.SKL)|*.skl|All files (*.*)|*.*" ;
				openFileDialog.RestoreDirectory = true ;
				openFileDialog.Title = "Add Licenses"; 
				if(openFileDialog.ShowDialog() == DialogResult.OK)
				{
					if (openFileDialog.FileName.Equals(""))
					{
						MessageBox.Show(LocalizableResources.GetString("string.SelectSLFFile"),"License",MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					string fileName = openFileDialog.FileName;
					// Without a parent session, a chosen file is silently ignored.
					if ( ParentApp != null && ParentApp.Session != null )
					{	
						try
						{
							LsmClient licenseClient = SKApp.SKSession.NewLsmClient();

							// The whole file is read into memory; its length is cast to uint for
							// the size argument and to int for ReadBytes.
							FileStream fileStream= new FileStream(fileName,FileMode.Open,FileAccess.Read);
							BinaryReader licenseFile=new BinaryReader(fileStream);
							licenseClient.InsertLicense((uint)1,(uint)fileStream.Length,licenseFile.ReadBytes((int)fileStream.Length));
							// The reader is closed before the stream it wraps.
							licenseFile.Close() ;
							fileStream.Close() ;

							// The grid is reloaded from the same client so the inserted license
							// shows at once, and UpdateTryBuy refreshes the banner.
							_viewLicenseControl.ViewLicenseGrid.ClearAll();
							_viewLicenseControl.ViewLicenseGrid.PopulateGridData(licenseClient.LicenseInfoXML);
							UpdateTryBuy();
							//Dispose
							SKApp.SKSession.DeleteObject ( licenseClient );
						}
						catch(Exception ex)
						{
							ex=ex;
							// A failure to open, read or insert gives the same localized warning,
							// without the exception detail.
							MessageBox.Show(LocalizableResources.GetString("string.Exception.UnableToAddLicense"),"License",MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}						
					}
				}

			}
			else if(item.Name.Equals("RemoveLicenses"))
			{
				// Uses the row of the current cell, not the grid selection.
				int selectedRow = _viewLicenseControl.ViewLicenseGrid.CurrentCell.RowIndex;
				if( selectedRow  > _viewLicenseControl.ViewLicenseGrid.RowCount )
					return;

				// Row 0 is the grid's header row, so only data rows go on to read the license key
				// from column 7.
				if( selectedRow > 0 )
				{
					string licenseKey = _viewLicenseControl.ViewLicenseGrid[selectedRow,7].Text;
					LsmClient licenseClient = SKApp.SKSession.NewLsmClient();
					licenseClient.RemoveLicense(licenseKey);
					_viewLicenseControl.ViewLicenseGrid.ClearAll();
					// The list is reloaded from the client that performed the removal.
					_viewLicenseControl.ViewLicenseGrid.PopulateGridData(licenseClient.LicenseInfoXML);
					
					//Dispose
					SKApp.SKSession.DeleteObject ( licenseClient );				
				}
			}
		}

		/// <summary>
		/// Uses the single-argument GetBuyURL and ignores its return value; url is whatever that
		/// call leaves in it, which may be null.
		/// </summary>
		private string PreparePurchaseUrl()
		{
			string url = null;
			Helper.GetBuyURL( ref url );
			return url;
		}

		/// <summary>
		/// Reads the BuyURL node from the stored license XML and returns an empty string when the
		/// node is absent. With XmlResolver set to null, no external resources are fetched while
		/// parsing.
		/// </summary>
		private string GetPurchaseUrl()
		{
			string purchaseUrl = "";
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(_xmlData);
			XmlNode buyNode = doc.SelectSingleNode("LicenseInfo_V1/ProductInfo/BuyURL");
			if(buyNode!=null)
			{
			purchaseUrl = buyNode.InnerText;
			}
				return purchaseUrl;
		}

			/// <summary>
			/// Returns an empty string when there is no parent session. Otherwise it reads
			/// UpdateURL from a license manager created for "Sitekeeper" and deletes that manager
			/// from the session.
			/// </summary>
			private string GetUpdatesUrl()
		{
			StringBuilder bldr = new StringBuilder ( );

			if ( ParentApp != null && ParentApp.Session != null )
			{
				LicenseManager licenseManager = SKApp.SKSession.NewLicenseManager ( "Sitekeeper" );
				bldr.Append( licenseManager.UpdateURL );
				//Dispose
				SKApp.SKSession.DeleteObject ( licenseManager );
			}

			return bldr.ToString();
		}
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
				// Opens the application help file at the license-management topic named by the
				// localized key.
				Help.ShowHelp( this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Configuration.ManageLicense") );

		}

		#endregion _pageDialogPanel_HelpButtonClicked( sender, e )
		
		#endregion ( Event Handling for my fields or child controls )
	}

	#endregion ViewLicensePage
}
