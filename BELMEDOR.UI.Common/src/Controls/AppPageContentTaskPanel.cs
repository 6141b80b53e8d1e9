/*
 * The base layout for a task page: a content panel fills the space, and a splitter and a
 * related-task navigator sit docked on the right. The three parts are available to subclasses as
 * protected fields and to other code as read-only properties. The constructor builds and docks all
 * three, so subclass initialization can fill them after base construction.
 */
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.Controls {
	public class AppPageContentTaskPanel : UserControl{
		protected AppPageContentPanel _contentPanel = null;
		protected Splitter _splitter = null;
		protected RelatedTaskNavigator _relatedTaskNavigator = null;

		public AppPageContentPanel ContentPanel{
			get{return _contentPanel;}
		} // property - ContentPanel

		public Splitter Splitter{
			get{return _splitter;}
		} // property - Splitter

		public RelatedTaskNavigator RelatedTaskNavigator{
			get{return _relatedTaskNavigator;}
		} // property - RelatedTaskNavigator

		private System.ComponentModel.Container components = null;

		public AppPageContentTaskPanel() {
			InitializeComponent();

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

		private void MyInitialization() {
			_contentPanel = new AppPageContentPanel();
			_splitter = new Splitter();
			_relatedTaskNavigator = new RelatedTaskNavigator();

			// Suspend the layout for smooth control.
			this.SuspendLayout();

			_contentPanel.Dock = DockStyle.Fill;
			_contentPanel.UseSpecialPaintBackground = false;

			_splitter.BackColor = UIManager.Color.Splitter1;
			_splitter.Dock = DockStyle.Right;
			// The splitter's width and color come from the app-wide UI settings.
			_splitter.Width = UIManager.Measurement.SplitterWidth;
			_splitter.TabStop = false;

			_relatedTaskNavigator.Dock = DockStyle.Right;

			// Because docking runs from the last-added control, the navigator takes the right edge
			// first, the splitter sits just left of it so it can resize the navigator, and the
			// content panel (added first) fills what remains.
			this.Controls.Add(_contentPanel);
			this.Controls.Add(_splitter);
			this.Controls.Add(_relatedTaskNavigator);

			// Resume layout.
			this.ResumeLayout();
		} // method - MyInitialization
	} // class - AppPageContentTaskPanel
} // namespace - BELMEDOR.UI.Common.Controls
