/*
 * Reports push-install status by delegating every call to a ScanStatus built from the job ID and
 * task type, so Fetch, GetData and Dispose act on it.
 */
using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Reports
{
	/// <summary>
	/// Summary description for PushInstallStatus.
	/// </summary>
	public class PushInstallStatus : BaseReport
	{
		private BaseReport _report;

		public PushInstallStatus(int jobID, int taskType, string user, string configName)
		{
			_report = new ScanStatus(jobID, taskType, user, configName);
		}

		public override int Fetch(int numRows)
		{
			return _report.Fetch(numRows);
		}

		public override string GetData()
		{
			return _report.GetData();
		}

		public override void Dispose()
		{
			_report.Dispose();
		}
	}
}
