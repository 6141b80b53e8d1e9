/*
 * Lists the machines on which one software ID appears in the current inventory, with a count for
 * each machine. The constructor builds a grouped query over Machine, Software and SInventory and
 * hands it to base.InitQuery. WriteXmlElementData writes the current result row as machine
 * elements.
 */
using System.Text;
using System.Xml;

namespace LORRITOR.Sitekeeper.Reports
{
	// ########################################################################

	public class PrgramLocation:AbstractXmlReport
	{
		private enum ColumnEnum
		{
			MachineID = 0,
			DomainName,
			MachineName,
			SoftwareCount

		}

		private const int NODE_DATA_SIZE = 128;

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
					"DL", // node name					  row
					null, // parent name					  row        col
					ColumnEnum.MachineID, // key index		  col
					null
				}
			};

		public PrgramLocation( string user, int softwareid, string configName)
			:base(XmlConfigInfo)
		{
			_dataNodeSize = NODE_DATA_SIZE;

			// Only inventory rows with HistoryId 0 are counted.
			int historyid = 0;

			// count(*) counts the SInventory rows for that software on each machine, so a machine
			// with two such rows gets SoftwareCount 2. Rows are ordered by domain, then machine
			// name.
			string strSQLQuery = "select "
				+"m.MachineID, "
				+"m.DomainName, "
				+"m.MachineName, "
				+"count(*) SoftwareCount "
				+"from "
				+"\tMachine m, "
				+"\tSoftware sw, "
				+"\tSInventory si "
				+"where "
				+"\tsw.SoftwareID = " + softwareid.ToString()
				+" and "
				+"\tsi.SoftwareID = sw.SoftwareID "
				+"and "
				+"\tsi.MachineID = m.MachineID "
				+"and "
				+"\tsi.HistoryId = " + historyid
				+" group by m.MachineID, m.DomainName, m.MachineName "
				+"order by m.DomainName, m.MachineName";
				
			base.InitQuery( strSQLQuery, user, configName );
		}

		protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
		{
			xmlw.WriteElementString("id",	_sqlReader.GetInt32((int)ColumnEnum.MachineID).ToString());

			xmlw.WriteElementString("mn", _sqlReader.GetString((int)ColumnEnum.MachineName));
			xmlw.WriteElementString("dn", _sqlReader.GetString((int)ColumnEnum.DomainName));
			xmlw.WriteElementString("sc", _sqlReader.GetInt32((int)ColumnEnum.SoftwareCount).ToString());
		}
	}
}
