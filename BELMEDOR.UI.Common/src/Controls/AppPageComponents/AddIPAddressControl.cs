/*
 * A WinForms panel that collects a domain name and an IPv4 range, given either as a start and end
 * address or as a start address plus a mask. Three masked edit boxes use a ###.###.###.### mask
 * with spaces as prompt and padding characters. The start and end boxes send each keystroke to
 * OnMaskCustomValidate, which rejects any digit that would push its octet above 255. Two radio
 * buttons are kept opposite by their CheckedChanged handlers. They decide whether the end box or
 * the mask box is enabled, and which of the two EndIPAddress reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using BELMEDOR.UI.Common;
using Syncfusion.Windows.Forms.Tools;
using BELMEDOR.API;
using BELMEDOR.Grouping;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	public class AddIPAddressControl : AppPageStandardPanel
	{
		#region Fields (21) 

        private Label _domainDescriptionLabel;
        private TextBox _domainNameTextBox;
        private Label _domainNameLabel;
        private Label _endIPLabel;
        private Label _startIPLabel;
        private MaskedEditBox _startIPEditBox;
        private MaskedEditBox _endIPEditBox;
        private MaskedEditDataGroupInfo _endIPAddress1;
        private MaskedEditDataGroupInfo _endIPAddress2;
        private MaskedEditDataGroupInfo _endIPAddress3;
        private MaskedEditDataGroupInfo _endIPAddress4;
        private MaskedEditDataGroupInfo _startIPAddress1;
        private MaskedEditDataGroupInfo _startIPAddress2;
        private MaskedEditDataGroupInfo _startIPAddress3;
        private MaskedEditDataGroupInfo _startIPAddress4;
        private MaskedEditBox maskedEditBoxIPMask;
        private Label _labelIPMask;
        private RadioButton _radioButtonIPMask;
        private RadioButton _radioButtonIPEnd;
		
		private IContainer components = null;

		protected GroupContainer _groupContainer;
		protected int _featureNumber = 0;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// InitializeComponent has to run first, because MyInitialization sets texts on the
		/// controls it creates and hooks handlers to them.
		/// </summary>
		public AddIPAddressControl(GroupContainer groupContainer, int featureNumber)
		{
			_groupContainer = groupContainer;
			_featureNumber = featureNumber;
			InitializeComponent();
			MyInitialization();
		}

		#endregion Constructors 

		public string DomainName
		{
			get {return _domainNameTextBox.Text;}
		}

		public TextBox DomainNameTextBox
		{
			get { return _domainNameTextBox; }
		}

		public MaskedEditBox StartIPEditBox
		{
			get { return _startIPEditBox; }
		}

		public MaskedEditBox EndIPEditBox
		{
			get { return _endIPEditBox; }
		}

		/// <summary>
		/// Spaces are the prompt and padding characters, so stripping them turns a padded octet
		/// such as "  1" into "1". A box the user never touched returns "...".
		/// </summary>
		public string StartIPAddress
		{
			get { return _startIPEditBox.Text.Replace(" ", ""); }
		}

		/// <summary>
		/// The value means an end address or a mask depending on the radio state, so callers should
		/// check UseNetMask to tell which.
		/// </summary>
		public string EndIPAddress
		{
			get 
			{
				if (_radioButtonIPMask.Checked)
				{
					return maskedEditBoxIPMask.Text.Replace(" ", "");
				}
				else
				{
					return _endIPEditBox.Text.Replace(" ", "");
				}
			}
		}

		public bool UseNetMask
		{
			get { return _radioButtonIPMask.Checked; }
		}

		#region Methods (5)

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
			_domainDescriptionLabel = new System.Windows.Forms.Label();
			_domainNameTextBox = new System.Windows.Forms.TextBox();
			_domainNameLabel = new System.Windows.Forms.Label();
			_endIPLabel = new System.Windows.Forms.Label();
			_startIPLabel = new System.Windows.Forms.Label();
			_startIPEditBox = new MaskedEditBox();
			_startIPAddress1 = new MaskedEditDataGroupInfo("", 3, Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left);
			_startIPAddress2 = new MaskedEditDataGroupInfo("", 3, Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left);
			_startIPAddress3 = new MaskedEditDataGroupInfo("", 3, Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left);
			_startIPAddress4 = new MaskedEditDataGroupInfo("", 3, Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left);
			_endIPEditBox = new MaskedEditBox();
			_endIPAddress1 = new MaskedEditDataGroupInfo("", 3, Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left);
			_endIPAddress2 = new MaskedEditDataGroupInfo("", 3, Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left);
			_endIPAddress3 = new MaskedEditDataGroupInfo("", 3, Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left);
			_endIPAddress4 = new MaskedEditDataGroupInfo("", 3, Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left);
			maskedEditBoxIPMask = new MaskedEditBox();
			_labelIPMask = new System.Windows.Forms.Label();
			_radioButtonIPMask = new System.Windows.Forms.RadioButton();
			_radioButtonIPEnd = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this._startIPEditBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._endIPEditBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.maskedEditBoxIPMask)).BeginInit();
			this.SuspendLayout();
			// 
			// _domainDescriptionLabel
			// 
			this._domainDescriptionLabel.Location = new System.Drawing.Point(142, 29);
			this._domainDescriptionLabel.Name = "_domainDescriptionLabel";
			this._domainDescriptionLabel.Size = new System.Drawing.Size(324, 30);
			this._domainDescriptionLabel.TabIndex = 0;
			this._domainDescriptionLabel.Text = "";
			// 
			// _domainNameTextBox
			// 
			this._domainNameTextBox.Location = new System.Drawing.Point(142, 59);
			this._domainNameTextBox.Name = "_domainNameTextBox";
			this._domainNameTextBox.Size = new System.Drawing.Size(324, 22);
			this._domainNameTextBox.TabIndex = 0;
			this._domainNameTextBox.Text = "";
			// 
			// _domainNameLabel
			// 
			this._domainNameLabel.Location = new System.Drawing.Point(36, 59);
			this._domainNameLabel.Name = "_domainNameLabel";
			this._domainNameLabel.Size = new System.Drawing.Size(104, 23);
			this._domainNameLabel.TabIndex = 6;
			this._domainNameLabel.Text = "label1";
			// 
			// _endIPLabel
			// 
			this._endIPLabel.Location = new System.Drawing.Point(56, 174);
			this._endIPLabel.Name = "_endIPLabel";
			this._endIPLabel.Size = new System.Drawing.Size(104, 23);
			this._endIPLabel.TabIndex = 8;
			this._endIPLabel.Text = "label1";
			this._endIPLabel.Visible = false;
			// 
			// _startIPLabel
			// 
			this._startIPLabel.Location = new System.Drawing.Point(36, 110);
			this._startIPLabel.Name = "_startIPLabel";
			this._startIPLabel.Size = new System.Drawing.Size(104, 23);
			this._startIPLabel.TabIndex = 7;
			this._startIPLabel.Text = "label1";
			// 
			// _startIPEditBox
			// 
			this._startIPEditBox.AccessibleDescription = "MaskedEdit TextBox";
			this._startIPEditBox.AccessibleName = "MaskedEditBox";
			this._startIPEditBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
			this._startIPEditBox.AllowPrompt = false;
			this._startIPEditBox.ClipMode = Syncfusion.Windows.Forms.Tools.ClipModes.IncludeLiterals;
			this._startIPEditBox.Culture = new System.Globalization.CultureInfo("en-US");
			this._startIPEditBox.DataGroups.Add(this._startIPAddress1);
			this._startIPEditBox.DataGroups.Add(this._startIPAddress2);
			this._startIPEditBox.DataGroups.Add(this._startIPAddress3);
			this._startIPEditBox.DataGroups.Add(this._startIPAddress4);
			this._startIPEditBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._startIPEditBox.Location = new System.Drawing.Point(142, 110);
			this._startIPEditBox.Mask = "###\\.###\\.###\\.###";
			this._startIPEditBox.MaxLength = 15;
			this._startIPEditBox.MaxValue = new System.Decimal(new int[] {
																			255,
																			0,
																			0,
																			0});
			this._startIPEditBox.MinValue = new System.Decimal(new int[] {
																			0,
																			0,
																			0,
																			0});
			this._startIPEditBox.Name = "_startIPEditBox";
			this._startIPEditBox.PaddingCharacterInt = 32;
			this._startIPEditBox.PassivePromptCharacterInt = 32;
			this._startIPEditBox.PromptCharacterInt = 32;
			this._startIPEditBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._startIPEditBox.Size = new System.Drawing.Size(131, 23);
			this._startIPEditBox.SpecialCultureValue = Syncfusion.Windows.Forms.Tools.SpecialCultureValues.None;
			this._startIPEditBox.TabIndex = 1;
			this._startIPEditBox.UseLocaleDefault = false;
			this._startIPEditBox.UseUserOverride = true;
			this._startIPEditBox.MaskCustomValidate += new Syncfusion.Windows.Forms.Tools.MaskCustomValidateEventHandler(this.OnMaskCustomValidate);
			// 
			// _startIPAddress1
			// 
			this._startIPAddress1.DataGroupAlignment = Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left;
			this._startIPAddress1.DataGroupName = "";
			this._startIPAddress1.DataGroupSize = 3;
			// 
			// _startIPAddress2
			// 
			this._startIPAddress2.DataGroupAlignment = Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left;
			this._startIPAddress2.DataGroupName = "";
			this._startIPAddress2.DataGroupSize = 3;
			// 
			// _startIPAddress3
			// 
			this._startIPAddress3.DataGroupAlignment = Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left;
			this._startIPAddress3.DataGroupName = "";
			this._startIPAddress3.DataGroupSize = 3;
			// 
			// _startIPAddress4
			// 
			this._startIPAddress4.DataGroupAlignment = Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left;
			this._startIPAddress4.DataGroupName = "";
			this._startIPAddress4.DataGroupSize = 3;
			// 
			// _endIPEditBox
			// 
			this._endIPEditBox.AccessibleDescription = "MaskedEdit TextBox";
			this._endIPEditBox.AccessibleName = "MaskedEditBox";
			this._endIPEditBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
			this._endIPEditBox.AllowPrompt = false;
			this._endIPEditBox.ClipMode = Syncfusion.Windows.Forms.Tools.ClipModes.IncludeLiterals;
			this._endIPEditBox.Culture = new System.Globalization.CultureInfo("en-US");
			this._endIPEditBox.DataGroups.Add(this._endIPAddress1);
			this._endIPEditBox.DataGroups.Add(this._endIPAddress2);
			this._endIPEditBox.DataGroups.Add(this._endIPAddress3);
			this._endIPEditBox.DataGroups.Add(this._endIPAddress4);
			this._endIPEditBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._endIPEditBox.Location = new System.Drawing.Point(142, 174);
			this._endIPEditBox.Mask = "###\\.###\\.###\\.###";
			this._endIPEditBox.MaxLength = 15;
			this._endIPEditBox.MaxValue = new System.Decimal(new int[] {
																		  255,
																		  0,
																		  0,
																		  0});
			this._endIPEditBox.MinValue = new System.Decimal(new int[] {
																		  0,
																		  0,
																		  0,
																		  0});
			this._endIPEditBox.Name = "_endIPEditBox";
			this._endIPEditBox.PaddingCharacterInt = 32;
			this._endIPEditBox.PassivePromptCharacterInt = 32;
			this._endIPEditBox.PromptCharacterInt = 32;
			this._endIPEditBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._endIPEditBox.Size = new System.Drawing.Size(131, 23);
			this._endIPEditBox.SpecialCultureValue = Syncfusion.Windows.Forms.Tools.SpecialCultureValues.None;
			this._endIPEditBox.TabIndex = 3;
			this._endIPEditBox.UseLocaleDefault = false;
			this._endIPEditBox.UseUserOverride = true;
			this._endIPEditBox.MaskCustomValidate += new Syncfusion.Windows.Forms.Tools.MaskCustomValidateEventHandler(this.OnMaskCustomValidate);
			this._endIPEditBox.GotFocus += new EventHandler(_endIPEditBox_GotFocus);
			// 
			// _endIPAddress1
			// 
			this._endIPAddress1.DataGroupAlignment = Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left;
			this._endIPAddress1.DataGroupName = "";
			this._endIPAddress1.DataGroupSize = 3;
			// 
			// _endIPAddress2
			// 
			this._endIPAddress2.DataGroupAlignment = Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left;
			this._endIPAddress2.DataGroupName = "";
			this._endIPAddress2.DataGroupSize = 3;
			// 
			// _endIPAddress3
			// 
			this._endIPAddress3.DataGroupAlignment = Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left;
			this._endIPAddress3.DataGroupName = "";
			this._endIPAddress3.DataGroupSize = 3;
			// 
			// _endIPAddress4
			// 
			this._endIPAddress4.DataGroupAlignment = Syncfusion.Windows.Forms.Tools.MaskGroupAlignment.Left;
			this._endIPAddress4.DataGroupName = "";
			this._endIPAddress4.DataGroupSize = 3;
			// 
			// maskedEditBoxIPMask
			// 
			this.maskedEditBoxIPMask.AccessibleDescription = "MaskedEdit TextBox";
			this.maskedEditBoxIPMask.AccessibleName = "MaskedEditBox";
			this.maskedEditBoxIPMask.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
			this.maskedEditBoxIPMask.AllowPrompt = false;
			this.maskedEditBoxIPMask.ClipMode = Syncfusion.Windows.Forms.Tools.ClipModes.IncludeLiterals;
			this.maskedEditBoxIPMask.Culture = new System.Globalization.CultureInfo("en-US");
			this.maskedEditBoxIPMask.DataGroups.Add(this._endIPAddress1);
			this.maskedEditBoxIPMask.DataGroups.Add(this._endIPAddress2);
			this.maskedEditBoxIPMask.DataGroups.Add(this._endIPAddress3);
			this.maskedEditBoxIPMask.DataGroups.Add(this._endIPAddress4);
			this.maskedEditBoxIPMask.Enabled = false;
			this.maskedEditBoxIPMask.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.maskedEditBoxIPMask.Location = new System.Drawing.Point(142, 238);
			this.maskedEditBoxIPMask.Mask = "###\\.###\\.###\\.###";
			this.maskedEditBoxIPMask.MaxLength = 15;
			this.maskedEditBoxIPMask.MaxValue = new System.Decimal(new int[] {
																				255,
																				0,
																				0,
																				0});
			this.maskedEditBoxIPMask.MinValue = new System.Decimal(new int[] {
																				0,
																				0,
																				0,
																				0});
			this.maskedEditBoxIPMask.Name = "maskedEditBoxIPMask";
			this.maskedEditBoxIPMask.PaddingCharacterInt = 32;
			this.maskedEditBoxIPMask.PassivePromptCharacterInt = 32;
			this.maskedEditBoxIPMask.PromptCharacterInt = 32;
			this.maskedEditBoxIPMask.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.maskedEditBoxIPMask.Size = new System.Drawing.Size(131, 23);
			this.maskedEditBoxIPMask.SpecialCultureValue = Syncfusion.Windows.Forms.Tools.SpecialCultureValues.None;
			this.maskedEditBoxIPMask.TabIndex = 5;
			this.maskedEditBoxIPMask.UseLocaleDefault = false;
			this.maskedEditBoxIPMask.UseUserOverride = true;
			// 
			// _labelIPMask
			// 
			this._labelIPMask.Enabled = false;
			this._labelIPMask.Location = new System.Drawing.Point(56, 238);
			this._labelIPMask.Name = "_labelIPMask";
			this._labelIPMask.Size = new System.Drawing.Size(104, 23);
			this._labelIPMask.TabIndex = 9;
			this._labelIPMask.Text = "label1";
			this._labelIPMask.Visible = false;
			// 
			// _radioButtonIPMask
			// 
			this._radioButtonIPMask.Checked = true;
			this._radioButtonIPMask.Location = new System.Drawing.Point(36, 206);
			this._radioButtonIPMask.Name = "_radioButtonIPMask";
			this._radioButtonIPMask.Size = new System.Drawing.Size(440, 23);
			this._radioButtonIPMask.TabIndex = 4;
			this._radioButtonIPMask.TabStop = true;
			this._radioButtonIPMask.Text = "Specify IP mask";
			// 
			// _radioButtonIPEnd
			// 
			this._radioButtonIPEnd.Location = new System.Drawing.Point(36, 146);
			this._radioButtonIPEnd.Name = "_radioButtonIPEnd";
			this._radioButtonIPEnd.Size = new System.Drawing.Size(440, 23);
			this._radioButtonIPEnd.TabIndex = 2;
			this._radioButtonIPEnd.Text = "Specify end IP";
			// 
			// AddIPAddressControl
			// 
			this.Controls.Add(this._radioButtonIPMask);
			this.Controls.Add(this.maskedEditBoxIPMask);
			this.Controls.Add(this._labelIPMask);
			this.Controls.Add(this._endIPEditBox);
			this.Controls.Add(this._startIPEditBox);
			this.Controls.Add(this._startIPLabel);
			this.Controls.Add(this._endIPLabel);
			this.Controls.Add(this._domainDescriptionLabel);
			this.Controls.Add(this._domainNameTextBox);
			this.Controls.Add(this._domainNameLabel);
			this.Controls.Add(this._radioButtonIPEnd);
			this.Name = "AddIPAddressControl";
			this.Size = new System.Drawing.Size(801, 613);
			((System.ComponentModel.ISupportInitialize)(this._startIPEditBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._endIPEditBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.maskedEditBoxIPMask)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Works out which octet the typed character falls in and checks that octet's value as it
        /// would read after the keystroke.
        /// </summary>
        private void OnMaskCustomValidate(object sender, MaskCustomValidateArgs e)
        {
            MaskedEditBox maskedEditBox = sender as MaskedEditBox;

            if (null == maskedEditBox)
            {
                return;
            }

            int DataGroupNumber = -1;
            string strValue = maskedEditBox.FormattedText;
            string strSegment = string.Empty;
            decimal num = 0;
            string newValue = string.Empty;

            // Parse what character is being entered based on the current data group
            if (e.CurrentIndex >= 0 && e.CurrentIndex <= 2)
            {   //Data group 1
                DataGroupNumber = 0;
            }
            else if (e.CurrentIndex >= 4 && e.CurrentIndex <= 6)
            {   //Data group 2
                DataGroupNumber = 1;
            }
            else if (e.CurrentIndex >= 8 && e.CurrentIndex <= 10)
            {   //Data group 3
                DataGroupNumber = 2;
            }
            else if (e.CurrentIndex >= 12 && e.CurrentIndex <= 14)
            {   //Data group 4
                DataGroupNumber = 3;
            }

            if (-1 != DataGroupNumber)
            {
                // Builds the text as it would look after the keystroke and cuts out the three
                // characters of the octet. For example, typing '9' at index 4 of "192.168..."
                // gives the segment "968".
                newValue = strValue.Substring(0, e.CurrentIndex) + e.CurrentCharacter + strValue.Substring(e.CurrentIndex + 1);
                strSegment = newValue.Substring(DataGroupNumber * 4, 3);

                // Remove the separator if any
                if (-1 != strSegment.IndexOf("."))
                {
                    strSegment.Remove(0, 1);
                }

                // If the segment does not parse, for instance because it is all spaces, the catch
                // leaves Handled false and the control decides.
                try
                {
                    num = decimal.Parse(strSegment);
                    // Each octet must stay within 0 to 255. Typing '6' after "25" gives 256, which
                    // is rejected.
                    if (num <= (decimal)255)
                    {
                        e.Handled = true;
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Handled = true;
                        e.Accepted = false;
                    }
                }
                catch
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Loads the localized label and radio texts.
        /// </summary>
        private void MyInitialization()
        {
            _domainDescriptionLabel.Text = LocalizableResources.GetString("string.AddIPAddress.DomainDescription");
            _domainNameLabel.Text = LocalizableResources.GetString("string.AddIPAddress.Domain");
            _startIPLabel.Text = LocalizableResources.GetString("string.AddIPAddress.StartIPAddress");
            _endIPLabel.Text = LocalizableResources.GetString("string.AddIPAddress.EndIPAddressLabel");
            _radioButtonIPEnd.Text = LocalizableResources.GetString("string.AddIPAddress.EndIPAddress");
            _radioButtonIPMask.Text = LocalizableResources.GetString("string.AddIPAddress.MaskAddress");
            _labelIPMask.Text = LocalizableResources.GetString("string.AddIPAddress.LabelMaskAddress");

            // The end-button handler is attached before Checked is set to true, so it runs right
            // away. It enables the end box and disables the mask box, which overrides the
            // designer's default of mask mode.
            _radioButtonIPEnd.CheckedChanged += new EventHandler(_radioButtonIPEnd_CheckedChanged);
            _radioButtonIPEnd.Checked = true;
            _radioButtonIPMask.CheckedChanged += new EventHandler(_radioButtonIPMask_CheckedChanged);
        }

        /// <summary>
        /// Sets the other button to the opposite value. This does not loop, because setting Checked
        /// to the value it already has raises no CheckedChanged.
        /// </summary>
        private void _radioButtonIPMask_CheckedChanged(object sender, EventArgs e)
        {
            _radioButtonIPEnd.Checked = ! _radioButtonIPMask.Checked;
        }

        private void _radioButtonIPEnd_CheckedChanged(object sender, EventArgs e)
        {
            _radioButtonIPMask.Checked = !_radioButtonIPEnd.Checked;
            if (! _radioButtonIPEnd.Checked)
            {
                _endIPLabel.Enabled = false;
                _endIPEditBox.Enabled = false;
                _labelIPMask.Enabled = true;
                maskedEditBoxIPMask.Enabled = true;
            }
            else
            {
                _endIPLabel.Enabled = true;
                _endIPEditBox.Enabled = true;
                _labelIPMask.Enabled = false;
                maskedEditBoxIPMask.Enabled = false;
            }
        }

        /// <summary>
        /// When the end box is still wholly blank, it is prefilled with the start address, and
        /// every empty octet is written as " 0 ".
        /// </summary>
        private void _endIPEditBox_GotFocus(object sender, EventArgs e)
        {
            string strEnd = _endIPEditBox.FormattedText;
            string strStart = _startIPEditBox.FormattedText;

            if ("   .   .   .   " == strEnd)
            {
                // Wrapping the text in dots lets the first and last octets match the ".   ."
                // pattern. The loop is needed because Replace skips neighbouring matches that
                // share a dot. For example, "192.168.   .   " takes two passes to become "192.168.
                // 0 . 0 " once the outer dots are trimmed.
                strStart = '.' + strStart + '.';
                while (-1 != strStart.IndexOf(".   .", 0))
                {
                    strStart = strStart.Replace(".   .", ". 0 .");
                }

                strStart = strStart.Substring(1, strStart.Length - 2);
                _endIPEditBox.Text = strStart;
            }
        }

		#endregion Methods 
	}
}
