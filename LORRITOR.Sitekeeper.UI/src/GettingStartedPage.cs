/*
 * Builds the Getting Started page: a wizard-style panel with all its buttons hidden, holding four
 * rows of icon, bold link and description for inventory reporting, license compliance, software
 * deployment and purchasing. The controls are built by hand in MyInitialization rather than in the
 * designer method, and their description and header text comes from LocalizableResources. Clicking
 * an icon or its link asks the parent app's task navigator for a named task item and clicks it, so
 * the page navigates the same way the navigator does. The purchase row is shown or hidden each
 * time PageLoaded fires, depending on the flag returned by Helper.GetBuyURL.
 */
namespace LORRITOR.Sitekeeper.UI
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using BELMEDOR.UI.Common;
	using BELMEDOR.UI.Common.Controls;
	using BELMEDOR.UI.Common.Controls.AppPageComponents;

	using LORRITOR.Sitekeeper.SKAPI;

	public class GettingStartedPage : UuiAppPage 
	{
		/// <summary>
		/// Outer wizard panel that fills the page; its own inner panel hosts contentPanel, which in
		/// turn holds every label, link and picture below.
		/// </summary>
		protected AppPageWizardPanel	pagePanel;
		protected AppPageStandardPanel	contentPanel;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.LinkLabel linkLabelInventry;
		private System.Windows.Forms.LinkLabel linkLabelLicense;
		private System.Windows.Forms.LinkLabel linkLabelSoftware;
		private System.Windows.Forms.LinkLabel linkLabelTryBuy;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelTryBuy;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox pictureBoxTryBuy;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// InitializeComponent must run first because it creates the components container that
		/// MyInitialization passes to the ImageList constructor.
		/// </summary>
		public GettingStartedPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			MyInitialization();
		}
		/// <summary>
		/// Disposing the components container also disposes imageList1, which was added to that
		/// container when it was constructed.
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

		
	
		#region Components Designer generated code
		/// <summary>
		/// Only creates the component container and names the page; every visible control is built
		/// in MyInitialization.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.innerPanel.SuspendLayout();
            this.Name = "GettingStartedPage";
			this.innerPanel.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Builds the control tree, lays out the four rows and wires events; layout of pagePanel,
		/// innerPanel and the page stays suspended until everything is added, and is resumed at the
		/// end.
		/// </summary>
		private void MyInitialization()
		{
			// register handler
			this.PageLoaded += new EventHandler(GettingStartedPage_PageLoaded);

			// create UI components
			this.pagePanel = new AppPageWizardPanel();
			this.contentPanel = new AppPageStandardPanel();
			// Resource manager for this page's own resources, used for the image list, three of
			// the icons and the panel background; the purchase icon comes from
			// LocalizableResources instead.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GettingStartedPage));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.linkLabelInventry = new System.Windows.Forms.LinkLabel();
			this.linkLabelLicense = new System.Windows.Forms.LinkLabel();
			this.linkLabelSoftware = new System.Windows.Forms.LinkLabel();
			this.linkLabelTryBuy = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.labelTryBuy = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.pictureBoxTryBuy = new System.Windows.Forms.PictureBox();
			this.pagePanel.SuspendLayout();
			this.innerPanel.SuspendLayout();
			this.SuspendLayout();

			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			// The wizard chrome is hidden entirely, with no back, next, action or cancel buttons
			// and no header text, so only the content panel and its links are seen.
			this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pagePanel.BackButtonVisible = false;
			this.pagePanel.NextButtonVisible = false;
			this.pagePanel.ActionButtonVisible = false;
			this.pagePanel.CancelButtonVisible = false;
			this.pagePanel.HeaderTextVisible = false;
			// Nesting runs from the page's InnerPanel to pagePanel, then to pagePanel.InnerPanel,
			// then to contentPanel.
			this.pagePanel.InnerPanel.Controls.Add(this.contentPanel);
			this.InnerPanel.Controls.Add(this.pagePanel);
			this.contentPanel.Controls.Add(this.linkLabelSoftware);
			this.contentPanel.Controls.Add(this.label3);
			this.contentPanel.Controls.Add(this.linkLabelLicense);
			this.contentPanel.Controls.Add(this.label1);
			this.contentPanel.Controls.Add(this.linkLabelInventry);
			this.contentPanel.Controls.Add(this.label2);
			this.contentPanel.Controls.Add(this.linkLabelTryBuy);
			this.contentPanel.Controls.Add(this.labelTryBuy);
			this.contentPanel.Controls.Add(this.pictureBox3);
			this.contentPanel.Controls.Add(this.pictureBox2);
			this.contentPanel.Controls.Add(this.pictureBox1);
			this.contentPanel.Controls.Add(this.pictureBoxTryBuy);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			// Images are 90 by 90 pixels at 32-bit depth, with white treated as transparent.
			this.imageList1.ImageSize = new System.Drawing.Size(90, 90);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.White;
			//
			// label2
			//
			this.label2.Anchor =System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// Rows sit at fixed positions, with icons at x 30 and links and descriptions at x 100.
			// Each description starts 24 pixels below its link (102 to 126, 203 to 227, 307 to
			// 331, 412 to 436), matching the 24-pixel link height.
			this.label2.Location = new System.Drawing.Point(100, 126);
			this.label2.Name = "label2";
			// The width is taken from contentPanel's current width, minus the 100-pixel left edge
			// and a 40-pixel margin; the left and right anchors then stretch the label as the
			// panel is resized.
			this.label2.Size = new System.Drawing.Size(this.contentPanel.Width - this.label2.Left - 40, 64);
			this.label2.TabIndex = 1;
			//
			//linkLabelInventry
			//
			this.linkLabelInventry.ActiveLinkColor = System.Drawing.Color.Black;
			this.linkLabelInventry.Anchor =System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.linkLabelInventry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelInventry.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkLabelInventry.LinkColor = System.Drawing.Color.Black;
			this.linkLabelInventry.Location = new System.Drawing.Point(100, 102);
			this.linkLabelInventry.Name = "linkLabelInventry";
			this.linkLabelInventry.Size = new System.Drawing.Size(564, 24);
			this.linkLabelInventry.TabIndex = 2;
			this.linkLabelInventry.TabStop = true;
			this.linkLabelInventry.Text = "Inventory Reporting";
			this.linkLabelInventry.VisitedLinkColor = System.Drawing.Color.Black;
			this.linkLabelInventry.Click += new System.EventHandler(this.linkLabelInventry_Click);
			// 
			// pictureBox1
			//
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			// Icon for the inventory row, placed to the left of its link and made clickable with a
			// hand cursor and the same handler as the link.
			this.pictureBox1.Location = new System.Drawing.Point(30, 109);
			this.pictureBox1.Name = "linkLabelInventry";
			this.pictureBox1.Size = new System.Drawing.Size(52, 64);
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.linkLabelInventry_Click);
			this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;

			// 
			// pictureBox2
			//
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(30, 212);
			this.pictureBox2.Name = "License Compliance";
			this.pictureBox2.Size = new System.Drawing.Size(52, 64);
			this.pictureBox2.TabIndex = 6;
			this.pictureBox2.TabStop = false;
			// Shares the license link's handler, so the icon and the link open the same task.
			this.pictureBox2.Click += new System.EventHandler(this.linkLabelLicense_Click);
			this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
			//
			// linkLabelTryBuy
			//
			this.linkLabelTryBuy.ActiveLinkColor = System.Drawing.Color.Black;
			this.linkLabelTryBuy.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.linkLabelTryBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelTryBuy.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkLabelTryBuy.LinkColor = System.Drawing.Color.Black;
			// The purchase row sits below the other three; its link, description and icon are
			// shown or hidden together in GettingStartedPage_PageLoaded.
			this.linkLabelTryBuy.Location = new System.Drawing.Point(100, 412);
			this.linkLabelTryBuy.Name = "TryBuy";
			this.linkLabelTryBuy.Size = new System.Drawing.Size(504, 24);
			this.linkLabelTryBuy.TabIndex = 5;
			this.linkLabelTryBuy.TabStop = true;
			this.linkLabelTryBuy.Text = "Purchase Licenses";
			this.linkLabelTryBuy.VisitedLinkColor = System.Drawing.Color.Black;
			this.linkLabelTryBuy.Click += new System.EventHandler(this.linkLabelTryBuy_Click);
			// 
			// labelTryBuy
			//
            this.labelTryBuy.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelTryBuy.Location = new System.Drawing.Point(100, 436);
			this.labelTryBuy.Name = "TryBuy";
			// Same width rule as label2: the panel width, less the 100-pixel left edge and a
			// 40-pixel margin.
			this.labelTryBuy.Size = new System.Drawing.Size(this.contentPanel.Width - this.labelTryBuy.Left - 40, 64);
			this.labelTryBuy.TabIndex = 1;
			//
			//pictureBoxTryBuy
			//
			this.pictureBoxTryBuy.Image = LocalizableResources.GetImage("SKApp.TryandBuy");
			this.pictureBoxTryBuy.Location = new System.Drawing.Point(30, 412);
			this.pictureBoxTryBuy.Name = "TryBuy";
			this.pictureBoxTryBuy.Size = new System.Drawing.Size(52, 64);
			this.pictureBoxTryBuy.TabIndex = 4;
			this.pictureBoxTryBuy.TabStop = false;
			// Both the icon and the link lead to linkLabelTryBuy_Click.
			this.pictureBoxTryBuy.Click += new System.EventHandler(this.linkLabelTryBuy_Click);
			this.pictureBoxTryBuy.Cursor = System.Windows.Forms.Cursors.Hand;
		
			//
			//linkLabelLicense
			//
			this.linkLabelLicense.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkLabelLicense.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.linkLabelLicense.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelLicense.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkLabelLicense.LinkColor = System.Drawing.Color.Black;
			this.linkLabelLicense.Location = new System.Drawing.Point(100, 203);
			this.linkLabelLicense.Name = "linkLabelLicense";
			this.linkLabelLicense.Size = new System.Drawing.Size(504, 24);
			this.linkLabelLicense.TabIndex = 5;
			this.linkLabelLicense.TabStop = true;
			this.linkLabelLicense.Text = "License Compliance";
			this.linkLabelLicense.VisitedLinkColor = System.Drawing.Color.Black;
			this.linkLabelLicense.Click += new System.EventHandler(this.linkLabelLicense_Click);
			//
			//label1
			//
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.label1.Location = new System.Drawing.Point(100, 227);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(this.contentPanel.Width - this.label1.Left - 4, 64);
			this.label1.TabIndex = 4;
			//
			// pictureBox3
			//
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(30, 312);
			this.pictureBox3.Name = "linkLabelSoftware";
			this.pictureBox3.Size = new System.Drawing.Size(52, 64);
			this.pictureBox3.TabIndex = 9;
			this.pictureBox3.TabStop = false;
			// Shares the software link's handler, so the icon and the link open the same task.
			this.pictureBox3.Click += new System.EventHandler(this.linkLabelSoftware_Click);
			this.pictureBox3.Cursor = System.Windows.Forms.Cursors.Hand;
			//
			//linkLabelSoftware
			//
			this.linkLabelSoftware.ActiveLinkColor = System.Drawing.Color.Black;
			this.linkLabelSoftware.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.linkLabelSoftware.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelSoftware.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkLabelSoftware.LinkColor = System.Drawing.Color.Black;
			this.linkLabelSoftware.Location = new System.Drawing.Point(100, 307);
			this.linkLabelSoftware.Name = "linkLabelSoftware";
			this.linkLabelSoftware.Size = new System.Drawing.Size(504, 24);
			this.linkLabelSoftware.TabIndex = 8;
			this.linkLabelSoftware.TabStop = true;
			this.linkLabelSoftware.Text = "Software Deployment";
			this.linkLabelSoftware.VisitedLinkColor = System.Drawing.Color.Black;
			this.linkLabelSoftware.Click += new System.EventHandler(this.linkLabelSoftware_Click);
			// 
			//label3
			//
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.label3.Location = new System.Drawing.Point(100, 331);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(this.contentPanel.Width - this.label3.Left - 4, 64);
			this.label3.TabIndex = 7;
			// 
			// GettingStartedPage
			//
			this.ParentChanged += new System.EventHandler(this.GettingStartedPage_ParentChanged);
			// The content panel's background image is read from the page resources under the key
			// "pictureBox4.Image".
			contentPanel.BackgroundImage = (System.Drawing.Image)(resources.GetObject("pictureBox4.Image"));
			// Must run after the labels and pagePanel exist, because it writes their text and
			// subscribes to the help button.
			InitializeControlText();
			this.pagePanel.ResumeLayout(false);
			this.innerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Fills the three description labels and the wizard header from LocalizableResources,
		/// which yields an empty string for any missing key; the link captions are set as literal
		/// text in MyInitialization.
		/// </summary>
		private void InitializeControlText()
		{
			this.label1.Text = LocalizableResources.GetString("string.GettingStarted.LicenseCompliance.DescriptionText");
			this.label2.Text = LocalizableResources.GetString("string.GettingStarted.InventoryReporting.DescriptionText");
			this.label3.Text = LocalizableResources.GetString("string.GettingStarted.SoftwareDeployment.DescriptionText");
			pagePanel.HeaderText = LocalizableResources.GetString("string.GettingStarted.HeaderText");
			this.pagePanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.Sitekeeper");
			pagePanel.DescriptionText = LocalizableResources.GetString("string.GettingStarted.DescriptionText");
			this.pagePanel.HelpButtonClicked += new EventHandler(pagePanel_HelpButtonClicked);
		}

		/// <summary>
		/// Sets the page title through the parent app's GetString; while the page has no parent
		/// app, the title is left unchanged.
		/// </summary>
		private void GettingStartedPage_ParentChanged(object sender, EventArgs e)
		{
			if(ParentApp != null)
			{
				TitleText = ParentApp.GetString("string.GettingStarted");
			}
		}

		/// <summary>
		/// Navigates to the software installation task by clicking its item in the parent app's
		/// navigator; nothing happens if the page has no parent app or if no item is found for that
		/// key.
		/// </summary>
		private void linkLabelSoftware_Click(object sender, System.EventArgs e)
		{
			if(ParentApp != null)
			{
				BELMEDOR.UI.Common.Controls.TaskItem item = ParentApp.TaskNavigator.GetTaskItem("SoftwareDeployment.InstallSoftware");
				if(item != null)
				{
					item.PerformClick();
				}
			}
		}

		/// <summary>
		/// Same navigation pattern, targeting the license compliance management task.
		/// </summary>
		private void linkLabelLicense_Click(object sender, System.EventArgs e)
		{
			if(ParentApp != null)
			{
				BELMEDOR.UI.Common.Controls.TaskItem item = ParentApp.TaskNavigator.GetTaskItem("LicenseCompliance.ManageLicenseCompliance");
				if(item != null)
				{
					item.PerformClick();
				}
			}
		}

		/// <summary>
		/// Same navigation pattern, targeting report creation; pictureBox1 shares this handler.
		/// </summary>
		private void linkLabelInventry_Click(object sender, System.EventArgs e)
		{
			if(ParentApp != null)
			{
				BELMEDOR.UI.Common.Controls.TaskItem item = ParentApp.TaskNavigator.GetTaskItem("InventoryReporting.CreateReport");
				if(item != null)
				{
					item.PerformClick();	
				}
			}
		}

		/// <summary>
		/// Calls Helper.LaunchBuyUrl, but only once the page belongs to a parent app.
		/// </summary>
		private void linkLabelTryBuy_Click(object sender, System.EventArgs e)
		{
			if(ParentApp != null)
			{
				Helper.LaunchBuyUrl();
			}			
		}
		


		/// <summary>
		/// Opens SKApp.HelpFile with an empty topic; SKApp's constructor rewrites that field to a
		/// path in the folder of the running assembly.
		/// </summary>
		private void pagePanel_HelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, "");
		}


		/// <summary>
		/// Runs on each PageLoaded and asks Helper.GetBuyURL for its flag and the evaluation day
		/// count.
		/// </summary>
		private void GettingStartedPage_PageLoaded(object sender, EventArgs e)
		{
			string		strUrl = "";
			int			evalDays = 0;

			// getting buy url
			bool licensed = Helper.GetBuyURL(ref strUrl, ref evalDays, true);
			// One flag drives all three purchase controls, so they are always shown or hidden
			// together.
			this.linkLabelTryBuy.Visible = this.labelTryBuy.Visible = this.pictureBoxTryBuy.Visible = licensed;

			if(licensed)
			{
				// evalDays is passed as the only format argument to the localized description;
				// when the flag is false, the description text is left as it was.
				this.labelTryBuy.Text = String.Format(LocalizableResources.GetString("string.GettingStarted.TryBuy.DescriptionText"), evalDays);
			}
		}

	}
}
