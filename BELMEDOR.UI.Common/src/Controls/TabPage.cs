/*
 * Tab page derived from Syncfusion's TabPageExt whose paint overrides simply pass straight through
 * to the base class.
 */
using Syncfusion.Windows.Forms.Tools;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	public class TabPage : Syncfusion.Windows.Forms.Tools.TabPageExt
	{
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);
		}
		
	
	}
}
