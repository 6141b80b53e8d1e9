/*
 * Offers the choice between an existing SQL Server installation and installing MSDE, and prepares
 * the server list that the next page reads. Page load fills the controls and then checks whether
 * the engine is busy, disabling the page if it is; a page-manager change without a configuration
 * disables the page with a warning. The download button opens the MSDE location and starts a
 * one-minute timer that polls for the installation, and once MSDE is found the timer locks the
 * page to the existing-installation option. Next and the timer both store the server list under
 * the "ServerNames" key of the page manager's shared data, where the server location page picks it
 * up.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using BELMEDOR;
using BELMEDOR.UI;
using BELMEDOR.API;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.AppPages;
using LORRITOR.Sitekeeper.Share;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.ManagedInterface;


namespace LORRITOR.Sitekeeper.UI.Configure.Databases
{
	public class SpecifyDatabaseLocationPage : BELMEDOR.UI.Common.AppPages.Configure.Databases.SpecifyDatabaseLocationPage
	{
        /// <summary>
        /// Polling timer created by the download button; it is null when no poll is running, is
        /// replaced on each click and is cleared once MSDE is found.
        /// </summary>
        private Timer timerMSDEInstallation = null;

		public SpecifyDatabaseLocationPage()
		{
			// Don't change this code block unless you know what you are doing
			MyInitialization();
		}

		/// <summary>
		/// Stops and releases a poll that is still running when the page is finalized.
		/// </summary>
		~SpecifyDatabaseLocationPage()
		{
			
			if ( timerMSDEInstallation != null )
			{
				timerMSDEInstallation.Stop();
				timerMSDEInstallation.Dispose();
				timerMSDEInstallation = null;

			}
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
            PerformTaskItemClick("Configure.Databases.Introduction");

		}


		protected void OnNextButtonClicked(object sender, System.EventArgs e)
		{
            // Check if the MSDE is not installed , we will connect to the local machine.
            // We need to store the local machine name
            StoreShareData(false);


			
			PerformTaskItemClick("Configure.Databases.SpecifyServerLocation");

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

            LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
            if (dbConfig == null)
            {
                return;
            }

            //This does nothing as nothing has been added or changed yet.
            dbConfig.RollBack();

            PerformTaskItemClick("Configure.Databases.Introduction");

		}

		protected void OnPageLoaded(object sender, System.EventArgs e)
		{

			InitializePage();
            CheckEngineStatus();	//This should be done last otherwise page will be disabled; so, first of all, has to check DBConfig if it's empty or not.
		
			
		}

		protected void OnAppPageManagerChanged(object sender, System.EventArgs e)
		{

			// Unlike the other handlers, this one treats a missing manager or configuration as an
			// error and disables the page instead of returning quietly.
			if ( _appPageManager == null )
			{
				ProcessDBInitializationError();
				return;
			}

			LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
			if ( dbConfig == null )
			{
				ProcessDBInitializationError();
				return;
			}

			// Here the engine check runs before the controls are filled, the reverse of the order
			// used on page load.
			CheckEngineStatus();
			InitializePage();
			
		}

		private void ProcessDBInitializationError()
		{
			System.Windows.Forms.MessageBox.Show("Cannot perform this function at this moment.  Please restart this application.  Fail to connect to the server. DBConfig missing.","Sitekeeper",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			// Both Next and the whole page are disabled, so the wizard cannot go on from this
			// page.
			pageWizardPanel.NextButtonEnabled = false;
			this.Enabled = false;
		}

		protected void OnOpenMSDEWebPageButtonClicked(object sender, System.EventArgs e)
		{
			if ( _appPageManager == null )
			{
				return;
			}

			LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
			if ( dbConfig == null )
			{
				return;
			}

			string strURL = dbConfig.MSDEDownloadURL;
			strURL =strURL.Trim();
			if (-1 == strURL.IndexOf("http://"))
			{
				//Doesn't seem that it's a URL
				System.Diagnostics.Process.Start(strURL);
			}
			else
			{
				LaunchBrowser(strURL);
			}
			
			// Any earlier poll is stopped and disposed first, so repeated clicks leave a single
			// timer ticking.
			if ( timerMSDEInstallation != null )
			{
				timerMSDEInstallation.Stop();
				timerMSDEInstallation.Dispose();
			}

			//Start a timer to check if the MSDEInstallation is done.
			timerMSDEInstallation = new Timer();
			// 60000 ms means the installation is checked once a minute; a Windows Forms timer
			// raises Tick on the UI thread, which lets the handler change controls directly.
			timerMSDEInstallation.Interval = 60000;
			timerMSDEInstallation.Tick += new System.EventHandler(CheckMSDEInstallation);
			timerMSDEInstallation.Start();
			
		}

		protected void LaunchBrowser(string strURL)
		{
			try
			{
				// Reads the default value of the http open command in the registry, takes the text
				// between its first two double quotes as the program path, cuts that path at its
				// first hyphen if it has one, and starts the program with the URL as its argument.
				Microsoft.Win32.RegistryKey launchAppKeyRead = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\http\shell\open\command",false);
				string text = (string)launchAppKeyRead.GetValue("");

				string delimiters = "\"";
				// If the value has no double quote, both IndexOf calls return -1 and Substring
				// gets a length of -1 and throws; the empty catch swallows this and any other
				// failure, so no browser opens and no message appears.
				int firstOccurs = text.IndexOf(delimiters,0);
				int secondOccurs = text.IndexOf(delimiters,firstOccurs+1);
				string strApplicationPath = text.Substring(firstOccurs+1,secondOccurs-firstOccurs-1);
			
				delimiters = "-";
				int ocurr  = strApplicationPath.IndexOf(delimiters);
				if (-1 != ocurr)
				{
					strApplicationPath = strApplicationPath.Substring(0,ocurr);
				}

				System.Diagnostics.Process.Start(strApplicationPath,strURL);
			}
			catch
			{
			}


		}
	
		
		private void CheckMSDEInstallation(object sender, System.EventArgs e)
		{
			
			if ( ParentApp != null )
			{

				if ( _appPageManager == null )
				{
					return;
				}

				LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
				if ( dbConfig == null )
				{
					return;
				}

                // Nothing changes until MSDE is detected; until then the timer keeps ticking once
                // a minute.
                if (dbConfig.IsMSDEInstalled())
                {

                    if (timerMSDEInstallation != null)
                    {
                        timerMSDEInstallation.Stop();
                        timerMSDEInstallation.Dispose();
                        timerMSDEInstallation = null;
                    }

                    // We have to refresh page with MSDE information .
                    rbUseExistingHeading.Checked = true;
                    // The install steps and the install option are disabled rather than hidden,
                    // which leaves the existing-installation option selected and Next enabled.
                    lblStep1.Enabled = false;
                    lblStep2.Enabled = false;
                    lblStep3.Enabled = false;
                    lblStep4.Enabled = false;
                    lblStep5.Enabled = false;
                    rbInstallHeading.Enabled = false;
                    lblInstallDescription.Enabled = false;

                    pageWizardPanel.NextButtonEnabled = true;
                    btnOpenMSDEWebPage.Enabled = false;

                    //Since Sitekeeper detects the environment installed MSDE -- later we need to connect to the local machine
                    StoreShareData(true);
                }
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

			btnOpenMSDEWebPage.Click += new System.EventHandler(OnOpenMSDEWebPageButtonClicked);

		}


		// Add common procedures here 
		private void CheckEngineStatus()
		{	
			if ( SKApp.SKSession == null )
			{
				return;
			}

			// The status object is created through the session and released through it once
			// EngineActive has been read; an idle engine re-enables the page, which undoes an
			// earlier disable.
			LORRITOR.Sitekeeper.ManagedInterface.SKSystemStatus systemStatus = (LORRITOR.Sitekeeper.ManagedInterface.SKSystemStatus) SKApp.SKSession.NewSystemStatus();
            if (systemStatus.EngineActive)
            {

				System.Windows.Forms.MessageBox.Show("Cannot perform this function at this moment because of pending engine activities.  Please try again later.","Sitekeeper",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				this.Enabled = false;
			}
			else
			{
				this.Enabled = true;
			}
						
			SKApp.SKSession.DeleteObject(systemStatus);
            systemStatus = null;

		}

		private void InitializePage()
		{
			// Initialize the controls on the UI Page

			if ( _appPageManager == null )
			{
				return;
			}

			LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
			if ( dbConfig == null )
			{
				return;
			}

            // Every call resets the controls: the existing-installation option is selected, the
            // install steps and download button are hidden, and the install option stays enabled
            // unless MSDE is already present.
            rbUseExistingHeading.Checked = true;

            lblStep1.Hide();
            lblStep2.Hide();
            lblStep3.Hide();
            lblStep4.Hide();
            lblStep5.Hide();
            btnOpenMSDEWebPage.Hide();
            rbInstallHeading.Enabled = true;
            lblInstallDescription.Enabled = true;


            if (dbConfig.IsMSDEInstalled())
            {
                // It's installed.
                rbInstallHeading.Enabled = false;
                lblInstallDescription.Enabled = false;
            }
			
		}

		private void StoreShareData(bool mustInitialize)
		{
			if ( ParentApp != null )
			{

				if ( _appPageManager == null )
				{
					return;
				}

				LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig dbConfig = ((AppPageManager)_appPageManager).DBConfig;
				if ( dbConfig == null )
				{
					return;
				}

				// The server list is fetched once and cached under "ServerNames", and later calls
				// reuse it; passing mustInitialize as true, as the MSDE poll does, forces the list
				// to be fetched again.
				if ( _appPageManager.ShareData["ServerNames"] == null || mustInitialize )
				{
					_appPageManager.ShareData["ServerNames"] = dbConfig.GetServerList();
				}
			}

		}

	}
}
