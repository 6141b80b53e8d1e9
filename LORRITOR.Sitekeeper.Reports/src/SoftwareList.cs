/*
 * Builds an XML list of the known software packages with their share path, install and uninstall
 * commands, account, and license usage summed over the default scan. The constructor assembles the
 * query, optionally restricted to push-installable packages, and binds the default scan name as
 * @histName. WriteXmlElementData then writes every field of the current row as short-named child
 * elements.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.SqlClient;

using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Reports
{
	/// <summary>
	/// Summary description for SoftwareList.
	/// </summary>
	public class SoftwareList : AbstractXmlReport
	{
		const int NODE_DATA_SIZE = 256;
	
		/// <summary>
		/// Bits of the Software.Flags column, each tested with a bitwise and, so one package can
		/// carry several.
		/// </summary>
		const uint PUSH_INSTALL = 0x0001; 
		const uint CAN_DELETE = 0x0002; 
		const uint INSTALL_REBOOT_REQUIRED = 0x0008;
		const uint UNINSTALL_REBOOT_REQUIRED = 0x0010;

		private static readonly object[,] XmlConfigInfo = {
														   {"P", null, ColumnEnum.SoftwareID, null} // Software
			};

		/// <summary>
		/// The ordinals must follow the select list order exactly, because every Get call below
		/// indexes by them.
		/// </summary>
		private enum ColumnEnum
		{
			SoftwareID,				
			Publisher,
			ProductName,
			DisplayName,
			VersionString,
			SharePath,
			InstallEXEName,
			InstallCmdLine,
			UninstallEXEName,
			UninstallCmdLine,
			UserName,
			DomainName,
			CanDelete,
			InstallRebootRequired,
			UnInstallRebootRequired,
			LicenseUsage
		};

		/// <summary>
		/// Creates a SQLDataReader for the known software packages
		/// <param name="getPushInstallOnly">true to list only push-installable software</param>
		/// <param name="user">the user name</param>
		/// <param name="configName">the name of the reoport parameter set to use</param>
		/// </summary>
		public SoftwareList(bool getPushInstallOnly, string user, string configName) : base(XmlConfigInfo)
		{
			_dataNodeSize = NODE_DATA_SIZE;
			string historyName = Inventory.DefaultScanName;
			// The empty string leaves the where clause unchanged when all packages are wanted.
			string push_filter = getPushInstallOnly ? " and (s.Flags & " + PUSH_INSTALL + ") > 0" : "";
			// The left join together with the "HistoryID is null" test keeps software that has no
			// inventory rows. For such software the sum is null and isnull turns it into 0.
			// s.Flags is in the group by so that the masked flag columns are allowed.
			string sql = 
@"select s.SoftwareID, isnull(nullif(s.Publisher, ''), '" + Sitekeeper.SKDefs.Inventory.SortString + "') Publisher, s.ProductName, s.DisplayName, s.VersionString,"
+ @" sx.SharePath, sx.InstallEXEName, sx.InstallCmdLine, sx.UninstallEXEName, sx.UninstallCmdLine, sx.UserName, sx.DomainName,"
+ @" (s.Flags & " + CAN_DELETE + @") as CanDelete, (s.Flags & " + INSTALL_REBOOT_REQUIRED + @") as InstallRebootRequired, (s.Flags & " + UNINSTALL_REBOOT_REQUIRED + @") as UnInstallRebootRequired,"
+ @" isnull(sum(si.LicenseUsage), 0) as LicenseUsage"
+ @" from SoftwareEx sx join Software as s on sx.SoftwareID = s.SoftwareID left outer join SInventory as si on s.SoftwareID = si.SoftwareID"
+ @" full outer join History as hist on si.HistoryID = hist.HistoryID where (hist.HistoryName = @histName or hist.HistoryID is null)" + push_filter
+ @" group by s.SoftwareID, s.Publisher, s.ProductName, s.DisplayName, s.VersionString,"
+ @" sx.SharePath, sx.InstallEXEName, sx.InstallCmdLine, sx.UninstallEXEName, sx.UninstallCmdLine, sx.UserName, sx.DomainName, s.Flags"
+ @" order by Publisher, ProductName";

			// initialize the report
			InitQuery(sql, user, configName);
			_sqlCmd.Parameters.Add(new SqlParameter("@histName", SqlDbType.NVarChar));
			_sqlCmd.Parameters[0].Value = historyName;
		}

		// called if there are child elements to construct
		protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
		{
			// colNo and colData are ignored, so every call writes the whole row.
			xmlw.WriteElementString("id", GetInt32String((int) ColumnEnum.SoftwareID));
			xmlw.WriteElementString("pb", GetString((int) ColumnEnum.Publisher));
			xmlw.WriteElementString("pn", GetString((int) ColumnEnum.ProductName));
			xmlw.WriteElementString("fn", GetString((int) ColumnEnum.DisplayName));
			xmlw.WriteElementString("v" , GetString((int) ColumnEnum.VersionString));
			xmlw.WriteElementString("lu", GetInt32String((int) ColumnEnum.LicenseUsage));
			// The masked columns hold 0 or the bit itself, not 0 or 1. For example, Flags 0x000B
			// writes d "2", ir "8" and ur "0".
			xmlw.WriteElementString("d" , GetInt32String((int) ColumnEnum.CanDelete));
			xmlw.WriteElementString("ir", GetInt32String((int) ColumnEnum.InstallRebootRequired));
			xmlw.WriteElementString("ur", GetInt32String((int) ColumnEnum.UnInstallRebootRequired));
			xmlw.WriteElementString("s" , GetString((int) ColumnEnum.SharePath));
			xmlw.WriteElementString("in", GetString((int) ColumnEnum.InstallEXEName));
			xmlw.WriteElementString("ic", GetString((int) ColumnEnum.InstallCmdLine));
			xmlw.WriteElementString("un", GetString((int) ColumnEnum.UninstallEXEName));
			xmlw.WriteElementString("uc", GetString((int) ColumnEnum.UninstallCmdLine));
			xmlw.WriteElementString("su", GetString((int) ColumnEnum.UserName));
			xmlw.WriteElementString("sd", GetString((int) ColumnEnum.DomainName));
		}
	}
}
