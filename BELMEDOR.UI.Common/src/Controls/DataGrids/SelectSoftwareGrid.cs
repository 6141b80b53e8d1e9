/*
 * Lists software packages for install or uninstall selection, one row per product, with columns
 * for publisher, title, version, reboot, delete flag, share details, and the executable with its
 * command line. SelectedSoftware carries one product's fields, and UpdateRow writes such an object
 * into an existing row, taking install or uninstall values according to its flag. PopulateGridData
 * and PopulateUninstallGridData append rows from the Report/P elements of an XML string, reading
 * the install or the uninstall child elements respectively. ClearAll empties the data rows while
 * keeping the header row.
 */
using System;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using System.Xml;
using System.Windows.Forms;


namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
	/// Holds one product's settings. A new instance has ProductId -1, every bool false and every
	/// string empty rather than null.
	/// </summary>
	public class SelectedSoftware
	{
		public int 		ProductId
		{
			get { return _productId; }
			set { _productId = value; }
		}
		public string	Publisher
		{
			get { return _publisher; }
			set { _publisher = value; }
		}
		public string	ProductName
		{
			get { return _productName; }
			set { _productName = value; }
		}
		public string	Version
		{
			get { return _version; }
			set { _version = value; }
		}
		public bool		CanDelete
		{
			get { return _canDelete; }
			set { _canDelete = value; }
		}
		public string	SharePath
		{
			get { return _sharePath; }
			set { _sharePath = value; }
		}
		public string	ShareUser
		{
			get { return _shareUser; }
			set { _shareUser = value; }
		}
		/// <summary>
		/// Kept only on this object: the grid has no column for it, and UpdateRow does not copy it.
		/// </summary>
		public string	SharePassword
		{
			get { return _sharePassword; }
			set { _sharePassword = value; }
		}
		public string	ShareDomain
		{
			get { return _shareDomain; }
			set { _shareDomain = value; }
		}
		public string	InstallExe
		{
			get { return _installExe; }
			set { _installExe = value; }
		}
		public string	UninstallExe
		{
			get { return _uninstallExe; }
			set { _uninstallExe = value; }
		}
		public string	InstallCommandLine
		{
			get { return _installCommandLine; }
			set { _installCommandLine = value; }
		}
		public string	UninstallCommandLine
		{
			get { return _uninstallCommandLine; }
			set { _uninstallCommandLine = value; }
		}
		public bool		InstallReboot
		{
			get { return _installReboot; }
			set { _installReboot = value; }
		}
		public bool		UninstallReboot
		{
			get { return _uninstallReboot; }
			set { _uninstallReboot = value; }
		}

		protected int		_productId;
		protected string	_publisher			= "";
		protected string	_productName		= "";
		protected string	_version			= "";
		protected bool		_canDelete;
		protected string	_sharePath			= "";
		protected string	_shareUser			= "";
		protected string	_sharePassword		= "";
		protected string	_shareDomain		= "";
		protected string	_installExe			= "";
		protected string	_uninstallExe		= "";
		protected string	_installCommandLine	= "";
		protected string	_uninstallCommandLine = "";
		protected bool		_installReboot;
		protected bool		_uninstallReboot;

		public SelectedSoftware()
		{
			_productId				= -1;
			_publisher				= "";
			_productName			= "";
			_version				= "";
			_canDelete				= false;
			_sharePath				= "";
			_shareUser				= "";
			_sharePassword			= "";
			_shareDomain			= "";
			_installExe				= "";
			_uninstallExe			= "";
			_installCommandLine		= "";
			_uninstallCommandLine	= "";
			_installReboot			= false;
			_uninstallReboot		= false;
		}
	}

	public class SelectSoftwareGrid : GridControl
	{
		public SelectSoftwareGrid()
			: base()
		{
			MyInitializeComponent();
		}

		/// <summary>
		/// Columns of width 0 (the row headers, ProductId, Can Delete, Share User, Share Domain,
		/// Executable Name and CommandLine) are hidden on screen but still hold their cell text.
		/// </summary>
		private void MyInitializeComponent()
		{
			this.ListBoxSelectionMode		= SelectionMode.One;
			this.ColCount					= 11;
			this.RowCount					= 0;

			this.ColWidths[0]		= 0;
			this[0, 1].Text			= "ProductId";
			this.ColWidths[1]		= 0;

			this[0, 2].Text			= "Publisher";
			this.ColWidths[2]		= 200;
			this[0, 2].Tag			= new GridCustomData(true, true, true);

			this[0, 3].Text			= "Software Title";
			this.ColWidths[3]		= 300;

			this[0, 4].Text			= "Version";
			this.ColWidths[4]		= 150;

			this[0, 5].Text			= "Reboot";
			this.ColWidths[5]		= 150;
			this[0, 5].Tag			= new GridCustomData(true);

			this[0, 6].Text			= "Can Delete";
			this.ColWidths[6]		= 0;

			this[0, 7].Text			= "Share Path";
			this.ColWidths[7]		= 200;
			this[0, 7].Tag			= new GridCustomData(true);

			this[0, 8].Text			= "Share User";
			this.ColWidths[8]		= 0;

			this[0, 9].Text			= "Share Domain";
			this.ColWidths[9]		= 0;

            this[0, 10].Text		= "Executable Name";
			this.ColWidths[10]		= 0;

            this[0, 11].Text		= "CommandLine";
			this.ColWidths[11]		= 0;
		}

		public void ClearAll()
		{
			// Row 0 is left untouched, so the headers survive. RowCount is then reset to 0, so the
			// next populate call starts again at row 1.
			this.ClearCells(GridRangeInfo.Rows(1, this.RowCount), true);
			this.RowCount = 0;
		}

		/// <summary>
		/// Overwrites the cells of row rowId without changing RowCount, so rowId should already
		/// exist. With bInstall true, the reboot, executable and command line values come from the
		/// install properties; otherwise they come from the uninstall ones. The grid is disabled
		/// and batched while writing and repainted at the end.
		/// </summary>
		public void UpdateRow(bool bInstall, int rowId, SelectedSoftware selectedSoftware)
		{
			this.Enabled	= false;

			this.BeginUpdate();

			this[rowId, 1].Text = selectedSoftware.ProductId.ToString();
			this[rowId, 2].Text = selectedSoftware.Publisher;
			this[rowId, 3].Text = selectedSoftware.ProductName;
			this[rowId, 4].Text = selectedSoftware.Version;

			// Yes or No is the same text the populate methods put in this column.
			string sReboot = "";
			if (bInstall)
			{
				if (selectedSoftware.InstallReboot)
				{
					sReboot = "Yes";
				}
				else
				{
					sReboot = "No";
				}
			}
			else
			{
				if (selectedSoftware.UninstallReboot)
				{
					sReboot = "Yes";
				}
				else
				{
					sReboot = "No";
				}
			}
			this[rowId, 5].Text = sReboot;

			// The column holds the text "1" or "0", not a bool.
			string sDelete = "";
			if (selectedSoftware.CanDelete)
			{
				sDelete = "1";
			}
			else
			{
				sDelete = "0";
			}
			this[rowId, 6].Text = sDelete;

			this[rowId, 7].Text = selectedSoftware.SharePath;
			this[rowId, 8].Text = selectedSoftware.ShareUser;
			this[rowId, 9].Text = selectedSoftware.ShareDomain;

			if (bInstall)
			{
				this[rowId, 10].Text = selectedSoftware.InstallExe;
				this[rowId, 11].Text = selectedSoftware.InstallCommandLine;
			}
			else
			{
				this[rowId, 10].Text = selectedSoftware.UninstallExe;
				this[rowId, 11].Text = selectedSoftware.UninstallCommandLine;
			}
            
			this.EndUpdate();

			this.Enabled	= true;

			this.Refresh();
		}

		/// <summary>
		/// Appends one row per Report/P node, reading the install children ir, in and ic. Every
		/// listed child must exist, because a null from SelectSingleNode makes the InnerText access
		/// throw.
		/// </summary>
		public void PopulateGridData(string xmlData)
		{
			System.Xml.XmlDocument 	xmlDoc	= new System.Xml.XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(xmlData);

			// Row 0 is the header, so numbering continues after the existing rows.
			int rowCount = this.RowCount + 1;

			this.Enabled = false;
			this.BeginUpdate();

			foreach (System.Xml.XmlNode node in xmlDoc.SelectNodes("Report/P"))
			{
				this.RowCount++;

                string sProductId = node.SelectSingleNode("id").InnerText;
				this[rowCount,1].Text = sProductId;

				string sPublisher = node.SelectSingleNode("pb").InnerText;
				// A publisher of "zzzzz" is shown as "Unavailable"; any other value is shown
				// unchanged.
				if(sPublisher == "zzzzz")
				{
					sPublisher = "Unavailable";
				}
				this[rowCount,2].Text = sPublisher;

                string sProductName = node.SelectSingleNode("pn").InnerText;
				this[rowCount,3].Text = sProductName;

                string sVersion = node.SelectSingleNode("v").InnerText;
				this[rowCount,4].Text = sVersion;

                string sInstallRestart  = node.SelectSingleNode("ir").InnerText;
				// Only "0" gives "No"; any other text, including an empty one, gives "Yes".
				if(sInstallRestart.Equals("0"))
				{
					sInstallRestart = "No";
				}
				else
				{
					sInstallRestart = "Yes";
				}
				this[rowCount,5].Text = sInstallRestart;

                string sCanDelete = node.SelectSingleNode("d").InnerText;
				this[rowCount,6].Text = sCanDelete;

                string sSharePath = node.SelectSingleNode("s").InnerText;
				this[rowCount,7].Text = sSharePath;
    
                string sShareUser = node.SelectSingleNode("su").InnerText;
				this[rowCount,8].Text = sShareUser;

                string sShareDomain = node.SelectSingleNode("sd").InnerText;
				this[rowCount,9].Text = sShareDomain;

                string sInstallExe = node.SelectSingleNode("in").InnerText;
				this[rowCount,10].Text = sInstallExe;

                string sInstallCommandLine = node.SelectSingleNode("ic").InnerText;
				this[rowCount,11].Text = sInstallCommandLine;

				rowCount++;
			}

			// Covering runs on every call, and PrepareGridData runs only when the grid has rows.
			SetCoveringOnSelectedColumns();

			// Set the Page Size of the grid
			if (this.RowCount > 0)
			{
				PrepareGridData();
			}

			this.EndUpdate();
			this.Enabled = true;
		}

		/// <summary>
		/// Uses the same row layout as PopulateGridData but reads the uninstall children ur, un and
		/// uc. Here pb is shown as given, so "zzzzz" is not replaced.
		/// </summary>
		public void PopulateUninstallGridData(string xmlData)
		{
			System.Xml.XmlDocument 	xmlDoc	= new System.Xml.XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(xmlData);

			int rowCount = this.RowCount + 1;

			this.Enabled = false;
			this.BeginUpdate();

			string sProductId;
			string sPublisher;
			string sProductName;
			string sVersion;
			string sInstallReboot;
			string sCanDelete;
			string sSharePath;
			string sShareUser;
			string sShareDomain;
			string sExeName;
			string sCommandLine;

			foreach (System.Xml.XmlNode node in xmlDoc.SelectNodes("Report/P"))
			{
				this.RowCount++;

				sProductId = node.SelectSingleNode("id").InnerText;
				this[rowCount,1].Text = sProductId;

				sPublisher = node.SelectSingleNode("pb").InnerText;
				this[rowCount,2].Text = sPublisher;

				sProductName = node.SelectSingleNode("pn").InnerText;
				this[rowCount,3].Text = sProductName;

				sVersion = node.SelectSingleNode("v").InnerText;
				this[rowCount,4].Text = sVersion;

				sInstallReboot  = node.SelectSingleNode("ur").InnerText;
				// As in the install path, only "0" means no reboot.
				if(sInstallReboot.Equals("0"))
				{
					sInstallReboot = "No";
				}
				else
				{
					sInstallReboot = "Yes";
				}
				this[rowCount,5].Text = sInstallReboot;

				sCanDelete = node.SelectSingleNode("d").InnerText;
				this[rowCount,6].Text = sCanDelete;

				sSharePath = node.SelectSingleNode("s").InnerText;
				this[rowCount,7].Text = sSharePath;
            
				sShareUser = node.SelectSingleNode("su").InnerText;
				this[rowCount,8].Text = sShareUser;

				sShareDomain = node.SelectSingleNode("sd").InnerText;
				this[rowCount,9].Text = sShareDomain;

				sExeName = node.SelectSingleNode("un").InnerText;
				this[rowCount,10].Text = sExeName;

				sCommandLine = node.SelectSingleNode("uc").InnerText;
				this[rowCount,11].Text = sCommandLine;

				rowCount++;
			}

			SetCoveringOnSelectedColumns();

			// Set the Page Size of the grid
			if (this.RowCount > 0)
			{
				PrepareGridData();
			}

			this.EndUpdate();
			this.Enabled = true;
		}
	}
}
