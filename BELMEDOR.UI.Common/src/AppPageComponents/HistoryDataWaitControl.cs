/*
 * A panel that fills its parent and shows a waiting message while history data loads. It stacks
 * three children at the top: a title, a longer description, and a progress bar that animates
 * continuously. The constructor runs the designer setup first, then MyInitialization, which
 * creates and lays out all three children. The bar is exposed read-only through WaitProgressBar;
 * the panel keeps no other state.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;
using Syncfusion.Windows.Forms.Tools;

namespace BELMEDOR.UI.Common.AppPageComponents
{
	public class HistoryDataWaitControl : Panel
	{
		protected Label _waitTitle = null;
		protected Label _waitContentLabel = null;
		protected Syncfusion.Windows.Forms.Tools.ProgressBarEx _waitProgressBar = null;

		/// <summary>
		/// Exposes the bar built in MyInitialization so callers can adjust or hide it; no setter
		/// exists, so the instance cannot be swapped.
		/// </summary>
		public Syncfusion.Windows.Forms.Tools.ProgressBarEx WaitProgressBar{
			get{return _waitProgressBar;}
		} // property - WaitProgressBar

		private System.ComponentModel.Container components = null;

		public HistoryDataWaitControl() {
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			// Local initializations
			MyInitialization();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Children are created first and configured while layout is suspended, so docking is
		/// computed once in ResumeLayout rather than after each property change.
		/// </summary>
		private void MyInitialization() {

			_waitTitle = new Label();
			_waitContentLabel = new Label();
			_waitProgressBar = new Syncfusion.Windows.Forms.Tools.ProgressBarEx();

			// Suspend the layout for smooth control.
			this.SuspendLayout();

			_waitTitle.Text = LocalizableResources.GetString("string.InventoryReportWaitHistoryData");
			_waitTitle.Font = UIManager.Font.AppPageContentTitle;
			_waitTitle.Size = new Size(400, 20);
			_waitTitle.Dock = DockStyle.Top;
			_waitTitle.Location = new Point(30, 0);

			_waitContentLabel.Text = LocalizableResources.GetString("string.InventoryReportWaitHistoryDataDescription");
			_waitContentLabel.Font = UIManager.Font.Normal;
			// Top docking stretches only the width, so this 75-pixel height is kept and leaves
			// room for a description that wraps over several lines.
			_waitContentLabel.Size = new Size(400, 75);
			_waitContentLabel.Dock = DockStyle.Top;

			_waitProgressBar.Anchor =
				System.Windows.Forms.AnchorStyles.Top |
				System.Windows.Forms.AnchorStyles.Left |
				System.Windows.Forms.AnchorStyles.Right;
			_waitProgressBar.ThemesEnabled = true;
			_waitProgressBar.TextVisible = false;
			_waitProgressBar.WaitingGradientEnabled = true;
			_waitProgressBar.WaitingGradientInterval = 100;
			_waitProgressBar.WaitingGradientWidth = 100;
			_waitProgressBar.GradientEndColor = UIManager.Color.AppPageWizardTitle;
			_waitProgressBar.GradientStartColor = System.Drawing.Color.White;
			// The waiting-gradient style animates without a percentage, which is why no Value or
			// Maximum is set and the text is hidden.
			_waitProgressBar.ProgressStyle = Syncfusion.Windows.Forms.Tools.ProgressBarStyles.WaitingGradient;
			_waitProgressBar.Height = 20;
			_waitProgressBar.Dock = DockStyle.Top;

			this.Dock = DockStyle.Fill;
			// The padding insets the docked children from the top, left and right edges using the
			// app's work-area measurements; no bottom padding is set.
			this.DockPadding.Top = UIManager.Measurement.WorkAreaPaddingTop;
			this.DockPadding.Left = UIManager.Measurement.WorkAreaPaddingLeft;
			this.DockPadding.Right = UIManager.Measurement.WorkAreaPaddingRight;
			// Docking is laid out from the last-added control first, so the title (added last)
			// sits at the top, the description below it, and the progress bar below that.
			this.Controls.Add(_waitProgressBar);
			this.Controls.Add(_waitContentLabel);
			this.Controls.Add(_waitTitle);

			// Resume layout.
			this.ResumeLayout();
		} // method - MyInitialization
	} // class - HistoryDataWaitControl
} // namespace - BELMEDOR.UI.Common.AppPageComponents
