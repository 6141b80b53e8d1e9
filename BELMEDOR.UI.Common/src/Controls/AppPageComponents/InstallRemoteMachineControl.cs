/*
 * Builds a settings page for installing on a remote machine: send schedule, minimum bandwidth,
 * scan day, scan hour and admin e-mail. The constructor first creates the controls, then fills
 * labels from localized resources and the combo boxes with fixed English items, so
 * InitializeControlText must run after InitializeComponent. The public properties convert between
 * these combo selections and plain integers for callers. Choosing "Do not send" in the schedule
 * combo disables the bandwidth combo.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Summary description for InstallRemoteMachineControl.
	/// </summary>
	public class InstallRemoteMachineControl : BELMEDOR.UI.Common.Controls.AppPageStandardPanel
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label _connectionSettingsLabel;
		private System.Windows.Forms.Label _LabelConnSetDescription;
		private System.Windows.Forms.Label _labelSendSchedule;
		private System.Windows.Forms.Label _labelMinimumBand;
		private System.Windows.Forms.ComboBox _comboSendSchedule;
		private System.Windows.Forms.ComboBox _comboMinimumBand;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label _labelExtendedNwSettings;
		private System.Windows.Forms.Label _labelExtSetDesc;
		private System.Windows.Forms.Label _labelFrequency;
		private System.Windows.Forms.Label _labelTime;
		private System.Windows.Forms.ComboBox _comboFrequency;
		private System.Windows.Forms.ComboBox _comboTime;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label _labelEMailDescription;
		private System.Windows.Forms.Label _labelEMail;
		private System.Windows.Forms.TextBox _textEMail;

		public string AdminEMail
		{
			// Returns the text exactly as typed; no format check is done here.
			get{ return this._textEMail.Text; }
			set{ this._textEMail.Text = value; }
		}

		public int BandWidth
		{
			get
			{ 
				// Reads the displayed item text, not the index, so the result depends on the exact
				// strings added in InitializeControlText.
				string txt = this._comboMinimumBand.Text;
				if(txt == "High Speed")
				{
					txt = "129 kbps";
				}
				// Drops the last four characters, the "kbps" suffix: "56kbps" gives "56", and the
				// substituted "129 kbps" gives "129 ", which Trim turns into 129.
				txt = txt.Substring(0,(txt.Length - 4));
				return int.Parse(txt.Trim());
			}
			set
			{
				//this.BandWidth = 56 || 128|| 129 selects index 0,1,2
				if (value == 56)
				{
					// The setter maps 56 to index 0 and 128 to index 1. Any other value, not just
					// 129, selects "High Speed".
					this._comboMinimumBand.SelectedIndex = 0;
					return;
				}

				if (value == 128)
				{
					this._comboMinimumBand.SelectedIndex = 1;
					return;
				} 

				this._comboMinimumBand.SelectedIndex = 2;
			}
		}

		
		public int ScheduleType
		{
			//0 => "Send Data When i connect" and 1 => "Do not send"
			get{ return this._comboSendSchedule.SelectedIndex; }
			// Passes the index through unchanged. Setting it to 1 raises SelectedIndexChanged,
			// which disables the bandwidth combo.
			set{ this._comboSendSchedule.SelectedIndex = value; }

		}
			


		public int ScanFrequency
		{
			// index starts from 0
			//daily = 0; every Monday to every Sunday = 1 to 7;
			get{ return this._comboFrequency.SelectedIndex; }
			// Index 0 is "Daily" and 1 to 7 are Monday to Sunday, in the order the items are
			// added.
			set{ this._comboFrequency.SelectedIndex = value;}
		}


		public int Hrs
		{
			get
			{
				//time first part(xx AM/PM) and we extract the xx part
				string txt = this._comboTime.Text;
				// Keeps the text before the first space: "3 PM" gives "3" and "12 PM (noon)" gives
				// "12".
				txt = txt.Substring(0,txt.IndexOf(" "));
				int val = int.Parse(txt.Trim());
				if(12 != val)
				{
					// For hours other than 12, PM adds twelve, so "3 PM" gives 15 and "3 AM" stays
					// 3. Noon stays 12 because its text has no "mid night".
					val = (-1 == this._comboTime.Text.IndexOf("PM"))?val : val+12 ;
				}
				else
				{
					val = (-1 == this._comboTime.Text.IndexOf("mid night"))?val : val+12 ;
				}
				return val;
			}
			// Takes the hour as a raw index. Item i holds hour i for 0 to 23, because item 0 is
			// midnight and the loop adds hours 1 to 23 in order.
			set{ this._comboTime.SelectedIndex = value;}
		}

		public int Mins
		{
			//minutes is assumed 0
			get{return 0;}
		}

		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public InstallRemoteMachineControl()
		{
			InitializeComponent();
			// Suspends and resumes layout, and resuming lays the control out again.
			MyInitialization();
			this.InitializeControlText();
		}

		private void InitializeControlText()
		{
			this._connectionSettingsLabel.Text = BELMEDOR.UI.Common.LocalizableResources.GetString("string.ConnectionSettingsLabel");
			this._LabelConnSetDescription.Text = BELMEDOR.UI.Common.LocalizableResources.GetString("string.ConnectionSettingsDescription");
			this._labelSendSchedule.Text = BELMEDOR.UI.Common.LocalizableResources.GetString("string.SendScheduleLabel");
			this._labelMinimumBand.Text = BELMEDOR.UI.Common.LocalizableResources.GetString("string.MinimumLabel");
			this._comboSendSchedule.Items.Add("Send data when I connect");
			this._comboSendSchedule.Items.Add("Do not send");
			// Changing from no selection to index 0 fires the handler attached in
			// InitializeComponent, so the bandwidth combo starts enabled.
			this._comboSendSchedule.SelectedIndex = 0;
			this._comboMinimumBand.Items.Add("56kbps");
			this._comboMinimumBand.Items.Add("128kbps");
			this._comboMinimumBand.Items.Add("High Speed");
			this._comboMinimumBand.SelectedIndex = 0;
			this._comboFrequency.Items.Add("Daily");
			this._comboFrequency.Items.Add("Every Monday");
			this._comboFrequency.Items.Add("Every Tuesday");
			this._comboFrequency.Items.Add("Every Wednesday");
			this._comboFrequency.Items.Add("Every Thursday");
			this._comboFrequency.Items.Add("Every Friday");
			this._comboFrequency.Items.Add("Every Saturday");
			this._comboFrequency.Items.Add("Every Sunday");
			this._comboFrequency.SelectedIndex =0;

			this._labelExtendedNwSettings.Text = BELMEDOR.UI.Common.LocalizableResources.GetString("string.ExtendedNwSettingsLabel");
			this._labelExtSetDesc.Text = BELMEDOR.UI.Common.LocalizableResources.GetString("string.ExtSetDescLabel");
			this._labelFrequency.Text = BELMEDOR.UI.Common.LocalizableResources.GetString("string.FrequencyLabel");
			this._labelTime.Text =BELMEDOR.UI.Common.LocalizableResources.GetString("string.TimeLabel");
			this._comboTime.Items.Add("12 AM(mid night)");
			for (int i = 1 ; i < 24 ; i ++)
			{
				// i/12 is 1 exactly for 12 to 23, which marks PM. For example, i=15 adds "3 PM".
				string txt = (i/12 == 1)?" PM":" AM";
				if(i%12 != 0)
				{
					this._comboTime.Items.Add((i%12).ToString()+txt); 
				}
				else
				{
					// i%12 is 0 in this loop only at i=12, which gets its own noon text.
					this._comboTime.Items.Add("12 PM (noon)");
				}
			}
			this._comboTime.SelectedIndex = 0;

			this._labelEMailDescription.Text = BELMEDOR.UI.Common.LocalizableResources.GetString("string.EMailDescLabel");
			this._labelEMail.Text = BELMEDOR.UI.Common.LocalizableResources.GetString("string.EMailLabel");
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs after the designer components are disposed, and also when disposing is false.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this._comboSendSchedule = new System.Windows.Forms.ComboBox();
			this._labelSendSchedule = new System.Windows.Forms.Label();
			this._LabelConnSetDescription = new System.Windows.Forms.Label();
			this._connectionSettingsLabel = new System.Windows.Forms.Label();
			this._labelMinimumBand = new System.Windows.Forms.Label();
			this._comboMinimumBand = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this._comboFrequency = new System.Windows.Forms.ComboBox();
			this._labelFrequency = new System.Windows.Forms.Label();
			this._labelExtSetDesc = new System.Windows.Forms.Label();
			this._labelExtendedNwSettings = new System.Windows.Forms.Label();
			this._labelTime = new System.Windows.Forms.Label();
			this._comboTime = new System.Windows.Forms.ComboBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this._textEMail = new System.Windows.Forms.TextBox();
			this._labelEMail = new System.Windows.Forms.Label();
			this._labelEMailDescription = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._comboSendSchedule);
			this.panel1.Controls.Add(this._labelSendSchedule);
			this.panel1.Controls.Add(this._LabelConnSetDescription);
			this.panel1.Controls.Add(this._connectionSettingsLabel);
			this.panel1.Controls.Add(this._labelMinimumBand);
			this.panel1.Controls.Add(this._comboMinimumBand);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(763, 168);
			this.panel1.TabIndex = 0;
			// 
			// _comboSendSchedule
			// 
			this._comboSendSchedule.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)
				| System.Windows.Forms.AnchorStyles.Top);
			this._comboSendSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboSendSchedule.Location = new System.Drawing.Point(232, 96);
			this._comboSendSchedule.Name = "_comboSendSchedule";
			this._comboSendSchedule.Size = new System.Drawing.Size(515, 21);
			this._comboSendSchedule.TabIndex = 3;
			this._comboSendSchedule.SelectedIndexChanged += new System.EventHandler(this._comboSendSchedule_SelectedIndexChanged);
			// 
			// _labelSendSchedule
			// 
			this._labelSendSchedule.Location = new System.Drawing.Point(40, 96);
			this._labelSendSchedule.Name = "_labelSendSchedule";
			this._labelSendSchedule.Size = new System.Drawing.Size(184, 24);
			this._labelSendSchedule.TabIndex = 2;
			this._labelSendSchedule.Text = "label1";
			// 
			// _LabelConnSetDescription
			// 
			this._LabelConnSetDescription.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)
				| System.Windows.Forms.AnchorStyles.Top);
			this._LabelConnSetDescription.Location = new System.Drawing.Point(40, 40);
			this._LabelConnSetDescription.Name = "_LabelConnSetDescription";
			this._LabelConnSetDescription.Size = new System.Drawing.Size(707, 48);
			this._LabelConnSetDescription.TabIndex = 1;
			this._LabelConnSetDescription.Text = "label1";
			// 
			// _connectionSettingsLabel
			// 
			this._connectionSettingsLabel.Location = new System.Drawing.Point(24, 16);
			this._connectionSettingsLabel.Name = "_connectionSettingsLabel";
			this._connectionSettingsLabel.Size = new System.Drawing.Size(528, 24);
			this._connectionSettingsLabel.TabIndex = 0;
			this._connectionSettingsLabel.Text = "_connectionSettingsLabel";
			// 
			// _labelMinimumBand
			// 
			this._labelMinimumBand.Location = new System.Drawing.Point(40, 136);
			this._labelMinimumBand.Name = "_labelMinimumBand";
			this._labelMinimumBand.Size = new System.Drawing.Size(184, 24);
			this._labelMinimumBand.TabIndex = 2;
			this._labelMinimumBand.Text = "_labelMinimumBand";
			// 
			// _comboMinimumBand
			// 
			this._comboMinimumBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboMinimumBand.Location = new System.Drawing.Point(232, 136);
			this._comboMinimumBand.Name = "_comboMinimumBand";
			this._comboMinimumBand.Size = new System.Drawing.Size(272, 21);
			this._comboMinimumBand.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this._comboFrequency);
			this.panel2.Controls.Add(this._labelFrequency);
			this.panel2.Controls.Add(this._labelExtSetDesc);
			this.panel2.Controls.Add(this._labelExtendedNwSettings);
			this.panel2.Controls.Add(this._labelTime);
			this.panel2.Controls.Add(this._comboTime);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 168);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(763, 144);
			this.panel2.TabIndex = 1;
			// 
			// _comboFrequency
			// 
			this._comboFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboFrequency.Location = new System.Drawing.Point(232, 72);
			this._comboFrequency.Name = "_comboFrequency";
			this._comboFrequency.Size = new System.Drawing.Size(272, 21);
			this._comboFrequency.TabIndex = 3;
			this._comboFrequency.SelectedIndexChanged += new System.EventHandler(this._comboFrequency_SelectedIndexChanged);
			// 
			// _labelFrequency
			// 
			this._labelFrequency.Location = new System.Drawing.Point(40, 72);
			this._labelFrequency.Name = "_labelFrequency";
			this._labelFrequency.Size = new System.Drawing.Size(184, 24);
			this._labelFrequency.TabIndex = 2;
			this._labelFrequency.Text = "label1";
			// 
			// _labelExtSetDesc
			// 
			this._labelExtSetDesc.Location = new System.Drawing.Point(40, 32);
			this._labelExtSetDesc.Name = "_labelExtSetDesc";
			this._labelExtSetDesc.Size = new System.Drawing.Size(692, 32);
			this._labelExtSetDesc.TabIndex = 1;
			this._labelExtSetDesc.Text = "label1";
			// 
			// _labelExtendedNwSettings
			// 
			this._labelExtendedNwSettings.Location = new System.Drawing.Point(24, 8);
			this._labelExtendedNwSettings.Name = "_labelExtendedNwSettings";
			this._labelExtendedNwSettings.Size = new System.Drawing.Size(472, 24);
			this._labelExtendedNwSettings.TabIndex = 0;
			this._labelExtendedNwSettings.Text = "label1";
			// 
			// _labelTime
			// 
			this._labelTime.Location = new System.Drawing.Point(40, 112);
			this._labelTime.Name = "_labelTime";
			this._labelTime.Size = new System.Drawing.Size(184, 24);
			this._labelTime.TabIndex = 2;
			this._labelTime.Text = "label1";
			// 
			// _comboTime
			// 
			this._comboTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboTime.Location = new System.Drawing.Point(232, 112);
			this._comboTime.Name = "_comboTime";
			this._comboTime.Size = new System.Drawing.Size(272, 21);
			this._comboTime.TabIndex = 3;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this._textEMail);
			this.panel3.Controls.Add(this._labelEMail);
			this.panel3.Controls.Add(this._labelEMailDescription);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 312);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(763, 88);
			this.panel3.TabIndex = 2;
			// 
			// _textEMail
			// 
			this._textEMail.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Top);
			this._textEMail.Location = new System.Drawing.Point(232, 56);
			this._textEMail.Name = "_textEMail";
			this._textEMail.Size = new System.Drawing.Size(523, 20);
			this._textEMail.TabIndex = 2;
			this._textEMail.Text = "";
			// 
			// _labelEMail
			// 
			this._labelEMail.Location = new System.Drawing.Point(40, 56);
			this._labelEMail.Name = "_labelEMail";
			this._labelEMail.Size = new System.Drawing.Size(184, 24);
			this._labelEMail.TabIndex = 1;
			this._labelEMail.Text = "label1";
			// 
			// _labelEMailDescription
			// 
			this._labelEMailDescription.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Top);
			this._labelEMailDescription.Location = new System.Drawing.Point(40, 8);
			this._labelEMailDescription.Name = "_labelEMailDescription";
			this._labelEMailDescription.Size = new System.Drawing.Size(707, 48);
			this._labelEMailDescription.TabIndex = 0;
			this._labelEMailDescription.Text = "label1";
			// 
			// InstallRemoteMachineControl
			// 
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.DockPadding.Right = 30;
			this.Name = "InstallRemoteMachineControl";
			this.Size = new System.Drawing.Size(793, 530);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	
		private void MyInitialization()
		{
			this.SuspendLayout();
			this.ResumeLayout();
		}

		private void _comboSendSchedule_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this._comboMinimumBand.Enabled = (0 == this._comboSendSchedule.SelectedIndex);
		}

		private void _comboFrequency_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
