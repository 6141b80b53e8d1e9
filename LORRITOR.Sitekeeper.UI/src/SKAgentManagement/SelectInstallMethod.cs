/*
 * Wizard step where the user chooses how to deploy the agent: through a share reached with Next,
 * by copying the agent files to a folder, or by e-mail. SelectInstallMethodControl raises
 * ActionButtonTextChanged, and the page then mirrors that label on the wizard's action button and
 * sets which of Action and Next is enabled. The action handler acts on the label: "E-Mail" sends
 * mail, and "Copy" copies the files from the installed agent folder and then returns to the agent
 * computers page. The bInstall flag from the constructor picks the install or the uninstall share
 * page for Next. Back is enabled only after InstallRemoteMachinePage has set "remoteConfigured".
 */
#region Using directives

using System.IO;
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using LORRITOR.Sitekeeper.SKDefs;
#endregion

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement
{
   public class SelectInstallMethod: UuiAppPage
   {
        #region Data members
        protected AppPageWizardPanel _pageWizardPanel;
        protected SelectInstallMethodControl _selectInstallMethodControl;

        /// <summary>
        /// Chosen at construction; it decides whether Next opens the install or the uninstall share
        /// page.
        /// </summary>
        protected bool _bInstall;

        #endregion //Data members

        #region Constructor & initialization

        public SelectInstallMethod(bool bInstall)
            : base()
        {
            _bInstall = bInstall;
            // The flag is also written to the global SKApp.bInstall, which is overwritten by each
            // page constructed.
            SKApp.bInstall = bInstall;
            
            this.MyInitialization();
        }

        private void MyInitialization()
        {
            this._pageWizardPanel = new AppPageWizardPanel();
            this._selectInstallMethodControl = new SelectInstallMethodControl();

            this._pageWizardPanel.SuspendLayout();
            this.SuspendLayout();

            // control properties inside panel
            this._selectInstallMethodControl.Dock = DockStyle.Fill;
            this._pageWizardPanel.InnerPanel.Controls.Add(this._selectInstallMethodControl);
            this._selectInstallMethodControl.BringToFront();
            
            // panel
            this.InnerPanel.Controls.Add(this._pageWizardPanel);

            this.IsRequired = true;
            this.IsRequirementCompleted = true;

            this._pageWizardPanel.ResumeLayout(false);
            this.ResumeLayout(false);

            // Action starts disabled; OnActionButtonTextChanged enables it once the control
            // reports a label.
            this._pageWizardPanel.ActionButtonEnabled = false;

            this.SubscribeToEvents();
            this.SetControlText();
        }
        
        private void SetControlText()
        {
        
        }

        private void SubscribeToEvents()
        {
            this.PageLoaded += new EventHandler(this.OnPageLoaded);
            this.AppPageManagerChanged += new EventHandler(this.OnAppPageManagerChanged);
            this._pageWizardPanel.ActionButtonClicked += new EventHandler(this.OnActionButtonClicked);
            this._pageWizardPanel.BackButtonClicked += new EventHandler(this.OnBackButtonClicked);
            this._pageWizardPanel.NextButtonClicked += new EventHandler(this.OnNextButtonClicked);
            this._pageWizardPanel.CancelButtonClicked += new EventHandler(this.OnCancelButtonClicked);
            this._pageWizardPanel.HelpButtonClicked += new EventHandler(_pageWizardPanel_HelpButtonClicked);

            // This event is the only path by which the wizard's button label and button state
            // follow the method chosen in the control.
            this._selectInstallMethodControl.ActionButtonTextChanged += new EventHandler(OnActionButtonTextChanged);
        }
        #endregion //Constructor & initialization

        #region Private event handlers

        protected void OnPageLoaded(object sender, EventArgs e)
        {    
                   
        }

        protected void OnBackButtonClicked(object sender, System.EventArgs e)
        {
            // click to presence and configureation remote machine
            this.PerformTaskItemClick("SKAgentManagement.InstallRemoteMachine");
        }

        protected void OnNextButtonClicked(object sender, System.EventArgs e)
        {
            if( true == this._bInstall )
            {
                this.PerformTaskItemClick("SKAgentManagement.InstallSpecifySharePage"); // share page
            }
            else
                this.PerformTaskItemClick("SKAgentManagement.UnInstallSpecifySharePage"); // share page

        }

        /// <summary>
        /// Asks a PermissionManager created with 2u whether permissions need updating; any
        /// exception is swallowed and gives false.
        /// </summary>
        private bool NeedUpdatePermission()
        {
            bool bRet = false;

            try
            {
                LORRITOR.Sitekeeper.SKAPI.PermissionManager pm = SKApp.SKSession.NewPermissionManager(2u);
                bRet = pm.NeedUpdatePermission();

                SKApp.SKSession.DeleteObject(pm);
            }
            catch
            {
            }

            return bRet;
        }
        protected void OnActionButtonClicked(object sender, System.EventArgs e)
        {
            // This test reads the control's own label, not the panel's; e-mail sends the mail and
            // leaves the page open.
            if ("E-Mail" == this._selectInstallMethodControl.ActionButtonText)
            {
                this._selectInstallMethodControl.SendMail();
                return;
            }

            if ("Copy" == this._pageWizardPanel.ActionButtonText)
            {
                try
                {
                    // The destination folder is the text typed into the control's copy-to box.
                    string strDestination = this._selectInstallMethodControl._textCopyTo.Text;

                    LORRITOR.Sitekeeper.ManagedInterface.SKHelper helper = SKApp.SKSession.NewSKHelper();

                    // If the copy throws, the message box is shown and the page stays, because
                    // navigation comes after this call.
                    CopyAgentFiles(strDestination);

                    this.AppPageManager.ClearPages();
                    this.PerformTaskItemClick("Configure.ManageAgentComputersPage");

                    SKApp.SKSession.DeleteObject(helper);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show("Error Occured - " + ex.Message);
                }

                return;
            }

        }
        
        /// <summary>
        /// Finds the agent folder two levels above the running assembly's file and copies its
        /// top-level files into DestinationDir, creating the folder if needed.
        /// </summary>
        public void CopyAgentFiles(string DestinationDir)
        {
            string strInstalledPath;
            // Get install path
            Module [] modules;

            modules = Assembly.GetExecutingAssembly().GetModules();
            strInstalledPath = modules[0].FullyQualifiedName;

            // A trailing separator is dropped so that the searches below find the separator before
            // the last name.
            if (strInstalledPath[strInstalledPath.Length - 1] == '\\' || strInstalledPath[strInstalledPath.Length - 1] == '/')
            {
                strInstalledPath = strInstalledPath.Substring(0, strInstalledPath.Length - 1);
            }

            string strSeakString = "\\/";
            char[] chSeakString = strSeakString.ToCharArray();

            int nPosition = strInstalledPath.LastIndexOfAny(chSeakString);
            if (-1 != nPosition && 0 != nPosition)
            {
                strInstalledPath = strInstalledPath.Substring(0, nPosition);
                nPosition = strInstalledPath.LastIndexOfAny(chSeakString);
                if (-1 != nPosition && 0 != nPosition)
                {
                    strInstalledPath = strInstalledPath.Substring(0, nPosition);
                }
            }

            // The service name and the agent folder name are appended under the trimmed path.
            strInstalledPath = strInstalledPath + "\\" + SKDefs.Config.SKServiceName + "\\" + Misc.SKAgentPathName;

            // If the agent folder does not exist, nothing is copied and no error is raised, so the
            // caller still navigates away.
            if (Directory.Exists(strInstalledPath))
            {
                // If create a folder
                if (false == System.IO.Directory.Exists(DestinationDir))
                {
                    System.IO.Directory.CreateDirectory(DestinationDir);
                }

                DirectoryInfo di = new DirectoryInfo(strInstalledPath);

                FileInfo[] fiArr = di.GetFiles();

                foreach (System.IO.FileInfo fiTemp in fiArr)
                {
                    try
                    {
                        // An existing file at the destination is deleted first, and a failed
                        // delete is ignored.
                        System.IO.FileInfo info = new System.IO.FileInfo(DestinationDir+ "\\" + fiTemp.Name);
                        info.Delete();
                    }
                    catch
                    {
                    }

                    // CopyTo without overwrite throws if the file still exists, which ends the
                    // loop and reaches the caller's catch.
                    fiTemp.CopyTo(DestinationDir+ "\\" + fiTemp.Name);
                }
            }
        }

        protected void OnCancelButtonClicked(object sender, System.EventArgs e)
        {
            // The page stack is cleared before returning to the agent computers page.
            this.AppPageManager.ClearPages();
            this.PerformTaskItemClick("Configure.ManageAgentComputersPage");
        }

        private void OnNowRadioButton(object sender, System.EventArgs e)
        {
        }

        private void OnLaterRadioButton(object sender, System.EventArgs e)
        {
        }

        private void OnEndCheckBox(object sender, System.EventArgs e)
        {
        }

        private void OnAppPageManagerChanged(object sender, System.EventArgs e)
        {
            // The manager may be null when it changes, so this check comes before ShareData is
            // read.
            if (null == this.AppPageManager)
                return;

            // Only presence counts: any non-null value enables Back, and InstallRemoteMachinePage
            // stores true.
            if (null == this.AppPageManager.ShareData["remoteConfigured"])
            {
                this._pageWizardPanel.BackButtonEnabled = false;
            }
            else
            {
                this._pageWizardPanel.BackButtonEnabled = true;
            }
        }

        private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, 
                          LocalizableResources.GetString("string.Help.Configuration.InstallAgent"));
        }

        private void OnActionButtonTextChanged(
                    object sender, 
                    System.EventArgs e)
        {
            // The panel label copies the control's label, so OnActionButtonClicked can test the
            // panel's text for "Copy".
            this._pageWizardPanel.ActionButtonText = this._selectInstallMethodControl.ActionButtonText;

            // "Install" continues through Next to the share page, so Action is disabled.
            if( "Install" == this._pageWizardPanel.ActionButtonText ) // Install
            {
                this._pageWizardPanel.NextButtonEnabled = true;
                this._pageWizardPanel.ActionButtonEnabled = false;
            }
            else if( "Copy" == this._pageWizardPanel.ActionButtonText ) // Copy
            {
                // Copy is enabled only if the copy-to box holds text at the moment the label
                // changes.
                if( "" != this._selectInstallMethodControl._textCopyTo.Text)
                {
                    this._pageWizardPanel.ActionButtonEnabled = true;
                    
                }
                else
                {
                    this._pageWizardPanel.ActionButtonEnabled = false;
                }
                
                this._pageWizardPanel.NextButtonEnabled = false;
            }
            else
            {
                // Any other label, such as "E-Mail", enables Action and disables Next.
                this._pageWizardPanel.ActionButtonEnabled = true;
                this._pageWizardPanel.NextButtonEnabled = false;

            }
        }
        #endregion //Private event handlers
    }
}
