// Stand-in for the Syncfusion Windows Forms libraries (a paid product not available here):
// Syncfusion.Drawing, the gradient brush description the console gives labels and calendars.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Drawing
{
	/// <summary>
	/// Direction of a gradient. The console names Vertical and also passes the number 4; this
	/// stand-in paints every value top to bottom.
	/// </summary>
	public enum GradientStyle
	{
		Vertical = 1
	}

	/// <summary>
	/// A two-colour gradient fill.
	/// </summary>
	public class BrushInfo
	{
		private Color _foreColor;
		private Color _backColor;

		public BrushInfo(GradientStyle style, Color foreColor, Color backColor)
		{
			_foreColor = foreColor;
			_backColor = backColor;
		}

		/// <summary>
		/// Fills the rectangle with the gradient, from the first colour to the second.
		/// </summary>
		internal void Fill(Graphics g, Rectangle bounds)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			using (LinearGradientBrush brush = new LinearGradientBrush(bounds, _foreColor, _backColor, LinearGradientMode.Vertical))
			{
				g.FillRectangle(brush, bounds);
			}
		}
	}
}
