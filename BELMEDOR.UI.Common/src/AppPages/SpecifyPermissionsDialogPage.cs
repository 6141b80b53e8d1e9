using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace BELMEDOR.UI.Common.AppPages
{
	/// <summary>
	/// Summary description for SpecifyPermissionsDialogPage.
	/// </summary>
	public class SpecifyPermissionsDialogPage : UuiAppPage
	{
		protected AppPageDialogPanel _pageDialogPanel;
		protected SpecifyPermissionsControl _permissionsControl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SpecifyPermissionsDialogPage()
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

		/// <summary>
		/// Same permissions control as SpecifyPermissionsPage, hosted in a dialog panel instead of
		/// wizard navigation.
		/// </summary>
		private void MyInitialization()
		{
			this._pageDialogPanel = new AppPageDialogPanel();
			this._permissionsControl = new SpecifyPermissionsControl();
			this._pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// _permissionsControl
			//
			this._permissionsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			//
			// _pageDialogPanel
			//
			this._pageDialogPanel.DrawTopPanelSeparator = false;
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.SpecifyPermissions.DescriptionText");
			this._pageDialogPanel.InnerPanel.Controls.Add(this._permissionsControl);
			this._permissionsControl.BringToFront();
			//
			// SpecifyPermissionsDialogPage
			//
			this.InnerPanel.Controls.Add(this._pageDialogPanel);
			// Optional page with no completion rule, so it never holds back the wizard's Action
			// button.
			this.IsRequired = false;
			this.IsRequirementCompleted = false;
			this.TitleText = LocalizableResources.GetString("string.SpecifyPermissions");
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
