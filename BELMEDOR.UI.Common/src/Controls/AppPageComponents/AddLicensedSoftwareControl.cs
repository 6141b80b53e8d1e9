/*
 * A panel for entering a licensed software item's publisher name and software name. The two text
 * boxes stretch with the panel's width. Callers read the typed text unchanged through
 * PublisherName and SoftwareName.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using BELMEDOR.UI.Common;	

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	public class AddLicensedSoftwareControl : AppPageStandardPanel
	{
		#region Fields (6) 

        private TextBox _publisherNameTextBox;
        private Label _publisherNameLabel;
        private TextBox _softwareNameTextBox;
        private Label _softwareNameLabel;
		
		private IContainer components = null;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// InitializeComponent must come first, because MyInitialization writes to the labels it
		/// creates.
		/// </summary>
		public AddLicensedSoftwareControl()
		{
			InitializeComponent();
			MyInitialization();
		}

		#endregion Constructors 

		public string PublisherName
		{
			get {return _publisherNameTextBox.Text;}
		}

		public string SoftwareName
		{
			get {return _softwareNameTextBox.Text;}
		}

		#region Methods (3)

        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}




		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			_publisherNameTextBox = new System.Windows.Forms.TextBox();
			_publisherNameLabel = new System.Windows.Forms.Label();
			_softwareNameTextBox = new System.Windows.Forms.TextBox();
			_softwareNameLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _publisherNameTextBox
			// 
			this._publisherNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._publisherNameTextBox.Location = new System.Drawing.Point(176, 32);
			this._publisherNameTextBox.Name = "_publisherNameTextBox";
			this._publisherNameTextBox.Size = new System.Drawing.Size(491, 20);
			this._publisherNameTextBox.TabIndex = 5;
			this._publisherNameTextBox.Text = "";
			// 
			// _publisherNameLabel
			// 
			this._publisherNameLabel.Location = new System.Drawing.Point(36, 36);
			this._publisherNameLabel.Name = "_publisherNameLabel";
			this._publisherNameLabel.Size = new System.Drawing.Size(140, 23);
			this._publisherNameLabel.TabIndex = 4;
			this._publisherNameLabel.Text = "label1";
			// 
			// _softwareNameTextBox
			// 
			this._softwareNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._softwareNameTextBox.Location = new System.Drawing.Point(176, 72);
			this._softwareNameTextBox.Name = "_softwareNameTextBox";
			this._softwareNameTextBox.Size = new System.Drawing.Size(491, 20);
			this._softwareNameTextBox.TabIndex = 7;
			this._softwareNameTextBox.Text = "";
			// 
			// _softwareNameLabel
			// 
			this._softwareNameLabel.Location = new System.Drawing.Point(36, 76);
			this._softwareNameLabel.Name = "_softwareNameLabel";
			this._softwareNameLabel.Size = new System.Drawing.Size(140, 23);
			this._softwareNameLabel.TabIndex = 6;
			this._softwareNameLabel.Text = "label1";
			// 
			// AddLicensedSoftwareControl
			// 
			this.Controls.Add(this._softwareNameTextBox);
			this.Controls.Add(this._softwareNameLabel);
			this.Controls.Add(this._publisherNameTextBox);
			this.Controls.Add(this._publisherNameLabel);
			this.Name = "AddLicensedSoftwareControl";
			this.Size = new System.Drawing.Size(968, 526);
			this.ResumeLayout(false);

		}
		#endregion

	    /// <summary>
	    /// Replaces the designer's placeholder label text with localized strings.
	    /// </summary>
	    private void MyInitialization()
		{
			_publisherNameLabel.Text = LocalizableResources.GetString("string.AddLicensedSoftware.PublisherName");
			_softwareNameLabel.Text = LocalizableResources.GetString("string.AddLicensedSoftware.SoftwareName");
		}

		#endregion Methods 
	}
}
