/*
 * A page type derived from UuiAppPage that adds no members of its own.
 */
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.AppPages
{
	public class AppWizardPage : UuiAppPage
	{
		public AppWizardPage()
		{
		}
	}
}
