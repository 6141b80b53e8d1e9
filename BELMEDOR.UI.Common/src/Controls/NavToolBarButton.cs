/*
 * A Syncfusion bar item painted in the flat style that also carries an arbitrary object, set and
 * read through LinkedObject.
 */
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	public class NavToolBarButton : Syncfusion.Windows.Forms.Tools.XPMenus.BarItem
	{
		public NavToolBarButton()
		{
			this.PaintStyle = Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle.Flat;
		}

		#region property

		///<summary>
		///Gets or sets linked object
		///</summary>
		private object linkedObject = null;
		public object LinkedObject
		{
			get
			{
				return this.linkedObject;
			}
			set
			{
				linkedObject = value;
			}
		}
		#endregion property

	}
}
