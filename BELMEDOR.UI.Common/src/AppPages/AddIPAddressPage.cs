/*
 * Shows an IP-range entry control inside a dialog panel and, on OK, checks the domain name and the
 * start and end addresses before adding the range to the shared group container, marking it for
 * saving under the page's feature number and saving. Each check stops at the first problem, shows
 * a warning and moves focus to the field at fault. After a successful save it sets a flag in the
 * page manager's shared data, switches a linked computer-selection page to its IP network view and
 * closes. If adding, marking or saving throws, it shows a system error and the page stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BELMEDOR.Grouping;

namespace BELMEDOR.UI.Common.AppPages
{
	/// <summary>
	/// Summary description for AddIPAddressPage.
	/// </summary>
	public class AddIPAddressPage : UuiAppPage
	{
		#region Child controls
		protected BELMEDOR.UI.Common.Controls.AppPageDialogPanel _pageDialogPanel;
		protected BELMEDOR.UI.Common.Controls.AppPageComponents.AddIPAddressControl _addIPAddressControl;
		#endregion

		protected GroupContainer _groupContainer;
		protected int _featureNumber;
		public AddIPAddressPage( GroupContainer groupContainer, int featureNumber )
		{
			// MyInitialization passes both fields to the child control, so they must be assigned
			// before it runs.
			_groupContainer = groupContainer;
			_featureNumber = featureNumber;
			MyInitialization();
		}

		private void MyInitialization()
		{
			// Added by the VB to C# Converter to support changes in the underlying architecture of user controls.
			_pageDialogPanel = new BELMEDOR.UI.Common.Controls.AppPageDialogPanel();
			_addIPAddressControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.AddIPAddressControl(_groupContainer, _featureNumber);
			// Layout of the panel and the page is held off while children are added and resumed
			// once at the end.
			_pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _addIPAddressControl
			// 
			_addIPAddressControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.AddIPAddress.DescriptionText");
			_pageDialogPanel.InnerPanel.Controls.Add(_addIPAddressControl);
			_pageDialogPanel.HeaderImage = (Image)(LocalizableResources.GetObject("Image.IPrange"));
			_addIPAddressControl.BringToFront();
			_pageDialogPanel.OkButtonClicked += new System.EventHandler(OnOkButtonClicked);
			_pageDialogPanel.CancelButtonClicked += new System.EventHandler(OnCancelButtonClicked);
			this.InnerPanel.Controls.Add(_pageDialogPanel);
			TitleText = LocalizableResources.GetString("string.AddIPAddress");
			_pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		private void OnOkButtonClicked(object sender, System.EventArgs e)
		{
			string DomainName = _addIPAddressControl.DomainName;
			string startIPString = _addIPAddressControl.StartIPAddress;
			string EndIPString = _addIPAddressControl.EndIPAddress;
			bool useNetMask = _addIPAddressControl.UseNetMask;
			// A start address of only "..." (four empty parts) counts as empty, the same as a
			// blank domain name.
			if(DomainName.Trim() == "" || startIPString.Trim() == "...")
			{
				if(DomainName.Trim() == "")
				{
					MessageBox.Show(LocalizableResources.GetString("string.SpecifyIPAddress.EmptyDomain"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_addIPAddressControl.DomainNameTextBox.Focus();
				}
				else
				{
					MessageBox.Show(LocalizableResources.GetString("string.SpecifyIPAddress.EmptyStartIP"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_addIPAddressControl.StartIPEditBox.Focus();
				}
				return;
			}

			
			if(!CompareIPAddress(startIPString, EndIPString))
			{
				// This branch reuses the EmptyStartIP message text for an empty end address.
				if(EndIPString.Trim() == "...")
				{
					MessageBox.Show(LocalizableResources.GetString("string.SpecifyIPAddress.EmptyStartIP"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					MessageBox.Show(LocalizableResources.GetString("string.SpecifyIPAddress.SmallEndIP"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				_addIPAddressControl.EndIPEditBox.Focus();
				return;
			}

			GroupEntry tempGroupEntry;
			try
			{
				tempGroupEntry = _groupContainer.AddIPNetwork( DomainName, useNetMask, startIPString, EndIPString );

				// The new entry is marked for saving before Save, which then writes it out.
				_groupContainer.SetForSave( tempGroupEntry, _featureNumber, true, false );

				_groupContainer.Save();

				// The flag is set only when a page manager is attached.
				if(_appPageManager != null)
				{
					_appPageManager.ShareData["IPAddressAdded"] = true;
				}
			}
			catch
			{
				MessageBox.Show(LocalizableResources.GetString("string.SystemError"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// The view is switched only when the parent task's linked object is a
			// SelectComputersPage.
			SelectComputersPage selectComputersPage = LinkedTaskItem.ParentTaskItem.LinkedObject as SelectComputersPage;
			if( selectComputersPage != null )
			{
				selectComputersPage.ShowComputerView(BELMEDOR.UI.Common.Controls.ComputerViewType.IPNetwork);
			}
			Close();
		}
		private void OnCancelButtonClicked(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// compare the startip and endip,return false if the startip's value is more than the endip
		/// </summary>
		/// <param name="startIPString"></param>
		/// <param name="EndIPString"></param>
		/// <returns></returns>
		private bool CompareIPAddress(string startIPString, string EndIPString)
		{
			bool sign = true;	//declare a flag
			try
			{
				// Dots around both strings let each of the four parts be cut out between two
				// consecutive dots.
				startIPString = "." + startIPString + ".";
				EndIPString = "." + EndIPString + ".";

				int startIndex1 = 0;
				int endIndex1 = -1;
				int startIndex2 = 0;
				int endIndex2 = -1;
				decimal a=0; //temp save value in ipaddress1
				decimal b=0; //temp save value in ipaddress2
				for(int i=0;i<4;i++)
				{
					endIndex1 = startIPString.IndexOf(".",startIndex1+1);
					string ipValue1 = startIPString.Substring(startIndex1+1, endIndex1 - startIndex1 -1);
					startIndex1 = endIndex1;
                
					endIndex2 = EndIPString.IndexOf(".",startIndex2+1);
					string ipValue2 = EndIPString.Substring(startIndex2+1, endIndex2 - startIndex2 -1);
					startIndex2 = endIndex2;
                
					// An empty part counts as 0, so "192.168.." compares as 192.168.0.0.
					if(ipValue1.Length == 0)
					{
						ipValue1 = "0";
					}
					if(ipValue2.Length == 0)
					{
						ipValue2 = "0";
					}
					// Too few dots make IndexOf return -1 and Substring throw, and non-numeric
					// text makes Parse throw; both reach the catch.
					a=decimal.Parse(ipValue1);
					b=decimal.Parse(ipValue2);
					if(a>b)
					{
						sign = false;	//reset the flag
						break;
					}
					if(a<b)
					{
						break;
					}
				}
			}
			catch(Exception)
			{
				// Any parsing failure is treated the same as a start above the end.
				sign = false;	//reset the flag
			}            
			return sign;
		}
	}
}
