/*
 * A designer for PanelBase controls that makes sure the control has its inner panel whenever the
 * design surface asks whether a control may be parented or creates a toolbox item on it.
 */
using System.ComponentModel;

using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BELMEDOR.UI.Common.Controls
{
	public class PanelBaseDesigner : System.Windows.Forms.Design.ParentControlDesigner 
	{
		public override bool CanParent(Control control)
		{
			Panelize();
			return true;
		}

		/// <summary>
		/// Returns null without calling the base, so no component is created here for the dropped
		/// tool.
		/// </summary>
		protected override IComponent[] CreateToolCore(System.Drawing.Design.ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
		{
			Panelize();
			return null;
		}

		private void Panelize()
		{
			PanelBase panelBase = (PanelBase)this.Control;
			if (panelBase.InnerPanel == null)
			{
				panelBase.Panelize();

				// Adding the inner panel to the site's container makes it a component of the
				// design surface. The null check above limits this to the first call.
				IContainer container = this.Component.Site.Container;
				container.Add(panelBase.InnerPanel);
			}
		}
	}
}
