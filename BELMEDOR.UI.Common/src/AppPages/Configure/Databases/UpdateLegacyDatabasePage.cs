/*
 * Required step of the database configuration wizard that asks whether to create a copy, with two
 * radio buttons and explanatory labels, the copy option checked by default. The designer code lays
 * out the inner panel; MyInitialization wraps it in a wizard panel, sets all texts and the header
 * image from localized resources, and marks the page as required but not yet completed. The radio
 * choice is reachable through protected fields, and this class does not read it itself.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.AppPages.Configure.Databases
{
	/// <summary>
	/// Summary description for UpdateLegacyDatabasePage.
	/// </summary>
	public class UpdateLegacyDatabasePage : UuiAppPage
	{
		/// <summary>
		/// Created in MyInitialization rather than in the designer code.
		/// </summary>
		protected BELMEDOR.UI.Common.Controls.AppPageWizardPanel pageWizardPanel;
		#region Child controls

		protected BELMEDOR.UI.Common.Controls.AppPageStandardPanel pnlUpdateLegacyDatabasePage;
		protected System.Windows.Forms.Label lblContinue;
		protected System.Windows.Forms.RadioButton rbCreateACopy;
		protected System.Windows.Forms.RadioButton rbDoNotCreateACopy;
		protected System.Windows.Forms.Label YesdirectionLabel;
		protected System.Windows.Forms.Label NodirectionLabel;
		protected System.Windows.Forms.PictureBox pictureBox1;
		#endregion
		private System.ComponentModel.Container components = null;
		public UpdateLegacyDatabasePage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Must run after InitializeComponent: it adds the designer-built panel and sets text
			// on the radio buttons and labels, which would be null before that.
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
			this.pnlUpdateLegacyDatabasePage = new BELMEDOR.UI.Common.Controls.AppPageStandardPanel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.rbCreateACopy = new System.Windows.Forms.RadioButton();
			this.rbDoNotCreateACopy = new System.Windows.Forms.RadioButton();
			this.lblContinue = new System.Windows.Forms.Label();
			this.YesdirectionLabel = new System.Windows.Forms.Label();
			this.NodirectionLabel = new System.Windows.Forms.Label();
			this.innerPanel.SuspendLayout();
			this.pnlUpdateLegacyDatabasePage.SuspendLayout();
			// 
			// pnlUpdateLegacyDatabasePage
			// 
			this.pnlUpdateLegacyDatabasePage.Controls.Add(this.pictureBox1);
			this.pnlUpdateLegacyDatabasePage.Controls.Add(this.rbCreateACopy);
			this.pnlUpdateLegacyDatabasePage.Controls.Add(this.rbDoNotCreateACopy);
			this.pnlUpdateLegacyDatabasePage.Controls.Add(this.lblContinue);
			this.pnlUpdateLegacyDatabasePage.Controls.Add(this.YesdirectionLabel);
			this.pnlUpdateLegacyDatabasePage.Controls.Add(this.NodirectionLabel);
			this.pnlUpdateLegacyDatabasePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlUpdateLegacyDatabasePage.Location = new System.Drawing.Point(0, 0);
			this.pnlUpdateLegacyDatabasePage.Name = "pnlUpdateLegacyDatabasePage";
			this.pnlUpdateLegacyDatabasePage.Size = new System.Drawing.Size(1254, 559);
			this.pnlUpdateLegacyDatabasePage.TabIndex = 0;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(24, 120);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(24, 24);
			this.pictureBox1.TabIndex = 5;
			this.pictureBox1.TabStop = false;
			// 
			// rbCreateACopy
			// 
			this.rbCreateACopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right));
			this.rbCreateACopy.Checked = true;
			this.rbCreateACopy.Location = new System.Drawing.Point(24, 24);
			this.rbCreateACopy.Name = "rbCreateACopy";
			this.rbCreateACopy.Size = new System.Drawing.Size(984, 24);
			this.rbCreateACopy.TabIndex = 0;
			this.rbCreateACopy.TabStop = true;
			// 
			// rbDoNotCreateACopy
			// 
			this.rbDoNotCreateACopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right));
			this.rbDoNotCreateACopy.Location = new System.Drawing.Point(24, 164);
			this.rbDoNotCreateACopy.Name = "rbDoNotCreateACopy";
			this.rbDoNotCreateACopy.Size = new System.Drawing.Size(984, 24);
			this.rbDoNotCreateACopy.TabIndex = 2;
			// 
			// lblContinue
			// 
			this.lblContinue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right));
			this.lblContinue.Location = new System.Drawing.Point(8, 438);
			this.lblContinue.Name = "lblContinue";
			this.lblContinue.Size = new System.Drawing.Size(984, 24);
			this.lblContinue.TabIndex = 4;
			// 
			// YesdirectionLabel
			// 
			this.YesdirectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right));
			this.YesdirectionLabel.Location = new System.Drawing.Point(64, 64);
			this.YesdirectionLabel.Name = "YesdirectionLabel";
			this.YesdirectionLabel.Size = new System.Drawing.Size(944, 80);
			this.YesdirectionLabel.TabIndex = 4;
			// 
			// NodirectionLabel
			// 
			this.NodirectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right));
			this.NodirectionLabel.Location = new System.Drawing.Point(64, 220);
			this.NodirectionLabel.Name = "NodirectionLabel";
			this.NodirectionLabel.Size = new System.Drawing.Size(944, 48);
			this.NodirectionLabel.TabIndex = 4;
			// 
			// UpdateLegacyDatabasePage
			// 
			this.Name = "UpdateLegacyDatabasePage";
			this.ParentApp = null;
			this.innerPanel.ResumeLayout(false);
			this.pnlUpdateLegacyDatabasePage.ResumeLayout(false);

		}
		#endregion

		#region Code that is automatically generated by Visual Studio
		private void MyInitialization()
		{
			// Added by the VB to C# Converter to support changes in the underlying architecture of user controls.
			pageWizardPanel = new BELMEDOR.UI.Common.Controls.AppPageWizardPanel();
			pageWizardPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageWizardPanel
			// 
			pageWizardPanel.ActionButtonEnabled = false;
			pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.Configure.Databases.UpdateLegacyDatabasePage.DescriptionText");
			pageWizardPanel.HeaderText = LocalizableResources.GetString("string.Configure.Databases.UpdateLegacyDatabasePage.HeaderText");
			pageWizardPanel.HeaderImage = (System.Drawing.Image)LocalizableResources.GetObject("Image.SKApp.ConfigureDatabase");
			pageWizardPanel.InnerPanel.Controls.Add(pnlUpdateLegacyDatabasePage);
			pageWizardPanel.NextButtonEnabled = true;
			pnlUpdateLegacyDatabasePage.BringToFront();
			rbCreateACopy.Text = LocalizableResources.GetString("string.Configure.Databases.UpdateLegacyDatabasePage.CreateACopyText");
			rbDoNotCreateACopy.Text = LocalizableResources.GetString("string.Configure.Databases.UpdateLegacyDatabasePage.DoNotCreateACopyText");
			YesdirectionLabel.Text = LocalizableResources.GetString("string.Configure.Databases.UpdateLegacyDatabasePage.YesDirectionLabelText");
			NodirectionLabel.Text = LocalizableResources.GetString("string.Configure.Databases.UpdateLegacyDatabasePage.NoDirectionLabelText");
			lblContinue.Text = LocalizableResources.GetString("string.Configure.Databases.UpdateLegacyDatabasePage.ContinueText");
			this.InnerPanel.Controls.Add(pageWizardPanel);
			// Nothing in this class sets IsRequirementCompleted to true.
			this.IsRequired = true;
			this.IsRequirementCompleted = false;
			TitleText = LocalizableResources.GetString("string.ConfigureDatabase");
			pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			// Redraws the page once its layout has been resumed.
			this.Refresh();

		}
		#endregion
	}
}
