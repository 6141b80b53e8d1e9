using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;

using LORRITOR.Sitekeeper.Reports;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.SKDefs;

using BELMEDOR.UI.Common.AppPages;
using BELMEDOR.UI.Common.Controls.DataGrids;
using PermissionManager = LORRITOR.Sitekeeper.SKAPI.PermissionManager;

namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
    /// <summary>
    /// Summary description for SpecifyPermissionsDialogPage.
    /// </summary>
    public class SpecifyPermissionsDialogPage : BELMEDOR.UI.Common.AppPages.SpecifyPermissionsDialogPage
    {
        /// <summary>
        /// Created once, on the first parent change that has a session, and reused after that so
        /// the credentials are not loaded again.
        /// </summary>
        protected PermissionManager _permManager = null;
        /// <summary>
        /// When true, Ok writes the grid back to the manager; Ok sets it back to true after every
        /// use.
        /// </summary>
        protected bool _updateNeeded = true;
        /// <summary>
        /// Changing the default passowrd may result in users getting an invalid password
        /// When reseting the password.  We want to allow the user to keep the existing password
        /// therefore, we Hardcode it to a String that is very unlikley to be typed in by the user
        /// and after getting the value from the grid if it is equal to the internally hardcoded value
        /// we will ignore it and assume the user did not change it.
        /// </summary>
        private const string DefaultInternalPassword = "AbJa&2!Hs82*";

        #region Constructor 
        /// <summary>
        /// Constructor SpecifyPermissionsDialogPage
        /// </summary>
        public SpecifyPermissionsDialogPage()
        {
            // All three dialog buttons go to handlers here, and Ok is the only one that saves.
            this._pageDialogPanel.OkButtonClicked    += new System.EventHandler(this._pageDialogPanel_OkButtonClicked);
            this._pageDialogPanel.CancelButtonClicked += new System.EventHandler(this._pageDialogPanel_CancelButtonClicked);
            this._pageDialogPanel.HelpButtonClicked += new System.EventHandler(this._pageDialogPanel_HelpButtonClicked);
            this.PageLoaded        += new System.EventHandler(this.OnPageLoaded);
            this.ParentChanged     += new System.EventHandler(this.SpecifyPermissionsDialogPage_ParentChanged); 
        }
        #endregion

      
        /// <summary>
        /// EventHandler SpecifyPermissionsDialogPage_ParentChanged
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void SpecifyPermissionsDialogPage_ParentChanged(object sender, EventArgs e)
        {
            if ( ParentApp != null )
            {
                this._pageDialogPanel.HeaderImage  = (Image)this.ParentApp.GetObject("Image.SKApp.SpecifyPermissions");
           
                if ( ParentApp.Session != null  )
                {
                    if ( _permManager == null )
                    {
                        // The argument 1u is passed as it stands, and this line runs only when a
                        // session exists.
                        _permManager = SKApp.SKSession.NewPermissionManager(1u);
                    }
                    // Runs on every parent change, but the RowCount check inside keeps an already
                    // filled grid from being filled twice.
                    this.InitializePermissionData();
                }
            }
        }

        

        #region Private methods
    
        /// <summary>
        /// Initializes the Data on the grid
        /// </summary>
        private void InitializePermissionData()
        {
            // With no manager there is nothing to show, and the grid is left empty.
            if ( _permManager == null )
                return;
            
            System.Collections.IEnumerator permissionCredentalEnum;
            Credential cred;  
            // Grid rows start at 1, so the first credential goes in row 1.
            int gridRowIndex = 1;
            PermissionGrid permGrid = this._permissionsControl.PermissionGrid;

            StringCollection typeStringCollections = new StringCollection();
            string[] credNames = Enum.GetNames(typeof(CredentialType));
			
            // A grid that already has rows was filled on an earlier parent change; leaving now
            // keeps rows from being doubled.
            if (permGrid.RowCount > 0 )
                return;
		
            // The choice list holds each CredentialType name once, in the order of the enum.
            foreach(string type in credNames)
            {
                if(!typeStringCollections.Contains(type))
                    typeStringCollections.Add(type);
            }
			
            permissionCredentalEnum = _permManager.Credentials;
            if (permissionCredentalEnum == null)
                return;
	
            // Reset lets the same enumerator be walked again from the start.
            permissionCredentalEnum.Reset();
            while(permissionCredentalEnum.MoveNext())
            {
                cred = permissionCredentalEnum.Current as Credential;
                // The row count goes up even when the item is not a Credential, and then
                // gridRowIndex stays put; such a blank row is skipped on save because its domain
                // is empty.
                permGrid.RowCount++;
				
                if ( cred != null )
                {
                    permGrid[gridRowIndex,2].Text = cred.DomainName;
                    permGrid[gridRowIndex,3].ChoiceList = typeStringCollections;
                    permGrid[gridRowIndex,3].Text = Enum.GetName(typeof(CredentialType), cred.Type);
                    permGrid[gridRowIndex,4].Text = cred.UserName;
                    #region Comments
                    //In the App layer the Credentials are encrypted and not available even by the custom 
                    //data types stored in the App this password should not be surface on the UI to eliminate
                    //risk we set a known string in the grid during edit if the value is the same as the internal
                    //value stored above we discard the value.
                    #endregion
                    if ( cred.HasPermissionSet() )
                    {
                        // The stored password never reaches the grid; this marker shows one is
                        // set, and UpdatePermissionData keeps the stored value when the marker
                        // comes back unchanged.
                        permGrid[gridRowIndex,5].Text = DefaultInternalPassword;
                    }
                    gridRowIndex++;
                }        
            }    
        }

        /// <summary>
        /// Updates the Manager Object with the changes that where made on the UI
        /// </summary>
        private void UpdatePermissionData()
        {
            string strDomain = null;
            string strUsername = null;
            string strPassword = null;
            PermissionGrid permGrid = this._permissionsControl.PermissionGrid;
            try
            {
                // Rows run from 1 to RowCount inclusive, the same range InitializePermissionData
                // filled.
                for ( int i = 1; i <= permGrid.RowCount; i++ )
                {
                    strDomain   = permGrid[i,2].Text;
                    strUsername = permGrid[i,4].Text;
                    strPassword = permGrid[i,5].Text;
                    #region Comments
                    //Do not attempt to save a blank Domain
                    #endregion
                    if ( strDomain == "" )
                        continue;
                    #region Comments
                    //There is a possiblity that the Current Logged in user will not have some permssions
                    //set. however, the do have elevated privlages, when this happens some permissin information
                    //will already exist on the mamanger object and would not be blank.
                    //We can not update the password it would reset it to bad value therefore we pick up the value 
                    //from the  manager object and update ignore the pasword in the grid.
                    //------------------------------------------------------------------------------------------------
                    //User Name is usually set to a non blank value.
                    #endregion
                    if ( strPassword != DefaultInternalPassword)
                    {
                        // The password is written only when the user has typed over the marker;
                        // otherwise the stored one stays.
                        _permManager.Credentials[strDomain].Password = strPassword;
                    }
                    // Only the exact text "Workgroup" gives Workgroup; every other text,
                    // the enum names from the choice list among them, gives
                    // Domain.
                    if ( permGrid[i,3].Text == "Workgroup" ) 
                    {
                        _permManager.Credentials[strDomain].Type = Sitekeeper.SKDefs.CredentialType.Workgroup; 
                    }
                    else 
                    {
                        _permManager.Credentials[strDomain].Type = Sitekeeper.SKDefs.CredentialType.Domain;
                    }
                    _permManager.Credentials[strDomain].UserName = strUsername;
                    // Save runs once for each row, so rows saved before a failure stay saved.
                    _permManager.Save();    
                }    
            }    
            catch(Exception) 
            {
                // Any failure, such as a domain the manager does not know, stops the loop at that
                // row and shows only this general message.
                MessageBox.Show("Could not save credentials");
            }    
        }
        #endregion
    
        #region Page event handling methods
       
        /// <summary>
        /// Handle the event when the Page is loaded.
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        protected void OnPageLoaded( object sender, EventArgs e)
        {
            _permissionsControl.FocusPermissionGrid();
        }

        #region CLICK EVENTS
        /// <summary>
        ///  Handle the event when the Ok button is clicked
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void _pageDialogPanel_OkButtonClicked(object sender, System.EventArgs e)
        {
            // Ok saves only when the flag is set, and resets it to true so the next use saves too.
            if ( this._updateNeeded ==  true )
            {
                UpdatePermissionData();
            }
            this._updateNeeded = true;
            // Cancel closes without calling UpdatePermissionData, so grid edits are dropped.
            Close();
        }

        /// <summary>
        /// Handle the event when the Cancel button is clicked
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void _pageDialogPanel_CancelButtonClicked(object sender, System.EventArgs e)
        {
            Close();
        }

        
        /// <summary>
        ///  Handle the event when the Help button is clicked
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void _pageDialogPanel_HelpButtonClicked(object sender, System.EventArgs e)
        {
            Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.Specify.Permission"));
        }
        #endregion 

        #endregion
    }
}
