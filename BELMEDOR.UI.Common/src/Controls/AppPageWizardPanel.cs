/*
 * Builds a wizard frame on PanelBase. A title strip holds the Back, Next, Action, Cancel and Help
 * buttons, and an inner area shows a header image, a header label and a description label above an
 * optional separator line. The constructor sets control styles, creates the designer container,
 * then builds and lays out every child in MyInitialization, so the pass-through properties work
 * once construction ends. Button clicks are not handled here; each is raised again as a public
 * event for the hosting page to handle. Painting is split between OnPaint, which draws the title
 * background, and the top panel's Paint handler, which draws the separator.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	public class AppPageWizardPanel : PanelBase
	{
		protected UuiApp _parentApp;
		protected Panel _topPanel;
		protected Label _headerLabel;
		protected Label _descriptionLabel;
		protected PictureBox _headerImageBox; 

		protected Button _backButton;
		protected Button _nextButton;
		protected Button _actionButton;
		protected Button _cancelButton;
		protected Button _helpButton;
		
		/// <summary>
		/// OnTopPanelPaint reads this on each paint; setting it does not invalidate anything, so a
		/// change shows only at the top panel's next repaint.
		/// </summary>
		protected bool _drawTopPanelSeparator = true;

		public event EventHandler	BackButtonClicked;
		public event EventHandler	NextButtonClicked;
		public event EventHandler	ActionButtonClicked;
		public event EventHandler	CancelButtonClicked;
		public event EventHandler	HelpButtonClicked;

		public UuiApp ParentApp
		{
			get {return _parentApp;}
			set {}
		}

		/// <summary>
		/// Unlike the other four buttons, the action button gets no default text in
		/// MyInitialization, so the host must set its caption here.
		/// </summary>
		public string ActionButtonText
		{
			get { return _actionButton.Text;}
			set { _actionButton.Text = value;}
		}

		public bool ActionButtonEnabled
		{
			get { return _actionButton.Enabled;}
			set { _actionButton.Enabled = value;}
		}

		public bool BackButtonEnabled
		{
			get{ return _backButton.Enabled;}
			set{ _backButton.Enabled = value;}
		}

		public bool CancelButtonEnabled
		{
			get { return _cancelButton.Enabled;}
			set { _cancelButton.Enabled = value;}
		}

		public bool HelpButtonEnabled
		{
			get { return _helpButton.Enabled;}
			set { _helpButton.Enabled = value;}
		}

		public bool NextButtonEnabled
		{
			get { return _nextButton.Enabled;}
			set { _nextButton.Enabled = value;}
		}

		public bool ActionButtonVisible
		{
			get { return _actionButton.Visible;}
			set { _actionButton.Visible = value;}
		}

		public bool BackButtonVisible
		{
			get{ return _backButton.Visible;}
			set{ _backButton.Visible = value;}
		}

		public bool CancelButtonVisible
		{
			get { return _cancelButton.Visible;}
			set { _cancelButton.Visible = value;}
		}

		public bool HelpButtonVisible
		{
			get { return _helpButton.Visible;}
			set { _helpButton.Visible = value;}
		}

		public bool NextButtonVisible
		{
			get { return _nextButton.Visible;}
			set { _nextButton.Visible = value;}
		}

		public string HeaderText
		{
			get{ return _headerLabel.Text;}
			set{ _headerLabel.Text = value;}
		}

		public bool HeaderTextVisible
		{
			get { return _headerLabel.Visible;}
			set { _headerLabel.Visible = value;}
		}

		/// <summary>
		/// The picture box has a fixed size and the default SizeMode, so a larger image is clipped,
		/// not scaled.
		/// </summary>
		public Image HeaderImage
		{
			get { return _headerImageBox.Image;}
			set { _headerImageBox.Image = value;}
		}

		public string DescriptionText
		{
            get { return _descriptionLabel.Text; }
            set { _descriptionLabel.Text = value; }
		}

		public bool DrawTopPanelSeparator
		{
			get { return _drawTopPanelSeparator;}
			set { _drawTopPanelSeparator = value;}
		}
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public AppPageWizardPanel()
		{
			// WinForms rejects a transparent BackColor unless SupportsTransparentBackColor is set,
			// so this must run before MyInitialization sets Color.Transparent; ResizeRedraw
			// repaints the whole control on resize so the title background spans the new width.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			 
			// Creates the components container that Dispose releases, before the custom children
			// are built.
			InitializeComponent();

			MyInitialization();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Children added to the Controls collections are disposed by base.Dispose, so only the
			// designer container is released here.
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
			this.components = new System.ComponentModel.Container();

		}
		#endregion
	
		private void MyInitialization()
		{
			// Vertical offset that centers a default-height button in the title strip; integer
			// division floors, e.g. a 30-pixel title and a 23-pixel button give 3.
			int buttonBottomPadding = (UIManager.Measurement.AppPageWizardTitleHeight - UIManager.Measurement.ButtonDefaultHeight)/2; 

			//
			// Initialize the custom controls.
			//
			_backButton = new Button();
			_nextButton = new Button();
			_cancelButton = new Button();
			_helpButton = new Button();
			_actionButton = new Button();

			_topPanel = new Panel();
			_headerLabel = new Label();
			_descriptionLabel = new Label();
			_headerImageBox = new PictureBox();

			// Layout stays suspended while children are sized, docked and added, then runs once at
			// ResumeLayout.
			this.SuspendLayout();

			//
			// Set the custom controls tab indices.
			//
			_backButton.TabIndex = 0;
			_nextButton.TabIndex = 1;
			_actionButton.TabIndex = 2;
			_cancelButton.TabIndex = 3;
			_helpButton.TabIndex = 4;
			_topPanel.TabStop = false;
			InnerPanel.TabStop = false;

			//
			// Set the properties of the custom controls.
			//
			_headerImageBox.Location = new Point(UIManager.Measurement.WorkAreaPaddingLeft, 
				UIManager.Measurement.AppPageTopPanelPaddingTop);
			_headerImageBox.Size = new Size(UIManager.Measurement.AppPageHeaderImageWidth, 
				UIManager.Measurement.AppPageHeaderImageHeight);

			// Buttons are placed right to left from the width at construction time and anchored
			// right, so they keep that distance from the right edge after Dock Fill resizes the
			// panel. Help sits ButtonShortGapWidth from the edge, and Cancel's offset uses
			// ButtonLongGapWidth, which leaves a gap of long minus short between Cancel and Help.
			_helpButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			_helpButton.FlatStyle = FlatStyle.System;
			_helpButton.Location = new Point(this.Width - UIManager.Measurement.ButtonDefaultWidth - UIManager.Measurement.ButtonShortGapWidth, 
				buttonBottomPadding);
			_helpButton.Size = new Size(UIManager.Measurement.ButtonDefaultWidth, UIManager.Measurement.ButtonDefaultHeight);
			_helpButton.Text = LocalizableResources.GetString("string.Help.ButtonText");
			_helpButton.Click +=new EventHandler(helpButton_Click);

			_cancelButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			_cancelButton.FlatStyle = FlatStyle.System;
			_cancelButton.Location = new Point(this.Width - UIManager.Measurement.ButtonDefaultWidth*2 - UIManager.Measurement.ButtonLongGapWidth, 
				buttonBottomPadding);
			_cancelButton.Size = new Size(UIManager.Measurement.ButtonDefaultWidth, UIManager.Measurement.ButtonDefaultHeight);
			_cancelButton.Text = LocalizableResources.GetString("string.Cancel.ButtonText");
			_cancelButton.Click +=new EventHandler(cancelButton_Click);

			_actionButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			_actionButton.FlatStyle = FlatStyle.System;
			// Action is ButtonDefaultWidthLong wide and sits one long gap left of Cancel.
			_actionButton.Location = new Point(this.Width - UIManager.Measurement.ButtonDefaultWidth*2 - UIManager.Measurement.ButtonDefaultWidthLong - UIManager.Measurement.ButtonLongGapWidth*2, 
				buttonBottomPadding);
			_actionButton.Size = new Size(UIManager.Measurement.ButtonDefaultWidthLong, UIManager.Measurement.ButtonDefaultHeight);
			_actionButton.Click +=new EventHandler(actionButton_Click);

			_nextButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			_nextButton.FlatStyle = FlatStyle.System;
			// Next sits one long gap left of Action.
			_nextButton.Location = new Point(this.Width - UIManager.Measurement.ButtonDefaultWidth*3 - UIManager.Measurement.ButtonDefaultWidthLong - UIManager.Measurement.ButtonLongGapWidth*3,
				buttonBottomPadding);
			_nextButton.Size = new Size(UIManager.Measurement.ButtonDefaultWidth, UIManager.Measurement.ButtonDefaultHeight);
			_nextButton.Text = LocalizableResources.GetString("string.Next.ButtonText");
			_nextButton.Click +=new EventHandler(nextButton_Click);

			_backButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			_backButton.FlatStyle = FlatStyle.System;
			// Back sits only one short gap left of Next, so the two navigation buttons form a
			// pair.
			_backButton.Location = new Point(this.Width - UIManager.Measurement.ButtonDefaultWidth*4 - UIManager.Measurement.ButtonDefaultWidthLong - UIManager.Measurement.ButtonLongGapWidth*3 - UIManager.Measurement.ButtonShortGapWidth, 
				buttonBottomPadding);
			_backButton.Size = new Size(UIManager.Measurement.ButtonDefaultWidth, UIManager.Measurement.ButtonDefaultHeight);
			_backButton.Text = LocalizableResources.GetString("string.Back.ButtonText");
			_backButton.Click +=new EventHandler(backButton_Click);

			// Description is added before the header, so it docks last and its Fill takes the
			// space left below the Top-docked header.
			_topPanel.Controls.Add(_descriptionLabel);
			_topPanel.Controls.Add(_headerLabel);
			_topPanel.Dock = DockStyle.Top;
			_topPanel.DockPadding.Top = UIManager.Measurement.AppPageTopPanelPaddingTop;
			_topPanel.DockPadding.Left = UIManager.Measurement.AppPageTopPanelPaddingLeft;
			_topPanel.Height = UIManager.Measurement.AppPageTopPanelHeight;
			_topPanel.Paint +=new PaintEventHandler(OnTopPanelPaint);

			_headerLabel.Dock = DockStyle.Top;
			_headerLabel.Font = UIManager.Font.AppPageHeader;
			// The header's height follows its font, 3 pixels taller than the font's line height.
			_headerLabel.Height = UIManager.Font.AppPageHeader.Height+3;

            _descriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
		
			this.AllowPanelResize = false;	
			this.BackColor = Color.Transparent;
			// Buttons go directly on this control, inside the title strip that OnPaint fills; the
			// header content goes into InnerPanel instead.
			this.Controls.Add(_helpButton);
			this.Controls.Add(_cancelButton);
			this.Controls.Add(_actionButton);
			this.Controls.Add(_nextButton);
			this.Controls.Add(_backButton);
  
			this.Dock = DockStyle.Fill;
			InnerPanel.BackColor = Color.Transparent;
			// Adding the image box first puts it in front of the docked top panel it overlaps.
			InnerPanel.Controls.Add(_headerImageBox);
			InnerPanel.Controls.Add(_topPanel);
			this.PanelBackColor = Color.Transparent;
			this.ShowResizeImage = false;
			// Sets the strip height that OnPaint fills and that the button centering above
			// assumes.
			this.TitleHeight = UIManager.Measurement.AppPageWizardTitleHeight;
			this.TitleNorgeVisible = false;


			this.ResumeLayout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics drawingContext = e.Graphics;
			// Only the title strip is painted: full width and TitleHeight tall, starting at the
			// control's top-left corner.
			Rectangle bounds = new Rectangle(0, 0, this.Width, this.TitleHeight);

			UIManager.DrawBackground(this, drawingContext, UIManager.PartType.AppPageWizardTitle, UIManager.StateType.None, bounds);
		}

		/// <summary>
		/// Each click handler raises its button's click again as the matching public event, passing
		/// the button as sender; with no subscribers the click does nothing.
		/// </summary>
		private void helpButton_Click(object sender, EventArgs e)
		{
			if(HelpButtonClicked != null)
				HelpButtonClicked(sender, e);
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			if(CancelButtonClicked != null)
				CancelButtonClicked(sender, e);
		}

		private void actionButton_Click(object sender, EventArgs e)
		{
			if(ActionButtonClicked != null)
				ActionButtonClicked(sender, e);
		}

		private void nextButton_Click(object sender, EventArgs e)
		{
			if(NextButtonClicked != null)
				NextButtonClicked(sender, e);
		}

		private void backButton_Click(object sender, EventArgs e)
		{
			if(BackButtonClicked != null)
				BackButtonClicked(sender, e);
		}

		private void OnTopPanelPaint(object sender, PaintEventArgs e)
		{
			if(_drawTopPanelSeparator)
			{
				// Draws a one-pixel line at y = Bottom - 1 in the top panel's coordinates, which
				// is its last row when the panel sits at its parent's top, e.g. Height 60 gives y
				// 59.
				e.Graphics.DrawLine(new Pen(UIManager.Color.GridHeaderLine), 0, _topPanel.Bottom-1, _topPanel.Right, _topPanel.Bottom-1);
			}
		}

	}
}
