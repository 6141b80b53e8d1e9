/*
 * Builds a tab control on Syncfusion's TabControlExt with a white background, no border, the 3D
 * tab renderer and themes enabled. It keeps an optional owning UuiAppPage passed at construction.
 * It also replaces the base border and panel-background painting.
 */
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Input;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.Controls
{
    /// <summary>
    /// Summary description for TabControl.
    /// </summary>
    public class TabControl : Syncfusion.Windows.Forms.Tools.TabControlExt
    {
        public UuiAppPage ParentAppPage
        {
            get { return _parentAppPage; }
        }

        protected UuiAppPage _parentAppPage = null;

        /// <summary>
        /// Creates a tab control with no owning page, so ParentAppPage then returns null.
        /// </summary>
        public TabControl()
            : this(null)
        {
        }

        public TabControl(UuiAppPage parentAppPage)
        {
            _parentAppPage = parentAppPage;

            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TabStyle = typeof(Syncfusion.Windows.Forms.Tools.TabRenderer3D);
            this.ThemesEnabled = true;

            this.FixedSingleBorderColor = Color.Black;

            this.DrawItem += new Syncfusion.Windows.Forms.Tools.DrawTabEventHandler(TabControl_DrawItem);
        }

        /// <summary>
        /// Draws each tab in the three standard steps, with the background first so that the
        /// interior and borders are painted over it.
        /// </summary>
        protected virtual void TabControl_DrawItem(object sender, Syncfusion.Windows.Forms.Tools.DrawTabEventArgs drawItemInfo)
        {
            drawItemInfo.DrawBackground();
            drawItemInfo.DrawInterior();
            drawItemInfo.DrawBorders();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void Draw3DBorder(Graphics g, RectangleF borderBounds)
        {
            // Replaces the 3D border with a single black line along the top edge.
            g.DrawLine(System.Drawing.Pens.Black, borderBounds.Left, borderBounds.Top, borderBounds.Width, borderBounds.Top);
        }
        /// <summary>
        /// Left empty so that the base class paints no panel background.
        /// </summary>
        protected override void DrawPanelBackground(Graphics g)
        {
        }

        protected override RectangleF AdjustTabPanelBounds(RectangleF tabPanelBounds)
        {
            return base.AdjustTabPanelBounds(tabPanelBounds);
        }
    }
}
