using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace BELMEDOR.UI.Common.AppPages
{
	/// <summary>
	/// Summary description for SpecifyPermissionsPage.
	/// </summary>
	public class SpecifyPermissionsPage : UuiAppPage
	{
		protected AppPageWizardPanel _pageWizardPanel;
		protected SpecifyPermissionsControl _permissionsControl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SpecifyPermissionsPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			MyInitialization();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private void MyInitialization()
		{
			this._pageWizardPanel = new AppPageWizardPanel();
			this._permissionsControl = new SpecifyPermissionsControl();
			this._pageWizardPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// _permissionsControl
			//
			this._permissionsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			//
			// _pageWizardPanel
			//
			this._pageWizardPanel.DrawTopPanelSeparator = false;
			this._pageWizardPanel.ActionButtonEnabled = false;
			this._pageWizardPanel.HeaderText = LocalizableResources.GetString("string.SpecifyPermissions.HeaderText");
			this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.SpecifyPermissions.DescriptionText");
			this._pageWizardPanel.InnerPanel.Controls.Add(this._permissionsControl);
			this._permissionsControl.BringToFront();
			//
			// SpecifyPermissionsPage
			//
			this.InnerPanel.Controls.Add(this._pageWizardPanel);
			// Optional page: permissions may be skipped, and the Action button starts disabled
			// until the manager reports all required pages done.
			this.IsRequired = false;
			this.IsRequirementCompleted = false;
			this.TitleText = LocalizableResources.GetString("string.SpecifyPermissions");
			this._pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
