/*
 * Paints themed WinForms parts (panel and title backgrounds, header text, sort arrows) from
 * palettes held in public static fields. DrawBackground maps a PartType to a painter. Most
 * painters build matching arrays of colour stops and absolute pixel positions and pass them to
 * DrawLinearGradient, which cuts the rectangle into bands and fills each band with a two-colour
 * gradient, or a solid fill where both ends match. DrawText adds padding for the part type, then
 * places measured text by alignment. Every painter reads the nested Font, Measurement and Color
 * fields at call time, so changing one of those fields changes everything painted after it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Drawing.Imaging;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// All members are static, so callers use the class without an instance. The nested Font and
	/// Color classes hide System.Drawing.Font and System.Drawing.Color inside this scope, which is
	/// why the framework types are written out in full.
	/// </summary>
	public class UIManager
	{
		#region DrawBackground 

		/// <summary>
		/// Several PartType values share a painter. Content panels and titles are drawn like the
		/// related-task navigator parts, TaskItem like the task bar panel, and the two Control*
		/// parts reuse the dialog panel and button panel painters. AppPageContentDialogPanel,
		/// IconNavButton and RelatedTaskNavigatorDialogPanel match no case, so nothing is painted
		/// for them.
		/// </summary>
		static public void DrawBackground (object control, Graphics g, PartType type, StateType state, Rectangle rect)
		{
			switch (type)
			{
				case PartType.AppButtonPanel	: DrawAppButtonPanelBackground (control, g, state, rect); break;
				case PartType.AppPanel			: DrawAppPanelBackground (control, g, state, rect); break;
				case PartType.AppTitle			: DrawAppTitleBackground (control, g, state, rect); break;
				case PartType.AppPageDialogPanel: DrawAppPageDialogPanelBackground (control, g, state, rect); break;
				case PartType.AppPageWizardPanel: DrawAppPageWizardPanelBackground (control, g, state, rect); break;
				case PartType.AppPageDialogTitle: DrawAppPageDialogTitleBackground (control, g, state, rect); break;
				case PartType.AppPageWizardTitle: DrawAppPageWizardTitleBackground (control, g, state, rect); break;
				case PartType.AppPageContentPanel:
				case PartType.RelatedTaskNavigatorPanel: DrawRelatedTaskNavigatorPanelBackground (control, g, state, rect); break;
				case PartType.AppPageContentDialogTitle:
				case PartType.RelatedTaskNavigatorDialogTitle: DrawRelatedTaskNavigatorDialogTitleBackground (control, g, state, rect); break;
				case PartType.AppPageContentTitle:
				case PartType.RelatedTaskNavigatorTitle: DrawRelatedTaskNavigatorTitleBackground (control, g, state, rect); break;
				case PartType.RelatedTaskItem: DrawRelatedTaskItemBackground (control, g, state, rect); break;
				case PartType.GridHeader		: DrawGridHeaderBackground (control, g, state, rect); break;
				case PartType.GridDialogHeader	: DrawGridDialogHeaderBackground (control, g, state, rect); break;
				case PartType.IconNavBar		: DrawIconNavBarBackground (control, g, state, rect); break;
				case PartType.TabTopPanel		: DrawTabTopPanelBackground (control, g, state, rect); break;
				case PartType.TaskBarPanel		: 
				case PartType.TaskItem: DrawTaskBarPanelBackground (control, g, state, rect); break;
				case PartType.TaskBarTitle		: DrawTaskBarTitleBackground (control, g, state, rect); break;
				case PartType.ControlInnerBackground	: DrawAppPageDialogPanelBackground (control, g, state, rect); break;
				case PartType.ControlBottomBackground	: DrawAppButtonPanelBackground (control, g, state, rect); break;
			}
		}

		/// <summary>
		/// There are four stops and three vertical bands: a fade from AppButtonPanel1 to 2 over the
		/// top 6 pixels, solid AppButtonPanel2 in the middle, and a fade to AppButtonPanel3 over
		/// the bottom 6 pixels. With Y=0 and Height=45 the positions are 0, 6, 39 and 45. The bands
		/// only line up when the height is at least twice the gradient length.
		/// </summary>
		static private void DrawAppButtonPanelBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[4] { Color.AppButtonPanel1, Color.AppButtonPanel2, Color.AppButtonPanel2, Color.AppButtonPanel3 };
			int[] gradientPositions = new int[4] { rect.Y, rect.Y + Measurement.AppButtonPanelGradientLength, rect.Y + rect.Height - Measurement.AppButtonPanelGradientLength, rect.Y + rect.Height };
			DrawLinearGradient (g, LinearGradientMode.Vertical, 4, colors, gradientPositions, rect);
		}

		/// <summary>
		/// Returns without drawing for an empty rect. Otherwise it fills the whole rect with one
		/// flat colour and disposes the brush before returning.
		/// </summary>
		static private void DrawAppPageDialogTitleBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			if (rect.Width == 0 || rect.Height == 0)
				return;

			SolidBrush brush = new SolidBrush(Color.AppPageDialogTitle);
			g.FillRectangle (brush, rect); 
			brush.Dispose();
		}

		static private void DrawAppPageWizardTitleBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			if (rect.Width == 0 || rect.Height == 0)
				return;

			SolidBrush brush = new SolidBrush(Color.AppPageWizardTitle);
			g.FillRectangle (brush, rect); 
			brush.Dispose();
		}

		/// <summary>
		/// Uses the same layout as the dialog panel with wizard colours. The band above the last
		/// 100 pixels is solid AppPageWizardPanel1, and the last band fades to AppPageWizardPanel2.
		/// With Y=0 and Height=300 the stops are 0, 200 and 300.
		/// </summary>
		static private void DrawAppPageWizardPanelBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[3] { Color.AppPageWizardPanel1, Color.AppPageWizardPanel1, Color.AppPageWizardPanel2 };
			int[] gradientPositions = new int[3] { rect.Y, rect.Y + rect.Height - Measurement.AppPagePanelGradientLength, rect.Y + rect.Height };
			DrawLinearGradient(g, LinearGradientMode.Vertical, 3, colors, gradientPositions, rect);
		}

		/// <summary>
		/// The first two stops share one colour, so the first band takes the solid-fill path in
		/// DrawLinearGradient, and only the bottom AppPagePanelGradientLength pixels are a
		/// gradient. This layout assumes the height is at least that length.
		/// </summary>
		static private void DrawAppPageDialogPanelBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[3] { Color.AppPageDialogPanel1, Color.AppPageDialogPanel1, Color.AppPageDialogPanel2 };
			int[] gradientPositions = new int[3] { rect.Y, rect.Y + rect.Height - Measurement.AppPagePanelGradientLength, rect.Y + rect.Height };
			DrawLinearGradient(g, LinearGradientMode.Vertical, 3, colors, gradientPositions, rect);
		}

		/// <summary>
		/// Runs horizontally with the task bar title colours. The panel is solid TaskBarTitle1 up
		/// to 8 pixels before the right edge, then fades to TaskBarTitle2. With X=0 and Width=200
		/// the stops are 0, 192 and 200. DrawTaskBarTitleBackground reuses this method for its base
		/// fill.
		/// </summary>
		static private void DrawAppPanelBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[3] { Color.TaskBarTitle1, Color.TaskBarTitle1, Color.TaskBarTitle2 };
			int[] gradientPositions = new int[3] { rect.X, rect.X + rect.Width - Measurement.TaskBarGradientLength, rect.X + rect.Width };
			DrawLinearGradient (g, LinearGradientMode.Horizontal, 3, colors, gradientPositions, rect);
		}

		/// <summary>
		/// A solid AppTitle1 area is followed by a fade to AppTitle2 over the bottom
		/// AppTitleGradientLength (7) pixels. With Height=30 the stops are 0, 23 and 30.
		/// </summary>
		static private void DrawAppTitleBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[3] { Color.AppTitle1, Color.AppTitle1, Color.AppTitle2 };
			int[] gradientPositions = new int[3] { rect.Y, rect.Y + rect.Height - Measurement.AppTitleGradientLength, rect.Y + rect.Height };
			DrawLinearGradient (g, LinearGradientMode.Vertical, 3, colors, gradientPositions, rect);
		}

		/// <summary>
		/// Fades in over 8 pixels at the left and right edges, with a solid middle between them. A
		/// GridHeaderLine line is then drawn across the top edge. The line is drawn after the
		/// gradient so the fill does not cover it.
		/// </summary>
		static private void DrawRelatedTaskNavigatorPanelBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[4] { Color.RelatedTaskNavigatorPanel1, Color.RelatedTaskNavigatorPanel2, Color.RelatedTaskNavigatorPanel2, Color.RelatedTaskNavigatorPanel3 };
			int[] gradientPositions = new int[4] { rect.X, rect.X + Measurement.RelatedTaskNavigatorPanelGradientLength, rect.X + rect.Width - Measurement.RelatedTaskNavigatorPanelGradientLength, rect.X + rect.Width };
			DrawLinearGradient(g, LinearGradientMode.Horizontal, 4, colors, gradientPositions, rect);

			Pen gridHeaderLinePen = new Pen(Color.GridHeaderLine,Measurement.GridHeaderLineWidth);
			g.DrawLine(gridHeaderLinePen ,rect.X,rect.Y, rect.X+rect.Width,rect.Y);
			gridHeaderLinePen.Dispose();
		}

		/// <summary>
		/// Graphics.Clear fills the whole drawing surface of g within its clip, so rect has no
		/// effect on the area painted.
		/// </summary>
		static private void DrawRelatedTaskItemBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			g.Clear(Color.RelatedTaskItem);
		}

		/// <summary>
		/// Reuses the grid header gradient, then draws lines at rect.Y and at rect.Y + rect.Height.
		/// The second line sits on the row just below the rect's last pixel row, unlike the -1
		/// offsets used by DrawGridHeaderBackground.
		/// </summary>
		static private void DrawRelatedTaskNavigatorTitleBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			DrawGridHeaderBaseBackground (control, g, state, rect);

			Pen gridHeaderLinePen = new Pen(Color.GridHeaderLine,Measurement.GridHeaderLineWidth);
			g.DrawLine(gridHeaderLinePen ,rect.X,rect.Y, rect.X+rect.Width,rect.Y);
			g.DrawLine(gridHeaderLinePen ,rect.X,rect.Y+rect.Height, rect.X+rect.Width, rect.Y+rect.Height);
			gridHeaderLinePen.Dispose();
		}

		/// <summary>
		/// This is the dialog version of the navigator title. It uses the dialog header gradient
		/// and line colour, and draws lines at the same two rows as
		/// DrawRelatedTaskNavigatorTitleBackground.
		/// </summary>
		static private void DrawRelatedTaskNavigatorDialogTitleBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			DrawGridDialogHeaderBaseBackground (control, g, state, rect);

			Pen gridDialogHeaderLinePen = new Pen(Color.GridDialogHeaderLine,Measurement.GridDialogHeaderLineWidth);
			g.DrawLine(gridDialogHeaderLinePen ,rect.X,rect.Y, rect.X+rect.Width,rect.Y);
			g.DrawLine(gridDialogHeaderLinePen ,rect.X,rect.Y+rect.Height, rect.X+rect.Width, rect.Y+rect.Height);
			gridDialogHeaderLinePen.Dispose();
		}

		/// <summary>
		/// The lines sit at Height-1 and Width-1, so both fall on the last row and last column
		/// inside rect. This gives each header cell a bottom border and a right border.
		/// </summary>
		static private void DrawGridHeaderBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			DrawGridHeaderBaseBackground (control, g, state, rect);

			Pen gridHeaderLinePen = new Pen(Color.GridHeaderLine,Measurement.GridHeaderLineWidth);
			g.DrawLine(gridHeaderLinePen ,rect.X,rect.Y+rect.Height-1, rect.X+rect.Width,rect.Y+rect.Height-1);
			g.DrawLine(gridHeaderLinePen ,rect.X+rect.Width-1,rect.Y, rect.X+rect.Width-1,rect.Y+rect.Height);
			gridHeaderLinePen.Dispose();
		}

		/// <summary>
		/// Has the same structure as DrawGridHeaderBackground, drawing a bottom and right border
		/// inside rect, but takes its colours, line width and gradient length from the
		/// GridDialogHeader* fields.
		/// </summary>
		static private void DrawGridDialogHeaderBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			DrawGridDialogHeaderBaseBackground (control, g, state, rect);

			Pen gridDialogHeaderLinePen = new Pen(Color.GridDialogHeaderLine,Measurement.GridDialogHeaderLineWidth);
			g.DrawLine(gridDialogHeaderLinePen ,rect.X,rect.Y+rect.Height-1, rect.X+rect.Width,rect.Y+rect.Height-1);
			g.DrawLine(gridDialogHeaderLinePen ,rect.X+rect.Width-1,rect.Y, rect.X+rect.Width-1,rect.Y+rect.Height);
			gridDialogHeaderLinePen.Dispose();
		}

		/// <summary>
		/// Uses a symmetric four-stop layout: a 6-pixel fade at the top, a solid GridHeader2 middle
		/// and a 6-pixel fade at the bottom. With Y=0 and Height=25 the stops are 0, 6, 19 and 25.
		/// </summary>
		static private void DrawGridHeaderBaseBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[4] { Color.GridHeader1, Color.GridHeader2, Color.GridHeader2, Color.GridHeader3 };
			int[] gradientPositions = new int[4] { rect.Y, rect.Y + Measurement.GridHeaderGradientLength, rect.Y + rect.Height - Measurement.GridHeaderGradientLength, rect.Y + rect.Height };
			DrawLinearGradient(g, LinearGradientMode.Vertical, 4, colors, gradientPositions, rect);
		}

		/// <summary>
		/// Same layout as DrawGridHeaderBaseBackground with the GridDialogHeader* colours. With
		/// Height=25 the stops are 0, 6, 19 and 25.
		/// </summary>
		static private void DrawGridDialogHeaderBaseBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[4] { Color.GridDialogHeader1, Color.GridDialogHeader2, Color.GridDialogHeader2, Color.GridDialogHeader3 };
			int[] gradientPositions = new int[4] { rect.Y, rect.Y + Measurement.GridDialogHeaderGradientLength, rect.Y + rect.Height - Measurement.GridDialogHeaderGradientLength, rect.Y + rect.Height };
			DrawLinearGradient(g, LinearGradientMode.Vertical, 4, colors, gradientPositions, rect);
		}

		/// <summary>
		/// Solid IconNavBar1 down to the bottom IconNavBarGradientLength (8) pixels, which fade to
		/// IconNavBar2. With Height=45 the stops are 0, 37 and 45.
		/// </summary>
		static private void DrawIconNavBarBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[3] { Color.IconNavBar1, Color.IconNavBar1, Color.IconNavBar2 };
			int[] gradientPositions = new int[3] { rect.Y, rect.Y + rect.Height - Measurement.IconNavBarGradientLength, rect.Y + rect.Height };
			DrawLinearGradient(g, LinearGradientMode.Vertical, 3, colors, gradientPositions, rect); 
		}

		/// <summary>
		/// The two fades are asymmetric. The top fade runs from TabTopPanel1 to 2 over 30 pixels,
		/// and the bottom fade runs to TabTopPanel3 over 8 pixels. With Y=0 and Height=60 the stops
		/// are 0, 30, 52 and 60.
		/// </summary>
		static private void DrawTabTopPanelBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[4] { Color.TabTopPanel1, Color.TabTopPanel2, Color.TabTopPanel2, Color.TabTopPanel3 };
			int[] gradientPositions = new int[4] { rect.Y, rect.Y + Measurement.TabTopPanelGradientLength1, rect.Y + rect.Height - Measurement.TabTopPanelGradientLength2, rect.Y + rect.Height };
			DrawLinearGradient(g, LinearGradientMode.Vertical, 4, colors, gradientPositions, rect);	 
		}

		static private void DrawTaskBarTitleBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			if (rect.Width == 0 || rect.Height == 0)
				return;

			// rect is a struct passed by value, so the reassignments below change only this
			// method's copy. The base fill drawn here uses the unchanged rectangle.
			DrawAppPanelBackground (control, g, state, rect);

			// 공통 라인 그리기
			rect.Y = rect.Height - Measurement.TaskBarLineWidth;
			rect.Height = Measurement.TaskBarLineWidth;

			// The one-pixel strip fades from TaskBarTitleLine1 to white over 50 pixels at each end
			// and stays white between them. With Width=210 the stops are 0, 50, 160 and 210. With
			// Height=30 the strip sits at row 29.
			System.Drawing.Color[] colors = new System.Drawing.Color[4] { Color.TaskBarTitleLine1, Color.TaskBarTitleLine2, Color.TaskBarTitleLine2, Color.TaskBarTitleLine1 };
			int[] gradientPositions = new int[4] { rect.X, rect.X + Measurement.TaskBarLineGradientLength, rect.X + rect.Width - Measurement.TaskBarLineGradientLength, rect.X + rect.Width };
			DrawLinearGradient(g, LinearGradientMode.Horizontal, 4, colors, gradientPositions, rect);
		}

		/// <summary>
		/// Runs horizontally: solid white until 8 pixels before the right edge, then a fade to
		/// TaskBarPanel2. TaskItem parts are also painted by this method.
		/// </summary>
		static private void DrawTaskBarPanelBackground (object control, Graphics g, StateType state, Rectangle rect)
		{
			System.Drawing.Color[] colors = new System.Drawing.Color[3] { Color.TaskBarPanel1, Color.TaskBarPanel1, Color.TaskBarPanel2 };
			int[] gradientPositions = new int[3] { rect.X, rect.X + rect.Width - Measurement.TaskBarGradientLength, rect.X + rect.Width };
			DrawLinearGradient(g, LinearGradientMode.Horizontal, 3, colors, gradientPositions, rect);
		}

		/// <summary>
		/// Walks consecutive stop pairs and paints band i from positions[i] to positions[i+1]. Each
		/// band spans the full rect on the other axis. Positions are absolute coordinates, not
		/// offsets, and both arrays need at least colorCount entries. Only Horizontal cuts along X;
		/// any other mode cuts along Y. Example: with stops 0, 6, 19 and 25, the bands are 6, 13
		/// and 6 pixels tall.
		/// </summary>
		static private void DrawLinearGradient (Graphics g, LinearGradientMode mode, int colorCount, System.Drawing.Color[] colors, int[] positions, Rectangle rect)
		{
			if (rect.Width == 0 || rect.Height == 0)
				return;

			for (int i = 0; i < colorCount - 1; i++)
				if (mode == LinearGradientMode.Horizontal)
					DrawLinearGradient (g, mode, colors[i], colors[i+1], new Rectangle(positions[i], rect.Y, positions[i+1] - positions[i], rect.Height));
				else
					DrawLinearGradient (g, mode, colors[i], colors[i+1], new Rectangle(rect.X, positions[i], rect.Width, positions[i+1] - positions[i]));
		}

		/// <summary>
		/// The zero-size guard is required because the LinearGradientBrush constructor throws for a
		/// rectangle with zero width or height. Equal end colours use a plain SolidBrush instead.
		/// Color.Equals also compares named-colour state, so Color.White and FromArgb(255,255,255)
		/// are not equal. A pair like that still goes down the gradient path, with the same visual
		/// result.
		/// </summary>
		static private void DrawLinearGradient (Graphics g, LinearGradientMode mode, System.Drawing.Color color1, System.Drawing.Color color2, Rectangle	rect)
		{
			if (rect.Width == 0 || rect.Height == 0)
				return;

			SolidBrush brush;
			
			if (color1.Equals(color2))
			{
				brush = new SolidBrush (color1); 
				g.FillRectangle(brush, rect);
				brush.Dispose();
				return;
			}

			// The brush is built on the same rect it fills, so color1 lies exactly on the leading
			// edge and color2 on the trailing edge.
			LinearGradientBrush gradientBrush = new LinearGradientBrush (rect, color1, color2, mode); 
			g.FillRectangle (gradientBrush, rect.X, rect.Y, rect.Width, rect.Height);
			gradientBrush.Dispose();
		}

		#endregion 

		#region DrawText

		/// <summary>
		/// Only GridHeader gets grid padding. Every other part type, including unrelated ones, is
		/// padded like task bar text.
		/// </summary>
		static public void DrawText (Graphics g, PartType type, StateType state, string text, System.Drawing.Font font, System.Drawing.Color color, ContentAlignment alignment, Rectangle rect) 
		{
			switch (type)
			{
				case PartType.GridHeader		: DrawGridHeaderText(g, state, text, font, color, alignment, rect); break;
				default							: DrawTaskText(g, state, text, font, color, alignment, rect); break;
			}
		}

		/// <summary>
		/// Insets the text area by the grid header padding on both sides. With X=0 and Width=100
		/// the area becomes X=5 and Width=90.
		/// </summary>
		static private void DrawGridHeaderText (Graphics g, StateType state, string text, System.Drawing.Font font, System.Drawing.Color color, ContentAlignment alignment, Rectangle rect)
		{
			rect.X += Measurement.GridHeaderPaddingLeft;
			rect.Width -= Measurement.GridHeaderPaddingLeft + Measurement.GridHeaderPaddingRight;

			DrawText (g, state, text, font, color, alignment, rect);
		}

		/// <summary>
		/// Applies task bar padding: 15 pixels on the left and 10 on the right. With X=0 and
		/// Width=210 the text area becomes X=15 and Width=185.
		/// </summary>
		static private void DrawTaskText (Graphics g, StateType state, string text, System.Drawing.Font font, System.Drawing.Color color, ContentAlignment alignment, Rectangle rect)
		{
			rect.X += Measurement.TaskBarPaddingLeft;
			rect.Width -= Measurement.TaskBarPaddingLeft + Measurement.TaskBarPaddingRight;

			DrawText (g, state, text, font, color, alignment, rect);
		}


		/// <summary>
		/// Measures within rect.Width using no wrapping and ellipsis trimming. This keeps the
		/// measured width from exceeding the area, so the right-aligned and centred x values stay
		/// inside it.
		/// </summary>
		static private void DrawText (Graphics g, StateType state, string text, System.Drawing.Font font, System.Drawing.Color color, ContentAlignment alignment, Rectangle rect)
		{
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.Trimming = StringTrimming.EllipsisCharacter;				
			SizeF textSize = g.MeasureString(text, font, rect.Width, format);
			
			float x;
			// For centred text, a 90-pixel area with 60 pixels of text gives x = rect.Left + 15.
			if (alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.TopCenter) 
				x = rect.Left + (rect.Width - textSize.Width)/2;
			else if (alignment == ContentAlignment.BottomRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.TopRight) 
				x = rect.Left + rect.Width - textSize.Width;
			else
				x = rect.Left;

			// Top alignments use rect.Top. The middle and bottom cases are computed from
			// rect.Height alone, so they do not add rect.Top. Example: Height=20 with text 13
			// pixels tall gives y=3.5 for middle and 7 for bottom.
			float y;
			switch (alignment) 
			{
				case ContentAlignment.MiddleLeft	:
				case ContentAlignment.MiddleCenter	:
				case ContentAlignment.MiddleRight	: y = (rect.Height - textSize.Height)/2; break;
				case ContentAlignment.BottomCenter	:
				case ContentAlignment.BottomLeft	:
				case ContentAlignment.BottomRight	: y = rect.Height - textSize.Height; break;
				default: y = rect.Top; break;
			}

			// The layout box is exactly the measured size. Together with NoWrap and
			// EllipsisCharacter, text too long for the width is cut and ends in an ellipsis on one
			// line.
			RectangleF textRect = new RectangleF(x, y, textSize.Width, textSize.Height);
			g.DrawString (text, font, new SolidBrush(color), textRect, format);
			format.Dispose();
		}

		#endregion 

		#region DrawArrow

		/// <summary>
		/// The drawn arrow height is two thirds of GridHeaderSortArrowHeight in integer arithmetic:
		/// 9*2/3 = 6. The arrow is centred in GridHeaderHeight rather than rect.Height, so y =
		/// rect.Top + (25-6)/2 = rect.Top + 9. The caller places it horizontally through rect.Left.
		/// </summary>
		static public void DrawArrow (Graphics g, ListSortDirection sortType, Rectangle rect)
		{
			int arrowWidth = Measurement.GridHeaderSortArrowWidth;
			int arrowHeight = Measurement.GridHeaderSortArrowHeight;
            int y = rect.Top + (Measurement.GridHeaderHeight - (arrowHeight * 2 / 3)) / 2;
			int x = rect.Left;

			Point[] arrowPoints;

			// Descending draws a downward triangle with its flat edge on top at y and its tip at
			// y+6. Ascending puts the tip at y and the base at y+7, one pixel lower than the
			// descending shape.
			if (sortType == ListSortDirection.Descending)
				arrowPoints = new Point[3] {
											   new Point(x, y), 
											   new Point(x + arrowWidth , y), 
											   new Point(x + arrowWidth / 2,y + arrowHeight * 2 / 3)
										   };
			else
				arrowPoints = new Point[3] {
											   new Point(x + arrowWidth / 2, y), 
											   new Point(x, y + arrowHeight * 2 / 3 + 1), 
											   new Point(x + arrowWidth, y + arrowHeight * 2 / 3 + 1)
										   };

			// Sets the InterpolationMode on the caller's Graphics, and the setting stays in effect
			// on g after this method returns.
			g.InterpolationMode = InterpolationMode.High;
			g.FillPolygon(new SolidBrush(Color.GridHeaderSortArrow), arrowPoints); 
		}

		#endregion 

		#region Common

		static public bool UseXPTheme = false;
		/// <summary>
		/// Created during type initialisation. It looks up resources stored under UIManager's full
		/// type name in the assembly that contains UIManager.
		/// </summary>
		static private ResourceManager resources = new ResourceManager(typeof(UIManager)); 

		/// <summary>
		/// Returns the raw resource object, which the caller must cast. ResourceManager.GetObject
		/// returns null when no resource has that name.
		/// </summary>
		static public object GetImage (string imageResourceName)
		{
			return resources.GetObject(imageResourceName);
		}

		/// <summary>
		/// Values selected by DrawBackground and DrawText. Adding a value does nothing until a case
		/// for it is added to DrawBackground's switch.
		/// </summary>
		public enum PartType
		{
			AppButtonPanel,
			AppPageContentPanel,
			AppPageContentTitle,
			AppPageContentDialogPanel,
			AppPageContentDialogTitle,
			AppPageDialogPanel,
			AppPageDialogTitle,
			AppPageWizardPanel,
			AppPageWizardTitle,
			AppPanel,
			AppTitle,
			GridHeader,
			GridDialogHeader,
			IconNavBar,
			IconNavButton,
			RelatedTaskItem,
			RelatedTaskNavigatorPanel,
			RelatedTaskNavigatorTitle,
			RelatedTaskNavigatorDialogPanel,
			RelatedTaskNavigatorDialogTitle,
			TabTopPanel,
			TaskBarPanel,
			TaskBarTitle,
			TaskItem,
			ControlInnerBackground,
			ControlBottomBackground,
		}

		public enum StateType
		{
			None,
			Normal,
			Default,
			Hover,
			Pressed,
			Disabled
		}

		/// <summary>
		/// Every field is a shared instance created when the type is first used, so disposing one
		/// breaks it for every other user. Static initialisers run in source order, and the fields
		/// after Normal are built from Normal. Moving Normal lower would make those constructors
		/// receive null.
		/// </summary>
		public class Font
		{
			static public System.Drawing.Font Normal = new System.Drawing.Font("Tahoma",8);
			static public System.Drawing.Font NormalBold = new System.Drawing.Font(Normal, FontStyle.Bold);
			static public System.Drawing.Font AppTitle = new System.Drawing.Font(Normal, FontStyle.Bold);
			static public System.Drawing.Font AppPageContentTitle = new System.Drawing.Font(Normal, FontStyle.Bold);
			static public System.Drawing.Font AppPageHeader = new System.Drawing.Font(Normal, FontStyle.Bold);
			/// <summary>
			/// GridHeader is built from Normal's family at 8 points with regular style. It matches
			/// Normal's look but is a separate object.
			/// </summary>
			static public System.Drawing.Font GridHeader = new System.Drawing.Font(Normal.FontFamily, 8);
			static public System.Drawing.Font TaskBarTitle = new System.Drawing.Font(Normal, FontStyle.Bold);
			/// <summary>
			/// Clone gives TaskItem its own Font object, so it does not share an instance with
			/// Normal.
			/// </summary>
			static public System.Drawing.Font TaskItem = (System.Drawing.Font)Normal.Clone();
			static public System.Drawing.Font TaskItemSelected = new System.Drawing.Font(Normal, FontStyle.Bold);
		}

		/// <summary>
		/// Sizes are in pixels. The fields are mutable public statics that painters read on every
		/// call, so changing one affects all later layout and painting.
		/// </summary>
		public class Measurement
		{
			static public int AppButtonPanelHeight = 45;
			static public int AppPageContentTitleHeight = 24;
			static public int AppPageDialogTitleHeight = 30;
			static public int AppPageWizardTitleHeight = 30;
			static public int AppPageHeaderImageHeight = 60;
			static public int AppPageHeaderImageWidth = 60;
			static public int AppPageTopPanelHeight = 80;
			static public int AppTitleHeight = 30;
			static public int ButtonLongGapWidth = 20;
			static public int ButtonShortGapWidth = 5;
			static public int ButtonDefaultHeight = 22;
			static public int ButtonDefaultWidth = 76;
			static public int ButtonDefaultWidthLong = 116;
			static public int GridHeaderHeight = 25;
			static public int GridHeaderLineWidth = 1;
			static public int GridHeaderSortArrowWidth = 5;
			static public int GridHeaderSortArrowHeight = 9;
			static public int GridDialogHeaderHeight = 25;
			static public int GridDialogHeaderLineWidth = 1;
			static public int GridRowHeight = 22;
			static public int IconNavBarHeight = 45;
			static public int IconNavButtonWidth = 68;
			static public int IconNavLinePanelWidth = 21;
			static public int IconNavLineWidth = 2;
			static public int RelatedTaskNavigatorTitleHeight = 24;
			static public int RelatedTaskNavigatorWidth	= 200;
			static public int SplitterWidth = 2;
			static public int TaskBarLineWidth = 1;
			static public int TaskBarTitleHeight = 30;
			static public int TaskItemHeight = 20;
			static public int TaskItemLinePanelHeight = 11;
			static public int TaskItemLineWidth = 1;
			static public int TaskNavigatorWidth = 210;
			static public int TreeNodeHeight = 18;
			static public int WorkAreaItemGapHeight1	= 10;
			static public int WorkAreaItemGapHeight2	= 20;

			static public int AppPageTopPanelPaddingTop = 12;
			static public int AppPageTopPanelPaddingLeft = 100;
			static public int ButtonPanelPaddingTop = 12;
			static public int ButtonPanelPaddingLeft = 15;
			static public int ButtonPanelPaddingRight = 15;
			static public int FlyoutPaddingLeft = 10;
			static public int FlyoutPaddingRight = 10;
			static public int FlyoutPaddingTop = 10;
			static public int FlyoutPaddingBottom = 10;
			static public int GridCellPaddingLeft = 5;
			static public int GridCellPaddingRight = 5;
			static public int GridHeaderPaddingLeft = 5;
			static public int GridHeaderPaddingRight = 5;
			static public int IconNavBarPaddingLeft = 10;
			static public int IconNavLinePadding = 4;
			static public int NormalPaddingLeft = 10;
			static public int NormalPaddingRight = 10;
			static public int NormalPaddingTop = 5;
			static public int NormalPaddingBottom = 5;
			static public int TaskBarPaddingLeft = 15;
			static public int TaskBarPaddingRight = 10;
			static public int TaskBarPaddingTop = 5;
			static public int TaskBarPaddingBottom = 5;
			static public int TaskBarLinePaddingLeft = 15;
			static public int WorkAreaPaddingLeft		= 25;
			static public int WorkAreaPaddingRight		= 25;
			static public int WorkAreaPaddingTop		= 20;
			static public int WorkAreaPaddingBottom		= 20;
		
			/// <summary>
			/// Each gradient length is how many pixels a fade band covers at one edge. Painters
			/// subtract it from the far edge or add it to the near edge to place their stops.
			/// </summary>
			static public int AppButtonPanelGradientLength = 6;
			static public int AppPagePanelGradientLength = 100;
			static public int AppTitleGradientLength = 7;
			static public int IconNavBarGradientLength = 8;
			static public int GridHeaderGradientLength = 6;
			static public int GridDialogHeaderGradientLength = 6;
			static public int RelatedTaskNavigatorPanelGradientLength = 8;
			/// <summary>
			/// The tab top panel uses two lengths: Length1 for the 30-pixel top fade and Length2
			/// for the 8-pixel bottom fade.
			/// </summary>
			static public int TabTopPanelGradientLength1 = 30;
			static public int TabTopPanelGradientLength2 = 8;
			static public int TaskBarGradientLength = 8;
			static public int TaskBarLineGradientLength = 50;
			static public int TaskNavigatorGradientLength = 9;
		}

		/// <summary>
		/// Numbered suffixes are gradient stops in the order painters use them: 1 at the start,
		/// then 2, then 3. Some groups are shared across parts. For example, the TaskBarTitle
		/// colours also fill the app panel.
		/// </summary>
		public class Color
		{
			static public System.Drawing.Color AppButtonPanel1 = System.Drawing.Color.FromArgb(186, 201, 212);
			static public System.Drawing.Color AppButtonPanel2 = System.Drawing.Color.FromArgb(132, 159, 179);
			static public System.Drawing.Color AppButtonPanel3 = System.Drawing.Color.FromArgb(69, 132, 167);
			static public System.Drawing.Color AppPageDialogPanel1 = System.Drawing.Color.FromArgb(255, 255, 255);
			static public System.Drawing.Color AppPageDialogPanel2 = System.Drawing.Color.FromArgb(88, 150, 207);
			static public System.Drawing.Color AppPageWizardPanel1 = System.Drawing.Color.FromArgb(255, 255, 255);
			static public System.Drawing.Color AppPageWizardPanel2 = System.Drawing.Color.FromArgb(171, 213, 219);
			static public System.Drawing.Color AppPageDialogTitle = System.Drawing.Color.FromArgb(18, 105, 185);
			static public System.Drawing.Color AppPageWizardTitle = System.Drawing.Color.FromArgb(0, 129, 147);
			static public System.Drawing.Color AppTitle1 = System.Drawing.Color.FromArgb(4, 83, 122);
			static public System.Drawing.Color AppTitle2 = System.Drawing.Color.FromArgb(10, 57, 83);
			static public System.Drawing.Color GridBackColor = System.Drawing.Color.White;
			static public System.Drawing.Color GridCellLine = System.Drawing.Color.FromArgb(204, 204, 204);
			/// <summary>
			/// Taken from SystemColors, so this colour follows the system highlight setting rather
			/// than a fixed RGB value. The same applies to GridCellHighlightText.
			/// </summary>
			static public System.Drawing.Color GridCellHighlight = System.Drawing.SystemColors.Highlight;
			static public System.Drawing.Color GridCellHighlight2 = System.Drawing.Color.LightGray;
			static public System.Drawing.Color GridDialogHeader1 = System.Drawing.Color.FromArgb(243, 247, 251);
			static public System.Drawing.Color GridDialogHeader2 = System.Drawing.Color.FromArgb(221, 233, 242);
			static public System.Drawing.Color GridDialogHeader3 = System.Drawing.Color.FromArgb(179, 209, 230);
			static public System.Drawing.Color GridDialogHeaderLine = System.Drawing.Color.FromArgb(133, 176, 207);
			static public System.Drawing.Color GridHeader1 = System.Drawing.Color.FromArgb(216, 241, 245);
			static public System.Drawing.Color GridHeader2 = System.Drawing.Color.FromArgb(198, 228, 233);
			static public System.Drawing.Color GridHeader3 = System.Drawing.Color.FromArgb(192, 224, 229);
			static public System.Drawing.Color GridHeaderSortArrow = System.Drawing.Color.FromArgb(152, 184, 189);
			static public System.Drawing.Color GridHeaderLine = System.Drawing.Color.FromArgb(0, 129, 147);
			static public System.Drawing.Color IconNavBar1 = System.Drawing.Color.FromArgb(221, 233, 242);
			static public System.Drawing.Color IconNavBar2 = System.Drawing.Color.FromArgb(179, 209, 230);
			static public System.Drawing.Color IconNavBar3 = System.Drawing.Color.FromArgb(200, 200, 200);
			static public System.Drawing.Color IconNavLine = System.Drawing.Color.FromArgb(0, 102, 153);
			static public System.Drawing.Color RelatedTaskItem = System.Drawing.Color.White;
			static public System.Drawing.Color RelatedTaskNavigatorPanel1 = System.Drawing.Color.FromArgb(216, 241, 245);
			static public System.Drawing.Color RelatedTaskNavigatorPanel2 = System.Drawing.Color.FromArgb(198, 228, 233);
			static public System.Drawing.Color RelatedTaskNavigatorPanel3 = System.Drawing.Color.FromArgb(192, 224, 229);
			static public System.Drawing.Color Splitter1 = System.Drawing.Color.FromArgb(0, 102, 153);
			static public System.Drawing.Color Splitter2 = System.Drawing.Color.FromArgb(155, 184, 204);
			static public System.Drawing.Color TabTopPanel1 = System.Drawing.Color.White;
			static public System.Drawing.Color TabTopPanel2 = System.Drawing.Color.FromArgb(230, 239, 245);
			static public System.Drawing.Color TabTopPanel3 = System.Drawing.Color.FromArgb(179, 209, 230);
			static public System.Drawing.Color TaskBarPanel1 = System.Drawing.Color.White;
			static public System.Drawing.Color TaskBarPanel2 = System.Drawing.Color.FromArgb(183, 208, 255);
			static public System.Drawing.Color TaskBarTitle1 = System.Drawing.Color.FromArgb(0, 129, 147);
			static public System.Drawing.Color TaskBarTitle2 = System.Drawing.Color.FromArgb(0, 112, 151);
			/// <summary>
			/// TaskBarTitleLine1 is both the first and last stop of the task bar title strip, so
			/// the strip has matching colours at its two ends with white between them.
			/// </summary>
			static public System.Drawing.Color TaskBarTitleLine1 = System.Drawing.Color.FromArgb(134, 117, 208);
			static public System.Drawing.Color TaskBarTitleLine2 = System.Drawing.Color.White;
			static public System.Drawing.Color TaskItemLine = System.Drawing.Color.FromArgb(0, 102, 153);
			static public System.Drawing.Color AppTitleText = System.Drawing.Color.White;
			static public System.Drawing.Color AppPageContentTitleText = System.Drawing.Color.FromArgb(0, 51, 102);
			static public System.Drawing.Color AppPageDialogTitleText = System.Drawing.Color.White;
			static public System.Drawing.Color AppPageWizardTitleText = System.Drawing.Color.White;
			static public System.Drawing.Color GridHeaderText = System.Drawing.Color.FromArgb(0, 51, 102);
			static public System.Drawing.Color GridCellText = System.Drawing.Color.FromArgb(0, 51, 102);
			static public System.Drawing.Color GridCellHighlightText = System.Drawing.SystemColors.HighlightText;
			static public System.Drawing.Color NormalText = System.Drawing.Color.Black;
			static public System.Drawing.Color NormalDisabledText = System.Drawing.Color.FromArgb(204, 204, 204);
			static public System.Drawing.Color TaskBarTitleText = System.Drawing.Color.White;
			static public System.Drawing.Color TaskItemText = System.Drawing.Color.FromArgb(0, 51, 102);
			static public System.Drawing.Color TaskItemTextHover = System.Drawing.Color.Blue;
		}

		#endregion 
	}
}
