using System;
using System.Windows.Forms;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
    public class SharePermissionsPage : UuiAppPage
    {
        #region Protected and private properties
        /// <summary>
        /// Shared selection, reassigned by each RetrieveSelectedSoftware call, so it is only
        /// current right after one of those calls.
        /// </summary>
        protected SelectedSoftware _selectedSoftware;
        #endregion

        #region Protected members
        protected AppPageDialogPanel _pageDialogPanel;
        protected BELMEDOR.UI.Common.Controls.AppPageComponents.SharePermissionsControl _sharePermissionsControl;
        #endregion

        #region Class constructors

        public SharePermissionsPage()
        {
            MyInitialization();
        }
        private void MyInitialization()
        {
            _pageDialogPanel = new AppPageDialogPanel();
            _sharePermissionsControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.SharePermissionsControl();

            // Layout is suspended while the control is docked and nested in the dialog panel, and
            // resumed once both are in place, so the page lays out once rather than after each
            // change.
            this._pageDialogPanel.SuspendLayout();
            this.SuspendLayout();

            this._sharePermissionsControl.Dock = System.Windows.Forms.DockStyle.Fill;

            _pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.SelectSoftware.DescriptionText");
            _pageDialogPanel.InnerPanel.Controls.Add(this._sharePermissionsControl);
            this._sharePermissionsControl.BringToFront();

            this.InnerPanel.Controls.Add(this._pageDialogPanel);
            this.TitleText = LocalizableResources.GetString("string.SelectSoftware");

            this._pageDialogPanel.ResumeLayout(false);
            this.ResumeLayout(false);


            SubscribeToEvents();
        }
        private void SubscribeToEvents()
        {
            AppPageManagerChanged += new EventHandler(OnAppPageManagerChanged);
            _pageDialogPanel.OkButtonClicked += new EventHandler(OnOkButtonClicked);
            _pageDialogPanel.CancelButtonClicked += new System.EventHandler(OnCancelButtonClicked);
        }
        #endregion

        #region Protected Event handlers

        private void OnAppPageManagerChanged(object sender, EventArgs e)
        {
            RetrieveSelectedSoftware();
            // The box is filled only when both parts are non-empty. For example, domain "DOM" and
            // user "svc" give "DOM\svc", while an empty domain or an empty user leaves the box
            // blank.
            if (!_selectedSoftware.ShareDomain.Equals("") && !_selectedSoftware.ShareUser.Equals(""))
            {
                _sharePermissionsControl.userNameText.Text = _selectedSoftware.ShareDomain + "\\" + _selectedSoftware.ShareUser;
            }
            else
            {
                _sharePermissionsControl.userNameText.Text = "";
            }
        }


        private void OnOkButtonClicked(object sender, EventArgs e)
        {
            // The two password boxes must match exactly, using ordinal, case-sensitive string
            // equality, before the user name is even parsed.
            if (_sharePermissionsControl.PasswordText.Text.Equals(_sharePermissionsControl.VerifyPasswordText.Text))
            {
                String username = _sharePermissionsControl.UserNameText.Text;
                int len = username.IndexOf('\\', 0);
                // With no backslash, IndexOf returns -1, so the name cannot be split and the page
                // stays open after the warning.
                if (len == -1)
                {
                    System.Windows.Forms.MessageBox.Show(LocalizableResources.GetString("string.UsernameFormatIncorrect"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The split happens at the first backslash. "DOM\svc" gives domain "DOM" and user
                // "svc", and "DOM\a\b" gives domain "DOM" and user "a\b". A leading backslash
                // gives an empty domain.
                string domain = username.Substring(0, username.IndexOf('\\', 0));
                string user = username.Substring(username.IndexOf('\\') + 1);
                string password = _sharePermissionsControl.PasswordText.Text;

                PermissionManager PermissionManager = SKApp.SKSession.NewPermissionManager(2);
                uint res =  PermissionManager.ValidateCredential(domain, user, password, CredentialType.SharePoint);
                // Any non-zero result counts as a failed check. Nothing is stored, and the page
                // stays open.
                if (res != 0)
                {
                    System.Windows.Forms.MessageBox.Show(LocalizableResources.GetString("string.AuthenticationFailed"));
                    return;
                }
                RetrieveSelectedSoftware();
                _selectedSoftware.ShareDomain = domain;
                _selectedSoftware.ShareUser = user;
                _selectedSoftware.SharePassword = password;

                // Navigation to the computer selection step runs before this page closes.
                PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers");
                SKApp.SKSession.DeleteObject(PermissionManager);
                this.Close();

            }
            else
            {
                System.Windows.Forms.MessageBox.Show(LocalizableResources.GetString("string.PasswordsDoNotMatch"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Private methods

        private void RetrieveSelectedSoftware()
        {
            _selectedSoftware = (SelectedSoftware)_appPageManager.ShareData["selectedSoftware"];
            if (_selectedSoftware == null)
            {
                _selectedSoftware = new SelectedSoftware();
            }
        }

        #endregion

    }
}
