// Stand-in for AxSHDocVw.AxWebBrowser, the ActiveX wrapper of Internet Explorer's WebBrowser
// control (Windows only). It holds no browser engine: it shows the address it was sent to.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : Control, ISupportInitialize
	{
		private AxHost.State _ocxState;
		private Label _addressLabel;

		public AxWebBrowser()
		{
			_addressLabel = new Label();
			_addressLabel.Dock = DockStyle.Fill;
			_addressLabel.TextAlign = ContentAlignment.TopLeft;
			_addressLabel.BackColor = Color.White;
			Controls.Add(_addressLabel);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>The persisted ActiveX state from the designer resources; kept, not used.</summary>
		public AxHost.State OcxState
		{
			get { return _ocxState; }
			set { _ocxState = value; }
		}

		/// <summary>The address last navigated to.</summary>
		public string LocationURL
		{
			get { return _addressLabel.Text; }
		}

		public void Navigate(string URL, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
		{
			_addressLabel.Text = URL;
		}
	}
}
