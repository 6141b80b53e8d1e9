using System.Drawing;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls 
{
	/// <summary>
	/// Summary description for AppPanel.
	/// </summary>
	public class AppPanel : PanelBase
	{
		protected UuiApp parentApp;
		public UuiApp ParentApp
		{
			get
			{
				// Cached after the first lookup; only the parent and grandparent are searched, and
				// null results are not cached.
				if (parentApp != null) return parentApp;
				if (this.Parent is UuiApp)
				{
					parentApp = this.Parent as UuiApp;
					return parentApp;
				}
				if (this.Parent != null && this.Parent.Parent is UuiApp)
				{
					parentApp = this.Parent.Parent as UuiApp;
					return parentApp;
				}
				return null;
			}
			set{parentApp = value;}
		}


		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AppPanel()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// UserPaint makes this control draw itself, so the OnPaint override here is what draws
			// the title.
			SetStyle(ControlStyles.UserPaint, true);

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
				if(components != null)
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
		}
		#endregion

		private void MyInitialization()
		{
			this.AllowPanelResize = false;
			this.BackColor = Color.Transparent;
			// InnerPanel is read here, so it has to exist by the time the constructor runs.
			this.InnerPanel.BackColor = Color.Transparent;

			this.PanelBackColor = Color.Transparent;

			// Has to come after AllowPanelResize, which also sets the arrow visibility.
			this.ShowResizeImage = false;

			this.TitleHeight = UIManager.Measurement.AppTitleHeight;
			this.TitleNorgeVisible = false;
			this.TitleTextColor = UIManager.Color.AppTitleText;
			this.TitleTextFont = UIManager.Font.AppTitle;

		}

		/// <summary>
		/// Not calling base.OnPaint skips raising Paint, so panel_Paint and the base panel drawing
		/// never run for these panels.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			// One pixel taller than TitleHeight, matching the base layout that puts the inner
			// panel one pixel below the title.
			Rectangle titleRect = new Rectangle(0, 0, this.Width, this.TitleHeight+1);
				
			UIManager.DrawBackground(this, g,
				UIManager.PartType.AppTitle, UIManager.StateType.None, titleRect);
			UIManager.DrawText(g, UIManager.PartType.AppTitle,	UIManager.StateType.None,
				this.TitleText, this.TitleTextFont, this.TitleTextColor, 
				ContentAlignment.MiddleLeft, titleRect);
		}
	}
}
