/*
 * Lets the user pick a database server and enter credentials, then checks that the server can be
 * reached and runs a supported version before moving on. The server list comes from the
 * "ServerNames" shared data stored by the database location page, and InitializePage picks a
 * starting selection from the stored server name or from local names. Changing the selection
 * writes the server name into the shared configuration and fills the credential boxes from it.
 * Next copies the server and credentials into the configuration, and only a reachable server whose
 * version starts with "08.00" leads to the new-or-existing page; Cancel and Back both return to
 * the database location page.
 */
using System;
using System.Windows.Forms;
using BELMEDOR;
using BELMEDOR.UI;
using BELMEDOR.API;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.AppPages;
using LORRITOR.Sitekeeper.Share;
using LORRITOR.Sitekeeper.SKAPI;

namespace LORRITOR.Sitekeeper.UI.Configure.Databases
{
	public class SpecifyServerLocationPage : BELMEDOR.UI.Common.AppPages.Configure.Databases.SpecifyServerLocationPage
	{
		/// <summary>
		/// Placeholder shown in place of a real password; while the box still holds it, Next leaves
		/// the stored password unchanged.
		/// </summary>
		protected const string DefaultPasswordMask = "**********";

		public SpecifyServerLocationPage()
		{
			// Don't change this code block unless you know what you are doing
			MyInitialization();
		}

		protected void OnParentChanged(object sender, System.EventArgs e)
		{
			
				
			//Originally , it's not the parent application's initialization.
			InitializePage();
			
			
			if ( ParentApp != null )
			{
				pageWizardPanel.ActionButtonText = ParentApp.GetString("string.Configure.Databases.ActionButtonText");;
			}

		}

        //Defect#5316
        protected void OnBackButtonClicked(object sender, System.EventArgs e)
        {
            PerformTaskItemClick("Configure.Databases.SpecifyDatabaseLocation");
        }

        protected void OnHelpButtonClicked(object sender, System.EventArgs e)
        {

            Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Database.Configure"));

        }

