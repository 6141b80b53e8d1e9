/*
 * Lists every scan history with its schedule-task count and the percentage of machine statuses
 * that have error code 0, ordered by history name. The first SQL statement fills #HistList with
 * three counts per history. The second joins those counts back to History and computes the
 * percentage. Each row becomes one flat "H" entry.
 */
using System.Xml;


namespace LORRITOR.Sitekeeper.Reports
{
  public class HistoryList : AbstractXmlReport
  {
    private        const   int       NODE_DATA_SIZE = 128;

    private enum ColumnEnum { HistoryID,
                              HistoryName,
                              ScanDateTime,
                              NumSchedTasks,
                              ScanSuccess};


    private static readonly object [,] XmlConfigInfo =
                    {
                      {"H", null, ColumnEnum.HistoryID, null}
                    };


    public HistoryList(string user, string configName) : base (XmlConfigInfo)
    {
      _dataNodeSize = NODE_DATA_SIZE;

      // NumSchedTasks counts ScheduleTask rows sharing the history's TargetID. The counts are
      // decimal(10,2), so the division is not integer division: 1 success of 3 gives 33.33, and 3
      // of 4 gives 75.00. The case on TotalCnt returns 0.00 for a history with no statuses instead
      // of dividing by zero.
      string sql =
        "create table #HistList (HistoryID int, NumSchedTasks int, SuccessCnt decimal(10,2), TotalCnt decimal(10,2)); " +
        "insert into #HistList select h.HistoryID, (select count(*) from History as h2, ScheduleTask as st where st.TargetID = h2.TargetID and " +
        "h2.HistoryID = h.HistoryID), " +
        "(select count(*) from History as h2, MachineStatus as ms where ms.HistoryID = h2.HistoryID and ms.ErrorCode = 0 and h2.HistoryID = h.HistoryID), " +
        "(select count(*) from History as h2, MachineStatus as ms where ms.HistoryID = h2.HistoryID and h2.HistoryID = h.HistoryID) " +
        "from History h; " +
        "select " +
        "h.HistoryID, " +
        "h.HistoryName, " +
        "h.ScanDateTime, " +
        "th.NumSchedTasks, " +
        "ScanSuccess = case th.TotalCnt " +
        "when 0 then 0.00 " +
        "else convert(decimal(10,2), (th.SuccessCnt * 100) / th.TotalCnt) end " +
        "from History as h, #HistList as th " +
        "where th.HistoryID = h.HistoryID " +
        "order by h.HistoryName";

      InitQuery(sql, user, configName);
    }


    /// <summary>
    /// The id and name are read directly. The date, task count and percentage go through the
    /// GetSqlDateTimeString, GetInt32String and GetDecimalString helpers.
    /// </summary>
    protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
    {

      xmlw.WriteElementString("id", _sqlReader.GetInt32(0).ToString());
      xmlw.WriteElementString("hn", _sqlReader.GetString(1));
      xmlw.WriteElementString("dt", GetSqlDateTimeString(2));
      xmlw.WriteElementString("rc", GetInt32String(3));
      xmlw.WriteElementString("ss", GetDecimalString(4));
    }

  }
}
