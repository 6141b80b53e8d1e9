using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BELMEDOR.UI.Common.AppPageComponents;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Window holding a report page detached (unpinned) from the report tabs. When the window
	/// closes its pages are pinned back to the tabs they came from.
	/// </summary>
	public class UnpinReportForm : System.Windows.Forms.Form
	{
		private BELMEDOR.UI.Common.Controls.TabControl _tabControl;

		public UnpinReportForm()
		{
			this._tabControl = new BELMEDOR.UI.Common.Controls.TabControl();
			this._tabControl.Dock = DockStyle.Fill;
			this.Controls.Add(this._tabControl);
			this.ClientSize = new Size(800, 600);
			this.ShowInTaskbar = true;
			this.StartPosition = FormStartPosition.WindowsDefaultLocation;
		}

		public BELMEDOR.UI.Common.Controls.TabControl TabControl
		{
			get { return this._tabControl; }
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (e.Cancel)
			{
				return;
			}
			Control[] pages = new Control[this._tabControl.Controls.Count];
			this._tabControl.Controls.CopyTo(pages, 0);
			foreach (Control page in pages)
			{
				if (page is ReportTabPage)
				{
					((ReportTabPage)page).Pin();
				}
			}
		}
	}
}
