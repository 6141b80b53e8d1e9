using System;
using System.Text;
using System.Xml;

namespace LORRITOR.Sitekeeper.Reports
{
	/// <summary>
	/// Summary description for MachineGroups.
	/// </summary>
	public class MachineGroups : AbstractXmlReport, IDisposable
	{
		/// <summary>
		/// Positions must match the select list in the constructor.
		/// </summary>
		private enum ColumnEnum
		{
			SortCol = 0,
			MachineID,
			MachineName,
			DomainName,
			GroupID,
			GroupName,
			GroupPath

		}

		private const int NODE_DATA_SIZE = 1024;

		/// <summary>
		/// GroupType bit that marks a system group; excluding it keeps only groups with that bit
		/// clear.
		/// </summary>
		private const int SYSTEM_GROUP_TYPE = 16;

		//
		// Used to build the XMLReportData tag that shows in the XslData node.
		//
		//		Name				AttributeName			AttributeType
		//		data				root					node
		//		data/				machine					node
		//		data/				group					node
		//
		private static readonly object [,] XmlConfigInfo =
			{
				{
					"M", // node name					row
					null, // parent name					row        col
					ColumnEnum.MachineID, // key index		col
					null
				},
				{
					"G", // node name
					"M", // parent name
					ColumnEnum.GroupID, // key index
					null
				}
			};

		public MachineGroups(int machineID, int featureNum, bool excludeSystemGroup, string user, string configName)
			: base(XmlConfigInfo)
		{
			_dataNodeSize = NODE_DATA_SIZE;

			string whereGroupType = excludeSystemGroup ? " and (g.GroupType & " + SYSTEM_GROUP_TYPE + ") = 0" : "";

			// SortCol joins domain, name and id, so machines with the same name in different
			// domains stay apart. Ordering by group id after it keeps each machine's groups in a
			// stable order.
			string queryStr = "select m.DomainName + ':' + m.MachineName + ':' + convert(varchar, m.MachineID) as SortCol, "
				+ "m.MachineID, m.MachineName, m.DomainName, g.GroupID, g.GroupName, g.GroupPath "
				+ "from Machine m, MachineGroup mg, GroupInfo g where m.MachineID = "
				+ machineID + " and mg.MachineID = m.MachineID and g.GroupID = mg.GroupID" + whereGroupType
				+ " order by SortCol, g.GroupID";

			base.InitQuery(queryStr, user, configName);
		}

		protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
		{
			// Machine fields are written on the machine key, group fields on the group key.
			if (colNo == (int) ColumnEnum.MachineID)
			{
				xmlw.WriteElementString("id",	_sqlReader.GetInt32((int)ColumnEnum.MachineID).ToString());
				xmlw.WriteElementString("mn", _sqlReader.GetString((int)ColumnEnum.MachineName));
				xmlw.WriteElementString("dn", _sqlReader.GetString((int)ColumnEnum.DomainName));
			} // if
			else if (colNo == (int)ColumnEnum.GroupID)
			{
				xmlw.WriteElementString("id",	_sqlReader.GetInt32((int)ColumnEnum.GroupID).ToString());
				xmlw.WriteElementString("gn", _sqlReader.GetString((int)ColumnEnum.GroupName));
				xmlw.WriteElementString("gp", GetString((int)ColumnEnum.GroupPath));
			}
		} // WriteXmlElementData()
	} // class
}
