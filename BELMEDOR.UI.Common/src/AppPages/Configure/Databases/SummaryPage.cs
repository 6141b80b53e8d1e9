/*
 * Builds a summary wizard step whose content is an empty standard panel inside a wizard frame. The
 * frame enables the action button and disables both Next and Back, so the action is the only
 * control left enabled on this step. InitializeComponent must run before MyInitialization, which
 * wraps the panel it creates.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.AppPages.Configure.Databases
{
	public class SummaryPage : UuiAppPage
	{
        #region Controls

        protected BELMEDOR.UI.Common.Controls.AppPageWizardPanel pageWizardPanel;
        /// <summary>
        /// Created in designer code with no child controls; MyInitialization adds it to the wizard
        /// panel.
        /// </summary>
        private BELMEDOR.UI.Common.Controls.AppPageStandardPanel pnlSummaryPage;
	    private System.ComponentModel.Container components = null;

        #endregion
        
        #region Methods

        /// <summary>
        /// InitializeComponent must run first, because MyInitialization uses pnlSummaryPage.
        /// </summary>
        public SummaryPage()
        {
            this.InitializeComponent();
            this.MyInitialization();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if( components != null )
                    components.Dispose();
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
			this.pnlSummaryPage = new BELMEDOR.UI.Common.Controls.AppPageStandardPanel();
			this.innerPanel.SuspendLayout();
			// 
			// pnlSummaryPage
			// 
			this.pnlSummaryPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSummaryPage.Location = new System.Drawing.Point(0, 0);
			this.pnlSummaryPage.Name = "pnlSummaryPage";
			this.pnlSummaryPage.Size = new System.Drawing.Size(954, 497);
			this.pnlSummaryPage.TabIndex = 0;
			// 
			// SummaryPage
			// 
			this.Name = "SummaryPage";
			this.ParentApp = null;
			this.innerPanel.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Wraps the empty panel in a wizard frame, suspending layout on both the frame and the
        /// page until the settings are applied.
        /// </summary>
        private void MyInitialization()
        {
            this.pageWizardPanel = new AppPageWizardPanel();
            this.pageWizardPanel.SuspendLayout();

            this.SuspendLayout();

            this.pageWizardPanel.ActionButtonEnabled = true;
            this.pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.Configure.Databases.SummaryPage.DescriptionText");
            this.pageWizardPanel.HeaderText = LocalizableResources.GetString("string.Configure.Databases.SummaryPage.HeaderText");
            this.pageWizardPanel.HeaderImage = ((System.Drawing.Image)(LocalizableResources.GetObject("Image.SKApp.ConfigureDatabase")));

            this.pageWizardPanel.InnerPanel.Controls.Add(this.pnlSummaryPage);
            // Next and Back are both disabled, so from this page the user can neither move on nor
            // return; only the action button is active.
            this.pageWizardPanel.NextButtonEnabled = false;
            this.pageWizardPanel.BackButtonEnabled = false;

            this.pnlSummaryPage.BringToFront();

            this.InnerPanel.Controls.Add(this.pageWizardPanel);
            // The step is required and starts incomplete; nothing in this class marks it complete.
            this.IsRequired = true;
            this.IsRequirementCompleted = false;

            this.TitleText = LocalizableResources.GetString("string.ConfigureDatabase");

            this.pageWizardPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion 
	}
}
