/*
 * Reports per-machine status rows in three ways: for a scheduled job's tasks, for a machine group
 * at history 0, or for a named scan looked up in History. Each constructor builds a SQL string
 * through BuildQueryJob or BuildQuery and passes it to base.InitQuery. WriteXmlElementData then
 * writes the eight columns of the current row as elements.
 */
using System.Text;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using LORRITOR.Sitekeeper.SKDefs;

// #############################################################################

namespace LORRITOR.Sitekeeper.Reports
{
	/// <summary>
	/// Summary description for ScanStatus.
	/// </summary>
	public class ScanStatus : AbstractXmlReport
	{
		/// <summary>
		/// Ordinals shared by both query builders. BuildQuery returns ms.Time at UpdateTime's
		/// position, which works because columns are read by position.
		/// </summary>
		private enum ColumnEnum
		{
			MachineID = 0,
			DomainName,
			MachineName,
			Status,
			ErrorMessage,
			ErrorCode,
			PercentageCompleted,
			UpdateTime
		}

		private const int NODE_DATA_SIZE = 64;

		private const uint HISTORY_ID = 0;

		//
		// Used to build the XMLReportData tag that shows in the XslData node.
		//
		//		Name				AttributeName			AttributeType
		//		data				root					node
		//		data/				Machine					node
		//
		private static readonly object [,] XmlConfigInfo =
			{
				{
					"M", // node name					  row
					null, // parent name					  row        col
					ColumnEnum.MachineID, // key index		  col
					null
				}
			};

		public ScanStatus( int jobID, int taskType, string user, string configName)
			: base( XmlConfigInfo )
		{
			_dataNodeSize = NODE_DATA_SIZE;

			base.InitQuery(BuildQueryJob(jobID, taskType), user, configName);
		} // ScanStatus()

		public ScanStatus(int groupID, string user, string configName)
			: base( XmlConfigInfo )
		{
			_dataNodeSize = NODE_DATA_SIZE;

			int histID = (int) HISTORY_ID;

			base.InitQuery(BuildQuery(groupID, histID), user, configName);

		} // ScanStatus()

		public ScanStatus(string historyName, string user, string configName)
			: base( XmlConfigInfo )
		{
			_dataNodeSize = NODE_DATA_SIZE;

			if (historyName == null)
			{
				historyName = Inventory.DefaultScanName;
			}

			// This constructor opens its own connection to look up the scan. It passes that
			// connection to SetConnection and reuses it for the report query.
			SqlConnection conn = base.GetConnection(user, configName);

			conn.Open();
			base.SetConnection(conn, true);

			SqlCommand dataCmd = new SqlCommand("select HistoryID, TargetID from History where HistoryName = @histName", conn);

			dataCmd.Parameters.Add( new SqlParameter("@histName", SqlDbType.NVarChar));
			dataCmd.Parameters[0].Value = historyName;

			// If no History row matches, both IDs stay -1 and are passed to BuildQuery unchanged.
			int groupID = -1;
			int histID = -1;

			// Extract the history id and the group id

			SqlDataReader dataReader = dataCmd.ExecuteReader();

			if (dataReader.Read())
			{
				histID = dataReader.GetInt32(0);
				groupID = dataReader.GetInt32(1);
			}

			// The reader must be closed before the connection runs another command, since a
			// SqlConnection allows only one open data reader unless multiple active result sets
			// are enabled.
			dataReader.Close();

			base.InitQuery( BuildQuery(groupID, histID), conn);

			// Gives the report query 600 seconds, in place of the SqlCommand default of 30.
			_sqlCmd.CommandTimeout = 600;
		} // ScanStatus()

		private string BuildQuery(int groupID, int histID)
		{
			int featureNum = 1;

			// The batch creates #Groups and calls procLoadMachineGroups before selecting through
			// #groups. distinct collapses the duplicate rows a machine would get when it belongs
			// to several of those groups.
			string queryStr = "create table #Groups(GroupID int);exec procLoadMachineGroups " + groupID + ","
				+ featureNum + ";"
				+ "select distinct m.MachineID, m.DomainName, m.MachineName, ms.Status, ms.ErrorMessage, ms.ErrorCode, "
				+ "ms.PercentageCompleted, ms.Time from Machine as m, MachineStatus as ms, "
				+ "machinegroup as mg, #groups as tg where mg.GroupID = tg.GroupID "
				+ "and ms.MachineID = mg.MachineID and ms.FeatureNumber = " + featureNum
				+ " and ms.HistoryID = " + histID + " and m.MachineID = ms.MachineID "
				+ "order by m.DomainName, m.MachineName";

			return (queryStr);
		} // BuildQuery()

		private string BuildQueryJob(int jobID, int taskType)
		{
			// Returns one row per task result of the job's tasks of the given type, joined to its
			// machine.
			string queryStr = "select m.MachineID, m.DomainName, m.MachineName, tr.Status, tr.ErrorMessage, tr.ErrorCode, "
				+ "tr.PercentageCompleted, tr.UpdateTime "
				+ "from ScheduleTask as st, TaskResult as tr, Machine m "
				+ "where st.JobID = " + jobID + " and st.TaskType = " + taskType
				+ " and tr.JobID = st.JobID and tr.TaskID = st.TaskID and m.MachineID = tr.MachineID "
				+ "order by m.DomainName, m.MachineName";

			return (queryStr);
		}

		protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
		{
			xmlw.WriteElementString( "id",	_sqlReader.GetInt32((int)ColumnEnum.MachineID).ToString());
			xmlw.WriteElementString( "dn", _sqlReader.GetString((int)ColumnEnum.DomainName));
			xmlw.WriteElementString( "mn", _sqlReader.GetString((int)ColumnEnum.MachineName));
			xmlw.WriteElementString( "s", GetInt32String((int)ColumnEnum.Status));
			xmlw.WriteElementString( "ec", GetInt32String((int)ColumnEnum.ErrorCode));
			xmlw.WriteElementString( "em", GetString((int)ColumnEnum.ErrorMessage));
			xmlw.WriteElementString( "pc", GetInt32String((int)ColumnEnum.PercentageCompleted));
			xmlw.WriteElementString( "ut", GetSqlDateTimeString((int)ColumnEnum.UpdateTime));
		} // WriteXmlElementData()
	} // class
}
