/*
 * A fixed tool window with a bold title strip, a fill panel that callers put a grid into through
 * GridPanel, and a bottom strip holding OK and Cancel. The buttons close nothing themselves: each
 * click is only forwarded to its event, so subscribers decide what OK and Cancel do. Cancel stays
 * hidden until IsEditable is set true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
	/// Pop-up window of the licence grids: a title, a panel the child grid is put into, and
	/// OK / Cancel buttons reported through events (Cancel only when the grid is editable).
	/// </summary>
	public class ChildGridForm : System.Windows.Forms.Form
	{
		private Label _titleLabel;
		private Panel _gridPanel;
		private Panel _buttonPanel;
		private Button _okButton;
		private Button _cancelButton;
		private bool _isEditable = false;

		public event EventHandler ChildGridOkButtonClicked;
		public event EventHandler ChildGridCancelButtonClicked;

		public ChildGridForm()
		{
			this._titleLabel = new Label();
			this._gridPanel = new Panel();
			this._buttonPanel = new Panel();
			this._okButton = new Button();
			this._cancelButton = new Button();

			this._titleLabel.Dock = DockStyle.Top;
			this._titleLabel.Height = 22;
			this._titleLabel.TextAlign = ContentAlignment.MiddleLeft;
			this._titleLabel.Font = new Font(this.Font, FontStyle.Bold);

			this._gridPanel.Dock = DockStyle.Fill;

			this._buttonPanel.Dock = DockStyle.Bottom;
			this._buttonPanel.Height = 32;
			this._okButton.Text = "OK";
			this._okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			// The buttons are placed from the panel's initial width and anchored right, so they
			// keep their distance from the right edge as the form resizes, with Cancel 85 pixels
			// right of OK.
			this._okButton.Location = new Point(this._buttonPanel.Width - 170, 4);
			this._okButton.Click += new EventHandler(OnOkButtonClick);
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this._cancelButton.Location = new Point(this._buttonPanel.Width - 85, 4);
			this._cancelButton.Click += new EventHandler(OnCancelButtonClick);
			this._cancelButton.Visible = false;
			this._buttonPanel.Controls.Add(this._okButton);
			this._buttonPanel.Controls.Add(this._cancelButton);

			// The last-added control docks first, so the title takes the top and the button strip
			// the bottom before the grid panel fills what is left.
			this.Controls.Add(this._gridPanel);
			this.Controls.Add(this._buttonPanel);
			this.Controls.Add(this._titleLabel);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;
			// Enter clicks OK, which only raises ChildGridOkButtonClicked and does not close the
			// form.
			this.AcceptButton = this._okButton;
		}

		public Panel GridPanel
		{
			get { return this._gridPanel; }
		}

		public string Title
		{
			get { return this._titleLabel.Text; }
			set
			{
				this._titleLabel.Text = value;
				// The caption bar and the title strip always show the same text.
				this.Text = value;
			}
		}

		public bool IsEditable
		{
			get { return this._isEditable; }
			set
			{
				this._isEditable = value;
				this._cancelButton.Visible = value;
			}
		}

		private void OnOkButtonClick(object sender, EventArgs e)
		{
			if (ChildGridOkButtonClicked != null)
			{
				ChildGridOkButtonClicked(this, e);
			}
		}

		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			if (ChildGridCancelButtonClicked != null)
			{
				ChildGridCancelButtonClicked(this, e);
			}
		}
	}
}
