/*
 * Builds an XML report of the software inventoried on each machine of a group for one scan. The
 * constructor turns the filter bits into extra SQL conditions and builds one batch: it fills a
 * temporary group table through procLoadMachineGroups, then selects machine and software rows
 * sorted so that each machine's rows come together. It then binds the scan name as @histName.
 * WriteXmlElementData receives a column number and writes either the machine fields or the
 * software fields of the current reader row.
 */
using System;
using System.Xml;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Reports
{
	/// <summary>
	/// Summary description for SoftwareInventoryByMachine.
	/// </summary>
	public class SoftwareInventoryByMachine : AbstractXmlReport
	{
		/// <summary>
		/// Filter bits the caller combines into the flags argument. For each pair the constructor
		/// tests the YES bit first; setting both bits of a pair applies no filter.
		/// </summary>
		public enum ReportTypeEnum
		{
			HIDDEN_NO = 0x0001,
			HIDDEN_YES = 0x0002,
			HIDDEN_ALL = 0x0003,
			LEGACY_NO = 0x0004,
			LEGACY_YES = 0x0008,
			LEGACY_ALL = LEGACY_NO | LEGACY_YES,
			RENAMED_NO = 0x0010,
			RENAMED_YES = 0x0020,
			RENAMED_ALL = RENAMED_NO | RENAMED_YES
		}

		/// <summary>
		/// Bits of the database Software.Flags column. They are a separate bit space from
		/// ReportTypeEnum, even where the values coincide (LEGACY_APPLICATION and LEGACY_NO are
		/// both 0x0004).
		/// </summary>
		const uint LEGACY_APPLICATION = 0x0004; 
		const uint RENAMED_APPLICATION = 0x0040;
		const uint OPERATING_SYSTEM = 0x0080; 

		const int NODE_DATA_SIZE = 512;

		/// <summary>
		/// The software row names "M" in its second slot, and the two column values are exactly the
		/// cases WriteXmlElementData handles.
		/// </summary>
		private static readonly object[,] XmlConfigInfo = {
														   {"M", null, ColumnEnum.MachineID, null}, // Machine
														   {"P", "M", ColumnEnum.SoftwareID, null} // Software
			};

		/// <summary>
		/// The ordinals must match the order of the select list in the constructor's SQL, because
		/// every reader call indexes by them. Adding a column in one place only shifts every later
		/// read.
		/// </summary>
		private enum ColumnEnum
		{
			SortCol1,				// 0
			SortCol2,
			MachineID,				// 2
			MachineName,
			DomainName,
			SoftwareID,				// 5
			ProductName,
			DisplayName,
			Publisher,
			VersionString,
			Flags,
			ExclusionState,
			UpdateURL,
			ServicePackInfo
		};

		/// <summary>
		/// Creates a SQLDataReader for inventoried software on machines in a group
		/// <param name="groupID">the group to query or zero for all machines</param>
		/// <param name="historyName">the scan name</param>
		/// <param name="flags">used to include/exclude various types of rows</param>
		/// <param name="user">the user name</param>
		/// <param name="configName">the name of the reoport parameter set to use</param>
		/// </summary>
		public SoftwareInventoryByMachine(int groupID, string historyName, int flags, string user, string configName) : base(XmlConfigInfo)
		{
			_dataNodeSize = NODE_DATA_SIZE;

			// build where clause
			StringBuilder whereClause = new StringBuilder(160);
			if (null == historyName)
			{
				historyName = Inventory.DefaultScanName;
			}
			// Masking isolates one pair of bits. For flags 0x000D (HIDDEN_NO | LEGACY_ALL), flags
			// & 3 is 1, so only unhidden rows pass. Flags & 0x0C is 0x0C, so no legacy condition
			// is added, and flags & 0x30 is 0, so none is added for renamed rows either.
			if ((flags & (int) ReportTypeEnum.HIDDEN_ALL) == (int) ReportTypeEnum.HIDDEN_YES)
			{
				whereClause.Append("and s.ExclusionState = 1");
			}
			else if ((flags & (int) ReportTypeEnum.HIDDEN_ALL) == (int) ReportTypeEnum.HIDDEN_NO)
			{
				whereClause.Append("and s.ExclusionState = 0");
			}
			if ((flags & (int) ReportTypeEnum.LEGACY_ALL) == (int) ReportTypeEnum.LEGACY_YES)
			{
				whereClause.Append("and s.Flags & ").Append(LEGACY_APPLICATION).Append(" > 0");
			}
			else if ((flags & (int) ReportTypeEnum.LEGACY_ALL) == (int) ReportTypeEnum.LEGACY_NO)
			{
				whereClause.Append("and s.Flags & ").Append(LEGACY_APPLICATION).Append(" = 0");
			}
			if ((flags & (int) ReportTypeEnum.RENAMED_ALL) == (int) ReportTypeEnum.RENAMED_YES)
			{
				whereClause.Append("and s.Flags & ").Append(RENAMED_APPLICATION).Append(" > 0");
			}
			else if ((flags & (int) ReportTypeEnum.RENAMED_ALL) == (int) ReportTypeEnum.RENAMED_NO)
			{
				whereClause.Append("and s.Flags & ").Append(RENAMED_APPLICATION).Append(" = 0");
			}
				
			// groupID and this scope value go straight into procLoadMachineGroups, which fills
			// #Groups. The later machine condition keeps only machines whose machinegroup rows
			// join to those group IDs.
			int useScope = 1;
			// SortCol1 joins domain, machine name and machine ID, so two machines with the same
			// names stay separate and each machine's rows stay contiguous. SortCol2 does the same
			// for publisher and software ID. An empty or null publisher becomes
			// Inventory.SortString here and in the Publisher column.
			string sql = @"create table #Groups(GroupID int);exec procLoadMachineGroups " 
				+ groupID +","+ useScope + @";select m.DomainName + ':' + m.MachineName + ':' + convert(varchar, m.MachineID) as SortCol1,"
				+ @" isnull(nullif(s.Publisher, ''), '" + Sitekeeper.SKDefs.Inventory.SortString + "') + ':' + convert(varchar, S.SoftwareID) as SortCol2," 
				+ @" m.MachineID, m.MachineName, m.DomainName, s.SoftwareID, s.ProductName, s.DisplayName, isnull(nullif(s.Publisher, ''), '" + Sitekeeper.SKDefs.Inventory.SortString + @"') Publisher,"
				+ @" s.VersionString, s.Flags, s.ExclusionState, sx.UpdateURL, mx.OsServicePackDesc"
				+ @" from Machine m, MachineEx mx, Software s, SInventory si, SoftwareEx sx, History h"
				+ @" where h.HistoryName = @histName"
				+ @" and si.HistoryID = h.HistoryID"
				+ @" and si.MachineID = m.MachineID"
				+ @" and s.SoftwareID = si.SoftwareID"
				+ @" and sx.SoftwareID = s.SoftwareID "
				+ whereClause +
				@" and m.MachineID in (select mg.MachineID from machinegroup mg, #groups tg where mg.GroupID = tg.GroupID)"
				+ @" and m.MachineID = mx.MachineID "
				+ @" order by SortCol1, SortCol2";

			// initialize the report
			InitQuery(sql, user, configName);
			_sqlCmd.Parameters.Add(new SqlParameter("@histName", SqlDbType.NVarChar));
			_sqlCmd.Parameters[0].Value = historyName;

			// CommandTimeout is in seconds, so the batch may run up to ten minutes.
			_sqlCmd.CommandTimeout = 600;
		}

		// called if there are child elements to construct
		protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
		{
			if (colNo == (int) ColumnEnum.MachineID)
			{
				xmlw.WriteElementString("id", _sqlReader.GetInt32((int) ColumnEnum.MachineID).ToString());
				xmlw.WriteElementString("mn", _sqlReader.GetString((int) ColumnEnum.MachineName));
				xmlw.WriteElementString("dn", _sqlReader.GetString((int) ColumnEnum.DomainName));
			}
			else if (colNo == (int) ColumnEnum.SoftwareID)
			{
				// Get flag values for Excluded and Hidden
				char isHidden = GetInt32((int) ColumnEnum.ExclusionState) == 1 ? 'H' : 'N';
				// Any nonzero result of masking Flags with the database legacy bit gives 'L',
				// otherwise 'N'. An ExclusionState of 1 gives 'H'.
				char isLegacy = (GetInt32((int) ColumnEnum.Flags) & LEGACY_APPLICATION) > 0 ? 'L' : 'N';

				xmlw.WriteElementString("id", _sqlReader.GetInt32((int) ColumnEnum.SoftwareID).ToString());
				xmlw.WriteElementString("pn", _sqlReader.GetString((int) ColumnEnum.ProductName));
				xmlw.WriteElementString("fn", _sqlReader.GetString((int) ColumnEnum.DisplayName));
				xmlw.WriteElementString("pb", _sqlReader.GetString((int) ColumnEnum.Publisher));
				xmlw.WriteElementString("url", _sqlReader.GetString((int) ColumnEnum.UpdateURL));

				// Operating system rows report the machine's service pack description as their
				// version. Other rows report the software's VersionString.
				if ((GetInt32((int) ColumnEnum.Flags) & OPERATING_SYSTEM) > 0)
				{
					// operating system
					xmlw.WriteElementString("v", _sqlReader.GetString((int) ColumnEnum.ServicePackInfo));
				}
				else
				{
					// normal application
					xmlw.WriteElementString("v", _sqlReader.GetString((int) ColumnEnum.VersionString));
				}	

				xmlw.WriteElementString("st", isLegacy.ToString());
				xmlw.WriteElementString("es", isHidden.ToString());
			}
		}
	}
}
