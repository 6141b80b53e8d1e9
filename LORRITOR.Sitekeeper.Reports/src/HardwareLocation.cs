/*
 * Lists the machines holding one hardware item, with a count of inventory rows per machine, as
 * flat "DL" entries ordered by domain and then machine name. The constructor builds the query, and
 * WriteXmlElementData writes each row in full.
 */
using System.Xml;


namespace LORRITOR.Sitekeeper.Reports
{
  public class HardwareLocation : AbstractXmlReport
  {
    private        const   int       NODE_DATA_SIZE = 128;

    private enum ColumnEnum { MachineID,
                              DomainName,
                              MachineName,
                              DeviceCount};


    private static readonly object [,] XmlConfigInfo =
                    {
                      {"DL", null, ColumnEnum.MachineID, null}
                    };


    public HardwareLocation(string user,
                            int hardwareid,
                            string configName) : base (XmlConfigInfo)
    {
      _dataNodeSize = NODE_DATA_SIZE;

      // Concatenated into the filter, so only inventory rows whose HistoryId is 0 are counted.
      int historyId = 0;
      // hardwareid is an int, so ToString yields only digits in the query text.
      string sql =
      "select m.MachineID, m.DomainName, m.MachineName, count(*) DeviceCount " +
      " from Machine m, Hardware hw, HInventory hi" +
      " where hw.HardwareID = " + hardwareid.ToString() +
      " and hi.HardwareID = hw.HardwareID and hi.MachineID = m.MachineID and hi.HistoryId = " +
      historyId +
      " group by m.MachineID, m.DomainName, m.MachineName order by m.DomainName, m.MachineName";

      InitQuery(sql, user, configName);
    }


    /// <summary>
    /// Reads by ordinal: mn comes from column 2 and dn from column 1, so the XML order differs from
    /// the select. grp is always written as a single space.
    /// </summary>
    protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
    {

      xmlw.WriteElementString("id", _sqlReader.GetInt32(0).ToString());
      xmlw.WriteElementString("mn", _sqlReader.GetString(2));
      xmlw.WriteElementString("dn", _sqlReader.GetString(1));
      xmlw.WriteElementString("dc", _sqlReader.GetInt32(3).ToString());
      xmlw.WriteElementString("grp", " ");
    }




  }
}
