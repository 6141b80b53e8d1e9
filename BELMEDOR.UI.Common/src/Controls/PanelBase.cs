/*
 * A user control that draws a title bar above a body and lets the user collapse or expand the body
 * by clicking the title, or change its height by dragging its bottom edge. Child content goes into
 * innerPanel, which Panelize creates once and ResizeInnerPanel repositions on every resize and on
 * some layout property changes. Painting runs from panel_Paint into the virtual OnPanelPaint,
 * which fills the body and then calls the title background, triangle and text steps, so subclasses
 * can replace any one of them. The collapse state lives in titleNorgeDown and panelExpandedHeight,
 * which CollapsePanel, ExpandPanel and DoResizePanel share, while the mouse handlers switch to the
 * HSplit cursor near the bottom edge and set Height directly while the left button is held.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace BELMEDOR.UI.Common.Controls 
{
	/// <summary>
	/// Summary description for PanelBase.
	/// </summary>
	[Designer( typeof( PanelBaseDesigner ) )]
	public class PanelBase : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;

		protected string titleText;
		protected int titleHeight;
		protected int titleXOffset;
		protected int titleBorderWidth;
		protected bool titleVisible;
		protected bool titleNorgeVisible;
		/// <summary>
		/// Set true by ExpandPanel and false by CollapsePanel; it starts false and drives
		/// IsExpanded, the direction of the triangle and the extra 3D lines in OnPanelPaint.
		/// </summary>
		protected bool titleNorgeDown;
		protected Size titleNorgeSize;
		protected Color titleBorderColor;
		protected Color titleTextColor;
		protected Color titleStartingColor;
		protected Color titleEndingColor;
		protected Color titleMiddleColor;
		protected Font titleTextFont;
		protected TitleBorderStyle titleBorderStyle;
		protected TitleBackgroundType titleBackgroundType;
		protected int panelBorderWidth;
		/// <summary>
		/// Height that ExpandPanel restores; -1 means none has been recorded yet, in which case
		/// ExpandPanel records the current height instead of resizing.
		/// </summary>
		protected int panelExpandedHeight;
		protected bool showPanel3DBorder;
		protected bool allowPanelResize;
		protected bool allowDragResize;
		protected Color panel3DBorderLightColor;
		protected Color panel3DBorderDarkColor;
		protected Color panelBackColor;
		protected Color panelBorderColor;
		protected Color inactivePanelColor;
		/// <summary>
		/// Height of the strip kept free at the bottom for the drag cursor when there is no panel
		/// border; ResizeInnerPanel and panel_MouseMove both subtract it.
		/// </summary>
		protected int panelHSplitMinimumHeight;
		protected bool useAnimation;
		protected AnimationHelper animator;
		protected Panel innerPanel;

		/// <summary>
		/// Sets the defaults the properties declare, builds the designer components and the inner
		/// panel that holds the child controls.
		/// </summary>
		public PanelBase()
		{
			// The defaults must be set before Panelize, because ResizeInnerPanel reads ShowTitle
			// and TitleHeight to place the inner panel.
			titleText = "";
			titleHeight = 26;
			titleXOffset = 4;
			titleBorderWidth = 1;
			titleVisible = true;
			titleNorgeVisible = true;
			titleNorgeSize = new Size(9, 9);
			titleBorderColor = SystemColors.ControlDark;
			titleTextColor = SystemColors.ControlText;
			titleStartingColor = SystemColors.Control;
			titleMiddleColor = SystemColors.Control;
			titleEndingColor = SystemColors.ControlLightLight;
			// Captures the control's font once; a later change to Font does not reach the title
			// unless TitleTextFont is set too.
			titleTextFont = this.Font;
			titleBorderStyle = TitleBorderStyle.BothTopBottom;
			titleBackgroundType = TitleBackgroundType.GradientHorizontal;
			panelBorderWidth = 0;
			panelExpandedHeight = -1;
			allowPanelResize = true;
			allowDragResize = true;
			panel3DBorderLightColor = SystemColors.ControlLightLight;
			panel3DBorderDarkColor = SystemColors.ControlDark;
			panelBackColor = Color.White;
			panelBorderColor = SystemColors.ControlDark;
			inactivePanelColor = SystemColors.Control;
			panelHSplitMinimumHeight = 2;
			animator = new AnimationHelper();

			InitializeComponent();
			// Runs after InitializeComponent so the inner panel is laid out against the designer
			// size of 136x80 and the Resize handler is already wired.
			Panelize();
			// Subscribed after Panelize so InnerPanel is non-null whenever
			// PanelBase_EnabledChanged runs.
			this.EnabledChanged += new System.EventHandler(this.PanelBase_EnabledChanged);
		}

		[ DefaultValue( "" )]
		public string TitleText
		{
			get{ return titleText; }
			set{ titleText = value; Invalidate();}
		}

		public Color PanelBackColor
		{
			get{ return panelBackColor; }
			set{ panelBackColor = value; Invalidate();}
		}

		public Color PanelBorderColor
		{
			get{ return panelBorderColor; }
			set{ panelBorderColor = value; Invalidate();}
		}

		public Color TitleStartingColor
		{
			get{ return titleStartingColor; }
			set{ titleStartingColor = value; Invalidate();}
		}

		public Color TitleEndingColor
		{
			get{ return titleEndingColor; }
			set{ titleEndingColor = value; Invalidate();}
		}

		public Color TitleMiddleColor
		{
			get{ return titleMiddleColor; }
			set{ titleMiddleColor = value; Invalidate();}
		}

		public Color TitleBorderColor
		{
			get{ return titleBorderColor; }
			set{ titleBorderColor = value; Invalidate();}
		}

		public Color TitleTextColor
		{
			get{ return titleTextColor; }
			set{ titleTextColor = value; Invalidate();}
		}

		public Font TitleTextFont
		{
			get{ return titleTextFont; }
			set{ titleTextFont = value; Invalidate(); }
		}

		[ DefaultValue( TitleBackgroundType.GradientHorizontal )]
		public TitleBackgroundType TitleBackground
		{
			get{ return titleBackgroundType; }
			set{ titleBackgroundType =value; Invalidate();}
		}

		[ DefaultValue( 0 )]
		public int PanelBorderWidth
		{
			get{ return panelBorderWidth; }
			// The border width changes the inner panel's bounds, so this setter re-lays it out;
			// most other setters only repaint.
			set{ panelBorderWidth = value; ResizeInnerPanel(); Invalidate();}
		}

		[ DefaultValue( 40 )]
		public int PanelExpandedHeight
		{
			get{ return panelExpandedHeight; }
			set{ panelExpandedHeight = value; Invalidate();}
		}

		[ DefaultValue( 26 )]
		public int TitleHeight
		{
			get{ return titleHeight; }
			// Only repaints; the inner panel's top is not recomputed until the next resize or
			// ResizeInnerPanel call.
			set{ titleHeight = value; Invalidate(); }
		}

		[ DefaultValue( 4 )]
		public int TitleXOffset
		{
			get{ return titleXOffset; }
			set{ titleXOffset = value; Invalidate();}
		}

		[ DefaultValue( 1 )]
		public int TitleBorderWidth
		{
			get{ return titleBorderWidth; }
			set{ titleBorderWidth = value; Invalidate();}
		}

		[ DefaultValue( false )]
		public bool ShowPanel3DBorder
		{
			get{ return showPanel3DBorder; }
			set{ showPanel3DBorder = value; Invalidate();}
		}

		[ DefaultValue( true )]
		public bool AllowPanelResize
		{
			get{ return allowPanelResize; }
			// Turning resizing off also hides the triangle, so the click affordance disappears
			// together with the ability.
			set{ allowPanelResize = value;  ShowResizeImage = value; Invalidate();}
		}

		[ DefaultValue( true )]
		public bool AllowDragResize
		{
			get{ return allowDragResize; }
			set{ allowDragResize = value; }
		}

		public Color Panel3DBorderLightColor
		{
			get{ return panel3DBorderLightColor;}
			set{ panel3DBorderLightColor =value; Invalidate();}
		}

		public Color Panel3DBorderDarkColor
		{
			get { return panel3DBorderDarkColor; }
			set { panel3DBorderDarkColor = value; Invalidate();}
		}

		[ DefaultValue( true )]
		public bool ShowTitle
		{
			get { return titleVisible; }
			set
			{ 
				// Hiding the title also hides the triangle and re-lays out the inner panel so it
				// can start at the top.
				titleVisible = value; 
				titleNorgeVisible = value; 
				ResizeInnerPanel(); 
				Invalidate();
			}
		}

		[ DefaultValue( TitleBorderStyle.BothTopBottom )]
		public TitleBorderStyle TitleBorderStyle
		{
			get{ return titleBorderStyle; }
			set{ titleBorderStyle = value; Invalidate();}
		}

		[ DefaultValue( true )]
		public bool ShowResizeImage
		{
			// Alias of TitleNorgeVisible; both read and write the same field.
			get{ return TitleNorgeVisible; }
			set{ TitleNorgeVisible = value; Invalidate();}
		}

		[ DefaultValue( true )]
		public bool TitleNorgeVisible
		{
			get{ return titleNorgeVisible; }
			set{ titleNorgeVisible = value; Invalidate();}
		}

		public bool IsExpanded
		{
			get{ return titleNorgeDown; }
		}

		public Panel InnerPanel
		{
			get{ return innerPanel; }	
		}

		/// <summary>
		/// Toggles collapse or expand exactly as a left click on the title would.
		/// </summary>
		public void ResizePanel()
		{
			DoResizePanel();
		}

		/// <summary>
		/// With the defaults (title 26, padding 0, border 0) and size 136x80, Top becomes 27, Left
		/// 0, Width 136 and Height 80 - 27 - 0 = 53, then 51 after the 2-pixel drag strip is taken
		/// off.
		/// </summary>
		public void ResizeInnerPanel()
		{
			if( InnerPanel != null)
			{
				// The inner panel starts one pixel below the title and top padding; with no title
				// it starts at 0 and ignores the padding.
				InnerPanel.Top = ShowTitle? TitleHeight + this.DockPadding.Top + 1 : 0;
				InnerPanel.Left = PanelBorderWidth;
				InnerPanel.Width = this.Width - PanelBorderWidth * 2;
				InnerPanel.Height = this.Height - InnerPanel.Top - PanelBorderWidth;

				// Keeps the bottom strip free for the HSplit cursor only when dragging is possible
				// and there is no border to grab instead.
				if( allowPanelResize && allowDragResize && PanelBorderWidth <= 0)
					InnerPanel.Height = InnerPanel.Height - panelHSplitMinimumHeight;
			}
		}

		public bool UseAnimation
		{		
			get{return useAnimation;}
			set{ useAnimation = value; }
		}

		/// <summary>
		/// The collapsed height is the title plus vertical padding, for example 26 + 0 + 0 = 26. At
		/// that height only a repaint happens; otherwise the current height is saved first so that
		/// ExpandPanel can restore it.
		/// </summary>
		public void CollapsePanel()
		{
			int collapsedHeight = titleHeight + DockPadding.Top + DockPadding.Bottom;
			if( this.Height != collapsedHeight )
			{
				panelExpandedHeight = this.Height;
				if( useAnimation )
				{
					animator.TimerInterval = 10;
					animator.ValueInterval = 5;
					animator.StartAnimation(this, this.Width, collapsedHeight);
				}
				else
				{
					Height = collapsedHeight;
				}
				// Cleared at once, even when the animation is still running.
				titleNorgeDown = false;
			}
			Invalidate();
		}

		/// <summary>
		/// Restores the height saved by CollapsePanel. When nothing is saved yet (-1), it only
		/// records the current height, with no resize, repaint or change to titleNorgeDown, so the
		/// next collapse-then-expand has a height to return to.
		/// </summary>
		public void ExpandPanel()
		{
			if( panelExpandedHeight != -1 )
			{
				if(useAnimation )
				{
					animator.TimerInterval = 10;
					animator.ValueInterval = 3;
					animator.StartAnimation(this, this.Width, panelExpandedHeight);
				}
				else
				{
					Height = panelExpandedHeight;
				}
				titleNorgeDown = true;
				Invalidate();
			}
			else
			{
				panelExpandedHeight = this.Height;
			}
		}

		public event EventHandler TitleClicked;
		/// <summary>
		/// Raised by panel_MouseDown on every mouse press on the control, whatever the button or
		/// position, after any toggle.
		/// </summary>
		protected void OnTitleClicked(EventArgs e)
		{
			if( TitleClicked != null )
				TitleClicked(this, e);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PanelBase));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(9, 9);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer )(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.White;
			// 
			// PanelBase
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Name = "PanelBase";
			this.Size = new System.Drawing.Size(136, 80);
			this.Resize += new System.EventHandler(this.panel_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_MouseMove);
			this.MouseLeave += new System.EventHandler(this.panel_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
			this.ResumeLayout(false);
		}
	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Safe to call repeatedly, since the inner panel is created only once. It is sized before
		/// the anchors are set so that anchoring on all four sides keeps those margins as the
		/// control grows or shrinks.
		/// </summary>
		public void Panelize()
		{
			if( innerPanel == null )
			{
				innerPanel = new Panel();
				ResizeInnerPanel();
				innerPanel.Anchor =  AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
				innerPanel.BackColor = Color.Transparent;
				this.Controls.Add(innerPanel);
			}
		}

		/// <summary>
		/// The title rectangle is inset by the left, right and top DockPadding and is titleHeight
		/// tall. Only GradientHorizontal and GradientBellHorizontal use a horizontal gradient; the
		/// other gradient types run vertically.
		/// </summary>
		protected virtual void OnPaintTitleBackground(System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Brush titleBrush = null;

			Rectangle titleRect = new Rectangle(
				ClientRectangle.Left + DockPadding.Left, 
				ClientRectangle.Top + DockPadding.Top, 
				ClientRectangle.Width - DockPadding.Left - DockPadding.Right, 
				titleHeight);

			if( titleBackgroundType  == TitleBackgroundType.GradientHorizontal
				|| titleBackgroundType  == TitleBackgroundType.GradientVertical
				|| titleBackgroundType  == TitleBackgroundType.GradientBellHorizontal
				|| titleBackgroundType  == TitleBackgroundType.GradientBellVertical
				|| titleBackgroundType == TitleBackgroundType.GradientVertical3Colors )	
			{
				LinearGradientMode gradientMode;
				if( titleBackgroundType  == TitleBackgroundType.GradientHorizontal
					|| titleBackgroundType  == TitleBackgroundType.GradientBellHorizontal)
					gradientMode = LinearGradientMode.Horizontal;
				else
					gradientMode = LinearGradientMode.Vertical;

				titleBrush = new LinearGradientBrush (titleRect, titleStartingColor, titleEndingColor, gradientMode);
				if(titleBackgroundType == TitleBackgroundType.GradientVertical3Colors)
				{
					// The three colours are placed at the start, middle and end, replacing the
					// brush's two-colour blend.
					ColorBlend colorBlend = new ColorBlend(3);
					colorBlend.Colors = new Color[]{titleStartingColor, titleMiddleColor, titleEndingColor};
					colorBlend.Positions = new float[]{0.0f,0.5f,1.0f};
					((LinearGradientBrush)titleBrush).InterpolationColors = colorBlend; 
				}
				if(titleBackgroundType  ==  TitleBackgroundType.GradientBellVertical
					|| titleBackgroundType  == TitleBackgroundType.GradientBellHorizontal)
				{
					((LinearGradientBrush)titleBrush).SetSigmaBellShape(.5f, 1);
				}
			}
			else if(titleBackgroundType  == TitleBackgroundType.SolidEndingColor)
			{
				// SolidEndingColor uses the ending colour; every other non-gradient type falls
				// back to the starting colour.
				titleBrush = new SolidBrush(titleEndingColor);
			}
			else
			{
				titleBrush = new SolidBrush(titleStartingColor);
			}
			g.FillRectangle(titleBrush, titleRect);

			if(titleBorderStyle !=  TitleBorderStyle.None)
			{
				if( titleBorderStyle  == TitleBorderStyle.Top
					|| titleBorderStyle  == TitleBorderStyle.BothTopBottom
					|| titleBorderStyle  == TitleBorderStyle.All)
					g.DrawLine(new Pen(titleBorderColor, titleBorderWidth), titleRect.Left, titleRect.Top, titleRect.Right, titleRect.Top);
				// Bottom and right lines sit at Bottom - 1 and Right - 1 because Rectangle.Bottom
				// and Right lie just outside the rectangle.
				if( titleBorderStyle  == TitleBorderStyle.Bottom
					|| titleBorderStyle  == TitleBorderStyle.BothTopBottom
					|| titleBorderStyle  == TitleBorderStyle.All )
					g.DrawLine(new Pen(titleBorderColor, titleBorderWidth), titleRect.Left, titleRect.Bottom - 1, titleRect.Right, titleRect.Bottom - 1);
				if( titleBorderStyle  == TitleBorderStyle.Left
					|| titleBorderStyle  == TitleBorderStyle.BothLeftRight
					|| titleBorderStyle  == TitleBorderStyle.All )
					g.DrawLine(new Pen(titleBorderColor, titleBorderWidth), titleRect.Left, titleRect.Top, titleRect.Left, titleRect.Bottom - 1);
				if( titleBorderStyle  == TitleBorderStyle.Right
					|| titleBorderStyle  == TitleBorderStyle.BothLeftRight
					|| titleBorderStyle  == TitleBorderStyle.All )
					g.DrawLine(new Pen(titleBorderColor, titleBorderWidth), titleRect.Right - 1, titleRect.Top, titleRect.Right - 1, titleRect.Bottom - 1);
			}
		}

		protected virtual void OnPaintTitleText(System.Windows.Forms.PaintEventArgs e)
		{
			Rectangle titleRect = new Rectangle(
				ClientRectangle.Left + DockPadding.Left, 
				ClientRectangle.Top + DockPadding.Top, 
				ClientRectangle.Width - DockPadding.Left - DockPadding.Right, 
				titleHeight);

			// The text follows the offset, plus the triangle width and a second offset when the
			// triangle is shown. With offset 4 and width 9 it starts at x = 4 + 9 + 4 = 17; it is
			// centred vertically, so with title 26 and font height 13 the top is (26 - 13) / 2 = 6
			// in integer division.
			int x = titleRect.Left + titleXOffset;

			x += (allowPanelResize && titleNorgeVisible) ? titleNorgeSize.Width + titleXOffset : 0;
			e.Graphics.DrawString(titleText, 
				titleTextFont, 
				new SolidBrush(titleTextColor), 
				new Point(x, titleRect.Top + (titleHeight - titleTextFont.Height) / 2));
		}
		
		/// <summary>
		/// The triangle is drawn only when resizing is allowed and it is visible, using the same
		/// rectangle as the title background.
		/// </summary>
		protected virtual void OnPaintTitleNorge(System.Windows.Forms.PaintEventArgs e)
		{	
			// if panel is resizeable, show the arrow: norge
			if(allowPanelResize && titleNorgeVisible)
			{

				Rectangle titleRect = new Rectangle(
					ClientRectangle.Left + DockPadding.Left, 
					ClientRectangle.Top + DockPadding.Top, 
					ClientRectangle.Width - DockPadding.Left - DockPadding.Right, 
					titleHeight);
				int top, left;
				Point [ ] triangle;
				if(titleNorgeDown)
				{
					// Expanded: a downward triangle 9 wide and 9 * 2 / 3 = 6 tall, centred at top
					// (26 - 6) / 2 = 10.
					top = titleRect.Top + (titleHeight - titleNorgeSize.Height * 2 / 3) / 2;
					left = titleRect.Left + titleXOffset;
					triangle = new Point [ ] {	new Point ( left , top)
												 , new Point ( left + titleNorgeSize.Width , top)
												 , new Point ( left + titleNorgeSize.Width / 2 ,top +  titleNorgeSize.Height * 2 / 3)};
				}
				else
				{
					// Collapsed: a right-pointing triangle shifted 9 / 3 = 3 to the right, 6 wide
					// and 10 tall, with its top at (26 - 9) / 2 = 8.
					top = titleRect.Top + (titleHeight - titleNorgeSize.Height) / 2;
					left = titleRect.Left + titleXOffset + titleNorgeSize.Width / 3;
					triangle = new Point [ ] {	 new Point(left, top)
												 ,new Point(left + titleNorgeSize.Width * 2 / 3, top + titleNorgeSize.Height / 2 + 1)
												 ,new Point(left, top + titleNorgeSize.Height + 1 )};
				}
				e.Graphics.FillPolygon(new SolidBrush(titleTextColor), triangle);
			}
		}		


		private void panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			OnPanelPaint(e);
		}

		/// <summary>
		/// The body starts at titleHeight, not counting DockPadding. The border colour fills the
		/// whole body first, then the back colour overwrites it inset on the left, right and
		/// bottom, so the border shows only on those three sides; with width 136 and border 2 the
		/// back colour covers x 2 to 133.
		/// </summary>
		protected virtual void OnPanelPaint(System.Windows.Forms.PaintEventArgs e)
		{	
			Graphics g  = e.Graphics;
			int titleTop= titleVisible ? titleHeight : 0;
			int left = 0;
			int top = titleTop;
			int width = this.Width ;
			int height = this.Height - top;

			// Paint the border and interior of the panel if there is a panelBorderWidth
			if(panelBorderWidth > 0)
				g.FillRectangle (new SolidBrush(panelBorderColor), left, top, width, height);
			g.FillRectangle (new SolidBrush(panelBackColor), left + panelBorderWidth, top, width - 2 * panelBorderWidth, height - panelBorderWidth);

			if(titleVisible)
			{
				// Paint title background: If the title is visible the title background should be painted even if 
				// the title text and the norge arrow are not visible
				OnPaintTitleBackground(e);
				OnPaintTitleNorge(e);
				OnPaintTitleText(e);
			}
			// Light lines on the left and top and dark lines on the right and bottom frame the
			// control. When expanded, the lines inside the border below the title are drawn the
			// other way round, dark on the left and light on the right and bottom.
			if(showPanel3DBorder)
			{
				g.DrawLines(new Pen(Panel3DBorderLightColor), 
					new Point[]{new Point(DockPadding.Left, Height - DockPadding.Bottom - 1) , 
							   new Point(DockPadding.Left, DockPadding.Top),
							   new Point(Width - DockPadding.Right - 2, DockPadding.Top)});
				g.DrawLines(new Pen(Panel3DBorderDarkColor),
					new Point[]{new Point(Width - DockPadding.Right - 1, DockPadding.Top),
							   new Point(Width - DockPadding.Right - 1, Height - DockPadding.Bottom - 1),
							   new Point(DockPadding.Left, Height - DockPadding.Bottom - 1)});

				// 3D Border to following sides, that is no title showing below it
				if( titleNorgeDown )
				{
					g.DrawLines(new Pen(Panel3DBorderDarkColor),
								new Point[]{ 
											 new Point(panelBorderWidth + DockPadding.Left - 1, 
											 Height - DockPadding.Bottom - panelBorderWidth - 1), 
											 new Point(panelBorderWidth + DockPadding.Left - 1, titleHeight + DockPadding.Top)});

					g.DrawLines(new Pen(Panel3DBorderLightColor),
								new Point[]{new Point(Width - DockPadding.Right - panelBorderWidth, 
														titleHeight + DockPadding.Top),
											new Point(Width - DockPadding.Right - panelBorderWidth,
														Height - DockPadding.Bottom - panelBorderWidth),
											new Point(panelBorderWidth + DockPadding.Left - 1, 
											Height - DockPadding.Bottom - panelBorderWidth)});
				}
			}
		}

		/// <summary>
		/// Runs on every height change, including animation steps and drags, so the inner panel
		/// follows the control.
		/// </summary>
		private void panel_Resize(object sender, System.EventArgs e)
		{
			PanelBase panel = (PanelBase) sender;
			panel.ResizeInnerPanel();
			Invalidate();
		}

		private void panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The toggle needs the left button, resizing allowed, the cursor not in HSplit (so a
			// press on the drag strip starts a drag instead), and a press within the title plus
			// top padding.
			if(allowPanelResize && e.Button == MouseButtons.Left && this.Cursor != Cursors.HSplit)
				if(e.Y <= titleHeight + DockPadding.Top)
				{
					DoResizePanel();
				}						
			OnTitleClicked(new EventArgs());
		}

		/// <summary>
		/// At or below the collapsed height it expands, otherwise it collapses. Subclasses can
		/// override this, and ResizePanel and title clicks both come here.
		/// </summary>
		protected virtual void DoResizePanel()
		{
			int collapsedHeight = titleHeight + DockPadding.Top + DockPadding.Bottom;
			if( ClientRectangle.Height <= collapsedHeight)
			{
				// expand
				ExpandPanel();
			}
			else
			{
				// shrink
				CollapsePanel();
			}
		}

		private void panel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!allowPanelResize) return;

			if(!allowDragResize)  return;

			// With Height 80, padding 0 and border 0, barY is 80 - 2 = 78, so only y from 78 down
			// shows the HSplit cursor.
			int barY = Height - DockPadding.Bottom  - panelBorderWidth;
			
			// The minimum height for splitter is 2, no matter what the bottom border there is
			if( panelBorderWidth == 0)
				barY -= panelHSplitMinimumHeight;

			// Once in HSplit with the left button held, the drag continues even when the pointer
			// moves above the bar, so the panel can shrink upward.
			if(e.Y < barY && !(Cursor == Cursors.HSplit && e.Button == MouseButtons.Left)) 
			{
				Cursor = Cursors.Default;
				return;
			}

			Cursor = Cursors.HSplit;

			// e.Y is relative to the control's top, so setting Height to it puts the bottom edge
			// under the pointer; once Height is at or below titleHeight, further moves are
			// ignored.
			if(e.Button == MouseButtons.Left && Height > titleHeight)
			{
				Height = e.Y;
			}
		}

		private void panel_MouseLeave(object sender, System.EventArgs e)
		{
			// The cursor is only ever changed when resizing is allowed, so there is nothing to
			// reset otherwise.
			if(!allowPanelResize) return;
			Cursor = Cursors.Default;
		}




		/// <summary>
		/// Copies Enabled onto each direct child of the inner panel; controls nested deeper are not
		/// set one by one.
		/// </summary>
		private void PanelBase_EnabledChanged(object sender, System.EventArgs e)
		{
			foreach(Control c in InnerPanel.Controls)
				c.Enabled = Enabled;
		}
	}
}
