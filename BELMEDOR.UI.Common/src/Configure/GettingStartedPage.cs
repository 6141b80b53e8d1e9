namespace BELMEDOR.UI.Common.Configure
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using BELMEDOR.UI.Common.Controls;
	using BELMEDOR.UI.Common;

	/// <summary>
	/// Summary description for Page.
	/// </summary>
    public class GettingStartedPage : UuiAppPage
	{
		/// <summary>
		/// Created in MyInitialization rather than in the designer method, so the designer does not
		/// overwrite it.
		/// </summary>
		protected AppPageStandardPanel pagePanel;

		private System.ComponentModel.Container components = null;

		public GettingStartedPage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Must run after InitializeComponent, because it adds the panel to InnerPanel and sets
			// TitleText on the base page.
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
            components = new System.ComponentModel.Container();
        }
		#endregion

        #region Member Methods
		
		private void MyInitialization()
		{
			this.pagePanel = new BELMEDOR.UI.Common.Controls.AppPageStandardPanel();
			// Layout is suspended on both the panel and the page while the panel is added, then
			// resumed without forcing a layout pass.
			this.pagePanel.SuspendLayout();
			this.SuspendLayout();

            // pageInnerPanel
            this.InnerPanel.Controls.Add(this.pagePanel);
            // The title comes from the shared resources, so the text changes with the loaded
            // culture.
            this.TitleText = LocalizableResources.GetString("string.GettingStarted");

            this.pagePanel.ResumeLayout(false);
            this.ResumeLayout(false);
		}
	
        #endregion
    }
}
