/*
 * Draws an application page content area: the constructor turns on owner-drawn painting and sets
 * white colours, a scrolling transparent inner panel and title metrics from UIManager.
 * OnPaintBackground fills the whole panel with a UIManager part or falls back to the default
 * background, and OnPaint then draws the title band over it when ShowTitle is set.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Summary description for AppPage.
	/// </summary>
	public class AppPageContentPanel : PanelBase
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Read on every background paint: true draws the UIManager panel part over the whole
		/// control, false leaves the background to the base class.
		/// </summary>
		protected bool _useSpecialPaintBackground = true;
		public bool UseSpecialPaintBackground
		{
			get{return _useSpecialPaintBackground;}
			set{_useSpecialPaintBackground = value;}
		}


		public AppPageContentPanel()
		{
			// With UserPaint and AllPaintingInWmPaint both set, background and foreground are
			// painted in one WM_PAINT pass through the two overrides below.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.SetStyle(ControlStyles.UserPaint, true);


			InitializeComponent();
			MyInitialization();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
					components.Dispose();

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
			this.AllowPanelResize = false;
 
			this.BackColor = System.Drawing.Color.White;

			this.InnerPanel.AutoScroll = true;
			this.InnerPanel.BackColor = System.Drawing.Color.Transparent;


			// PanelBackColor is set to the same white as BackColor, so the panel and the area
			// behind the transparent inner panel match.
			PanelBackColor = System.Drawing.Color.White;
			ShowResizeImage = false;


			TitleHeight = UIManager.Measurement.AppPageContentTitleHeight;
			TitleNorgeVisible = false;

			TitleTextColor = UIManager.Color.AppPageContentTitleText;
			TitleTextFont = UIManager.Font.AppPageContentTitle;
		}

	
		/// <summary>
		/// The base method is not called. The title band runs from the top-left corner, Width wide
		/// and TitleHeight high, and is drawn only while ShowTitle is true.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{	
			Graphics g = e.Graphics;


			if(ShowTitle)
			{

				#region  Draw Title
				Rectangle rect = new Rectangle(0, 0, Width, TitleHeight);

				UIManager.DrawBackground(this,
					g,
					UIManager.PartType.AppPageContentTitle,
					UIManager.StateType.None,
					rect);


				UIManager.DrawText(g,
					UIManager.PartType.AppPageContentTitle,
					UIManager.StateType.None,
					this.TitleText,
					this.TitleTextFont,
					this.TitleTextColor,
					ContentAlignment.MiddleLeft,
					rect);
				#endregion

			}
		}

		/// <summary>
		/// The full client rectangle is filled, so the title band drawn in OnPaint lands on top of
		/// this fill.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			
			if(_useSpecialPaintBackground)
			{
				Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);

				UIManager.DrawBackground(this,
					pevent.Graphics,
					UIManager.PartType.AppPageWizardPanel,
					UIManager.StateType.None,
					rect);
			}
			else
			{
				base.OnPaintBackground(pevent);
			}
		}


	}
}
