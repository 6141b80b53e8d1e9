/*
 * A transparent user control that fills its parent and paints its own background through
 * UIManager. IsWizardPage chooses between the wizard and dialog panel styles. Any BackgroundImage
 * is then drawn scaled into the lower-right area. GettingStartedPage adds one to its inner panel
 * as its content area.
 */
namespace BELMEDOR.UI.Common.Controls
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using BELMEDOR.UI.Common;

	/// <summary>
	/// Summary description for AppPage.
	/// </summary>
	public class AppPageStandardPanel : System.Windows.Forms.UserControl
	{
        #region Properties

        /// <summary>
        /// Defaults to true. The setter does not invalidate the control, so a change appears at the
        /// next repaint.
        /// </summary>
        public bool IsWizardPage
        {
            get
            {
                return _isWizardPage;
            }
            set
            {
                _isWizardPage = value;
            }
        }

        #endregion

        #region class data

		private System.ComponentModel.Container components = null;

		protected bool _isWizardPage = true;

        #endregion

        public AppPageStandardPanel()
		{
            // SupportsTransparentBackColor must be set before BackColor becomes Color.Transparent
            // in MyInitialization, or WinForms throws. UserPaint lets OnPaintBackground do the
            // drawing.
            this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            MyInitialization();
		}

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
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
            components = new System.ComponentModel.Container();
        }
        #endregion

        #region Member Methods
		
        private void MyInitialization()
		{
            this.BackColor = Color.Transparent;

            this.Dock = System.Windows.Forms.DockStyle.Fill;
		}

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Draw the wizard or dialog panel background

            Rectangle rPageRect =
                new Rectangle(0, 0, this.Width, this.Height);

            UIManager.PartType iType;

            // The wizard style is used unless IsWizardPage was set to false.
            if (_isWizardPage)
            {
                iType = UIManager.PartType.AppPageWizardPanel;
            }
            else
            {
                iType = UIManager.PartType.AppPageDialogPanel;
            }

            UIManager.DrawBackground(this, pevent.Graphics, iType, UIManager.StateType.None, rPageRect);

            // Draw the image
            if (this.BackgroundImage != null)
            {
                // The image is stretched to the right half and lower two thirds. For a 600x300
                // client area it lands at (300, 100) with size 300x200.
                pevent.Graphics.DrawImage(this.BackgroundImage, this.ClientRectangle.Width / 2,
                     this.ClientRectangle.Height / 3, this.ClientRectangle.Width / 2, this.ClientRectangle.Height * 2 / 3);
            }

        }

        #endregion

       }
}
