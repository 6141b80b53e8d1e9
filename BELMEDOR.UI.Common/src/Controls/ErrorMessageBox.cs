/*
 * Shows the message in a standard message box captioned with the error level's enum name.
 */
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	public class ErrorMessageBox
	{
		public static void Show(ErrorLevel errorLevel, string errorMessage)
		{
			MessageBox.Show(errorMessage, errorLevel.ToString());
		}

	}
}
