namespace LORRITOR.Sitekeeper.Reports
{
	/// <summary>
	/// Summary description for ScanStatusJob.
	/// </summary>
	public class ScanStatusJob
	{
		/// <summary>
		/// Empty class with no members.
		/// </summary>
		public ScanStatusJob()
		{
		}
	}
}
