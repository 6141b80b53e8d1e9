using System.Windows.Forms;
using LORRITOR.Sitekeeper.SKAPI;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.AppPageComponents;
namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	/// <summary>
	/// Keeps track of the current computer being scanned at scan.wizard
	/// </summary>
	public class MyTimer : Timer
	{
		/// <summary>
		/// The scan task whose progress this timer follows.
		/// </summary>
		public SKAPI.InventoryScanTask Task ; 

		#region ReportPage for the current task being scanned

		public ReportTabPage ReportPage = null;
		#endregion 

		#region count of the agent for which scanning is done

		/// <summary>
		/// To check whether this is the first agent for which scanning is done .
		/// If this is check and it is false the next agent is selected
		/// </summary>
		public int count = 0;
		#endregion
	}
}
