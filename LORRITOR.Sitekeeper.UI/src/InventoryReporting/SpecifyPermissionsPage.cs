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
	/// Summary description for SpecifyPermissionsPage.
	/// </summary>
	public class SpecifyPermissionsPage : BELMEDOR.UI.Common.AppPages.SpecifyPermissionsPage
	{
        /// <summary>
        /// Created once when the page first gets a session and kept for the rest of the wizard, so
        /// edits made on this page reach the same manager.
        /// </summary>
        protected PermissionManager _permManager = null;
        /// <summary>
        /// Cancel sets this to false so that the Leave that follows does not save; OnLeave sets it
        /// back to true.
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
        /// Constructor SpecifyPermissionsPage
        /// </summary>
        public SpecifyPermissionsPage()
        {
            // Saving runs on Leave rather than on Next, so any way of moving off the page, Back
            // and Next among them, stores the grid.
            this.Leave             += new System.EventHandler(this.OnLeave);
            this._pageWizardPanel.ActionButtonClicked += new System.EventHandler(this._pageWizardPanel_ActionButtonClicked);
            this._pageWizardPanel.CancelButtonClicked += new System.EventHandler(this._pageWizardPanel_CancelButtonClicked);
            this._pageWizardPanel.BackButtonClicked += new System.EventHandler(this._pageWizardPanel_BackButtonClicked);
            this._pageWizardPanel.NextButtonClicked += new System.EventHandler(this._pageWizardPanel_NextButtonClicked);
            this._pageWizardPanel.HelpButtonClicked += new System.EventHandler(this._pageWizardPanel_HelpButtonClicked);
            this.PageLoaded             += new System.EventHandler(this.OnPageLoaded);
            this.ParentChanged     += new System.EventHandler(this.SpecifyPermissionsPage_ParentChanged);
        }
        #endregion

    

        /// <summary>
        /// EventHandler SpecifyPermissionsPage_ParentChanged
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void SpecifyPermissionsPage_ParentChanged(object sender, EventArgs e)
        {
            if ( ParentApp != null )
            {
                base.TitleText = ParentApp.GetString("string.CreateReport");
                _pageWizardPanel.ActionButtonText = ParentApp.GetString("string.CreateReport.ButtonText");
                _pageWizardPanel.HeaderImage      = (Image)ParentApp.GetObject("Image.SKApp.SpecifyPermissions");
	
                if ( ParentApp.Session != null  )
                {
                    if ( _permManager == null )
                    {
                        // The argument 1u is passed as it stands, and this line runs only when a
                        // session exists.
                        _permManager = SKApp.SKSession.NewPermissionManager(1u);
                    }
                    // Runs on every parent change; the RowCount check inside keeps the rows from
                    // being added again when the page is reattached.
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
            if ( _permManager == null )
                return;
            
            System.Collections.IEnumerator permissionCredentalEnum;
            Credential cred;  
            int gridRowIndex = 1;
            PermissionGrid permGrid = this._permissionsControl.PermissionGrid;

            StringCollection typeStringCollections = new StringCollection();
            string[] credNames = Enum.GetNames(typeof(CredentialType));
			
            // A grid that already has rows keeps the user's edits on that earlier pass and is not
            // filled again.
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
	
            permissionCredentalEnum.Reset();
            while(permissionCredentalEnum.MoveNext())
            {
                cred = permissionCredentalEnum.Current as Credential;
                // The row count goes up even for items that are not a Credential, which leaves a
                // blank row that the save loop skips because its domain is empty.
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
                        // The marker stands in for the stored password, which is never shown; the
                        // same marker coming back on save means it was not changed.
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
            #region Comments
            //This event gets fired from the OnLeave event if possible the UI validation should not take
            //place from this place, the only requirment would be to allow partial updates, somthing that 
            //we are not doing in the Wizard pages. if at all possible we want to remove the Error message
            //in the Method to prevent it from kicking out dialog boxes at this point.
            #endregion
            try
            {
                PermissionGrid permGrid = this._permissionsControl.PermissionGrid;
                // Rows run from 1 to RowCount inclusive, matching how the grid was filled.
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
                        // Only text other than the marker replaces the stored password, so a row
                        // left alone keeps its old password.
                        _permManager.Credentials[strDomain].Password = strPassword;
                    }
                    // Only the exact text "Workgroup" gives Workgroup; every other value
                    // gives Domain.
                    if ( permGrid[i,3].Text == "Workgroup" ) 
                    {
                        _permManager.Credentials[strDomain].Type = Sitekeeper.SKDefs.CredentialType.Workgroup; 
                    }
                    else 
                    {
                        _permManager.Credentials[strDomain].Type = Sitekeeper.SKDefs.CredentialType.Domain;
                    }
                    _permManager.Credentials[strDomain].UserName = strUsername;
                    // Each row is saved on its own, so a later failure leaves the earlier rows
                    // saved.
                    _permManager.Save();    
                }    
            }    
            catch(Exception) 
            {
                // Since this runs from Leave, the message can come up while the user is moving to
                // another page.
                MessageBox.Show("Could not save the permission");
            }    
        }
        #endregion
    
        #region Page event handling methods

        /// <summary>
        ///  Handle the event when the back button is clicked
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void _pageWizardPanel_BackButtonClicked(object sender, System.EventArgs e)
        {
            // Back goes to the computer selection step; the edits are saved through OnLeave, not
            // here.
            PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers");
        }

        /// <summary>
        ///  Handle the event when the next button is clicked
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void _pageWizardPanel_NextButtonClicked(object sender, System.EventArgs e)
        {
            // Next goes to the options step, and OnLeave saves the grid on the way.
            PerformTaskItemClick("InventoryReporting.CreateReport.SelectOptions");  
        }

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
        ///  Handle the event when the action button is clicked
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void _pageWizardPanel_ActionButtonClicked(object sender, System.EventArgs e)
        {
            // Without a page manager the click is ignored rather than failing on the cast.
            if ( _appPageManager == null )
                return;
         
            ((AppPageManager)_appPageManager).PerformCreateReport();    
        }

        /// <summary>
        ///  Handle the event when the Cancel button is clicked
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void _pageWizardPanel_CancelButtonClicked(object sender, System.EventArgs e)
        {
            // This must happen before ClearPages, because the Leave that follows would otherwise
            // save the cancelled edits.
            _updateNeeded = false;
            // if User hits cancel then update the status so it can not be re-used.
            // Close the page.
            base.AppPageManager.ClearPages();
            PerformTaskItemClick("InventoryReporting.CreateReport.SelectReportType");
        }

        /// <summary>
        /// Handle the event when the Page leaves focus.
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void OnLeave(object sender, EventArgs e)
        {
            // The save is skipped only straight after Cancel; the flag goes back to true so the
            // next visit saves as usual.
            if ( _updateNeeded ==  true )
            {
                UpdatePermissionData();
            }
            _updateNeeded = true;
            // Close(true) runs after every Leave, whether or not the grid was saved.
            Close(true); 
        }

        /// <summary>
        ///  Handle the event when the user clicks the Help button.
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
        {
            Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.Specify.Permission"));
        }
        #endregion 

        #endregion
    }
}
