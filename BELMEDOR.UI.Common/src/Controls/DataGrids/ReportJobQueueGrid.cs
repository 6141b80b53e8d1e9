/*
 * Shows the scheduled job queue. LoadReportData fills one row per Report/J element and turns
 * trigger type and status codes into localized text through two lookup tables built in the
 * constructor. It also reformats run times from a fixed invariant pattern into local display
 * strings. Hidden columns keep the raw ids, trigger code and numeric status beside the shown
 * values. PopulateGridData(string) has an empty body, so loading goes through LoadReportData.
 */
using System;
using System.Xml;
using System.Collections.Specialized;
using Syncfusion.Windows.Forms.Grid;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
	/// ReportJobQueueGrid Class
	/// </summary>
	public class ReportJobQueueGrid : GridControl 
	{
		#region Private 
		/// <summary>
		/// Keys 0-5 and 7-9 are defined; for any other code, StringDictionary returns null, so
		/// GetTriggerType gives null.
		/// </summary>
		private StringDictionary triggerTypeMap = new StringDictionary();
		/// <summary>
		/// Status keys 0 to 3; GetJobStatus can map a completed job back to the Idle text.
		/// </summary>
		private StringDictionary jobStatusMap = new StringDictionary();
		#endregion


		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public ReportJobQueueGrid() 
		{
			triggerTypeMap.Add("0", LocalizableResources.GetString("string.Once"));
			triggerTypeMap.Add("1", LocalizableResources.GetString("string.Daily"));
			triggerTypeMap.Add("2", LocalizableResources.GetString("string.Weekly"));
			triggerTypeMap.Add("3", LocalizableResources.GetString("string.MonthlyDate"));
			triggerTypeMap.Add("4", LocalizableResources.GetString("string.MonthlyDOW"));
			triggerTypeMap.Add("5", LocalizableResources.GetString("string.OnIdle"));
			triggerTypeMap.Add("7", LocalizableResources.GetString("string.AtLogon"));
			triggerTypeMap.Add("8", LocalizableResources.GetString("string.AtEvent"));
			triggerTypeMap.Add("9", LocalizableResources.GetString("string.AtLogoff"));

			jobStatusMap.Add("0", LocalizableResources.GetString("string.Idle"));
			jobStatusMap.Add("1", LocalizableResources.GetString("string.Running"));
			jobStatusMap.Add("2", LocalizableResources.GetString("string.Suspended"));
			jobStatusMap.Add("3", LocalizableResources.GetString("string.Completed"));

			MyInitializeComponent();
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Init standard grid settings
		/// </summary>
		private void MyInitializeComponent() 
		{
			ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			ColCount = 11;
			RowCount = 0;

			//grid headers 
			this[0, 1].Text = "Job ID";
			ColWidths[1] = 0;
			this[0, 2].Text = "Additional Info";
			ColWidths[2] = 0;
			this[0, 3].Text = "Target ID";
			ColWidths[3] = 0;		
			this[0, 4].Text = "Job Name";
			ColWidths[4] = 200;			
			this[0, 5].Text = "Type";
			ColWidths[5] = 0;
			this[0, 6].Text = "Schedule";
			ColWidths[6] = 120;
			this[0, 6].Tag = new GridCustomData(true);
			this[0, 7].Text = "Current State Int";
			ColWidths[7] = 0;
			this[0, 8].Text = "Current State";
			ColWidths[8] = 0;
			this[0, 8].Tag = new GridCustomData(true);			
			this[0, 9].Text = "Next Run";
			ColWidths[9] = 100;
			this[0, 9].Tag = new GridCustomData(true);
			this[0, 10].Text = "Last Run";
			ColWidths[10] = 100;
			this[0, 10].Tag = new GridCustomData(true);
			this[0, 11].Text = "Status";
			ColWidths[11] = 200;
			this[0, 11].Tag = new GridCustomData(true);
		}
		#endregion
		#region Public methods

		/// <summary>
		/// The function to populate a Syncfusion grid with data from the XML string passed from the server
		/// Do not support paging.
		/// </summary>
		/// <param name="reportName">name of the queue list</param>
		/// <param name="reportXmlData">the queue list data from inventory API</param>
		/// <param name="isLastPage">this is the last grid page to be filled</param>
		public void LoadReportData(string reportName, string reportXmlData, bool isLastPage) 
		{
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reportXmlData); // the report data
            // Unlike the other grids this overwrites from row 1 each call, adding rows only when
            // the job list outgrew the grid; surplus old rows are removed after the loop.
            int row = 1;

            Enabled = false;
            BeginUpdate();

            string scheduleEventString;
            string nextRun;
            string lastRun;

            // Existing rows are reused in place, and RowCount grows only when this job lies past
            // the current last row.
            foreach (XmlNode rep in doc.SelectNodes("Report/J")) // each job
            {
                if (row > RowCount)
                {
                    RowCount++;
                }

                this[row, 1].Text = GetXmlNodeText(rep, "./jid");
                this[row, 2].Text = GetXmlNodeText(rep, "./ai");
                this[row, 3].Text = GetXmlNodeText(rep, "./gid");
                // Name, trigger type and run times come from attributes of child elements rather
                // than element text.
                this[row, 4].Text = GetXMLAttributeValue(rep, "./JobSpecificData", "Name");
                scheduleEventString = GetXMLAttributeValue(rep, "./TriggerSpecificData/ScheduleTrigger", "TriggerType");
                this[row, 5].Text = scheduleEventString;
                this[row, 6].Text = GetTriggerType(this[row, 5].Text);
                // The status text depends on both the raw status and the raw trigger code.
                this[row, 11].Text = GetJobStatus(GetXmlNodeText(rep, "./status"), scheduleEventString);
                this[row, 7].Text = GetXmlNodeText(rep, "./status");
                nextRun = GetXMLAttributeValue(rep, "./JobSpecificData", "NextScheduleTime");
                // A next-run value beginning with 3000 is shown as Never instead of a time.
                if (!nextRun.StartsWith("3000"))
                {
                    this[row, 9].Text = GetLocalizedTime(nextRun);
                }
                else
                {
                    this[row, 9].Text = "Never";
                }
                lastRun = GetXMLAttributeValue(rep, "./JobSpecificData", "LastRunTime");
                // An absent or empty last-run attribute is shown as Never.
                if (lastRun == null || lastRun == "")
                {
                    this[row, 10].Text = "Never";
                }
                else
                {
                    this[row, 10].Text = GetLocalizedTime(lastRun);
                }
                this[row, 8].Text = GetXmlNodeText(rep, "./e");
                row++;
            }
            // E.g. 10 rows before and 7 jobs now leaves row at 8 and RowCount at 7; with no jobs
            // the grid becomes empty.
            RowCount = row - 1;
            // Preparation runs only on the last page and only when at least one job loaded.
            if (isLastPage && RowCount > 0)
            {
                PrepareGridData();
            }
            EndUpdate();
            Enabled = true;
        }


		public void PopulateGridData(string fileName) 
		{
		}
		#endregion

		#region Helpers
		private string GetTriggerType(string typeid)
		{			
			return triggerTypeMap[typeid];
		}

		private string GetJobStatus(string status, string type)
		{
			// E.g. trigger 1 with status 3 shows the Idle text; only a trigger-0 job keeps the
			// Completed text.
			if(type != "0" && status == "3")
			{
				return jobStatusMap["0"];
			}
			return jobStatusMap[status];
		}
		

		private string GetLocalizedTime(string strUStime)
		{
			string strTime = "";
			try
			{
				// Input must match the pattern exactly under the invariant culture, and the result
				// is formatted with the current culture's default ToString; any failure returns an
				// empty string.
				strTime = System.DateTime.ParseExact(strUStime,"yyyy/MM/dd HH:mm",System.Globalization.CultureInfo.InvariantCulture).ToString();
			}
			catch (System.Exception)
			{
			}
			return strTime;
		}
		#endregion
	}
}
