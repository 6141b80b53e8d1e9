/*
 * Wizard page that asks how a legacy database is to be updated. Next migrates it through the page
 * manager's SKDBConfig, either into a copy or in place, then moves to the summary. Cancel rolls
 * the configuration back and returns to the location step, and Back returns to the new-or-existing
 * choice. Three events refresh the action button text once a parent app is available.
 */
using System;
using System.Windows.Forms;
using LORRITOR.Sitekeeper.SKAPI;
using BELMEDOR.UI.Common;
using BELMEDOR.API;

namespace LORRITOR.Sitekeeper.UI.Configure.Databases
{
	public class UpdateLegacyDatabasePage : BELMEDOR.UI.Common.AppPages.Configure.Databases.UpdateLegacyDatabasePage
	{
		public UpdateLegacyDatabasePage()
		{
			MyInitialization();
		}

		// Events
		protected void OnParentChanged (object sender, EventArgs e)
		{
			InitializePage();
		}

		protected void OnBackButtonClicked(object sender, EventArgs e)
		{
			PerformTaskItemClick("Configure.Databases.SpecifyNewOrExisting");
		}

		protected void OnNextButtonClicked(object sender, EventArgs e)
		{
			if(ParentApp != null)
			{
				// A missing page manager or config ends the handler here, so the wizard does not
				// advance. With no ParentApp the migration is skipped, but navigation to the
				// summary still happens.
				if (_appPageManager == null)
					return;

				SKDBConfig dbCfg = ((AppPageManager)_appPageManager).DBConfig;
				if (dbCfg == null)
					return;

				// Create a copy passes false as the second argument; any other choice passes true.
				if (rbCreateACopy.Checked)
					dbCfg.MigrateDatabase(dbCfg.DatabaseName, false);
				else
					dbCfg.MigrateDatabase(dbCfg.DatabaseName, true);
			}
			PerformTaskItemClick("Configure.Databases.Summary");
		}

		protected void OnCancelButtonClicked(object sender, EventArgs e)
		{
			if(ParentApp != null)
			{

				if (_appPageManager == null)
					return;

				SKDBConfig dbCfg = ((AppPageManager)_appPageManager).DBConfig;
				if (dbCfg == null)
					return;

				// Cancel does nothing unless the parent app, page manager and config all exist.
				dbCfg.RollBack();
				PerformTaskItemClick("Configure.Databases.SpecifyDatabaseLocation");
			}
		}

		protected void OnPageLoaded(object sender,EventArgs e)
		{
			InitializePage();
		}

		protected void OnAppPageManagerChanged(object sender, EventArgs e)
		{
			InitializePage();
		}


		protected void OnHelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Database.Configure"));
		}

		private void InitializePage()
		{
			if(ParentApp != null)
				pageWizardPanel.ActionButtonText = ParentApp.GetString("string.Configure.Databases.ActionButtonText");
		}

		private void MyInitialization()
		{
			this.pageWizardPanel.BackButtonClicked += new EventHandler(this.OnBackButtonClicked);
			this.pageWizardPanel.NextButtonClicked += new EventHandler(this.OnNextButtonClicked);
			this.pageWizardPanel.CancelButtonClicked += new EventHandler(this.OnCancelButtonClicked);
			this.pageWizardPanel.HelpButtonClicked += new EventHandler(OnHelpButtonClicked);

			//Events associated with the base class.
			this.AppPageManagerChanged += new System.EventHandler(this.OnAppPageManagerChanged);
			this.PageLoaded += new EventHandler(this.OnPageLoaded);
			this.ParentChanged += new EventHandler(this.OnParentChanged);
		}
	}
}