		protected void OnNextButtonClicked(object sender, System.EventArgs e)
		{	
            Refresh();
            try
            {
                if (_appPageManager == null)
                {
                    return;
                }

                SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
                dbConfig.ServerName = serverListComboBox.Text;
		
                dbConfig.UserName = txtUserName.Text;
                if (txtPassword.Text != DefaultPasswordMask)
                {
                    dbConfig.Password = txtPassword.Text;
                }


                //Check if the server works.
			
                if (dbConfig.IsAccessible(null))
                {
                    string strVersion = dbConfig.getSQLServerVersion();

                    // The version is compared by prefix, so "08.00.2039" passes while "09.00.1399"
                    // gets the unsupported-version warning.
                    if (strVersion.StartsWith("08.00"))
                    {

                        // SQL 2000 
                        PerformTaskItemClick("Configure.Databases.SpecifyNewOrExisting");
                        return;
                    }
                    MessageBox.Show("This version of Sitekeeper only supports SQL Server 2000 and MSDE. Choose a server running one of these supported database versions to create or open a Sitekeeper database.", "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (System.Exception)
            {
                // Any exception, whether from a property setter, IsAccessible or the version
                // query, shows the same credentials message as a server that cannot be reached.
                MessageBox.Show("Cannot access the database server.  Please verify your username and password.", "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Failed to connect to database 
            MessageBox.Show("Cannot access the database server.  Please verify your username and password.", "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
			

		}

		protected void OnCancelButtonClicked(object sender, System.EventArgs e)
		{

            if (_appPageManager == null)
            {
                return;
            }
            SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
            if (dbConfig == null)
            {
                return;
            }

            dbConfig.RollBack();
            PerformTaskItemClick("Configure.Databases.SpecifyDatabaseLocation");

		}

		protected void OnPageLoaded(object sender, System.EventArgs e)
		{

			InitializePage();

		}

		protected void OnAppPageManagerChanged(object sender, System.EventArgs e)
		{

			InitializePage();
			
		}

		protected void OnServerSelectonChanged(object sender, System.EventArgs e)
		{
			ProcessServerSelection();
		}
		private void ProcessServerSelection()
		{
			//Using generated DBConfig when select a server
			if ( _appPageManager == null )
			{
				return;
			}

			LORRITOR.Sitekeeper.SKAPI.SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
			if ( dbConfig != null )
			{
				dbConfig.ServerName = serverListComboBox.Text;
				
				// The user name and password are read back from the configuration after the server
				// name is set, and they replace whatever the boxes held before.
				txtUserName.Text = dbConfig.UserName;
				txtPassword.Text = dbConfig.Password;
			}
		}


		private void MyInitialization()
		{
			// Add all the event handlers here 
			pageWizardPanel.BackButtonClicked += new System.EventHandler(OnBackButtonClicked);
			pageWizardPanel.NextButtonClicked += new System.EventHandler(OnNextButtonClicked);
			pageWizardPanel.CancelButtonClicked += new System.EventHandler(OnCancelButtonClicked);
			pageWizardPanel.HelpButtonClicked += new System.EventHandler(OnHelpButtonClicked);

			this.AppPageManagerChanged += new System.EventHandler(OnAppPageManagerChanged);
			this.PageLoaded += new System.EventHandler(OnPageLoaded);
			this.ParentChanged += new System.EventHandler(OnParentChanged);

			serverListComboBox.SelectedValueChanged += new System.EventHandler(OnServerSelectonChanged);
		}


		private void InitializePage()
		{
			// Initialize the controls on the UI Page
			bool bInitialized = false;

			if (ParentApp != null)
			{
				if ( _appPageManager == null )
				{
					return;
				}

				SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
				if ( dbConfig != null )
				{
					// Clearing first keeps repeated initialization from adding duplicate entries.
					serverListComboBox.Items.Clear();

					// Expects the collection stored by StoreShareData on the database location
					// page.
					System.Collections.Specialized.StringCollection servers = (System.Collections.Specialized.StringCollection) _appPageManager.ShareData["ServerNames"];
					foreach(string strName in servers)
					{
						serverListComboBox.Items.Add(strName);
					}

					// The selection is tried in this order: the stored server name, then
					// "(local)", then an exact match on the machine name, then an entry that
					// begins with the machine name and a backslash, and finally the first entry if
					// nothing is selected yet.
					string serverName = dbConfig.ServerName;
					if (!serverName.Equals(""))
					{
						int index = serverListComboBox.FindStringExact(serverName);
						if (index == -1)
						{
							serverListComboBox.Items.Add(serverName);
							// A stored name that is missing from the list is added to both the
							// combo box and the shared collection, so it stays listed on later
							// visits.
							servers.Add(serverName);
							index = serverListComboBox.FindStringExact(serverName);
						}
						// Setting SelectedIndex raises SelectedValueChanged, so
						// ProcessServerSelection runs and refills the user name and password
						// boxes.
						serverListComboBox.SelectedIndex = index;
						bInitialized = true;
					}

					if (!bInitialized)
					{
						// Try to select the first (local)
						int index = serverListComboBox.FindStringExact("(local)");
						if (index != -1)
						{
							serverListComboBox.SelectedIndex = index;
							bInitialized = true;
						}
					}
				
					if (!bInitialized)
					{
						//try to select the local machine 
						int index = serverListComboBox.FindStringExact(System.Environment.MachineName);
						if (index != -1)
						{
							serverListComboBox.SelectedIndex = index;
							bInitialized = true;
						}
						else
						{
							//try to select the local computer with the trailing '\' ; SQL server 2000 auto adds the trailing '\'
							string str = System.Environment.MachineName.ToString() + '\\';
							// FindString matches by prefix and ignores case, so on a machine named
							// HOST1 it finds an entry such as HOST1\SQL1.
							index = serverListComboBox.FindString(str);
							if (index != -1)
							{
								serverListComboBox.SelectedIndex = index;
								bInitialized = true;
							}
						}
					}

					// Falls back to the first server only when the list has entries; an empty list
					// leaves nothing selected.
					if (!bInitialized && serverListComboBox.Items.Count > 0 && serverListComboBox.SelectedIndex == -1)
					{
						serverListComboBox.SelectedIndex = 0;
					}
				}
			
				pageWizardPanel.ActionButtonText = ParentApp.GetString("string.Configure.Databases.ActionButtonText");;
			}

		}

	}
}
