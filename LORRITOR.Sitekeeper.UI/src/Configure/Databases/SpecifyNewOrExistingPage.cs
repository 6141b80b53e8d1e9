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
	public class SpecifyNewOrExistingPage : BELMEDOR.UI.Common.AppPages.Configure.Databases.SpecifyNewOrExistingPage
	{
		public SpecifyNewOrExistingPage()
		{
			// Don't change this code block unless you know what you are doing
			MyInitialization();
		}

		protected void OnParentChanged(object sender, System.EventArgs e)
		{
			
			//Originally , it's not the parent application's initialization.
			InitializePage();
			
		}

		protected void OnBackButtonClicked(object sender, System.EventArgs e)
		{

			PerformTaskItemClick("Configure.Databases.SpecifyServerLocation");

		}

		protected void OnNextButtonClicked(object sender, System.EventArgs e)
		{

			if (rbCreateNewDbHeading.Checked)
			{

				// The page switch happens before the null checks below, which then have no effect
				// on where the wizard goes.
				TaskItem taskItem = PerformTaskItemClick("Configure.Databases.SpecifyDatabaseInformation");
				object linkedObj = taskItem.LinkedObject;

				if (_appPageManager == null)
				{
					return;
				}

				LORRITOR.Sitekeeper.SKAPI.SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
				if (dbConfig == null)
				{
					return;
				}

			}
			else
			{

				if ( _appPageManager == null )
				{
					return;
				}

				LORRITOR.Sitekeeper.SKAPI.SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
				if (dbConfig == null)
				{
					return;
				}

				//Save the database name as the existing database is selected
				if ( databaseComboBox.Items.Count > 0 && databaseComboBox.SelectedIndex != -1)
				{
					dbConfig.DatabaseName = databaseComboBox.SelectedItem.ToString();
					dbConfig.Commit();
				}


				//Check database version ; if the database is not latest version , jump to DBMigration Page.
				if ( dbConfig.MigrationRequired(null) )
				{
					// The database is not the latest version , we need to update the database version
					PerformTaskItemClick("Configure.Databases.UpdateLegacyDatabase");
				} 
				else
				{
					//Database Version is latest , we will ask the user name and password for the introductory subclass
					dbConfig.AlterDatabase(dbConfig.DatabaseName);

					PerformTaskItemClick("Configure.Databases.Summary");

				}

			}
			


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

		protected void OnHelpButtonClicked(object sender, System.EventArgs e)
		{

			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Database.Configure"));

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

		}


		// Add common procedures here 
		private void InitializePage()
		{

			if ( ParentApp != null )
			{
				pageWizardPanel.ActionButtonText = ParentApp.GetString("string.Configure.Databases.ActionButtonText");
			}


			// Initialize the controls on the UI Page

			if (_appPageManager == null)
			{
				return;
			}

			SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
			if (dbConfig == null)
			{
				return;
			}

			//Update the control text
			try
			{
				this.Refresh();
	
				serverTextBox.Text = dbConfig.ServerName;

				databaseComboBox.Items.Clear();
		
				// A failure while listing databases shows the exception and skips the show/hide
				// step below, leaving the controls as they were.
				System.Collections.Specialized.StringCollection databaseNames = dbConfig.GetMyDatabaseNames(true);
				foreach(string strName in databaseNames)
				{
					databaseComboBox.Items.Add(strName);
				}
				if (databaseComboBox.Items.Count > 0)
				{
					// Reselects the configured database if it is listed; otherwise the first entry
					// is used.
					int selIndex = databaseComboBox.FindStringExact(dbConfig.DatabaseName);
					if (selIndex == -1)
					{						
						selIndex = 0;
					}
					databaseComboBox.SelectedIndex = selIndex;
				}


			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.ToString());
				return;
			}				

			//Show/hide the controls as the option is selected
			if ( rbUseExistingDbHeading.Checked )
			{
				databaseComboBox.Show();
				databaseNameLabel.Show();
				serverTextBox.Show();
				serverLabel.Show();
			}
			else
			{
				databaseComboBox.Hide();
				databaseNameLabel.Hide();
				serverTextBox.Hide();
				serverLabel.Hide();
			}

		}
	}
}
