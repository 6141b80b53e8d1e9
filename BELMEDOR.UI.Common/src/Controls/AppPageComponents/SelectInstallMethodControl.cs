/*
 * Offers two install modes, automatic and manual, where manual mode means either copying the agent
 * to a folder or e-mailing addresses typed by the user. The radio handlers enable or disable the
 * matching controls and set ActionButtonText, then raise ActionButtonTextChanged so the host can
 * relabel its action button. The constructor order matters: InitializeComponent builds the
 * controls, MyInitialization picks the starting radios through their handlers, and
 * InitializeControlText then replaces the designer captions. The Send button opens a mailto link
 * in the default mail handler.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using BELMEDOR.UI.Common;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Collections;
using DirectoryOperation = System.IO.Directory;
using FileOperation = System.IO.File;
using PathOperation = System.IO.Path;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Panel for choosing how the agent is installed.
	/// </summary>
	public class SelectInstallMethodControl : AppPageStandardPanel
	{
		#region Event declarations

		/// <summary>
		/// The sender passed on is the control that caused the change (a radio, the copy path box
		/// or the Browse button), not this panel.
		/// </summary>
		public event System.EventHandler ActionButtonTextChanged;

		#endregion
		#region Fields and Properties


        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private RadioButton _radioCopyAgent;
        private Label _labelCopyTo;
        /// <summary>
        /// Public so the host can read the destination folder; it holds whatever was typed or
        /// browsed, and nothing here checks that the folder exists.
        /// </summary>
        public TextBox _textCopyTo;
        private Button _browseButton;

	
		/// <summary>
		/// Holds one of "Install", "Copy" or "E-Mail". Listeners read it after
		/// ActionButtonTextChanged is raised.
		/// </summary>
		public string ActionButtonText;
        private RadioButton _radioEMail;
        private Label _labelEMailAddresses;
        /// <summary>
        /// Multiline box for the e-mail addresses; SendMail reads its text when Send is clicked.
        /// </summary>
        private TextBox textBox1;
        private Button _sendEmailButton;
        private RadioButton _radiomanualInstal;
        private Label _labelManualInstall;
        private Label _labelAutoInstall;
        private RadioButton _radioAutoInstall;
		#endregion
		/// <summary>
		/// This import and the MAPI constants and structures below are not called anywhere in this
		/// file; SendMail uses a mailto link instead.
		/// </summary>
		[DllImport("MAPI32.dll")] public static extern long  MAPISendMail(long Session, long UIParam,ref MAPIMessage Message , long Flags, long Reserved); 
		public const int MAPI_LOGON_UI=1;
		public const int MAPI_NEW_SESSION =2;
		public const int MAPI_E_FAILURE= 2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelectInstallMethodControl()
		{
			ActionButtonText = "Install";
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();
			// Only Text is set there, which raises no CheckedChanged, so the radio states chosen
			// by MyInitialization are kept.
			InitializeControlText();
		}
        private void InitializeControlText()
        {
            // The Send and Browse buttons are not set here and keep their designer captions.
            _radioAutoInstall.Text = LocalizableResources.GetString("string.AutoInstallRadio");
            _labelAutoInstall.Text = LocalizableResources.GetString("string.AutoInstallLabel");
            
            _radiomanualInstal.Text = LocalizableResources.GetString("string.ManualInstallRadio");
            _labelManualInstall.Text = LocalizableResources.GetString("string.ManualInstallLabel");
            
            _radioCopyAgent.Text = LocalizableResources.GetString("string.CopyToRadio");
            _labelCopyTo.Text = LocalizableResources.GetString("string.LabelCopyTo");
            
            _radioEMail.Text = LocalizableResources.GetString("string.EmailRadio");
            _labelEMailAddresses.Text = LocalizableResources.GetString("string.LabelEMailAddress");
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
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._radiomanualInstal = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this._labelManualInstall = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this._labelAutoInstall = new System.Windows.Forms.Label();
            this._radioAutoInstall = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this._sendEmailButton = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this._browseButton = new System.Windows.Forms.Button();
            this._textCopyTo = new System.Windows.Forms.TextBox();
            this._labelCopyTo = new System.Windows.Forms.Label();
            this._radioCopyAgent = new System.Windows.Forms.RadioButton();
            this._radioEMail = new System.Windows.Forms.RadioButton();
            this._labelEMailAddresses = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // _radiomanualInstal
            // 
            this._radiomanualInstal.Location = new System.Drawing.Point(30, 0);
            this._radiomanualInstal.Name = "_radiomanualInstal";
            this._radiomanualInstal.Size = new System.Drawing.Size(496, 24);
            this._radiomanualInstal.TabIndex = 0;
            this._radiomanualInstal.Text = "manual Install";
            this._radiomanualInstal.CheckedChanged += new System.EventHandler(this._radiomanualInstal_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._labelManualInstall);
            this.panel1.Controls.Add(this._radiomanualInstal);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 96);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(895, 80);
            this.panel1.TabIndex = 1;
            // 
            // _labelManualInstall
            // 
            this._labelManualInstall.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._labelManualInstall.Location = new System.Drawing.Point(48, 32);
            this._labelManualInstall.Name = "_labelManualInstall";
            this._labelManualInstall.Size = new System.Drawing.Size(839, 48);
            this._labelManualInstall.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this._labelAutoInstall);
            this.panel2.Controls.Add(this._radioAutoInstall);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.DockPadding.All = 30;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(895, 96);
            this.panel2.TabIndex = 1;
            // 
            // _labelAutoInstall
            // 
            this._labelAutoInstall.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._labelAutoInstall.Location = new System.Drawing.Point(47, 48);
            this._labelAutoInstall.Name = "_labelAutoInstall";
            this._labelAutoInstall.Size = new System.Drawing.Size(839, 40);
            this._labelAutoInstall.TabIndex = 1;
            this._labelAutoInstall.Text = "_labelAutoInstall";
            // 
            // _radioAutoInstall
            // 
            this._radioAutoInstall.Location = new System.Drawing.Point(30, 16);
            this._radioAutoInstall.Name = "_radioAutoInstall";
            this._radioAutoInstall.Size = new System.Drawing.Size(496, 24);
            this._radioAutoInstall.TabIndex = 0;
            this._radioAutoInstall.Text = "autoInstall";
            this._radioAutoInstall.CheckedChanged += new System.EventHandler(this._radioAutoInstall_CheckedChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this._sendEmailButton);
            this.panel3.Controls.Add(this.textBox1);
            this.panel3.Controls.Add(this._browseButton);
            this.panel3.Controls.Add(this._textCopyTo);
            this.panel3.Controls.Add(this._labelCopyTo);
            this.panel3.Controls.Add(this._radioCopyAgent);
            this.panel3.Controls.Add(this._radioEMail);
            this.panel3.Controls.Add(this._labelEMailAddresses);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.DockPadding.Top = 30;
            this.panel3.Location = new System.Drawing.Point(0, 176);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(895, 232);
            this.panel3.TabIndex = 2;
            // 
            // _sendEmailButton
            // 
            this._sendEmailButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._sendEmailButton.BackColor = System.Drawing.SystemColors.Control;
            this._sendEmailButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._sendEmailButton.Location = new System.Drawing.Point(809, 192);
            this._sendEmailButton.Name = "_sendEmailButton";
            this._sendEmailButton.Size = new System.Drawing.Size(80, 24);
            this._sendEmailButton.TabIndex = 5;
            this._sendEmailButton.Text = "Send";
            this._sendEmailButton.Click += new System.EventHandler(this._sendEmailButton_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(64, 128);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(825, 56);
            this.textBox1.TabIndex = 4;
            this.textBox1.Text = "";
            // 
            // _browseButton
            // 
            this._browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._browseButton.BackColor = System.Drawing.SystemColors.Control;
            this._browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._browseButton.Location = new System.Drawing.Point(807, 40);
            this._browseButton.Name = "_browseButton";
            this._browseButton.Size = new System.Drawing.Size(80, 24);
            this._browseButton.TabIndex = 3;
            this._browseButton.Text = "Browse...";
            this._browseButton.Click += new System.EventHandler(this._browseButton_Click);
            // 
            // _textCopyTo
            // 
            this._textCopyTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this._textCopyTo.Location = new System.Drawing.Point(224, 40);
            this._textCopyTo.Name = "_textCopyTo";
            this._textCopyTo.Size = new System.Drawing.Size(575, 22);
            this._textCopyTo.TabIndex = 2;
            this._textCopyTo.Text = "";
            this._textCopyTo.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // _labelCopyTo
            // 
            this._labelCopyTo.Location = new System.Drawing.Point(64, 40);
            this._labelCopyTo.Name = "_labelCopyTo";
            this._labelCopyTo.Size = new System.Drawing.Size(152, 24);
            this._labelCopyTo.TabIndex = 1;
            this._labelCopyTo.Text = "Copy To";
            // 
            // _radioCopyAgent
            // 
            this._radioCopyAgent.Location = new System.Drawing.Point(48, 8);
            this._radioCopyAgent.Name = "_radioCopyAgent";
            this._radioCopyAgent.Size = new System.Drawing.Size(616, 24);
            this._radioCopyAgent.TabIndex = 0;
            this._radioCopyAgent.Text = "radioButton1";
            this._radioCopyAgent.CheckedChanged += new System.EventHandler(this._radioCopyAgent_CheckedChanged);
            // 
            // _radioEMail
            // 
            this._radioEMail.Location = new System.Drawing.Point(48, 72);
            this._radioEMail.Name = "_radioEMail";
            this._radioEMail.Size = new System.Drawing.Size(480, 24);
            this._radioEMail.TabIndex = 0;
            this._radioEMail.Text = "E Mail";
            this._radioEMail.CheckedChanged += new System.EventHandler(this._radioEMail_CheckedChanged);
            // 
            // _labelEMailAddresses
            // 
            this._labelEMailAddresses.Location = new System.Drawing.Point(64, 103);
            this._labelEMailAddresses.Name = "_labelEMailAddresses";
            this._labelEMailAddresses.Size = new System.Drawing.Size(528, 16);
            this._labelEMailAddresses.TabIndex = 1;
            this._labelEMailAddresses.Text = "EMail addresses";
            // 
            // SelectInstallMethodControl
            // 
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.DockPadding.Right = 30;
            this.Name = "SelectInstallMethodControl";
            this.Size = new System.Drawing.Size(925, 512);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// This runs inside the constructor, before any listener can subscribe, so the events
		/// raised by the handlers it triggers reach nobody. Only the resulting field values and
		/// enabled states matter.
		/// </summary>
		private void MyInitialization()
		{
			this.SuspendLayout();
            // The copy option is preselected first; checking auto install next disables panel3,
            // so the copy option stays greyed out, and leaves ActionButtonText at "Install".
            _radioCopyAgent.Checked = true;
            _radioAutoInstall.Checked = true;
			this.ResumeLayout();
		}
		#region Event handling functions

	
		/// <summary>
		/// Also wired to _textCopyTo.TextChanged, so any edit to the copy path tells listeners to
		/// read ActionButtonText again.
		/// </summary>
		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
			if (ActionButtonTextChanged != null)
			{
				ActionButtonTextChanged(sender, e);
			}
		}

        private void _browseButton_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            // Any result other than OK, such as Cancel, leaves the path and ActionButtonText
            // unchanged and raises nothing.
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                _textCopyTo.Text = folderDialog.SelectedPath;
                // The event is raised here as well, though setting Text above has already raised
                // it through TextChanged whenever the path changed.
                if (ActionButtonTextChanged != null)
                {
                    ActionButtonTextChanged(sender, e);
                }
            }
        }




        private void _radioAutoInstall_CheckedChanged(object sender, System.EventArgs e)
        {
           // This handler also runs when the radio is unchecked. Acting only on Checked makes that
           // case a no-op, because the handler of the radio being checked sets the new state.
           if( _radioAutoInstall.Checked)
           {
              // The two install radios sit in different panels, so WinForms does not make them
              // exclusive; each handler clears the other by hand.
              _radiomanualInstal.Checked=false;
              // Disabling panel3 greys out the copy and e-mail controls together. Their own
              // Enabled values are kept and come back when manual mode enables panel3 again.
              panel3.Enabled =false;
              _labelManualInstall.Enabled =false;
              // This is set to "Install" whichever of the copy and e-mail radios is checked,
              // because those choices only apply in manual mode.
              ActionButtonText = "Install";
              if (ActionButtonTextChanged != null)
              {
                  ActionButtonTextChanged(sender, e);
              }
           }
        }

        private void _radiomanualInstal_CheckedChanged(object sender, System.EventArgs e)
        {
            if( _radiomanualInstal.Checked)
            {
                // Unchecking auto install raises its CheckedChanged, which returns at once because
                // that handler only acts when its radio is checked.
                _radioAutoInstall.Checked = false;
                panel3.Enabled = true;
                _labelManualInstall.Enabled = true;
                // In manual mode the button text follows whichever of the copy and e-mail radios
                // is checked. Those two share panel3, so WinForms keeps exactly one of them
                // checked.
                if (this._radioCopyAgent.Checked)
                {
                    ActionButtonText = "Copy";
                }
                else
                {
                    ActionButtonText = "E-Mail";
                }

                if (ActionButtonTextChanged != null)
                {
                    ActionButtonTextChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// Checking one of the copy and e-mail radios unchecks the other, so both handlers run.
        /// Only the one whose radio is now checked changes anything.
        /// </summary>
        private void _radioCopyAgent_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this._radioCopyAgent.Checked) 
            {
                this._labelEMailAddresses.Enabled = false;
                this._sendEmailButton.Enabled = false;
                this.textBox1.Enabled = false;
                this._labelCopyTo.Enabled =true;
                this._textCopyTo.Enabled=true;
                this._browseButton.Enabled=true;
                // This sets "Copy" without checking the mode. In auto mode panel3 is disabled, so
                // the user cannot reach this radio.
                ActionButtonText = "Copy";
                if (ActionButtonTextChanged != null)
                {
                    ActionButtonTextChanged(sender, e);
                }
            }
        
        }

        private void _radioEMail_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_radioEMail.Checked) 
            {
                this._labelEMailAddresses.Enabled = true;
                this._sendEmailButton.Enabled =true;
                this.textBox1.Enabled = true;
                this._labelCopyTo.Enabled =false;
                this._textCopyTo.Enabled=false;
                this._browseButton.Enabled=false;
                ActionButtonText = "E-Mail";
                if (ActionButtonTextChanged != null)
                {
                    ActionButtonTextChanged(sender, e);
                }
            }
        }
        /// <summary>
        /// Public, so the host can also trigger the mail directly. It reads the addresses from
        /// textBox1 regardless of which radio is checked.
        /// </summary>
        public void SendMail()
        {
            try
            {
                string emailAddress = this.textBox1.Text.Trim();
                string Subject =  "Sitekeeper Mail";
                string body = "";
                // The subject and addresses go into the mailto link without escaping, so a space,
                // '&' or '?' in the address text changes how the mail client reads the link. With
                // several addresses the whole trimmed text goes in as the recipient list.
                string strMailAddress = string.Format(@"mailto:{0}?subject={1}&body={2}", emailAddress, Subject,body); 
                // Process.Start opens the user's default mail handler for the mailto link. If no
                // handler is registered it throws, which the catch below reports in a message box.
                System.Diagnostics.Process.Start(strMailAddress);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Occured" + ex.Message);
            }

        }

        /// <summary>
        /// This button is enabled only when the e-mail radio is checked and manual mode has enabled
        /// panel3.
        /// </summary>
        private void _sendEmailButton_Click(object sender, System.EventArgs e)
        {
            this.SendMail();
        }


        #endregion
    }
    #region MAPIStructures
/// <summary>
/// Used in this file only as the element type of MAPIMessage.Recips, and none of its fields are
/// read here.
/// </summary>
public struct Recipient
    {
        public int Reserved ;
        public int RecipClass;
        public string Name ;
        public string Address ;
        public int EIDSize ;
        public int EntryID ; 
    }
    /// <summary>
    /// Field order and types make up the layout passed to MAPISendMail, so fields must not be
    /// reordered.
    /// </summary>
    public struct MAPIMessage
    {
       public  int Reserved ;
       public string Subject ;
       public string NoteText;
       public string MessageType ;
       public string DateReceived ;
       public string ConversationID ;
       public int Flags ;
       public int RecipCount ;
       public Recipient [] Recips;
    }
    #endregion
}
