/*
 * Collects the new database's name and file directory for the configuration held by the shared
 * AppPageManager, then creates and commits the database. The constructor wires the handlers, and
 * both page load and a page-manager change refill the fields from that configuration, giving the
 * name a default when none is stored. The action button rejects names that already exist or
 * contain disallowed characters before it creates anything, and on success moves to the summary
 * page. Cancel rolls the configuration back and returns to the database location page, while Back
 * returns to the new-or-existing choice.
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
	public class SpecifyDatabaseInformationPage : BELMEDOR.UI.Common.AppPages.Configure.Databases.SpecifyDatabaseInformationPage
	{
        public SpecifyDatabaseInformationPage()
		{
			// Don't change this code block unless you know what you are doing
			MyInitialization();
		}

		protected void OnParentChanged(object sender, System.EventArgs e)
		{
			
				if ( ParentApp != null )
				{
					pageWizardPanel.ActionButtonText = ParentApp.GetString("string.Configure.Databases.ActionButtonText");;
				}

		}

        protected void OnBackButtonClicked(object sender, System.EventArgs e)
        {

            PerformTaskItemClick("Configure.Databases.SpecifyNewOrExisting");

        }

        protected void OnActionButtonClicked(object sender, System.EventArgs e)
        {

            // The name and directory are copied into the configuration before any check, so a
            // rejected name stays stored there and is shown again the next time the page is
            // refilled.
            SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
            dbConfig.DatabaseName = databaseNameTextBox.Text;
            dbConfig.DBDirectory = directoryTextBox.Text;

            // The existence check runs before the character check, so a name that already exists
            // is reported as existing even if it also holds a disallowed character.
            if (dbConfig.IsDatabaseExist(databaseNameTextBox.Text))
            {

                System.Windows.Forms.MessageBox.Show("The specified database already exists.  Please create the database with a different database name.", "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;

            }

            // The disallowed set is the listed punctuation plus a space, so a name such as "SK
            // Database" is rejected because of its space.
            string strNotAllowChar = "*?:|<>'[]\\/\"";
            strNotAllowChar += " ";
            char[] ch = strNotAllowChar.ToCharArray();
            if (-1 != databaseNameTextBox.Text.IndexOfAny(ch))
            {
                System.Windows.Forms.MessageBox.Show("The specified database name contains special character(s) that is not valid for SQL database name.  Please rename the database name and try it again.", "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // A SKException shows only its message, while any other exception shows its full text
            // including the stack trace; in both cases the page stays open and Summary is not
            // reached.
            try
            {

                // Create a new Database 
                dbConfig.CreateDatabase(databaseNameTextBox.Text);
                dbConfig.Commit();

            }
            catch (LORRITOR.Sitekeeper.Share.SKException ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message.ToString(), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            catch (System.Exception exp)
            {
                System.Windows.Forms.MessageBox.Show(exp.ToString(), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            PerformTaskItemClick("Configure.Databases.Summary");

        }

        protected void OnHelpButtonClicked(object sender, System.EventArgs e)
        {

            Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Database.Configure"));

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

            // Discards the changes the shared configuration still holds uncommitted before the
            // wizard leaves this page.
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
		
		private void MyInitialization()
		{
			// Add all the event handlers here 

            pageWizardPanel.BackButtonClicked += new EventHandler(OnBackButtonClicked);
            pageWizardPanel.ActionButtonClicked += new System.EventHandler(OnActionButtonClicked);
            pageWizardPanel.CancelButtonClicked += new System.EventHandler(OnCancelButtonClicked);
            pageWizardPanel.HelpButtonClicked += new System.EventHandler(OnHelpButtonClicked);

            this.AppPageManagerChanged += new EventHandler(OnAppPageManagerChanged);
            this.PageLoaded += new System.EventHandler(OnPageLoaded);
            this.ParentChanged += new System.EventHandler(OnParentChanged);

            base.ServerTextBox.Enabled = false;   // Not editable

		}


		// Add common procedures here 
		private void InitializePage()
		{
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

            serverTextBox.Text = dbConfig.ServerName;
            directoryTextBox.Text = dbConfig.GetSQLServerFileDirectory();
            // The default name is used only when the stored name equals the empty string; any
            // other stored name, including one that was rejected earlier, is shown as it is.
            databaseNameTextBox.Text = ("" != dbConfig.DatabaseName ? dbConfig.DatabaseName : "SKDatabase");

		}

	}
}
