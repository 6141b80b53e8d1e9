/*
 * Lists every hardware inventory entry for one scan history on the machines of a group, as three
 * nested levels: machines, hardware under each machine, and inventory rows under each hardware
 * item. The SQL builds two composite sort keys so that rows arrive grouped by machine, then by
 * hardware, then by inventory ID. XmlConfigInfo names the three levels. WriteXmlElementData
 * chooses which fields to write by comparing colNo with the key column of each level.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.SqlClient;

using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Reports
{
  public class HardwareInventoryByMachine : AbstractXmlReport, IDisposable
  {
    /// <summary>
    /// Copied into _dataNodeSize. This report uses 1024, where the flat reports here use 256 or
    /// 128.
    /// </summary>
    private        const   int       NODE_DATA_SIZE = 1024;

    /// <summary>
    /// Values are used directly as reader ordinals, so they must match the select's column order;
    /// the two sort keys take 0 and 1, which puts MachineID at 2.
    /// </summary>
    private enum ColumnEnum { SortCol1,
                              SortCol2,
                              MachineID,
                              MachineName,
                              DomainName,
                              HardwareID,
                              Class,
                              FriendlyName,
                              Manufacturer,
                              Description,
                              HInventoryID,
                              AdditionalInfo};


    /// <summary>
    /// The "M" row, keyed on MachineID, has no parent. "H", keyed on HardwareID, names "M", and
    /// "hi", keyed on HInventoryID, names "H", so each second entry refers to another row's first
    /// entry.
    /// </summary>
    private static readonly object [,] XmlConfigInfo =
                    {
                      {"M",  null, ColumnEnum.MachineID, null},
                      {"H",  "M",  ColumnEnum.HardwareID, null},
                      {"hi", "H",  ColumnEnum.HInventoryID, null}
                    };


    public HardwareInventoryByMachine(int groupID,
                                      string  historyName,
                                      string user,
                                      string configName) : base (XmlConfigInfo)
    {
      _dataNodeSize = NODE_DATA_SIZE;

      // A null history name falls back to Inventory.DefaultScanName.
      if ( null == historyName)
      {
        historyName = Inventory.DefaultScanName;
      }

      int filterType = 1;
      // SortCol1 joins domain, machine name and ID, for example "CORP:PC1:7", so two machines with
      // the same name stay apart. SortCol2 does the same for class, manufacturer and hardware ID,
      // for example "Display:Acme:12". isnull keeps a null manufacturer from nulling the whole
      // key. The keys are compared as text and HInventoryID breaks the last tie, which keeps each
      // machine's and each hardware item's rows contiguous.
      string sql =
        "create table #Groups(GroupID int);" +
        "exec procLoadMachineGroups " + groupID + "," + filterType + ";" +
        "select " +
          "m.DomainName + ':' + m.MachineName + ':' + convert(varchar, m.MachineID) as SortCol1, " +
          "hw.Class + ':' + isnull(hw.Manufacturer, '') + ':' + convert(varchar, hw.HardwareID) as SortCol2, " +
          "m.MachineID, " +
          "m.MachineName, " +
          "m.DomainName, " +
          "hw.HardwareID, " +
          "hw.Class, " +
          "hw.FriendlyName, " +
          "hw.Manufacturer, " +
          "hw.Description, " +
          "hi.HInventoryID, " +
          "hi.AdditionalInfo " +
        "from " +
          "History as hist join HInventory as hi on (hi.HistoryID = hist.HistoryID) " +
          "join Hardware   as hw on (hi.HardwareID = hw.HardwareID) " +
          "join Machine    as m  on (hi.MachineID = m.MachineID) " +
        "where " +
          "hist.HistoryName = @histName and " +
          "m.MachineID in (select mg.MachineID from machinegroup mg, #groups tg where mg.GroupID = tg.GroupID) " +
        "order by " +
          "SortCol1, " +
          "SortCol2, " +
          "hi.HInventoryID";

      InitQuery(sql, user, configName);

      _sqlCmd.Parameters.Add(new SqlParameter("@histName", SqlDbType.NVarChar));
      _sqlCmd.Parameters[0].Value = historyName;

      // increase the timeout for the query
      _sqlCmd.CommandTimeout = 600;
    }


    /// <summary>
    /// A colNo that matches none of the three key columns writes nothing.
    /// </summary>
    protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
    {
      if ( colNo == (int)ColumnEnum.MachineID )
      {
        // Machine level: only the id, name and domain from the current row.
        xmlw.WriteElementString("id", _sqlReader.GetInt32((int)ColumnEnum.MachineID).ToString());
        xmlw.WriteElementString("mn", _sqlReader.GetString((int)ColumnEnum.MachineName));
        xmlw.WriteElementString("dn", _sqlReader.GetString((int)ColumnEnum.DomainName));
      }
      else if ( colNo == (int)ColumnEnum.HardwareID )
      {
        // Hardware level: the nullable-looking text columns go through GetString, while Class is
        // read directly.
        xmlw.WriteElementString("id", _sqlReader.GetInt32((int)ColumnEnum.HardwareID).ToString());
        xmlw.WriteElementString("cl", _sqlReader.GetString((int)ColumnEnum.Class));
        xmlw.WriteElementString("fn", GetString((int)ColumnEnum.FriendlyName));
        xmlw.WriteElementString("ma", GetString((int)ColumnEnum.Manufacturer));
        xmlw.WriteElementString("d",  GetString((int)ColumnEnum.Description));
      }
      else if ( colNo == (int)ColumnEnum.HInventoryID )
      {
        // HInventoryID is read with GetInt64, while the machine and hardware IDs use GetInt32.
        xmlw.WriteElementString("id", _sqlReader.GetInt64((int)ColumnEnum.HInventoryID).ToString());
        xmlw.WriteElementString("ai", GetString((int)ColumnEnum.AdditionalInfo));
      }
    }

  }
}
