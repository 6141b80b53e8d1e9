/*
 * Lists the software found on machines of a group in a named scan, one row per software entry with
 * its summed license usage. The constructor turns hidden, legacy and renamed flag bits into SQL
 * conditions. It then builds a batch that fills temporary tables and aggregates them, and sets the
 * @histName parameter after base.InitQuery. WriteXmlElementData writes each row, deriving hidden
 * and legacy markers from ExclusionState and Flags.
 */
using System;
using System.Text;
using System.Xml;
using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Reports
{
	/// <summary>
	/// Summary description for SoftwareByProgram.
	/// </summary>
	public class SoftwareByProgram : AbstractXmlReport
	{
		/// <summary>
		/// Each pair works the same way: both bits or neither add no condition, and one bit
		/// restricts the software to that side. The RENAMED pair tests bit RENAMED_APPLICATION (64)
		/// of s.Flags.
		/// </summary>
		[Flags]
		public enum ReportTypeEnum
		{
			HIDDEN_NO		= 0x0001,
			HIDDEN_YES		= 0x0002,
			HIDDEN_ALL		= 0x0003,
			LEGACY_NO		= 0x0004,
			LEGACY_YES		= 0x0008,
			LEGACY_ALL		= LEGACY_NO | LEGACY_YES,
			RENAMED_NO		= 0x0010,
			RENAMED_YES		= 0x0020,
			RENAMED_ALL		= RENAMED_NO | RENAMED_YES
		}

		private enum ColumnEnum
		{
			SoftwareID = 0,
			Publisher,
			ProductName,
			DisplayName,
			VersionString,
			Flags,
			ExclusionState,
			LicenseUsage
		}

		private const int NODE_DATA_SIZE = 256;

		private const uint LEGACY_APPLICATION = 4;
		private const uint RENAMED_APPLICATION = 64;

		//
		// Used to build the XMLReportData tag that shows in the XslData node.
		//
		//		Name				AttributeName			AttributeType
		//		data				root					node
		//		data/				software				node
		//
		private static readonly object [,] XmlConfigInfo =
			{
				{
					"P", // node name					  row
					null, // parent name					  row        col
					ColumnEnum.SoftwareID, // key index		  col
					null
				}
			};

		public SoftwareByProgram(int groupID, string historyName, int flags, string user, string configName)
			: base(XmlConfigInfo)
		{
			_dataNodeSize = NODE_DATA_SIZE;

			StringBuilder sb = new StringBuilder(160);

			// A null name falls back to Inventory.DefaultScanName, which the query matches against
			// History.HistoryName.
			if (historyName == null)
			{
				historyName = Inventory.DefaultScanName;
			}

			//
			// Set up the filter condition based on userfeed
			//

			if ( (flags & (int)(ReportTypeEnum.HIDDEN_YES | ReportTypeEnum.HIDDEN_NO)) != (int)ReportTypeEnum.HIDDEN_ALL )
			{
				if ( ( flags & (int)ReportTypeEnum.HIDDEN_YES ) > 0 )
				{
					sb.Append( "and s.ExclusionState = 1" );
				} // if
				else if ( ( flags & (int)ReportTypeEnum.HIDDEN_NO ) > 0)
				{
					sb.Append( "and s.ExclusionState = 0" );
				} // else if
			} // if

			if ( (flags & (int)ReportTypeEnum.LEGACY_ALL) != (int)ReportTypeEnum.LEGACY_ALL )
			{
				if ( (flags & (int)ReportTypeEnum.LEGACY_YES) > 0 )
				{
					sb.Append( "and s.Flags & " ).Append( LEGACY_APPLICATION ).Append( " > 0" );
				} // if
				else if ( (flags & (int)ReportTypeEnum.LEGACY_NO) > 0 )
				{
					sb.Append( "and s.Flags & " ).Append( LEGACY_APPLICATION ).Append( " = 0" );
				} // else if
			} // if

			// Example: flags = RENAMED_NO (0x10) masks to 0x10, which differs from 0x30, so rows
			// must have bit 64 clear in s.Flags.
			if ( (flags & (int)(ReportTypeEnum.RENAMED_YES | ReportTypeEnum.RENAMED_NO)) != (int)ReportTypeEnum.RENAMED_ALL )
			{
				if ( (flags & (int)ReportTypeEnum.RENAMED_YES) > 0 )
				{
					sb.Append( "and s.Flags & " ).Append( RENAMED_APPLICATION ).Append( " > 0" );
				} // if
				else if ( (flags & (int)ReportTypeEnum.RENAMED_NO) > 0 )
				{
					sb.Append( "and s.Flags & " ).Append( RENAMED_APPLICATION ).Append( " = 0" );
				} // else if
			} // if

			int featureNum = 1;

			// The insert into #SoftwareList keeps only distinct (software, machine, history,
			// usage) tuples, so a machine in two listed groups is not counted twice. The final
			// select sums those usages per software and replaces a null or empty publisher with
			// 'zzzzz', which moves such rows toward the end of the publisher order.
			string queryStr = "create table #Groups(GroupID int);exec procLoadMachineGroups " + groupID + ","
				+ featureNum + ";"
				+ "create table #SoftwareList (SoftwareID int, MachineID int, HistoryID int, LicenseUsage int);"
				+ "insert into #SoftwareList "
				+ "select distinct s.SoftwareID, si.MachineID, si.HistoryID, si.LicenseUsage from Software s,"
				+ " SInventory si, History hist, machinegroup mg, #Groups tg "
				+ "where hist.HistoryName = @histName and mg.GroupID = tg.GroupID"
				+ " and si.HistoryID = hist.HistoryID and si.MachineID = mg.MachineID and s.SoftwareID = si.SoftwareID "
				+ sb.ToString() + "; "
				+ "select s.SoftwareID, isnull(nullif(s.Publisher, ''), 'zzzzz') Publisher, s.ProductName, s.DisplayName, s.VersionString,"
				+ " s.Flags, s.ExclusionState, sum(ts.LicenseUsage) as LicenseUsage "
				+ "from #SoftwareList ts, Software s where s.SoftwareID = ts.SoftwareID "
				+ "group by s.SoftwareID, s.Publisher, s.ProductName, s.DisplayName, s.VersionString, s.Flags, s.ExclusionState "
				+ "order by Publisher, ProductName";

			base.InitQuery(queryStr, user, configName);

			// The @histName parameter is attached after InitQuery, and Parameters[0] is the one
			// just added.
			_sqlCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@histName", System.Data.SqlDbType.NVarChar));
			_sqlCmd.Parameters[0].Value = historyName;
			// Allows the batch 600 seconds to run.
			_sqlCmd.CommandTimeout = 600;

		} // SoftwareByProgram()

		protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
		{
			int exclEnum = GetInt32((int)ColumnEnum.ExclusionState);

            char hiddenYesNo = (exclEnum == 1 ? 'H' : 'N');
			// Example: Flags 68 gives 68 & 4 = 4, so "st" is 'L', while Flags 64 gives 0 and 'N'.
			// The renamed bit is not written out.
			char legacyYesNo = ((GetInt32((int)ColumnEnum.Flags) & LEGACY_APPLICATION) > 0) ? 'L' : 'N';

			xmlw.WriteElementString("id",	_sqlReader.GetInt32((int)ColumnEnum.SoftwareID).ToString());
			xmlw.WriteElementString("pb", _sqlReader.GetString((int)ColumnEnum.Publisher));
			xmlw.WriteElementString("pn", _sqlReader.GetString((int)ColumnEnum.ProductName));
			xmlw.WriteElementString("fn", _sqlReader.GetString((int)ColumnEnum.DisplayName));
			xmlw.WriteElementString("v", _sqlReader.GetString((int)ColumnEnum.VersionString));
			xmlw.WriteElementString("st", legacyYesNo.ToString());
			xmlw.WriteElementString("es", hiddenYesNo.ToString());
			xmlw.WriteElementString("lu", _sqlReader.GetInt32((int)ColumnEnum.LicenseUsage).ToString());
		}
	}
}
