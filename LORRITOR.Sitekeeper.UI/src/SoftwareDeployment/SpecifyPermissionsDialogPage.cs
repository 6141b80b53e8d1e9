/*
 * Dialog for editing the credentials held by a permission manager. When the page gets a parent
 * under an application with a session, it creates the manager once and fills the grid with one row
 * per credential: domain, credential type chosen from the CredentialType names, user name and a
 * marker password. OK writes every non-blank row back and saves; Cancel closes without saving.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	public class SpecifyPermissionsDialogPage : BELMEDOR.UI.Common.AppPages.SpecifyPermissionsDialogPage
	{

		/// <summary>
		/// Written into the password cell of credentials that report a permission set; if the cell
		/// still holds exactly this text on OK, the stored password is left unchanged.
		/// </summary>
		private const string DefaultInternalPassword = "AbJa&2!Hs82*";
		protected LORRITOR.Sitekeeper.ManagedInterface.PermissionManager _permManager;
		protected bool _bInstall;

		public SpecifyPermissionsDialogPage() : this(true)
		{

		}

		/// <summary>
		/// When false, OK closes without saving; it is set back to true after each OK.
		/// </summary>
		protected bool _updateNeeded = true;
		public SpecifyPermissionsDialogPage(bool bInstall) 
		{
			_bInstall = bInstall;

			//
			// _pageDialogPanel
			//
			this._pageDialogPanel.OkButtonClicked += new EventHandler(_pageDialogPanel_OkButtonClicked);
			this._pageDialogPanel.CancelButtonClicked += new EventHandler(_pageDialogPanel_CancelButtonClicked);

			this.ParentChanged +=new EventHandler(SpecifyPermissionsDialogPage_ParentChanged);
		}

		private void SpecifyPermissionsDialogPage_ParentChanged(object sender, System.EventArgs e)
		{
			// Initializes the page	
			if(ParentApp != null)
			{
				this._pageDialogPanel.HeaderImage = ((System.Drawing.Image)(ParentApp.GetObject("Image.SKApp.SpecifyPermissions")));
				if (ParentApp.Session != null)
				{
					if(this._permManager == null) 
						_permManager = SKApp.SKSession.NewPermissionManager(2u);
					InitializePermissionData();
				}
			}
		}

		private void InitializePermissionData()
		{
			if (_permManager == null)
				return;

			int rowNumber = 1;
			StringCollection choiceList = new StringCollection();
			PermissionGrid grid = _permissionsControl.PermissionGrid;
			// A grid that already has rows is left as it is, so a later ParentChanged does not
			// append duplicate rows.
			if (grid.RowCount > 0)
				return;
			foreach(string s in System.Enum.GetNames(typeof(CredentialType)))
			{
				if (!choiceList.Contains(s))
					choiceList.Add(s);
			}
			System.Collections.IEnumerator enumerator = _permManager.Credentials;
			if(enumerator == null)
				return;

			enumerator.Reset();

			while(enumerator.MoveNext())
			{
				Credential cred = enumerator.Current as Credential;
				// The row is added before the null check, but rowNumber advances only for real
				// credentials, so a non-Credential item leaves a blank row at the end. For
				// example, items [other, A] give two rows, with A in row 1 and row 2 empty; the
				// save skips that row.
				grid.RowCount += 1;
				if(cred == null)
					continue;
				grid[rowNumber, 2].Text = cred.DomainName;
				grid[rowNumber, 3].ChoiceList = choiceList as StringCollection;
				grid[rowNumber, 3].Text = System.Enum.GetName(typeof(CredentialType), cred.Type);
				grid[rowNumber, 4].Text = cred.UserName;
				if(cred.HasPermissionSet())
					grid[rowNumber, 5].Text = DefaultInternalPassword;

				rowNumber++;
			}
		}

		private void UpdatePermissionData()
		{
			string domainName=null;
			string userName=null;
            string password=null;
			PermissionGrid grid = _permissionsControl.PermissionGrid;
			for(int row = 1; row <= grid.RowCount; row++)
			{
				
				domainName = grid[row, 2].Text;
				userName = grid[row, 4].Text;
				password = grid[row, 5].Text;

				if(domainName == "")
					continue;

				if(password != DefaultInternalPassword)
					_permManager.Credentials[domainName].Password = password;
				// Any type text other than exactly "Workgroup" is saved as Domain.
				if(grid[row, 3].Text =="Workgroup")
					_permManager.Credentials[domainName].Type = CredentialType.Workgroup;
				else
					_permManager.Credentials[domainName].Type = CredentialType.Domain;

				_permManager.Credentials[domainName].UserName = userName;
				// Saves after each row; an unknown domain throws out to the OK handler, which
				// reports it.
				_permManager.Save();
			}
		}

		/// <summary>
		/// A failed save shows the error and returns before Close, so the dialog stays open for
		/// correction.
		/// </summary>
		private void _pageDialogPanel_OkButtonClicked(object sender, System.EventArgs e)
		{
			if(_updateNeeded)
			{
				try
				{
					this.UpdatePermissionData();
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
					return;
				}
			}
			_updateNeeded = true;
			this.Close();
		}

		private void _pageDialogPanel_CancelButtonClicked(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
