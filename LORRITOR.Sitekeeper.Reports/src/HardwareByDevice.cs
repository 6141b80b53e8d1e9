/*
 * Builds a per-group hardware summary for one named scan history. The constructor assembles a SQL
 * batch that fills a #Groups temp table through procLoadMachineGroups and then counts inventory
 * rows for each distinct hardware item on the machines in those groups. After InitQuery it sets
 * the @histName parameter and timeout on _sqlCmd. Each result row becomes one flat "H" entry whose
 * fields WriteXmlElementData writes in full.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.SqlClient;

using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Reports
{
  public class HardwareByDevice : AbstractXmlReport, IDisposable
  {
    private        const   int       NODE_DATA_SIZE = 256;

    /// <summary>
    /// Values must follow the select's column order, so HardwareID is 0 and DeviceCount is 6.
    /// </summary>
    private enum ColumnEnum { HardwareID,
                              Class,
                              Manufacturer,
                              DeviceType,
                              FriendlyName,
                              Description,
                              DeviceCount};


    /// <summary>
    /// A single row keyed on HardwareID with a null second entry, so rows are written as flat "H"
    /// entries with no parent.
    /// </summary>
    private static readonly object [,] XmlConfigInfo =
                    {
                      {"H", null, ColumnEnum.HardwareID, null}
                    };


    public HardwareByDevice(int groupID,
                            string  historyName,
                            string user,
                            string configName) : base (XmlConfigInfo)
    {
      _dataNodeSize = NODE_DATA_SIZE;

      // A null history name falls back to Inventory.DefaultScanName, so the @histName parameter
      // always gets a value.
      if ( null == historyName)
      {
        historyName = Inventory.DefaultScanName;
      }


      // Passed unchanged, together with groupID, to procLoadMachineGroups, which runs before the
      // select that reads #Groups.
      int filterType = 1;
      // Grouping by all six hardware columns makes DeviceCount the number of matching HInventory
      // rows for that item; for example, an item found on three machines, twice on one of them,
      // counts 4. Rows are ordered by Class and then Manufacturer.
      string sql =
        "create table #Groups(GroupID int);" +
        "exec procLoadMachineGroups " + groupID + "," + filterType + ";" +
        "select " +
        "hw.HardwareID, " +
        "hw.Class, " +
        "hw.Manufacturer, " +
        "hw.DeviceType, " +
        "hw.FriendlyName, " +
        "hw.Description, " +
        "count(*) DeviceCount " +
        "from " +
        "History as hist " +
          "join HInventory as hi on (hi.HistoryID = hist.HistoryID) " +
          "join Hardware   as hw on (hw.HardwareID = hi.HardwareID) " +
        "where " +
        "hist.HistoryName = @histName and " +
        "hi.MachineID in (select distinct mg.MachineID from machinegroup mg, #groups tg where mg.GroupID = tg.GroupID) " +
        "group by hw.HardwareID, hw.Class, hw.Manufacturer, hw.DeviceType, hw.FriendlyName, hw.Description " +
        "order by hw.Class, hw.Manufacturer";

      InitQuery(sql, user, configName);

      // The history name is bound as a parameter, while groupID and filterType are concatenated as
      // numbers.
      _sqlCmd.Parameters.Add(new SqlParameter("@histName", SqlDbType.NVarChar));
      _sqlCmd.Parameters[0].Value = historyName;

      // increase the timeout for the query
      _sqlCmd.CommandTimeout = 600;
    }


    /// <summary>
    /// Ignores colNo because the config has one level, and writes the whole current row by ordinal.
    /// Manufacturer, FriendlyName and Description go through GetString, while the id, class, device
    /// type and count are read straight from _sqlReader. The XML order (id, cl, dt, ma, fn, d, dc)
    /// differs from the column order.
    /// </summary>
    protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
    {

      xmlw.WriteElementString("id", _sqlReader.GetInt32(0).ToString());
      xmlw.WriteElementString("cl", _sqlReader.GetString(1));
      xmlw.WriteElementString("dt", _sqlReader.GetInt32(3).ToString());
      xmlw.WriteElementString("ma", GetString(2));
      xmlw.WriteElementString("fn", GetString(4));
      xmlw.WriteElementString("d", GetString(5));
      xmlw.WriteElementString("dc", _sqlReader.GetInt32(6).ToString());

    }

  }
}
