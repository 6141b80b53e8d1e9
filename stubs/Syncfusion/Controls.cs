// Stand-in for the Syncfusion Windows Forms libraries (a paid product not available here): the
// small controls of Syncfusion.Windows.Forms.Tools the console uses (StatusBarAdv, GradientLabel,
// ProgressBarEx), written on plain System.Windows.Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	#region StatusBarAdv

	/// <summary>
	/// A status bar: a panel framed in its border colour.
	/// </summary>
	public class StatusBarAdv : Panel, ISupportInitialize
	{
		private Color _borderColor = SystemColors.ControlDark;

		public StatusBarAdv()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public Color BorderColor
		{
			set { _borderColor = value; Invalidate(); }
		}

		/// <summary>
		/// CustomLayoutBounds and the Spacing setter below ignore their values in this stub, so
		/// child panels keep plain Panel placement; Syncfusion's StatusBarAdv uses them to lay out
		/// its panels.
		/// </summary>
		public Rectangle CustomLayoutBounds
		{
			set { }
		}

		public Size Spacing
		{
			set { }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder(e.Graphics, ClientRectangle, _borderColor, ButtonBorderStyle.Solid);
		}
	}

	#endregion

	#region GradientLabel

	/// <summary>
	/// A label on a gradient background, with 3D borders on the chosen sides.
	/// </summary>
	public class GradientLabel : Label
	{
		private Syncfusion.Drawing.BrushInfo _backgroundColor = null;
		private Border3DSide _borderSides = Border3DSide.All;
		private Border3DStyle _borderStyle = Border3DStyle.Flat;
		private bool _border = false;

		public GradientLabel()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public Syncfusion.Drawing.BrushInfo BackgroundColor
		{
			set { _backgroundColor = value; Invalidate(); }
		}

		public Border3DSide BorderSides
		{
			set { _borderSides = value; _border = true; Invalidate(); }
		}

		public new Border3DStyle BorderStyle
		{
			set { _borderStyle = value; _border = true; Invalidate(); }
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (_backgroundColor == null)
			{
				base.OnPaintBackground(e);
				return;
			}
			_backgroundColor.Fill(e.Graphics, ClientRectangle);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_border)
			{
				ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, _borderStyle, _borderSides);
			}
		}
	}

	#endregion

	#region ProgressBarEx

	public enum ProgressBarStyles
	{
		WaitingGradient
	}

	/// <summary>
	/// A progress bar. With the waiting gradient enabled a gradient block runs across it over and
	/// over (time unknown); otherwise it fills to Value out of 100.
	/// </summary>
	public class ProgressBarEx : Control
	{
		private const int Maximum = 100;
		private const int Step = 10;

		private int _value = 0;
		private ProgressBarStyles _style = ProgressBarStyles.WaitingGradient;
		private bool _waitingGradientEnabled = false;
		private int _waitingGradientWidth = 100;
		private int _waitingGradientPosition = 0;
		private Color _gradientStartColor = Color.White;
		private Color _gradientEndColor = SystemColors.Highlight;
		private Timer _timer = new Timer();

		public ProgressBarEx()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			_timer.Interval = 100;
			_timer.Tick += new EventHandler(OnTimerTick);
		}

		public int Value
		{
			get { return _value; }
			set { _value = Math.Max(0, Math.Min(Maximum, value)); Invalidate(); }
		}

		public void Increment()
		{
			Value = _value + Step;
		}

		public ProgressBarStyles ProgressStyle
		{
			set { _style = value; Invalidate(); }
		}

		public bool WaitingGradientEnabled
		{
			set
			{
				_waitingGradientEnabled = value;
				_timer.Enabled = value;
				Invalidate();
			}
		}

		public int WaitingGradientInterval
		{
			set { _timer.Interval = Math.Max(1, value); }
		}

		public int WaitingGradientWidth
		{
			set { _waitingGradientWidth = Math.Max(1, value); }
		}

		public Color GradientStartColor
		{
			set { _gradientStartColor = value; Invalidate(); }
		}

		public Color GradientEndColor
		{
			set { _gradientEndColor = value; Invalidate(); }
		}

		/// <summary>
		/// TextVisible and ThemesEnabled drop their values here, so this stub draws no text and no
		/// themed look, where Syncfusion's ProgressBarEx can show progress text and follow Windows
		/// visual styles.
		/// </summary>
		public bool TextVisible
		{
			set { }
		}

		public bool ThemesEnabled
		{
			set { }
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			_waitingGradientPosition += 10;
			if (_waitingGradientPosition > Width)
			{
				_waitingGradientPosition = -_waitingGradientWidth;
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.FillRectangle(SystemBrushes.Window, ClientRectangle);
			Rectangle block;
			if (_style == ProgressBarStyles.WaitingGradient && _waitingGradientEnabled)
			{
				block = new Rectangle(_waitingGradientPosition, 0, _waitingGradientWidth, Height);
			}
			else
			{
				block = new Rectangle(0, 0, Width * _value / Maximum, Height);
			}
			if (block.Width > 0 && block.Height > 0)
			{
				using (LinearGradientBrush brush = new LinearGradientBrush(block, _gradientStartColor, _gradientEndColor, LinearGradientMode.Horizontal))
				{
					g.FillRectangle(brush, block);
				}
			}
			ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_timer.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	#endregion
}
