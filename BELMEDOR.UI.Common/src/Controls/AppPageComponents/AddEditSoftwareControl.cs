/*
 * Builds a white panel of labelled text boxes and two check boxes that hold a software item's
 * publisher, title, version, install and uninstall command lines, and reboot flags. The
 * constructor runs the designer layout first, and then MyInitialization fills in the localized
 * label texts. When an existing item is being edited rather than a new one added, MyInitialization
 * also disables the identifying fields. Callers reach the entries through properties: three return
 * the text boxes themselves, and the rest wrap a box's Text or a check box's Checked state, so the
 * values live only in the controls.
 */
namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for AddEditSoftwareControl.
    /// </summary>
    public class AddEditSoftwareControl : AppPageStandardPanel
    {
        #region members design

        /// <summary>
        /// Protected so subclasses can relabel or move these controls directly; InitializeComponent
        /// creates every one of them before any other code touches them.
        /// </summary>
        protected System.Windows.Forms.Label _publisherLabel;
        protected System.Windows.Forms.TextBox _publisherText;
        protected System.Windows.Forms.Label _softwareTitleLabel;
        protected System.Windows.Forms.TextBox _softwareTitleText;
        protected System.Windows.Forms.TextBox _versionbTextBox;
        protected System.Windows.Forms.Label _versionLabel;
        protected System.Windows.Forms.TextBox _cmdLineText;
        protected System.Windows.Forms.Label _cmdLineLabel;
        /// <summary>
        /// These are private, unlike the other fields, so subclasses reach the two check boxes only
        /// through RebootRequired and UninstallRebootRequired.
        /// </summary>
        private System.Windows.Forms.CheckBox _rebootRequired;
        private System.Windows.Forms.CheckBox _checkUninstallReboot;
        protected System.Windows.Forms.Label _unInstallCmdLabel;
        protected System.Windows.Forms.TextBox _unInstallCommandLine;

        #endregion

        #region properties

        /// <summary>
        /// Exposes the text box itself, not just its text, so callers can change its state as well
        /// as its contents.
        /// </summary>
        public TextBox PublisherText
        {
            get
            {
                return _publisherText;
            }
        }

        public TextBox SoftwareTitleText
        {
            get
            {
                return _softwareTitleText;
            }
        }

        public TextBox VersionText
        {
            get
            {
                return _versionbTextBox;
            }
        }

        /// <summary>
        /// Reads and writes the same box that VersionText returns.
        /// </summary>
        public string VersionString
        {
            get
            {
                return _versionbTextBox.Text;
            }
            set
            {
                _versionbTextBox.Text = value;
            }
        }

        /// <summary>
        /// Get and set go straight to the check box with no separate stored flag, so setting it at
        /// any time changes what the user sees.
        /// </summary>
        public bool RebootRequired
        {
            get
            {
                return _rebootRequired.Checked;
            }
            set
            {
                _rebootRequired.Checked = value;
            }
        }

        /// <summary>
        /// Independent of RebootRequired; this box sits below the uninstall command line and is
        /// read and written on its own.
        /// </summary>
        public bool UninstallRebootRequired
        {
            get
            {
                return _checkUninstallReboot.Checked;
            }
            set
            {
                _checkUninstallReboot.Checked = value;
            }
        }

        /// <summary>
        /// Wraps the install command line box, not the uninstall one; before anything is typed it
        /// returns an empty string, since the designer sets Text to "".
        /// </summary>
        public string CommandLineOptions
        {
            get
            {
                return _cmdLineText.Text;
            }
            set
            {
                _cmdLineText.Text = value;
            }
        }

        public string UninstallCommandLineOptions
        {
            get
            {
                return _unInstallCommandLine.Text;
            }
            set
            {
                _unInstallCommandLine.Text = value;
            }
        }

        #endregion

        #region class data

        /// <summary>
        /// The designer container; InitializeComponent never adds anything to it, so it stays null
        /// and Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        /// <summary>
        /// bInstall is passed on, but the initialization does not read it. When bAddNew is false,
        /// publisher, title and version become read-only.
        /// </summary>
        public AddEditSoftwareControl(bool bInstall, bool bAddNew)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Must follow InitializeComponent, because MyInitialization writes to the controls
            // that call creates and would throw NullReferenceException on null fields otherwise.
            MyInitialization(bInstall, bAddNew);
        }
        #region Member Methods

        /// <summary>
        /// Nothing here re-enables a box, so a control built with bAddNew false keeps those three
        /// fields disabled unless a caller enables them through PublisherText, SoftwareTitleText or
        /// VersionText.
        /// </summary>
        private void MyInitialization(bool bInstall, bool bAddNew)
        {
            // Set before any paint, so this form is drawn with the dialog background rather than
            // the wizard one.
            _isWizardPage = false;

            // The designer gives the labels no text, so every caption comes from a resource key at
            // run time.
            _publisherLabel.Text = LocalizableResources.GetString(
                "string.AddEditSoftwareControl.PublisherLabelText");
            _softwareTitleLabel.Text = LocalizableResources.GetString(
                "string.AddEditSoftwareControl.SoftwareTitleLabelText");
            _versionLabel.Text = LocalizableResources.GetString(
                "string.AddEditSoftwareControl.SoftwareVersion");
            _cmdLineLabel.Text = LocalizableResources.GetString(
                "string.AddEditSoftwareControl.CommandLineParametersLabelText");
            // The designer placeholder "checkBox1" is replaced here for both check boxes.
            _rebootRequired.Text = LocalizableResources.GetString(
                "string.AddEditSoftwareControl.RequiresCheckBoxText");
            _checkUninstallReboot.Text = LocalizableResources.GetString(
                "string.AddEditSoftwareControl.UninstallRequiresCheckBoxText");
            _unInstallCmdLabel.Text = LocalizableResources.GetString(
                "string.AddEditSoftwareControl.UnInstallCmdLineLabelText");

            //some properties are disabled when not adding a new software
            if (!bAddNew)
            {
                // When editing, the fields that identify the software cannot change. Only the
                // command lines and reboot flags stay editable.
                _publisherText.Enabled = false;
                _softwareTitleText.Enabled = false;
                _versionbTextBox.Enabled = false;
            }
        }

        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit dispose, while the base call runs in
            // both cases and must come last.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._publisherLabel = new System.Windows.Forms.Label();
            this._publisherText = new System.Windows.Forms.TextBox();
            this._softwareTitleText = new System.Windows.Forms.TextBox();
            this._softwareTitleLabel = new System.Windows.Forms.Label();
            this._versionbTextBox = new System.Windows.Forms.TextBox();
            this._versionLabel = new System.Windows.Forms.Label();
            this._cmdLineText = new System.Windows.Forms.TextBox();
            this._rebootRequired = new System.Windows.Forms.CheckBox();
            this._cmdLineLabel = new System.Windows.Forms.Label();
            this._checkUninstallReboot = new System.Windows.Forms.CheckBox();
            this._unInstallCmdLabel = new System.Windows.Forms.Label();
            this._unInstallCommandLine = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _publisherLabel
            // 
            this._publisherLabel.Location = new System.Drawing.Point(88, 40);
            this._publisherLabel.Name = "_publisherLabel";
            this._publisherLabel.Size = new System.Drawing.Size(140, 30);
            this._publisherLabel.TabIndex = 0;
            // 
            // _publisherText
            // 
            this._publisherText.Location = new System.Drawing.Point(208, 40);
            this._publisherText.Name = "_publisherText";
            this._publisherText.Size = new System.Drawing.Size(264, 22);
            this._publisherText.TabIndex = 1;
            this._publisherText.Text = "";
            // 
            // _softwareTitleText
            // 
            this._softwareTitleText.Location = new System.Drawing.Point(208, 80);
            this._softwareTitleText.Name = "_softwareTitleText";
            this._softwareTitleText.Size = new System.Drawing.Size(264, 22);
            this._softwareTitleText.TabIndex = 3;
            this._softwareTitleText.Text = "";
            // 
            // _softwareTitleLabel
            // 
            this._softwareTitleLabel.Location = new System.Drawing.Point(88, 80);
            this._softwareTitleLabel.Name = "_softwareTitleLabel";
            this._softwareTitleLabel.Size = new System.Drawing.Size(120, 23);
            this._softwareTitleLabel.TabIndex = 2;
            // 
            // _versionbTextBox
            // 
            this._versionbTextBox.Location = new System.Drawing.Point(208, 120);
            this._versionbTextBox.Name = "_versionbTextBox";
            this._versionbTextBox.Size = new System.Drawing.Size(264, 22);
            this._versionbTextBox.TabIndex = 5;
            this._versionbTextBox.Text = "";
            // 
            // _versionLabel
            // 
            this._versionLabel.Location = new System.Drawing.Point(88, 120);
            this._versionLabel.Name = "_versionLabel";
            this._versionLabel.Size = new System.Drawing.Size(120, 23);
            this._versionLabel.TabIndex = 4;
            // 
            // _cmdLineText
            // 
            this._cmdLineText.Location = new System.Drawing.Point(208, 160);
            this._cmdLineText.Name = "_cmdLineText";
            this._cmdLineText.Size = new System.Drawing.Size(264, 22);
            this._cmdLineText.TabIndex = 5;
            this._cmdLineText.Text = "";
            // 
            // _rebootRequired
            // 
            this._rebootRequired.Location = new System.Drawing.Point(208, 192);
            this._rebootRequired.Name = "_rebootRequired";
            this._rebootRequired.Size = new System.Drawing.Size(224, 24);
            this._rebootRequired.TabIndex = 6;
            this._rebootRequired.Text = "checkBox1";
            // 
            // _cmdLineLabel
            // 
            this._cmdLineLabel.Location = new System.Drawing.Point(88, 160);
            this._cmdLineLabel.Name = "_cmdLineLabel";
            this._cmdLineLabel.Size = new System.Drawing.Size(120, 32);
            this._cmdLineLabel.TabIndex = 4;
            // 
            // _checkUninstallReboot
            // 
            this._checkUninstallReboot.Location = new System.Drawing.Point(208, 264);
            this._checkUninstallReboot.Name = "_checkUninstallReboot";
            this._checkUninstallReboot.Size = new System.Drawing.Size(248, 24);
            this._checkUninstallReboot.TabIndex = 6;
            this._checkUninstallReboot.Text = "checkBox1";
            // 
            // _unInstallCmdLabel
            // 
            this._unInstallCmdLabel.Location = new System.Drawing.Point(88, 232);
            this._unInstallCmdLabel.Name = "_unInstallCmdLabel";
            this._unInstallCmdLabel.Size = new System.Drawing.Size(120, 56);
            this._unInstallCmdLabel.TabIndex = 4;
            // 
            // _unInstallCommandLine
            // 
            this._unInstallCommandLine.Location = new System.Drawing.Point(208, 232);
            this._unInstallCommandLine.Name = "_unInstallCommandLine";
            this._unInstallCommandLine.Size = new System.Drawing.Size(264, 22);
            this._unInstallCommandLine.TabIndex = 5;
            this._unInstallCommandLine.Text = "";
            // 
            // AddEditSoftwareControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._publisherText);
            this.Controls.Add(this._publisherLabel);
            this.Controls.Add(this._softwareTitleText);
            this.Controls.Add(this._softwareTitleLabel);
            this.Controls.Add(this._versionbTextBox);
            this.Controls.Add(this._versionLabel);
            this.Controls.Add(this._cmdLineText);
            this.Controls.Add(this._cmdLineLabel);
            this.Controls.Add(this._unInstallCmdLabel);
            this.Controls.Add(this._unInstallCommandLine);
            this.Controls.Add(this._rebootRequired);
            this.Controls.Add(this._checkUninstallReboot);
            this.Name = "AddEditSoftwareControl";
            this.Size = new System.Drawing.Size(925, 512);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
