/*
 * Lists the schedule tasks and their jobs that belong to the given logon name, limited to one task
 * type chosen from the feature argument. Each row becomes a flat "J" entry with the stored trigger
 * and job text inserted raw, followed by the task fields and a status label built from the type
 * and the task status.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.SqlClient;

using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Reports
{
  public class JobQueueStatus : AbstractXmlReport
  {
    private        const   int       NODE_DATA_SIZE = 256;

    /// <summary>
    /// Set once in the constructor and used in two places: the SQL task-type filter and the label
    /// prefix in WriteXmlElementData.
    /// </summary>
    private  uint _type = 0;

    private enum ColumnEnum { JobID,
                              TaskID,
                              TriggerData,
                              JobData,
                              TaskStatus,
                              TaskType,
                              AdditionalInfo,
                              TargetID};


    private static readonly object [,] XmlConfigInfo =
                    {
                      {"J", null, ColumnEnum.JobID, null}
                    };


    public JobQueueStatus(string user, uint feature, string configName) : base (XmlConfigInfo)
    {
      _dataNodeSize = NODE_DATA_SIZE;

      // feature 1 gives type 0, and any other value, for example 0 or 2, gives type 1.
      _type = (feature == 1) ? 0u : 1u;

      // _type is concatenated as a number, while the logon name is bound as @logonName.
      string sql =
      "select " +
      "	job.JobID, " +
      "	task.TaskID, " +
      "	job.TriggerData, " +
      "	job.JobData, " +
      "	task.TaskStatus, " +
      "	task.TaskType, " +
      "	task.AdditionalInfo, " +
      "	task.TargetId " +
      "from  " +
      "	ScheduleJob job, " +
      "	ScheduleTask task, " +
      "	SKUser usr " +
      "where " +
      "	job.JobId = task.JobId and " +
      "	job.UserId = usr.UserId and " +
      "	usr.LogonName = @logonName and " +
      "	task.TaskType = " + _type;

      InitQuery(sql, user, configName);

      _sqlCmd.Parameters.Add(new SqlParameter("@logonName", SqlDbType.NVarChar));
      // A null user is replaced with an empty string, so the parameter always carries a value and
      // then matches no logon name unless one is empty.
      _sqlCmd.Parameters[0].Value = (object)user ?? string.Empty;

    }

    protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
    {

      xmlw.WriteElementString("jid", _sqlReader.GetInt32(0).ToString() );
      xmlw.WriteElementString("tid", _sqlReader.GetInt32(1).ToString() );
      // WriteRaw inserts the stored TriggerData and JobData unescaped, so the output is
      // well-formed only if that stored text is well-formed XML.
      xmlw.WriteRaw(_sqlReader.GetString(2));
      xmlw.WriteRaw(_sqlReader.GetString(3));
      int s = _sqlReader.GetInt32(4) ;
      xmlw.WriteElementString("status", s.ToString());
      xmlw.WriteElementString("Type", _sqlReader.GetInt32(5).ToString() );
      xmlw.WriteElementString("ai", _sqlReader.GetString(6));
      xmlw.WriteElementString("gid", _sqlReader.GetInt32(7).ToString() );

      // The label takes the "Inventory " prefix for type 0 and "PushInstall " otherwise. Status 3
      // appends "Completed", status 1 appends nothing (for example "PushInstall " with its
      // trailing space), and any other status appends "Not Started".
      string jobStatus = null;

      if (_type == 0)
      {
        jobStatus = "Inventory ";
      }
      else
      {
        jobStatus = "PushInstall ";
      }

      if (3 == s)
      {
        jobStatus += "Completed";
      }
      else if (1 != s)
      {
        jobStatus += "Not Started";
      }
      xmlw.WriteElementString("e", jobStatus) ;

    }

  }
}
