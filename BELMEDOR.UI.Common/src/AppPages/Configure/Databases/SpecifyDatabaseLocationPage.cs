/*
 * Builds a wizard step where the user picks between an existing database server and a local
 * install, and shows a numbered install guide for the local install. The constructor first lays
 * out the controls on a content panel. It then wraps that panel in a wizard panel and assigns the
 * localized text. After construction, the two radio button Click handlers in this class change the
 * page: they toggle the guide's visibility and the wizard's Next button, which is the state they
 * share. The wizard panel is created only in the second setup step, so neither handler may run
 * before construction ends.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.AppPages.Configure.Databases
{
  /// <summary>
  /// Derives from UuiAppPage. During construction it sets that base's innerPanel, InnerPanel,
  /// ParentApp, IsRequired, IsRequirementCompleted and TitleText.
  /// </summary>
  public class SpecifyDatabaseLocationPage : UuiAppPage
  {
    /// <summary>
    /// Created in MyInitialization rather than InitializeComponent, so it stays null until the
    /// constructor's second call. Both click handlers dereference it.
    /// </summary>
    protected BELMEDOR.UI.Common.Controls.AppPageWizardPanel pageWizardPanel;
    protected BELMEDOR.UI.Common.Controls.AppPageStandardPanel pnlSpecifyDatabaseLocationPage;
    /// <summary>
    /// Both radio buttons sit on the same content panel, so checking one unchecks the other. Their
    /// Click handlers, not CheckedChanged, drive the page.
    /// </summary>
    protected System.Windows.Forms.RadioButton rbUseExistingHeading;
    protected System.Windows.Forms.Label lblUseExistingDescription;
    protected System.Windows.Forms.RadioButton rbInstallHeading;
    protected System.Windows.Forms.Label lblInstallDescription;
    protected System.Windows.Forms.Label lblContinue;
    /// <summary>
    /// Part of the install guide, shown and hidden together with the step and number labels.
    /// </summary>
    protected System.Windows.Forms.Button btnOpenMSDEWebPage;
    /// <summary>
    /// The number labels get an empty text in MyInitialization, so they display nothing even when
    /// visible.
    /// </summary>
    protected System.Windows.Forms.Label lblNumber1;
    protected System.Windows.Forms.Label lblNumber2;
    protected System.Windows.Forms.Label lblNumber3;
    protected System.Windows.Forms.Label lblNumber4;
    protected System.Windows.Forms.Label lblNumber5;
    /// <summary>
    /// The step labels take their text from the InstallMSDEPage resource key group rather than this
    /// page's keys.
    /// </summary>
    protected System.Windows.Forms.Label lblStep1;
    protected System.Windows.Forms.Label lblStep2;
    protected System.Windows.Forms.Label lblStep3;
    protected System.Windows.Forms.Label lblStep4;
    protected System.Windows.Forms.Label lblStep5;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// InitializeComponent must run first, because MyInitialization sets text on the controls it
    /// creates and places their panel inside the wizard panel.
    /// </summary>
    public SpecifyDatabaseLocationPage()
    {
      InitializeComponent();
      MyInitialization();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Managed children are released only when called from Dispose(), not from a finalizer.
      if( disposing )
      {
        // components is never assigned in this class, so it stays null and this check is what
        // keeps Dispose from throwing.
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Designer-style layout. The guide fills y 230 to 380 (lblStep5 at 348 plus its height 32),
    /// which lies between the install description ending at 208 (160 + 48) and the button at 412.
    /// Layout of innerPanel and the content panel is suspended while the children are added.
    /// </summary>
    private void InitializeComponent()
    {
      this.pnlSpecifyDatabaseLocationPage = new AppPageStandardPanel();
      this.lblUseExistingDescription = new System.Windows.Forms.Label();
      this.rbUseExistingHeading = new System.Windows.Forms.RadioButton();
      this.rbInstallHeading = new System.Windows.Forms.RadioButton();
      this.lblInstallDescription = new System.Windows.Forms.Label();
      this.lblContinue = new System.Windows.Forms.Label();
      this.btnOpenMSDEWebPage = new System.Windows.Forms.Button();
      this.lblStep1 = new System.Windows.Forms.Label();
      this.lblStep2 = new System.Windows.Forms.Label();
      this.lblStep3 = new System.Windows.Forms.Label();
      this.lblStep4 = new System.Windows.Forms.Label();
      this.lblStep5 = new System.Windows.Forms.Label();
      this.lblNumber1 = new System.Windows.Forms.Label();
      this.lblNumber2 = new System.Windows.Forms.Label();
      this.lblNumber3 = new System.Windows.Forms.Label();
      this.lblNumber4 = new System.Windows.Forms.Label();
      this.lblNumber5 = new System.Windows.Forms.Label();
      this.innerPanel.SuspendLayout();
      this.pnlSpecifyDatabaseLocationPage.SuspendLayout();
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblUseExistingDescription);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.rbUseExistingHeading);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.rbInstallHeading);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblInstallDescription);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblContinue);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.btnOpenMSDEWebPage);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblStep1);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblStep2);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblStep3);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblStep4);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblStep5);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblNumber1);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblNumber2);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblNumber3);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblNumber4);
      this.pnlSpecifyDatabaseLocationPage.Controls.Add(this.lblNumber5);
      this.pnlSpecifyDatabaseLocationPage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlSpecifyDatabaseLocationPage.Location = new System.Drawing.Point(0, 0);
      this.pnlSpecifyDatabaseLocationPage.Name = "pnlSpecifyDatabaseLocationPage";
      this.pnlSpecifyDatabaseLocationPage.Size = new System.Drawing.Size(1254, 559);
      this.pnlSpecifyDatabaseLocationPage.TabIndex = 0;
      // 
      // lblUseExistingDescription
      // 
      this.lblUseExistingDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblUseExistingDescription.Location = new System.Drawing.Point(40, 56);
      this.lblUseExistingDescription.Name = "lblUseExistingDescription";
      this.lblUseExistingDescription.Size = new System.Drawing.Size(1100, 48);
      this.lblUseExistingDescription.TabIndex = 1;
      // 
      // rbUseExistingHeading
      // 
      this.rbUseExistingHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.rbUseExistingHeading.Location = new System.Drawing.Point(24, 24);
      this.rbUseExistingHeading.Name = "rbUseExistingHeading";
      this.rbUseExistingHeading.Size = new System.Drawing.Size(1100, 24);
      this.rbUseExistingHeading.TabIndex = 0;
      this.rbUseExistingHeading.Click += new System.EventHandler(this.rbUseExistingHeading_Click);
      // 
      // rbInstallHeading
      // 
      this.rbInstallHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.rbInstallHeading.Location = new System.Drawing.Point(24, 128);
      this.rbInstallHeading.Name = "rbInstallHeading";
      this.rbInstallHeading.Size = new System.Drawing.Size(1100, 24);
      this.rbInstallHeading.TabIndex = 0;
      this.rbInstallHeading.Click += new System.EventHandler(this.rbInstallHeading_Click);
      // 
      // lblInstallDescription
      // 
      this.lblInstallDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblInstallDescription.Location = new System.Drawing.Point(40, 160);
      this.lblInstallDescription.Name = "lblInstallDescription";
      this.lblInstallDescription.Size = new System.Drawing.Size(1100, 48);
      this.lblInstallDescription.TabIndex = 0;
      // 
      // lblContinue
      // 
      this.lblContinue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblContinue.Location = new System.Drawing.Point(32, 538);
      this.lblContinue.Name = "lblContinue";
      this.lblContinue.Size = new System.Drawing.Size(1100, 24);
      this.lblContinue.TabIndex = 0;
      // 
      // btnOpenMSDEWebPage
      // 
      this.btnOpenMSDEWebPage.Location = new System.Drawing.Point(124, 412);
      this.btnOpenMSDEWebPage.Name = "btnOpenMSDEWebPage";
      this.btnOpenMSDEWebPage.Size = new System.Drawing.Size(200, 28);
      this.btnOpenMSDEWebPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnOpenMSDEWebPage.TabIndex = 2;
      // 
      // lblStep1
      // 
      this.lblStep1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblStep1.Location = new System.Drawing.Point(96, 230);
      this.lblStep1.Name = "lblStep1";
      this.lblStep1.Size = new System.Drawing.Size(1050, 32);
      this.lblStep1.TabIndex = 0;
      // 
      // lblStep2
      // 
      this.lblStep2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblStep2.Location = new System.Drawing.Point(96, 270);
      this.lblStep2.Name = "lblStep2";
      this.lblStep2.Size = new System.Drawing.Size(1050, 16);
      this.lblStep2.TabIndex = 0;
      // 
      // lblStep3
      // 
      this.lblStep3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblStep3.Location = new System.Drawing.Point(96, 294);
      this.lblStep3.Name = "lblStep3";
      this.lblStep3.Size = new System.Drawing.Size(1050, 16);
      this.lblStep3.TabIndex = 0;
      // 
      // lblStep4
      // 
      this.lblStep4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblStep4.Location = new System.Drawing.Point(96, 318);
      this.lblStep4.Name = "lblStep4";
      this.lblStep4.Size = new System.Drawing.Size(1050, 32);
      this.lblStep4.TabIndex = 0;
      // 
      // lblStep5
      // 
      this.lblStep5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblStep5.Location = new System.Drawing.Point(96, 348);
      this.lblStep5.Name = "lblStep5";
      this.lblStep5.Size = new System.Drawing.Size(1050, 32);
      this.lblStep5.TabIndex = 0;
      // 
      // lblNumber1
      // 
      this.lblNumber1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblNumber1.Location = new System.Drawing.Point(86, 230);
      this.lblNumber1.Name = "lblNumber1";
      this.lblNumber1.Size = new System.Drawing.Size(100, 32);
      this.lblNumber1.TabIndex = 0;
      // 
      // lblNumber2
      // 
      this.lblNumber2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblNumber2.Location = new System.Drawing.Point(86, 270);
      this.lblNumber2.Name = "lblNumber2";
      this.lblNumber2.Size = new System.Drawing.Size(20, 16);
      this.lblNumber2.TabIndex = 0;
      // 
      // lblNumber3
      // 
      this.lblNumber3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblNumber3.Location = new System.Drawing.Point(86, 294);
      this.lblNumber3.Name = "lblNumber3";
      this.lblNumber3.Size = new System.Drawing.Size(20, 16);
      this.lblNumber3.TabIndex = 0;
      // 
      // lblNumber4
      // 
      this.lblNumber4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblNumber4.Location = new System.Drawing.Point(86, 318);
      this.lblNumber4.Name = "lblNumber4";
      this.lblNumber4.Size = new System.Drawing.Size(20, 32);
      this.lblNumber4.TabIndex = 0;
      // 
      // lblNumber5
      // 
      this.lblNumber5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.lblNumber5.Location = new System.Drawing.Point(26, 348);
      this.lblNumber5.Name = "lblNumber5";
      this.lblNumber5.Size = new System.Drawing.Size(200, 32);
      this.lblNumber5.TabIndex = 0;
      // 
      // SpecifyDatabaseLocationPage
      // 
      this.Name = "SpecifyDatabaseLocationPage";
      this.ParentApp = null;
      this.innerPanel.ResumeLayout(false);
      this.pnlSpecifyDatabaseLocationPage.ResumeLayout(false);

    }

    /// <summary>
    /// Builds the wizard frame around the designer-built panel and fills in all localized text. The
    /// two SuspendLayout calls are matched by the ResumeLayout calls at the end, so layout runs
    /// once, after every control is in place.
    /// </summary>
    private void MyInitialization()
    {
      // The handlers rely on this instance, so it must be created before the page can receive
      // clicks.
      pageWizardPanel = new AppPageWizardPanel();
      pageWizardPanel.SuspendLayout();
      this.SuspendLayout();

      // 
      // pageWizardPanel
      // 
      pageWizardPanel.ActionButtonEnabled = false;
      // Back and Cancel stay disabled, so on this page the only way forward is Next.
      pageWizardPanel.BackButtonEnabled = false;
      pageWizardPanel.CancelButtonEnabled = false;
      pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseLocationPage.DescriptionText");
      pageWizardPanel.HeaderText = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseLocationPage.HeaderText");
      // GetObject returns object, so this explicit cast throws if the resource is not an Image.
      pageWizardPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.SKApp.ConfigureDatabase");
      // The content panel has to sit inside the wizard panel before that wizard panel is added to
      // this page at line 356, or the page shows only an empty frame.
      pageWizardPanel.InnerPanel.Controls.Add(pnlSpecifyDatabaseLocationPage);
      // Next starts enabled before either option is clicked. Only the install handler turns it
      // off.
      pageWizardPanel.NextButtonEnabled = true;

      // 
      // rbUseExistingHeading
      // 
      this.rbUseExistingHeading.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseLocationPage.UseExistingHeadingText");

      // 
      // lblUseExistingDescription
      // 
      this.lblUseExistingDescription.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseLocationPage.UseExistingDescriptionText");

      // 
      // rbInstallHeading
      // 
      this.rbInstallHeading.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseLocationPage.InstallHeadingText");

      // 
      // lblInstallDescription
      // 
      this.lblInstallDescription.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseLocationPage.InstallDescriptionText");

      // 
      // lblContinue
      // 
      this.lblContinue.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseLocationPage.ContinueText");

      // 
      // lblStep1
      // 
      this.lblStep1.Text = LocalizableResources.GetString("string.Configure.Databases.InstallMSDEPage.Step1Text");

      // 
      // lblStep2
      // 
      this.lblStep2.Text = LocalizableResources.GetString("string.Configure.Databases.InstallMSDEPage.Step2Text");

      // 
      // lblStep3
      // 
      this.lblStep3.Text = LocalizableResources.GetString("string.Configure.Databases.InstallMSDEPage.Step3Text");

      // 
      // lblStep4
      // 
      this.lblStep4.Text = LocalizableResources.GetString("string.Configure.Databases.InstallMSDEPage.Step4Text");

      // 
      // lblStep5
      // 
      this.lblStep5.Text = LocalizableResources.GetString("string.Configure.Databases.InstallMSDEPage.Step5Text");

      // 
      // lblNumber1
      // 
      this.lblNumber1.Text = String.Empty;

      // 
      // lblNumber2
      // 
      this.lblNumber2.Text = String.Empty;

      // 
      // lblNumber3
      // 
      this.lblNumber3.Text = String.Empty;

      // 
      // lblNumber4
      // 
      this.lblNumber4.Text = String.Empty;

      // 
      // lblNumber5
      // 
      this.lblNumber5.Text = String.Empty;

      // 
      // btnOpenMSDEWebPage
      // 
      this.btnOpenMSDEWebPage.Text = LocalizableResources.GetString("string.Configure.Databases.InstallMSDEPage.ButtonOpenMSDEText");

			// 
      // pnlSpecifyDatabaseLocationPage
      // 
			pnlSpecifyDatabaseLocationPage.BringToFront();
			this.InnerPanel.Controls.Add(pageWizardPanel);

      // The page starts as required but not completed. Nothing in this class sets it to completed.
      this.IsRequired = true;
      this.IsRequirementCompleted = false;

			// The title uses the general database-configuration key, which
			// SpecifyNewOrExistingPage also uses, rather than a page-specific key.
			this.TitleText = LocalizableResources.GetString("string.ConfigureDatabase");

      // Passing false resumes layout without forcing an immediate layout pass.
      pageWizardPanel.ResumeLayout(false);
      this.ResumeLayout(false);

      // Forces a synchronous repaint so the page shows its final text and layout at once.
      this.Refresh();
    }

		/// <summary>
		/// Choosing an existing server re-enables Next and hides the whole install guide: all five
		/// steps, their number labels and the button.
		/// </summary>
		private void rbUseExistingHeading_Click(object sender, System.EventArgs e)
		{
			pageWizardPanel.NextButtonEnabled = true;
			// Hide only sets Visible to false, so each control keeps its position and reappears in
			// place when the install handler calls Show.
			lblStep1.Hide();
			lblStep2.Hide();
			lblStep3.Hide();
			lblStep4.Hide();
			lblStep5.Hide();
			lblNumber1.Hide();
			lblNumber2.Hide();
			lblNumber3.Hide();
			lblNumber4.Hide();
			lblNumber5.Hide();
			btnOpenMSDEWebPage.Hide();
		}

		/// <summary>
		/// Choosing local install disables Next. Nothing in this class enables it again, so the
		/// user can move on only by choosing the existing-server option. Every control hidden by
		/// the handler above is shown again here, so the two handlers must stay in step if a step
		/// is added.
		/// </summary>
		private void rbInstallHeading_Click(object sender, System.EventArgs e)
		{
			pageWizardPanel.NextButtonEnabled = false;
			lblStep1.Show();
			lblStep2.Show();
			lblStep3.Show();
			lblStep4.Show();
			lblStep5.Show();
			lblNumber1.Show();
			lblNumber2.Show();
			lblNumber3.Show();
			lblNumber4.Show();
			lblNumber5.Show();
			btnOpenMSDEWebPage.Show();
		}
	}
}
