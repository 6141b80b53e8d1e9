/*
 * Hosts a web browser ActiveX control that fills the whole user control, and Browse navigates it
 * to a given URL. The browser's initial state is restored from this class's embedded resources
 * during the designer setup.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents {
	// ***
	// *** CheckForUpdatesControl Class
	// ***

	public class CheckForUpdatesControl : UserControl {
		protected AxSHDocVw.AxWebBrowser _webBrowser;
		private System.ComponentModel.Container components = null;

		public CheckForUpdatesControl() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CheckForUpdatesControl));
			this._webBrowser = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this._webBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// _webBrowser
			// 
			this._webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this._webBrowser.Enabled = true;
			this._webBrowser.Location = new System.Drawing.Point(0, 0);
			this._webBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_webBrowser.OcxState")));
			this._webBrowser.Size = new System.Drawing.Size(1104, 752);
			this._webBrowser.TabIndex = 0;
			// 
			// CheckForUpdatesControl
			// 
			this.Controls.Add(this._webBrowser);
			this.Name = "CheckForUpdatesControl";
			this.Size = new System.Drawing.Size(1104, 752);
			((System.ComponentModel.ISupportInitialize)(this._webBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void Browse(string url) {

			// Missing.Value stands in for each optional COM argument of Navigate (flags, target
			// frame, post data, headers), so the browser uses its defaults for all of them.
			object flag = Missing.Value;
			_webBrowser.Navigate(url, ref flag, ref flag, ref flag, ref flag);
		} // method - Browse
	} // class - CheckForUpdatesControl
} // namespace - BELMEDOR.UI.Common.Controls.AppPageComponents
