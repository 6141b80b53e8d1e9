/*
 * Builds a dialog-style page: a title band along the top holds OK, Cancel and Help buttons, and
 * the inner panel holds a top strip with a description label, a header image and an optional
 * separator line. MyInitialization creates and places every child control, so the button, image
 * and description properties only work after the constructor has run. They read and write the
 * child controls directly and keep no state of their own. Button clicks are forwarded through the
 * three public events, and the title band and separator are painted by OnPaint and
 * OnTopPanelPaint.
 */
using System;
using System.Data;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Summary description for AppPage.
	/// </summary>
	public class AppPageDialogPanel : PanelBase
	{
		private System.ComponentModel.Container components = null;

		protected UuiApp _parentApp;
		/// <summary>
		/// Read by OnTopPanelPaint on each paint of the top strip; when false, the separator line
		/// is left out.
		/// </summary>
		protected bool _drawTopPanelSeparator = true;


		#region  Top panel & control section

		/// <summary>
		/// Docked to the top of the inner panel, with the description label filling it and the
		/// header image stacked above it.
		/// </summary>
		protected Panel _topPanel;
		protected Label _descriptionLabel;		
		protected PictureBox _headerImageBox;

		#endregion

		#region  Bottom panel and control section

		protected Button _okButton;
		protected Button _cancelButton;
		protected Button _helpButton;

		#endregion

		#region  Events

		public event EventHandler OkButtonClicked;
		public event EventHandler CancelButtonClicked;
		public event EventHandler HelpButtonClicked;

		#endregion

		public UuiApp ParentApp
		{
			get{return _parentApp;}
			set{}
		}

		/// <summary>
		/// The button properties below pass straight through to the Button instances, which exist
		/// from the constructor onward.
		/// </summary>
		public string OkButtonText
		{
			get{return this._okButton.Text;}
			set{this._okButton.Text = value;}
		}
		
		public bool OkButtonEnabled
		{
			get{return this._okButton.Enabled;}
			set{this._okButton.Enabled = value;}
		}

		public bool CancelButtonEnabled
		{
			get{return this._cancelButton.Enabled;}
			set{this._cancelButton.Enabled = value;}
		}

		public bool HelpButtonEnabled
		{
			get{return this._helpButton.Enabled;}
			set{this._helpButton.Enabled = value;}
		}

		public bool CancelButtonVisible
		{
			get{return this._cancelButton.Visible;}
			set{this._cancelButton.Visible = value;}
		}

		public string CancelButtonText
		{
			get{return this._cancelButton.Text;}
			set{this._cancelButton.Text = value;}
		}


		public bool OkButtonVisible
		{
			get{return this._okButton.Visible;}
			set{this._okButton.Visible = value;}
		}

		public bool HelpButtonVisible
		{
			get{return this._helpButton.Visible;}
			set{this._helpButton.Visible = value;}
		}

		public bool DrawTopPanelSeparator
		{
			get{return this._drawTopPanelSeparator;}
			set{this._drawTopPanelSeparator = value;}
		}



		public Image HeaderImage
		{
			get{return this._headerImageBox.Image;}
			set{this._headerImageBox.Image = value;}
		}

		public string DescriptionText
		{
			get{return this._descriptionLabel.Text;}
			set{this._descriptionLabel.Text = value;}
		}

		public AppPageDialogPanel()
		{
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

		/// <summary>
		/// Buttons are centred vertically in the title band. For example, a title height of 40 and
		/// a button height of 24 give top = (40 - 24) / 2 = 8.
		/// </summary>
		private void MyInitialization()
		{
			//Observe the following code for the placment of _okButton, 
			//_cancelButton and _helpButton. These controls are written,
			//irregular to other controls.

			//Set button' Top to place it in the center of panel
			int top = (UIManager.Measurement.AppPageDialogTitleHeight - 
				UIManager.Measurement.ButtonDefaultHeight) / 2;
			
			//For placing the buttons in correct position				
			this._cancelButton = new Button();
			this._helpButton = new Button();
			this._okButton = new Button();

			this._topPanel = new Panel();
			this._descriptionLabel = new Label();
			this._headerImageBox = new PictureBox();
			// Layout is suspended while the children are created and added, and resumed at the end
			// of this method, so it runs once rather than after each change.
			this.SuspendLayout();			
			
			//Set the picture box properties
			this._headerImageBox.Location = 
				new Point(UIManager.Measurement.WorkAreaPaddingLeft, 
					UIManager.Measurement.AppPageTopPanelPaddingTop);
			this._headerImageBox.Size =
				new Size(UIManager.Measurement.AppPageHeaderImageWidth,
					UIManager.Measurement.AppPageHeaderImageHeight);


			// _helpButton
			this._helpButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this._helpButton.FlatStyle = FlatStyle.System;
			// Help is the rightmost button, with its right edge ButtonShortGapWidth in from the
			// panel's edge. Positions are computed from the Width at construction, and the
			// Top|Right anchor then keeps that distance when the panel is resized.
			this._helpButton.Location = new Point(this.Width - 
				UIManager.Measurement.ButtonDefaultWidth - 
				UIManager.Measurement.ButtonShortGapWidth, top);
			this._helpButton.Size = new Size(UIManager.Measurement.ButtonDefaultWidth, 
				UIManager.Measurement.ButtonDefaultHeight);
			this._helpButton.Text = LocalizableResources.GetString("string.Help.ButtonText");
			this._helpButton.Click += new EventHandler(this.helpButton_Click);

			// _cancelButton
			this._cancelButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this._cancelButton.FlatStyle = FlatStyle.System;
			// Cancel's right edge sits Width - ButtonDefaultWidth - ButtonLongGapWidth -
			// ButtonShortGapWidth, which leaves a gap of ButtonLongGapWidth before Help.
			this._cancelButton.Location = new Point(this.Width - 
								UIManager.Measurement.ButtonDefaultWidth * 2 -
								UIManager.Measurement.ButtonLongGapWidth -
								UIManager.Measurement.ButtonShortGapWidth,
								top);
			this._cancelButton.Size = new Size(UIManager.Measurement.ButtonDefaultWidth,
										UIManager.Measurement.ButtonDefaultHeight);		
			this._cancelButton.Text = LocalizableResources.GetString("string.Cancel.ButtonText");
			this._cancelButton.Click += new EventHandler(this.cancelButton_Click);

			// _okButton
			this._okButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this._okButton.FlatStyle = FlatStyle.System;
			// OK's right edge sits ButtonShortGapWidth left of Cancel's left edge, so from left to
			// right the row is OK, short gap, Cancel, long gap, Help, short margin.
			this._okButton.Location = new Point(this.Width - 
								UIManager.Measurement.ButtonDefaultWidth * 3 -
								UIManager.Measurement.ButtonLongGapWidth -
								UIManager.Measurement.ButtonShortGapWidth * 2, top);
			this._okButton.Size = new Size(UIManager.Measurement.ButtonDefaultWidth,
				UIManager.Measurement.ButtonDefaultHeight);
			this._okButton.Text = LocalizableResources.GetString("string.Ok.ButtonText");
			this._okButton.Click += new EventHandler(this.okButton_Click);

			// _topPanel
			this._topPanel.Controls.Add(this._descriptionLabel);	
			this._topPanel.Dock = DockStyle.Top;
			// The padding insets the docked description label from the top and left of the strip.
			this._topPanel.DockPadding.Top = UIManager.Measurement.AppPageTopPanelPaddingTop;
			this._topPanel.DockPadding.Left = UIManager.Measurement.AppPageTopPanelPaddingLeft;
			this._topPanel.Height = UIManager.Measurement.AppPageTopPanelHeight;
			this._topPanel.Paint += new PaintEventHandler(this.OnTopPanelPaint);
			
			// _descriptionLabel
			this._descriptionLabel.Dock = DockStyle.Fill;

			// AppPageDialogPanel
			this.AllowPanelResize = false;
			this.BackColor = System.Drawing.Color.Transparent;
			// The buttons go on the panel itself rather than the inner panel, so they sit over the
			// title band that OnPaint draws.
			this.Controls.Add(this._helpButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._okButton);
			this.Dock = DockStyle.Fill;
			this.InnerPanel.BackColor = System.Drawing.Color.Transparent;
			this.InnerPanel.Controls.Add(this._topPanel);
			this.PanelBackColor = System.Drawing.Color.Transparent;
			this.InnerPanel.Controls.Add(this._headerImageBox);
            // Added after the top strip and brought to the front, the image is drawn over the
            // strip at its fixed location instead of being hidden behind it.
            this._headerImageBox.BringToFront();
			this.ShowResizeImage = false;
			this.TitleHeight = UIManager.Measurement.AppPageDialogTitleHeight;
			this.TitleNorgeVisible = false;
			
			this.ResumeLayout();			
		}

		/// <summary>
		/// Draws only the title background, with no title text, across the full width and
		/// TitleHeight.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{	
			Graphics g = e.Graphics;

			#region  Draw Title
			Rectangle rect = new Rectangle(0, 0, Width, TitleHeight);

			UIManager.DrawBackground(this,
				g,
				UIManager.PartType.AppPageDialogTitle,
				UIManager.StateType.None,
				rect);
			#endregion
		}


		/// <summary>
		/// The three click handlers pass on the clicking button as sender; with no subscribers, a
		/// click does nothing further.
		/// </summary>
		private void helpButton_Click(object sender, EventArgs e)
		{
			if(this.HelpButtonClicked != null)
				this.HelpButtonClicked(sender, e);
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			if(this.CancelButtonClicked != null)
				this.CancelButtonClicked(sender, e);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if(this.OkButtonClicked != null)
				this.OkButtonClicked(sender, e);	
		}

		/// <summary>
		/// The line is drawn one pixel above the strip's Bottom, from x = 0 to its Right, in the
		/// grid header line colour.
		/// </summary>
		private void OnTopPanelPaint(object sender, 
			PaintEventArgs e)
		{
			if(this._drawTopPanelSeparator)
			{
				// Use grid header color
				e.Graphics.DrawLine(new Pen(UIManager.Color.GridHeaderLine),
					0,
					this._topPanel.Bottom - 1,
					this._topPanel.Right,
					this._topPanel.Bottom - 1);
			}
		}
	}
}
