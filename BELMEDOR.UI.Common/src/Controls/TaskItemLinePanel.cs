/*
 * Sets up a LinePanel for task item lists, taking its left and right dock padding, foreground
 * colour and height from UIManager.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	public class TaskItemLinePanel : LinePanel
	{
		public TaskItemLinePanel()
		{
			this.DockPadding.Left = UIManager.Measurement.TaskBarPaddingLeft;
			this.DockPadding.Right = UIManager.Measurement.TaskBarPaddingRight;
			this.ForeColor = UIManager.Color.TaskItemLine;
			// The height is read once, here in the constructor, so a panel that already exists
			// keeps the value it was created with.
			this.Height = UIManager.Measurement.TaskItemLinePanelHeight;
		}
	}
}
