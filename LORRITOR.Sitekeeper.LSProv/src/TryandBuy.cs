/*
 * Shows a fixed-size, topmost trial-period dialog with buy and update actions. The constructor
 * loads the resource table and then builds the controls, so the labels first show the field
 * defaults; the Title, Message, TrialPeriod and ExpiryPeriodRemaining setters rewrite their labels
 * afterwards. The trial and expiry labels stay hidden until their setters run. The buttons pass
 * the stored URLs to LaunchBrowser, which starts the program that the registry names for opening
 * http links.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using System.Diagnostics;

namespace LORRITOR.Sitekeeper.LSProv
{
	/// <summary>
	/// Try and buy dialog shown during the trial period.
	/// </summary>
	public class TryandBuy : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static and shared by every instance; each constructor replaces it with a new manager.
		/// </summary>
		protected static ResourceManager	_resources = null;
		protected static Type				_type = typeof(TryandBuy);

		protected System.Windows.Forms.PictureBox _headingImage=null;
		protected System.Windows.Forms.Label _headingLabel=null;
		protected System.Windows.Forms.Label _ContentLabel=null;
		protected System.Windows.Forms.Label	_TrialPeriodLabel=null;
		protected System.Windows.Forms.Label	_ExpiryPeriodLabel=null;
		protected System.Windows.Forms.LinkLabel _viewAndManageLink=null;
		protected System.Windows.Forms.Button _closeButton=null;
		protected System.Windows.Forms.Button _TryBuyButton=null;
			
		string	_Title=null;
		string  _WindowTitle=null;
		int		_TrialPeriod=0;
		string	_message=null;
		int		_ExpiryPeriodRemaining=0;
		string	_buyURL=null;
		string	_updateURL=null;

		private System.ComponentModel.Container components = null;

		public TryandBuy()
		{
			// Must run before InitializeComponent, which reads the icon, image and strings from
			// this manager.
			_resources	= new ResourceManager(TryandBuy._type.Namespace + ".SKLSProv", TryandBuy._type.Assembly);

			// The doubled ampersand shows as a single '&' in the heading label, where a single one
			// would be taken as a mnemonic marker.
			_Title		= "Try && Buy";
			_WindowTitle= "Sitekeeper";
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(460, 246);
			this.SuspendLayout();
			this.Name = "TryandBuy";

			this.Text = _WindowTitle;
			// null the icon in case there is a designer based one, then
			// if we can get a resource one do that...
			this.Icon=null;
			this.TopMost = true;
			if (_resources != null) 
				this.Icon=(System.Drawing.Icon)_resources.GetObject("Icon.TryAndBuy", Application.CurrentCulture);

			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;

			_headingImage = new PictureBox();
			_headingImage.Location = new Point(20,20);
			_headingImage.Size=new Size(60,60);
			_headingImage.BackColor= Color.Transparent;
			_headingImage.Anchor = AnchorStyles.Top;
			if (_resources != null) 
			   _headingImage.Image=(System.Drawing.Image)_resources.GetObject("Image.TryandBuy", Application.CurrentCulture);
			
			_headingLabel = new Label();
			_headingLabel.Location = new Point(80,20);
			_headingLabel.Size=new Size(380,25);
			_headingLabel.Font = new Font("Arial Black", 12);
			_headingLabel.BackColor = Color.Transparent;
			_headingLabel.Text = _Title;
		
			_ContentLabel = new Label();
			_ContentLabel.Location = new Point(80,45);
			_ContentLabel.Size = new Size(380,90);
			_ContentLabel.BackColor = Color.Transparent;
			_ContentLabel.Text = _message + _resources.GetString("String.TryBuyContent");

			_TrialPeriodLabel = new Label();
			_TrialPeriodLabel.Location = new Point(80,145);
			_TrialPeriodLabel.Size = new Size(380,20);
			_TrialPeriodLabel.BackColor = Color.Transparent;
			_TrialPeriodLabel.Visible = false;
			try {
				_TrialPeriodLabel.Text = String.Format(_resources.GetString("String.TryBuyTrialPeriod"), _TrialPeriod);
			} catch { }

			_ExpiryPeriodLabel = new Label();
			_ExpiryPeriodLabel.Location = new Point(80,165);
			_ExpiryPeriodLabel.Size = new Size(380,20);
			_ExpiryPeriodLabel.BackColor = Color.Transparent;
			_ExpiryPeriodLabel.Visible = false;
			try {
				_ExpiryPeriodLabel.Text = String.Format(_resources.GetString("String.TryBuyExpiryPeriod"), _ExpiryPeriodRemaining);
			} catch { }

			_viewAndManageLink = new LinkLabel();
			_viewAndManageLink.Location = new Point(80,190);
			_viewAndManageLink.Size = new Size(380,20);
			_viewAndManageLink.BackColor = Color.Transparent;
			_viewAndManageLink.Text = _resources.GetString("String.UpdateLink");
			_viewAndManageLink.Click += new System.EventHandler(ViewAndManageLink_Clicked);

			_closeButton = new Button();
			_closeButton.Location = new Point(365,220);
			_closeButton.Size = new Size(80,20);
			_closeButton.Text = "Close";
			_closeButton.Click += new System.EventHandler(CloseButton_Clicked);

			_TryBuyButton = new Button();
			_TryBuyButton.Location = new Point(270,220);
			_TryBuyButton.Size = new Size(80,20);
			_TryBuyButton.Text = "Buy Now";
			_TryBuyButton.Click += new System.EventHandler(BuyNowButton_Clicked);

			this.Controls.Add(_headingImage);
			this.Controls.Add(_headingLabel);
			this.Controls.Add(_ExpiryPeriodLabel);
			this.Controls.Add(_closeButton);
			this.Controls.Add(_TryBuyButton);
			this.Controls.Add(_TrialPeriodLabel);
			this.Controls.Add(_ContentLabel);
			this.ResumeLayout(false);
		}
		#endregion

		private void BuyNowButton_Clicked(object sender, System.EventArgs e)
		{
			LaunchBrowser(_buyURL);
		}

		private void CloseButton_Clicked(object sender, System.EventArgs e)
		{
			// Closed, not disposed: a modal dialog disposed while shown leaves the other windows
			// disabled under Mono.
			Close();
		}

		private void ViewAndManageLink_Clicked(object sender, System.EventArgs e)
		{
			LaunchBrowser(_updateURL);
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{	
			// Fill the background with a white to light blue gradient
			base.OnPaint(e);

			// The brush fades vertically from white at the top to light blue at the bottom of the
			// client area, and is disposed after each paint.
			System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush( ClientRectangle,Color.White,Color.LightBlue,System.Drawing.Drawing2D.LinearGradientMode.Vertical);
			e.Graphics.FillRectangle(lgb, ClientRectangle);
			lgb.Dispose();
			
		}

        protected void LaunchBrowser(string strURL)
        {
            try
            {
				// The default value of this key holds the command line that opens http links, and
				// its quoted executable path is taken out below.
				RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Classes\\http\\shell\\open\\command", false);
                string result = (string)rk.GetValue("");
                string tag = "\"";
                int idx1 = result.IndexOf(tag, 0);
                int idx2 = result.IndexOf(tag, idx1 + 1);
                // With a value of "C:\B\b.exe" %1, idx1 is 0 and idx2 is 11, so path is
                // C:\B\b.exe.
                string path = result.Substring(idx1 + 1, idx2 - idx1 - 1);
                tag = "-";
				// Anything from the first '-' onward is dropped from the path.
				idx2 = path.IndexOf(tag);
                if (-1 != idx2)
                    path = path.Substring(0, idx2);
                Process.Start(path, strURL);
            }
            catch { }  
          
            return;
        }  

		public string Title
		{
			get 
			{
				return _Title;
			}
			set 
			{ 
				_Title = value; 
				this.Text = _Title;
				_headingLabel.Text = _Title;
			}
		}
		public int TrialPeriod
		{
			get 
			{
				return _TrialPeriod;
			}
			set 
			{ 
				_TrialPeriod = value;
				try {
					_TrialPeriodLabel.Text = String.Format(_resources.GetString("String.TryBuyTrialPeriod"), _TrialPeriod);
					// The label is only shown if the resource format string loads and formats
					// without throwing.
					_TrialPeriodLabel.Visible = true;
				} catch { }
			}
		}
		public int ExpiryPeriodRemaining
		{
			get 
			{
				return _ExpiryPeriodRemaining;
			}
			set 
			{ 
				_ExpiryPeriodRemaining = value;
				try {
					_ExpiryPeriodLabel.Text = String.Format(_resources.GetString("String.TryBuyExpiryPeriod"), _ExpiryPeriodRemaining);
					_ExpiryPeriodLabel.Visible = true;
				} catch { }
			}
		}
		public string BuyURL
		{
			get 
			{
				return _buyURL;
			}
			set 
			{ 
				_buyURL = value; 
			}
		}
		public string UpdateURL
		{
			get 
			{
				return _updateURL;
			}
			set 
			{ 
				_updateURL = value; 
			}
		}
		public string Message
		{
			get 
			{
				return _message;
			}
			set 
			{ 
				_message = value; 
				// The caller's message goes before the fixed resource text, so a null message
				// leaves only the resource text.
				_ContentLabel.Text = _message + _resources.GetString("String.TryBuyContent");
			}
		}
	}
}
