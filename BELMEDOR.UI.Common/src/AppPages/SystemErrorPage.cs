/*
 * Shows an error message on a dialog panel with a critical header image and with the OK and Cancel
 * buttons hidden. MessageText reads and writes the message label directly, and
 * UuiApp.ShowSystemError fills it from a resource string.
 */
using System.Drawing;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.AppPages
{
	/// <summary>
	/// Summary description for SystemErrorPage.
	/// </summary>
	public class SystemErrorPage : UuiAppPage
	{
		protected AppPageDialogPanel _pageDialogPanel;
		protected Label _messageLabel;

		public string MessageText
		{
			get
			{
				return _messageLabel.Text;
			}
			set
			{
				_messageLabel.Text = value;
			}
		}

		public SystemErrorPage()
		{
			MyInitialization();
		}

		private void MyInitialization()
		{
			this._pageDialogPanel = new AppPageDialogPanel();
			this._messageLabel = new System.Windows.Forms.Label();
			this._pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// _messageLabel
			//
			this._messageLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			// The label starts below the panel's top area, offset by the work-area padding, and
			// its four-sided anchor lets it stretch with the panel.
			this._messageLabel.Location = new System.Drawing.Point(UIManager.Measurement.WorkAreaPaddingLeft, UIManager.Measurement.WorkAreaPaddingTop + UIManager.Measurement.AppPageTopPanelHeight);
			// Size comes from the panel's size at this moment, minus padding on both sides: with a
			// left padding of 10 and a panel 400 wide, the label is 380 wide.
			this._messageLabel.Size = new System.Drawing.Size(this._pageDialogPanel.Width - UIManager.Measurement.WorkAreaPaddingLeft * 2, this._pageDialogPanel.Height - UIManager.Measurement.WorkAreaPaddingTop * 2);
			//
			// _pageDialogPanel
			//
			this._pageDialogPanel.CancelButtonVisible = false;
			this._pageDialogPanel.OkButtonVisible = false;
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.SystemError.DescriptionText");
			this._pageDialogPanel.InnerPanel.Controls.Add(this._messageLabel);
			this._pageDialogPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.Critical");
			this._messageLabel.BringToFront();
			//
			// SystemErrorPage
			//
			this.InnerPanel.Controls.Add(this._pageDialogPanel);
			this.TitleText = LocalizableResources.GetString("string.SystemError");
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
