using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.UuiShell
{
	public class AboutMessage : Form
	{
		protected PictureBox _headingImage;
		protected Label _headingLabel;
		protected Label _VersionLabel;
		protected Label _ContentLabel;
		
		protected Label _ExecutiveWebLabel;
		protected LinkLabel _ExecutiveWebLink;
		
		protected Label _SiteKeeperWebLabel;
		protected LinkLabel _SiteKeeperWebLink;
		
		protected Button _closeButton;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Address opened by the second link label; it is set in the constructor and only read by
		/// SiteKeeperWebLink_Clicked.
		/// </summary>
		private string _urlSiteKeeper;
		private string _urlExecutive;
		/// <summary>
		/// Backs the Version property; it is still null when MyInitialize copies it into the
		/// version label, so that label stays empty until Version is set.
		/// </summary>
		private string _version;

		public AboutMessage()
		{
			InitializeComponent();
			MyInitialize();

			// The addresses are assigned after the controls exist, which is enough because the
			// click handlers read them only when a link is clicked.
			_urlExecutive = "http://www.vendor.example";
			_urlSiteKeeper = "http://www.vendor.example/sitekeeper.asp";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutMessage));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 222);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "AboutMessage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About Sitekeeper";

		}
		#endregion

		private void MyInitialize()
		{
			// Layout is suspended while the nine controls are created and added, then resumed
			// without a forced layout pass, since every control has a fixed location and size.
			SuspendLayout ();
			// Frame
			this.FormBorderStyle = FormBorderStyle.Fixed3D;
			
			_headingImage = new PictureBox();
			this._headingImage.Location = new Point (20, 20);
			this._headingImage.Size = new Size (60, 60);
			this._headingImage.BackColor = Color.Transparent;	
			this._headingImage.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._headingImage.Image = (System.Drawing.Image)LocalizableResources.GetObject  ("Image.AboutDialog");

			_headingLabel = new Label();
			this._headingLabel.Location = new Point (80, 20);
			this._headingLabel.Size = new Size (350, 25);
			this._headingLabel.Font = new Font ("Arial Black", 11);
			this._headingLabel.BackColor = Color.Transparent;
			this._headingLabel.Text  = LocalizableResources.GetString ("String.AboutTitle");

			_VersionLabel = new Label();
			this._VersionLabel.Location = new Point (80, 40);
			this._VersionLabel.Size = new Size (350, 20);
			this._VersionLabel.BackColor = Color.Transparent;
			this._VersionLabel.Text  = _version;
			
			_ContentLabel = new Label();
			this._ContentLabel.Location = new Point (80, 60);
			this._ContentLabel.Size = new Size (350, 40);
			this._ContentLabel.BackColor = Color.Transparent;	
			this._ContentLabel.Text  = LocalizableResources.GetString ("String.AboutMessageCopyright");

			_ExecutiveWebLabel = new Label();
			this._ExecutiveWebLabel.Location = new Point (80, 113);
			this._ExecutiveWebLabel.Size = new Size (350, 20);
			this._ExecutiveWebLabel.BackColor = Color.Transparent;	
			this._ExecutiveWebLabel.Text  = LocalizableResources.GetString ("String.ExecutiveWebLabel");

			_ExecutiveWebLink = new LinkLabel();
			this._ExecutiveWebLink.Location = new Point (80, 131);
			this._ExecutiveWebLink.Size = new Size (350, 20);
			this._ExecutiveWebLink.BackColor = Color.Transparent;	
			this._ExecutiveWebLink.Text  = LocalizableResources.GetString ("String.ExecutiveWebLink");
			// The handler is attached to Click, so it runs for a click anywhere on the label.
			this._ExecutiveWebLink.Click  += new EventHandler (this.ExecutiveWebLink_Clicked);
			
			_SiteKeeperWebLabel = new Label();
			this._SiteKeeperWebLabel.Location = new Point (80, 149);
			this._SiteKeeperWebLabel.Size = new Size (350, 20);
			this._SiteKeeperWebLabel.BackColor = Color.Transparent;	
			this._SiteKeeperWebLabel.Text  = LocalizableResources.GetString ("String.SiteKeeperWebLabel");

			_SiteKeeperWebLink = new LinkLabel();
			this._SiteKeeperWebLink.Location = new Point (80, 167);
			this._SiteKeeperWebLink.Size = new Size (350, 20);
			this._SiteKeeperWebLink.BackColor = Color.Transparent;	
			this._SiteKeeperWebLink.Text  = LocalizableResources.GetString ("String.SiteKeeperWebLink");
			this._SiteKeeperWebLink.Click  += new EventHandler (this.SiteKeeperWebLink_Clicked);

			_closeButton = new Button();
			this._closeButton.Location = new Point (300, 197);
			this._closeButton.Size = new Size (80, 20);
			this._closeButton.Text = "Close";						
			this._closeButton.FlatStyle = FlatStyle.System;
			this._closeButton.Click  += new EventHandler (this.CloseButton_Clicked);

			this.Controls.Add (this._headingImage);
			this.Controls.Add (this._VersionLabel);
			this.Controls.Add (this._headingLabel);
			this.Controls.Add (this._ContentLabel);
			this.Controls.Add (this._ExecutiveWebLabel);
			this.Controls.Add (this._ExecutiveWebLink);
			this.Controls.Add (this._SiteKeeperWebLabel);
			this.Controls.Add (this._SiteKeeperWebLink);
			this.Controls.Add (this._closeButton);

			ResumeLayout (false);
		}

		/// <summary>
		/// Company web address
		/// </summary>
		private void ExecutiveWebLink_Clicked(object sender, System.EventArgs e)
		{
			this.LaunchBrowser(_urlExecutive);
		}

		/// <summary>
		/// Product web address
		/// </summary>
		private void SiteKeeperWebLink_Clicked(object sender, System.EventArgs e)
		{
			this.LaunchBrowser(_urlSiteKeeper);
		}

		/// <summary>
		/// Handles Close Button click.
		/// </summary>
		private void CloseButton_Clicked(object sender, System.EventArgs e)
		{
			// Close ends ShowDialog and enables the console again.
			this.Close  ();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// The upper rectangle covers all but the bottom 30 pixels and the lower one is that
			// 30-pixel strip; with the 432x222 client area the upper part spans 0 to 192
			// vertically and the lower part 192 to 222.
			Rectangle upperRect = new Rectangle (this.ClientRectangle.Top, this.ClientRectangle.Left, this.ClientRectangle.Width, this.ClientRectangle.Height - 30);
			Rectangle lowerRect = new Rectangle (this.ClientRectangle.Left, this.ClientRectangle.Bottom - 30, this.ClientRectangle.Width, 30);
			UIManager.DrawBackground (this, e.Graphics, UIManager.PartType.ControlInnerBackground, UIManager.StateType.Normal, upperRect);
			UIManager.DrawBackground (this, e.Graphics, UIManager.PartType.ControlBottomBackground, UIManager.StateType.Normal, lowerRect);
		}

		/// <summary>
		/// Reads from the registry in order to search for the path of the internet browser, then
		/// it starts this browser with the given arguments (strUrl).
		/// </summary>
		private void LaunchBrowser (string strUrl)
		{
			// Any failure is swallowed, so a click then does nothing: a missing registry key (rk
			// is null), a value without two double quotes (a negative Substring length) or a
			// failed process start.
			try
			{
				// Open the browscer registry sub key
				RegistryKey rk = Registry.LocalMachine.OpenSubKey ("SOFTWARE\\Classes\\http\\shell\\open\\command", false);

				// Retrieve the default value (which is the String we want to parse and to remove -[config])
				String sValue = (string)rk.GetValue ("");

				String str = "\"";
				// The executable path is the text between the first two double quotes: for a value
				// of the form "P" %1, start is 0, end is the index of the closing quote and sPath
				// is P, of length end-start-1.
				int start = sValue.IndexOf (str,0);
				int end = sValue.IndexOf (str, start+1);
				String sPath = sValue.Substring (start+1, end-start-1);

				// In case of using Netscape: delete the arguments.
				str = "-";
				// Everything from the first '-' in the extracted path onward is cut off; when
				// there is none, IndexOf returns -1 and the path is kept whole.
				end = sPath.IndexOf (str);
				if (-1 != end)
					sPath = sPath.Substring (0, end);

				// Start the corresponding browser with the given arguments. 
				System.Diagnostics.Process.Start ( sPath, strUrl);
			}
			catch 
			{
				// Nothing bad happens.
			}
		}
	
		/// <summary>
		/// Setting Version also updates the label at once, so it can be set after construction and
		/// before the dialog is shown.
		/// </summary>
		public string Version 
		{
			get
			{
				return _version;
			}
			set
			{
				_version = value;
				this._VersionLabel.Text  = _version;
			}
		}
	}
}
