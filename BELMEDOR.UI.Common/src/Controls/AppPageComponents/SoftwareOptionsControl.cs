/*
 * A Windows Forms page stacks docked panels from top to bottom: a bold title, the job name and
 * description inputs, the selected software, the selected computers and the set-it-and-forget-it
 * option, each separated by a thin grey line. The constructor first builds the controls with
 * InitializeComponent and then fills the label texts from localized resources. Callers push the
 * wizard's earlier choices in through write-only setters, which write straight into labels and the
 * read-only text box. The name and description boxes are exposed as controls, so callers read what
 * the user typed from them.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using BELMEDOR.UI.Common;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
    /// <summary>
    /// Wizard page for an install job. The user enters the job name and description, and the page
    /// shows the software, computers and option passed in.
    /// </summary>
    public class SoftwareOptionsControl : AppPageStandardPanel
    {
        private Label nameLabel;
        private TextBox nameText;
        private Label descriptionLabel;
        private TextBox descriptionText;
        private Panel panel2;
        private Panel _titlepanel1;
        private Label _title1Label;
        private Panel _titlePanel2;
        private Label _titleLabel2;
        private Panel _selSoftwarePanel;
        private Label _selSoftwareLabel;
        private Panel _titlePanel3;
        private Label _titleLablel3;
        private Panel _SelectedComputerPanel;
        private ListView _computerlistView;
        private Panel _titlePanel4;
        private Panel _SetItPanel;
        private Label _labelSetIt;
        private Label _titleLabel4;
        protected LinePanel line1;
        protected LinePanel line2;
        protected LinePanel line3;
        protected LinePanel line4;

        private string _selectedSoftware;
        /// <summary>
        /// Returns the TextBox control itself, so a caller reads or changes its Text directly and
        /// sees the user's live input.
        /// </summary>
        public TextBox NameText
        {
            get { return nameText; }
        }
        public TextBox DescriptionText
        {
            get { return descriptionText; }
        }
        public string SelectedSoftwareName
        {
            // Write-only. The value is shown as it is given in the label under the
            // selected-software title.
            set 
            {
                _selectedSoftware = value;
                _selSoftwareLabel.Text = _selectedSoftware;            
            }
        }

        private string _setitandFogetItOption;
        
        public string SetItAndForgetIt
        {
            // Write-only. The chosen option text is shown in the label under the
            // set-it-and-forget-it title.
            set 
            { 
                _setitandFogetItOption = value;
                _labelSetIt.Text = _setitandFogetItOption;
            }
        }

        private StringCollection _selectedComputerList;
        /// <summary>
        /// Read-only, borderless and multiline, with both scroll bars, so a long list of computer
        /// names can be scrolled inside the 72-pixel-high box.
        /// </summary>
        private TextBox _computerListTextBox;
        public StringCollection SelectedComputerList
        {
            // A null collection throws at the first foreach, after the list view has already been
            // cleared. An empty collection leaves both the list view and the text box empty.
            set 
            {
                _selectedComputerList = value;
                // ListView.Clear removes the columns as well as the items, and the list view is
                // hidden by the designer, so the text box is what the user sees.
                _computerlistView.Clear();
                foreach (string s in _selectedComputerList)
                {
                    _computerlistView.Items.Add(s);
                }
                // The computer names are copied into a string array because TextBox.Lines takes an
                // array, and it shows one name per line. A StringCollection of three names gives a
                // three-element array and three lines.
                string[] a = new string [_selectedComputerList.Count];
                // i always stays below a.Length because the array is sized from Count of the same
                // collection that the loop walks.
                int i = 0;
                foreach (string s in _selectedComputerList)
                {
                    a[i] = s;
                    i ++;
                }
                _computerListTextBox.Lines = a;
            }
        }  
        private System.ComponentModel.Container components = null;
  
        public SoftwareOptionsControl()
        {
            // The setters below write into controls that InitializeComponent creates, so they work
            // only after the constructor has returned.
            InitializeComponent();
            MyInitialization();
       }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>

        protected override void Dispose( bool disposing )
        {
            // disposing is true on an explicit Dispose call and false from the finalizer, and
            // managed components must only be touched in the first case.
            if (disposing)
            {
                // components is never assigned in this class, so the check keeps Dispose from
                // throwing on null.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // Runs in both cases so the base control still frees its own resources and disposes
            // the child controls it holds.
            base.Dispose( disposing );
        }	

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameLabel = new Label();
            this.descriptionLabel = new Label();
            this.nameText = new TextBox();
            this.descriptionText = new TextBox();
            this._titlepanel1 = new Panel();
            this.panel2 = new Panel();
            this._title1Label = new Label();
            this._titlePanel2 = new Panel();
            this._titleLabel2 = new Label();
            this._selSoftwarePanel = new Panel();
            this._selSoftwareLabel = new Label();
            this._titlePanel3 = new Panel();
            this._titleLablel3 = new Label();
            this._SelectedComputerPanel = new Panel();
            this._computerListTextBox = new TextBox();
            this._computerlistView = new ListView();
            this._titlePanel4 = new Panel();
            this._titleLabel4 = new Label();
            this._SetItPanel = new Panel();
            this._labelSetIt = new Label();
            this.line1 = new LinePanel();
            this.line2 = new LinePanel();
            this.line3 = new LinePanel();
            this.line4 = new LinePanel();
            this._titlepanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this._titlePanel2.SuspendLayout();
            this._selSoftwarePanel.SuspendLayout();
            this._titlePanel3.SuspendLayout();
            this._SelectedComputerPanel.SuspendLayout();
            this._titlePanel4.SuspendLayout();
            this._SetItPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.BackColor = System.Drawing.Color.White;
            this.nameLabel.Location = new System.Drawing.Point(30, 8);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(80, 20);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Test:";
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.BackColor = System.Drawing.Color.White;
            this.descriptionLabel.Location = new System.Drawing.Point(30, 32);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(80, 23);
            this.descriptionLabel.TabIndex = 0;
            this.descriptionLabel.Text = "Test:";
            // 
            // nameText
            // 
            this.nameText.Location = new System.Drawing.Point(120, 8);
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(440, 22);
            this.nameText.TabIndex = 1;
            this.nameText.Text = "";
            // 
            // descriptionText
            // 
            this.descriptionText.Location = new System.Drawing.Point(120, 32);
            this.descriptionText.Multiline = true;
            this.descriptionText.Name = "descriptionText";
            this.descriptionText.Size = new System.Drawing.Size(592, 48);
            this.descriptionText.TabIndex = 1;
            this.descriptionText.Text = "";
            // 
            // _titlepanel1
            // 
            this._titlepanel1.BackColor = System.Drawing.Color.Transparent;
            this._titlepanel1.Controls.Add(this.nameLabel);
            this._titlepanel1.Controls.Add(this.descriptionLabel);
            this._titlepanel1.Controls.Add(this.nameText);
            this._titlepanel1.Controls.Add(this.descriptionText);
            this._titlepanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this._titlepanel1.DockPadding.Left = 30;
            this._titlepanel1.Location = new System.Drawing.Point(0, 38);
            this._titlepanel1.Name = "_titlepanel1";
            this._titlepanel1.Size = new System.Drawing.Size(925, 88);
            this._titlepanel1.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this._title1Label);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.DockPadding.Left = 30;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(925, 36);
            this.panel2.TabIndex = 3;
            // 
            // _title1Label
            // 
            this._title1Label.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._title1Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._title1Label.Location = new System.Drawing.Point(30, 20);
            this._title1Label.Name = "_title1Label";
            this._title1Label.Size = new System.Drawing.Size(895, 16);
            this._title1Label.TabIndex = 0;
            this._title1Label.Text = "label1";
            // 
            // _titlePanel2
            // 
            this._titlePanel2.BackColor = System.Drawing.Color.Transparent;
            this._titlePanel2.Controls.Add(this._titleLabel2);
            this._titlePanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this._titlePanel2.DockPadding.Left = 30;
            this._titlePanel2.Location = new System.Drawing.Point(0, 126);
            this._titlePanel2.Name = "_titlePanel2";
            this._titlePanel2.Size = new System.Drawing.Size(925, 24);
            this._titlePanel2.TabIndex = 3;
            // 
            // _titleLabel2
            // 
            this._titleLabel2.BackColor = System.Drawing.Color.Transparent;
            this._titleLabel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._titleLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._titleLabel2.Location = new System.Drawing.Point(30, 8);
            this._titleLabel2.Name = "_titleLabel2";
            this._titleLabel2.Size = new System.Drawing.Size(895, 16);
            this._titleLabel2.TabIndex = 0;
            this._titleLabel2.Text = "label1";
            // 
            // _selSoftwarePanel
            // 
            this._selSoftwarePanel.BackColor = System.Drawing.Color.Transparent;
            this._selSoftwarePanel.Controls.Add(this._selSoftwareLabel);
            this._selSoftwarePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._selSoftwarePanel.DockPadding.Left = 30;
            this._selSoftwarePanel.Location = new System.Drawing.Point(0, 152);
            this._selSoftwarePanel.Name = "_selSoftwarePanel";
            this._selSoftwarePanel.Size = new System.Drawing.Size(925, 30);
            this._selSoftwarePanel.TabIndex = 3;
            // 
            // _selSoftwareLabel
            // 
            this._selSoftwareLabel.BackColor = System.Drawing.Color.Transparent;
            this._selSoftwareLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._selSoftwareLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._selSoftwareLabel.Location = new System.Drawing.Point(30, 0);
            this._selSoftwareLabel.Name = "_selSoftwareLabel";
            this._selSoftwareLabel.Size = new System.Drawing.Size(895, 16);
            this._selSoftwareLabel.TabIndex = 0;
            // 
            // _titlePanel3
            // 
            this._titlePanel3.BackColor = System.Drawing.Color.Transparent;
            this._titlePanel3.Controls.Add(this._titleLablel3);
            this._titlePanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this._titlePanel3.DockPadding.Left = 30;
            this._titlePanel3.Location = new System.Drawing.Point(0, 182);
            this._titlePanel3.Name = "_titlePanel3";
            this._titlePanel3.Size = new System.Drawing.Size(925, 24);
            this._titlePanel3.TabIndex = 3;
            // 
            // _titleLablel3
            // 
            this._titleLablel3.BackColor = System.Drawing.Color.Transparent;
            this._titleLablel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._titleLablel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._titleLablel3.Location = new System.Drawing.Point(30, 8);
            this._titleLablel3.Name = "_titleLablel3";
            this._titleLablel3.Size = new System.Drawing.Size(895, 16);
            this._titleLablel3.TabIndex = 0;
            this._titleLablel3.Text = "label1";
            // 
            // _SelectedComputerPanel
            // 
            this._SelectedComputerPanel.BackColor = System.Drawing.Color.Transparent;
            this._SelectedComputerPanel.Controls.Add(this._computerListTextBox);
            this._SelectedComputerPanel.Controls.Add(this._computerlistView);
            this._SelectedComputerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._SelectedComputerPanel.DockPadding.Left = 30;
            this._SelectedComputerPanel.Location = new System.Drawing.Point(0, 208);
            this._SelectedComputerPanel.Name = "_SelectedComputerPanel";
            this._SelectedComputerPanel.Size = new System.Drawing.Size(925, 88);
            this._SelectedComputerPanel.TabIndex = 3;
            // 
            // _computerListTextBox
            // 
            this._computerListTextBox.BackColor = System.Drawing.SystemColors.HighlightText;
            this._computerListTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._computerListTextBox.Location = new System.Drawing.Point(32, 8);
            this._computerListTextBox.Multiline = true;
            this._computerListTextBox.Name = "_computerListTextBox";
            this._computerListTextBox.ReadOnly = true;
            this._computerListTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._computerListTextBox.Size = new System.Drawing.Size(592, 72);
            this._computerListTextBox.TabIndex = 1;
            this._computerListTextBox.Text = "";
            // 
            // _computerlistView
            // 
            this._computerlistView.AllowColumnReorder = true;
            this._computerlistView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._computerlistView.LabelWrap = false;
            this._computerlistView.Location = new System.Drawing.Point(432, 8);
            this._computerlistView.Name = "_computerlistView";
            this._computerlistView.Size = new System.Drawing.Size(264, 72);
            this._computerlistView.TabIndex = 0;
            this._computerlistView.View = System.Windows.Forms.View.SmallIcon;
            this._computerlistView.Visible = false;
            // 
            // _titlePanel4
            // 
            this._titlePanel4.BackColor = System.Drawing.Color.Transparent;
            this._titlePanel4.Controls.Add(this._titleLabel4);
            this._titlePanel4.Dock = System.Windows.Forms.DockStyle.Top;
            this._titlePanel4.DockPadding.Left = 30;
            this._titlePanel4.Location = new System.Drawing.Point(0, 296);
            this._titlePanel4.Name = "_titlePanel4";
            this._titlePanel4.Size = new System.Drawing.Size(925, 24);
            this._titlePanel4.TabIndex = 3;
            // 
            // _titleLabel4
            // 
            this._titleLabel4.BackColor = System.Drawing.Color.Transparent;
            this._titleLabel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._titleLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._titleLabel4.Location = new System.Drawing.Point(30, 0);
            this._titleLabel4.Name = "_titleLabel4";
            this._titleLabel4.Size = new System.Drawing.Size(895, 24);
            this._titleLabel4.TabIndex = 0;
            // 
            // _SetItPanel
            // 
            this._SetItPanel.BackColor = System.Drawing.Color.Transparent;
            this._SetItPanel.Controls.Add(this._labelSetIt);
            this._SetItPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._SetItPanel.DockPadding.Left = 30;
            this._SetItPanel.Location = new System.Drawing.Point(0, 322);
            this._SetItPanel.Name = "_SetItPanel";
            this._SetItPanel.Size = new System.Drawing.Size(925, 56);
            this._SetItPanel.TabIndex = 3;
            // 
            // _labelSetIt
            // 
            this._labelSetIt.BackColor = System.Drawing.Color.Transparent;
            this._labelSetIt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._labelSetIt.Location = new System.Drawing.Point(30, 8);
            this._labelSetIt.Name = "_labelSetIt";
            this._labelSetIt.Size = new System.Drawing.Size(704, 16);
            this._labelSetIt.TabIndex = 0;
            // 
            // line1
            // 
            this.line1.Dock = System.Windows.Forms.DockStyle.Top;
            this.line1.DockPadding.Left = 30;
            this.line1.ForeColor = System.Drawing.Color.DarkGray;
            this.line1.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Top;
            this.line1.LineType = BELMEDOR.UI.Common.Controls.LineType.Horizontal;
            this.line1.LineWidth = 1;
            this.line1.Location = new System.Drawing.Point(0, 36);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(925, 2);
            this.line1.TabIndex = 7;
            // 
            // line2
            // 
            this.line2.Dock = System.Windows.Forms.DockStyle.Top;
            this.line2.DockPadding.Left = 30;
            this.line2.ForeColor = System.Drawing.Color.DarkGray;
            this.line2.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Top;
            this.line2.LineType = BELMEDOR.UI.Common.Controls.LineType.Horizontal;
            this.line2.LineWidth = 1;
            this.line2.Location = new System.Drawing.Point(0, 150);
            this.line2.Name = "line2";
            this.line2.Size = new System.Drawing.Size(925, 2);
            this.line2.TabIndex = 6;
            // 
            // line3
            // 
            this.line3.Dock = System.Windows.Forms.DockStyle.Top;
            this.line3.DockPadding.Left = 30;
            this.line3.ForeColor = System.Drawing.Color.DarkGray;
            this.line3.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Top;
            this.line3.LineType = BELMEDOR.UI.Common.Controls.LineType.Horizontal;
            this.line3.LineWidth = 1;
            this.line3.Location = new System.Drawing.Point(0, 206);
            this.line3.Name = "line3";
            this.line3.Size = new System.Drawing.Size(925, 2);
            this.line3.TabIndex = 5;
            // 
            // line4
            // 
            this.line4.Dock = System.Windows.Forms.DockStyle.Top;
            this.line4.DockPadding.Left = 30;
            this.line4.ForeColor = System.Drawing.Color.DarkGray;
            this.line4.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Top;
            this.line4.LineType = BELMEDOR.UI.Common.Controls.LineType.Horizontal;
            this.line4.LineWidth = 1;
            this.line4.Location = new System.Drawing.Point(0, 320);
            this.line4.Name = "line4";
            this.line4.Size = new System.Drawing.Size(925, 2);
            this.line4.TabIndex = 4;
            // 
            // SoftwareOptionsControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._SetItPanel);
            this.Controls.Add(this.line4);
            this.Controls.Add(this._titlePanel4);
            this.Controls.Add(this._SelectedComputerPanel);
            this.Controls.Add(this.line3);
            this.Controls.Add(this._titlePanel3);
            this.Controls.Add(this._selSoftwarePanel);
            this.Controls.Add(this.line2);
            this.Controls.Add(this._titlePanel2);
            this.Controls.Add(this._titlepanel1);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.panel2);
            this.Name = "SoftwareOptionsControl";
            this.Size = new System.Drawing.Size(925, 512);
            this._titlepanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this._titlePanel2.ResumeLayout(false);
            this._selSoftwarePanel.ResumeLayout(false);
            this._titlePanel3.ResumeLayout(false);
            this._SelectedComputerPanel.ResumeLayout(false);
            this._titlePanel4.ResumeLayout(false);
            this._SetItPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Runs after InitializeComponent, when every control the method touches already exists.
        /// </summary>
        private void MyInitialization()
        {
            _titlepanel1.SuspendLayout();
            panel2.SuspendLayout();
            _titlePanel2.SuspendLayout();
            _selSoftwarePanel.SuspendLayout();
            _titlePanel3.SuspendLayout();
            _SelectedComputerPanel.SuspendLayout();
            _titlePanel4.SuspendLayout();
            _SetItPanel.SuspendLayout();
            this.SuspendLayout();
            _titlepanel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            _titlePanel2.ResumeLayout(false);
            _selSoftwarePanel.ResumeLayout(false);
            _titlePanel3.ResumeLayout(false);
            _SelectedComputerPanel.ResumeLayout(false);
            _titlePanel4.ResumeLayout(false);
            _SetItPanel.ResumeLayout(false);
            this.ResumeLayout(false);

            // The labels are set from localized resources after InitializeComponent has run, so
            // these texts replace the designer placeholders "Test:" and "label1".
            this.nameLabel.Text = LocalizableResources.GetString("string.SoftwareOptionsControl.NameLabelText");
            this.descriptionLabel.Text = LocalizableResources.GetString("string.SoftwareOptionsControl.DescriptionLabelText");
            // Each key follows the pattern string.SoftwareOptionsControl.<Name>, and the returned
            // string replaces the label's text as it is.
            this._title1Label.Text = LocalizableResources.GetString("string.SoftwareOptionsControl.InstallJobTitle");
            this._titleLabel2.Text = LocalizableResources.GetString("string.SoftwareOptionsControl.SelectedSoftwareTitle");
            this._titleLablel3.Text = LocalizableResources.GetString("string.SoftwareOptionsControl.SelectedComputerTitle");
            // The fourth title is left without text by the designer, so this line is the only
            // place its text is set.
            this._titleLabel4.Text = LocalizableResources.GetString("string.SoftwareOptionsControl.SetitTitle");
        }

        
    }
}
