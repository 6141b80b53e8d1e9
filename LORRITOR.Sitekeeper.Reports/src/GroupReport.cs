using System;
using System.Data.SqlClient;

using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Reports
{
	/// <summary>
	/// Summary description for GroupReport.
	/// </summary>
	public interface GroupReport : IDisposable
	{
		// return number of records requested that were located
		int Fetch(int count);

		// return the current record as a string
		string GetData();
	}
}
