/*
 * A panel that paints one straight line in its ForeColor, horizontal or vertical, inside the area
 * left by DockPadding. LineAlignment picks the position. For horizontal lines, Top and Bottom mean
 * the top and bottom padding edges. For vertical lines, Top means the left padding edge and Bottom
 * the right one. Any other value centres the line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;

namespace BELMEDOR.UI.Common.Controls
{
	public class LinePanel : Panel
	{
		public LinePanel() : base()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			// With the default width of 1 and no padding, this gives a height of 1 pixel.
			this.Height = LineWidth + this.DockPadding.Top + this.DockPadding.Bottom;
		}
		#region variables
		protected LineType _lineType = LineType.Horizontal;
		protected LineAlignment _lineAlignment = LineAlignment.Middle;
		protected int _lineWidth = 1;
		#endregion variables

		#region property
		public int LineWidth
		{
			get
			{
				return _lineWidth;
			}
			set
			{
				// The value is clamped to the current Height, even for vertical lines; with a
				// Height of 5, setting 8 stores 5.
				_lineWidth = Math.Min(this.Height, value);
			}
		}
		public LineType LineType
		{
			get
			{
				return _lineType;
			}
			set
			{
				_lineType = value;
			}
		}

		public LineAlignment LineAlignment
		{
			get
			{
				return _lineAlignment;
			}
			set
			{
				_lineAlignment = value;
			}
		}
		#endregion property
		protected override void OnPaint(PaintEventArgs e)
		{									
			Graphics g;
			Pen p;

			g = e.Graphics;
			// A new pen is created for each paint, sized to the line width, and disposed at the
			// end.
			p = new Pen(this.ForeColor, _lineWidth);			
			if( _lineType == LineType.Vertical )
			{
				if(  _lineAlignment == LineAlignment.Top)
				{				
					g.DrawLine( p,
						this.DockPadding.Left, this.DockPadding.Top,
						this.DockPadding.Left, this.Height - this.DockPadding.Bottom);
				}
				else if( _lineAlignment == LineAlignment.Bottom)
				{				
					g.DrawLine( p,
						this.Width - this.DockPadding.Right, this.DockPadding.Top,
						this.Width - this.DockPadding.Right, this.Height - this.DockPadding.Bottom);
				}
				else
				{				
					// The centred vertical line uses half the width and ignores the left and right
					// padding; for example, a width of 41 gives x = 20.
					g.DrawLine( p,
						this.Width /2, this.DockPadding.Top,
						this.Width /2, this.Height - this.DockPadding.Bottom);
				}
			}
			else
			{
				if(  _lineAlignment == LineAlignment.Top)
				{				
					g.DrawLine( p,
						this.DockPadding.Left, this.DockPadding.Top,
						this.Width - this.DockPadding.Right, this.DockPadding.Top);
				}
				else if( _lineAlignment == LineAlignment.Bottom)
				{				
					g.DrawLine( p,
						this.DockPadding.Left, this.Height - this.DockPadding.Bottom ,
						this.Width - this.DockPadding.Right, this.Height - this.DockPadding.Bottom);
				}
				else
				{				
					g.DrawLine( p,
						this.DockPadding.Left, this.Height /2,
						this.Width - this.DockPadding.Right, this.Height /2);
				}
			}

			p.Dispose();
		}

	}
}
